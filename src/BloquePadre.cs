/*
 * Base for track blocks: an exit point, first and last route targets, and SetNextRuta to chain the
 * last onward.
 */
using UnityEngine;

public abstract class BloquePadre : MonoBehaviour {
    public Transform _nextPoint;
    public RutaTarget _primerRuta;
    public RutaTarget _ultimoRuta;

    public RutaTarget GetPrimeroRuta()
    {
        return _primerRuta;
    }

    public void SetNextRuta(RutaTarget nextTarget)
    {
        _ultimoRuta._nextTarget = nextTarget;
    }

    public abstract BloquePadre getBloqueSiguiente();
}
