/*
 * Spawns one element at this object's position, without any occupancy grid. Start waits until the
 * end of the frame, then rolls for a gap and, if there is none, calls Generar. Generar fills in
 * legacy weights, then uses the inherited InicializarProbabilidades and SeleccionaIndiceAleatorio
 * to choose the element it instantiates as a child.
 */
using UnityEngine;
using System.Collections;

public class GeneradorSinOcupacion : ListaDeProbabilidades {
	public Transform[] _posiblesElementos;
	public float _probabilidadDeHueco;
	public float[] _probabilidadesDeHueco;

	[HideInInspector]
	public bool _hueco;

	// Use this for initialization
	IEnumerator Start () {

		yield return new WaitForEndOfFrame();
		if (isHueco())
		{
			Generar();
		}

	}

	protected bool isHueco()
	{
		// Integer arguments give a whole number from 0 to 99; a gap chance of 30 leaves a gap on
		// values 0 to 29, so 70% of rolls spawn.
		float random = Random.Range(0, 100);

		return random >= _probabilidadDeHueco;
	}

    public void Generar () {
		CopiarProbabilidadesAntiguas();

		InicializarProbabilidades();
		Transform instanciable = _posiblesElementos[SeleccionaIndiceAleatorio()];

		Transform nuevo = Instantiate(instanciable, transform.position, transform.rotation) as Transform;
		nuevo.parent = transform;
	}

	private void CopiarProbabilidadesAntiguas()
	{
		if (_probabilidadesDeHueco == null || _probabilidadesDeHueco.Length < 1)
		{
			_probabilidadesDeHueco = new float[1];
			_probabilidadesDeHueco[0] = _probabilidadDeHueco;
		}


		if (_posiblesElementos.Length > 0)
		{


			 if (_multiprobabilidades == null || _multiprobabilidades.Length<1)
			 {
				_multiprobabilidades = new ElementoProbabilidad[_posiblesElementos.Length];
			}

			for (int i = 0; i < _posiblesElementos.Length; i++ )
			{			
				if (_multiprobabilidades[i] == null)
				{
					float[] probabilidadesCopiadas = new float[1];
					probabilidadesCopiadas[0] = _probabilidades[i];
					_multiprobabilidades[i] = new ElementoProbabilidad(probabilidadesCopiadas);
				}
			}
	   }
	}

}
