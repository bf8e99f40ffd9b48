// Stand-in for the game's server: what the main menu and the settings ask (quiz_user.php: language,
// friends, profile), the marketing survey (quiz_marketing.php), the list of a player's invitation games
// (quiz_connect.php) and the store of invitation games with their creation (quiz_game.php).
using System;
using System.Collections.Generic;

public partial class QuizServer
{
	/// <summary>
	/// An invitation duel: host (seat 0, "p1") and invited player (seat 1, "p2") answer the same
	/// questions, each when it suits them.
	/// </summary>
	public class InviteGame
	{
		public int id;
		public User[] player = new User[2];
		/// <summary>Per seat, the points of each question: -1 while unanswered, 0 for a wrong answer.</summary>
		public int[][] points = new int[2][];
		/// <summary>Per seat: that player has seen the finale.</summary>
		public bool[] seen_finale = new bool[2];
		public List<string[]> questions;

		/// <summary>The seat of a player in this game, -1 if not in it.</summary>
		public int Seat(User u) { return player[0] == u ? 0 : player[1] == u ? 1 : -1; }

		/// <summary>The answer string of a seat: the points joined by ';'.</summary>
		public string Answers(int seat) { return string.Join(";", points[seat]); }

		/// <summary>The index of the seat's last answered question, -1 before the first.</summary>
		public int AktFrage(int seat) { return Array.FindAll(points[seat], p => p >= 0).Length - 1; }

		/// <summary>The rounds the seat has answered in full: equal rounds of both seats start the next one.</summary>
		public int AktRunde(int seat) { return (AktFrage(seat) + 1) / fragen_pro_runde; }

		/// <summary>One character per seat: '9' once that player has seen the finale, else '0'.</summary>
		public string Status() { return (seen_finale[0] ? "9" : "0") + (seen_finale[1] ? "9" : "0"); }
	}

	public readonly List<InviteGame> invite_games = new List<InviteGame>();

	/// <summary>A page of the marketing survey; texts and choices in English [0] and German [1].</summary>
	class SurveyPage
	{
		public string id;
		public string[] question;
		public string[][] choices;
		public bool multi, must;
	}

	// A choice may not begin with a digit: the client sends it unescaped after a '%', which would read as an escape.
	static readonly SurveyPage[] survey_profil =
	{
		new SurveyPage { id = "national", question = new[] { "Which national team do you support?", "Welche Nationalmannschaft unterstützt du?" },
			choices = new[] { new[] { "Germany", "England", "Spain", "Italy", "France", "Netherlands", "Brazil", "Argentina" },
				new[] { "Deutschland", "England", "Spanien", "Italien", "Frankreich", "Niederlande", "Brasilien", "Argentinien" } } },
		new SurveyPage { id = "liga_1", multi = true, question = new[] { "Which first division clubs do you like?", "Welche Erstligisten magst du?" },
			choices = Both("Bayern München", "Borussia Dortmund", "Schalke 04", "Werder Bremen", "Hamburger SV", "VfB Stuttgart", "Eintracht Frankfurt", "Bayer Leverkusen") },
		new SurveyPage { id = "liga_2", must = true, question = new[] { "Your favourite second division club?", "Dein liebster Zweitligist?" },
			choices = Both("Hertha BSC", "Fortuna Düsseldorf", "Karlsruher SC", "FC St. Pauli", "Arminia Bielefeld", "VfL Bochum") },
	};

	static string[][] Both(params string[] names) { return new[] { names, names }; }

	static int Lang(string lang) { return lang == "german" ? 1 : 0; }

	partial void Menu(Request r, ref string answer)
	{
		if (r.script == "/scripts/quiz_user.php")
		{
			User u = Login(r);
			switch (r.mode)
			{
				case "set_lang":
					if (u != null) u.lang = r["lang"];
					answer = Reply("ok", u != null ? 1 : 0);
					break;
				case "get_list_friends":
					answer = u == null ? Reply("ok", 0) : ListFriends(u);
					break;
				case "check_profile":
					answer = u == null ? Reply("ok", 0) : Reply("ok", 1, "complete", u.mail != string.Empty && u.birth_year != string.Empty ? 1 : 0);
					break;
				case "get_profile":
					answer = u == null ? Reply("ok", 0) : Reply("ok", 1, "mail", u.mail, "birth_year", u.birth_year, "gender", u.gender);
					break;
				case "set_profile":
					if (u != null)
					{
						u.mail = r["mail"];
						u.birth_year = r["birth_year"];
						u.gender = r["gender"];
					}
					answer = Reply("ok", u != null ? 1 : 0);
					break;
			}
		}

		if (r.script == "/scripts/quiz_marketing.php")
		{
			User u = Login(r);
			if (u != null && r.mode == "get_umfrage") answer = GetSurvey(u, r["thema"], r["detail"], Lang(r["lang"]));
			if (u != null && r.mode == "set_umfrage") answer = SetSurvey(u, r["my_save"], Lang(r["lang"]));
			if (u == null) answer = Reply("ok", 0);
		}

		if (r.script == "/scripts/quiz_connect.php" && r.mode == "list_invitation_games")
		{
			User u = ById(r["user_id"]);
			answer = u == null ? Reply("ok", 0) : ListInviteGames(u);
		}

		if (r.script == "/scripts/quiz_game.php" && r.mode == "create_invite_game")
		{
			User host = ById(r["host_id"]);
			User client = ByName(r["client_name"]);
			if (host == null || client == null)
			{
				answer = Reply("ok", 0, "error", "unknown_name");
				return;
			}
			InviteGame g = new InviteGame { id = NewGameId(), questions = PickQuestions(host.lang, anz_runden * fragen_pro_runde) };
			g.player[0] = host;
			g.player[1] = client;
			for (int s = 0; s < 2; s++)
			{
				g.points[s] = new int[anz_runden * fragen_pro_runde];
				Array.Fill(g.points[s], -1);
			}
			invite_games.Add(g);
			answer = Reply("ok", 1, "game_id", g.id);
		}
	}

	string ListFriends(User u)
	{
		List<object> a = new List<object> { "ok", 1, "count", 0 };
		int n = 0;
		foreach (int id in u.friends)
		{
			User f = ById(id.ToString());
			if (f == null) continue;
			a.AddRange(new object[] { "friend_id_" + n, f.id, "friend_name_" + n, f.name, "friend_avatar_" + n, f.avatar, "friend_modus_" + n, f.avatar_modus, "friend_photo_" + n, f.avatar_photo });
			n++;
		}
		a[3] = n;
		return Reply(a.ToArray());
	}

	string ListInviteGames(User u)
	{
		List<object> a = new List<object> { "ok", 1, "count", 0 };
		int n = 0;
		foreach (InviteGame g in invite_games)
		{
			if (g.Seat(u) < 0) continue;
			a.AddRange(new object[] { "game_id_" + n, g.id, "status_" + n, g.Status() });
			for (int s = 0; s < 2; s++)
			{
				string p = "p" + (s + 1) + "_";
				User pl = g.player[s];
				a.AddRange(new object[] { p + n, pl.id, p + "name_" + n, pl.name, p + "avatar_" + n, pl.avatar, p + "modus_" + n, pl.avatar_modus, p + "photo_" + n, pl.avatar_photo,
					p + "answers_" + n, g.Answers(s), p + "runde_" + n, g.AktRunde(s), p + "frage_" + n, g.AktFrage(s) });
			}
			n++;
		}
		a[3] = n;
		return Reply(a.ToArray());
	}

	/// <summary>
	/// The survey's pages named in detail (ids joined by ','), and the player's earlier answers in the
	/// client's form "id%choice;choice;@id%...@".
	/// </summary>
	string GetSurvey(User u, string thema, string detail, int lang)
	{
		List<object> a = new List<object> { "ok", 1, "count", 0 };
		string saved = string.Empty;
		int n = 0;
		foreach (string id in detail.Split(','))
		{
			SurveyPage page = Array.Find(survey_profil, p => p.id == id);
			if (thema != "profil" || page == null) continue;
			a.AddRange(new object[] { "page_" + n, page.id, "question_" + n, page.question[lang], "choices_" + n, string.Join("#", page.choices[lang]),
				"multi_" + n, page.multi ? 1 : 0, "must_" + n, page.must ? 1 : 0 });
			string mine;
			if (u.survey.TryGetValue(page.id, out mine))
			{
				saved += page.id + "%";
				foreach (string c in mine.Split(';', StringSplitOptions.RemoveEmptyEntries))
				{
					int i = Array.IndexOf(page.choices[0], c);
					if (i >= 0) saved += page.choices[lang][i] + ";";
				}
				saved += "@";
			}
			n++;
		}
		a[3] = n;
		a.AddRange(new object[] { "saved", saved });
		return Reply(a.ToArray());
	}

	/// <summary>
	/// Stores the answers sent as "id%choice;choice;@...": in User.survey each page id keeps the chosen
	/// choices in English, so that answers in either language count alike.
	/// </summary>
	string SetSurvey(User u, string my_save, int lang)
	{
		foreach (string part in my_save.Split('@'))
		{
			int k = part.IndexOf('%');
			if (k < 0) continue;
			SurveyPage page = Array.Find(survey_profil, p => p.id == part.Substring(0, k));
			if (page == null) continue;
			List<string> mine = new List<string>();
			foreach (string c in part.Substring(k + 1).Split(';'))
			{
				int i = Array.IndexOf(page.choices[lang], c);
				if (i >= 0) mine.Add(page.choices[0][i]);
			}
			u.survey[page.id] = string.Join(";", mine);
		}
		return Reply("ok", 1);
	}
}
