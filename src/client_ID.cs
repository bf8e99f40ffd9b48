/*
 * Holds the store product ids, the license key and the ad unit ids of both mobile platforms as
 * constants, each handed out by its own static getter. Both stores use the same product id.
 * Nothing here changes while the game runs, so a change to an id means a change to its constant.
 */
using UnityEngine;

/// <summary>
/// The store's product ids and the ad units. The Google key is a placeholder, not a real key.
/// </summary>
public class client_ID : MonoBehaviour
{
	const string google_product_id = "quiz_full_version";
	const string apple_product_id = "quiz_full_version";
	const string google_key = "GOOGLE_PLAY_LICENSE_KEY_PLACEHOLDER";

	/// <summary>
	/// One banner and one interstitial unit for each platform; the getters below return them as
	/// they stand.
	/// </summary>
	const string android_admob_banner_id = "ca-app-pub-3940256099942544/6300978111";
	const string android_admob_interstitials_id = "ca-app-pub-3940256099942544/1033173712";
	const string ios_admob_banner_id = "ca-app-pub-3940256099942544/2934735716";
	const string ios_admob_interstitials_id = "ca-app-pub-3940256099942544/4411468910";

	public static string Get_GoogleProductID() { return google_product_id; }
	public static string Get_AppleProductID() { return apple_product_id; }
	public static string Get_GoogleKey() { return google_key; }

	public static string Get_android_admob_Banner_ID() { return android_admob_banner_id; }
	public static string Get_android_admob_Interstitials_ID() { return android_admob_interstitials_id; }
	public static string Get_ios_admob_Banner_ID() { return ios_admob_banner_id; }
	public static string Get_ios_admob_Interstitials_ID() { return ios_admob_interstitials_id; }
}
