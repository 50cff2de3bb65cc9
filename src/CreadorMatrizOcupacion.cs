/*
 * Shows which grid cells an Obstaculo covers. Start fills an inclusive grid from _dimensionesMin
 * to _dimensionesMax with EsferaOcupacion markers, spaced by _dimensionesEscala, and selects each
 * marker whose cell the obstacle's Contiene reports.
 */
using UnityEngine;

public class CreadorMatrizOcupacion : MonoBehaviour {

	public Vector3 _dimensionesMin;
	public Vector3 _dimensionesMax;
	public Vector3 _dimensionesEscala;
	public EsferaOcupacion _esferaOcupacion;

	// Use this for initialization
	void Start () {
		Obstaculo obstaculo = GetComponent<Obstaculo>();

		// Bounds are inclusive: a min of 0 and a max of 2 give 3 cells on that axis.
		for(int i = (int) _dimensionesMin.x; i < _dimensionesMax.x+1; i++)
		{
			for(int j = (int) _dimensionesMin.y; j < _dimensionesMax.y+1; j++)
			{
				for(int k = (int) _dimensionesMin.z; k < _dimensionesMax.z+1; k++)
				{
					Vector3 posicionInstanciada = transform.position + Vector3.right *i* _dimensionesEscala.x + Vector3.up*j * _dimensionesEscala.y + Vector3.forward*k * _dimensionesEscala.z;
					EsferaOcupacion nuevaEsfera = Instantiate(_esferaOcupacion, posicionInstanciada, transform.rotation) as EsferaOcupacion;
					nuevaEsfera._posicion = new Vector3(i, j, k);
					nuevaEsfera.transform.parent = transform;
					nuevaEsfera._seleccionada = obstaculo.Contiene(nuevaEsfera._posicion);
				}
			}
		}
	}
}
