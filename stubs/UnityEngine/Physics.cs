// Stand-in for the Unity engine: Collider, BoxCollider, RaycastHit and Physics ray casts.
using System;
using System.Linq;

namespace UnityEngine
{
	public struct RaycastHit
	{
		internal Vector3 p, n;
		internal float d;
		internal Collider c;
		public Vector3 point { get { return p; } set { p = value; } }
		public Vector3 normal { get { return n; } set { n = value; } }
		public float distance { get { return d; } set { d = value; } }
		public Collider collider { get { return c; } }
		public Transform transform { get { return c != null ? c.transform : null; } }
	}

	public abstract class Collider : Component
	{
		public bool enabled = true;
		public abstract Bounds bounds { get; }
		internal abstract bool Cast(Ray ray, out RaycastHit hit);

		// This collider alone, whatever its layer; a ray starting inside it does not hit it.
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			if (enabled && gameObject.active && Cast(ray, out hitInfo) && hitInfo.distance <= distance) return true;
			hitInfo = new RaycastHit();
			return false;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;
		public override Bounds bounds { get { return new Bounds(center, size).Transformed(transform.localToWorldMatrix); } }

		// The ray is taken into the box's own space (the transform's full matrix, scale included), where the
		// box is axis-aligned; there the ray's parameter is still the world distance.
		internal override bool Cast(Ray ray, out RaycastHit hit)
		{
			hit = new RaycastHit();
			Matrix4x4 toLocal = transform.localToWorldMatrix.inverse;
			Vector3 o = toLocal.MultiplyPoint3x4(ray.origin), d = toLocal.MultiplyVector(ray.direction);
			Vector3 min = center - size * 0.5f, max = center + size * 0.5f;
			float t0 = float.NegativeInfinity, t1 = float.PositiveInfinity;
			int axis = 0; float side = 0;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-12f) { if (o[i] < min[i] || o[i] > max[i]) return false; continue; }
				float ta = (min[i] - o[i]) / d[i], tb = (max[i] - o[i]) / d[i], s = -1;
				if (ta > tb) { float t = ta; ta = tb; tb = t; s = 1; }
				if (ta > t0) { t0 = ta; axis = i; side = s; }
				t1 = Math.Min(t1, tb);
				if (t0 > t1) return false;
			}
			if (t0 < 0 || float.IsInfinity(t0)) return false;
			Vector3 n = Vector3.zero; n[axis] = side;
			hit.p = ray.origin + ray.direction * t0;
			hit.d = t0;
			hit.n = toLocal.transpose.MultiplyVector(n).normalized;
			hit.c = this;
			return true;
		}
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);

		// Every enabled collider on an active object whose layer is in the mask, nearest first.
		public static RaycastHit[] RaycastAll(Ray ray, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return Object.FindObjectsOfType(typeof(Collider)).Cast<Collider>()
				.Where(c => (layerMask & (1 << c.gameObject.layer)) != 0)
				.Select(c => { RaycastHit h; return c.Raycast(ray, out h, distance) ? h : new RaycastHit { d = -1 }; })
				.Where(h => h.d >= 0).OrderBy(h => h.d).ToArray();
		}
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit[] all = RaycastAll(ray, distance, layerMask);
			hitInfo = all.Length > 0 ? all[0] : new RaycastHit();
			return all.Length > 0;
		}
	}
}
