using UnityEngine;

/// <summary>
/// The finished run, read by the end-of-run summary.
/// </summary>
public class Muerte : MonoBehaviour {
	public static Muerte instance;

	public int _cantidadMonedas;
	public int _enemigosDestruidos;
	public float _distanciaRecorrida;
	public bool[] _mejorasConseguidas;		// shield, energy, weapon
	public int _misionNumber;

	void Awake()
	{
		instance = this;
	}
}
