/*
 * Runs the whole quiz client from one MonoBehaviour. The integer modus picks which screen's
 * Update_ and Draw_ pair runs each frame. Every Init_ method switches screens: it sets modus,
 * loads a layout through agui.Init_GUI_Config, and usually starts a network.Send coroutine on the
 * static instance. Screens lead from intro and login through the main menu, settings, account and
 * avatar pages to live and invitation duels. In a duel, questions from t_frage are shown with the
 * correct answer on a random button, timed, scored, sent to the server, then summed up per round
 * and in a finale. Almost all state is static and shared between screens, so Awake must set
 * instance before any static method starts a coroutine.
 */
using UnityEngine;
using System.Collections.Generic;

public class quiz_main : MonoBehaviour
{

	/// <summary>
	/// Edition switch: full makes Awake mark the purchase as done without asking MY_IAP, while iap
	/// makes Awake call MY_IAP.Check and lets the menus send unpurchased mobile users to the
	/// purchase screen.
	/// </summary>
	public enum buy
	{
		iap,
		full}

	;

	/// <summary>
	/// Value list for my_vendor; no code in this class branches on the chosen vendor.
	/// </summary>
	public enum vendor
	{
		mirevik,
		uig,
		xoxo,
		sellania,
		pelnemex}

	;

	/// <summary>
	/// Value list for my_platform, which is fixed by its field initializer rather than detected; it
	/// decides the purchase and premium routes in the menus and when Init_Interstitial skips the
	/// ad, while DEVICE_STRING and Init_Service read the real runtime platform separately.
	/// </summary>
	public enum platform
	{
		web,
		steam,
		ios,
		android,
		windows,
		osx}

	;

	/// <summary>
	/// Enables Debug.Log tracing throughout, the red notice at the end of Start, and the b key in
	/// Update that toggles the stored purchase for testing.
	/// </summary>
	public static bool DEBUG_ON = false;
	/// <summary>
	/// When true, Init_Start plays the intro images before login; no code in this class sets it, so
	/// Init_Start goes straight to Init_Login.
	/// </summary>
	private static bool mit_intro = false;
	public static buy version_typ = buy.iap;
	public static vendor my_vendor = vendor.mirevik;
	public static platform my_platform = platform.android;

	public static string quiz_url = "https://www.quiz-server.example/scripts/";

	/// <summary>
	/// Sent with the service request in Init_Service and shown together with my_platform and
	/// game_id when the i key is pressed.
	/// </summary>
	public static string version_nr = "1.2.02";
	public static Texture2D bmpAvatarPhoto;
    /// <summary>
    /// Resource names under avatar_intern/ that the photo avatar screen cycles through; the chosen
    /// name is also sent to the server with spaces written as %20, and c_avatar.Make turns %20 back
    /// into spaces before loading.
    /// </summary>
    public static string[] avatar_photo = {"schwein_darts","schwein_phrase","Flag Schweiz","Flag Portugal","Flag Andorra","Ball Gras","Flag Rumaenien","Flag Schweden","Flag San Marino","Flag Weissrussland","Flag Monaco","Flag China","Fallrueckzieher","Goalie","Flag Russland","Flag Malta","Flag Mazedonien","Flag Serbien","Flag Polen","Flag Spanien","Flag Kosovo","Flag Daenemark","Flag Irland","Flag Finnland","Flag Litauen","Flag Bosnien Herzegowina","Flag Kroatien","Ball Welt","Schuss","soccer blau","Flag Brasilien","Flag Liechtenstein","Flag Belgien","Flag Frankreich","Flag UK","Flag Tuerkei","Flag Lettland","Ball normal","Flag Albanien","Flag Norwegen","Flag Tschechien","Flag Schottland","Flag Austria","Flag England","Flag Montenegro","Flag Slovenien","Ecke","Flag Ukraine","Flag Kasachstan","Flag Griechenland","Flag Moldawien","Flag Luxemburg","Flag Istland","Flag Italien","Flag Slowakei","Flag Niederlande","Flag Deutschland","Flag USA","Flag Estland","Flag Bulgarien"};
	/// <summary>
	/// Index into avatar_photo; Update_Avatar_Photo wraps it from 0 to the last entry and back.
	/// </summary>
	public static int avatar_photo_nr = 0;

	public static string DEVICE_STRING;

	/// <summary>
	/// Answer time in seconds for questions of up to 80 characters; Init_Zeitbalken multiplies it
	/// for longer question text.
	/// </summary>
	private static float basis_antwort_zeit = 20.0f;

	/// <summary>
	/// Target that Weiter_Nach_Interstitial opens: quiz_frage, finale or auswertung; any other
	/// value leaves modus unchanged.
	/// </summary>
	public static string aktion_nach_interstitial;

	/// <summary>
	/// True when the password page is reached after a reset by mail code: the save then sends
	/// set_new_pass with input_code instead of set_pass, and the cancel button is disabled.
	/// </summary>
	public static bool new_login_after_password_change = false;

	/// <summary>
	/// Seconds allowed for the current question, computed by Init_Zeitbalken from
	/// basis_antwort_zeit and the question length.
	/// </summary>
	private static float antwort_zeit;
	/// <summary>
	/// Only one on-screen keyboard is open at a time; my_keyboard_string names the field it feeds,
	/// so each Draw_ method copies my_keyboard.text only into the variable whose name matches, and
	/// Init_ methods clear it so an old keyboard no longer writes anywhere.
	/// </summary>
	private TouchScreenKeyboard my_keyboard;
	private static string my_keyboard_string = string.Empty;

	///VARS\\\
	public static quiz_main instance;
	/// <summary>
	/// Assigned to GUI.skin at the start of every OnGUI pass, so style changes made by one screen's
	/// Draw_ method do not outlive that pass.
	/// </summary>
	public GUISkin guiSkin;

	/// <summary>
	/// Intro images loaded from werbung/ in order, each for three seconds, with the camera
	/// background colour taken from intro_bg_color at the same index.
	/// </summary>
	private static string[] intro_bild = {"mirevik"};
	private static Color[] intro_bg_color = {Color.white, Color.white};

	/// <summary>
	/// Current screen id read by the switches in Update and OnGUI, for example 10 login, 20 main
	/// menu, 62 VS screen, 70 question, 80 round summary, 90 finale; a value with no case runs no
	/// screen code, only the shared effects and overlays.
	/// </summary>
	public static int modus = 0;
	public static string input_login = string.Empty;
	public static string input_pass = string.Empty;
	private static string input_pass_check = string.Empty;
	public static string input_birth_year = string.Empty;

	private static Texture2D bmpHG;
	private static Rect rectHG;
	private static Rect rectHGBlanko;
	private static Texture2D bmpHGBlanko;

	/// <summary>
	/// Time when Update_Intro moves on, and the index of the intro image being shown.
	/// </summary>
	private static float intro_timer;
	private static int intro_zeiger = 0;

	/// <summary>
	/// Ids are kept as strings but compared with int.Parse in Next_Frage, Check_Alive, the summary
	/// and finale draws and Set_Flag_Status, so they must hold integers once a game is running.
	/// </summary>
	public static string user_id = string.Empty;
	public static string host_id = string.Empty;
	public static string client_id= string.Empty;
	public static string game_id= string.Empty;
	public static int host_score;
	public static int client_score;
	/// <summary>
	/// A status of 3 marks a player as inactive: the summary and finale show -- for that side, and
	/// Check_Alive leaves the game when the local player's own status is 3.
	/// </summary>
	public static int host_status = 0;
	public static int client_status = 0;
	public static string host_name = string.Empty;
	public static string client_name= string.Empty;
	public static string host_avatar_string = string.Empty;
	public static int host_avatar_modus = 0;
	public static string host_avatar_photo = string.Empty;
	public static string client_avatar_string = string.Empty;
	public static int client_avatar_modus = 0;
	public static string client_avatar_photo = string.Empty;

	/// <summary>
	/// Set true on entering the live start screen and cleared after the first start_game poll in
	/// Update_Live_Duell_Start.
	/// </summary>
	public static bool clear_game = true;
	/// <summary>
	/// 1 for live duels, which poll the server and send cancel_game on abort; 2 for invitation
	/// duels, which are turn based and resumed from t_invitation_game.
	/// </summary>
	public static int game_typ = 0;
	/// <summary>
	/// Highest round the local player may play in the current invitation game;
	/// Update_Quiz_Auswertung returns to the invitation list once akt_runde passes it.
	/// </summary>
	public static int game_play_runde = 0;
	/// <summary>
	/// Number shown on the sticker over the invite button in Draw_Menu; Set_Flag_Status adds one
	/// for every game whose mode becomes go.
	/// </summary>
	public static int info_invitation_aktionen = 0;
	/// <summary>
	/// Next time Update_Einladung_Menu polls the invitation list; Init_Einladung_Menu sets it to 0
	/// so the first poll happens on the first frame.
	/// </summary>
	private static float einladung_update_timer;
	private static string invite_gegner_name = string.Empty;
	private static int invite_gegner_id = 0;
	private static string search_name;
	public static string random_mode = string.Empty;

	/// <summary>
	/// End time of the VS screen, 2.5 seconds after Init_VS_Screen.
	/// </summary>
	private static float ende_vs_screen;
	/// <summary>
	/// Deadline, 20 seconds after Init_Start_Quiz, after which a client that still has no questions
	/// abandons the game.
	/// </summary>
	public static float question_time_out;

	/// <summary>
	/// Screen to return to after the purchase pages, menu or einstellungen; BUY_IAP_CODE falls back
	/// to the menu for any other value.
	/// </summary>
	private static string iap_return;
	/// <summary>
	/// Four parts of a redeem code, each capped at four characters by the text fields in
	/// Draw_IAP_Code.
	/// </summary>
	private static string[] iap_code;

	/// <summary>
	/// Last validation message; each failed check in the registration and password pages overwrites
	/// it, so only the last failing check is reported.
	/// </summary>
	public static string txtAnmeldung = string.Empty;
	public static string input_mail1 = string.Empty;
	public static bool code_sent_per_mail = false;

	private static string input_mail2 = string.Empty;
	/// <summary>
	/// Registration page currently shown, 1 or 2, which selects the layout _registration_1 or
	/// _registration_2 and decides where cancel leads.
	/// </summary>
	private static int anmeldung_seite = 1;
	public static string input_gender = string.Empty;

	/// <summary>
	/// Set when the ad screen may end; Update_Interstitial sets it after timer_ende_interstitial,
	/// five seconds after the ad screen opened, unless it is already true.
	/// </summary>
	public static bool ende_interstitial = false;
	private static float timer_ende_interstitial;

	/// <summary>
	/// Mail code typed on the forgot-password page; it is empty while the code is still being
	/// requested and is later sent with set_new_pass.
	/// </summary>
	private static string input_code = string.Empty;
	public static string new_1pass = string.Empty;
	public static string new_2pass = string.Empty;

	private static Rect rectAnmeldung;
	public static Texture2D bmpSoundMarker;

	///QUIZ !!!
	public static int akt_frage = 0;
	/// <summary>
	/// akt_frage indexes t_frage and the answer arrays across all rounds, and akt_runde follows
	/// from it as akt_frage/fragen_pro_runde+1, so with 3 questions per round index 4 is round 2.
	/// </summary>
	public static int akt_runde = 0;
	public static int anz_runden = 0;
	/// <summary>
	/// Questions per round: the answer arrays hold anz_runden*fragen_pro_runde entries, and a round
	/// ends whenever akt_frage reaches a multiple of this value.
	/// </summary>
	public static int fragen_pro_runde = 0;

	/// <summary>
	/// Hit areas for the question screen: index 0 is the question, 1 to 4 the answer buttons.
	/// </summary>
	private static Rect[] rectFrage;
	/// <summary>
	/// Button number 1 to 4 on which answer a1, the correct one, is shown; Draw_Quiz_Frage swaps a1
	/// with the answer that would normally sit on that button.
	/// </summary>
	private static int quiz_zufall = 0;
	/// <summary>
	/// While show_correct_answer is true no further click is taken; show_correct_visible toggles
	/// every 0.3 s to pulse the result display on and off.
	/// </summary>
	private static bool show_correct_answer;
	private static float show_correct_timer;
	private static bool show_correct_visible;

	/// <summary>
	/// One entry per question: -1 not yet played, 0 wrong, 1 or more the points scored for a
	/// correct answer; Draw_Quiz_Auswertung and Draw_Quiz_Finale count entries of 1 or more as
	/// correct.
	/// </summary>
	public static int[] host_answer;
	public static int[] client_answer;

	/// <summary>
	/// my_answer is 1 for a correct and 0 for a wrong or timed-out answer, my_click the button
	/// pressed (0 after a timeout), my_punkte the score Next_Frage sends.
	/// </summary>
	public static int my_answer = 0;
	public static int my_click = 0;
	public static int my_punkte = 0;

	public static Texture2D bmpFalsch;
	public static Texture2D bmpRichtig1;
	public static Texture2D bmpRichtig2;
	public static Texture2D bmpBlanko;

	public static Texture2D bmpAnswerNeutral;
	public static Texture2D bmpAnswerCorrect;
	public static Texture2D bmpAnswerWrong;
	/// <summary>
	/// Alternates every 0.2 s while the result is visible, switching the correct button between the
	/// correct and neutral bitmaps.
	/// </summary>
	private static bool answer_blinken;
	private static float answer_blink_timer;

	private static Rect rectZeitbalken;
	public static Texture2D bmpZeitbalken;
	/// <summary>
	/// timerZeitbalken is the start time of the current question; save_timerZeitbalken and
	/// time_click_answer freeze the elapsed time when an answer is given, for scoring in Next_Frage
	/// and for the frozen tooth display in Draw_Zeitbalken.
	/// </summary>
	private static float timerZeitbalken = 0;
	private static float save_timerZeitbalken = 0;
	private static float time_click_answer = 0;
	/// <summary>
	/// 1 draws a bar that shrinks with the remaining time, 2 a row of one tooth per second;
	/// Init_Quiz_Frage always chooses 2.
	/// </summary>
	private static int typZeitbalken;

	/// <summary>
	/// Next time a clock tick may sound, so ticks play at most once per second.
	/// </summary>
	private static float next_clock_tick = 0;
	/// <summary>
	/// Set once the whistle has played for the first question of a round.
	/// </summary>
	private static bool start_pfiff = false;

	/// <summary>
	/// Correct answers counted afresh on every draw of the summary and finale screens.
	/// </summary>
	private static int host_richtig = 0;
	private static int client_richtig = 0;

	/// <summary>
	/// One open live game as listed by the server; Join_Open_Game sends its user_id as the game to
	/// join.
	/// </summary>
	[System.Serializable]
	public class c_open_game
	{
		public string user_id;
		public string user_name;
        public c_avatar avatar;
	}
	public static c_open_game[] t_open_game;

	///time
	private static float live_duell_start_timer;
	/// <summary>
	/// Next time the summary and finale screens poll get_game_status in live duels.
	/// </summary>
	private static float quiz_timer;
	/// <summary>
	/// Next check_revenge poll in the finale, once per second; revenge_action is sent with every
	/// poll and becomes 2 when the local player presses the revenge button.
	/// </summary>
	public static float revenge_timer = 0;
	public static bool revenge_enabled = false;
	public static int revenge_action = 0;
	/// <summary>
	/// The revenge countdown runs from revenge_cancel_start, two seconds after the finale opens, to
	/// revenge_cancel_timer ten seconds later, when the revenge controls are disabled.
	/// </summary>
	private static float revenge_cancel_start = 0;
	private static float revenge_cancel_timer = 0;

	/// <summary>
	/// One search result; isFriend marks names already in the friend list.
	/// </summary>
	public class c_search_name
	{
		public string name;
		public string id;
        public c_avatar avatar;
		public bool isFriend;
	}
	public static c_search_name[] t_search_name;

	/// <summary>
	/// One invitation duel between p1, used as host, and p2, used as client. p1_string and
	/// p2_string hold ';'-separated per-question values in the host_answer encoding. The akt_runde
	/// and akt_frage fields hold each player's progress. status holds one character per player,
	/// where 9 marks a player who gave up. zeigen, my_mode and delete are decided on this side for
	/// listing and the next step.
	/// </summary>
	public class c_invitation_game
	{
		public string game_id;
		public string p1;
		public string p2;
		public string p1_name;
		public string p2_name;
		public string p1_avatar_string;
		public string p2_avatar_string;
		public int p1_avatar_modus = 0;
		public int p2_avatar_modus = 0;
        public string p1_avatar_photo;
		public string p2_avatar_photo;
		public int p1_score;
		public int p2_score;
		public string p1_string;
		public string p2_string;
		public int p1_akt_runde;
		public int p2_akt_runde;
		public int p1_akt_frage;
		public int p2_akt_frage;
		public string status;
		public bool zeigen;
		public string my_mode;
        public c_avatar avatar;
		public int delete;
	}
	public static c_invitation_game[] t_invitation_game;
	/// <summary>
	/// Index into t_invitation_game of the game being resumed, set by Continue_Invitation_Game and
	/// read by Start_Invitation_Game.
	/// </summary>
	public static int select_invitation_game = 0;

	public static Texture2D flagGreen;
	public static Texture2D flagYellow;
	public static Texture2D flagRed;
	public static Texture2D flagFinale;

	private static float new_answer_timer;
	private static float question_blink_timer;
	private static int question_error;

	public class c_stat
	{
		public int typ; //0-normal 1-title
		public string info;
		public string wert;
	}
	/// <summary>
	/// Rows of the statistics box; Make_Stat_Box and the statistics dialog reset it, and t_stat_cnt
	/// counts the rows in use.
	/// </summary>
	public static c_stat[] t_stat;
	public static int t_stat_cnt;

	public class c_achievement
	{
		public bool unlocked;
		public string info;
		public string typ;
		public Texture2D bmp;
	}
	public static c_achievement[] t_achievement;

	//hs
	public class c_hs
	{
		public string name;
		public string punkte;
		public string datum;
        public c_avatar avatar;
	}
	/// <summary>
	/// High-score rows for the list named by hs_liste[hs_liste_zeiger]; Load_Highscores sets it to
	/// null before each request.
	/// </summary>
	public static c_hs[] t_hs;

	/// <summary>
	/// hs_liste names the lists the highscore screen cycles through, and only index 0 shows the
	/// player's own place from my_hs_place.
	/// </summary>
	public static int hs_akt_seite = 1;
	private static int hs_pro_seite = 16;
	public static int my_hs_place = 0;
	public static string[] hs_liste = {"quiz", "national", "liga_1", "liga_2"};
	public static int hs_liste_zeiger = 0;

	//stat
	public static c_avatar stat_avatar;
	public static int stat_correct;
	public static int stat_wrong; 
	public static int stat_won;
	public static int stat_lost;
	public static int stat_drawn;
	public static int stat_cancel;
	public static int stat_best_game;
	public static int stat_skill;
	public static string stat_skill_string;
	public static string stat_activity;
	public static int stat_activity_points;
	public static int stat_activity_steps;
	public static int stat_activity_percent;
	public static string stat_avatar_string;
	/// <summary>
	/// Skill value that Make_Stat_Box compares with stat_skill to choose a thumb up, down or level
	/// picture.
	/// </summary>
	public static int me_stat_old_skill = 0;
	public static int stat_perfect;
	public static string stat_wm_quiz;

	/// <summary>
	/// Text of the statistics box, cleared whenever a statistics screen or dialog opens.
	/// </summary>
	public static Rect rectStat;
	public static string txtStat;

	//Friends
	public class c_friend
	{
		public string user_id;
		public string user_name;
        public c_avatar avatar;
		public int delete;
	}
	/// <summary>
	/// Friend list; entries with delete == 2 are dropped when Save_Friend_List writes the list
	/// back.
	/// </summary>
	public static c_friend[] t_friend;

	//Marketing
	public class c_marketing
	{
		public string id;
		public string text;
		public string wahl;
		public string multi;
		public string save_select;
		public int must;
	}
	/// <summary>
	/// Survey pages. wahl holds the options separated by '#', and multi "0" allows only one choice.
	/// must 1 forbids moving on with nothing selected. save_select keeps the chosen options as
	/// "a;b;".
	/// </summary>
	public static c_marketing[] t_marketing;

	public class c_marketing_wahl
	{
		public string text;
		public bool select;
	}
	/// <summary>
	/// Options of the current survey page with their selection state, rebuilt by
	/// Init_Marketing_Seite.
	/// </summary>
	public static c_marketing_wahl[] t_marketing_wahl;

	/// <summary>
	/// Page index into t_marketing; Naechste_Marketing_Seite advances it.
	/// </summary>
	public static int marketing_seite = 0;
	/// <summary>
	/// Previously saved answers as entries separated by '@', each of the form id%choice1;choice2;,
	/// with spaces possibly written as %20.
	/// </summary>
	public static string marketing_save;
	public static string marketing_thema_umfrage;
	/// <summary>
	/// Survey detail sent with the request, and the step Marketing_Weiter takes after the last page
	/// (menu or save_user_profil).
	/// </summary>
	static string marketing_umfrage;
	static string marketing_danach;

	//Catalog
	public class c_catalog
	{
		public string id;
		public string title;
		public string text;
		public int active;
		public bool select;
	}
	public static c_catalog[] t_catalog;
	/// <summary>
	/// Stored by Init_Catalog; Update_Catalog returns to the menu without reading it.
	/// </summary>
	static string catalog_danach;

	/// <summary>
	/// Skill and activity texts for both players on the VS screen; Init_VS_Screen empties them so
	/// their labels stay untouched until they hold text.
	/// </summary>
	public static string host_skill_string = string.Empty;
	public static string client_skill_string = string.Empty;
	public static string host_activity_string = string.Empty;
	public static string client_activity_string = string.Empty;

	//Dialog
	public static bool anDialog = false;
	/// <summary>
	/// While anDialog is true, Update runs only the dialog and OnGUI draws it over the screen;
	/// typDialog is 1 for the cancel confirmation, 50 for another player's statistics and 100 for a
	/// help text.
	/// </summary>
	private static int typDialog = 0;
	private static string txtDialog;
	/// <summary>
	/// 1x1 texture of 80% black, created once by Init_Dialog.
	/// </summary>
	private static Texture2D bmpDunkel;
	private static Font fntDialog;

	/// <summary>
	/// my_avatar is the avatar being edited; host_avatar and client_avatar are rebuilt for every
	/// game from the *_avatar_string, *_avatar_modus and *_avatar_photo fields.
	/// </summary>
	public static c_avatar my_avatar;
	private static string akt_avatar_mode = string.Empty;
	public static c_avatar host_avatar;
	public static c_avatar client_avatar;


	// Aktuelle Frage F=Frage, Antwort1-4 im Array 1. = Richtige Antwort
	public class c_frage {
		public string f;
		public string a1;
		public string a2;
		public string a3;
		public string a4;
		public string spezial;
	}
	/// <summary>
	/// Questions of the current game indexed by akt_frage; Reset_Game sets it to null, which is
	/// what makes Update_Start_Quiz keep requesting questions.
	/// </summary>
	public static c_frage[] t_frage;

	///FUNCTIONS

	void Awake()
	{
		// Must come first: static screen methods start their requests with instance.StartCoroutine
		// and would fail while instance is null.
		instance = this;

		DEVICE_STRING = utils.Get_Device ();

		// On iOS, Android and web the SteamManager object, when present in the scene, is
		// deactivated.
		if(DEVICE_STRING == "ios" || DEVICE_STRING == "android" || DEVICE_STRING == "web")
		{
			GameObject steam_man = GameObject.Find("SteamManager");
			if(steam_man != null) steam_man.active = false;
		}

		Debug.Log ("DEVICE: "+DEVICE_STRING);

		//IAP
		if(version_typ == buy.full)
		{
			// The full edition counts as purchased without asking the store; the iap edition lets
			// MY_IAP.Check decide.
			MY_IAP.iap_purchased = true;
		}
		else
		{
			MY_IAP.Check ();
		}
	}

	// Use this for initialization
	void Start () 
	{
		// Star and finale textures loaded once for the whole session from Resources/fx.
		flagGreen = Resources.Load("fx/stern_gruen") as Texture2D;
		flagYellow = Resources.Load("fx/stern_gelb") as Texture2D;
		flagRed = Resources.Load("fx/stern_rot") as Texture2D;
		flagFinale = Resources.Load("fx/flag_finale") as Texture2D;

		// Order matters: LANG.Init_Language must run before Init_Service, because the service
		// request carries LANG.sel_language.
		utils.Get_Sound ();
		fx.Init ();
		AMSG.Init ();

		LANG.Init_Language ();

		Init_Service ();

		if(quiz_main.DEBUG_ON)
		{
			AMSG.Make("DEBUG_ON!", Color.red, 2.0f);
		}
	}

	/// <summary>
	/// Maps Application.platform to a device name and reports it with version_nr and the language
	/// to quiz_service.php; platforms not listed here report unknown.
	/// </summary>
	void Init_Service()
	{
		agui.Init_GUI_Config ("_init", 1);

		string my_device = string.Empty;
		switch (Application.platform) 
		{
		case RuntimePlatform.WindowsPlayer:
			my_device = "windows";
			break;
		case RuntimePlatform.WindowsWebPlayer:
			my_device = "web_windows";
			break;
		case RuntimePlatform.OSXWebPlayer:
			my_device = "web_osx";
			break;
		case RuntimePlatform.IPhonePlayer:
			my_device = "ios";
			break;
		case RuntimePlatform.Android:
			my_device = "android";
			break;
		case RuntimePlatform.OSXEditor:
			my_device = "editor_osx";
			break;
		case RuntimePlatform.WindowsEditor:
			my_device = "editor_windows";
			break;

		default:
			my_device = "unknown";
			break;
		}

		StartCoroutine (network.Send ("service", "quiz_service.php?version=" + version_nr + "&lang=" + LANG.sel_language + "&device="+my_device));
	}

	/// <summary>
	/// Entry into the visible flow: intro first when mit_intro is set, otherwise the login screen
	/// with the stored password kept.
	/// </summary>
	public static void Init_Start()
	{

		if(mit_intro)
		{
			Init_Intro ();
		}
		else
		{
			Init_Login (false);
		}
	}

	// Update is called once per frame
	void Update () 
	{

		// The i key shows platform, version and current game id for three seconds at any time.
		if (Input.GetKeyDown("i")) 
		{
			AMSG.Make ("System: "+my_platform.ToString()+" v"+version_nr+"  GAME_ID: "+game_id, Color.green, 2.0f);
		}
		
		if(DEBUG_ON)
		{
			// Debug only: b toggles the stored purchase so both the purchased and unpurchased menu
			// routes can be tried.
			if (Input.GetKeyDown("b")) 
			{
				if(MY_IAP.iap_purchased)
				{
					MY_IAP.Delete_Purchase();
					AMSG.Make ("IAP deleted", Color.red, 2.0f);
				}
				else
				{
					MY_IAP.Save_Purchase();
					AMSG.Make ("IAP purchased", Color.green, 2.0f);
				}
			}
		}

		// Editor only: t opens the VS screen with placeholder player names.
		if(Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor)
		{
			if (Input.GetKeyDown("t")) 
			{
				host_name = "player1";
				client_name = "player2";
				Init_VS_Screen ();
			}

			if(Input.GetKeyDown("m") && modus == 20)
			{
			}
		}

		// An open dialog freezes the screen underneath: only the dialog's clicks and agui.Update
		// run this frame.
		if(anDialog)
		{
			Update_Dialog ();
			agui.Update ();
			return;
		}

		// While an interstitial or the chat is shown, nothing else updates this frame, not even
		// agui.Update, utils.Update_FX or ARSS.Update.
		if(werbung.show_interstitial)
		{
			return;
		}

		if(ACHAT.chat_visible)
		{
			return;
		}

		// A running SingleModus replaces the modus switch entirely.
		if(SingleModus.single_mode > 0)
		{
			SingleModus.Update ();
		}
		else
		{

			// Every case calls the Update_ method of the screen whose Init_ method set this modus
			// value.
			switch (modus) 
			{
			case 1: //intro
				Update_Intro ();
				break;
			case 5: //WWW
				Update_WWW_Error ();
				break;
			case 10: //login
				Update_Login ();
				break;
			case 12: //forgot_pass
				Update_Forgot_Pass ();
				break;
			case 15: //anmeldung
				Update_Anmeldung ();
				break;
			case 20: //Menu
				Update_Menu ();
				break;
			case 21: //Menu Specials
				Update_Menu_Specials ();
				break;
			case 22: //Premium
				Update_Premium_Steam ();
				break;
			case 24: //marketing umfrage
				Update_Marketing ();
				break;
			case 26: //marketing catalog
				Update_Catalog ();
				break;
			case 30: //Einstellungen
				Update_Einstellungen ();
				break;
			case 31: //Erfolge
				Update_Erfolge ();
				break;
			case 32: //Statistiken
				Update_Statistiken ();
				break;
			case 34: //Highscores
				Update_Highscores ();
				break;
			case 36: //Achievements
				Update_Achievements ();
				break;
			case 40: //Konto
				Update_Konto ();
				break;
			case 41: //Konto PAssword
				Update_Konto_Passwort ();
				break;
			case 42: //Konto Profil
				Update_Konto_Profil ();
				break;
			case 430: //Avatar
				Update_Avatar ();
				break;
			case 431: //Avatar Photo
				Update_Avatar_Photo ();
				break;
			case 44: //Sound
				Update_Sound ();
				break;
			case 45: //IAP/
				Update_IAP ();
				break;
			case 46: //IAP_Code
				Update_IAP_Code ();
				break;
			case 48: //Sprache
				Update_Sprache ();
				break;
			case 49:
				Update_Hilfe ();
				break;
			case 50: //Live-Duell
				Update_Live_Duell_Menu ();
				break;
			case 51: //Live-Duell Start
				Update_Live_Duell_Start ();
				break;
			case 52: //Live-Duell Teilnahme
				Update_Live_Duell_Teilnahme ();
				break;
			case 53: //Random Match
				Update_Random_Match ();
				break;
			case 54:
				Update_Live_Event_Menu ();
				break;
			case 56: //Einladungs-Duell
				Update_Einladung_Menu ();
				break;
			case 57: //Einladungs-Duell start
				Update_Einladung_Start_Menu ();
				break;
			case 58: //Friend List
				Update_Friend_List ();
				break;
			case 59: //Search Name
				Update_Search_Name ();
				break;
			case 60: //Start-Quiz
				Update_Start_Quiz ();
				break;
			case 61:
				Update_Interstitial ();
				break;
			case 62: //VS
				Update_VS_Screen ();
				break;
			case 70: //Quiz-Frage
				Update_Quiz_Frage ();
				break;
			case 80: //Quiz-Auswertung
				Update_Quiz_Auswertung ();
				break;
			case 90: //Quiz-Finale
				Update_Quiz_Finale ();
				break;
			case 92: //Game-Statistik
				Update_Game_Statistik ();
				break;

			case 1000: //Test
				Update_Test ();
				break;
			}
		}

		// Shared per-frame work that runs after every screen except while a dialog, interstitial
		// or chat returned early.
		agui.Update ();
		utils.Update_FX ();
		fx.Update ();
		ARSS.Update ();
	}

	/// <summary>
	/// The drawing order decides layering: background first, then the active screen (SingleModus,
	/// else SHOW, else the modus switch), effects, the dialog, the chat and finally AMSG on top of
	/// everything.
	/// </summary>
	void OnGUI()
	{
		GUI.skin = guiSkin;

		fx.Draw_HG ();

		if(SingleModus.single_mode > 0)
		{
			SingleModus.Draw();
		}
		else
		{

			if(SHOW.show_mode > 0)
			{
				SHOW.Draw();
			}
			else
			{

				switch (modus) 
				{

				case 1: //intro
					Draw_Intro ();
					break;
				case 5: //WWW
					Draw_WWW_Error ();
					break;
				case 10: //login
					Draw_Login ();
					break;
				case 12: //forgot_pass
					Draw_Forgot_Pass ();
					break;
				case 15: //anmeldung
					Draw_Anmeldung ();
					break;
				case 20: //Menu
					Draw_Menu ();
					break;
				case 21: //Menu Specials
					Draw_Menu_Specials ();
					break;
				case 22: //Premium
					Draw_Premium_Steam ();
					break;
				case 24: //marketing umfrage
					Draw_Marketing ();
					break;
				case 26: //marketing catalog
					Draw_Catalog ();
					break;
				case 30: //Einstellungen
					Draw_Einstellungen ();
					break;
				case 31: //Erfolge
					Draw_Erfolge ();
					break;
				case 32: //Statistiken
					Draw_Statistiken ();
					break;
				case 34: //Highscores
					Draw_Highscores ();
					break;
				case 36: //Achievements
					Draw_Achievements ();
					break;
				case 40: //Konto
					Draw_Konto ();
					break;
				case 41: //Konto Passwort
					Draw_Konto_Passwort ();
					break;
				case 42: //Konto Profil
					Draw_Konto_Profil ();
					break;
				case 430: //Avatar
					Draw_Avatar ();
					break;
				case 431: //Avatar Photo
					Draw_Avatar_Photo ();
					break;
				case 44: //Sound
					Draw_Sound ();
					break;
				case 45: //IAP
					Draw_IAP ();
					break;
				case 46: //IAP_Code
					Draw_IAP_Code ();
					break;

				case 48: //Sprache
					Draw_Sprache ();
					break;
				case 49: //Hilfe
					Draw_Hilfe ();
					break;
				case 50: //Live-Duell
					Draw_Live_Duell_Menu ();
					break;
				case 51: //Live-Duell Start
					Draw_Live_Duell_Start ();
					break;
				case 52: //Live-Duell Teilnahme
					Draw_Live_Duell_Teilnahme ();
					break;
				case 53: //Random Match
					Draw_Random_Match ();
					break;
				case 54: //Events
					Draw_Live_Event_Menu ();
					break;
				case 56: //Einladungs-Duell
					Draw_Einladung_Menu ();
					break;
				case 57: //Einladungs-Duell Start
					Draw_Einladung_Start_Menu ();
					break;
				case 58: //Friend List
					Draw_Friend_List ();
					break;
				case 59: //Search Name
					Draw_Search_Name ();
					break;
				case 60: //Start-Quiz
					Draw_Start_Quiz ();
					break;
				case 61:
					Draw_Interstitial ();
					break;
				case 62: //VS-Screens
					Draw_VS_Screen ();
					break;
				case 70: //Quiz-Frage
					Draw_Quiz_Frage ();
					break;
				case 80: //Quiz-Auswertung
					Draw_Quiz_Auswertung ();
					break;
				case 90: //Quiz-Finale
					Draw_Quiz_Finale ();
					break;
				case 92: //Game-Statistik
					Draw_Game_Statistik ();
					break;

				case 1000: //Test
					Draw_Test ();
					break;
				}
		}
		}

		utils.Draw_FX ();
		fx.Draw ();
		ARSS.Draw ();

		// Drawn after the screen so the dialog covers it.
		if(anDialog)
		{
			Draw_Dialog ();
		}

		if(ACHAT.chat_an)
		{
			ACHAT.Draw_Chat();
		}

		AMSG.Draw ();
	}

	/// <summary>
	/// Draws agui.config_datei in red on a strip along the bottom that is 3% of the screen high,
	/// e.g. 30 px with a 15 px font on a 1000 px screen. It forces GUI.depth to -1 while drawing
	/// and restores the old depth afterwards. bmpHGBlanko is only created in Init_Login.
	/// </summary>
	private void Draw_Config_Info()
	{
		int save_depth = GUI.depth;
		GUI.depth = -1;

		float hoehe = Screen.height*0.03f;
		rectHGBlanko = new Rect(0, Screen.height-hoehe, Screen.width, hoehe);
		if(bmpHGBlanko != null) GUI.DrawTexture(rectHGBlanko, bmpHGBlanko);
		GUI.skin.label.font = fntDialog;
		GUI.skin.label.alignment = TextAnchor.MiddleCenter;
		GUI.skin.label.fontSize = (int) (hoehe*0.5f);
		GUI.skin.label.normal.textColor = Color.red;
		GUI.Label (rectHGBlanko, agui.config_datei);

		GUI.depth = save_depth;
	}

	/// <summary>
	/// Test screen with the _test layout under modus 1000; clicks on it do nothing.
	/// </summary>
	static void Init_Test()
	{
		agui.Init_GUI_Config ("_test", 1);
		modus = 1000;
	}

	void Update_Test()
	{

		if(Input.GetMouseButtonDown(0))
		{
		}
	}

	private void Draw_Test()
	{
		agui.Draw ();
	}

	/// <summary>
	/// Starts the intro at the first image.
	/// </summary>
	static void Init_Intro()
	{
		intro_zeiger = 0;
		Make_Intro ();
		modus = 1;
	}

	/// <summary>
	/// Moves on one image every three seconds; after the last image it opens the login, which with
	/// the single entry in intro_bild happens after three seconds.
	/// </summary>
	void Update_Intro()
	{
		if (Time.time > intro_timer) 
		{
			if(intro_zeiger < intro_bild.Length-1)
			{
				intro_zeiger++;
				Make_Intro();
			}
			else
			{
				Init_Login (false);
			}
		}
	}

	private void Draw_Intro()
	{
		if (bmpHG != null) GUI.DrawTexture (rectHG, bmpHG);
	}

	/// <summary>
	/// Loads the current intro image full screen, sets the camera colour for that index and
	/// schedules the next step three seconds ahead.
	/// </summary>
	static void Make_Intro()
	{
		bmpHG = Resources.Load ("werbung/"+intro_bild[intro_zeiger]) as Texture2D;
		rectHG = utils.Make_FullScreen (bmpHG);
		Camera.main.backgroundColor = intro_bg_color[intro_zeiger];
		intro_timer = Time.time + 3.0f;
	}

	//DIALOG
	public static void Init_Dialog(int dialog_typ, string data = "")
	{
		if(quiz_main.DEBUG_ON) Debug.Log("Init_Dialog() "+dialog_typ+" "+data);

		// Type 1 asks whether to cancel the running game. Type 50 shows the statistics of the user
		// named in data and requests them with get_stat_other. Type 100 loads help text from
		// _LOCA/<lang_pfad>/help/<data>; when that resource is missing it returns before anDialog
		// is set, so no dialog opens.
		switch (dialog_typ) 
		{
		case 1:
			agui.Init_GUI_Config ("_dialog_cancel_ok", 2);
			txtDialog = LANG._LOCA ("lang_dialog_cancel_game");
			break;
		case 50:
			agui.Init_GUI_Config ("_statistics", 2);
			txtStat = string.Empty;
			t_stat = new c_stat[0];
			txtDialog = LANG._LOCA("lang_statistics")+"      "+data;
			agui.SetText("label_statistik", txtDialog);
			instance.StartCoroutine(network.Send ("get_stat_other", "quiz_stat.php?mode=get_user_stat&user_name="+data+"&lang="+LANG.sel_language));
			break;
		case 100:
			if(quiz_main.DEBUG_ON) Debug.Log("Load Helpfile: _LOCA/"+LANG.lang_pfad+"/help/"+data);
			TextAsset my_help = Resources.Load("_LOCA/"+LANG.lang_pfad+"/help/"+data) as TextAsset;
			if(my_help != null)
			{
				agui.Init_GUI_Config ("_dialog_help", 2);
				txtDialog = my_help.text;
			}
			else 
			{
				return;
			}
			break;
		}

		// The font is loaded on every call; the dark backdrop is only created the first time.
		fntDialog = Resources.Load("fonts/KBold") as Font;
		if (bmpDunkel == null)
		{
			bmpDunkel = new Texture2D (1, 1);
			bmpDunkel.SetPixel (0, 0, new Color (0.0f, 0.0f, 0.0f, 0.8f));
			bmpDunkel.Apply ();
		}

		// Setting anDialog last means a help file that fails to load never leaves a half-built
		// dialog open.
		typDialog = dialog_typ;
		anDialog = true;
	}

	/// <summary>
	/// Handles dialog clicks; Update calls it instead of the screen while anDialog is true.
	/// </summary>
	void Update_Dialog()
	{
		if(Input.GetMouseButtonDown(0))
		{

			switch (typDialog) 
			{
			// On the cancel dialog the button_dialog_ok rect confirms. The pending Next_Frage
			// invoke is cancelled so an answered question does not advance after leaving. Control
			// then leaves by game kind: SingleModus back to its map, SHOW out to the menu, live
			// duels send cancel_game, and invitation duels return to their list.
			case 1: //dialog_ok
				if (utils.MausRect (agui.GetRect ("button_dialog_ok"))) 
				{
					if(DEBUG_ON) Debug.Log("BUTTON_CANCEL");
					Close_Dialog ();
					CancelInvoke("Next_Frage");

					if(SingleModus.single_mode > 0)
					{
						SingleModus.Init_MAP_Quiz();
					}
					else
					{

						if(SHOW.show_mode > 0)
						{
							SHOW.Exit_Show();
							Init_Menu();
						}
						else if(game_typ == 1)
						{
							StartCoroutine(network.Send ("cancel_game", "quiz_game.php?mode=cancel_game&user_id="+user_id+"&game_id="+game_id));
							Init_Menu ();
						}
						else if(game_typ == 2)
						{
							Init_Einladung_Menu();
						}
					}
				}
				// The other button only closes the dialog and the game goes on.
				if (utils.MausRect (agui.GetRect ("button_dialog_cancel"))) 
				{
					if(DEBUG_ON) Debug.Log("BUTTON_OK");
					Close_Dialog ();
				}
				break;
			case 50:
				if (utils.MausRect (agui.GetRect ("button_ok"))) 
				{
					utils.Init_FX ();
					Close_Dialog ();
				}
				break;
			case 100:
				if (utils.MausRect (agui.GetRect ("button_dialog_ok"))) 
				{
					if(DEBUG_ON) Debug.Log("BUTTON_OK");
					Close_Dialog ();
				}
				break;
			}

		}

	}

	/// <summary>
	/// Draws the dialog layout over the screen and fills its texts every pass, since the stats text
	/// can arrive after the dialog opened.
	/// </summary>
	private void Draw_Dialog()
	{
		agui.DrawOverlay ();

		switch (typDialog) 
		{
		case 1:
			agui.SetText("label_text", txtDialog);
			break;

		case 50:

			//avatar
			if(stat_avatar != null)
			{
				stat_avatar.Draw(agui.GetRect ("img_avatar"));
			}
			
			agui.SetText("label_activity", LANG._LOCA("lang_stat_activity")+" : "+stat_activity);
			agui.SetText("label_skill", LANG._LOCA("lang_stat_skill")+" : "+stat_skill_string);

			break;

		case 100:

			agui.SetText ("text_help", txtDialog);

			break;
		}
	}

	/// <summary>
	/// Destroys the layer 2 layout elements and clears anDialog; Init_VS_Screen and Init_Quiz_Frage
	/// also call it so that no dialog stays open when a game screen starts.
	/// </summary>
	static void Close_Dialog()
	{
		agui.Destroy_Elemente(2);
		anDialog = false;

		switch (typDialog) 
		{
		case 50:
			break;
		}
	}
	//DIALOG END

	public static void Init_WWW_Error()
	{
		// Connection error screen offering a retry; it stays until a retry succeeds or the app
		// quits.
		modus = 5;
		agui.Init_GUI_Config ("_www_error", 1);
		agui.SetText ("label_text", LANG._LOCA ("lang_no_connection")+"\n"+LANG._LOCA ("lang_retry"));

		// On iPhone the quit option is disabled, leaving only the retry.
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			agui.Disable("button_cancel");
		}
	}

	void Update_WWW_Error()
	{
		if(Input.GetKeyDown("escape"))
		{
			Application.Quit();
		}
		
		if(Input.GetMouseButtonDown(0))
		{
			if (utils.MausRect (agui.GetRect ("button_ok"))) 
			{
				utils.Init_FX ();
				if(DEBUG_ON) Debug.Log("*** REPEAT WWW! ***");
				// Retry resends exactly the last request recorded by network in www_last_modus and
				// www_last_data.
				StartCoroutine (network.Send (network.www_last_modus, network.www_last_data));
			}
			if (utils.MausRect (agui.GetRect ("button_cancel"))) 
			{
				utils.Init_FX ();
				if(DEBUG_ON) Debug.Log("*** QUIT! ***");
				Application.Quit();
			}
		}
	}

	private static void Draw_WWW_Error()
	{
		agui.Draw ();
	}

	public static void Init_Login(bool reset_pass = false)
	{

		modus = 10;

		//debug
		bmpHGBlanko = new Texture2D (1, 1);
		// Black 1x1 texture that Draw_Config_Info uses as the strip behind its text.
		bmpHGBlanko.SetPixel (0, 0, Color.black);
		bmpHGBlanko.Apply ();

		agui.Init_GUI_Config ("_login", 1);
		USERTRACK.TrackData("liveduell.home");

		// Fields are refilled from PlayerPrefs; reset_pass empties the password so it must be
		// typed again.
		input_login = PlayerPrefs.GetString("input_login", string.Empty);
		input_pass = PlayerPrefs.GetString("input_pass", string.Empty);

		if(reset_pass)
		{
			input_pass = string.Empty;
		}

		if(DEBUG_ON) Debug.Log("Init_Login() "+bmpHG);

		// Any keyboard left open on another screen stops feeding fields here.
		my_keyboard_string = string.Empty;
	}

	void Update_Login()
	{
		if(Input.GetKeyDown("escape"))
		{
			Application.Quit();
		}

		if(Input.GetMouseButtonDown(0))
		{
			// Keeps the login name in PlayerPrefs and deletes any stored password key before the
			// login request is sent.
			if (utils.MausRect (agui.GetRect ("button_start"))) 
			{
				if(DEBUG_ON) Debug.Log("Start "+input_login+" "+utils.Scramble(input_pass));
				PlayerPrefs.SetString("input_login", input_login);
				PlayerPrefs.DeleteKey("input_pass");
				utils.Init_FX ();
				StartCoroutine(network.Send ("login", "quiz_login.php?mode=login&user="+input_login+"&pass="+input_pass));
			}
			
			if (utils.MausRect (agui.GetRect ("button_forgot_pass"))) 
			{
				utils.Init_FX ();
				Init_Forgot_Pass ();
			}
			
			if (utils.MausRect (agui.GetRect ("button_register"))) 
			{
				utils.Init_FX ();
				Init_Anmeldung(1, true);
			}

			if (utils.MausRect (agui.GetRect ("button_quit"))) 
			{
				Application.Quit();
			}
		}

	}

	/// <summary>
	/// On iPhone and Android each input is a button that opens a URL-type TouchScreenKeyboard, with
	/// the password keyboard masked by *. While the keyboard is visible its text is copied on every
	/// GUI pass into the field named by my_keyboard_string. Other platforms use plain TextField and
	/// PasswordField controls.
	/// </summary>
	private void Draw_Login()
	{
		agui.Draw ();

		if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
		{
			GUI.skin.button.normal.textColor = agui.GetColor ("input_login");
			GUI.skin.button.font = agui.GetFont ("input_login");
			GUI.skin.button.fontSize = agui.GetFontSize ("input_login");
			if(GUI.Button(agui.GetRectBorder ("input_login"), input_login))
			{
				my_keyboard = TouchScreenKeyboard.Open(input_login, TouchScreenKeyboardType.URL, false, false);
				my_keyboard_string = "input_login";
				if(DEBUG_ON) Debug.Log("my_keyboard = true;");
			}

			if(TouchScreenKeyboard.visible && (my_keyboard_string == "input_login"))
			{
				input_login = my_keyboard.text;
				if(DEBUG_ON) Debug.Log("input_login: "+input_login);
			}

			GUI.skin.button.normal.textColor = agui.GetColor ("input_pass");
			GUI.skin.button.font = agui.GetFont ("input_pass");
			GUI.skin.button.fontSize = agui.GetFontSize ("input_pass");
			// The password button shows utils.Scramble(input_pass) rather than the typed text.
			if(GUI.Button(agui.GetRectBorder ("input_pass"), utils.Scramble(input_pass)))
			{
				my_keyboard = TouchScreenKeyboard.Open(input_pass, TouchScreenKeyboardType.URL, false, false, true, false, "*");
				my_keyboard_string = "input_pass";
				if(DEBUG_ON) Debug.Log("my_keyboard = true;");
			}
			
			if(TouchScreenKeyboard.visible && (my_keyboard_string == "input_pass"))
			{
				input_pass = my_keyboard.text;
				if(DEBUG_ON) Debug.Log("input_pass: "+utils.Scramble(input_pass));
			}


		}
		else
		{
			GUI.skin.textField.normal.textColor = agui.GetColor ("input_login");
			GUI.skin.textField.font = agui.GetFont ("input_login");
			GUI.skin.textField.fontSize = agui.GetFontSize ("input_login");
			input_login = GUI.TextField (agui.GetRectBorder ("input_login"), input_login);
			GUI.skin.textField.normal.textColor = agui.GetColor ("input_pass");
			GUI.skin.textField.font = agui.GetFont ("input_pass");
			GUI.skin.textField.fontSize = agui.GetFontSize ("input_pass");
			input_pass = GUI.PasswordField (agui.GetRectBorder ("input_pass"), input_pass, "*" [0]);
		}
	}

	/// <summary>
	/// Forgot-password screen in its first phase, with no code entered yet.
	/// </summary>
	static void Init_Forgot_Pass()
	{
		modus = 12;
		agui.Init_GUI_Config ("_forgot_pass", 1);
		agui.SetText("label_name", LANG._LOCA ("lang_enter_mail_for_code"));
		code_sent_per_mail = false;
		input_code = string.Empty;
	}

	void Update_Forgot_Pass()
	{
		if(Input.GetMouseButtonDown(0))
		{
			if (utils.MausRect (agui.GetRect ("button_action"))) 
			{
				utils.Init_FX ();
				// Two phases on one button: with no code typed it asks the server to mail a code
				// for the name and address, and once a code is typed it sends verify_code.
				if(input_code == string.Empty)
				{
					if(DEBUG_ON) Debug.Log("Code per Mail anfordern");
					StartCoroutine(network.Send ("forgot_pass", "quiz_login.php?mode=forgot_pass&user="+input_login+"&from="+input_mail1+"&lang="+LANG.sel_language));
				}
				
				else
				{
					if(DEBUG_ON) Debug.Log("Code ueberpruefen");
					StartCoroutine(network.Send ("verify_code", "quiz_login.php?mode=verify_code&user="+input_login+"&from="+input_mail1+"&lang="+LANG.sel_language+"&code="+input_code));
				}
			}
			
			if (utils.MausRect (agui.GetRect ("button_cancel"))) 
			{
				utils.Init_FX ();
				Init_Login(false);
			}
		}
	}

	/// <summary>
	/// Before code_sent_per_mail is true, name and mail are editable and the code fields hidden;
	/// afterwards name and mail are shown as labels and the code field, limited to 8 characters,
	/// appears.
	/// </summary>
	private void Draw_Forgot_Pass()
	{
		agui.Draw ();

		if(!code_sent_per_mail)
		{
			agui.SetText("button_action", LANG._LOCA ("lang_get_code_via_mail"));
			agui.Disable("label_code");
			agui.Disable("input_code");
			agui.Disable("label_enter_code");

			GUI.skin.textField.normal.textColor = agui.GetColor ("input_name");
			GUI.skin.textField.font = agui.GetFont ("input_name"); 
			GUI.skin.textField.fontSize = agui.GetFontSize ("input_name"); 
			input_login = GUI.TextField (agui.GetRectBorder ("input_name"), input_login);
			
			GUI.skin.textField.normal.textColor = agui.GetColor ("input_mail");
			GUI.skin.textField.font = agui.GetFont ("input_mail"); 
			GUI.skin.textField.fontSize = agui.GetFontSize ("input_mail"); 
			input_mail1 = GUI.TextField (agui.GetRectBorder ("input_mail"), input_mail1);
		}
		else
		{
			agui.SetText("button_action", LANG._LOCA ("lang_check_code"));
			agui.Enable("label_code");
			agui.Enable("input_code");			
			agui.Enable("label_enter_code");

			GUI.skin.label.normal.textColor = agui.GetColor ("input_name");
			GUI.skin.label.font = agui.GetFont ("input_name"); 
			GUI.skin.label.fontSize = agui.GetFontSize ("input_name"); 
			GUI.Label (agui.GetRectBorder ("input_name"), input_login);
			
			GUI.skin.label.normal.textColor = agui.GetColor ("input_mail");
			GUI.skin.label.font = agui.GetFont ("input_mail"); 
			GUI.skin.label.fontSize = agui.GetFontSize ("input_mail"); 
			GUI.Label (agui.GetRectBorder ("input_mail"), input_mail1);

			GUI.skin.textField.normal.textColor = agui.GetColor ("input_code");
			GUI.skin.textField.font = agui.GetFont ("input_pass"); 
			GUI.skin.textField.fontSize = agui.GetFontSize ("input_pass"); 

			input_code = GUI.TextField (agui.GetRectBorder ("input_code"), input_code, 8);
		}
	}

	/// <summary>
	/// seite picks the layout _registration_1 or _registration_2; mit_reset clears both password
	/// fields, while moving between pages keeps them.
	/// </summary>
	void Init_Anmeldung(int seite, bool mit_reset)
	{
		if(DEBUG_ON) Debug.Log("Init_Anmeldung()");

		modus = 15;
		anmeldung_seite = seite;

		agui.Init_GUI_Config ("_registration_"+seite, 1);

		if(mit_reset)
		{
			input_pass = string.Empty;
			input_pass_check = string.Empty;
		}
		// Placeholder text that the register button replaces with the result of its checks.
		txtAnmeldung = "Gib die Daten ein";

		// Preselects the male button in the layout; input_gender only changes when a gender button
		// is clicked.
		agui.Select("button_gender_male");

		my_keyboard_string = string.Empty;

	}

	void Update_Anmeldung()
	{
		if(Input.GetMouseButtonDown(0))
		{
			if (utils.MausRect (agui.GetRect ("button_registration"))) 
			{
				if(DEBUG_ON) Debug.Log("Registrieren");
				utils.Init_FX ();

				bool all_clear = true;

				// Checks run in this order and each failure overwrites txtAnmeldung, so the
				// message shown is the last that failed. For example, login "ab" with password "x"
				// fails the name length and then the password length, and only
				// lang_error_length_pass appears. The name must be 5 to 18 allowed characters, the
				// password 5 to 12, and both mails must match.
				txtAnmeldung = string.Empty;

				if(!Korrekte_Zeichen(input_login))
				{
					all_clear = false;
					txtAnmeldung = LANG._LOCA("lang_error_use_numbers_letters");
				}

				if(input_pass != input_pass_check)
				{
					all_clear = false;
					txtAnmeldung = LANG._LOCA("lang_error_pass_not_equal");
				}
				if(input_mail1 != input_mail2)
				{
					all_clear = false;
					txtAnmeldung = LANG._LOCA("lang_error_mail");
				}
				if(input_login == string.Empty)
				{
					all_clear = false;
					txtAnmeldung = LANG._LOCA("lang_error_must_enter_name");
				}
				if(input_login.Length < 5 || input_login.Length > 18)
				{
					all_clear = false;
					txtAnmeldung = LANG._LOCA ("lang_error_length_name");
				}
				if(input_pass == string.Empty)
				{
					all_clear = false;
					txtAnmeldung = LANG._LOCA("lang_enter_pass");
				}
				if(!Korrekte_Zeichen(input_pass))
				{
					all_clear = false;
					txtAnmeldung = LANG._LOCA("lang_error_use_numbers_letters");
				}
				if(input_pass.Length < 5 || input_pass.Length > 12)
				{
					all_clear = false;
					txtAnmeldung = LANG._LOCA ("lang_error_length_pass");
				}
				
				if(txtAnmeldung != string.Empty)
				{
					AMSG.Make (txtAnmeldung, Color.red, 2.0f);
				}

				// Nothing is sent unless every check passed.
				if(all_clear)
				{
					StartCoroutine (network.Send ("register", "quiz_login.php?mode=register&user="+input_login+"&pass="+input_pass+"&mail="+input_mail1+"&birth="+input_birth_year+"&gender="+input_gender));
				}

			}
			
			if (utils.MausRect (agui.GetRect ("button_continue"))) 
			{
				if(DEBUG_ON) Debug.Log("Anmeldung naechste Seite");
				utils.Init_FX ();

				// Continue only leads from page 1 to page 2; on page 2 the button does nothing.
				if(anmeldung_seite == 1)
				{
					Init_Anmeldung(2, false);
				}
			}
			if (utils.MausRect (agui.GetRect ("button_cancel"))) 
			{
				if(DEBUG_ON) Debug.Log("Abbruch");
				utils.Init_FX ();

				// Cancel on page 1 returns to login, on page 2 back to page 1 with the typed
				// values kept.
				if(anmeldung_seite == 1)
				{
					Init_Login(false);
				}
				if(anmeldung_seite == 2)
				{
					Init_Anmeldung(1, false);
				}
			}

			if (utils.MausRect (agui.GetRect ("button_gender_male"))) 
			{
				agui.Select("button_gender_male");
				input_gender = "male";
			}

			if (utils.MausRect (agui.GetRect ("button_gender_female"))) 
			{
				agui.Select("button_gender_female");
				input_gender = "female";
			}
		}
		

	}

	/// <summary>
	/// Name and password inputs follow the same touch keyboard or text field split as Draw_Login.
	/// </summary>
	private void Draw_Anmeldung()
	{
		agui.Draw ();

		if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
		{
			GUI.skin.button.normal.textColor = agui.GetColor ("input_name");
			GUI.skin.button.font = agui.GetFont ("input_name");
			GUI.skin.button.fontSize = agui.GetFontSize ("input_name");
			if(GUI.Button(agui.GetRectBorder ("input_name"), input_login))
			{
				my_keyboard = TouchScreenKeyboard.Open(input_login, TouchScreenKeyboardType.URL, false, false, false);
				my_keyboard_string = "input_name";
				if(DEBUG_ON) Debug.Log("my_keyboard = true;");
			}
			
			if(TouchScreenKeyboard.visible && (my_keyboard_string == "input_name"))
			{
				input_login = my_keyboard.text;
				if(DEBUG_ON) Debug.Log("input_pass1: "+utils.Scramble(input_pass));
			}
			
			GUI.skin.button.normal.textColor = agui.GetColor ("input_pass1");
			GUI.skin.button.font = agui.GetFont ("input_pass1");
			GUI.skin.button.fontSize = agui.GetFontSize ("input_pass1");
			if(GUI.Button(agui.GetRectBorder ("input_pass1"), utils.Scramble(input_pass)))
			{
				my_keyboard = TouchScreenKeyboard.Open(input_pass, TouchScreenKeyboardType.URL, false, false, true, false, "*");
				my_keyboard_string = "input_pass1";
				if(DEBUG_ON) Debug.Log("my_keyboard = true;");
			}
			
			if(TouchScreenKeyboard.visible && (my_keyboard_string == "input_pass1"))
			{
				input_pass = my_keyboard.text;
				if(DEBUG_ON) Debug.Log("input_pass1: "+utils.Scramble(input_pass));
			}

			GUI.skin.button.normal.textColor = agui.GetColor ("input_pass2");
			GUI.skin.button.font = agui.GetFont ("input_pass2");
			GUI.skin.button.fontSize = agui.GetFontSize ("input_pass2");
			if(GUI.Button(agui.GetRectBorder ("input_pass2"), utils.Scramble(input_pass_check)))
			{
				my_keyboard = TouchScreenKeyboard.Open(input_pass_check, TouchScreenKeyboardType.URL, false, false, true, false, "*");
				my_keyboard_string = "input_pass2";
				if(DEBUG_ON) Debug.Log("my_keyboard = true;");
			}
			
			if(TouchScreenKeyboard.visible && (my_keyboard_string == "input_pass2"))
			{
				input_pass_check = my_keyboard.text;
				if(DEBUG_ON) Debug.Log("input_pass_check: "+utils.Scramble(input_pass_check));
			}



		}
		else
		{
			
			GUI.skin.textField.normal.textColor = agui.GetColor ("input_name");
			GUI.skin.textField.font = agui.GetFont ("input_name"); 
			GUI.skin.textField.fontSize = agui.GetFontSize ("input_name"); 
			input_login = GUI.TextField(agui.GetRectBorder ("input_name"), input_login);
			GUI.skin.textField.normal.textColor = agui.GetColor ("input_pass1");
			GUI.skin.textField.font = agui.GetFont ("input_pass1"); 
			GUI.skin.textField.fontSize = agui.GetFontSize ("input_pass1"); 
			input_pass = GUI.PasswordField(agui.GetRectBorder ("input_pass1"), input_pass, "*" [0]);
			GUI.skin.textField.normal.textColor = agui.GetColor ("input_pass2");
			GUI.skin.textField.font = agui.GetFont ("input_pass2"); 
			GUI.skin.textField.fontSize = agui.GetFontSize ("input_pass2"); 
			input_pass_check = GUI.PasswordField(agui.GetRectBorder ("input_pass2"), input_pass_check, "*" [0]);

		}

		// Mail and birth year fields are plain text fields on every platform; the birth year is
		// capped at 4 characters.
		GUI.skin.textField.normal.textColor = agui.GetColor ("input_mail1");
		GUI.skin.textField.font = agui.GetFont ("input_mail1"); 
		GUI.skin.textField.fontSize = agui.GetFontSize ("input_mail1"); 
		input_mail1 = GUI.TextField(agui.GetRectBorder ("input_mail1"), input_mail1);
		GUI.skin.textField.normal.textColor = agui.GetColor ("input_mail2");
		GUI.skin.textField.font = agui.GetFont ("input_mail2"); 
		GUI.skin.textField.fontSize = agui.GetFontSize ("input_mail2"); 
		input_mail2 = GUI.TextField(agui.GetRectBorder ("input_mail2"), input_mail2);
		GUI.skin.textField.normal.textColor = agui.GetColor ("input_birth_year");
		GUI.skin.textField.font = agui.GetFont ("input_birth_year"); 
		GUI.skin.textField.fontSize = agui.GetFontSize ("input_birth_year"); 
		input_birth_year = GUI.TextField(agui.GetRectBorder ("input_birth_year"), input_birth_year, 4);
	}

	/// <summary>
	/// Accepts only integers strictly between 1900 and 2100: "1985" passes, while "1900" and "abc"
	/// fail, the latter because int.Parse throws and the exception is caught.
	/// </summary>
	static bool Check_Birth_Year(string was)
	{
		bool is_korrekt = false;
		
		try
		{
			int jahr = int.Parse(was);
			if(jahr>1900 && jahr<2100)
			{
				is_korrekt=true;
			}
			else
			{
				is_korrekt=false;
			}
		}
		catch(System.Exception)
		{
			is_korrekt=false;
		}
		
		return is_korrekt;
	}

	/// <summary>
	/// True when every character appears in the allowed set of ASCII letters, digits, space,
	/// hyphen, underscore, the German umlauts and ß, so "Max_1" passes and "max@1" fails at '@'. An
	/// empty string passes, which is why callers check emptiness separately.
	/// </summary>
	static bool Korrekte_Zeichen(string was)
	{
		bool is_korrekt = true;
		
		string korrekt = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ 0123456789-_äöüÄÖÜß";
		
		for(int x=0; x<was.Length; x++)
		{
			string zeichen = was.Substring(x, 1);
			bool gefunden = false;
			for(int k=0; k<korrekt.Length; k++)
			{
				if(korrekt.Substring(k, 1) == zeichen)
				{
					gefunden = true;
					break;
				}
			}
			if(gefunden==false)
			{
				is_korrekt = false;
				break;
			}
			
		}
		
		return is_korrekt;
	}

	static bool Check_Mail(string was)
	{
		bool is_korrekt = true;

		if(was.IndexOf("@") < 0)
			is_korrekt = false;
		if(was.IndexOf(".") < 0)
			is_korrekt = false;

		return is_korrekt;
	}

	public static void Init_Menu()
	{
		if(DEBUG_ON) Debug.Log("Init_Menu()");

		// Main menu; entering it also refreshes the language setting, friend list, invitation
		// games and profile check on the server.
		modus = 20;
		
		agui.Init_GUI_Config ("_main_menu", 1);

		USERTRACK.TrackData("liveduell.menu");

		utils.Klang ("menu");

		instance.StartCoroutine(network.Send ("set_lang", "quiz_user.php?mode=set_lang&user="+input_login+"&pass="+input_pass+"&lang="+LANG.sel_language));
		instance.StartCoroutine(network.Send ("get_list_friends", "quiz_user.php?mode=get_list_friends&user="+input_login+"&pass="+input_pass));
		// The invitation list fetched here feeds the sticker count that Draw_Menu shows over the
		// invite button.
		instance.StartCoroutine(network.Send ("list_invitation_games", "quiz_connect.php?mode=list_invitation_games&user_id="+user_id+"&user_name="+input_login));
		instance.StartCoroutine(network.Send ("check_profile", "quiz_user.php?mode=check_profile&user="+input_login+"&pass="+input_pass));

		//achievements
		ACHIEV.Init_Check_Achievements();
	}

	void Update_Menu()
	{
		if(Input.GetKeyDown("escape"))
		{
			Application.Quit();
		}

		if(Input.GetMouseButtonDown(0))
		{
			if (utils.MausRect (agui.GetRect ("button_duell"))) 
			{
				utils.Init_FX ();

				ARSS.Show(false);
				Init_Live_Duell_Menu ();
			}
			
			if (utils.MausRect (agui.GetRect ("button_invite"))) 
			{
				utils.Init_FX ();
				ARSS.Show(false);

				// Invite route: on Android and iOS an unpurchased user goes to the purchase screen
				// and a purchased one to the invitation menu; on other platforms the web iap
				// edition goes to the premium page and everything else to the invitation menu.
				if(my_platform == platform.android || my_platform == platform.ios)
				{
					if(!MY_IAP.iap_purchased)
					{
						Init_IAP("menu");
					}
					else
					{

						if(my_platform == platform.web && version_typ == buy.iap)
						{
							Init_Premium_Steam();
						}
						else
						{
							Init_Einladung_Menu ();
						}
					}
				}
				else
				{
					if(my_platform == platform.web && version_typ == buy.iap)
					{
						Init_Premium_Steam();
					}
					else
					{
						Init_Einladung_Menu ();
					}
				}
			}
			
			if (utils.MausRect (agui.GetRect ("button_setup"))) 
			{
				utils.Init_FX ();
				ARSS.Show(false);
				Init_Einstellungen ();
			}

			if (utils.MausRect (agui.GetRect ("button_invite_premium"))) 
			{
				utils.Init_FX ();
				ARSS.Show(false);
				Init_Premium_Steam();
			}

			if (utils.MausRect (agui.GetRect ("button_single_modus_premium"))) 
			{
				utils.Init_FX ();
				ARSS.Show(false);
				Init_Premium_Steam();
			}
			
			if (utils.MausRect (agui.GetRect ("button_specials"))) 
			{
				utils.Init_FX ();
				ARSS.Show(false);
				Init_Menu_Specials ();
			}
			
			if (utils.MausRect (agui.GetRect ("button_progress"))) 
			{
				utils.Init_FX ();
				ARSS.Show(false);
				Init_Erfolge ();
			}
			
			if (utils.MausRect (agui.GetRect ("button_quit"))) 
			{
				Application.Quit();
			}
		}

	}

	private void Draw_Menu()
	{
		agui.Draw ();
		// Sticker with the number of invitation games waiting for the local player.
		if(info_invitation_aktionen > 0) agui.Draw_Info_Sticker(agui.GetRectBorder ("button_invite"), info_invitation_aktionen.ToString());

		//Live-Events-Sticker checken
		SHOW.Draw_Live_Event_Sticker();
	}

	public static void Init_Menu_Specials()
	{
		if(DEBUG_ON) Debug.Log("Init_Menu_Specials()");

		modus = 21;
		
		agui.Init_GUI_Config ("_menu_specials", 1);
	}


	void Update_Menu_Specials()
	{
		if(Input.GetMouseButtonDown(0))
		{
			if (utils.MausRect (agui.GetRect ("button_wm"))) 
			{
				utils.Init_FX ();
				ARSS.Show(false);

				// The WM special uses the same purchase route as the invite button in Update_Menu,
				// ending in SingleModus.Start_WM.
				if(my_platform == platform.android || my_platform == platform.ios)
				{
					if(!MY_IAP.iap_purchased)
					{
						Init_IAP("menu");
					}
					else
					{
						
						if(my_platform == platform.web && version_typ == buy.iap)
						{
							Init_Premium_Steam();
						}
						else
						{
							SingleModus.Start_WM ();
						}
					}
				}
				else
				{
					if(my_platform == platform.web && version_typ == buy.iap)
					{
						Init_Premium_Steam();
					}
					else
					{
						SingleModus.Start_WM ();
					}
				}
			}
			

			if (utils.MausRect (agui.GetRect ("button_live_events"))) 
			{
				if(DEBUG_ON) Debug.Log("Menu LIVE Events");
				// Live events open only while SHOW.isEvent reports one; otherwise the click is
				// ignored.
				if(SHOW.isEvent())
				{
					utils.Init_FX ();
					Init_Live_Event_Menu();
				}
			}
			
			if (utils.MausRect (agui.GetRect ("button_cancel"))) 
			{
				Init_Menu ();
			}
		}
	}

	private void Draw_Menu_Specials()
	{
		agui.Draw ();
		// The live events button is enabled or disabled on every draw to follow SHOW.isEvent.
		if(!SHOW.isEvent())
		{
			agui.Disable ("button_live_events");
		}
		else
		{
			agui.Enable ("button_live_events");
		}
	}

	void Init_Premium_Steam()
	{
		if(DEBUG_ON) Debug.Log("Init_Premium_Steam()");
		
		// Premium information page with buttons to the store and back to the menu.
		modus = 22;
		
		agui.Init_GUI_Config ("_premium", 1);
	}

	void Update_Premium_Steam()
	{
		if(Input.GetMouseButtonDown(0))
		{
			if (utils.MausRect (agui.GetRect ("button_info"))) 
			{
				// Both store buttons open the store page in a new browser window through
				// Application.ExternalEval.
				Application.ExternalEval("window.open('http://store.steampowered.com/app/STEAM_APP_ID/','_blank')");
			}

			if (utils.MausRect (agui.GetRect ("button_steam"))) 
			{
				Application.ExternalEval("window.open('http://store.steampowered.com/app/STEAM_APP_ID/','_blank')");
			}

			if (utils.MausRect (agui.GetRect ("button_ok"))) 
			{
				Init_Menu();
			}

		}
	}

	private void Draw_Premium_Steam()
	{
		agui.Draw ();
	}


	//MARKETING
	private void Init_Marketing(string thema_umfrage, string my_umfrage, string danach)
	{
		if(DEBUG_ON) Debug.Log("Init_Marketing() "+my_umfrage);

		// thema selects the survey, my_umfrage is the detail sent with the request, and danach the
		// step Marketing_Weiter takes after the last page.
		marketing_thema_umfrage = thema_umfrage;
		marketing_umfrage = my_umfrage;
		marketing_danach = danach;
		
		modus = 24;
		
		agui.Init_GUI_Config ("_marketing", 1);

		//Kreuzchen holen
		StartCoroutine(network.Send ("get_marketing", "quiz_marketing.php?mode=get_umfrage&thema="+marketing_thema_umfrage+"&detail="+my_umfrage+"&lang="+LANG.sel_language+"&user="+input_login+"&pass="+input_pass));
	}

	void Update_Marketing()
	{
		if(Input.GetMouseButtonDown(0))
		{

			// Continue stores the current page's answer and moves on, or stays on the page when an
			// answer is required and none was given.
			if (utils.MausRect (agui.GetRect ("button_continue"))) 
			{
				if(DEBUG_ON) Debug.Log("marketing_seite: "+marketing_seite);
				if(DEBUG_ON) Debug.Log("Marketing continue "+t_marketing[marketing_seite].save_select+"  must: "+t_marketing[marketing_seite].must);
				
				utils.Init_FX ();

				Naechste_Marketing_Seite();

			}

		}
	}

	private void Draw_Marketing()
	{
		agui.Draw ();
	}

	/// <summary>
	/// Shows page marketing_seite and rebuilds its options, preselecting those the player saved
	/// earlier.
	/// </summary>
	public static void Init_Marketing_Seite()
	{
		if(DEBUG_ON) Debug.Log("Init_Marketing_Seite() "+marketing_seite);

		agui.SetText("label_name", t_marketing[marketing_seite].text);

		//Trace
		if(DEBUG_ON) Debug.Log("marketing_save vor: "+marketing_save);
		// Saved answers may carry spaces as %20, and the option texts they are compared with
		// contain real spaces.
		marketing_save = marketing_save.Replace("%20", " ");
		if(DEBUG_ON) Debug.Log("marketing_save NACH: "+marketing_save);

		//Alle meine eigenen 
		string[] my_save = marketing_save.Split("@"[0]);
		// my_save_wahl holds the choices of the saved entry whose id matches this page. With
		// marketing_save "7%red;blue;@8%yes;@" and page id 7 it becomes red, blue and an empty
		// last item, which the empty-string test below ignores.
		string[] my_save_wahl = {""};
		for(int x=0; x<my_save.Length; x++)
		{
			if(DEBUG_ON) Debug.Log("my_save["+x+"]: "+my_save[x]);
			string[] my_single_save =my_save[x].Split("%"[0]);
			if(my_single_save[0] == t_marketing[marketing_seite].id)
			{
				if(DEBUG_ON) Debug.Log("Marketing ID gefunden: "+t_marketing[marketing_seite].id+" "+my_single_save[1]);
				string[] my_single_wahl = my_single_save[1].Split(";"[0]);
				my_save_wahl = my_single_wahl;
				for(int y=0; y<my_save_wahl.Length; y++)
				{
					if(DEBUG_ON) Debug.Log(y+": "+my_single_wahl[y]);
				}
			}
		}

		// Options are separated by '#': "red#green#blue" with the saved choices above yields red
		// and blue selected and green not.
		string[] wahl = t_marketing[marketing_seite].wahl.Split("#"[0]);
		t_marketing_wahl = new c_marketing_wahl[wahl.Length];
		for(int x=0; x<wahl.Length; x++)
		{
			t_marketing_wahl[x] = new c_marketing_wahl();
			t_marketing_wahl[x].text = wahl[x];
			t_marketing_wahl[x].select = false;

			for(int y=0; y<my_save_wahl.Length; y++)
			{
				if(my_save_wahl[y] == t_marketing_wahl[x].text && my_save_wahl[y] != string.Empty)
				{
					t_marketing_wahl[x].select = true;
				}
			}

		}
	}

	/// <summary>
	/// Joins the selected option texts with a trailing ';', e.g. "red;blue;", then advances to the
	/// next page or finishes the survey.
	/// </summary>
	private static void Naechste_Marketing_Seite()
	{
		//Wahl herausfinden
		string my_wahl = string.Empty;
		for(int x=0; x<t_marketing_wahl.Length; x++)
		{
			if(t_marketing_wahl[x].select)
			{
				my_wahl = my_wahl + t_marketing_wahl[x].text+";";
			}
		}

		//MUSS?
		if(t_marketing[marketing_seite].must == 1)
		{
			// A required page keeps the player on it with an error message while nothing is
			// selected.
			if(my_wahl == string.Empty)
			{
				AMSG.Make(LANG._LOCA("lang_error_must_answer"), Color.red, 2.0f);
				return;
			}
		}

		//Irgendwo speichern
		t_marketing[marketing_seite].save_select = my_wahl;
		if(DEBUG_ON) Debug.Log("Init_Marketing_Seite() SAVE: "+t_marketing[marketing_seite].save_select);
		if(DEBUG_ON) Debug.Log("t_marketing_wahl.length: "+t_marketing_wahl.Length);

		//Weiterzaehlen
		marketing_seite++;
		// After the last page the collected answers are sent and the follow-up step runs.
		if(marketing_seite < t_marketing.Length)
		{
			Init_Marketing_Seite();
		}
		else
		{
			Marketing_Weiter();
		}

	}

	/// <summary>
	/// With multi "0" a click clears every option and selects only the clicked one; otherwise the
	/// click toggles that option alone.
	/// </summary>
	public static void Marketing_Select(int index)
	{
		//Nur ein Wahrmoeglichkeit waehlbar
		if(t_marketing[marketing_seite].multi == "0")
		{
			for(int x=0; x<t_marketing_wahl.Length; x++)
			{
				t_marketing_wahl[x].select = false;
			}
			t_marketing_wahl[index].select = true;
		}
		else //Multiple erlaubt
		{
			if(t_marketing_wahl[index].select)
			{
				t_marketing_wahl[index].select = false;
			}
			else
			{
				t_marketing_wahl[index].select = true;
			}
		}
	}

	/// <summary>
	/// Sends all pages' answers in one request, then runs the step stored in marketing_danach.
	/// </summary>
	private static void Marketing_Weiter()
	{
		if(DEBUG_ON) Debug.Log("Marketing_Weiter()");

		//Antworten zum speichern bauen
		string my_save = string.Empty;
		for(int x=0; x<t_marketing.Length; x++)
		{
			my_save = my_save + WWW.EscapeURL(t_marketing[x].id+"%"+t_marketing[x].save_select+"@");
		}

		// Any spaces still left after escaping are written as %20.
		my_save = my_save.Replace(" ", "%20");

		if(DEBUG_ON) Debug.Log("my_save: "+my_save);

		//Ein- und Auftragen
		instance.StartCoroutine(network.Send ("set_marketing", "quiz_marketing.php?mode=set_umfrage&thema="+marketing_thema_umfrage+"&my_save="+my_save+"&lang="+LANG.sel_language+"&user="+input_login+"&pass="+input_pass));

		// menu returns to the main menu; save_user_profil saves the profile and returns to the
		// account page; other values leave the screen as it is.
		switch (marketing_danach) 
		{
		case "menu":
			Init_Menu();
			break;
		case "save_user_profil":
			Save_User_Profil();
			break;
		}
	}

	// MARKETING CATALOG //
	void Init_Catalog(string danach)
	{
		if(DEBUG_ON) Debug.Log("Init_Catalog() "+danach);

		// Catalog page that requests its entries for the current language and user; continue
		// always leads to the menu.
		catalog_danach = danach;
		
		modus = 26;
		
		agui.Init_GUI_Config ("_catalog", 1);
		
		//Kreuzchen holen
		StartCoroutine(network.Send ("get_catalog", "quiz_catalog.php?mode=get_catalog&lang="+LANG.sel_language+"&user="+input_login+"&pass="+input_pass));
	}

	void Update_Catalog()
	{
		if(Input.GetMouseButtonDown(0))
		{
			
			if (utils.MausRect (agui.GetRect ("button_continue"))) 
			{
				utils.Init_FX ();
				Init_Menu();
			}
		}
	}

	private void Draw_Catalog()
	{
		agui.Draw ();
	}

	//EINSTELLUNGEN
	static void Init_Einstellungen()
	{
		if(DEBUG_ON) Debug.Log("Init_Einstellungen()");

		modus = 30;

		agui.Init_GUI_Config ("_setup", 1);

		//UNITRACK
		USERTRACK.TrackData("liveduell.einstellungen");
		
		utils.Klang ("menu");


		// Once the purchase exists, the purchase button is disabled.
		if(MY_IAP.iap_purchased)
		{
			agui.Disable ("button_iap");
		}
	}
	
	void Update_Einstellungen()
	{
		if(Input.GetMouseButtonDown(0))
		{
			if (utils.MausRect (agui.GetRect ("button_account"))) 
			{
				utils.Init_FX ();
				Init_Konto ();
			}
			if (utils.MausRect (agui.GetRect ("button_avatar"))) 
			{
				utils.Init_FX ();
				Init_Avatar();
			}
			if (utils.MausRect (agui.GetRect ("button_sound"))) 
			{
				utils.Init_FX ();
				Init_Sound ();
			}
			if (utils.MausRect (agui.GetRect ("button_help"))) 
			{
				utils.Init_FX ();
				Init_Hilfe ();
			}
			if (utils.MausRect (agui.GetRect ("button_iap"))) 
			{
				utils.Init_FX ();
				Init_IAP ("einstellungen");
			}
			
			if (utils.MausRect (agui.GetRect ("button_language"))) 
			{
				utils.Init_FX ();
				Init_Sprache ();
			}

			// Switches the graphics set with wrap-around: with three entries in agui.gui_string
			// index 0 goes to 2. The choice is saved under akt_gui and Init_Einstellungen rebuilds
			// the screen so the new graphics load at once.
			if (utils.MausRect (agui.GetRect ("button_gui_left"))) 
			{
				//GUI change
				if(agui.akt_gui>0)
				{
					agui.akt_gui--;
				}
				else
				{
					agui.akt_gui = agui.gui_string.Length-1;
				}
				
				agui.gui_pfad = agui.gui_string[agui.akt_gui];
				
				PlayerPrefs.SetInt("akt_gui", agui.akt_gui);
				PlayerPrefs.Save();
				
				//Grafik anpassen
				Init_Einstellungen ();
			}

			if (utils.MausRect (agui.GetRect ("button_gui_right"))) 
			{
				//GUI change
				if(agui.akt_gui < agui.gui_string.Length-1)
				{
					// Same change forwards, wrapping the last index back to 0.
					agui.akt_gui++;
				}
				else
				{
					agui.akt_gui = 0;
				}
				
				agui.gui_pfad = agui.gui_string[agui.akt_gui];
				
				PlayerPrefs.SetInt("akt_gui", agui.akt_gui);
				PlayerPrefs.Save();
				
				//Grafik anpassen
				Init_Einstellungen ();
			}


			if (utils.MausRect (agui.GetRect ("button_ok"))) 
			{
				Init_Menu ();
			}
		}
	}
	
	private void Draw_Einstellungen()
	{
		agui.Draw ();
	}

	//ERFOLGE
	void Init_Erfolge()
	{
		if(DEBUG_ON) Debug.Log("Init_Erfolge()");
		
		modus = 31;
		
		agui.Init_GUI_Config ("_menu_progress", 1);
	}
	
	void Update_Erfolge()
	{
		if(Input.GetMouseButtonDown(0))
		{
			
			if (utils.MausRect (agui.GetRect ("button_statistics"))) 
			{
				utils.Init_FX ();
				Init_Statistiken ();
			}
			
			if (utils.MausRect (agui.GetRect ("button_highscores"))) 
			{
				utils.Init_FX ();
				Init_Highscores ();
			}
			
			if (utils.MausRect (agui.GetRect ("button_achievements"))) 
			{
				utils.Init_FX ();
				Init_Achievements ();
			}
			
			if (utils.MausRect (agui.GetRect ("button_ok"))) 
			{
				utils.Init_FX ();
				Init_Menu ();
			}
		}
	}
	
	private void Draw_Erfolge()
	{
		agui.Draw ();
	}

	//STATISTIKEN
	void Init_Statistiken()
	{
		if(DEBUG_ON) Debug.Log("Init_Statistiken()");
		
		modus = 32;
		
		agui.Init_GUI_Config ("_statistics", 1);
		agui.SetText("label_statistik", LANG._LOCA ("lang_statistics")+" : "+input_login);

		//UNITRACK
		USERTRACK.TrackData("liveduell.statistik");

		// Empties the statistics text before requesting the player's own stats.
		txtStat = string.Empty;
		StartCoroutine(network.Send ("get_stat_me", "quiz_stat.php?mode=get_stat&user="+input_login+"&pass="+input_pass+"&lang="+LANG.sel_language));
	}
	
	void Update_Statistiken()
	{
		if(Input.GetMouseButtonDown(0))
		{
			if (utils.MausRect (agui.GetRect ("button_ok"))) 
			{
				utils.Init_FX ();
				Init_Erfolge ();
			}
		}
	}
	
	/// <summary>
	/// The avatar part is skipped while stat_avatar is null; activity and skill labels are
	/// refreshed every pass.
	/// </summary>
	private void Draw_Statistiken()
	{
		agui.Draw ();
		//avatar
		if(stat_avatar != null)
		{
			stat_avatar.Draw(agui.GetRect ("img_avatar"));
		}
		agui.SetText("label_activity", LANG._LOCA("lang_stat_activity")+" : "+stat_activity);
		agui.SetText("label_skill", LANG._LOCA("lang_stat_skill")+" : "+stat_skill_string);
	}

	//HIGHSCORES
	void Init_Highscores()
	{
		if(DEBUG_ON) Debug.Log("Init_Highscores()");
		
		modus = 34;
		
		agui.Init_GUI_Config ("_highscores", 1);

		//UNITRACK
		USERTRACK.TrackData("liveduell.highscore");
		
		Load_Highscores ();
	}
	
	void Update_Highscores()
	{
		if(Input.GetMouseButtonDown(0))
		{
			if (utils.MausRect (agui.GetRect ("button_ok"))) 
			{
				utils.Init_FX ();
				Init_Erfolge ();
			}

			// Steps backwards through hs_liste with wrap-around and reloads the list.
			if (utils.MausRect (agui.GetRect ("button_left"))) 
			{
				utils.Init_FX ();
				if(hs_liste_zeiger > 0)
				{
					hs_liste_zeiger--;
				}
				else
				{
					hs_liste_zeiger = (hs_liste.Length-1);
				}
				Load_Highscores ();
			}

			if (utils.MausRect (agui.GetRect ("button_right"))) 
			{
				utils.Init_FX ();
				if(hs_liste_zeiger < (hs_liste.Length-1))
				{
					hs_liste_zeiger++;
				}
				else
				{
					hs_liste_zeiger = 0;
				}
				Load_Highscores ();
			}
		}
	}
	
	private void Draw_Highscores()
	{
		agui.Draw ();
		agui.SetText("label_info", LANG._LOCA("lang_current_place")+" "+my_hs_place.ToString());
	}

	/// <summary>
	/// Clears t_hs first so the old list is not shown while the new one loads. Builds the title
	/// from the list name, e.g. liga_1 becomes HIGHSCORES: LIGA 1. Only the first list, quiz, shows
	/// the player's place label.
	/// </summary>
	private void Load_Highscores()
	{
		t_hs = null;
		StartCoroutine(network.Send ("hs_show", "quiz_hiscore.php?mode=hs_show&check_name="+input_login+"&liste_name="+hs_liste[hs_liste_zeiger]+"&lang="+LANG.sel_language));

		string liste_name = hs_liste [hs_liste_zeiger];
		liste_name = liste_name.Replace ("_", " ");
		agui.SetText ("label_name", "HIGHSCORES: " + liste_name.ToUpper ());

		if(hs_liste_zeiger > 0)
		{
			agui.Disable("label_info");
		}
		else
		{
			agui.Enable("label_info");
		}
	}

	//ACHIEVEMENTS
	void Init_Achievements()
	{
		if(DEBUG_ON) Debug.Log("Init_Achievements()");
		
		modus = 36;
		
		agui.Init_GUI_Config ("_achievements", 1);
		
		// Runs the achievement check again whenever the achievement screen opens.
		ACHIEV.Init_Check_Achievements ();
	}
	
	void Update_Achievements()
	{
		if(Input.GetMouseButtonDown(0))
		{
			if (utils.MausRect (agui.GetRect ("button_ok"))) 
			{
				utils.Init_FX ();
				Init_Erfolge ();
			}
		}
	}
	
	private void Draw_Achievements()
	{
		agui.Draw ();
	}

	//KONTO
	static void Init_Konto()
	{
		if(DEBUG_ON) Debug.Log("Init_Konto()");

		agui.Init_GUI_Config ("_account_menu", 1);
		// Clears the new-password fields so a half-typed password is not carried into the password
		// page.
		new_1pass = string.Empty;
		new_2pass = string.Empty;

		modus = 40;
		my_keyboard_string = string.Empty;
	}
	
	void Update_Konto()
	{
		if(Input.GetMouseButtonDown(0))
		{
			if (utils.MausRect (agui.GetRect ("button_account_password"))) 
			{
				utils.Init_FX ();
				Init_Konto_Passwort ();
			}
			
			if (utils.MausRect (agui.GetRect ("button_account_profile"))) 
			{
				utils.Init_FX ();
				Init_Konto_Profil ();
			}

			if (utils.MausRect (agui.GetRect ("button_ok"))) 
			{
				utils.Init_FX ();
				Init_Einstellungen ();
			}
		}
	}
	
	private void Draw_Konto()
	{
		agui.Draw ();
	}

	//KONTO PASSWORT
	public static void Init_Konto_Passwort(bool my_new_login=false)
	{
		if(DEBUG_ON) Debug.Log("Init_Konto_Passwort()");

		// my_new_login is true only when arriving from a password reset, which changes where the
		// new password is sent.
		new_login_after_password_change = my_new_login;

		agui.Init_GUI_Config ("_account_password", 1);

		// After a reset the page cannot be left without saving a new password.
		if(new_login_after_password_change)
		{
			agui.Disable("button_cancel");
		}

		new_1pass = string.Empty;
		new_2pass = string.Empty;
		modus = 41;
		my_keyboard_string = string.Empty;
	}
	
	void Update_Konto_Passwort()
	{
		if(Input.GetMouseButtonDown(0))
		{
			if (utils.MausRect (agui.GetRect ("button_save"))) 
			{
				// The new password must match its repeat, be non-empty, use the allowed characters
				// and be 5 to 12 long; as in registration the last failing check's message is
				// shown.
				bool passwort_ok = true;

				txtAnmeldung = string.Empty;
				if(new_1pass != new_2pass)
				{
					passwort_ok = false;
					txtAnmeldung = LANG._LOCA("lang_error_pass_not_equal");
				}
				if(new_1pass == string.Empty)
				{
					passwort_ok = false;
					txtAnmeldung = LANG._LOCA("lang_enter_pass");
				}
				if(!Korrekte_Zeichen(new_1pass))
				{
					passwort_ok = false;
					txtAnmeldung = LANG._LOCA("lang_error_use_numbers_letters");
				}
				if(new_1pass.Length < 5 || new_1pass.Length > 12)
				{
					passwort_ok = false;
					txtAnmeldung = LANG._LOCA ("lang_error_length_pass");
				}

				utils.Init_FX ();
				// A logged-in change sends set_pass together with the current password; after a
				// reset, set_new_pass sends the mailed code from input_code instead.
				if(new_1pass == new_2pass && passwort_ok)
				{

					if(!new_login_after_password_change)
					{
						StartCoroutine(network.Send ("set_pass", "quiz_user.php?mode=set_pass&user="+input_login+"&pass="+input_pass+"&new_pass="+new_1pass));
					}
					else
					{
						StartCoroutine(network.Send ("set_new_pass", "quiz_login.php?mode=set_new_pass&user="+input_login+"&new_pass="+new_1pass+"&code="+input_code));
					}
				}
				else
				{
					if(txtAnmeldung != string.Empty)
					{
						AMSG.Make (txtAnmeldung, Color.red, 2.0f);
					}
				}
			}
			
			if (utils.MausRect (agui.GetRect ("button_cancel"))) 
			{
				utils.Init_FX ();
				Init_Konto ();
			}
		}
	}

	/// <summary>
	/// Shows the login name and the two new-password inputs, using the touch keyboard on iPhone and
	/// Android and masked text fields elsewhere.
	/// </summary>
	private void Draw_Konto_Passwort()
	{
		agui.Draw ();
		agui.SetText("label_name", input_login);

		if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
		{
			
			GUI.skin.button.normal.textColor = agui.GetColor ("input_pass1");
			GUI.skin.button.font = agui.GetFont ("input_pass1");
			GUI.skin.button.fontSize = agui.GetFontSize ("input_pass1");
			if(GUI.Button(agui.GetRectBorder ("input_pass1"), utils.Scramble(new_1pass)))
			{
				my_keyboard = TouchScreenKeyboard.Open(new_1pass, TouchScreenKeyboardType.URL, false, false, true, false, "*");
				my_keyboard_string = "new_1pass";
				if(DEBUG_ON) Debug.Log("my_keyboard = true;");
			}
			
			if(TouchScreenKeyboard.visible && (my_keyboard_string == "new_1pass"))
			{
				new_1pass = my_keyboard.text;
				if(DEBUG_ON) Debug.Log("input_login: "+utils.Scramble(new_1pass));
			}
			
			GUI.skin.button.normal.textColor = agui.GetColor ("input_pass2");
			GUI.skin.button.font = agui.GetFont ("input_pass2");
			GUI.skin.button.fontSize = agui.GetFontSize ("input_pass2");
			if(GUI.Button(agui.GetRectBorder ("input_pass2"), utils.Scramble(new_2pass)))
			{
				my_keyboard = TouchScreenKeyboard.Open(new_2pass, TouchScreenKeyboardType.URL, false, false, true, false, "*");
				my_keyboard_string = "new_2pass";
				if(DEBUG_ON) Debug.Log("my_keyboard = true;");
			}
			
			if(TouchScreenKeyboard.visible && (my_keyboard_string == "new_2pass"))
			{
				new_2pass = my_keyboard.text;
				if(DEBUG_ON) Debug.Log("input_login: "+utils.Scramble(new_2pass));
			}		
		}
		else
		{

			GUI.skin.textField.normal.textColor = agui.GetColor ("input_pass1");
			GUI.skin.textField.font = agui.GetFont ("input_pass1"); 
			GUI.skin.textField.fontSize = agui.GetFontSize ("input_pass1"); 
			new_1pass = GUI.PasswordField(agui.GetRectBorder ("input_pass1"), new_1pass, "*" [0]);
			GUI.skin.textField.normal.textColor = agui.GetColor ("input_pass2");
			GUI.skin.textField.font = agui.GetFont ("input_pass2"); 
			GUI.skin.textField.fontSize = agui.GetFontSize ("input_pass2"); 
			new_2pass = GUI.PasswordField(agui.GetRectBorder ("input_pass2"), new_2pass, "*" [0]);
		}
	}

	//KONTO_PROFIL
	public static void Init_Konto_Profil()
	{
		if(DEBUG_ON) Debug.Log("Init_Konto_Profil()");

		//get profile
		agui.Init_GUI_Config ("_account_profile", 1);
		
		modus = 42;
		// Preselects the male button before get_profile returns the stored values.
		agui.Select("button_gender_male");

		instance.StartCoroutine(network.Send ("get_profile", "quiz_user.php?mode=get_profile&user="+input_login+"&pass="+input_pass));
	}
	
	void Update_Konto_Profil()
	{
		if(Input.GetMouseButtonDown(0))
		{

			if (utils.MausRect (agui.GetRect ("button_gender_male"))) 
			{
				agui.Select("button_gender_male");
				input_gender = "male";
			}
			
			if (utils.MausRect (agui.GetRect ("button_gender_female"))) 
			{
				agui.Select("button_gender_female");
				input_gender = "female";
			}

			// Next step: birth year and mail are checked, and when both pass the profile survey
			// opens and afterwards calls Save_User_Profil. A bad mail message overwrites a bad
			// year message.
			if (utils.MausRect (agui.GetRect ("button_right"))) 
			{
				utils.Init_FX ();

				//Marketing Weiter, Profil soll dann ACHIEV.Check gemacht werden
				bool check_ok = true;
				string my_error = string.Empty;

				if (!Check_Birth_Year(input_birth_year))
				{
					check_ok = false;
					my_error = LANG._LOCA("lang_error_birth_year");
				}

				if(!Check_Mail(input_mail1))
				{
					check_ok = false;
					my_error = LANG._LOCA("lang_error_mail");
				}

				if(check_ok)
				{
					Init_Marketing("profil", "national,liga_1,liga_2", "save_user_profil");
				}
				else
				{
					AMSG.Make (my_error, Color.red, 2.0f);
				}
			}

			// OK saves the profile directly, without the year and mail checks, and returns to the
			// account page.
			if (utils.MausRect (agui.GetRect ("button_ok"))) 
			{
				utils.Init_FX ();

				//save profile
				StartCoroutine(network.Send ("set_profile", "quiz_user.php?mode=set_profile&user="+input_login+"&pass="+input_pass+"&mail="+input_mail1+"&birth_year="+input_birth_year+"&gender="+input_gender));
				Init_Konto ();
			}
		}
	}
	
	private void Draw_Konto_Profil()
	{
		agui.Draw ();

		GUI.skin.textField.normal.textColor = agui.GetColor ("input_mail1");
		GUI.skin.textField.font = agui.GetFont ("input_mail1"); 
		GUI.skin.textField.fontSize = agui.GetFontSize ("input_mail1"); 
		input_mail1 = GUI.TextField(agui.GetRectBorder ("input_mail1"), input_mail1);
		GUI.skin.textField.normal.textColor = agui.GetColor ("input_birth_year");
		GUI.skin.textField.font = agui.GetFont ("input_birth_year"); 
		GUI.skin.textField.fontSize = agui.GetFontSize ("input_birth_year"); 
		input_birth_year = GUI.TextField(agui.GetRectBorder ("input_birth_year"), input_birth_year, 4);

	}

	/// <summary>
	/// Final step after the profile survey: sends the profile, confirms in green and returns to the
	/// account page.
	/// </summary>
	private static void Save_User_Profil()
	{
		instance.StartCoroutine(network.Send ("set_profile", "quiz_user.php?mode=set_profile&user="+input_login+"&pass="+input_pass+"&mail="+input_mail1+"&birth_year="+input_birth_year+"&gender="+input_gender));

		AMSG.Make (LANG._LOCA ("lang_profile_saved"), Color.green, 2.0f);
		Init_Konto ();
	}

	//AVATAR
	void Init_Avatar()
	{
		if(DEBUG_ON) Debug.Log("Init_Einstellungen()");

		modus = 430;
		
		agui.Init_GUI_Config ("_avatar", 1);

		// No part is selected yet, so left and right change nothing until a part button is
		// pressed.
		akt_avatar_mode = string.Empty;

		// Starts from the Init defaults; the get_avatar request asks the server for the stored
		// avatar.
		my_avatar = new c_avatar ();
		my_avatar.Init ();

		Get_Avatar();
	}

	void Update_Avatar()
	{
		//Nur falls extern_gui
		if(agui.extern_gui)
		{
			// With an external layout the avatar rect may still be empty after Init_Avatar, so the
			// avatar is built once it is zero.
			if(my_avatar.rectAvatar == new Rect(0, 0, 0, 0))
			{
				my_avatar.Make(0);
			}
		}

		if(Input.GetMouseButtonDown(0))
		{
			// Random draws a new avatar at once.
			if (utils.MausRect (agui.GetRect ("button_random"))) 
			{
				utils.Init_FX ();
				Zufall_Avatar ();
			}

			// Part buttons only choose which part left and right will change.
			if (utils.MausRect (agui.GetRect ("button_head"))) 
			{
				utils.Init_FX ();
				akt_avatar_mode = "head";
				agui.Select("button_head");
			}
			if (utils.MausRect (agui.GetRect ("button_hat"))) 
			{
				utils.Init_FX ();
				akt_avatar_mode = "hat";
				agui.Select("button_hat");
			}
			if (utils.MausRect (agui.GetRect ("button_glasses"))) 
			{
				utils.Init_FX ();
				akt_avatar_mode = "glasses";
				agui.Select("button_glasses");
			}
			if (utils.MausRect (agui.GetRect ("button_eyes"))) 
			{
				utils.Init_FX ();
				akt_avatar_mode = "eyes";
				agui.Select("button_eyes");
			}
			if (utils.MausRect (agui.GetRect ("button_nose"))) 
			{
				utils.Init_FX ();
				akt_avatar_mode = "nose";
				agui.Select("button_nose");
			}
			if (utils.MausRect (agui.GetRect ("button_mouth"))) 
			{
				utils.Init_FX ();
				akt_avatar_mode = "mouth";
				agui.Select("button_mouth");
			}
			if (utils.MausRect (agui.GetRect ("button_moustache"))) 
			{
				utils.Init_FX ();
				akt_avatar_mode = "moustache";
				agui.Select("button_moustache");
			}
			if (utils.MausRect (agui.GetRect ("button_hair"))) 
			{
				utils.Init_FX ();
				akt_avatar_mode = "hair";
				agui.Select("button_hair");
			}

			if (utils.MausRect (agui.GetRect ("button_ears"))) 
			{
				utils.Init_FX ();
				akt_avatar_mode = "ears";
				agui.Select("button_ears");
			}

				// Steps the selected part one back or forward with wrap-around.
				if (utils.MausRect (agui.GetRect ("button_left"))) 
			{
				utils.Init_FX ();
				Change_Avatar(-1);
			}
				if (utils.MausRect (agui.GetRect ("button_right"))) 
			{
				utils.Init_FX ();
				Change_Avatar(1);
			}

				// Saves the composed avatar as the avatar to use and returns to settings.
				if (utils.MausRect (agui.GetRect ("button_ok"))) 
			{
				utils.Init_FX ();
				Send_Avatar();
				AMSG.Make (LANG._LOCA("lang_avatar_saved"), Color.green, 2.0f);
				Init_Einstellungen ();
			}

			if (utils.MausRect (agui.GetRect ("button_avatar_photo"))) 
			{
				utils.Init_FX ();
				Init_Avatar_Photo ();
			}

			if (utils.MausRect (agui.GetRect ("button_cancel"))) 
			{
				utils.Init_FX ();
				Init_Einstellungen ();
			}
		}
	}

	/// <summary>
	/// Changes one part index by add and wraps at its range. Most parts run from 0 to max, so nose
	/// 9 plus 1 becomes 0 and 0 minus 1 becomes 9. Head runs from 1 to max, so 15 plus 1 becomes 1.
	/// Afterwards the string and the images are rebuilt.
	/// </summary>
	void Change_Avatar(int add)
	{
		if(DEBUG_ON) Debug.Log("Change_Avatar() "+akt_avatar_mode+" "+add);

		switch (akt_avatar_mode) 
		{
		case "ears":
			my_avatar.aktEars += add;
			if(my_avatar.aktEars > my_avatar.maxEars) 
			{
				my_avatar.aktEars = 0;
			}
			if(my_avatar.aktEars < 0) 
			{
				my_avatar.aktEars = my_avatar.maxEars;
			}
			break;
		case "eyes":
			my_avatar.aktEyes += add;
			if(my_avatar.aktEyes > my_avatar.maxEyes) 
			{
				my_avatar.aktEyes = 0;
			}
			if(my_avatar.aktEyes < 0) 
			{
				my_avatar.aktEyes = my_avatar.maxEyes;
			}
			break;

		case "glasses":
			my_avatar.aktGlasses += add;
			if(my_avatar.aktGlasses > my_avatar.maxGlasses) 
			{
				my_avatar.aktGlasses = 0;
			}
			if(my_avatar.aktGlasses < 0) 
			{
				my_avatar.aktGlasses = my_avatar.maxGlasses;
			}
			break;

		case "hair":
			my_avatar.aktHair += add;
			if(my_avatar.aktHair > my_avatar.maxHair) 
			{
				my_avatar.aktHair = 0;
			}
			if(my_avatar.aktHair < 0) 
			{
				my_avatar.aktHair = my_avatar.maxHair;
			}
			break;

		case "hat":
			my_avatar.aktHat += add;
			if(my_avatar.aktHat > my_avatar.maxHat) 
			{
				my_avatar.aktHat = 0;
			}
			if(my_avatar.aktHat < 0) 
			{
				my_avatar.aktHat = my_avatar.maxHat;
			}
			break;

		// Head has no empty option: its range starts at 1, unlike the other parts.
		case "head":
			my_avatar.aktHead += add;
			if(my_avatar.aktHead > my_avatar.maxHead) 
			{
				my_avatar.aktHead = 1;
			}
			if(my_avatar.aktHead < 1) 
			{
				my_avatar.aktHead = my_avatar.maxHead;
			}
			break;

		case "moustache":
			my_avatar.aktMoustache += add;
			if(my_avatar.aktMoustache > my_avatar.maxMoustache) 
			{
				my_avatar.aktMoustache = 0;
			}
			if(my_avatar.aktMoustache < 0) 
			{
				my_avatar.aktMoustache = my_avatar.maxMoustache;
			}
			break;

		case "mouth":
			my_avatar.aktMouth += add;
			if(my_avatar.aktMouth > my_avatar.maxMouth) 
			{
				my_avatar.aktMouth = 0;
			}
			if(my_avatar.aktMouth < 0) 
			{
				my_avatar.aktMouth = my_avatar.maxMouth;
			}
			break;

		case "nose":
			my_avatar.aktNose += add;
			if(my_avatar.aktNose > my_avatar.maxNose) 
			{
				my_avatar.aktNose = 0;
			}
			if(my_avatar.aktNose < 0) 
			{
				my_avatar.aktNose = my_avatar.maxNose;
			}
			break;
		}

		Make_Avatar ();
	}
	
	private void Draw_Avatar()
	{
		agui.Draw ();

		my_avatar.Draw ();
	}

	/// <summary>
	/// Keeps avatar_string in step with the indices, then reloads the part images.
	/// </summary>
	private void Make_Avatar()
	{
		my_avatar.Make_String ();
		my_avatar.Make (0);
	}

	private void Get_Avatar()
	{
		StartCoroutine (network.Send ("get_avatar", "quiz_user.php?mode=get_avatar&user="+input_login+"&pass="+input_pass));
	}

	/// <summary>
	/// Nine two-digit fields in the order ears, eyes, glasses, hair, hat, head, moustache, mouth,
	/// nose, matching Make_String; the Init defaults give "000100000001000101". avatar_modus 0
	/// chooses the composed avatar.
	/// </summary>
	private void Send_Avatar()
	{
		string send_string = string.Empty;
		send_string += my_avatar.aktEars.ToString ("00");
		send_string += my_avatar.aktEyes.ToString ("00");
		send_string += my_avatar.aktGlasses.ToString ("00");
		send_string += my_avatar.aktHair.ToString ("00");
		send_string += my_avatar.aktHat.ToString ("00");
		send_string += my_avatar.aktHead.ToString ("00");
		send_string += my_avatar.aktMoustache.ToString ("00");
		send_string += my_avatar.aktMouth.ToString ("00");
		send_string += my_avatar.aktNose.ToString ("00");
		StartCoroutine (network.Send ("set_avatar", "quiz_user.php?mode=set_avatar&user="+input_login+"&pass="+input_pass+"&new_avatar="+send_string+"&avatar_modus=0"));
	}

	/// <summary>
	/// Random part indices, then the string and the images are rebuilt.
	/// </summary>
	private void Zufall_Avatar()
	{
		if(DEBUG_ON) Debug.Log("Zufall_Avatar()");

		my_avatar.Zufall ();
		Make_Avatar ();
	}

	public static void Init_Avatar_Photo()
	{
		if(DEBUG_ON) Debug.Log("Init_Avatar_Photo()");
		akt_avatar_mode = string.Empty;
		modus = 431;
		agui.Init_GUI_Config ("_avatar_photo", 1);

		// Shows the photo currently selected by avatar_photo_nr.
		bmpAvatarPhoto = Resources.Load ("avatar_intern/"+avatar_photo[avatar_photo_nr]) as Texture2D;
	}

	void Update_Avatar_Photo()
	{
		if(Input.GetMouseButtonDown(0))
		{
			if (utils.MausRect (agui.GetRect ("button_ok"))) 
			{
				utils.Init_FX ();
				// Spaces in the resource name are sent as %20; avatar_modus 1 chooses the photo
				// avatar.
				string my_url = avatar_photo[avatar_photo_nr];
				my_url = my_url.Replace(" ", "%20");
				StartCoroutine (network.Send ("set_avatar_photo", "quiz_user.php?mode=set_avatar_photo&user="+input_login+"&pass="+input_pass+"&new_avatar_photo="+my_url+"&avatar_modus=1"));

				Init_Einstellungen ();
			}

			if (utils.MausRect (agui.GetRect ("button_left"))) 
			{
				utils.Init_FX ();
				// Wraps from the first photo to the last and reloads the preview.
				if(avatar_photo_nr > 0)
				{
					avatar_photo_nr--;
				}
				else
				{
					avatar_photo_nr = avatar_photo.Length-1;
				}

				bmpAvatarPhoto = Resources.Load ("avatar_intern/"+avatar_photo[avatar_photo_nr]) as Texture2D;
			}

			
			if (utils.MausRect (agui.GetRect ("button_right"))) 
			{
				utils.Init_FX ();

				// Wraps from the last photo to the first and reloads the preview.
				if(avatar_photo_nr < avatar_photo.Length-1)
				{
					avatar_photo_nr++;
				}
				else
				{
					avatar_photo_nr = 0;
				}

				bmpAvatarPhoto = Resources.Load ("avatar_intern/"+avatar_photo[avatar_photo_nr]) as Texture2D;
			}

			if (utils.MausRect (agui.GetRect ("button_avatar_create"))) 
			{
				utils.Init_FX ();
				Init_Avatar();
			}

			if (utils.MausRect (agui.GetRect ("button_cancel"))) 
			{
				utils.Init_FX ();
				Init_Einstellungen ();
			}
		}
	}

	private void Draw_Avatar_Photo()
	{
		agui.Draw ();

		if(bmpAvatarPhoto != null) GUI.DrawTexture(agui.GetRect ("img_hg_avatar"), bmpAvatarPhoto);
	}

	//SOUND
	void Init_Sound()
	{
		if(DEBUG_ON) Debug.Log("Init_Sound()");

		// Reads the stored sound setting first so the selected button reflects it.
		utils.Get_Sound ();
		modus = 44;
		
		agui.Init_GUI_Config ("_sound", 1);
		
		if(utils.sound_an)
		{
			agui.Select("button_sound_on");
		}
		else
		{
			agui.Select("button_sound_off");
		}
	}
	
	void Update_Sound()
	{
		if(Input.GetMouseButtonDown(0))
		{
			
			// Each button applies and stores the setting at once; OK only leaves.
			if (utils.MausRect (agui.GetRect ("button_sound_on"))) 
			{
				agui.Select("button_sound_on");
				utils.sound_an = true;
				utils.Set_Sound();
			}
			
			if (utils.MausRect (agui.GetRect ("button_sound_off"))) 
			{
				agui.Select("button_sound_off");
				utils.sound_an = false;
				utils.Set_Sound();
			}
			
			if (utils.MausRect (agui.GetRect ("button_ok"))) 
			{
				utils.Init_FX ();
				Init_Einstellungen ();
			}
		}
	}
	
	private void Draw_Sound()
	{
		agui.Draw ();
	}

	//IAP
	void Init_IAP(string my_return)
	{
		if(DEBUG_ON) Debug.Log("Init_IAP()");
		
		modus = 45;
		
		agui.Init_GUI_Config ("_iap", 1);

		// Asks MY_IAP for product data when the purchase screen opens; my_return remembers where
		// to go back to.
		MY_IAP.Get_Products ();

		iap_return = my_return;
	}
	
	void Update_IAP()
	{

		if(Input.GetMouseButtonDown(0))
		{
			
			// Buying and restoring are handed to MY_IAP; this screen stays open meanwhile.
			if (utils.MausRect (agui.GetRect ("button_buy"))) 
			{
				Debug.Log("BUY");
				MY_IAP.BUY();
			}
				
			if (utils.MausRect (agui.GetRect ("button_restore_buy"))) 
			{
				Debug.Log("Restore BUY");
				MY_IAP.Restore_BUY();
			}
			
			if (utils.MausRect (agui.GetRect ("button_code"))) 
			{
				Debug.Log("Enter CODE");
				Init_IAP_Code(iap_return);
			}

			// Back to the screen that opened the purchase page, or to settings once the purchase
			// exists.
			if (utils.MausRect (agui.GetRect ("button_ok"))) 
			{
				utils.Init_FX();
				if(!MY_IAP.iap_purchased)
				{
					if(iap_return == "menu")
					{
						Init_Menu();
					}
					if(iap_return == "einstellungen")
					{
						Init_Einstellungen();
					}
				}
				else
				{
					Init_Einstellungen();
				}
			}
		}
	}
	
	private void Draw_IAP()
	{
		agui.Draw ();
	}

	void Init_IAP_Code(string my_return)
	{
		if(DEBUG_ON) Debug.Log("Init_IAP_Code()");
		
		modus = 46;
		
		agui.Init_GUI_Config ("_iap_code", 1);

		// Four empty code parts for the activation screen.
		iap_code = new string[4];
		iap_code [0] = string.Empty;
		iap_code [1] = string.Empty;
		iap_code [2] = string.Empty;
		iap_code [3] = string.Empty;

		iap_return = my_return;
	}
	
	void Update_IAP_Code()
	{
		
		if(Input.GetMouseButtonDown(0))
		{
			
			if (utils.MausRect (agui.GetRect ("button_activate"))) 
			{
				utils.Init_FX ();
				// Parts are joined with hyphens into xxxx-xxxx-xxxx-xxxx form before the check
				// request.
				string check_code = iap_code [0] + "-" + iap_code [1] + "-" + iap_code [2] + "-" + iap_code [3];

				if (DEBUG_ON)
					Debug.Log ("check_code: " + check_code);

				StartCoroutine (network.Send ("check_code", "codekeys_tool.php?mode=check_code&code=" + check_code));
			}

			// Same return rule as the purchase screen.
			if (utils.MausRect (agui.GetRect ("button_ok"))) 
			{
				utils.Init_FX ();
				if (DEBUG_ON)
					Debug.Log ("back: " + iap_return);
				//Zurueck
				if (!MY_IAP.iap_purchased) 
				{
					if (iap_return == "menu") 
					{
						Init_Menu ();
					}

					if (iap_return == "einstellungen") 
					{
						Init_Einstellungen ();
					}
				}
				else 
				{
					Init_Einstellungen ();
				}
			}
		}
	}
	
	private void Draw_IAP_Code()
	{
		agui.Draw ();
		
		iap_code [0] = GUI.TextField (agui.GetRectBorder ("input_code1"), iap_code [0], 4);
		iap_code [1] = GUI.TextField (agui.GetRectBorder ("input_code2"), iap_code [1], 4);
		iap_code [2] = GUI.TextField (agui.GetRectBorder ("input_code3"), iap_code [2], 4);
		iap_code [3] = GUI.TextField (agui.GetRectBorder ("input_code4"), iap_code [3], 4);
	}

	/// <summary>
	/// Confirms a redeemed code: stores the purchase and returns to where the purchase pages were
	/// entered, the menu for any unknown target.
	/// </summary>
	public static void BUY_IAP_CODE()
	{
		AMSG.Make (LANG._LOCA("lang_item_purchased"), Color.green, 2.0f);
		MY_IAP.Save_Purchase ();
		if(iap_return == "menu")
		{
			Init_Menu();
		}
		else
		{
			if(iap_return == "einstellungen")
			{
				Init_Einstellungen();
			}
			else
			{
				Init_Menu ();
			}
		}
	}

	/// <summary>
	/// 1 reports a failed activation for five seconds, 2 a wrong code for two; other values show
	/// nothing.
	/// </summary>
	public static void ERROR_IAP_CODE(int error)
	{
		if(error == 1)
		{
			AMSG.Make (LANG._LOCA("lang_iap_code_error_activate"), Color.red, 5.0f);
		}
		if(error == 2)
		{
			AMSG.Make (LANG._LOCA("lang_iap_code_wrong"), Color.red, 2.0f);
		}
	}


	//Sprachen
	void Init_Sprache()
	{
		
		if(DEBUG_ON) Debug.Log("Init_IAP()");
		
		modus = 48;
		
		agui.Init_GUI_Config ("_language", 1);

		// The count of visible invitation games decides whether the language may change.
		if(DEBUG_ON) Debug.Log("Aktive E:D Spiele: "+Get_Count_Invitationspiele());
	}
	
	void Update_Sprache()
	{
		if(Input.GetMouseButtonDown(0))
		{

			if (utils.MausRect (agui.GetRect ("button_eng"))) 
			{
				// The language cannot change while invitation games are listed. Otherwise the
				// choice is stored, LANG is reloaded and the screen rebuilt so its texts change at
				// once.
				if(Get_Count_Invitationspiele() > 0)
				{
					AMSG.Make (LANG._LOCA("lang_error_change_lang"), Color.red, 2.0f);
				}
				else
				{
					utils.Init_FX ();
					PlayerPrefs.SetString("language", "english");
					LANG.Init_Language ();
					Init_Sprache();
				}
			}

			if (utils.MausRect (agui.GetRect ("button_ger"))) 
			{
				if(Get_Count_Invitationspiele() > 0)
				{
					AMSG.Make (LANG._LOCA("lang_error_change_lang"), Color.red, 2.0f);
				}
				else
				{
					utils.Init_FX ();
					PlayerPrefs.SetString("language", "german");
					LANG.Init_Language ();
					Init_Sprache();
				}
			}

			if (utils.MausRect (agui.GetRect ("button_ok"))) 
			{
				utils.Init_FX();
				Init_Einstellungen();
			}
		}
	}
	
	private void Draw_Sprache()
	{
		agui.Draw ();
	}

	//HILFE
	void Init_Hilfe()
	{
		if(DEBUG_ON) Debug.Log("Init_Hilfe()");
		
		modus = 49;
		
		agui.Init_GUI_Config ("_help", 1);
	}
	
	void Update_Hilfe()
	{
		if(Input.GetMouseButtonDown(0))
		{
			
			if (utils.MausRect (agui.GetRect ("button_ok"))) 
			{
				utils.Init_FX();
				Init_Einstellungen ();
			}
		}
	}
	
	/// <summary>
	/// Draws an OK label over the OK button, 36 px scaled by agui.scy and centred.
	/// </summary>
	private void Draw_Hilfe()
	{
		agui.Draw ();
		GUI.skin.label.fontSize = (int) (36*agui.scy);
		GUI.skin.label.alignment = TextAnchor.MiddleCenter;
		GUI.skin.label.normal.textColor = agui.GetColor("button_ok");
		GUI.Label(agui.GetRectBorder("button_ok"), "OK");
	}

	/// <summary>
	/// Clears ids, names, statuses and questions; a null t_frage is what makes Update_Start_Quiz
	/// request new questions.
	/// </summary>
	private static void Reset_Game()
	{
		host_id = string.Empty;
		client_id = string.Empty;
		host_name = string.Empty;
		client_name = string.Empty;
		host_status = 0;
		client_status = 0;
		game_id = string.Empty;
		t_frage = null;
	}

	//LIVE-DUELL
	private static void Init_Live_Duell_Menu()
	{
		if(DEBUG_ON) Debug.Log("Init_Live_Duell_Menu()");
		
		modus = 50;
		// Marks the following game as a live duel before any game starts.
		game_typ = 1;
		
		agui.Init_GUI_Config ("_live_duell_menu", 1);

		//UNITRACK
		USERTRACK.TrackData("liveduell.game");

		Reset_Game();
	}

	void Update_Live_Duell_Menu()
	{
		
		if(Input.GetMouseButtonDown(0))
		{
			if (utils.MausRect (agui.GetRect ("button_start_game"))) 
			{
				if(DEBUG_ON) Debug.Log("Spiel starten");
				utils.Init_FX ();
				Init_Live_Duell_Start();
			}
			if (utils.MausRect (agui.GetRect ("button_join_game"))) 
			{
				if(DEBUG_ON) Debug.Log("An Spiel teilnehmen");
				utils.Init_FX ();
				Init_Live_Duell_Teilnahme();
			}
			if (utils.MausRect (agui.GetRect ("button_random_game"))) 
			{
				if(DEBUG_ON) Debug.Log("RANDOM MATCH GAME");
				utils.Init_FX ();
				Init_Random_Match();
			}
			if (utils.MausRect (agui.GetRect ("button_cancel"))) 
			{
				if(DEBUG_ON) Debug.Log("Abbruch");
				utils.Init_FX ();
				Init_Menu();
			}
		}
	}

	private void Draw_Live_Duell_Menu()
	{
		agui.Draw ();
	}

	/// <summary>
	/// Tells the server this user is free again (reset_user), then Update_Live_Duell_Start polls
	/// start_game every three seconds.
	/// </summary>
	private void Init_Live_Duell_Start()
	{
		if(DEBUG_ON) Debug.Log("Init_Live_Duell_Start()");
		
		modus = 51;
		
		agui.Init_GUI_Config ("_live_duell_start_wait", 1);
		
		clear_game = true;
		StartCoroutine (network.Send ("start_game", "quiz_connect.php?mode=reset_user&user_id="+user_id+"&user_name="+input_login));
	}
	
	/// <summary>
	/// live_duell_start_timer is shared with the join, random and start-quiz screens, so a screen
	/// entered soon after another may wait up to three seconds for its first poll.
	/// </summary>
	void Update_Live_Duell_Start()
	{
		if (Time.time > live_duell_start_timer)
		{
			StartCoroutine (network.Send ("start_game", "quiz_connect.php?mode=start_game&user_id="+user_id+"&user_name="+input_login));
			
			if(clear_game)
			{
				clear_game = false;
			}
			
			live_duell_start_timer = Time.time + 3.0f;
		}
		
		if(Input.GetMouseButtonDown(0))
		{
			if (utils.MausRect (agui.GetRect ("button_cancel"))) 
			{
				if(DEBUG_ON) Debug.Log("Abbruch");
				utils.Init_FX ();
				// Cancel resets the user on the server before leaving, so this user no longer
				// waits as a host.
				StartCoroutine (network.Send ("clear_games", "quiz_connect.php?mode=reset_user&user_id="+user_id+"&user_name="+input_login));
				Init_Live_Duell_Menu();
			}
		}
	}
	
	private void Draw_Live_Duell_Start()
	{
		agui.Draw ();
	}

	private void Init_Live_Duell_Teilnahme()
	{
		if(DEBUG_ON) Debug.Log("Init_Live_Duell_Teilnahme()");
		
		modus = 52;
		
		agui.Init_GUI_Config ("_live_duell_join", 1);

		//tell server, i'm single
		StartCoroutine (network.Send ("start_game", "quiz_connect.php?mode=reset_user&user_id="+user_id+"&user_name="+input_login));
	}
	
	/// <summary>
	/// Polls the list of open live games every three seconds.
	/// </summary>
	void Update_Live_Duell_Teilnahme()
	{
		if (Time.time > live_duell_start_timer)
		{
			StartCoroutine (network.Send ("open_games", "quiz_connect.php?mode=list_games&user_id="+user_id));
			
			live_duell_start_timer = Time.time + 3.0f;
		}
		
		if(Input.GetMouseButtonDown(0))
		{
			if (utils.MausRect (agui.GetRect ("button_cancel"))) 
			{
				if(DEBUG_ON) Debug.Log("Abbruch");
				utils.Init_FX ();
				Init_Live_Duell_Menu();
			}
			
			// No clicks on slots until a list has arrived.
			if(t_open_game == null) return;
			// Slot buttons button_slot1 to button_slot6 map to t_open_game[0] to t_open_game[5];
			// slots past the list's end ignore clicks.
			for(int x=1; x<7; x++)
			{
				int zeile = x-1;
				if(zeile < t_open_game.Length && t_open_game.Length > 0)
				{
					if (utils.MausRect (agui.GetRect ("button_slot"+x))) 
					{
						Join_Open_Game(zeile);
					}
				}
			}
		}
	}

	/// <summary>
	/// Asks to join the game hosted by the listed user at index.
	/// </summary>
	public static void Join_Open_Game(int index)
	{
		if(DEBUG_ON) Debug.Log("Join_Open_Game(): "+index);
		instance.StartCoroutine (network.Send ("join_game", "quiz_connect.php?mode=join_game&select_game="+t_open_game[index].user_id+"&user_id="+user_id));
	}
	
	private void Draw_Live_Duell_Teilnahme()
	{
		agui.Draw ();
	}

	public static void Init_Live_Event_Menu()
	{
		if(DEBUG_ON) Debug.Log("Init_Live_Event_Menu()");
		
		modus = 54;
		
		agui.Init_GUI_Config ("_live_events_menu", 1);
	}

	/// <summary>
	/// Back ends the live event and returns to the specials menu.
	/// </summary>
	static private void Update_Live_Event_Menu()
	{
		if(Input.GetMouseButtonDown(0))
		{
			if (utils.MausRect (agui.GetRect ("button_ok"))) 
			{
				if(DEBUG_ON) Debug.Log("zurueck");
				utils.Init_FX ();
				SHOW.Exit_Show();
				Init_Menu_Specials();
			}
		}
	}

	static private void Draw_Live_Event_Menu()
	{
		agui.Draw ();
	}

	//RANDOM MATCH
	public static void Init_Random_Match()
	{
		if(DEBUG_ON) Debug.Log("Init_Random_Match()");
		
		modus = 53;
		
		agui.Init_GUI_Config ("_wait_connect", 1);

		// Fetches open games; random_mode stays empty until Create_Random_Game or Join_Random_Game
		// decides between hosting and joining.
		instance.StartCoroutine (network.Send ("open_random_games", "quiz_connect.php?mode=list_games&user_id="+user_id));
		random_mode = string.Empty;
	}
	
	/// <summary>
	/// Keeps polling start_game every three seconds on the shared timer until a game is matched or
	/// the user cancels.
	/// </summary>
	static private void Update_Random_Match()
	{

		if (Time.time > live_duell_start_timer)
		{
			instance.StartCoroutine (network.Send ("start_game", "quiz_connect.php?mode=start_game&user_id="+user_id+"&user_name="+input_login));
			
			live_duell_start_timer = Time.time + 3.0f;
		}

		if(Input.GetMouseButtonDown(0))
		{
			if (utils.MausRect (agui.GetRect ("button_cancel"))) 
			{
				if(DEBUG_ON) Debug.Log("Abbruch");
				utils.Init_FX ();
				instance.StartCoroutine (network.Send ("clear_games", "quiz_connect.php?mode=reset_user&user_id="+user_id+"&user_name="+input_login));
				Init_Live_Duell_Menu();
			}
		}
	}
	
	static private void Draw_Random_Match()
	{
		agui.Draw ();
	}

	/// <summary>
	/// Hosting side of a random match.
	/// </summary>
	public static void Create_Random_Game()
	{
		random_mode = "create";
		instance.StartCoroutine (network.Send ("start_game", "quiz_connect.php?mode=start_game&user_id="+user_id+"&user_name="+input_login));
	}

	/// <summary>
	/// Joining side of a random match; open_user_id names the host to join.
	/// </summary>
	public static void Join_Random_Game(string open_user_id)
	{
		random_mode = "join";
		instance.StartCoroutine (network.Send ("join_game", "quiz_connect.php?mode=join_game&select_game="+open_user_id+"&user_id="+user_id));
	}

	//VS ONLINE-SPIELEN
	public static void Init_Einladung_Menu()
	{
		if(DEBUG_ON) Debug.Log("Init_Einladung_Menu()");
		
		// Marks the following games as invitation duels.
		game_typ = 2;
		
		agui.Init_GUI_Config ("_invitation_duell_menu", 1);

		//UNITRACK
		USERTRACK.TrackData("liveduell.einladungsduell");
		
		modus = 56;
		// Zero makes Update_Einladung_Menu fetch the list on its first frame.
		einladung_update_timer = 0;
		
	}
	
	/// <summary>
	/// Refreshes the invitation games list every three seconds while the screen is open.
	/// </summary>
	void Update_Einladung_Menu()
	{
		if (Time.time > einladung_update_timer)
		{
			StartCoroutine (network.Send ("list_invitation_games", "quiz_connect.php?mode=list_invitation_games&user_id="+user_id+"&user_name="+input_login));
			einladung_update_timer = Time.time + 3.0f;
		}
		
		if(Input.GetMouseButtonDown(0))
		{
			if (utils.MausRect (agui.GetRect ("button_start_game"))) 
			{
				utils.Init_FX ();
				Init_Einladung_Start_Menu(string.Empty);
			}
			if (utils.MausRect (agui.GetRect ("button_cancel"))) 
			{
				if(DEBUG_ON) Debug.Log("Abbruch");
				utils.Init_FX ();
				Init_Menu();
			}
		}
	}
	
	private void Draw_Einladung_Menu()
	{
		agui.Draw ();
	}

	/// <summary>
	/// An empty name restores the last invited opponent from PlayerPrefs, stored under the key
	/// inivite_gegner_name as written; the friend list is refreshed for picking an opponent.
	/// </summary>
	public static void Init_Einladung_Start_Menu(string my_gegner_name)
	{
		if(DEBUG_ON) Debug.Log("Init_Einladung_Start_Menu()");

		if(my_gegner_name == string.Empty)
		{
			invite_gegner_name = PlayerPrefs.GetString ("inivite_gegner_name", string.Empty);
		}
		else
		{
			invite_gegner_name = my_gegner_name;
		}

		invite_gegner_id = 0;
		
		modus = 57;
		game_typ = 2;
		
		agui.Init_GUI_Config ("_invitation_start_menu", 1);

		instance.StartCoroutine (network.Send ("get_list_friends", "quiz_user.php?mode=get_list_friends&user="+input_login+"&pass="+input_pass));
	}
	
	void Update_Einladung_Start_Menu()
	{
		if(Input.GetMouseButtonDown(0))
		{
			if (utils.MausRect (agui.GetRect ("button_search"))) 
			{
				utils.Init_FX ();
				Init_Search_Name ();
			}

			if (utils.MausRect (agui.GetRect ("button_friends"))) 
			{
				if(DEBUG_ON) Debug.Log("Friends List");
				utils.Init_FX ();
				Init_Friend_List();
			}

			// The opponent name is stored even when the invite is refused; inviting oneself is
			// refused with a message.
			if (utils.MausRect (agui.GetRect ("button_invite"))) 
			{
				if(DEBUG_ON) Debug.Log("Invite");
				utils.Init_FX ();
				PlayerPrefs.SetString("inivite_gegner_name", invite_gegner_name);
				
				if(invite_gegner_name == input_login)
				{
					AMSG.Make(LANG._LOCA("lang_error_invite_myself"), Color.red, 2.0f);
				}
				else
				{
					StartCoroutine (network.Send ("start_invite_game", "quiz_game.php?mode=create_invite_game&host_id="+user_id+"&client_name="+invite_gegner_name));
				}
			}
			if (utils.MausRect (agui.GetRect ("button_cancel"))) 
			{
				if(DEBUG_ON) Debug.Log("Abbruch");
				utils.Init_FX ();
				Init_Einladung_Menu();
			}
		}
	}
	
	private void Draw_Einladung_Start_Menu()
	{
		agui.Draw ();
		agui.SetText("button_name", invite_gegner_name);
	}

	//FRIEND LIST
	private void Init_Friend_List()
	{
		if(DEBUG_ON) Debug.Log("Init_Friend_List()");
		
		modus = 58;
		
		agui.Init_GUI_Config ("_invitation_friend_list", 1);

	}
	
	/// <summary>
	/// OK writes back the friend list, dropping entries marked for deletion, and returns to the
	/// invite screen.
	/// </summary>
	private void Update_Friend_List()
	{
		if(Input.GetMouseButtonDown(0))
		{
			if (utils.MausRect (agui.GetRect ("button_ok"))) 
			{
				if(DEBUG_ON) Debug.Log("Abbruch");
				utils.Init_FX ();
				Save_Friend_List();
				Init_Einladung_Start_Menu(string.Empty);
			}
		}
	}
	
	private void Draw_Friend_List()
	{
		agui.Draw ();
	}

	/// <summary>
	/// Joins the user_ids of entries not marked delete == 2 with ';' and trims a trailing ';'. Ids
	/// 4, 7 and 9 with 9 marked give "4;7;" and then "4;7". A null list sends nothing.
	/// </summary>
	public void Save_Friend_List()
	{
		if (t_friend == null)
						return;
		string my_new_friend_list = string.Empty;
		for(int x=0; x<t_friend.Length; x++)
		{
			if(t_friend[x].delete == 2) continue;

			my_new_friend_list = my_new_friend_list+t_friend[x].user_id;
			if(x< t_friend.Length-1)
			{
				my_new_friend_list = my_new_friend_list+";";
			}
		}

		my_new_friend_list = my_new_friend_list.TrimEnd(';');
		if(DEBUG_ON) Debug.Log("New Friend List: "+my_new_friend_list);
		StartCoroutine (network.Send ("set_list_friends", "quiz_user.php?mode=set_list_friends&user="+input_login+"&pass="+input_pass+"&friends="+my_new_friend_list));
	}

	//SEARCH NAME
	private void Init_Search_Name()
	{
		if(DEBUG_ON) Debug.Log("Init_Search_Name()");
		
		modus = 59;
		
		agui.Init_GUI_Config ("_invitation_search_name", 1);

		t_search_name = null;
		search_name = string.Empty;
	}

	private void Update_Search_Name()
	{
		if(Input.GetMouseButtonDown(0))
		{
			if (utils.MausRect (agui.GetRect ("button_search"))) 
			{
				if(DEBUG_ON) Debug.Log("Suchen "+search_name);
				// Searches need at least three characters.
				if(search_name.Length >= 3)
				{
					StartCoroutine (network.Send ("search_name", "quiz_user.php?mode=search_name&search="+search_name));
				}
				else
				{
					AMSG.Make ("Suchbegriff Mindestlänge 3 Buchstaben", Color.red, 2.0f);
				}
			}
			if (utils.MausRect (agui.GetRect ("button_cancel"))) 
			{
				if(DEBUG_ON) Debug.Log("Abbruch");
				utils.Init_FX ();
				Init_Einladung_Start_Menu(string.Empty);
			}
		}
	}
	
	/// <summary>
	/// The search name is typed into a text field laid over the button_name rect.
	/// </summary>
	private void Draw_Search_Name()
	{
		agui.Draw ();

		GUI.skin.label.normal.textColor = agui.GetColor ("button_name");
		GUI.skin.label.font = agui.GetFont ("button_name"); 
		GUI.skin.label.fontSize = agui.GetFontSize ("button_name"); 
		search_name = GUI.TextField(agui.GetRectBorder ("button_name"), search_name);
	}

	/// <summary>
	/// Makes game index the current invitation game and requests its questions with game_typ and
	/// language.
	/// </summary>
	public static void Continue_Invitation_Game(int index)
	{
		game_id = t_invitation_game [index].game_id;
		host_id = t_invitation_game [index].p1;
		client_id = t_invitation_game [index].p2;
		
		select_invitation_game = index;
		//set invitation_game as current
		instance.StartCoroutine (network.Send ("get_invitation_questions", "quiz_game.php?mode=get_questions&game_id="+game_id+"&game_typ="+game_typ+"&lang="+LANG.sel_language));
	}
	
	/// <summary>
	/// Restores a saved invitation game into the live game state. Both answer strings are parsed
	/// into host_answer and client_answer, which must already be sized (see New_Game). Each string
	/// must hold at least that many ';'-separated integers, since int.Parse runs on every one.
	/// Avatars, names, scores and the local player's own progress are then set before the summary
	/// or finale opens.
	/// </summary>
	public static void Start_Invitation_Game()
	{
		if(DEBUG_ON) Debug.Log("Start_Invitation_Game() "+select_invitation_game);
		int index = select_invitation_game;
		
		//werte erneut setzen wegen falscher host client ids fuer get spiele zum schnellen holen
		host_id = t_invitation_game [index].p1;
		client_id = t_invitation_game [index].p2;
		host_status = 0;
		client_status = 0;
		
		
		// Per-question values are copied by index up to the array length; surplus values in the
		// string are ignored.
		string[] my_host_string = t_invitation_game[index].p1_string.Split(";"[0]);
		for(int x=0; x<host_answer.Length; x++)
		{
			host_answer[x] = int.Parse(my_host_string[x]);
		}
		
		string[] my_client_string = t_invitation_game[index].p2_string.Split(";"[0]);
		for(int x=0; x<client_answer.Length; x++)
		{
			client_answer[x] = int.Parse(my_client_string[x]);
		}
		
		//Avatares
		host_avatar = new c_avatar ();
		host_avatar_string =  t_invitation_game[index].p1_avatar_string;
		host_avatar_modus =  t_invitation_game[index].p1_avatar_modus;
		host_avatar_photo =  t_invitation_game[index].p1_avatar_photo;
		host_avatar.avatar_string = host_avatar_string;
		host_avatar.modus = host_avatar_modus;
		host_avatar.photo_url = host_avatar_photo;
		host_avatar.Make(1);
		
		client_avatar = new c_avatar ();
		client_avatar_string =  t_invitation_game[index].p2_avatar_string;
		client_avatar_modus =  t_invitation_game[index].p2_avatar_modus;
		client_avatar_photo =  t_invitation_game[index].p2_avatar_photo;
		client_avatar.avatar_string = client_avatar_string;
		client_avatar.modus = client_avatar_modus;
		client_avatar.photo_url = client_avatar_photo;
		client_avatar.Make(2);
		
		host_name = t_invitation_game[index].p1_name;
		client_name = t_invitation_game[index].p2_name;
		
		// Scores are the sum of each player's non-negative per-question values (see Get_Score).
		host_score = Get_Score(t_invitation_game[index].p1_string);
		client_score = Get_Score(t_invitation_game[index].p2_string);
		
		//Wann kommt Frage???
		if(int.Parse(user_id) == int.Parse(t_invitation_game[index].p1)) //ich bin host
		{
			// The local player's own progress decides where play resumes.
			akt_runde = t_invitation_game[index].p1_akt_runde;
			akt_frage = t_invitation_game[index].p1_akt_frage;
		}
		else //ich bin client
		{
			akt_runde = t_invitation_game[index].p2_akt_runde;
			akt_frage = t_invitation_game[index].p2_akt_frage;
		}
		
		if(DEBUG_ON) Debug.Log("akt_frage: "+akt_frage);
		if(DEBUG_ON) Debug.Log("akt_runde: "+akt_runde);
		
		if(DEBUG_ON) Debug.Log("status: "+t_invitation_game [index].status);
		
		//runde berechnen, wer schaut rein und in welcher Runde muss weiter gespielt werden
		if(t_invitation_game[index].p1_akt_runde < t_invitation_game[index].p2_akt_runde)
		{
			game_play_runde = t_invitation_game[index].p2_akt_runde;
		}
		else if(t_invitation_game[index].p2_akt_runde < t_invitation_game[index].p1_akt_runde)
		{
			game_play_runde = t_invitation_game[index].p1_akt_runde;
		}
		else if(t_invitation_game[index].p1_akt_runde >= 1 && t_invitation_game[index].p1_akt_runde == t_invitation_game[index].p2_akt_runde) //naechste runde
		{
			game_play_runde = t_invitation_game[index].p1_akt_runde;
			game_play_runde++;
			if(game_play_runde > anz_runden) game_play_runde = anz_runden;
		}
		else
		{
			game_play_runde = t_invitation_game[index].p1_akt_runde;
		}
		
		// Round to play: the higher of both players' rounds, or the next round when both finished
		// the same round (capped at anz_runden), or 1 when neither has played. Rounds 2 and 1 give
		// 2; rounds 2 and 2 give 3; 0 and 0 give 1.
		if(game_play_runde == 0) game_play_runde = 1;
		
		// A finished game opens the finale, anything else the round summary.
		if(t_invitation_game [index].my_mode == "finale")
		{
			Init_Quiz_Finale();
		}
		else
		{
			Init_Quiz_Auswertung();
		}
	}
	
	/// <summary>
	/// Waiting screen before questions arrive; snapshots the current stats and achievements for
	/// later comparison and starts the 20-second question timeout.
	/// </summary>
	public static void Init_Start_Quiz()
	{
		if(DEBUG_ON) Debug.Log("Init_Start_Quiz() "+host_id+" "+client_id);
		
		modus = 60;
		
		agui.Init_GUI_Config ("_wait_connect", 1);

		AMSG.Make(LANG._LOCA("lang_generating_questions"), Color.green, 4.0f);

		Save_Stat_Werte();

		question_time_out = Time.time + 20.0f;
	}
	
	/// <summary>
	/// Sizes both answer arrays for anz_runden*fragen_pro_runde questions, e.g. 18 slots for 6
	/// rounds of 3, fills them with -1 for unplayed and restarts at question 0 of round 1.
	/// </summary>
	public static void New_Game()
	{
		host_answer = new int[anz_runden*fragen_pro_runde];
		client_answer = new int[anz_runden*fragen_pro_runde];
		
		for(int x=0; x<anz_runden*fragen_pro_runde; x++)
		{
			host_answer[x] = -1;
			client_answer[x] = -1;
		}
		
		//INIT
		akt_frage = 0;
		akt_runde = 1;
	}
	
	/// <summary>
	/// Every three seconds on the shared timer: the host asks the server to create the game and its
	/// questions, the client fetches them, until t_frage is filled.
	/// </summary>
	private void Update_Start_Quiz()
	{
		if (Time.time > live_duell_start_timer)
		{
			
			// Each side requests only while t_frage is null, so the polling stops once questions
			// have arrived.
			if(user_id == host_id && t_frage == null) //Create Game and not have q.
			{
				if(DEBUG_ON) Debug.Log("HOST startet Quiz und holt Fragen");
				StartCoroutine (network.Send ("create_game", "quiz_game.php?mode=create_game&host_id="+host_id+"&client_id="+client_id+"&connect_reset=1&game_typ="+game_typ+"&lang="+LANG.sel_language));
			}
			
			if(user_id == client_id && t_frage == null ) //Get Game and not have q.
			{
				if(DEBUG_ON) Debug.Log("CLIENT holt Fragen");
				StartCoroutine (network.Send ("get_questions", "quiz_game.php?mode=get_questions&host_id="+host_id+"&client_id="+client_id+"&game_typ="+game_typ+"&lang="+LANG.sel_language));

				// Only the client gives up after question_time_out; the host keeps retrying until
				// it cancels.
				if(Time.time > question_time_out)
				{
					AMSG.Make(LANG._LOCA("lang_game_cancel"), Color.red, 5.0f);
					Init_Menu();
				}
			}
			
			live_duell_start_timer = Time.time + 3.0f;
		}
		
		if(Input.GetMouseButtonDown(0))
		{
			if (utils.MausRect (agui.GetRect ("button_cancel"))) 
			{
				if(DEBUG_ON) Debug.Log("Cancel Connect");
				Init_Menu ();
			}
		}
	}
	
	private void Draw_Start_Quiz()
	{
		agui.Draw ();
	}

	public static void Init_Interstitial(string was_danach)
	{

		if(DEBUG_ON) Debug.Log("Init_Interstitial() "+was_danach);

		aktion_nach_interstitial = was_danach;

		// The ad is skipped, going straight to the target, only when the purchase exists and it is
		// not the web finale. On iOS and Android the finale always skips the ad. For example, an
		// unpurchased Android user gets the ad before a question but not before the finale.
		bool ganz_weiter = true;

		if(my_platform == platform.web && aktion_nach_interstitial == "finale")
		{
			ganz_weiter = false;
		}
		if(!MY_IAP.iap_purchased)
		{
			ganz_weiter = false;
		}

		//Android, IOS wegen Apples and Google Regeln
		if(my_platform == platform.ios || my_platform == platform.android)
		{
			if(aktion_nach_interstitial == "finale")
			{
				ganz_weiter = true;
			}
		}

		if(ganz_weiter)
		{
			Weiter_Nach_Interstitial();
		}
		else
		{
			// Ad path: a five-second minimum and the ad screen under modus 61.
			ende_interstitial = false;
			timer_ende_interstitial = Time.time + 5.0f;
			modus = 61;
			agui.Init_GUI_Config ("_interstitial", 1);
			
			werbung.Init_Interstitial();
		}

	}
	
	
	/// <summary>
	/// Update returns before this while werbung.show_interstitial is true, so the timer is checked
	/// only once that flag is clear; after five seconds, or earlier if ende_interstitial was
	/// already set, play continues.
	/// </summary>
	static void Update_Interstitial()
	{
		if(Time.time > timer_ende_interstitial)
		{
			ende_interstitial = true;
		}

		if(ende_interstitial)  
		{
			werbung.Show_Banner(true);
			
			Weiter_Nach_Interstitial();
		}
	}
	
	private static void Draw_Interstitial()
	{
		agui.Draw ();
	}
	
	/// <summary>
	/// Opens the screen named by aktion_nach_interstitial.
	/// </summary>
	private static void Weiter_Nach_Interstitial()
	{
		if(aktion_nach_interstitial == "quiz_frage")
		{
			Init_Quiz_Frage ();
		}
		
		if(aktion_nach_interstitial == "finale")
		{
			Init_Quiz_Finale ();
		}

		if(aktion_nach_interstitial == "auswertung")
		{
			Init_Quiz_Auswertung ();
		}
	}

	public static void Init_VS_Screen()
	{
		if(DEBUG_ON) Debug.Log("Init_VS_Screen()");

		// The VS screen lasts 2.5 seconds before Update_VS_Screen moves on.
		ende_vs_screen = Time.time + 2.5f;

		modus = 62;
		
		// Clears any open dialog, then builds both players' avatars from the stored strings, modes
		// and photos.
		Close_Dialog ();
		agui.Init_GUI_Config ("_vs_screen", 1);

		//Avatares
		host_avatar = new c_avatar ();
		host_avatar.avatar_string =  host_avatar_string;
		host_avatar.modus = host_avatar_modus;
		host_avatar.photo_url =  host_avatar_photo;
		host_avatar.Make(1);

		client_avatar = new c_avatar ();
		client_avatar.avatar_string =  client_avatar_string;
		client_avatar.modus = client_avatar_modus;
		client_avatar.photo_url =  client_avatar_photo;
		client_avatar.Make(2);

		// Empty strings keep the stat labels untouched until get_vs_info delivers values.
		host_skill_string = string.Empty;
		client_skill_string = string.Empty;
		host_activity_string = string.Empty;
		client_activity_string = string.Empty;

		//VS also get interessante Stats
		instance.StartCoroutine (network.Send ("get_vs_info", "quiz_stat.php?mode=get_vs_info&host_name="+host_name+"&client_name="+client_name+"&lang="+LANG.sel_language));
	}

	/// <summary>
	/// When time is up this leads to the first question, through the ad screen when one applies.
	/// </summary>
	static private void Update_VS_Screen()
	{
		if (Time.time > ende_vs_screen)
		{
			Init_Interstitial("quiz_frage");
		}
		
		if(Input.GetMouseButtonDown(0))
		{
			if (utils.MausRect (agui.GetRect ("button_cancel"))) 
			{
				if(DEBUG_ON) Debug.Log("Cancel Connect");
				Init_Menu ();
			}
		}

	}

	/// <summary>
	/// Names and avatars are always drawn; each stat label is only set once its text is non-empty.
	/// </summary>
	static private void Draw_VS_Screen()
	{
		agui.Draw ();

		//Bild und Name unten links
		agui.SetText("label_name_host", host_name);
		agui.SetText("label_name_client", client_name);

		//Avatar
		if(host_avatar != null)
		{
			host_avatar.Draw(agui.GetRect ("img_avatar_host"));
		}

		if(client_avatar != null)
		{
			client_avatar.Draw(agui.GetRect ("img_avatar_client"));
		}

		//stats
		if(host_skill_string != string.Empty)
		{
			agui.SetText("label_skill_host", LANG._LOCA("lang_stat_skill")+" : "+host_skill_string);
		}
		if(client_skill_string != string.Empty)
		{
			agui.SetText("label_skill_client", LANG._LOCA("lang_stat_skill")+" : "+client_skill_string);
		}
		if(host_activity_string != string.Empty)
		{
			agui.SetText("label_activity_host", LANG._LOCA("lang_stat_activity")+" : "+host_activity_string);
		}
		if(client_activity_string != string.Empty)
		{
			agui.SetText("label_activity_client", LANG._LOCA("lang_stat_activity")+" : "+client_activity_string);
		}
		
	}

	/// <summary>
	/// Sets up one question. Result bitmaps load from the current graphics set and a random
	/// correct-answer button is chosen. Hit areas are read, the click state reset and the countdown
	/// started.
	/// </summary>
	public static void Init_Quiz_Frage()
	{
		if(DEBUG_ON) Debug.Log("Init_Quiz_Frage()");
		
		modus = 70;
		
		Close_Dialog ();
		agui.Init_GUI_Config ("_question", 1);
		if(DEBUG_ON) Debug.Log("Calc: "+(akt_frage%fragen_pro_runde).ToString ());

		start_pfiff = false;

		if(DEBUG_ON) Debug.Log("agui.gui_pfad: "+agui.gui_pfad);

		// Answer bitmaps come from the graphics set in agui.gui_pfad, so switching sets in
		// settings changes them.
		bmpAnswerNeutral = Resources.Load(agui.gui_pfad+"/gui_answer_white") as Texture2D;
		bmpAnswerCorrect = Resources.Load(agui.gui_pfad+"/gui_answer_correct") as Texture2D;
		bmpAnswerWrong = Resources.Load(agui.gui_pfad+"/gui_answer_wrong") as Texture2D;

		// Random.Range with int bounds excludes the upper one, so the button is 1 to 4.
		quiz_zufall = Random.Range (1, 5);

		rectFrage = new Rect[5];
		rectFrage[0] = agui.GetRect ("button_question");
		rectFrage[1] = agui.GetRect ("button_answer1");
		rectFrage[2] = agui.GetRect ("button_answer2");
		rectFrage[3] = agui.GetRect ("button_answer3");
		rectFrage[4] = agui.GetRect ("button_answer4");
		
		show_correct_answer = false;
		show_correct_visible = false;
		my_click = 0;

		typZeitbalken = 2;

		// Assumes t_frage holds an entry for akt_frage with a non-null spezial.
		if(t_frage[akt_frage].spezial != string.Empty)
		{
			fx.Init_Jiggle("_LOCA/"+LANG.sel_language+"/top-aktuell", 4, 3.0f, fx.position.top_right, new Vector2(0, 0), 0.0f);
		}

		Init_Zeitbalken();
	}

	/// <summary>
	/// Handles the answer buttons; the timeout check runs in Update_Zeitbalken, which
	/// Draw_Quiz_Frage calls.
	/// </summary>
	public static void Update_Quiz_Frage()
	{

		// A zero rect for the last answer means the layout had no size when Init_Quiz_Frage read
		// it, so all five rects are read again.
		if(rectFrage[4] == new Rect(0, 0, 0, 0))
		{
			rectFrage[0] = agui.GetRect ("button_question");
			rectFrage[1] = agui.GetRect ("button_answer1");
			rectFrage[2] = agui.GetRect ("button_answer2");
			rectFrage[3] = agui.GetRect ("button_answer3");
			rectFrage[4] = agui.GetRect ("button_answer4");
		}

		//Richtigen Texsten anzeigen
		if(show_correct_answer)
		{
			// After answering, the result display turns on and off every 0.3 s.
			if(Time.time > show_correct_timer)
			{
				
				if(show_correct_visible)
				{
					show_correct_visible = false;
				}
				else
				{
					show_correct_visible = true;
				}
				
				show_correct_timer = Time.time + 0.3f;
			}
		}
		
		//Richtige Anwort blinken
		if(show_correct_answer && show_correct_visible)
		{
			
			// During the visible phase the correct button flips every 0.2 s between correct and
			// neutral.
			if(Time.time > answer_blink_timer)
			{
				
				if(answer_blinken)
				{
					answer_blinken = false;
				}
				else
				{
					answer_blinken = true;
				}
				
				answer_blink_timer = Time.time + 0.2f;
			}
		}
		
		//Anderer Buttons
		if(Input.GetMouseButtonDown(0))
		{
			// A click is only taken before the result is shown. The answer counts as correct
			// exactly when the clicked button is quiz_zufall, the one showing a1.
			if (utils.MausRect (rectFrage[1])) 
			{
				if(!show_correct_answer) //nur wenn noch nicht geklickt, ein mal klicken
				{
					utils.Init_FX ();
					my_click = 1;
					if(quiz_zufall == 1) //Antwort 1 ist richtig-button-bild-nr=1
					{   
						my_answer = 1;
					}
					else
					{
						my_answer = 0;
					}
					
					Action_Answer();
				}
			}
			
			if (utils.MausRect (rectFrage[2])) 
			{
				if(!show_correct_answer) //nur wenn noch nicht geklickt, ein mal klicken
				{
					utils.Init_FX ();
					my_click = 2;
					if(quiz_zufall == 2) //Antwort 1 ist richtig
					{                   //Buttonbild mit nr1
						my_answer = 1;
					}
					else
					{
						my_answer = 0;
					}
					
					Action_Answer();
					
				}
			}
			
			if (utils.MausRect (rectFrage[3])) 
			{
				if(!show_correct_answer) //nur wenn noch nicht geklickt, ein mal klicken
				{
					utils.Init_FX ();
					my_click = 3;
					if(quiz_zufall == 3) //Antwort 1 ist richtig
					{
						my_answer = 1;
					}
					else
					{
						my_answer = 0;
					}
					
					Action_Answer();
				}
			}
			
			if (utils.MausRect (rectFrage[4])) 
			{
				if(!show_correct_answer) //nur wenn noch nicht geklickt, ein mal klicken
				{
					utils.Init_FX ();
					my_click = 4;
					if(quiz_zufall == 4) //Antwort 1 ist richtig
					{
						my_answer = 1;
					}
					else
					{
						my_answer = 0;
					}
					
					Action_Answer();
				}
			}
			
			// Cancel asks for confirmation through dialog type 1 instead of leaving at once.
			if (utils.MausRect (agui.GetRect("button_cancel"))) 
			{
				utils.Init_FX ();
				Init_Dialog(1, string.Empty);
			}
		}
	}
	
	/// <summary>
	/// Runs the countdown logic from the GUI pass, then draws the question, the answers swapped by
	/// quiz_zufall and the result colouring.
	/// </summary>
	public static void Draw_Quiz_Frage()
	{
		Update_Zeitbalken();
		agui.Draw ();

		agui.SetColor ("button_question", Color.white);
		agui.SetColor ("button_answer1", Color.white);
		agui.SetColor ("button_answer2", Color.white);
		agui.SetColor ("button_answer3", Color.white);
		agui.SetColor ("button_answer4", Color.white);
		
		agui.SetText ("button_question", t_frage [akt_frage].f);
		// quiz_zufall swaps a1 with the answer of that button: with 3, button 1 shows a3, button 2
		// a2, button 3 a1 and button 4 a4.
		switch (quiz_zufall) {
		case 1:
			agui.SetText ("button_answer1", t_frage [akt_frage].a1);
			agui.SetText ("button_answer2", t_frage [akt_frage].a2);
			agui.SetText ("button_answer3", t_frage [akt_frage].a3);
			agui.SetText ("button_answer4", t_frage [akt_frage].a4);
			break;
		case 2:
			agui.SetText ("button_answer1", t_frage [akt_frage].a2);
			agui.SetText ("button_answer2", t_frage [akt_frage].a1);
			agui.SetText ("button_answer3", t_frage [akt_frage].a3);
			agui.SetText ("button_answer4", t_frage [akt_frage].a4);
			break;
		case 3:
			agui.SetText ("button_answer1", t_frage [akt_frage].a3);
			agui.SetText ("button_answer2", t_frage [akt_frage].a2);
			agui.SetText ("button_answer3", t_frage [akt_frage].a1);
			agui.SetText ("button_answer4", t_frage [akt_frage].a4);
			break;
		case 4:
			agui.SetText ("button_answer1", t_frage [akt_frage].a4);
			agui.SetText ("button_answer2", t_frage [akt_frage].a2);
			agui.SetText ("button_answer3", t_frage [akt_frage].a3);
			agui.SetText ("button_answer4", t_frage [akt_frage].a1);
			break;
		}

		// Only in the visible phase: a wrong click turns the clicked button to the wrong bitmap
		// while the correct button alternates between correct and neutral. After a timeout
		// my_click is 0, which matches no case, so only the correct button blinks.
		if (show_correct_answer && show_correct_visible) 
		{
			if(quiz_zufall != my_click)
			{
				switch (my_click) 
				{
				case 1:
					agui.SetBitmap ("button_answer1", bmpAnswerWrong);
					break;
				case 2:
					agui.SetBitmap ("button_answer2", bmpAnswerWrong);
					break;
				case 3:
					agui.SetBitmap ("button_answer3", bmpAnswerWrong);
					break;
				case 4:
					agui.SetBitmap ("button_answer4", bmpAnswerWrong);
					break;

				}
			}

			if(answer_blinken)
			{
				switch (quiz_zufall) 
				{
				case 1:
					agui.SetBitmap ("button_answer1", bmpAnswerCorrect);
					break;
				case 2:
					agui.SetBitmap ("button_answer2", bmpAnswerCorrect);
					break;
				case 3:
					agui.SetBitmap ("button_answer3", bmpAnswerCorrect);
					break;
				case 4:
					agui.SetBitmap ("button_answer4", bmpAnswerCorrect);
					break;
					
				}
			}
			else
			{
				switch (quiz_zufall) 
				{
				case 1:
					agui.SetBitmap ("button_answer1", bmpAnswerNeutral);
					break;
				case 2:
					agui.SetBitmap ("button_answer2", bmpAnswerNeutral);
					break;
				case 3:
					agui.SetBitmap ("button_answer3", bmpAnswerNeutral);
					break;
				case 4:
					agui.SetBitmap ("button_answer4", bmpAnswerNeutral);
					break;
				}
			}
		}
		Draw_Zeitbalken ();

	}
	
	/// <summary>
	/// Takes the answer once: freezes the timer values for scoring and starts Next_Frage 2.5
	/// seconds later. A random sound then plays about half the time.
	/// </summary>
	private static void Action_Answer()
	{
		if(show_correct_answer) return;
		
		//normale Aktion bei Frage
		show_correct_answer = true;

		save_timerZeitbalken = timerZeitbalken;
		time_click_answer = Time.time;
		// The delay leaves time for the result blinking, and the dialog's confirm button cancels
		// this invoke.
		instance.Invoke ("Next_Frage", 2.5f);
		
		if(my_answer == 1)
		{
			if(DEBUG_ON) Debug.Log("RICHTIG!");

			//RANDOM RICHTIG SOUND
			if (Random.Range(0, 100) > 50)
			{
				// Range(0,100) > 50 holds for 49 of 100 values; one of right1 to right4 is played.
				int x = Random.Range(1, 5);
				utils.Klang("right"+x);
			}
		}
		else
		{
			if(DEBUG_ON) Debug.Log("FALSCH!");

			//RANDOM FALSCH SOUND
			if (Random.Range(0, 100) > 50)
			{
				// One of wrong1 to wrong6 is played.
				int x = Random.Range(1, 7);
				utils.Klang("wrong"+x);
			}
		}

	}

	//ZEITBALKEN
	private static void Init_Zeitbalken()
	{
		// Reads the timer area and picks the countdown graphic, through agui.Load_Element with an
		// external layout or from Resources otherwise.
		rectZeitbalken = agui.GetRect ("img_timer");

		if(agui.extern_gui)
		{
			agui.Load_Element("zeitbalken", 0, 11);
		}
		else
		{
			if(typZeitbalken == 1) bmpZeitbalken = Resources.Load(agui.gui_pfad+"/zeitbalken") as Texture2D;
			if(typZeitbalken == 2) bmpZeitbalken = Resources.Load("gfx/zeit_zahn") as Texture2D;
		}

		// Text longer than 80 characters gets proportionally more time: 120 characters give a
		// scale of 1.5 and 30 s, 40 characters stay at the minimum of 20 s.
		float max_len = 80.0f; //MaximalZeichenLaenge
		float skala = t_frage[akt_frage].f.Length / max_len;
		if(skala < 1.0f)
		{
			skala = 1.0f;
		}
		antwort_zeit = basis_antwort_zeit * skala;

		// The question's clock starts now; save_timerZeitbalken starts equal so a timeout display
		// has a sane value.
		timerZeitbalken = Time.time;
		save_timerZeitbalken = timerZeitbalken;
	}
	
	private static void Update_Zeitbalken()
	{
		// The early returns only skip the checks: elapsed time is still measured from
		// timerZeitbalken, so a question left past its limit behind a dialog or ad times out as
		// soon as these end.
		if(show_correct_answer) return;
		if(anDialog) return;
		if(werbung.show_interstitial) return;

		float vergangen = Time.time-timerZeitbalken;
		// Share of time left, e.g. 5 s into 20 s gives 75%, which sets the width of the type 1
		// bar.
		float rest_prozent = 100.0f - vergangen*100.0f/antwort_zeit;
		
		if(typZeitbalken == 1)
		{
			Rect my_bak = agui.GetRectBorder("img_timer");
			rectZeitbalken = new Rect (my_bak.x, my_bak.y, my_bak.width*rest_prozent/100.0f, my_bak.height);
		}

		if(typZeitbalken == 2)
		{
			//Pfiff bei der ersten Frage einer Runde
			if(!start_pfiff && Time.time > timerZeitbalken && (akt_frage%fragen_pro_runde) == 0)
			{
				// The whistle sounds once on the first question of a round, when akt_frage is a
				// multiple of fragen_pro_runde.
				start_pfiff = true;
				utils.Klang ("pfiff");
			}

			// Whole seconds elapsed, rounded down by the cast.
			int this_sec = (int)(Time.time-timerZeitbalken); //Zeit muss abgerundet werden!!!
			
			// At most one tick per second. With 20 s to answer, seconds 1 to 14 give the low tick
			// and seconds 15 to 20, the last five, the loud one.
			if(Time.time > next_clock_tick && antwort_zeit - this_sec >= 0 && Time.time > timerZeitbalken)
			{
				if(antwort_zeit - this_sec <= 5)
				{
					utils.Klang ("clock_tick");
				}
				else
				{
					if(this_sec >= 1)
					{
						utils.Klang ("clock_tick_low");
					}
				}
				next_clock_tick = Time.time+1.0f;
			}
		}

		// Time's up counts as a wrong answer with no button clicked.
		if(vergangen>antwort_zeit)
		{
			my_answer = 0;
			Action_Answer();
		}
	}

	/// <summary>
	/// Type 1 draws the shrinking bar; type 2 draws one tooth per second of answer time.
	/// </summary>
	private static void Draw_Zeitbalken()
	{
		if(bmpZeitbalken != null)
		{
			if(typZeitbalken == 1)
			{
				GUI.DrawTexture(rectZeitbalken, bmpZeitbalken);
			}
			if(typZeitbalken == 2)
			{
				int this_sec = (int)(Time.time-timerZeitbalken);
				// Teeth share the width evenly and keep a fixed aspect: 600 px for 20 s gives 30
				// px wide teeth about 19.5 px high, aligned to the bottom edge.
				float zahn_width = rectZeitbalken.width/(int)antwort_zeit;
				float zahn_height = zahn_width/1.54f;
				//Richtigne Grafik anzeigen, pixelgenaue Messung!!!

				if(show_correct_answer)
				{
					// After an answer the lit teeth stay frozen at the elapsed seconds of the
					// click, e.g. 7 teeth for a click after 7.8 s.
					this_sec = (int)(time_click_answer-save_timerZeitbalken);
				}

				for(int x=0; x<(int)antwort_zeit; x++)
				{
					float xpos = rectZeitbalken.x + x*zahn_width;
					float ypos = rectZeitbalken.y + rectZeitbalken.height-zahn_height;

					// Unlit teeth are dark, passed seconds gold, and passed seconds in the last
					// five slots orange (slots 15 to 19 of 20).
					GUI.color = new Color(0.21f, 0.31f, 0.38f);
					if(x < this_sec)
					{
						GUI.color = new Color(0.91f, 0.71f, 0.17f);
						if(x >= antwort_zeit-5)
						{
							GUI.color = new Color(1.0f, 0.39f, 0);
						}
					}
					GUI.DrawTexture(new Rect(xpos, ypos, zahn_width, zahn_height), bmpZeitbalken);
				}

			}
			GUI.color = Color.white;
		}
	}

	/// <summary>
	/// Runs 2.5 seconds after an answer. It scores the answer, hands it to SingleModus or SHOW when
	/// one of them runs, and otherwise reports it to the server. Then it opens the round summary or
	/// the next question.
	/// </summary>
	private void Next_Frage()
	{
		//Punkte
		my_punkte = 0;
		if(my_answer == 1)
		{
			// Points depend on the time left when answering: an answer after 5 s of 20 gives
			// |5-20| = 15, 15*1000/4 = 3750, plus 1 = 3751 points; a wrong answer scores 0.
			my_punkte = 1+ (int)(Mathf.Abs(time_click_answer-save_timerZeitbalken-antwort_zeit)*1000/4); //4ms pro Punkt, in 1000 multiplizieren mit (int) damit sie auch genutzt werden;

		}

		// SingleModus and SHOW take over with my_punkte already set and skip the server reporting
		// below.
		if(SingleModus.single_mode > 0)
		{
			SingleModus.Next_Frage();
			return;
		}


		if(SHOW.show_mode > 0)
		{
			SHOW.Next_Frage();
			return;
		}

		// The server keeps a count of right and wrong answers per user.
		if(my_answer == 1)
		{
			if(DEBUG_ON) Debug.Log("RICHTIG!");
			StartCoroutine (network.Send ("send_stat", "quiz_user.php?mode=inc_correct&user="+input_login+"&pass="+input_pass));
		}
		else
		{
			if(DEBUG_ON) Debug.Log("FALSCH!");
			StartCoroutine (network.Send ("send_stat", "quiz_user.php?mode=inc_wrong&user="+input_login+"&pass="+input_pass));
		}

		if(DEBUG_ON) Debug.Log("my_punkte: "+my_punkte);

		if(DEBUG_ON) Debug.Log ("Next_Frage() ");
		
		// The host's answers go to a1, the client's to a2.
		string answer_file = "a1";
		//Je nachdem wer ich bin, soll es auf host-eintrag oder client-eintrag gespeichert werden
		if(int.Parse(user_id) != int.Parse(host_id))
		{
			answer_file = "a2";
		}

		//bei sofort nav holen
		if(host_name == string.Empty && client_name == string.Empty)
		{
			// Names are fetched when neither is known yet, e.g. after a game was started without
			// the VS screen.
			StartCoroutine (network.Send ("player_names", "quiz_game.php?mode=get_player_names&host_id="+host_id+"&client_id="+client_id));
		}
		
		// The score itself is sent as the answer value, 0 for wrong, matching the host_answer
		// encoding.
		StartCoroutine (network.Send ("send_answer", "quiz_game.php?mode=send_answer&file="+answer_file+"&game_id="+game_id+"&akt_frage="+akt_frage+"&answer_string="+my_punkte));
		
		akt_frage++;
		
		// With 3 questions per round, answering index 2 makes akt_frage 3 and opens the summary;
		// answering index 0 goes on to question 1.
		if((akt_frage%fragen_pro_runde) == 0)
		{
			Init_Quiz_Auswertung();
		}
		else
		{
			Init_Quiz_Frage();
		}
		
	}
	
	/// <summary>
	/// Live duels only: leaves to the menu with a message when the local player's own status is 3;
	/// user_id, host_id and client_id must parse as integers.
	/// </summary>
	public static void Check_Alive()
	{
		if(game_typ == 2) return;
		if(DEBUG_ON) Debug.Log("Check_Alive()");
		//Bei programmabbruch des messen, alive-check
		if(int.Parse(user_id) == int.Parse(host_id) && host_status == 3)
		{
			AMSG.Make(LANG._LOCA("lang_inactive_cancel"), Color.red, 5.0f);
			//returned of quiz, cancel game, because obonent not did any for long time
			Init_Menu();
		}
		if(int.Parse(user_id) == int.Parse(client_id) && client_status == 3)
		{
			AMSG.Make(LANG._LOCA("lang_inactive_cancel"), Color.red, 5.0f);
			//returned of quiz, cancel game, because obonent not did any for long time
			Init_Menu();
		}
	}
	
	public static void Init_Quiz_Auswertung()
	{
		if(DEBUG_ON) Debug.Log("Init_Quiz_Auswertung()");
		
		modus = 80;

		agui.Init_GUI_Config ("_round", 1);

		// Result marks load through agui.Load_Element with an external layout and from Resources
		// otherwise; the blank mark always loads from Resources.
		if(agui.extern_gui)
		{
			agui.Load_Element("wrong", 0, 12);
		}
		else
		{
			bmpFalsch = Resources.Load(agui.gui_pfad+"/wrong") as Texture2D;
		}

		if(agui.extern_gui)
		{
			agui.Load_Element("correct", 0, 13);
		}
		else
		{
			bmpRichtig1 = Resources.Load(agui.gui_pfad+"/correct_green") as Texture2D;
		}

		if(agui.extern_gui)
		{
			agui.Load_Element("correct", 0, 14);
		}
		else
		{
			bmpRichtig2 = Resources.Load(agui.gui_pfad+"/correct_green") as Texture2D;
		}

		bmpBlanko = Resources.Load(agui.gui_pfad+"/blanko") as Texture2D;
		

		utils.Klang ("auswertung");		
	}
	
	/// <summary>
	/// With an external layout the avatars may have empty rects after Init, so they are built again
	/// once they are zero.
	/// </summary>
	private void Update_Quiz_Auswertung()
	{
		//Nur falls extern_gui
		if(agui.extern_gui)
		{
			if(host_avatar != null && host_avatar.rectAvatar == new Rect(0, 0, 0, 0))
			{
				host_avatar.Make(1);
			}
			if(client_avatar != null && client_avatar.rectAvatar == new Rect(0, 0, 0, 0))
			{
				client_avatar.Make(2);
			}
		}

		// Live duels poll the game status every three seconds while the summary is shown.
		if (Time.time > quiz_timer)
		{
			if(game_typ == 1)
			{
				StartCoroutine (network.Send ("get_game_status", "quiz_game.php?mode=get_game_status&game_id="+game_id));
			}
			quiz_timer = Time.time + 3.0f;
		}
		
		if(Input.GetMouseButtonDown(0))
		{
			if (utils.MausRect (agui.GetRect ("button_continue"))) 
			{
				if(DEBUG_ON) Debug.Log("continue "+akt_runde+" "+anz_runden);
				// Live duels continue only while rounds remain; akt_runde is recomputed in
				// Draw_Quiz_Auswertung.
				if(game_typ == 1 && akt_runde <= anz_runden)
				{	
					//Connect
					utils.Init_FX ();
					Init_Quiz_Frage();
				}
				
				if(game_typ == 2)
				{
					//Einladung
					utils.Init_FX ();
					// Invitation duels advance one question and recompute the round: with 3 per
					// round, akt_frage 2 becomes 3 and round 2. Play goes on while questions
					// remain and the round does not pass game_play_runde, otherwise it returns to
					// the invitation list.
					akt_frage++;

					akt_runde = akt_frage/fragen_pro_runde+1;

					if(DEBUG_ON) Debug.Log("akt_frage: "+akt_frage);
					if(DEBUG_ON) Debug.Log("akt_runde: "+akt_runde);
					if(DEBUG_ON) Debug.Log("game_play_runde: "+game_play_runde);
					if(DEBUG_ON) Debug.Log("WEITER Update_Quiz_Auswertung()");
					if(akt_frage < anz_runden*fragen_pro_runde && akt_runde <= game_play_runde)
					{
						Init_Quiz_Frage();
					}
					else
					{
						Init_Einladung_Menu();
					}
				}
			}
			else if (utils.MausRect (agui.GetRect ("button_cancel"))) 
			{
				if(DEBUG_ON) Debug.Log("cancel");
				utils.Init_FX ();

				// A live duel asks for confirmation before cancelling; an invitation duel just
				// returns to the list, keeping its progress.
				if(game_typ == 1) Init_Dialog(1, string.Empty);
				if(game_typ == 2) Init_Einladung_Menu();
			}
		}
	}
	
	/// <summary>
	/// Draws one mark per question for each side, counts correct answers and shows points, names
	/// and avatars. A player with status 3 gets -- instead of marks.
	/// </summary>
	private void Draw_Quiz_Auswertung()
	{
		agui.Draw ();

		// Round number follows from akt_frage on every pass, e.g. akt_frage 3 with 3 per round
		// gives round 2.
		akt_runde = akt_frage/fragen_pro_runde+1;
		
		
		bool my_host_active = true;
		bool my_client_active = true;
		
		// The opponent is shown as inactive only when their status is 3; one's own status does not
		// hide one's own marks here.
		if(int.Parse(user_id) == int.Parse(host_id) && client_status == 3)
		{
			my_client_active = false;
		}
		if(int.Parse(user_id) == int.Parse(client_id) && host_status == 3)
		{
			my_host_active = false;
		}
		
		if(my_host_active)
		{
			
			host_richtig = 0;
			// Slot x uses layout element img_host_a<x> for answer x-1: values of 1 or more draw
			// the correct mark and count, 0 the wrong mark, -1 the blank.
			for(int x=1; x<=anz_runden*fragen_pro_runde; x++)
			{
				if(host_answer[x-1] >= 1)
				{
					GUI.DrawTexture (agui.GetRect ("img_host_a"+x), bmpRichtig1);
					host_richtig++;
				}
				else if(host_answer[x-1] == 0)
				{
					GUI.DrawTexture (agui.GetRect ("img_host_a"+x), bmpFalsch);
				}
				else
				{
					GUI.DrawTexture (agui.GetRect ("img_host_a"+x), bmpBlanko);
				}
			}
			
			agui.SetText ("label_points_host", host_score.ToString());
			agui.SetText ("label_score_host", host_richtig.ToString());
			agui.SetText ("label_name_host", host_name);
			
			if(host_avatar != null)
			{
				host_avatar.Draw(agui.GetRect ("img_avatar_host"));
			}
		}
		else
		{
			agui.SetText ("label_score_host", "--");
			agui.SetText ("label_name_host", host_name);
			
			if(host_avatar != null)
			{
				host_avatar.Draw(agui.GetRect ("img_avatar_host"));
			}
		}
		
		if(my_client_active)
		{
			client_richtig = 0;
			for(int x=1; x<=anz_runden*fragen_pro_runde; x++)
			{
				if(client_answer[x-1] >= 1)
				{
					GUI.DrawTexture (agui.GetRect ("img_client_a"+x), bmpRichtig2);
					client_richtig++;
				}
				else if(client_answer[x-1] == 0)
				{
					GUI.DrawTexture (agui.GetRect ("img_client_a"+x), bmpFalsch);
				}
				else
				{
					GUI.DrawTexture (agui.GetRect ("img_client_a"+x), bmpBlanko);
				}
			}
			
			agui.SetText ("label_points_client", client_score.ToString());
			agui.SetText ("label_score_client", client_richtig.ToString());
			agui.SetText ("label_name_client", client_name);
			
			if(client_avatar != null)
			{
				client_avatar.Draw(agui.GetRect ("img_avatar_client"));
			}
			
		}
		else
		{
			agui.SetText ("label_score_client", "--");
			agui.SetText ("label_name_client", client_name);
			
			if(client_avatar != null)
			{
				client_avatar.Draw(agui.GetRect ("img_avatar_client"));
			}
		}

		// The continue button shows for live duels while rounds remain and always for invitation
		// duels.
		if(game_typ == 1)
		{
			if(akt_runde <= anz_runden)
			{
				agui.SetDraw("button_continue", true);
			}
			else
			{
				agui.SetDraw("button_continue", false);
			}
		}
		if(game_typ == 2)
		{
			agui.SetDraw("button_continue", true);
		}

	}
	
	public static void Init_Quiz_Finale()
	{
		if(DEBUG_ON) Debug.Log("Init_Quiz_Finale()");

		agui.Init_GUI_Config ("_finale", 1);

		utils.Klang ("applause");

		revenge_enabled = false;
		revenge_action = 0;
		
		// The revenge countdown starts two seconds after the finale opens and ends ten seconds
		// later; the controls stay hidden until revenge_enabled becomes true.
		revenge_cancel_start = Time.time+2.0f;
		revenge_cancel_timer = revenge_cancel_start+10.0f;
		agui.Disable("label_revenge");
		agui.Disable("button_revenge");
		
		modus = 90;
	}
	
	/// <summary>
	/// Live duels poll the game status every three seconds and check_revenge every second, sending
	/// the local revenge_action each time.
	/// </summary>
	private void Update_Quiz_Finale()
	{
		if (Time.time > quiz_timer && game_typ == 1)
		{
			StartCoroutine (network.Send ("get_game_status", "quiz_game.php?mode=get_game_status&game_id="+game_id));
			quiz_timer = Time.time + 3.0f;
		}
		
		if (Time.time > revenge_timer && game_typ == 1)
		{
			StartCoroutine (network.Send ("check_revenge", "quiz_game.php?mode=check_revenge&game_id="+game_id+"&user_id="+user_id+"&revenge_action="+revenge_action));
			revenge_timer = Time.time + 1.0f;
		}
		
		if(Input.GetMouseButtonDown(0))
		{
			// The revenge button counts only while revenge_enabled; pressing it sets
			// revenge_action 2 for the next poll.
			if (utils.MausRect (agui.GetRect ("button_revenge")) && revenge_enabled) 
			{
				utils.Init_FX ();
				revenge_action = 2;
			}
			
			// Live duels go on to the game statistics; invitation duels report that the finale was
			// seen and return to their list.
			if (utils.MausRect (agui.GetRect ("button_continue"))) 
			{
				utils.Init_FX ();
				
				if(game_typ == 1)
				{
					Init_Game_Statistik();
				}
				else
				{
					StartCoroutine (network.Send ("see_finale", "quiz_game.php?mode=see_finale&game_id="+game_id+"&user_id="+user_id));
					Init_Einladung_Menu ();
				}
			}
		}
		
	}
	
	/// <summary>
	/// Shows names, avatars, correct counts and scores for both sides, with -- for an inactive
	/// opponent, plus the revenge countdown.
	/// </summary>
	private void Draw_Quiz_Finale()
	{
		agui.Draw ();
		
		bool my_host_active = true;
		bool my_client_active = true;
		
		if(int.Parse(user_id) == int.Parse(host_id) && client_status == 3)
		{
			my_client_active = false;
		}
		if(int.Parse(user_id) == int.Parse(client_id) && host_status == 3)
		{
			my_host_active = false;
		}
		
		if(my_host_active)
		{
			if(host_avatar != null)
			{
				host_avatar.Draw(agui.GetRect ("img_avatar_host"));
			}
			
			agui.SetText ("label_name_host", host_name);
			host_richtig = 0;
			for(int x=1; x<=anz_runden*fragen_pro_runde; x++)
			{
				if(host_answer[x-1] >= 1)
				{
					host_richtig++;
				}
			}
			agui.SetText ("label_correct_host", host_richtig.ToString());
			agui.SetText ("label_score_host", host_score.ToString());
		}
		else
		{
			if(host_avatar != null)
			{
				host_avatar.Draw(agui.GetRect ("img_avatar_host"));
			}
			agui.SetBitmap ("label_correct_host", null);
			agui.SetText ("label_name_host", host_name);
			agui.SetText ("label_score_host", "--");
		}
		
		if(my_client_active)
		{
			if(client_avatar != null)
			{
				client_avatar.Draw(agui.GetRect ("img_avatar_client"));
			}
			
			agui.SetText ("label_name_client", client_name);
			client_richtig = 0;
			for(int x=1; x<=anz_runden*fragen_pro_runde; x++)
			{
				if(client_answer[x-1] >= 1)
				{
					client_richtig++;
				}
			}
			agui.SetText ("label_correct_client", client_richtig.ToString());
			agui.SetText ("label_score_client", client_score.ToString());
		}
		else
		{
			if(client_avatar != null)
			{
				client_avatar.Draw(agui.GetRect ("img_avatar_client"));
			}
			
			agui.SetBitmap ("label_correct_client", null);
			agui.SetText ("label_name_client", client_name);
			agui.SetText ("label_score_client", "--");
		}
		
		//revenge-Time
		if(Time.time > revenge_cancel_timer)
		{
			// After the countdown ends the revenge option is withdrawn, even if it was enabled.
			revenge_enabled = false;
			agui.Disable("label_revenge");
			agui.Disable("button_revenge");
		}
		
		// Countdown shown on the button: at opening |0-2-10| = 12, and 5 s after opening |3-10| =
		// 7 seconds.
		int revenge_cancel = (int) Mathf.Abs(Time.time-revenge_cancel_start-10.0f);
		if(revenge_enabled)
		{
			
			agui.Enable("label_revenge");
			agui.Enable("button_revenge");
			if(revenge_action == 0)
			{
				agui.SetText ("label_revenge", LANG._LOCA("lang_revanche_new_duel"));
			}
			// After pressing, the label asks to wait for the opponent's answer and the button is
			// disabled.
			if(revenge_action == 2)
			{
				agui.SetText ("label_revenge", LANG._LOCA("lang_revanche_wait_ok"));
				agui.Disable ("button_revenge");
			
			}
			agui.SetText ("button_revenge", "Revanche ("+revenge_cancel+")");
		}
		
	}
	
	/// <summary>
	/// Game statistics after a live duel; the fresh stats request is what Make_Stat_Box compares
	/// with the snapshot.
	/// </summary>
	private void Init_Game_Statistik()
	{
		if(DEBUG_ON) Debug.Log("Init_Game_Statistik()");
		
		agui.Init_GUI_Config ("_game_stat", 1);
		StartCoroutine (network.Send ("get_stat_game", "quiz_stat.php?mode=get_stat&user="+input_login+"&pass="+input_pass+"&lang="+LANG.sel_language));
		modus = 92;
	}
	
	private void Update_Game_Statistik()
	{
		if(Input.GetMouseButtonDown(0))
		{
			if (utils.MausRect (agui.GetRect ("button_ok"))) 
			{
				utils.Init_FX ();
				Init_Menu ();
			}
		}
	}
	
	private void Draw_Game_Statistik()
	{
		agui.Draw ();
	}

	//STATS
	private static void Save_Stat_Werte()
	{
		if(DEBUG_ON) Debug.Log("Save_Stat_Werte() - "+ACHIEV.my_achievements);
		// Snapshots the achievements before the game so Make_Stat_Box can list those unlocked
		// during it.
		ACHIEV.old_achievements = ACHIEV.my_achievements;
		
		//Hole der letzte Werte als alte Stats
		instance.StartCoroutine (network.Send ("get_stat_me", "quiz_stat.php?mode=get_stat&user="+input_login+"&pass="+input_pass+"&lang="+LANG.sel_language));
	}

	/// <summary>
	/// Builds the post-game statistics box: a thumb picture for the skill change, the activity
	/// progress, newly unlocked achievements and the current activity and skill.
	/// </summary>
	public static void Make_Stat_Box()
	{
		// Room for 40 rows, refilled from row 0 each time.
		t_stat = new c_stat[40];
		t_stat_cnt = 0;

		if(DEBUG_ON) Debug.Log("Stat_Werte: "+ACHIEV.my_achievements);

		//ALT    "1,5;2;3;4;8;19,6;10210;102"
		//Neu    "1,5;2;3;4;8;19,6;10210;102;103"
		//Differenz es muss was weniger sein; wenn noch was mehr sein ist das neue Achievement
		
		string achiev_diff_string = Berechne_String_Diff(ACHIEV.my_achievements, ACHIEV.old_achievements);
		// The difference ends with ';', so the split leaves an empty last item, which the length
		// test below skips.
		string[] achiev_diff = achiev_diff_string.Split(";"[0]);
		
		if(DEBUG_ON) Debug.Log("achiev_diff_string: "+achiev_diff_string);
		
		
		//HEADLINE
		string bild_name = "daumen_quer";
		// Thumb up when skill rose, down when it fell, level when unchanged.
		if(stat_skill > me_stat_old_skill) bild_name = "daumen_hoch";
		if(stat_skill < me_stat_old_skill) bild_name = "daumen_runter";
		network.Make_Stat_Zeile(LANG._LOCA ("lang_stat_evaluation"), bild_name);

		//PROGRESS
		network.Make_Stat_Zeile(LANG._LOCA ("lang_stat_progress_climb"), stat_activity_percent.ToString()+"%");
		
		//VS Trennung
		network.Make_Stat_Zeile("*leer_halb*", string.Empty);
		
		//NEW unlocked ACHIEVEMENTS
		for(int x=0; x<achiev_diff.Length; x++)
		{
			// Each new achievement id becomes a row titled by localization key lang_b_<id>.
			if(achiev_diff[x].Length > 0)
			{
				network.Make_Stat_Zeile(LANG._LOCA ("lang_b_"+achiev_diff[x]), "haken");
			}
		}

		//Freigeschaltetes Feedback
		fx.Init_Kombi (achiev_diff_string);
		
		//VS Trennung
		network.Make_Stat_Zeile("*leer_halb*", string.Empty);
		
		//GEBIETE
		network.Make_Stat_Zeile(LANG._LOCA ("lang_stat_activity"), stat_activity);
		network.Make_Stat_Zeile(LANG._LOCA ("lang_stat_skill"), stat_skill_string);

		network.Make_Stat(false, false, false);
	}

	/// <summary>
	/// Returns the ';'-separated items of neu missing from alt, each followed by ';': neu
	/// "1,5;2;102;103" against alt "1,5;2;102" gives "103;". Items compare as whole strings, so
	/// "1,5" is one item, and empty items are never returned.
	/// </summary>
	private static string Berechne_String_Diff(string neu, string alt)
	{
		//ALT= 1,2,3,4,5 NEU   1,2,3,4,5,6      ABZGEL 6
		
		string w_back = string.Empty;
		string[] neu_teile = neu.Split(";"[0]);
		string[] alt_teile = alt.Split(";"[0]);
		
		//ALT mit NEU abgelichen
		for(int x=0; x<neu_teile.Length; x++)
		{
			bool gefunden = false;
			//Alle Details im Alte scehen
			for(int y=0; y<alt_teile.Length; y++)
			{
				if(neu_teile[x] == alt_teile[y])
				{
					//gefunden
					gefunden = true;
				}
			}
			
			if(!gefunden && neu_teile[x].Length > 0)
			{
				w_back = w_back + neu_teile[x]+";";
			}
		}
		
		
		return w_back;
	}

	/// <summary>
	/// Asks the server to add wer to the friend list.
	/// </summary>
	public static void Add_Friend(string wer)
	{
		instance.StartCoroutine (network.Send ("add_friend", "quiz_user.php?mode=add_friend&user="+input_login+"&pass="+input_pass+"&new_friend="+wer));
	}

	/// <summary>
	/// The player counts as their own friend; a missing list means no friends.
	/// </summary>
	public static bool Check_Friend(string wer)
	{
		if(wer == input_login) return true;

		if(t_friend == null) return false;
		for(int x=0; x<t_friend.Length; x++)
		{
			if(t_friend[x].user_name == wer)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Counts games shown in the invitation list: those with zeigen set and not marked delete == 2;
	/// a null list counts 0.
	/// </summary>
	public static int Get_Count_Invitationspiele()
	{
		int count = 0;
		if (t_invitation_game == null)
			return 0;
		
		for (int x=0; x<t_invitation_game.Length; x++) {
			if (!t_invitation_game [x].zeigen)
				continue; //eigener STatus auf 9
			if (t_invitation_game [x].delete == 2)
				continue; //nicht mehr zeigen
			
			count++;
		}

		return count;
	}

	/// <summary>
	/// Works out for game index whether the local player is waiting (wait), must play (go) or may
	/// watch the finale (finale), and whether the game is listed at all.
	/// </summary>
	public static void Set_Flag_Status(int index)
	{
		t_invitation_game [index].my_mode = "wait";
		t_invitation_game [index].zeigen = true;
		
		int my_akt_runde = 0;
		int my_akt_frage = 0;
		int gegner_akt_frage = 0;
		
		//ICH BIN P1
		if (int.Parse (user_id) == int.Parse (t_invitation_game [index].p1)) {
			//Der Gegner hat aufgegene, ich sehe in den Zeltenendstatus, waehrend der Gegner gar nicht mehr klicken kann
			if (t_invitation_game [index].status.Length == 2 && t_invitation_game [index].status.Substring (0, 1) == "9") {
				// A two-character status whose first character, the p1 part, is 9 hides the game
				// from p1; the p2 branch below checks the second character.
				t_invitation_game [index].zeigen = false;
			}
			
			my_akt_runde = t_invitation_game [index].p1_akt_runde;
			my_akt_frage = t_invitation_game [index].p1_akt_frage;
			gegner_akt_frage = t_invitation_game [index].p2_akt_frage;

		} else {
			//ICH BIN P2
			//Der Gegner hat aufgegene, ich sehe in den Zeltenendstatus, waehrend der Gegner gar nicht mehr klicken kann
			if (t_invitation_game [index].status.Length == 2 && t_invitation_game [index].status.Substring (1, 1) == "9") {
				t_invitation_game [index].zeigen = false;
			}
			
			my_akt_runde = t_invitation_game [index].p2_akt_runde;
			my_akt_frage = t_invitation_game [index].p2_akt_frage;
			gegner_akt_frage = t_invitation_game [index].p1_akt_frage;
		}
		
		
		//runde berechnen, wer schaut rein und in welcher Runde muss weiter gespielt werden
		int akt_game_runde = t_invitation_game [index].p1_akt_runde;
		// The game's round is the higher of both players' rounds.
		if (t_invitation_game [index].p2_akt_runde > akt_game_runde) {
			akt_game_runde = t_invitation_game [index].p2_akt_runde;
		}
		
		// When both finished the same round the next one opens, capped at anz_runden; with no
		// round played it is round 1.
		if (t_invitation_game [index].p1_akt_runde >= 1 && t_invitation_game [index].p1_akt_runde == t_invitation_game [index].p2_akt_runde) { //naechste runde
			akt_game_runde++;
			if (akt_game_runde > anz_runden)
				akt_game_runde = anz_runden;
		}
		
		if (akt_game_runde == 0)
			akt_game_runde = 1;
		
		if (DEBUG_ON) {
			Debug.Log ("STATUS " + index + " akt_game_runde: " + akt_game_runde + ": meine_runde: " + my_akt_runde + " meine_fragen: " + my_akt_frage + " max_fragen: " + (anz_runden * fragen_pro_runde) + " status: " + t_invitation_game [index].status);
		}
		
		// The local player has to play while their last answered index lies before the end of the
		// game's round. With 3 per round in round 3, index 5 is below 3*3-1 = 8, so the game
		// becomes go and the sticker count rises.
		if (my_akt_frage < (akt_game_runde * fragen_pro_runde) - 1) {
			t_invitation_game [index].my_mode = "go";
			info_invitation_aktionen++;
		}

		//letzte Antwort gegeben, ich steige ins finale um zu sehen, der gegner kann aber spaeter kommen
		if (my_akt_frage + 1 == anz_runden * fragen_pro_runde && gegner_akt_frage + 1 == anz_runden * fragen_pro_runde) 
		{
			// Both players answered the last question, e.g. index 17 of 18, so the finale can be
			// shown, even though go may have been set above.
			t_invitation_game [index].my_mode = "finale";
		}
	}
	
	//get_score beisst sich mit Get_Answered
	public static int Get_Score(string was)
	{
		// Sums the non-negative values and skips empty items and -1: "250;0;-1;" gives 250.
		if(DEBUG_ON) Debug.Log("Get_Score: "+was);
		int score = 0;
		string[] werte = was.Split(";"[0]);
		for(int x=0; x<werte.Length; x++)
		{
			if(werte[x] == string.Empty)
				continue;
			
			if(int.Parse(werte[x]) >= 0)
			{
				score = score + int.Parse(werte[x]);
			}
		}
		
		return score;
	}
	
	/// <summary>
	/// Counts values above 0, i.e. correct answers: "250;0;-1" gives 1.
	/// </summary>
	public static int Get_Correct(string was)
	{
		int correct = 0;
		string[] werte = was.Split(";"[0]);
		for(int x=0; x<werte.Length; x++)
		{
			if(werte[x] == string.Empty)
				continue;
			
			if(int.Parse(werte[x]) > 0)
			{
				correct++;
			}
		}
		
		return correct;
	}
	
	/// <summary>
	/// Round of the last answered question: index 4 with 3 per round gives round 2; no answers (-1)
	/// gives 0.
	/// </summary>
	public static int Get_Runde(string was)
	{
		int frage = Get_Answered(was);
		int runde = frage/fragen_pro_runde;
		if(frage == -1) return 0;
		return runde+1;
	}
	
	/// <summary>
	/// Counts values of 0 or more, wrong answers included, and returns the count minus one as the
	/// index of the last answered question: "10;0;-1" gives 1, and a string with no answers gives
	/// -1.
	/// </summary>
	public static int Get_Answered(string was)
	{
		//wie oft der wert nicht "-1" ist, da das das answer_string-encoding ist
		int answered = 0;
		string[] werte = was.Split(";"[0]);
		for(int x=0; x<werte.Length; x++)
		{
			if(werte[x] == string.Empty)
				continue;
			
			//0 ist falsch, -1 ist nie gespielt, falsch muss als beantwortete Frage gelten
			if(int.Parse(werte[x]) >= 0)
			{
				answered++;
			}
		}
		
		//immer die letzte beantwortete wird gewollt
		return answered-1;
	}

	///Classes
	public class c_avatar
	{
		/// <summary>
		/// 0 draws the layered parts, 1 the photo.
		/// </summary>
		public int modus = 0;

		/// <summary>
		/// Placement requested by the last Make call: -1 keeps rectAvatar, 0 the layout's img_bg, 1
		/// the host slot, other values the client slot.
		/// </summary>
		public int my_wo;
		public Texture2D bmpEars;
		public int maxEars;
		public int aktEars;
		public Texture2D bmpEyes;
		public int maxEyes;
		public int aktEyes;
		public Texture2D bmpGlasses;
		public int maxGlasses;
		public int aktGlasses;
		public Texture2D bmpHair;
		public int maxHair;
		public int aktHair;
		public Texture2D bmpHat;
		public int maxHat;
		public int aktHat;
		public Texture2D bmpHead;
		public int maxHead;
		public int aktHead;
		public Texture2D bmpMoustache;
		public int maxMoustache;
		public int aktMoustache;
		public Texture2D bmpMouth;
		public int maxMouth;
		public int aktMouth;
		public Texture2D bmpNose; 
		public int maxNose;
		public int aktNose;
		/// <summary>
		/// Area all parts are drawn into; Draw(Rect) overwrites it before drawing.
		/// </summary>
		public Rect rectAvatar;
		public string avatar_string = string.Empty;
        public Texture2D photo;
        public string photo_url = string.Empty;

		/// <summary>
		/// Start values for a new avatar: each max is the highest part index, and head, eyes, mouth
		/// and nose start at 1.
		/// </summary>
		public void Init()
		{
			//Man
			maxEars = 8;
			aktEars = 0;
			maxEyes = 13;
			aktEyes = 1;
			maxGlasses = 10;
			aktGlasses = 0;
			maxHair = 11;
			aktHair = 0;
			maxHat = 13;
			aktHat = 0;
			maxHead = 15;
			aktHead = 1;
			maxMoustache = 10;
			aktMoustache = 0;
			maxMouth = 14;
			aktMouth = 1;
			maxNose = 9;
			aktNose = 1;
		}
		/// <summary>
		/// Parses avatar_string when it has at least 10 characters, loads the nine part images and
		/// the photo, and picks the target rect from wo.
		/// </summary>
		public void Make(int wo = -1)
		{
			// Two digits per part in the order ears, eyes, glasses, hair, hat, head, moustache,
			// mouth, nose; "000100000001000101" gives eyes 1, head 1, mouth 1, nose 1 and the rest
			// 0.
			if(avatar_string.Length >= 10)
			{
				for(int x=1; x<=9; x++)
				{
					int z = (x-1)*2;
					// Parts whose two-digit field starts past the end of a short string keep their
					// previous index.
					if(z<avatar_string.Length)
					{
						switch (x) {
						case 1:
							aktEars = int.Parse(avatar_string.Substring(z, 2));
							break;
						case 2:
							aktEyes = int.Parse(avatar_string.Substring(z, 2));
							break;
						case 3:
							aktGlasses = int.Parse(avatar_string.Substring(z, 2));
							break;
						case 4:
							aktHair = int.Parse(avatar_string.Substring(z, 2));
							break;
						case 5:
							aktHat = int.Parse(avatar_string.Substring(z, 2));
							break;
						case 6:
							aktHead = int.Parse(avatar_string.Substring(z, 2));
							break;
						case 7:
							aktMoustache = int.Parse(avatar_string.Substring(z, 2));
							break;
						case 8:
							aktMouth = int.Parse(avatar_string.Substring(z, 2));
							break;
						case 9:
							aktNose = int.Parse(avatar_string.Substring(z, 2));
							break;
						}
					}
				}
			}
			
			// Each part loads from avatar/<part>-<index>, e.g. avatar/head-1.
			string my_pfad_grafik = "avatar/";
			bmpEars = Resources.Load (my_pfad_grafik + "ears-" + aktEars) as Texture2D;
			bmpEyes = Resources.Load (my_pfad_grafik + "eyes-" + aktEyes) as Texture2D;
			bmpGlasses = Resources.Load (my_pfad_grafik + "glasses-" + aktGlasses) as Texture2D;
			bmpHair = Resources.Load (my_pfad_grafik + "hair-" + aktHair) as Texture2D;
			bmpHat = Resources.Load (my_pfad_grafik + "hat-" + aktHat) as Texture2D;
			bmpHead = Resources.Load (my_pfad_grafik + "head-" + aktHead) as Texture2D;
			bmpMoustache = Resources.Load (my_pfad_grafik + "moustache-" + aktMoustache) as Texture2D;
			bmpMouth = Resources.Load (my_pfad_grafik + "mouth-" + aktMouth) as Texture2D;
			bmpNose = Resources.Load (my_pfad_grafik + "nose-" + aktNose) as Texture2D;

            // The photo name may arrive with %20 for spaces; it loads from avatar_intern/.
            if(photo_url != string.Empty)
            {
				photo_url = photo_url.Replace("%20", " ");
				photo = Resources.Load("avatar_intern/"+photo_url) as Texture2D;
            }
			

			//WO		Kopie		live	agui rebuilt
			//Einstellungen -1		 x		x
			//GUI -- int = 0		link   Test-GUI live-GUI
			//Host	int = 1		host
			//gegner int = 2		gegner

			my_wo = wo;
			// -1 keeps the current rect, 0 takes img_bg, 1 img_avatar_host and any other value
			// img_avatar_client.
			if (wo == -1) 
			{

			} 
			else if (wo == 0) 
			{
				rectAvatar = agui.GetRect ("img_bg");
			}
			else if (wo == 1) 
			{
				rectAvatar = agui.GetRect ("img_avatar_host");
			}
			else 
			{
				rectAvatar = agui.GetRect ("img_avatar_client");
			}
		}
		/// <summary>
		/// Starts network.Get_Avatar_Photo for photo_url with this avatar as the target.
		/// </summary>
		public void Load_Photo()
		{
            
            if(quiz_main.DEBUG_ON) Debug.Log("Load_Photo: "+photo_url);
            quiz_main.instance.StartCoroutine (network.Get_Avatar_Photo(photo_url, this));
		}

		/// <summary>
		/// Resets to the Init maxima, then draws each index inclusive of its max: hair and hat may
		/// be 0, all other parts start at 1. avatar_string is rebuilt to match.
		/// </summary>
		public void Zufall()
		{
			Init ();
			aktEars = Random.Range(1, maxEars+1);
			aktEyes = Random.Range(1, maxEyes+1);
			aktGlasses = Random.Range(1, maxGlasses+1);
			aktHair = Random.Range(0, maxHair+1);
			aktHat = Random.Range(0, maxHat+1);
			aktHead = Random.Range(1, maxHead+1);
			aktMoustache = Random.Range(1, maxMoustache+1);
			aktMouth = Random.Range(1, maxMouth+1);
			aktNose = Random.Range(1, maxNose+1);
			Make_String ();
		}

		//Aktuelle Stelle ergibt den aktuellen Avatar
		public void Make_String()
		{
			// Same nine two-digit fields, in the same order, that Make parses and Send_Avatar
			// sends.
			string my_str = string.Empty;
			my_str += aktEars.ToString ("00");
			my_str += aktEyes.ToString ("00");
			my_str += aktGlasses.ToString ("00");
			my_str += aktHair.ToString ("00");
			my_str += aktHat.ToString ("00");
			my_str += aktHead.ToString ("00");
			my_str += aktMoustache.ToString ("00");
			my_str += aktMouth.ToString ("00");
			my_str += aktNose.ToString ("00");
			avatar_string = my_str;
		}

		/// <summary>
		/// Mode 0 stacks the parts in this order, so later layers such as hair and hat cover
		/// earlier ones like the head; mode 1 draws only the photo.
		/// </summary>
		public void Draw()
		{
            if(modus == 0)
            {
    			if (bmpEars != null) 	GUI.DrawTexture (rectAvatar, bmpEars);
    			if (bmpHead != null) 	GUI.DrawTexture (rectAvatar, bmpHead);
    			if (bmpEyes != null) 	GUI.DrawTexture (rectAvatar, bmpEyes);
    			if (bmpGlasses != null) GUI.DrawTexture (rectAvatar, bmpGlasses);
    			if (bmpMouth != null) 	GUI.DrawTexture (rectAvatar, bmpMouth);
    			if (bmpMoustache != null) GUI.DrawTexture (rectAvatar, bmpMoustache);
    			if (bmpNose != null) 	GUI.DrawTexture (rectAvatar, bmpNose);
    			if (bmpHair != null) 	GUI.DrawTexture (rectAvatar, bmpHair);
    			if (bmpHat != null) 	GUI.DrawTexture (rectAvatar, bmpHat);
            }

            if(modus == 1)
            {
                GUI.DrawTexture (rectAvatar, photo);
            }
		}
		
		/// <summary>
		/// Lays out a box of the given size with background bg, then an invisible button over it
		/// whose click is returned, but never while a dialog is open. The photo or the stacked
		/// parts are drawn at 90% size inside the box. The box and button backgrounds are set to
		/// agui.bg_empty afterwards.
		/// </summary>
		public bool DrawBox(int width, int height, Texture2D bg)
		{
			bool give_klick = false;
			GUI.skin.box.normal.background = bg; //Transperant Busher-BG
			GUILayout.Box ("", GUILayout.Width (width), GUILayout.Height (height));
			GUI.skin.box.normal.background = agui.bg_empty;
			
			GUI.skin.button.normal.background = agui.bg_empty;
			
			//button
			if (GUI.Button (GUILayoutUtility.GetLastRect (), ""))
			{
				give_klick = true;
			}
			
			if(anDialog) give_klick = false;

			if(photo != null && modus == 1)
			{
				Rect my_r = GUILayoutUtility.GetLastRect ();
				// Centres the 90% photo horizontally: a 100 px box moves it 5 px right.
				my_r.x += (my_r.width-my_r.width*0.9f)/2.0f;
				my_r.y += 2.0f;
				my_r.width *= 0.9f;
				my_r.height *= 0.9f;
				GUI.Box(my_r, photo);
			}
			else
			{
				//image
				Rect my_r = GUILayoutUtility.GetLastRect ();
				my_r.y += 2.0f;
				my_r.width *= 0.9f;
				my_r.height *= 0.9f;
				my_r.x += 1;
				if (bmpEars != null) 	GUI.Box (my_r, bmpEars);
				if (bmpHead != null) 	GUI.Box (my_r, bmpHead);
				if (bmpEyes != null) 	GUI.Box (my_r, bmpEyes);
				if (bmpGlasses != null) GUI.Box (my_r, bmpGlasses);
				if (bmpMouth != null) 	GUI.Box (my_r, bmpMouth);
				if (bmpMoustache != null) GUI.Box (my_r, bmpMoustache);
				if (bmpNose != null) GUI.Box (my_r, bmpNose);
				if (bmpHair != null) GUI.Box (my_r, bmpHair);
				if (bmpHat != null) GUI.Box (my_r, bmpHat);

			}

			return give_klick;
		}

		/// <summary>
		/// Draws into wo and keeps it as rectAvatar.
		/// </summary>
		public void Draw(Rect wo)
		{
			rectAvatar = wo;

			this.Draw ();
		}

	}
}
