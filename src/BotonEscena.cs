using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using VRStandardAssets.Utils;

// This script is for loading scenes using a reticle based input.
public class BotonEscena : MonoBehaviour
{
    /// <summary>
    /// Loads a scene after a camera fade, either directly or through the loading screen.
    /// </summary>
    [SerializeField] private string m_SceneToLoad;              // Name of the VRScene to load
    [SerializeField] private VRCameraFade m_CameraFade;         // Reference to VRCameraFade functionality (to fade to white then load new scene).

    public VRInteractiveItem _interactiveItems;                 // The interactive item where the user should click to load the level.

    private Renderer _renderer;
    public bool _loadingScreen = true;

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
        // Clicks during a fade are ignored so a scene load is not started twice.
        if (m_CameraFade.IsFading)
        {
            yield break;
        }

        // Wait for camera fade to finish.
        yield return StartCoroutine(m_CameraFade.BeginFadeOut(0.5f, true));

        // Load scene specified by name.
        if (_loadingScreen)
        {
            // The loading screen reads this static name to know which scene to load next.
            LoadingManager._escenaACargar = m_SceneToLoad;
            SceneManager.LoadScene("LoadingScreen");
        }
        else
        {
            SceneManager.LoadScene(m_SceneToLoad);
        }
    }
}
