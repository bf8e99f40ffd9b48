using UnityEngine;

public class ARSS : MonoBehaviour
{
	public static bool RSS_OK = false;
	public static Rect rectRSS;

	public static void Init_RSS(string url, Rect wo)
	{
	}

	public static void Show(bool zustand)
	{
	}

	public static void Update()
	{
	}

	public static void Draw()
	{
	}
}
