/// <summary>
/// Declares the integer-backed enums shared across the program: languages, regions, menu states and
/// pages, selector and shop categories, themes, tool modes, MalowanieMode, TwistState and the two
/// eLepy enums. Every member carries an explicit number, so integers that are stored or cast keep
/// their meaning only while those numbers stay fixed. Each enum here has a member numbered 0, which
/// is what a default-initialized field of that type holds, for example Japan for RegionID.
/// </summary>
public enum LanguageID
{
	English = 0,
	French = 1,
	German = 2,
	Italian = 3,
	Spanish = 4,
	Japanese = 5,
	SimplifiedChinese = 6,
	Korean = 7,
	Dutch = 8,
	Polish = 9,
	Arabic = 10,
	/// <summary>
	/// Its value 11 equals the count of languages listed before it (English 0 through Arabic 10),
	/// and Unknown follows it at 12.
	/// </summary>
	LanguageIDs = 11,
	Unknown = 12
}

public enum MalowanieMode
{
	None = 0,
	Farby = 1,
	Wzorki = 2,
	Uszy = 3
}

/// <summary>
/// These numbers do not line up with eMenuPages: Painting is 8 here but PaintingPage is 2, so
/// casting between the two enums does not map like-named members.
/// </summary>
public enum MenuState
{
	None = 0,
	MainMenu = 1,
	Modeling = 2,
	Collection = 3,
	Shop = 4,
	ItemsSelector = 5,
	ResetYESNO = 6,
	BurnYESNO = 7,
	Painting = 8,
	About = 9,
	Burn = 10,
	SellYESNO = 11,
	Auction = 12,
	ReadyYESNO = 13,
	OrderPreview = 14,
	EmailBox = 15,
	PhotoPage = 16,
	PotteryPageSend = 17,
	GalleryControl = 18,
	GalleryPhotoFrame = 19,
	PremiumContent = 20
}

public enum RegionID
{
	Japan = 0,
	USA = 1,
	Europe = 2,
	China = 3,
	Korea = 4,
	Taiwan = 5
}

public enum SelectorButtonMode
{
	SelectMaterial = 0,
	SelectShopCategory = 1,
	SelectShopItem = 2,
	CollectionItem = 3,
	SelectMaterialCategory = 4,
	SelectGlinka = 5
}

public enum ShopCategory
{
	None = 0,
	Glinki = 1,
	Farby = 2,
	WzorkiBasic = 3,
	WzorkiAfrican = 4,
	WzorkiAztec = 5,
	WzorkiCeltic = 6,
	WzorkiChinese = 7,
	WzorkiEgyptian = 8,
	WzorkiGreek = 9,
	WzorkiIndian = 10,
	WzorkiJapanese = 11,
	WzorkiMedival = 12,
	WzorkiMoorish = 13,
	WzorkiKids = 14,
	WzorkiNativeAmerican = 15,
	WzorkiNeanderthal = 16,
	Ornaments = 17,
	/// <summary>
	/// All (18) and Dummy (19) sit between pattern categories, so the range 3 to 16 misses
	/// WzorkiPolish through WzorkiModern (20 to 25).
	/// </summary>
	All = 18,
	Dummy = 19,
	WzorkiPolish = 20,
	WzorkiIslamic = 21,
	WzorkiHindi = 22,
	WzorkiBasicII = 23,
	WzorkiGradient = 24,
	WzorkiModern = 25
}

public enum Themes
{
	Gniecenie = 0,
	Wypalanie = 1,
	Malowanie = 2,
	Kolekcja = 3,
	Aukcja = 4,
	Photo = 5,
	NIC = 6
}

public enum ToolMode
{
	None = 0,
	Gniecenie = 1,
	Wyciaganie = 2,
	Malowanie = 3,
	Wypalanie = 4,
	Reset = 5,
	Demo = 6,
	UnDemo = 7
}

public enum TwistState
{
	waitingForTwist = 0,
	waitingForStop = 1
}

public enum eLepyHorizontal
{
	NieLep = 0,
	Lewo = 1,
	Prawo = 2
}

public enum eLepyVertical
{
	NieLep = 0,
	Gora = 1,
	Dol = 2
}

public enum eMenuPages
{
	MainMenuPage = 0,
	ModelingPage = 1,
	PaintingPage = 2,
	CollectionPage = 3,
	ShopPage = 4,
	ItemsSelector = 5,
	AboutPage = 6,
	BurnPage = 7,
	SellPage = 8,
	EmailBox = 9,
	PhotoPage = 10,
	ComunitySendPage = 11,
	GalleryControlPage = 12,
	GalleryPhotoFramePage = 13,
	PremimContetPage = 14
}
