/*
 * Picks the next track block by a weighted random draw, using weights chosen by difficulty level.
 * Awake first copies the flat _probabilidades array into slot 0 of each block's per-difficulty
 * weights, then builds cumulative ranges from the weight at the current difficulty.
 * getBloqueSiguiente draws against those ranges.
 */
using UnityEngine;

public class BloqueSimple : BloquePadre { 
    public BloquePadre[] _posiblesBloques;
	public float[] _probabilidades;
	public BloqueProbabilidad[] _multiprobabilidades;
	
	private float[] _rangosProbabilidades;
	private float _probabilidadMax;

	void Awake()
	{
		CopiarProbabilidadesAntiguas();

		int dificultad = ManagerDificultad.instance.GetDificultad();

		_rangosProbabilidades = new float[_multiprobabilidades.Length];

		for (int i = 0; i < _multiprobabilidades.Length; i++)
		{
			// A difficulty past the authored levels uses the last one: a block with 2 weights at
			// difficulty 4 reads index 1.
			int indiceDificultad = Mathf.Min(dificultad, _multiprobabilidades[i]._probabilidades.Length-1);

			if (i == 0)
			{
				_rangosProbabilidades[i] = _multiprobabilidades[i]._probabilidades[indiceDificultad];
			}
			else
			{
				// Ranges are cumulative: weights 3, 2, 5 give limits 3, 5, 10 and a maximum of 10.
				_rangosProbabilidades[i] = _multiprobabilidades[i]._probabilidades[indiceDificultad] + _rangosProbabilidades[i-1];
			}
			_probabilidadMax = _probabilidadMax + _multiprobabilidades[i]._probabilidades[indiceDificultad];
		}
		
	}
	
	public override BloquePadre getBloqueSiguiente()
	{
		float random = Random.Range(0f, _probabilidadMax);
		int i = 0;
		// The draw can equal the maximum, and all weights can be 0: what no range takes is the last.
		for (; i < _rangosProbabilidades.Length - 1; i++)
		{
            if (random < _rangosProbabilidades[i])
			{
				break;
			}
		}
		
		return _posiblesBloques[i];
	}

	/// <summary>
	/// Runs before the ranges are built, so every block's slot 0, the lowest difficulty, ends up
	/// holding its flat _probabilidades value. It reads _probabilidades by block index, so that
	/// array needs one entry per block.
	/// </summary>
	private void CopiarProbabilidadesAntiguas()
	{
		if (_posiblesBloques.Length > 0)
		{
			
			// An array shorter than the block list is lengthened, keeping every authored
			// per-difficulty weight.
			if(_multiprobabilidades == null || _multiprobabilidades.Length<_posiblesBloques.Length){
				System.Array.Resize(ref _multiprobabilidades, _posiblesBloques.Length);
			}
			
			for (int i = 0; i < _posiblesBloques.Length; i++)
			{			
				// Missing or empty entries become a one-level array; an existing entry keeps its
				// higher-difficulty weights.
				if (_multiprobabilidades[i] == null)
				{
					float[] probabilidadesCopiadas = new float[1];
					probabilidadesCopiadas[0] = _probabilidades[i];
					_multiprobabilidades[i] = new BloqueProbabilidad(probabilidadesCopiadas);
				}
				else if (_multiprobabilidades[i]._probabilidades == null || _multiprobabilidades[i]._probabilidades.Length<1){
					float[] probabilidadesCopiadas = new float[1];
					probabilidadesCopiadas[0] = _probabilidades[i];
					_multiprobabilidades[i] = new BloqueProbabilidad(probabilidadesCopiadas);
				}
				else
				{
					_multiprobabilidades[i]._probabilidades[0] = _probabilidades[i];
				}
			}
		}
	}
}

[System.Serializable]
public class BloqueProbabilidad
{
	[SerializeField]
	public float[] _probabilidades;
	
	public BloqueProbabilidad(float[] probabilidades)
	{
		_probabilidades = probabilidades;
	}
}
