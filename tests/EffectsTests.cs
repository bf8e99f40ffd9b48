/*
 * Checks the moving effects and side panels of the main menu: drifting cloud particles, the
 * cycling ball frame, the news list, the chat, and the timed display of a special question's image
 * and of new achievements. Each test logs a player into its own QuizServer. It reads the screen as
 * text and matches it with plain strings or regexes. Dispose stops the server.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xunit;

public class EffectsTests : IDisposable
{
	readonly QuizServer server = new QuizServer(Player.FreePort());

	public void Dispose() { server.Stop(); }

	/// <summary>
	/// "." stops at a line break, so each match is one cloud line with its position. A changed join
	/// therefore means a cloud moved.
	/// </summary>
	static string Clouds(string screen) { return string.Join("|", Regex.Matches(screen, "image fx/wolke .*")); }

	[Fact]
	public void Main_menu_particles_drift_the_frame_animation_cycles_and_a_new_screen_drops_the_particles()
	{
		Player p = Player.LoggedIn(server.Port, "alice1");
		string clouds = Clouds(p.Screen());
		// anim,wolken,5: drawn by OnGUI and at the layout's anim line
		Assert.Equal(10, Regex.Matches(clouds, "wolke").Count);
		HashSet<string> frames = new HashSet<string>();
		// Eight samples taken 0.1 s apart must show four different ball frames.
		for (int i = 0; i < 8; i++)
		{
			p.Wait(0.1f);
			frames.Add(Regex.Match(p.Screen(), "image gfx/ball\\d 390,25,70,70").Value);
		}
		Assert.Equal(4, frames.Count);
		Assert.NotEqual(clouds, Clouds(p.Screen()));

		// Settings drops the particles. Back in the menu they are made again, and there are ten
		// once more.
		p.Tap("Settings");
		Assert.DoesNotContain("fx/wolke", p.Screen());
		p.Tap("OK");
		Assert.Equal(10, Regex.Matches(p.Screen(), "image fx/wolke").Count);
		Assert.Empty(p.Errors);
	}

	[Fact]
	public void News_button_shows_the_item_titles_hides_them_again_and_leaving_the_menu_hides_them()
	{
		// The inserted item's title, with &, < and >, must appear as it is, next to the feed's own
		// items.
		server.news.Insert(0, new[] { "Derby: Schalke & Dortmund <3:2>", "Ein Spiel" });
		Player p = Player.LoggedIn(server.Port, "bobby1");
		p.Tap(60, 685);
		p.Wait(0.2f);
		string s = p.Screen();
		Assert.Contains("label \"Derby: Schalke & Dortmund <3:2>\"", s);
		Assert.Contains("label \"Transfer: Stürmer wechselt nach England\"", s);
		Assert.DoesNotContain("\"Fussball\"", s);

		// A second tap on the news button hides the titles.
		p.Tap(60, 685);
		Assert.DoesNotContain("Derby", p.Screen());
		// loaded once: shown again without asking the feed
		server.news.Clear();
		p.Tap(60, 685);
		Assert.Contains("Derby", p.Screen());

		// Going to Settings hides the list. Coming back keeps it hidden until the button is tapped
		// again.
		p.Tap("Settings");
		Assert.DoesNotContain("Derby", p.Screen());
		p.Tap("OK");
		Assert.DoesNotContain("Derby", p.Screen());
		p.Tap(60, 685);
		Assert.Contains("Derby", p.Screen());
		Assert.Empty(p.Errors);
	}

	[Fact]
	public void Chat_line_of_one_player_is_read_by_the_other_and_the_open_chat_holds_the_menu()
	{
		Player a = Player.LoggedIn(server.Port, "alice1");
		Player b = Player.LoggedIn(server.Port, "bobby1");
		a.Tap("Chat");
		a.Tap(240, 540);
		// The & and = in the line must survive the trip to the server and back.
		a.Type("Hello & good = luck");
		a.Tap("Send");
		// While the chat is open, Settings does not leave the menu. Back closes the chat, and the
		// menu stays at modus 20.
		a.Tap("Settings");
		Assert.Contains("label \"alice1: Hello & good = luck\"", a.Screen());
		a.Tap("Back");
		Assert.Contains("button \"Chat\"", a.Screen());
		Assert.Equal(20, a.Get("quiz_main", "modus"));

		b.Tap("Chat");
		Assert.Contains("label \"alice1: Hello & good = luck\"", b.Screen());
		Assert.Empty(a.Errors);
		Assert.Empty(b.Errors);
	}

	[Fact]
	public void A_special_question_jiggles_its_image_and_new_achievements_show_after_a_game_one_after_another()
	{
		Player p = Player.LoggedIn(server.Port, "carol1");
		object frage = Activator.CreateInstance(p.Class("quiz_main+c_frage"));
		foreach (string f in new[] { "f", "a1", "a2", "a3", "a4" }) frage.GetType().GetField(f).SetValue(frage, "Who? " + f);
		frage.GetType().GetField("spezial").SetValue(frage, "1");
		// The array is created with the nested type so that it can be stored into t_frage.
		Array fragen = Array.CreateInstance(frage.GetType(), 1);
		fragen.SetValue(frage, 0);
		p.Set("quiz_main", "t_frage", fragen);
		p.Set("quiz_main", "akt_frage", 0);
		p.Call("quiz_main", "Init_Quiz_Frage");
		p.Wait(0.1f);
		int x1 = int.Parse(Regex.Match(p.Screen(), "image _LOCA/english/top-aktuell (\\d+),0,128,64").Groups[1].Value);
		p.Wait(0.1f);
		int x2 = int.Parse(Regex.Match(p.Screen(), "image _LOCA/english/top-aktuell (\\d+),0,128,64").Groups[1].Value);
		Assert.NotEqual(x1, x2);
		// The image jiggles within 13 pixels of x 352, which is 480 minus its width of 128, so x
		// stays between 339 and 365.
		Assert.InRange(x1, 480 - 128 - 13, 480 - 128 + 13);
		p.Wait(3f);
		Assert.DoesNotContain("top-aktuell", p.Screen());

		// Only 103 and 104 are missing from old_achievements, so two are new. Each shows for about
		// 2.5 s, one after the other.
		p.Set("ACHIEV", "old_achievements", "101;");
		p.Set("ACHIEV", "my_achievements", "101;103;104;");
		p.Call("quiz_main", "Make_Stat_Box");
		p.Wait(0.1f);
		Assert.Contains("label \"Win a duel.\"", p.Screen());
		Assert.Contains("label \"New achievement!\"", p.Screen());
		p.Wait(2.5f);
		Assert.DoesNotContain("Win a duel.", p.Screen());
		Assert.Contains("label \"Win 10 duels.\"", p.Screen());
		p.Wait(2.5f);
		Assert.DoesNotContain("New achievement!", p.Screen());
		Assert.Empty(p.Errors);
	}
}
