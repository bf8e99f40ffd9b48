/*
 * Checks the progress menus of the quiz client against a local QuizServer: statistics, the four
 * highscore lists, achievements, another player's statistics and the statistic box after a game.
 * Played registers two users and writes their counters straight into the server's private user
 * list by reflection. It then logs in as alice1 and opens Progress, so every screen reads those
 * fixed values. Assertions read the drawn screen text through Follow and the client's t_stat and
 * t_achievement arrays through Rows and Field. Dispose stops the server after each test.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Xunit;

public class ProgressTests : IDisposable
{
	/// <summary>
	/// xUnit creates a new class instance for each test, so each test gets its own server on a free
	/// port and no counters carry over.
	/// </summary>
	readonly QuizServer server = new QuizServer(Player.FreePort());

	public void Dispose() { server.Stop(); }

	/// <summary>alice1 (avatar, 3 won, 1 lost, 30 right, 10 wrong, 120 points) and bobby1 (photo, 12 won, a perfect game, 300 points) have played.</summary>
	Player Played()
	{
		// The order of registration matters, because users[0] is taken as alice1 and users[1] as
		// bobby1 below.
		Player.Register(server.Port, "alice1", "secret1");
		Player.Register(server.Port, "bobby1", "secret1");
		// The private field is found by name, so if it is renamed GetField returns null and this
		// line throws.
		List<QuizServer.User> users = (List<QuizServer.User>)typeof(QuizServer).GetField("users", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(server);
		QuizServer.User a = users[0], b = users[1];
		// alice1 gets 30 right and 10 wrong, which the statistics test expects as 75%, that is 30
		// of 40.
		a.won = 3; a.lost = 1; a.correct = 30; a.wrong = 10; a.points = 120; a.avatar = "010203040506070809";
		b.won = 12; b.perfect = 1; b.points = 300; b.avatar_modus = 1; b.avatar_photo = "Flag Schweiz";
		// Germany is named by both users and Spain by only one, which gives 100% and 50% on the
		// national list.
		a.survey["national"] = "Germany;";
		b.survey["national"] = "Germany;Spain;";
		Player p = new Player(server.Port);
		p.Login("alice1", "secret1");
		p.Tap("Progress");
		return p;
	}

	[Fact]
	public void Statistics_show_the_players_values_and_avatar()
	{
		Player p = Played();
		p.Tap("Statistics");
		string s = p.Screen();
		Assert.Contains("label \"Statistics : alice1\"", s);
		Assert.Contains("label \"Activity : Substitute\"", s);
		Assert.Contains("label \"Skill : Star\"", s);
		Assert.Contains("image avatar/head-6 138,192,140,140", s);
		// Follow checks that the value box comes right after its label box, with only background
		// images allowed between them.
		Follow(s, "box \"  Correct answers\" 20,516,308,40", "box \"30\" 328,516,105,40");
		Follow(s, "box \"  Correct in percent\" 20,596,308,40", "box \"75%\" 328,596,105,40");
		string[] rows = Rows(p);
		// Rows joins info and wert with a space, so a row with an empty wert ends in a space, as
		// in "*avatar* ".
		Assert.Equal(new[] { "*avatar* ", "*leer_halb* ", "Activity points 80", "Activity step 2" }, rows[..4]);
		// rows[^9..] takes the last nine rows, so this check holds however many rows sit in the
		// middle.
		Assert.Equal(new[] { "Won 3", "Lost 1", "Drawn 0", "Cancelled 0", "Best game 0", "Perfect games 0", "World Cup quiz stage 0", "*leer_halb* ", "Achievements 2" }, rows[^9..]);
		Assert.Equal("101;103;", p.Get("ACHIEV", "my_achievements"));
		p.Tap("OK");
		Assert.Contains("label \"Highscores\"", p.Screen());
		Assert.Empty(p.Errors);
	}

	[Fact]
	public void Highscores_four_lists_wrap_left_and_right_place_on_the_first_only()
	{
		Player p = Played();
		p.Tap("Highscores");
		string s = p.Screen();
		// bobby1 has 300 points and alice1 has 120, so alice1 is in second place.
		Assert.Contains("label \"Your place: 2\"", s);
		Follow(s, "box \"bobby1\" 96,160,174,40", "box \"300\" 270,160,69,40");
		// With avatar_modus set to 1, bobby1's row shows avatar_photo as its image.
		Assert.Contains("image avatar_intern/Flag Schweiz 58,162,36,36", s);
		Follow(s, "box \"alice1\" 96,200,174,40", "box \"120\" 270,200,69,40");
		// The lists wrap around: "<" on the first list goes to LIGA 2, and ">" walks QUIZ,
		// NATIONAL, LIGA 1, LIGA 2 and back to QUIZ.
		p.Tap("<");
		Assert.Contains("HIGHSCORES: LIGA 2", p.Screen());
		// The "Your place" line appears on the QUIZ list only.
		Assert.DoesNotContain("Your place", p.Screen());
		p.Tap(">");
		Assert.Contains("HIGHSCORES: QUIZ", p.Screen());
		p.Tap(">");
		s = p.Screen();
		Assert.Contains("HIGHSCORES: NATIONAL", s);
		Assert.DoesNotContain("Your place", s);
		// Germany is named by 2 of 2 users, giving 100%; Spain by 1 of 2, giving 50%.
		Follow(s, "box \"Germany\" 56,160,322,40", "box \"100%\" 378,160,69,40");
		Follow(s, "box \"Spain\" 56,200,322,40", "box \"50%\" 378,200,69,40");
		p.Tap(">");
		Assert.Contains("HIGHSCORES: LIGA 1", p.Screen());
		p.Tap(">");
		p.Tap(">");
		Assert.Contains("HIGHSCORES: QUIZ", p.Screen());
		Assert.Empty(p.Errors);
	}

	[Fact]
	public void Achievements_show_unlocked_ones_with_a_tick_and_locked_ones_without()
	{
		Player p = Played();
		p.Tap("Achievements");
		string s = p.Screen();
		// With three lines, Follow also checks that the tick sits between the unlocked entry and
		// the next entry.
		Follow(s, "box \"  Play your first duel.\" 20,130,338,60", "image gfx/haken 358,130,60,60", "box \"  Play 10 duels.\"");
		Follow(s, "box \"  Win a duel.\" 20,250,338,60", "image gfx/haken 358,250,60,60", "box \"  Win 10 duels.\"");
		// Splitting gives one more piece than there are matches, so subtracting 1 counts the
		// ticks: exactly two.
		Assert.Equal(2, s.Split("gfx/haken").Length - 1);
		Assert.Empty(p.Errors);
	}

	[Fact]
	public void Another_players_statistics_from_a_highscore_avatar_closed_with_OK()
	{
		Player p = Played();
		p.Tap("Highscores");
		// The point 76,180 is the centre of bobby1's avatar at 58,162,36,36, since 58+18 is 76 and
		// 162+18 is 180.
		p.Tap(76, 180);
		string s = p.Screen();
		Assert.Contains("label \"Statistics      bobby1\"", s);
		Assert.Contains("label \"Skill : Beginner\"", s);
		Assert.Contains("image avatar_intern/Flag Schweiz 145,192,140,140", s);
		Assert.Contains("Won 12", Rows(p));
		Assert.Equal("101;103;", p.Get("ACHIEV", "my_achievements"));
		p.Tap("OK");
		// After OK, anDialog is false and the highscores show alice1's place again.
		Assert.False((bool)p.Get("quiz_main", "anDialog"));
		Assert.Contains("label \"Your place: 2\"", p.Screen());
		Assert.Empty(p.Errors);
	}

	[Fact]
	public void Achievements_mark_unlocked_ids_exactly_and_skip_one_character_ids()
	{
		Player p = new Player(server.Port);
		// The id "1" has a single character and is skipped, which leaves 101, 102 and 1010. Only
		// 1010 is in the unlocked list, and 101 must not match by being a prefix of it, which
		// gives false, false, true.
		p.Call("ACHIEV", "Make_Achievements", "101;102;1;1010;", "1010;1;");
		Array t = (Array)p.Get("quiz_main", "t_achievement");
		Assert.Equal(3, t.Length);
		Assert.Equal(new object[] { false, false, true }, new[] { Field(t.GetValue(0), "unlocked"), Field(t.GetValue(1), "unlocked"), Field(t.GetValue(2), "unlocked") });
		// Locked entries get no bmp, while the unlocked entry gets one.
		Assert.Null(Field(t.GetValue(0), "bmp"));
		Assert.NotNull(Field(t.GetValue(2), "bmp"));
		Assert.Equal("Play your first duel.", Field(t.GetValue(0), "info"));
	}

	[Fact]
	public void Game_statistic_shows_new_achievements_single_digit_ids_too_and_the_skill_trend()
	{
		Player p = Played();
		// old_achievements "101;" compared with alice1's "101;103;" leaves 103 as the new entry,
		// which shows as "Win a duel. haken".
		p.Set("ACHIEV", "old_achievements", "101;");
		// Against this old skill the Evaluation row shows daumen_runter; with 70 below it shows
		// daumen_hoch.
		p.Set("quiz_main", "me_stat_old_skill", 80);
		object game = p.Get("quiz_main", "instance");
		// The enumerator returned by Call only runs when StartCoroutine drives it on the quiz_main
		// instance; Wait then gives the reply half a second.
		game.GetType().GetMethod("StartCoroutine").Invoke(game, new[] { p.Call("network", "Send", "get_stat_game", "quiz_stat.php?mode=get_stat&user=alice1&pass=secret1&lang=english") });
		p.Wait(0.5f);
		Assert.Equal(new[] { "Evaluation daumen_runter", "To the next step 30%", "*leer_halb* ", "Win a duel. haken", "*leer_halb* ", "Activity Substitute", "Skill Star", "Correct answers 30" }, Rows(p)[..8]);

		// The new id is now "7", a single digit, and its row has an empty info with only the tick.
		p.Set("ACHIEV", "my_achievements", "101;7;103;");
		p.Set("ACHIEV", "old_achievements", "101;103;");
		p.Set("quiz_main", "me_stat_old_skill", 70);
		// Make_Stat_Box rebuilds t_stat from the values set above, without a new request.
		p.Call("quiz_main", "Make_Stat_Box");
		Assert.Equal(new[] { "Evaluation daumen_hoch", "To the next step 30%", "*leer_halb* ", " haken", "*leer_halb* " }, Rows(p)[..5]);
		Assert.Empty(p.Errors);
	}

	/// <summary>
	/// If the public field is missing, GetField returns null and GetValue throws.
	/// </summary>
	static object Field(object o, string name) { return o.GetType().GetField(name).GetValue(o); }

	/// <summary>The rows of quiz_main.t_stat as "info wert".</summary>
	static string[] Rows(Player p)
	{
		Array t = (Array)p.Get("quiz_main", "t_stat");
		string[] back = new string[t.Length];
		for (int i = 0; i < t.Length; i++) back[i] = Field(t.GetValue(i), "info") + " " + Field(t.GetValue(i), "wert");
		return back;
	}

	/// <summary>The lines follow each other on the screen, with only the images of their backgrounds between.</summary>
	static void Follow(string s, params string[] lines)
	{
		// Each line is escaped for use in a regex and joined by a pattern that allows any number
		// of whole "image ..." lines between them. Matches searches anywhere in s, so other text
		// may come before and after.
		Assert.Matches(string.Join("\n(image [^\n]*\n)*", System.Array.ConvertAll(lines, System.Text.RegularExpressions.Regex.Escape)), s);
	}
}
