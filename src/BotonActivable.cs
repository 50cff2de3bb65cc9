using UnityEngine;

/// <summary>
/// A button of a group that can be switched on and off.
/// </summary>
public abstract class BotonActivable : MonoBehaviour {
	public abstract void Activar();
	public abstract void Desactivar();
}
