/*
 * Keeps a fixed-length ring of track blocks ahead of the player, like an endless conveyor. Start
 * lays _numeroBloques blocks end to end, each at the previous block's exit point, and chains their
 * routes. Update recycles once the player is within 25 units of the head block's exit: it spawns a
 * new tail, reuses the head's slot and destroys the old head after a delay.
 */
using UnityEngine;
using System.Collections;

public class CintaTransportadora : MonoBehaviour {

    public Bloque[] _BloquesIniciales;
    public GameObject _player;
    public StatePatternCompi _compi;
    public int _numeroBloques;
    public float _velocidad;
	public float _tiempoVida = 20f;

	public bool _crearAlInicio = true;

    private Bloque[] _MisBloques;
    public int _indicePrimero;
    public int _indiceUltimo;
	private Transform _nextActual;

    void Start()
    {
		if(_crearAlInicio)
		{
			_MisBloques = new Bloque[_numeroBloques];
			// The head starts at slot 0 and the tail at the last slot; Update then moves both
			// around the ring.
			_indiceUltimo = _numeroBloques-1;        
			int primerIndice = Random.Range(0, _BloquesIniciales.Length);
			Vector3 pos = Vector3.zero;
			Quaternion rot = transform.rotation;
			Bloque nuevo = Instantiate(_BloquesIniciales[primerIndice], pos, rot) as Bloque;
			nuevo.transform.parent = transform;
			_MisBloques[0] = nuevo;
			_nextActual = nuevo._nextPoint;
	      

			// The companion starts on the first block's route, which later blocks extend through
			// SetNextRuta.
			_compi._nextTarget = nuevo.GetPrimeroRuta();
			for (int i = 1; i < _numeroBloques; i++)
			{
				Bloque anterior = _MisBloques[i - 1];
				Transform next = anterior._nextPoint;

				pos = next.position;
				rot = next.rotation;

				nuevo = Instantiate(anterior.getBloqueSiguiente(), pos, rot) as Bloque;
				nuevo.transform.parent = transform;
				_MisBloques[i] = nuevo;
				anterior.SetNextRuta(nuevo.GetPrimeroRuta());
			}
		}
    }

    void Update()
    {
        Vector2 playerV2 = new Vector2(_player.transform.position.x, _player.transform.position.z);
        Vector2 siguienteV2 = new Vector2(_nextActual.position.x, _nextActual.position.z);

		
		if (Vector2.Distance(playerV2, siguienteV2) < 25f)
        {
            //borro el first y meto un nuevo ultimo
            Bloque ultimo = _MisBloques[_indiceUltimo];
            Transform next = ultimo._nextPoint;
            Vector3 pos = next.position;
            Quaternion rot = next.rotation;
            Bloque nuevo = Instantiate(_MisBloques[_indiceUltimo].getBloqueSiguiente(), pos, rot) as Bloque;


			// The old head lingers for _tiempoVida seconds, while its slot is reused at once.
			StartCoroutine(DestroyConRetraso(_MisBloques[_indicePrimero].gameObject));

            _MisBloques[_indicePrimero] = nuevo;
            nuevo.transform.parent = transform;
            // The new block took the head's slot, so that slot becomes the tail and the head
            // advances: with 5 blocks, head 0 becomes the tail and the head moves to 1.
            _indiceUltimo = _indicePrimero;
            _indicePrimero = (_indicePrimero + 1) % _numeroBloques;
            _nextActual = _MisBloques[_indicePrimero]._nextPoint;           
			// Links the old tail's route to the new block, so the route stays continuous.
			ultimo.SetNextRuta(nuevo.GetPrimeroRuta());
        }
    }

	IEnumerator DestroyConRetraso(GameObject basura)
	{
		yield return new WaitForSeconds(_tiempoVida);
		Destroy(basura);
	}
}
