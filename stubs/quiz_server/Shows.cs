// Stand-in for the game's server: live quiz shows (quiz_show.php). The shows on offer are planned when
// the stand-in starts; a player's show game releases its questions one by one as time passes.
using System;
using System.Collections.Generic;

public partial class QuizServer
{
	class Show
	{
		public int id;
		public string info;
		public DateTime start, end;
		public int count;
		public Dictionary<string, List<string[]>> questions = new Dictionary<string, List<string[]>>();
		public HashSet<int> played = new HashSet<int>();
	}

	class ShowGame
	{
		public int id;
		public Show show;
		public int user;
		public string lang;
		public DateTime began;
		public string answers;
	}

	/// <summary>How long a show game waits before it releases its next question.</summary>
	public TimeSpan show_interval = TimeSpan.FromSeconds(10);

	readonly List<Show> shows = new List<Show>
	{
		new Show { id = 1, info = "Football Night Show", start = DateTime.Now, end = DateTime.Now.AddHours(3), count = 5 },
	};
	readonly List<ShowGame> show_games = new List<ShowGame>();

	partial void Shows(Request r, ref string answer)
	{
		if (r.script != "/scripts/quiz_show.php") return;
		ShowGame g = show_games.Find(x => x.id.ToString() == r["game_id"]);
		switch (r.mode)
		{
			case "check_shows":
				List<object> list = new List<object> { "ok", 1, "count", shows.Count };
				for (int i = 0; i < shows.Count; i++)
				{
					Show s = shows[i];
					list.AddRange(new object[] { "id_" + i, s.id, "info_" + i, s.info, "typ_" + i, "quiz", "start_" + i, s.start.ToString("HH:mm"), "end_" + i, s.end.ToString("HH:mm"),
						"my_status_" + i, s.played.Contains(int.Parse("0" + r["user_id"])) ? 1 : 0, "anz_fragen" + i, s.count });
				}
				answer = Reply(list.ToArray());
				break;
			case "make_show":
				Show show = shows.Find(x => x.id.ToString() == r["game_id"]);
				int user = int.Parse("0" + r["user_id"]);
				if (show == null || show.played.Contains(user))
				{
					answer = Reply("ok", 0, "error", 1);
					break;
				}
				ShowGame game = new ShowGame { id = NewGameId(), show = show, user = user, lang = r["lang"], began = DateTime.Now };
				show_games.Add(game);
				answer = Reply("ok", 1, "new_game_id", game.id);
				break;
			case "get_questions":
				if (g == null) break;
				if (!g.show.questions.ContainsKey(g.lang)) g.show.questions[g.lang] = PickQuestions(g.lang, g.show.count);
				List<object> q = new List<object> { "ok", 1, "count", g.show.count };
				for (int i = 0; i < g.show.count; i++)
				{
					string[] f = g.show.questions[g.lang][i];
					q.AddRange(new object[] { "frage" + i, string.Join(";", f, 0, 5) });
				}
				answer = Reply(q.ToArray());
				break;
			case "get_max":
				if (g == null) break;
				answer = Reply("ok", 1, "show_max", Math.Min(g.show.count, 1 + (int)((DateTime.Now - g.began).Ticks / show_interval.Ticks)));
				break;
			case "send_answers":
				if (g == null) break;
				g.answers = r["answers"];
				g.show.played.Add(g.user);
				answer = Reply("ok", 1);
				break;
		}
	}
}
