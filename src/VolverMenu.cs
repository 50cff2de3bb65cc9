/*
 * Saves PlayerPrefs when the scene starts. When Escape is pressed, it returns to the Menu scene
 * after a half-second camera fade, ignoring presses made while a fade is running.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using VRStandardAssets.Utils;

public class VolverMenu : MonoBehaviour {

	// Use this for initialization
	void Start () {
        PlayerPrefs.Save();
	}
	
	// Update is called once per frame
	void Update () {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            StartCoroutine(CambiarEscena("Menu"));
        }
    }

    IEnumerator CambiarEscena(string escena)
    {
        VRCameraFade _fxVR = ManagerReferencias.instance._cameraFade;
        if (_fxVR.IsFading)
        {
            yield break;
        }
        yield return StartCoroutine(_fxVR.BeginFadeOut(0.5f, true));
        SceneManager.LoadScene(escena);
    }
}
