/*
 * Plays the World Cup quiz map for a user who owns the full version. Map logs in, makes the
 * purchase succeed, buys from the World Cup quiz entry, confirms two dialogs and reopens the map.
 * Play starts the first open group match, taps the text chosen by Answer for each flag, and waits
 * 2.6 s after each tap for the next question. The tests check passing and failing a stage and
 * cancelling out of a match.
 */
using System;
using Xunit;

public class WorldCupTests : IDisposable
{
	readonly QuizServer server = new QuizServer(Player.FreePort());

	public void Dispose() { server.Stop(); }

	/// <summary>A player who bought the full version (the billing stand-in's test call) on the WM map.</summary>
	Player Map()
	{
		Player p = new Player(server.Port);
		p.Login("worldfan", "secret1");
		p.Set("IAP", "purchaseSucceedsInTest", true);
		p.Tap("Specials");
		p.Tap("World Cup quiz");
		p.Tap("Buy");
		p.Tap("OK");
		p.Tap("OK");
		p.Tap("Specials");
		p.Tap("World Cup quiz");
		return p;
	}

	static string Answer(Player p, bool right)
	{
		object frage = ((Array)p.Get("quiz_main", "t_frage")).GetValue((int)p.Get("quiz_main", "akt_frage"));
		// Returns field a1 when right is true and a2 otherwise; the results checked below follow
		// from these taps.
		return (string)frage.GetType().GetField(right ? "a1" : "a2").GetValue(frage);
	}

	void Play(Player p, params bool[] right)
	{
		// Once match 1 is passed the map offers match 2, so that one is chosen.
		p.Tap(p.Screen().Contains("Group match 2: play") ? "Group match 2: play" : "Group match 1: play");
		foreach (bool r in right)
		{
			p.Tap(Answer(p, r));
			p.Wait(2.6f);
		}
	}

	[Fact]
	public void A_stage_passed_opens_the_next_one_a_stage_failed_stays()
	{
		Player.Register(server.Port, "worldfan", "secret1");
		Player p = Map();
		// 1 of 3 right fails and match 1 stays open; 2 of 3 passes, opens match 2 and leaves the
		// Round of 16 locked.
		Play(p, true, false, false);
		Assert.Contains("Not passed: 1 of 3 right.", p.Screen());
		Assert.Contains("label \"Group match 1: play\"", p.Screen());
		Play(p, true, true, false);
		Assert.Contains("Stage passed: 2 of 3 right.", p.Screen());
		Assert.Contains("label \"Group match 1: passed\"", p.Screen());
		Assert.Contains("label \"Group match 2: play\"", p.Screen());
		Assert.Contains("label \"Round of 16: locked\"", p.Screen());

		// A new Player logged in as worldfan still sees match 1 passed, so the result outlives p.
		Assert.Contains("label \"Group match 1: passed\"", Map().Screen());
		Assert.Empty(p.Errors);
	}

	[Fact]
	public void Cancel_in_a_question_goes_back_to_the_map_and_the_map_back_to_the_specials()
	{
		Player.Register(server.Port, "worldfan", "secret1");
		Player p = Map();
		p.Tap("Group match 1: play");
		p.Tap("Cancel");
		// OK confirms the cancel; the map shows match 1 still to play, and single_mode is back to
		// 0.
		p.Tap("OK");
		Assert.Contains("label \"Group match 1: play\"", p.Screen());
		p.Tap("Back");
		Assert.Contains("label \"World Cup quiz\"", p.Screen());
		Assert.Equal(0, p.Get("SingleModus", "single_mode"));

		p.Tap("World Cup quiz");
		p.Tap("Group match 1: play");
		// Cancelling after one answer also drops the match, so it still reads "play".
		p.Tap(Answer(p, true));
		p.Tap("Cancel");
		p.Tap("OK");
		p.Wait(2.6f);
		Assert.Contains("label \"Group match 1: play\"", p.Screen());
		p.Tap("Group match 1: play");
		p.Tap(Answer(p, true));
		p.Tap("Cancel");
		p.Tap("OK");
		Play(p, true, true, false);
		Assert.Contains("Stage passed: 2 of 3 right.", p.Screen());
	}
}
