/*
 * Drives in-game advertising from static state, with one MonoBehaviour instance that supplies
 * coroutines and per-frame hooks. Start picks a mode by platform: web shows internal full-screen
 * images, and iOS and Android show AdMob banners and interstitials unless a purchase was made.
 * Each frame either the banner or the interstitial is updated and drawn, chosen by
 * show_interstitial. Every way an interstitial can end sets quiz_main.ende_interstitial for the
 * quiz flow to pick up. For the "extern" banner type, Get_AD polls a server, parses its
 * "key=value&..." reply, and Get_Photo downloads the image.
 */
using UnityEngine;
using System.Collections;

public class werbung : MonoBehaviour
{
	//////////////////////////////////////////////////////// Globale Einstellungen

	public static werbung instance;

	public static string interstitial_typ = "intern"; // admob, intern

	public static string banner_typ = "admob"; // admob, doubleclick, extern

	//////////////////////////////////////////////////////// Allgemeines

	public static bool anInterstitial = true;
	public static bool anBanner = true;
	public static bool show_interstitial = false;

	/// <summary>
	/// Random.Range with int arguments excludes the upper bound, so maxWerbung + 1 picks images 1
	/// to 3.
	/// </summary>
	private static int maxWerbung = 3; // Anzahl der Werbebilder

	private void Awake () 
	{
		// The instance is set in Awake so that static methods calling instance.StartCoroutine work
		// as soon as Start runs.
		instance = this;

		bmpInterstitial = null;
		bmpBanner = null;
	}
	
	private void Start () 
	{
		// All flags are cleared first and then re-enabled per platform, so on any other platform
		// ads stay off. MY_IAP.Check runs before iap_purchased is read.
		show_interstitial = false;
		anInterstitial = false;
		anBanner = false;

		fntInterstitial = Resources.Load ("fonts/Impact") as Font;

		MY_IAP.Check();

		if(quiz_main.my_platform == quiz_main.platform.web)
		{
			anInterstitial			= true;
			interstitial_typ 		= "intern";
		}

		if(quiz_main.my_platform == quiz_main.platform.ios || 
		   quiz_main.my_platform == quiz_main.platform.android)
		{
			if (!MY_IAP.iap_purchased)
			{
				if(banner_typ == "doubleclick")
				{
					DBLCLICK.Init();
				}
				interstitial_typ 	= "admob";
				Show_Ads(true);
				anInterstitial = true;
			}
		}
	}
	
	private void Update () 
	{
		// The banner and interstitial updates are mutually exclusive and switch on
		// show_interstitial.
		if(!show_interstitial)
		{
			if(anBanner)
			{
				Update_Banner();
			}
		}
		else
		{
			if(anInterstitial)
			{
				Update_Interstitial();
			}
		}

		if(Input.GetMouseButtonDown(0))
		{
			// Every left click while an interstitial is flagged opens a platform-specific link,
			// through page JavaScript on web and through OpenURL on mobile.
			if(show_interstitial)
			{
				if (quiz_main.DEBUG_ON)
				{
					Debug.Log ("CLICK Interstitial()");
				}
				if(quiz_main.my_platform == quiz_main.platform.web)
				{
					Application.ExternalEval("window.open('http://www.gametwist.com/web/Bridge?idr=55673&lang=de','_blank')");
				}
				if(quiz_main.my_platform == quiz_main.platform.android)
				{
					Application.OpenURL("http://71836.api-03.com/serve?action=click&publisher_id=71836&site_id=44480&offer_id=270622");
				}
				if(quiz_main.my_platform == quiz_main.platform.ios)
				{
					Application.OpenURL("http://71836.api-03.com/serve?action=click&publisher_id=71836&site_id=44478&offer_id=270620");
				}
			}
		}
		
	}

	private void OnGUI()
	{
		// The lower depth draws this GUI in front of OnGUI output from scripts at depth 0.
		GUI.depth = -2;
		if(!show_interstitial)
		{
			Draw_Banner();
		}
		else
		{
			Draw_Interstitial();
		}
		GUI.depth = 0;
	}

	private void OnApplicationPause(bool pauseStatus)
	{
		Debug.Log("PAUSE: " + pauseStatus);
		// Returning from pause while an interstitial is flagged counts as the interstitial having
		// ended.
		if(show_interstitial)
			if(!pauseStatus)
			{
				show_interstitial = false;
				quiz_main.ende_interstitial = true;
			}
	}

	/// <summary>
	/// Turning ads off also removes the live banner, with the AdMob banner destroyed only on
	/// Android. Turning them on requests a new one. anWerbung is left unchanged.
	/// </summary>
	public static void Show_Ads(bool zustand)
	{
		if(!zustand)
		{
			anInterstitial = false;
			anBanner = false;

			if(banner_typ == "admob")
			{
				if(quiz_main.my_platform == quiz_main.platform.android)
				{
					AdMobAndroid.destroyBanner();
				}
			}
			if(banner_typ == "doubleclick")
			{
				DBLCLICK.Hide_WebView();
			}
		}
		else
		{
			anInterstitial = true;
			anBanner = true;
			if(banner_typ == "admob")
			{
				RequestBanner();
			}
			if(banner_typ == "doubleclick")
			{
				instance.StartCoroutine(DBLCLICK.Make_AD());
			}
		}
	}

	//////////////////////////////////////////////// Interstitials
	private static Font fntInterstitial;
	private static Rect rectInterstitial;
	private static Texture2D bmpInterstitial;
	/// <summary>
	/// timer_interstitial is the absolute Time.time at which an internal interstitial ends.
	/// </summary>
	public static float timer_interstitial;
	private static Texture2D bmpBG;
	
	private static string inter_bmp;
	private static string inter_click;

	private static bool interstitial_loaded = false;
	
	public static void Init_Interstitial()
	{
		if (quiz_main.DEBUG_ON)
		{
			Debug.Log ("werbung.Init_Interstitial() " + anInterstitial);
		}

		// For AdMob, this only sends a request, and the AdMob events decide what happens next. For
		// "intern", the banner is hidden and a random image is loaded from the landscape folder on
		// web or the portrait folder elsewhere. Make_Interstitial needs that image to be non-null
		// because it reads its size.
		if(anInterstitial)
		{
			if(quiz_main.DEBUG_ON)
				AMSG.Make("Interstitial " + interstitial_typ, Color.red, 2f);

			if(interstitial_typ == "admob")
			{
				RequestInterstitial();
			}
			if(interstitial_typ == "intern")
			{
				Show_Banner(false);
				if(quiz_main.my_platform == quiz_main.platform.web)
					bmpInterstitial = Resources.Load ("ads/quer/gametwist_" + Random.Range(1, maxWerbung + 1)) as Texture2D;
				else
					bmpInterstitial = Resources.Load ("ads/hoch/gametwist_" + Random.Range(1, maxWerbung + 1)) as Texture2D;
				Make_Interstitial();
			}
		}
	}

	public static void Make_Interstitial()
	{
		rectInterstitial = Make_FullScreen(bmpInterstitial);
		
		// A 1x1 black texture is built once and stretched as the backdrop behind the image. Each
		// interstitial then runs for 5 s.
		if(bmpBG == null)
		{
			bmpBG = new Texture2D (1, 1);
			bmpBG.SetPixel (0, 0, Color.black);
			bmpBG.Apply ();
		}

		timer_interstitial = Time.time + 5f;
		show_interstitial = true;
	}


	private static void Update_Interstitial()
	{
		// The AdMob branch only logs. An AdMob interstitial ends through its events or when the
		// app resumes, not through a timer.
		if(interstitial_typ == "admob")
		{
			if(!interstitial_loaded)
			{
				if (quiz_main.DEBUG_ON)
				{
					Debug.Log ("waiting for isInterstitalReady ...");
				}
			}
		}
		else
		{
			if(Time.time > timer_interstitial)
			{
				if(show_interstitial == true)
				{
					// Ends once, returns control to quiz_main and brings the banner back, but on web,
					// which has no banner.
					show_interstitial = false;
					quiz_main.ende_interstitial = true;
					if(quiz_main.my_platform != quiz_main.platform.web) Show_Banner(true);
				}
			}
		}
	}

	private static void Draw_Interstitial()
	{
		if(!anInterstitial)
			return;
		if(interstitial_typ != "intern")
			return;
		if(show_interstitial && bmpInterstitial != null) 
		{
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), bmpBG);
			GUI.DrawTexture(rectInterstitial, bmpInterstitial);

			// These skin settings change the shared GUI.skin, so they persist for later labels.
			GUI.skin.label.alignment = TextAnchor.UpperRight;
			GUI.skin.label.normal.textColor = Color.white;
			GUI.skin.label.font = fntInterstitial;
			GUI.skin.label.fontSize = (int)(Screen.height * 0.02f);

			// Truncation turns 4.7 seconds left into 4, so the countdown reads 4 to 1 and is
			// hidden at 0. It sits top right, inset by one font size.
			int timer = (int)(timer_interstitial - Time.time);
			if(timer > 0)
			GUI.Label(new Rect(0, 0, Screen.width - GUI.skin.label.fontSize, Screen.height), timer.ToString());
		}
	}

	/// <summary>
	/// Fits the image inside the screen while keeping its aspect and centres it. For example, a
	/// 512x1024 image on an 800x600 screen has its height capped at 600, giving (250,0,300,600).
	/// </summary>
	private static Rect Make_FullScreen(Texture2D was)
	{
		Debug.Log("Interstitial: " + was.width + " x " + was.height);
		float s = (float)was.width / was.height;
		float neu_w = Screen.width;
		float neu_h = neu_w / s;
		if(neu_h > Screen.height)
		{
			neu_h = Screen.height;
			neu_w = neu_h * s;
		}
		Debug.Log("new: " + neu_w + " x " + neu_h + " sc: " + s);
		float mpx = (Screen.width - neu_w) / 2;
		float mpy = (Screen.height - neu_h) / 2;
		return new Rect(mpx, mpy, neu_w, neu_h);
	}

	//////////////////////////////////////////////// Banner

	private static Rect rectInnerBanner;
	private static Rect rectBanner;

	private static Texture2D bmpBanner;
	private static int aktWerbung;
	
	private static float timerBanner;

	private static bool anWerbung = false;
	
	public static void Init_Werbebanner(Rect myRect)
	{
		anWerbung = true;
		// Until a banner image arrives, the inner rect equals the whole area.
		rectBanner = myRect;
		rectInnerBanner = myRect;
	}

	public static void Show_Banner(bool an) 
	{
		// anWerbung gates the banner polling and drawing, while anBanner gates the per-frame
		// banner update and Draw_Banner.
		anWerbung = an;
		if(an)
		{
			if(banner_typ == "admob")
			{
				RequestBanner();
			}
			if(banner_typ == "doubleclick")
			{
				instance.StartCoroutine(DBLCLICK.Make_AD());
			}
		}
		else
		{
			if(banner_typ == "admob")
			{
				AdMobAndroid.destroyBanner();
			}
			if(banner_typ == "doubleclick")
			{
				DBLCLICK.Hide_WebView();
			}
		}

		anBanner = an;
	}

	public static void Size_Banner()
	{
		if(bmpBanner != null)
		{
			// Height fills the area, width follows the image aspect, and the image is centred
			// horizontally and aligned to the top. A 640x100 image in area (0,500,800,50) gives
			// width 320 and x 240. A very wide image can extend past both sides.
			float b_w = ((float)bmpBanner.width / bmpBanner.height);
			float neu_h = rectBanner.height;
			float neu_w = neu_h * b_w;
			float pos_x = rectBanner.x + (rectBanner.width - neu_w) / 2;
			float pos_y = rectBanner.y;
			
			rectInnerBanner = new Rect(pos_x, pos_y, neu_w, neu_h);
		}
	}

	private static void Update_Banner()
	{
		// Polls only for the "extern" type, every 10 s. timerBanner starts at 0, so the first call
		// fires immediately.
		if(banner_typ == "extern" && anWerbung && Time.time > timerBanner)
		{
			instance.StartCoroutine(Get_AD(LANG.sel_language, quiz_main.DEVICE_STRING, "banner"));
			timerBanner = Time.time + 10f;
		}
	}

	private static void Draw_Banner()
	{
		if(!anBanner)
			return;

		if(anWerbung && bmpBanner != null)
		{
			// The size is recomputed every frame, so changes to rectBanner apply at once.
			Size_Banner();
			if(bmpBanner != null)
				GUI.DrawTexture(rectInnerBanner, bmpBanner);
		}
	}

	////////////////////////////////////////////////////////// Laden

	private static string data_return;
	
	/// <summary>
	/// The reply is kept in the shared data_return for Get_Data to parse. When ok is 1, the image
	/// named by "ad" is downloaded into the slot named by typ.
	/// </summary>
	public static IEnumerator Get_AD(string lang, string device, string typ)
	{
		string url = quiz_main.quiz_url + "ad_server.php?mode=get_ad&lang=" + lang + "&device=" + device + "&typ=" + typ;
		if(quiz_main.DEBUG_ON)
			Debug.Log("GET_AD: " + url);

		WWW www = new WWW (url);
		yield return www;
		try
		{
			// On a transport error the coroutine stops, and the current ad is kept.
			if (www.error != null)
			{
				if(quiz_main.DEBUG_ON)
					Debug.Log ("WWW ERROR " + www.error + "  " + www.text);
				yield break;
			}
		}
		catch(System.Exception e)
		{
			if(quiz_main.DEBUG_ON)
				Debug.Log(e.ToString());
		}
		if(quiz_main.DEBUG_ON)
			Debug.Log ("www.text: " + www.text);
		
		data_return = www.text;
		
		if(Get_Data("ok=") == "1")
		{
			inter_bmp = Get_Data("ad=");
			inter_click = Get_Data("click=");
			if(quiz_main.DEBUG_ON)
				Debug.Log ("INTER - " + inter_bmp + " " + inter_click);
			instance.StartCoroutine(Get_Photo(inter_bmp, typ));
		}
	}

	/// <summary>
	/// wohin selects the target: "inter" or "banner". For "inter", a 512x512 placeholder is
	/// assigned before the download starts. A successful download then starts the 5 s display
	/// through Make_Interstitial.
	/// </summary>
	public static IEnumerator Get_Photo(string woher, string wohin)
	{
		string url = quiz_main.quiz_url + "ads/" + woher;
		if(quiz_main.DEBUG_ON)
			Debug.Log("Lade Photo: " + url);
		if(wohin == "inter")
		{
			bmpInterstitial = new Texture2D(512, 512);
		}
		
		WWW www = new WWW (url);
		yield return www;
		
		if(www.isDone && www.error == null)
		{
			if(quiz_main.DEBUG_ON)
				Debug.Log("Photo OK!");
			if(wohin == "inter")
			{
				if(www.texture != null)
				{
					bmpInterstitial = www.texture;
					Make_Interstitial();
				}
				else
				{
					bmpInterstitial = null;
				}
			}
			if(wohin == "banner")
			{
				// Each read of www.texture makes a new texture: it is read once, and the replaced
				// banner is destroyed.
				Texture2D neu = www.texture;
				if(bmpBanner != null) Destroy(bmpBanner);
				if(neu != null)
				{
					bmpBanner = neu;
					Size_Banner();
				}
				else
				{
					bmpBanner = null;
				}
			}
		}
		else
		{
			if(quiz_main.DEBUG_ON)
				Debug.Log("ERROR: Photo");
		}
	}

	/// <summary>
	/// Returns the text after the first '=' in the first '&amp;'-separated part that contains the
	/// key anywhere. It returns an empty string when no part matches. For example,
	/// "ok=1&amp;ad=x.png" with key "ad=" gives "x.png".
	/// </summary>
	public static string Get_Data(string was)
	{
		string back = string.Empty;
		string[] teile = data_return.Split("&"[0]);
		for(int i = 0; i < teile.Length; i++)
		{
			if(teile[i].IndexOf(was) >= 0)
			{
				return teile[i].Split("="[0])[1];
			}
		}
		return back;
	}

	////////////////////////////////////////////////// Admob

	private static void RequestBanner()
	{
			// Both platform IDs are passed. The banner uses SMART size and is anchored at the
			// bottom centre.
			AdMob.createBanner(client_ID.Get_ios_admob_Banner_ID(), 
			                client_ID.Get_android_admob_Banner_ID(), 
			                AdMobBanner.SMART, AdMobLocation.BOTTOM_CENTER);
	}

	private static void RequestInterstitial()
	{
		AdMob.requestInterstital(client_ID.Get_android_admob_Interstitials_ID(),
		                         client_ID.Get_ios_admob_Interstitials_ID());
	}

	//*** We attach event handler functions to each admob event

	void OnEnable() 
	{
		// Handlers are added here and removed in OnDisable in matching pairs, so a disabled
		// instance no longer receives AdMob events.
		AdMob.receivedAdEvent += receivedAdEvent;
		AdMob.failedToReceiveAdEvent += failedToReceiveAdEvent;

		AdMob.interstitialReceivedAdEvent += interstitialReceivedAdEvent;
		AdMob.interstitialFailedToReceiveAdEvent += interstitialFailedToReceiveAdEvent;
	}

	void OnDisable() 
	{
		AdMob.receivedAdEvent -= receivedAdEvent;
		AdMob.failedToReceiveAdEvent -= failedToReceiveAdEvent;

		AdMob.interstitialReceivedAdEvent -= interstitialReceivedAdEvent;
		AdMob.interstitialFailedToReceiveAdEvent -= interstitialFailedToReceiveAdEvent;
	}

	void receivedAdEvent()
	{
		Debug.Log( "receivedAdEvent" );
	}

	void failedToReceiveAdEvent( string error )
	{
		Debug.Log( "failedToReceiveAdEvent: " + error );
	}


	/// <summary>
	/// A loaded interstitial is shown at once. Setting show_interstitial stops the banner from
	/// being updated and drawn while it is up.
	/// </summary>
	void interstitialReceivedAdEvent()
	{
		Debug.Log( "interstitialReceivedAdEvent" );
		show_interstitial = true;
		AdMob.displayInterstital();
	}


	/// <summary>
	/// A failed load ends the interstitial immediately, so the quiz does not wait for it.
	/// </summary>
	void interstitialFailedToReceiveAdEvent( string error )
	{
		Debug.Log( "interstitialFailedToReceiveAdEvent: " + error );
		show_interstitial = false;
		quiz_main.ende_interstitial = true;
	}
}
