/*
 * Lists the grid cells an obstacle covers, relative to its pivot; Contiene matches a cell by exact
 * coordinates.
 */
using UnityEngine;
using System.Collections.Generic;

public class Obstaculo : MonoBehaviour {
	public List<Vector3> ocupacion;

	public bool Contiene(Vector3 posicion)
	{
		foreach (Vector3 pos in ocupacion)
		{
			if (posicion.x==pos.x && posicion.y==pos.y && posicion.z==pos.z)
				return true;
		}
		return false;
	}
}
