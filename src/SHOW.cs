/*
 * Runs a live quiz show as a state machine on show_mode: 0 idle, 1 waiting for the server to
 * create the game, 10 playing questions, 50 finale, and 99 waiting for more questions to be
 * released. Every frame Update polls the server for events and for show_max, the number of
 * questions currently open, then dispatches on show_mode; Draw dispatches the same way. Server
 * replies reach Network_React keyed by request name, and each reply starts the next step:
 * check_shows fills t_live_event, make_show yields the game id and requests questions, and
 * get_questions fills quiz_main.t_frage and opens the wait screen. Scores are collected per
 * question in show_answer and sent once at the finale.
 */
using UnityEngine;

using System;

using SimpleJSON;

public class SHOW : MonoBehaviour 
{
	void Awake()
	{
		// instance must be set before any static method starts a coroutine through it.
		instance = this;
	}
	
	public static SHOW instance;
	
	public static int show_mode;
	public static c_live_event [] t_live_event;
	public static float check_event_timer = 0;
	static float check_intervall = 5;
	static Texture2D bmpEventSticker;
	
	static int sel_event_index = -1;
	
	static int show_max;
	static string show_game_id;
	
	void Start () 
	{	
	}
	
	void Update () 
	{
		Check_Live_Event();
		Get_Show_Max();
		
		switch (show_mode)
		{
			case 10: Update_Question(); break;
			case 50: Update_Show_Finale(); break;
			case 99: Update_Wait_Screen(); break;
		}
	}
	
	public static void Draw()
	{
		switch (show_mode)
		{
		case 10: Draw_Question(); break;
		case 50: Draw_Show_Finale(); break;
		case 99: Draw_Wait_Screen(); break;
		}
	}
	
	public static void Exit_Show()		// benutzer verlässt gerade show		
	{
		// Clearing both fields stops Get_Show_Max, which Update still calls every frame, from
		// polling.
		show_mode = 0;
		show_game_id = string.Empty;
	}
	
	public static void Start_Show( int index)
	{
		if (quiz_main.DEBUG_ON) {Debug.Log("Start_Show() " + index);}
		show_mode = 1;
		
		sel_event_index = index;
		string event_id = t_live_event[index].id;
		quiz_main.host_id = "0";
		
		
		// One slot per question of the chosen event; Next_Frage writes the score of question
		// akt_frage here.
		show_answer = new int[t_live_event[index].anz_fragen];
		
		instance.StartCoroutine( network.Send("make_show", "quiz_show.php?mode=make_show&game_id=" + event_id + "&user_id=" + quiz_main.user_id + "&lang=" + LANG.sel_language ));
	}
	
	
	static void Get_Questions()			// benutzer bekommt seine Fragen
	{
		instance.StartCoroutine( network.Send("get_questions", "quiz_show.php?mode=get_questions&game_id=" + quiz_main.game_id + "&lang=" + LANG.sel_language ));
	}

	public static void Next_Frage()		// wenn user eine Frage vollstaendig gespielt hat
	{
		if(quiz_main.DEBUG_ON){Debug.Log("SHOW.Next_Frage() " + quiz_main.akt_frage + " -> " + quiz_main.my_punkte + " max: " + show_max);}
		show_answer[quiz_main.akt_frage] = quiz_main.my_punkte;
		
		quiz_main.akt_frage ++;
		
		// With 5 questions and show_max 3, finishing the question at index 2 makes akt_frage 3.
		// That is below 5 and not below show_max, so the wait screen opens until the server
		// releases another question. At akt_frage 5 the finale starts whatever show_max is.
		if( quiz_main.akt_frage >= quiz_main.fragen_pro_runde )
		{
			Debug.Log("FERTIG!!!");
			Init_Show_Finale();
		}
		else
		if( show_max > quiz_main.akt_frage && quiz_main.akt_frage < quiz_main.fragen_pro_runde)
		{
			quiz_main.Init_Quiz_Frage();
		}
		else
		{
			Init_Wait_Screen();
		}
	}

	static void Get_Show_Max()
	{
		if( show_game_id == string.Empty) { return;}
		if( show_mode == 0) { return; }

		// Polls get_max at most every 3 seconds; time_check_max starts at 0, so the first call
		// sends at once.
		if( Time.time > time_check_max)
		{
			instance.StartCoroutine( network.Send("get_max", "quiz_show.php?mode=get_max&game_id=" + show_game_id));
			time_check_max = Time.time + 3;
		}
	}

	static float time_check_max;
	static float wait_timer;
	public static void Check_Live_Event()
	{
		if( quiz_main.user_id == string.Empty) { return;}
		
		// Events are polled only while quiz_main.modus is 20, once every check_intervall (5)
		// seconds.
		if( quiz_main.modus != 20) { return; }
		
		if( Time.time > check_event_timer)
		{
			if(quiz_main.DEBUG_ON){Debug.Log("Check_Live_Event()");}
			instance.StartCoroutine( network.Send("check_shows", "quiz_show.php?mode=check_shows&user_id=" + quiz_main.user_id));
			check_event_timer = Time.time + check_intervall;
		}
	}
	
	public class c_live_event
	{
		public string id;
		public string info;
		public string typ;
		public string time_start;
		public string time_end;
		public string game_id;
		public string my_status;
		public int anz_fragen;
	}
	
	public static void Init_Live_Event()
	{
		for (int i = 0; i < t_live_event.Length; i++) 
		{
			if( quiz_main.DEBUG_ON) {Debug.Log("Check_Live_Event - " + t_live_event[i].id + " " + t_live_event[i].info);}
		}
		
		bmpEventSticker = Resources.Load(agui.gui_pfad + "/gui_event_sticker") as Texture2D;
	}
	
	public static void Draw_Live_Event_Sticker()
	{
		if( t_live_event == null) { return; }
		if( t_live_event.Length == 0) { return;}
		
		GUI.DrawTexture( agui.GetRect("button_specials"), bmpEventSticker);
	}
	
	public static bool isEvent()
	{
		if( t_live_event == null) { return false; }
		if( t_live_event.Length == 0) { return false; }
		
		return true;
	}

	static void Init_Show_Finale()
	{
		if (quiz_main.DEBUG_ON) {Debug.Log("SHOW.Init_Wait_Screen()");}
		agui.Init_GUI_Config("_show_finale", 1);

		show_mode = 50;
		
		Send_Finale_To_Server();
	}

	static void Update_Show_Finale()
	{
		if (Input.GetMouseButtonDown(0))
		{
			if (utils.MausRect(agui.GetRect("button_continue")))
			{
				if (quiz_main.DEBUG_ON) {Debug.Log("weiter");}
				utils.Init_FX();
				Exit_Show();
				quiz_main.Init_Live_Event_Menu();
			}
		}
	}

	static void Draw_Show_Finale()
	{
		agui.Draw();
	}
	
	static void Send_Finale_To_Server()
	{
		if( quiz_main.DEBUG_ON) {Debug.Log("Send_Finale_To_Server()");}
		int _richtig = 0;
		string _antworten = string.Empty;
		// Builds "score;score;..." in question order, counting a question as right when its score
		// is above 0; scores 0,120,0,80 give _richtig 2 of 4 for %1 and %2.
		for (int i = 0; i < quiz_main.fragen_pro_runde; i++) 
		{
			if( quiz_main.DEBUG_ON) {Debug.Log(i + " - " + show_answer[i]);}
			_antworten += show_answer[i].ToString() + ";"; 
			if( show_answer[i] > 0) { _richtig ++; }
		}
		
		string info_text = LANG._LOCA("lang_event_finale") + "\n\n";
		info_text = info_text.Replace("%1", _richtig.ToString());
		info_text = info_text.Replace("%2", quiz_main.fragen_pro_runde.ToString());
		
		agui.SetText("button_info", info_text);
		
		instance.StartCoroutine( network.Send("send_answers", "quiz_show.php?mode=send_answers&game_id=" + quiz_main.game_id + "&answers=" + _antworten));
	}
	
	static void Init_Wait_Screen()
	{
		if (quiz_main.DEBUG_ON) {Debug.Log("SHOW.Init_Wait_Screen()");}
		agui.Init_GUI_Config("_wait_connect", 1);
		quiz_main.modus = 54;
		
		show_mode = 99;
	}
	
	static void Update_Wait_Screen()
	{
		if( Time.time > wait_timer)
		{
			// The next question is released once the server's open count passes the current index;
			// otherwise the check repeats every 2 seconds.
			if( show_max > 0 && show_max > quiz_main.akt_frage)
			{
				show_mode = 10;
				quiz_main.Init_Quiz_Frage();
			}
				
			wait_timer = Time.time + 2;
		}
		
		if ( Input.GetMouseButtonDown(0))
		{
			if( utils.MausRect( agui.GetRect("button_cancel")) )
			{
				if (quiz_main.DEBUG_ON) {Debug.Log("Abbruch");}
				utils.Init_FX();
				Exit_Show();
				quiz_main.Init_Live_Event_Menu();
			}
		}		
	}

	static void Draw_Wait_Screen()
	{
		agui.Draw();
	}
	
	static int[] show_answer;
	
	static void Update_Question()
	{
		quiz_main.Update_Quiz_Frage();
	}
	
	static void Draw_Question()
	{
		quiz_main.Draw_Quiz_Frage();
	}
	
	public static void Network_React( string modus, string data_return)
	{
		if( quiz_main.DEBUG_ON) {Debug.Log("SHOW.Network_React() " + modus + " " + data_return);}
		if(modus == "get_max")
		{
			// Replies are read through network.Get_Data by key prefix; an empty show_max keeps the
			// previous value.
			if( network.Get_Data("ok=") == "1")
			{
				if( network.Get_Data("show_max=") != string.Empty)
				show_max = int.Parse( network.Get_Data("show_max="));
			}
		}
		
		if( modus == "check_shows")
		{
			if( network.Get_Data("ok=") == "1")
			{
				// count and each anz_fragen value must parse as integers or int.Parse throws. The
				// per-event count is read under keys like anz_fragen0=, and the list is rebuilt on
				// every reply.
				int anz = int.Parse(network.Get_Data("count="));
				t_live_event = new c_live_event[anz];
				
				for(int i = 0; i < anz; i++)
				{
					t_live_event[i] = new c_live_event();
					t_live_event[i].id = network.Get_Data("id_" + i.ToString() + "=");
					t_live_event[i].info = network.Get_Data("info_" + i.ToString() + "=");
					t_live_event[i].typ = network.Get_Data("typ_" + i.ToString() + "=");

					t_live_event[i].time_start = network.Get_Data("start_" + i.ToString() + "=");
					t_live_event[i].time_end = network.Get_Data("end_" + i.ToString() + "=");

					t_live_event[i].my_status = network.Get_Data("my_status_" + i.ToString() + "=");
					t_live_event[i].anz_fragen = int.Parse(network.Get_Data("anz_fragen" + i.ToString() + "="));
				}
				Init_Live_Event();
			}
		}
		
		
		if(modus == "make_show")
		{
			if( network.Get_Data("ok=") == "1")
			{
				// The new game id is stored on the event chosen in Start_Show and becomes the
				// current game; setting show_game_id also enables Get_Show_Max polling.
				t_live_event[sel_event_index].game_id = network.Get_Data("new_game_id=");
				
				if( quiz_main.DEBUG_ON) {Debug.Log("SHOW wird neu angelegt: " + t_live_event[sel_event_index].game_id);}
				
				quiz_main.game_id = t_live_event[sel_event_index].game_id;
				show_game_id = t_live_event[sel_event_index].game_id;
				Get_Questions();
			}
			
			if( network.Get_Data("error=") == "1")
			{
				Exit_Show();
				AMSG.Make("GAME bereits gespielt!", Color.red);
			}
		}
		
		if( modus == "get_questions")
		{
			if( network.Get_Data("ok=") == "1")
			{
				int anz = int.Parse(network.Get_Data("count="));
				
				quiz_main.t_frage = new quiz_main.c_frage [anz];

				for(int i = 0; i < anz; i++)
				{
					quiz_main.t_frage[i] = new quiz_main.c_frage();
					
					// Each question arrives as "question;answer1;...;answer4"; missing answers
					// become empty strings, and "%23" in any part becomes "&".
					string[] t_f = network.Get_Data("frage" + i + "=").Split( ";"[0]);

					quiz_main.t_frage[i].f = t_f[0];
				
					if( t_f.Length > 1) { quiz_main.t_frage[i].a1 = t_f[1]; } else { quiz_main.t_frage[i].a1 = string.Empty; }
					if( t_f.Length > 2) { quiz_main.t_frage[i].a2 = t_f[2]; } else { quiz_main.t_frage[i].a2 = string.Empty; }
					if( t_f.Length > 3) { quiz_main.t_frage[i].a3 = t_f[3]; } else { quiz_main.t_frage[i].a3 = string.Empty; }
					if( t_f.Length > 4) { quiz_main.t_frage[i].a4 = t_f[4]; } else { quiz_main.t_frage[i].a4 = string.Empty; }

				
					quiz_main.t_frage[i].f = quiz_main.t_frage[i].f.Replace("%23", "&");
					quiz_main.t_frage[i].a1 = quiz_main.t_frage[i].a1.Replace("%23", "&");
					quiz_main.t_frage[i].a2 = quiz_main.t_frage[i].a2.Replace("%23", "&");
					quiz_main.t_frage[i].a3 = quiz_main.t_frage[i].a3.Replace("%23", "&");
					quiz_main.t_frage[i].a4 = quiz_main.t_frage[i].a4.Replace("%23", "&");
					quiz_main.t_frage[i].spezial = string.Empty;
				}

				// Sets up one round of anz questions from index 0. show_max is zeroed, so the wait
				// screen holds until a get_max reply reports at least one open question.
				quiz_main.New_Game();
				quiz_main.anz_runden = 1;
				quiz_main.akt_frage = 0;
				quiz_main.fragen_pro_runde = anz;
				
				show_max = 0;
				show_mode = 10;
				Init_Wait_Screen();
			}
		}
	}
}
