// One short test per job of shared/JOBS.md, each going the way a player reaches it: typed commands
// through the start (Host.Run), then what comes back read from the screen (`show`), from what the
// stand-ins printed, or from the game's saved state (PlayerPrefs, the photos, the server folder).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using UnityEngine;
using Xunit;

public class JobsTests
{
	string dir;

	// ---- the start and typed commands ----

	/// A fresh world on a new data folder, or (restart) the game started again on the same one.
	void Start(bool viewer = false, bool lite = false, bool restart = false)
	{
		if (restart) TestWorld.Restart(dir, viewer, lite); else dir = TestWorld.Start(viewer, lite);
	}

	/// Runs typed commands; returns what they printed. An exception, a button not on the screen or a
	/// mistyped command fails the test there (with the screen).
	string Do(params string[] commands)
	{
		string all = "";
		foreach (string c in commands)
		{
			string o = Host.Run(c);
			all += o;
			if (o.Contains("[exception]") || o.Contains("click: no visible button") || o.Contains("unknown command"))
				Assert.Fail("> " + c + "\n" + o + "\n" + Host.Run("show"));
		}
		return all;
	}

	string Show() { return Do("show"); }

	/// Taps what `show` lists under that name (a strip item, a text, an OnGUI control), where it is.
	string Tap(string name) { int[] p = At(Show(), name); return Do("tap " + p[0] + " " + p[1]); }
	/// A drag over the frames, then a wait; returns the screen after.
	string Drag(int x0, int y0, int x1, int y1, int frames, int wait = 0) { return Do("drag " + x0 + " " + y0 + " " + x1 + " " + y1 + " " + frames, "wait " + wait, "show"); }

	/// The tester console: its OnGUI button, then each control ("type ..." is typed), then Exit Console.
	void Console(params string[] controls)
	{
		Tap("gui Button \"Console\"");
		foreach (string c in controls)
			if (c.StartsWith("type ")) Do(c);
			else Tap(c.StartsWith("gui ") ? c : "gui Button \"" + c + "\"");
		Tap("gui Button \"Exit Console\"");
	}

	// ---- reading the screen ----

	static string Line(string s, string start) { return s.Split('\n').Select(l => l.TrimEnd('\r')).Last(l => l.StartsWith(start)).Substring(start.Length).Trim(); }
	static string Page(string s) { return Regex.Match(s, @"^(level \d+ page [^\s,]+|viewer)", RegexOptions.Multiline).Value; }
	static string[] Buttons(string s) { return Line(s, "buttons:").Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(b => b.Substring(0, b.IndexOf('('))).OrderBy(b => b).ToArray(); }
	static void AssertButtons(string s, string expected) { Assert.Equal(expected.Split(' ').OrderBy(b => b).ToArray(), Buttons(s)); }
	static int[] ButtonAt(string s, string id) { return At(Line(s, "buttons:").Replace(" ", "\n"), id); }
	static bool HasText(string s, string text) { return s.Contains("  \"" + text + "\" ("); }
	static int Money(string s) { return int.Parse(Line(s, "money:")); }
	static string Pot(string s) { return Line(s, "pot:"); }
	static string OrderStars(string s) { return Regex.Match(Line(s, "order:"), @"shape stars \d/5, paint stars \d/5").Value; }
	static float Height(string s) { return F(Regex.Match(Pot(s), @"height ([\d.]+)").Groups[1].Value); }
	static float[] Rings(string s) { return Regex.Match(Pot(s), @"rings ([\d. ]+),").Groups[1].Value.Trim().Split(' ').Select(F).ToArray(); }
	static string Colours(string s) { return Line(s, "  colours:"); }
	static string Patterns(string s) { return Line(s, "  patterns:"); }
	static float F(string v) { return float.Parse(v, CultureInfo.InvariantCulture); }
	static void Near(float expected, float actual, string s) { Assert.True(Mathf.Abs(expected - actual) < 0.011f, expected + " != " + actual + "\n" + s); }
	/// The turn from angle a to angle b, in -180..180 degrees.
	static float Turn(float a, float b) { return ((b - a) % 360 + 540) % 360 - 180; }
	static string[] MailBody(string s) { return s.Split('\n').Where(l => l.StartsWith("  | ")).Select(l => l.Substring(4).TrimEnd('\r')).ToArray(); }
	static string MailReply(string s) { return string.Join(" ", s.Split('\n').Where(l => l.StartsWith("  > ")).Select(l => l.Substring(4).Trim())); }

	/// The screen point of a listed thing: a strip item, a text ("\"Shape\""), an OnGUI control.
	static int[] At(string s, string name)
	{
		Match m = Regex.Match(s, @"^\s*" + Regex.Escape(name) + @"(?=[\s(])[^\n]*\((\d+),(\d+)\)\r?$", RegexOptions.Multiline);
		Assert.True(m.Success, "not on the screen: " + name + "\n" + s);
		return new[] { int.Parse(m.Groups[1].Value), int.Parse(m.Groups[2].Value) };
	}

	/// The items of a selector strip, by name.
	static string[] Strip(string s, string strip)
	{
		string[] lines = s.Split('\n');
		int i = Array.FindIndex(lines, l => l.StartsWith("strip " + strip + ":"));
		Assert.True(i >= 0, "no strip " + strip + "\n" + s);
		return lines.Skip(i + 1).TakeWhile(l => l.StartsWith("  ")).Select(l => l.Trim().Split(' ')[0]).ToArray();
	}

	/// Each ring on the screen: the x of the pot's axis, the x of its right edge, its y.
	static int[][] RingsOnScreen(string s)
	{
		return Regex.Matches(Line(s, "  on screen"), @"\((\d+)\.\.(\d+),(\d+)\)")
			.Select(m => new[] { int.Parse(m.Groups[1].Value), int.Parse(m.Groups[2].Value), int.Parse(m.Groups[3].Value) }).ToArray();
	}

	// ---- common routes ----

	/// Reads the first mail (Create shows after it) and goes back to the main menu.
	void ReadFirstMail() { Do("click EmailBox", "click MainMenu"); }

	/// Drags on the pot from its base upwards: each drag raises the height by about 0.14. Returns the screen after.
	string Raise(int drags)
	{
		string s = Show();
		for (int i = 0; i < drags; i++) { int[] r = RingsOnScreen(s)[0]; s = Drag(r[0] + 20, r[2] + 16, r[0] + 20, r[2] + 216, 20); }
		return s;
	}

	/// Fires the pot; it ends on the painting page, or in the gallery when no paint or pattern is owned.
	void Fire() { Do("click Burn", "wait 200"); }

	/// The photo in the gallery, kept: back on level 0 in the collection.
	void Photograph() { Do("click TakePhoto", "click AcceptPhoto"); }

	/// A pot from the main menu into the collection: Create, the shaping, fired, (Ready), photographed.
	string MakePot(int raise = 0)
	{
		Do("click Create");
		Raise(raise);
		Fire();
		if (Page(Show()) == "level 0 page Painting") Do("click Ready");
		Photograph();
		return Show();
	}

	/// Money from the tester console, then each shop item bought (its category first), back to the main menu.
	void Buy(params string[] categoryItem)
	{
		Console("100000$");
		Do("click Shop");
		for (int i = 0; i < categoryItem.Length; i += 2)
		{
			Tap(categoryItem[i]);
			Tap(categoryItem[i + 1]);
			Do("click Buy", "wait 50");
		}
		Do("click MainMenu");
	}

	/// Paints a band at a ring with the selected paint: the pointer held on the pot. Returns the screen after.
	string PaintBand(int ring, int frames) { int[] r = RingsOnScreen(Show())[ring]; return Drag(r[0] + 10, r[2], r[0] + 10, r[2], frames); }

	/// A new pot fired, a band painted blue, back on the painting page (a paint bought first).
	string PaintBlue()
	{
		Do("click Create", "click Burn", "wait 200", "click ColorsSelector");
		Tap("Paint_Blue");
		PaintBand(4, 40);
		return Colours(Do("click Create", "show"));
	}

	// ---- the jobs ----

	[Fact]
	public void Job01_StartAndMainMenu()
	{
		Start();
		string s = Show();
		Assert.Equal("level 0 page MainMenu", Page(s));
		AssertButtons(s, "EmailBox About QuitGame");                        // nothing made, read or earned yet
		Assert.True(HasText(s, "Mail") && HasText(s, "About"));
		Material icon = GameObject.Find("NewMail").renderer.material;
		float a = icon.GetColor("_Color").a;
		Do("wait 7");
		Assert.NotEqual(a, icon.GetColor("_Color").a);                      // the unread mail pulses
		ReadFirstMail();
		a = icon.GetColor("_Color").a;
		Do("wait 7");
		Assert.Equal(a, icon.GetColor("_Color").a);                         // read: no more pulse
		Console("100000$");
		Do("click About", "click LanguageMenuButton", "wait 20", "click LanguageButton2", "wait 60", "click MainMenu");
		Start(restart: true);                                               // the saved progress and language come back
		s = Show();
		Assert.Equal("level 0 page MainMenu", Page(s));
		AssertButtons(s, "Create Shop EmailBox About QuitGame");
		Assert.True(HasText(s, "Post") && HasText(s, "Beenden"), s);
	}

	[Fact]
	public void Job02_MailBoxAndStory()
	{
		Start();
		int max = TextManager.instance.MaxLineLength;                       // the limit when the mail opens
		string s = Do("click EmailBox", "show");
		Assert.Equal("level 0 page EmailBox", Page(s));
		Assert.Contains("mail 1/1: from \"Anna, the potter\", topic \"Welcome to the studio\"", s);
		Assert.True(HasText(s, "1/1"));
		string[] body = MailBody(s);
		Assert.All(body, l => Assert.True(l.Length <= max, l));
		Assert.True(body.Count(l => l.Length > max - 12) >= 3, s);         // long lines wrapped near the limit
		EmailPage page = (EmailPage)UnityEngine.Object.FindObjectOfType(typeof(EmailPage));
		Assert.Equal("anna", page.Picture.renderer.sharedMaterial.GetTexture("_MainTex").name);
		Assert.Contains("Create", Buttons(Do("click MainMenu", "show")));
		// a pot sold at the auction: the order unlocks on the main menu
		MakePot();
		Do("click Auction", "click SellDone");
		s = Do("click EmailBox", "show");
		Assert.Contains("mail 2/2: from \"Tom Green\"", s);
		AssertButtons(s, "MainMenu PrevMail");
		s = Do("click PrevMail", "show");
		Assert.Contains("mail 1/2: from \"Anna, the potter\"", s);
		AssertButtons(s, "MainMenu NextMail");
		Assert.Contains("mail 2/2: from \"Tom Green\"", Do("click NextMail", "show"));
		// an unlike pot sent for the order: the negative reply, no money, and the order stays
		Do("click MainMenu", "click Create");
		int[] r = RingsOnScreen(Show())[2];
		Drag(r[1] + 5, r[2], r[0], r[2], 60);                               // a ring pushed in
		Fire();
		Photograph();
		s = Do("click SellOrdered", "wait 150", "click EmailBox", "show");
		Assert.Contains("mail 2/2: from \"Tom Green\"", s);
		Assert.StartsWith("Sorry", MailReply(s));
		Assert.Equal(0, Money(s));
	}

	[Fact]
	public void Job03_Shaping()
	{
		Start();
		ReadFirstMail();
		// the wheel turns by itself, and a drag on it (below the pot) turns it otherwise
		Transform wheel = PotterWheel.instance.transform;
		float y0 = wheel.eulerAngles.y;
		Do("wait 3");
		float idle = Turn(y0, wheel.eulerAngles.y);
		Assert.NotEqual(0f, idle);
		int[] r = RingsOnScreen(Show())[0];
		y0 = wheel.eulerAngles.y;
		Drag(r[0] - 100, r[2] - 60, r[0] + 100, r[2] - 60, 10);
		Assert.True(Mathf.Abs(Turn(y0 + idle / 3 * 12, wheel.eulerAngles.y)) > 5, y0 + " " + idle + " " + wheel.eulerAngles.y);

		string s = Do("click Create", "show");
		Assert.Equal("level 0 page Modeling", Page(s));
		Assert.True(HasText(s, "Drag up to make the pot taller"));
		y0 = wheel.eulerAngles.y;
		Do("wait 3");
		Assert.True(Mathf.Abs(Turn(y0, wheel.eulerAngles.y)) > Mathf.Abs(idle) * 4);   // faster while shaping
		// up raises the pot, in narrows a ring, out widens one: the tutorial follows
		float h = Height(s);
		s = Raise(5);
		Assert.True(Height(s) > 0.7f && Height(s) > h + 0.4f, Pot(s));
		Assert.True(HasText(s, "Push the clay in to make the pot narrower"), s);
		r = RingsOnScreen(s)[3];
		s = Drag(r[1] + 5, r[2], r[0] + 2, r[2], 45);
		Assert.True(Rings(s)[3] < 0.25f, Pot(s));
		Assert.True(HasText(s, "Pull the clay out to make the pot wider"), s);
		r = RingsOnScreen(s)[5];
		s = Drag(r[1] - 5, r[2], r[1] + 80, r[2], 40);
		Assert.True(Rings(s)[5] > 1.5f, Pot(s));
		Assert.DoesNotContain("to make the pot", s);                       // the tutorial is over
		// Reset eases to a new random shape
		float[] before = Rings(s);
		Assert.Contains("tool Reset", Pot(Do("click Reset", "show")));
		s = Do("wait 60", "show");
		Assert.All(Rings(s), x => Assert.InRange(x, 0.9f, 1.1f));
		Assert.InRange(Height(s), 0.2f, 0.4f);
		Assert.NotEqual(before, Rings(s));
		// the pot in progress is kept by MainMenu and is back after a restart
		Raise(2);
		s = Do("click MainMenu", "show");
		Start(restart: true);
		string after = Show();
		Near(Height(s), Height(after), after);
		Assert.Equal(Rings(s), Rings(after));
	}

	[Fact]
	public void Job04_Clay()
	{
		Start();
		ReadFirstMail();
		string s = Do("click Create", "click GlinkaSelector", "show");
		Assert.Equal("level 0 page ItemsSelector", Page(s));
		Assert.Equal(new[] { "Clay_Red" }, Strip(s, "BrushSelector"));     // the owned clays only
		Assert.Matches(@"  Clay_Red [^(\n]*selected \(", s);              // a new pot's clay is marked
		Assert.Contains("clay Clay_Red", Pot(s));
		Do("click Create", "click MainMenu");
		Buy("Glinki", "Clay_White");
		s = Do("click Create", "click GlinkaSelector", "show");
		Assert.Equal(new[] { "Clay_Red", "Clay_White" }, Strip(s, "BrushSelector"));
		Tap("Clay_White");
		Assert.Contains("clay Clay_White", Pot(Show()));
	}

	[Fact]
	public void Job05_Firing()
	{
		Start();
		ReadFirstMail();
		Assert.Contains(", raw,", Pot(Do("click Create", "show")));
		Do("click Burn");
		ParticleEmitter burnFX = GameObject.Find("BurnFX").GetComponentsInChildren<ParticleEmitter>(true)[0];
		ParticleEmitter normalFX = GameObject.Find("NormalFX").GetComponentsInChildren<ParticleEmitter>(true)[0];
		List<int> percents = new List<int>();
		List<string> fx = new List<string>();
		string s = Show();
		Assert.Contains(", fired,", Pot(s));
		Assert.Equal(0, SaveGame.TotalDzbaneksNo);
		for (; Page(s) == "level 0 page Burn"; s = Do("wait 4", "show"))
		{
			Match m = Regex.Match(s, "^  \"(\\d+)\" \\(", RegexOptions.Multiline);
			if (m.Success) percents.Add(int.Parse(m.Groups[1].Value));
			fx.Add((burnFX.emit ? "burn" : "-") + (normalFX.emit ? "+normal" : ""));
		}
		Assert.True(percents[0] < 50 && percents.Last() == 100, string.Join(" ", percents));
		Assert.Equal(percents.OrderBy(p => p), percents);                   // counts up to 100
		Assert.Equal("burn", fx[0]);
		Assert.Contains("-", fx);                                           // the fire goes out
		Assert.Equal("-+normal", fx.Last());                                 // the normal FX back
		Assert.Equal(1, SaveGame.TotalDzbaneksNo);
		Assert.Equal("level 1 page GalleryControl", Page(Do("wait 60", "show")));   // no paints: to the photo

		Photograph();
		Do("click MainMenu");
		Buy("Farby", "Paint_Green");
		Assert.Equal("level 0 page Painting", Page(Do("click Create", "click Burn", "wait 200", "show")));   // a paint owned: to the painting
		Assert.Equal(2, SaveGame.TotalDzbaneksNo);
	}

	[Fact]
	public void Job06_Painting()
	{
		Start();
		ReadFirstMail();
		Buy("Farby", "Paint_Green", "Ornaments", "Ornament_Amphora");
		Assert.Equal("level 0 page Painting", Page(Do("click Create", "click Burn", "wait 200", "show")));
		// paint builds up in the bands; Undo takes back the last stroke
		Do("click ColorsSelector");
		Tap("Paint_Blue");
		string once = Colours(PaintBand(4, 40));
		Assert.NotEqual("0-31 ffffff", once);
		Assert.NotEqual(once, Colours(PaintBand(6, 20)));
		Assert.Equal(once, Colours(Do("wait 5", "click Undo", "show")));
		// a pattern marks stripes and is laid on release; Undo takes it back
		Do("click Create", "click BrushesSelector");
		Tap("Pattern_Stripes");
		int[] r = RingsOnScreen(Show())[0];
		Assert.Contains("Pattern_Stripes", Patterns(Drag(r[0] + 10, r[2] + 6, r[0] + 10, r[2] + 6, 5)));
		Assert.DoesNotContain("Pattern_Stripes", Patterns(Do("wait 5", "click Undo", "show")));
		// an ornament changes the pot's mesh
		Do("click Create", "click OrnametSelector");
		Tap("Ornament_Amphora");
		Assert.Contains("ornament Ornament_Amphora", Pot(Show()));
		// Reset clears the paint; Create on the main menu comes back to the painting page
		string s = Do("click Create", "click Reset", "show");
		Assert.Equal("0-31 ffffff", Colours(s));
		Assert.Equal("0-31 -", Patterns(s));
		Assert.Equal("level 0 page Painting", Page(Do("click MainMenu", "click Create", "show")));
	}

	[Fact]
	public void Job07_FinishAndPhotograph()
	{
		Start();
		ReadFirstMail();
		Buy("Farby", "Paint_Green");
		string painted = PaintBlue();
		// Ready: saved to the collection, the gallery loads with the pot
		string s = Do("click Ready", "show");
		Assert.Equal("level 1 page GalleryControl", Page(s));
		Assert.Equal("Dzban0", Line(s, "collection:"));
		Assert.Equal(painted, Colours(s));
		// drag orbits, scroll zooms
		GalleryCameraControl orbit = (GalleryCameraControl)UnityEngine.Object.FindObjectOfType(typeof(GalleryCameraControl));
		Do("wait 150");
		float yaw = orbit.CamRotation.y;
		Do("wait 10");
		Assert.True(Mathf.Abs(orbit.CamRotation.y - yaw) < 2);              // the camera has come to rest
		Do("drag 300 300 600 300 10", "wait 10");
		Assert.True(Mathf.Abs(orbit.CamRotation.y - yaw) > 20);
		float z = orbit.TheCamera.transform.localPosition.z;
		Do("scroll 1", "wait 30");
		Assert.True(orbit.TheCamera.transform.localPosition.z > z + 2);
		// TakePhoto flashes and writes the photo; AcceptPhoto: the collection with the new pot
		string photo = Path.Combine(dir, "Dzban0.png");
		Assert.False(File.Exists(photo));
		Assert.Equal("level 1 page GalleryPhotoFrame", Page(Do("click TakePhoto", "show")));
		Assert.True(GalleryMenu.instance.FlashFade.renderer.enabled);
		byte[] png = File.ReadAllBytes(photo);
		Assert.Equal("PNG IHDR", System.Text.Encoding.ASCII.GetString(png, 1, 3) + " " + System.Text.Encoding.ASCII.GetString(png, 12, 4));
		s = Do("click AcceptPhoto", "show");
		Assert.Equal("level 0 page Collection", Page(s));
		Assert.Equal(new[] { "Dzban0" }, Strip(s, "CollectionSelector"));
		Assert.Equal("Dzban0(photo)", Line(s, "collection:"));
	}

	[Fact]
	public void Job08_Collection()
	{
		Start();
		ReadFirstMail();
		float h0 = Height(MakePot());
		Do("click MainMenu");
		float h1 = Height(MakePot(2));
		Do("click MainMenu", "click Create");
		Raise(1);
		float inProgress = Height(Do("click MainMenu", "show"));

		string s = Do("click YourCollection", "show");
		Assert.Equal("level 0 page Collection", Page(s));
		Assert.Equal(new[] { "Dzban0", "Dzban1" }, Strip(s, "CollectionSelector"));
		Assert.Equal("Dzban0(photo) Dzban1(photo)", Line(s, "collection:"));
		Near(h1, Height(s), s);
		Tap("Dzban0");                                                      // on the wheel
		s = Do("wait 10", "show");
		Assert.Contains("Dzban0 selected", s);
		Near(h0, Height(s), s);
		// Gallery photographs the selected pot again; MainMenu puts the pot in progress back
		string photo = Path.Combine(dir, "Dzban0.png");
		DateTime taken = File.GetLastWriteTimeUtc(photo);
		s = Do("click Gallery", "show");
		Assert.Equal("level 1 page GalleryControl", Page(s));
		Near(h0, Height(s), s);
		Photograph();
		Assert.True(File.GetLastWriteTimeUtc(photo) > taken);
		s = Do("click MainMenu", "show");
		Assert.Equal("level 0 page MainMenu", Page(s));
		Near(inProgress, Height(s), s);
		// ExitGallery comes back to the collection
		Assert.Equal("level 1 page GalleryControl", Page(Do("click YourCollection", "click Gallery", "show")));
		Assert.Equal("level 0 page Collection", Page(Do("click ExitGallery", "show")));
	}

	[Fact]
	public void Job09_MailOrder()
	{
		Start();
		ReadFirstMail();
		MakePot();
		Do("click Auction", "click SellDone", "click EmailBox", "click MainMenu");   // the order is read
		// Create shows the ordered pot's photo frame with its stars
		string s = Do("click Create", "wait 30", "show");
		int[] shape = At(s, "\"Shape\""), paint = At(s, "\"Paint\"");
		Func<string, int[], int> stars = (t, row) => Regex.Matches(t, "^  \"\\*\" \\(\\d+," + row[1] + "\\)", RegexOptions.Multiline).Count;
		Assert.Equal(5, stars(s, paint));                                   // unpainted, as the order
		int shapeStars = stars(s, shape);
		int[] moved = At(Drag(shape[0] + 60, shape[1] + 40, shape[0] + 160, shape[1] + 40, 10, 20), "\"Shape\"");
		Assert.True(moved[0] > shape[0] + 50);                              // drag moves it
		shape = moved;
		Transform photo = OrderPreview.instance.Photo.transform;
		float small = photo.localScale.x;
		Do("tap " + (shape[0] + 60) + " " + (shape[1] + 40) + " right", "wait 30");
		Assert.True(photo.localScale.x > small + 0.3f);                     // right click zooms
		string plain = OrderStars(Drag(shape[0] + 60, shape[1] + 40, shape[0] - 100, shape[1] + 40, 10, 20));   // back to the left edge
		Fire();
		Photograph();
		// shaped toward the order: more shape stars
		Do("click MainMenu", "click Create");
		s = Raise(4);
		Assert.True(stars(s, At(s, "\"Shape\"")) > shapeStars, s);
		string raised = OrderStars(s);
		Fire();
		Photograph();
		// with the order open in the collection, a tap on the tester console's button (its upper part)
		// sends nothing (closing the console taps the page's Menu button under it)
		int[] console = At(Show(), "gui Button \"Console\"");
		Do("tap " + console[0] + " " + (console[1] + 8));
		Assert.False(HasText(Show(), "Sending..."));
		Tap("gui Button \"Exit Console\"");
		Do("click YourCollection");
		// the stars are the tapped pot's, as the modeling page rated it
		Tap("Dzban1");
		Assert.Equal(plain, OrderStars(Do("wait 10", "show")));
		Tap("Dzban2");
		s = Do("wait 10", "show");
		Assert.Equal(raised, OrderStars(s));
		// the frame's Send button sends the selected pot: it goes, the money comes, the reply
		int money = Money(s);
		int[] send = Regex.Matches(Line(s, "buttons:"), @"SellOrdered\((\d+),(\d+)\)").Select(m => new[] { int.Parse(m.Groups[1].Value), int.Parse(m.Groups[2].Value) }).First(p => p[0] < 480);   // the frame's, not the page's
		s = Do("tap " + send[0] + " " + send[1], "show");
		Assert.True(HasText(s, "Sending..."));
		Assert.Equal("Dzban1(photo)", Line(s, "collection:"));
		s = Do("wait 150", "show");
		Assert.Equal(money + 100, Money(s));
		s = Do("click MainMenu", "click EmailBox", "click PrevMail", "show");
		Assert.Contains("mail 2/3: from \"Tom Green\"", s);
		Assert.StartsWith("Thank you!", MailReply(s));
	}

	[Fact]
	public void Job10_Auction()
	{
		Start();
		ReadFirstMail();
		Buy("Glinki", "Clay_White");
		for (int i = 0; i < 2; i++)                                         // two white clay pots
		{
			Do("click Create", "click GlinkaSelector");
			Tap("Clay_White");
			Do("click Create", "click Burn", "wait 200", "click Ready", "click TakePhoto", "click AcceptPhoto", "click MainMenu");
		}
		string sold = Do("click YourCollection", "show");
		int money = Money(sold);
		string s = Do("click Auction", "show");
		Assert.Equal("level 0 page Auction", Page(s));
		Assert.Equal(Pot(sold), Pot(s));                                     // the sold pot stays on the wheel
		Assert.True(HasText(s, "80"), s);                                   // the white clay's price
		Assert.Equal(money + 80, Money(s));
		Assert.Equal(1, SaveGame.SoldDzbaneksNo);
		Assert.Equal("Dzban0(photo)", Line(s, "collection:"));              // Dzban1 is gone
		s = Do("click SellDone", "show");
		Assert.Equal("level 0 page Collection", Page(s));
		Assert.Equal(new[] { "Dzban0" }, Strip(s, "CollectionSelector"));
		s = Do("click Auction", "show");
		Assert.Equal(money + 160, Money(s));
		Assert.Equal(2, SaveGame.SoldDzbaneksNo);
		s = Do("click SellDone", "show");
		Assert.Equal("level 0 page MainMenu", Page(s));                     // the collection is empty
		Assert.Equal("", Line(s, "collection:"));
	}

	[Fact]
	public void Job11_Shop()
	{
		Start();
		Console("100000$");
		string s = Do("click Shop", "show");
		Assert.Equal("level 0 page Shop", Page(s));
		Assert.Equal(new[] { "Glinki", "Farby", "WzorkiBasic", "WzorkiGreek", "Ornaments" }, Strip(s, "ShopCategorySelector"));
		Tap("Farby");
		s = Show();
		Assert.Equal(new[] { "Paint_Green", "Paint_Yellow" }, Strip(s, "ShopItemSelector"));   // for sale only
		Assert.Contains("Paint_Green \"30\" price 30", s);
		Assert.DoesNotContain("Buy", Buttons(s));
		Tap("Paint_Green");
		Assert.Contains("Buy", Buttons(Show()));
		// Buy takes the price; the counter runs down to the new money; the item leaves the shop
		s = Do("click Buy", "show");
		Assert.Equal(99970, Money(s));
		Assert.Equal(1, PlayerPrefs.GetInt("ItemKupiony12"));
		List<int> counter = new List<int>();
		for (int i = 0; i < 10; i++, s = Do("wait 3", "show"))
			counter.Add(int.Parse(Regex.Match(s, "^  \"(9\\d{4}|100000)\" \\(", RegexOptions.Multiline).Groups[1].Value));
		Assert.True(counter[0] > 99970, string.Join(" ", counter));
		Assert.Equal(counter.OrderByDescending(c => c), counter);
		Assert.Equal(99970, counter.Last());
		Assert.Equal(new[] { "Paint_Yellow" }, Strip(Do("wait 40", "show"), "ShopItemSelector"));
		// owned: in the painting page's colours
		Assert.Contains("Paint_Green", Strip(Do("click MainMenu", "click EmailBox", "click MainMenu", "click Create", "click Burn", "wait 200", "click ColorsSelector", "show"), "BrushSelector"));
	}

	[Fact]
	public void Job12_Sharing()
	{
		Start();
		ReadFirstMail();
		MakePot();
		string o = Do("click Comunity", "wait 30");
		Assert.Contains("Facebook: login dialog", o);
		Assert.Contains("Facebook: signed in as Stand-in User", o);
		string s = Show();
		Assert.Equal("level 0 page PotteryPageSend", Page(s));
		Assert.True(HasText(s, "Stand-in User"));
		AssertButtons(s, "Yes No SwitchUser");
		byte[] photo = File.ReadAllBytes(Path.Combine(dir, "Dzban0.png"));
		Texture2D shown = (Texture2D)GameMenu.instance.community_page.Picture.renderer.sharedMaterial.GetTexture("_MainTex");
		Texture2D taken = new Texture2D(2, 2);
		taken.LoadImage(photo);
		Assert.Equal(taken.GetPixels(), shown.GetPixels());                 // the pot's photo
		// Yes: the photo and the pot's data with its hash to the gallery server, and the wall post
		o = Do("click Yes", "wait 60");
		Assert.Contains("[WWW] POST http://www.gallery.example/user/add-pot", o);
		Assert.Contains("Facebook: feed dialog would post:", o);
		string server = Path.Combine(dir, "server", "www.gallery.example"), addPot = Path.Combine(server, "user", "add-pot");
		Assert.True(CrcsRight(File.ReadAllBytes(Directory.GetFiles(addPot, "*.png").Single())));
		Assert.Equal(PlayerPrefs.GetString("Dzban0"), File.ReadAllText(Directory.GetFiles(addPot, "*.xml").Single()));
		Assert.Matches("^[0-9a-f]{40}$", File.ReadAllText(Path.Combine(addPot, "hash.txt")));
		Assert.Equal("Stand-in User", File.ReadAllText(Path.Combine(addPot, "name.txt")));
		byte[] sent = File.ReadAllBytes(Directory.GetFiles(Path.Combine(server, "upload", "upload2.php")).Single());
		Assert.True(CrcsRight(sent));
		Assert.Equal(photo, sent);
		Assert.Equal("level 0 page Collection", Page(Show()));
		// FacebookFeed: the post dialog; No and SwitchUser go back
		Assert.Contains("Facebook: feed posted", Do("click FacebookFeed", "wait 90"));
		Assert.Equal("level 0 page Collection", Page(Show()));
		Assert.Equal("level 0 page Collection", Page(Do("click Comunity", "click No", "show")));
		o = Do("click Comunity", "wait 30", "click SwitchUser", "show");
		Assert.Contains("Facebook: logged out", o);
		Assert.Equal("level 0 page Collection", Page(o));
	}

	/// Every chunk's CRC right (what PNG.correctCRCsInPNG makes before an upload).
	static bool CrcsRight(byte[] png)
	{
		for (int p = 8, q; p < png.Length; p = q + 4)
		{
			int len = png[p] << 24 | png[p + 1] << 16 | png[p + 2] << 8 | png[p + 3];
			uint c = 0xFFFFFFFF;
			for (int i = p + 4; i < p + 8 + len; i++)
			{
				c ^= png[i];
				for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
			}
			q = p + 8 + len;
			if (~c != (uint)(png[q] << 24 | png[q + 1] << 16 | png[q + 2] << 8 | png[q + 3])) return false;
		}
		return true;
	}

	[Fact]
	public void Job13_AboutDemoLanguages()
	{
		Start();
		float[] rings = Rings(Show());
		string s = Do("click About", "wait 30", "show");
		Assert.Equal("level 0 page About", Page(s));
		Assert.NotEqual(rings, Rings(s));                                   // the demo shapes the pot
		Assert.DoesNotContain("LanguageButton2", Buttons(s));
		s = Do("click LanguageMenuButton", "wait 20", "show");             // the flags slide out
		Assert.Equal(Enumerable.Range(1, 8).Select(i => "LanguageButton" + i), Buttons(s).Where(b => b.StartsWith("LanguageButton")));
		s = Do("click LanguageButton2", "wait 60", "show");                // German swaps with the main flag
		Assert.True(HasText(s, "Menü") && HasText(s, "Hilfe"), s);
		Assert.Equal(LanguageID.German, TextManager.instance.selectedLanguage);
		string o = Do("click OnlineHelp", "click MoreGames", "click AdresWWW").Replace("\r", "");
		Assert.Contains("[OpenURL] http://www.studio.example/Pottery/onlinehelp/\n", o);
		Assert.Contains("[OpenURL] http://www.studio.example/redirect/id_pottery_android_market.html\n", o);
		Assert.Contains("[OpenURL] http://www.studio.example\n", o);
		s = Do("click MainMenu", "wait 60", "show");
		Assert.Equal("level 0 page MainMenu", Page(s));
		Assert.Equal(rings, Rings(s));                                      // eased back
	}

	[Fact]
	public void Job14_PremiumContent()
	{
		Start();
		Console("gui TextField", "type 1", "Set Quest");                    // the quest that opens it
		Assert.Contains("Store: restore found no purchases", Do("click PremiumContent", "wait 10"));
		string s = Show();
		Assert.Equal("level 0 page PremiumContent", Page(s));
		string[] banners = { "\"pottery.premium.patterns\"", "\"pottery.premium.paints\"", "\"pottery.premium.ornaments\"" };
		int[] y = banners.Select(b => At(s, b)[1]).ToArray();
		Assert.True(y[0] > y[1] && y[1] > y[2]);                            // slid in, one under another
		int x = At(s, banners[1])[0];
		int[] p = At(Drag(x, y[1] - 50, x, y[1] + 50, 10, 20), banners[1]);
		Assert.True(p[1] > y[1] + 30);                                      // scrolled by the drag
		string o = Do("tap " + p[0] + " " + p[1], "wait 5");
		Assert.Contains("Store: pottery.premium.paints not bought: billing is unavailable, nothing was paid", o);
		Assert.Equal(0, PlayerPrefs.GetInt("pottery.premium.paints"));      // unpaid: nothing unlocked
		Assert.Equal("level 0 page PremiumContent", Page(Show()));
		Assert.Equal("level 0 page MainMenu", Page(Do("click MainMenu", "show")));
	}

	[Fact]
	public void Job15_TesterConsole()
	{
		Start();
		Tap("gui Button \"Console\"");
		Assert.Contains("gui Box \"-- Console --\"", Show());
		Tap("gui Button \"100000$\"");
		Assert.Equal(100000, Money(Show()));
		Tap("gui TextField");
		Do("type 99");
		Tap("gui Button \"Set Quest\"");
		Assert.Equal(5, SaveGame.MaxMail);                                  // clamped to the last mail
		Assert.Contains("gui TextField \"5\"", Show());
		Tap("gui TextField");
		Assert.Contains("gui TextField \"\"", Do("type \b", "show"));      // a backspace empties it, shown at once
		Tap("gui Button \"Always OK = 1\"");
		Assert.Equal(1, PlayerPrefs.GetInt("PotAlwaysOK"));
		Tap("gui Button \"Always OK = 0\"");
		Assert.Equal(0, PlayerPrefs.GetInt("PotAlwaysOK"));
		Tap("gui Button \"Iinternet True\"");
		Assert.Contains("gui Button \"Iinternet False\"", Show());
		Assert.DoesNotContain("Game Center", Tap("gui Button \"Set All Achievements\""));   // no-ops here
		Assert.Contains("Game Center: achievements reset", Tap("gui Button \"Reset Achievements\""));
		Tap("gui Button \"Exit Console\"");
		// Unlock All brings the locked Pattern_Waves to the shop; quitting locks it again
		Func<string[]> greek = () => { Do("click Shop"); Tap("WzorkiGreek"); return Strip(Show(), "ShopItemSelector"); };
		Assert.Equal(new[] { "Pattern_Meander" }, greek());
		Do("click MainMenu");
		Console("Unlock All");
		Assert.Equal(new[] { "Pattern_Meander", "Pattern_Waves" }, greek());
		Materialy waves = GameObject.Find("Pattern_Waves").GetComponent<Materialy>();
		Do("click MainMenu", "quit");
		Assert.False(waves.Unlocked);
		Start();                                                            // Delete Save empties the storage
		Console("100000$", "Delete Save");
		Assert.Equal(0, Money(Show()));
		Assert.False(PlayerPrefs.HasKey("Kapucha"));
	}

	[Fact]
	public void Job16_ScreensAndDevice()
	{
		Start();
		string s = Do("wait 20", "show");
		Assert.True(HasText(s, "30 fps"), s);                               // FrameRateManager, at the fixed step
		float margin = (960 - ButtonAt(s, "EmailBox")[0]) / (640 / 6f);    // GUI units from the right edge
		Assert.Equal(23f, Camera.main.fieldOfView);
		Transform logo = GameObject.Find("Logo").transform;
		float logoX = logo.position.x;
		// portrait: the aspect picked, the side column kept at its margin, the field of view, the logo
		s = Do("screen 640 960", "wait 2", "show");
		Tap("gui Button \"Console\"");
		Assert.Contains("gui Button \"r: 640x960 1.5\"", Show());
		Tap("gui Button \"Exit Console\"");
		Assert.Equal(margin, (640 - ButtonAt(s, "EmailBox")[0]) / (960 / 6f), 1);
		Assert.Equal(23.5f, Camera.main.fieldOfView);
		Assert.Equal(logoX - 320f / 1024, logo.position.x, 3);
		// the accelerometer tilts the camera
		Do("screen 960 640", "wait 30");
		string before = Line(Show(), "  on screen");
		Do("tilt -0.3 0.3 -0.9", "wait 30");
		Assert.NotEqual(before, Line(Show(), "  on screen"));
		// pause saves the pot
		Assert.False(PlayerPrefs.HasKey("TempDzban"));
		Do("pause");
		Assert.True(PlayerPrefs.HasKey("TempDzban"));
		Assert.Equal(1, PlayerPrefs.GetInt("QuitWasOK"));
		Assert.Equal("level 0 page MainMenu", Page(Do("resume", "show")));
	}

	[Fact]
	public void Job17_Quit()
	{
		Start();
		Assert.False(Player.HasQuit);
		Do("key Escape");
		Assert.True(Player.HasQuit);
		Start();
		Do("click QuitGame");
		Assert.True(Player.HasQuit);
		// quitting in the gallery clears the colour texture of the painted pot
		Start();
		ReadFirstMail();
		Buy("Farby", "Paint_Green");
		PaintBlue();
		string s = Do("click Ready", "show");
		Assert.Equal("level 1 page GalleryControl", Page(s));
		Assert.NotEqual("0-31 ffffff", Colours(s));
		Do("quit");
		Assert.True(Player.HasQuit);
		Assert.Equal("0-31 ffffff", Colours(Show()));
	}

	[Fact]
	public void Job18_WebViewer()
	{
		Start(viewer: true);
		DzbanekSave pot = new DzbanekSave();                                // a pot the gallery server holds
		pot.height = 0.6f;
		float[] rings = { 0.8f, 1.2f, 1.5f, 1.3f, 1.0f, 0.7f, 0.6f, 0.9f };
		for (int i = 0; i < 8; i++) pot.Skale[i] = new Vector3(rings[i], 1, rings[i]);
		pot.glinka_id = 1;
		pot.ornament_id = 1001;
		for (int i = 10; i < 14; i++) pot.save_farby[i] = new Color(0, 0, 1, 1);
		pot.save_wzorkow[20].material_id = pot.save_wzorkow[21].material_id = 21;
		pot.save_wzorkow[21].pasek_y = 1;
		pot.save_wzorkow[22].material_id = 999;                             // an item the inventory lacks: skipped
		string file = Path.Combine(dir, "server", "gallery.example", "public", "pots", "111", "9343.xml");
		Directory.CreateDirectory(Path.GetDirectoryName(file));
		using (StreamWriter w = new StreamWriter(file)) new XmlSerializer(typeof(DzbanekSave)).Serialize(w, pot);

		Assert.Contains("[WWW] GET http://gallery.example/public/pots/111/9343.xml", Do("send ViewerLoader LoadPot 111/9343"));
		string s = Show();
		Assert.Equal("viewer", Page(s));
		Near(0.6f, Height(s), s);
		Assert.Equal(rings, Rings(s));
		Mesh shown = ((MeshFilter)Rig.Current.Frozen.GetComponent(typeof(MeshFilter))).sharedMesh, amphora = Rig.Current.Skin.sharedMesh;
		for (int i = 0; i < 8; i++)                                         // the pot on the page took that shape
			Near(rings[i] * amphora.vertices[i * (Rig.Segments + 1)].x, shown.vertices[i * (Rig.Segments + 1)].x, s);
		Assert.Contains("clay Clay_White", Pot(s));
		Assert.Contains("ornament Ornament_Amphora", Pot(s));
		Assert.Equal("0-9 ffffff, 10-13 0000ff, 14-31 ffffff", Colours(s));
		Assert.Equal("0-19 -, 20-21 Pattern_Zigzag, 22-31 -", Patterns(s));
		Assert.Contains("-> 404 Not Found", Do("send ViewerLoader LoadPot 111/none", "wait 10"));
		Assert.Equal(Pot(s), Pot(Show()));                                  // a failed download keeps the pot
	}

	[Fact]
	public void Job19_EditorMenuItems()
	{
		Start();
		// each item run on an object whose values it makes, cleared first (as a fresh Inspector)
		TextManager tm = TextManager.instance;
		tm.locDE = null;
		Assert.Contains("done on TextManager", Do("menu TextManager Import Languages"));
		Assert.Equal(tm.locIDs.Length, tm.locDE.Length);
		Assert.Contains("Mehr Spiele", tm.locDE);

		Materialy zigzag = GameObject.Find("Pattern_Zigzag").GetComponent<Materialy>();
		zigzag.TilingX = zigzag.Height = 1;
		Do("menu Pattern_Zigzag Update Size");
		Assert.Equal(16f, zigzag.TilingX);                                  // 32 x 32 px
		Assert.Equal(2, zigzag.Height);

		Materialy_Ornament amphora = GameObject.Find("Ornament_Amphora").GetComponent<Materialy_Ornament>();
		amphora.Szew = null;
		Do("menu Ornament_Amphora Find Szew");
		Vector3[] v = amphora.Mesh.vertices;
		int[] szew = amphora.GetSzew();
		Assert.True(szew.Length > 0 && szew.Last() == -1);
		for (int i = 0, start = 0; i < szew.Length; i++)                   // groups of vertices at one place
			if (szew[i] == -1) { Assert.True(i - start >= 2); start = i + 1; }
			else Assert.True(Vector3.Distance(v[szew[i]], v[szew[start]]) < 0.01f);

		Mesh output = GameObject.Find("DzbanSkinned").GetComponent<SkinnedMesh>().Output.GetComponent<MeshFilter>().mesh;
		output.normals = new Vector3[output.vertexCount];
		Do("menu DzbanSkinned Recalc Normals");
		Assert.All(output.normals, n => Assert.InRange(n.magnitude, 0.8f, 1.01f));   // unit, or averaged on the seam

		WzorekCategory[] k = (WzorekCategory[])Inventory.instance.Kategorie.Clone();
		Do("menu Inventory Insert");
		Assert.Same(k[1], Inventory.instance.Kategorie[1]);
		Assert.Same(k[1], Inventory.instance.Kategorie[2]);
		Assert.Same(k[k.Length - 2], Inventory.instance.Kategorie[k.Length - 1]);
	}

	[Fact]
	public void Job20_LiteBuild()
	{
		Start(lite: true);
		string s = Show();
		Assert.True(HasText(s, "Let's Create! Pottery Lite"));
		Assert.False(HasText(s, "Let's Create! Pottery"));
		// BuyFull after two pots, opening the store; no Create once the lite's three slots are passed
		ReadFirstMail();
		string[][] menus = new string[4][];
		for (int i = 0; i < 4; i++) { MakePot(); menus[i] = Buttons(Do("click MainMenu", "show")); }
		Assert.DoesNotContain("BuyFull", menus[0]);
		Assert.Contains("BuyFull", menus[1]);
		Assert.Contains("Create", menus[2]);
		Assert.DoesNotContain("Create", menus[3]);
		Assert.Contains("[OpenURL] http://phobos.apple.com/WebObjects/MZStore.woa/wa/viewSoftware?id=APP_STORE_ID&mt=8", Do("click BuyFull"));
		// the lite's shop categories and mails
		Console("100000$");
		Assert.Equal(new[] { "Glinki", "Farby", "WzorkiBasic" }, Strip(Do("click Shop", "show"), "ShopCategorySelector"));
		Do("click MainMenu");
		// at the fifth mail a sold pot brings the sixth, the last, and the Buyfullversion banner
		Console("gui TextField", "type 4", "Set Quest");
		Assert.False(HasText(Show(), "Get the full version!"));
		s = Do("click YourCollection", "click Auction", "click SellDone", "click MainMenu", "show");
		Assert.True(HasText(s, "Get the full version!"), s);
		Assert.Contains("mail 6/6: from \"Anna, the potter\", topic \"The lite version\"", Do("click EmailBox", "show"));
	}

	/// Level 0 loaded again after the gallery: the kept TextManager drives the new scene's flags, and
	/// the shop's item prefabs still carry their price format.
	[Fact]
	public void MainGameAfterTheGallery()
	{
		Start();
		ReadFirstMail();
		MakePot();
		AssertButtons(Do("click MainMenu", "show"), "Create YourCollection EmailBox About PottryPage QuitGame");
		Console("100000$");
		Do("click Shop");
		Tap("Farby");
		Assert.Contains("Paint_Green \"30\" price 30", Show());
		string s = Do("click MainMenu", "click About", "click LanguageMenuButton", "wait 20", "click LanguageButton2", "wait 60", "show");
		Assert.True(HasText(s, "Menü") && HasText(s, "Hilfe"), s);
	}
}
