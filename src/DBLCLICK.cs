/*
 * Shows a banner ad inside an Android inline web view. Init creates the view off-screen. The
 * Make_AD coroutine downloads the ad markup, and Create_Page wraps it in a page saved as ad.html
 * under persistent data. View_Page then moves the view into a full-width strip and loads that
 * file. The view must already exist from Make_WebView before the frame and URL calls have anything
 * to show.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class DBLCLICK : MonoBehaviour
{
	/// <summary>
	/// Holds the last value put in place of [RANDOM]; Random.Range with ints excludes the upper
	/// bound, so it lies in 100000..999998.
	/// </summary>
	static int my_random;
	static Rect saveRect;
	
	static string my_adPos = "bottom";	

	static string b320x50 = "http://ad.de.doubleclick.net/YOUR_NETWORK_ID/adj/mob_ipo_mirevik/liveduell.inpage;sz=320x50;pos=1;vpos=1;zz=320x50;u=pos=1,vpos=1,tile=1,zz=320x50,tile=1;ord=[RANDOM]?";

	static string and_link = "http://ad.de.doubleclick.net/YOUR_NETWORK_ID/adj/mob_and_mirevik/liveduell.inpage;sz=468x78;pos=1;vpos=1;zz=468x78;u=pos=1,vpos=1,tile=1,zz=468x78,tile=1;ord=[RANDOM]?";
	
	void Update()
	{
	}

	public static void Init()
	{
		Debug.Log("dpi: " + Screen.dpi);
		Make_WebView();		
	}

	public static IEnumerator Make_AD( )
	{
		string ad_link = and_link;
		ad_link = b320x50;
		
		my_random = UnityEngine.Random.Range(100000, 999999);
		ad_link = ad_link.Replace("[RANDOM]", my_random.ToString());
		Debug.Log("URL: " + ad_link);
		WWW www = new WWW(ad_link);
		// The coroutine waits here until the request finishes; on error it stops, no page is
		// written and any earlier ad.html stays in place.
		yield return www;

		try{
			if (www.error != null)
			{
				Debug.Log("WWW ERROR " + www.error + "  " + www.text);
				yield break;
			}
	    }catch(Exception e)
		{
			Debug.Log(e.ToString());
		}

		Create_Page(www.text);
	}

	static void Create_Page(string data)
	{
		string filepath;
		filepath = Application.dataPath + "/../save/ad.html";

		filepath = Application.persistentDataPath + "/ad.html";

		Debug.Log("path: " + filepath);
		// StreamWriter replaces any existing ad.html at the same path that View_Page and
		// Make_WebView load; the ad markup goes verbatim into the positioned div.
		System.IO.StreamWriter sw = new System.IO.StreamWriter(filepath);
		sw.Write("<!DOCTYPE HTML PUBLIC '-//W3C//DTD HTML 4.01//EN'>");
		sw.Write("<html><head><title></title>\n");
		sw.Write("<meta name='viewport' content='width=device-width, initial-scale=1.0, user-scalable=no'>\n");
		sw.Write("<style type='text/css'>\n");
		sw.Write("#rand {left:0px;top:0px;position:absolute;}\n");
		sw.Write("</style>\n");
		sw.Write("</head><body>\n");
		sw.Write("<div id='rand'>\n");
		sw.Write(data + "\n");
		sw.Write("</div>\n");
		sw.Write("</body></html>\n");
		sw.Close();
		
		View_Page();
	}

	public static void View_Page()
	{
		float sizeKORR = 6.4f;
		string filePath = "file://" +  Application.persistentDataPath + "/ad.html";
		// The strip always spans the screen width, with height width/6.4; a 1080x1920 screen gives
		// 1080 by 168.75 at y = 1751.25 when at the bottom, each truncated to int for the frame.
		float skala = Screen.width / 320f;
		float breite = 320 * skala;
		float hoehe = Screen.width / sizeKORR;
		float xpos = 0;
		float ypos = 0;
		if( my_adPos == "bottom")
		{
			ypos = (Screen.height - hoehe);
		}
		Debug.Log("filePath: " + filePath);
		Debug.Log("screen.width: " + Screen.width);
		EtceteraAndroid.inlineWebViewSetFrame( (int)xpos, (int)ypos , (int)breite, (int)hoehe );
		EtceteraAndroid.inlineWebViewSetUrl( filePath );
		saveRect = new Rect(0, 0, (int)breite, (int)hoehe);
	}

	public static void Make_WebView()
	{
		Debug.Log("Make_Android_WebView()");
		string filePath = "file://" +  Application.persistentDataPath + "/ad.html";
		Debug.Log("filePath: " + filePath);
		// The view is created as 1x1 at -10,-10 so it exists but stays off-screen until View_Page
		// sets its real frame.
		EtceteraAndroid.inlineWebViewShow( filePath, -10, -10 , 1, 1 );
	}

	static void Close_WebView()
	{
		EtceteraAndroid.inlineWebViewClose();
	}

	public static void Hide_WebView()
	{
		EtceteraAndroid.inlineWebViewSetFrame( 0, 0 , 0, 0 );
	}

	public static void Call_WebView(string file)
	{
		Debug.Log("Call_WebView() " + file);
		string filePath = "file:///android_asset/" + file + ".html";
		EtceteraAndroid.inlineWebViewSetUrl( filePath );
	}

	static void Click_Action()
	{
		Debug.Log("Click_Action()");
		EtceteraAndroid.inlineWebViewSetFrame( -10, -10, 1, 1);

		Application.OpenURL("market://details?id=com.rendafen.mathequiz");
	}


}
