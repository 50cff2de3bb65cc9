using UnityEngine;

/// <summary>
/// Group of buttons with one active at a time.
/// </summary>
public class ManagerGrupoBotones : MonoBehaviour {
	public BotonActivable[] _botones;
	public int _indiceBotonActivo;

	public void DesactivarBoton()
	{
		_botones[_indiceBotonActivo].Desactivar();
	}

	public void ActivarBoton(int indiceBoton)
	{
		_indiceBotonActivo = indiceBoton;
		_botones[_indiceBotonActivo].Activar();
	}
}
