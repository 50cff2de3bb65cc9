/*
 * Same recycled ring of track blocks, extended with forks. In normal mode a block is recycled once
 * the player passes the head's exit along z. When the tail is a BloqueBifurcacion, recycling stops
 * and the script watches for the player to near one of that block's fork points. On reaching one,
 * the chosen branch sets the fork's exit and the fork moves to slot 0. The companion is then sent
 * down that branch, and CrearBloquesIniciales rebuilds the rest of the ring from slot 0, one block
 * per frame, stopping early at a new fork.
 */
using UnityEngine;
using System.Collections;

public class CintaTransportadoraBifurcacion : MonoBehaviour {
    public BloquePadre[] _BloquesIniciales;
    public GameObject _player;
    public StatePatternCompi _compi;
    public int _numeroBloques;
    public float _velocidad;
    /// <summary>
    /// True while the tail is a fork waiting for the player to choose a branch.
    /// </summary>
    public bool _bifurcando = false;
	public float _tiempoVida = 20f;
    public BloquePadre[] _MisBloques;
    private float _distancia;
    public int _indicePrimero;
    public int _indiceUltimo;
    private int _ultimCocienteDistancia = 0;
    private Transform _nextActual;
	public bool _crearAlInicio = true;
	private bool _iniciado;
	private bool _reconstruyendo;


    void Start() {		
		if (_crearAlInicio) {
			StartManual ();
		}
	}

	/// <summary>
	/// Public, so the conveyor can be started later when _crearAlInicio is off. The first block is
	/// cast to BloqueSimple, so the starting prefabs must be of that type.
	/// </summary>
	public void StartManual(){
		_iniciado = true;
		_MisBloques = new BloquePadre[_numeroBloques];
		_indiceUltimo = _numeroBloques - 1;        
		int primerIndice = Random.Range (0, _BloquesIniciales.Length);
		Vector3 pos = transform.position;
		Quaternion rot = transform.rotation;
		BloqueSimple nuevo = Instantiate (_BloquesIniciales [primerIndice], pos, rot) as BloqueSimple;
		nuevo.transform.parent = transform;
		_MisBloques [0] = nuevo;
		_nextActual = nuevo._nextPoint;


		_compi._nextTarget = nuevo.GetPrimeroRuta ();
		StartCoroutine (CrearBloquesIniciales ());
	}

	/// <summary>
	/// Stops recycling and destroys every child block after one second; calling StartManual again
	/// builds a fresh ring.
	/// </summary>
	public void DetenerCreacion(){
		_iniciado = false;
		for(int _contador = 0; _contador < transform.childCount; _contador++){
			Destroy(transform.GetChild(_contador).gameObject, 1);
		}
	}

    void Update() {
		// Recycling waits while the ring is rebuilt, as its indices are only set at the end.
		if (_iniciado && !_reconstruyendo) {
			if (!_bifurcando) {
				UpdateNormal ();
			} else {
				UpdateBifurcando ();
			}
		}
		
    }

    void UpdateNormal()
    {
        Vector2 playerV2 = new Vector2(_player.transform.position.x, _player.transform.position.z);
        Vector2 siguienteV2 = new Vector2(_nextActual.position.x, _nextActual.position.z);

		// Compares world z only: the player counts as past the head's exit once further along z.
		if(playerV2.y>siguienteV2.y){
			//borro el first y meto un nuevo ultimo
                BloquePadre pUltimo = _MisBloques[_indiceUltimo];

			// Only a simple tail is recycled here; a fork tail is handled by UpdateBifurcando.
			if (pUltimo.GetType()==typeof(BloqueSimple))
            {
                BloqueSimple ultimo = (BloqueSimple)_MisBloques[_indiceUltimo];

                Transform next = ultimo._nextPoint;
                Vector3 pos = next.position;
                Quaternion rot = next.rotation;
                BloquePadre nuevo = Instantiate(ultimo.getBloqueSiguiente(), pos, rot) as BloquePadre;                
				StartCoroutine(DestroyConRetraso(_MisBloques[_indicePrimero].gameObject));
                _MisBloques[_indicePrimero] = nuevo;
                nuevo.transform.parent = transform;
				ultimo.SetNextRuta(nuevo.GetPrimeroRuta());
                
                _indiceUltimo = _indicePrimero;
                _indicePrimero = (_indicePrimero + 1) % _numeroBloques;  
                _nextActual = _MisBloques[_indicePrimero]._nextPoint;

                
            }
            // Checked after recycling, so a newly spawned fork tail switches the mode on the same
            // frame.
            if (_MisBloques[_indiceUltimo].GetType() == typeof(BloqueBifurcacion))
            {
                _bifurcando = true;
            }
            
        }
    }

    void UpdateBifurcando()
    {
        Vector2 playerV2 = new Vector2(_player.transform.position.x, _player.transform.position.z);
        // This mode is entered only once the tail is a fork, and the cast relies on that.
        BloqueBifurcacion ultimo = (BloqueBifurcacion)_MisBloques[_indiceUltimo];
        for(int i = 0; i < ultimo._bifurcacionPoints.Length; i++)
        {
            Vector2 bifurcacionI = new Vector2(ultimo._bifurcacionPoints[i].position.x, ultimo._bifurcacionPoints[i].position.z);
            // Fork points are checked in order, and the first within 25 units on x and z wins; its
            // index picks both the exit in _nextPoints and the branch route.
            if (Vector2.Distance(playerV2, bifurcacionI)<25)
            {
                _bifurcando = false;
                Transform next = ultimo._nextPoints[i];
                ultimo._nextPoint = next;

                // Swaps the fork into slot 0, because the rebuild grows the ring from slot 0 and
                // so starts at the chosen exit; the former slot 0 block moves to the tail slot.
                _MisBloques[_indiceUltimo] = _MisBloques[0];
                _MisBloques[0] = ultimo;
                _nextActual = ultimo._nextPoint;

                _compi._nextTarget = ultimo.SeleccionarRutaCompi(i);
                // Turns the companion toward the branch's first target before switching it to its
                // flying state.
                _compi.transform.LookAt(_compi._nextTarget.transform.position);
                _compi.CambiaEstado(_compi._vuelaState);

                StartCoroutine(CrearBloquesIniciales());
                break;
            }
        }
    }

    /// <summary>
    /// Rebuilds slots 1 onward from slot 0, waiting a frame between blocks and destroying each old
    /// occupant as its replacement is placed. Update stays paused through _reconstruyendo until
    /// head and tail are reset at the end.
    /// </summary>
    IEnumerator CrearBloquesIniciales()
    {
        _reconstruyendo = true;



        for (int i = 1; i < _numeroBloques; i++)
        {            
            BloquePadre anterior = _MisBloques[i - 1];
            Transform next = anterior._nextPoint;

            Vector3 posicionDelNuevo = next.position;
            Quaternion rotacionNuevo = next.rotation;

            BloquePadre nuevo = Instantiate(anterior.getBloqueSiguiente(), posicionDelNuevo, rotacionNuevo) as BloquePadre;
            nuevo.transform.parent = transform;
            if (_MisBloques[i] != null)
            {
                Destroy(_MisBloques[i].gameObject);
            }
            _MisBloques[i] = nuevo;
            anterior.SetNextRuta(nuevo.GetPrimeroRuta());
            if (nuevo.GetType() == typeof(BloqueBifurcacion))
            {
                _bifurcando = true;
                // Stops at a new fork, which becomes the tail.
                _indiceUltimo = i;
                break;
            }



            yield return new WaitForEndOfFrame();
        }

        // Head is reset to 0; without a fork the tail is the last slot.
        if (!_bifurcando) _indiceUltimo = _numeroBloques - 1;
        _indicePrimero = 0;
        _reconstruyendo = false;
    }

	IEnumerator DestroyConRetraso(GameObject basura)
	{
		yield return new WaitForSeconds(_tiempoVida);
		Destroy(basura);
	}
}
