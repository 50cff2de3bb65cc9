/*
 * Plays a timed series of instruction screens, then loads the tutorial scene. Each screen change
 * happens between a 0.2 s fade out and fade in, so objects swap while the view is dark. After the
 * energy demo, the sequence branches on the gamepad flag of ManagerGamepadChecker on the
 * persistent singleton: it shows either gamepad instructions or four touchpad screens. Only then
 * does it start loading "Tutorial" asynchronously, holding activation until the load is ready. The
 * method must be started as a coroutine by its caller.
 */
using UnityEngine.SceneManagement;
using UnityEngine;
using System.Collections;
using VRStandardAssets.Utils;

public class LoadingInstrucciones : MonoBehaviour {

    public VRCameraFade m_CameraFade;

    public GameObject _loading;
    public GameObject _instruccion_gamepad;
    public GameObject _instruccion_L_R;
    public GameObject _instruccion_U_D;
    public GameObject _instruccionEnergia;
    public GameObject _energiaOK;
    public GameObject _energiaDanger;

    public GameObject _touchpadShot;
    public GameObject _touchpadShot2;
    public GameObject _touchpadSlowDown;
    public GameObject _touchpadSpeedUp;
    
    /// <summary>
    /// Timing: 5 s each for the up-down and left-right screens and 10 s of energy blinking. Then
    /// come 6 s for the gamepad or 20 s for the touchpad, plus the fades.
    /// </summary>
    public IEnumerator MostrarInstruccionesYCargarEscena()
    {
        _instruccion_U_D.SetActive(true);
        _loading.SetActive(false);
        yield return new WaitForSeconds(5f);
        yield return StartCoroutine(m_CameraFade.BeginFadeOut(0.2f, true));
        _instruccion_U_D.SetActive(false);
        _instruccion_L_R.SetActive(true);
        yield return StartCoroutine(m_CameraFade.BeginFadeIn(0.2f, true));
        yield return new WaitForSeconds(5f);
        yield return StartCoroutine(m_CameraFade.BeginFadeOut(0.2f, true));
        _instruccion_L_R.SetActive(false);
        _instruccionEnergia.SetActive(true);
        // The energy indicator alternates between OK and danger every 2 s, ending on OK.
        _energiaOK.SetActive(true);
        yield return StartCoroutine(m_CameraFade.BeginFadeIn(0.2f, true));
        yield return new WaitForSeconds(2f);
        _energiaOK.SetActive(false);
        _energiaDanger.SetActive(true);
        yield return new WaitForSeconds(2f);
        _energiaOK.SetActive(true);
        _energiaDanger.SetActive(false);
        yield return new WaitForSeconds(2f);
        _energiaOK.SetActive(false);
        _energiaDanger.SetActive(true);
        yield return new WaitForSeconds(2f);
        _energiaOK.SetActive(true);
        _energiaDanger.SetActive(false);
        yield return new WaitForSeconds(2f);
        // The flag is read once, here, and it decides the rest of the sequence.
        if (SingletonEntreEscenas.Instance.GetComponent<ManagerGamepadChecker>()._hayGamepad)
        {
            yield return StartCoroutine(m_CameraFade.BeginFadeOut(0.2f, true));
            _instruccionEnergia.SetActive(false);
            // The last swap left _energiaOK on and _energiaDanger off, so hiding these two clears
            // the energy display.
            _energiaOK.SetActive(false);
            _instruccion_gamepad.SetActive(true);
            yield return StartCoroutine(m_CameraFade.BeginFadeIn(0.2f, true));
            yield return new WaitForSeconds(6f);
            yield return StartCoroutine(m_CameraFade.BeginFadeOut(0.2f, true));
            _instruccion_gamepad.SetActive(false);
            _loading.SetActive(true);
            yield return StartCoroutine(m_CameraFade.BeginFadeIn(0.2f, true));
        } else
        {
            yield return StartCoroutine(m_CameraFade.BeginFadeOut(0.2f, true));
            _instruccionEnergia.SetActive(false);
            _energiaOK.SetActive(false);

            _touchpadShot.SetActive(true);
            yield return StartCoroutine(m_CameraFade.BeginFadeIn(0.2f, true));
            yield return new WaitForSeconds(5f);
            yield return StartCoroutine(m_CameraFade.BeginFadeOut(0.2f, true));
            _touchpadShot.SetActive(false);
            _touchpadShot2.SetActive(true);
            yield return StartCoroutine(m_CameraFade.BeginFadeIn(0.2f, true));
            yield return new WaitForSeconds(5f);
            yield return StartCoroutine(m_CameraFade.BeginFadeOut(0.2f, true));
            _touchpadShot2.SetActive(false);
            _touchpadSlowDown.SetActive(true);
            yield return StartCoroutine(m_CameraFade.BeginFadeIn(0.2f, true));
            yield return new WaitForSeconds(5f);
            yield return StartCoroutine(m_CameraFade.BeginFadeOut(0.2f, true));
            _touchpadSlowDown.SetActive(false);
            _touchpadSpeedUp.SetActive(true);
            yield return StartCoroutine(m_CameraFade.BeginFadeIn(0.2f, true));
            yield return new WaitForSeconds(5f);
            yield return StartCoroutine(m_CameraFade.BeginFadeOut(0.2f, true));
            _touchpadSpeedUp.SetActive(false);
            _loading.SetActive(true);
            yield return StartCoroutine(m_CameraFade.BeginFadeIn(0.2f, true));
        }

        AsyncOperation async = SceneManager.LoadSceneAsync("Tutorial");
        // Activation is held so the scene does not appear before the fade; while it is held, Unity
        // stops load progress at 0.9.
        async.allowSceneActivation = false;
        bool interruptor = true;

        while (!async.isDone)
        {
            // The exact compare with 0.9 relies on progress stopping at that value while
            // activation is held. interruptor makes the fade and activation happen only once.
            if (async.progress == 0.9f && interruptor)
            {
                // The fade is not awaited; the 0.5 s wait matches its length before the scene is
                // let through.
                StartCoroutine(m_CameraFade.BeginFadeOut(0.5f, true));
                yield return new WaitForSeconds(0.5f);
                async.allowSceneActivation = true;
                interruptor = false;
            }
            // isDone only becomes true after activation, so the loop keeps polling each frame
            // until then.
            yield return new WaitForEndOfFrame();
        }
    }
}
