// Stand-in for the Google in-app billing plug-in. Billing is supported, but nothing is paid: a purchase
// fails unless a test's own call has marked that product paid. Answers come through GoogleIABManager on
// the next frame.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GooglePurchase
{
	public enum GooglePurchaseState { Purchased, Canceled, Refunded }

	/// <summary>
	/// A purchase here carries only its product and state, with none of the order id or purchase
	/// token that Google Play billing gives.
	/// </summary>
	public string productId;
	public GooglePurchaseState purchaseState;
}

public class GoogleSkuInfo {}

public static class GoogleIAB
{
	static readonly HashSet<string> paid = new HashSet<string>();
	static readonly HashSet<string> owned = new HashSet<string>();

	/// <summary>For tests only: the next purchase of this product is paid.</summary>
	public static void MarkPaid(string sku) { paid.Add(sku); }

	public static void init(string publicKey)
	{
		Console.WriteLine("[billing] init");
		Engine.later.Add(() => GoogleIABManager.billingSupported());
	}

	public static void queryInventory(string[] skus)
	{
		Console.WriteLine("[billing] query inventory: " + string.Join(", ", skus));
		List<GooglePurchase> purchases = new List<GooglePurchase>();
		foreach (string sku in skus)
			if (owned.Contains(sku)) purchases.Add(Purchased(sku));
		// The sku details list is always empty here, where Google Play billing would describe each
		// queried product.
		Engine.later.Add(() => GoogleIABManager.queryInventorySucceeded(purchases, new List<GoogleSkuInfo>()));
	}

	public static void purchaseProduct(string sku)
	{
		Console.WriteLine("[billing] purchase " + sku);
		if (paid.Remove(sku))
		{
			owned.Add(sku);
			Engine.later.Add(() => GoogleIABManager.purchaseSucceeded(Purchased(sku)));
		}
		else Engine.later.Add(() => GoogleIABManager.purchaseFailed("not paid"));
	}

	public static void consumeProduct(string sku)
	{
		Console.WriteLine("[billing] consume " + sku);
		if (owned.Remove(sku)) Engine.later.Add(() => GoogleIABManager.consumePurchaseSucceeded(Purchased(sku)));
		else Engine.later.Add(() => GoogleIABManager.consumePurchaseFailed("not owned"));
	}

	static GooglePurchase Purchased(string sku) { return new GooglePurchase { productId = sku, purchaseState = GooglePurchase.GooglePurchaseState.Purchased }; }
}

public static class GoogleIABManager
{
	public static event Action billingSupportedEvent;
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event Action<GooglePurchase> purchaseSucceededEvent;
	public static event Action<string> purchaseFailedEvent;
	public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
	public static event Action<string> consumePurchaseFailedEvent;

	internal static void billingSupported() { if (billingSupportedEvent != null) billingSupportedEvent(); }
	internal static void queryInventorySucceeded(List<GooglePurchase> p, List<GoogleSkuInfo> s) { if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(p, s); }
	internal static void purchaseSucceeded(GooglePurchase p) { if (purchaseSucceededEvent != null) purchaseSucceededEvent(p); }
	internal static void purchaseFailed(string error) { if (purchaseFailedEvent != null) purchaseFailedEvent(error); }
	internal static void consumePurchaseSucceeded(GooglePurchase p) { if (consumePurchaseSucceededEvent != null) consumePurchaseSucceededEvent(p); }
	internal static void consumePurchaseFailed(string error) { if (consumePurchaseFailedEvent != null) consumePurchaseFailedEvent(error); }
}
