using UnityEngine;
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// The news feed of the main menu: Init_RSS loads a plain RSS feed and shows the titles of its items in
/// rectRSS; Show shows and hides them once loaded.
/// </summary>
public class ARSS : MonoBehaviour
{
	public static bool RSS_OK = false;
	public static Rect rectRSS;

	static WWW www;
	static bool rss_an = false;
	static string[] t_titel = { };
	static Texture2D bmpRSSBG;

	/// <summary>
	/// Loads the feed from url; its titles show in wo once it is in, unless Show(false) came in between.
	/// </summary>
	public static void Init_RSS(string url, Rect wo)
	{
		rectRSS = wo;
		rss_an = true;
		www = new WWW(url);
	}

	public static void Show(bool zustand)
	{
		rss_an = zustand;
	}

	public static void Update()
	{
		if (www == null || !www.isDone) return;

		if (www.error != null)
		{
			if (quiz_main.DEBUG_ON) Debug.Log("RSS ERROR " + www.error);
		}
		else
		{
			t_titel = Get_Titel(www.text);
			RSS_OK = t_titel.Length > 0;
		}
		www = null;
	}

	/// <summary>
	/// The titles of the feed's items (not the channel's own title); none if the text is no RSS.
	/// </summary>
	static string[] Get_Titel(string text)
	{
		List<string> titel = new List<string>();
		try
		{
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(text);
			foreach (XmlNode title in doc.SelectNodes("/rss/channel/item/title"))
			{
				titel.Add(title.InnerText.Trim());
			}
		}
		catch (XmlException e)
		{
			if (quiz_main.DEBUG_ON) Debug.Log("RSS ERROR " + e.Message);
		}
		return titel.ToArray();
	}

	/// <summary>
	/// The titles one under another in rectRSS, as many as fit.
	/// </summary>
	public static void Draw()
	{
		if (!rss_an || !RSS_OK) return;

		if (bmpRSSBG == null)
		{
			bmpRSSBG = new Texture2D(1, 1);
			bmpRSSBG.SetPixel(0, 0, new Color(0f, 0f, 0f, 0.8f));
			bmpRSSBG.Apply();
		}
		GUI.DrawTexture(rectRSS, bmpRSSBG);

		float h = 60 * agui.scy;
		GUI.skin.label.normal.textColor = Color.white;
		GUI.skin.label.alignment = TextAnchor.MiddleLeft;
		GUI.skin.label.fontSize = (int)(18 * agui.scy);
		for (int i = 0; i < t_titel.Length && (i + 1) * h <= rectRSS.height; i++)
		{
			GUI.Label(new Rect(rectRSS.x + 10 * agui.scx, rectRSS.y + i * h, rectRSS.width - 20 * agui.scx, h), t_titel[i]);
		}
	}
}
