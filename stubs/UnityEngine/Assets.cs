// Stand-in for the Unity engine: assets read from Application.dataPath/Resources, and WWW, which does
// real HTTP GETs in the background. The setting WWW_HOSTS (name=127.0.0.1:port,...) sends the requests
// for a listed host to that address over plain HTTP with the same path and query.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class Texture : Object
	{
		public int width;
		public int height;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
		public void SetPixel(int x, int y, Color color) { }
		public void Apply() { }

		/// <summary>The size of a PNG, read from its header; null for anything else.</summary>
		internal static Texture2D FromPng(byte[] data, string name)
		{
			if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return null;
			Texture2D t = new Texture2D(BigEndian(data, 16), BigEndian(data, 20));
			t.name = name;
			return t;
		}

		static int BigEndian(byte[] d, int i) { return (d[i] << 24) | (d[i + 1] << 16) | (d[i + 2] << 8) | d[i + 3]; }
	}

	public class TextAsset : Object
	{
		public string text;
	}

	public class Font : Object { }

	public class AudioClip : Object
	{
		public float length;

		/// <summary>Length in seconds from a WAV file's byte rate and data size.</summary>
		internal static AudioClip FromWav(byte[] d, string name)
		{
			int rate = 0, size = 0;
			for (int i = 12; i + 8 <= d.Length; i += 8 + BitConverter.ToInt32(d, i + 4))
			{
				string id = Encoding.ASCII.GetString(d, i, 4);
				if (id == "fmt ") rate = BitConverter.ToInt32(d, i + 16);
				if (id == "data") { size = BitConverter.ToInt32(d, i + 4); break; }
			}
			return new AudioClip { name = name, length = rate > 0 ? (float)size / rate : 0 };
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1;
		public bool isPlaying;
		public void Play() { isPlaying = clip != null; }
	}

	public static class Resources
	{
		public static Object Load(string path)
		{
			string file = Path.Combine(Application.dataPath, "Resources", path);
			if (File.Exists(file + ".txt")) return new TextAsset { name = path, text = File.ReadAllText(file + ".txt") };
			if (File.Exists(file + ".png")) return Texture2D.FromPng(File.ReadAllBytes(file + ".png"), path);
			if (File.Exists(file + ".wav")) return AudioClip.FromWav(File.ReadAllBytes(file + ".wav"), path);
			if (File.Exists(file + ".ttf")) return new Font { name = path };
			return null;
		}
	}

	public class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		static readonly List<Task> inFlight = new List<Task>();
		readonly Task task;
		string url;

		public string text = string.Empty;
		public string error;
		public byte[] bytes = new byte[0];

		public WWW(string url)
		{
			this.url = url;
			task = Task.Run(delegate { Fetch(url); });
			lock (inFlight) inFlight.Add(task);
		}

		public bool isDone { get { return task.IsCompleted; } }

		public Texture2D texture { get { return Texture2D.FromPng(bytes, url); } }

		public void LoadImageIntoTexture(Texture2D tex)
		{
			Texture2D t = texture;
			if (t == null) return;
			tex.width = t.width;
			tex.height = t.height;
			tex.name = t.name;
		}

		/// <summary>As Unity's: spaces become '+', everything else but letters and digits %XX.</summary>
		public static string EscapeURL(string s) { return System.Net.WebUtility.UrlEncode(s); }

		void Fetch(string address)
		{
			try
			{
				if (address.StartsWith("file://"))
				{
					bytes = File.ReadAllBytes(address.Substring(7));
				}
				else
				{
					HttpResponseMessage answer = client.GetAsync(Route(address)).Result;
					bytes = answer.Content.ReadAsByteArrayAsync().Result;
					if (!answer.IsSuccessStatusCode) error = (int)answer.StatusCode + " " + answer.ReasonPhrase;
				}
				text = Encoding.UTF8.GetString(bytes);
			}
			catch (Exception e)
			{
				error = (e.InnerException ?? e).Message;
			}
		}

		/// <summary>Points a host listed in WWW_HOSTS at its address; a URL without scheme counts as http.</summary>
		internal static string Route(string address)
		{
			int s = address.IndexOf("://");
			string rest = s >= 0 ? address.Substring(s + 3) : address;
			int p = rest.IndexOf('/');
			string host = p >= 0 ? rest.Substring(0, p) : rest;
			string path = p >= 0 ? rest.Substring(p) : "/";
			foreach (string pair in Host.Setting("WWW_HOSTS", string.Empty).Split(','))
			{
				string[] kv = pair.Split('=');
				if (kv.Length == 2 && kv[0].Trim() == host) return "http://" + kv[1].Trim() + path;
			}
			return (s >= 0 ? address.Substring(0, s) : "http") + "://" + rest;
		}

		/// <summary>Waits for the requests in flight (stepped time: a request is answered within a frame).</summary>
		internal static void WaitAll()
		{
			Task[] all;
			lock (inFlight) { all = inFlight.ToArray(); inFlight.Clear(); }
			Task.WaitAll(all, TimeSpan.FromSeconds(15));
		}
	}
}
