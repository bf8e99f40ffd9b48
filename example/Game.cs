// The host's part and no more: builds the scene (one object carrying the game's components), runs the
// engine's frames and turns commands into input, one a line:
//   tap X Y, drag X Y DY, type TEXT, key NAME, wait SECONDS, pause, resume, screen, quit
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

public class Game
{
	readonly StringBuilder output = new StringBuilder();

	/// <summary>
	/// settings: WWW_HOSTS, SCREEN_WIDTH, SCREEN_HEIGHT, LANGUAGE, DATA_PATH, PERSISTENT_PATH.
	/// stepped: game time advances only with the commands (tests); else it is real time.
	/// </summary>
	public Game(IDictionary<string, string> settings, bool stepped)
	{
		foreach (KeyValuePair<string, string> s in settings) Host.Settings[s.Key] = s.Value;
		Host.Stepped = stepped;
		if (stepped) Host.Output = delegate (string line) { output.Append(line).Append('\n'); };
		Directory.CreateDirectory(Application.persistentDataPath);

		GameObject scene = new GameObject("quiz");
		scene.AddComponent<quiz_main>();
		scene.AddComponent<agui>();
		scene.AddComponent<werbung>();
		scene.AddComponent<SHOW>();
	}

	public bool Quit { get { return Host.QuitRequested; } }

	/// <summary>
	/// Runs one command and returns what it printed (stepped) or the seconds to wait before the next
	/// command (real time, "wait"). Input is taken by the next frame.
	/// </summary>
	public string Do(string command)
	{
		string[] w = command.Trim().Split(' ');
		float wait = 0;
		switch (w[0])
		{
			case "tap": Host.Tap(F(w[1]), F(w[2])); break;
			case "drag": Host.Drag(F(w[1]), F(w[2]), F(w[3])); break;
			case "type": Host.Type(command.Trim().Length > 5 ? command.Trim().Substring(5) : string.Empty); break;
			case "key": Host.Key(w[1]); break;
			case "wait": wait = F(w[1]); break;
			case "pause": Host.Pause(true); break;
			case "resume": Host.Pause(false); break;
			case "screen": Host.Output(GUI.Record()); break;
			case "quit": Host.QuitRequested = true; break;
			case "": break;
			default: Host.Output("unknown command: " + command); break;
		}
		if (!Host.Stepped) return wait.ToString(CultureInfo.InvariantCulture);

		while (Host.HasInput) Host.Frame();
		for (int i = 0; i < (int)Math.Round(wait / Host.FrameTime); i++) Host.Frame();
		string back = output.ToString();
		output.Clear();
		return back;
	}

	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }
}
