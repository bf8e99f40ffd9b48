// Stand-in for the game's server: the invitation duel (quiz_game.php: its questions, answers, finale and
// deletion, on the store of invitation games in Menu.cs) and the friends (quiz_user.php: search by name,
// adding a friend, the friends list after deletions).
using System;
using System.Collections.Generic;

public partial class QuizServer
{
	partial void Invitations(Request r, ref string answer)
	{
		if (r.script == "/scripts/quiz_game.php")
		{
			InviteGame g = invite_games.Find(x => x.id.ToString() == r["game_id"]);
			if (g == null || (r.mode == "get_questions" && r["game_typ"] != "2")) return;
			switch (r.mode)
			{
				case "get_questions":
					answer = InviteQuestions(g, r["lang"]);
					break;
				case "send_answer":
					int seat = r["file"] == "a1" ? 0 : 1;
					int frage = 0, punkte = 0;
					bool ok = int.TryParse(r["akt_frage"], out frage) && int.TryParse(r["answer_string"], out punkte) && frage >= 0 && frage < g.points[seat].Length;
					if (ok) g.points[seat][frage] = punkte;
					answer = Reply("ok", ok ? 1 : 0, "file", r["file"], "answers", g.Answers(seat));
					break;
				case "see_finale":
					int s = g.Seat(ById(r["user_id"]));
					if (s >= 0) g.seen_finale[s] = true;
					answer = Reply("ok", s >= 0 ? 1 : 0);
					break;
				case "delete_invite_game":
					invite_games.Remove(g);
					answer = Reply("ok", 1);
					break;
			}
		}

		if (r.script == "/scripts/quiz_user.php")
		{
			User u = Login(r);
			switch (r.mode)
			{
				case "search_name":
					answer = SearchName(r["search"]);
					break;
				case "add_friend":
					User f = ById(r["new_friend"]);
					if (u != null && f != null && f != u && !u.friends.Contains(f.id)) u.friends.Add(f.id);
					answer = u == null || f == null ? Reply("ok", 0) : ListFriends(u);
					break;
				case "set_list_friends":
					if (u == null)
					{
						answer = Reply("ok", 0);
						break;
					}
					u.friends.Clear();
					foreach (string id in r["friends"].Split(';', StringSplitOptions.RemoveEmptyEntries))
						if (ById(id) != null && !u.friends.Contains(int.Parse(id))) u.friends.Add(int.Parse(id));
					answer = ListFriends(u);
					break;
			}
		}
	}

	/// <summary>
	/// The game's questions in the language asked for: the data files hold the same questions line by
	/// line, so a question stored in one language is found by its line in the other.
	/// </summary>
	string InviteQuestions(InviteGame g, string lang)
	{
		List<string[]> en = Questions("english"), de = Questions("german"), asked = Questions(lang);
		List<object> a = new List<object> { "ok", 1, "anz_runden", anz_runden, "fragen_pro_runde", fragen_pro_runde, "count", g.questions.Count };
		for (int i = 0; i < g.questions.Count; i++)
		{
			int k = Math.Max(en.FindIndex(q => q[0] == g.questions[i][0]), de.FindIndex(q => q[0] == g.questions[i][0]));
			a.AddRange(new object[] { "frage" + i, string.Join(";", k >= 0 ? asked[k] : g.questions[i]) });
		}
		return Reply(a.ToArray());
	}

	/// <summary>The players whose names hold the search text, with their avatars.</summary>
	string SearchName(string search)
	{
		List<object> a = new List<object> { "ok", 1, "count", 0 };
		int n = 0;
		foreach (User f in users)
		{
			if (f.name.IndexOf(search, StringComparison.OrdinalIgnoreCase) < 0) continue;
			a.AddRange(new object[] { "name_" + n, f.name, "id_" + n, f.id, "avatar_" + n, f.avatar, "modus_" + n, f.avatar_modus, "photo_" + n, f.avatar_photo });
			n++;
		}
		a[3] = n;
		return Reply(a.ToArray());
	}
}
