/*
 * Owns the occupancy grid shared by the IGenerador components beneath it. Start allocates the grid
 * from _dimensiones, then starts each generator's Genera coroutine in a shuffled order, which
 * decides who claims contested cells first. The editor gizmo draws each cell red if taken and
 * green if free.
 */
using UnityEngine;
using System.Collections.Generic;

public class MatrizGeneracionAleatoria : MonoBehaviour {
	public Vector3 _dimensiones;
	[HideInInspector]
	public bool[,,] _matrizOcupacion;
	public Vector3 _dimensionesEscala = Vector3.one;
	public float _escalaGizmo = 0.1f;

	public Vector3 _centroMatriz = Vector3.zero;

	IGenerador[] _Generadores;

	// Use this for initialization
	void Start () {
		//inicializamos la ocupación
		_matrizOcupacion = new bool[(int) _dimensiones.x, (int) _dimensiones.y, (int) _dimensiones.z];
		//le pedimos mis generadores
		_Generadores = GetComponentsInChildren<IGenerador>();

		List<int>indicesGeneradores = new List<int>();
		for(int i = 0; i < _Generadores.Length; i++)
		{
			indicesGeneradores.Add(i);
		}

		// Draws and removes a random remaining index each time, so every generator starts exactly
		// once, in shuffled order.
		while (indicesGeneradores.Count>0)
		{		
			int indiceAleatorio = Random.Range(0, indicesGeneradores.Count);
			int indiceGenerador = indicesGeneradores[indiceAleatorio];
			indicesGeneradores.RemoveAt(indiceAleatorio);
			IGenerador generador = _Generadores[indiceGenerador];

			StartCoroutine(generador.Genera(this));
		}


	}

	void OnDrawGizmosSelected()
	{
		if (_matrizOcupacion != null)
		{
			for (int i = 0; i < _dimensiones.x; i++)
			{
				for (int j = 0; j < _dimensiones.y; j++)
				{
					for (int k = 0; k < _dimensiones.z; k++)
					{
						if (_matrizOcupacion[i, j, k])
						{
							Gizmos.color = Color.red;
							// Uses the same cell-to-world formula as the generators: origin plus
							// _centroMatriz plus each index scaled per axis.
							Gizmos.DrawSphere(_centroMatriz + transform.position + Vector3.right * i * _dimensionesEscala.x + Vector3.up * j * _dimensionesEscala.y + Vector3.forward * k * _dimensionesEscala.z, _escalaGizmo);
						}
						else
						{
							Gizmos.color = Color.green;
							Gizmos.DrawSphere(_centroMatriz + transform.position + Vector3.right * i * _dimensionesEscala.x + Vector3.up * j * _dimensionesEscala.y + Vector3.forward * k * _dimensionesEscala.z, _escalaGizmo);
						}

					}
				}
			}
		}
	}
}
