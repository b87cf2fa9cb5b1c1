// Stand-in for the Unity engine: Rect, Bounds, Ray, Plane and GeometryUtility.

namespace UnityEngine
{
	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float left, float top, float width, float height) { x = left; y = top; this.width = width; this.height = height; }
		public bool Contains(Vector2 p) { return p.x >= x && p.x < x + width && p.y >= y && p.y < y + height; }
	}

	public struct Bounds
	{
		public Vector3 center, extents;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }
		public Vector3 size { get { return extents * 2f; } }
		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }
		public void SetMinMax(Vector3 min, Vector3 max) { extents = (max - min) * 0.5f; center = min + extents; }
		public void Encapsulate(Vector3 p) { SetMinMax(Vector3.Min(min, p), Vector3.Max(max, p)); }
		// The box that holds this one's eight corners carried through m.
		internal Bounds Transformed(Matrix4x4 m)
		{
			Bounds b = new Bounds(m.MultiplyPoint3x4(center), Vector3.zero);
			for (int i = 0; i < 8; i++)
				b.Encapsulate(m.MultiplyPoint3x4(center + new Vector3((i & 1) == 0 ? -extents.x : extents.x, (i & 2) == 0 ? -extents.y : extents.y, (i & 4) == 0 ? -extents.z : extents.z)));
			return b;
		}
	}

	public struct Ray
	{
		Vector3 o, d;
		public Ray(Vector3 origin, Vector3 direction) { o = origin; d = direction.normalized; }
		public Vector3 origin { get { return o; } }
		public Vector3 direction { get { return d; } }
	}

	public struct Plane
	{
		Vector3 n; float dist;
		public Plane(Vector3 inNormal, float d) { n = inNormal.normalized; dist = d; }
		public Vector3 normal { get { return n; } }
		public float distance { get { return dist; } }
	}

	public static class GeometryUtility
	{
		// Planes of the camera's view frustum, normals inward: left, right, bottom, top, near, far.
		public static Plane[] CalculateFrustumPlanes(Camera camera)
		{
			Matrix4x4 m = camera.projectionMatrix * camera.worldToCameraMatrix;
			Plane[] planes = new Plane[6];
			for (int i = 0; i < 6; i++)
			{
				int row = i / 2;
				float s = (i % 2 == 0) ? 1f : -1f;
				Vector4 v = m.GetRow(3) + m.GetRow(row) * s;
				float len = new Vector3(v.x, v.y, v.z).magnitude;
				planes[i] = new Plane(new Vector3(v.x, v.y, v.z), v.w / len);
			}
			return planes;
		}
	}
}
