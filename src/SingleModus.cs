/*
 * Update and Draw switch on single_mode between the stage map and quiz_main's question screen.
 * Start_WM asks the server, and network hands the answer to Network_React, which stores the
 * questions and the count of passed stages and opens the map. Tapping the next stage copies its
 * questions into quiz_main.t_frage. Next_Frage counts each answer; after the last it decides the
 * stage, saves a pass on the server and goes back to the map.
 */
using UnityEngine;

/// <summary>
/// The World Cup single-player quiz: a map of the tournament's stages, played in order. A stage's
/// questions run through quiz_main's question screen; enough right answers pass it and open the next.
/// The progress is kept on the server.
/// </summary>
public class SingleModus : MonoBehaviour
{
	public static int single_mode = 0;		// 0 aus, 10 Karte, 20 Frage

	static int anz_stufen = 7;
	static int fragen_pro_stufe = 3;
	static int richtig_noetig = 2;

	static int wm_stufe = 0;				// bestandene Stufen
	static int richtig = 0;
	static quiz_main.c_frage[] t_wm_frage;

	public static void Start_WM()
	{
		if (quiz_main.DEBUG_ON) Debug.Log("SingleModus.Start_WM()");
		quiz_main.instance.StartCoroutine(network.Send("get_wm", "quiz_wm.php?mode=get_wm&user=" + quiz_main.input_login + "&pass=" + quiz_main.input_pass + "&lang=" + LANG.sel_language));
	}

	public static void Init_MAP_Quiz()
	{
		if (quiz_main.DEBUG_ON) Debug.Log("SingleModus.Init_MAP_Quiz() " + wm_stufe);
		single_mode = 10;
		agui.Init_GUI_Config("_wm_map", 1);

		for (int i = 1; i <= anz_stufen; i++)
		{
			string status = "lang_wm_locked";
			// The choice is made from wm_stufe: with 2 stages passed, stages 1 and 2 show passed,
			// 3 shows play and 4 to 7 show locked.
			if (i <= wm_stufe) status = "lang_wm_passed";
			if (i == wm_stufe + 1) status = "lang_wm_play";
			agui.SetText("button_stage" + i, LANG._LOCA("lang_wm_stage_" + i) + ": " + LANG._LOCA(status));
		}
	}

	static void Start_Stufe()
	{
		quiz_main.t_frage = new quiz_main.c_frage[fragen_pro_stufe];
		for (int i = 0; i < fragen_pro_stufe; i++)
		{
			// A stage's questions follow each other in t_wm_frage: with wm_stufe 2 and 3 questions
			// a stage, they are entries 6, 7 and 8.
			quiz_main.t_frage[i] = t_wm_frage[wm_stufe * fragen_pro_stufe + i];
		}
		quiz_main.akt_frage = 0;
		richtig = 0;
		single_mode = 20;
		quiz_main.Init_Quiz_Frage();
	}

	public static void Next_Frage()		// nach jeder Antwort, quiz_main.my_punkte ist gesetzt
	{
		// my_punkte above zero counts as a right answer for this stage.
		if (quiz_main.my_punkte > 0) richtig++;
		quiz_main.akt_frage++;

		if (quiz_main.akt_frage < fragen_pro_stufe)
		{
			quiz_main.Init_Quiz_Frage();
			return;
		}

		// With 3 questions and 2 needed, 2 or 3 right answers pass; 1 or 0 fail.
		if (richtig >= richtig_noetig)
		{
			// Only a pass raises wm_stufe and is sent to the server; after a fail the same stage
			// stays the one to play.
			wm_stufe++;
			AMSG.Make(LANG._LOCA("lang_wm_stage_passed").Replace("%1", richtig.ToString()).Replace("%2", fragen_pro_stufe.ToString()), Color.green, 3.0f);
			quiz_main.instance.StartCoroutine(network.Send("set_wm", "quiz_wm.php?mode=set_wm&user=" + quiz_main.input_login + "&pass=" + quiz_main.input_pass + "&stufe=" + wm_stufe));
		}
		else
		{
			AMSG.Make(LANG._LOCA("lang_wm_stage_failed").Replace("%1", richtig.ToString()).Replace("%2", fragen_pro_stufe.ToString()), Color.red, 3.0f);
		}
		Init_MAP_Quiz();
	}

	public static void Update()
	{
		switch (single_mode)
		{
			case 10: Update_MAP_Quiz(); break;
			case 20: quiz_main.Update_Quiz_Frage(); break;
		}
	}

	public static void Draw()
	{
		switch (single_mode)
		{
			case 10: agui.Draw(); break;
			case 20: quiz_main.Draw_Quiz_Frage(); break;
		}
	}

	static void Update_MAP_Quiz()
	{
		if (Input.GetMouseButtonDown(0))
		{
			// Only the stage after the passed ones reacts to a tap; once every stage is passed,
			// wm_stufe equals anz_stufen and no stage starts.
			if (wm_stufe < anz_stufen && utils.MausRect(agui.GetRect("button_stage" + (wm_stufe + 1))))
			{
				utils.Init_FX();
				Start_Stufe();
			}

			if (utils.MausRect(agui.GetRect("button_back")))
			{
				utils.Init_FX();
				// With single_mode 0, Update and Draw here do nothing.
				single_mode = 0;
				quiz_main.Init_Menu_Specials();
			}
		}
	}

	public static void Network_React(string modus, string data_return)
	{
		if (quiz_main.DEBUG_ON) Debug.Log("SingleModus.Network_React() " + modus + " " + data_return);

		if (modus == "get_wm" && network.Get_Data("ok=") == "1")
		{
			// The server's count of passed stages, as set_wm stored it.
			wm_stufe = int.Parse(network.Get_Data("stufe="));
			int anz = int.Parse(network.Get_Data("count="));
			t_wm_frage = new quiz_main.c_frage[anz];
			for (int i = 0; i < anz; i++)
			{
				string[] t_f = network.Get_Data("frage" + i + "=").Split(";"[0]);
				t_wm_frage[i] = new quiz_main.c_frage();
				t_wm_frage[i].f = t_f[0];
				t_wm_frage[i].a1 = t_f[1];
				t_wm_frage[i].a2 = t_f[2];
				t_wm_frage[i].a3 = t_f[3];
				t_wm_frage[i].a4 = t_f[4];
				// Questions of this quiz never carry the special mark.
				t_wm_frage[i].spezial = string.Empty;
			}
			// Integer division: 21 questions make 7 stages, and 22 also make 7, the extra question
			// never being asked.
			anz_stufen = anz / fragen_pro_stufe;
			Init_MAP_Quiz();
		}
	}
}
