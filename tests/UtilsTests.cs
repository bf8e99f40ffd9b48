/*
 * Tests helpers on utils directly through Parts.Start, without a server: hit-testing with
 * MausRect, full-screen fitting, the fade scale, the click effect, sounds and language tables.
 * Time and input are driven by setting UnityEngine.Time.time and the UnityEngine.Input key set, so
 * each update call sees exact values.
 */
using System;
using System.Collections.Generic;
using Xunit;

public class UtilsTests
{
	static bool Maus(Player p, float x, float y, float w, float h) { return (bool)p.Call("utils", "MausRect", p.NewOf("UnityEngine.Rect", x, y, w, h)); }

	[Fact]
	public void MausRect_turns_the_input_origin_to_the_top_and_excludes_the_edges()
	{
		Player p = Parts.Start();
		p.Do("tap 100 200");
		// For a tap at 100,200, the 2x2 rect at 99,199 spans 99 to 101 and 199 to 201, so the
		// point lies strictly inside. Each of the next four rects puts one edge on the point, and
		// an edge counts as outside.
		Assert.True(Maus(p, 99, 199, 2, 2));
		Assert.False(Maus(p, 100, 199, 2, 2));
		Assert.False(Maus(p, 98, 199, 2, 2));
		Assert.False(Maus(p, 99, 200, 2, 2));
		Assert.False(Maus(p, 99, 198, 2, 2));
		Assert.False(Maus(p, 99, 599, 2, 2));
	}

	[Fact]
	public void Make_FullScreen_fits_a_texture_inside_the_screen_and_centres_it()
	{
		Player p = Parts.Start("SCREEN_WIDTH=800", "SCREEN_HEIGHT=600");
		// On an 800x600 screen, 1024x512 scales to 800x400 and is centred 100 down; 512x1024
		// scales to 300x600 and is centred 250 in.
		Assert.Equal("0,100,800,400", p.Call("utils", "Make_FullScreen", p.NewOf("UnityEngine.Texture2D", 1024, 512)).ToString());
		Assert.Equal("250,0,300,600", p.Call("utils", "Make_FullScreen", p.NewOf("UnityEngine.Texture2D", 512, 1024)).ToString());
	}

	[Fact]
	public void The_fade_squeezes_with_key_1_grows_back_with_key_2_and_never_reaches_0()
	{
		Player p = Parts.Start();
		HashSet<string> keys = (HashSet<string>)p.Get("UnityEngine.Input", "keys");
		// Each step sets the clock, holds the key for that one call only, runs Update_FadeOut and
		// returns the x scale.
		Func<float, string, float> update = delegate (float time, string key)
		{
			p.Set("UnityEngine.Time", "time", time);
			if (key != null) keys.Add(key);
			p.Call("utils", "Update_FadeOut");
			keys.Clear();
			return (float)p.Get("utils", "fadeScale").Fld("x");
		};
		p.Call("utils", "Init_FadeOut");
		Assert.Equal(1f, update(10f, "1"));
		// Starting from 1 at 10 s, the scale is 0.6 at 10.2 s, a drop of 2 per second.
		Assert.Equal(0.6f, update(10.2f, null), 3);
		// By 11 s the scale would fall below zero, so it stops at 0.001.
		Assert.Equal(0.001f, update(11f, null));
		Assert.Equal(0.001f, update(11f, "2"));
		// Key 2 doesn't change the scale in its own call; 0.25 s later it has grown to 0.5, and by
		// 12 s it stops at 1.
		Assert.Equal(0.5f, update(11.25f, null), 3);
		Assert.Equal(1f, update(12f, null));

		// Show_FadeOut(true) starts a squeeze that reaches 0.8 after 0.1 s, and Draw_FadeOut puts
		// it into GUI.matrix with pivot 240.
		p.Call("utils", "Show_FadeOut", true);
		update(12.1f, null);
		p.Call("utils", "Draw_FadeOut");
		object m = p.Get("UnityEngine.GUI", "matrix");
		Assert.Equal(0.8f, (float)m.Fld("scaleX"), 3);
		Assert.Equal(240f, m.Fld("pivotX"));
	}

	[Fact]
	public void The_click_effect_grows_and_fades_from_the_last_tested_rect_for_a_quarter_second()
	{
		Player p = Parts.Start();
		// This rect becomes lastMausRect; while the effect runs, a later MausRect call does not
		// replace it.
		Maus(p, 10, 20, 100, 50);
		p.Call("utils", "Init_FX");
		Assert.NotNull(p.Call("UnityEngine.GameObject", "Find", "sound_click"));
		Maus(p, 200, 300, 10, 10);
		Assert.Equal("10,20,100,50", p.Get("utils", "lastMausRect").ToString());
		p.Wait(0.1f);
		Assert.Contains("image fx/fx_blanko 10,20,100,50", p.Screen());
		Assert.InRange((float)p.Get("utils", "scaleFX"), 1.15f, 1.25f);
		Assert.InRange((float)p.Get("utils", "alphaFX"), 0.5f, 0.7f);
		// centerFX.x is the middle of the rect: 10 + 100/2 = 60.
		Assert.Equal(60f, p.Get("utils", "centerFX").Fld("x"));

		// After 0.3 s in all the effect is off, and the next MausRect call records its rect again.
		p.Wait(0.2f);
		Assert.False((bool)p.Get("utils", "activeFX"));
		Maus(p, 200, 300, 10, 10);
		Assert.Equal("200,300,10,10", p.Get("utils", "lastMausRect").ToString());
	}

	[Fact]
	public void Sounds_play_for_their_length_only_when_on_and_the_setting_is_kept()
	{
		Player p = Parts.Start();
		Assert.True((bool)p.Get("utils", "sound_an"));
		// Klang returns the length of the sound, 0.1 s for click, and the sound_click object lasts
		// about that long. An unknown name returns 0 and creates no object.
		Assert.Equal(0.1f, (float)p.Call("utils", "Klang", "click"), 3);
		Assert.NotNull(p.Call("UnityEngine.GameObject", "Find", "sound_click"));
		p.Wait(0.2f);
		Assert.Null(p.Call("UnityEngine.GameObject", "Find", "sound_click"));
		Assert.Equal(0f, p.Call("utils", "Klang", "no_such_sound"));
		Assert.Null(p.Call("UnityEngine.GameObject", "Find", "sound_no_such_sound"));

		p.Call("utils", "Ambiente", "menu");
		p.Call("utils", "Ambiente", "pfiff");
		// An unknown ambient name keeps the current clip, pfiff. The ambience loops on
		// audio_ambiente with no GameObject of its own.
		p.Call("utils", "Ambiente", "no_such_sound");
		object ambient = p.Get("utils", "audio_ambiente");
		Assert.Equal("sound/pfiff", ambient.Fld("clip").Fld("name"));
		Assert.True((bool)ambient.Fld("loop") && (bool)ambient.Fld("isPlaying"));
		Assert.Null(p.Call("UnityEngine.GameObject", "Find", "ambient_pfiff"));

		// With sound off, the ambience volume is 0, Klang returns 0 and creates no object, and
		// Ambiente leaves the clip unchanged.
		p.Set("utils", "sound_an", false);
		p.Call("utils", "Set_Sound");
		Assert.Equal(0f, ambient.Fld("volume"));
		Assert.Equal(0f, p.Call("utils", "Klang", "click"));
		Assert.Null(p.Call("UnityEngine.GameObject", "Find", "sound_click"));
		p.Call("utils", "Ambiente", "menu");
		Assert.Equal("sound/pfiff", ambient.Fld("clip").Fld("name"));
		// Get_Sound overwrites the field with the setting that Set_Sound stored, so it turns back
		// to false.
		p.Set("utils", "sound_an", true);
		p.Call("utils", "Get_Sound");
		Assert.False((bool)p.Get("utils", "sound_an"));

		p.Set("utils", "sound_an", true);
		p.Call("utils", "Set_Sound");
		Assert.Equal(1f, ambient.Fld("volume"));
		p.Call("utils", "Get_Sound");
		Assert.True((bool)p.Get("utils", "sound_an"));
	}

	[Fact]
	public void LANG_reads_the_language_file_first_key_wins_and_Scramble_hides_text()
	{
		using PartsData d = new PartsData();
		// Lines are key;text. The first key_a wins, the blank line is skipped, "a" yields an empty
		// string, and key_b takes only its second field.
		d.Write("Resources/_lang/lang_en.txt", "key_a;first\n\nkey_a;second\na;b\nkey_b;text;more\n");
		d.Write("Resources/_lang/lang_de.txt", "key_a;erste\n");
		Player p = Parts.Start(d.Setting);
		p.Call("utils", "Set_Language");
		Assert.Equal("first", p.Call("utils", "LANG", "key_a"));
		Assert.Equal("text", p.Call("utils", "LANG", "key_b"));
		Assert.Equal(string.Empty, p.Call("utils", "LANG", "a"));
		Assert.Equal(string.Empty, p.Call("utils", "LANG", "unknown"));

		// A reload replaces the table.
		p.Set("UnityEngine.Application", "systemLanguage", Enum.Parse(p.Class("UnityEngine.SystemLanguage"), "German"));
		p.Call("utils", "Set_Language");
		Assert.Equal("erste", p.Call("utils", "LANG", "key_a"));
		Assert.Equal(string.Empty, p.Call("utils", "LANG", "key_b"));

		// Scramble writes one star per character, including the space.
		Assert.Equal("****", p.Call("utils", "Scramble", "ab c"));
		Assert.Equal(string.Empty, p.Call("utils", "Scramble", ""));
	}
}
