// Stand-in for the game's server: live duels. quiz_connect.php pairs players (reset_user, start_game,
// list_games, join_game), quiz_game.php keeps the live games (create_game, get_questions, get_player_names,
// send_answer, get_game_status, check_revenge, cancel_game), quiz_stat.php get_vs_info, quiz_user.php
// inc_correct and inc_wrong.
using System;
using System.Collections.Generic;

public partial class QuizServer
{
	public partial class User
	{
		/// <summary>The live game the player was paired into; 0 until the host has created it.</summary>
		public int live_game;
	}

	/// <summary>A player's open game: client is set once another player joins it.</summary>
	class OpenGame
	{
		public User host;
		public User client;
		public DateTime asked;
	}

	/// <summary>A live game; index 0 is the host, 1 the client.</summary>
	class LiveGame
	{
		public int id;
		public User[] player;
		public List<string[]> fragen;
		public int[][] answer;
		/// <summary>1 playing, 3 gone (left or inactive).</summary>
		public int[] status = { 1, 1 };
		public DateTime[] asked;
		public DateTime[] at_finale = { DateTime.MinValue, DateTime.MinValue };
		public bool[] revenge = new bool[2];
		public bool[] counted = new bool[2];
		public bool revenge_started;
	}

	/// <summary>Seconds without a request after which a player who is not ahead of the other is gone (status 3).</summary>
	public double inactive_seconds = 60;
	/// <summary>Seconds an open game stays listed, and a player counts as still on the finale, after his last request.</summary>
	public double wait_seconds = 5;

	readonly Dictionary<int, OpenGame> open_games = new Dictionary<int, OpenGame>();
	readonly Dictionary<int, LiveGame> live_games = new Dictionary<int, LiveGame>();

	partial void Duels(Request r, ref string answer)
	{
		if (r.script == "/scripts/quiz_connect.php") Connect(r, ref answer);
		if (r.script == "/scripts/quiz_game.php") Game(r, ref answer);
		if (r.script == "/scripts/quiz_stat.php" && r.mode == "get_vs_info")
		{
			User h = ByName(r["host_name"]), c = ByName(r["client_name"]);
			if (h != null && c != null)
				answer = Reply("ok", 1, "host_skill", SkillText(h, r["lang"]), "host_activity", ActivityText(h, r["lang"]),
					"client_skill", SkillText(c, r["lang"]), "client_activity", ActivityText(c, r["lang"]));
		}
		if (r.script == "/scripts/quiz_user.php" && (r.mode == "inc_correct" || r.mode == "inc_wrong"))
		{
			User u = Login(r);
			if (u != null && r.mode == "inc_correct") u.correct++;
			if (u != null && r.mode == "inc_wrong") u.wrong++;
			answer = Reply("ok", u != null ? 1 : 0);
		}
	}

	void Connect(Request r, ref string answer)
	{
		User u = ById(r["user_id"]);
		if (u == null) return;
		DateTime now = DateTime.Now;
		OpenGame o;
		switch (r.mode)
		{
			case "reset_user":
				open_games.Remove(u.id);
				answer = Reply("ok", 1);
				break;
			case "start_game":
				if (open_games.TryGetValue(u.id, out o) && o.client != null)
				{
					open_games.Remove(u.id);
					answer = Reply("ok", 1) + "&" + Reply(Players(o.host, o.client));
					break;
				}
				if (o == null) open_games[u.id] = o = new OpenGame { host = u };
				o.asked = now;
				answer = Reply("ok", 1);
				break;
			case "list_games":
				List<object> list = new List<object> { "ok", 1, "count", 0 };
				int n = 0;
				foreach (OpenGame g in open_games.Values)
				{
					if (g.host == u || g.client != null || (now - g.asked).TotalSeconds > wait_seconds) continue;
					list.AddRange(new object[] { "user_id_" + n, g.host.id, "user_name_" + n, g.host.name, "avatar_" + n, g.host.avatar,
						"avatar_modus_" + n, g.host.avatar_modus, "avatar_photo_" + n, g.host.avatar_photo });
					n++;
				}
				list[3] = n;
				answer = Reply(list.ToArray());
				break;
			case "join_game":
				// The slot and the list row of one open game may both ask: the same player joins again.
				if (!open_games.TryGetValue(int.TryParse(r["select_game"], out n) ? n : 0, out o) || o.host == u
					|| (o.client != null && o.client != u) || (now - o.asked).TotalSeconds > wait_seconds)
				{
					answer = Reply("ok", 0);
					break;
				}
				o.client = u;
				open_games.Remove(u.id);
				o.host.live_game = u.live_game = 0;
				answer = Reply("ok", 1) + "&" + Reply(Players(o.host, u));
				break;
		}
	}

	static object[] Players(User h, User c)
	{
		return new object[] { "host_id", h.id, "client_id", c.id, "host_name", h.name, "client_name", c.name,
			"host_avatar", h.avatar, "host_avatar_modus", h.avatar_modus, "host_avatar_photo", h.avatar_photo,
			"client_avatar", c.avatar, "client_avatar_modus", c.avatar_modus, "client_avatar_photo", c.avatar_photo };
	}

	void Game(Request r, ref string answer)
	{
		LiveGame g = null;
		int n, side = -1, frage;
		if (int.TryParse(r["game_id"], out n)) live_games.TryGetValue(n, out g);
		User h = ById(r["host_id"]), c = ById(r["client_id"]), u = ById(r["user_id"]);
		if (g != null) side = r.mode == "send_answer" ? (r["file"] == "a1" ? 0 : 1) : Array.IndexOf(g.player, u);
		DateTime now = DateTime.Now;
		switch (r.mode)
		{
			case "create_game":
				if (h == null || c == null) return;
				if (!live_games.TryGetValue(h.live_game, out g) || g.player[0] != h || g.player[1] != c)
				{
					int anz = anz_runden * fragen_pro_runde;
					g = new LiveGame { id = NewGameId(), player = new[] { h, c }, fragen = PickQuestions(r["lang"], anz),
						answer = new[] { new int[anz], new int[anz] }, asked = new[] { now, now } };
					for (int i = 0; i < anz; i++) g.answer[0][i] = g.answer[1][i] = -1;
					live_games[g.id] = g;
					h.live_game = c.live_game = g.id;
				}
				answer = Questions(g);
				break;
			case "get_questions":
				if (r["game_typ"] != "1" || h == null || c == null) return;
				if (live_games.TryGetValue(c.live_game, out g) && g.player[0] == h && g.player[1] == c)
				{
					g.asked[1] = now;
					answer = Questions(g);
				}
				else answer = Reply("ok", 0);
				break;
			case "get_player_names":
				if (h != null && c != null) answer = Reply("ok", 1, "host_name", h.name, "client_name", c.name);
				break;
			case "send_answer":
				if (g == null) return;
				if (g.status[side] != 3 && int.TryParse(r["akt_frage"], out frage) && frage >= 0 && frage < g.fragen.Count && int.TryParse(r["answer_string"], out n))
				{
					g.answer[side][frage] = n;
					g.asked[side] = now;
				}
				Settle(g, now);
				answer = Reply("ok", 1);
				break;
			case "get_game_status":
				if (g == null) return;
				Settle(g, now);
				answer = Reply("ok", 1, "host_answer", string.Join(";", g.answer[0]), "client_answer", string.Join(";", g.answer[1]),
					"host_status", g.status[0], "client_status", g.status[1]);
				break;
			case "check_revenge":
				if (g == null || side < 0) return;
				g.asked[side] = g.at_finale[side] = now;
				if (r["revenge_action"] == "2") g.revenge[side] = true;
				bool there = g.status[1 - side] != 3 && (now - g.at_finale[1 - side]).TotalSeconds <= wait_seconds;
				if (there && g.revenge[0] && g.revenge[1] && !g.revenge_started)
				{
					g.revenge_started = true;
					g.player[0].live_game = g.player[1].live_game = 0;
				}
				answer = Reply("ok", 1, "there", there ? 1 : 0, "revenge", g.revenge_started ? 1 : 0);
				break;
			case "cancel_game":
				if (g == null || side < 0) return;
				g.status[side] = 3;
				u.live_game = 0;
				open_games.Remove(u.id);
				Settle(g, now);
				answer = Reply("ok", 1);
				break;
		}
	}

	string Questions(LiveGame g)
	{
		List<object> back = new List<object> { "ok", 1, "game_id", g.id, "anz_runden", anz_runden, "fragen_pro_runde", fragen_pro_runde };
		for (int i = 0; i < g.fragen.Count; i++) back.AddRange(new object[] { "frage" + i, string.Join(";", g.fragen[i]) });
		back.AddRange(Players(g.player[0], g.player[1]));
		return Reply(back.ToArray());
	}

	static int Answered(int[] a)
	{
		return Array.FindAll(a, x => x >= 0).Length;
	}

	/// <summary>
	/// Marks a player gone who has questions left, is not ahead of the other and has not asked for
	/// inactive_seconds; counts each player's game once: cancelled when gone, else at its end won, lost
	/// or drawn (won against a gone player), with its points, best game and a perfect game.
	/// </summary>
	void Settle(LiveGame g, DateTime now)
	{
		int anz = g.fragen.Count;
		for (int s = 0; s < 2; s++)
			if (g.status[s] != 3 && Answered(g.answer[s]) < anz && Answered(g.answer[s]) <= Answered(g.answer[1 - s])
				&& (now - g.asked[s]).TotalSeconds > inactive_seconds) g.status[s] = 3;
		for (int s = 0; s < 2; s++)
		{
			User u = g.player[s];
			int o = 1 - s, score = 0, other = 0;
			if (g.counted[s]) continue;
			if (g.status[s] == 3)
			{
				u.cancelled++;
				g.counted[s] = true;
				continue;
			}
			if (Answered(g.answer[s]) < anz || (Answered(g.answer[o]) < anz && g.status[o] != 3)) continue;
			foreach (int x in g.answer[s]) score += x;
			foreach (int x in g.answer[o]) other += Math.Max(0, x);
			if (g.status[o] == 3 || score > other) u.won++;
			else if (score < other) u.lost++;
			else u.drawn++;
			u.points += score;
			u.best_game = Math.Max(u.best_game, score);
			if (Array.TrueForAll(g.answer[s], x => x > 0)) u.perfect++;
			g.counted[s] = true;
		}
	}
}
