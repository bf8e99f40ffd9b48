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
	/// failed request opens. SHOW's modes go to SHOW.Network_React, get_questions too while a show runs.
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
		if (modus == "get_list_friends")
		{
			if (Get_Data("ok=") == "1")
			{
				int anzahl = int.Parse(Get_Data("count="));
				quiz_main.t_friend = new quiz_main.c_friend[anzahl];
				for (int i = 0; i < anzahl; i++)
				{
					quiz_main.c_friend f = new quiz_main.c_friend();
					f.user_id = Get_Data("friend_id_" + i + "=");
					f.user_name = Get_Data("friend_name_" + i + "=");
					f.avatar = new quiz_main.c_avatar();
					f.avatar.String = Get_Data("friend_avatar_" + i + "=");
					f.avatar.modus = int.Parse(Get_Data("friend_modus_" + i + "="));
					f.avatar.photo_url = Get_Data("friend_photo_" + i + "=");
					f.avatar.Make(-1);
					quiz_main.t_friend[i] = f;
				}
			}
		}

		if (modus == "list_invitation_games")
		{
			if (Get_Data("ok=") == "1")
			{
				quiz_main.c_invitation_game[] alt = quiz_main.t_invitation_game;
				int anzahl = int.Parse(Get_Data("count="));
				quiz_main.t_invitation_game = new quiz_main.c_invitation_game[anzahl];
				for (int i = 0; i < anzahl; i++)
				{
					quiz_main.c_invitation_game g = new quiz_main.c_invitation_game();
					g.game_id = Get_Data("game_id_" + i + "=");
					g.p1 = Get_Data("p1_" + i + "=");
					g.p2 = Get_Data("p2_" + i + "=");
					g.p1_name = Get_Data("p1_name_" + i + "=");
					g.p2_name = Get_Data("p2_name_" + i + "=");
					g.p1_avatar_string = Get_Data("p1_avatar_" + i + "=");
					g.p2_avatar_string = Get_Data("p2_avatar_" + i + "=");
					g.p1_avatar_modus = int.Parse(Get_Data("p1_modus_" + i + "="));
					g.p2_avatar_modus = int.Parse(Get_Data("p2_modus_" + i + "="));
					g.p1_avatar_photo = Get_Data("p1_photo_" + i + "=");
					g.p2_avatar_photo = Get_Data("p2_photo_" + i + "=");
					g.p1_string = Get_Data("p1_answers_" + i + "=");
					g.p2_string = Get_Data("p2_answers_" + i + "=");
					g.p1_score = quiz_main.Get_Score(g.p1_string);
					g.p2_score = quiz_main.Get_Score(g.p2_string);
					g.p1_akt_runde = int.Parse(Get_Data("p1_runde_" + i + "="));
					g.p2_akt_runde = int.Parse(Get_Data("p2_runde_" + i + "="));
					g.p1_akt_frage = int.Parse(Get_Data("p1_frage_" + i + "="));
					g.p2_akt_frage = int.Parse(Get_Data("p2_frage_" + i + "="));
					g.status = Get_Data("status_" + i + "=");
					// a delete the player has begun stays through the refresh of the list
					for (int j = 0; alt != null && j < alt.Length; j++)
					{
						if (alt[j].game_id == g.game_id) g.delete = alt[j].delete;
					}
					quiz_main.t_invitation_game[i] = g;
				}
				quiz_main.info_invitation_aktionen = 0;
				for (int i = 0; i < anzahl; i++)
				{
					quiz_main.Set_Flag_Status(i);
				}
			}
		}

		if (modus == "check_profile")
		{
			if (Get_Data("ok=") == "1" && Get_Data("complete=") == "0")
			{
				AMSG.Make(LANG._LOCA("lang_complete_profile"), Color.red, 2.0f);
				quiz_main.Init_Konto_Profil();
			}
		}

		if (modus == "get_profile")
		{
			if (Get_Data("ok=") == "1")
			{
				quiz_main.input_mail1 = Get_Data("mail=");
				quiz_main.input_birth_year = Get_Data("birth_year=");
				quiz_main.input_gender = Get_Data("gender=");
				if (quiz_main.input_gender == "female")
				{
					agui.Select("button_gender_female");
				}
				else
				{
					quiz_main.input_gender = "male";
					agui.Select("button_gender_male");
				}
			}
		}

		if (modus == "get_marketing")
		{
			if (Get_Data("ok=") == "1")
			{
				int anzahl = int.Parse(Get_Data("count="));
				quiz_main.t_marketing = new quiz_main.c_marketing[anzahl];
				for (int i = 0; i < anzahl; i++)
				{
					quiz_main.c_marketing m = new quiz_main.c_marketing();
					m.id = Get_Data("page_" + i + "=");
					m.text = Get_Data("question_" + i + "=");
					m.wahl = Get_Data("choices_" + i + "=");
					m.multi = Get_Data("multi_" + i + "=");
					m.must = int.Parse(Get_Data("must_" + i + "="));
					m.save_select = string.Empty;
					quiz_main.t_marketing[i] = m;
				}
				quiz_main.marketing_save = Get_Data("saved=");
				quiz_main.marketing_seite = 0;
				quiz_main.Init_Marketing_Seite();
			}
		}

		//AVATAR

		//STATISTIK

		//LIVE-DUELL

		//IAP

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

	public static IEnumerator Get_Avatar_Photo(string url, quiz_main.c_avatar avatar)
	{
		yield break;
	}
}
