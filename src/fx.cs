using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Effects of the screens: images drifting behind a layout (its "anim" lines), an image that jiggles
/// for a while, and the feedback for newly unlocked achievements. Each new screen drops them all.
/// </summary>
public class fx : MonoBehaviour
{
	public enum position
	{
		top_right
	}

	class c_particle
	{
		public Texture2D bmp;
		public Rect rect;
		public float speed;
	}
	static List<c_particle> t_particle = new List<c_particle>();

	static Texture2D bmpJiggle;
	static Rect rectJiggle;
	static int jiggle_anzahl;
	static float jiggle_start;
	static float jiggle_ende;

	class c_kombi
	{
		public string text;
		public float start;
		public float ende;
	}
	static List<c_kombi> t_kombi = new List<c_kombi>();
	static float kombi_zeit = 2.5f;
	static Texture2D bmpStern;
	static Texture2D bmpKombiBG;

	static float last_time;

	public static void Init()
	{
		bmpStern = Resources.Load("fx/stern_gelb") as Texture2D;

		bmpKombiBG = new Texture2D(1, 1);
		bmpKombiBG.SetPixel(0, 0, new Color(0f, 0f, 0f, 0.8f));
		bmpKombiBG.Apply();

		Reset();
	}

	public static void Reset()
	{
		t_particle = new List<c_particle>();
		bmpJiggle = null;
		t_kombi = new List<c_kombi>();
	}

	/// <summary>
	/// anzahl copies of the image "fx/" + name at random places, drifting from left to right at random
	/// speeds; one that leaves the screen comes back on the left at a new height. typ 0 is the only kind
	/// the layouts give.
	/// </summary>
	public static void Init_Particle(string name, int anzahl, int typ)
	{
		Texture2D bmp = Resources.Load("fx/" + name) as Texture2D;
		if (bmp == null) return;

		float w = bmp.width * agui.scy;
		float h = bmp.height * agui.scy;
		for (int i = 0; i < anzahl; i++)
		{
			c_particle p = new c_particle();
			p.bmp = bmp;
			p.rect = new Rect(Random.Range(-w, Screen.width), Random.Range(0, Screen.height - h), w, h);
			p.speed = Random.Range(20f, 60f) * agui.scy;
			t_particle.Add(p);
		}
	}

	/// <summary>
	/// Shows the image bild at wo (moved by offset, in layout pixels) from delay seconds on, for sekunden
	/// seconds, shaking sideways anzahl times.
	/// </summary>
	public static void Init_Jiggle(string bild, int anzahl, float sekunden, position wo, Vector2 offset, float delay)
	{
		bmpJiggle = Resources.Load(bild) as Texture2D;
		if (bmpJiggle == null) return;

		float w = bmpJiggle.width * agui.scy;
		float h = bmpJiggle.height * agui.scy;
		switch (wo)
		{
			case position.top_right:
				rectJiggle = new Rect(Screen.width - w + offset.x * agui.scx, offset.y * agui.scy, w, h);
				break;
		}
		jiggle_anzahl = anzahl;
		jiggle_start = Time.time + delay;
		jiggle_ende = jiggle_start + sekunden;
	}

	/// <summary>
	/// Shows each achievement of ids (joined by ";", an empty part is skipped) for kombi_zeit seconds,
	/// one after the other.
	/// </summary>
	public static void Init_Kombi(string ids)
	{
		t_kombi = new List<c_kombi>();
		float start = Time.time;
		string[] teile = ids.Split(";"[0]);
		for (int i = 0; i < teile.Length; i++)
		{
			if (teile[i].Length == 0) continue;
			c_kombi k = new c_kombi();
			k.text = LANG._LOCA("lang_b_" + teile[i]);
			k.start = start;
			k.ende = start + kombi_zeit;
			start = k.ende;
			t_kombi.Add(k);
		}
	}

	public static void Update()
	{
		// Not called while the screen is held (a dialog, the chat): the particles then wait.
		float zeit = Time.time - last_time;
		last_time = Time.time;
		if (zeit > 0.1f) zeit = 0.1f;

		for (int i = 0; i < t_particle.Count; i++)
		{
			c_particle p = t_particle[i];
			p.rect.x += p.speed * zeit;
			if (p.rect.x > Screen.width)
			{
				p.rect.x = -p.rect.width;
				p.rect.y = Random.Range(0, Screen.height - p.rect.height);
			}
		}

		if (bmpJiggle != null && Time.time >= jiggle_ende) bmpJiggle = null;
		t_kombi.RemoveAll(k => Time.time >= k.ende);
	}

	/// <summary>
	/// The particles, behind the screen: called where the layout's "anim" line stands in its draw order.
	/// </summary>
	public static void Draw_HG()
	{
		for (int i = 0; i < t_particle.Count; i++)
		{
			GUI.DrawTexture(t_particle[i].rect, t_particle[i].bmp);
		}
	}

	/// <summary>
	/// The jiggling image and the achievement feedback, over the screen.
	/// </summary>
	public static void Draw()
	{
		if (bmpJiggle != null && Time.time >= jiggle_start && Time.time < jiggle_ende)
		{
			float phase = (Time.time - jiggle_start) / (jiggle_ende - jiggle_start);
			Rect r = rectJiggle;
			r.x += (float)System.Math.Sin(phase * jiggle_anzahl * 2 * System.Math.PI) * r.width * 0.1f;
			GUI.DrawTexture(r, bmpJiggle);
		}

		for (int i = 0; i < t_kombi.Count; i++)
		{
			if (Time.time < t_kombi[i].start) continue;

			float h = 160 * agui.scy;
			Rect r = new Rect(Screen.width * 0.1f, Screen.height * 0.35f, Screen.width * 0.8f, h);
			GUI.DrawTexture(r, bmpKombiBG);
			if (bmpStern != null) GUI.DrawTexture(new Rect(r.x + h * 0.2f, r.y + h * 0.2f, h * 0.6f, h * 0.6f), bmpStern);

			GUI.skin.label.normal.textColor = Color.white;
			GUI.skin.label.alignment = TextAnchor.MiddleCenter;
			GUI.skin.label.fontSize = (int)(h * 0.15f);
			GUI.Label(new Rect(r.x + h, r.y, r.width - h, h * 0.5f), LANG._LOCA("lang_fx_achievement"));
			GUI.skin.label.fontSize = (int)(h * 0.2f);
			GUI.Label(new Rect(r.x + h, r.y + h * 0.5f, r.width - h, h * 0.5f), t_kombi[i].text);
			break;
		}
	}
}
