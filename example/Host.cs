// The host: starts the game (a fresh world, levels 0 and 1 registered, level 0 or the web viewer
// loaded), runs typed commands as a player's input, and prints the screen as text (`show`).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;

public static class Host
{
	/// The lite build (--lite): the scenes build SaveGame with Demo set.
	public static bool Lite;
	/// <summary>
	/// Start sets this flag. Show then labels the screen as the viewer and stops after the pot, so
	/// money, collection, mail and order are skipped.
	/// </summary>
	static bool viewer;
	/// <summary>
	/// This text is printed after any command that is unknown or has bad arguments.
	/// </summary>
	const string Usage = "commands: click <ButtonID> | tap <x> <y> [right] | drag <x0> <y0> <x1> <y1> [frames] | key <KeyCode> | scroll <d> | type <text> | wait <frames> | screen <w> <h> | tilt <x> <y> <z> | pause | resume | send <object> <method> [arg] | menu <object> <item> | show | quit";

	public static void Start(string dataDir, bool viewer = false, bool lite = false)
	{
		// Statics are reset first, and the flags are set after it, so the reset cannot clear them.
		ResetStatics();
		Lite = lite;
		Host.viewer = viewer;
		// Levels 0 and 1 are registered as builders. In viewer mode the viewer scene is built
		// directly instead of loading level 0.
		Player.NewWorld(dataDir);
		Player.RegisterLevel(0, Level0.Build);
		Player.RegisterLevel(1, Gallery.Build);
		if (viewer) Player.BuildScene(Viewer.Build);
		else Player.LoadLevel(0);
		// The start gets up to 600 frames to finish before the first command runs.
		Settle(600);
	}

	/// A new start is a new process for the game: its statics go back to their first values.
	static void ResetStatics()
	{
		// The loop walks every type in the assembly that declares Picker, skipping generic
		// definitions and names that contain '<'.
		foreach (Type t in typeof(Picker).Assembly.GetTypes())
		{
			if (t.IsGenericTypeDefinition || t.Name.Contains("<")) continue;
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (!f.IsLiteral && !f.IsInitOnly && !f.Name.Contains("<")) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
			// The static constructor then runs again, so fields with initializers get their first
			// values back.
			if (t.TypeInitializer != null) t.TypeInitializer.Invoke(null, null);
		}
	}

	public static string Run(string line)
	{
		// Anything printed during the command goes both to the current writer and into this
		// capture, and the capture is what the method returns.
		StringWriter sw = new StringWriter();
		TextWriter old = Player.Out;
		Player.Out = new Tee(old, sw);
		// An exception is printed rather than thrown, so it appears in the returned text. The
		// finally block restores the original writer in every case.
		try { Do(line.Trim()); }
		catch (Exception e) { Player.Print("[exception] " + e); }
		finally { Player.Out = old; }
		return sw.ToString();
	}

	sealed class Tee : TextWriter
	{
		/// <summary>
		/// Each character or string is written to both writers in turn.
		/// </summary>
		readonly TextWriter a, b;
		public Tee(TextWriter a, TextWriter b) { this.a = a; this.b = b; }
		public override Encoding Encoding { get { return Encoding.UTF8; } }
		public override void Write(char c) { a.Write(c); b.Write(c); }
		public override void Write(string s) { a.Write(s); b.Write(s); }
		public override void WriteLine(string s) { a.WriteLine(s); b.WriteLine(s); }
	}

	/// <summary>
	/// Parsing uses the invariant culture, so "1.5" reads as one and a half whatever the machine's
	/// locale.
	/// </summary>
	static bool Num(string s, out float v) { return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out v); }

	/// Parses n numbers from a[1..]; false when any is missing or not a number.
	static bool Nums(string[] a, int n, out float[] v)
	{
		// The array is allocated before the length check so the out value always exists. For
		// example, "tap 10" with n 2 fails, because a.Length 2 is under 3.
		v = new float[n];
		if (a.Length < n + 1) return false;
		for (int i = 0; i < n; i++) if (!Num(a[i + 1], out v[i])) return false;
		return true;
	}

	static void Do(string line)
	{
		// A null separator splits on any whitespace, and empty entries left by repeated spaces are
		// dropped.
		string[] a = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (a.Length == 0) return;
		// rest is the raw text from the first argument on, with inner spacing kept. The search
		// starts after the command word so the command's own letters cannot match; for example,
		// "type  a  b" gives "a  b".
		string rest = a.Length > 1 ? line.Substring(line.IndexOf(a[1], a[0].Length, StringComparison.Ordinal)) : "";
		float[] v;
		switch (a[0])
		{
			case "click":
				Buttons id;
				// Enum.TryParse also accepts numbers, so IsDefined rejects a number that names no
				// button, as in "click 999". Button names are case sensitive here.
				if (a.Length != 2 || !Enum.TryParse(a[1], out id) || !Enum.IsDefined(typeof(Buttons), id)) break;
				Vector3 p;
				// Only buttons that VisibleButtons finds on the screen can be clicked.
				if (!FindButton(id, out p)) { Player.Print("click: no visible button " + id); return; }
				Player.SetMouse(p.x, p.y);
				Press(0);
				// Settle lets any page switch set off by the click run its course.
				Settle(600);
				return;
			case "tap":
				// A tap takes two coordinates, plus an optional "right" that presses button 1
				// instead of button 0.
				if (a.Length < 3 || a.Length > 4 || a.Length == 4 && a[3] != "right" || !Nums(a, 2, out v)) break;
				Player.SetMouse(v[0], v[1]);
				Press(a.Length == 4 ? 1 : 0);
				Settle(600);
				return;
			case "drag":
				// Every argument after the command is parsed: four coordinates, or five when the
				// last is the frame count. That count must be a whole number of at least 1.
				if (a.Length < 5 || a.Length > 6 || !Nums(a, a.Length - 1, out v) || a.Length == 6 && (v[4] < 1 || v[4] != (int)v[4])) break;
				int frames = a.Length == 6 ? (int)v[4] : 10;
				Player.SetMouse(v[0], v[1]);
				// The button is pressed at the start point and held for one frame before the mouse
				// moves.
				Player.MouseButton(0, true);
				Player.Step(1);
				for (int i = 1; i <= frames; i++)
				{
					// Step i of n moves the mouse to fraction i/n of the way. With the default 10
					// frames, step 5 is the midpoint and step 10 is the end point.
					Player.SetMouse(Mathf.Lerp(v[0], v[2], (float)i / frames), Mathf.Lerp(v[1], v[3], (float)i / frames));
					Player.Step(1);
				}
				// The button is released at the end point, and a drag does not wait for the scene
				// to settle.
				Player.MouseButton(0, false);
				Player.Step(1);
				return;
			case "key":
				KeyCode k;
				// Key names are matched ignoring case, unlike button names.
				if (a.Length != 2 || !Enum.TryParse(a[1], true, out k) || !Enum.IsDefined(typeof(KeyCode), k)) break;
				Player.Key(k, true);
				Player.Step(1);
				Player.Key(k, false);
				Player.Step(1);
				Settle(600);
				return;
			case "scroll":
				if (a.Length != 2 || !Nums(a, 1, out v)) break;
				Player.Scroll(v[0]);
				Player.Step(1);
				return;
			case "type":
				if (a.Length < 2) break;
				// rest keeps the text's spacing exactly as typed.
				Player.Type(rest);
				Player.Step(1);
				return;
			case "wait":
				int n;
				// A count of 0 is accepted, while a negative count falls through to the usage
				// message.
				if (a.Length != 2 || !int.TryParse(a[1], out n) || n < 0) break;
				Player.Step(n);
				return;
			case "screen":
				int w, h;
				// Both sizes must be whole numbers of at least 1.
				if (a.Length != 3 || !int.TryParse(a[1], out w) || !int.TryParse(a[2], out h) || w < 1 || h < 1) break;
				Player.SetScreen(w, h);
				Player.Step(1);
				return;
			case "tilt":
				if (a.Length != 4 || !Nums(a, 3, out v)) break;
				Player.Tilt(new Vector3(v[0], v[1], v[2]));
				Player.Step(1);
				return;
			case "pause":
				if (a.Length != 1) break;
				Player.Pause();
				return;
			case "resume":
				if (a.Length != 1) break;
				Player.Resume();
				Player.Step(1);
				return;
			case "send":
				if (a.Length < 3) break;
				GameObject target = GameObject.Find(a[1]);
				if (target == null) { Player.Print("send: no object " + a[1]); return; }
				// With an argument, the argument is the text from the fourth word on. The search
				// starts past the object name, a space and the method name, so "send Pot SetText
				// hello world" passes "hello world" as a string.
				if (a.Length == 3) target.SendMessage(a[2]);
				else target.SendMessage(a[2], rest.Substring(rest.IndexOf(a[3], a[1].Length + a[2].Length + 1, StringComparison.Ordinal)));
				Settle(600);
				return;
			case "menu":
				if (a.Length < 3) break;
				// The item is everything after the object name, trimmed, so context-menu items
				// whose names contain spaces still match.
				Menu(a[1], rest.Substring(a[1].Length).Trim());
				return;
			case "show":
				if (a.Length != 1) break;
				Show();
				return;
			case "quit":
				if (a.Length != 1) break;
				Player.Quit();
				return;
		}
		// Every case that breaks on bad arguments ends up here, as does any unknown command.
		Player.Print("unknown command or bad arguments: " + line);
		Player.Print(Usage);
	}

	/// Press and release at the mouse point, one frame each.
	static void Press(int button)
	{
		Player.MouseButton(button, true);
		Player.Step(1);
		Player.MouseButton(button, false);
		Player.Step(1);
	}

	/// Runs frames until the page switch (and any start, fade or level change it set off) is over and
	/// the camera and the strips have come to rest.
	static void Settle(int max)
	{
		// quiet counts frames in a row in which nothing moves and nothing is busy, and three such
		// frames end the wait.
		int quiet = 0, i = 0;
		List<Vector3> before = Places();
		for (; i < max && quiet < 3 && !Player.HasQuit; i++)
		{
			Player.Step(1);
			List<Vector3> now = Places();
			// A change in the number of tracked places counts as movement, as does any shift of
			// more than 0.005 units.
			bool moved = now.Count != before.Count;
			for (int k = 0; !moved && k < now.Count; k++) moved = Vector3.Distance(now[k], before[k]) > 0.005f;
			before = now;
			quiet = moved || Busy() ? 0 : quiet + 1;
		}
		// This is printed when the frame budget ran out before three quiet frames came.
		if (i == max) Player.Print("(still switching after " + max + " frames)");
	}

	static List<Vector3> Places()
	{
		List<Vector3> l = new List<Vector3>();
		// The main camera is tracked only while a GameMenu exists, and every strip adds the
		// position of its items folder.
		if (GameMenu.instance != null && Camera.main != null) l.Add(Camera.main.transform.position);
		foreach (MenuSelector m in UnityEngine.Object.FindObjectsOfType(typeof(MenuSelector)))
			if (m.ItemsFolder != null) l.Add(m.ItemsFolder.transform.position);
		return l;
	}

	static bool Switching(object menu)
	{
		// The private field menu_is_being_switched is read by reflection. The menu's type must
		// declare it; otherwise GetField returns null and this line throws.
		return (bool)menu.GetType().GetField("menu_is_being_switched", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(menu);
	}

	static bool Busy()
	{
		GameMenu g = GameMenu.instance;
		// The scene counts as busy while a menu is switching or a named call scheduled with Invoke
		// is still pending.
		if (g != null && (Switching(g) || g.IsInvoking("DelayedStart"))) return true;
		GalleryMenu m = GalleryMenu.instance;
		if (m != null && (Switching(m) || m.IsInvoking("GotoCollection"))) return true;
		foreach (MenuSelector s in UnityEngine.Object.FindObjectsOfType(typeof(MenuSelector)))
			if (s.IsInvoking("UnlockSlider") || s.IsInvoking("Reactivate")) return true;
		// The gallery loader is used if there is one, else the viewer's loader.
		MonoBehaviour l = (MonoBehaviour)UnityEngine.Object.FindObjectOfType(typeof(LoaderGalerii)) ?? (MonoBehaviour)UnityEngine.Object.FindObjectOfType(typeof(ViewerLoader));
		return l != null && l.IsInvoking("OnLoaded");
	}

	/// The GUI camera: the menu's own, else the second camera.
	static Camera GuiCamera()
	{
		if (GameMenu.instance != null) return GameMenu.instance.GUICamera;
		if (GalleryMenu.instance != null) return GalleryMenu.instance.GUICamera;
		Camera[] all = Camera.allCameras;
		// Without a menu, this returns the second camera in Camera.allCameras, or Camera.main when
		// there is only one camera.
		return all.Length > 1 ? all[1] : Camera.main;
	}

	/// The screen point of a world point through a camera that renders that layer, if on the screen.
	static bool OnScreen(Camera cam, Vector3 world, int layer, out Vector3 p)
	{
		p = Vector3.zero;
		// The check fails for a missing camera, a disabled one, one that renders into a texture,
		// or one whose culling mask leaves out the object's layer.
		if (cam == null || !cam.enabled || cam.targetTexture != null || (cam.cullingMask & (1 << layer)) == 0) return false;
		p = cam.WorldToScreenPoint(world);
		// z is the depth along the view and must lie between the clip planes, while x and y must
		// fall inside the screen.
		return p.z >= cam.nearClipPlane && p.z <= cam.farClipPlane && p.x >= 0 && p.x <= Screen.width && p.y >= 0 && p.y <= Screen.height;
	}

	static bool FindButton(Buttons id, out Vector3 p)
	{
		p = Vector3.zero;
		foreach (var (b, q) in VisibleButtons())
			if (b.ButtonID == id) { p = q; return true; }
		return false;
	}

	/// Buttons on active objects with an enabled collider, on the screen through the GUI camera.
	static List<(Button, Vector3)> VisibleButtons()
	{
		List<(Button, Vector3)> list = new List<(Button, Vector3)>();
		Vector3 p;
		Camera guiCamera = GuiCamera();
		foreach (Button b in UnityEngine.Object.FindObjectsOfType(typeof(Button)))
			if (b.gameObject.active && b.collider != null && b.collider.enabled && OnScreen(guiCamera, b.transform.position, b.gameObject.layer, out p))
				list.Add((b, p));
		return list;
	}

	static void Menu(string obj, string item)
	{
		GameObject g = GameObject.Find(obj);
		if (g == null) { Player.Print("menu: no object " + obj); return; }
		// Every component's instance methods, public or not, are searched for a ContextMenu
		// attribute whose first argument is the item's text. The first match runs with no
		// arguments.
		foreach (Component c in g.GetComponents(typeof(Component)))
			foreach (MethodInfo m in c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				foreach (CustomAttributeData d in m.GetCustomAttributesData())
					if (d.AttributeType == typeof(ContextMenu) && d.ConstructorArguments.Count > 0 && (string)d.ConstructorArguments[0].Value == item)
					{
						m.Invoke(c, null);
						Player.Print("menu: " + c.GetType().Name + " \"" + item + "\" done on " + obj);
						return;
					}
		Player.Print("menu: no item \"" + item + "\" on " + obj);
	}

	static string Pt(Vector3 p) { return "(" + Mathf.RoundToInt(p.x) + "," + Mathf.RoundToInt(p.y) + ")"; }
	static string F(float f) { return f.ToString("0.00", CultureInfo.InvariantCulture); }
	/// <summary>
	/// Each channel is scaled to 0..255 and rounded; for example, 0.5 gives 128, printed as "80".
	/// </summary>
	static string Hex(Color c) { return ((int)(c.r * 255 + 0.5f)).ToString("x2") + ((int)(c.g * 255 + 0.5f)).ToString("x2") + ((int)(c.b * 255 + 0.5f)).ToString("x2"); }
	/// <summary>
	/// Newlines become \n so each entry stays on one printed line.
	/// </summary>
	static string Esc(string s) { return s.Replace("\n", "\\n"); }

	/// Prints the screen as text.
	static void Show()
	{
		Camera guiCamera = GuiCamera();
		string page = "";
		// While a switch is running, the target page is shown as well.
		if (GameMenu.instance != null) page = " page " + GameMenu.instance.menu_state + (Switching(GameMenu.instance) ? " (switching to " + GameMenu.instance.next_menu_state + ")" : "");
		else if (GalleryMenu.instance != null) page = " page " + GalleryMenu.instance.menu_state + (Switching(GalleryMenu.instance) ? " (switching to " + GalleryMenu.instance.next_menu_state + ")" : "");
		Player.Print((viewer ? "viewer" : "level " + Player.LoadedLevel) + page + ", frame " + Player.FrameCount + ", screen " + Screen.width + "x" + Screen.height);

		StringBuilder s = new StringBuilder("buttons:");
		foreach (var (b, p) in VisibleButtons()) s.Append(" " + b.ButtonID + Pt(p));
		Player.Print(s.ToString());

		foreach (var (kind, rect, text) in Player.GuiShown)
			Player.Print("gui " + kind + " \"" + Esc(text) + "\"" + (kind == "Box" ? "" : " (" + Mathf.RoundToInt(rect.x + rect.width / 2) + "," + Mathf.RoundToInt(Screen.height - rect.y - rect.height / 2) + ")"));

		s = new StringBuilder("pictures:");
		foreach (Renderer r in UnityEngine.Object.FindObjectsOfType(typeof(Renderer)))
		{
			Vector3 p;
			// A renderer is listed by its main texture's name, or by the texture's size when the
			// name is empty. TextMesh renderers are left to the texts list.
			Texture t = r.sharedMaterial != null ? r.sharedMaterial.GetTexture("_MainTex") : null;
			if (t != null && r.enabled && r.GetComponent(typeof(TextMesh)) == null && OnScreen(guiCamera, r.transform.position, r.gameObject.layer, out p))
				s.Append(" " + r.name + "=" + (t.name != "" ? t.name : t.width + "x" + t.height) + Pt(p));
		}
		Player.Print(s.ToString());

		Player.Print("texts:");
		foreach (TextMesh t in UnityEngine.Object.FindObjectsOfType(typeof(TextMesh)))
		{
			Vector3 p;
			if (!t.gameObject.active || t.renderer != null && !t.renderer.enabled || string.IsNullOrEmpty(t.text)) continue;
			// Each text is tried through every camera and printed once, at the first camera that
			// shows it.
			foreach (Camera c in Camera.allCameras)
				if (OnScreen(c, t.transform.position, t.gameObject.layer, out p)) { Player.Print("  \"" + Esc(t.text) + "\" " + Pt(p)); break; }
		}

		foreach (MenuSelector sel in UnityEngine.Object.FindObjectsOfType(typeof(MenuSelector)))
		{
			Vector3 p;
			// Only strips that the GUI camera shows and whose item list is filled are printed.
			if (!OnScreen(guiCamera, sel.transform.position, sel.gameObject.layer, out p) || sel.itemsy_selectora == null) continue;
			Player.Print("strip " + sel.name + ":");
			MenuSelectorItem chosen = sel.getSelection();
			// The private category choice is read by reflection, so a picked category is marked
			// selected as well as the chosen item.
			MenuSelectorItem cat = (MenuSelectorItem)typeof(MenuSelector).GetField("prev_category_selection", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(sel);
			foreach (GameObject g in sel.itemsy_selectora)
			{
				if (g == null || !g.active) continue;
				MenuSelectorItem it = (MenuSelectorItem)g.GetComponent(typeof(MenuSelectorItem));
				if (it == null) continue;
				// Names are chosen in this order: the material's name, then "Dzban" plus the save
				// id for collection items, then the category, then the object's name.
				string name = it.material != null ? it.material.name : it.ButtonMode == SelectorButtonMode.CollectionItem ? "Dzban" + it.saveID : it.Category != ShopCategory.None ? it.Category.ToString() : g.name;
				if (it.Podpis != null && it.Podpis.text != "") name += " \"" + Esc(it.Podpis.text) + "\"";
				p = guiCamera.WorldToScreenPoint(g.transform.position);
				Player.Print("  " + name + (it.material != null ? " price " + it.material.Cena : "") + (it == chosen || it == cat ? " selected" : "") + " " + Pt(p));
			}
		}

		GalleryCameraControl orbit = (GalleryCameraControl)UnityEngine.Object.FindObjectOfType(typeof(GalleryCameraControl));
		if (orbit != null)
			Player.Print("camera: distance " + F(-orbit.TheCamera.transform.localPosition.z) + ", pitch " + F(orbit.CamRotation.x) + ", heading " + F(orbit.CamRotation.y % 360));
		if (viewer) { ShowPot(); return; }
		Player.Print("money: " + SaveGame.getKapucha());
		s = new StringBuilder("collection:");
		// Save ids run from 0 up to, but not including, getSaveID. Each id with a Dzban pref key
		// is listed, marked (photo) when its png exists under the master path.
		for (int i = 0; i < SaveGame.getSaveID(); i++)
			if (PlayerPrefs.HasKey("Dzban" + i))
				s.Append(" Dzban" + i + (File.Exists(SaveGame.GetMasterPath() + "Dzban" + i + ".png") ? "(photo)" : ""));
		Player.Print(s.ToString());

		EmailPage mail = (EmailPage)UnityEngine.Object.FindObjectOfType(typeof(EmailPage));
		// The mail is printed only on the EmailBox page, and the reply only when its label is
		// active.
		if (mail != null && GameMenu.instance != null && GameMenu.instance.menu_state == MenuState.EmailBox)
		{
			Player.Print("mail " + mail.MessageNumber.text + ": from \"" + mail.From.text + "\", topic \"" + mail.Topic.text + "\"");
			foreach (string l in mail.Body.text.Split('\n')) Player.Print("  | " + l);
			if (mail.Reply.gameObject.active)
				foreach (string l in mail.Reply.text.Split('\n')) Player.Print("  > " + l);
		}
		OrderPreview order = OrderPreview.instance;
		Vector3 op;
		if (order != null && order.PhotoFrame.active && OnScreen(guiCamera, order.Photo.transform.position, order.Photo.layer, out op))
		{
			int shape = 0, paint = 0;
			// Stars are counted as the number of star objects that are active.
			foreach (GameObject g in order.GwiazdkiKsztaltu) if (g.active) shape++;
			foreach (GameObject g in order.GwiazdkiZnaczkow) if (g.active) paint++;
			Texture pic = order.Photo.renderer.sharedMaterial.GetTexture("_MainTex");
			Player.Print("order: photo " + (pic != null ? pic.name : "none") + " " + Pt(op) + " scale " + F(order.Photo.transform.localScale.x) + ", shape stars " + shape + "/5, paint stars " + paint + "/5"
				+ (order.ProgressBarBox.active ? ", sending " + Mathf.RoundToInt(order.Progress * 100) + "%" : ""));
		}
		ShowPot();
	}

	/// <summary>
	/// Categories and then their items are searched in order, and the first match is returned;
	/// without an inventory the result is null.
	/// </summary>
	static Materialy Item(Predicate<Materialy> match)
	{
		Inventory inv = Inventory.instance;
		if (inv == null || inv.Kategorie == null) return null;
		foreach (WzorekCategory k in inv.Kategorie)
			if (k.Lista != null)
				foreach (Materialy m in k.Lista)
					if (m != null && match(m)) return m;
		return null;
	}

	/// Runs of equal values over the 32 bands: "0-29 ffffff, 30-31 c03020".
	static string Runs(string[] v)
	{
		StringBuilder s = new StringBuilder();
		for (int i = 0, j; i < v.Length; i = j)
		{
			// j stops at the first value that differs; for example, [a, a, b] gives "0-1 a, 2 b".
			for (j = i + 1; j < v.Length && v[j] == v[i]; j++) { }
			s.Append((s.Length > 0 ? ", " : "") + (j - 1 > i ? i + "-" + (j - 1) : "" + i) + " " + v[i]);
		}
		return s.ToString();
	}

	static void ShowPot()
	{
		Rig r = Rig.Current;
		// Nothing is printed until the rig's first point exists.
		if (r == null || r.Points[0] == null) return;
		StringBuilder s = new StringBuilder("pot: height " + F(r.Points[1].localPosition.y / 0.9f) + ", rings");
		foreach (Transform t in r.Points) s.Append(" " + F(t.localScale.x));
		// raw: the clay is the visible pot's own texture; fired: the baked picture's clay quad
		Texture clay = r.Frozen.sharedMaterial.GetTexture("_MainTex");
		if (clay is RenderTexture) clay = r.Glina.sharedMaterial.GetTexture("_MainTex");
		string cn = clay != null ? clay.name : "";
		// A clay matches either by its raw texture name or by any of its fired texture names.
		Materialy glina = cn == "" ? null : Item(m => m.TeksturaName == cn || m.TeksturaBurnedName != null && Array.IndexOf(m.TeksturaBurnedName, cn) >= 0);
		s.Append(", clay " + (glina != null ? glina.name : cn == "" ? "none" : cn));
		// The ornament is identified by the exact mesh that the skin uses.
		Materialy orn = Item(m => { Materialy_Ornament o = (Materialy_Ornament)m.GetComponent(typeof(Materialy_Ornament)); return o != null && o.Mesh == r.Skin.sharedMesh; });
		s.Append(", ornament " + (orn != null ? orn.name : r.Skin.sharedMesh != null ? r.Skin.sharedMesh.name : "none"));
		s.Append(r.Frozen.sharedMaterial.GetTexture("_MainTex") is RenderTexture ? ", fired" : ", raw");
		Picker pk = Picker.instance;
		if (pk != null) s.Append(", tool " + pk.tool_mode + "/" + pk.malowanie_mode + ", brush " + (pk.wybrany_material != null ? pk.wybrany_material.name : "none"));
		Player.Print(s.ToString());
		Camera cam = Camera.main;
		if (cam != null)
		{
			s = new StringBuilder("  on screen (x of the axis..right edge, y) a ring:");
			foreach (Transform t in r.Points)
			{
				// The ring's centre and a point one ring-scale to the camera's right are both
				// projected, which gives the ring's span on the screen.
				Vector3 c = cam.WorldToScreenPoint(t.position), e = cam.WorldToScreenPoint(t.position + cam.transform.rotation * Vector3.right * t.localScale.x);
				s.Append(" (" + Mathf.RoundToInt(c.x) + ".." + Mathf.RoundToInt(e.x) + "," + Mathf.RoundToInt(c.y) + ")");
			}
			Player.Print(s.ToString());
		}
		string[] v = new string[32];
		// One sample is taken per band, from every second pixel row from 0 to 62.
		for (int i = 0; i < 32; i++) v[i] = Hex(r.Colors.GetPixel(0, i * 2));
		Player.Print("  colours: " + Runs(v));
		for (int i = 0; i < 32; i++)
		{
			Texture t = r.Stripes[i].sharedMaterial.GetTexture("_MainTex");
			string tn = t != null ? t.name : "";
			Materialy m = t == null ? null : Item(x => x.TeksturaName == tn);
			// A band with no texture prints "-", and a texture that matches no item prints its own
			// name.
			v[i] = t == null ? "-" : m != null ? m.name : tn;
		}
		Player.Print("  patterns: " + Runs(v));
	}
}
