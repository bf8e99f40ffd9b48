// Stand-in for the Unity engine: input, time, screen, application, preferences, log and camera.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Input
	{
		internal static bool tap;
		internal static readonly HashSet<string> keys = new HashSet<string>();
		static Touch[] current = new Touch[0];

		/// <summary>Unity's origin is bottom left: the last tap at GUI (x, y) is (x, Screen.height - y).</summary>
		public static Vector3 mousePosition;

		internal static void Tap(float x, float y)
		{
			tap = true;
			mousePosition = new Vector3(x, Screen.height - y, 0);
		}

		internal static void Drag(float x, float y, float dy)
		{
			current = new Touch[] { new Touch { phase = TouchPhase.Moved, deltaPosition = new Vector2(0, dy), position = new Vector2(x, Screen.height - y) } };
		}

		internal static void Clear()
		{
			tap = false;
			keys.Clear();
			current = new Touch[0];
		}

		internal static Vector2 GuiPoint { get { return new Vector2(mousePosition.x, Screen.height - mousePosition.y); } }

		public static bool GetMouseButtonDown(int button) { return button == 0 && tap; }

		public static bool GetKeyDown(string name) { return name == "mouse 0" ? tap : keys.Contains(name); }

		public static int touchCount { get { return current.Length; } }

		public static Touch[] touches { get { return current; } }
	}

	public static class Time
	{
		public static float time;
	}

	public static class Screen
	{
		public static int width = int.Parse(Host.Setting("SCREEN_WIDTH", "480"));
		public static int height = int.Parse(Host.Setting("SCREEN_HEIGHT", "800"));
		public static float dpi = 160;

		public static void SetResolution(int w, int h, bool fullscreen)
		{
			width = w;
			height = h;
		}
	}

	public static class Application
	{
		public static string dataPath = Path.GetFullPath(Host.Setting("DATA_PATH", "Assets"));
		public static string persistentDataPath = Host.Setting("PERSISTENT_PATH", Path.Combine(Path.GetTempPath(), "quiz_persistent"));
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static SystemLanguage systemLanguage = (SystemLanguage)Enum.Parse(typeof(SystemLanguage), Host.Setting("LANGUAGE", "English"));

		/// <summary>
		/// Unity opens the URL in the system's browser; this stub only prints it through
		/// Host.Output.
		/// </summary>
		public static void OpenURL(string url) { Host.Output("OpenURL " + url); }

		public static void ExternalEval(string script) { Host.Output("ExternalEval " + script); }

		/// <summary>
		/// Unity ends the player here; this stub only prints a line and sets Host.QuitRequested, so
		/// the code keeps running.
		/// </summary>
		public static void Quit()
		{
			Host.Output("Application.Quit");
			Host.QuitRequested = true;
		}
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public static string GetString(string key, string fallback) { object v; return values.TryGetValue(key, out v) && v is string ? (string)v : fallback; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static int GetInt(string key, int fallback) { object v; return values.TryGetValue(key, out v) && v is int ? (int)v : fallback; }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void DeleteKey(string key) { values.Remove(key); }
		/// <summary>
		/// Unity writes the preferences to disk here; this stub keeps them only in memory.
		/// </summary>
		public static void Save() { }
	}

	public static class Debug
	{
		public static void Log(object message) { Host.Output(message == null ? "Null" : message.ToString()); }

		public static void LogWarning(object message)
		{
			Host.Warnings.Add(message.ToString());
			Host.Output("Warning: " + message);
		}
	}

	public class Camera : Behaviour
	{
		public static Camera main = new Camera();
		public Color backgroundColor;
	}
}
