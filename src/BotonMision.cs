/*
 * Clicking a mission that is not already active turns this button's material on and asks the
 * manager to close the current mission and open this one. It then stops its own click events until
 * the manager calls Desactivar.
 */
using UnityEngine;
using VRStandardAssets.Utils;

// Selects a mission using a reticle based input.
public class BotonMision : MonoBehaviour
{
    public int _indiceMision;
    public Material _OffMaterial;
    public Material _OnMaterial;
    public VRInteractiveItem _interactiveItems;                 // The interactive item where the user should click.
    public ManagerMisiones _managerMisiones;


    private Renderer _renderer;

    private void Start()
    {
        _renderer = GetComponent<Renderer>();
    }

    private void OnEnable()
    {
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

    private void HandleClick()
    {
        if (_managerMisiones._indiceMisionActiva != _indiceMision)
        {
            _renderer.material = _OnMaterial;
            _managerMisiones.DesactivarMision();
            _managerMisiones.ActivarMision(_indiceMision);
            _interactiveItems._disabledEvents = true;
        }
    }

    public void Desactivar()
    {
        // Called through ManagerMisiones.DesactivarMision when another mission takes over; it
        // restores the off look and accepts clicks again.
        _renderer.material = _OffMaterial;
        _interactiveItems._disabledEvents = false;
    }

}
