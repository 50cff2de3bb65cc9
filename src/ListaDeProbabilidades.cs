using UnityEngine;

/// <summary>
/// Base of the generators: a weighted random pick among elements, with weights by difficulty.
/// </summary>
public class ListaDeProbabilidades : MonoBehaviour {
	public float[] _probabilidades;
	public ElementoProbabilidad[] _multiprobabilidades;

	private float[] _rangosProbabilidades;
	private float _probabilidadMax;

	/// <summary>
	/// Running totals of the weights at the current difficulty; the last one is the maximum.
	/// </summary>
	protected void InicializarProbabilidades()
	{
		int dificultad = ManagerDificultad.instance.GetDificultad();

		_rangosProbabilidades = new float[_multiprobabilidades.Length];
		_probabilidadMax = 0f;

		for (int i = 0; i < _multiprobabilidades.Length; i++)
		{
			// Clamped to the last authored weight when difficulty goes past the list.
			int indiceDificultad = Mathf.Min(dificultad, _multiprobabilidades[i]._probabilidades.Length-1);

			_probabilidadMax = _probabilidadMax + _multiprobabilidades[i]._probabilidades[indiceDificultad];
			_rangosProbabilidades[i] = _probabilidadMax;
		}
	}

	/// <summary>
	/// The first index whose running total exceeds a draw in [0, max]; the last when none does
	/// (a draw of max, or all weights 0).
	/// </summary>
	protected int SeleccionaIndiceAleatorio()
	{
		float random = Random.Range(0f, _probabilidadMax);
		int i = 0;
		for (; i < _rangosProbabilidades.Length - 1; i++)
		{
			if (random < _rangosProbabilidades[i])
			{
				break;
			}
		}
		return i;
	}
}
