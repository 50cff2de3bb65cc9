using UnityEngine;

/// <summary>
/// Fork block: the player's route follows one of several branches chosen at runtime.
/// </summary>
public class BloqueBifurcacion : BloquePadre
{
    public Transform[] _bifurcacionPoints;
    public Transform[] _nextPoints;    
    public RutaTarget _targetAntesBifurcacion;
    public Transform[] _rutasBifurcacion;

    public BloquePadre[] _posiblesBloques;
    public float[] _probabilidades;
    private float[] _rangosProbabilidades;
    private float _probabilidadMax = 0;

    public void Awake()
    {
        // Builds running totals: weights 2, 3, 5 give limits 2, 5, 10, and the maximum is 10.
        _rangosProbabilidades = new float[_probabilidades.Length];

        for (int i = 0; i < _probabilidades.Length; i++) 
        {
            if (i == 0)
            {
                _rangosProbabilidades[i] = _probabilidades[i];
            }
            else
            {
                _rangosProbabilidades[i] = _probabilidades[i]+_rangosProbabilidades[i-1];
            }

            _probabilidadMax = _probabilidadMax + _probabilidades[i];
        }        
    }

    void Update()
    {
     
    }

    public override BloquePadre getBloqueSiguiente()
    {
        // A draw in [0,max) lands in the first range whose limit exceeds it; a draw of 4 picks
        // index 1. A draw of max, or any draw when all weights are 0, falls to the last.
        float random = Random.Range(0f, _probabilidadMax);
        int i = 0;
        for (; i < _rangosProbabilidades.Length - 1; i++)
        {
            if (random < _rangosProbabilidades[i])
            {
                break;
            }
        }

        // Returns by loop index; if no range matched, the index is the last one.
        return _posiblesBloques[i];
    }

    /// <summary>
    /// Links the route before the fork to the chosen branch and finds the branch's tail for the
    /// next link.
    /// </summary>
    public RutaTarget SeleccionarRutaCompi(int indiceRuta)
    {
        RutaTarget primero = _rutasBifurcacion[indiceRuta].GetChild(0).GetComponent<RutaTarget>();
        _targetAntesBifurcacion._nextTarget = primero;
        RutaTarget ultimo = primero;
        // Follows the chain to its end; a cyclic route would never stop.
        while (ultimo._nextTarget != null)
        {
            ultimo = ultimo._nextTarget;
        }
        _ultimoRuta = ultimo;
        return primero;     
    }
}
