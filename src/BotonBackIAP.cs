using System.Collections;
using UnityEngine;
using VRStandardAssets.Utils;

// Closes the purchase notice after a camera fade, using a reticle based input.
public class BotonBackIAP : MonoBehaviour
{
    /// <summary>
    /// Closes the purchase notice after fading the camera out.
    /// </summary>
    [SerializeField] private VRCameraFade m_CameraFade;         // Reference to VRCameraFade functionality.

    public VRInteractiveItem _interactiveItems;                 // The interactive item where the user should click.
    public AvisoIAP _AvisoIAP;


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
        StartCoroutine(ActivateButton());
    }

    public void ActivateButtonUI()
    {
        StartCoroutine(ActivateButton());
    }

    private IEnumerator ActivateButton()
    {
        // Ignores clicks while a fade is running, so repeated clicks start only one close.
        if (m_CameraFade.IsFading)
        {
            yield break;
        }

        // Wait for camera fade to finish.
        yield return StartCoroutine(m_CameraFade.BeginFadeOut(0.5f, true));

        // Restores the normal panel and hides the purchase panel.
        _AvisoIAP.ControlIAP(false);
    }
}
