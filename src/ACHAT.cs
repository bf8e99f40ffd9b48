using UnityEngine;

/// <summary>
/// The chat of the main menu: closed, a button in its layout rect; open, it holds the screen and shows
/// the recent messages of all players, a field to type, send and close. The server keeps the messages.
/// </summary>
public class ACHAT : MonoBehaviour
{
	public static bool chat_an = false;
	public static bool chat_visible = false;
	/// <summary>The recent messages, oldest first, as the server last listed them ("name: text").</summary>
	public static string[] t_chat = { };

	static Rect rectChat;
	static string chat_text = string.Empty;
	static TouchScreenKeyboard my_keyboard;
	static float refresh_timer;
	static float refresh_zeit = 5.0f;
	static Texture2D bmpChatBG;

	public static void Init_Chat(Rect wo)
	{
		rectChat = wo;
		chat_an = true;
		chat_visible = false;
	}

	public static void Reset()
	{
		chat_an = false;
		chat_visible = false;
	}

	/// <summary>
	/// Open, the chat asks the server for the recent messages every refresh_zeit seconds.
	/// </summary>
	public static void Draw_Chat()
	{
		GUI.skin.button.normal.textColor = Color.white;
		GUI.skin.button.fontSize = (int)(20 * agui.scy);

		if (!chat_visible)
		{
			if (GUI.Button(rectChat, LANG._LOCA("lang_button_chat")))
			{
				chat_visible = true;
				refresh_timer = 0;
			}
			return;
		}

		if (Time.time > refresh_timer)
		{
			refresh_timer = Time.time + refresh_zeit;
			quiz_main.instance.StartCoroutine(network.Send("chat_list", "quiz_chat.php?mode=list&user=" + quiz_main.input_login + "&pass=" + quiz_main.input_pass));
		}

		if (bmpChatBG == null)
		{
			bmpChatBG = new Texture2D(1, 1);
			bmpChatBG.SetPixel(0, 0, new Color(0f, 0f, 0f, 0.9f));
			bmpChatBG.Apply();
		}
		GUI.DrawTexture(R(20, 80, 440, 640), bmpChatBG);

		GUI.skin.label.normal.textColor = Color.white;
		GUI.skin.label.alignment = TextAnchor.MiddleLeft;
		GUI.skin.label.fontSize = (int)(18 * agui.scy);
		for (int i = 0; i < t_chat.Length; i++)
		{
			GUI.Label(R(40, 90 + i * 40, 400, 40), t_chat[i]);
		}

		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
		{
			if (GUI.Button(R(40, 510, 400, 60), chat_text))
			{
				my_keyboard = TouchScreenKeyboard.Open(chat_text, TouchScreenKeyboardType.Default, false, false);
			}
			if (TouchScreenKeyboard.visible && my_keyboard != null)
			{
				chat_text = my_keyboard.text;
			}
		}
		else
		{
			chat_text = GUI.TextField(R(40, 510, 400, 60), chat_text, 100);
		}

		if (GUI.Button(R(40, 600, 190, 70), LANG._LOCA("lang_button_send")) && chat_text.Trim() != string.Empty)
		{
			quiz_main.instance.StartCoroutine(network.Send("chat_send", "quiz_chat.php?mode=send&user=" + quiz_main.input_login + "&pass=" + quiz_main.input_pass + "&text=" + WWW.EscapeURL(chat_text)));
			chat_text = string.Empty;
			my_keyboard = null;
			refresh_timer = Time.time + refresh_zeit;
		}

		if (GUI.Button(R(250, 600, 190, 70), LANG._LOCA("lang_button_back")))
		{
			chat_visible = false;
			my_keyboard = null;
		}
	}

	/// <summary>A rect given in layout pixels (480x800), placed as agui places the layout.</summary>
	static Rect R(float x, float y, float w, float h)
	{
		return new Rect(x * agui.scx + agui.randx, y * agui.scy + agui.randy, w * agui.scx, h * agui.scy);
	}
}
