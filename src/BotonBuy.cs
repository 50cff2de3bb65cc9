using UnityEngine;
using VRStandardAssets.Utils;

// Button that starts the purchase of a product and shows the play button once it is bought.
public class BotonBuy : MonoBehaviour
{
    public TextMesh _precio;
    public float _precioFloat;
    public GameObject _playButton;



    public string _sku = "SKU";                                 // Este es el id del SKU del producto a vender
    public VRInteractiveItem _interactiveItems;                 // The interactive item where the user should click.
    public AvisoIAP _AvisoIAP;                                 // la pantalla de aviso de IAP


    private Renderer _renderer;

    private void Start()
    {

        ComprobarComprado();                //Comprobamos si ya lo hemos comprado anteriormente
        
    }
    
    private void OnEnable()
    {

        if (_interactiveItems)
        {
            _interactiveItems.OnClick += HandleClick;
        }
        // Rechecks the purchase whenever the store flow finishes.
        IAPSkyfighter.OnFinishIAP += ComprobarComprado;
    }

    /// <summary>
    /// Shows the play button instead of this one if the product is recorded as bought, locally or
    /// by the store.
    /// </summary>
    private void ComprobarComprado()
    {
        bool bought = false;
        ZPlayerPrefs.Initialize("YOUR_PREFS_KEY", "YOUR_PREFS_SALT");
        if (ZPlayerPrefs.HasKey(_sku))
        {
            // Any positive stored value counts as bought.
            bought = ZPlayerPrefs.GetInt(_sku) > 0;
        }
        

        if (bought)
        {
            _playButton.SetActive(true);
            gameObject.SetActive(false);
        } else
        {
            if (GameObject.Find("ManagerJuego").GetComponent<IAPSkyfighter>().CheckBuy(_sku))
            {
                ZPlayerPrefs.Initialize("YOUR_PREFS_KEY", "YOUR_PREFS_SALT");
                // The store confirmed the purchase, so it is stored locally under its _sku.
                ZPlayerPrefs.SetInt(_sku, 1);
                ZPlayerPrefs.Save();

                _playButton.SetActive(true);
                gameObject.SetActive(false);
            }

        }

    }

    private void OnDisable()
    {
        if (_interactiveItems)
        {
            _interactiveItems.OnClick -= HandleClick;
        }

        IAPSkyfighter.OnFinishIAP -= ComprobarComprado;
    }

    private void HandleClick()
    {
        _AvisoIAP.ShowIAP(_sku);
    }
}
