/*
 * Exercises invitation duels, which are played in turns. A player buys the full version, finds and
 * adds friends, invites them, and plays rounds when it is their turn. Games and friends are set up
 * either by tapping through the client or by sending HTTP calls straight to the server's scripts.
 * Some tests also write the points of the server's invite_games directly. Flags reads each game's
 * my_mode and zeigen from the client's list after a refresh, so the asserts see whose turn it is
 * and which games are hidden.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Xunit;

public class InvitationTests : IDisposable
{
	readonly QuizServer server = new QuizServer(Player.FreePort());

	public void Dispose() { server.Stop(); }

	void Ask(string query)
	{
		// Wait blocks until the reply arrives and throws if the request fails. The reply body is
		// not used.
		using (System.Net.Http.HttpClient c = new System.Net.Http.HttpClient())
			c.GetStringAsync("http://127.0.0.1:" + server.Port + "/scripts/" + query).Wait();
	}

	QuizServer.User U(string name)
	{
		return ((List<QuizServer.User>)typeof(QuizServer).GetField("users", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(server)).Find(u => u.name == name);
	}

	/// <summary>Logged in, the full version bought through the billing stand-in's test call, in the invitation menu.</summary>
	Player Bought(string name)
	{
		Player p = Player.LoggedIn(server.Port, name);
		// purchaseSucceedsInTest lets Buy succeed at once. The two OKs close the dialogs before
		// the menu is opened again.
		p.Set("IAP", "purchaseSucceedsInTest", true);
		p.Tap("Invitation duel");
		p.Tap("Buy");
		p.Tap("OK");
		p.Tap("OK");
		p.Tap("Invitation duel");
		return p;
	}

	/// <summary>Each game's flag as the player's list has it after a refresh; '-' marks a hidden game.</summary>
	static string Flags(Player p)
	{
		// The 3.5 s wait lets the list refresh. Each game adds its mode followed by "-" when
		// hidden or a space when shown, so four games read "wait go finale- finale" once trimmed.
		p.Wait(3.5f);
		string s = string.Empty;
		foreach (object g in (Array)p.Get("quiz_main", "t_invitation_game"))
			s += g.GetType().GetField("my_mode").GetValue(g) + ((bool)g.GetType().GetField("zeigen").GetValue(g) ? " " : "- ");
		return s.Trim();
	}

	/// <summary>Opens the first game of the list and answers n questions (the second wrong) before the round screen's Continue.</summary>
	static void Round(Player p, int n = 3)
	{
		p.Wait(3.5f);
		p.Tap(240, 215);
		p.Tap("Continue");
		for (int i = 0; i < n; i++)
		{
			p.Wait(1);
			int zufall = (int)p.Get("quiz_main", "quiz_zufall");
			// Uses the same slot rule as the live duel tests: zufall taps the right answer, and
			// zufall % 4 + 1 taps the next slot round, which is wrong.
			p.Tap(240, 360 + 95 * ((i != 1 ? zufall : zufall % 4 + 1) - 1));
			p.Wait(2.6f);
		}
	}

	[Fact]
	public void Search_add_a_friend_and_invite_from_the_friends_list_oneself_and_unknown_names_refused()
	{
		Player a = Bought("alice1");
		Player.Register(server.Port, "bobby1", "secret1");
		a.Tap("New game");
		a.Tap("Invite");
		Assert.Contains("There is no player of this name.", a.Screen());
		a.Tap("Search a name");
		a.Tap(150, 150);
		a.Type("bo");
		a.Tap("Search");
		// Two letters are below the search minimum. Three letters find the player itself, which
		// gets no "+" button.
		Assert.Contains("Suchbegriff Mindestlänge 3 Buchstaben", a.Screen());
		a.Tap(150, 150);
		a.Type("ali");
		a.Tap("Search");
		Assert.DoesNotContain("button \"+\"", a.Screen());
		a.Tap("alice1");
		a.Tap("Invite");
		Assert.Contains("You cannot invite yourself.", a.Screen());
		a.Tap("Search a name");
		a.Tap(150, 150);
		// Upper-case BOB still finds the other player, so the search ignores case. "+" adds that
		// player's id 2 to the friends list.
		a.Type("BOB");
		a.Tap("Search");
		a.Tap("+");
		Assert.Equal(new List<int> { 2 }, U("alice1").friends);
		a.Tap(40, 230);
		Assert.Contains("label \"Statistics      bobby1\"", a.Screen());
		a.Tap("OK");
		Assert.Contains("button \"bobby1\"", a.Screen());
		a.Tap("Back");
		a.Tap("Friends");
		a.Tap("bobby1");
		Assert.Contains("label \"bobby1\"", a.Screen());
		a.Tap("Invite");
		Assert.Contains("button \"alice1 vs. bobby1\\n0 - 0\"", a.Screen());
		Assert.Empty(a.Errors);
	}

	[Fact]
	public void Both_play_their_rounds_on_their_turns_to_the_finale_which_once_seen_leaves_the_list()
	{
		Player a = Bought("alice1"), b = Bought("bobby1");
		Ask("quiz_game.php?mode=create_invite_game&host_id=1&client_name=bobby1");
		Assert.Equal("go", Flags(a));
		// After two answers the host leaves the round at (415,42) and confirms with OK. Round(a,
		// 1) resumes with the third question, so one wrong and two right give Correct 2.
		Round(a, 2);
		a.Tap(415, 42);
		a.Tap("OK");
		Round(a, 1);
		Assert.Contains("label \"Correct\" 160,200,160,40\nlabel \"2\"", a.Screen());
		a.Tap("Continue");
		Assert.Equal("wait", Flags(a));
		Assert.Equal("go", Flags(b));
		b.Set("quiz_main", "host_status", 3);
		Round(b);
		Assert.DoesNotContain("label \"--\"", b.Screen());
		b.Tap("Continue");
		Assert.Equal("go", Flags(a));
		// After the first round the order is host, client, then the client opens round three and
		// the host closes it.
		foreach (Player p in new[] { a, b, b, a })
		{
			Round(p);
			p.Tap("Continue");
		}
		Assert.Equal("finale", Flags(a));
		Assert.Equal("finale", Flags(b));
		a.Tap(240, 215);
		Assert.Contains("label \"Final score\"", a.Screen());
		a.Tap("Continue");
		// Seeing the finale hides the game only for that player. Once both have seen it, the
		// server reports status "99".
		Assert.Equal("finale-", Flags(a));
		Assert.DoesNotContain("vs.", a.Screen());
		Assert.Equal("finale", Flags(b));
		b.Tap(240, 215);
		b.Tap("Continue");
		Assert.Equal("finale-", Flags(b));
		Assert.Equal("99", server.invite_games[0].Status());
		Assert.Empty(a.Errors);
		Assert.Empty(b.Errors);
	}

	[Fact]
	public void A_game_and_a_friend_are_deleted_with_two_taps_each()
	{
		Player a = Bought("alice1");
		Player.Register(server.Port, "bobby1", "secret1");
		Ask("quiz_game.php?mode=create_invite_game&host_id=1&client_name=bobby1");
		Ask("quiz_user.php?mode=add_friend&user=alice1&pass=secret1&new_friend=2");
		a.Wait(3.5f);
		// "-" marks the game and Delete removes it, on the server too.
		a.Tap("-");
		a.Tap("Delete");
		Assert.DoesNotContain("vs.", a.Screen());
		Assert.Empty(server.invite_games);
		a.Tap("New game");
		a.Tap("Friends");
		a.Tap("-");
		a.Tap("Delete");
		Assert.DoesNotContain("bobby1", a.Screen());
		a.Tap("OK");
		Assert.Empty(U("alice1").friends);

		Player.Register(server.Port, "carol1", "secret1");
		Ask("quiz_user.php?mode=add_friend&user=alice1&pass=secret1&new_friend=2");
		Ask("quiz_user.php?mode=add_friend&user=alice1&pass=secret1&new_friend=3");
		a.Tap("Back");
		a.Tap("New game");
		a.Tap("Friends");
		// With two friends, the first one, id 2, is deleted. Tapping the other name afterwards
		// leaves only id 3.
		a.Tap("-");
		a.Tap("Delete");
		a.Tap("carol1");
		Assert.Equal(new List<int> { 3 }, U("alice1").friends);
		Assert.Empty(a.Errors);
	}

	[Fact]
	public void Flags_go_wait_finale_and_hidden_after_the_own_finale_for_either_seat()
	{
		Player.Register(server.Port, "alice1", "secret1");
		Player.Register(server.Port, "bobby1", "secret1");
		for (int i = 0; i < 4; i++) Ask("quiz_game.php?mode=create_invite_game&host_id=1&client_name=bobby1");
		QuizServer.InviteGame[] g = server.invite_games.ToArray();
		// In game 0 the host has three round-one answers, so it waits. In game 1 the host has only
		// two while the client answered its three with 0, so the host is to play. Games 2 and 3
		// are full, and their finale has been seen by the host and the client in turn.
		Array.Fill(g[0].points[0], 5, 0, 3);
		Array.Fill(g[1].points[0], 5, 0, 2);
		Array.Fill(g[1].points[1], 0, 0, 3);
		for (int i = 2; i < 4; i++)
			for (int s = 0; s < 2; s++) Array.Fill(g[i].points[s], 1);
		g[2].seen_finale[0] = true;
		g[3].seen_finale[1] = true;
		Player a = new Player(server.Port), b = new Player(server.Port);
		a.Login("alice1", "secret1");
		b.Login("bobby1", "secret1");
		Assert.Equal("wait go finale- finale", Flags(a));
		Assert.Equal("go wait finale finale-", Flags(b));
		// Only game 1 is the host's turn, so one action is counted. Finales do not count.
		Assert.Equal(1, a.Get("quiz_main", "info_invitation_aktionen"));
		Assert.Empty(a.Errors);
	}
}
