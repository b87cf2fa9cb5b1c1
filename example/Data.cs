// The game's data objects, set as the Inspector holds them in the scenes: the "Inventory" with its
// categories and items (clays, paints, patterns, shapes), the MailBox with its mails, and the Email
// share's text. Their art and strings are under Assets/ (Resources/_brushes, Resources/_emails,
// _Teksty); ids, names and prices here match those files.
using UnityEngine;

public static class Data
{
	/// The "Inventory" GameObject (every level): Kategorie in this order, the last the favourites.
	///   0 Glinki      ID_CAT_CLAYS      0 Clay_Red (free, DefaultGlina: a new pot's glinka_id), 1 Clay_White (80)
	///   1 Farby       ID_CAT_PAINTS     10 red, 11 blue (free), 12 green (30), 13 yellow (30)
	///   2 WzorkiBasic ID_CAT_BASIC      20 stripes (free), 21 zigzag (40), 22 dots (30)
	///   3 WzorkiGreek ID_CAT_GREEK      30 meander (60), 31 waves (50, locked until Unlock All or its pref)
	///   4 Ornaments   ID_CAT_ORNAMENTS  1000 plain pot (free), 1001 amphora (100)
	///   5 None        ID_CAT_SPECIAL    200 the empty pattern (hidden)
	///   6 All         ID_CAT_ALL        the favourites: none yet; choosing it lists every pattern
	/// Clays, paints and shapes have their own selectors, so they are Specjalna too: kept out of the
	/// painting page's pattern categories. The MailBox comes with it (Inventory.Start reads the
	/// current mail in every scene that has a SaveGame).
	public static Inventory BuildInventory()
	{
		GameObject g = new GameObject("Inventory");
		Inventory inv = g.AddComponent<Inventory>();
		Transform t = g.transform;

		Materialy clayRed = Clay(t, "Clay_Red", 0, 0, "clay_red");
		Materialy clayWhite = Clay(t, "Clay_White", 1, 80, "clay_white");
		inv.DefaultGlina = clayRed;
		Materialy waves = Pattern(t, "Pattern_Waves", 31, 50, "pattern_waves", 64, 48);
		waves.Unlocked = false;

		inv.Kategorie = new WzorekCategory[]
		{
			Category(ShopCategory.Glinki, "ID_CAT_CLAYS", true, "clay_white", clayRed, clayWhite),
			Category(ShopCategory.Farby, "ID_CAT_PAINTS", true, "paint_green",
				Paint(t, "Paint_Red", 10, 0, "paint_red"),
				Paint(t, "Paint_Blue", 11, 0, "paint_blue"),
				Paint(t, "Paint_Green", 12, 30, "paint_green"),
				Paint(t, "Paint_Yellow", 13, 30, "paint_yellow")),
			Category(ShopCategory.WzorkiBasic, "ID_CAT_BASIC", false, "pattern_zigzag",
				Pattern(t, "Pattern_Stripes", 20, 0, "pattern_stripes", 32, 16),
				Pattern(t, "Pattern_Zigzag", 21, 40, "pattern_zigzag", 32, 32),
				Pattern(t, "Pattern_Dots", 22, 30, "pattern_dots", 32, 16)),
			Category(ShopCategory.WzorkiGreek, "ID_CAT_GREEK", false, "pattern_meander",
				Pattern(t, "Pattern_Meander", 30, 60, "pattern_meander", 64, 32),
				waves),
			Category(ShopCategory.Ornaments, "ID_CAT_ORNAMENTS", true, "orn_amphora",
				Shape(t, "Ornament_Plain", 1000, 0, "orn_plain", new float[] { 1, 1, 1, 1, 1, 1, 1, 1 }),
				Shape(t, "Ornament_Amphora", 1001, 100, "orn_amphora", new float[] { 0.7f, 1.15f, 1.3f, 1.15f, 0.8f, 0.55f, 0.6f, 0.85f })),
			Category(ShopCategory.None, "ID_CAT_SPECIAL", true, null,
				Pattern(t, "Pattern_Empty", 200, 0, "pattern_empty", 16, 16)),
			Category(ShopCategory.All, "ID_CAT_ALL", false, null),
		};
		BuildMailBox(g);
		return inv;
	}

	static WzorekCategory Category(ShopCategory kategoria, string nazwa, bool specjalna, string icon, params Materialy[] lista)
	{
		WzorekCategory k = new WzorekCategory();
		k.Kategoria = kategoria;
		k.NazwaKategori = nazwa;
		k.Specjalna = specjalna;
		k.Icon = icon == null ? null : (Texture2D)Resources.Load("_brushes/" + icon);
		k.Lista = lista;
		return k;
	}

	static Materialy Item(Transform parent, string name, int id, int cena, string ikona, string tekstura)
	{
		GameObject g = new GameObject(name);
		g.transform.parent = parent;
		Materialy m = g.AddComponent<Materialy>();
		m.id = id;
		m.Cena = cena;
		m.IkonaSklepowaName = ikona;
		m.TeksturaName = tekstura;
		return m;
	}

	/// A clay: its texture (raw), the fired one and the bump map.
	static Materialy Clay(Transform parent, string name, int id, int cena, string tekstura)
	{
		Materialy m = Item(parent, name, id, cena, tekstura, tekstura);
		m.TeksturaBurnedName = new string[] { tekstura + "_burned" };
		m.TeksturaBump = new string[] { "clay_bump" };
		m.Specular = new Color(0.2f, 0.2f, 0.2f, 1);
		return m;
	}

	/// A paint: its swatch is its colour.
	static Materialy Paint(Transform parent, string name, int id, int cena, string tekstura)
	{
		Materialy m = Item(parent, name, id, cena, tekstura, tekstura);
		m.Farba = true;
		return m;
	}

	/// A pattern: TilingX and Height as "Update Size" sets them from its texture (width x height px).
	static Materialy Pattern(Transform parent, string name, int id, int cena, string tekstura, int width, int height)
	{
		Materialy m = Item(parent, name, id, cena, tekstura, tekstura);
		m.TilingX = 512f / width;
		m.Height = height / 16;
		return m;
	}

	/// A shape (ornament): its own lathe mesh on the pot rig's bones, and the seam Find Szew gives.
	static Materialy Shape(Transform parent, string name, int id, int cena, string ikona, float[] promienie)
	{
		Materialy m = Item(parent, name, id, cena, ikona, "");
		Materialy_Ornament o = m.gameObject.AddComponent<Materialy_Ornament>();
		o.Mesh = Rig.LatheMesh(name, promienie);
		o.Szew = Rig.Szew();
		return m;
	}

	/// The MailBox under the inventory, its mails as Email children; inventory.mailbox is set.
	///   Mails:     Mail_Welcome (waits on 1 sold pot), Mail_Order (order, 100$, 1 sent pot and an
	///              accepted reply), Mail_Sale, Mail_Market, Mail_Fair (each waits on 1 sold pot),
	///              Mail_Last.
	///   DemoMails: the same five, then Mail_DemoLast: the sixth brings the lite's Buyfullversion
	///              banner (MainmenuPage: MaxMail > 4).
	public static MailBox BuildMailBox(GameObject inventory)
	{
		GameObject g = new GameObject("MailBox");
		g.transform.parent = inventory.transform;
		MailBox box = g.AddComponent<MailBox>();

		Email welcome = Mail(g.transform, "Mail_Welcome", "ID_MAIL_WELCOME", "anna");
		welcome.WarunekSprzedanychDzbankow = 1;

		Email order = Mail(g.transform, "Mail_Order", "ID_MAIL_ORDER", "order_pot");
		order.isPhoto = true;
		order.isReply = true;
		order.KasaZaZamowienie = 100;
		order.WarunekWyslanychDzbankow = 1;

		Email sale = Mail(g.transform, "Mail_Sale", "ID_MAIL_SALE", "anna");
		sale.WarunekSprzedanychDzbankow = 1;

		Email market = Mail(g.transform, "Mail_Market", "ID_MAIL_MARKET", "anna");
		market.WarunekSprzedanychDzbankow = 1;

		Email fair = Mail(g.transform, "Mail_Fair", "ID_MAIL_FAIR", "anna");
		fair.WarunekSprzedanychDzbankow = 1;

		Email last = Mail(g.transform, "Mail_Last", "ID_MAIL_LAST", "anna");
		Email demoLast = Mail(g.transform, "Mail_DemoLast", "ID_MAIL_DEMO_LAST", "anna");

		box.Mails = new Email[] { welcome, order, sale, market, fair, last };
		box.DemoMails = new Email[] { welcome, order, sale, market, fair, demoLast };

		Inventory inv = inventory.GetComponent(typeof(Inventory)) as Inventory;
		if (inv != null)
			inv.mailbox = box;
		return box;
	}

	static Email Mail(Transform parent, string name, string trescID, string picture)
	{
		GameObject g = new GameObject(name);
		g.transform.parent = parent;
		Email e = g.AddComponent<Email>();
		e.TrescID = trescID;
		e.PictureName = picture;
		return e;
	}

	/// GameMenu.MailText_Android: the Email share's mail, {0} the link's "<date>/<guid>".
	public static TextAsset MailText()
	{
		return (TextAsset)Resources.Load("_share/MailText_Android", typeof(TextAsset));
	}

	/// GameMenu.MailTopic.
	public static string MailTopic()
	{
		return "Look at my pot!";
	}
}
