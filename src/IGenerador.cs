/*
 * Abstract base for grid-based obstacle generators. Subclasses implement Genera as a coroutine
 * against a MatrizGeneracionAleatoria, and use the helpers here to roll for a gap at the current
 * difficulty and to pick an obstacle.
 */
using UnityEngine;
using System.Collections;

public abstract class IGenerador : ListaDeProbabilidades {
	public Obstaculo[] _posiblesElementos;
	public float _probabilidadDeHueco;
	public float[] _probabilidadesDeHueco;

	[HideInInspector]
	public bool _hueco;

	public abstract IEnumerator Genera(MatrizGeneracionAleatoria _matrizAleatorio);

	protected Obstaculo SeleccionaObstaculo()
	{
		InicializarProbabilidades();
		return _posiblesElementos[SeleccionaIndiceAleatorio()];
	}

	protected bool isHueco()
	{
		int dificultad = ManagerDificultad.instance.GetDificultad();
		// A difficulty past the authored gap chances uses the last one: with 3 entries, difficulty
		// 5 reads index 2.
		int indiceDificultad = Mathf.Min(_probabilidadesDeHueco.Length-1, dificultad);

		float random = Random.Range(0, 100);
		return random >= _probabilidadesDeHueco[indiceDificultad];
	}

	protected void CopiarProbabilidadesAntiguas()
	{
		if (_probabilidadesDeHueco == null || _probabilidadesDeHueco.Length < 1)
		{
			_probabilidadesDeHueco = new float[1];
		}
		// Slot 0 is overwritten from _probabilidadDeHueco on every call, so the lowest
		// difficulty's chance always comes from that field.
		_probabilidadesDeHueco[0] = _probabilidadDeHueco;


		if (_posiblesElementos.Length > 0)
		{
			 if (_multiprobabilidades == null || _multiprobabilidades.Length<1)
			 {
				_multiprobabilidades = new ElementoProbabilidad[_posiblesElementos.Length];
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

}
