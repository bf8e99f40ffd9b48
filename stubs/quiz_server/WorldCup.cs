// Stand-in for the game's server: the World Cup quiz (quiz_wm.php): its questions, three for each of
// the seven stages, and the stages a player has passed (User.wm_stage, which the statistics show).
public partial class QuizServer
{
	const int wm_stages = 7;
	const int wm_questions_per_stage = 3;

	partial void WorldCup(Request r, ref string answer)
	{
		if (r.script != "/scripts/quiz_wm.php") return;
		User u = Login(r);
		if (u == null)
		{
			answer = Reply("ok", 0);
			return;
		}
		if (r.mode == "get_wm")
		{
			System.Collections.Generic.List<object> a = new System.Collections.Generic.List<object> { "ok", 1, "stufe", u.wm_stage };
			System.Collections.Generic.List<string[]> q = PickQuestions(r["lang"], wm_stages * wm_questions_per_stage);
			a.Add("count");
			a.Add(q.Count);
			for (int i = 0; i < q.Count; i++)
			{
				a.Add("frage" + i);
				a.Add(string.Join(";", q[i], 0, 5));
			}
			answer = Reply(a.ToArray());
		}
		if (r.mode == "set_wm")
		{
			int stage;
			if (int.TryParse(r["stufe"], out stage) && stage > u.wm_stage && stage <= wm_stages) u.wm_stage = stage;
			answer = Reply("ok", 1, "stufe", u.wm_stage);
		}
	}
}
