using UnityEngine;

/// <summary>
/// In-app purchases through the store; lives on the ManagerJuego object.
/// </summary>
public class IAPSkyfighter : MonoBehaviour {
	public static event System.Action OnFinishIAP;

	public bool CheckBuy(string sku)
	{
		return BillingStore.IsPurchased(sku);
	}

	public void BuyNonConsumable(string sku)
	{
		BillingStore.Purchase(sku, FinCompra);
	}

	/// <summary>
	/// The store has answered, bought or not.
	/// </summary>
	private void FinCompra(bool comprado)
	{
		if (OnFinishIAP != null)
		{
			OnFinishIAP();
		}
	}
}
