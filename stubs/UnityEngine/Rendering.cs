// Stand-in for the Unity engine: Renderer, MeshRenderer, SkinnedMeshRenderer, MeshFilter, Mesh, Material and Shader (state only, nothing drawn).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Renderer : Component
	{
		Material[] shared = new Material[0];
		public bool enabled = true;
		public Material sharedMaterial
		{
			get { return shared.Length > 0 ? shared[0] : null; }
			set { Material[] m = shared.Length > 0 ? (Material[])shared.Clone() : new Material[1]; m[0] = value; shared = m; }
		}
		public Material[] sharedMaterials { get { return (Material[])shared.Clone(); } set { shared = (Material[])value.Clone(); } }

		// The first use gives this renderer its own copy of the shared material, kept from then on.
		public Material material
		{
			get { return materials.FirstOrDefault(); }
			set { sharedMaterial = value; }
		}
		public Material[] materials
		{
			get
			{
				Material[] m = (Material[])shared.Clone();
				for (int i = 0; i < m.Length; i++)
					if (m[i] != null && m[i].owner != this)
					{
						m[i] = new Material(m[i]);
						m[i].name = shared[i].name + " (Instance)";
						m[i].owner = this;
					}
				shared = m;
				return (Material[])m.Clone();
			}
		}

		/// <summary>
		/// Visibility here is only the enabled flag and the object's active state, whereas Unity
		/// counts a renderer visible only when some camera sees it, the scene view included.
		/// </summary>
		public bool isVisible { get { return enabled && gameObject.active; } }

		internal virtual Mesh BoundsMesh { get { MeshFilter f = GetComponent(typeof(MeshFilter)) as MeshFilter; return f != null ? f.sharedMesh : null; } }
		public Bounds bounds
		{
			get
			{
				Mesh m = BoundsMesh;
				return m != null ? m.bounds.Transformed(transform.localToWorldMatrix) : new Bounds(transform.position, Vector3.zero);
			}
		}
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh;
		public Transform[] bones = new Transform[0];
		internal override Mesh BoundsMesh { get { return sharedMesh; } }
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		// The first use copies the shared mesh for this filter; a mesh assigned here is taken as this filter's own.
		public Mesh mesh
		{
			get
			{
				if (sharedMesh == null) return null;
				if (sharedMesh.owner != this)
				{
					Mesh m = (Mesh)Instantiate(sharedMesh);
					m.name = sharedMesh.name + " Instance";
					sharedMesh = m;
					m.owner = this;
				}
				return sharedMesh;
			}
			set { sharedMesh = value; if (value != null) value.owner = this; }
		}
	}

	public struct BoneWeight
	{
		public int boneIndex0, boneIndex1, boneIndex2, boneIndex3;
		public float weight0, weight1, weight2, weight3;
	}

	public class Mesh : Object
	{
		internal MeshFilter owner;
		Vector3[] verts = new Vector3[0], norms = new Vector3[0];
		Vector2[] uv0 = new Vector2[0];
		Color[] cols = new Color[0];
		BoneWeight[] weights = new BoneWeight[0];
		Matrix4x4[] binds = new Matrix4x4[0];
		List<int[]> subs = new List<int[]> { new int[0] };
		public Bounds bounds;

		static T[] Copy<T>(T[] a) { return a == null ? new T[0] : (T[])a.Clone(); }
		// Like Unity, the arrays go in and out as copies.
		public Vector3[] vertices { get { return Copy(verts); } set { verts = Copy(value); } }
		public Vector3[] normals { get { return Copy(norms); } set { norms = Copy(value); } }
		public Vector2[] uv { get { return Copy(uv0); } set { uv0 = Copy(value); } }
		public Color[] colors { get { return Copy(cols); } set { cols = Copy(value); } }
		public BoneWeight[] boneWeights { get { return Copy(weights); } set { weights = Copy(value); } }
		public Matrix4x4[] bindposes { get { return Copy(binds); } set { binds = Copy(value); } }
		public int vertexCount { get { return verts.Length; } }

		public int subMeshCount
		{
			get { return subs.Count; }
			set { while (subs.Count < value) subs.Add(new int[0]); if (value >= 1 && subs.Count > value) subs.RemoveRange(value, subs.Count - value); }
		}
		public int[] triangles
		{
			get { return subs.SelectMany(s => s).ToArray(); }
			// No index is checked against the vertex count here or in SetTriangles, whereas Unity
			// refuses triangles that point past the vertices and logs an error.
			set { subs = new List<int[]> { Copy(value) }; RecalculateBounds(); }
		}
		public void SetTriangles(int[] triangles, int submesh)
		{
			if (submesh < 0 || submesh >= subs.Count) throw new IndexOutOfRangeException("Failed setting triangles. Submesh index is out of bounds.");
			subs[submesh] = Copy(triangles);
			RecalculateBounds();
		}

		public void Clear()
		{
			verts = new Vector3[0]; norms = new Vector3[0]; uv0 = new Vector2[0]; cols = new Color[0];
			weights = new BoneWeight[0]; binds = new Matrix4x4[0];
			subs = new List<int[]> { new int[0] };
			bounds = new Bounds();
		}

		public void RecalculateBounds()
		{
			if (verts.Length == 0) { bounds = new Bounds(); return; }
			Bounds b = new Bounds(verts[0], Vector3.zero);
			foreach (Vector3 v in verts) b.Encapsulate(v);
			bounds = b;
		}

		// Area-weighted face normals summed at each vertex.
		public void RecalculateNormals()
		{
			Vector3[] n = new Vector3[verts.Length];
			foreach (int[] t in subs)
				for (int i = 0; i + 2 < t.Length; i += 3)
				{
					Vector3 f = Vector3.Cross(verts[t[i + 1]] - verts[t[i]], verts[t[i + 2]] - verts[t[i]]);
					n[t[i]] += f; n[t[i + 1]] += f; n[t[i + 2]] += f;
				}
			for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
			norms = n;
		}

		internal override Object CloneObject()
		{
			Mesh m = (Mesh)base.CloneObject();
			m.owner = null;
			m.subs = subs.Select(s => (int[])s.Clone()).ToList();
			m.verts = Copy(verts); m.norms = Copy(norms); m.uv0 = Copy(uv0); m.cols = Copy(cols);
			m.weights = Copy(weights); m.binds = Copy(binds);
			return m;
		}
	}

	// Nothing is drawn, so a shader is only its name.
	public class Shader : Object
	{
		/// <summary>
		/// Any name gives a new shader in this stub, while Unity returns null for a shader it
		/// cannot find.
		/// </summary>
		public static Shader Find(string name) { Shader s = new Shader(); s.name = name; return s; }
	}

	/// <summary>
	/// The shader handed to the constructor is not kept, so a material here carries only its name
	/// and property tables, whereas Unity keeps it as the material's shader.
	/// </summary>
	public class Material : Object
	{
		internal Renderer owner;
		Dictionary<string, Color> colors = new Dictionary<string, Color>();
		Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>(), scales = new Dictionary<string, Vector2>();

		// The main colour starts white, as the shaders' _Color does.
		public Material(Shader shader) { colors["_Color"] = Color.white; }
		public Material(Material source)
		{
			name = source.name;
			colors = new Dictionary<string, Color>(source.colors); textures = new Dictionary<string, Texture>(source.textures);
			offsets = new Dictionary<string, Vector2>(source.offsets); scales = new Dictionary<string, Vector2>(source.scales);
		}

		static T Get<T>(Dictionary<string, T> d, string name, T none) { T v; return d.TryGetValue(name, out v) ? v : none; }
		public Color GetColor(string name) { return Get(colors, name, new Color(0, 0, 0, 0)); }
		public void SetColor(string name, Color color) { colors[name] = color; }
		public Texture GetTexture(string name) { return Get(textures, name, null); }
		public void SetTexture(string name, Texture texture) { textures[name] = texture; }
		public void SetTextureOffset(string name, Vector2 offset) { offsets[name] = offset; }
		public void SetTextureScale(string name, Vector2 scale) { scales[name] = scale; }

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

		internal override Object CloneObject()
		{
			Material m = new Material(this);
			m.name = name + "(Clone)";
			return m;
		}
	}
}
