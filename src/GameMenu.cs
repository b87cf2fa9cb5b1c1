/*
 * Drives the game's menu screens: it reads clicks and the back key, passes each press to the
 * handler of the page now shown, and moves between pages through a three-step transition. SwithTo
 * records the target page, starts the "Fade In" clip and tells the current page to leave with
 * onWylot. onWylotEnd then plays "Fade Out", slides the GUI camera to the target and starts its
 * entry. onWlotEnd makes the target the active page and sets menu_state. While
 * menu_is_being_switched is set, all input is ignored, so handlers only see presses for a settled
 * page.
 */
using UnityEngine;
using System.Collections;

public class GameMenu : MonoBehaviour
{
	[HideInInspector]
	public eMenuPages selectedPage;
	/// <summary>
	/// Assigned in Awake; Update itself and other scripts reach the menu through this static.
	/// </summary>
	public static GameMenu instance;
	
	public Material DynamicFadeMaterial1;
	public Material[] FadeMaterials;
	
	/// <summary>
	/// Update copies this value into the alpha of every FadeMaterials colour each frame, so
	/// changing it is what shows or hides the fade overlay.
	/// </summary>
	public float Fade;
	
	/// <summary>
	/// HandleButton picks its handler from this value. It only changes in onWlotEnd, at the end of
	/// a transition, while next_menu_state already names the destination during the switch.
	/// </summary>
	public MenuState menu_state;
	public MenuState next_menu_state;
	/// <summary>
	/// True from SwithTo (or DelayedStart) until onWlotEnd; Update skips both clicks and the back
	/// key while it is set.
	/// </summary>
	bool menu_is_being_switched;
	
	public MenuPage MainMenuPage;
	public MenuPage ModelingPage;
	public MenuPage PaintingPage;
	public MenuPage CollectionPage;
	public MenuPage ShopPage;
	public MenuPage YesNo;
	public MenuPage ItemsSelector;
	public MenuPage AboutPage;
	public MenuPage BurnPage;
	public MenuPage SellPage;
	public MenuPage EmailBox;
	public MenuPage PhotoPage;
	public MenuPage ComunitySendPage;
	public MenuPage PremiumContentPage;
	public OrderPreview OrderPrev;

	/// <summary>
	/// The page currently shown; it receives onWylot when a switch starts and is replaced by
	/// TargetMenu in onWlotEnd.
	/// </summary>
	public MenuPage AktywneMenu;
	public CameraMoveControl CameraControl;
	/// <summary>
	/// Destination of the running transition, set by SwithTo or DelayedStart and read by onWylotEnd
	/// and onWlotEnd.
	/// </summary>
	MenuPage TargetMenu;
	
	public GameObject GUICameraHandler;
	public Camera GUICamera;
	public Camera MainCamera;
	
	public WheelControl Globus;
	
	public CollectionPage collection_page;
	public ComunityPage community_page;
	public PremiumContentScript premium_page;
	
	bool collection_mode;
	/// <summary>
	/// When set, onWylotEnd snaps the 3D camera with WlotInstant or WylotInstant instead of keeping
	/// the animated move started in SwithTo.
	/// </summary>
	bool instant_camera_move;

	public string MailTopic;
	public TextAsset MailText_iPhone;
	public TextAsset MailText_Android;

	void Awake()
	{
		// A second instance only logs; it still overwrites the static, so the last one to wake
		// wins.
		if(instance != null)
			Debug.Log("Error:  Already an instance of a manager.  Should only be one", this);
		
		instance = this;

		menu_is_being_switched = false;
		collection_mode = false;
		instant_camera_move = false;
	}
	
	void Start()
	{
		Fade = 0;
		// The first page is not chosen here but 0.02 seconds later, in DelayedStart.
		Invoke("DelayedStart", .02f);
	}
	void DelayedStart()
	{
		// A stored value of 1 starts on the collection page instead of the main menu; the pref is
		// reset to 0 at the end of this method, so it affects one launch only.
		if(PlayerPrefs.GetInt("Start In Collection", 0) == 1)
		{
			menu_is_being_switched = true;
			// początek od lewej
			next_menu_state = CollectionPage.IdentyfikatorMenu;
						
			// No SwithTo here: the target is set directly and "Fade Out" is played, so there is no
			// leave phase for a previous page; menu_state is only set later, in onWlotEnd.
			TargetMenu = CollectionPage;
			instant_camera_move = true;
			this.animation.Play("Fade Out");
			MoveGUICamera(TargetMenu);
			// Runs while "Start In Collection" is still 1, which makes SwitchToCollection only
			// start the selector's entry instead of starting a second transition.
			SwitchToCollection();
			CameraControl.WlotInstant();					
			ThemeControl.instance.PodmienDzbanek();					
		}
		else
		{			
			// początek od środka
			menu_is_being_switched = true;
			next_menu_state = MainMenuPage.IdentyfikatorMenu;
			TargetMenu = MainMenuPage;
			this.animation.Play("Fade Out");
			MoveGUICamera(TargetMenu);
		}
		
		// Reset after both branches, so SwitchToCollection above still reads the old value.
		PlayerPrefs.SetInt("Start In Collection", 0);
	}
	void Update()
	{
		setFade(Fade);
		// The collection page gets a per-frame ActiveUpdate only while it is the settled page.
		if(menu_state == MenuState.Collection)
		{
			CollectionPage.SendMessage("ActiveUpdate", SendMessageOptions.DontRequireReceiver);
		}
		
		// poniżej samo przyciśnięcie jest wyczytywane
		if(Input.GetKeyUp(KeyCode.Escape)  && !menu_is_being_switched)
		{
			// zaklepanie klawisza cofania
			HandleButton(Buttons.UstawMnie);
		}
				
		
		// obsługiwanie guzików - do rozwalenia pod pana v.3 - obsługa guzików
		
		bool mouse_down = false;
		// On the modeling page a button fires on the frame the left mouse button goes down; on
		// every other page it fires when the button is released.
		if(GameMenu.instance.menu_state == MenuState.Modeling)
		{
			mouse_down = Input.GetMouseButtonDown(0);
		}
		else
		{			
			mouse_down = Input.GetMouseButtonUp(0);
		}
		
		// obsługa guzików
		if( mouse_down && !menu_is_being_switched)
		{			
			// Casts from the second camera in Camera.allCameras through the pointer position, with
			// unlimited range and mask 1<<9, so only colliders on layer 9 are hit.
			RaycastHit[] hits = Physics.RaycastAll(Camera.allCameras[1].ScreenPointToRay(Input.mousePosition), Mathf.Infinity, 1<<9);
			if(hits.Length > 0)
			{
				for(int i = 0; i != hits.Length; i++)
				{
					// Only the first hit in the returned array that carries a Button is handled,
					// and the loop stops there, so one click fires at most one button.
					Button button = hits[i].transform.GetComponent(typeof (Button)) as Button;
					if(button)
					{					
						HandleButton(button.ButtonID);
						break;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// The back key arrives as Buttons.UstawMnie. Handlers that react to it also test
	/// Input.GetKeyUp(KeyCode.Escape) themselves, which is still true in the same frame. For
	/// example, on the shop page UstawMnie matches no button, but the key test makes HandleShop
	/// return to the main menu. A menu_state with no case here ignores the press.
	/// </summary>
	public void HandleButton(Buttons button_id)
	{
		switch(menu_state)
		{
			case MenuState.MainMenu:
				HandleMainMenu(button_id);
			break;	
			
			case MenuState.Shop:
				HandleShop(button_id);
			break;	
			
			case MenuState.Collection:
				HandleCollection(button_id);
				break;
			
			case MenuState.About:
				HandleAbout(button_id);
				break;
			
			case MenuState.Modeling:
				HandleModeling(button_id);
				break;
			
			case MenuState.Painting:
				HandlePainting(button_id);
				break;
			
			case MenuState.ItemsSelector:
				HandleItemsSelector(button_id);
				break;
			
			case MenuState.Burn:
				HandleBurning(button_id);
				break;
			
			case MenuState.Auction:
				HandleAuction(button_id);
				break;
			
			case MenuState.OrderPreview:
				HandleOrderPreview(button_id);
				break;
			
			case MenuState.EmailBox:
				HandleEmailBox(button_id);				
				break;

			case MenuState.PhotoPage:
				HandlePhotoPage(button_id);				
				break;
			
			case MenuState.PotteryPageSend:
				HandlePotteryPageSend(button_id);
				break;
			
			case MenuState.PremiumContent:
				HandlePremiumContentPage(button_id);
				break;
		}
	}
	
	void HandleMainMenu(Buttons button_id)
	{
		// On the main menu the back key quits the application, whatever button id was passed.
		if(Input.GetKeyUp(KeyCode.Escape))
		{
			// zaklepanie klawisza cofania
			Application.Quit();
		}
		
		
		// Before the page changes, the order preview refreshes its photo and is activated; the
		// Shop button does the same.
		if(button_id == Buttons.Create) {
			
			// aktualizacja stanu - filtujemy w metodzie            
			OrderPrev.UpdatePhoto();
			
			
			// dodanie products id
			OrderPrev.ActivateOrder();
						
			
			// przekierowanie - użyłem getCreateState
			if(SaveGame.getCreateState() == 0){				
				SaveGame.setCreateState(1);
			}
			
			
			// The create state is read again after the possible change above. A fresh state 0
			// therefore becomes 1 and falls into the modeling branch in the same call, and state 2
			// opens painting. Any other value changes no page.
			if(SaveGame.getCreateState() == 1){
				// po generalnym przyjęciu - modelling tu przechodzimy.
				SwithTo(ModelingPage, Themes.NIC, false);
				Picker.instance.ActivateMode(ToolMode.Gniecenie);
			}
			
			if(SaveGame.getCreateState() == 2){
				// wyłączyłem przejście na stronę z wyborem kilwatera, przechodzę od razu na stronę malowania
				SwithTo(PaintingPage, Themes.NIC, false);
				Picker.instance.ActivateMode(ToolMode.Malowanie);
			}
			
		}
		
		if(button_id == Buttons.Shop)
		{
			// tu bierzemy początek
			OrderPrev.UpdatePhoto();
			OrderPrev.ActivateOrder();
			
			SwithTo(ShopPage, Themes.NIC, false);
			// The shop is told to open only after the switch has begun; HandleShop sends CloseShop
			// on the way out.
			ShopPage.BroadcastMessage("OpenShop", SendMessageOptions.DontRequireReceiver);
		}
		
		if(button_id == Buttons.YourCollection)
		{
			SwitchToCollection();
		}
		
		if(button_id == Buttons.EmailBox)
		{
			EmailBox.BroadcastMessage("OpenNormal", SendMessageOptions.DontRequireReceiver);
			SwithTo(EmailBox, Themes.NIC, false);
		}
		
		if(button_id == Buttons.About)
		{
			// Entering About hides the text manager and turns on the Picker's demo mode;
			// HandleAbout turns demo mode off again when leaving.
			SwithTo(AboutPage, Themes.NIC, false);
			TextManager.instance.setHide(true);
			Picker.instance.EnableDemoMode(true);
		}

		if(button_id == Buttons.PottryPage)
		{
			// This button and BuyFull both store PageUsed as 1 before the browser opens.
			PlayerPrefs.SetInt("PageUsed", 1);
			Application.OpenURL("http://www.pottery.example");
		}
		
		if(button_id == Buttons.BuyFull)
		{
			PlayerPrefs.SetInt("PageUsed", 1);
			Application.OpenURL("http://phobos.apple.com/WebObjects/MZStore.woa/wa/viewSoftware?id=APP_STORE_ID&mt=8");
		}


		// Without an assigned premium_page this button does nothing.
		if(button_id == Buttons.PremiumContent && premium_page)
		{
			premium_page.SetActive(true);
			SwithTo(PremiumContentPage, Themes.NIC, false);
		}
		
		if(button_id == Buttons.QuitGame)
		{
			Application.Quit();
		}
		
		// Leaderboards and achievements are only shown when SaveGame is not in demo mode.
		if(button_id == Buttons.GameCenter && !SaveGame.instance.Demo)
		{
			GameCenterObject.instance.ShowLeaderBoards();
		}
		
		if(button_id == Buttons.GameCenter_Achievements && !SaveGame.instance.Demo)
		{
			GameCenterObject.instance.ShowAchievements();
		}
	}
	
	/// <summary>
	/// SwitchToCollection calls this with true before it fills the collection selector.
	/// </summary>
	public void EnterCollectionMode(bool mode)
	{
		collection_mode = mode;
	}
	
	void HandleShop(Buttons button_id)
	{
		// wątpliwość - powrót a wyjście czy powrót
		if(button_id == Buttons.MainMenu || Input.GetKeyUp(KeyCode.Escape))
		{
			// The order preview is deactivated before the page switch when leaving the shop.
			OrderPrev.DeactivateOrder();
						
			SwithTo(MainMenuPage, Themes.NIC, false);
			ShopPage.BroadcastMessage("CloseShop", SendMessageOptions.DontRequireReceiver);
		}
		
		if(button_id == Buttons.Buy)
		{
			// Buy acts on the inventory's current selection and does not change the page.
			Inventory.instance.BuySelectedItem();
		}
	}
	
	/// <summary>
	/// Every button is ignored while the community login flag is set or the order preview is
	/// sending, so no share or page change can start during either.
	/// </summary>
	void HandleCollection(Buttons button_id)
	{
		// Blokada
		if(collection_page.comunity_login)
		{			
			return;
		}
		

		if(OrderPreview.instance.sending)
			return;
		
		// FacebookFeed and Comunity run the same steps and differ only in community_send_mode,
		// which is false here and true for Comunity.
		if (button_id == Buttons.FacebookFeed){
			
			community_page.community_send_mode = false;
			
			// facebook 
			MenuSelector selektor = CollectionPage.GetComponentInChildren(typeof(MenuSelector)) as MenuSelector;
			ComunitySendPage.SendMessage("OpenForFacebook", SendMessageOptions.DontRequireReceiver);
            
            
            // The stored name is "Dzban" followed by the selected index; for example, selection 3
            // gives "Dzban3". This is the same base name the Email button uploads.
            PlayerPrefs.SetString("UploadWallPhotoName", "Dzban" + selektor.getSelectionID().ToString());

			
			Facebook.instance.Login();
						
			
			// przenosimy się na ekran komunitarny - nawet lepiej po wszystkim wszystko włączyć.
			SwithTo(ComunitySendPage, Themes.NIC, false);
			
			
			// cofnięcie ORDER
			OrderPrev.DeactivateOrder();
		    
            
			// The shared count rises when the send page opens, not when Yes is later pressed in
			// HandlePotteryPageSend. Demo mode still counts but submits nothing.
			SaveGame.PublishedDzbaneksNo ++;						
			if(!SaveGame.instance.Demo)
			{
				GameCenterObject.instance.SubmitHighscore ("id.lcp.SharedTotal", SaveGame.PublishedDzbaneksNo);		
				GameCenterObject.instance.SubmitAchievement("LCP_S03");
			}

		}
		
		if(button_id == Buttons.Comunity)
		{
			community_page.community_send_mode = true;
			
			// Pottery Coders
			MenuSelector selector = CollectionPage.GetComponentInChildren(typeof(MenuSelector)) as MenuSelector;
			ComunitySendPage.SendMessage("OpenForFacebook", SendMessageOptions.DontRequireReceiver);
            
			PlayerPrefs.SetString("UploadWallPhotoName", "Dzban" + selector.getSelectionID().ToString());
            
				
			Facebook.instance.Login();
			
			// przenosimy się na ekran komunitarny - nawet lepiej po wszystkim wszystko włączyć.
			SwithTo(ComunitySendPage, Themes.NIC, false);
			
			// cofnięcie ORDER
			OrderPrev.DeactivateOrder();
						
			// po prostu powiadamiamy o wysłaniu
			SaveGame.PublishedDzbaneksNo ++;			
			
			if(!SaveGame.instance.Demo)
			{
				GameCenterObject.instance.SubmitHighscore ("id.lcp.SharedTotal", SaveGame.PublishedDzbaneksNo);
				GameCenterObject.instance.SubmitAchievement("LCP_S03");
			}
		}
		
		if(button_id == Buttons.Gallery)
		{
			OrderPrev.DeactivateOrder();
			
			// Gallery Mode is stored as 1 before the photo page opens with the Photo theme.
			PlayerPrefs.SetInt("Gallery Mode", 1);
			SwithTo(PhotoPage, Themes.Photo, false);
		}
		
		// wyjście
		if(button_id == Buttons.MainMenu || Input.GetKeyUp(KeyCode.Escape))
		{
			// Leaving passes -1 to SheduleLoadCollectionDzban, while SwitchToCollection passes a
			// real selection index.
			SwithTo(MainMenuPage, Themes.Gniecenie, true);
			
			SaveGame.instance.SheduleLoadCollectionDzban(-1);
			
			OrderPrev.DeactivateOrder();
		}
		
		if(button_id == Buttons.Auction)
		{

			// Wysłanie aukcyjne
			SwithTo(SellPage, Themes.Aukcja, false);
			// The sell page receives EnterAuction with the argument false.
			SellPage.BroadcastMessage("EnterAuction", false, SendMessageOptions.DontRequireReceiver);
			
			OrderPrev.DeactivateOrder();
					
		}

		// SellOrdered hands off to the order preview and stays on the collection page.
		if(button_id == Buttons.SellOrdered)
		{
			// wysłanie przez zamówienia
			OrderPrev.SendOrder();
		}
		
		// Email counts a publish and submits the total, but submits no achievement, unlike the two
		// share buttons. The upload runs as a coroutine so the menu keeps updating.
		if(button_id == Buttons.Email)
		{
			MenuSelector selektor = CollectionPage.GetComponentInChildren(typeof(MenuSelector)) as MenuSelector;

            SaveGame.PublishedDzbaneksNo ++;
            //wysyłanie maila statystyka 
            if (!SaveGame.instance.Demo)
            {
                GameCenterObject.instance.SubmitHighscore("id.lcp.SharedTotal", SaveGame.PublishedDzbaneksNo);
            }

			StartCoroutine(UploadMailPhoto("Dzban" + selektor.getSelectionID().ToString()));
		}
	}

    // Mail Pictures Upload
    IEnumerator UploadMailPhoto(string file_name)
    {
        // If no file exists under the master path with that name, the coroutine ends with no
        // upload and no mail.
        string imagePath = SaveGame.GetMasterPath() + file_name + ".png";
        byte[] bytess = new byte[1];
        if (System.IO.File.Exists(imagePath))
        {
            System.IO.FileStream fs = new System.IO.FileStream(imagePath, System.IO.FileMode.Open, System.IO.FileAccess.Read);

            // Create a byte array of file stream length
            long numBytes = fs.Length;
            // The whole file is read in one call; its length is cast to int for Read.
            bytess = new byte[numBytes];

            //Read block of bytes from stream into the byte array
            fs.Read(bytess, 0, (int)fs.Length);

            //Close the File Stream
            fs.Close();
        }
        else
            yield break; // no photo to send
        // Runs on the bytes just read; the form below sends this same array.
        PNG.correctCRCsInPNG(bytess); // fixes the PNG before using it


        // file name
        System.Guid newNam = System.Guid.NewGuid();
        // A new GUID names the upload, and mypath puts it in a folder named from the current day
        // as year, month and day digits.
        string name = newNam.ToString();

        // subpath
        System.DateTime now = System.DateTime.Now;
        string mypath = string.Format("{0:yyyyMMdd}", now);

        // form init
        WWWForm form = new WWWForm();
        form.AddField("mypath", mypath);
        // The server receives two fields: mypath, and the image bytes as fileUpload with type
        // image/png.
        form.AddBinaryData("fileUpload", bytess, name, "image/png");


        // target upload
        string url = "http://www.pottery.example/PotteryCodersStuff/uploadLite.php";

        // www init
        WWW w = new WWW(url, form);
        // The mail is composed only after the upload request has gone through. Its {0} placeholder
        // receives "<date folder>/<guid>".
        yield return w;
        // Any request error ends the coroutine quietly: MailImage is not stored and no mail
        // composer opens.
        if (w.error != null)
            yield break;

        // magic - to jest SetString (czyli ustawiajcie ValueString)
        PlayerPrefs.SetString("MailImage", file_name + ".png");

        // URL
        string maill = string.Format(MailText_Android.text, mypath + "/" + name);
        print(maill);

        // android exec
        EtceteraAndroid.showEmailComposer("", MailTopic, maill, false);
    }


	void HandleModeling(Buttons button_id)
	{
		// Wracanie na ekran główny
		if(button_id == Buttons.MainMenu || Input.GetKeyUp(KeyCode.Escape))
		{
			// Leaving modeling saves the Picker first, then switches and sets the tool mode to
			// None.
			Picker.instance.Save(); // zapisanie trybu i gotowca
			
			SwithTo(MainMenuPage, Themes.NIC, false);
			Picker.instance.ActivateMode(ToolMode.None);
			
			ModelingPage.BroadcastMessage("HidePhoto", SendMessageOptions.DontRequireReceiver);
			
			OrderPrev.DeactivateOrder();
		}
		
		if (button_id == Buttons.Reset) {			
			Picker.instance.Reset(false);
		}
		
		// The Wypalanie theme is switched here directly while SwithTo gets NIC, so the camera
		// takes the animated Wlot or Wylot path instead of an instant jump. LosujBumpa runs before
		// the burn page receives StartBurning.
		if (button_id == Buttons.Burn) {
			ThemeControl.instance.SwithTheme(Themes.Wypalanie, false);
			SwithTo(BurnPage, Themes.NIC, false);
			Picker.instance.ActivateMode(ToolMode.Wypalanie);
			Picker.instance.LosujBumpa();
			BurnPage.SendMessage("StartBurning", SendMessageOptions.DontRequireReceiver);
			
			OrderPrev.DeactivateOrder();
		}
		
		if (button_id == Buttons.GlinkaSelector) {
			SwithTo(ItemsSelector, Themes.NIC, false);
			// The inventory fills the items page's two selectors, and the saved glinka_id is
			// preselected. HandleItemsSelector returns any press to modeling unless malowanie_mode
			// is one of the three painting modes.
			BrushSelectorPage brush_selector = ItemsSelector.GetComponent(typeof(BrushSelectorPage)) as BrushSelectorPage;
			Inventory.instance.SetSelectors(brush_selector.CategorySelector, brush_selector.BrushSelector);
			Inventory.instance.FillGlinkiSelector();
			
			brush_selector.BrushSelector.ManualItemSelect(Picker.instance.getSave().glinka_id);
		}
	}
	
	void HandlePainting(Buttons button_id)
	{
		// To się zmieniło tylko fotografia jest pokazywana z ekranu malowania
		if(button_id == Buttons.Ready) {
			// Ready goes through DzbanekIsReady to the photo page.
			DzbanekIsReady();
		}
		
		// wyjście z opcji malowania
		if(button_id == Buttons.MainMenu|| Input.GetKeyUp(KeyCode.Escape))
		{
			Picker.instance.Save(); // zapisanie trybu i gotowca
			
			SwithTo(MainMenuPage, Themes.NIC, false);
			Picker.instance.ActivateMode(ToolMode.None);
			
			OrderPrev.DeactivateOrder();
		}
		
		if (button_id == Buttons.Reset) {			
			Picker.instance.Reset(false);
		}
		
		if (button_id == Buttons.BrushesSelector) {
			SwithTo(ItemsSelector, Themes.NIC, false);
			BrushSelectorPage brush_selector = ItemsSelector.GetComponent(typeof(BrushSelectorPage)) as BrushSelectorPage;
			Inventory.instance.SetSelectors(brush_selector.CategorySelector, brush_selector.BrushSelector);
			Inventory.instance.PaintingFillCategorySelector();
			Inventory.instance.FillWzorkiSelector();
			// Each painting selector sets malowanie_mode, which HandleItemsSelector reads to send
			// Create back to painting.
			Picker.instance.malowanie_mode = MalowanieMode.Wzorki;
		}
		
		if (button_id == Buttons.ColorsSelector) {
			SwithTo(ItemsSelector, Themes.NIC, false);
			BrushSelectorPage brush_selector = ItemsSelector.GetComponent(typeof(BrushSelectorPage)) as BrushSelectorPage;
			Inventory.instance.SetSelectors(brush_selector.CategorySelector, brush_selector.BrushSelector);
			Inventory.instance.FillColorsSelector();
			Picker.instance.malowanie_mode = MalowanieMode.Farby;
		}
		
		if (button_id == Buttons.OrnametSelector) {
			SwithTo(ItemsSelector, Themes.NIC, false);
			BrushSelectorPage brush_selector = ItemsSelector.GetComponent(typeof(BrushSelectorPage)) as BrushSelectorPage;
			Inventory.instance.SetSelectors(brush_selector.CategorySelector, brush_selector.BrushSelector);
			Inventory.instance.FillOrnamentsSelector();
			Picker.instance.malowanie_mode = MalowanieMode.Uszy;
			
			// The saved ornament_id is preselected, as glinka_id is for modeling.
			brush_selector.BrushSelector.ManualItemSelect(Picker.instance.getSave().ornament_id);
			
		}		
	}
	
	public void HandleAuction(Buttons button_id)
	{
		if(button_id == Buttons.SellDone)
		{
			
			// With no saved pottery, SellDone returns to the main menu. Otherwise the collection
			// selector is refilled, the scheduled item is selected, and the collection page opens
			// with the Kolekcja theme.
			if(SaveGame.instance.getSavedDzbaneksNo() == 0)
			{
				SwithTo(MainMenuPage, Themes.Gniecenie, true);
			}
			else
			{
				MenuSelector selektor = CollectionPage.GetComponentInChildren(typeof(MenuSelector)) as MenuSelector;
				
				SaveGame.instance.FillCollectionSelector(selektor);
				selektor.manualSelectCollectionItem(SaveGame.instance.getSheduledDzban()); // sprytny
				
				SwithTo(CollectionPage, Themes.Kolekcja, true);
			}
			
		}
	}
	
	void HandleItemsSelector(Buttons button_id)
	{
		// In a painting mode only Create leaves, back to painting, and resets the mode to None. In
		// any other mode, every press, including Undo, switches to modeling.
		if(Picker.instance.malowanie_mode == MalowanieMode.Wzorki || Picker.instance.malowanie_mode == MalowanieMode.Farby || Picker.instance.malowanie_mode == MalowanieMode.Uszy)
		{
			if (button_id == Buttons.Create) {
				SwithTo(PaintingPage, Themes.NIC, false);
				Picker.instance.malowanie_mode = MalowanieMode.None;
			}
		}
		else {
			// poniżej nic nie było - zwracamy na Modeling
			SwithTo(ModelingPage, Themes.NIC, false);
		}
		
		// Undo acts on patterns or colours depending on the mode; in Uszy mode it does nothing.
		if (button_id == Buttons.Undo) {
			if(Picker.instance.malowanie_mode == MalowanieMode.Wzorki)
			{
				Picker.instance.UndoWzorek();
			}
			if(Picker.instance.malowanie_mode == MalowanieMode.Farby)
			{
				Picker.instance.UndoFarbe();
			}
		}	
	}
	
	void HandleAbout(Buttons button_id)
	{
		if(button_id == Buttons.MainMenu || Input.GetKeyUp(KeyCode.Escape))
		{
			SwithTo(MainMenuPage, Themes.NIC, false);
			// Demo mode turned on when About was entered is turned off here.
			Picker.instance.EnableDemoMode(false);
		}
		
		if(button_id == Buttons.OnlineHelp)
		{
			// otwarcie przeglądarki
			Application.OpenURL("http://www.studio.example/Pottery/onlinehelp/");
		}
		
		if(button_id == Buttons.MoreGames)
		{
			// otwarcie przeglądarki
			if(SaveGame.instance.Demo)
			{
				// The page opened depends on SaveGame's demo flag; the achievement is only
				// submitted outside demo mode.
				Application.OpenURL("http://www.studio.example/redirect/id_Pottery_iPhone_lite_more.html");
			}
			else
			{
                Application.OpenURL("http://www.studio.example/redirect/id_pottery_android_market.html");	
			}
			
			
			if(!SaveGame.instance.Demo)
			{
				GameCenterObject.instance.SubmitAchievement("LCP_S02");
			}
		}

		if(button_id == Buttons.AdresWWW)
		{
			// otwarcie przeglądarki
			Application.OpenURL("http://www.studio.example");
		}
		
		if(button_id == Buttons.LanguageMenuButton)
		{
			// klik w język otwarcie
			TextManager.instance.toggle();
		}
		
		if(button_id == Buttons.LanguageButton1 )
		{
			// wyłączamy się z THA menu
			TextManager.instance.buttonClick(1);
		}
		
		if(button_id == Buttons.LanguageButton2 )
		{
			// wyłączamy się z THA menu
			TextManager.instance.buttonClick(2);
		}
		
		if(button_id == Buttons.LanguageButton3 )
		{
			// wyłączamy się z THA menu
			TextManager.instance.buttonClick(3);
		}
		
		if(button_id == Buttons.LanguageButton4 )
		{
			// wyłączamy się z THA menu
			TextManager.instance.buttonClick(4);
		}
		
		if(button_id == Buttons.LanguageButton5 )
		{
			// wyłączamy się z THA menu
			TextManager.instance.buttonClick(5);
		}
		
		if(button_id == Buttons.LanguageButton6 )
		{
			// wyłączamy się z THA menu
			TextManager.instance.buttonClick(6);
		}		
		
		if(button_id == Buttons.LanguageButton7 )
		{
			// wyłączamy się z THA menu
			TextManager.instance.buttonClick(7);
		}
		
		if(button_id == Buttons.LanguageButton8 )
		{
			// wyłączamy się z THA menu
			TextManager.instance.buttonClick(8);
		}				
	}
	
	public void HandleBurning(Buttons button_id)
	{
		if(button_id == Buttons.BurnDone)
		{
			// If FarbyNo and WzorkiNo are both 0, painting is skipped and DzbanekIsReady opens the
			// photo page. If either is nonzero, painting opens and the create state becomes 2, so
			// a later Create from the main menu also leads to painting.
			if(SaveGame.FarbyNo != 0 || SaveGame.WzorkiNo != 0)
			{
				SwithTo(PaintingPage, Themes.Malowanie, false);
				SaveGame.setCreateState(2);
				Picker.instance.ActivateMode(ToolMode.Malowanie);
				OrderPrev.ActivateOrder();
			}
			else {
				DzbanekIsReady();
			}
		}
	}
	
	public void HandleOrderPreview(Buttons button_id)
	{
		// Back returns to the page for the current create state; states other than 1 and 2 leave
		// the page unchanged.
		if(button_id == Buttons.Back) {
			if(SaveGame.getCreateState() == 1){
				SwithTo(ModelingPage, Themes.NIC, false);
			}
			
			if(SaveGame.getCreateState() == 2){
				SwithTo(PaintingPage, Themes.NIC, false);
			}
		}
	}
	
	public void HandleEmailBox(Buttons button_id)
	{
		// The back key or MainMenu returns to the main menu; only otherwise are the other buttons
		// forwarded to the email box.
		if(button_id == Buttons.MainMenu || Input.GetKeyUp(KeyCode.Escape))
		{
			SwithTo(MainMenuPage, Themes.NIC, false);
		}
		else {
			if(button_id == Buttons.NextMail){
				EmailBox.BroadcastMessage("NextMail", SendMessageOptions.DontRequireReceiver);
			}
			
			if(button_id == Buttons.PrevMail){
				EmailBox.BroadcastMessage("PrevMail", SendMessageOptions.DontRequireReceiver);
			}
			
			if(button_id == Buttons.Yes){
				EmailBox.BroadcastMessage("SendOrder", SendMessageOptions.DontRequireReceiver);
			}
			
			if(button_id == Buttons.No){
				SwitchToCollection();
				// After SwitchToCollection, No also starts the camera's Wlot move directly.
				CameraControl.Wlot();
			}
		}
	}
	
	public void HandlePotteryPageSend(Buttons button_id)
	{
		if(button_id == Buttons.Yes){
			
			// Yes forwards SendToComunity to the send page and then returns to the collection;
			// SwitchUser logs out of Facebook first.
			ComunitySendPage.SendMessage("SendToComunity", SendMessageOptions.DontRequireReceiver);
			
			SwitchToCollection();
		}
		
		if(button_id == Buttons.No){
			SwitchToCollection();
		}	
        
        
        if (button_id == Buttons.SwitchUser) {
            Facebook.instance.Logout();
            SwitchToCollection();
        }
	}
	
	void HandlePhotoPage(Buttons button_id)
	{
	}
	
	void HandlePremiumContentPage(Buttons button_id)
	{
		// Any press on the premium page deactivates it, when assigned, and returns to the main
		// menu.
		if(premium_page)
		{
			premium_page.SetActive(false);
		}
		
		SwithTo(MainMenuPage, Themes.NIC, false);
	}

	public void DzbanekIsReady()
	{
		// powiadamiamy o virginii
		if(Picker.instance.isWholeBlack() && !SaveGame.instance.Demo)
		{
			GameCenterObject.instance.SubmitAchievement("LCP_S05");			
		}
		
		// powiadamiamy o cmyk
		if(Picker.instance.used3DifferentColors && !SaveGame.instance.Demo)
		{
			GameCenterObject.instance.SubmitAchievement("LCP_E03");			
		}
		
		SwithTo(PhotoPage, Themes.Photo, false);
		Picker.instance.ActivateMode(ToolMode.None);

		OrderPrev.DeactivateOrder();
	}
	
	public void SwitchToCollection()
	{
		// With zero saved pieces there is no collection to show, so the main menu opens with the
		// Gniecenie theme.
		if(SaveGame.instance.getSavedDzbaneksNo() > 0)
		{
			OrderPrev.UpdatePhoto();
			
			// wejście dla powrotu
			EnterCollectionMode(true);
			
			MenuSelector selektor = CollectionPage.GetComponentInChildren(typeof(MenuSelector)) as MenuSelector;
			
			// Wypełnienie komórek selektora
			SaveGame.instance.FillCollectionSelector(selektor);			
			
			// jeśli wchodzi w menu kolekcji to wtedy mamy pozycja obrazków po ostatnim
			// jeśli you wchodzi wychodząc z modelowania to menu kolekcji wchodzi na
			// jego aktualnym numerze
			// regulowane jeśli jest ustawiony $Prefs
			
			bool start_in_collection = PlayerPrefs.GetInt("Start In Collection", 0) != 1;
			
			// The selector opens on SaveGame's last collection id. The index it ends on is then
			// scheduled for loading, and the selector is handed to OrderPreview.
			selektor.manualSelectCollectionItem(SaveGame.instance.getLastCollectionID());
			SaveGame.instance.SheduleLoadCollectionDzban(selektor.getSelectionID());
			
			OrderPreview.instance.SetCollectionSelector(selektor);		
			
			// This is true when the pref is not 1, which gives a normal entry a full SwithTo.
			// During the DelayedStart launch path only onWlotStart runs, because that path drives
			// the transition itself.
			if(start_in_collection)
			{
				SwithTo(CollectionPage, Themes.Kolekcja, true);
			}
			else 
			{
				selektor.onWlotStart();
			}
		}
		else 
		{
			// jeśli nie ma wszystko
			SwithTo(MainMenuPage, Themes.Gniecenie, true);
		}
	}
	
	public void SwithTo(MenuPage next_menu, Themes next_theme, bool podmien)
	{
		// Ads are told the new page's id before anything else changes.
		iADs.instance.showOnPage(next_menu.IdentyfikatorMenu);
		
		menu_is_being_switched = true;
		next_menu_state = next_menu.IdentyfikatorMenu;
		// A theme other than NIC is switched through ThemeControl, passing podmien along, and the
		// camera jumps instantly later in onWylotEnd. With NIC the camera animates now: Wlot for
		// pages with DzbanekCentrum, Wylot otherwise.
		if(next_theme != Themes.NIC)
		{
			// potrzebny move
			instant_camera_move = true;
			ThemeControl.instance.SwithTheme(next_theme, podmien);
		}
		else
		{
			instant_camera_move = false;
			if(next_menu.DzbanekCentrum)
			{
				CameraControl.Wlot();
			}
			else
			{
				CameraControl.Wylot();
			}
		}
		
		// wyświetlenie globusa w menu kolekcji i modelowania
		// i ukrycie go
		if(next_menu == MainMenuPage || next_menu == CollectionPage || next_menu == PaintingPage)
			Globus.gameObject.SetActiveRecursively(true);
		else 
			Globus.gameObject.SetActiveRecursively(false);
		
		
		TargetMenu = next_menu;
		
		// Stopping first makes "Fade In" restart from its beginning even if a fade is already
		// playing.
		animation.Stop();
		animation.Play("Fade In");
		
		// Chowamy się
		AktywneMenu.BroadcastMessage("onWylot", SendMessageOptions.DontRequireReceiver);
	}
	
	/// <summary>
	/// Second step of a switch: it must follow SwithTo, because it relies on TargetMenu and
	/// instant_camera_move set there.
	/// </summary>
	public void onWylotEnd()
	{		
		animation.Stop();
		animation.Play("Fade Out");
		
		// przeniesienie kamery
		MoveGUICamera(TargetMenu);
		
		// The old page hears onWylotEnd only after the GUI camera has moved; the target then
		// receives onWlotStart.
		AktywneMenu.BroadcastMessage("onWylotEnd", SendMessageOptions.DontRequireReceiver);
		
		// pokaz
		TargetMenu.BroadcastMessage("onWlotStart", SendMessageOptions.DontRequireReceiver);
		
		
		if(instant_camera_move)
		{			
			if(TargetMenu.DzbanekCentrum)
			{
				CameraControl.WlotInstant();
			}
			else
			{
				CameraControl.WylotInstant();
			}
		}
	}
	
	/// <summary>
	/// Final step: the only place that clears menu_is_being_switched and updates menu_state, so
	/// input stays blocked until this runs.
	/// </summary>
	public void onWlotEnd()
	{
		AktywneMenu = TargetMenu;
		
		menu_is_being_switched = false;
		menu_state = AktywneMenu.IdentyfikatorMenu;
		
		// poinformowanie o o włączenia
		AktywneMenu.BroadcastMessage("onWlotEnd", SendMessageOptions.DontRequireReceiver);
	}
	
	public void setFade(float fade)
	{
		for(int i = 0; i != FadeMaterials.Length; i ++)
		{
			// Only alpha is replaced; each material keeps its RGB, and an empty array changes
			// nothing.
			Color color_buffer = FadeMaterials[i].GetColor("_Color");
			color_buffer.a = fade;
			FadeMaterials[i].SetColor("_Color", color_buffer);
		}
	}
	
	/// <summary>
	/// In the editor, selecting this object snaps the GUI camera to the active page.
	/// </summary>
	void OnDrawGizmosSelected()
	{
		if(AktywneMenu)
		{
			MoveGUICamera(AktywneMenu);
		}
	}
	
	/// <summary>
	/// Only x and y follow the page, and z is kept. For example, a handler at (0,0,-20) and a page
	/// at (10,5,0) give (10,5,-20).
	/// </summary>
	void MoveGUICamera(MenuPage target)
	{
		Vector3 position_buffer = GUICameraHandler.transform.position;
		position_buffer.x = target.transform.position.x;
		position_buffer.y = target.transform.position.y;
		GUICameraHandler.transform.position = position_buffer;
	}
}
