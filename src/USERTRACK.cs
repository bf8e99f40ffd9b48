using UnityEngine;
using System.Collections;

/// <summary>
/// Tells the server's tracking script which page the player opened. A failed call is only logged: it
/// never changes the screen.
/// </summary>
public class USERTRACK : MonoBehaviour
{
	public static void TrackData(string page)
	{
		quiz_main.instance.StartCoroutine(Send_Track(page));
	}

	static IEnumerator Send_Track(string page)
	{
		WWW www = new WWW(quiz_main.quiz_url + "quiz_track.php?mode=track&page=" + page + "&user_id=" + quiz_main.user_id + "&device=" + quiz_main.DEVICE_STRING);
		yield return www;

		if (www.error != null)
		{
			if (quiz_main.DEBUG_ON) Debug.Log("USERTRACK ERROR " + www.error);
		}
	}
}
