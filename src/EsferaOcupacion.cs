using UnityEngine;

/// <summary>
/// Marker sphere of one grid cell, flagged when the obstacle occupies it.
/// </summary>
public class EsferaOcupacion : MonoBehaviour {
	public Vector3 _posicion;
	public bool _seleccionada;
}
