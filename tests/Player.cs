// Drives one game as the example does, in stepped time. Each player gets its own load context, so every
// test and both players of a test keep their own engine and game state.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.Loader;
using System.Text.RegularExpressions;
using Xunit;

public sealed class Player
{
	class Context : AssemblyLoadContext
	{
		static readonly string[] own = { "example", "quiz", "UnityEngine", "Prime31" };
		public Context() : base(true) { }
		protected override Assembly Load(AssemblyName name)
		{
			return own.Contains(name.Name) ? LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, name.Name + ".dll")) : null;
		}
	}

	public static readonly string Root = FindRoot();
	readonly Context context = new Context();
	readonly Func<string, string> run;
	public string Log = string.Empty;

	public Player(int port, string language = "English", params string[] settings)
	{
		Dictionary<string, string> s = new Dictionary<string, string>
		{
			{ "WWW_HOSTS", "www.quiz-server.example=127.0.0.1:" + port + ",www.newsfeed.example=127.0.0.1:" + port + ",ad.de.doubleclick.net=127.0.0.1:" + port },
			{ "DATA_PATH", Path.Combine(Root, "Assets") },
			{ "PERSISTENT_PATH", Path.Combine(Path.GetTempPath(), "quiz_test_" + Guid.NewGuid().ToString("N")) },
			{ "LANGUAGE", language },
		};
		foreach (string kv in settings) s[kv.Split('=')[0]] = kv.Substring(kv.IndexOf('=') + 1);
		Type game = context.LoadFromAssemblyName(new AssemblyName("example")).GetType("Game");
		run = (Func<string, string>)Delegate.CreateDelegate(typeof(Func<string, string>), Activator.CreateInstance(game, s, true), "Do");
		Wait(0.5f);
	}

	public string Do(string command)
	{
		string output = run(command);
		Log += output;
		return output;
	}

	public string Screen() { return Do("screen"); }

	public void Wait(float seconds) { Do("wait " + seconds.ToString(System.Globalization.CultureInfo.InvariantCulture)); }

	public void Tap(float x, float y) { Do("tap " + (int)x + " " + (int)y); Wait(0.3f); }

	/// <summary>Taps the middle of the first drawn text (label, button, box) that reads exactly so.</summary>
	public void Tap(string text)
	{
		Match m = Regex.Match(Screen(), "^(label|button|box) \"" + Regex.Escape(text) + "\" (-?\\d+),(-?\\d+),(\\d+),(\\d+)$", RegexOptions.Multiline);
		Assert.True(m.Success, "not on the screen: " + text);
		Tap(int.Parse(m.Groups[2].Value) + int.Parse(m.Groups[4].Value) / 2, int.Parse(m.Groups[3].Value) + int.Parse(m.Groups[5].Value) / 2);
	}

	public void Type(string text) { Do("type " + text); Wait(0.1f); }

	public Type Class(string name)
	{
		foreach (Assembly a in context.Assemblies)
			if (a.GetType(name) != null) return a.GetType(name);
		throw new ArgumentException(name);
	}

	public object Get(string type, string member)
	{
		Type t = Class(type);
		FieldInfo f = t.GetField(member, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
		return f != null ? f.GetValue(null) : t.GetProperty(member, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).GetValue(null);
	}

	public void Set(string type, string member, object value)
	{
		Class(type).GetField(member, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).SetValue(null, value);
	}

	public object Call(string type, string method, params object[] args)
	{
		return Class(type).GetMethod(method, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Invoke(null, args);
	}

	/// <summary>What the engine caught and logged: exceptions thrown by the game's code.</summary>
	public List<string> Errors { get { return (List<string>)Get("UnityEngine.Host", "Errors"); } }

	/// <summary>Logs in from the login screen: name and password typed into their fields.</summary>
	public void Login(string name, string pass)
	{
		Tap(240, 260);
		Type(name);
		Tap(240, 380);
		Type(pass);
		Tap("Login");
		Wait(0.5f);
	}

	/// <summary>A new registered player, logged in: on the main menu.</summary>
	public static Player LoggedIn(int port, string name)
	{
		Register(port, name, "secret1");
		Player p = new Player(port);
		p.Login(name, "secret1");
		return p;
	}

	/// <summary>A player registered on the server as the registration screen does it, with a complete profile.</summary>
	public static void Register(int port, string name, string pass, string mail = "player@example.org", string birth = "1990")
	{
		using (System.Net.Http.HttpClient c = new System.Net.Http.HttpClient())
			c.GetStringAsync("http://127.0.0.1:" + port + "/scripts/quiz_login.php?mode=register&user=" + name + "&pass=" + pass + "&mail=" + mail + "&birth=" + birth + "&gender=male").Wait();
	}

	public static int FreePort()
	{
		TcpListener l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int port = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		return port;
	}

	static string FindRoot()
	{
		string dir = AppContext.BaseDirectory;
		while (!Directory.Exists(Path.Combine(dir, "Assets", "Resources"))) dir = Path.GetDirectoryName(dir);
		return dir;
	}
}
