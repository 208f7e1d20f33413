// Stand-in for the Google Play billing plugin: no store and no money here; billing is always
// supported, nothing has been bought before, prices are this stand-in's own, and every purchase
// is answered unpaid unless a test armed payNextPurchase().
using System;
using System.Collections.Generic;

public static class GoogleIAB
{
	private static bool _payNext;

	public static void init(string publicKey)
	{
		Console.WriteLine("billing: connected");
		GoogleIABManager.raiseBillingSupported();
	}

	public static void queryInventory(string[] skus)
	{
		List<GoogleSkuInfo> infos = new List<GoogleSkuInfo>();

		foreach (string sku in skus)
		{
			infos.Add(new GoogleSkuInfo { productId = sku, price = PriceOf(sku) });
		}

		GoogleIABManager.raiseQueryInventorySucceeded(new List<GooglePurchase>(), infos);
	}

	public static void purchaseProduct(string sku)
	{
		Console.WriteLine("billing: purchase asked: " + sku);

		if (_payNext)
		{
			_payNext = false;
			Console.WriteLine("billing: paid: " + sku);
			GoogleIABManager.raisePurchaseSucceeded(new GooglePurchase { productId = sku });
		}
		else
		{
			Console.WriteLine("billing: not paid");
			GoogleIABManager.raisePurchaseFailed("not paid");
		}
	}

	public static void consumeProduct(string sku)
	{
		Console.WriteLine("billing: consumed " + sku);
	}

	// For tests only: never called by the game or the player. Makes the next purchaseProduct,
	// and only that one, answer paid.
	public static void payNextPurchase()
	{
		_payNext = true;
	}

	private static string PriceOf(string sku)
	{
		switch (sku.Substring(sku.LastIndexOf('.') + 1))
		{
			case "coins2":
			case "unlimited":
				return "$4.99";
			case "coins3":
				return "$9.99";
			case "doubler":
				return "$1.99";
			default:
				return "$0.99";
		}
	}
}
