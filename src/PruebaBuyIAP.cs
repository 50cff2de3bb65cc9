using UnityEngine;
using System.Collections;

public class PruebaBuyIAP : MonoBehaviour {

	// Use this for initialization
	void Start () {
        StartCoroutine(onclickcustom());
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    IEnumerator onclickcustom()
    {
        // After four seconds VR is turned off and the button's click is triggered.
        yield return new WaitForSeconds(4f);

        UnityEngine.VR.VRSettings.enabled = false;
        this.gameObject.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();

    }
}
