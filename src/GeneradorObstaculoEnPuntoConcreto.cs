using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Tries one obstacle at a single fixed grid cell; if it does not fit, nothing spawns.
/// </summary>
public class GeneradorObstaculoEnPuntoConcreto : IGenerador {
	public Vector3 _posicionEnMatriz;


	public override IEnumerator Genera(MatrizGeneracionAleatoria matrizAleatorio) {
		CopiarProbabilidadesAntiguas();

		if (isHueco()) {
			Obstaculo instanciable = SeleccionaObstaculo ();

			// The cell comes from the inspector, so every run uses the same anchor.
			Vector3 posicionEnMatriz = _posicionEnMatriz;
				
			//si el obstaculo cabe en esa posicion le ponemos en esa posicion
			if (Cabe (instanciable, posicionEnMatriz, matrizAleatorio)) {					
				Ocupar (instanciable, posicionEnMatriz, matrizAleatorio);
				// Spawned at this generator's own transform, not at a position derived from the
				// grid cell.
				Obstaculo nuevo = Instantiate (instanciable, transform.position, transform.rotation) as Obstaculo;
				nuevo.transform.parent = transform;
				_hueco = true;
			}
		}
		// Yields once so the method is a valid coroutine for the grid's StartCoroutine call.
		yield return new WaitForEndOfFrame();
	}

	/// <summary>
	/// Same rule as the space generator: occupied in-grid cells block the obstacle, and out-of-grid
	/// cells are ignored.
	/// </summary>
	private bool Cabe(Obstaculo obstaculo, Vector3 posicionEnMatriz, MatrizGeneracionAleatoria matrizAleatorio) {
		List<Vector3> ocupacion = obstaculo.ocupacion;
		foreach (Vector3 posicion in ocupacion) {
			//cambio de referencia desde LOCAL (Con respecto al pivote del bloque en la matriz) a GLOBAL (respecto al 0,0,0 de la matriz)
			Vector3 posicionMatrizGlobal = posicionEnMatriz + posicion;


			// The && short-circuits, so the array is read only after all bounds checks pass.
			if (posicionMatrizGlobal.x < matrizAleatorio._dimensiones.x && posicionMatrizGlobal.x >= 0 &&
				posicionMatrizGlobal.y < matrizAleatorio._dimensiones.y && posicionMatrizGlobal.y >= 0 &&
				posicionMatrizGlobal.z < matrizAleatorio._dimensiones.z && posicionMatrizGlobal.z >= 0 &&
				matrizAleatorio._matrizOcupacion [(int)posicionMatrizGlobal.x, (int)posicionMatrizGlobal.y, (int)posicionMatrizGlobal.z]
			)
				return false;
		}
		return true;
	}

	private void Ocupar(Obstaculo obstaculo, Vector3 posicionEnMatriz, MatrizGeneracionAleatoria matrizAleatorio) {
		List<Vector3> ocupacion = obstaculo.ocupacion;
		foreach (Vector3 posicion in ocupacion) {
			Vector3 posicionMatrizGlobal = posicionEnMatriz + posicion;//Cambio de referencia desde LOCAL (Con respecto al pivote del bloque en la matriz) a GLOBAL (respecto al 0,0,0 de la matriz)

			if (posicionMatrizGlobal.x < matrizAleatorio._dimensiones.x && posicionMatrizGlobal.x >= 0 &&
				posicionMatrizGlobal.y < matrizAleatorio._dimensiones.y && posicionMatrizGlobal.y >= 0 &&
				posicionMatrizGlobal.z < matrizAleatorio._dimensiones.z && posicionMatrizGlobal.z >= 0
			) {
				matrizAleatorio._matrizOcupacion [(int)posicionMatrizGlobal.x, (int)posicionMatrizGlobal.y, (int)posicionMatrizGlobal.z] = true;
			}
		}
	}
}
