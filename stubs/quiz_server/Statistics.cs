// Stand-in for the game's server: statistics and achievements (quiz_stat.php get_stat, get_user_stat,
// achievements) and the highscore lists (quiz_hiscore.php hs_show), all computed from the stored players.
using System;
using System.Collections.Generic;
using System.Linq;

public partial class QuizServer
{
	public partial class User
	{
		/// <summary>The World Cup quiz stage the player has reached.</summary>
		public int wm_stage;
		/// <summary>The day the player joined, the date of the highscore row.</summary>
		public string joined = DateTime.Now.ToString("dd.MM.yy");
	}

	/// <summary>The achievements in the order shown, each unlocked by its rule on the player's statistics.</summary>
	static readonly (string id, Func<User, bool> rule)[] achievements =
	{
		("101", u => u.won + u.lost + u.drawn >= 1),
		("102", u => u.won + u.lost + u.drawn >= 10),
		("103", u => u.won >= 1),
		("104", u => u.won >= 10),
		("105", u => u.correct >= 50),
		("106", u => u.perfect >= 1),
		("107", u => u.Activity() >= activity_steps[2]),
	};

	static string Unlocked(User u)
	{
		return string.Concat(achievements.Where(a => a.rule(u)).Select(a => a.id + ";"));
	}

	partial void Statistics(Request r, ref string answer)
	{
		if (r.script == "/scripts/quiz_stat.php")
		{
			User u = r.mode == "get_user_stat" ? ByName(r["user_name"]) : Login(r);
			switch (r.mode)
			{
				case "get_stat":
				case "get_user_stat":
					answer = u == null ? Reply("ok", 0) : Reply("ok", 1, "correct", u.correct, "wrong", u.wrong, "won", u.won, "lost", u.lost,
						"drawn", u.drawn, "cancelled", u.cancelled, "best_game", u.best_game, "skill", u.Skill(), "skill_text", SkillText(u, r["lang"]),
						"activity", ActivityText(u, r["lang"]), "activity_points", u.Activity(), "activity_steps", ActivityStep(u) + 1,
						"activity_percent", ActivityPercent(u), "perfect", u.perfect, "wm_quiz", u.wm_stage, "avatar", u.avatar,
						"avatar_modus", u.avatar_modus, "avatar_photo", u.avatar_photo, "achievements", Unlocked(u));
					break;
				case "achievements":
					answer = u == null ? Reply("ok", 0) : Reply("ok", 1, "ids", string.Concat(achievements.Select(a => a.id + ";")), "unlocked", Unlocked(u));
					break;
			}
		}

		if (r.script == "/scripts/quiz_hiscore.php" && r.mode == "hs_show")
		{
			List<object> back = new List<object> { "ok", 1 };
			string liste = r["liste_name"];
			if (liste == "quiz")
			{
				List<User> rang = users.OrderByDescending(u => u.points).ThenBy(u => u.id).ToList();
				back.AddRange(new object[] { "anz", rang.Count, "my_hs_place", rang.FindIndex(u => string.Equals(u.name, r["check_name"], StringComparison.OrdinalIgnoreCase)) + 1 });
				for (int i = 0; i < rang.Count; i++)
					back.AddRange(new object[] { "name_" + i, rang[i].name, "punkte_" + i, rang[i].points, "datum_" + i, rang[i].joined,
						"avatar_" + i, rang[i].avatar, "modus_" + i, rang[i].avatar_modus, "photo_" + i, rang[i].avatar_photo });
			}
			else if (liste == "national" || liste == "liga_1" || liste == "liga_2")
			{
				// The survey page of the same id: each team with the percent of the players who answered it that chose it.
				List<string[]> wahl = users.Where(u => u.survey.ContainsKey(liste)).Select(u => u.survey[liste].Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)).ToList();
				var rang = wahl.SelectMany(w => w.Distinct()).GroupBy(t => t).Select(g => new { team = g.Key, prozent = g.Count() * 100 / wahl.Count })
					.OrderByDescending(t => t.prozent).ThenBy(t => t.team).ToList();
				back.AddRange(new object[] { "anz", rang.Count });
				for (int i = 0; i < rang.Count; i++)
					back.AddRange(new object[] { "name_" + i, rang[i].team, "punkte_" + i, rang[i].prozent });
			}
			else back = new List<object> { "ok", 0 };
			answer = Reply(back.ToArray());
		}
	}
}
