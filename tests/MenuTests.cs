/*
 * Covers the main menu, settings, help, the profile survey and the language files. Each test
 * registers accounts on its own QuizServer and drives Player sessions, some in a given language or
 * with extra settings. Ask sends a script query and returns the body. It is used both to create
 * invitation games and to read what the survey stored. The last test also builds a temporary data
 * folder so that the client reads a localisation file from there.
 */
using System;
using System.IO;
using Xunit;

public class MenuTests : IDisposable
{
	readonly QuizServer server = new QuizServer(Player.FreePort());

	public void Dispose() { server.Stop(); }

	string Ask(string query)
	{
		using (System.Net.Http.HttpClient c = new System.Net.Http.HttpClient())
			return c.GetStringAsync("http://127.0.0.1:" + server.Port + "/scripts/" + query).Result;
	}

	Player LoggedIn(string name, string language = "English", params string[] settings)
	{
		Player.Register(server.Port, name, "secret1", name + "@example.org", "1980");
		Player p = new Player(server.Port, language, settings);
		p.Login(name, "secret1");
		return p;
	}

	[Fact]
	public void Main_menu_shows_the_invitation_sticker_the_version_and_quits()
	{
		Player.Register(server.Port, "alice1", "secret1", "a@example.org", "1980");
		Player.Register(server.Port, "bobby1", "secret1", "b@example.org", "1980");
		// An unknown client name is refused with ok=0. Two games for the second player make its
		// invitation sticker show 2.
		Assert.Contains("ok=0", Ask("quiz_game.php?mode=create_invite_game&host_id=1&client_name=nobody"));
		Assert.Contains("ok=1", Ask("quiz_game.php?mode=create_invite_game&host_id=1&client_name=bobby1"));
		Ask("quiz_game.php?mode=create_invite_game&host_id=1&client_name=bobby1");
		Player p = new Player(server.Port);
		p.Login("bobby1", "secret1");
		Assert.Contains("image gfx/stern_rot 385,225,25,25\nlabel \"2\"", p.Screen());
		// key i shows the system line with platform and version. Quit is checked through the
		// Application.Quit entry in the player's log.
		p.Do("key i");
		Assert.Contains("System: android v1.2.02", p.Screen());
		p.Tap("Quit");
		Assert.Contains("Application.Quit", p.Log);
		Assert.Empty(p.Errors);
	}

	[Fact]
	public void Invitation_list_counts_the_games_where_it_is_the_players_turn()
	{
		Player p = LoggedIn("alice1");
		Player.Register(server.Port, "bobby1", "secret1");
		for (int i = 0; i < 3; i++) Ask("quiz_game.php?mode=create_invite_game&host_id=1&client_name=bobby1");
		QuizServer.InviteGame[] g = server.invite_games.ToArray();
		// In game 0 the host gave two answers and the client a full round, so it is the host's
		// turn. Game 1, all 1, is a finale. Game 2 is a finale the host has already seen.
		Array.Copy(new[] { 2, 0 }, g[0].points[0], 2);
		Array.Copy(new[] { 1, 1, 1 }, g[0].points[1], 3);
		for (int s = 0; s < 2; s++) Array.Fill(g[1].points[s], 1);
		for (int s = 0; s < 2; s++) Array.Fill(g[2].points[s], 0);
		g[2].seen_finale[0] = true;
		// Settings followed by OK rebuilds the menu, so it reads the changed games.
		p.Tap("Settings");
		p.Tap("OK");
		Assert.Equal(1, p.Get("quiz_main", "info_invitation_aktionen"));
		// For the host, the seen finale is left out of the count, giving 2 of 3, though the list
		// still holds all 3. The client has nothing to act on and counts all 3.
		Assert.Equal(2, p.Call("quiz_main", "Get_Count_Invitationspiele"));
		Assert.Equal(3, ((Array)p.Get("quiz_main", "t_invitation_game")).Length);
		Player q = new Player(server.Port);
		q.Login("bobby1", "secret1");
		Assert.Equal(0, q.Get("quiz_main", "info_invitation_aktionen"));
		Assert.Equal(3, q.Call("quiz_main", "Get_Count_Invitationspiele"));
	}

	[Fact]
	public void Sound_off_is_selected_and_stored()
	{
		Player p = LoggedIn("alice1");
		p.Tap("Settings");
		p.Tap("Sound");
		p.Tap("Off");
		// The stored value is read with a default of 1, so 0 proves that Off was written.
		Assert.Equal(0, p.Call("UnityEngine.PlayerPrefs", "GetInt", "sound", 1));
		p.Tap("OK");
		p.Tap("Sound");
		Assert.Contains("image gui_mobile_mirevik/button_on 250,250,170,70", p.Screen());
	}

	[Fact]
	public void Language_switches_every_text_and_is_refused_while_invitation_games_run()
	{
		Player p = LoggedIn("alice1");
		p.Tap("Settings");
		p.Tap("Language");
		p.Tap("Deutsch");
		Assert.Contains("label \"Sprache\"", p.Screen());
		p.Tap("OK");
		p.Tap("OK");
		Assert.Contains("label \"Einladungs-Duell\"", p.Screen());

		Player.Register(server.Port, "bobby1", "secret1", "b@example.org", "1980");
		Ask("quiz_game.php?mode=create_invite_game&host_id=1&client_name=bobby1");
		Player q = new Player(server.Port);
		q.Login("bobby1", "secret1");
		q.Tap("Settings");
		q.Tap("Language");
		q.Tap("Deutsch");
		// The second player has a running invitation game, so the switch is refused and the screen
		// stays in English.
		Assert.Contains("The language cannot be changed", q.Screen());
		Assert.Contains("label \"Language\"", q.Screen());
	}

	[Fact]
	public void Help_screen_and_the_help_dialog_of_the_main_menu()
	{
		Player p = LoggedIn("alice1");
		// The tap at (50,60) opens the main menu's help dialog.
		p.Tap(50, 60);
		Assert.Contains("label \"Main menu\\n", p.Screen());
		p.Tap("OK");
		Assert.Contains("label \"Live duel\"", p.Screen());
		p.Tap("Settings");
		p.Tap("Help");
		Assert.Contains("Invitation duel: invite a player by name", p.Screen());
		p.Tap("OK");
		Assert.Contains("label \"Settings\"", p.Screen());
		Assert.Empty(p.Errors);
	}

	[Fact]
	public void Incomplete_profile_is_asked_for_checked_and_saved_through_the_survey()
	{
		Player.Register(server.Port, "carol1", "secret1", "", "");
		Player p = new Player(server.Port);
		p.Login("carol1", "secret1");
		Assert.Contains("Please complete your profile.", p.Screen());
		// A mail address without @ and the year 1800 are refused one after the other before the
		// survey starts.
		p.Tap(240, 220);
		p.Type("carol.example.org");
		p.Tap(240, 340);
		p.Type("1977");
		p.Tap("Female");
		p.Tap("Continue");
		Assert.Contains("Please enter a correct mail address.", p.Screen());
		p.Tap(240, 220);
		p.Type("carol@example.org");
		p.Tap(240, 340);
		p.Type("1800");
		p.Tap("Continue");
		Assert.Contains("Please enter a correct year of birth.", p.Screen());
		p.Tap(240, 340);
		p.Type("1977");
		p.Tap("Continue");
		// Tapping one country and then another keeps only the second, while both first-league
		// choices stay. The second league needs an answer before Continue moves on.
		p.Tap("  Germany");
		p.Tap("  Spain");
		p.Tap("Continue");
		p.Tap("  Schalke 04");
		p.Tap("  VfB Stuttgart");
		p.Tap("Continue");
		p.Tap("Continue");
		Assert.Contains("Please choose an answer.", p.Screen());
		p.Tap("  FC St. Pauli");
		p.Tap("Continue");
		Assert.Contains("Your profile has been saved.", p.Screen());
		string survey = "quiz_marketing.php?mode=get_umfrage&thema=profil&detail=national,liga_1,liga_2&user=carol1&pass=secret1&lang=";
		// The stored choices come back in the language asked for: the country is named in German
		// with german and in English with english.
		Assert.EndsWith("saved=national%Spanien;@liga_1%Schalke 04;VfB Stuttgart;@liga_2%FC St. Pauli;@", Ask(survey + "german"));

		Player q = new Player(server.Port, "German");
		q.Tap(240, 260);
		q.Type("carol1");
		q.Tap(240, 380);
		q.Type("secret1");
		q.Tap("Anmelden");
		q.Tap("Einstellungen");
		q.Tap("Konto");
		q.Tap("Profil");
		// The profile opens filled from the survey, with Female lit at (250,400). Four Weiter taps
		// save it again.
		Assert.Contains("field \"carol@example.org\"", q.Screen());
		Assert.Contains("field \"1977\"", q.Screen());
		Assert.Contains("image gui_mobile_mirevik/button_on 250,400,170,60", q.Screen());
		for (int i = 0; i < 4; i++) q.Tap("Weiter");
		Assert.Contains("Dein Profil wurde gespeichert.", q.Screen());
		Assert.EndsWith("saved=national%Spain;@liga_1%Schalke 04;VfB Stuttgart;@liga_2%FC St. Pauli;@", Ask(survey + "english"));
		Assert.Empty(p.Errors);
	}

	[Fact]
	public void Language_rules_of_LANG_and_the_lang_files_of_utils()
	{
		Player p = new Player(server.Port, "German");
		// The language passed to Player sets sel_language. A stored preference takes over after
		// Init_Language, and French, which is not offered, falls back to english.
		Assert.Equal("german", p.Get("LANG", "sel_language"));
		p.Call("UnityEngine.PlayerPrefs", "SetString", "language", "english");
		p.Call("LANG", "Init_Language");
		Assert.Equal("english", p.Get("LANG", "sel_language"));
		// Unknown keys give an empty string.
		Assert.Equal(string.Empty, p.Call("LANG", "_LOCA", "lang_no_such_key"));
		Assert.Equal("OK", p.Call("LANG", "_LOCA", "LANG_Button_OK"));
		Assert.Equal("The language cannot be changed\nwhile invitation duels are running.", p.Call("LANG", "_LOCA", "lang_error_change_lang"));
		p.Call("utils", "Set_Language");
		Assert.Equal("Fußball-Quiz", p.Call("utils", "LANG", "lang_title"));
		Assert.Equal("english", new Player(server.Port, "French").Get("LANG", "sel_language"));

		string dir = Path.Combine(Path.GetTempPath(), "quiz_loca_" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Path.Combine(dir, "_LOCA"));
		// Assets links to the real assets, so DATA_PATH points into the temporary folder and the
		// client reads _LOCA from that folder's parent. The one-line file sets the login button's
		// label.
		Directory.CreateSymbolicLink(Path.Combine(dir, "Assets"), Path.Combine(Player.Root, "Assets"));
		File.WriteAllText(Path.Combine(dir, "_LOCA", "in_game.txt"), "lang_button_login;Sign in\n");
		Player q = new Player(server.Port, "English", "DATA_PATH=" + Path.Combine(dir, "Assets"));
		Assert.Contains("label \"Sign in\"", q.Screen());
		q.Call("utils", "Set_Language");
		Assert.Equal("Football Quiz", q.Call("utils", "LANG", "lang_title"));
		Directory.Delete(dir, true);
	}
}
