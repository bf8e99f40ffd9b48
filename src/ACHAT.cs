using UnityEngine;

public class ACHAT : MonoBehaviour
{
	public static bool chat_an = false;
	public static bool chat_visible = false;

	public static void Init_Chat(Rect wo)
	{
	}

	public static void Reset()
	{
	}

	public static void Draw_Chat()
	{
	}
}
