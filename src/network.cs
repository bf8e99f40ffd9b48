/*
 * Every request runs as a coroutine over WWW; its answer is stored and handed on by its mode
 * string to SHOW, to SingleModus or to the private Network_React. Network_React reads the answer
 * with Get_Data, writes what it finds into quiz_main's static fields and opens the next screen.
 * Answers are "key=value" pairs joined by "&"; a list comes as a count plus keys ending in its
 * index. Get_Data, Read_Stat and Make_Stat all read data_return, the last answer, so they read the
 * right values only while that answer is being handled.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Talks to the game's server: Send requests quiz_url + data and hands the answer on to the code that
/// waits for it; Get_Data reads the values of the last answer.
/// </summary>
public class network : MonoBehaviour
{
	/// <summary>
	/// Every Send overwrites these, a chat refresh too, so a retry repeats the most recent request.
	/// </summary>
	public static string www_last_modus = string.Empty;
	public static string www_last_data = string.Empty;
	/// <summary>
	/// Set only by a request that succeeded; a failed one leaves the previous answer here.
	/// </summary>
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

		// data is the script path and query its caller built; it is appended as it stands.
		WWW www = new WWW(quiz_main.quiz_url + data);
		yield return www;

		if (www.error != null)
		{
			if (quiz_main.DEBUG_ON) Debug.Log("WWW ERROR " + modus + " " + www.error);
			// After an error nothing is handed on, and data_return keeps the previous answer.
			quiz_main.Init_WWW_Error();
			yield break;
		}

		// Stored before the handlers run, so their Get_Data calls read this answer.
		data_return = www.text;

		// get_questions goes to SHOW only while a show runs; otherwise Network_React reads it as a
		// live duel's questions.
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
		// For "ok=1&count=2&name_0=x" and was "count=", the parts are scanned in order and
		// "count=2" gives "2".
		string[] teile = data_return.Split("&"[0]);
		for (int i = 0; i < teile.Length; i++)
		{
			if (teile[i].IndexOf(was) >= 0)
			{
				// The value is the text between the first and the second "=" of the part.
				return teile[i].Split("="[0])[1];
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
				// The round settings are stored before Init_Start runs.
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
				// Kept for later requests, such as USERTRACK's.
				quiz_main.user_id = Get_Data("user_id=");
				quiz_main.Init_Menu();
			}
			else
			{
				// The mode picks the message: a failed login, or a name already taken on register.
				AMSG.Make(LANG._LOCA(modus == "login" ? "lang_error_login" : "lang_error_name_taken"), Color.red, 2.0f);
			}
		}

		if (modus == "forgot_pass")
		{
			if (Get_Data("ok=") == "1")
			{
				// Only the flag is set here; no screen is opened.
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
				// The new password is taken only once the server confirmed it, and the copy saved
				// under the key input_pass is deleted.
				quiz_main.input_pass = quiz_main.new_1pass;
				PlayerPrefs.DeleteKey("input_pass");
				AMSG.Make(LANG._LOCA("lang_pass_changed"), Color.green, 2.0f);
				// Only set_new_pass logs in and opens the menu; set_pass just confirms the change.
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
				// The list is replaced whole, sized by count; an answer without ok=1 leaves the
				// old one.
				quiz_main.t_friend = new quiz_main.c_friend[anzahl];
				for (int i = 0; i < anzahl; i++)
				{
					quiz_main.c_friend f = new quiz_main.c_friend();
					f.user_id = Get_Data("friend_id_" + i + "=");
					f.user_name = Get_Data("friend_name_" + i + "=");
					f.avatar = Make_Avatar(Get_Data("friend_avatar_" + i + "="), Get_Data("friend_modus_" + i + "="), Get_Data("friend_photo_" + i + "="));
					quiz_main.t_friend[i] = f;
				}
			}
		}

		if (modus == "list_invitation_games")
		{
			if (Get_Data("ok=") == "1")
			{
				// The old list is kept for the loop below, which carries each game's delete flag
				// over by game_id.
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
				// The counter is set to zero before Set_Flag_Status runs for each game of the new
				// list.
				quiz_main.info_invitation_aktionen = 0;
				for (int i = 0; i < anzahl; i++)
				{
					quiz_main.Set_Flag_Status(i);
				}
			}
		}

		if (modus == "check_profile")
		{
			// Only ok=1 with complete=0 opens the profile screen; any other answer leaves the
			// screen as it is.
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
				// Any value other than "female", an empty one too, is set to "male" and selects
				// that button.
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
				// A new marketing list always starts at its first page.
				quiz_main.marketing_seite = 0;
				quiz_main.Init_Marketing_Seite();
			}
		}

		//AVATAR
		if (modus == "get_avatar")
		{
			if (Get_Data("ok=") == "1")
			{
				quiz_main.my_avatar.avatar_string = Get_Data("avatar_string=");
				quiz_main.my_avatar.Make(0);
			}
		}

		if (modus == "set_avatar" || modus == "set_avatar_photo")
		{
			// Only a failure is shown; a success changes nothing here.
			if (Get_Data("ok=") != "1")
			{
				AMSG.Make(LANG._LOCA("lang_error_avatar"), Color.red, 2.0f);
			}
		}

		//STATISTIK
		if (modus == "get_stat_me" || modus == "get_stat_game" || modus == "get_stat_other")
		{
			if (Get_Data("ok=") == "1")
			{
				// The achievements are stored for the player's own statistics only, not for
				// another player's.
				Read_Stat();
				if (modus != "get_stat_other")
				{
					ACHIEV.my_achievements = Get_Data("achievements=");
				}
				if (modus == "get_stat_game")
				{
					// The game's statistics go to the stat box; the others rebuild the statistic
					// table.
					quiz_main.Make_Stat_Box();
				}
				else
				{
					// For the player's own statistics, the skill just read is also kept in
					// me_stat_old_skill.
					if (modus == "get_stat_me") quiz_main.me_stat_old_skill = quiz_main.stat_skill;
					// Room for 40 rows, which Make_Stat trims to those made: with all three
					// options set it makes 21.
					quiz_main.t_stat = new quiz_main.c_stat[40];
					quiz_main.t_stat_cnt = 0;
					Make_Stat(true, true, true);
				}
			}
		}

		if (modus == "get_achievements")
		{
			if (Get_Data("ok=") == "1")
			{
				ACHIEV.Make_Achievements(Get_Data("ids="), Get_Data("unlocked="));
			}
		}

		if (modus == "hs_show")
		{
			if (Get_Data("ok=") == "1")
			{
				quiz_main.c_hs[] liste = new quiz_main.c_hs[int.Parse(Get_Data("anz="))];
				for (int i = 0; i < liste.Length; i++)
				{
					liste[i] = new quiz_main.c_hs();
					liste[i].name = Get_Data("name_" + i + "=");
					liste[i].punkte = Get_Data("punkte_" + i + "=");
					liste[i].datum = Get_Data("datum_" + i + "=");
					// An avatar is built only when there is an avatar string or photo mode;
					// otherwise the entry keeps what a new c_hs holds.
					if (Get_Data("avatar_" + i + "=") != string.Empty || Get_Data("modus_" + i + "=") == "1")
					{
						liste[i].avatar = Make_Avatar(Get_Data("avatar_" + i + "="), Get_Data("modus_" + i + "="), Get_Data("photo_" + i + "="));
					}
				}
				quiz_main.t_hs = liste;
				// The place is updated only when the answer carries one; otherwise the previous
				// one stays.
				if (Get_Data("my_hs_place=") != string.Empty)
				{
					quiz_main.my_hs_place = int.Parse(Get_Data("my_hs_place="));
				}
			}
		}

		//LIVE-DUELL
		if ((modus == "start_game" || modus == "join_game" || modus == "create_game" || modus == "get_questions") && Get_Data("host_id=") != string.Empty)
		{
			// The four duel modes share this block, taken only when the answer names a host.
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
			// An empty host_id means no game: join_game tells the player it is taken, start_game
			// stays silent.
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
				// A random game joins the first open one, or creates a new one when none is open.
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
					quiz_main.t_open_game[i].avatar = Make_Avatar(Get_Data("avatar_" + i + "="), Get_Data("avatar_modus_" + i + "="), Get_Data("avatar_photo_" + i + "="));
				}
			}
		}

		if ((modus == "create_game" || modus == "get_questions") && Get_Data("ok=") == "1")
		{
			quiz_main.game_id = Get_Data("game_id=");
			quiz_main.anz_runden = int.Parse(Get_Data("anz_runden="));
			quiz_main.fragen_pro_runde = int.Parse(Get_Data("fragen_pro_runde="));
			// The question count is rounds times questions a round: 3 rounds of 3 questions read
			// frage0 to frage8.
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
			// The scores are reset before New_Game and the VS screen run.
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
			// The loop runs over host_answer's length, so both answer strings need at least that
			// many parts.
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
			// With 9 answer slots letzte is 8; a side counts as done when Get_Answered of its
			// string is 8 or its status is 3.
			bool host_fertig = quiz_main.Get_Answered(Get_Data("host_answer=")) == letzte || quiz_main.host_status == 3;
			bool client_fertig = quiz_main.Get_Answered(Get_Data("client_answer=")) == letzte || quiz_main.client_status == 3;
			// The finale opens only from modus 80, when both sides are done.
			if (quiz_main.modus == 80 && host_fertig && client_fertig)
			{
				quiz_main.Init_Quiz_Finale();
			}
		}

		if (modus == "check_revenge" && Get_Data("ok=") == "1")
		{
			// revenge_enabled follows there=; a rematch starts only in modus 90, with the old
			// questions dropped first.
			quiz_main.revenge_enabled = Get_Data("there=") == "1";
			if (Get_Data("revenge=") == "1" && quiz_main.modus == 90)
			{
				quiz_main.t_frage = null;
				quiz_main.Init_Start_Quiz();
			}
		}

		//IAP
		if (modus == "check_code")
		{
			if (Get_Data("ok=") == "1")
			{
				// The server's error number goes to ERROR_IAP_CODE; ok=1 completes the purchase.
				quiz_main.BUY_IAP_CODE();
			}
			else
			{
				quiz_main.ERROR_IAP_CODE(int.Parse(Get_Data("error=")));
			}
		}

		//CHAT
		if (modus == "chat_send" || modus == "chat_list")
		{
			if (Get_Data("ok=") == "1")
			{
				// Names and texts come escaped, so that they hold no '&' or '='.
				string[] zeilen = new string[int.Parse(Get_Data("anz="))];
				for (int i = 0; i < zeilen.Length; i++)
				{
					// Each line reads "name: text" once unescaped: "a%20b" becomes "a b". A send
					// answers with the list too, so the chat shows the new message at once.
					zeilen[i] = System.Uri.UnescapeDataString(Get_Data("name_" + i + "=")) + ": " + System.Uri.UnescapeDataString(Get_Data("text_" + i + "="));
				}
				ACHAT.t_chat = zeilen;
			}
		}

		//EINLADUNG
		if (modus == "start_invite_game")
		{
			if (Get_Data("ok=") == "1")
			{
				quiz_main.Init_Einladung_Menu();
			}
			else
			{
				AMSG.Make(LANG._LOCA("lang_error_unknown_name"), Color.red, 2.0f);
			}
		}

		if (modus == "get_invitation_questions")
		{
			if (Get_Data("ok=") == "1")
			{
				quiz_main.anz_runden = int.Parse(Get_Data("anz_runden="));
				quiz_main.fragen_pro_runde = int.Parse(Get_Data("fragen_pro_runde="));
				quiz_main.t_frage = new quiz_main.c_frage[int.Parse(Get_Data("count="))];
				for (int i = 0; i < quiz_main.t_frage.Length; i++)
				{
					// Same format as the duel's questions: question, right answer, three wrong
					// ones, then an optional special mark.
					string[] teile = Get_Data("frage" + i + "=").Split(';');
					quiz_main.c_frage f = new quiz_main.c_frage();
					f.f = teile[0];
					f.a1 = teile[1];
					f.a2 = teile[2];
					f.a3 = teile[3];
					f.a4 = teile[4];
					f.spezial = teile.Length > 5 ? teile[5] : string.Empty;
					quiz_main.t_frage[i] = f;
				}
				quiz_main.New_Game();
				quiz_main.Start_Invitation_Game();
			}
		}

		// an invitation game's answer brings back the answers of that seat for the round screen
		if (modus == "send_answer" && quiz_main.game_typ == 2 && Get_Data("ok=") == "1")
		{
			// file=a1 marks the host's answers; any other value goes to the client's.
			bool host = Get_Data("file=") == "a1";
			string[] antworten = Get_Data("answers=").Split(';');
			for (int i = 0; i < antworten.Length; i++)
			{
				(host ? quiz_main.host_answer : quiz_main.client_answer)[i] = int.Parse(antworten[i]);
			}
			if (host) quiz_main.host_score = quiz_main.Get_Score(Get_Data("answers="));
			else quiz_main.client_score = quiz_main.Get_Score(Get_Data("answers="));
		}

		if (modus == "search_name")
		{
			if (Get_Data("ok=") == "1")
			{
				quiz_main.c_search_name[] liste = new quiz_main.c_search_name[int.Parse(Get_Data("count="))];
				for (int i = 0; i < liste.Length; i++)
				{
					liste[i] = new quiz_main.c_search_name();
					liste[i].name = Get_Data("name_" + i + "=");
					liste[i].id = Get_Data("id_" + i + "=");
					liste[i].avatar = Make_Avatar(Get_Data("avatar_" + i + "="), Get_Data("modus_" + i + "="), Get_Data("photo_" + i + "="));
					// Whether a result is already a friend is judged by its name.
					liste[i].isFriend = quiz_main.Check_Friend(liste[i].name);
				}
				quiz_main.t_search_name = liste;
			}
		}

		// both answer with the friends list as it is now, in the form of get_list_friends
		if ((modus == "add_friend" || modus == "set_list_friends") && Get_Data("ok=") == "1")
		{
			// The same answer is read again as a friends list, so quiz_main.t_friend shows the
			// change.
			Network_React("get_list_friends", data_return);
		}
	}

	/// <summary>
	/// Appends a row to quiz_main.t_stat: a text and its value, or a layout marker such as "*leer*".
	/// </summary>
	public static void Make_Stat_Zeile(string info, string wert)
	{
		// Writes at t_stat_cnt and moves it on, so t_stat needs a free slot there: Network_React
		// makes 40.
		quiz_main.t_stat[quiz_main.t_stat_cnt] = new quiz_main.c_stat();
		quiz_main.t_stat[quiz_main.t_stat_cnt].info = info;
		quiz_main.t_stat[quiz_main.t_stat_cnt].wert = wert;
		quiz_main.t_stat_cnt++;
	}

	/// <summary>
	/// Appends the standard statistic rows (answers, skill, games, WM quiz) and ends the table:
	/// t_stat keeps the rows made. mit_avatar puts the "*avatar*" row first, mit_aufstieg adds the
	/// activity points, step and progress, mit_achievements the count of unlocked achievements
	/// the last answer carries.
	/// </summary>
	public static void Make_Stat(bool mit_avatar, bool mit_aufstieg, bool mit_achievements)
	{
		if (mit_avatar)
		{
			Make_Stat_Zeile("*avatar*", string.Empty);
			Make_Stat_Zeile("*leer_halb*", string.Empty);
		}
		if (mit_aufstieg)
		{
			Make_Stat_Zeile(LANG._LOCA("lang_stat_activity_points"), quiz_main.stat_activity_points.ToString());
			Make_Stat_Zeile(LANG._LOCA("lang_stat_activity_step"), quiz_main.stat_activity_steps.ToString());
			Make_Stat_Zeile(LANG._LOCA("lang_stat_progress_climb"), quiz_main.stat_activity_percent.ToString() + "%");
			Make_Stat_Zeile("*balken*", quiz_main.stat_activity_percent.ToString());
			Make_Stat_Zeile("*leer_halb*", string.Empty);
		}
		Make_Stat_Zeile(LANG._LOCA("lang_stat_correct"), quiz_main.stat_correct.ToString());
		Make_Stat_Zeile(LANG._LOCA("lang_stat_wrong"), quiz_main.stat_wrong.ToString());
		Make_Stat_Zeile(LANG._LOCA("lang_stat_percent"), quiz_main.stat_skill.ToString() + "%");
		Make_Stat_Zeile("*balken*", quiz_main.stat_skill.ToString());
		Make_Stat_Zeile("*leer_halb*", string.Empty);
		Make_Stat_Zeile(LANG._LOCA("lang_stat_won"), quiz_main.stat_won.ToString());
		Make_Stat_Zeile(LANG._LOCA("lang_stat_lost"), quiz_main.stat_lost.ToString());
		Make_Stat_Zeile(LANG._LOCA("lang_stat_drawn"), quiz_main.stat_drawn.ToString());
		Make_Stat_Zeile(LANG._LOCA("lang_stat_cancelled"), quiz_main.stat_cancel.ToString());
		Make_Stat_Zeile(LANG._LOCA("lang_stat_best_game"), quiz_main.stat_best_game.ToString());
		Make_Stat_Zeile(LANG._LOCA("lang_stat_perfect"), quiz_main.stat_perfect.ToString());
		Make_Stat_Zeile(LANG._LOCA("lang_stat_wm_quiz"), quiz_main.stat_wm_quiz);
		if (mit_achievements)
		{
			int anzahl = 0;
			// Ids of one character or fewer are skipped, as in ACHIEV.Make_Achievements: "x1;y2;"
			// splits into "x1", "y2" and "", which counts 2.
			foreach (string id in Get_Data("achievements=").Split(';'))
			{
				if (id.Length > 1) anzahl++;
			}
			Make_Stat_Zeile("*leer_halb*", string.Empty);
			Make_Stat_Zeile(LANG._LOCA("lang_stat_achievements"), anzahl.ToString());
		}
		// The table is cut to the rows made, 21 when all three options are set.
		System.Array.Resize(ref quiz_main.t_stat, quiz_main.t_stat_cnt);
	}

	/// <summary>The values of a get_stat answer into quiz_main's stat_* fields and stat_avatar.</summary>
	private static void Read_Stat()
	{
		quiz_main.stat_correct = int.Parse(Get_Data("correct="));
		quiz_main.stat_wrong = int.Parse(Get_Data("wrong="));
		quiz_main.stat_won = int.Parse(Get_Data("won="));
		quiz_main.stat_lost = int.Parse(Get_Data("lost="));
		quiz_main.stat_drawn = int.Parse(Get_Data("drawn="));
		quiz_main.stat_cancel = int.Parse(Get_Data("cancelled="));
		quiz_main.stat_best_game = int.Parse(Get_Data("best_game="));
		quiz_main.stat_skill = int.Parse(Get_Data("skill="));
		quiz_main.stat_skill_string = Get_Data("skill_text=");
		quiz_main.stat_activity = Get_Data("activity=");
		quiz_main.stat_activity_points = int.Parse(Get_Data("activity_points="));
		quiz_main.stat_activity_steps = int.Parse(Get_Data("activity_steps="));
		quiz_main.stat_activity_percent = int.Parse(Get_Data("activity_percent="));
		quiz_main.stat_perfect = int.Parse(Get_Data("perfect="));
		quiz_main.stat_wm_quiz = Get_Data("wm_quiz=");
		quiz_main.stat_avatar_string = Get_Data("avatar=");
		// The avatar string is kept in stat_avatar_string and drawn into stat_avatar.
		quiz_main.stat_avatar = Make_Avatar(quiz_main.stat_avatar_string, Get_Data("avatar_modus="), Get_Data("avatar_photo="));
	}

	/// <summary>A player's avatar for a list or a statistic: drawn from its parts, or its photo (modus "1").</summary>
	private static quiz_main.c_avatar Make_Avatar(string avatar_string, string avatar_modus, string photo_url)
	{
		quiz_main.c_avatar a = new quiz_main.c_avatar();
		a.Init();
		a.avatar_string = avatar_string;
		// Only "1" gives photo mode; any other value, an empty one too, gives 0.
		a.modus = avatar_modus == "1" ? 1 : 0;
		a.photo_url = photo_url;
		// Make runs only after all fields are set.
		a.Make();
		return a;
	}

	/// <summary>A coroutine: loads the picture at url into the avatar's photo; a failed request keeps the old one.</summary>
	public static IEnumerator Get_Avatar_Photo(string url, quiz_main.c_avatar avatar)
	{
		WWW www = new WWW(url);
		yield return www;

		if (www.error == null)
		{
			// The texture goes into the avatar object passed in, so whoever holds it sees the
			// photo.
			avatar.photo = www.texture;
		}
	}
}
