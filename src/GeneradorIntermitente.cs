/*
 * Once this object is less than _distanciaInicio ahead of the player on z, starts an endless loop
 * that spawns an element, then waits a random time between the two _tiempoEntreGeneraciones
 * values.
 */
using UnityEngine;
using System.Collections;

public class GeneradorIntermitente : GeneradorSinOcupacion {

	public Vector2 _tiempoEntreGeneraciones;
	public float _distanciaInicio;
	private PlayerControl _player;


	// Use this for initialization
	void Start () {
		_player = ManagerReferencias.instance._playerControl;
	}

	IEnumerator BucleGenerador()
	{
		while(true)
		{
			Generar();
			yield return new WaitForSeconds(Random.Range(_tiempoEntreGeneraciones.x , _tiempoEntreGeneraciones.y));
		}
	}

	void Update()
	{
		if (transform.position.z - _player.transform.position.z < _distanciaInicio)
		{
			StartCoroutine(BucleGenerador());
			//aseguramos que el script muera
			this.enabled = false;
		}
	}
}
