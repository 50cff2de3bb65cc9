using UnityEngine;

/// <summary>
/// While activated, grows its object to _escalaMaxima times its size over _duracion seconds.
/// </summary>
public class Escalador : MonoBehaviour {
	public bool _activado;
	public float _escalaMaxima;
	public float _duracion;

	private Vector3 _escalaInicial;
	private float _tiempo;

	void Update()
	{
		if (!_activado)
		{
			_tiempo = 0f;
			return;
		}

		// The size when activation began is the start of the growth.
		if (_tiempo == 0f)
		{
			_escalaInicial = transform.localScale;
		}
		_tiempo += Time.deltaTime;

		float t = Mathf.Min(_tiempo / _duracion, 1f);
		transform.localScale = _escalaInicial * (1f + (_escalaMaxima - 1f) * t);
		if (t == 1f)
		{
			_activado = false;
		}
	}
}
