// Stand-in for StoreKit, the app store's billing plug-in. Nothing here takes money: a purchase is
// logged as unpaid and never succeeds, and a restore finds nothing.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class StoreKitManager
{
	public static event Action<string> OnPurchaseSuccess;
	public static event Action OnProductListReady;
	public static event Action OnProductListFailed;

	public static void productsLoadedSuccessEvent()
	{
		Debug.Log("StoreKit > product list ready");
		if (OnProductListReady != null)
			OnProductListReady();
	}

	public static void productsLoadingFailureEvent(string error)
	{
		Debug.Log("StoreKit > product list failed: " + error);
		if (OnProductListFailed != null)
			OnProductListFailed();
	}
}

public static class StoreKitBinding
{
	private static List<string> requested = new List<string>();

	public static void requestProductData(string[] productIdentifiers)
	{
		requested = new List<string>(productIdentifiers);
		Debug.Log("StoreKit > product data asked for " + string.Join(", ", productIdentifiers));
	}

	/// <summary>
	/// Ready when products were asked for, failed when none were.
	/// </summary>
	public static void requestProductsList()
	{
		if (requested.Count > 0)
			StoreKitManager.productsLoadedSuccessEvent();
		else
			StoreKitManager.productsLoadingFailureEvent("no products requested");
	}

	public static void purchaseProduct(string productIdentifier)
	{
		Debug.Log("StoreKit > purchase " + productIdentifier + ": not paid, nothing bought");
	}

	public static void restoreCompletedTransactions()
	{
		Debug.Log("StoreKit > restore: nothing to restore");
	}
}
