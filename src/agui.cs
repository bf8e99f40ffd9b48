/*
 * Builds and runs a screen GUI on Unity's immediate-mode GUI from comma-separated layout text
 * files. Init_GUI_Config picks the file: a device variant if one exists, read from built-in
 * resources or from an external folder. Make_GUI_Config parses each line into a c_element in the
 * static table t_element, and Draw and DrawOverlay paint the layer-1 and layer-2 elements of that
 * table. Layout coordinates are given in a base resolution and converted with the shared factors
 * scx, scy and offsets randx, randy, which every layer-1 parse recomputes. Update reparses the
 * last layer-1 file on a resize or reload key, advances frame animations, feeds touch drags into
 * scroll boxes and handles clicks on RSS and help elements, while the id-based helpers let other
 * code hide, select, retext or query elements after a build.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// All GUI state lives in static fields, so there is one element table and one scale for the whole
/// program. The component itself is needed for Awake and Start and as the object that static
/// methods start coroutines on.
/// </summary>
public class agui : MonoBehaviour
{
    /// <summary>
    /// Set in Awake. Init_GUI_Config with extern_gui, Load_Element with extern_gui and the delete
    /// button of the current-games list call instance.StartCoroutine, so they need Awake to have
    /// run first.
    /// </summary>
    public static agui			instance;
    /// <summary>
    /// Candidate folder names, indexed by akt_gui. Awake falls back to index 0 when the stored
    /// index is past the end of this array.
    /// </summary>
    public static string[] gui_string = { "gui_mirevik", "gui_1", "gui_2" };
    /// <summary>
    /// Resources folder that layout files, the _makro file and element images (without a ".."
    /// prefix) are loaded from. Awake sets it, and Init_GUI_Config strips one trailing slash before
    /// loading.
    /// </summary>
    public static string gui_pfad = string.Empty;
    public static int akt_gui = 0;
    /// <summary>
    /// Slot of the last parsed layout line. A layer-1 parse resets it to 0, and overlays parsed
    /// afterwards continue from where the screen ended, so their elements sit behind the screen's
    /// in the table.
    /// </summary>
    private static int gui_index = 0;
    /// <summary>
    /// Size of t_element. One layer-1 screen plus its open overlays share these slots.
    /// </summary>
    private static int maxGUIElemente = 1000;
    /// <summary>
    /// Screen size seen at the last check. Update compares it every call to detect a window resize.
    /// </summary>
    private static Vector2 cur_resolution;

    /// <summary>
    /// Size of the layout coordinate space, replaced by a "resolution" line. Whether the width is
    /// smaller than the height decides which screen axis the layout is fitted to and on which axis
    /// it is centred.
    /// </summary>
    private static float base_width  = 480;
    private static float base_height = 800;
    /// <summary>
    /// Pixels per layout unit. Inside the parse loop both are set to the same value so elements
    /// keep their proportions: a portrait base uses the height factor and a landscape base the
    /// width factor. Example: base 480x800 on a 1200x1600 screen gives scx 2.5 and scy 2, and both
    /// become 2.
    /// </summary>
    public static float scx	= 0;
    public static float scy = 0;
    /// <summary>
    /// Margins that centre the fitted layout on the other axis. With base 480x800 on 1200x1600 and
    /// factor 2, randx is (1200 - 960) / 2 = 120, so a layout x of 100 lands at 100 * 2 + 120 = 320
    /// pixels.
    /// </summary>
    public static float randx = 0;
    public static float randy = 0;
    /// <summary>
    /// Extra vertical pixel offset added to the y of most element rects. It is set by "GUI" lines
    /// and reset to 0 at the start of every Make_GUI_Config call.
    /// </summary>
    public static float GUI_POS_Y = 0;

    /// <summary>
    /// When true, layout text and element images are read from files through WWW instead of
    /// Resources. Only Check_External_GUI sets it, and Awake calls that on windows and osx only.
    /// </summary>
    public static bool extern_gui = false;

    /// <summary>
    /// File name plus ".txt" from the latest Init_GUI_Config call on any layer. The help action
    /// derives its help text name from it. last_config_datei keeps only layer-1 names, for
    /// rebuilding the screen.
    /// </summary>
    public static string config_datei  = null;
    public static string last_config_datei = null;

    /// <summary>
    /// Global fonts set by "font" lines. Draw writes them back into the label and text field skin
    /// after all elements, because the elements overwrite the skin font while drawing.
    /// </summary>
    public static Font my_font_label = null;
    public static Font my_font_input = null;
    /// <summary>
    /// Star image behind Draw_Info_Sticker. When it failed to load, the sticker and its text are
    /// both skipped.
    /// </summary>
    public static Texture2D bmpSticker = null;

    /// <summary>
    /// Create_ScrollBox creates these as 1x1 tinted textures, which GUI stretches over a whole box
    /// or button as a flat colour. They stay null until a scrollbox has been built on a layer-1
    /// screen.
    /// </summary>
    public static Texture2D bg_avatar = null;
    public static Texture2D bg_box = null;
    public static Texture2D bg_delete = null;
    public static Texture2D bg_add = null;
    public static Font fntScrollBox = null;
    public static int fntSizeScrollBox;
    /// <summary>
    /// Row background textures loaded in Start and used by the scroll box lists to colour cells.
    /// </summary>
    public static Texture2D bg_zeile_weiss = null;
    public static Texture2D bg_zeile_blau = null;
    public static Texture2D bg_zeile_grau = null;
    public static Texture2D bg_zeile_rot = null;
    public static Texture2D bg_zeile_gruen = null;
    /// <summary>
    /// Fully transparent 1x1 texture built in Start.
    /// </summary>
    public static Texture2D bg_empty = null;
    /// <summary>
    /// Icons that the statistics list shows in its value column when the value is one of its
    /// keywords ("pokal", "haken" and the three "daumen" words).
    /// </summary>
    public static Texture2D bg_pokal = null;
    public static Texture2D bg_haken = null;
    public static Texture2D bg_daumen_quer = null;
    public static Texture2D bg_daumen_hoch = null;
    public static Texture2D bg_daumen_runter = null;
    /// <summary>
    /// Scrollbar thumb image. Draw_ScrollBox sets it only when the list content is taller than the
    /// box, otherwise it clears the thumb background.
    /// </summary>
    private static Texture2D bmpSlider = null;

    /// <summary>
    /// One entry of t_scrollbox. Create_ScrollBox fills 100 of them, each with a randomised avatar.
    /// </summary>
    public class c_scrollbox
    {
        public string data1;
        public string data2;
        public quiz_main.c_avatar avatar;
    }
    public static c_scrollbox[] 	t_scrollbox = { };

    /// <summary>
    /// One parsed layout line. Which fields matter depends on typ, and lines that are not visual
    /// still take a slot with typ 0, which no draw path paints.
    /// </summary>
    public class c_element
    {
        /// <summary>
        /// The whole first field of the line, such as "button_ok", while only the part before the
        /// first underscore picks the command. The Select, Set and Get helpers look elements up by
        /// this value.
        /// </summary>
        public string 	id;
        /// <summary>
        /// Kind codes: 1 button, 2 input, 3 img, 4 background, 5 label, 6 text, 10 font colour, 20
        /// to 29 scroll boxes, 99 particle anim, 100 rss, 101 help, 110 frame animation.
        /// </summary>
        public int 		typ;
        /// <summary>
        /// 1 for a screen drawn by Draw, 2 for an overlay drawn by DrawOverlay and removed with
        /// Destroy_Elemente(2).
        /// </summary>
        public int		layer;
        /// <summary>
        /// Pixel rect of the whole element. For buttons, inputs, imgs and texts, border is this
        /// rect shrunk by four insets and holds the text. For rss it is a separate area handed to
        /// ARSS.
        /// </summary>
        public Rect 	rect;
        public Texture2D bmp1;
        public Texture2D bmp2;
        public Rect 	border;
        public Color	col;
        /// <summary>
        /// Text alignment keyword used by labels and texts: LEFT, UPPER_LEFT, CENTER or RIGHT. Any
        /// other value leaves whatever alignment the shared skin already had.
        /// </summary>
        public string	hor_pos;
        public string	text;
        /// <summary>
        /// Visibility flag switched by Enable, Disable and SetDraw. Buttons, inputs, imgs,
        /// backgrounds and layer-1 labels and texts check it, and GetRect returns an empty rect
        /// when it is false.
        /// </summary>
        public bool 	draw;
        /// <summary>
        /// Name from the enclosing begin/end block. Select keeps at most one selected element per
        /// group.
        /// </summary>
        public string 	group;
        /// <summary>
        /// For buttons it switches the drawn image to bmp2. For rss elements each click toggles it.
        /// </summary>
        public bool		selected;
        public int		fntSize;
        public Font		fnt;
        /// <summary>
        /// Scroll offset kept between frames, written by GUILayout.BeginScrollView and by touch
        /// drags in Update_ScrollBox.
        /// </summary>
        public Vector2  scrollPosition;
        /// <summary>
        /// Row height in layout units, multiplied by scy on every draw so it follows resolution
        /// changes without reparsing.
        /// </summary>
        public float	h_zeile;
        /// <summary>
        /// Frame animation state: current frame number, frame count and the Time.time at which the
        /// next frame is due.
        /// </summary>
        public int 		cur_frame;
        public int		frames;
        public float	timer;
        /// <summary>
        /// Content height in pixels measured by the last Draw_ScrollBox call, used to turn a finger
        /// drag into a scroll distance.
        /// </summary>
        public int		h_scroll;
    }
    /// <summary>
    /// Sparse table of every element on screen. Null slots are normal, for example slot 0, skipped
    /// lines and removed overlays, and every loop checks for them.
    /// </summary>
    public static c_element[] t_element = { };

    void Awake()
    {
        // Taken now so the first Update call does not see a change and rebuild.
        cur_resolution = new Vector2(Screen.width, Screen.height);
        instance = this;

        base_width  = 480;
        base_height = 800;

        // The external layout folder is only looked for on desktop builds.
        if(quiz_main.my_platform == quiz_main.platform.windows || quiz_main.my_platform == quiz_main.platform.osx) Check_External_GUI();

        akt_gui = PlayerPrefs.GetInt("akt_gui",0);
        akt_gui = 0;
        // Keeps the index inside gui_string.
        if (akt_gui > gui_string.Length-1) akt_gui = 0;
        gui_pfad = gui_string[akt_gui];

        // A landscape start adds "_quer" to the folder name. The platform checks below assign a
        // whole new path, so on those platforms the suffix is dropped.
        if (Screen.width > Screen.height) gui_pfad = gui_pfad + "_quer";
        if (quiz_main.my_platform == quiz_main.platform.steam) gui_pfad = "STEAM_GUI";

        if (quiz_main.my_platform == quiz_main.platform.web) gui_pfad = "gui_web";
        if (quiz_main.my_platform == quiz_main.platform.ios) gui_pfad = "gui_mobile";
        if (quiz_main.my_platform == quiz_main.platform.android) gui_pfad = "gui_mobile";

        if (quiz_main.my_platform == quiz_main.platform.web && quiz_main.my_vendor == quiz_main.vendor.sellania) gui_pfad = "gui_web_sellania";

        // Mobile builds choose their folder by vendor. A vendor not listed keeps "gui_mobile".
        if (quiz_main.my_platform == quiz_main.platform.ios || quiz_main.my_platform == quiz_main.platform.android)
        {
            if (quiz_main.my_vendor == quiz_main.vendor.sellania) gui_pfad = "gui_mobile_sellania";
            if (quiz_main.my_vendor == quiz_main.vendor.mirevik) gui_pfad = "gui_mobile_mirevik";
            if (quiz_main.my_vendor == quiz_main.vendor.pelnemex) gui_pfad = "gui_mobile_pelnemex";
        }

        if (quiz_main.DEBUG_ON) Debug.Log("aguiAwake() " + gui_pfad);

        PlayerPrefs.SetInt("akt_gui", akt_gui);

        // Allocated here so Update, Draw and the helpers work on an empty table before any layout
        // has been loaded.
        t_element = new c_element[maxGUIElemente];

        // The sticker and slider textures are loaded in Awake, the row textures in Start.
        bmpSticker = Resources.Load("gfx/stern_rot") as Texture2D;
        bmpSlider = Resources.Load("gfx/slider") as Texture2D;
    }

    void Start()
    {
        bg_zeile_weiss = Resources.Load("gfx/gui_zeile_weiss") as Texture2D;
        bg_zeile_blau = Resources.Load("gfx/gui_zeile_blau") as Texture2D;
        bg_zeile_grau = Resources.Load("gfx/gui_zeile_grau") as Texture2D;
        bg_zeile_rot = Resources.Load("gfx/gui_zeile_rot") as Texture2D;
        bg_zeile_gruen = Resources.Load("gfx/gui_zeile_gruen") as Texture2D;
        bg_pokal = Resources.Load("fx/flag_finale") as Texture2D;
        bg_haken = Resources.Load("gfx/haken") as Texture2D;
        bg_daumen_quer = Resources.Load("gfx/daumen_quer") as Texture2D;
        bg_daumen_hoch = Resources.Load("gfx/daumen_hoch") as Texture2D;
        bg_daumen_runter = Resources.Load("gfx/daumen_runter") as Texture2D;

        // Transparent 1x1 texture: SetPixel changes only the CPU copy, and Apply uploads it to the
        // GPU.
        bg_empty = new Texture2D(1, 1);
        bg_empty.SetPixel(0, 0, new Color(1f, 1f, 1f, 0.0f));
        bg_empty.Apply();
    }

    public static void Update()
    {
        // Any change of window size rebuilds layer 1 from last_config_datei with the new screen
        // size. Because a layer-1 parse reallocates t_element, any open overlay disappears with
        // it.
        if (cur_resolution != new Vector2(Screen.width, Screen.height))
        {
            if (quiz_main.DEBUG_ON) Debug.Log("RESIZE WINDOW: "+Screen.width+" "+ Screen.height);
            cur_resolution = new Vector2(Screen.width, Screen.height);
            Init_GUI_Config(last_config_datei,1);
        }

        // Pressing "r" outside a text field rebuilds the current layout from its file, which is
        // useful when editing external layout files.
        if (Input.GetKeyDown("r") && GUIUtility.keyboardControl == 0) Init_GUI_Config(last_config_datei, 1);

        // Frame animations cycle cur_frame from 1 to frames, loading "gfx/" + text + number every
        // 0.1 seconds. With frames 4 and a start value of 1 the sequence is 2, 3, 4, 1, 2. The
        // timer starts at 0, so the first image loads on the first call.
        if (t_element == null) return;
        for (int i = 0; i < t_element.Length; i++)
        {
            if (t_element[i] == null) continue;
            if (t_element[i].typ == 110 && Time.time > t_element[i].timer)
            {
                t_element[i].cur_frame++;
                if (t_element[i].cur_frame > t_element[i].frames) t_element[i].cur_frame = 1;
                t_element[i].bmp1 = Resources.Load("gfx/" + t_element[i].text + t_element[i].cur_frame) as Texture2D;
                t_element[i].timer = Time.time + 0.1f;
            }

            // Called for every element each time, not only scroll boxes, and it only moves
            // anything while a finger is dragging.
            Update_ScrollBox(i);
        }

        // On a left click the first element in table order whose rect holds the mouse and whose
        // typ is 100 or 101 is taken. Other element kinds under the mouse are passed over.
        if (Input.GetKeyDown("mouse 0"))
        {
            int auswahl = -1;
            for (int i = 0; i < t_element.Length; i++)
            {
                if (t_element[i] == null) continue;
                if (utils.MausRect(t_element[i].rect))
                {
                    if (t_element[i].typ == 100 || t_element[i].typ == 101)
                    {
                        auswahl = i;
                        if (quiz_main.DEBUG_ON) Debug.Log("auswahl: " + auswahl);
                        break;
                    }
                }
            }

            if (auswahl >= 0)
            {
                // Each click on an rss element toggles selected. Switching off hides the feed.
                // Switching on starts ARSS with the element's border rect the first time and only
                // shows it again once ARSS.RSS_OK is set.
                if (t_element[auswahl].typ == 100)
                {
                    if (quiz_main.DEBUG_ON) Debug.Log("Select RSS Klick");
                    t_element[auswahl].selected = !t_element[auswahl].selected;
                    if (!t_element[auswahl].selected)
                    {
                        ARSS.Show(false);
                    }
                    else
                    {
                        if (!ARSS.RSS_OK)
                        {
                            ARSS.Init_RSS("www.newsfeed.example/de_1/fussball/rss.xml", t_element[auswahl].border);
                        }
                        else
                        {
                            ARSS.Show(true);
                        }
                    }
                }
                // A help click opens dialog 100 with the element's text, which is the layout file
                // name that the help text was found under.
                if (t_element[auswahl].typ == 101)
                {
                    if (quiz_main.DEBUG_ON) Debug.Log("HELP");

                    // NUR WENN HELP NICHT OFFEN IST
                    if (!t_element[auswahl].selected)
                    {
                        quiz_main.Init_Dialog(100, t_element[auswahl].text);
                    }
                }

                if (t_element[auswahl].typ == 20 || t_element[auswahl].typ == 21 || t_element[auswahl].typ == 22 ||
                    t_element[auswahl].typ == 23 || t_element[auswahl].typ == 24 || t_element[auswahl].typ == 25 ||
                    t_element[auswahl].typ == 26 || t_element[auswahl].typ == 27 || t_element[auswahl].typ == 28 ||
                    t_element[auswahl].typ == 29)
                {
                    if (quiz_main.DEBUG_ON) Debug.Log("Klick: ScrollBox");
                    Update_ScrollBox(auswahl);
                }
            }            
        }
    }

    /// <summary>
    /// Paints layer-1 elements in table order, so later lines draw over earlier ones, and nothing
    /// at all while quiz_main.anDialog is set. GUI.skin is shared, so each element sets the skin
    /// values it relies on, and any value it does not set carries over from the element drawn
    /// before it.
    /// </summary>
    public static void Draw()
    {
        if (t_element == null) return;
        if (quiz_main.anDialog) return;
        
        for (int i = 0; i < t_element.Length; i++)
        {
            if (t_element[i] == null) continue;
            if (t_element[i].layer != 1) continue;

            // Buttons draw the "_on" image while selected and loaded, otherwise the normal image,
            // then their centred text inside border.
            if (t_element[i].typ == 1 && t_element[i].draw == true)
            {
                if (t_element[i].selected == true && t_element[i].bmp2 != null)
                {
                    GUI.DrawTexture(t_element[i].rect, t_element[i].bmp2);
                }
                else
                {
                    GUI.DrawTexture(t_element[i].rect, t_element[i].bmp1);
                }

                GUI.skin.label.normal.textColor = t_element[i].col;
                GUI.skin.label.fontSize = t_element[i].fntSize;
                GUI.skin.label.font = t_element[i].fnt;
                GUI.skin.label.alignment = TextAnchor.MiddleCenter;
                GUI.Label(t_element[i].border, t_element[i].text);
            }

            // Inputs and backgrounds draw bmp1 without a null check. Imgs skip a missing image.
            if (t_element[i].typ == 2 && t_element[i].draw == true) GUI.DrawTexture(t_element[i].rect, t_element[i].bmp1);
            if (t_element[i].typ == 3 && t_element[i].draw == true && t_element[i].bmp1 != null) GUI.DrawTexture(t_element[i].rect, t_element[i].bmp1);
            if (t_element[i].typ == 4 && t_element[i].draw == true) GUI.DrawTexture(t_element[i].rect, t_element[i].bmp1);

            // A font colour element writes its colour into the label skin, so later labels without
            // their own colour use it.
            if (t_element[i].typ == 10)
            {
                GUI.skin.label.normal.textColor = t_element[i].col;
                GUI.skin.label.fontSize = t_element[i].fntSize;
                GUI.skin.label.font = t_element[i].fnt;
                GUI.Label(t_element[i].border, t_element[i].text);                
            }

            if (t_element[i].typ == 5 && t_element[i].draw == true) Draw_Label(i);
            if (t_element[i].typ == 6 && t_element[i].draw == true) Draw_Text(i);

            // Types 20 to 29 are all scroll boxes, and Draw_ScrollBox branches on the exact type.
            if (t_element[i].typ == 20 || t_element[i].typ == 21 || t_element[i].typ == 22 || t_element[i].typ == 23 || t_element[i].typ == 24 || t_element[i].typ == 25 || t_element[i].typ == 26 || t_element[i].typ == 27 || t_element[i].typ == 28 || t_element[i].typ == 29) Draw_ScrollBox(i);

            if (t_element[i].typ == 99) fx.Draw_HG();
            // rss and help elements are drawn whatever their draw flag. A help line whose text was
            // not found gets no typ 101 and is never drawn.
            if (t_element[i].typ == 100) GUI.DrawTexture(t_element[i].rect, t_element[i].bmp1);
            if (t_element[i].typ == 101) GUI.DrawTexture(t_element[i].rect, t_element[i].bmp1);
            // Frame animations draw nothing until Update has loaded their first image.
            if (t_element[i].typ == 110 && t_element[i].bmp1 != null) GUI.DrawTexture(t_element[i].rect, t_element[i].bmp1);
        }

        // Puts the global fonts back so other GUI code after Draw does not inherit the last
        // element's font.
        if (my_font_label != null) GUI.skin.label.font = my_font_label;
        if (my_font_input != null) GUI.skin.textField.font = my_font_input;
    } // DRAW

     /// <summary>
     /// Mirrors Draw for layer-2 elements. Unlike Draw it keeps drawing while quiz_main.anDialog is
     /// set, and a font colour element here only changes the label colour without drawing a label.
     /// </summary>
     public static void DrawOverlay()
     {
         for (int i = 0; i < t_element.Length; i++)
         {
             if (t_element[i] == null) continue;
             if (t_element[i].layer != 2) continue;

             if (t_element[i].typ == 1 && t_element[i].draw == true)
             {
                 if (t_element[i].selected == true && t_element[i].bmp2 != null)
                 {
                     GUI.DrawTexture(t_element[i].rect, t_element[i].bmp2);
                 }
                 else
                 {
                     GUI.DrawTexture(t_element[i].rect, t_element[i].bmp1);
                 }

                 GUI.skin.label.normal.textColor = t_element[i].col;
                 GUI.skin.label.fontSize = t_element[i].fntSize;
                 GUI.skin.label.font = t_element[i].fnt;
                 GUI.skin.label.alignment = TextAnchor.MiddleCenter;
                 GUI.Label(t_element[i].border, t_element[i].text);
             }

             if (t_element[i].typ == 2 && t_element[i].draw == true) GUI.DrawTexture(t_element[i].rect, t_element[i].bmp1);
             if (t_element[i].typ == 3 && t_element[i].draw == true && t_element[i].bmp1 != null) GUI.DrawTexture(t_element[i].rect, t_element[i].bmp1);
             if (t_element[i].typ == 4 && t_element[i].draw == true) GUI.DrawTexture(t_element[i].rect, t_element[i].bmp1);

             if (t_element[i].typ == 5) Draw_Label(i);
             if (t_element[i].typ == 6) Draw_Text(i);

             if (t_element[i].typ == 10)
             {
                 GUI.skin.label.normal.textColor = t_element[i].col;
             }

             if (t_element[i].typ == 20 || t_element[i].typ == 21 || t_element[i].typ == 22 || t_element[i].typ == 23 || t_element[i].typ == 24 || t_element[i].typ == 25 || t_element[i].typ == 26 || t_element[i].typ == 27 || t_element[i].typ == 28 || t_element[i].typ == 29) Draw_ScrollBox(i);

             if (t_element[i].typ == 99) fx.Draw_HG();
         } 
     } // DrawOverlay

    //--------------------------------------------------------------------------------

    public static void Init_GUI_Config(string datei,int ebene=1)
    {
        // Only layer-1 files are remembered, so a resize or reload rebuilds the screen and not the
        // overlay.
        if (ebene == 1) last_config_datei = datei;
        // Set before a device variant replaces datei, so the help action looks for help text under
        // the plain file name.
        config_datei = datei + ".txt";
        akt_gui = PlayerPrefs.GetInt("akt_gui", 0);

        // A file named datei + "_" + quiz_main.DEVICE_STRING in gui_pfad takes precedence. For
        // "menu", an asset "menu_" + DEVICE_STRING is loaded instead when it exists. The check
        // always uses Resources, even when extern_gui is set.
        string var_device = datei + "_" + quiz_main.DEVICE_STRING;
        TextAsset device_layout = Resources.Load(gui_pfad + "/" + var_device) as TextAsset;
        if (device_layout != null) datei = var_device;

        if(gui_pfad.Substring(gui_pfad.Length-1,1) == "/") gui_pfad = gui_pfad.Substring(0, gui_pfad.Length - 1); 

        // The external file arrives through a coroutine, so the new elements appear in a later
        // frame and the old table stays in place until then.
        if (extern_gui)
        {
            instance.StartCoroutine(Load_Extern_Text(datei + ".txt", ebene));                  
        }
        else
        {
            TextAsset bindata = Resources.Load(gui_pfad + "/" + datei) as TextAsset;
            
            // When the asset is missing nothing changes: the previous elements stay and no scale
            // is recomputed.
            if (bindata != null)
            {
                Make_GUI_Config(bindata.text, ebene);              
            }
        }
    }
    //--------------------------------------------------------------------------------

    public static void Make_GUI_Config(string txt,int ebene=1)
    {
        // Parses layout text line by line into t_element. With ebene 1 it resets scale, table and
        // slot counter first and appends the _makro file. With a higher ebene it appends elements
        // behind the current ones and keeps the screen's scale.
        if (quiz_main.DEBUG_ON) Debug.Log("Make_GUI_Config() " + txt + " " + ebene);

       if (ebene == 1)
       {
           // gui_index is incremented before every line, so slot 0 is never used. A layer-1 file
           // plus the overlays open over it may hold at most maxGUIElemente - 1 lines; beyond
           // that the array index throws. Destroy_Elemente frees the trailing slots again.
           gui_index = 0;

           // Screen.width is an int divided by a float field, so the factors keep their fractions.
           scx = Screen.width / base_width;
           scy = Screen.height / base_height;
           randx = 0;
           randy = 0;

           if (quiz_main.DEBUG_ON) Debug.Log("base_width: "+base_width+" base_height: "+base_height);

           // A portrait base fits the layout to the screen height and centres it horizontally. A
           // landscape base fits the width and centres it vertically. A negative margin means the
           // fitted layout is wider, or taller, than the screen.
           if (base_width < base_height)
           {
               randx = (Screen.width - (base_width * scy)) / 2;             
           }
           else
           {
               randy = (Screen.height - (base_height * scx)) / 2;
           }           
       
            // A new layer-1 screen calls fx.Reset and ACHAT.Reset before parsing. Overlays skip
            // both calls.
            fx.Reset();
            ACHAT.Reset();
        }

        // gruppe is local, so a begin without a matching end only affects the rest of this file.
        string gruppe = string.Empty;
        GUI_POS_Y = 0;

        // The shared _makro file from gui_pfad is appended to every layer-1 layout, so its lines
        // are parsed after the file's own lines and can override what they set.
        if (ebene == 1)
        {
            TextAsset 	bindata = Resources.Load(gui_pfad + "/" + "_makro") as TextAsset;
            if(bindata != null) txt = txt + bindata.text;
        }

        // Lines are split on the newline character only.
        string[] text_in_zeilen = txt.Split("\n"[0]);

            if(ebene == 1)
            {
                // A fresh table drops every element, including overlays, so layer 1 must be parsed
                // before any overlay.
                t_element = new c_element[maxGUIElemente];
            }

            for (int zeile = 0; zeile < text_in_zeilen.Length; zeile++)
            {
                // Advanced before the comment check, so a skipped line still uses up a slot and
                // leaves it null or untouched.
                gui_index++;
                // Fields are comma separated, and the command is the first field up to its first
                // underscore. "button_ok,10,20,..." runs the button case with id "button_ok", and
                // "GUI,TOP" runs the GUI case.
                string[] teile = text_in_zeilen[zeile].Split(","[0]);
                string[] befehl_teile = teile[0].Split("_"[0]);

                // A line with "//" after its first character is skipped entirely.
                if (text_in_zeilen[zeile].IndexOf("//") > 0) continue;

                // Recomputed for every line because a "resolution" line can change the base
                // orientation in the middle of a file.
                if (base_width < base_height)
                {
                    scx = scy;                    
                }
                else
                {
                    scy = scx;
                }

                // Every line that is not skipped gets an element stored under the current layer,
                // even setting lines such as resolution or begin. Those keep typ 0 and are never
                // drawn.
                t_element[gui_index] = new c_element();
                t_element[gui_index].layer = ebene;

                switch (befehl_teile[0])
                {
                    case "screen":
                        // "screen,w,h" resizes the application window, on desktop only.
                        Set_App_Resolution(int.Parse(teile[1]), int.Parse(teile[2]));
                        break;

                    case "resolution":
                        // "resolution,w,h" replaces the layout space for the lines that follow.
                        // Elements parsed before it keep their old placement, so it belongs at the
                        // top of a file.
                        base_width = int.Parse(teile[1]);
                        base_height = int.Parse(teile[2]);
                        scx = Screen.width / base_width;
                        scy = Screen.height / base_height;
                        randx = 0;
                        randy = 0;
                        if (base_width < base_height)
                        {
                            randx = (Screen.width - (base_width * scy)) / 2;
                        }
                        else
                        {
                            randy = (Screen.height - (base_height * scx)) / 2;
                        }
                        break;

                    case "GUI":
                        // "GUI,..." shifts the y of the following elements. Unknown keywords leave
                        // GUI_POS_Y unchanged.
                        switch (teile[1])
                        {
                            case "RESET":
                            GUI_POS_Y = 0;
                            break;

                        case "TOP":
                            // TOP cancels randy, so elements stick to the screen's top edge. With
                            // randy 100 a layout y of 0 lands at 0 * scy + 100 - 100 = 0.
                            GUI_POS_Y = 0 - randy;
                            break;

                        case "BOTTOM":
                            // BOTTOM adds randy a second time, so content that sits on the fitted
                            // layout's bottom edge ends on the screen's bottom edge.
                            GUI_POS_Y = randy;
                            break;

                        case "MOVE_Y":
                            // MOVE_Y takes its value in layout units and converts it to pixels
                            // with scy, truncated to an int.
                            GUI_POS_Y = (int)(float.Parse(teile[2]) * scy);
                            break;
                        }
                        break;

                    case "action":
                        switch (teile[1])
                        {
                            case "rss":
                                // "action,rss,x,y,w,h,image,bx,by,bw,bh": the first rect is the
                                // clickable icon, and the second rect is the feed area, which gets
                                // no GUI_POS_Y offset.
                                t_element[gui_index].rect = new Rect(int.Parse(teile[2]) * scx + randx, int.Parse(teile[3]) * scy + randy + GUI_POS_Y, int.Parse(teile[4]) * scx, int.Parse(teile[5]) * scy);
                                t_element[gui_index].bmp1 = Load_Element(teile[6], gui_index, 1);
                                t_element[gui_index].border = new Rect(int.Parse(teile[7]) * scx + randx, int.Parse(teile[8]) * scy + randy, int.Parse(teile[9]) * scx, int.Parse(teile[10]) * scy);
                                t_element[gui_index].typ = 100;
                                t_element[gui_index].draw = true;
                                t_element[gui_index].group = gruppe;
                                t_element[gui_index].selected = false;
                                // When the feed is already running, it is only moved into the new
                                // area.
                                if(ARSS.RSS_OK)
                                {
                                    ARSS.rectRSS = t_element[gui_index].border;
                                }
                                break;

                            case "help":
                                // The help text is looked up under _LOCA/<language>/help/ with the
                                // layout file's base name, such as "menu" for "menu.txt".
                                t_element[gui_index].text = config_datei;
                                t_element[gui_index].text = t_element[gui_index].text.Replace(".txt", string.Empty);
                                TextAsset bindata = Resources.Load("_LOCA/" + LANG.lang_pfad + "/help/" + t_element[gui_index].text) as TextAsset;
                                if(bindata == null)
                                {
                                    t_element[gui_index].draw = false;
                                    // Without a help text the line ends here, so the element keeps
                                    // typ 0 and no icon or rect.
                                    continue;
                                }
                                t_element[gui_index].rect = new Rect(int.Parse(teile[2]) * scx + randx, int.Parse(teile[3]) * scy + randy + GUI_POS_Y, int.Parse(teile[4]) * scx, int.Parse(teile[5]) * scy);
                                t_element[gui_index].bmp1 = Load_Element(teile[6], gui_index, 1);
                                t_element[gui_index].typ = 101;
                                t_element[gui_index].draw = true;
                                t_element[gui_index].group = gruppe;
                                t_element[gui_index].selected = false;
                                break;

                            case "chat":
                                // "action,chat,x,y,w,h" only passes a pixel rect to ACHAT. The
                                // element slot stays typ 0.
                                Rect chat_rect = new Rect(int.Parse(teile[2]) * scx + randx, int.Parse(teile[3]) * scy + randy + GUI_POS_Y, int.Parse(teile[4]) * scx, int.Parse(teile[5]) * scy);
                                ACHAT.Init_Chat(chat_rect);
                                break;

                            case "ad":
                                // "action,ad,x,y,w,h" likewise only hands a rect to
                                // werbung.Init_Werbebanner.
                                Rect ad_rect = new Rect(int.Parse(teile[2]) * scx + randx, int.Parse(teile[3]) * scy + randy + GUI_POS_Y, int.Parse(teile[4]) * scx, int.Parse(teile[5]) * scy);
                                werbung.Init_Werbebanner(ad_rect);
                                break;

                            case "anim":
                                // "action,anim,name,x,y,w,h,frames": the images are named name1 to
                                // name<frames> under gfx/ and loaded by Update.
                                t_element[gui_index].text = teile[2];
                                t_element[gui_index].rect = new Rect(int.Parse(teile[3]) * scx + randx, int.Parse(teile[4]) * scy + randy + GUI_POS_Y, int.Parse(teile[5]) * scx, int.Parse(teile[6]) * scy);
                                t_element[gui_index].frames = int.Parse(teile[7]);
                                t_element[gui_index].typ = 110;
                                t_element[gui_index].cur_frame = 1;
                                break;
                        }
                        break;

                    case "button":
                        // "button_id,x,y,w,h,image,il,it,ir,ib[,colour[,size[,font[,text]]]]".
                        // image + "_on" becomes the pressed image.
                        t_element[gui_index].id = teile[0];
                        t_element[gui_index].typ = 1;
                        t_element[gui_index].rect = new Rect(int.Parse(teile[1]) * scx + randx, int.Parse(teile[2]) * scy + randy + GUI_POS_Y, int.Parse(teile[3]) * scx, int.Parse(teile[4]) * scy);
                        t_element[gui_index].bmp1 = Load_Element(teile[5], gui_index, 1);
                        t_element[gui_index].bmp2 = Load_Element(teile[5] + "_on", gui_index, 2);
                        t_element[gui_index].border = t_element[gui_index].rect;

                        // border is rect moved in by the left and top insets and shrunk by left
                        // plus right and top plus bottom. With scale 2, rect 200,400,400,120 and
                        // insets 10,5,10,5 it becomes 220,410,360,110.
                        t_element[gui_index].border.x += int.Parse(teile[6]) * scx;
                        t_element[gui_index].border.y += int.Parse(teile[7]) * scy;
                        t_element[gui_index].border.width -= (int.Parse(teile[8]) * scx) + (int.Parse(teile[6]) * scx);
                        t_element[gui_index].border.height -= (int.Parse(teile[9]) * scy) + (int.Parse(teile[7]) * scy);	

                        // The optional trailing fields have to be given in order. A font size
                        // needs a colour before it.
                        if (teile.Length > 10) 
                        {
                            t_element[gui_index].col = HexToColor(teile[10]);
                        }
                        if (teile.Length > 11)
                        {
                            // Font sizes are in layout units. With scy 2 a size of 24 becomes 48
                            // pixels.
                            t_element[gui_index].fntSize = (int)(float.Parse(teile[11]) * scy);
                        }
                        if (teile.Length > 12)
                        {
                            t_element[gui_index].fnt = Resources.Load("fonts/" + teile[12]) as Font;
                        }
                        if (teile.Length > 13)
                        {
                            // Text is passed through LANG._LOCA, and "#" becomes a line break.
                            t_element[gui_index].text = LANG._LOCA(teile[13]);
                            t_element[gui_index].text = t_element[gui_index].text.Replace("#","\n");
                        }

                        t_element[gui_index].draw = true;
                        t_element[gui_index].group = gruppe;
                        t_element[gui_index].selected = false;
                        break;
                    case "input":
                        t_element[gui_index].id = teile[0];
                        t_element[gui_index].typ = 2;
                        // "input_id,x,y,w,h,image[,il,it,ir,ib[,colour,size,font]]". Unlike other
                        // elements its rect ignores GUI_POS_Y.
                        t_element[gui_index].rect = new Rect(int.Parse(teile[1]) * scx + randx, int.Parse(teile[2]) * scy + randy, int.Parse(teile[3]) * scx, int.Parse(teile[4]) * scy);
                        t_element[gui_index].bmp1 = Load_Element(teile[5], gui_index, 1);
                        // Without insets the border stays empty.
                        t_element[gui_index].border = new Rect(0, 0, 0, 0);
                        if (teile.Length > 6)
                        {
                            t_element[gui_index].border = t_element[gui_index].rect;
                            t_element[gui_index].border.x += int.Parse(teile[6]) * scx;
                            t_element[gui_index].border.y += int.Parse(teile[7]) * scy;
                            t_element[gui_index].border.width -= (int.Parse(teile[8]) * scx) + (int.Parse(teile[6]) * scx);
                            t_element[gui_index].border.height -= (int.Parse(teile[9]) * scy) + (int.Parse(teile[7]) * scy);	
                        }

                        if (teile.Length > 10)
                        {
                            t_element[gui_index].col = HexToColor(teile[10]);
                        }

                        if (teile.Length > 11)
                            t_element[gui_index].fntSize = (int)(float.Parse(teile[11]) * scy);
                        if (teile.Length > 12)
                            t_element[gui_index].fnt = Resources.Load("fonts/" + teile[12]) as Font;
                        
                        t_element[gui_index].draw = true;
                        t_element[gui_index].group = gruppe;
                        t_element[gui_index].selected = false;
                        break;
                    case "img":
                        t_element[gui_index].id = teile[0];
                        t_element[gui_index].typ = 3;
                        t_element[gui_index].rect = new Rect(int.Parse(teile[1]) * scx + randx, int.Parse(teile[2]) * scy + randy + GUI_POS_Y, int.Parse(teile[3]) * scx, int.Parse(teile[4]) * scy);
                        t_element[gui_index].bmp1 = Load_Element(teile[5], gui_index, 1);
                        t_element[gui_index].border = new Rect(0, 0, 0, 0);
                        if (teile.Length > 6)
                        {
                            // "SCALE_WIDTH_TOP" stretches the image over the full screen width at
                            // the top-left and keeps its proportion. A 480x200 layout rect has
                            // ratio 2.4, so on a 1080 pixel wide screen it becomes 1080x450.
                            if (teile[6] == "SCALE_WIDTH_TOP")
                            {
                                float ratio = t_element[gui_index].rect.width / t_element[gui_index].rect.height;
                                t_element[gui_index].rect.width = Screen.width;
                                t_element[gui_index].rect.height = Screen.width / ratio;
                                t_element[gui_index].rect.x = 0;
                                t_element[gui_index].rect.y = 0;
                            }
                            else
                            {
                                t_element[gui_index].border = t_element[gui_index].rect;
                                t_element[gui_index].border.x += int.Parse(teile[6]) * scx;
                                t_element[gui_index].border.y += int.Parse(teile[7]) * scy;
                                t_element[gui_index].border.width -= (int.Parse(teile[8]) * scx) + (int.Parse(teile[6]) * scx);
                                t_element[gui_index].border.height -= (int.Parse(teile[9]) * scy) + (int.Parse(teile[7]) * scy);	
                            }
                        }

                        t_element[gui_index].draw = true;
                        t_element[gui_index].group = gruppe;
                        t_element[gui_index].selected = false;
                        break;

                    case "background":
                        t_element[gui_index].id = teile[0];
                        t_element[gui_index].typ = 4;

                        t_element[gui_index].bmp1 = Load_Element(teile[1], gui_index, 1);

                        // "background_id,image,w,h,hor,ver": w and h give the image's proportion,
                        // and the image covers the whole screen, overflowing on one axis. A
                        // 1000x500 image on 1080x1920 first gets 1080x540, which is too short, so
                        // it becomes 3840x1920, and "center" puts x at (1080 - 3840) / 2 = -1380.
                        float bmp_ratio = float.Parse(teile[2]) / float.Parse(teile[3]);
                        string hor = teile[4];
                        string ver = teile[5];
                        float new_x = 0;
                        float new_y = 0;
                        float new_width = Screen.width;
                        float new_height = new_width / bmp_ratio;

                        if (new_height < Screen.height)
                        {
                            new_height = Screen.height;
                            new_width = new_height * bmp_ratio;
                        }

                        // Alignment values other than those listed leave x or y at 0.
                        switch (hor)
                        {
                            case "left":
                                new_x = 0;
                                break;

                            case "center":
                                new_x = (Screen.width - new_width) / 2;
                                break;

                            case "right":
                                new_x = Screen.width - new_width;
                                break;
                        }

                        switch (ver)
                        {
                            case "top":
                                new_y = 0;
                                break;

                            case "middle":
                                new_y = (Screen.height - new_height) / 2;
                                break;

                            case "bottom":
                                new_y = Screen.height - new_height;
                                break;

                        }

                        // Truncated to whole pixels, and the position ignores scx, randx and
                        // GUI_POS_Y.
                        t_element[gui_index].rect = new Rect((int)new_x, (int)new_y, (int)new_width, (int)new_height);
                        
                        t_element[gui_index].border = new Rect(0, 0, 0, 0);

                        t_element[gui_index].draw = true;
                        t_element[gui_index].group = gruppe;
                        t_element[gui_index].selected = false;
                        break;

                    case "label":
                        t_element[gui_index].id = teile[0];
                        t_element[gui_index].typ = 5;
                        t_element[gui_index].rect = new Rect(int.Parse(teile[1]) * scx + randx, int.Parse(teile[2]) * scy + randy + GUI_POS_Y, int.Parse(teile[3]) * scx, int.Parse(teile[4]) * scy);
                        t_element[gui_index].bmp1 = Load_Element(teile[5], gui_index, 1);
                        // "label_id,x,y,w,h,image,align,colour,size,font[,text]": every field up
                        // to the font is required, otherwise the array index throws.
                        t_element[gui_index].hor_pos = teile[6];
                        t_element[gui_index].col = HexToColor(teile[7]);
                        t_element[gui_index].fntSize = (int)(float.Parse(teile[8]) * scy);
                        t_element[gui_index].fnt = Resources.Load("fonts/" + teile[9]) as Font;
                        if (teile.Length > 10)
                        {
                            t_element[gui_index].text = LANG._LOCA(teile[10]);
                            t_element[gui_index].text = t_element[gui_index].text.Replace("#", "\n");
                        }

                        t_element[gui_index].draw = true;
                        t_element[gui_index].group = gruppe;
                        t_element[gui_index].selected = false;
                        break;

                    case "text":
                        t_element[gui_index].id = teile[0];
                        t_element[gui_index].typ = 6;
                        t_element[gui_index].rect = new Rect(int.Parse(teile[1]) * scx + randx, int.Parse(teile[2]) * scy + randy + GUI_POS_Y, int.Parse(teile[3]) * scx, int.Parse(teile[4]) * scy);
                        t_element[gui_index].bmp1 = Load_Element(teile[5], gui_index, 1);

                        t_element[gui_index].border = t_element[gui_index].rect;

                        t_element[gui_index].border.x += int.Parse(teile[6]) * scx;
                        t_element[gui_index].border.y += int.Parse(teile[7]) * scy;
                        t_element[gui_index].border.width -= (int.Parse(teile[8]) * scx) + (int.Parse(teile[6]) * scx);
                        t_element[gui_index].border.height -= (int.Parse(teile[9]) * scy) + (int.Parse(teile[7]) * scy);	
                        
                        // "text_id,x,y,w,h,image,il,it,ir,ib,align,colour,size,font,text": fifteen
                        // required fields, and unlike labels and buttons the text is used as
                        // written, without LANG._LOCA or "#" line breaks.
                        t_element[gui_index].hor_pos = teile[10];
                        t_element[gui_index].col = HexToColor(teile[11]);
                        t_element[gui_index].fntSize = (int)(float.Parse(teile[12]) * scy);
                        t_element[gui_index].fnt = Resources.Load("fonts/" + teile[13]) as Font;
                        t_element[gui_index].text = teile[14];

                        t_element[gui_index].draw = true;
                        t_element[gui_index].group = gruppe;
                        t_element[gui_index].selected = false;
                        break;

                    case "scrollbox":
                        t_element[gui_index].id = teile[0];
                        // "scrollbox_id,kind,x,y,w,h,rowheight[,font[,size]]". A kind not listed
                        // keeps typ 0, so the box is never drawn.
                        switch(teile[1])
                        {
                            case "highscore":
                                t_element[gui_index].typ = 20;
                            break;

                            case "open_games":
                                t_element[gui_index].typ = 21;
                            break;

                            case "current_games":
                                t_element[gui_index].typ = 22;
                            break;

                            case "live_events":
                                t_element[gui_index].typ = 23;
                            break;

                            case "search_list":
                                t_element[gui_index].typ = 24;
                            break;

                            case "list_friends":
                                t_element[gui_index].typ = 25;
                            break;

                            case "achievements":
                                t_element[gui_index].typ = 26;
                            break;

                            case "statistic":
                                t_element[gui_index].typ = 27;
                            break;

                            case "marketing":
                                t_element[gui_index].typ = 28;
                            break;

                            case "catalog":
                                t_element[gui_index].typ = 29;
                            break;
                         }
                        t_element[gui_index].rect = new Rect(int.Parse(teile[2]) * scx + randx, int.Parse(teile[3]) * scy + randy + GUI_POS_Y, int.Parse(teile[4]) * scx, int.Parse(teile[5]) * scy);
                        t_element[gui_index].border = t_element[gui_index].rect;
                        // border is rect minus 80 layout units of width on the right.
                        // Draw_ScrollBox itself uses rect, so border only reaches callers of
                        // GetRectBorder.
                        t_element[gui_index].border.width -= (80 * scx);
                        // Kept in layout units and converted to pixels on each draw.
                        t_element[gui_index].h_zeile = float.Parse(teile[6]);
                        if (teile.Length > 7)
                        {
                            t_element[gui_index].fnt = Resources.Load("fonts/" + teile[7]) as Font;
                        }
                        if (teile.Length > 8)
                        {
                            // Parsed with int.Parse, so unlike buttons a fractional size throws
                            // here.
                            t_element[gui_index].fntSize = (int)(int.Parse(teile[8]) * scy);
                        }

                        t_element[gui_index].draw = true;
                        t_element[gui_index].group = gruppe;
                        t_element[gui_index].selected = false;
                        // Every scrollbox of a screen (not of an overlay, which would empty the
                        // screen's list under it) clears the shared lists in Clear_ScrollBox and
                        // rebuilds the 100 random avatars and the row textures. Those are static
                        // and shared by all scrollboxes.
                        if (ebene == 1) Create_ScrollBox(gui_index);
                        break;

                    case "bgcolor":
                        // "bgcolor,r,g,b" with 0 to 255 channels sets the main camera's clear
                        // colour. 51,102,255 gives 0.2, 0.4, 1.0.
                        float rd = int.Parse(teile[1]);
                        float gn = int.Parse(teile[2]);
                        float bl = int.Parse(teile[3]);
                        if (quiz_main.DEBUG_ON) Debug.Log("BG RGB: " + rd + " " + gn + " " + bl);
                        Camera.main.backgroundColor = new Color(rd / 255, gn / 255, bl / 255);
                        break;

                    case "font":
                        // "font,text,name" and "font,input,name" set the global fonts that Draw
                        // restores after each frame's elements.
                        switch (teile[1])
                        {
                            case "text":
                                my_font_label = Resources.Load("fonts/" + teile[2]) as Font;
                                break;

                            case "input":
                                my_font_input = Resources.Load("fonts/" + teile[2]) as Font;
                            break;
                        }
                    break;

                    case "fntcolor":
                        t_element[gui_index].id = teile[0];
                        // "fntcolor,colour" stores a colour that GetFontColor returns and that
                        // Draw applies to the label skin.
                        t_element[gui_index].typ = 10;
                        t_element[gui_index].col = HexToColor(teile[1]);
                    break;

                    case "begin":
                        // Elements between "begin,name" and "end" share the group used by Select.
                        gruppe = teile[1];
                        break;

                    case "end":
                        gruppe = string.Empty;
                        break;

                    case "anim":
                        // "anim,name[,count]" sets typ 99 and calls fx.Init_Particle for three
                        // names with count, default 3. Other names still set typ 99 without that
                        // call.
                        t_element[gui_index].typ = 99;
                        int anz = 3;
                        if (teile.Length > 2) anz = int.Parse(teile[2]);
                        switch(teile[1])
                        {
                            case "wolken":
                                fx.Init_Particle("wolke",anz,0);
                            break;

                            case "question":
                                fx.Init_Particle("question", anz, 0);
                            break;

                            case "ball":
                                fx.Init_Particle("ball", anz, 0);
                            break;
                        }
                        break;
                }
		}
    } 

    /// <summary>
    /// Removes all elements of one layer, for example to close an overlay. Their slots stay empty,
    /// and gui_index moves back over the empty slots at the end of the table, so they are used again.
    /// </summary>
    public static void Destroy_Elemente(int ebene)
    {
        // Example: a screen in slots 1 to 40 and an overlay in 41 to 57. Destroy_Elemente(2) nulls
        // 41 to 57, then the rewind walks gui_index from 57 back to 40, so the next overlay starts
        // at 41 again. A null slot 40 left by a skipped line would rewind further, which only
        // reuses empty slots.
        for (int i = 0; i < t_element.Length; i++)
        {
            if (t_element[i] == null) continue;
            if (t_element[i].layer == ebene)
            {
                t_element[i] = null;
            }
        }
        while (gui_index > 0 && t_element[gui_index] == null) gui_index--;
    }

    //--------------------------------------------------------------------------------

    private static void Draw_Text(int index)
    {
        // Text elements draw their image over the full rect and the text inside border with
        // padding, border, margin and overflow all zero, so the insets alone place the text.
        if (t_element[index].bmp1 != null) GUI.DrawTexture(t_element[index].rect, t_element[index].bmp1);

        GUI.skin.label.border = new RectOffset(0, 0, 0, 0);
        GUI.skin.label.padding = new RectOffset(0, 0, 0, 0);
        GUI.skin.label.overflow = new RectOffset(0, 0, 0, 0);
        GUI.skin.label.margin = new RectOffset(0, 0, 0, 0);
        GUI.skin.label.normal.textColor = t_element[index].col;
        GUI.skin.label.font = t_element[index].fnt;
        GUI.skin.label.fontSize = t_element[index].fntSize;

        // An alignment not listed keeps whatever the previous element left in the shared skin.
        switch(t_element[index].hor_pos)
        {
            case "LEFT":
                GUI.skin.label.alignment = TextAnchor.MiddleLeft;
                break;
            case "UPPER_LEFT":
                GUI.skin.label.alignment = TextAnchor.UpperLeft;
                break;
            case "CENTER":
                GUI.skin.label.alignment = TextAnchor.MiddleCenter;
                break;
            case "RIGHT":
                GUI.skin.label.alignment = TextAnchor.MiddleRight;
            break;
        }
        GUI.Label(t_element[index].border, t_element[index].text);
    }

    private static void Draw_Label(int index)
    {
        if (t_element[index].bmp1 != null) GUI.DrawTexture(t_element[index].rect, t_element[index].bmp1);

        // Labels indent their text by 20 layout units through padding, 40 pixels at scale 2, and
        // draw the text in rect because labels have no border.
        int x = (int)(20 * scx);

        GUI.skin.label.border = new RectOffset(x, 0, 0, 0);
        GUI.skin.label.padding = new RectOffset(x, 0, 0, 0);
        GUI.skin.label.overflow = new RectOffset(0, 0, 0, 0);
        GUI.skin.label.margin = new RectOffset(0, 0, 0, 0);
        GUI.skin.label.normal.textColor = t_element[index].col;
        GUI.skin.label.font = t_element[index].fnt;
        GUI.skin.label.fontSize = t_element[index].fntSize;

        switch(t_element[index].hor_pos)
        {
            case "LEFT":
                GUI.skin.label.alignment = TextAnchor.MiddleLeft;
                break;
            case "UPPER_LEFT":
                GUI.skin.label.alignment = TextAnchor.UpperLeft;
                break;
            case "CENTER":
                GUI.skin.label.alignment = TextAnchor.MiddleCenter;
                break;
            case "RIGHT":
                GUI.skin.label.alignment = TextAnchor.MiddleRight;
            break;
        }

        GUI.Label(t_element[index].rect, t_element[index].text);
    }

    public static void Draw_Info_Sticker(Rect wo, string wert)
    {
        // The sticker is a square half as tall as wo, in its top-right corner. For wo
        // 100,50,200,80 it covers 260,50,40,40, and the text is centred in white at size 20.
        float bh = wo.height / 2;
        float bw = bh;
        float bx = wo.x + wo.width - (bw * 1);
        float by = wo.y;

        Rect rw = new Rect(bx, by, bw, bh);

        if (bmpSticker != null)
        {
            GUI.DrawTexture(rw, bmpSticker);

            GUI.skin.label.normal.textColor = Color.white;
            GUI.skin.label.alignment = TextAnchor.MiddleCenter;
            GUI.skin.label.fontSize = (int)(rw.height * 0.5f);
            GUI.Label(rw, wert);
        }
    }


    // SCROLLBOX
    //--------------------------------------------------------------------------------

    private static void Create_ScrollBox(int index)
    {
        // Empties the shared lists first, then rebuilds the shared avatar entries and the 1x1
        // colour textures. Existing textures are replaced without being destroyed.
        Clear_ScrollBox();

        // Always exactly 100 entries, each a new quiz_main.c_avatar with Zufall then Make called
        // on it.
        t_scrollbox = new c_scrollbox[100];
        for(int i=0;i<100;i++)
        {
            t_scrollbox[i] = new c_scrollbox();
            t_scrollbox[i].avatar = new quiz_main.c_avatar();
            t_scrollbox[i].avatar.Zufall();
            t_scrollbox[i].avatar.Make();
        }

        bg_avatar = new Texture2D(1, 1);
        bg_avatar.SetPixel(0, 0, new Color(1f, 1f, 1f, 0.9f));
        bg_avatar.Apply();

        bg_box = new Texture2D(1, 1);
        bg_box.SetPixel(0, 0, new Color(1f, 1f, 1f, 0.9f));
        bg_box.Apply();

        bg_delete = new Texture2D(1, 1);
        bg_delete.SetPixel(0, 0, new Color(1f, 0f, 0f, 0.9f));
        bg_delete.Apply();

        bg_add = new Texture2D(1, 1);
        bg_add.SetPixel(0, 0, new Color(0f, 0f, 1f, 0.9f));
        bg_add.Apply();

        // Default font for scroll box cells when the layout line gives none.
        fntScrollBox = Resources.Load("fonts/KBold") as Font;
    }

    private static void Clear_ScrollBox()
    {
        // Only these four lists are cleared. The lists behind highscore, open games, live events,
        // friends, marketing and catalog keep their data.
        quiz_main.t_invitation_game = null;
        quiz_main.t_search_name = null;
        quiz_main.t_achievement = null;
        quiz_main.t_stat = null;
    }

    private static void Update_ScrollBox(int index)
    {
        // Only the first touch counts, and only while it moves. The drag is scaled by content
        // height over box height: with 1200 px of rows in a 400 px box, fak is 3 and a 10 px
        // upward drag (positive deltaPosition.y) adds 30 to scrollPosition.y.
        if (Input.touchCount > 0)
        {
            Touch touch = Input.touches[0];

            if (touch.phase == TouchPhase.Moved)
            {
                float fak = t_element[index].h_scroll / t_element[index].rect.height;
                t_element[index].scrollPosition.y += touch.deltaPosition.y * fak;
            }
        }
    }

    /// <summary>
    /// Draws one scrollable list inside the element's rect, using GUILayout. Column widths are
    /// percentages of the rect width. Row height h is h_zeile scaled by scy, and the font falls
    /// back to half the row height unless the layout gave one. inhalt_hoehe adds up the content height so that
    /// touch scrolling and the thumb image can tell whether the content overflows.
    /// </summary>
    private static void Draw_ScrollBox(int index)
    {
        // The row height follows the current scy. h_zeile 60 with scy 2 gives h 120, and without a
        // layout font the cell text is 60.
        int typ = t_element[index].typ;
        int h = (int)(t_element[index].h_zeile * scy);

        // The scrollbar is 50 layout units wide.
        GUI.skin.verticalScrollbar.stretchWidth = true;

        if (Screen.width < Screen.height)
        {
            GUI.skin.verticalScrollbar.fixedWidth = (50 * scx);
        }
        else
        {
            GUI.skin.verticalScrollbar.fixedWidth = (50 * scx);
        }

        // Box and button skins are set here for all rows. Branches below then change only
        // backgrounds, colours and alignment per cell, so their settings carry on to later rows
        // and other GUI code.
        GUI.skin.box.border = new RectOffset(20, 0, 0, 0);
        GUI.skin.box.padding = new RectOffset(0, 0, 0, 0);
        GUI.skin.box.overflow = new RectOffset(0, 0, 0, 0);
        GUI.skin.box.margin = new RectOffset(0, 0, 0, 0);
        GUI.skin.box.alignment = TextAnchor.MiddleCenter;
        GUI.skin.box.font = fntScrollBox;
        GUI.skin.box.fontSize = (int)(h * 0.5f);
        // A font given on the layout line replaces both the default font and the half-row size.
        if (t_element[index].fnt != null)
        {
            GUI.skin.box.font = t_element[index].fnt;
            GUI.skin.box.fontSize = t_element[index].fntSize;
        }


        GUI.skin.button.hover.background = null;
        GUI.skin.button.active.background = null;
        GUI.skin.button.border = new RectOffset(0, 0, 0, 0);
        GUI.skin.button.padding = new RectOffset(0, 0, 0, 0);
        GUI.skin.button.overflow = new RectOffset(0, 0, 0, 0);
        GUI.skin.button.margin = new RectOffset(0, 0, 0, 0);
        GUI.skin.button.alignment = TextAnchor.MiddleCenter;
        GUI.skin.button.font = fntScrollBox;
        GUI.skin.button.fontSize = (int)(h * 0.5f);
        if (t_element[index].fnt != null)
        {
            GUI.skin.button.font = t_element[index].fnt;
            GUI.skin.button.fontSize = t_element[index].fntSize;
        }

        // Start a scrollview
        GUILayout.BeginArea(t_element[index].rect);

        // The vertical scrollbar is always shown (third argument true), even when the content
        // fits.
        t_element[index].scrollPosition = GUILayout.BeginScrollView(t_element[index].scrollPosition, false, true);

        // Sum of row heights in pixels, added in each list branch.
        int inhalt_hoehe = 0;

        //-------------

        if (typ == 20 && quiz_main.t_hs != null)
        {
            int z = quiz_main.t_hs.Length;
            // When quiz_main.hs_liste_zeiger is 0, rows hold rank 10%, avatar h, name 38%, points
            // 15% and date 20% of the box width. For a 400 px box with h 60 that is 40, 60, 152,
            // 60 and 80. Any other value drops avatar and date and shows points as a percentage in
            // 15% next to a 70% name.
            if (quiz_main.hs_liste_zeiger == 0)
            {
                int x1 = (int)((t_element[index].rect.width * 10f) / 100);
                int x2 = (int)((t_element[index].rect.width * 38f) / 100);
                int x3 = (int)((t_element[index].rect.width * 15f) / 100);
                int x4 = (int)((t_element[index].rect.width * 20f) / 100);

                for (int i = 0; i < z; i++)
                {
                    if (quiz_main.t_hs == null) continue;
                    inhalt_hoehe = inhalt_hoehe + h;
                    GUI.skin.box.normal.background = null;
                    GUILayout.BeginHorizontal("box", GUILayout.Height(h));
                    {
                        GUI.skin.box.normal.background = bg_zeile_blau;
                        GUI.skin.box.normal.textColor = Color.white;
                        GUILayout.Box((i + 1).ToString(), GUILayout.Width(x1), GUILayout.Height(h));
                        GUI.skin.box.normal.textColor = Color.black;
                        GUI.skin.box.normal.background = bg_zeile_grau;

                        if (quiz_main.t_hs[i].avatar != null)
                        {

                            // A true result from DrawBox opens the player dialog 50 for that name.
                            // This path does not check anDialog, while the "?" fallback does.
                            if (quiz_main.t_hs[i].avatar.DrawBox(h,h,bg_zeile_weiss))
                            {
                                quiz_main.Init_Dialog(50, quiz_main.t_hs[i].name);
                            }
                        }
                        else
                        {
                            GUI.skin.button.normal.background = bg_zeile_grau;
                            if (GUILayout.Button("?", GUILayout.Width(h), GUILayout.Height(h)))
                            {
                                if (!quiz_main.anDialog)
                                {
                                    quiz_main.Init_Dialog(50, quiz_main.t_hs[i].name);
                                }
                            }
                        }


                        GUI.skin.box.normal.background = bg_zeile_weiss;
                        GUI.skin.box.normal.textColor = Color.black;
                        if (quiz_main.t_hs != null) GUILayout.Box(quiz_main.t_hs[i].name, GUILayout.Width(x2), GUILayout.Height(h));

                        GUI.skin.box.normal.background = bg_zeile_blau;
                        GUI.skin.box.normal.textColor = Color.white;
                        if (quiz_main.t_hs != null) GUILayout.Box(quiz_main.t_hs[i].punkte, GUILayout.Width(x3), GUILayout.Height(h));

                        GUI.skin.box.normal.background = bg_zeile_blau;
                        GUI.skin.box.normal.textColor = Color.white;
                        if (quiz_main.t_hs != null) GUILayout.Box(quiz_main.t_hs[i].datum, GUILayout.Width(x4), GUILayout.Height(h));
                    }
                    GUILayout.EndHorizontal();
                }
            }
            else
            {
                int x1 = (int)((t_element[index].rect.width * 10f) / 100);
                int x2 = (int)((t_element[index].rect.width * 70f) / 100);
                int x3 = (int)((t_element[index].rect.width * 15f) / 100);

                for (int i = 0; i < z; i++)
                {
                    if (quiz_main.t_hs == null) continue;
                    inhalt_hoehe = inhalt_hoehe + h;
                    GUI.skin.box.normal.background = null;
                    GUILayout.BeginHorizontal("box", GUILayout.Height(h));
                    {
                        GUI.skin.box.normal.background = bg_zeile_blau;
                        GUI.skin.box.normal.textColor = Color.white;
                        GUILayout.Box((i + 1).ToString(), GUILayout.Width(x1), GUILayout.Height(h));
                        GUI.skin.box.normal.background = bg_zeile_weiss;
                        GUI.skin.box.normal.textColor = Color.black;
                        if (quiz_main.t_hs != null) GUILayout.Box(quiz_main.t_hs[i].name, GUILayout.Width(x2), GUILayout.Height(h));

                        GUI.skin.box.normal.background = bg_zeile_blau;
                        GUI.skin.box.normal.textColor = Color.white;
                        if (quiz_main.t_hs != null) GUILayout.Box(quiz_main.t_hs[i].punkte + "%", GUILayout.Width(x3), GUILayout.Height(h));
                    }
                    GUILayout.EndHorizontal();
                }
            }
        }

        // CURRENT_GAMES

        if (typ == 22 && quiz_main.t_invitation_game != null)
        {
            int z = quiz_main.t_invitation_game.Length;

            int x1 = (int)((t_element[index].rect.width * 10f) / 100);
            int x2 = h;
            int x3 = (int)((t_element[index].rect.width * 55f) / 100);
            int x4 = (int)((t_element[index].rect.width * 20f) / 100);

            int i = 0;
            // Hidden games and games with delete 2 are skipped, and i numbers only the rows shown,
            // so ranks stay 1, 2, 3 without gaps.
            for (int j = 0; j < z; j++)
            {
                if (quiz_main.t_invitation_game[j].zeigen == false) continue;
                if (quiz_main.t_invitation_game[j].delete == 2) continue; // Delete von Anderem Spiel

                inhalt_hoehe = inhalt_hoehe + h;
                GUI.skin.box.normal.background = null;
                GUILayout.BeginHorizontal("box", GUILayout.Height(h));
                {
                    GUI.skin.box.normal.background = bg_zeile_blau;
                    GUI.skin.box.normal.textColor = Color.white;
                    i = i + 1;
                    GUILayout.Box(i.ToString(), GUILayout.Width(x1), GUILayout.Height(h));
                    GUI.skin.box.normal.background = bg_zeile_grau;
                    // An empty square cell is laid out first. GUI.Box then paints the flag for
                    // my_mode over GetLastRect. An unknown or null mode leaves the grey cell
                    // background.
                    GUILayout.Box(string.Empty, GUILayout.Width(x2), GUILayout.Height(x2));

                    string mode = quiz_main.t_invitation_game[j].my_mode;
                    if (mode != null)
                    {
                        switch (mode)
                        {
                            case "go":
                                GUI.skin.box.normal.background = quiz_main.flagGreen;
                                break;
                            case "wait":
                                GUI.skin.box.normal.background = quiz_main.flagYellow;
                                break;
                            case "finale":
                                GUI.skin.box.normal.background = quiz_main.flagFinale;
                                break;
                        }
                    }

                    GUI.Box(GUILayoutUtility.GetLastRect(), string.Empty);
                    GUI.skin.button.normal.background = bg_zeile_weiss;
                    GUI.skin.button.normal.textColor = Color.black;

                    string score = quiz_main.t_invitation_game[j].p1_name + " vs. " + quiz_main.t_invitation_game[j].p2_name + "\n" + quiz_main.t_invitation_game[j].p1_score + " - " + quiz_main.t_invitation_game[j].p2_score;
                    if (GUILayout.Button(score, GUILayout.Width(x3), GUILayout.Height(h)))
                    {
                        if (quiz_main.DEBUG_ON) Debug.Log("Continue GAME " + quiz_main.t_invitation_game[j].game_id);
                        quiz_main.Continue_Invitation_Game(j);
                    }
                    GUI.skin.button.normal.background = bg_zeile_rot;
                    GUI.skin.button.normal.textColor = Color.white;

                    // Deleting takes two clicks: "-" sets delete to 1 and shows the localized
                    // delete button, and that button sets 2 and sends the delete request. From the
                    // next frame on the row is skipped.
                    switch (quiz_main.t_invitation_game[j].delete)
                    {
                        case 0:
                            if (GUILayout.Button("-", GUILayout.Width(x4), GUILayout.Height(h))) quiz_main.t_invitation_game[j].delete = 1;
                            break;

                        case 1:
                            if (GUILayout.Button(LANG._LOCA("lang_delete"), GUILayout.Width(x4), GUILayout.Height(h)))
                            {
                                quiz_main.t_invitation_game[j].delete = 2;
                                instance.StartCoroutine(network.Send("delete_invite_game", "quiz_game.php?mode=delete_invite_game&game_id=" + quiz_main.t_invitation_game[j].game_id));
                            }
                            break;
                    }
                }
                GUILayout.EndHorizontal();
            }
        }

        // OPEN GAMES

        if (typ == 21 && quiz_main.t_open_game != null)
        {
            int z = quiz_main.t_open_game.Length;

            int x1 = (int)((t_element[index].rect.width * 10f) / 100);
            int x2 = h;
            int x3 = (int)((t_element[index].rect.width * 65f) / 100);

            // Open games list every entry without a filter. The avatar cell is a square h wide,
            // and clicking the name joins game i.
            for (int i = 0; i < z; i++)
            {
                inhalt_hoehe = inhalt_hoehe + h;
                GUI.skin.box.normal.background = null;
                GUILayout.BeginHorizontal("box", GUILayout.Height(h));
                {
                    GUI.skin.box.normal.background = bg_box;
                    GUI.skin.box.normal.textColor = Color.black;
                    GUILayout.Box((i + 1).ToString(), GUILayout.Width(x1), GUILayout.Height(h));

                    if (quiz_main.t_open_game[i].avatar != null)
                    {
                        if (quiz_main.t_open_game[i].avatar.DrawBox(x2, x2, bg_avatar))
                        {
                            quiz_main.Init_Dialog(50, quiz_main.t_open_game[i].user_name);
                        }
                    }
                    else
                    {
                        if (GUILayout.Button("?", GUILayout.Width(x2), GUILayout.Height(x2)))
                        {
                            if (!quiz_main.anDialog)
                            {
                                quiz_main.Init_Dialog(50, quiz_main.t_open_game[i].user_name);
                            }
                        }
                    }

                    GUI.skin.button.normal.background = bg_box;
                    GUI.skin.button.normal.textColor = Color.black;
                    if (GUILayout.Button(quiz_main.t_open_game[i].user_name, GUILayout.Width(x3), GUILayout.Height(h)))
                    {
                        quiz_main.Join_Open_Game(i);
                    }
                }
                GUILayout.EndHorizontal();
            }
        }

        // LIVE_EVENTS

        if (typ == 23 && SHOW.t_live_event != null)
        {
            // Live events show a flag cell, green for status "0" and red for anything else, a 50%
            // info button that starts the show and a 30% end time cell.
            int z = SHOW.t_live_event.Length;

            int x1 = h;
            int x2 = (int)((t_element[index].rect.width * 50f) / 100);
            int x3 = (int)((t_element[index].rect.width * 30f) / 100);

            for (int i = 0; i < z; i++)
            {
                inhalt_hoehe = inhalt_hoehe + h;
                GUI.skin.box.normal.background = null;
                GUILayout.BeginHorizontal("box", GUILayout.Height(h));
                {
                    GUI.skin.box.normal.background = bg_zeile_grau;
                    GUILayout.Box(string.Empty, GUILayout.Width(x1), GUILayout.Height(x1));

                    if (SHOW.t_live_event[i].my_status == "0")
                    {
                        GUI.skin.box.normal.background = quiz_main.flagGreen;
                    }
                    else
                    {
                        GUI.skin.box.normal.background = quiz_main.flagRed;
                    }

                    GUI.Box(GUILayoutUtility.GetLastRect(), string.Empty);
                    GUI.skin.button.normal.background = bg_zeile_weiss;
                    GUI.skin.button.normal.textColor = Color.black;
                    if (GUILayout.Button(SHOW.t_live_event[i].info, GUILayout.Width(x2), GUILayout.Height(h)))
                    {
                        SHOW.Start_Show(i);
                    }

                    GUI.skin.button.normal.background = bg_zeile_blau;
                    GUI.skin.button.normal.textColor = new Color(0.99f,0.71f,0f);
                    GUILayout.Button(SHOW.t_live_event[i].time_end, GUILayout.Width(x3), GUILayout.Height(h));
                }
                GUILayout.EndHorizontal();
            }
        }

        // SEARCH_NAME

        if (typ == 24 && quiz_main.t_search_name != null)
        {
            // People not yet friends get a 65% name button plus a 20% "+" button. Friends get a
            // single 85% name. A name click opens the invitation menu for that name.
            int z = quiz_main.t_search_name.Length;

            int x1 = h;
            int x2 = (int)((t_element[index].rect.width * 65f) / 100);
            int x3 = (int)((t_element[index].rect.width * 85f) / 100);
            int x4 = (int)((t_element[index].rect.width * 20f) / 100);

            for (int i = 0; i < z; i++)
            {
                inhalt_hoehe = inhalt_hoehe + h;
                GUI.skin.box.normal.background = null;
                GUILayout.BeginHorizontal("box", GUILayout.Height(h));
                {
                    if (quiz_main.t_search_name[i].avatar != null)
                    {
                        if (quiz_main.t_search_name[i].avatar.DrawBox(x1, x1, bg_zeile_grau))
                        {
                            quiz_main.Init_Dialog(50, quiz_main.t_search_name[i].name);
                        }
                    }
                    else
                    {
                        if (GUILayout.Button("?", GUILayout.Width(x1), GUILayout.Height(x1)))
                        {
                            if (!quiz_main.anDialog)
                            {
                                quiz_main.Init_Dialog(50, quiz_main.t_search_name[i].name);
                            }
                        }
                    }

                    if (quiz_main.t_search_name[i].isFriend == false)
                    {
                        GUI.skin.button.normal.background = bg_zeile_weiss;
                        GUI.skin.button.normal.textColor = Color.black;

                        if (GUILayout.Button(quiz_main.t_search_name[i].name, GUILayout.Width(x2), GUILayout.Height(h)))
                        {
                            quiz_main.Init_Einladung_Start_Menu(quiz_main.t_search_name[i].name);
                        }

                        GUI.skin.button.normal.background = bg_zeile_blau;
                        GUI.skin.button.normal.textColor = new Color(0.99f, 0.71f, 0f);
                        if (GUILayout.Button("+", GUILayout.Width(x4), GUILayout.Height(h)))
                        {
                            if (quiz_main.DEBUG_ON) Debug.Log("Add Friend " + quiz_main.t_search_name[i].name);
                            // isFriend is set at once, so from the next frame the row shows the
                            // friend layout without "+".
                            quiz_main.t_search_name[i].isFriend = true;
                            quiz_main.Add_Friend(quiz_main.t_search_name[i].id);
                        }
                    }
                    else
                    {
                        GUI.skin.button.normal.background = bg_zeile_weiss;
                        GUI.skin.button.normal.textColor = Color.black;

                        if (GUILayout.Button(quiz_main.t_search_name[i].name, GUILayout.Width(x3), GUILayout.Height(h)))
                        {
                            quiz_main.Init_Einladung_Start_Menu(quiz_main.t_search_name[i].name);
                        }
                    }
                }
                GUILayout.EndHorizontal();
            }
        }
        //------------------ 25 ----------------

        if (typ == 25 && quiz_main.t_friend != null)
        {
            // Friends marked with delete 2 are hidden. Rows hold an avatar h wide, a 70% name and
            // an 18% delete cell.
            int z = quiz_main.t_friend.Length;

            int x1 = h;
            int x2 = (int)((t_element[index].rect.width * 70f) / 100);
            int x3 = (int)((t_element[index].rect.width * 18f) / 100);

            for (int i = 0; i < z; i++)
            {
                if (quiz_main.t_friend[i].delete == 2) continue;

                inhalt_hoehe = inhalt_hoehe + h;
                GUI.skin.box.normal.background = null;
                GUILayout.BeginHorizontal("box", GUILayout.Height(h));
                {
                    if (quiz_main.t_friend[i].avatar != null)
                    {
                        if (quiz_main.t_friend[i].avatar.DrawBox(x1, x1, bg_zeile_grau))
                        {
                            quiz_main.Init_Dialog(50, quiz_main.t_friend[i].user_name);
                        }
                    }
                    else
                    {
                        if (GUILayout.Button("?", GUILayout.Width(x1), GUILayout.Height(x1)))
                        {
                            if (!quiz_main.anDialog)
                            {
                                quiz_main.Init_Dialog(50, quiz_main.t_friend[i].user_name);
                            }
                        }
                    }

                    GUI.skin.button.normal.background = bg_zeile_weiss;
                    GUI.skin.button.normal.textColor = Color.black;
                    if (GUILayout.Button(quiz_main.t_friend[i].user_name, GUILayout.Width(x2), GUILayout.Height(h)))
                    {
                        // A name click while a delete is pending (1) cancels it. Otherwise the
                        // friend list is saved and the invitation menu opens. Delete 2 only hides
                        // the entry in this list.
                        if(quiz_main.t_friend[i].delete > 0)
                        {
                            quiz_main.t_friend[i].delete = 0;
                        }
                        else
                        {
                            quiz_main.instance.Save_Friend_List();
                            quiz_main.Init_Einladung_Start_Menu(quiz_main.t_friend[i].user_name);
                        }
                    }
                    GUI.skin.button.normal.background = bg_zeile_rot;
                    GUI.skin.button.normal.textColor = Color.white;

                    // Same two-click delete as the current games, but the second click only sets
                    // the flag.
                    switch (quiz_main.t_friend[i].delete)
                    {
                        case 0:
                            if (GUILayout.Button("-", GUILayout.Width(x3), GUILayout.Height(h))) quiz_main.t_friend[i].delete = 1;
                            break;

                        case 1:
                            if (GUILayout.Button(LANG._LOCA("lang_delete"), GUILayout.Width(x3), GUILayout.Height(h))){
                                quiz_main.t_friend[i].delete = 2;
                            }
                            break;
                    }
                }
                GUILayout.EndHorizontal();
            }
        }

        // ACHIEVEMENTS

        if (typ == 26 && quiz_main.t_achievement != null)
        {
            // Each achievement row holds a 77% text box and a square image 1.5 times the row
            // height. inhalt_hoehe still adds only h per row.
            int z = quiz_main.t_achievement.Length;

            int x0 = (int)((t_element[index].rect.width * 77f) / 100);
            int h5 = (int)(h * 1.5f);

            for (int i = 0; i < z; i++)
            {
                
                inhalt_hoehe = inhalt_hoehe + h;
                GUI.skin.box.normal.background = null;
                GUILayout.BeginHorizontal("box");
                {
                    GUI.skin.box.normal.background = bg_zeile_weiss;
                    GUI.skin.box.normal.textColor = Color.black;
                    GUI.skin.box.alignment = TextAnchor.MiddleLeft;
                    // wordWrap stays on in the shared box skin after this list has drawn.
                    GUI.skin.box.wordWrap = true;
                    GUILayout.Box("  " + quiz_main.t_achievement[i].info, GUILayout.Width(x0), GUILayout.Height(h5));
       
                    GUI.skin.box.normal.background = bg_zeile_weiss;
                    GUI.skin.box.alignment = TextAnchor.MiddleCenter;
                    GUI.skin.box.normal.textColor = Color.white;
                    GUILayout.Box(quiz_main.t_achievement[i].bmp, GUILayout.Width(h5), GUILayout.Height(h5));
                }
                GUILayout.EndHorizontal();
            }
        }

        // STATISTIK
        if (typ == 27 && quiz_main.t_stat != null)
        {
            // Statistic rows are driven by info keywords: "*avatar*" centres
            // quiz_main.stat_avatar, "*balken*" draws a bar, "*leer*" and "*leer_halb*" add full
            // and half spacer rows, and any other text gets a 70% label and a 24% value cell.
            int z = quiz_main.t_stat.Length;

            int x0 = (int)((t_element[index].rect.width * 70f) / 100);
            int x1 = (int)((t_element[index].rect.width * 24f) / 100);

            // The avatar row is a third of the box height, and inhalt_hoehe counts it once before the loop.
            int h2 = (int)(t_element[index].rect.height / 3);

            inhalt_hoehe = inhalt_hoehe + h2;

            for (int i = 0; i < z; i++)
            {
                if (quiz_main.t_stat[i] == null) continue;
                // The avatar row is laid out each time "*avatar*" appears.
                if (quiz_main.t_stat[i].info == "*avatar*")
                {
                    GUILayout.BeginHorizontal(string.Empty);
                    {
                        GUILayout.FlexibleSpace();
                        if (quiz_main.stat_avatar != null)
                        {
                            quiz_main.stat_avatar.DrawBox(h2, h2, bg_zeile_grau);
                        }
                        GUILayout.FlexibleSpace();
                    }
                    GUILayout.EndHorizontal();
                }
                else
                {
                    inhalt_hoehe = inhalt_hoehe + h;
                    if (quiz_main.t_stat[i].info == "*balken*")
                    {
                        // wert is a percentage: a red part of (100 - wert)% of the box width is
                        // drawn before a green part of wert%. For wert 70 in a 400 px box that is
                        // 120 and 280 px, each a quarter row high. A non-numeric wert makes
                        // int.Parse throw.
                        int wert = int.Parse(quiz_main.t_stat[i].wert);
                        GUI.skin.box.normal.background = null;
                        GUILayout.BeginHorizontal("box");
                        {
                            GUI.skin.box.normal.background = bg_zeile_weiss;
                            GUI.skin.box.normal.textColor = Color.black;
                            GUI.skin.box.alignment = TextAnchor.MiddleLeft;

                            float w1 = (t_element[index].rect.width) * (100-wert) / 100;
                            float w2 = (t_element[index].rect.width) * wert / 100;

                            GUI.skin.box.normal.background = bg_zeile_rot;
                            GUILayout.Box(" ", GUILayout.Width(w1), GUILayout.Height(h / 4));

                            GUI.skin.box.normal.background = bg_zeile_gruen;
                            GUILayout.Box(" ", GUILayout.Width(w2), GUILayout.Height(h / 4));
                        }
                        GUILayout.EndHorizontal();
                    }
                    else if (quiz_main.t_stat[i].info == "*leer*")
                    {
                        GUI.skin.box.normal.background = null;
                        GUILayout.BeginHorizontal("box");
                        {
                            GUI.skin.box.normal.background = null;
                            GUI.skin.box.normal.textColor = Color.black;
                            GUI.skin.box.alignment = TextAnchor.MiddleLeft;
                            GUILayout.Box(" ", GUILayout.Height(h));
                        }
                        GUILayout.EndHorizontal();
                    }
                    else if (quiz_main.t_stat[i].info == "*leer_halb*")
                    {
                        GUI.skin.box.normal.background = null;
                        GUILayout.BeginHorizontal("box");
                        {
                            GUI.skin.box.normal.background = null;
                            GUI.skin.box.normal.textColor = Color.black;
                            GUI.skin.box.alignment = TextAnchor.MiddleLeft;
                            GUILayout.Box(" ", GUILayout.Height(h / 2));
                        }
                        GUILayout.EndHorizontal();
                    }
                    else
                    {
                        GUI.skin.box.normal.background = null;
                        GUILayout.BeginHorizontal("box");
                        {
                            GUI.skin.box.normal.background = bg_zeile_weiss;
                            GUI.skin.box.normal.textColor = Color.black;
                            GUI.skin.box.alignment = TextAnchor.MiddleLeft;
                            GUILayout.Box("  " + quiz_main.t_stat[i].info, GUILayout.Width(x0), GUILayout.Height(h));
                            // An empty value leaves a blank cell, the keywords "pokal", "haken",
                            // "daumen_quer", "daumen_hoch" and "daumen_runter" show their icon,
                            // and any other value is printed in white on blue.
                            if (quiz_main.t_stat[i].wert == string.Empty)
                            {
                                GUI.skin.box.normal.background = bg_zeile_weiss;
                                GUI.skin.box.alignment = TextAnchor.MiddleCenter;
                                GUI.skin.box.normal.textColor = Color.white;
                                GUILayout.Box(string.Empty, GUILayout.Width(x1), GUILayout.Height(h));
                            }
                            else if (quiz_main.t_stat[i].wert == "pokal")
                            {
                                GUI.skin.box.normal.background = null;
                                GUI.skin.box.alignment = TextAnchor.MiddleCenter;
                                GUI.skin.box.normal.textColor = Color.white;
                                GUILayout.Box(bg_pokal, GUILayout.Width(x1), GUILayout.Height(h));
                            }
                            else if (quiz_main.t_stat[i].wert == "haken")
                            {
                                GUI.skin.box.normal.background = bg_zeile_weiss;
                                GUI.skin.box.alignment = TextAnchor.MiddleCenter;
                                GUI.skin.box.normal.textColor = Color.white;
                                GUILayout.Box(bg_haken, GUILayout.Width(x1), GUILayout.Height(h));
                            }
                            else if (quiz_main.t_stat[i].wert == "daumen_quer")
                            {
                                GUI.skin.box.normal.background = bg_zeile_weiss;
                                GUI.skin.box.alignment = TextAnchor.MiddleCenter;
                                GUI.skin.box.normal.textColor = Color.white;
                                GUILayout.Box(bg_daumen_quer, GUILayout.Width(x1), GUILayout.Height(h));
                            }
                            else if (quiz_main.t_stat[i].wert == "daumen_hoch")
                            {
                                GUI.skin.box.normal.background = bg_zeile_weiss;
                                GUI.skin.box.alignment = TextAnchor.MiddleCenter;
                                GUI.skin.box.normal.textColor = Color.white;
                                GUILayout.Box(bg_daumen_hoch, GUILayout.Width(x1), GUILayout.Height(h));
                            }
                            else if (quiz_main.t_stat[i].wert == "daumen_runter")
                            {
                                GUI.skin.box.normal.background = bg_zeile_weiss;
                                GUI.skin.box.alignment = TextAnchor.MiddleCenter;
                                GUI.skin.box.normal.textColor = Color.white;
                                GUILayout.Box(bg_daumen_runter, GUILayout.Width(x1), GUILayout.Height(h));
                            }
                            else
                            {
                                GUI.skin.box.normal.background = bg_zeile_blau;
                                GUI.skin.box.alignment = TextAnchor.MiddleCenter;
                                GUI.skin.box.normal.textColor = Color.white;
                                GUILayout.Box(quiz_main.t_stat[i].wert, GUILayout.Width(x1), GUILayout.Height(h));
                            }
                        }
                        GUILayout.EndHorizontal();
                    }
                }
            }
        }

        // marketing
        if (typ == 28 && quiz_main.t_marketing_wahl != null)
        {
            // Marketing choices with empty text are skipped. The others become 95% wide buttons,
            // blue while select is true, and a click passes the index to
            // quiz_main.Marketing_Select.
            int z = quiz_main.t_marketing_wahl.Length;

            int x0 = (int)((t_element[index].rect.width * 95f) / 100);
            int h2 = (int)(t_element[index].rect.height / 3);

            inhalt_hoehe = inhalt_hoehe + h2;

            for (int i = 0; i < z; i++)
            {
                if (quiz_main.t_marketing_wahl[i].text == string.Empty) continue;
                inhalt_hoehe = inhalt_hoehe + h;
                GUI.skin.box.normal.background = null;
                GUILayout.BeginHorizontal("box");
                {
                    if (quiz_main.t_marketing_wahl[i].select == false)
                    {
                        GUI.skin.button.normal.background = bg_zeile_weiss;
                        GUI.skin.button.normal.textColor = Color.black;                        
                    }
                    else
                    {
                        GUI.skin.button.normal.background = bg_zeile_blau;
                        GUI.skin.button.normal.textColor = Color.white; 
                    }
                    GUI.skin.button.alignment = TextAnchor.MiddleLeft;
                    if (GUILayout.Button("  " + quiz_main.t_marketing_wahl[i].text, GUILayout.Width(x0), GUILayout.Height(h)))
                    {
                        if (quiz_main.DEBUG_ON) Debug.Log("Marketing Select" + quiz_main.t_marketing_wahl[i].text);
                        quiz_main.Marketing_Select(i);
                    }
                }
                GUILayout.EndHorizontal();
            }
        }

        // catalog
        if (typ == 29 && quiz_main.t_catalog != null)
        {
            // Catalog widths are chosen per row: entries with active 10 get a 95% title, the
            // others a 75% title next to a 24% buy button.
            int z = quiz_main.t_catalog.Length;
            int x0 = 0;
            int x1 = 0;

            int h2 = (int)(t_element[index].rect.height / 3);

            inhalt_hoehe = inhalt_hoehe + h2;

            for (int i = 0; i < z; i++)
            {
                inhalt_hoehe = inhalt_hoehe + h;
                GUI.skin.box.normal.background = null;
                GUILayout.BeginHorizontal("box");
                {
                    if (quiz_main.t_catalog[i].active == 10)
                    {
                        x0 = (int)((t_element[index].rect.width * 95f) / 100);
                    }
                    else
                    {
                        x0 = (int)((t_element[index].rect.width * 75f) / 100);
                        x1 = (int)((t_element[index].rect.width * 24f) / 100);
                    }

                    if (quiz_main.t_catalog[i].select == false)
                    {
                        GUI.skin.button.normal.background = bg_zeile_weiss;
                        GUI.skin.button.normal.textColor = Color.black;
                    }
                    else
                    {
                        GUI.skin.button.normal.background = bg_zeile_blau;
                        GUI.skin.button.normal.textColor = Color.white;
                    }
                    GUI.skin.button.alignment = TextAnchor.MiddleLeft;
                    if (GUILayout.Button("  " + quiz_main.t_catalog[i].title, GUILayout.Width(x0), GUILayout.Height(h)))
                    {
                        if (quiz_main.DEBUG_ON) Debug.Log("Catalog Select " + quiz_main.t_catalog[i].title);
                        // A title click toggles select only for active entries. For entries whose
                        // active is not 10 it always sets select to false.
                        if (quiz_main.t_catalog[i].select == false && quiz_main.t_catalog[i].active == 10)
                        {
                            quiz_main.t_catalog[i].select = true;
                        }
                        else
                        {
                            quiz_main.t_catalog[i].select = false;
                        }
                    }
                    GUI.skin.button.normal.background = bg_zeile_rot;
                    GUI.skin.button.normal.textColor = Color.white; 
                    GUI.skin.button.alignment = TextAnchor.MiddleLeft;

                    // The buy button is shown only for entries whose active is not 10, and a click
                    // on it only writes a debug log.
                    if (quiz_main.t_catalog[i].active != 10)
                    {
                        if (GUILayout.Button("  " + LANG._LOCA("lang_buy"), GUILayout.Width(x1), GUILayout.Height(h)))
                        {
                            if (quiz_main.DEBUG_ON) Debug.Log("BUY " + quiz_main.t_catalog[i].title);
                        }
                    }                   
                }
                GUILayout.EndHorizontal();
            }
        }

        // Update_ScrollBox reads this to scale touch drags. It stays 0 until the box has been
        // drawn once.
        t_element[index].h_scroll = inhalt_hoehe;

        // The thumb image is hidden while the content fits inside the box height.
        if (inhalt_hoehe < t_element[index].rect.height)
        {
            GUI.skin.verticalScrollbarThumb.normal.background = null;
        }
        else
        {
            GUI.skin.verticalScrollbarThumb.normal.background = bmpSlider;
        }

        // Closes the scroll view and area opened above. Every branch must keep its BeginHorizontal
        // and EndHorizontal calls paired for GUILayout to stay consistent.
        GUILayout.EndScrollView();
        GUILayout.EndArea();
    }

    //-------------

    private static void Check_External_GUI()
    {
        // Checks for a "gui" folder next to the build. "Assets" in Application.dataPath is
        // replaced by "EXTERN", then a relative climb is appended: one level on windows, two on
        // osx.
        extern_gui = false;

        string ext_path = Application.dataPath.Replace("Assets", "EXTERN");
        if (quiz_main.my_platform == quiz_main.platform.windows) ext_path = ext_path + "/../EXTERN";
        if (quiz_main.my_platform == quiz_main.platform.osx) ext_path = ext_path + "/../../EXTERN";
        if (Directory.Exists(ext_path + "/gui")) extern_gui = true;
        if (quiz_main.DEBUG_ON) Debug.Log("Extern Pfad: "+ext_path + "/gui");
        if (quiz_main.DEBUG_ON) Debug.Log("Check_External_GUI() " + extern_gui);

        
    } // Check_External_GUI()

    //-------------

    static IEnumerator Load_Extern_Text(string datei, int ebene)
    {
        string my_file = "file://" + Application.dataPath + "/../EXTERN/gui/" + datei;
        if(quiz_main.my_platform == quiz_main.platform.osx) my_file = "file://" + Application.dataPath + "/../../EXTERN/gui/" + datei;
        if (quiz_main.DEBUG_ON) Debug.Log("Load_Extern_Text() " + my_file);
        
        WWW www = new WWW(my_file);
        yield return www;

        if (quiz_main.DEBUG_ON) Debug.Log("teile.text: " + www.text);
        // Errors are only logged. The returned text is parsed anyway, and at ebene 1 that parse
        // clears the table before reading it, so a failed load leaves only what the _makro file
        // defines.
        if (www.error != null) Debug.Log("Load_Extern_Text() " + my_file + ": " + www.error);
        Make_GUI_Config(www.text,ebene);
    }

    //-------------

    public static Texture2D Load_Element(string datei,int index,int bmp_nr)
    {
        // Returns the texture that the element stores, using one of three sources, so the caller
        // always gets a value back before any external file has arrived.
        Texture2D back = null;

        if (extern_gui == true)
        {
            // With external files, a blank 128x128 ARGB32 texture is returned at once, and
            // Load_Extern_BMP fills it in place later. The element must still be at index when the
            // file arrives, because the coroutine writes through t_element[index].
            back = new Texture2D(128, 128, TextureFormat.ARGB32, false);
            instance.StartCoroutine(Load_Extern_BMP(datei + ".png", index, bmp_nr));
        }
        else if (datei.Substring(0, 2) == "..")
        {
            // A name starting with ".." loads from the Resources root after its first three
            // characters: "../gfx/logo" loads "gfx/logo". Names shorter than two characters make
            // Substring throw.
            back = Resources.Load(datei.Substring(3)) as Texture2D;
        }
        else
        {
            // Every other name is relative to the current GUI folder.
            back = Resources.Load(agui.gui_pfad + "/" + datei) as Texture2D;
        }

        return back;
    }

    /// <summary>
    /// Coroutine that fills a texture already stored on an element from the external folder. bmp_nr
    /// 1 and 2 write into the element's bmp1 or bmp2 in place. 10 to 14 replace textures held by
    /// quiz_main. If the request fails, the element keeps the blank 128x128 texture, except a
    /// missing pressed-state image (2): it is dropped, so the button draws its normal image.
    /// </summary>
    static IEnumerator Load_Extern_BMP(string datei,int index,int bmp_nr)
    {
        // Uses the same path rule as Load_Extern_Text, with datei already carrying ".png".
        string my_file = "file://" + Application.dataPath + "/../EXTERN/gui/" + datei;
        if (quiz_main.my_platform == quiz_main.platform.osx) my_file = "file://" + Application.dataPath + "/../../EXTERN/gui/" + datei;
        WWW www = new WWW(my_file);
        yield return www;

        // LoadImageIntoTexture resizes and fills the placeholder object that the element already
        // holds, so the element keeps its reference. Numbers 10 to 14 replace quiz_main's fields
        // with a new texture instead.
        if (www.isDone && (www.error == null))
        {
            if (bmp_nr == 1) www.LoadImageIntoTexture(t_element[index].bmp1);
            if (bmp_nr == 2) www.LoadImageIntoTexture(t_element[index].bmp2);

            if (bmp_nr == 10) quiz_main.bmpSoundMarker = www.texture;
            if (bmp_nr == 11) quiz_main.bmpZeitbalken = www.texture;
            if (bmp_nr == 12) quiz_main.bmpFalsch = www.texture;
            if (bmp_nr == 13) quiz_main.bmpRichtig1 = www.texture;
            if (bmp_nr == 14) quiz_main.bmpRichtig2 = www.texture;
        }
        else if (bmp_nr == 2) t_element[index].bmp2 = null;
    }

    //----------
    // HELPER

    public static void Select(string was)
    {
        // Selects the first element whose id matches and clears selected on every other element
        // with the same group. Ungrouped elements share the empty group, so selecting one of them
        // clears all other ungrouped ones. An unknown id changes nothing.
        int found = -1;

        for (int x = 0; x < t_element.Length; x++)
        {
            if (t_element[x] == null) continue;
            if (t_element[x].id == was)
            {
                found = x;
                break;
            }
        }
        if (found >= 0)
        {
            string gruppe = t_element[found].group;
            for (int x = 0; x < t_element.Length; x++)
            {
                if (t_element[x] == null) continue;
                if (t_element[x].group == gruppe)
                {
                    if (x != found) t_element[x].selected = false;
                }
            }
            t_element[found].selected = true;
            if (quiz_main.DEBUG_ON) Debug.Log("SELECT: " + t_element[found].id);

        }
    }

    /// <summary>
    /// Disable, Enable, SetBitmap, SetText, SetColor and SetDraw change every element with the
    /// given id, not only the first, and ignore ids that are not found.
    /// </summary>
    public static void Disable(string was)
    {
        for (int x = 0; x < t_element.Length; x++)
        {
            if(t_element[x] == null) continue;
            if (t_element[x].id == was)
            {
                t_element[x].draw = false;
            }
        }
    }

    public static void Enable(string was)
    {
        for (int x = 0; x < t_element.Length; x++)
        {
            if (t_element[x] == null) continue;
            if (t_element[x].id == was)
            {
                t_element[x].draw = true;
            }
        }
    }

    /// <summary>
    /// Replaces only bmp1. A selected button with a pressed image keeps drawing bmp2.
    /// </summary>
    public static void SetBitmap(string was, Texture2D womit)
    {
        for (int x = 0; x < t_element.Length; x++)
        {
            if (t_element[x] == null) continue;
            if (t_element[x].id == was)
            {
                t_element[x].bmp1 = womit;
            }
        }
    }

    public static void SetText(string was, string text)
    {
        for (int x = 0; x < t_element.Length; x++)
        {
            if (t_element[x] == null) continue;
            if (t_element[x].id == was)
            {
                t_element[x].text = text;
            }
        }
    }

    public static void SetColor(string was, Color col)
    {
        for (int x = 0; x < t_element.Length; x++)
        {
            if (t_element[x] == null) continue;
            if (t_element[x].id == was)
            {
                t_element[x].col = col;
            }
        }
    }

    public static void SetDraw(string was, bool zustand)
    {
        for (int x = 0; x < t_element.Length; x++)
        {
            if (t_element[x] == null) continue;
            if (t_element[x].id == was)
            {
                t_element[x].draw = zustand;
            }
        }
    }

    // GETTER

    public static Font GetFont(string was)
    {
        // Returns the first matching element's font, or null when the id is not found or the
        // element has no font.
        Font back = null;

        for (int x = 0; x < t_element.Length; x++)
        {
            if (t_element[x] == null) continue;
            if (t_element[x].id == was)
            {
                return t_element[x].fnt;
            }
        }
        return back;
    }

    public static int GetFontSize(string was)
    {
        // Without a match it returns the size currently set in the label skin, which depends on
        // whatever was drawn last.
        int back = GUI.skin.label.fontSize;

        for (int x = 0; x < t_element.Length; x++)
        {
            if (t_element[x] == null) continue;
            if (t_element[x].id == was)
            {
                return t_element[x].fntSize;
            }
        }
        return back;
    }

    public static Color GetFontColor()
    {
        // Returns the colour of the first "fntcolor" element in table order, or white when there
        // is none.
        Color back = Color.white;

        for (int x = 0; x < t_element.Length; x++)
        {
            if (t_element[x] == null) continue;
            if (t_element[x].typ == 10)
            {
                return t_element[x].col;
            }
        }
        return back;
    }

    public static Color GetColor(string was)
    {
        Color back = Color.white;

        // GetColor, GetRectBorder and GetRect return their default for a null table or an unknown
        // id: white or an empty rect.
        if (t_element == null) return back;

        for (int x = 0; x < t_element.Length; x++)
        {
            if (t_element[x] == null) continue;
            if (t_element[x].id == was)
            {
                return t_element[x].col;
            }
        }
        return back;
    }

    public static Rect GetRectBorder(string was)
    {
        Rect back = new Rect(0, 0, 0, 0);
        if (t_element == null) return back;

        for (int x = 0; x < t_element.Length; x++)
        {
            if (t_element[x] == null) continue;
            if (t_element[x].id == was)
            {
                return t_element[x].border;
            }
        }
        return back;
    }

    public static Rect GetRect(string was)
    {
        Rect back = new Rect(0, 0, 0, 0);
        if (t_element == null) return back;

        for (int x = 0; x < t_element.Length; x++)
        {
            if (t_element[x] == null) continue;
            if (t_element[x].id == was)
            {
                // A hidden element reports an empty rect, so a point test against it finds
                // nothing.
                if (t_element[x].draw == false) return new Rect(0, 0, 0, 0);
                return t_element[x].rect;
            }
        }
        return back;
    }

    //-------------

    private static Color HexToColor(string hex)
    {
        byte r;
        byte g;
        byte b;

        // Expects six hex digits with an optional leading "#". "#FF8800" gives 255,136,0 with full
        // alpha. Fewer digits make Substring throw, and characters after the sixth are ignored.
        if (hex.Substring(0, 1) == "#") hex = hex.Substring(1);

        r = byte.Parse(hex.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
        g = byte.Parse(hex.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
        b = byte.Parse(hex.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);

        return new Color32(r, g, b, 255);
    }

    //-------------

    private static void Set_App_Resolution(int width,int height)
    {
        // Only desktop builds resize, always windowed. On other platforms a "screen" line has no
        // effect.
        if (quiz_main.my_platform == quiz_main.platform.windows || quiz_main.my_platform == quiz_main.platform.osx)
        {
            Debug.Log("New App Resolution: " + width + " x " + height);
            Screen.SetResolution(width, height, false);          
        }
    }
}
