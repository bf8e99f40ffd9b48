using UnityEngine;

public class ACHIEV : MonoBehaviour
{
	public static string my_achievements = string.Empty;
	public static string old_achievements = string.Empty;

	public static void Init_Check_Achievements()
	{
	}
}
