// Stand-in for the Unity engine: Time, Application, Screen, Input, iPhoneInput, iPhoneSettings, Debug, PlayerPrefs, Resources.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace UnityEngine
{
	public static class Time
	{
		internal static double now { get { return Player.FrameCount / 30.0; } }
		public static float time { get { return (float)now; } }
		/// <summary>
		/// Each frame lasts exactly 1/30 s here, whereas Unity measures the real frame length.
		/// </summary>
		public static float deltaTime { get { return 1f / 30f; } }
		/// The stand-in's device runs at the fixed step, so real time is frame time.
		public static float realtimeSinceStartup { get { return (float)now; } }
	}

	public static class Application
	{
		public static void LoadLevel(int level) { Player.pendingLevel = level; }
		public static void Quit() { Player.quitAsked = true; }
		/// <summary>
		/// Only prints the address, where Unity opens it, and ExternalCall below likewise only
		/// prints the call.
		/// </summary>
		public static void OpenURL(string url) { Player.Print("[OpenURL] " + url); }
		public static void ExternalCall(string functionName, params object[] args)
		{
			Player.Print("[ExternalCall] " + functionName + "(" + string.Join(", ", args.Select(a => a is string s ? "\"" + s + "\"" : Convert.ToString(a, CultureInfo.InvariantCulture))) + ")");
		}
		/// <summary>
		/// Platform, editor flag and system language are fixed here, not read from the device as in
		/// Unity.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static bool isEditor { get { return false; } }
		public static string dataPath { get { return Player.AssetsPath; } }
		public static string persistentDataPath { get; internal set; } = Path.Combine(Path.GetTempPath(), "unity-standin");
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
	}

	public static class Screen
	{
		public static int width { get; internal set; }
		public static int height { get; internal set; }
		/// <summary>
		/// Derived only from width and height here, whereas Unity reports the device's actual
		/// screen orientation.
		/// </summary>
		public static ScreenOrientation orientation { get { return width >= height ? ScreenOrientation.LandscapeLeft : ScreenOrientation.Portrait; } }
	}

	public static class Input
	{
		internal static Vector3 mouse, accel;
		internal static float scroll, scrollNext;
		internal static string typed = "", typedNext = "";
		static HashSet<KeyCode> held = new HashSet<KeyCode>(), downs = new HashSet<KeyCode>(), ups = new HashSet<KeyCode>();
		static List<KeyValuePair<KeyCode, bool>> queue = new List<KeyValuePair<KeyCode, bool>>();

		internal static void Reset()
		{
			mouse = accel = Vector3.zero; scroll = scrollNext = 0; typed = typedNext = "";
			held.Clear(); downs.Clear(); ups.Clear(); queue.Clear();
		}
		internal static void Queue(KeyCode key, bool down) { queue.Add(new KeyValuePair<KeyCode, bool>(key, down)); }
		/// What was fed since the last frame shows in this frame: Down/Up only now, held until released.
		internal static void NextFrame()
		{
			downs.Clear(); ups.Clear();
			foreach (KeyValuePair<KeyCode, bool> e in queue)
			{
				if (e.Value && held.Add(e.Key)) downs.Add(e.Key);
				if (!e.Value && held.Remove(e.Key)) ups.Add(e.Key);
			}
			queue.Clear();
			scroll = scrollNext; scrollNext = 0;
			typed = typedNext; typedNext = "";
		}

		public static Vector3 mousePosition { get { return mouse; } }
		public static bool GetMouseButton(int button) { return held.Contains(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return downs.Contains(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return ups.Contains(KeyCode.Mouse0 + button); }
		public static bool GetKeyUp(KeyCode key) { return ups.Contains(key); }
		public static float GetAxis(string axisName)
		{
			// Only the scroll wheel axis exists here, whereas Unity's default setup also has axes
			// such as Horizontal, which throw here.
			if (axisName == "Mouse ScrollWheel") return scroll;
			throw new ArgumentException("Input Axis " + axisName + " is not setup.");
		}
		public static string inputString { get { return typed; } }
		public static DeviceOrientation deviceOrientation { get { return (DeviceOrientation)Screen.orientation; } }
	}

	public static class iPhoneInput
	{
		public static Vector3 acceleration { get { return Input.accel; } }
	}

	public static class iPhoneSettings
	{
		/// <summary>
		/// Always Wi-Fi here, whereas Unity reports the real network state.
		/// </summary>
		public static iPhoneNetworkReachability internetReachability { get { return iPhoneNetworkReachability.ReachableViaWiFiNetwork; } }
	}

	public static class Debug
	{
		public static void Log(object message) { Player.Print("[log] " + message); }
		/// <summary>
		/// The context is dropped, whereas Unity uses it to highlight the object in the editor.
		/// </summary>
		public static void Log(object message, Object context) { Log(message); }
		public static void LogError(object message) { Player.Print("[error] " + message); }
		/// Draws in the editor's scene view only: nothing to do here.
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
	}

	/// Kept in persistentDataPath/PlayerPrefs.xml, written at the end of a frame that changed it (and at exit).
	public static class PlayerPrefs
	{
		static Dictionary<string, object> prefs = new Dictionary<string, object>();
		static bool dirty;
		static PlayerPrefs() { AppDomain.CurrentDomain.ProcessExit += (s, e) => Flush(); }
		internal static void Flush() { if (dirty) Save(); }
		static string File { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.xml"); } }

		internal static void Load()
		{
			prefs.Clear();
			dirty = false;
			if (!System.IO.File.Exists(File)) return;
			foreach (XElement e in XElement.Load(File).Elements())
			{
				string k = (string)e.Attribute("key"), v = e.Value;
				prefs[k] = e.Name == "int" ? int.Parse(v, CultureInfo.InvariantCulture) : e.Name == "float" ? float.Parse(v, CultureInfo.InvariantCulture) : (object)v;
			}
		}
		public static void Save()
		{
			dirty = false;
			Directory.CreateDirectory(Application.persistentDataPath);
			new XElement("prefs", prefs.Select(p => new XElement(p.Value is int ? "int" : p.Value is float ? "float" : "string",
				new XAttribute("key", p.Key), Convert.ToString(p.Value, CultureInfo.InvariantCulture)))).Save(File);
		}
		static void Set(string key, object value) { prefs[key] = value; dirty = true; }
		static T Get<T>(string key, T defaultValue) { return prefs.TryGetValue(key, out object v) && v is T t ? t : defaultValue; }

		public static void SetInt(string key, int value) { Set(key, value); }
		public static int GetInt(string key) { return Get(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
		public static void SetString(string key, string value) { Set(key, value); }
		public static string GetString(string key) { return Get(key, ""); }
		public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
		public static bool HasKey(string key) { return prefs.ContainsKey(key); }
		public static void DeleteKey(string key) { dirty |= prefs.Remove(key); }
		public static void DeleteAll() { prefs.Clear(); dirty = true; }
	}

	/// Assets/Resources/<path>.txt gives a TextAsset, <path>.png a Texture2D; loaded once.
	public static class Resources
	{
		internal static Dictionary<string, Object> cache = new Dictionary<string, Object>();

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static Object Load(string path, Type type)
		{
			string key = path + "|" + type.Name;
			if (cache.TryGetValue(key, out Object hit) && hit != null) return hit;
			string file = Path.Combine(Player.AssetsPath, "Resources", path);
			Object found = null;
			// Only .txt and .png files are tried, text first, whereas Unity loads many more asset
			// types.
			foreach (string ext in new[] { ".txt", ".png" })
			{
				if (!System.IO.File.Exists(file + ext)) continue;
				byte[] data = System.IO.File.ReadAllBytes(file + ext);
				Object o;
				if (ext == ".png")
				{
					Texture2D tex = new Texture2D(2, 2);
					tex.LoadImage(data);
					o = tex;
				}
				else o = new TextAsset(data);
				if (!type.IsInstanceOfType(o)) continue;
				o.name = Path.GetFileName(path);
				found = o;
				break;
			}
			if (found != null) cache[key] = found;
			return found;
		}
	}
}
