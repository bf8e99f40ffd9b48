// Stand-in for the AdMob plug-in: records the banner; an interstitial request answers at once that no
// ad is there to show, so the game goes on.
using System;
using UnityEngine;

public enum AdMobBanner { SMART }

public enum AdMobLocation { BOTTOM_CENTER }

#pragma warning disable 67 // events the stand-in never raises
public static class AdMob
{
	public static event Action receivedAdEvent;
	public static event Action<string> failedToReceiveAdEvent;
	public static event Action interstitialReceivedAdEvent;
	public static event Action<string> interstitialFailedToReceiveAdEvent;

	public static string banner;

	public static void createBanner(string iosAdUnitId, string androidAdUnitId, AdMobBanner type, AdMobLocation location)
	{
		banner = androidAdUnitId + " " + type + " " + location;
		Debug.Log("AdMob banner " + banner);
	}

	public static void requestInterstital(string androidAdUnitId, string iosAdUnitId)
	{
		Debug.Log("AdMob interstitial " + androidAdUnitId + ": no fill");
		if (interstitialFailedToReceiveAdEvent != null) interstitialFailedToReceiveAdEvent("no fill");
	}

	public static void displayInterstital()
	{
		Debug.Log("AdMob display interstitial");
	}
}

public static class AdMobAndroid
{
	public static void destroyBanner()
	{
		AdMob.banner = null;
		Debug.Log("AdMob banner destroyed");
	}
}
