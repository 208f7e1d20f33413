// Stand-in for the Google billing plugin's event hub: GoogleIAB raises these synchronously.
using System;
using System.Collections.Generic;

/// <summary>
/// Nothing here raises the failure events, unlike the plugin, which does on failure.
/// </summary>
public static class GoogleIABManager
{
	public static event Action billingSupportedEvent;
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event Action<string> queryInventoryFailedEvent;
	public static event Action<GooglePurchase> purchaseSucceededEvent;
	public static event Action<string> purchaseFailedEvent;

	internal static void raiseBillingSupported()
	{
		billingSupportedEvent?.Invoke();
	}

	internal static void raiseQueryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
	{
		queryInventorySucceededEvent?.Invoke(purchases, skus);
	}

	internal static void raisePurchaseSucceeded(GooglePurchase purchase)
	{
		purchaseSucceededEvent?.Invoke(purchase);
	}

	internal static void raisePurchaseFailed(string error)
	{
		purchaseFailedEvent?.Invoke(error);
	}
}
