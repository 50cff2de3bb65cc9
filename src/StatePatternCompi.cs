using UnityEngine;

/// <summary>
/// The companion: runs its current state every frame, flying the route from the start.
/// </summary>
public class StatePatternCompi : MonoBehaviour {
	public RutaTarget _nextTarget;
	public float _velocidad;

	[HideInInspector]
	public VuelaState _vuelaState;

	private ICompiState _estadoActual;

	void Awake()
	{
		_vuelaState = new VuelaState(this);
		_estadoActual = _vuelaState;
	}

	void Update()
	{
		_estadoActual.UpdateState();
	}

	public void CambiaEstado(ICompiState nuevoEstado)
	{
		_estadoActual = nuevoEstado;
	}
}
