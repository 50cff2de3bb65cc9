using UnityEngine;
using System.Collections;

/// <summary>
/// Homing missile aimed at the player. It flies forward each frame, turns towards a predicted point
/// near the player, and explodes on the first hit found by its forward raycast.
/// </summary>
public class Misil : MonoBehaviour
{
	// Velocidad que va a tener en Km/h
	public float _velocidadKMH;
	public float _alignSpeed = 1;
	float _alignSpeedAtStart;
	
	/// <summary>
	/// Set in Start from _velocidadKMH; 0.278 is about 1000/3600, so 100 km/h gives 27.8 m/s.
	/// </summary>
	float _velocidadMS;
	
	public LayerMask _layerMask;
	public GameObject _explosionFX;
	
	public float _RayCastMultiplier = 2;
	
	
	/// <summary>
	/// Random aim offset in metres, rolled on every spawn, so pooled missiles aim at different
	/// points around the player.
	/// </summary>
	Vector2 _targetError;
	public Vector2 _errorMinMaxEnX;
	public Vector2 _errorMinMaxEnY;
	
	PlayerControl _player;

	bool _predictivo = true;
	Vector3 _playerLastPosition;
	bool _hayPlayerLastPosition;
	public float _tiempoPredictivo;
	
	void Awake()
	{
		_alignSpeedAtStart = _alignSpeed;
	}
	
	void Start()
	{
		_player = ManagerReferencias.instance._playerControl;
		_velocidadMS = _velocidadKMH * 0.278f;		// Convertimos a metros por segundo
	}

	public void OnSpawned()
	{
		// Each range is (min, max) for Random.Range; if min equals max the offset is fixed.
		_targetError = new Vector2 (Random.Range (_errorMinMaxEnX.x, _errorMinMaxEnX.y), Random.Range (_errorMinMaxEnY.x, _errorMinMaxEnY.y));
		_alignSpeed = _alignSpeedAtStart;
		// While the coroutine runs, turn speed falls as the missile nears the player.
		StartCoroutine (CaidaDeAlignSpeed ());
		_predictivo = true;
		_hayPlayerLastPosition = false;
		_alignSpeed = _alignSpeedAtStart;
	}

	public void OnDespawned()
	{
		StopCoroutine (CaidaDeAlignSpeed ());
	}

	Vector3 targetPos;
	void Update()
	{
		// Si está detrás del player, destruido
		if(transform.position.z < _player.transform.position.z)
		{
			OnMissileDestroy();
			return;
		}

		if (_predictivo) {
			Vector3 targetPlayerPosition = _player.transform.position + _targetError.x*Vector3.right+_targetError.y*Vector3.up;
			// _playerLastPosition holds the aim point from the previous frame, so prediction can
			// use the player's movement; on the first frame after a spawn it is this frame's.
			if (!_hayPlayerLastPosition) _playerLastPosition = targetPlayerPosition;
			targetPos = F3DPredictTrajectory.Predict (transform.position, targetPlayerPosition, _playerLastPosition, _velocidadMS);			
			_playerLastPosition = targetPlayerPosition;
			_hayPlayerLastPosition = true;
		}

		// Blends towards the target by deltaTime * _alignSpeed each frame, so a higher _alignSpeed
		// turns faster.
		transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(targetPos - transform.position), Time.deltaTime * _alignSpeed);

		Vector3 movement = transform.forward * Time.deltaTime * _velocidadMS;

		transform.position += movement;
	
		// Usamos ese desplazamiento para el ray para saber si chocamos
		// cuidado que también podria chocar con la base misiles, ugh
		RaycastHit hit;
		// The ray reaches _RayCastMultiplier times this frame's step ahead, so a fast missile does
		// not pass through thin colliders between frames.
		if(Physics.Raycast(transform.position,transform.forward, out hit, movement.magnitude*_RayCastMultiplier, _layerMask))
		{
			ComprobarChoqueConPlayer(hit);
			Explosion(hit);
		}
	}

	IEnumerator CaidaDeAlignSpeed()
	{
		while (true) {
			if (_player != null) {
				float distance = Vector3.Distance (transform.position, _player.transform.position);

				// At 10 m, 10 * 0.115 = 1.15, so the turn speed is 1.15 unless the start value is
				// lower; closer missiles turn more slowly.
				_alignSpeed = Mathf.Min (_alignSpeedAtStart, distance * 0.115f);
			}
			yield return new WaitForEndOfFrame ();
		}
	}

	void ComprobarChoqueConPlayer(RaycastHit hit)
	{
		iDamageable damageable = hit.collider.GetComponentInParent<iDamageable>();
		
		if(damageable!=null)
		{
			damageable.RecibeDamage(200, hit.point);
		}
	}
	
	void Explosion(RaycastHit hit)
	{
		Instantiate(_explosionFX, hit.point, _explosionFX.transform.rotation);

		OnMissileDestroy ();
	}

	void OnMissileDestroy()
	{
		if (F3DPool.instance != null) {
			F3DPool.instance.Despawn (transform);
		}
	}
}
