// The rules the jobs rest on, each checked in a fresh world started as the game starts (Host.Start):
// mail wrapping, the mail list, aspect picking, PNG CRCs, the order's stars, the shop's filters,
// a pot saved and loaded back, the undo history's length and the string tables.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

public class RulesTests
{
	/// Email.Parser: a line longer than MaxLineLength is cut at its last space within the limit (the
	/// space dropped), a space right at the limit is dropped, a word longer than a line is cut at the
	/// limit; sender and topic stay whole; {0} is the order's money.
	[Fact]
	public void MailWrapsAtTheLastSpaceOrAtTheLimit()
	{
		TestWorld.Start();
		TextManager.instance.SelectLanguage(LanguageID.English);
		int n = TextManager.instance.MaxLineLength;
		Assert.Equal(43, n);
		Email mail = Array.Find(MailBox.instance.Mails, e => e.KasaZaZamowienie > 0);   // an order
		string a = new string('a', n), b = new string('b', 10), longLine = a + " " + b;

		// a line of exactly the limit stays whole
		Assert.Equal(a + "\n", mail.Parser(a, false));
		// the character at the limit is a space: cut there, the space is dropped
		Assert.Equal(a + "\n" + b + "\n", mail.Parser(longLine, false));
		// cut at the last space within the limit: "nine" would cross it, so it starts the next line
		Assert.Equal("one two three four five six seven eight\nnine ten eleven twelve\n",
			mail.Parser("one two three four five six seven eight nine ten eleven twelve", false));
		// a word longer than a line is cut at the limit, as many times as it takes
		Assert.Equal(a + "\n" + a + "\naaaaa\n", mail.Parser(new string('a', 2 * n + 5), false));
		Assert.Equal(a + "\naaa " + b + "\n", mail.Parser(new string('a', n + 3) + " " + b, false));
		// every line is wrapped on its own, empty lines kept
		Assert.Equal("x\n" + a + "\n" + b + "\n\ny\n", mail.Parser("x\n" + longLine + "\n\ny", false));
		// sender and topic (the first two lines) are never cut when checkFromTopic is set
		Assert.Equal(longLine + "\n" + longLine + "\n" + a + "\n" + b + "\n",
			mail.Parser(longLine + "\n" + longLine + "\n" + longLine, true));
		// {0} is the money the order pays
		Assert.Equal("We pay " + mail.KasaZaZamowienie + "$ for it.\n", mail.Parser("We pay {0}$ for it.", false));
	}

	/// MailBox: the list of display positions ("0,3,1,") built from the unlocked mails in array order
	/// when empty, AddMail appending, InsertAfterCurrentMail putting a mail right after position
	/// MaxMail, getMail mapping a position to a mail; unknown names change nothing.
	[Fact]
	public void MailListAddsInsertsAndMapsPositions()
	{
		TestWorld.Start();
		MailBox box = MailBox.instance;
		Email[] m = box.Mails;
		Assert.Equal(6, m.Length);

		// an empty list is rebuilt from the unlocked mails only, in array order
		PlayerPrefs.SetString("UnlockedEmails", "");
		MailBox.MailsNo = 0;
		for (int i = 0; i < m.Length; i++)
		{
			PlayerPrefs.DeleteKey(m[i].name);
			m[i].Unlocked = i == 0 || i == 2;
		}
		Assert.Equal(2, box.getMailsNo());
		Assert.Equal("0,2,", PlayerPrefs.GetString("UnlockedEmails"));
		Assert.Same(m[2], box.getMail(1));

		// AddMail appends and unlocks for good (its name in PlayerPrefs)
		box.AddMail(m[3].name);
		Assert.Equal("0,2,3,", PlayerPrefs.GetString("UnlockedEmails"));
		Assert.Equal(3, MailBox.MailsNo);
		Assert.True(m[3].Unlocked);
		Assert.Equal(1, PlayerPrefs.GetInt(m[3].name, 0));

		// InsertAfterCurrentMail: right after position MaxMail, so it is the next mail
		SaveGame.MaxMail = 0;
		box.InsertAfterCurrentMail(m[1].name);
		Assert.Equal("0,1,2,3,", PlayerPrefs.GetString("UnlockedEmails"));
		Assert.Equal(4, MailBox.MailsNo);
		Assert.True(m[1].Unlocked);
		SaveGame.MaxMail = 3;
		box.InsertAfterCurrentMail(m[0].name);
		Assert.Equal("0,1,2,3,0,", PlayerPrefs.GetString("UnlockedEmails"));
		SaveGame.MaxMail = 1;
		box.InsertAfterCurrentMail(m[3].name);
		Assert.Equal("0,1,3,2,3,0,", PlayerPrefs.GetString("UnlockedEmails"));
		Assert.Equal(6, MailBox.MailsNo);

		// positions map to mails; the current mail is the one at MaxMail
		Email[] expected = { m[0], m[1], m[3], m[2], m[3], m[0] };
		for (int i = 0; i < expected.Length; i++)
			Assert.Same(expected[i], box.getMail(i));
		SaveGame.MaxMail = 2;
		Assert.Same(m[3], box.getCurrentMail());

		// unknown names change nothing
		box.AddMail("Mail_Nobody");
		box.InsertAfterCurrentMail("Mail_Nobody");
		Assert.Equal("0,1,3,2,3,0,", PlayerPrefs.GetString("UnlockedEmails"));
		Assert.Equal(6, MailBox.MailsNo);
	}

	/// Platform: height over width rounded to two places, snapped to the nearer neighbouring mode,
	/// ties to the lower; above the last mode gives 1.78, below the first keeps the rounded value.
	[Fact]
	public void AspectSnapsToTheNearerModeAndKeepsItsEnds()
	{
		TestWorld.Start();
		Assert.Equal(0.67, Platform.PickedAspect);                 // the default 960 x 640
		var cases = new (int w, int h, double picked)[]
		{
			(640, 960, 1.50),   // a mode itself
			(1000, 610, 0.62),  // 0.61: nearer 0.62 than 0.5875
			(1000, 600, 0.5875),// 0.60: nearer 0.5875 than 0.62
			(1000, 574, 0.56),  // 0.57: nearer 0.56
			(1000, 710, 0.67),  // 0.71: halfway between 0.67 and 0.75, the lower
			(1000, 1040, 0.75), // 1.04: halfway between 0.75 and 1.33, the lower
			(1000, 1550, 1.50), // 1.55: halfway between 1.50 and 1.60, the lower
			(1000, 1750, 1.78), // 1.75: nearer 1.78 than 1.71
			(1000, 1780, 1.78), // the last mode
			(720, 1600, 1.78),  // 2.22: above every mode
			(1000, 500, 0.50),  // below every mode: the rounded value
			(1000, 333, 0.33),
		};
		foreach (var c in cases)
		{
			Host.Run("screen " + c.w + " " + c.h);
			Assert.True(c.picked == Platform.PickedAspect, c.w + "x" + c.h + ": expected " + c.picked + ", picked " + Platform.PickedAspect);
		}
	}

	/// PNG.correctCRCsInPNG: every chunk's CRC (over type and data) is rewritten in place, walking the
	/// chunks by their lengths; the data is left alone.
	[Fact]
	public void PngCrcsAreRewrittenForEveryChunk()
	{
		TestWorld.Start();
		Texture2D tex = new Texture2D(7, 5, TextureFormat.ARGB32, false);
		for (int y = 0; y < 5; y++)
			for (int x = 0; x < 7; x++)
				tex.SetPixel(x, y, new Color(x / 7f, y / 5f, (x + y) % 2, 1));
		tex.Apply();
		byte[] good = tex.EncodeToPNG();
		// the well-known CRC of the empty IEND chunk closes the file
		Assert.Equal(new byte[] { 0xAE, 0x42, 0x60, 0x82 }, good[^4..]);

		// spoil every chunk's CRC, as the encoder on the phone could
		byte[] png = (byte[])good.Clone();
		int chunks = 0;
		for (int at = 8; at < png.Length; chunks++)
		{
			int len = png[at] << 24 | png[at + 1] << 16 | png[at + 2] << 8 | png[at + 3];
			for (int k = 0; k < 4; k++) png[at + 8 + len + k] ^= 0x5A;
			at += 12 + len;
		}
		Assert.True(chunks >= 3);
		PNG.correctCRCsInPNG(png);
		Assert.Equal(good, png);

		// IDEncodeToPNG gives the encoded texture with its CRCs right
		Assert.Equal(good, PNG.IDEncodeToPNG(tex));
	}

	/// OrderPreview's stars: shape lights one star at each of 50, 60, 70, 80, 90 (the height
	/// difference counting half), paint at 35, 50, 65, 80, 90; a pot not on ornament 1000 gets no
	/// shape stars however close its shape.
	[Fact]
	public void OrderStarsFollowTheirThresholds()
	{
		TestWorld.Start();
		OrderPreview order = OrderPreview.instance;
		Picker pk = Picker.instance;
		for (int i = 0; i < MailBox.instance.getMailsNo(); i++)    // the order mail, with its pot
			if (MailBox.instance.getMail(i).isPhoto) { SaveGame.MaxMail = i; break; }
		order.UpdatePhoto();
		DzbanekSave ordered = (DzbanekSave)SaveGame.GetObject("mail_save", typeof(DzbanekSave));
		Assert.NotNull(ordered);
		for (int i = 0; i < 8; i++)
			pk.PunktyKontrolne[i].localScale = ordered.Skale[i];

		// shape: the same rings, the height off by d: 100 - 50 d percent
		foreach (int t in new[] { 50, 60, 70, 80, 90 })
		{
			float d = (100 - t) / 50f;
			pk.height_control = ordered.height + d - 0.002f;      // just above t
			order.UpdatePodobienswo();
			Assert.Equal((t - 40) / 10, Lit(order.GwiazdkiKsztaltu));
			pk.height_control = ordered.height + d + 0.002f;      // just below t
			order.UpdatePodobienswo();
			Assert.Equal((t - 50) / 10, Lit(order.GwiazdkiKsztaltu));
		}
		pk.height_control = ordered.height;
		order.UpdatePodobienswo();
		Assert.Equal(5, Lit(order.GwiazdkiKsztaltu));

		// another ornament: no shape score at all
		pk.getSave().ornament_id = 1001;
		order.UpdatePodobienswo();
		Assert.Equal(0, Lit(order.GwiazdkiKsztaltu));
		pk.getSave().ornament_id = 1000;
		order.UpdatePodobienswo();
		Assert.Equal(5, Lit(order.GwiazdkiKsztaltu));

		// paint: a score is a percentage that no public call sets exactly, so its star rule is
		// called with the scores on each side of every threshold
		MethodInfo paint = typeof(OrderPreview).GetMethod("UpdatePaintGwiazdki", BindingFlags.Instance | BindingFlags.NonPublic);
		int[] scores = { 0, 34, 35, 49, 50, 64, 65, 79, 80, 89, 90, 100 };
		int[] stars = { 0, 0, 1, 1, 2, 2, 3, 3, 4, 4, 5, 5 };
		for (int i = 0; i < scores.Length; i++)
		{
			paint.Invoke(order, new object[] { scores[i] });
			Assert.Equal(stars[i], Lit(order.GwiazdkiZnaczkow));
		}
		Assert.Equal(10, order.getStarsNo());                    // both rows full
	}

	static int Lit(GameObject[] stars)
	{
		int n = 0;
		for (int i = 0; i < stars.Length; i++)
		{
			if (stars[i].active) n++;
			else for (int k = i + 1; k < stars.Length; k++) Assert.False(stars[k].active, "stars light in order");
		}
		return n;
	}

	/// Inventory's shop filters: a category is listed, and an item offered, only while it is unlocked
	/// (by the Inspector or by its name in PlayerPrefs), not bought and priced above zero.
	[Fact]
	public void ShopOffersOnlyUnlockedUnboughtPricedItems()
	{
		TestWorld.Start();
		SaveGame.changeKapucha(500);
		PlayerPrefs.SetInt("ItemKupiony12", 1);                   // Paint_Green bought
		PlayerPrefs.SetInt("ItemKupiony21", 1);                   // all priced basic patterns bought
		PlayerPrefs.SetInt("ItemKupiony22", 1);
		Host.Run("wait 5");
		Host.Run("click Shop");
		ShopPage shop = (ShopPage)UnityEngine.Object.FindObjectOfType(typeof(ShopPage));

		// clays (Clay_White), paints (Paint_Yellow), greek (Pattern_Meander), shapes (amphora); not the
		// basic patterns (all bought), the hidden free one nor the empty favourites
		List<string> cats = new List<string>();
		foreach (GameObject g in Strip(shop.SelektorKategori))
			cats.Add(Item(g).Category.ToString());
		Assert.Equal(new[] { "Glinki", "Farby", "WzorkiGreek", "Ornaments" }, cats);

		Assert.Equal(new[] { 13 }, Offered(shop, ShopCategory.Farby));
		Assert.Equal(new[] { 30 }, Offered(shop, ShopCategory.WzorkiGreek));   // Pattern_Waves locked in the data
		Assert.Equal(new[] { 1001 }, Offered(shop, ShopCategory.Ornaments));
		// unlocked by its name in PlayerPrefs, as the game unlocks items
		PlayerPrefs.SetInt("Pattern_Waves", 1);
		Assert.Equal(new[] { 30, 31 }, Offered(shop, ShopCategory.WzorkiGreek));
	}

	static MenuSelectorItem Item(GameObject g) { return (MenuSelectorItem)g.GetComponent(typeof(MenuSelectorItem)); }

	static List<GameObject> Strip(MenuSelector s)
	{
		List<GameObject> l = new List<GameObject>();
		foreach (GameObject g in s.itemsy_selectora)
			if (g != null && g.active) l.Add(g);
		return l;
	}

	/// Taps the category in the shop's strip and returns the ids of the items listed.
	static int[] Offered(ShopPage shop, ShopCategory cat)
	{
		Tap(Strip(shop.SelektorKategori).Find(g => Item(g).Category == cat));
		List<int> ids = new List<int>();
		foreach (GameObject g in Strip(shop.SelektorItemsow))
			ids.Add(Item(g).material.id);
		return ids.ToArray();
	}

	/// SaveGame.SaveDzbanek + Picker.Load: the pot comes back with its height, rings, clay, ornament,
	/// the colour of every band and the patterns on their stripes; the saved pot carries no undo history.
	[Fact]
	public void PotSavedAndLoadedBackKeepsPaintAndPatterns()
	{
		TestWorld.Start();
		Picker pk = Picker.instance;
		Inventory inv = Inventory.instance;
		Texture2D colors = pk.TeksturaKolorow;
		pk.height_control = 0.55f;
		for (int i = 0; i < 8; i++)
			pk.PunktyKontrolne[i].localScale = new Vector3(0.6f + 0.2f * i, 1, 0.65f + 0.2f * i);
		pk.wybrana_glina = inv.getInventoryItemByID(1);           // Clay_White
		DzbanekSave save = pk.getSave();
		save.ornament_id = 1001;                                  // the amphora
		Band(colors, 3, Color.red);
		Band(colors, 4, new Color(0, 0, 1, 1));
		Band(colors, 31, new Color(0, 1, 0, 1));
		colors.Apply();
		Color[] painted = colors.GetPixels();
		// Pattern_Zigzag (two rows high) on stripes 5 and 6, Pattern_Stripes (one row) on 20
		save.save_wzorkow[5].material_id = 21; save.save_wzorkow[5].pasek_y = 0;
		save.save_wzorkow[6].material_id = 21; save.save_wzorkow[6].pasek_y = 1;
		save.save_wzorkow[20].material_id = 20; save.save_wzorkow[20].pasek_y = 0;
		save.historia_farby.Add(colors.GetPixels());

		SaveGame.instance.SaveDzbanek();
		Assert.Equal(1, SaveGame.getSaveID());
		DzbanekSave kept = (DzbanekSave)SaveGame.GetObject("Dzban0", typeof(DzbanekSave));
		Assert.Empty(kept.historia_farby);
		Assert.Empty(kept.historia_wzorkow);
		Assert.Equal(new Color(0, 0, 1, 1), kept.save_farby[4]);

		pk.Reset(true);                                           // a new random pot, paint cleared
		Assert.NotEqual(Color.red, colors.GetPixel(0, 6));
		pk.Load("Dzban0");

		Assert.Equal(0.55f, pk.height_control, 3);
		for (int i = 0; i < 8; i++)
			Assert.Equal(new Vector3(0.6f + 0.2f * i, 1, 0.65f + 0.2f * i), pk.PunktyKontrolne[i].localScale);
		Assert.Equal(1, pk.wybrana_glina.id);
		Materialy_Ornament amphora = (Materialy_Ornament)inv.getInventoryItemByID(1001).GetComponent(typeof(Materialy_Ornament));
		Assert.Same(amphora.Mesh, pk.MeshFilterDzbanka.sharedMesh);
		Assert.Equal(painted, colors.GetPixels());

		for (int i = 0; i < 32; i++)
		{
			Material mat = pk.Stripes[i].sharedMaterial;
			Texture t = mat.GetTexture("_MainTex");
			string expected = i == 5 || i == 6 ? "pattern_zigzag" : i == 20 ? "pattern_stripes" : null;
			Assert.True(expected == (t == null ? null : t.name), "stripe " + i + ": " + (t == null ? "none" : t.name));
		}
		// and the loaded pot's slots hold the same rows, for a later save or undo
		Assert.Equal(new[] { 21, 1 }, new[] { pk.getSave().save_wzorkow[6].material_id, pk.getSave().save_wzorkow[6].pasek_y });
		Assert.Equal(-1, pk.getSave().save_wzorkow[7].material_id);
	}

	static void Band(Texture2D tex, int band, Color c)
	{
		for (int x = 0; x < 8; x++)
		{
			tex.SetPixel(x, band * 2, c);
			tex.SetPixel(x, band * 2 + 1, c);
		}
	}

	/// Picker's undo histories keep the last 11 steps of each mode (a paint stroke on press, a
	/// pattern on release); Undo goes back through exactly those, and no further.
	[Fact]
	public void UndoHistoryKeepsTheLastElevenSteps()
	{
		TestWorld.Start();
		Picker pk = Picker.instance;
		SaveGame.FirstEmail = 1;                                  // a saved game: the first mail read,
		SaveGame.FarbyNo = 1;                                     // a paint and a pattern bought
		SaveGame.WzorkiNo = 1;
		Host.Run("wait 5");
		Host.Run("click Create");
		Host.Run("click Burn");
		Host.Run("wait 200");
		Assert.Equal(MenuState.Painting, GameMenu.instance.menu_state);

		// paint: 15 strokes, each records the colours before it
		Host.Run("click ColorsSelector");
		TapItem(10);                                              // Paint_Red
		Assert.Equal(10, pk.wybrany_material.id);
		List<Color[]> after = new List<Color[]> { pk.TeksturaKolorow.GetPixels() };
		for (int i = 1; i <= 15; i++)
		{
			Host.Run("tap 500 190");                              // on the pot's middle
			after.Add(pk.TeksturaKolorow.GetPixels());
			Assert.Equal(Math.Min(i, 11), pk.getSave().historia_farby.Count);
		}
		Assert.NotEqual(after[14], after[15]);
		for (int i = 1; i <= 11; i++)
		{
			Host.Run("click Undo");
			Assert.Equal(after[15 - i], pk.TeksturaKolorow.GetPixels());
		}
		Assert.Empty(pk.getSave().historia_farby);
		Host.Run("click Undo");                                   // nothing left (the button may be gone)
		Assert.Equal(after[4], pk.TeksturaKolorow.GetPixels());

		// patterns: 13 releases at rising points of the pot, each records the stripes before it
		Host.Run("click Create");
		Host.Run("click BrushesSelector");
		TapItem(20);                                              // Pattern_Stripes
		Assert.Equal(20, pk.wybrany_material.id);
		List<string> slots = new List<string> { Slots(pk) };
		for (int i = 1; i <= 13; i++)
		{
			Host.Run("tap 500 " + (145 + 4 * i));
			slots.Add(Slots(pk));
			Assert.Equal(Math.Min(i, 11), pk.getSave().historia_wzorkow.Count);
		}
		Assert.NotEqual(slots[2], slots[13]);
		for (int i = 1; i <= 12; i++)
			Host.Run("click Undo");
		Assert.Empty(pk.getSave().historia_wzorkow);
		Assert.Equal(slots[2], Slots(pk));
	}

	static string Slots(Picker pk)
	{
		string s = "";
		foreach (PasekWzorkow p in pk.getSave().save_wzorkow) s += p.material_id + "/" + p.pasek_y + " ";
		return s;
	}

	/// Taps the item with this id in whichever strip shows it.
	static void TapItem(int id)
	{
		foreach (MenuSelector s in UnityEngine.Object.FindObjectsOfType(typeof(MenuSelector)))
			if (s.itemsy_selectora != null)
				foreach (GameObject g in Strip(s))
					if (Item(g) != null && Item(g).material != null && Item(g).material.id == id && g.transform.position.y > -5000)
					{
						Tap(g);
						return;
					}
		Assert.Fail("no item " + id + " in a strip");
	}

	/// Taps a strip item where the GUI camera shows it.
	static void Tap(GameObject item)
	{
		Vector3 p = GameMenu.instance.GUICamera.WorldToScreenPoint(item.transform.position);
		Host.Run("tap " + (int)p.x + " " + (int)p.y);
	}

	/// TextManager.ParseLanguage: a CRLF text splits into lines without their line ends; the ids table
	/// and each language line up, so an id finds its string in the selected language. The game's own
	/// tables (Assets/_Teksty, read at the start) are CRLF between entries and all as long as the ids.
	[Fact]
	public void StringTablesSplitOnCrLf()
	{
		TestWorld.Start();
		TextManager tm = TextManager.instance;
		foreach (string[] table in new[] { tm.locEN, tm.locFR, tm.locDE, tm.locES, tm.locIT, tm.locJP, tm.locCS, tm.locPL, tm.locAR })
		{
			Assert.Equal(tm.locIDs.Length, table.Length);
			foreach (string line in table)                        // a mail's text keeps its own \n line breaks
				Assert.False(line.Contains('\r') || line.StartsWith("\n"), "a line end left in \"" + line + "\"");
		}
		foreach (string id in tm.locIDs)
			Assert.False(id.Contains('\r') || id.Contains('\n') || id != id.Trim(), "id \"" + id + "\"");

		tm.ParseLanguage("ID_A\r\nID_B\r\nID_C", LanguageID.LanguageIDs);
		tm.ParseLanguage("Alpha\r\n  Beta gamma\r\n", LanguageID.English);
		tm.ParseLanguage("Alfa\r\n\r\nGamma", LanguageID.Polish);
		Assert.Equal(new[] { "ID_A", "ID_B", "ID_C" }, tm.locIDs);
		Assert.Equal(new[] { "Alpha", "  Beta gamma", "" }, tm.locEN);     // only the \n goes
		Assert.Equal(new[] { "Alfa", "", "Gamma" }, tm.locPL);
		Assert.Null(tm.lines);                                    // only SelectLanguage sets it

		tm.SelectLanguage(LanguageID.English);
		Assert.Equal("  Beta gamma", tm.GetStringByID("ID_B"));
		tm.SelectLanguage(LanguageID.Polish);
		Assert.Equal("Gamma", tm.GetStringByID("ID_C"));
		Assert.Equal("NO TEXT!!!", tm.GetStringByID("ID_D"));
	}
}
