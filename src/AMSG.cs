/*
 * Make adds a message with its end time, Draw drops the expired ones and stacks the rest, and Init
 * clears the list and builds the backing texture. Draw reads Time.time on every call, so a message
 * lasts from Make until its end time has passed, whether or not frames draw it.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Short messages over the screen: each one shows for its time, the newest at the bottom.
/// </summary>
public class AMSG : MonoBehaviour
{
	class c_msg
	{
		public string text;
		public Color col;
		public float ende;
	}
	static List<c_msg> t_msg = new List<c_msg>();
	static Texture2D bmpMsgBG;

	public static void Init()
	{
		t_msg = new List<c_msg>();

		bmpMsgBG = new Texture2D(1, 1);
		bmpMsgBG.SetPixel(0, 0, new Color(0f, 0f, 0f, 0.8f));
		bmpMsgBG.Apply();
	}

	public static void Make(string text, Color col, float sekunden = 2.0f)
	{
		c_msg m = new c_msg();
		m.text = text;
		m.col = col;
		m.ende = Time.time + sekunden;
		t_msg.Add(m);
	}

	public static void Draw()
	{
		// Expired messages go before the layout below, so the ones left move up and leave no gap.
		t_msg.RemoveAll(m => Time.time > m.ende);

		float h = Screen.height * 0.08f;
		for (int i = 0; i < t_msg.Count; i++)
		{
			// On a screen 800 pixels high, h is 64: the first box starts at y 320, the second at
			// 384, each 57.6 high.
			Rect r = new Rect(Screen.width * 0.05f, Screen.height * 0.4f + i * h, Screen.width * 0.9f, h * 0.9f);
			if (bmpMsgBG != null) GUI.DrawTexture(r, bmpMsgBG);
			GUI.skin.label.normal.textColor = t_msg[i].col;
			GUI.skin.label.alignment = TextAnchor.MiddleCenter;
			GUI.skin.label.fontSize = (int)(h * 0.3f);
			GUI.Label(r, t_msg[i].text);
		}
	}
}
