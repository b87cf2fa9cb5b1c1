/*
 * Shows or hides the collection screen's action buttons every frame, and runs a tutorial prompt
 * when onWlotEnd is received. Start hides sharing on desktop players, and Update then re-decides
 * each button from whether an item is selected and whether an order is being sent. onWylot stops
 * and hides the tutorial, while onWlotEnd activates order sending, shows the tutorial only before
 * the first publish, and submits an achievement once enough items are saved outside demo mode.
 */
using UnityEngine;

public class CollectionPage : MonoBehaviour {

    public GameObject SellButton;
    public GameObject MenuButton;
    public GameObject GiftButton;
	public GameObject PhotoButton;
    public GameObject Tutorial;
    public GameObject TutorialText;	
	public GameObject MailButton;
	public GameObject ShareButton;
	
	[HideInInspector]
	public bool comunity_login;

	// Use this for initialization	
	void Start () {
		comunity_login = false;

		// On desktop players Share is hidden here, and Update never re-enables it there because
		// its share check excludes these platforms.
		if(Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.WindowsPlayer){
			ShareButton.SetActiveRecursively(false);
		}
	}
	
	// Update is called once per frame
	void Update () {		
		// This runs every frame, so button states set anywhere else are overwritten on the next
		// frame.
		if (Inventory.instance.getCollectionItem() == null || OrderPreview.instance.sending)
        {
            SellButton.SetActiveRecursively(false);
            GiftButton.SetActiveRecursively(false);
            MenuButton.SetActiveRecursively(false);
			ShareButton.SetActiveRecursively(false);
			PhotoButton.SetActiveRecursively(false);
        }
        else
        {
            SellButton.SetActiveRecursively(true);
            GiftButton.SetActiveRecursively(true);
            MenuButton.SetActiveRecursively(true);
			PhotoButton.SetActiveRecursively(true);
			MailButton.SetActiveRecursively(false);		
            
            // In demo mode or on desktop, ShareButton is not touched here and keeps whatever state
            // it had before.
            if(!SaveGame.instance.Demo && Application.platform != RuntimePlatform.OSXPlayer && Application.platform != RuntimePlatform.WindowsPlayer)
            {   
                if (GameCenterObject.instance.internetReachability) { 
                    ShareButton.SetActiveRecursively(true);
                } else {
                    ShareButton.SetActiveRecursively(false);
                }
            }
        }
	}
	
	void ActiveUpdate(){
	}
	
	void onWylot(){
		if(Tutorial) {
			Tutorial.animation.Stop();
			Tutorial.SetActiveRecursively(false);
		}
		
		if(TutorialText){
			TutorialText.SetActiveRecursively(false);
			TutorialText.animation.Stop();
		}
	}
	
	void onWlotEnd () {	
		GameMenu.instance.OrderPrev.ActivateSendOrder();
		// For example, PublishedDzbaneksNo 0 with TotalDzbaneksNo 3 shows the tutorial, while a
		// total of 2 or any published item hides it.
		if(SaveGame.PublishedDzbaneksNo == 0 && SaveGame.TotalDzbaneksNo > 2) {
			if(Tutorial) {
				Tutorial.SetActiveRecursively(true);			
				TutorialText.SetActiveRecursively(true);
				// Stopping before Play makes both animations start over from the beginning.
				Tutorial.animation.Stop();
				TutorialText.animation.Stop();
				Tutorial.animation.Play();			
				TutorialText.animation.Play();
			}
		} else if(Tutorial) {
			Tutorial.SetActiveRecursively(false);
			TutorialText.SetActiveRecursively(false);
		}	
        
        // The achievement is submitted on every onWlotEnd while the saved count stays at or above
        // max_dzbaneks.
        if(SaveGame.instance.getSavedDzbaneksNo() >= MainmenuPage.instance.max_dzbaneks && !SaveGame.instance.Demo)
        {
            GameCenterObject.instance.SubmitAchievement("LCP_S01");            
        }
	}
	
}
