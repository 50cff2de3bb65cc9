/*
 * Places one randomly chosen obstacle at a random cell of the shared occupancy grid. Genera runs
 * as a coroutine started by MatrizGeneracionAleatoria. It first rolls for a gap, then picks an
 * obstacle and tries random cells inside its box limits until it finds one where none of the
 * obstacle's in-grid cells is taken. It then marks those cells, spawns the obstacle at the
 * matching world position, and sets _hueco to end the search.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GeneradorObstaculoEnEspacio : IGenerador {
	public Vector3 _limiteMinRango = Vector3.zero;
	public Vector3 _limiteMaxRango = Vector3.one;

	public override IEnumerator Genera (MatrizGeneracionAleatoria matrizAleatorio){
		CopiarProbabilidadesAntiguas();

		if (isHueco())
		{
			Obstaculo instanciable = SeleccionaObstaculo();

			// Counts the cells in the inclusive box: limits 0..1 on every axis give 2·2·2 = 8
			// attempts. Draws can repeat, so the attempts may end without every cell being tried.
			float posicionesPosibles = (_limiteMaxRango.x+1 - _limiteMinRango.x) * (_limiteMaxRango.y+1 - _limiteMinRango.y) * (_limiteMaxRango.z+1 - _limiteMinRango.z);
			int posicionesProbadas = 0;

			// _hueco works as the success flag here: it is set once the obstacle is placed, which
			// ends the loop.
			while(posicionesProbadas < posicionesPosibles && !_hueco)
			{
				Vector3 posicionEnMatriz = SeleccionarPosicionDentroDeLimites();

				Vector3 posicionDeInstanciacion = GetWorldPositionFromMatrixPosition(posicionEnMatriz, matrizAleatorio);
				
				//si el obstaculo cabe en esa posicion le ponemos en esa posicion
				if (Cabe(instanciable, posicionEnMatriz, matrizAleatorio))
				{					
					Ocupar(instanciable, posicionEnMatriz, matrizAleatorio);
					// The prefab named Misil_terrestre is spawned through F3DPool rather than
					// instantiated, and skips the random wait.
					if(instanciable.name == "Misil_terrestre"){
						F3DPool pool = F3DPool.instance;
						pool.Spawn(instanciable.transform, posicionDeInstanciacion, this.transform.rotation, this.transform);
					}
					else{
						// The cells were marked before this wait, so other generators that run
						// meanwhile already see them as taken.
						yield return new WaitForSeconds(Random.Range(0, 0.015f));
						Obstaculo nuevo = Instantiate(instanciable, posicionDeInstanciacion, this.transform.rotation) as Obstaculo;
						nuevo.transform.parent = this.transform;
					}
					_hueco = true;
				}

				posicionesProbadas = posicionesProbadas+1;
			}
		}
	}

	private Vector3 SeleccionarPosicionDentroDeLimites()
	{
		// The integer overload of Random.Range excludes its maximum, hence the +1 to include
		// _limiteMaxRango.
		int x = Random.Range((int) _limiteMinRango.x, (int) _limiteMaxRango.x+1);
		int y = Random.Range((int) _limiteMinRango.y, (int) _limiteMaxRango.y+1);
		int z = Random.Range((int) _limiteMinRango.z, (int) _limiteMaxRango.z+1);
	
		return new Vector3(x, y, z);
	}

	private Vector3 GetWorldPositionFromMatrixPosition(Vector3 posicionEnMatriz, MatrizGeneracionAleatoria matrizAleatorio)
	{
		// Cell to world: matrix origin plus _centroMatriz plus each index times its axis scale;
		// cell (1,0,2) with scale (2,1,1) lies at origin + centre + (2,0,2).
		float x = matrizAleatorio._centroMatriz.x+matrizAleatorio.transform.position.x + posicionEnMatriz.x*matrizAleatorio._dimensionesEscala.x;
		float y = matrizAleatorio._centroMatriz.y+matrizAleatorio.transform.position.y + posicionEnMatriz.y*matrizAleatorio._dimensionesEscala.y;
		float z = matrizAleatorio._centroMatriz.z+matrizAleatorio.transform.position.z + posicionEnMatriz.z*matrizAleatorio._dimensionesEscala.z;
		return new Vector3(x, y, z);
	}

	/// <summary>
	/// Cells that fall outside the grid are ignored, so an obstacle may overhang the edge; it fails
	/// only on an in-grid cell that is already marked.
	/// </summary>
	private bool Cabe(Obstaculo obstaculo, Vector3 posicionEnMatriz, MatrizGeneracionAleatoria matrizAleatoria)
	{
		List<Vector3> ocupacion = obstaculo.ocupacion;
		foreach(Vector3 posicion in ocupacion)
		{
			//cambio de referencia desde LOCAL (Con respecto al pivote del bloque en la matriz) a GLOBAL (respecto al 0,0,0 de la matriz)
			Vector3 posicionMatrizGlobal = posicionEnMatriz+posicion;
			if (EstaPosicionDentroDeLimitesDeMatriz(posicionMatrizGlobal, matrizAleatoria) && EstaPosicionOcupada(posicionMatrizGlobal, matrizAleatoria))
				return false;
		}
		return true;
	}

	/// <summary>
	/// Marks the same in-grid cells that Cabe checked and skips the out-of-grid ones.
	/// </summary>
	private void Ocupar(Obstaculo obstaculo, Vector3 posicionEnMatriz, MatrizGeneracionAleatoria matrizAleatoria){
		List<Vector3> ocupacion = obstaculo.ocupacion;
		foreach(Vector3 posicion in ocupacion){
			Vector3 posicionMatrizGlobal = posicionEnMatriz+posicion;//Cambio de referencia desde LOCAL (Con respecto al pivote del bloque en la matriz) a GLOBAL (respecto al 0,0,0 de la matriz)

			if(EstaPosicionDentroDeLimitesDeMatriz(posicionMatrizGlobal, matrizAleatoria))
			{
				matrizAleatoria._matrizOcupacion[(int)posicionMatrizGlobal.x, (int)posicionMatrizGlobal.y, (int)posicionMatrizGlobal.z] = true;
			}
		}
	}

	/// <summary>
	/// Bounds are half-open: valid indices run from 0 to _dimensiones - 1 on each axis.
	/// </summary>
	private bool EstaPosicionDentroDeLimitesDeMatriz(Vector3 posicion, MatrizGeneracionAleatoria matrizAleatoria)
	{
		return posicion.x < matrizAleatoria._dimensiones.x && posicion.x >= 0 &&
			posicion.y < matrizAleatoria._dimensiones.y && posicion.y >= 0 &&
			posicion.z < matrizAleatoria._dimensiones.z && posicion.z >= 0;
	}

	private bool EstaPosicionOcupada(Vector3 posicion, MatrizGeneracionAleatoria matrizAleatoria)
	{
		return matrizAleatoria._matrizOcupacion[(int)posicion.x, (int)posicion.y, (int)posicion.z];
	}
}
