// Stand-in for the Etcetera plug-in's inline web view: records its frame and URL and prints them.
using UnityEngine;

public static class EtceteraAndroid
{
	public static Rect frame;
	public static string url;

	public static void inlineWebViewShow(string url, int x, int y, int width, int height)
	{
		inlineWebViewSetFrame(x, y, width, height);
		inlineWebViewSetUrl(url);
	}

	public static void inlineWebViewSetFrame(int x, int y, int width, int height)
	{
		frame = new Rect(x, y, width, height);
		Debug.Log("WebView frame " + frame);
	}

	public static void inlineWebViewSetUrl(string url)
	{
		EtceteraAndroid.url = url;
		Debug.Log("WebView url " + url);
	}

	public static void inlineWebViewClose()
	{
		url = null;
		Debug.Log("WebView closed");
	}
}
