/*
 * Loads a table of key;translation pairs and looks strings up by key. Init_Language prefers an
 * in_game.txt in a _LOCA folder beside the data folder. Otherwise it takes the saved or system
 * language, falls back to english if unsupported, saves the choice and loads the matching in_game
 * text resource. Both loaders fill the shared arrays from index 1 upward with lang_anzahl as the
 * count, and _LOCA scans exactly that range.
 */
using UnityEngine;

using System;
using System.IO;
using System.Security; 
using System.Security.Cryptography; 


using SimpleJSON;

public class LANG : MonoBehaviour 
{
	static string [] can_lang = {"english", "german" };
	public static string sel_language;
	public static string[] lang_variable = new string[1000];
	public static string[] lang_uebersetzung = new string[1000];
	public static int lang_anzahl = 0;
	public static string lang_pfad;
	static Font fntGUI;

	public static bool external_loca = false;
	
	public static void Init_Language()
	{
		external_loca = false;
		string check_loca_pfad = Directory.GetParent(Application.dataPath) + "/_LOCA";
		if( quiz_main.DEBUG_ON) {Debug.Log("Check External Loca: " + check_loca_pfad);}
		if( File.Exists(check_loca_pfad + "/in_game.txt"))
		{
			if (quiz_main.DEBUG_ON) {
				Debug.Log("_LOCA found!");
			}
			external_loca = true;
			lang_pfad = check_loca_pfad;
			GetLanguageExternal();
			return;
		}
		
		
		
		sel_language = PlayerPrefs.GetString("language",  string.Empty);
		if( sel_language == string.Empty)
		{
			// The lowercased system language, e.g. "german", matches can_lang directly; "french"
			// matches nothing and becomes english below.
			sel_language = Application.systemLanguage.ToString().ToLower();
			if( quiz_main.DEBUG_ON) { Debug.Log("sel_language: " + sel_language);}
		}
		
		bool sprache_gefunden = false;
		for (int i = 0; i < can_lang.Length; i++)
		{
			if( sel_language == can_lang[i])
			{
				sprache_gefunden = true;
			}
		}
		if( sprache_gefunden == false) { sel_language = "english"; }
		
		PlayerPrefs.SetString("language", sel_language);
		
		lang_pfad = sel_language;
		if( quiz_main.DEBUG_ON) {Debug.Log("language: " + sel_language);}
		GetLanguage();
	}

	public static string _LOCA(string was)
	{
		string _back = string.Empty;
		// Index 0 is never filled, so the scan runs 1..lang_anzahl; the comparison ignores case,
		// the first match wins and '#' becomes a line break. A missing key returns an empty
		// string.
		for (int i = 1; i <= lang_anzahl; i++)
		{
			if( lang_variable[i].ToLower() == was.ToLower())
			{
				_back = lang_uebersetzung[i];
				_back = _back.Replace("#", "\n");
				break;
			}
		}
		if( _back == string.Empty)
		{
			if( quiz_main.DEBUG_ON) { Debug.Log("ERROR Uebersetzung: " + was);}
		}
		return _back;
	}

	static void GetLanguage()
	{
		lang_anzahl = 0;
		string datei = "_LOCA/" + lang_pfad + "/in_game";
		TextAsset asset = Resources.Load(datei) as TextAsset;
		string[] zeile = asset.text.Split("\n"[0]);
		for (int i = 0; i < zeile.Length; i++)
		{
			// Lines of 3 characters or fewer, such as blank lines, are skipped. Any longer line
			// must contain ';' or _teile[1] throws, and a 1000th entry throws past the array end.
			// Text after a second ';' is dropped.
			if( zeile[i].Length > 3)
			{
				string[] _teile = zeile[i].Split(";"[0]);
				lang_anzahl ++;
				lang_variable[lang_anzahl] = _teile[0];
				lang_uebersetzung[lang_anzahl] = _teile[1];
			}
		}
		if( quiz_main.DEBUG_ON) { Debug.Log("lang_anzahl: " + lang_anzahl);}
	}

	static void GetLanguageExternal()
	{
		lang_anzahl = 0;
		lang_variable = new string[1000];
		lang_uebersetzung = new string[1000];

		string datei = lang_pfad + "/in_game.txt";
		string[] zeile = File.ReadAllText(datei).Split("\n"[0]);
		for (int i = 0; i < zeile.Length; i++)
		{
			if( zeile[i].Length > 3)
			{
				string[] _teile = zeile[i].Split(";"[0]);
				lang_anzahl ++;
				lang_variable[lang_anzahl] = _teile[0];
				lang_uebersetzung[lang_anzahl] = _teile[1];
			}
		}
	}
}
