// Level 0, the main game's scene, built in code as Unity would load it from the scene file:
// the managers, the cameras, the pot rig and wheel, the GUI pages with their buttons and strips,
// every public field the scripts read set as the Inspector would have it. Art is blank.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class Level0
{
	const float Ortho = 3;                                       // GUI camera: 6 units high
	static readonly Vector3 GuiOrigin = new Vector3(1000, 0, 0); // far from the 3D scene
	static readonly Vector3 CameraCenter = new Vector3(0, 9.05f, -19.42f); // wlot: pot in the middle
	static readonly Vector3 CameraSide = new Vector3(3.4f, 9.05f, -19.42f); // wylot: pot on the left
	/// <summary>
	/// Build sets the GUI root and Page reads it.
	/// </summary>
	static Transform gui;
	/// <summary>
	/// This counts the pages built so far, and Page places each new page 20 units after the last.
	/// </summary>
	static int pages;

	public static void Build()
	{
		// The count is reset so a rebuilt level places its first page at x 0 again.
		pages = 0;

		// The inventory comes first, because the save and the picker are built from it.
		Inventory inv = Data.BuildInventory();
		Make.Save(inv, Host.Lite);
		// Platform is kept here for the two logos assigned to it further down.
		Platform platform = Make.Add<Platform>("Platform", null, Vector3.zero);

		// cameras: the main one first, then the GUI one
		GameObject pivot = Make.Obj("Camera Pivot", null, Vector3.zero);
		pivot.AddComponent<CameraPivotMove>();
		GameObject mc = Make.Obj("Main Camera", pivot.transform, CameraSide);
		mc.tag = "MainCamera";
		mc.transform.rotation = Quaternion.Euler(18.6f, 0, 0); // onto the pot's middle (0, 2.5, 0)
		Camera main = mc.AddComponent<Camera>();
		main.depth = 0;
		main.fieldOfView = 24;
		main.nearClipPlane = 0.3f;
		main.farClipPlane = 200;
		main.cullingMask = ~(1 << 10);                           // not the bake setup
		Make.Anim(mc);
		CameraMoveControl cameraControl = mc.AddComponent<CameraMoveControl>();
		// Wlot moves the camera from the side place to the centre over 1 s and fires WlotEnd at
		// its end; wylot does the reverse and fires WylotEnd.
		cameraControl.AnimacjaWlotu = CameraClip("wlot", CameraSide, CameraCenter, "WlotEnd");
		cameraControl.AnimacjaWylotu = CameraClip("wylot", CameraCenter, CameraSide, "WylotEnd");

		GameObject holder = Make.Obj("GUI Camera Holder", null, GuiOrigin);
		// The GUI camera sits 10 units before the GUI origin, well inside its 0.3 to 50 clip
		// range.
		Camera guiCamera = Make.Add<Camera>("GUI Camera", holder.transform, new Vector3(0, 0, -10));
		guiCamera.orthographic = true;
		guiCamera.orthographicSize = Ortho;
		guiCamera.depth = 1;
		guiCamera.nearClipPlane = 0.3f;
		guiCamera.farClipPlane = 50;
		// This camera clears only depth, so the GUI draws over the main camera's picture.
		guiCamera.clearFlags = CameraClearFlags.Depth;
		// This 40-unit quad sits 1 unit in front of the GUI camera. Its material is the single
		// fade material that the menu and TextManager receive below.
		Material fade = Make.Quad("Fade", holder.transform, new Vector3(0, 0, -9), 40, 40).renderer.sharedMaterial;

		// the wheel, the themes, the pot
		PotterWheel wheel = Make.Add<PotterWheel>("PotterWheel", null, new Vector3(0, -0.3f, 0));
		// The disk quad is turned to lie flat.
		Make.Quad("Disk", wheel.transform, Vector3.zero, 6, 6).transform.localRotation = Quaternion.Euler(90, 0, 0);
		GameObject globus = Make.Obj("Globus", null, new Vector3(0, -1, 0));
		// The globe's collider sits on layer 12 around the wheel's base.
		globus.AddComponent<BoxCollider>().size = new Vector3(8, 1.6f, 8);
		globus.layer = 12;
		WheelControl wheelControl = globus.AddComponent<WheelControl>();
		wheelControl.Wheel = wheel;
		ThemeControl themes = Make.Add<ThemeControl>("ThemeControl", null, Vector3.zero);
		string[] themeNames = Enum.GetNames(typeof(Themes));
		themes.Tematy = new GameObject[themeNames.Length - 1];   // NIC has none
		for (int i = 0; i != themes.Tematy.Length; i++)
		{
			themes.Tematy[i] = Make.Quad("Theme " + themeNames[i], themes.transform, new Vector3(0, 4, 12), 40, 20);
			// Only the Gniecenie theme starts active.
			themes.Tematy[i].active = i == (int)Themes.Gniecenie;
		}
		GameObject picker = Rig.BuildPicker(inv);
		Picker pk = picker.GetComponent<Picker>();
		// This runs only when the picker has a ZoomerGrab, which is then moved to the centre
		// camera place.
		if (pk.ZoomerGrab) pk.ZoomerGrab.transform.position = CameraCenter;

		// the GUI
		gui = Make.Obj("GUI", null, GuiOrigin).transform;
		// The order preview is built before the pages, under the GUI camera holder rather than
		// under GUI.
		OrderPreview order = BuildOrderPreview(holder.transform);

		// main menu
		MenuPage mainPage = Page("MainMenuPage", MenuState.MainMenu, false, false);
		// x 3.3 is past 3, so these buttons go into an aspect-placed side column. The game centre
		// pair at x 1.5 stays on the page itself.
		Dictionary<Buttons, GameObject> b = Column(mainPage, 3.3f, 2.5f, Buttons.Create, Buttons.YourCollection, Buttons.Shop,
			Buttons.EmailBox, Buttons.About, Buttons.PremiumContent, Buttons.PottryPage, Buttons.BuyFull, Buttons.QuitGame);
		Dictionary<Buttons, GameObject> gc = Column(mainPage, 1.5f, -2.5f, Buttons.GameCenter, Buttons.GameCenter_Achievements);
		// MainmenuPage gets, by id, the buttons made above.
		MainmenuPage mm = mainPage.gameObject.AddComponent<MainmenuPage>();
		mm.CreateButton = b[Buttons.Create];
		mm.PageButton = b[Buttons.PottryPage];
		mm.CollectionButton = b[Buttons.YourCollection];
		mm.ShopButton = b[Buttons.Shop];
		mm.BuyFull = b[Buttons.BuyFull];
		mm.PremiumContentButton = b[Buttons.PremiumContent];
		mm.ExitButton = b[Buttons.QuitGame];
		mm.GameCenterButton = gc[Buttons.GameCenter];
		mm.GameCenterAchievementsButton = gc[Buttons.GameCenter_Achievements];
		// The new-mail marker hangs on the mail button, to its left.
		mm.NewMail = Make.Quad("NewMail", b[Buttons.EmailBox].transform, new Vector3(-1.0f, 0.15f, -0.05f), 0.3f, 0.3f);
		mm.NewMail.AddComponent<FastGUITextureC>();
		mm.UnlockingPremiumContentQuest = 1;
		GameObject tip = Make.Pad("PageTutorial", b[Buttons.PottryPage].transform, new Vector3(-2.0f, 0, 0), 2.2f, 0.5f, 0);
		Make.Label("Label", tip.transform, new Vector3(0, 0, -0.05f), "ID_TUTORIAL_PAGE", null, 0.08f);
		tip.AddComponent<WlatujacyButton>().DlugoscWylotu = 1.5f;
		mm.PageTutorial = tip;
		mm.Buyfullversion = Make.Quad("Buyfullversion", mainPage.transform, new Vector3(0, 2.5f, -0.1f), 2.4f, 0.5f);
		Make.Label("Label", mm.Buyfullversion.transform, new Vector3(0, 0, -0.05f), "ID_BUY_FULL_VERSION", null, 0.1f);
		// The lite banner starts hidden together with all its children.
		mm.Buyfullversion.SetActiveRecursively(false);
		GameObject logo = Make.Obj("Logo", mainPage.transform, new Vector3(-3.6f, 2.6f, 0));
		logo.AddComponent<AutoResolutionGUI>().Root = mainPage.transform;
		// Both logos are built, and Platform receives each one.
		platform.potteryLogoFull = Make.Label("PotteryLogoFull", logo.transform, Vector3.zero, null, "Let's Create! Pottery", 0.1f).gameObject;
		platform.potterylogoDemo = Make.Label("PotteryLogoLite", logo.transform, Vector3.zero, null, "Let's Create! Pottery Lite", 0.1f).gameObject;

		// modeling
		MenuPage modeling = Page("ModelingPage", MenuState.Modeling, true, false);
		Column(modeling, -3.5f, 2.45f, Buttons.MainMenu, Buttons.Reset);
		Column(modeling, 3.5f, 2.45f, Buttons.Burn, Buttons.GlinkaSelector);
		Tutorial tutorial = Make.Add<Tutorial>("Tutorial", modeling.transform, new Vector3(0, -2.5f, 0));
		tutorial.Tutorial1 = Panel("Tutorial1", tutorial.transform, "ID_TUTORIAL_1");
		tutorial.Tutorial2 = Panel("Tutorial2", tutorial.transform, "ID_TUTORIAL_2");
		tutorial.Tutorial3 = Panel("Tutorial3", tutorial.transform, "ID_TUTORIAL_3");

		// painting
		MenuPage painting = Page("PaintingPage", MenuState.Painting, true, false);
		Column(painting, -3.5f, 2.45f, Buttons.MainMenu, Buttons.Reset);
		b = Column(painting, 3.5f, 2.45f, Buttons.Ready, Buttons.BrushesSelector, Buttons.ColorsSelector, Buttons.OrnametSelector);
		b[Buttons.OrnametSelector].AddComponent<Ornaments>();

		// items selector (clays, paints, patterns, ornaments)
		MenuPage items = Page("GUI-BrushSelector-iPhone", MenuState.ItemsSelector, true, false);
		BrushSelectorPage brushes = items.gameObject.AddComponent<BrushSelectorPage>();
		brushes.UndoButton = Column(items, -3.5f, 2.45f, Buttons.Undo)[Buttons.Undo];
		Column(items, 3.5f, 2.45f, Buttons.Create);
		// The category strip sits above and the item strip below, each with its own item prefab.
		brushes.CategorySelector = Strip("CategorySelector", items, 1.65f, Make.SelectorItem("CategoryItem", SelectorButtonMode.SelectMaterialCategory, ""), false);
		brushes.BrushSelector = Strip("BrushSelector", items, -2.35f, Make.SelectorItem("BrushItem", SelectorButtonMode.SelectMaterial, ""), false);

		// collection
		MenuPage collection = Page("CollectionPage", MenuState.Collection, true, true);
		CollectionPage cp = collection.gameObject.AddComponent<CollectionPage>();
		cp.MenuButton = Column(collection, -3.5f, 2.45f, Buttons.MainMenu)[Buttons.MainMenu];
		b = Column(collection, 3.5f, 2.45f, Buttons.Auction, Buttons.SellOrdered, Buttons.Gallery, Buttons.Email);
		cp.SellButton = b[Buttons.Auction];
		cp.GiftButton = b[Buttons.SellOrdered];
		cp.PhotoButton = b[Buttons.Gallery];
		cp.MailButton = b[Buttons.Email];
		// The share buttons sit in their own object, 0.2 up, as a side column.
		cp.ShareButton = Make.Obj("Share", collection.transform, new Vector3(0, 0.2f, 0));
		Column(cp.ShareButton.transform, 3.5f, 0, Buttons.FacebookFeed, Buttons.Comunity);
		cp.Tutorial = Make.Quad("Tutorial", collection.transform, new Vector3(1.2f, -0.1f, 0.05f), 2, 0.7f);
		Make.Anim(cp.Tutorial, Bob(cp.Tutorial));
		cp.TutorialText = Make.Label("TutorialText", collection.transform, new Vector3(1.2f, -0.1f, -0.05f), "ID_TUTORIAL_SHARE", null, 0.08f).gameObject;
		Make.Anim(cp.TutorialText, Bob(cp.TutorialText));
		// Of the strips built here, only the collection strip remembers its selection.
		Strip("CollectionSelector", collection, -2.35f, Make.SelectorItem("CollectionItem", SelectorButtonMode.CollectionItem, ""), true);

		// shop
		MenuPage shop = Page("ShopPage", MenuState.Shop, false, false);
		ShopPage sp = shop.gameObject.AddComponent<ShopPage>();
		Column(shop, -3.5f, 2.45f, Buttons.MainMenu);
		sp.BuyButton = Column(shop, 3.5f, 2.45f, Buttons.Buy)[Buttons.Buy];
		sp.Money = Make.Label("Money", shop.transform, new Vector3(0, 2.6f, 0), null, "{0}", 0.12f);
		sp.SelektorKategori = Strip("ShopCategorySelector", shop, 1.65f, Make.SelectorItem("ShopCategoryItem", SelectorButtonMode.SelectShopCategory, ""), false);
		sp.SelektorItemsow = Strip("ShopItemSelector", shop, -2.35f, Make.SelectorItem("ShopItem", SelectorButtonMode.SelectShopItem, "{0}"), false);

		// about: links and the languages
		MenuPage about = Page("AboutPage", MenuState.About, false, false);
		Column(about, -3.5f, 2.45f, Buttons.MainMenu);
		Column(about, 3.5f, 2.45f, Buttons.OnlineHelp, Buttons.MoreGames, Buttons.AdresWWW);
		Flag[] flags = new Flag[9];
		Transform mainFlagHolder = Make.Obj("MainFlag Holder", about.transform, new Vector3(3.5f, 0.6f, -0.1f)).transform;
		mainFlagHolder.localScale = Vector3.one * 0.07f;           // a flag is 10 units wide
		// x is Ortho/a minus 1. For an aspect (height/width) of 0.75 that is 3, and for 0.5625
		// about 4.33, so the flag stays 1 unit in from the right edge.
		Layout(mainFlagHolder.gameObject.AddComponent<IPadTransform>(), a => new Vector3((float)(Ortho / a) - 1, 0.6f, -0.1f));
		flags[0] = FlagButton("MainFlag", Buttons.LanguageMenuButton, LanguageID.English, mainFlagHolder, Vector3.zero);
		GameObject panel = Make.Obj("Languages", about.transform, Vector3.zero);
		// The language panel carries the Slider that TextManager receives below.
		Slider slider = panel.AddComponent<Slider>();
		Layout(panel.AddComponent<IPadTransform>(), a => new Vector3((float)(Ortho / a) + 0.6f, -0.4f, -0.1f));
		Transform flagHolder = Make.Obj("Flags", panel.transform, Vector3.zero).transform;
		flagHolder.localScale = Vector3.one * 0.07f;
		LanguageID[] languages = { LanguageID.French, LanguageID.German, LanguageID.Italian, LanguageID.Spanish,
			LanguageID.Japanese, LanguageID.SimplifiedChinese, LanguageID.Polish, LanguageID.Arabic };
		// The eight flags form two rows of four. Positions are divided by the holder's 0.07 scale,
		// so the spacing is 0.85 across and 0.75 down on the page; for example, i 6 lands at
		// column 1, row 1.
		for (int i = 1; i != 9; i++)
			flags[i] = FlagButton("LanguageButton" + i, Buttons.LanguageButton1 + (i - 1), languages[i - 1], flagHolder,
				new Vector3(((i - 1) % 4) * 0.85f, -((i - 1) / 4) * 0.75f, 0) / 0.07f);

		// burning
		MenuPage burnPage = Page("BurnPage", MenuState.Burn, true, false);
		Burn burn = burnPage.gameObject.AddComponent<Burn>();
		burn.labelText = Make.Label("Percent", burnPage.transform, new Vector3(0, -1.2f, -0.1f), null, "0", 0.15f);
		burn.ProgressBar = Make.Quad("ProgressBar", burnPage.transform, new Vector3(0, -2.2f, 0), 5, 0.3f);
		burn.ReadyObject = Make.Label("Ready", burnPage.transform, new Vector3(0, 2.4f, -0.1f), "ID_BTN_Ready", null, 0.12f).gameObject;
		burn.NormalFX = Emitters("NormalFX", burnPage.transform, true);
		burn.BurnFX = Emitters("BurnFX", burnPage.transform, false);
		burn.Texts = Make.Obj("Texts", burnPage.transform, new Vector3(0, -1.640715f, 0));
		Make.Label("Firing", burn.Texts.transform, new Vector3(-0.6f, 0.9f, -0.1f), "ID_BURN", null, 0.1f);
		// Over 5 s, Progress goes from 0 to 1.25. Ready fires at 4 s, DisableFireFX at 4.5 s and
		// EndBurning at 5 s.
		Make.Anim(burnPage.gameObject, Make.Clip("Progressbar", 5, typeof(Burn), new[] { ("Progress", 0f, 1.25f) },
			(4, "Ready"), (4.5f, "DisableFireFX"), (5, "EndBurning")));

		// auction
		MenuPage sell = Page("SellPage", MenuState.Auction, true, true);
		Make.Label("Sold", sell.transform, new Vector3(0, 2.0f, -0.1f), "ID_AUCTION", null, 0.12f);
		sell.gameObject.AddComponent<AuctionPage>().CenaText = Make.Label("Price", sell.transform, new Vector3(0, 1.5f, -0.1f), null, "{0}", 0.15f);
		Column(sell, 3.5f, 2.45f, Buttons.SellDone);

		// mail
		MenuPage emailBox = Page("EmailBox", MenuState.EmailBox, false, false);
		EmailPage ep = emailBox.gameObject.AddComponent<EmailPage>();
		ep.Picture = Make.Quad("Picture", emailBox.transform, new Vector3(-3.5f, 2.0f, 0), 1.5f, 1.5f);
		ep.From = Make.Label("From", emailBox.transform, new Vector3(-2.5f, 2.7f, -0.1f), null, "", 0.1f);
		ep.Topic = Make.Label("Topic", emailBox.transform, new Vector3(-2.5f, 2.3f, -0.1f), null, "", 0.1f);
		ep.Body = Make.Label("Body", emailBox.transform, new Vector3(-2.5f, 1.6f, -0.1f), null, "", 0.08f);
		ep.Reply = Make.Label("Reply", emailBox.transform, new Vector3(-2.5f, -1.6f, -0.1f), null, "", 0.08f);
		ep.MessageNumber = Make.Label("MessageNumber", emailBox.transform, new Vector3(0, -2.7f, -0.1f), null, "{0}/{1}", 0.1f);
		// Each slider gets a 7-wide collider, 3 high for the body and 1.1 high for the reply,
		// along with the text object it is given.
		ep.BodySlider = MailSlider("BodySlider", emailBox.transform, new Vector3(0.5f, 0.2f, 0.1f), 7, 3, ep.Body.gameObject);
		ep.ReplySlider = MailSlider("ReplySlider", emailBox.transform, new Vector3(0.5f, -2.0f, 0.1f), 7, 1.1f, ep.Reply.gameObject);
		ep.ExitButton = Column(emailBox, 3.5f, 2.45f, Buttons.MainMenu)[Buttons.MainMenu];
		ep.PrevButton = Column(emailBox, -3.5f, -2.6f, Buttons.PrevMail)[Buttons.PrevMail];
		ep.NextButton = Column(emailBox, 3.5f, -2.6f, Buttons.NextMail)[Buttons.NextMail];

		// the photo (level 1 loads when this page is in)
		MenuPage photo = Page("PhotoPage", MenuState.PhotoPage, true, true);
		photo.gameObject.AddComponent<PhotoShoot>();

		// community
		MenuPage community = Page("ComunitySendPage", MenuState.PotteryPageSend, false, false);
		ComunityPage cm = community.gameObject.AddComponent<ComunityPage>();
		cm.CommunityPanel = Make.Obj("Panel", community.transform, Vector3.zero);
		cm.Picture = Make.Quad("Picture", cm.CommunityPanel.transform, new Vector3(-1.5f, 0.3f, 0), 2.5f, 2.5f);
		cm.name = Make.Label("Name", cm.CommunityPanel.transform, new Vector3(-2.7f, -1.3f, -0.1f), null, "", 0.1f);
		Make.Label("Question", cm.CommunityPanel.transform, new Vector3(-2.7f, 2.2f, -0.1f), "ID_COMMUNITY", null, 0.1f);
		Column(cm.CommunityPanel.transform, 3.5f, 2.45f, Buttons.Yes, Buttons.No, Buttons.SwitchUser);

		// premium content
		MenuPage premium = Page("PremiumContentPage", MenuState.PremiumContent, false, false);
		PremiumContentScript pc = premium.gameObject.AddComponent<PremiumContentScript>();
		Column(premium, -3.5f, 2.45f, Buttons.MainMenu);
		Make.Label("Title", premium.transform, new Vector3(-3.5f, 1.8f, -0.1f), "ID_PREMIUM", null, 0.1f);
		pc.mSlider = Make.Obj("Slider", premium.transform, new Vector3(1, 0, 0));
		pc.mSlider.AddComponent<BoxCollider>().size = new Vector3(5, 6, 0.1f);
		// One store banner is made per product id, and each is labelled with that id.
		string[] products = { "pottery.premium.patterns", "pottery.premium.paints", "pottery.premium.ornaments" };
		pc.mItemy = new GameObject[products.Length];
		pc.mBaners = new StoreItem[0];                             // a serialized array is never null
		for (int i = 0; i != products.Length; i++)
		{
			pc.mItemy[i] = Make.Prefab("Banner " + products[i], 4.5f, 1.8f, 0);
			pc.mItemy[i].AddComponent<StoreItem>().mGoogleStoreProductID = products[i];
			Make.Label("Label", pc.mItemy[i].transform, new Vector3(0, 0, -0.05f), null, products[i], 0.1f);
		}

		// the managers
		TextManager tm = Make.Add<TextManager>("TextManager", null, Vector3.zero);  // after the flags: their Start first
		tm.slider = slider;
		tm.buttonsPics = flags;
		// Both GUI roots are handed to TextManager.
		tm.guiPaths = new GameObject[] { gui.gameObject, holder };
		// One blank font fills every language slot.
		tm.CS_FONT = tm.JP_FONT = tm.AR_FONT = tm.UN_FONT = tm.CS_MAIL_FONT = tm.JP_MAIL_FONT = new Font();
		tm.CS_MAT = Make.Blank(); tm.JP_MAT = Make.Blank(); tm.AR_MAT = Make.Blank(); tm.UN_MAT = Make.Blank();
		tm.CS_MAIL_MAT = Make.Blank(); tm.JP_MAIL_MAT = Make.Blank();
		tm.CS_MAIL_SCR_MAT = Make.Blank(); tm.JP_MAIL_SCR_MAT = Make.Blank(); tm.AR_SCR_MAT = Make.Blank(); tm.UN_SCR_MAT = Make.Blank();
		tm.mFadeMaterial = fade;
		tm.ImportLocalization();                                   // "Import Languages", as the saved scene holds the tables
		tm.lines = tm.locEN;                                       // and the English table the editor's labels show
		// Labels that are still empty get their English text by textID. Inactive children are
		// included, so hidden pages are filled too.
		foreach (Transform root in new[] { gui, holder.transform })
			foreach (TextSettings s in root.GetComponentsInChildren<TextSettings>(true))
				if (s.GetComponent<TextMesh>().text == "") s.GetComponent<TextMesh>().text = tm.GetStringByID(s.textID);

		GameObject gm = Make.Obj("GameMenu", null, Vector3.zero);
		// Each clip runs for 0.4 s, driving GameMenu's Fade from 0 to 1 or back, and calls
		// onWylotEnd or onWlotEnd at its end.
		Make.Anim(gm,
			Make.Clip("Fade In", 0.4f, typeof(GameMenu), new[] { ("Fade", 0f, 1f) }, (0.4f, "onWylotEnd")),
			Make.Clip("Fade Out", 0.4f, typeof(GameMenu), new[] { ("Fade", 1f, 0f) }, (0.4f, "onWlotEnd")));
		GameMenu menu = gm.AddComponent<GameMenu>();
		menu.MainMenuPage = mainPage;
		menu.ModelingPage = modeling;
		menu.PaintingPage = painting;
		menu.CollectionPage = collection;
		menu.ShopPage = shop;
		menu.ItemsSelector = items;
		menu.AboutPage = about;
		menu.BurnPage = burnPage;
		menu.SellPage = sell;
		menu.EmailBox = emailBox;
		menu.PhotoPage = photo;
		menu.ComunitySendPage = community;
		menu.PremiumContentPage = premium;
		menu.OrderPrev = order;
		// The main menu is the active page at start.
		menu.AktywneMenu = mainPage;
		menu.CameraControl = cameraControl;
		menu.GUICameraHandler = holder;
		menu.GUICamera = guiCamera;
		menu.MainCamera = main;
		menu.Globus = wheelControl;
		menu.collection_page = cp;
		menu.community_page = cm;
		menu.premium_page = pc;
		menu.DynamicFadeMaterial1 = fade;
		menu.FadeMaterials = new Material[] { fade };
		menu.MailTopic = Data.MailTopic();
		menu.MailText_Android = Data.MailText();

		Console console = Make.Add<Console>("Console", null, Vector3.zero);
		GameCenterObject gameCenter = Make.Add<GameCenterObject>("GameCenterObject", null, Vector3.zero);
		// The console gets the game centre object made on the line before.
		console.gamecenter = gameCenter;
		Make.Add<Facebook>("Facebook", null, Vector3.zero);
		Make.Add<iADs>("iADs", null, Vector3.zero);
		TextMesh fps = Make.Label("FrameRateManager", holder.transform, new Vector3(-4.2f, -2.85f, -1), null, "", 0.06f);
		// The FPS label stays 0.3 units in from the left edge at every aspect.
		Layout(fps.gameObject.AddComponent<IPadTransform>(), a => new Vector3(0.3f - (float)(Ortho / a), -2.85f, -1));
		fps.gameObject.AddComponent<FrameRateManager>().Block = false; // no busy wait on a stepped clock
		Make.EndPrefabs();
	}

	/// A page under "GUI", each at its own place so the GUI camera sees one at a time.
	static MenuPage Page(string name, MenuState state, bool center, bool noSave)
	{
		// Post-increment puts the first page at x 0 and the next at 20, and so on, all relative to
		// GUI's origin.
		MenuPage p = Make.Add<MenuPage>(name, gui, new Vector3(20 * pages++, 0, 0));
		p.IdentyfikatorMenu = state;
		p.DzbanekCentrum = center;
		p.NieZapisujDzbanka = noSave;
		return p;
	}

	static Dictionary<Buttons, GameObject> Column(Component parent, float x, float y, params Buttons[] ids)
	{
		Dictionary<Buttons, GameObject> d = new Dictionary<Buttons, GameObject>();
		Transform column = parent.transform;
		if (Mathf.Abs(x) > 3)
		{
			// a side column keeps its distance to the screen's edge on every aspect
			float margin = 4.5f - Mathf.Abs(x), side = Mathf.Sign(x);
			column = Make.Obj("Column", parent.transform, Vector3.zero).transform;
			Layout(column.gameObject.AddComponent<IPadTransform>(), a => new Vector3(side * ((float)(Ortho / a) - margin), 0, 0));
			// The buttons then sit at the column's own x 0.
			x = 0;
		}
		foreach (Buttons id in ids)
		{
			d[id] = Make.Button(id, column, new Vector3(x, y, -0.1f));
			// Each following button goes 0.6 below the last.
			y -= 0.6f;
		}
		return d;
	}

	/// A draggable strip: the MenuSelector's own collider is the drag area; items go into ItemsFolder.
	static MenuSelector Strip(string name, MenuPage page, float y, GameObject prefab, bool remember)
	{
		GameObject g = Make.Obj(name, page.transform, new Vector3(0, y, 0));
		// The drag area spans 10.8 units, 1.8 times the 6-unit view height, and is 1.1 high.
		g.AddComponent<BoxCollider>().size = new Vector3(2 * Ortho * 1.8f, 1.1f, 0.1f);
		MenuSelector s = g.AddComponent<MenuSelector>();
		s.ItemsFolder = Make.Obj("Items", g.transform, new Vector3(0, 0, -0.1f));
		s.ItemPrefab = prefab;
		s.Czulosc = 0.3f;
		s.PamietajSelekcje = remember;
		return s;
	}

	static GameObject Panel(string name, Transform parent, string textID)
	{
		// Each panel is a 4 by 0.5 quad with its text label just in front.
		GameObject g = Make.Quad(name, parent, Vector3.zero, 4, 0.5f);
		Make.Label("Label", g.transform, new Vector3(0, 0, -0.05f), textID, null, 0.08f);
		return g;
	}

	static AnimationClip Bob(GameObject g)
	{
		float y = g.transform.localPosition.y;
		// The clip rises 0.15 from the current height over 1 s.
		return Make.Clip("Bob", 1, typeof(Transform), new[] { ("localPosition.y", y, y + 0.15f) });
	}

	static AnimationClip CameraClip(string name, Vector3 from, Vector3 to, string end)
	{
		// The clip moves all three position axes over 1 s and fires the end event at 1 s.
		return Make.Clip(name, 1, typeof(Transform), new[] {
			("localPosition.x", from.x, to.x), ("localPosition.y", from.y, to.y), ("localPosition.z", from.z, to.z) }, (1, end));
	}

	static Flag FlagButton(string name, Buttons id, LanguageID language, Transform parent, Vector3 pos)
	{
		GameObject g = Make.Obj(name, parent, pos);
		// Scale 0.7 times the holder's 0.07 makes the 10-unit collider about 0.49 units across.
		g.transform.localScale = Vector3.one * 0.7f;
		g.AddComponent<MeshFilter>();
		g.AddComponent<MeshRenderer>().sharedMaterial = Make.Blank();
		g.AddComponent<BoxCollider>().size = new Vector3(10, 10, 1);
		// The flag goes on layer 9, with a Button and a Flag that carry the language and the
		// button's name.
		g.layer = 9;
		g.AddComponent<Button>().ButtonID = id;
		Flag f = g.AddComponent<Flag>();
		f.mLanguage = language;
		f.mNewLanguage = language;
		f.mButtonName = name;
		return f;
	}

	/// Sets every aspect slot of an IPadTransform (as the Inspector holds them): position by the
	/// picked aspect (height / width), the scale it has.
	static void Layout(IPadTransform t, Func<double, Vector3> position)
	{
		// The loop goes through every public field of type IPadTransform.Data. The aspect comes
		// from the last two underscore-separated parts of the field's name, so a name ending in
		// "_0_75" gives 0.75.
		foreach (FieldInfo f in typeof(IPadTransform).GetFields())
		{
			if (f.FieldType != typeof(IPadTransform.Data)) continue;
			string[] parts = f.Name.Split('_');
			double aspect = double.Parse(parts[parts.Length - 2] + "." + parts[parts.Length - 1], System.Globalization.CultureInfo.InvariantCulture);
			IPadTransform.Data d = new IPadTransform.Data();
			d.origPosition = position(aspect);
			// The scale is taken as it is now, so a holder's scale must be set before Layout is
			// called.
			d.origScale = t.transform.localScale;
			f.SetValue(t, d);
		}
		// first_time is set, and the current place becomes the one for aspect 0.67.
		t.first_time = true;
		t.transform.localPosition = position(0.67);
	}

	static GameObject Emitters(string name, Transform parent, bool emit)
	{
		GameObject g = Make.Obj(name, parent, new Vector3(0, 0.5f, 0.2f));
		for (int i = 0; i != 2; i++)
			Make.Add<ParticleEmitter>("Emitter" + i, g.transform, new Vector3(i * 2 - 1, 0, 0)).emit = emit;
		return g;
	}

	static EmailSlider MailSlider(string name, Transform parent, Vector3 pos, float w, float h, GameObject text)
	{
		GameObject g = Make.Obj(name, parent, pos);
		g.AddComponent<BoxCollider>().size = new Vector3(w, h, 0.1f);
		EmailSlider s = g.AddComponent<EmailSlider>();
		s.Slider = text;
		s.Czulosc = 0.3f;
		return s;
	}

	/// The order panel rides on the GUI camera holder, so it shows over whichever page is on. The frame
	/// stands at mid height: its Send button, which OrderPreview puts 1.6 above it (1.9 with the photo
	/// big), stays below the pages' top corner buttons and the tester console's button, and the frame,
	/// dragged 2 down at most, stays on the screen.
	static OrderPreview BuildOrderPreview(Transform holder)
	{
		GameObject g = Make.Obj("OrderPreview", holder, new Vector3(0, 0, -1));
		OrderPreview o = g.AddComponent<OrderPreview>();
		GameObject anchor = Make.Obj("Left Edge", g.transform, Vector3.zero);
		// The anchor's x is 4.5 minus the half width, for example 0.5 at aspect 0.75. The frame at
		// -4.2 from it therefore stays 0.3 inside the left edge at every aspect.
		Layout(anchor.AddComponent<IPadTransform>(), a => new Vector3(4.5f - (float)(Ortho / a), 0, 0));
		o.PhotoFrame = Make.Quad("PhotoFrame", anchor.transform, new Vector3(-4.2f, 0, 0), 1.4f, 1.6f);
		o.Photo = Make.Quad("Photo", o.PhotoFrame.transform, new Vector3(0, 0.1f, -0.05f), 0.6f, 0.6f);
		o.Slider = Make.Obj("Slider", o.PhotoFrame.transform, new Vector3(0, 0, -0.1f));
		// The drag collider matches the frame's 1.4 by 1.6 size.
		o.Slider.AddComponent<BoxCollider>().size = new Vector3(1.4f, 1.6f, 0.1f);
		o.SendButton = Make.Button(Buttons.SellOrdered, o.PhotoFrame.transform, new Vector3(0.33f, 1.6f, -0.1f));
		o.Podobienstwo = Make.Label("Podobienstwo", o.PhotoFrame.transform, new Vector3(0, -0.9f, -0.1f), null, "", 0.06f);
		o.GwiazdkiKsztaltu = Stars("Shape", o.PhotoFrame.transform, -0.55f, "ID_SHAPE");
		// Shape stars sit at -0.55 and paint stars at -0.72, below the photo.
		o.GwiazdkiZnaczkow = Stars("Paint", o.PhotoFrame.transform, -0.72f, "ID_PAINT");
		o.ProgressBarBox = Make.Quad("ProgressBarBox", g.transform, new Vector3(0, 0, 0), 5, 0.8f);
		Make.Label("Sending", o.ProgressBarBox.transform, new Vector3(-2.3f, 0.25f, -0.05f), "ID_MAIL_SENDING", null, 0.08f);
		o.ProgressBar = Make.Quad("ProgressBar", o.ProgressBarBox.transform, new Vector3(0, -0.1f, -0.05f), 4.6f, 0.3f);
		// Progress runs from 0 to 1 over 3 s, and then OrderSent fires.
		Make.Anim(g, Make.Clip("ProgressbarMail", 3, typeof(OrderPreview), new[] { ("Progress", 0f, 1f) }, (3, "OrderSent")));
		return o;
	}

	static GameObject[] Stars(string name, Transform parent, float y, string textID)
	{
		// A caption comes first, then five star labels 0.12 apart starting at x 0.1.
		Make.Label(name, parent, new Vector3(-0.65f, y, -0.1f), textID, null, 0.05f);
		GameObject[] stars = new GameObject[5];
		for (int i = 0; i != 5; i++)
			stars[i] = Make.Label(name + "Star" + (i + 1), parent, new Vector3(0.1f + i * 0.12f, y, -0.1f), null, "*", 0.05f).gameObject;
		return stars;
	}
}
