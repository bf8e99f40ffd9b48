using UnityEngine;
using System.Collections;

/// <summary>
/// Talks to the game's server: Send requests quiz_url + data and hands the answer on to the code that
/// waits for it; Get_Data reads the values of the last answer.
/// </summary>
public class network : MonoBehaviour
{
	public static string www_last_modus = string.Empty;
	public static string www_last_data = string.Empty;
	private static string data_return = string.Empty;

	/// <summary>
	/// A coroutine. The request is remembered for the retry of the connection error screen, which a
	/// failed request opens. SHOW's modes go to SHOW.Network_React, get_questions too while a show runs;
	/// the WM quiz's modes go to SingleModus.Network_React.
	/// </summary>
	public static IEnumerator Send(string modus, string data)
	{
		www_last_modus = modus;
		www_last_data = data;
		if (quiz_main.DEBUG_ON) Debug.Log("network.Send() " + modus + " " + data);

		WWW www = new WWW(quiz_main.quiz_url + data);
		yield return www;

		if (www.error != null)
		{
			if (quiz_main.DEBUG_ON) Debug.Log("WWW ERROR " + modus + " " + www.error);
			quiz_main.Init_WWW_Error();
			yield break;
		}

		data_return = www.text;

		if (modus == "check_shows" || modus == "make_show" || modus == "get_max" || modus == "send_answers" || (modus == "get_questions" && SHOW.show_mode > 0))
		{
			SHOW.Network_React(modus, data_return);
		}
		else if (modus == "get_wm" || modus == "set_wm")
		{
			SingleModus.Network_React(modus, data_return);
		}
		else
		{
			Network_React(modus, data_return);
		}
	}

	/// <summary>
	/// As werbung.Get_Data: the key is matched anywhere within a "key=value" pair of the last answer,
	/// the first match wins; an absent key gives an empty string.
	/// </summary>
	public static string Get_Data(string was)
	{
		string back = string.Empty;
		string[] teile = data_return.Split("&"[0]);
		for (int i = 0; i < teile.Length; i++)
		{
			if (teile[i].IndexOf(was) >= 0)
			{
				string[] unter = teile[i].Split("="[0]);
				return unter[1];
			}
		}
		return back;
	}

	private static void Network_React(string modus, string data_return)
	{
		if (quiz_main.DEBUG_ON) Debug.Log("network.Network_React() " + modus + " " + data_return);

		if (modus == "service")
		{
			if (Get_Data("ok=") == "1")
			{
				quiz_main.anz_runden = int.Parse(Get_Data("anz_runden="));
				quiz_main.fragen_pro_runde = int.Parse(Get_Data("fragen_pro_runde="));
				quiz_main.Init_Start();
			}
		}

		//LOGIN
		if (modus == "login" || modus == "register")
		{
			if (Get_Data("ok=") == "1")
			{
				quiz_main.user_id = Get_Data("user_id=");
				quiz_main.Init_Menu();
			}
			else
			{
				AMSG.Make(LANG._LOCA(modus == "login" ? "lang_error_login" : "lang_error_name_taken"), Color.red, 2.0f);
			}
		}

		if (modus == "forgot_pass")
		{
			if (Get_Data("ok=") == "1")
			{
				quiz_main.code_sent_per_mail = true;
			}
			else
			{
				AMSG.Make(LANG._LOCA("lang_error_name_mail"), Color.red, 2.0f);
			}
		}

		if (modus == "verify_code")
		{
			if (Get_Data("ok=") == "1")
			{
				quiz_main.Init_Konto_Passwort(true);
			}
			else
			{
				AMSG.Make(LANG._LOCA("lang_error_code"), Color.red, 2.0f);
			}
		}

		if (modus == "set_new_pass" || modus == "set_pass")
		{
			if (Get_Data("ok=") == "1")
			{
				quiz_main.input_pass = quiz_main.new_1pass;
				PlayerPrefs.SetString("input_pass", quiz_main.input_pass);
				AMSG.Make(LANG._LOCA("lang_pass_changed"), Color.green, 2.0f);
				if (modus == "set_new_pass")
				{
					quiz_main.user_id = Get_Data("user_id=");
					quiz_main.Init_Menu();
				}
			}
			else
			{
				AMSG.Make(LANG._LOCA("lang_error_old_pass"), Color.red, 2.0f);
			}
		}

		//MENU

		//AVATAR
		if (modus == "get_avatar")
		{
			if (Get_Data("ok=") == "1")
			{
				quiz_main.my_avatar.String = Get_Data("avatar_string=");
				quiz_main.my_avatar.modus = int.Parse(Get_Data("avatar_modus="));
				quiz_main.my_avatar.photo_url = Get_Data("avatar_photo=");
				quiz_main.my_avatar.Make(0);
			}
		}

		if (modus == "set_avatar" || modus == "set_avatar_photo")
		{
			if (Get_Data("ok=") != "1")
			{
				AMSG.Make(LANG._LOCA("lang_error_avatar"), Color.red, 2.0f);
			}
		}

		//STATISTIK

		//LIVE-DUELL

		//IAP
		if (modus == "check_code")
		{
			if (Get_Data("ok=") == "1")
			{
				quiz_main.BUY_IAP_CODE();
			}
			else
			{
				quiz_main.ERROR_IAP_CODE(int.Parse(Get_Data("error=")));
			}
		}

		//CHAT

		//EINLADUNG
	}

	/// <summary>
	/// Appends a row to quiz_main.t_stat: a text and its value, or a layout marker such as "*leer*".
	/// </summary>
	public static void Make_Stat_Zeile(string info, string wert)
	{
		quiz_main.t_stat[quiz_main.t_stat_cnt] = new quiz_main.c_stat();
		quiz_main.t_stat[quiz_main.t_stat_cnt].info = info;
		quiz_main.t_stat[quiz_main.t_stat_cnt].wert = wert;
		quiz_main.t_stat_cnt++;
	}

	public static void Make_Stat(bool mit_avatar, bool mit_spiele, bool mit_achievements)
	{
	}

	/// <summary>A coroutine: loads the picture at url into the avatar's photo; a failed request keeps the old one.</summary>
	public static IEnumerator Get_Avatar_Photo(string url, quiz_main.c_avatar avatar)
	{
		WWW www = new WWW(url);
		yield return www;

		if (www.error == null)
		{
			avatar.photo = www.texture;
		}
	}
}
