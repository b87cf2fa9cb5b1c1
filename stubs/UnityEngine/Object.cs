// Stand-in for the Unity engine: Object (null-equality of destroyed objects, Destroy, Instantiate, Find).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		int id = ++nextId;
		string objName = "";
		internal bool destroyed;

		public virtual string name { get { return objName; } set { objName = value; } }
		/// <summary>
		/// Only the type's short name is printed here; Unity prints the full name, as in
		/// "(UnityEngine.GameObject)".
		/// </summary>
		public override string ToString() { return name + " (" + GetType().Name + ")"; }
		public override int GetHashCode() { return id; }
		public override bool Equals(object o) { return o is Object other ? this == other : (o == null && !Alive(this)); }

		internal static bool Alive(Object o) { return (object)o != null && !o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool la = Alive(a), lb = Alive(b);
			if (!la || !lb) return la == lb;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return Alive(o); }

		public static void Destroy(Object o) { if (Alive(o)) Player.DestroyLater(o); }
		public static void DestroyImmediate(Object o)
		{
			if (!Alive(o)) return;
			if (o is GameObject g) g.DestroyNow();
			else if (o is Component c) c.DestroyNow();
			else o.destroyed = true;
		}
		public static void DontDestroyOnLoad(Object o)
		{
			GameObject g = o is Component c ? c.gameObject : o as GameObject;
			if (g != null) g.transform.root.gameObject.keep = true;
		}

		public static Object FindObjectOfType(Type t)
		{
			Object[] all = FindObjectsOfType(t);
			return all.Length > 0 ? all[0] : null;
		}
		public static Object[] FindObjectsOfType(Type t)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject g in Player.objects)
			{
				if (!Alive(g) || !g.active) continue;
				if (t.IsInstanceOfType(g)) found.Add(g);
				foreach (Component c in g.components) if (t.IsInstanceOfType(c) && Alive(c)) found.Add(c);
			}
			return found.ToArray();
		}

		/// What Instantiate makes of an asset (not a GameObject or Component).
		internal virtual Object CloneObject()
		{
			Object copy = (Object)MemberwiseClone();
			copy.id = ++nextId;
			copy.name = name + "(Clone)";
			return copy;
		}

		public static Object Instantiate(Object original)
		{
			if (!Alive(original)) throw new ArgumentException("The thing you want to instantiate is null.");
			GameObject src = original is Component oc ? oc.gameObject : original as GameObject;
			if (src == null) return original.CloneObject();
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy;
			using (Player.Building())
			{
				copy = CloneTree(src, null, map);
				copy.name = src.name + "(Clone)";
				copy.transform.localPosition = src.transform.position;
				copy.transform.localRotation = src.transform.rotation;
				foreach (KeyValuePair<Object, Object> p in map)
					if (p.Key is Component c) CopyFields(c, (Component)p.Value, map);
			}
			return map[original];
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject g = new GameObject(src.name);
			map[src] = g;
			g.layer = src.layer;
			g.tag = src.tag;
			g.act = src.act;
			Transform t = g.transform;
			map[src.transform] = t;
			if (parent != null) { t.parentT = parent; parent.children.Add(t); }
			t.localPosition = src.transform.localPosition;
			t.localRotation = src.transform.localRotation;
			t.localScale = src.transform.localScale;
			foreach (Component c in src.components)
				if (!(c is Transform) && Alive(c)) map[c] = g.AddComponentRaw(c.GetType());
			foreach (Transform child in src.transform.children) CloneTree(child.gameObject, t, map);
			return g;
		}

		// Engine fields are copied shallowly; a script's public and [SerializeField] fields as Unity serializes them.
		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			Assembly engine = typeof(Object).Assembly;
			if (from is Behaviour b) ((Behaviour)to).enabledFlag = b.enabledFlag;
			for (Type t = from.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(Transform); t = t.BaseType)
			{
				bool script = t.Assembly != engine;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (script && (!Serialized(f) || f.IsInitOnly)) continue;
					object v = f.GetValue(from);
					if (script && !Serializable(v)) continue;
					f.SetValue(to, CopyValue(v, map, script));
				}
			}
			to.OnCloned();
		}

		// the fields Unity serializes: public or [SerializeField], not [NonSerialized]
		static bool Serialized(FieldInfo f) { return (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsNotSerialized; }
		static bool Serializable(object v)
		{
			if (v == null) return true;
			if (v is Array a) return Serializable(a.GetType().GetElementType());
			if (v is IList && v.GetType().IsGenericType) return Serializable(v.GetType().GetGenericArguments()[0]);
			return Serializable(v.GetType());
		}
		static bool Serializable(Type t)
		{
			return typeof(Object).IsAssignableFrom(t) || t == typeof(string) || t.IsValueType || (t.IsSerializable && !typeof(IEnumerable).IsAssignableFrom(t));
		}

		static object CopyValue(object v, Dictionary<Object, Object> map, bool deep)
		{
			// A null script field stays null in the copy here; Unity's serializer has no null for
			// custom serializable classes, so Unity's Instantiate gives such a field a new default
			// instance.
			if (v == null) return null;
			if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
			if (v is string || v.GetType().IsValueType) return v;
			if (v is Array a)
			{
				Type et = a.GetType().GetElementType();
				if (!deep && !typeof(Object).IsAssignableFrom(et)) return v;
				Array na = Array.CreateInstance(et, a.Length);
				for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map, deep), i);
				return na;
			}
			if (v is IList l && v.GetType().IsGenericType)
			{
				IList nl = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in l) nl.Add(CopyValue(e, map, deep));
				return nl;
			}
			if (!deep) return v;
			object copy = Activator.CreateInstance(v.GetType(), true);
			foreach (FieldInfo f in v.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				if (Serialized(f) && Serializable(f.GetValue(v)))
					f.SetValue(copy, CopyValue(f.GetValue(v), map, true));
			return copy;
		}
	}
}
