// Small scene builders shared by the level builders (Level0, and the host's Gallery/Viewer/Rig):
// plain objects, blank quads, labels, buttons, selector item prefabs, stand-in clips, SaveGame.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Make
{
	// Prefabs are assets outside the scene in Unity; here they are built under one root, far out of
	// every camera's sight, which EndPrefabs takes out of the scene.
	static GameObject prefabs;

	public static void EndPrefabs()
	{
		if (prefabs != null) Player.Asset(prefabs);
		prefabs = null;
	}

	public static Material Blank()
	{
		return new Material(Shader.Find("Diffuse"));
	}

	public static GameObject Obj(string name, Transform parent, Vector3 localPos)
	{
		GameObject g = new GameObject(name);
		if (parent != null) g.transform.parent = parent;
		g.transform.localPosition = localPos;
		return g;
	}

	public static T Add<T>(string name, Transform parent, Vector3 localPos) where T : Component
	{
		return Obj(name, parent, localPos).AddComponent<T>();
	}

	static Dictionary<Vector2, Mesh> quads = new Dictionary<Vector2, Mesh>();
	/// A w x h quad in the xy plane, facing -z (toward the cameras).
	public static Mesh QuadMesh(float w, float h)
	{
		Mesh m;
		Vector2 key = new Vector2(w, h);
		if (quads.TryGetValue(key, out m) && m != null) return m;
		m = new Mesh();
		m.name = "Quad";
		w /= 2; h /= 2;
		m.vertices = new Vector3[] { new Vector3(-w, -h, 0), new Vector3(w, -h, 0), new Vector3(w, h, 0), new Vector3(-w, h, 0) };
		m.uv = new Vector2[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(1, 1), new Vector2(0, 1) };
		m.triangles = new int[] { 0, 2, 1, 0, 3, 2 };
		m.RecalculateNormals();
		m.RecalculateBounds();
		quads[key] = m;
		return m;
	}

	/// A blank quad (own material), w x h.
	public static GameObject Quad(string name, Transform parent, Vector3 localPos, float w, float h)
	{
		GameObject g = Obj(name, parent, localPos);
		g.AddComponent<MeshFilter>().sharedMesh = QuadMesh(w, h);
		g.AddComponent<MeshRenderer>().sharedMaterial = Blank();
		return g;
	}

	/// A quad with a BoxCollider of its size on the given layer (buttons, strips, drag areas).
	public static GameObject Pad(string name, Transform parent, Vector3 localPos, float w, float h, int layer)
	{
		GameObject g = Quad(name, parent, localPos, w, h);
		g.AddComponent<BoxCollider>().size = new Vector3(w, h, 0.1f);
		g.layer = layer;
		return g;
	}

	/// A TextMesh label. With a textID it carries TextSettings (localized, scaled by mScale);
	/// without one the text is the scripts' (formats, numbers, names).
	public static TextMesh Label(string name, Transform parent, Vector3 localPos, string textID, string text, float scale)
	{
		GameObject g = Obj(name, parent, localPos);
		TextMesh t = g.AddComponent<TextMesh>();
		g.AddComponent<MeshRenderer>().sharedMaterial = Blank();
		t.text = text != null ? text : "";
		g.transform.localScale = Vector3.one * scale;
		if (textID != null)
		{
			TextSettings s = g.AddComponent<TextSettings>();
			s.textID = textID;
			s.mScale = scale;
			s.mEmailScale = 0.026f;
			s.mColor = Color.white;
		}
		return t;
	}

	/// A button: Button with its id, a 1.6 x 0.5 quad with a BoxCollider on layer 9, and a label
	/// carrying textID "ID_BTN_" + the id's name.
	public static GameObject Button(Buttons id, Transform parent, Vector3 localPos)
	{
		GameObject g = Pad(id.ToString(), parent, localPos, 1.6f, 0.5f, 9);
		g.AddComponent<Button>().ButtonID = id;
		Label("Label", g.transform, new Vector3(0, 0, -0.05f), "ID_BTN_" + id, null, 0.1f);
		return g;
	}

	/// A parked prefab root (see `prefabs`).
	public static GameObject Prefab(string name, float w, float h, int layer)
	{
		if (prefabs == null) prefabs = Obj("Prefabs", null, new Vector3(0, -10000, 0));
		return Pad(name, prefabs.transform, Vector3.zero, w, h, layer);
	}

	/// A selector item prefab: MenuSelectorItem, a 1 x 1 quad, BoxCollider on layer 11, and the
	/// "Podpis" TextMesh with TextSettings (text: the price format "{0}" or blank).
	public static GameObject SelectorItem(string name, SelectorButtonMode mode, string podpis)
	{
		GameObject g = Prefab(name, 1, 1, 11);
		MenuSelectorItem m = g.AddComponent<MenuSelectorItem>();
		m.ButtonMode = mode;
		m.SelectColor = Color.yellow;
		m.DeselectColor = Color.white;
		m.Podpis = Label("Podpis", g.transform, new Vector3(0, -0.6f, -0.05f), "ID_EMPTY", podpis, 0.08f);
		return g;
	}

	/// A clip of `length` seconds: each curve drives a float property (of `type` on the clip's
	/// object) linearly from..to; events are (time, function) sent to the object.
	public static AnimationClip Clip(string name, float length, Type type, (string property, float from, float to)[] curves,
		params (float time, string function)[] events)
	{
		AnimationClip c = new AnimationClip();
		c.name = name;
		foreach (var k in curves)
			c.SetCurve("", type, k.property, AnimationCurve.Linear(0, k.from, length, k.to));
		foreach (var e in events)
		{
			AnimationEvent ev = new AnimationEvent();
			ev.time = e.time;
			ev.functionName = e.function;
			c.AddEvent(ev);
		}
		return c;
	}

	/// The Animation of g holding the clips (the first one is its default clip); nothing plays by itself.
	public static Animation Anim(GameObject g, params AnimationClip[] clips)
	{
		Animation a = g.GetComponent<Animation>();
		if (a == null) a = g.AddComponent<Animation>();
		a.playAutomatically = false;
		foreach (AnimationClip c in clips)
			a.AddClip(c, c.name);
		if (clips.Length > 0) a.clip = clips[0];
		return a;
	}

	/// SaveGame with its Inspector values: Demo (the lite build), the lite build's collection
	/// slots and shop categories (indices into the inventory's Kategorie: clays, paints, basic patterns).
	public static SaveGame Save(Inventory inv, bool demo)
	{
		SaveGame s = Add<SaveGame>("SaveGame", null, Vector3.zero);
		s.Demo = demo;
		s.DemoIleSlotowKolekcji = 3;
		List<int> kategorie = new List<int>();
		for (int i = 0; i != inv.Kategorie.Length; i++)
		{
			ShopCategory k = inv.Kategorie[i].Kategoria;
			if (k == ShopCategory.Glinki || k == ShopCategory.Farby || k == ShopCategory.WzorkiBasic)
				kategorie.Add(i);
		}
		s.DemoKategorie = kategorie.ToArray();
		return s;
	}
}
