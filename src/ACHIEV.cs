using UnityEngine;

/// <summary>
/// The player's achievements: the server tells which exist and which the player has unlocked;
/// their texts are lang_b_<id> in the language file.
/// </summary>
public class ACHIEV : MonoBehaviour
{
	public static string my_achievements = string.Empty;
	public static string old_achievements = string.Empty;

	public static void Init_Check_Achievements()
	{
		quiz_main.instance.StartCoroutine(network.Send("get_achievements", "quiz_stat.php?mode=achievements&user="+quiz_main.input_login+"&pass="+quiz_main.input_pass));
	}

	/// <summary>
	/// alle: every achievement id, unlocked: the player's, each list joined by ";". Fills
	/// quiz_main.t_achievement, an unlocked one with the tick image.
	/// </summary>
	public static void Make_Achievements(string alle, string unlocked)
	{
		my_achievements = unlocked;

		string[] ids = alle.Split(";"[0]);
		string[] offen = unlocked.Split(";"[0]);
		int anzahl = 0;
		for(int x=0; x<ids.Length; x++)
		{
			if(ids[x].Length > 1) anzahl++;
		}

		quiz_main.t_achievement = new quiz_main.c_achievement[anzahl];
		Texture2D bmpHaken = Resources.Load("gfx/haken") as Texture2D;
		int i = 0;
		for(int x=0; x<ids.Length; x++)
		{
			if(ids[x].Length <= 1) continue;
			quiz_main.c_achievement a = new quiz_main.c_achievement();
			a.typ = ids[x];
			a.info = LANG._LOCA("lang_b_"+ids[x]);
			a.unlocked = System.Array.IndexOf(offen, ids[x]) >= 0;
			a.bmp = a.unlocked ? bmpHaken : null;
			quiz_main.t_achievement[i] = a;
			i++;
		}
	}
}
