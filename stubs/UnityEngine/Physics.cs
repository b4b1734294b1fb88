// Stand-in for the Unity engine (UnityEngine): colliders and Physics.Raycast against box colliders.
using System;

namespace UnityEngine
{
	public struct Ray
	{
		Vector3 m_Origin, m_Direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			m_Origin = origin;
			m_Direction = direction.normalized;
		}

		public Vector3 origin { get { return m_Origin; } set { m_Origin = value; } }
		public Vector3 direction { get { return m_Direction; } set { m_Direction = value.normalized; } }
		public Vector3 GetPoint(float distance) { return m_Origin + m_Direction * distance; }
	}

	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public float distance { get; set; }
		public Collider collider { get; set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	/// <summary>
	/// Collider itself never reports a hit, because its Intersect returns null; of the colliders in
	/// this file only BoxCollider gives one, while Unity also hits sphere, capsule and mesh
	/// colliders.
	/// </summary>
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;

		// Distance along the ray to where it enters this collider, or null.
		internal virtual float? Intersect(Ray ray) { return null; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; } = Vector3.zero;
		public Vector3 size { get; set; } = Vector3.one;

		// Slab test in the collider's local space (under its full transform).
		internal override float? Intersect(Ray ray)
		{
			Transform t = transform;
			Vector3 o = t.InverseTransformPoint(ray.origin);
			Vector3 d = t.InverseTransformPoint(ray.origin + ray.direction) - o;
			Vector3 min = center - size * 0.5f, max = center + size * 0.5f;
			double enter = double.NegativeInfinity, exit = double.PositiveInfinity;
			float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, mins = { min.x, min.y, min.z }, maxs = { max.x, max.y, max.z };
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(ds[i]) < 1e-12)
				{
					if (os[i] < mins[i] || os[i] > maxs[i]) return null;
					continue;
				}
				double a = (mins[i] - os[i]) / ds[i], b = (maxs[i] - os[i]) / ds[i];
				enter = Math.Max(enter, Math.Min(a, b));
				exit = Math.Min(exit, Math.Max(a, b));
			}
			if (enter > exit || enter < 0) return null;
			return (float)enter;
		}
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, Mathf.Infinity); }

		// Nearest enabled collider on an active object that the ray enters within maxDistance.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = default(RaycastHit);
			float best = maxDistance;
			bool hit = false;
			// No layer mask is applied, so a collider on Unity's Ignore Raycast layer, which Unity
			// skips, is hit here as well.
			foreach (Object o in Engine.SceneObjects(typeof(Collider), false))
			{
				Collider c = (Collider)o;
				if (!c.enabled) continue;
				float? d = c.Intersect(ray);
				if (d == null || d.Value > best) continue;
				best = d.Value;
				hit = true;
				hitInfo = new RaycastHit { point = ray.GetPoint(d.Value), distance = d.Value, collider = c };
			}
			return hit;
		}
	}
}
