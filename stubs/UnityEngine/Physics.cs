// Stand-in for the Unity engine (UnityEngine.Physics, Collider, BoxCollider, Ray, RaycastHit): axis-aligned boxes, casts and triggers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }

		internal virtual bool Box(out Vector3 min, out Vector3 max) { min = max = Vector3.zero; return false; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;

		// World box: rotation is ignored.
		internal override bool Box(out Vector3 min, out Vector3 max)
		{
			Vector3 s = transform.lossyScale;
			Vector3 c = transform.position + Vector3.Scale(center, s);
			Vector3 h = Vector3.Scale(size, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z))) * 0.5f;
			min = c - h;
			max = c + h;
			return true;
		}
	}

	public struct Ray
	{
		public Vector3 origin { get; set; }
		public Vector3 direction { get; set; }
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
		public float distance { get; internal set; }
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public static class Physics
	{
		internal static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		static List<Collider> Live()
		{
			var list = new List<Collider>();
			foreach (GameObject g in EngineHost.objects.ToArray())
				if (g.Live) list.AddRange(g.m_comps.OfType<Collider>().Where(c => c.enabled && !c.m_destroyed));
			return list;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity)
		{
			return Cast(ray.origin, Vector3.zero, ray.direction, maxDistance, false, out hitInfo);
		}

		public static bool BoxCast(Vector3 center, Vector3 halfExtents, Vector3 direction, out RaycastHit hitInfo, Quaternion orientation, float maxDistance = Mathf.Infinity)
		{
			// The orientation argument is ignored, so the box is always swept axis-aligned; Unity
			// rotates the box by it.
			return Cast(center, halfExtents, direction, maxDistance, true, out hitInfo);
		}

		// A box swept along dir = a ray against each target grown by the box's half extents.
		static bool Cast(Vector3 o, Vector3 half, Vector3 dir, float maxDistance, bool box, out RaycastHit hit)
		{
			hit = default(RaycastHit);
			dir = dir.normalized;
			if (dir.sqrMagnitude < 0.5f) return false;
			float best = maxDistance;
			bool found = false;
			float[] org = { o.x, o.y, o.z }, d = { dir.x, dir.y, dir.z };
			foreach (Collider c in Live())
			{
				Vector3 cmin, cmax;
				if (!c.Box(out cmin, out cmax)) continue;
				Vector3 mn = cmin - half, mx = cmax + half;
				float[] lo = { mn.x, mn.y, mn.z }, hi = { mx.x, mx.y, mx.z };
				float t0 = 0f, t1 = float.PositiveInfinity;
				bool inside = true, miss = false;
				for (int i = 0; i < 3 && !miss; i++)
				{
					if (org[i] <= lo[i] || org[i] >= hi[i]) inside = false;
					if (Math.Abs(d[i]) < 1e-9f) { if (org[i] < lo[i] || org[i] > hi[i]) miss = true; continue; }
					float a = (lo[i] - org[i]) / d[i], b = (hi[i] - org[i]) / d[i];
					if (a > b) { float s = a; a = b; b = s; }
					t0 = Math.Max(t0, a);
					t1 = Math.Min(t1, b);
					if (t0 > t1) miss = true;
				}
				if (miss || inside || t0 > best || (found && t0 == best)) continue;
				Vector3 at = o + dir * t0;
				if (box) at = new Vector3(Mathf.Clamp(at.x, cmin.x, cmax.x), Mathf.Clamp(at.y, cmin.y, cmax.y), Mathf.Clamp(at.z, cmin.z, cmax.z));
				hit = new RaycastHit { collider = c, point = at, distance = t0 };
				best = t0;
				found = true;
			}
			return found;
		}

		static bool Overlap(Collider a, Collider b)
		{
			Vector3 amin, amax, bmin, bmax;
			if (!a.Box(out amin, out amax) || !b.Box(out bmin, out bmax)) return false;
			return amin.x < bmax.x && bmin.x < amax.x && amin.y < bmax.y && bmin.y < amax.y && amin.z < bmax.z && bmin.z < amax.z;
		}

		// Trigger Enter/Stay between overlapping colliders where one is a trigger, by message to both objects.
		internal static void Triggers()
		{
			List<Collider> cols = Live();
			var now = new HashSet<(Collider, Collider)>();
			var sends = new List<(Collider, Collider, string)>();
			for (int i = 0; i < cols.Count; i++)
				for (int j = i + 1; j < cols.Count; j++)
				{
					Collider a = cols[i], b = cols[j];
					// Any overlapping pair with a trigger counts here, even with no Rigidbody on
					// either object; Unity sends trigger messages only when at least one of them
					// has a Rigidbody.
					if ((!a.isTrigger && !b.isTrigger) || a.m_go == b.m_go || !Overlap(a, b)) continue;
					var key = a.m_id < b.m_id ? (a, b) : (b, a);
					now.Add(key);
					sends.Add((key.Item1, key.Item2, touching.Contains(key) ? "OnTriggerStay" : "OnTriggerEnter"));
				}
			// Pairs that have stopped overlapping just drop out of the set, so OnTriggerExit is
			// never sent, unlike Unity.
			touching.Clear();
			touching.UnionWith(now);
			foreach (var (a, b, msg) in sends)
			{
				if (a.m_destroyed || b.m_destroyed) continue;
				a.m_go.SendMessage(msg, b);
				b.m_go.SendMessage(msg, a);
			}
		}
	}
}
