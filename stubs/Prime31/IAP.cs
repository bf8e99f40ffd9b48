// Stand-in for the billing plug-in. It answers unpaid: the product list comes back with no purchased
// item, and a purchase fails. Only a test's own call can change that (purchaseSucceedsInTest, or an
// item added to androidPurchasedItems).
using System;
using System.Collections.Generic;
using UnityEngine;

public class IAPProduct
{
	public string productId;
	public string title;
	public string price;
}

public class GooglePurchase
{
	public string productId;
}

public static class IAP
{
	public static List<GooglePurchase> androidPurchasedItems = new List<GooglePurchase>();
	public static bool purchaseSucceedsInTest;

	public static void init(string androidPublicKey)
	{
		Debug.Log("IAP init");
	}

	public static void requestProductData(string[] iosProductIdentifiers, string[] androidSkus, Action<List<IAPProduct>> completionHandler)
	{
		List<IAPProduct> products = new List<IAPProduct>();
		foreach (string sku in androidSkus) products.Add(new IAPProduct { productId = sku, title = sku, price = "-" });
		completionHandler(products);
	}

	public static void purchaseNonconsumableProduct(string productId, Action<bool, string> completionHandler)
	{
		if (purchaseSucceedsInTest) completionHandler(true, null);
		else completionHandler(false, "Billing unavailable");
	}
}
