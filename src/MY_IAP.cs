/*
 * Tracks whether the one non-consumable product that turns ads off has been bought. The purchase
 * is remembered by storing the product ID in PlayerPrefs; Check reads it at startup and either
 * hides ads or initialises the store. Get_Products must complete before BUY does anything, and its
 * callback also restores a purchase already listed among the Android purchases. Save_Purchase and
 * Delete_Purchase keep the flag, the stored value and ad visibility in step.
 */
using UnityEngine;
using System.Collections.Generic;

public class MY_IAP : MonoBehaviour 
{
	public static bool iap_purchased = false;
	public static bool received_product_list;

	public static void Check()
	{
		// Check never clears the flag, so once set in a session it stays set until
		// Delete_Purchase.
		if( PlayerPrefs.GetString("google_purchase", string.Empty) == client_ID.Get_GoogleProductID())
		{
			iap_purchased = true;
		}

		if( iap_purchased == true)
		{
			werbung.Show_Ads(false);
		}

		if (iap_purchased == false)
		{
			if (quiz_main.DEBUG_ON) {Debug.Log("not purchased - Init_Store()");}
			Init_Store();
		}
		if (quiz_main.DEBUG_ON) { Debug.Log("MY_IAP.Check() " + iap_purchased); }
	}
	
	public static void Init_Store()
	{
		if (quiz_main.DEBUG_ON) { Debug.Log("Init_Store() " + client_ID.Get_GoogleKey()); }
		IAP.init( client_ID.Get_GoogleKey() );
	}
	
	public static void Restore_BUY()
	{
		if (quiz_main.DEBUG_ON) { Debug.Log("Restore BUY()"); }
	}
	
	public static void Get_Products()
	{
		received_product_list = false;
		string[] iosSkus = { client_ID.Get_AppleProductID() };
		string[] androidSkus = { client_ID.Get_GoogleProductID() };

		IAP.requestProductData(iosSkus, androidSkus, (List<IAPProduct> productList) =>
		{
			if (quiz_main.DEBUG_ON) { Debug.Log("Product list received"); }
			if (quiz_main.DEBUG_ON) { Prime31.Utils.logObject(productList); }
			foreach (GooglePurchase item in IAP.androidPurchasedItems)
			{
				if (quiz_main.DEBUG_ON) { Debug.Log(item.productId.ToString()); }
				// The flag check keeps a product listed twice from being saved and announced
				// twice.
				if (iap_purchased == false && item.productId.ToString() == client_ID.Get_GoogleProductID())
				{
					Save_Purchase();
					AMSG.Make(LANG._LOCA("lang_item_restore_purchased"), Color.green);
				}
			}
			received_product_list = true;
		});
	}

	public static void BUY()
	{
		// BUY returns silently until the product-list callback has set this flag.
		if (received_product_list == false)
			return;

		if (iap_purchased == true)
		{
			AMSG.Make(LANG._LOCA("lang_already_purchased"), Color.red);
			return;
		}

		string productId = client_ID.Get_GoogleProductID();
		IAP.purchaseNonconsumableProduct(productId, (didSucceed, error) =>
		{
			if (quiz_main.DEBUG_ON) { Debug.Log("purchasing product " + productId + " result: " + didSucceed); }
			if (!didSucceed)
			{
				AMSG.Make(error + " " + productId, Color.red);
			}
			else
			{
				AMSG.Make(LANG._LOCA("lang_item_purchased"), Color.green);
				Save_Purchase();
			}
		});
	}

	public static void Save_Purchase()
	{
		PlayerPrefs.SetString("google_purchase", client_ID.Get_GoogleProductID());
		iap_purchased = true;
		werbung.Show_Ads(false);
	}
	public static void Delete_Purchase()
	{
		iap_purchased = false;
		PlayerPrefs.SetString("google_purchase", string.Empty);
		werbung.Show_Ads(true);
	}

}
