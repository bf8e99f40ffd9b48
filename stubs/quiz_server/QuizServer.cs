// Stand-in for the game's PHP server (and the news feed and ad servers it is joined with): one small
// HTTP program on 127.0.0.1, state in memory, every answer computed from what it stored and what it
// was sent, in the client's format "key=value&key=value".
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Threading;

public partial class QuizServer
{
	/// <summary>One request: the script's file name, its mode and the decoded query values.</summary>
	public class Request
	{
		public string script;
		public string mode;
		public Dictionary<string, string> query = new Dictionary<string, string>();

		public string this[string key] { get { string v; return query.TryGetValue(key, out v) ? v : string.Empty; } }
	}

	/// <summary>A player as the server keeps it; each part of the server adds what it stores.</summary>
	public partial class User
	{
		public int id;
		public string name;
		public string pass;
		public string mail = string.Empty;
		public string birth_year = string.Empty;
		public string gender = string.Empty;
		public string lang = "english";
		public string avatar = string.Empty;
		public int avatar_modus = 0;
		public string avatar_photo = string.Empty;
		public List<int> friends = new List<int>();
		public int correct, wrong, won, lost, drawn, cancelled, best_game, perfect, points;
		/// <summary>The marketing survey's answers: the page id, then the choices joined by ';'.</summary>
		public Dictionary<string, string> survey = new Dictionary<string, string>();

		/// <summary>Skill: the share of right answers in percent.</summary>
		public int Skill() { return correct + wrong == 0 ? 0 : correct * 100 / (correct + wrong); }

		/// <summary>Activity points: ten for each finished game, one for each answer.</summary>
		public int Activity() { return 10 * (won + lost + drawn) + correct + wrong; }
	}

	static readonly string[] skill_en = { "Beginner", "Amateur", "Professional", "Star", "Legend" };
	static readonly string[] skill_de = { "Anfänger", "Amateur", "Profi", "Star", "Legende" };
	static readonly string[] activity_en = { "Bench warmer", "Substitute", "Regular", "Captain", "Club legend" };
	static readonly string[] activity_de = { "Bankdrücker", "Einwechselspieler", "Stammspieler", "Kapitän", "Vereinslegende" };
	/// <summary>The activity points at which each activity step begins.</summary>
	static readonly int[] activity_steps = { 0, 50, 150, 400, 1000 };

	static string SkillText(User u, string lang)
	{
		return (lang == "german" ? skill_de : skill_en)[Math.Min(4, u.Skill() / 20)];
	}

	static int ActivityStep(User u)
	{
		int step = 0;
		while (step + 1 < activity_steps.Length && u.Activity() >= activity_steps[step + 1]) step++;
		return step;
	}

	static string ActivityText(User u, string lang)
	{
		return (lang == "german" ? activity_de : activity_en)[ActivityStep(u)];
	}

	/// <summary>How far the player has come from this activity step to the next, in percent.</summary>
	static int ActivityPercent(User u)
	{
		int step = ActivityStep(u);
		if (step + 1 >= activity_steps.Length) return 100;
		return (u.Activity() - activity_steps[step]) * 100 / (activity_steps[step + 1] - activity_steps[step]);
	}

	readonly HttpListener listener = new HttpListener();
	readonly List<User> users = new List<User>();
	public readonly int Port;
	/// <summary>The stand-in's output, where the mails it sends are printed.</summary>
	public System.IO.TextWriter Out = Console.Out;

	public QuizServer(int port)
	{
		Port = port;
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		new Thread(Serve) { IsBackground = true }.Start();
	}

	public static void Main(string[] args)
	{
		QuizServer server = new QuizServer(args.Length > 0 ? int.Parse(args[0]) : 8090);
		Console.WriteLine("quiz server stand-in on http://127.0.0.1:" + server.Port + "/");
		Thread.Sleep(Timeout.Infinite);
	}

	public void Stop()
	{
		listener.Close();
	}

	void Serve()
	{
		while (listener.IsListening)
		{
			HttpListenerContext context;
			try { context = listener.GetContext(); }
			catch (Exception) { return; }
			ThreadPool.QueueUserWorkItem(delegate { Handle(context); });
		}
	}

	void Handle(HttpListenerContext context)
	{
		string answer;
		byte[] file = null;
		try
		{
			Request r = Parse(context.Request.Url);
			lock (this) answer = Answer(r);
			string path = System.IO.Path.Combine(AppContext.BaseDirectory, "ads", System.IO.Path.GetFileName(r.script));
			if (r.script.StartsWith("/scripts/ads/") && System.IO.File.Exists(path)) file = System.IO.File.ReadAllBytes(path);
		}
		catch (Exception e)
		{
			Console.WriteLine(e);
			answer = null;
		}
		context.Response.StatusCode = answer == null && file == null ? 404 : 200;
		byte[] body = file ?? Encoding.UTF8.GetBytes(answer ?? "not found");
		context.Response.ContentType = "text/plain; charset=utf-8";
		context.Response.ContentLength64 = body.Length;
		context.Response.OutputStream.Write(body, 0, body.Length);
		context.Response.Close();
	}

	/// <summary>Query values are decoded as PHP does: '+' is a space, then %XX.</summary>
	static Request Parse(Uri url)
	{
		Request r = new Request();
		r.script = url.AbsolutePath;
		foreach (string pair in url.Query.TrimStart('?').Split('&'))
		{
			int i = pair.IndexOf('=');
			if (i <= 0) continue;
			r.query[pair.Substring(0, i)] = Uri.UnescapeDataString(pair.Substring(i + 1).Replace('+', ' '));
		}
		r.mode = r["mode"];
		return r;
	}

	/// <summary>
	/// Each part of the server answers the scripts and modes it knows. A script's unknown mode gives
	/// "ok=0"; an unknown path is a 404.
	/// </summary>
	string Answer(Request r)
	{
		string answer = null;
		if (r.script == "/scripts/quiz_service.php") answer = Reply("ok", 1, "anz_runden", anz_runden, "fragen_pro_runde", fragen_pro_runde);
		if (r.script == "/scripts/quiz_track.php") answer = Track(r);
		Accounts(r, ref answer);
		Menu(r, ref answer);
		Feeds(r, ref answer);
		Avatars(r, ref answer);
		Statistics(r, ref answer);
		Duels(r, ref answer);
		Codes(r, ref answer);
		Invitations(r, ref answer);
		WorldCup(r, ref answer);
		Shows(r, ref answer);
		Ads(r, ref answer);
		if (answer == null && r.script.StartsWith("/scripts/") && r.script.EndsWith(".php")) answer = Reply("ok", 0);
		return answer;
	}

	partial void Accounts(Request r, ref string answer);
	partial void Menu(Request r, ref string answer);
	partial void Feeds(Request r, ref string answer);
	partial void Avatars(Request r, ref string answer);
	partial void Statistics(Request r, ref string answer);
	partial void Duels(Request r, ref string answer);
	partial void Codes(Request r, ref string answer);
	partial void Invitations(Request r, ref string answer);
	partial void WorldCup(Request r, ref string answer);
	partial void Shows(Request r, ref string answer);
	partial void Ads(Request r, ref string answer);

	User ByName(string name)
	{
		return users.Find(u => string.Equals(u.name, name, StringComparison.OrdinalIgnoreCase));
	}

	User ById(string id)
	{
		return users.Find(u => u.id.ToString() == id);
	}

	/// <summary>The player whose name ("user") and password ("pass") the request carries, or null.</summary>
	User Login(Request r)
	{
		User u = ByName(r["user"]);
		return u != null && u.pass == r["pass"] ? u : null;
	}

	const int anz_runden = 3;
	const int fragen_pro_runde = 3;
	readonly List<string> tracked = new List<string>();

	string Track(Request r)
	{
		tracked.Add(r["user_id"] + " " + r["page"]);
		return Reply("ok", 1);
	}

	/// <summary>
	/// The questions of a language ("english", "german"; others get English) from the data file beside
	/// the program: a line each, "question;right answer;wrong;wrong;wrong[;1 for a special question]".
	/// </summary>
	public static List<string[]> Questions(string lang)
	{
		string file = System.IO.Path.Combine(AppContext.BaseDirectory, "questions_" + (lang == "german" ? "german" : "english") + ".txt");
		List<string[]> all = new List<string[]>();
		foreach (string line in System.IO.File.ReadAllLines(file))
			if (line.Trim() != string.Empty) all.Add(line.Split(';'));
		return all;
	}

	readonly Random chance = new Random();
	int next_game_id = 1000;

	/// <summary>count different questions, drawn at random.</summary>
	public List<string[]> PickQuestions(string lang, int count)
	{
		List<string[]> all = Questions(lang);
		List<string[]> back = new List<string[]>();
		while (back.Count < count && all.Count > 0)
		{
			int i = chance.Next(all.Count);
			back.Add(all[i]);
			all.RemoveAt(i);
		}
		return back;
	}

	/// <summary>A new game id, shared by every kind of game, so that ids never clash.</summary>
	public int NewGameId() { return ++next_game_id; }

	/// <summary>Joins keys and values: Reply("ok", 1, "id", 5) gives "ok=1&amp;id=5".</summary>
	public static string Reply(params object[] pairs)
	{
		StringBuilder sb = new StringBuilder();
		for (int i = 0; i + 1 < pairs.Length; i += 2)
		{
			if (sb.Length > 0) sb.Append('&');
			sb.Append(pairs[i]).Append('=').Append(pairs[i + 1]);
		}
		return sb.ToString();
	}
}
