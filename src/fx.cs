using UnityEngine;

public class fx : MonoBehaviour
{
	public enum position
	{
		top_right
	}

	public static void Init()
	{
	}

	public static void Reset()
	{
	}

	public static void Init_Particle(string name, int anzahl, int typ)
	{
	}

	public static void Init_Jiggle(string bild, int anzahl, float sekunden, position wo, Vector2 offset, float delay)
	{
	}

	public static void Init_Kombi(string ids)
	{
	}

	public static void Update()
	{
	}

	public static void Draw_HG()
	{
	}

	public static void Draw()
	{
	}
}
