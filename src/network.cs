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

		//AVATAR

		//STATISTIK

		//LIVE-DUELL
		if ((modus == "start_game" || modus == "join_game" || modus == "create_game" || modus == "get_questions") && Get_Data("host_id=") != string.Empty)
		{
			quiz_main.host_id = Get_Data("host_id=");
			quiz_main.client_id = Get_Data("client_id=");
			quiz_main.host_name = Get_Data("host_name=");
			quiz_main.client_name = Get_Data("client_name=");
			quiz_main.host_avatar_string = Get_Data("host_avatar=");
			quiz_main.host_avatar_modus = int.Parse(Get_Data("host_avatar_modus="));
			quiz_main.host_avatar_photo = Get_Data("host_avatar_photo=");
			quiz_main.client_avatar_string = Get_Data("client_avatar=");
			quiz_main.client_avatar_modus = int.Parse(Get_Data("client_avatar_modus="));
			quiz_main.client_avatar_photo = Get_Data("client_avatar_photo=");
		}

		if (modus == "start_game" || modus == "join_game")
		{
			if (Get_Data("host_id=") == string.Empty)
			{
				if (modus == "join_game") AMSG.Make(LANG._LOCA("lang_game_taken"), Color.red, 2.0f);
			}
			else if (quiz_main.modus != 60) //Slot und Listenzeile eines Spiels treten beide bei: nur einmal starten
			{
				quiz_main.Init_Start_Quiz();
			}
		}

		if ((modus == "open_games" || modus == "open_random_games") && Get_Data("ok=") == "1")
		{
			int anz = int.Parse(Get_Data("count="));
			if (modus == "open_random_games")
			{
				if (anz > 0) quiz_main.Join_Random_Game(Get_Data("user_id_0="));
				else quiz_main.Create_Random_Game();
			}
			else
			{
				quiz_main.t_open_game = new quiz_main.c_open_game[anz];
				for (int i = 0; i < anz; i++)
				{
					quiz_main.t_open_game[i] = new quiz_main.c_open_game();
					quiz_main.t_open_game[i].user_id = Get_Data("user_id_" + i + "=");
					quiz_main.t_open_game[i].user_name = Get_Data("user_name_" + i + "=");
					quiz_main.t_open_game[i].avatar = new quiz_main.c_avatar();
					quiz_main.t_open_game[i].avatar.String = Get_Data("avatar_" + i + "=");
					quiz_main.t_open_game[i].avatar.modus = int.Parse(Get_Data("avatar_modus_" + i + "="));
					quiz_main.t_open_game[i].avatar.photo_url = Get_Data("avatar_photo_" + i + "=");
					quiz_main.t_open_game[i].avatar.Make();
				}
			}
		}

		if ((modus == "create_game" || modus == "get_questions") && Get_Data("ok=") == "1")
		{
			quiz_main.game_id = Get_Data("game_id=");
			quiz_main.anz_runden = int.Parse(Get_Data("anz_runden="));
			quiz_main.fragen_pro_runde = int.Parse(Get_Data("fragen_pro_runde="));
			quiz_main.t_frage = new quiz_main.c_frage[quiz_main.anz_runden * quiz_main.fragen_pro_runde];
			for (int i = 0; i < quiz_main.t_frage.Length; i++)
			{
				// question;right answer;wrong;wrong;wrong[;1 for a special question]
				string[] t_f = Get_Data("frage" + i + "=").Split(";"[0]);
				quiz_main.t_frage[i] = new quiz_main.c_frage();
				quiz_main.t_frage[i].f = t_f[0];
				quiz_main.t_frage[i].a1 = t_f[1];
				quiz_main.t_frage[i].a2 = t_f[2];
				quiz_main.t_frage[i].a3 = t_f[3];
				quiz_main.t_frage[i].a4 = t_f[4];
				quiz_main.t_frage[i].spezial = t_f.Length > 5 ? t_f[5] : string.Empty;
			}
			quiz_main.host_score = 0;
			quiz_main.client_score = 0;
			quiz_main.New_Game();
			quiz_main.Init_VS_Screen();
		}

		if (modus == "get_vs_info" && Get_Data("ok=") == "1")
		{
			quiz_main.host_skill_string = Get_Data("host_skill=");
			quiz_main.client_skill_string = Get_Data("client_skill=");
			quiz_main.host_activity_string = Get_Data("host_activity=");
			quiz_main.client_activity_string = Get_Data("client_activity=");
		}

		if (modus == "player_names" && Get_Data("ok=") == "1")
		{
			quiz_main.host_name = Get_Data("host_name=");
			quiz_main.client_name = Get_Data("client_name=");
		}

		if (modus == "get_game_status" && Get_Data("ok=") == "1")
		{
			string[] host_a = Get_Data("host_answer=").Split(";"[0]);
			string[] client_a = Get_Data("client_answer=").Split(";"[0]);
			for (int x = 0; x < quiz_main.host_answer.Length; x++)
			{
				quiz_main.host_answer[x] = int.Parse(host_a[x]);
				quiz_main.client_answer[x] = int.Parse(client_a[x]);
			}
			quiz_main.host_score = quiz_main.Get_Score(Get_Data("host_answer="));
			quiz_main.client_score = quiz_main.Get_Score(Get_Data("client_answer="));
			quiz_main.host_status = int.Parse(Get_Data("host_status="));
			quiz_main.client_status = int.Parse(Get_Data("client_status="));
			quiz_main.Check_Alive();

			//Finale, wenn beide alles beantwortet haben oder einer weg ist
			int letzte = quiz_main.host_answer.Length - 1;
			bool host_fertig = quiz_main.Get_Answered(Get_Data("host_answer=")) == letzte || quiz_main.host_status == 3;
			bool client_fertig = quiz_main.Get_Answered(Get_Data("client_answer=")) == letzte || quiz_main.client_status == 3;
			if (quiz_main.modus == 80 && host_fertig && client_fertig)
			{
				quiz_main.Init_Quiz_Finale();
			}
		}

		if (modus == "check_revenge" && Get_Data("ok=") == "1")
		{
			quiz_main.revenge_enabled = Get_Data("there=") == "1";
			if (Get_Data("revenge=") == "1" && quiz_main.modus == 90)
			{
				quiz_main.t_frage = null;
				quiz_main.Init_Start_Quiz();
			}
		}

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
