/*
 * Picks the next level block by weighted random choice among candidate blocks and links route
 * points between blocks. Awake builds running totals of the weights and looks up the child
 * transforms, so the other methods only work after Awake has run.
 */
using UnityEngine;

public class Bloque : MonoBehaviour {
    public Transform _nextPoint;
    public Bloque[] _posiblesBloques;
    public float[] _probabilidades;

    private Transform _rutaCompi;

    private float[] _rangosProbabilidades;

    private float _probabilidadMax;

    // Use this for initialization
    void Awake()
    {
        _rutaCompi = transform.FindChild("RutaCompi");
        _nextPoint = transform.FindChild("Next");

        // Running totals: weights {2,1,3} give ranges {2,3,6} and a maximum of 6.
        _rangosProbabilidades = new float[_probabilidades.Length];
        for(int i = 0; i < _probabilidades.Length; i++)
        {
            if (i == 0)
            {
                _rangosProbabilidades[i] = _probabilidades[i];
            }else
            {
                _rangosProbabilidades[i] = _probabilidades[i] + _rangosProbabilidades[i - 1];
            }
            _probabilidadMax = _probabilidadMax + _probabilidades[i];
        }
    }

    void Start()
    {
        
    }

    public RutaTarget GetPrimeroRuta()
    {
        return _rutaCompi.GetChild(0).GetComponent<RutaTarget>();
    }

    public void SetNextRuta(RutaTarget nextTarget)
    {
        _rutaCompi.GetChild(_rutaCompi.childCount - 1).GetComponent<RutaTarget>()._nextTarget = nextTarget;
    }

    public Bloque getBloqueSiguiente()
    {
        // A draw of 2.5 is not below the first range (2) but is below the second (3), so index 1
        // is picked. _posiblesBloques needs at least as many entries as _probabilidades.
        float valorElegido = Random.Range(0f, _probabilidadMax);
        int i = 0;
        // The draw can equal the maximum, and all weights can be 0: what no range takes is the last.
        for (; i < _rangosProbabilidades.Length - 1; i++)
        {
            if (valorElegido < _rangosProbabilidades[i])
            {
                break;
            }
        }

        return _posiblesBloques[i];
    }
}
