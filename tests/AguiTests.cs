/*
 * Tests agui, the layout engine that builds screens from comma-separated lines. A test starts a
 * game on the test screen, passes lines to Make_GUI_Config for layer 1 (the screen) or layer 2 (an
 * overlay), and then checks element rects through GetRect or GetRectBorder, the Rect stub's
 * "x,y,w,h" text, and what the Player reports as drawn. Parts adds Player helpers that reach the
 * engine's fields and types by reflection. PartsData copies the game's Resources into a temporary
 * data folder so a test can add layouts, fonts, help texts and external files, then deletes that
 * folder. The cases cover scaling and centring, GUI lines, style commands, selection groups,
 * scroll boxes, overlays, help, frame animation, rebuilds and desktop external folders.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>A game on the test screen (modus 1000, which draws agui's layer 1), and reflection on its layout table.</summary>
static class Parts
{
	/// <summary>
	/// Each setting is KEY=VALUE for the host; Screen reads SCREEN_WIDTH and SCREEN_HEIGHT and
	/// Application reads DATA_PATH from them when the game starts.
	/// </summary>
	public static Player Start(params string[] settings)
	{
		Player p = new Player(Player.FreePort(), "English", settings);
		p.Call("quiz_main", "Init_Test");
		return p;
	}

	/// <summary>
	/// The lines are joined with newlines and end with one, as a layout file would.
	/// </summary>
	public static void MakeLayout(this Player p, int layer, params string[] lines) { p.Call("agui", "Make_GUI_Config", string.Join("\n", lines) + "\n", layer); }

	/// <summary>
	/// getter is GetRect or GetRectBorder; the returned Rect prints as rounded "x,y,w,h".
	/// </summary>
	public static string RectOf(this Player p, string id, string getter = "GetRect") { return p.Call("agui", getter, id).ToString(); }

	/// <summary>
	/// Reads a public or private instance field by name; a missing field makes GetField return null
	/// and the call throw.
	/// </summary>
	public static object Fld(this object o, string field) { return o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(o); }

	/// <summary>
	/// Searches agui's element table linearly, skipping empty slots; it returns null when no
	/// element has the id.
	/// </summary>
	public static object Element(this Player p, string id)
	{
		foreach (object e in (Array)p.Get("agui", "t_element"))
			if (e != null && (string)e.Fld("id") == id) return e;
		return null;
	}

	/// <summary>
	/// Creates an object of a game type, resolved by name through the Player, with the given
	/// constructor arguments.
	/// </summary>
	public static object NewOf(this Player p, string type, params object[] args) { return Activator.CreateInstance(p.Class(type), args); }
}

/// <summary>A copy of Assets/Resources in a folder of the test's own (app/Data), with files of the test added.</summary>
sealed class PartsData : IDisposable
{
	/// <summary>
	/// A fresh Guid per instance gives each test its own folder, so parallel tests never share
	/// files.
	/// </summary>
	public readonly string Root = Path.Combine(Path.GetTempPath(), "quiz_data_" + Guid.NewGuid().ToString("N"));
	/// <summary>
	/// DATA_PATH points to Root/app/Data, so "../EXTERN" resolves to Root/app/EXTERN and
	/// "../../EXTERN" to Root/EXTERN; both stay inside Root, so Dispose removes them too.
	/// </summary>
	public string Data { get { return Path.Combine(Root, "app", "Data"); } }
	public string Setting { get { return "DATA_PATH=" + Data; } }

	public PartsData()
	{
		string from = Path.Combine(Player.Root, "Assets", "Resources");
		// Every file under Assets/Resources is copied with its relative path, so the game finds
		// all its usual data in the new folder.
		foreach (string f in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
			Write("Resources/" + Path.GetRelativePath(from, f), File.ReadAllBytes(f));
	}

	/// <summary>A path relative to the data folder; text or bytes.</summary>
	public void Write(string path, object content)
	{
		// GetFullPath resolves ".." in the path, which lets a test write beside the data folder as
		// well as inside it.
		string file = Path.GetFullPath(Path.Combine(Data, path));
		Directory.CreateDirectory(Path.GetDirectoryName(file));
		// A string is written as text; anything else is cast to byte[], so content of another type
		// throws.
		if (content is string) File.WriteAllText(file, (string)content); else File.WriteAllBytes(file, (byte[])content);
	}

	/// <summary>
	/// The whole tree under Root is removed recursively, including the external folders.
	/// </summary>
	public void Dispose() { Directory.Delete(Root, true); }
}

public class AguiTests
{
	[Fact]
	public void Elements_scale_uniformly_by_the_height_and_centre_with_the_side_offset()
	{
		// 1080x1920: scy 2.4 (scx would be 2.25), so every size scales by 2.4 and randx = (1080 - 1152) / 2 = -36.
		Player p = Parts.Start("SCREEN_WIDTH=1080", "SCREEN_HEIGHT=1920");
		p.MakeLayout(1,
			"button_a,100,200,300,100,button,10,5,20,15,FF0000,20,KBold,lang_button_ok",
			"input_i,100,500,200,50,input,5,5,5,5,#00FF00,20,KBold",
			"img_far,0,0,10,10,../fx/stern_rot",
			"img_top,50,60,480,200,none,SCALE_WIDTH_TOP",
			"img_b,10,20,100,50,none,5,5,5,5",
			"label_l,100,300,200,50,none,LEFT,00FF00,20,KBold,lang_button_ok",
			"text_t,100,400,200,100,none,10,10,10,10,CENTER,000000,20,KBold,lang_button_ok",
			"img_skipped,0,0,10,10,none // a note",
			"background_1,bg,480,800,center,top",
			"background_2,bg,480,800,right,middle",
			"background_3,bg,480,960,left,bottom",
			"background_4,bg,480,960,other,middle");
		p.Wait(0.1f);
		string screen = p.Screen();

		// With scy 2.4 and randx -36, the button at 100,200,300,100 becomes x 100 * 2.4 - 36 =
		// 204, y 480, width 720 and height 240.
		Assert.Equal("204,480,720,240", p.RectOf("button_a"));
		// The border insets are given as left, top, right, bottom: 10, 5, 20, 15 become 24, 12, 48
		// and 36, so the rect is 204 + 24 = 228 wide of the left edge, 720 - 72 = 648 wide and 240
		// - 48 = 192 high.
		Assert.Equal("228,492,648,192", p.RectOf("button_a", "GetRectBorder"));
		Assert.Contains("image gui_mobile_mirevik/button 204,480,720,240", screen);
		Assert.Contains("label \"OK\" 228,492,648,192", screen);
		object a = p.Element("button_a"), i = p.Element("input_i");
		// The font size 20 scales with the height too: 20 * 2.4 = 48.
		Assert.Equal(48, a.Fld("fntSize"));
		// A colour is read as hex RGB with or without a leading '#': FF0000 gives r 1, #00FF00
		// gives r 0 and g 1.
		Assert.Equal(1f, a.Fld("col").Fld("r"));
		Assert.Equal(0f, i.Fld("col").Fld("r"));
		Assert.Equal(1f, i.Fld("col").Fld("g"));
		// 100,500,200,50 becomes 204,1200,480,120, and insets of 5, or 12 pixels each, give
		// 216,1212,456,96.
		Assert.Equal("216,1212,456,96", p.RectOf("input_i", "GetRectBorder"));

		// An image name starting with ".." is read from the Resources root.
		Assert.Contains("image fx/stern_rot -36,0,24,24", screen);
		// SCALE_WIDTH_TOP ignores the given x and y, stretches the image to the full width at scx
		// 2.25 (480 to 1080, 200 to 450) and pins it to the top left.
		Assert.Equal("0,0,1080,450", p.RectOf("img_top"));
		// img_b becomes -12,48,240,120, and insets of 12 pixels give 0,60,216,96.
		Assert.Equal("0,60,216,96", p.RectOf("img_b", "GetRectBorder"));

		// A label draws its localized text in its rect, a text its literal text in its inset border.
		Assert.Contains("label \"OK\" 204,720,480,120", screen);
		// text_t becomes 204,960,480,240; insets of 10, or 24 pixels each, give 228,984,432,192.
		Assert.Contains("label \"lang_button_ok\" 228,984,432,192", screen);
		// A line holding a "//" note is not built at all, so its id is unknown and GetRect gives
		// an empty rect.
		Assert.Equal("0,0,0,0", p.RectOf("img_skipped"));

		// A background covers the screen in its aspect: fitted to the height when the width fit falls short.
		Assert.Equal("-36,0,1152,1920", p.RectOf("background_1"));
		Assert.Equal("-72,0,1152,1920", p.RectOf("background_2"));
		// 480x960 fitted to the width at 2.25 gives 1080x2160, which covers the height; bottom
		// places it at 1920 - 2160 = -240, and middle, also used for the unknown "other", at -120.
		Assert.Equal("0,-240,1080,2160", p.RectOf("background_3"));
		Assert.Equal("0,-120,1080,2160", p.RectOf("background_4"));
		Assert.Empty(p.Errors);
	}

	[Fact]
	public void A_landscape_resolution_centres_vertically_and_GUI_lines_shift_the_following_elements()
	{
		// Base 800x480 on 1080x1920: scale 1.35 both ways, randy = (1920 - 648) / 2 = 636.
		Player p = Parts.Start("SCREEN_WIDTH=1080", "SCREEN_HEIGHT=1920");
		p.MakeLayout(1,
			"resolution,800,480",
			"img_a,20,20,100,40,none",
			"GUI,TOP",
			"img_top,20,20,100,40,none",
			"GUI,BOTTOM",
			"img_bottom,20,20,100,40,none",
			"input_i,20,20,100,40,input,0,0,0,0,000000,20,KBold",
			"GUI,MOVE_Y,100",
			"img_moved,20,20,100,40,none",
			"GUI,RESET",
			"img_reset,20,20,100,40,none");
		// img_a scales to 27,27,135,54 and is pushed down by randy: 27 + 636 = 663.
		Assert.Equal("27,663,135,54", p.RectOf("img_a"));
		// After GUI,TOP the elements skip the vertical centring and keep y 27.
		Assert.Equal("27,27,135,54", p.RectOf("img_top"));
		// After GUI,BOTTOM the offset doubles: 27 + 2 * 636 = 1299.
		Assert.Equal("27,1299,135,54", p.RectOf("img_bottom"));
		// The input is listed after GUI,BOTTOM but still sits at the centred 663.
		Assert.Equal("27,663,135,54", p.RectOf("input_i"));
		// MOVE_Y counts from the centred position, not from the bottom: 663 + 100 * 1.35 = 798.
		Assert.Equal("27,798,135,54", p.RectOf("img_moved"));
		// GUI,RESET returns to the plain centring.
		Assert.Equal("27,663,135,54", p.RectOf("img_reset"));
	}

	[Fact]
	public void Style_commands_and_a_selection_deselects_the_others()
	{
		using PartsData d = new PartsData();
		// Empty font files are enough for the font lines to find fonts/KBold and fonts/KLight
		// under Resources.
		d.Write("Resources/fonts/KBold.ttf", "");
		d.Write("Resources/fonts/KLight.ttf", "");
		Player p = Parts.Start(d.Setting);
		p.MakeLayout(1, "img_a,0,0,10,10,none");
		// Before any fntcolor line the font colour has a blue of 1.
		Assert.Equal(1f, p.Call("agui", "GetFontColor").Fld("b"));

		p.MakeLayout(1,
			"bgcolor,255,0,51",
			"font,text,KBold",
			"font,input,KLight",
			"fntcolor,00FF00",
			"fntcolor,0000FF",
			"button_a,0,0,100,50,button,0,0,0,0",
			"button_b,0,100,100,50,button,0,0,0,0");
		object bg = p.Get("UnityEngine.Camera", "main").Fld("backgroundColor");
		// bgcolor takes 0 to 255 values for the camera's background: 255, 0, 51 give 1, 0 and 0.2.
		Assert.Equal(new[] { 1f, 0f, 0.2f }, new[] { (float)bg.Fld("r"), (float)bg.Fld("g"), (float)bg.Fld("b") });
		Assert.Equal("fonts/KBold", p.Get("agui", "my_font_label").Fld("name"));
		Assert.Equal("fonts/KLight", p.Get("agui", "my_font_input").Fld("name"));
		object col = p.Call("agui", "GetFontColor");
		// GetFontColor yields 00FF00 from the first fntcolor line, not the later 0000FF.
		Assert.Equal(new[] { 0f, 1f, 0f }, new[] { (float)col.Fld("r"), (float)col.Fld("g"), (float)col.Fld("b") });

		p.Call("agui", "Select", "button_a");
		p.Call("agui", "Select", "button_b");
		p.Call("agui", "Select", "button_unknown");
		p.Wait(0.1f);
		// Selecting button_b deselected button_a, and the unknown id changed nothing, so button_b
		// stays selected.
		Assert.Contains("image gui_mobile_mirevik/button 0,0,100,50", p.Screen());
		Assert.Contains("image gui_mobile_mirevik/button_on 0,100,100,50", p.Screen());
	}

	[Fact]
	public void A_selection_leaves_other_groups_alone()
	{
		Player p = Parts.Start();
		// button_b lies in group g and button_c outside it, so selecting button_c must not
		// deselect button_b.
		p.MakeLayout(1, "begin_group,g", "button_b,0,100,100,50,button,0,0,0,0", "end_group", "button_c,0,200,100,50,button,0,0,0,0");
		p.Call("agui", "Select", "button_b");
		p.Call("agui", "Select", "button_c");
		Assert.True((bool)p.Element("button_b").Fld("selected"));
	}

	[Fact]
	public void Scroll_boxes_of_each_kind_and_a_drag_scrolls_by_content_over_height()
	{
		Player p = Parts.Start("SCREEN_WIDTH=1080", "SCREEN_HEIGHT=1920");
		string[] kinds = { "highscore", "open_games", "current_games", "live_events", "search_list", "list_friends", "achievements", "statistic", "marketing", "catalog" };
		string[] lines = new string[kinds.Length];
		// A scroll box line gives id, kind, x, y, width, height, row height, font and font size.
		for (int k = 0; k < kinds.Length; k++) lines[k] = "scrollbox_" + k + "," + kinds[k] + ",100,100,200,400,50,KBold,20";
		p.Set("quiz_main", "t_stat", Array.CreateInstance(p.Class("quiz_main+c_stat"), 1));
		p.MakeLayout(1, lines);
		// Building these boxes leaves quiz_main.t_stat null, whatever it held before.
		Assert.Null(p.Get("quiz_main", "t_stat"));
		// The kinds map to typ 20 onward in list order, so catalog, the tenth, is typ 29.
		for (int k = 0; k < kinds.Length; k++) Assert.Equal(20 + k, p.Element("scrollbox_" + k).Fld("typ"));
		object box = p.Element("scrollbox_0");
		// The box scales to 204,240,480,960, and its border keeps the position and height but is
		// 192 pixels narrower.
		Assert.Equal("204,240,288,960", p.RectOf("scrollbox_0", "GetRectBorder"));
		// The row height is stored unscaled at 50, while the font size becomes 20 * 2.4 = 48.
		Assert.Equal(50f, box.Fld("h_zeile"));
		Assert.Equal(48, box.Fld("fntSize"));

		// 24 rows of 120 pixels in a box 960 high: a drag of 10 scrolls 30, once the box has been drawn.
		p.MakeLayout(1, "scrollbox_hs,highscore,100,100,200,400,50");
		Array rows = Array.CreateInstance(p.Class("quiz_main+c_hs"), 24);
		for (int r = 0; r < rows.Length; r++) rows.SetValue(p.NewOf("quiz_main+c_hs"), r);
		p.Set("quiz_main", "t_hs", rows);
		p.Set("quiz_main", "hs_liste_zeiger", 1);
		// A row is 50 * 2.4 = 120 pixels, so the 24 rows are 2880 high, 3 times the box; the first
		// drag comes before the box has been drawn and leaves the position at 0.
		p.Do("drag 300 500 10");
		Assert.Equal(0f, p.Element("scrollbox_hs").Fld("scrollPosition").Fld("y"));
		p.Do("drag 300 500 10");
		// The second drag of 10 scrolls 10 * 2880 / 960 = 30, compared to three decimals.
		Assert.Equal(30f, (float)p.Element("scrollbox_hs").Fld("scrollPosition").Fld("y"), 3);
		p.Wait(0.1f);
		// Scrolled by 30, the first row's box moves from y 240 to 210.
		Assert.Contains("box \"1\" 204,210,48,120", p.Screen());
	}

	[Fact]
	public void Overlays_keep_the_screen_the_makro_joins_layer_1_and_GetRect_hides_hidden_and_unknown_ids()
	{
		using PartsData d = new PartsData();
		// _makro.txt in the layout folder is built into layer 1 together with any screen layout.
		d.Write("Resources/gui_mobile_mirevik/_makro.txt", "img_makro,0,700,50,50,none\n");
		Player p = Parts.Start(d.Setting);
		p.MakeLayout(1, "button_a,10,20,100,50,button,0,0,0,0");
		p.MakeLayout(2, "img_over,30,40,60,70,none");
		Assert.Equal("10,20,100,50", p.RectOf("button_a"));
		Assert.Equal("0,700,50,50", p.RectOf("img_makro"));
		Assert.Equal("30,40,60,70", p.RectOf("img_over"));

		// A disabled element reports an empty rect, the same as an unknown id, until Enable
		// restores it.
		p.Call("agui", "Disable", "button_a");
		Assert.Equal("0,0,0,0", p.RectOf("button_a"));
		Assert.Equal("0,0,0,0", p.RectOf("button_unknown"));
		p.Call("agui", "Enable", "button_a");

		// Clearing layer 1 also removes the macro's elements, while the overlay on layer 2 stays
		// until its own layer is cleared.
		p.Call("agui", "Destroy_Elemente", 1);
		Assert.Equal("0,0,0,0", p.RectOf("img_makro"));
		Assert.Equal("30,40,60,70", p.RectOf("img_over"));
		p.Call("agui", "Destroy_Elemente", 2);
		Assert.Equal("0,0,0,0", p.RectOf("img_over"));
	}

	[Fact]
	public void The_help_button_shows_only_with_a_help_text_and_a_tap_opens_it()
	{
		using PartsData d = new PartsData();
		// Both layouts are the same; only _with_help has a help text, under _LOCA/english/help
		// with the layout's name.
		d.Write("Resources/gui_mobile_mirevik/_with_help.txt", "action,help,400,0,80,80,button_help\n");
		d.Write("Resources/gui_mobile_mirevik/_without_help.txt", "action,help,400,0,80,80,button_help\n");
		d.Write("Resources/_LOCA/english/help/_with_help.txt", "How to play");
		Player p = Parts.Start(d.Setting);
		p.Call("agui", "Init_GUI_Config", "_without_help", 1);
		// 440,40 is the middle of the help button at 400,0,80,80; without a help text nothing is
		// drawn and the tap opens no dialog.
		p.Tap(440, 40);
		Assert.DoesNotContain("button_help", p.Screen());
		Assert.False((bool)p.Get("quiz_main", "anDialog"));

		p.Call("agui", "Init_GUI_Config", "_with_help", 1);
		p.Wait(0.1f);
		Assert.Contains("image gui_mobile_mirevik/button_help 400,0,80,80", p.Screen());
		p.Tap(440, 40);
		Assert.True((bool)p.Get("quiz_main", "anDialog"));
		// The dialog shows the help file's text as it stands.
		Assert.Equal("How to play", p.Get("quiz_main", "txtDialog"));
	}

	[Fact]
	public void A_frame_animation_runs_its_frames_from_1_to_the_count_and_wraps()
	{
		Player p = Parts.Start();
		// The line gives the image name, the rect 10,20,30,40 and 3 frames, drawn as gfx/ball1 to
		// gfx/ball3.
		p.MakeLayout(1, "action,anim,ball,10,20,30,40,3");
		string seen = string.Empty;
		for (int f = 0; f < 12; f++)
		{
			p.Wait(1f / 30);
			string frame = Regex.Match(p.Screen(), "image gfx/ball(\\d) 10,20,30,40").Groups[1].Value;
			// Only changes of frame are recorded, so "2312" shows frame 2 first, then 3 and a wrap
			// back to 1.
			if (!seen.EndsWith(frame)) seen += frame;
		}
		Assert.StartsWith("2312", seen);
	}

	[Fact]
	public void The_r_key_and_a_changed_screen_size_rebuild_the_layout_from_its_file()
	{
		Player p = Parts.Start();
		p.Call("agui", "Init_GUI_Config", "_login", 1);
		p.Call("agui", "Disable", "button_start");
		p.MakeLayout(2, "img_over,30,40,60,70,none");
		// Key r rebuilds layer 1 from the _login file, so the disabled button_start is back and
		// the overlay on layer 2 is gone.
		p.Do("key r");
		// On the 480x800 default screen the scale is 1 and the file's numbers are used as they
		// stand.
		Assert.Equal("90,450,300,70", p.RectOf("button_start"));
		Assert.Equal("0,0,0,0", p.RectOf("img_over"));

		p.Set("UnityEngine.Screen", "width", 960);
		p.Set("UnityEngine.Screen", "height", 1600);
		p.Wait(0.1f);
		// At 960x1600 the scale is 2, so 90,450,300,70 becomes 180,900,600,140; the new size is
		// noticed on the next frame without any call.
		Assert.Equal("180,900,600,140", p.RectOf("button_start"));
	}

	[Fact]
	public void A_rebuild_after_an_overlay_loads_the_screen_not_the_overlay()
	{
		Player p = Parts.Start();
		p.Call("agui", "Init_GUI_Config", "_login", 1);
		p.Call("agui", "Init_GUI_Config", "_www_error", 2);
		p.Call("agui", "Destroy_Elemente", 2);
		// After a thousand overlay loads and removals, the rebuild must still read _login, the
		// last layer-1 layout, not the last overlay.
		for (int i = 0; i < 1000; i++)
		{
			p.Call("agui", "Init_GUI_Config", "_www_error", 2);
			p.Call("agui", "Destroy_Elemente", 2);
		}
		p.Do("key r");
		Assert.Equal("90,450,300,70", p.RectOf("button_start"));
	}

	[Fact]
	public void Desktop_platforms_read_layouts_and_images_from_their_external_folder()
	{
		using PartsData d = new PartsData();
		// A real image is copied so the external picture can be loaded.
		byte[] png = File.ReadAllBytes(Path.Combine(Player.Root, "Assets", "Resources", "gui_mobile_mirevik", "button.png"));
		// Only the folder two levels above the data folder has a layout here, and on windows it
		// does not count as an external GUI.
		d.Write("../../EXTERN/gui/_ext.txt", "img_mac,0,0,100,50,pic\n");
		d.Write("../../EXTERN/gui/pic.png", png);
		Player p = Parts.Start(d.Setting);
		p.Set("quiz_main", "my_platform", Enum.Parse(p.Class("quiz_main+platform"), "windows"));
		p.Call("agui", "Check_External_GUI");
		Assert.False((bool)p.Get("agui", "extern_gui"));

		// Windows looks in the folder one level above the data folder; once it has a layout there,
		// extern_gui turns true.
		d.Write("../EXTERN/gui/_ext.txt", "img_win,0,0,100,50,pic\n");
		d.Write("../EXTERN/gui/pic.png", png);
		p.Call("agui", "Check_External_GUI");
		Assert.True((bool)p.Get("agui", "extern_gui"));
		p.Call("agui", "Init_GUI_Config", "_ext", 1);
		p.Wait(0.1f);
		Assert.Equal("0,0,100,50", p.RectOf("img_win"));
		Assert.Matches("image file://.*/app/Data/\\.\\./EXTERN/gui/pic\\.png 0,0,100,50", p.Screen());

		// Pressing r reads the edited file again.
		d.Write("../EXTERN/gui/_ext.txt", "img_edited,0,0,100,50,pic\n");
		p.Do("key r");
		p.Wait(0.1f);
		Assert.Equal("0,0,100,50", p.RectOf("img_edited"));

		// An overlay from the external folder is built over the screen, as layer 2.
		d.Write("../EXTERN/gui/_over.txt", "img_over,0,60,100,50,pic\n");
		p.Call("agui", "Init_GUI_Config", "_over", 2);
		p.Wait(0.1f);
		Assert.Equal("0,0,100,50", p.RectOf("img_edited"));
		Assert.Equal("0,60,100,50", p.RectOf("img_over"));

		// On osx the folder two levels above the data folder is used, so img_mac from the first
		// file is built.
		p.Set("quiz_main", "my_platform", Enum.Parse(p.Class("quiz_main+platform"), "osx"));
		p.Call("agui", "Check_External_GUI");
		p.Call("agui", "Init_GUI_Config", "_ext", 1);
		p.Wait(0.1f);
		Assert.Equal("0,0,100,50", p.RectOf("img_mac"));
		Assert.Empty(p.Errors);
	}
}
