using UnityEngine;

/// <summary>
/// A missile that waits in its block and launches straight ahead once the player is within 200 m on
/// z. It can be shot down.
/// </summary>
public class MisilRecto : MonoBehaviour, iDamageable
{
	// Velocidad que va a tener en Km/h
	public float _velocidadKMHMax;
	public float _velocidadKMHMin;
	private float _velocidadMS;
	
	public LayerMask _layerMask;
	public GameObject _explosionFX;
	
	public float _RayCastMultiplier = 2;

	PlayerControl _player;
	BloqueSimple _bloquePadre;
	Vector3 _posicionLocal;
	
	void Awake()
	{
		// The prefab's place under its launcher, restored on each reuse from the pool.
		_posicionLocal = transform.localPosition;
	}
	
	void OnEnable()
	{
		// Each enable rolls a new speed between min and max km/h. 0.278 converts km/h to m/s.
		float velocidad = Random.Range (_velocidadKMHMin, _velocidadKMHMax);
		_velocidadMS = velocidad * 0.278f;	// Convertimos a metros por segundo

		_player = ManagerReferencias.instance._playerControl;
		_bloquePadre = GetComponentInParent<BloqueSimple> ();
		_arrancado = false;
		transform.localPosition = _posicionLocal;
	}
	
	bool _arrancado = false;
	void Update()
	{
		// Si está detrás del player, destruido
		if(transform.position.z < _player.transform.position.z-15f)
		{
			OnMissileDestroy();
			return;
		}

		float distanceToPlayer = transform.position.z - _player.transform.position.z;

		// The launch frame only sets the flag, so movement starts on the next frame.
		if (!_arrancado && distanceToPlayer < 200f) {
			_arrancado = true;
		} else if (_arrancado){



			// Calculo del movimiento
			float movement = _velocidadMS * Time.deltaTime;
			
			transform.Translate(transform.forward * movement, Space.World);
			
			
			// Usamos ese desplazamiento para el ray para saber si chocamos
			// cuidado que también podria chocar con la base misiles, ugh
			float posicionZ = transform.position.z;
			Vector3 posicionNextPoint = _bloquePadre._nextPoint.position;

			RaycastHit hit;
			// The ray starts 2 m behind the nose so hits right at the tip still count. It is only
			// cast while the missile is more than 2 m before the next point's z.
			if (posicionZ < posicionNextPoint.z - 2f && Physics.Raycast (transform.position - transform.forward * 2f, transform.forward, out hit, movement * _RayCastMultiplier, _layerMask)) {
				ComprobarChoqueConPlayer (hit);
				Explosion(hit.point);
			}
		}
	}

	void ComprobarChoqueConPlayer(RaycastHit hit)
	{
		iDamageable damageable = hit.collider.GetComponentInParent<iDamageable>();
		
		if(damageable!=null)
		{
			// Deals more damage than a homing missile.
			damageable.RecibeDamage(650, hit.point);
		}
	}
	
	void Explosion(Vector3 hit)
	{
		F3DPool poolinstance= F3DPool.instance;
		poolinstance.Spawn (_explosionFX.transform, hit,_explosionFX.transform.rotation, null);		// la posicion local del bloqueprefab es 0, por lo que aqui estamos usando worldspace o localspace

		OnMissileDestroy ();
	}
	
	void OnMissileDestroy()
	{
		F3DPool pool = F3DPool.instance;
		// The parent object is what goes back to the pool, so it is reparented under the pool
		// first.
		transform.parent.parent = pool.transform;
		pool.Despawn (transform.parent);
	}

	/// <summary>
	/// Any hit makes it explode where it was struck, whatever the damage amount.
	/// </summary>
	public void RecibeDamage(float damage, Vector3 impactPoint)
	{
		Explosion (impactPoint);
	}
}
