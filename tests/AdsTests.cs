/*
 * Tests the game's ad paths: the AdMob banner and interstitial, the game's own full-screen
 * interstitial with its countdown, an external banner whose image the ad server names, and a
 * DoubleClick banner shown in a web view. The Player reads and sets fields of game classes by name
 * and calls their methods, so each case can be chosen without going through the menus. The last
 * test checks the pure helpers: how a value is read from an ad server answer, how a banner is
 * fitted into its area, and how an image is fitted to the full screen.
 */
using System;
using System.IO;
using Xunit;

public class AdsTests : IDisposable
{
	readonly QuizServer server = new QuizServer(Player.FreePort());

	public void Dispose() { server.Stop(); }

	[Fact]
	public void AdMob_banner_at_start_gone_after_a_purchase_and_the_interstitial_goes_on_without_fill()
	{
		Player p = new Player(server.Port);
		Assert.Equal("ca-app-pub-3940256099942544/6300978111 SMART BOTTOM_CENTER", p.Get("AdMob", "banner"));
		// The interstitial gets no fill here, yet ende_interstitial must still turn true so the
		// game goes on after it.
		p.Call("quiz_main", "Init_Interstitial", "");
		p.Wait(0.1f);
		Assert.Contains("AdMob interstitial ca-app-pub-3940256099942544/1033173712: no fill", p.Log);
		Assert.True((bool)p.Get("quiz_main", "ende_interstitial"));

		// The purchase is made to succeed; after BUY the banner is removed and no interstitial is
		// active.
		p.Set("IAP", "purchaseSucceedsInTest", true);
		p.Call("MY_IAP", "Get_Products");
		p.Call("MY_IAP", "BUY");
		Assert.Null(p.Get("AdMob", "banner"));
		Assert.False((bool)p.Get("werbung", "anInterstitial"));
	}

	[Fact]
	public void Internal_interstitial_counts_down_opens_the_offer_and_ends_after_five_seconds_or_a_pause()
	{
		Player p = new Player(server.Port);
		p.Set("werbung", "interstitial_typ", "intern");
		p.Call("werbung", "Init_Interstitial");
		// Half a second into the five-second countdown the label shows 4, so the number shown is
		// the seconds left, rounded down.
		p.Wait(0.5f);
		string screen = p.Screen();
		Assert.Matches("image ads/hoch/gametwist_[123] 0,0,480,800", screen);
		Assert.Contains("label \"4\"", screen);
		Assert.Null(p.Get("AdMob", "banner"));
		// A tap anywhere on the full-screen ad opens its click address.
		p.Tap(240, 400);
		Assert.Contains("OpenURL http://71836.api-03.com/serve?action=click", p.Log);
		// 0.5 + 4.5 = 5 seconds after the start the ad is gone, the game may go on and the AdMob
		// banner is back.
		p.Wait(4.5f);
		Assert.DoesNotContain("ads/hoch", p.Screen());
		Assert.True((bool)p.Get("quiz_main", "ende_interstitial"));
		Assert.NotNull(p.Get("AdMob", "banner"));

		p.Call("werbung", "Init_Interstitial");
		p.Wait(0.5f);
		// Pausing and resuming the app also ends the interstitial, long before its five seconds
		// are over.
		p.Do("pause");
		p.Do("resume");
		p.Wait(0.1f);
		Assert.False((bool)p.Get("werbung", "show_interstitial"));
	}

	[Fact]
	public void External_banner_loads_the_image_the_ad_server_names_sized_to_the_menu_ad_area()
	{
		Player.Register(server.Port, "alice1", "secret1");
		Player p = new Player(server.Port);
		p.Set("werbung", "banner_typ", "extern");
		p.Login("alice1", "secret1");
		// The menu's ad area is 384 by 60 at 48,740; 10 seconds later the next image named by the
		// ad server replaces the first.
		Assert.Contains("ads/banner_1.png 48,740,384,60", p.Screen());
		p.Wait(10);
		Assert.Contains("ads/banner_2.png 48,740,384,60", p.Screen());
	}

	[Fact]
	public void DoubleClick_banner_is_written_to_a_page_and_shown_in_the_web_view_at_the_bottom()
	{
		Player p = new Player(server.Port);
		p.Set("werbung", "banner_typ", "doubleclick");
		p.Call("werbung", "Show_Ads", true);
		p.Wait(0.2f);
		// The banner page is written to persistentDataPath/ad.html, which the web view then loads.
		string page = File.ReadAllText(p.Get("UnityEngine.Application", "persistentDataPath") + "/ad.html");
		Assert.Contains("width='320' height='50'", page);
		// On the 480x800 default screen the web view takes the bottom 75 pixels, from y 725 to
		// 800.
		Assert.Equal("0,725,480,75", p.Get("EtceteraAndroid", "frame").ToString());
		Assert.EndsWith("/ad.html", (string)p.Get("EtceteraAndroid", "url"));
		p.Call("werbung", "Show_Ads", false);
		// Hiding the ads collapses the web view's frame to zero rather than closing it.
		Assert.Equal("0,0,0,0", p.Get("EtceteraAndroid", "frame").ToString());
		p.Call("DBLCLICK", "Call_WebView", "help");
		Assert.Equal("file:///android_asset/help.html", p.Get("EtceteraAndroid", "url"));
	}

	[Fact]
	public void Rules_of_the_answer_values_the_banner_size_and_the_full_screen_fit()
	{
		Player p = new Player(server.Port);
		p.Set("werbung", "data_return", "ok=1&ad=quer/x.png&click=a=b");
		// Get_Data finds the key anywhere in the answer, so "d=" also matches inside "ad="; the
		// value ends at the next '&' or '=', so "click=a=b" gives "a", and a missing key gives an
		// empty string.
		Assert.Equal("1", p.Call("werbung", "Get_Data", "ok="));
		Assert.Equal("quer/x.png", p.Call("werbung", "Get_Data", "d="));
		Assert.Equal("a", p.Call("werbung", "Get_Data", "click="));
		Assert.Equal(string.Empty, p.Call("werbung", "Get_Data", "none="));

		Type rect = p.Class("UnityEngine.Rect"), tex = p.Class("UnityEngine.Texture2D");
		p.Set("werbung", "rectBanner", Activator.CreateInstance(rect, 0f, 10f, 400f, 50f));
		p.Set("werbung", "bmpBanner", Activator.CreateInstance(tex, 640, 100));
		p.Call("werbung", "Size_Banner");
		// The 640x100 banner goes into a 400x50 area: the height limits it to a scale of 0.5,
		// giving 320x50, centred with x = (400 - 320) / 2 = 40.
		Assert.Equal("40,10,320,50", p.Get("werbung", "rectInnerBanner").ToString());

		// 1024x512 is fitted to the 480 width, giving 480x240 at y = (800 - 240) / 2 = 280;
		// 300x1000 is fitted to the 800 height at a scale of 0.8, giving 240x800 at x = (480 -
		// 240) / 2 = 120.
		Assert.Equal("0,280,480,240", p.Call("werbung", "Make_FullScreen", Activator.CreateInstance(tex, 1024, 512)).ToString());
		Assert.Equal("120,0,240,800", p.Call("werbung", "Make_FullScreen", Activator.CreateInstance(tex, 300, 1000)).ToString());
	}
}
