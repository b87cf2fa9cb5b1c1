// Stand-in for the Unity engine: Collider, BoxCollider, RaycastHit and Physics ray casts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public struct RaycastHit
	{
		internal Vector3 p;
		internal float d;
		internal Collider c;
		public Vector3 point { get { return p; } }
		public float distance { get { return d; } }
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
		public Vector3 size = Vector3.one;
		public override Bounds bounds { get { return new Bounds(Vector3.zero, size).Transformed(transform.localToWorldMatrix); } }

		// The ray is taken into the box's own space (the transform's full matrix, scale included), where the
		// box is axis-aligned around the origin; there the ray's parameter is still the world distance.
		internal override bool Cast(Ray ray, out RaycastHit hit)
		{
			hit = new RaycastHit();
			Matrix4x4 toLocal = transform.localToWorldMatrix.inverse;
			Vector3 o = toLocal.MultiplyPoint3x4(ray.origin), d = toLocal.MultiplyVector(ray.direction);
			Vector3 max = size * 0.5f, min = -max;
			float t0 = float.NegativeInfinity, t1 = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-12f) { if (o[i] < min[i] || o[i] > max[i]) return false; continue; }
				float ta = (min[i] - o[i]) / d[i], tb = (max[i] - o[i]) / d[i];
				t0 = Math.Max(t0, Math.Min(ta, tb));
				t1 = Math.Min(t1, Math.Max(ta, tb));
				if (t0 > t1) return false;
			}
			if (t0 < 0 || float.IsInfinity(t0)) return false;
			hit.p = ray.origin + ray.direction * t0;
			hit.d = t0;
			hit.c = this;
			return true;
		}
	}

	public static class Physics
	{
		// Every enabled collider on an active object whose layer is in the mask, nearest first.
		public static RaycastHit[] RaycastAll(Ray ray, float distance, int layerMask)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider c in Object.FindObjectsOfType(typeof(Collider)))
				if ((layerMask & (1 << c.gameObject.layer)) != 0 && c.Raycast(ray, out RaycastHit h, distance)) hits.Add(h);
			return hits.OrderBy(h => h.d).ToArray();
		}
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			RaycastHit[] all = RaycastAll(ray, distance, layerMask);
			hitInfo = all.Length > 0 ? all[0] : new RaycastHit();
			return all.Length > 0;
		}
	}
}
