/*
 * Makes a VR button that, when its interactive item is clicked, has the shared group deactivate
 * the current button and activate this one by index. Activation shows the on material and this
 * button's leaderboard; deactivation restores the off material and hides it.
 */
using UnityEngine;
using VRStandardAssets.Utils;
using UnityEngine.SceneManagement;

public class BotonLeaderboard : BotonActivable
{
    // Referencias
    public ManagerGrupoBotones _grupoBotones;

    /// <summary>
    /// Compared with the group's _indiceBotonActivo and passed to ActivarBoton.
    /// </summary>
    public int _indiceBoton;

    // Materiales
    public Material _onMaterial;
    public Material _offMaterial;

    public GameObject _myLeaderboard;

    private Renderer _renderer;
    public VRInteractiveItem _interactiveItems;


    
       

    // ---------------------------------
    // Unity Funciones ------------------
    // --------------------------------
    void Awake()
    {
        _renderer = GetComponent<Renderer>();
    }

    private void OnEnable()
    {
        
        // The handler is added only when an item is assigned, and OnDisable removes it, so
        // re-enabling never stacks handlers.
        if (_interactiveItems)
        {
            _interactiveItems.OnClick += HandleClick;
        }
    }

    private void OnDisable()
    {
       
        if (_interactiveItems)
        {
            _interactiveItems.OnClick -= HandleClick;
        }
    }

    //Funciones ---------------
    public override void Activar()
    {
        _renderer.material = _onMaterial;
        _myLeaderboard.SetActive(true);
        _interactiveItems._disabledEvents = true;
    }

    public override void Desactivar()
    {
        _renderer.material = _offMaterial;
        _myLeaderboard.SetActive(false);
        _interactiveItems.gameObject.SetActive(true);
        _interactiveItems._disabledEvents = false;
    }

    // ------------------------------------
    // --------------- Funciones ----------
    // ------------------------------------
    private void HandleClick()
    {
        // Clicking the already active button does nothing, so it is not switched off and on again.
        if (_grupoBotones._indiceBotonActivo == _indiceBoton)
        {
            return;
        }
        _grupoBotones.DesactivarBoton();
        _grupoBotones.ActivarBoton(_indiceBoton);
    }
}
