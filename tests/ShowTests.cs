/*
 * Plays the live "Football Night Show", whose questions the server releases on its own timer set
 * by show_interval. LiveEvents shortens that timer to 300 ms, waits for the event sticker on the
 * main menu, and opens the show's wait screen. Question then polls until an answer button is
 * drawn, and Right picks the text to tap. The tests cover a full run with its result and the
 * replay lock, plus Cancel from the wait screen.
 */
using System;
using System.Threading;
using Xunit;

public class ShowTests : IDisposable
{
	readonly QuizServer server = new QuizServer(Player.FreePort());

	public void Dispose() { server.Stop(); }

	Player LiveEvents()
	{
		// The interval is set before login, so the show started below releases its questions
		// quickly.
		server.show_interval = TimeSpan.FromMilliseconds(300);
		Player p = Player.LoggedIn(server.Port, "alice1");
		p.Wait(1);
		Assert.Contains("image gui_mobile_mirevik/gui_event_sticker 60,300,360,70", p.Screen());
		p.Tap("Specials");
		p.Tap("Live events");
		Assert.Contains("button \"Football Night Show\"", p.Screen());
		p.Tap("Football Night Show");
		Assert.Contains("label \"Please wait ...\"", p.Screen());
		return p;
	}

	/// <summary>Waits until the show has released the next question and it is drawn.</summary>
	static void Question(Player p)
	{
		// Real sleeps are needed because the server's timer runs on wall-clock time while Wait
		// only advances the client. The loop has no limit, so a show that never releases a
		// question hangs the test.
		while (!p.Screen().Contains("gui_answer_white"))
		{
			Thread.Sleep(100);
			p.Wait(2);
		}
	}

	static string Right(Player p)
	{
		// Reads field a1 of the t_frage entry at index akt_frage; tapping it five times gives the
		// "5 of 5" result below.
		object frage = ((Array)p.Get("quiz_main", "t_frage")).GetValue((int)p.Get("quiz_main", "akt_frage"));
		return (string)frage.GetType().GetField("a1").GetValue(frage);
	}

	[Fact]
	public void A_show_releases_its_questions_one_by_one_ends_with_the_result_and_is_then_played()
	{
		Player p = LiveEvents();
		for (int i = 0; i < 5; i++)
		{
			Question(p);
			Assert.DoesNotContain("top-aktuell", p.Screen());
			p.Tap(Right(p));
			p.Wait(2.5f);
		}
		Assert.Contains("You answered 5 of 5 questions right.", p.Screen());
		p.Tap("Continue");
		p.Tap("Back");
		p.Tap("Back");
		p.Wait(5);
		p.Tap("Specials");
		p.Tap("Live events");
		Assert.Contains("image fx/stern_rot", p.Screen());
		p.Tap("Football Night Show");
		// Starting a show that was already played shows the "bereits gespielt" message and leaves
		// the show on the list.
		Assert.Contains("GAME bereits gespielt!", p.Screen());
		Assert.Contains("button \"Football Night Show\"", p.Screen());
		Assert.Empty(p.Errors);
	}

	[Fact]
	public void Cancel_on_the_wait_screen_goes_back_to_the_live_events()
	{
		Player p = LiveEvents();
		p.Tap("Cancel");
		Assert.Contains("button \"Football Night Show\"", p.Screen());
		Assert.Equal(0, p.Get("SHOW", "show_mode"));
		// A 60-second interval holds back the second question, so after one answer the client
		// stays on the wait screen.
		server.show_interval = TimeSpan.FromSeconds(60);
		p.Tap("Football Night Show");
		Question(p);
		p.Tap(Right(p));
		p.Wait(2.5f);
		Assert.Contains("label \"Please wait ...\"", p.Screen());
		p.Tap("Cancel");
		Assert.Contains("button \"Football Night Show\"", p.Screen());
		p.Tap("Back");
		Assert.Contains("label \"World Cup quiz\"", p.Screen());
	}
}
