// Stand-in for the Facebook Android plug-in (FacebookAndroid): no sign-in service is rebuilt. The login
// "dialog" opens a session for a stand-in user about a second of game time later and reports it where
// the game reads it (prefs "FBError" = 1, "FBNAME", "FBUID"); the feed dialog prints what would be posted
// and reports the post done ("FBError" = 2) a second later; logout ends the session. The session lives in
// the "FBUID" pref, so it lasts as long as the player's prefs do.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class FacebookAndroid
{
	const string UserName = "Stand-in User";
	const string UserId = "100000000000001";
	const float AnswerDelay = 1f;

	public static void init(string appId) { }

	public static bool isSessionValid()
	{
		return PlayerPrefs.GetString("FBUID", "") != "";
	}

	public static void showLoginDialog()
	{
		Player.Print("Facebook: login dialog");
		Later(() =>
		{
			PlayerPrefs.SetString("FBNAME", UserName);
			PlayerPrefs.SetString("FBUID", UserId);
			PlayerPrefs.SetInt("FBError", 1);
			Player.Print("Facebook: signed in as " + UserName + " (" + UserId + ")");
		});
	}

	public static void logout()
	{
		PlayerPrefs.DeleteKey("FBUID");
		PlayerPrefs.DeleteKey("FBNAME");
		Player.Print("Facebook: logged out");
	}

	public static void showDialog(string kind, Dictionary<string, string> fields)
	{
		Player.Print("Facebook: " + kind + " dialog would post: " + string.Join(", ", fields.Select(f => f.Key + "=" + f.Value)));
		Later(() =>
		{
			PlayerPrefs.SetInt("FBError", 2);
			Player.Print("Facebook: " + kind + " posted");
		});
	}

	// The dialog's answer comes back a moment later in game time, as a person's taps would.
	static Answers answers;

	static void Later(System.Action answer)
	{
		if (answers == null)
		{
			GameObject g = new GameObject("FacebookAndroid dialog");
			Object.DontDestroyOnLoad(g);
			answers = g.AddComponent(typeof(Answers)) as Answers;
		}
		answers.pending.Add(new KeyValuePair<float, System.Action>(Time.time + AnswerDelay, answer));
	}

	class Answers : MonoBehaviour
	{
		public List<KeyValuePair<float, System.Action>> pending = new List<KeyValuePair<float, System.Action>>();

		void Update()
		{
			foreach (KeyValuePair<float, System.Action> a in pending.ToArray())
			{
				if (Time.time < a.Key) continue;
				pending.Remove(a);
				a.Value();
			}
		}
	}
}
