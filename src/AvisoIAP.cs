/*
 * Starts a purchase by item id. With VR on it only opens the confirmation panel, whose confirm
 * button calls ButtonIAP with the id that ShowIAP stored. With VR off it buys after 0.5 s.
 */
using UnityEngine;
using System.Collections;

public class AvisoIAP : MonoBehaviour {

    public GameObject _PanelIAP;
    public GameObject _PanelNormal;

    string IdItem;


    public void ControlIAP(bool action)
    {
            _PanelNormal.SetActive(!action);
            _PanelIAP.SetActive(action);
    }

    public void ShowIAP(string BuyID)
    {
        IdItem = BuyID;
        if (UnityEngine.VR.VRSettings.enabled)
        {
            ControlIAP(true);
        } else
        {
            StartCoroutine(ShowBuy(IdItem, 0.5f)); 
        }
        
    }

    IEnumerator ShowBuy(string BuyID, float time)
    {
        yield return new WaitForSeconds(time);
        if (UnityEngine.VR.VRSettings.enabled) { 
            // VR is switched off before the store call. The confirmation panel is hidden whichever
            // route led here.
            UnityEngine.VR.VRSettings.enabled = false;
        }
        ControlIAP(false);
        GameObject.Find("ManagerJuego").GetComponent<IAPSkyfighter>().BuyNonConsumable(BuyID);
    }

    public void ButtonIAP()
    {
        StartCoroutine(ShowBuy(IdItem, 0.5f));
    }
}
