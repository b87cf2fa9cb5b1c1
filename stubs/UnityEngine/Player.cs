// Stand-in for the Unity engine: the player loop, and the Player API the start and the tests drive it with (not Unity's API).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Player
	{
		public static TextWriter Out = Console.Out;
		public static void Print(string line) { Out.WriteLine(line); }

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Component> components = new List<Component>();
		internal static List<Component> toWake = new List<Component>();
		internal static List<Object> toDestroy = new List<Object>();
		internal static List<Pending> invokes = new List<Pending>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static int buildDepth, pendingLevel = -1;
		internal static bool quitAsked;
		static Dictionary<int, Action> builders = new Dictionary<int, Action>();
		static Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		static string assets;

		public static string AssetsPath
		{
			get { return assets ?? (assets = FindAssets(Directory.GetCurrentDirectory()) ?? FindAssets(AppContext.BaseDirectory) ?? Path.GetFullPath("Assets")); }
			set { assets = value; }
		}
		static string FindAssets(string dir)
		{
			for (; dir != null; dir = Path.GetDirectoryName(dir))
				if (Directory.Exists(Path.Combine(dir, "Assets")) && Directory.Exists(Path.Combine(dir, "src"))) return Path.Combine(dir, "Assets");
			return null;
		}
		public static string ServerFolder { get; set; } = Path.Combine(Path.GetTempPath(), "unity-standin", "server");
		public static int LoadedLevel { get; private set; }
		public static int FrameCount { get; private set; }
		public static bool HasQuit { get; private set; }
		/// The GUI controls (kind, rect from the top left, text) drawn by OnGUI in the last frame.
		public static IReadOnlyList<(string kind, Rect rect, string text)> GuiShown { get { return GUI.Shown; } }

		public static void NewWorld(string dataDir)
		{
			foreach (GameObject g in objects) { g.destroyed = true; foreach (Component c in g.components) c.destroyed = true; }
			objects.Clear(); components.Clear(); toWake.Clear(); toDestroy.Clear(); invokes.Clear(); coroutines.Clear(); builders.Clear();
			buildDepth = 0; pendingLevel = -1; quitAsked = false; HasQuit = false; FrameCount = 0; LoadedLevel = 0;
			Input.Reset(); GUI.Reset(); Resources.cache.Clear();
			// Every new world starts with a 960 by 640 screen; Unity takes the size from the
			// device or window.
			Screen.width = 960; Screen.height = 640;
			// Every new world restarts from the same seed, so random sequences repeat from run to
			// run; Unity's sequence differs on each run.
			Random.seed = 12345;
			PlayerPrefs.Flush();
			Directory.CreateDirectory(dataDir);
			Application.persistentDataPath = Path.GetFullPath(dataDir);
			ServerFolder = Path.Combine(Application.persistentDataPath, "server");
			PlayerPrefs.Load();
		}

		public static void RegisterLevel(int level, Action build) { builders[level] = build; }
		public static void LoadLevel(int level)
		{
			if (!builders.TryGetValue(level, out Action build)) { Print("[error] Level " + level + " couldn't be loaded: no builder."); return; }
			foreach (GameObject g in objects.ToArray())
				if (Object.Alive(g) && g.transform.parentT == null && !g.keep) g.DestroyNow();
			Compact();
			LoadedLevel = level;
			BuildScene(build);
		}
		/// Takes an object and its children out of the scene, as a prefab asset is: it never wakes,
		/// updates or is found; Instantiate copies it into the scene.
		public static void Asset(GameObject root)
		{
			objects.Remove(root);
			foreach (Component c in root.components) { components.Remove(c); toWake.Remove(c); }
			foreach (Transform t in root.transform.children) Asset(t.gameObject);
		}
		public static void BuildScene(Action build)
		{
			using (Building()) build();
		}

		/// While a scope is open, new objects don't wake; closing the outermost wakes them in creation order.
		internal static IDisposable Building() { buildDepth++; return new Scope(); }
		sealed class Scope : IDisposable
		{
			public void Dispose()
			{
				if (--buildDepth > 0) return;
				Component[] wake = toWake.ToArray();
				toWake.Clear();
				foreach (Component c in wake) Wake(c);
			}
		}
		internal static void Wake(GameObject g) { foreach (Component c in g.components.ToArray()) Wake(c); }
		internal static void Wake(Component c)
		{
			if (!Object.Alive(c) || !c.go.act) return;
			if (!c.awoken)
			{
				c.awoken = true;
				if (c is MonoBehaviour) Call(c, "Awake");
			}
			c.UpdateLive();
		}

		// The frame: Start, Update, Invoke, coroutines, animations, LateUpdate, OnGUI, then destroys and level loads.
		public static void Step(int frames = 1)
		{
			for (int i = 0; i < frames && !HasQuit; i++)
			{
				FrameCount++;
				Input.NextFrame();
				bool more = true;
				while (more)
				{
					more = false;
					foreach (MonoBehaviour m in Live())
						if (!m.started && m.live) { m.started = more = true; Call(m, "Start"); }
				}
				Pass("Update");
				foreach (Pending p in invokes.ToArray())
				{
					if (p.frame >= FrameCount || p.due > Time.now + 1e-6) continue;
					invokes.Remove(p);
					if (!Object.Alive(p.owner)) continue;
					MethodInfo mi = FindMethod(p.owner.GetType(), p.method, 0);
					if (mi == null) Print("[error] Trying to Invoke method: " + p.owner.GetType().Name + "." + p.method + " couldn't be called.");
					else Invoke(p.owner, mi, null);
				}
				foreach (Coroutine co in coroutines.ToArray())
				{
					if (co.done || co.lastFrame == FrameCount) continue;
					// Only an unfinished Coroutine holds a routine back. Any other yielded value,
					// a WaitForSeconds included, lets the routine resume on the next frame,
					// whereas Unity waits out the time.
					if (co.wait is Coroutine c && !c.done) continue;
					Resume(co);
				}
				foreach (Component c in components.ToArray())
					if (c is Animation a && a.live) a.Advance(Time.deltaTime);
				Pass("LateUpdate");
				GUI.BeginFrame();
				// OnGUI runs once a frame here; Unity calls it several times a frame, once for
				// layout and once for each event, such as a repaint.
				Pass("OnGUI");
				GUI.EndFrame();
				foreach (Object o in toDestroy.ToArray()) Object.DestroyImmediate(o);
				toDestroy.Clear();
				Compact();
				if (pendingLevel >= 0) { int l = pendingLevel; pendingLevel = -1; LoadLevel(l); }
				if (quitAsked) Quit();
				PlayerPrefs.Flush();
			}
		}
		static List<MonoBehaviour> Live()
		{
			List<MonoBehaviour> l = new List<MonoBehaviour>();
			foreach (Component c in components.ToArray()) if (c is MonoBehaviour m && !m.destroyed) l.Add(m);
			return l;
		}
		static void Pass(string callback)
		{
			foreach (MonoBehaviour m in Live()) if (m.started && m.live && !m.destroyed) Call(m, callback);
		}
		static void Compact()
		{
			objects.RemoveAll(g => g.destroyed);
			components.RemoveAll(c => c.destroyed);
			coroutines.RemoveAll(c => c.done);
		}
		internal static void DestroyLater(Object o) { if (!toDestroy.Contains(o)) toDestroy.Add(o); }

		// Reflection on the game's scripts, private methods included.
		internal static MethodInfo FindMethod(Type type, string name, int args)
		{
			var key = (type, name, args);
			if (methods.TryGetValue(key, out MethodInfo found)) return found;
			MethodInfo best = null;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					int n = m.GetParameters().Length;
					if (m.Name != name || n > 1) continue;
					if (n == args) { best = m; goto done; }
					if (best == null) best = m;
				}
			done:
			return methods[key] = best;
		}
		internal static void Call(Component c, string name)
		{
			MethodInfo m = FindMethod(c.GetType(), name, 0);
			if (m != null && m.GetParameters().Length == 0) Invoke(c, m, null);
		}
		internal static void Invoke(Component c, MethodInfo m, object value)
		{
			object[] args = null;
			if (m.GetParameters().Length == 1)
			{
				Type pt = m.GetParameters()[0].ParameterType;
				args = new[] { value == null && pt.IsValueType ? Activator.CreateInstance(pt) : value };
			}
			try
			{
				if (m.Invoke(c, args) is IEnumerator e && c is MonoBehaviour mb) StartCoroutine(mb, e, m.Name);
			}
			catch (Exception ex) { Report(ex); }
		}
		internal static void Report(Exception e)
		{
			while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			MethodBase at = new StackTrace(e).GetFrame(0)?.GetMethod();
			Print("[exception] " + e.GetType().Name + ": " + e.Message + (at != null ? " at " + at.DeclaringType?.Name + "." + at.Name : ""));
		}
		/// SendMessage: every script on the object with the method (disabled ones too); false if none has it.
		internal static bool Send(GameObject g, string method, object value)
		{
			if (!g.act) return false;
			bool got = false;
			foreach (Component c in g.components.ToArray())
			{
				if (!(c is MonoBehaviour) || c.destroyed) continue;
				MethodInfo m = FindMethod(c.GetType(), method, value == null ? 0 : 1);
				if (m == null) continue;
				got = true;
				Invoke(c, m, value);
			}
			return got;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
		{
			if (!owner.go.act) { Print("[error] Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!"); return null; }
			Coroutine co = new Coroutine { owner = owner, routine = routine, method = method };
			coroutines.Add(co);
			Resume(co);
			return co;
		}
		static void Resume(Coroutine co)
		{
			co.lastFrame = FrameCount;
			try
			{
				if (co.routine.MoveNext()) { co.wait = co.routine.Current; return; }
			}
			catch (Exception e) { Report(e); }
			co.done = true;
		}
		internal static void StopCoroutines(Predicate<Coroutine> which)
		{
			foreach (Coroutine co in coroutines) if (which(co)) co.done = true;
		}
		internal static void StopCoroutines(MonoBehaviour m) { StopCoroutines(co => co.owner == m); }
		internal static void StopCoroutines(GameObject g) { StopCoroutines(co => co.owner.go == g); }

		internal sealed class Pending
		{
			public MonoBehaviour owner;
			public string method;
			public double due;
			public int frame;
			public Pending(MonoBehaviour owner, string method, float delay) { this.owner = owner; this.method = method; due = Time.now + delay; frame = FrameCount; }
		}

		// Input and the device, for the start.
		public static void SetMouse(float x, float y) { Input.mouse = new Vector3(x, y, 0); }
		public static void MouseButton(int button, bool down) { Input.Queue(KeyCode.Mouse0 + button, down); }
		public static void Key(KeyCode key, bool down) { Input.Queue(key, down); }
		public static void Scroll(float delta) { Input.scrollNext += delta; }
		public static void Type(string text) { Input.typedNext += text; }
		public static void Tilt(Vector3 acceleration) { Input.accel = acceleration; }
		public static void SetScreen(int width, int height) { Screen.width = width; Screen.height = height; }

		public static void Pause() { Broadcast("OnApplicationPause", true); PlayerPrefs.Flush(); }
		public static void Resume() { Broadcast("OnApplicationPause", false); }
		public static void Quit()
		{
			if (HasQuit) return;
			Broadcast("OnApplicationQuit", null);
			HasQuit = true;
			PlayerPrefs.Flush();
		}
		static void Broadcast(string method, object value)
		{
			foreach (MonoBehaviour m in Live())
			{
				MethodInfo mi = FindMethod(m.GetType(), method, value == null ? 0 : 1);
				if (m.awoken && m.go.act && mi != null) Invoke(m, mi, value);
			}
		}
	}
}
