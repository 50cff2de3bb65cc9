// Stand-in for the app store's billing service (not rebuilt): nothing is paid here, so nothing is bought.
using System;
using System.Collections.Generic;

public static class BillingStore
{
	static readonly HashSet<string> _bought = new HashSet<string>();

	public static bool IsPurchased(string sku) { return _bought.Contains(sku); }

	/// <summary>The store answers that the purchase was not paid.</summary>
	public static void Purchase(string sku, Action<bool> done)
	{
		UnityEngine.Debug.Log("store: " + sku + " not paid");
		done(false);
	}

	/// <summary>For tests only: records the sku as bought.</summary>
	public static void MarkBoughtForTests(string sku) { _bought.Add(sku); }
}
