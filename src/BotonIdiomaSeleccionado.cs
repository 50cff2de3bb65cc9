/*
 * Selects this UI button at start when its language code matches the culture the localization
 * manager has loaded.
 */
using UnityEngine;
using SmartLocalization;
using UnityEngine.UI;

public class BotonIdiomaSeleccionado : MonoBehaviour {
    public string _languageCode = "en";

    // Use this for initialization
    void Start () {
	    if (LanguageManager.Instance.CurrentlyLoadedCulture.languageCode == _languageCode)
        {
            Button b = GetComponent<Button>();
            b.Select();
        }
	}
}
