/*
 * Draws an on-screen debug console with Unity's immediate-mode GUI. While a Facebook dialog is
 * open and the user is not logged in, it also draws a button that covers the screen and dismisses
 * the dialog. A small "Console" button sets mActive. While mActive is set, OnGUI redraws a panel
 * every frame whose buttons edit PlayerPrefs keys, unlock every material and mail in the
 * Inventory, set the quest limit, flip the internet flag, and submit or reset achievements. On
 * quit, every material and the mailbox are reset through their own methods.
 */
using UnityEngine;
using System;

public class Console : MonoBehaviour {
	private bool mActive = false;
	public bool mUnlockedQuests = false;
	public static Console instance;
	public GameCenterObject gamecenter;
	public Theme2 theme;
	private int highscore;
	private bool fillHackPoints = false;
	/// <summary>
	/// Backing text for the quest field. GUI.TextField returns the edited string each frame, so it
	/// must be stored and passed back in, or typing would be lost.
	/// </summary>
	private string stringToEdit = " ";
	public bool GCAchSending = true;
	
	private void Awake() {
		instance = this;
	}
	
	private void SwitchToCollection()
	{
		// Runs one second after the overlay click, called by name through Invoke, so renaming this
		// method breaks that call without a compile error.
		Facebook.instance.CloseLoggingDialog();
		GameMenu.instance.SwitchToCollection();
	}
	
	private void OnGUI()
	{ 
	   if (Facebook.instance.IsDialogVisible() == 1 && Facebook.instance.IsLoggedIn() == 0)
	   {
			// The rect starts at (-100,-100) and spans 3000x3000 so a click anywhere over it hits
			// the button, whose label is a single space. Clicking clears Facebook.logging at once
			// and delays the menu switch by one second.
			if (GUI.Button(new Rect((-100), (-100), 3000, 3000), " "))
			{
				Facebook.logging = false;
				Invoke("SwitchToCollection", 1);
			}
			
	   }
	
		if (mActive)
		{
			
			
			// Shows the pixel size and the aspect bucket Platform picked, for example "r: 1024x768
			// 0.75".
			string resolution = "r: " + Screen.width + "x" + Screen.height + " " + Platform.PickedAspect.ToString();
			GUI.Button(new Rect (0, 0, 200, 20), resolution);
			
			// Backdrop box drawn from the top-left corner at 5000x5000, behind the console
			// controls.
			GUI.Box(new Rect (0, 0, 5000, 5000), "-- Console --");


			// Only clears the flag, so on the next frame the else branch draws the small Console
			// button again.
			if (GUI.Button (new Rect (0, 20, 110, 30), "Exit Console"))
					mActive = false;
			
			// Removes all PlayerPrefs keys at once.
			if (GUI.Button (new Rect (0, 60, 110, 30), "Delete Save"))
				PlayerPrefs.DeleteAll ();

			if (GUI.Button (new Rect (0, 100, 110, 30), "100000$"))
				PlayerPrefs.SetInt ("Kapucha", 100000);

			
			if (GUI.Button(new Rect(0,140,110,30),"Unlock All"))
			{
				// Finds the Inventory by GameObject name on each click. The if(inv) guard skips
				// the unlock when the component is missing.
				Inventory inv = (Inventory)GameObject.Find("Inventory").GetComponent(typeof(Inventory));
				if(inv)
				{
					for(int k = 0; k < inv.Kategorie.Length; k++)
					{
						WzorekCategory wc = inv.Kategorie[k];
						for(int i = 0; i < wc.Lista.Length; i++)
						{
							Materialy mat = wc.Lista[i];
							mat.Unlocked = true;
						}
					}
				
					// Unlocks mail indices 0 through getMailsNo()-1, reading the count again on
					// every pass.
					for(int i= 0; i<inv.mailbox.getMailsNo(); i++)
					{
		                   inv.mailbox.UnlockMail(i);                   
					}
				}
			}
			
			
			
			// The field is limited to 25 characters. It starts as a single space, which
			// int.TryParse rejects, so Set Quest does nothing until a number is typed.
			stringToEdit = GUI.TextField (new Rect (110, 260, 30, 30), stringToEdit, 25);
			int quest;
			// The input is clamped to the mailbox range: with 20 mails, 50 becomes 19 and -3
			// becomes 0. Text that is not an integer leaves MaxMail unchanged.
			if (GUI.Button (new Rect (0, 260, 100, 30), "Set Quest"))
				if (int.TryParse (stringToEdit, out quest)) {
					SaveGame.MaxMail = Mathf.Clamp (quest, 0, (Inventory.instance.mailbox.getMailsNo()-1));
					// Reloads the inventory's current mail from the mailbox after MaxMail has
					// changed.
					Inventory.instance.current_mail = Inventory.instance.mailbox.getCurrentMail ();
					// Writes the clamped value back into the field so it shows what was applied.
					stringToEdit = SaveGame.MaxMail.ToString ();
				}

			// These two buttons write 1 or 0 under the PotAlwaysOK key. This class never reads the
			// key back.
			if (GUI.Button (new Rect (0, 180, 110, 30), "Always OK = 1"))
				PlayerPrefs.SetInt ("PotAlwaysOK", 1);
			if (GUI.Button (new Rect (0, 220, 110, 30), "Always OK = 0"))
				PlayerPrefs.SetInt ("PotAlwaysOK", 0);
			
				
			// The label shows the current internetReachability value, and each click inverts it.
			if (GUI.Button(new Rect(130,20,150,30),"Iinternet "  + GameCenterObject.instance.internetReachability))
				GameCenterObject.instance.internetReachability = !GameCenterObject.instance.internetReachability;
			
			// Submits 30 IDs in one click: E01 to E15, M01 to M05, H01 to H05 and S01 to S05.
			if(GUI.Button(new Rect(130,60,150,30),"Set All Achievements"))
			{
				GameCenterObject.instance.SubmitAchievement("LCP_E01");
				GameCenterObject.instance.SubmitAchievement("LCP_E02");
				GameCenterObject.instance.SubmitAchievement("LCP_E03");
				GameCenterObject.instance.SubmitAchievement("LCP_E04");
				GameCenterObject.instance.SubmitAchievement("LCP_E05");
				GameCenterObject.instance.SubmitAchievement("LCP_E06");
				GameCenterObject.instance.SubmitAchievement("LCP_E07");
				GameCenterObject.instance.SubmitAchievement("LCP_E08");
				GameCenterObject.instance.SubmitAchievement("LCP_E09");
				GameCenterObject.instance.SubmitAchievement("LCP_E10");
				GameCenterObject.instance.SubmitAchievement("LCP_E11");
				GameCenterObject.instance.SubmitAchievement("LCP_E12");
				GameCenterObject.instance.SubmitAchievement("LCP_E13");
				GameCenterObject.instance.SubmitAchievement("LCP_E14");
				GameCenterObject.instance.SubmitAchievement("LCP_E15");
				GameCenterObject.instance.SubmitAchievement("LCP_M01");
				GameCenterObject.instance.SubmitAchievement("LCP_M02");
				GameCenterObject.instance.SubmitAchievement("LCP_M03");
				GameCenterObject.instance.SubmitAchievement("LCP_M04");
				GameCenterObject.instance.SubmitAchievement("LCP_M05");
				GameCenterObject.instance.SubmitAchievement("LCP_H01");
				GameCenterObject.instance.SubmitAchievement("LCP_H02");
				GameCenterObject.instance.SubmitAchievement("LCP_H03");
				GameCenterObject.instance.SubmitAchievement("LCP_H04");
				GameCenterObject.instance.SubmitAchievement("LCP_H05");
				GameCenterObject.instance.SubmitAchievement("LCP_S01");
				GameCenterObject.instance.SubmitAchievement("LCP_S02");
				GameCenterObject.instance.SubmitAchievement("LCP_S03");
				GameCenterObject.instance.SubmitAchievement("LCP_S04");
				GameCenterObject.instance.SubmitAchievement("LCP_S05");
				
			}
			
			if(GUI.Button(new Rect(130,100,150,30),"Reset Achievements"))
			{
				// Calls the binding directly instead of going through GameCenterObject.
				GameCenterBinding.resetAchievements();
			}
			
	
		}
		else if (GUI.Button (new Rect (0, 0, 100, 30), "Console"))
					mActive = true;
		

	}
	
	
	
	/// <summary>
	/// Uses the same Inventory lookup as Unlock All. For each material it calls isUnlocked() before
	/// reset(), then resets the whole mailbox.
	/// </summary>
	private void OnApplicationQuit()
	{
		Inventory inv = (Inventory)GameObject.Find("Inventory").GetComponent(typeof(Inventory));
		if(inv)
		{
			for(int k = 0; k < inv.Kategorie.Length; k++)
			{
				WzorekCategory wc = inv.Kategorie[k];
				for(int i = 0; i < wc.Lista.Length; i++)
				{
					Materialy mat = wc.Lista[i];
					mat.isUnlocked();
					mat.reset();
				}
			}
		
			inv.mailbox.ResetAll();
		}
	}
}
