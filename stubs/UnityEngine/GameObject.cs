// Stand-in for the Unity engine: GameObject, Component, Behaviour, MonoBehaviour and messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool act = true, keep;
		Transform tr;
		/// <summary>
		/// Any number is accepted as the layer here; Unity logs an error for a layer outside 0 to
		/// 31.
		/// </summary>
		public int layer;
		/// <summary>
		/// Any string is accepted as the tag here; Unity throws when the tag is not defined in its
		/// tag manager.
		/// </summary>
		public string tag = "Untagged";

		public GameObject(string name, params Type[] types)
		{
			this.name = name;
			Player.objects.Add(this);
			tr = (Transform)AddComponentRaw(typeof(Transform));
			foreach (Type t in types) AddComponent(t);
		}

		public Transform transform { get { return tr; } }
		public Renderer renderer { get { return GetComponent(typeof(Renderer)) as Renderer; } }
		public Collider collider { get { return GetComponent(typeof(Collider)) as Collider; } }
		public Animation animation { get { return GetComponent(typeof(Animation)) as Animation; } }

		/// Unity 3.x: the object's own flag; children keep theirs.
		public bool active
		{
			get { return act; }
			set
			{
				if (act == value) return;
				act = value;
				if (Player.buildDepth > 0) return;
				if (value) Player.Wake(this);
				else
				{
					Player.StopCoroutines(this);
					foreach (Component c in components.ToArray()) c.UpdateLive();
				}
			}
		}
		public void SetActiveRecursively(bool state)
		{
			active = state;
			foreach (Transform t in tr.children.ToArray()) t.gameObject.SetActiveRecursively(state);
		}

		public static GameObject Find(string name)
		{
			string[] path = name.TrimStart('/').Split('/');
			foreach (GameObject g in Player.objects)
			{
				if (!Alive(g) || !g.act || g.name != path[0]) continue;
				if (path.Length == 1) return g;
				Transform t = g.transform.Find(name.TrimStart('/').Substring(path[0].Length + 1));
				if (t != null && t.gameObject.act) return t.gameObject;
			}
			return null;
		}

		public Component GetComponent(Type t)
		{
			foreach (Component c in components) if (t.IsInstanceOfType(c) && Alive(c)) return c;
			return null;
		}
		public T GetComponent<T>() where T : Component { return GetComponent(typeof(T)) as T; }
		public Component[] GetComponents(Type t)
		{
			List<Component> l = new List<Component>();
			foreach (Component c in components) if (t.IsInstanceOfType(c) && Alive(c)) l.Add(c);
			return l.ToArray();
		}
		public Component GetComponentInChildren(Type t)
		{
			Component[] all = GetComponentsInChildren(t, false);
			return all.Length > 0 ? all[0] : null;
		}
		Component[] GetComponentsInChildren(Type t, bool includeInactive)
		{
			List<Component> l = new List<Component>();
			Collect(t, includeInactive, l);
			return l.ToArray();
		}
		public T[] GetComponentsInChildren<T>() where T : Component { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
		{
			return Array.ConvertAll(GetComponentsInChildren(typeof(T), includeInactive), c => (T)c);
		}
		void Collect(Type t, bool inactive, List<Component> l)
		{
			if (!act && !inactive) return;
			l.AddRange(GetComponents(t));
			foreach (Transform c in tr.children) c.gameObject.Collect(t, inactive, l);
		}

		public Component AddComponent(Type t)
		{
			foreach (RequireComponent r in t.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
			Component c = AddComponentRaw(t);
			if (Player.buildDepth == 0 && act) Player.Wake(c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		internal Component AddComponentRaw(Type t)
		{
			Component c = (Component)Activator.CreateInstance(t, true);
			c.go = this;
			components.Add(c);
			Player.components.Add(c);
			if (Player.buildDepth > 0 && !(c is Transform)) Player.toWake.Add(c);
			return c;
		}

		public void SendMessage(string method) { SendMessage(method, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string method, object value) { SendMessage(method, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string method, SendMessageOptions options) { SendMessage(method, null, options); }
		public void SendMessage(string method, object value, SendMessageOptions options)
		{
			if (!Player.Send(this, method, value) && options == SendMessageOptions.RequireReceiver)
				Player.Print("[error] SendMessage " + method + " has no receiver!");
		}
		public void BroadcastMessage(string method, SendMessageOptions options) { BroadcastMessage(method, null, options); }
		public void BroadcastMessage(string method, object value, SendMessageOptions options)
		{
			if (!Broadcast(method, value) && options == SendMessageOptions.RequireReceiver)
				Player.Print("[error] BroadcastMessage " + method + " has no receiver!");
		}
		bool Broadcast(string method, object value)
		{
			if (!act) return false;
			bool got = Player.Send(this, method, value);
			foreach (Transform c in tr.children.ToArray()) got |= c.gameObject.Broadcast(method, value);
			return got;
		}

		internal void DestroyNow()
		{
			if (destroyed) return;
			foreach (Component c in components.ToArray()) c.DestroyNow();
			foreach (Transform c in tr.children.ToArray()) c.gameObject.DestroyNow();
			if (tr.parentT != null) tr.parentT.children.Remove(tr);
			tr.destroyed = true;
			destroyed = true;
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		internal bool awoken;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public Renderer renderer { get { return go.renderer; } }
		public Collider collider { get { return go.collider; } }
		public Animation animation { get { return go.animation; } }
		public override string name { get { return go.name; } set { go.name = value; } }

		public Component GetComponent(Type t) { return go.GetComponent(t); }
		public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }
		public Component GetComponentInChildren(Type t) { return go.GetComponentInChildren(t); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component { return go.GetComponentsInChildren<T>(includeInactive); }
		public void SendMessage(string method, SendMessageOptions options) { go.SendMessage(method, options); }
		public void SendMessage(string method, object value, SendMessageOptions options) { go.SendMessage(method, value, options); }
		public void BroadcastMessage(string method, SendMessageOptions options) { go.BroadcastMessage(method, options); }
		public void BroadcastMessage(string method, object value, SendMessageOptions options) { go.BroadcastMessage(method, value, options); }

		// Engine hooks: wake (after Awake), enable/disable (OnEnable/OnDisable), destroy, after Instantiate.
		internal virtual void UpdateLive() { }
		internal virtual void OnCloned() { }
		internal virtual void DestroyNow()
		{
			// A Transform is silently kept here; Unity also keeps it, but logs an error saying a
			// Transform cannot be destroyed.
			if (destroyed || this is Transform) return;
			bool wasLive = awoken;
			go.components.Remove(this);
			UpdateLive();
			if (wasLive && this is MonoBehaviour) Player.Call(this, "OnDestroy");
			destroyed = true;
			if (this is MonoBehaviour mb) Player.StopCoroutines(mb);
		}
	}

	public class Behaviour : Component
	{
		internal bool enabledFlag = true, live;
		public bool enabled { get { return enabledFlag; } set { enabledFlag = value; UpdateLive(); } }
		internal override void UpdateLive()
		{
			bool on = awoken && enabledFlag && go.act && go.components.Contains(this) && !go.destroyed;
			if (on == live) return;
			live = on;
			OnLive(on);
		}
		internal virtual void OnLive(bool on) { }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;
		internal override void OnLive(bool on) { Player.Call(this, on ? "OnEnable" : "OnDisable"); }

		public static void print(object message) { Debug.Log(message); }

		public void Invoke(string methodName, float time) { Player.invokes.Add(new Player.Pending(this, methodName, time)); }
		public bool IsInvoking(string methodName) { return Player.invokes.Exists(p => p.owner == this && p.method == methodName); }

		public Coroutine StartCoroutine(IEnumerator routine) { return Player.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = Player.FindMethod(GetType(), methodName, value == null ? 0 : 1);
			if (m == null) { Player.Print("[error] Coroutine '" + methodName + "' couldn't be started!"); return null; }
			IEnumerator routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
			return Player.StartCoroutine(this, routine, methodName);
		}
		public void StopCoroutine(string methodName) { Player.StopCoroutines(c => c.owner == this && c.method == methodName); }
	}

	/// What StartCoroutine gives; `yield return` it to wait for its end.
	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal string method;
		internal IEnumerator routine;
		internal object wait;
		internal int lastFrame;
		internal bool done;
	}
}
