/*
 * Drives the full-version purchase flows: a refused billing request, code entry, a successful buy,
 * and a restore from the list of purchased items. Each test logs in a new user on its own server.
 * Setting IAP.purchaseSucceedsInTest chooses the path where the buy succeeds; without it, Buy
 * shows billing as unavailable. The checks read the screen text along with MY_IAP.iap_purchased,
 * werbung.anBanner and AdMob.banner.
 */
using System;
using System.Collections;
using Xunit;

public class PurchaseTests : IDisposable
{
	readonly QuizServer server = new QuizServer(Player.FreePort());

	public void Dispose() { server.Stop(); }

	[Fact]
	public void Invite_opens_the_store_a_buy_is_refused_OK_goes_back_and_a_code_is_refused()
	{
		Player p = Player.LoggedIn(server.Port, "buyer1");
		p.Tap("Invitation duel");
		p.Tap("Buy");
		Assert.Contains("Billing unavailable quiz_full_version", p.Screen());
		p.Tap("OK");
		Assert.Contains("label \"Live duel\"", p.Screen());

		p.Tap("Settings");
		p.Tap("Full version");
		p.Tap("Enter code");
		string[] blocks = { "AB12", "CD34", "EF56", "GH78" };
		for (int i = 0; i < 4; i++)
		{
			// Taps the four code fields at x 90, 190, 290 and 390 on row 290 and types one block
			// into each.
			p.Tap(90 + 100 * i, 290);
			p.Type(blocks[i]);
		}
		p.Tap("Activate");
		p.Wait(0.5f);
		Assert.Contains("The code is not valid.", p.Screen());
		p.Tap("OK");
		Assert.Contains("label \"Account\"", p.Screen());
		// A refused code must leave iap_purchased false.
		Assert.False((bool)p.Get("MY_IAP", "iap_purchased"));
		Assert.Empty(p.Errors);
	}

	[Fact]
	public void A_purchase_hides_the_ads_and_the_store_and_opens_the_invitation_duel_and_the_WM_quiz()
	{
		Player p = Player.LoggedIn(server.Port, "buyer2");
		Assert.NotNull(p.Get("AdMob", "banner"));
		p.Set("IAP", "purchaseSucceedsInTest", true);
		p.Tap("Invitation duel");
		p.Tap("Buy");
		Assert.Contains("Thank you: the full version is yours.", p.Screen());
		Assert.True((bool)p.Get("MY_IAP", "iap_purchased"));
		Assert.False((bool)p.Get("werbung", "anBanner"));
		Assert.Null(p.Get("AdMob", "banner"));
		// A second Buy after a successful one is refused with the already-bought message.
		p.Tap("Buy");
		Assert.Contains("You have bought the full version already.", p.Screen());

		p.Tap("OK");
		Assert.Contains("label \"Account\"", p.Screen());
		// Once bought, the Account screen no longer offers "Full version".
		Assert.DoesNotContain("label \"Full version\"", p.Screen());
		p.Tap("OK");
		p.Tap("Invitation duel");
		Assert.Equal(56, p.Get("quiz_main", "modus"));

		p.Call("quiz_main", "Init_Menu_Specials");
		// Places button_wm at 60,130 with size 360x70, so the tap at 240,165 hits its centre
		// (60+180, 130+35).
		p.Call("agui", "Make_GUI_Config", "button_wm,60,130,360,70,button,10,10,10,10,FFFFFF,26,KBold", 1);
		p.Tap(240, 165);
		Assert.NotEqual(45, p.Get("quiz_main", "modus"));
		Assert.Empty(p.Errors);
	}

	[Fact]
	public void The_product_list_restores_a_purchased_item()
	{
		Player p = Player.LoggedIn(server.Port, "buyer3");
		// The purchased item is added before the store is opened, so opening it finds
		// quiz_full_version and restores the purchase.
		object item = Activator.CreateInstance(p.Class("GooglePurchase"));
		item.GetType().GetField("productId").SetValue(item, "quiz_full_version");
		((IList)p.Get("IAP", "androidPurchasedItems")).Add(item);
		p.Tap("Invitation duel");
		Assert.Contains("Your purchase has been restored.", p.Screen());
		Assert.True((bool)p.Get("MY_IAP", "iap_purchased"));
		Assert.Null(p.Get("AdMob", "banner"));
	}
}
