using UnityEngine;

/// <summary>
/// The player's ship: flies forward at _velocidadKMH.
/// </summary>
public class PlayerControl : MonoBehaviour {
	public float _velocidadKMH;

	void Update()
	{
		// 0.278 converts km/h to m/s, as the missiles do.
		transform.position += transform.forward * _velocidadKMH * 0.278f * Time.deltaTime;
	}
}
