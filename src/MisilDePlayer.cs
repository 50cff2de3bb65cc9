using UnityEngine;
using System.Collections;

/// <summary>
/// Homing missile that flies at _target instead of the player. With no target it keeps flying
/// straight.
/// </summary>
public class MisilDePlayer : MonoBehaviour
{
	// Velocidad que va a tener en Km/h
	public float _velocidadKMH;
	public float _alignSpeed = 1;
	float _alignSpeedAtStart;
	
	float _velocidadMS;
	
	public LayerMask _layerMask;
	public GameObject _explosionFX;
	
	public float _RayCastMultiplier = 2;
	
	
	Vector2 _targetError;
	public Vector2 _errorMinMaxEnX;
	public Vector2 _errorMinMaxEnY;

	
	/// <summary>
	/// When null, rotation is left alone and the missile flies along its current forward.
	/// </summary>
	public Transform _target;
	/// <summary>
	/// World-space offset added on top of the target position and the random error.
	/// </summary>
	public Vector3 _offsetTarget;

	bool _predictivo = true;
	Vector3 _targetLastPosition;
	bool _hayTargetLastPosition;
	
	void Awake()
	{
		_alignSpeedAtStart = _alignSpeed;
	}
	
	void Start()
	{
		// 0.278 is about 1000/3600, so 100 km/h gives 27.8 m/s.
		_velocidadMS = _velocidadKMH * 0.278f;		// Convertimos a metros por segundo
	}

	public void OnSpawned()
	{
		// Rolled on every spawn so pooled missiles aim at different points around the target.
		_targetError = new Vector2 (Random.Range (_errorMinMaxEnX.x, _errorMinMaxEnX.y), Random.Range (_errorMinMaxEnY.x, _errorMinMaxEnY.y));
		_alignSpeed = _alignSpeedAtStart;
		StartCoroutine (CaidaDeAlignSpeed ());
		_predictivo = true;
		_hayTargetLastPosition = false;
		_alignSpeed = _alignSpeedAtStart;
	}

	public void OnDespawned()
	{
		StopCoroutine (CaidaDeAlignSpeed ());
	}

	Vector3 targetPos;
	void Update()
	{
		if (_predictivo && _target!=null) {
			Vector3 targetPosition = _target.position + _targetError.x*Vector3.right+_targetError.y*Vector3.up + _offsetTarget;
			// _targetLastPosition is the aim point from the previous frame and is used to estimate
			// the target's motion; on the first frame after a spawn it is this frame's.
			if (!_hayTargetLastPosition) _targetLastPosition = targetPosition;
			targetPos = F3DPredictTrajectory.Predict (transform.position, targetPosition, _targetLastPosition, _velocidadMS);			
			_targetLastPosition = targetPosition;
			_hayTargetLastPosition = true;

			transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(targetPos - transform.position), Time.deltaTime * _alignSpeed);
		}
		
		Vector3 movement = transform.forward * Time.deltaTime * _velocidadMS;
		
		transform.position += movement;
		
		// Usamos ese desplazamiento para el ray para saber si chocamos
		// cuidado que también podria chocar con la base misiles, ugh
		RaycastHit hit;
		// The ray reaches _RayCastMultiplier times this frame's step ahead, so fast missiles do
		// not tunnel through colliders.
		if(Physics.Raycast(transform.position,transform.forward, out hit, movement.magnitude*_RayCastMultiplier, _layerMask))
		{
			ComprobarChoqueConPlayer(hit);
			Explosion(hit);
		}
	}

	IEnumerator CaidaDeAlignSpeed()
	{
		while (true) {
			if (_target != null) {
				float distance = Vector3.Distance (transform.position, _target.position);
				
				// The turn rate drops near the target, e.g. 5 m gives 0.575, and never goes above
				// the start value.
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
