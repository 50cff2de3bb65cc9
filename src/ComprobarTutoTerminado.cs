using UnityEngine;
using VRStandardAssets.Utils;

// Shows the final test button once the tutorial has been finished.
public class ComprobarTutoTerminado : MonoBehaviour
{

    public GameObject _botonTrainingDay;
    public GameObject _botonFinalTest;

    // Use this for initialization
    void Start()
    {
        // Only a stored value of 1 counts as tutorial finished.
        if (PlayerPrefs.HasKey("TutoTerminado") && PlayerPrefs.GetInt("TutoTerminado") == 1)
        {
            _botonTrainingDay.SetActive(false);
            _botonFinalTest.SetActive(true);
        } else
        {
            _botonTrainingDay.SetActive(true);
            _botonFinalTest.SetActive(false);
        }
    }
}
