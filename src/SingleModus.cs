using UnityEngine;

public class SingleModus : MonoBehaviour
{
	public static int single_mode = 0;

	public static void Start_WM()
	{
	}

	public static void Init_MAP_Quiz()
	{
	}

	public static void Next_Frage()
	{
	}

	public static void Update()
	{
	}

	public static void Draw()
	{
	}
}
