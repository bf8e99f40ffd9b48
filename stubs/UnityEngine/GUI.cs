// Stand-in for the Unity engine's immediate mode GUI: it records what each frame draws (textures by
// resource name, texts, each with its rect), answers taps on buttons and takes typed text into fields.
// GUILayout lays out the rows of scroll boxes.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	public class GUIStyleState
	{
		public Color textColor;
		public Texture2D background;
	}

	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState();
		public GUIStyleState hover = new GUIStyleState();
		public GUIStyleState active = new GUIStyleState();
		public Font font;
		public int fontSize;
		public TextAnchor alignment;
		public RectOffset border = new RectOffset();
		public RectOffset padding = new RectOffset();
		public RectOffset overflow = new RectOffset();
		public RectOffset margin = new RectOffset();
		public bool wordWrap;
		public bool stretchWidth;
		public float fixedWidth;
	}

	public class GUISkin : Object
	{
		public GUIStyle label = new GUIStyle();
		public GUIStyle button = new GUIStyle();
		public GUIStyle box = new GUIStyle();
		public GUIStyle textField = new GUIStyle();
		public GUIStyle verticalScrollbar = new GUIStyle();
		public GUIStyle verticalScrollbarThumb = new GUIStyle();
	}

	public class TouchScreenKeyboard
	{
		public string text;
		/// <summary>True from the first Open on: the stand-in never hides the keyboard.</summary>
		public static bool visible;

		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType type = TouchScreenKeyboardType.Default, bool autocorrection = true, bool multiline = false, bool secure = false, bool alert = false, string textPlaceholder = "")
		{
			TouchScreenKeyboard k = new TouchScreenKeyboard { text = text };
			visible = true;
			GUI.focus = k;
			return k;
		}
	}

	public static class GUI
	{
		static readonly GUISkin defaultSkin = new GUISkin();
		static GUISkin current = defaultSkin;
		static List<string> drawing = new List<string>();
		static readonly HashSet<string> warned = new HashSet<string>();
		internal static List<string> lastFrame = new List<string>();
		internal static object focus;
		internal static string typed;
		internal static Rect? clip;

		public static Color color = Color.white;
		public static int depth;
		public static Matrix4x4 matrix = Matrix4x4.identity;

		/// <summary>null gives the default skin, as in Unity.</summary>
		public static GUISkin skin
		{
			get { return current; }
			set { current = value ?? defaultSkin; }
		}

		internal static void BeginFrame()
		{
			drawing = new List<string>();
			GUILayout.BeginFrame();
		}

		internal static void EndFrame()
		{
			lastFrame = drawing;
			typed = null;
		}

		/// <summary>Each line: what was drawn, its texture or text, and its rect (x,y,width,height).</summary>
		public static string Record()
		{
			StringBuilder sb = new StringBuilder();
			foreach (string line in lastFrame) sb.Append(line).Append('\n');
			return sb.ToString();
		}

		static bool Visible(Rect r)
		{
			if (clip == null) return true;
			Rect c = clip.Value;
			return r.x < c.x + c.width && r.x + r.width > c.x && r.y < c.y + c.height && r.y + r.height > c.y;
		}

		static GUIStyle Style(string kind)
		{
			return kind == "label" ? current.label : kind == "box" ? current.box : kind == "button" ? current.button : current.textField;
		}

		/// <summary>
		/// The style's background first, as Unity draws it; then the text. Labels and boxes without text
		/// are left out; buttons are always listed.
		/// </summary>
		internal static void Text(string kind, Rect r, string text)
		{
			Image(r, Style(kind).normal.background);
			if ((kind == "button" || !string.IsNullOrEmpty(text)) && Visible(r))
				drawing.Add(kind + " \"" + (text ?? string.Empty).Replace("\n", "\\n") + "\" " + r);
		}

		internal static void Image(Rect r, Texture t)
		{
			if (t != null && Visible(r)) drawing.Add("image " + (t.name ?? t.width + "x" + t.height) + " " + r);
		}

		internal static bool Tapped(Rect r)
		{
			return Input.tap && r.Contains(Input.GuiPoint) && (clip == null || clip.Value.Contains(Input.GuiPoint));
		}

		public static void DrawTexture(Rect position, Texture image)
		{
			if (image == null)
			{
				if (warned.Add(position.ToString())) Debug.LogWarning("GUI.DrawTexture: texture is null at " + position);
				return;
			}
			Image(position, image);
		}

		public static void Label(Rect position, string text) { Text("label", position, text); }

		public static void Box(Rect position, string text) { Text("box", position, text); }

		public static void Box(Rect position, Texture image)
		{
			Image(position, current.box.normal.background);
			Image(position, image);
		}

		public static bool Button(Rect position, string text)
		{
			Text("button", position, text);
			return Tapped(position);
		}

		public static string TextField(Rect position, string text) { return Field("field", position, text, text, -1); }

		public static string TextField(Rect position, string text, int maxLength) { return Field("field", position, text, text, maxLength); }

		public static string PasswordField(Rect position, string password, char maskChar)
		{
			return Field("password", position, password, new string(maskChar, password.Length), -1);
		}

		/// <summary>A tap in the field gives it the focus; text typed then replaces its content.</summary>
		static string Field(string kind, Rect position, string text, string shown, int maxLength)
		{
			string key = kind + position;
			if (Tapped(position)) focus = key;
			if (typed != null && key.Equals(focus))
			{
				text = maxLength >= 0 && typed.Length > maxLength ? typed.Substring(0, maxLength) : typed;
				shown = kind == "password" ? new string('*', text.Length) : text;
			}
			drawing.Add(kind + " \"" + shown + "\" " + position);
			return text;
		}
	}

	public static class GUIUtility
	{
		/// <summary>Not 0 while a text field has the keyboard focus (the last tap reached one).</summary>
		public static int keyboardControl { get { return GUI.focus is string ? 1 : 0; } }

		public static void ScaleAroundPivot(Vector2 scale, Vector2 pivot)
		{
			GUI.matrix = new Matrix4x4 { scaleX = scale.x, scaleY = scale.y, pivotX = pivot.x, pivotY = pivot.y };
		}
	}

	public class GUILayoutOption
	{
		internal bool width;
		internal float value;
	}

	/// <summary>
	/// Lays out top to bottom in an area; a row from BeginHorizontal places its controls left to right,
	/// each as wide as its Width option, or the rest of the row without one. FlexibleSpace shares the
	/// width the row left free in the last frame.
	/// </summary>
	public static class GUILayout
	{
		class Row { public float x, y, width, height, used; public int flex; public bool open; }

		static readonly Stack<Rect> areas = new Stack<Rect>();
		static readonly Dictionary<int, Row> lastRows = new Dictionary<int, Row>();
		static readonly Dictionary<string, float> contentHeights = new Dictionary<string, float>();
		static Row row;
		static int rowNumber;
		static float cursorY, top;
		static Rect area;
		internal static Rect lastRect;

		internal static void BeginFrame()
		{
			rowNumber = 0;
			GUI.clip = null;
		}

		public static GUILayoutOption Width(float w) { return new GUILayoutOption { width = true, value = w }; }

		public static GUILayoutOption Height(float h) { return new GUILayoutOption { value = h }; }

		static float Option(GUILayoutOption[] options, bool width, float fallback)
		{
			foreach (GUILayoutOption o in options) if (o.width == width) return o.value;
			return fallback;
		}

		public static void BeginArea(Rect screenRect)
		{
			areas.Push(area);
			area = screenRect;
			top = cursorY = screenRect.y;
			GUI.clip = screenRect;
		}

		public static void EndArea()
		{
			area = areas.Pop();
			GUI.clip = null;
		}

		/// <summary>Content shifted up by the scroll position (kept within the content) and narrowed by the scrollbar.</summary>
		public static Vector2 BeginScrollView(Vector2 scrollPosition, bool alwaysShowHorizontal, bool alwaysShowVertical)
		{
			float content;
			contentHeights.TryGetValue(area.ToString(), out content);
			scrollPosition.y = Math.Max(0, Math.Min(scrollPosition.y, content - area.height));
			cursorY = area.y - scrollPosition.y;
			top = cursorY;
			area.width -= GUI.skin.verticalScrollbar.fixedWidth;
			return scrollPosition;
		}

		public static void EndScrollView()
		{
			area.width += GUI.skin.verticalScrollbar.fixedWidth;
			contentHeights[area.ToString()] = cursorY - top;
		}

		public static void BeginHorizontal(string style, params GUILayoutOption[] options)
		{
			row = new Row { x = area.x, y = cursorY, width = area.width, height = Option(options, false, 0), open = true };
		}

		public static void EndHorizontal()
		{
			cursorY += row.height;
			lastRows[rowNumber++] = row;
			row = null;
		}

		public static void FlexibleSpace()
		{
			if (row == null) return;
			row.flex++;
			Row last;
			if (lastRows.TryGetValue(rowNumber, out last) && last.flex > 0) row.x += Math.Max(0, (last.width - last.used) / last.flex);
		}

		static Rect Place(GUILayoutOption[] options)
		{
			if (row == null)
			{
				lastRect = new Rect(area.x, cursorY, Option(options, true, area.width), Option(options, false, 20));
				cursorY += lastRect.height;
				return lastRect;
			}
			float w = Option(options, true, Math.Max(0, area.x + row.width - row.x));
			float h = Option(options, false, row.height > 0 ? row.height : 20);
			lastRect = new Rect(row.x, row.y, w, h);
			row.x += w;
			row.used += w;
			if (h > row.height) row.height = h;
			return lastRect;
		}

		public static void Box(string text, params GUILayoutOption[] options) { GUI.Text("box", Place(options), text); }

		public static void Box(Texture image, params GUILayoutOption[] options) { GUI.Box(Place(options), image); }

		public static bool Button(string text, params GUILayoutOption[] options)
		{
			Rect r = Place(options);
			GUI.Text("button", r, text);
			return GUI.Tapped(r);
		}
	}

	public static class GUILayoutUtility
	{
		public static Rect GetLastRect() { return GUILayout.lastRect; }
	}
}
