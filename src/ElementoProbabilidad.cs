/*
 * Serializable holder for one element's weight array, editable in the Inspector.
 */
using UnityEngine;

[System.Serializable]
public class ElementoProbabilidad
{
	[SerializeField]
	public float[] _probabilidades;

	public ElementoProbabilidad(float[] probabilidades)
	{
		_probabilidades = probabilidades;
	}
}
