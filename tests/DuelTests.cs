/*
 * Plays live duels between two or three logged-in Player sessions against a QuizServer that each
 * test creates and Dispose stops. Login opens the live duel menu. Pair has one player open a game
 * and another join it, then Start polls both screens until the question image shows. Answer and
 * Play tap answer slots chosen from quiz_zufall. The asserts compare screens and quiz_main fields
 * with the server's private user records, which U reads by reflection. The last test checks the
 * static score rules without any taps.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using Xunit;

public class DuelTests : IDisposable
{
	readonly QuizServer server = new QuizServer(Player.FreePort());
	const string Question = "gui_mobile_mirevik/gui_answer_white";

	public void Dispose() { server.Stop(); }

	Player Login(string name)
	{
		Player p = Player.LoggedIn(server.Port, name);
		p.Tap("Live duel");
		return p;
	}

	QuizServer.User U(string name)
	{
		// Find returns null when no user has the name, so an unknown name only fails when a field
		// is read.
		return ((List<QuizServer.User>)typeof(QuizServer).GetField("users", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(server)).Find(u => u.name == name);
	}

	/// <summary>alice1 opens a game, bobby1 joins it from the list (carol1 too late); both play up to their first question.</summary>
	Player[] Pair(bool carol = false)
	{
		Player a = Login("alice1"), b = Login("bobby1"), c = carol ? Login("carol1") : b;
		a.Tap("Open a game");
		b.Tap("Join a game");
		if (carol) c.Tap("Join a game");
		// Gives the joining player's game list half a second to load before it taps the host's
		// name. With carol set, the third player taps the same entry afterwards and must see it
		// taken.
		b.Wait(0.5f);
		b.Tap("alice1");
		if (carol) c.Tap("alice1");
		if (carol) Assert.Contains("This game has been taken already.", c.Screen());
		Start(a, b);
		return new[] { a, b };
	}

	static void Start(Player host, Player client)
	{
		// Waits at most 60 times 0.5 s, so 30 s per player. The loop ends quietly either way, and
		// a missed start shows up in the caller's asserts.
		foreach (Player p in new[] { host, client })
			for (int i = 0; i < 60 && !p.Screen().Contains(Question); i++) p.Wait(0.5f);
	}

	/// <summary>Answers the question after the given seconds and waits for the next screen.</summary>
	static void Answer(Player p, bool right, float after = 1)
	{
		p.Wait(after);
		int zufall = (int)p.Get("quiz_main", "quiz_zufall");
		// quiz_zufall is treated as the 1-based slot of the right answer. Slots are 95 pixels
		// apart from y 360, so slot 4 is at y 645. A wrong answer taps zufall % 4 + 1, the next
		// slot round: 4 gives 1 and 2 gives 3, never the right slot.
		p.Tap(240, 360 + 95 * ((right ? zufall : zufall % 4 + 1) - 1));
		p.Wait(2.6f);
	}

	/// <summary>Both play every round, alice1 right and fast, bobby1 the first of a round wrong, to the finale.</summary>
	static void Play(Player a, Player b, Action<int> nach_runde = null)
	{
		// In each round the host answers all three right after 1 s. The client answers after 5 s
		// and gets the first one wrong. Three rounds therefore end 9 to 6 correct, with 3 wrong
		// for the client, as the finale asserts expect.
		for (int runde = 1; runde <= 3; runde++)
		{
			for (int i = 0; i < 3; i++)
			{
				Answer(a, true);
				Answer(b, i > 0, 5);
			}
			a.Wait(3.1f);
			b.Wait(3.1f);
			if (nach_runde != null) nach_runde(runde);
			// No Continue is tapped after the third round, so both players stay on the finale
			// screen.
			if (runde == 3) break;
			a.Tap("Continue");
			b.Tap("Continue");
		}
	}

	[Fact]
	public void Open_join_play_every_round_to_the_finale_and_the_game_statistics()
	{
		Player[] p = Pair(true);
		Player a = p[0], b = p[1];
		Assert.Equal(a.Get("quiz_main", "game_id"), b.Get("quiz_main", "game_id"));
		Play(a, b, runde =>
		{
			if (runde > 1) return;
			foreach (Player x in p)
			{
				string s = x.Screen();
				Assert.Contains("image gui_mobile_mirevik/correct_green 140,310,36,36", s);
				Assert.Contains("image gui_mobile_mirevik/wrong 304,310,36,36", s);
				Assert.Contains("image gui_mobile_mirevik/correct_green 304,350,36,36", s);
				Assert.Contains("image gui_mobile_mirevik/blanko 140,450,36,36", s);
			}
			// The host answered faster, so its second answer scores more than the client's. The
			// client's wrong first answer scores 0.
			int[] h = (int[])a.Get("quiz_main", "host_answer"), c = (int[])a.Get("quiz_main", "client_answer");
			Assert.True(h[1] > c[1] && c[1] > 0 && c[0] == 0);
		});
		string finale = a.Screen();
		int score = (int)a.Get("quiz_main", "host_score");
		Assert.Contains("label \"9\" 0,310,160,40", finale);
		Assert.Contains("label \"6\" 320,310,160,40", finale);
		Assert.Contains("label \"" + score + "\" 0,360,160,40", finale);
		Assert.Contains("label \"" + b.Get("quiz_main", "client_score") + "\" 320,360,160,40", b.Screen());
		a.Tap("Continue");
		Assert.Contains("label \"Game statistics\"", a.Screen());
		Assert.True(U("alice1").won == 1 && U("alice1").perfect == 1 && U("alice1").points == score && U("alice1").best_game == score);
		Assert.True(U("bobby1").lost == 1 && U("bobby1").correct == 6 && U("bobby1").wrong == 3);
		Assert.Empty(a.Errors);
		Assert.Empty(b.Errors);
	}

	[Fact]
	public void Random_match_pairs_two_players()
	{
		Player a = Login("alice1"), b = Login("bobby1");
		a.Tap("Random opponent");
		a.Wait(1);
		b.Tap("Random opponent");
		Start(a, b);
		Assert.Contains(Question, b.Screen());
		// The host taps first and waits a second, so it gets host_id "1". The ids are compared as
		// strings.
		Assert.Equal("1", a.Get("quiz_main", "host_id"));
		Assert.Equal("2", b.Get("quiz_main", "client_id"));
		Assert.Equal(a.Get("quiz_main", "game_id"), b.Get("quiz_main", "game_id"));
	}

	[Fact]
	public void Revenge_when_both_ask_and_the_offer_runs_out_for_one_alone()
	{
		Player[] p = Pair();
		Player a = p[0], b = p[1];
		Play(a, b);
		object game = a.Get("quiz_main", "game_id");
		b.Wait(1.1f);
		a.Wait(1.1f);
		Assert.Contains("Your opponent is still here.", a.Screen());
		// Both players ask for a revenge at (240,555). The first one waits for its opponent. Once
		// the second asks too, a new game starts with a new game_id shared by both.
		a.Tap(240, 555);
		a.Wait(1.1f);
		Assert.Contains("Waiting for your opponent ...", a.Screen());
		b.Tap(240, 555);
		b.Wait(1.1f);
		a.Wait(1.1f);
		Start(a, b);
		Assert.NotEqual(game, a.Get("quiz_main", "game_id"));
		Assert.Equal(a.Get("quiz_main", "game_id"), b.Get("quiz_main", "game_id"));

		Play(a, b);
		b.Wait(1.1f);
		a.Wait(1.1f);
		// This time only the host asks. The client leaves with Continue, and after 13 s the host
		// is no longer waiting and modus is 90.
		a.Tap(240, 555);
		b.Tap("Continue");
		a.Wait(13);
		Assert.DoesNotContain("Waiting for your opponent ...", a.Screen());
		Assert.Equal(90, a.Get("quiz_main", "modus"));
	}

	[Fact]
	public void Cancel_dialog_keeps_playing_or_leaves_and_the_other_sees_the_player_gone()
	{
		Player[] p = Pair();
		Player a = p[0], b = p[1];
		b.Tap("Cancel");
		Assert.Contains("Do you really want to leave the game?", b.Screen());
		// Cancel in the dialog resumes the question. The later Cancel with OK leaves the game and
		// returns to the menu that shows the Invitation duel label.
		b.Tap("Cancel");
		Assert.Contains(Question, b.Screen());
		b.Tap(240, 360);
		b.Tap("Cancel");
		b.Tap("OK");
		b.Wait(2.5f);
		Assert.Contains("label \"Invitation duel\"", b.Screen());
		for (int runde = 1; runde <= 3; runde++)
		{
			for (int i = 0; i < 3; i++) Answer(a, true);
			a.Wait(3.1f);
			// The client that left shows as "--" in its score column.
			if (runde == 1) Assert.Contains("label \"--\" 320,200,160,40", a.Screen());
			if (runde < 3) a.Tap("Continue");
		}
		Assert.Contains("label \"--\" 320,360,160,40", a.Screen());
		Assert.True(U("bobby1").cancelled == 1 && U("alice1").won == 1);
	}

	[Fact]
	public void A_player_who_stops_asking_is_gone_while_the_one_ahead_may_wait()
	{
		Player[] p = Pair();
		Player a = p[0], b = p[1];
		for (int i = 0; i < 3; i++) Answer(a, true);
		// One second of allowed inactivity and a 1.2 s sleep make the client count as gone, while
		// the host waits on its round screen.
		server.inactive_seconds = 1;
		Thread.Sleep(1200);
		a.Wait(3.1f);
		Assert.Contains("label \"--\" 320,200,160,40", a.Screen());
		Assert.Equal(80, a.Get("quiz_main", "modus"));
		for (int i = 0; i < 3; i++) Answer(b, true);
		b.Wait(0.5f);
		// The client answers only after the server has dropped it, so it is sent back with modus
		// 20.
		Assert.Contains("You were away too long: the game is over.", b.Screen());
		Assert.Equal(20, b.Get("quiz_main", "modus"));
	}

	[Fact]
	public void Points_fall_with_the_answer_time_and_a_question_left_to_time_out_counts_wrong()
	{
		Player a = Pair()[0];
		Answer(a, true, 1);
		// Answers given after 1, 17.5 and 19 s must score in falling order, and all must stay
		// above 0.
		Answer(a, true, 17.5f);
		Answer(a, true, 19);
		a.Tap("Continue");
		Answer(a, false);
		// 23 s without a tap lets the question time out. It then scores 0, like the wrong answer
		// before it, and shows the wrong icon.
		a.Wait(23);
		Answer(a, true);
		a.Wait(3.1f);
		int[] h = (int[])a.Get("quiz_main", "host_answer");
		Assert.True(h[0] > h[1] && h[1] > h[2] && h[2] > 0, string.Join(";", h));
		Assert.True(h[3] == 0 && h[4] == 0 && h[5] > 0);
		Assert.Contains("image gui_mobile_mirevik/wrong 140,490,36,36", a.Screen());
		Assert.True(U("alice1").correct == 4 && U("alice1").wrong == 2);
	}

	[Fact]
	public void Rules_for_score_correct_answered_and_round()
	{
		// Get_Score sums the entries but leaves out -1: 10 + 0 + 5 = 15. Get_Correct counts only
		// entries above 0, so the 0 is scored but is not correct.
		Assert.Equal(15, quiz_main.Get_Score("10;0;-1;5"));
		Assert.Equal(0, quiz_main.Get_Score(""));
		Assert.Equal(2, quiz_main.Get_Correct("10;0;-1;5"));
		Assert.Equal(2, quiz_main.Get_Answered("10;0;-1;5"));
		// When every entry is -1, Get_Answered gives -1 rather than 0.
		Assert.Equal(-1, quiz_main.Get_Answered("-1;-1"));
		// These statics keep their values for the rest of the process. With 2 rounds of 3
		// questions, nothing answered gives 0, a full first round gives 1, and two answers into
		// the second round give 2.
		quiz_main.anz_runden = 2;
		quiz_main.fragen_pro_runde = 3;
		Assert.Equal(0, quiz_main.Get_Runde("-1;-1;-1;-1;-1;-1"));
		Assert.Equal(1, quiz_main.Get_Runde("5;0;7;-1;-1;-1"));
		Assert.Equal(2, quiz_main.Get_Runde("5;0;7;9;1;-1"));
	}
}
