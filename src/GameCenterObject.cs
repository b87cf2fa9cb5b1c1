/*
 * Keeps one scene-wide instance that checks network reachability at wake and switches its own
 * object off at start in demo mode. It also offers string helpers for comma-separated entries of
 * the form "name value". The first label is the text before the first comma, and the cut is the
 * text after it. Name and value are the parts of the first label before and after its first space.
 */
using UnityEngine;

public class GameCenterObject : MonoBehaviour
{
	private bool showLeaderBoards = false;
	private bool showAchievements = false;
	private bool loggingInProgress = false;
	private bool submitHighscore = false;
	private bool submittingHighscoreInProgress = false;
	private bool submitAchievement = false;
	private bool submitingAchievementInProgress = false;
	
	private string submitHighScoresList = string.Empty;
	private string submitAchievementsList = string.Empty;	
	
	public bool internetReachability;
	
	public int HackPoints;
	
	public static GameCenterObject instance;

	/// <summary>
	/// Any reachability other than NotReachable counts as online; this is read once, so later
	/// connection changes are not reflected.
	/// </summary>
	void Awake()
	{
		instance = this;
		// Check internet connection
		if(iPhoneSettings.internetReachability != iPhoneNetworkReachability.NotReachable)
			internetReachability = true;
		else
			internetReachability = false;
	}
	void Start ()
	{
		instance = this;
		
		if(SaveGame.instance.Demo)
		{
			gameObject.SetActiveRecursively(false);
			return;
		}
	}
	
	private void Login()
	{
	}
	
	public void ShowLeaderBoards()
	{
	}
	
	public void ShowAchievements()
	{
	}
	
	public void SubmitHighscore(string leaderboardID, int score)
	{
	}
	
	public void SubmitAchievement(string achievementID)
	{
	}
	
	void Update(){}
	
	public string parseGetFirstLabel(string text)
	{
		string tempString = string.Empty;
		// Stops at the first comma, so "a,b" gives "a"; text without a comma comes back whole.
		for(int i = 0; i < text.Length; i++)
		{
			if(text[i] == ',')
				break;
			tempString += text[i];
		}
		
		return tempString;	
	}
	
	public string parseCutFirstLabel(string text)
	{
		string tempString = string.Empty;
		bool add = false;
		// The flag turns on only after the comma is read, so the comma is dropped: "a,b,c" gives
		// "b,c", and text without a comma gives an empty string.
		for(int i = 0; i < text.Length; i++)
		{
			if(add == true)
				tempString += text[i];
			
			if(text[i] == ',')
				add = true;
		}
		
		return tempString;	
	}
	
	public string parseGetName(string text)
	{
		string returnString = string.Empty;
		string tempString = parseGetFirstLabel(text);
		
		for(int i = 0; i < tempString.Length; i++)
		{
			if(text[i] == ' ')
				break;
			returnString += text[i];
		}
		
		return returnString;
	}
	
	public int parseGetValue(string text)
	{
		string tempString = parseGetFirstLabel(text);
		string tempInt = string.Empty;
		bool add = false;
		int value = 0;
		
		// Collects the characters after the first space of the first label, so "score 42,x" gives
		// 42; with no space tempInt stays empty and the result is 0.
		for(int i = 0; i < tempString.Length; i++)
		{
			if(add == true)
				tempInt += tempString[i];
			if(tempString[i] == ' ')
				add = true;
		}
		
		if(tempInt.Length > 0)
			value = int.Parse(tempInt);
		
		return value;
	}

}
