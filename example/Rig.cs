// The pot rig, one piece of code for level 0 (Picker), the gallery (LoaderGalerii) and the web viewer
// (ViewerLoader): eight control points as the bones of a skinned lathe mesh, SkinnedMesh writing the
// frozen copy, 32 stripes, the colour and marker textures and the bake camera. The pot stands at the
// world origin, its base at y = 0.
using UnityEngine;

public class Rig
{
	public const int Rings = 8, Segments = 16;
	public static Rig Current;

	public Transform[] Points = new Transform[Rings];
	public SkinnedMeshRenderer Skin;
	public SkinnedMesh Skinned;
	public MeshRenderer Frozen;
	public Renderer[] Stripes = new Renderer[32];
	public Texture2D Colors, Marker;
	public Renderer Glina;
	public Transform Shadow;
	public GameObject Zoomer;
	public Materialy_Ornament Plain;
	public BakeCamera Bake;

	/// A lathe mesh: one ring of radius radius[i] a bone, rings at the bones' start heights (0.9 apart),
	/// each ring weighted to its bone, bindposes the inverse start matrices of the bones.
	public static Mesh LatheMesh(string name, float[] radius)
	{
		int c = Segments + 1;
		Vector3[] v = new Vector3[Rings * c];
		Vector2[] uv = new Vector2[v.Length];
		BoneWeight[] w = new BoneWeight[v.Length];
		int[] t = new int[(Rings - 1) * Segments * 6];
		Matrix4x4[] bind = new Matrix4x4[Rings];
		for (int i = 0, k = 0; i < Rings; i++)
		{
			bind[i] = Matrix4x4.TRS(new Vector3(0, 0.9f * i, 0), Quaternion.identity, Vector3.one).inverse;
			for (int j = 0; j < c; j++)
			{
				float a = Mathf.PI * 2 * j / Segments;
				int n = i * c + j;
				v[n] = new Vector3(Mathf.Cos(a) * radius[i], 0.9f * i, Mathf.Sin(a) * radius[i]);
				uv[n] = new Vector2((float)j / Segments, (float)i / (Rings - 1));
				w[n].boneIndex0 = i;
				w[n].weight0 = 1;
				if (i == Rings - 1 || j == Segments) continue;
				t[k++] = n; t[k++] = n + c; t[k++] = n + 1;
				t[k++] = n + 1; t[k++] = n + c; t[k++] = n + c + 1;
			}
		}
		Mesh m = new Mesh();
		m.name = name;
		m.vertices = v;
		m.uv = uv;
		m.triangles = t;
		m.boneWeights = w;
		m.bindposes = bind;
		m.RecalculateNormals();
		m.RecalculateBounds();
		return m;
	}

	/// The seam of every lathe mesh: each ring's last vertex shares the place of its first.
	public static int[] Szew()
	{
		int[] s = new int[Rings * 3];
		for (int i = 0; i < Rings; i++)
		{
			s[i * 3] = i * (Segments + 1) + Segments;
			s[i * 3 + 1] = i * (Segments + 1);
			s[i * 3 + 2] = -1;
		}
		return s;
	}

	static Material Mat(string name, Texture tex)
	{
		Material m = Make.Blank();
		m.name = name;
		if (tex != null) m.SetTexture("_MainTex", tex);
		return m;
	}

	static Texture2D Tex(string name, int w, int h, Color c)
	{
		Texture2D t = new Texture2D(w, h, TextureFormat.ARGB32, false);
		t.name = name;
		Color[] p = new Color[w * h];
		for (int i = 0; i < p.Length; i++) p[i] = c;
		t.SetPixels(p);
		t.Apply(false);
		return t;
	}

	/// Builds the pot, SkinnedMesh and BakeCamera (every scene with a pot).
	public static Rig Build(Inventory inv)
	{
		Rig r = new Rig();
		Current = r;
		Transform root = Make.Obj("Dzbanek", null, Vector3.zero).transform;
		for (int i = 0; i < Rings; i++)
			r.Points[i] = Make.Obj("PunktKontrolny" + i, root, new Vector3(0, 0.9f * i, 0)).transform;
		r.Plain = (Materialy_Ornament)inv.getInventoryItemByID(1000).GetComponent(typeof(Materialy_Ornament)); // the plain pot shape
		r.Colors = Tex("TeksturaKolorow", 8, 64, Color.white);
		r.Marker = Tex("TeksturaMarkera", 8, 32, new Color(0, 0, 0, 0));

		GameObject frozen = Make.Obj("Dzban", root, Vector3.zero);
		frozen.AddComponent<MeshFilter>().sharedMesh = r.Plain.Mesh;
		r.Frozen = frozen.AddComponent<MeshRenderer>();
		// the pot's material carries the default clay, as its art would
		Texture clay = (Texture)Resources.Load("_brushes/" + inv.DefaultGlina.TeksturaName);
		r.Frozen.sharedMaterials = new Material[] { Mat("Dzban", clay), Mat("Marker", r.Marker) };

		GameObject skin = Make.Obj("DzbanSkinned", root, Vector3.zero);
		r.Skin = skin.AddComponent<SkinnedMeshRenderer>();
		r.Skin.sharedMesh = r.Plain.Mesh;
		r.Skin.bones = r.Points;
		r.Skin.sharedMaterial = Make.Blank();
		r.Skinned = skin.AddComponent<SkinnedMesh>();
		r.Skinned.Output = r.Frozen;
		r.Skinned.Szew = r.Plain.Szew;

		GameObject hit = Make.Obj("DzbanCollider", root, new Vector3(0, 3.25f, 0));
		hit.AddComponent<BoxCollider>().size = new Vector3(7, 7.5f, 0.02f);
		hit.layer = 8;
		r.Shadow = Make.Quad("Shadow", root, new Vector3(0, 0.01f, 0), 5, 5).transform;
		r.Shadow.localRotation = Quaternion.Euler(90, 0, 0);
		r.Zoomer = Make.Obj("ZoomerGrab", root, new Vector3(0, 3, -14));

		// What the bake camera sees: the clay, the colour bands (row 0 at the bottom) and the 32 pattern
		// stripes (Stripes[0] at the top, as Picker counts them down from the top control point).
		GameObject bake = Make.Obj("BakeCamera", null, new Vector3(5000, 0, -5));
		bake.layer = 10;
		Camera cam = bake.AddComponent<Camera>();
		cam.orthographic = true;
		cam.orthographicSize = 0.5f;
		cam.cullingMask = 1 << 10;
		cam.targetTexture = new RenderTexture(256, 256, 24);
		cam.targetTexture.name = "Baked";
		cam.enabled = false;
		r.Bake = bake.AddComponent<BakeCamera>();
		r.Bake.BakeCam = cam;
		GameObject glina = Make.Quad("GlinaMaterial", bake.transform, new Vector3(0, 0, 5), 1, 1);
		r.Glina = glina.renderer;
		r.Glina.sharedMaterial = Mat("Glina", null);
		GameObject kolory = Make.Quad("Kolory", bake.transform, new Vector3(0, 0, 4.9f), 1, 1);
		kolory.renderer.sharedMaterial = Mat("Kolory", r.Colors);
		glina.layer = kolory.layer = 10;
		for (int i = 0; i < 32; i++)
		{
			GameObject s = Make.Quad("Pasek" + i, bake.transform, new Vector3(0, 0.5f - (i + 0.5f) / 32f, 4.8f), 1, 1 / 32f);
			s.layer = 10;
			s.renderer.sharedMaterial = Mat("Pasek" + i, null);
			r.Stripes[i] = s.renderer;
		}
		return r;
	}

	/// Level 0: the rig and the Picker, made last so SkinnedMesh.Start runs before Picker.Start.
	public static GameObject BuildPicker(Inventory inv)
	{
		Rig r = Build(inv);
		GameObject g = new GameObject("Picker");
		Picker p = g.AddComponent<Picker>();
		r.Wire(p);
		p.MeshDefaultowy = r.Plain;
		p.TeksturaMarkera = r.Marker;
		p.ModelowanieBump = Tex("ModelowanieBump", 1, 1, new Color(0.5f, 0.5f, 1, 1));
		p.GlinaMaterial = r.Glina.gameObject;
		p.ZoomerGrab = r.Zoomer;
		p.ClearColor = Color.white;
		return g;
	}

	public static LoaderGalerii BuildGallery(Inventory inv) { return (LoaderGalerii)BuildLoader(typeof(LoaderGalerii), inv); }
	public static ViewerLoader BuildViewer(Inventory inv) { return (ViewerLoader)BuildLoader(typeof(ViewerLoader), inv); }

	static Component BuildLoader(System.Type type, Inventory inv)
	{
		Rig r = Build(inv);
		Component c = Make.Obj(type.Name, null, Vector3.zero).AddComponent(type);
		dynamic l = c;
		r.Wire(l);
		l.Freezed = r.Skinned;
		l.GlinaMaterial = r.Glina.sharedMaterial;
		return c;
	}

	/// The fields that Picker and the gallery's and viewer's loaders share, under the same names.
	void Wire(dynamic script)
	{
		script.MeshZFreezowany = Frozen;
		script.MeshFilterDzbanka = Skin;
		script.Shadow = Shadow;
		script.PunktyKontrolne = Points;
		script.TeksturaKolorow = Colors;
		script.Stripes = Stripes;
	}
}
