/*
 * Static helpers shared across the game: a key-to-text lookup filled from a per-language resource
 * file, GUI hit testing and aspect-fit layout, a horizontal squeeze transition, a short
 * expand-and-fade click effect, and sound playback with a persisted on/off setting. Set_Language
 * must run before LANG can return anything, because it fills the lookup tables. The click effect
 * depends on MausRect: each hit test records its rect, and Init_FX animates the last one recorded.
 * The Update_ and Draw_ pairs are called per frame from a caller's Update and OnGUI.
 */
using UnityEngine;
using System.Collections;
using System;

public class utils : MonoBehaviour
{
	public static bool sound_an = false;
	private static AudioSource audio_ambiente;
	public static string cur_lang;

	/// <summary>
	/// Parallel arrays: entry n has its key in lang_variable[n] and its text in
	/// lang_uebersetzung[n]. Slots 1 to lang_anzahl are used and slot 0 stays empty, so at most 999
	/// entries fit.
	/// </summary>
	private static string[] lang_variable = new string[1000];
	private static string[] lang_uebersetzung = new string[1000];
	private static int	lang_anzahl = 0;
	private static float zoom_faktor = 1f;

	private static bool dreh_screen = false;

	public static Rect lastMausRect;


	/// <summary>
	/// Any system language other than German falls back to English, and the chosen code selects
	/// which resource file Read_LangFile loads.
	/// </summary>
	public static void Set_Language()
	{
		if(Application.systemLanguage == SystemLanguage.German)
			cur_lang = "de";
		else
			cur_lang = "en";

		Read_LangFile();
	}

	/// <summary>
	/// Linear search from slot 1. If a key appears twice, the first entry wins. An unknown key, or
	/// a call before Set_Language, returns an empty string.
	/// </summary>
	public static string LANG(string was)
	{
		string back = string.Empty;
		for(int i = 1; i <= lang_anzahl; i++)
		{
			if(lang_variable[i] == was)
			{
				back = lang_uebersetzung[i];
				break;
			}
		}
		return back;
	}

	private static void Read_LangFile()
	{
		// Resetting the count makes a re-read replace earlier entries; older slots past the new
		// count are no longer searched.
		lang_anzahl = 0;
		string filename = "_lang/lang_" + cur_lang;
		TextAsset text_datei = Resources.Load(filename) as TextAsset;
		string[] zeilen = text_datei.text.Split("\n"[0]);
		for(int i = 0; i < zeilen.Length; i++)
		{
			// Lines of three characters or fewer are skipped as blank. Every other line must hold
			// "key;text" so that teile[1] exists.
			if(zeilen[i].Length > 3)
			{
				string[] teile = zeilen[i].Split(";"[0]);
				lang_anzahl++;
				lang_variable[lang_anzahl] = teile[0];
				lang_uebersetzung[lang_anzahl] = teile[1];
			}
		}
	}
	public static bool MausRect(Rect r)
	{
		// While an effect plays, the stored rect is left alone, so lastMausRect keeps the rect
		// that was hit when the effect began.
		if(!activeFX)
			lastMausRect = r;

		float mausX = Input.mousePosition.x;
		// Input.mousePosition counts y up from the bottom, while GUI rects count down from the
		// top. For example, with a screen height of 800, a mouse y of 700 becomes 100.
		float mausY = Mathf.Abs(Input.mousePosition.y - Screen.height);

		// The comparisons are strict, so a point exactly on the border is outside.
		if(mausX > r.x && mausX < r.x + r.width && mausY > r.y && mausY < r.y + r.height)
			return true;
		else
		   	return false;
	}
	/// <summary>
	/// Returns one asterisk per character, so "abc" gives "***" and an empty string gives an empty
	/// string.
	/// </summary>
	public static string Scramble(string was)
	{
		string back = string.Empty;
		for(int i = 0; i < was.Length; i++)
		{
			back += "*";
		}
		return back;
	}
	public static string Get_Device()
	{
		return "android";
	}

	public static string GetIOS_Device()
	{
		return "iphone";
	}

	/// <summary>
	/// Fits the texture inside the screen while keeping its aspect and centres it. For example, a
	/// 1024x512 texture (s=2) on an 800x600 screen gives (0,100,800,400). On an 800x300 screen the
	/// height is capped, giving (100,0,600,300).
	/// </summary>
	public static Rect Make_FullScreen(Texture2D was)
	{
		float s = (float)was.width / was.height;
		float neu_w = Screen.width;
		float neu_h = neu_w / s;
		if(neu_h > Screen.height)
		{
			neu_h = Screen.height;
			neu_w = neu_h * s;
		}
		Debug.Log("new: " + neu_w + " x " + neu_h + " sc: " + s);
		float mpx = (Screen.width - neu_w) / 2;
		float mpy = (Screen.height - neu_h) / 2;
		return new Rect(mpx, mpy, neu_w, neu_h);
	}

	//////////////////////////////////////////////// fade

	private static Vector2 fadeCenter;
	/// <summary>
	/// fadeStart holds the Time.time at which the fade began. fadeMode true means squeezing toward
	/// zero width, and false means growing back to full width.
	/// </summary>
	private static float fadeStart;
	private static bool fadeMode = false;
	private static Vector2 fadeScale;
	private static float fadeStartzeit;

	public static void Init_FadeOut()
	{
		fadeScale = new Vector2(1,1);
		// Integer division is used, so an 801-pixel width puts the pivot at 400. This must run
		// before Draw_FadeOut, or the pivot stays at the origin.
		fadeCenter = new Vector2(Screen.width / 2, Screen.height / 2);
		fadeMode = false;
	}

	public static void Show_FadeOut(bool zustand)
	{
		Debug.Log("Show_FadeOut() " + zustand);
		fadeStart = Time.time;
		fadeMode = zustand;
		// Each direction starts from the other end. The narrowest width is 0.001, not 0.
		if(zustand)
			fadeScale = new Vector2(1f,1f);
		else
			fadeScale = new Vector2(0.001f,1f);
	}

	public static void Update_FadeOut()
	{
		if(Input.GetKeyDown("1"))
			Show_FadeOut(true);
		if(Input.GetKeyDown("2"))
			Show_FadeOut(false);

		// Exact float comparisons work here because the clamps below assign exactly these
		// constants once the target is reached.
		if(fadeMode && fadeScale.x == 0.001f)
			return;
		if(!fadeMode && fadeScale.x == 1)
			return;

		if(fadeMode)
		{
			// The scale changes by 2 per second, so the fade takes 0.5 s. At 0.25 s the width is
			// 0.5.
			fadeScale.x = 1 - (Time.time - fadeStart) * 2f;
			if(fadeScale.x < 0.001f)
				fadeScale.x = 0.001f;
		}
		if(!fadeMode)
		{
			fadeScale.x = (Time.time - fadeStart) * 2f;
			if(fadeScale.x < 0.001f)
				fadeScale.x = 0.001f;
			if(fadeScale.x > 1)
				fadeScale.x = 1;
		}


		
	}

	public static void Draw_FadeOut()
	{
		// This multiplies into GUI.matrix, so everything drawn afterwards in the same OnGUI pass
		// is squeezed until the matrix is reset; Draw_FX resets it.
		GUIUtility.ScaleAroundPivot(fadeScale, fadeCenter);
	}
	//////////////////////////////////////////////////////// FX
	
	private static Rect rectFX;
	private static Vector2 centerFX;
	private static float scaleFX;
	private static float startFX;
	private static float alphaFX;
	private static Texture2D bmpFX;
	private static bool activeFX = false;
	
	public static void Init_FX()
	{
		// The effect plays over whichever rect MausRect tested last before this call. The texture
		// is loaded once and then reused.
		rectFX = lastMausRect;
		
		centerFX = new Vector2(rectFX.x + rectFX.width / 2f, rectFX.y + rectFX.height / 2f);
		
		activeFX = true;
		startFX = Time.time;
		scaleFX = 1;
		alphaFX = 1;
		Klang("click");
		if(bmpFX == null)
			bmpFX = Resources.Load("fx/fx_blanko") as Texture2D;
	}
	
	public static void Update_FX()
	{
		if(!activeFX)
			return;
		
		// Scale grows from 1 to its cap of 1.5 in 0.25 s while alpha falls to 0 in the same time.
		// At 0.1 s, scale is 1.2 and alpha is 0.6.
		scaleFX = 1f + (Time.time - startFX) * 2f;
		if(scaleFX > 1.5f)
			scaleFX = 1.5f;
		alphaFX = 1f - (Time.time - startFX) * 4f;
		if(alphaFX <= 0f)
			activeFX = false;
	}
	
	public static void Draw_FX()
	{
		// The effect still draws after it ends, but alphaFX is then at or below 0, so nothing is
		// visible.
		if(bmpFX != null)
		{
			GUI.color = new Color(1, 1, 1, alphaFX);
			GUIUtility.ScaleAroundPivot(new Vector2(scaleFX, scaleFX), centerFX);
			GUI.DrawTexture(rectFX, bmpFX);
			// Resetting to identity also drops any fade scaling applied earlier in the same pass.
			GUI.matrix = Matrix4x4.identity;
			
			GUI.color = new Color(1, 1, 1, 1);
		}
	}

	/// <summary>
	/// Each of these coroutines only waits: 1 s here and 0.3 s in WaitKlick. They are used with
	/// yield return or StartCoroutine.
	/// </summary>
	public static IEnumerator Pause()
	{
		yield return new WaitForSeconds(1.0f);
	}

	public static void Get_Sound()
	{
		// When no value is saved yet, the default of 1 leaves sound on.
		if(PlayerPrefs.GetInt("sound", 1) == 1)
			sound_an = true;
		else
			sound_an = false;
	}

	public static void Set_Sound()
	{
		// The ambient loop is muted or unmuted through its volume and keeps playing.
		if(sound_an)
		{
			PlayerPrefs.SetInt("sound", 1);
			if(audio_ambiente != null)
				audio_ambiente.volume = 1;
		}
		else
		{
			PlayerPrefs.SetInt("sound", 0);
			if(audio_ambiente != null)
				audio_ambiente.volume = 0;
		}
	}

	/// <summary>
	/// A single looping source is created on first use and reused; later calls only swap its clip.
	/// With sound off the call returns early and does not stop a loop that is already playing.
	/// </summary>
	public static void Ambiente(string was)
	{
		if(!sound_an)
			return;
		
		AudioClip audio_datei = Resources.Load("sound/" + was) as AudioClip;
		if(audio_datei == null)
			return;
		
		if(audio_ambiente == null)
		{
			GameObject sound_object = new GameObject("ambient_" + was);
			audio_ambiente = sound_object.AddComponent("AudioSource") as AudioSource;
		}
		
		audio_ambiente.clip = audio_datei;
		audio_ambiente.loop = true;
		audio_ambiente.Play();
	}

	/// <summary>
	/// Each call creates its own object that destroys itself after the clip length. It returns that
	/// length in seconds so callers can wait for it, or 0 when sound is off or the clip is missing.
	/// </summary>
	public static float Klang(string was)
	{
		if(!sound_an)
			return 0;
		
		AudioClip audio_datei = Resources.Load("sound/" + was) as AudioClip;
		if(audio_datei == null)
			return 0;
		
		GameObject sound_object = new GameObject("sound_" + was);
		
		AudioSource audio_sound = sound_object.AddComponent("AudioSource") as AudioSource;
		audio_sound.clip = audio_datei;
		audio_sound.Play();
		Destroy(sound_object, audio_datei.length);
		
		return audio_datei.length;
	}

	public static IEnumerator WaitKlick()
	{
		yield return new WaitForSeconds(0.3f);
	}

}
