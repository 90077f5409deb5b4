// Stand-in for the Unity engine's physics parts: colliders, Rigidbody, Collision, RaycastHit and Physics.
// There is no physics response: colliders hold their values and Raycast hits nothing; the one contact reported is a
// trigger's enter (Contacts).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public Bounds bounds
		{
			get { return new Bounds(transform.position, Vector3.zero); }
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public float height = 2f;
		public int direction = 1;
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		/// <summary>Moves the object there at once.</summary>
		public void MovePosition(Vector3 position)
		{
			transform.position = position;
		}
	}

	public class Collision
	{
		public Collider collider { get; internal set; }

		public GameObject gameObject
		{
			get { return collider != null ? collider.gameObject : null; }
		}

		public Transform transform
		{
			get { return collider != null ? collider.transform : null; }
		}
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
		public float distance { get; internal set; }

		public Transform transform
		{
			get { return collider != null ? collider.transform : null; }
		}
	}

	/// <summary>
	/// The trigger contacts of each fixed step: two enabled colliders on active objects, one of them under a
	/// Rigidbody and not both under the same one (one body's colliders never meet), that begin to overlap send
	/// OnTriggerEnter(the other collider) to the behaviours on each one's object. Every collider counts as a trigger
	/// (nothing is pushed back). Shapes are taken in world space: a sphere, a capsule (a segment and a radius), a box
	/// as the sphere inside it; the radius scales by the largest scale axis.
	/// </summary>
	internal static class Contacts
	{
		private static HashSet<(Collider, Collider)> s_Touching = new HashSet<(Collider, Collider)>();

		internal static void Step()
		{
			Collider[] all = EngineCore.LiveObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Collider>()).Where(c => c.enabled).OrderBy(c => c.GetInstanceID()).ToArray();
			var touching = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < all.Length; i++)
			{
				for (int j = i + 1; j < all.Length; j++)
				{
					Collider a = all[i];
					Collider b = all[j];
					Rigidbody ra = a.GetComponentInParent<Rigidbody>();
					Rigidbody rb = b.GetComponentInParent<Rigidbody>();
					if (ra == rb || !Overlap(a, b))
					{
						continue;
					}
					touching.Add((a, b));
					if (!s_Touching.Contains((a, b)))
					{
						Send(a, b);
						Send(b, a);
					}
				}
			}
			s_Touching = touching;
		}

		private static void Send(Collider to, Collider other)
		{
			foreach (MonoBehaviour mb in to.GetComponents<MonoBehaviour>())
			{
				if (!Object.IsNull(mb) && !Object.IsNull(other))
				{
					EngineCore.InvokeMessage(mb, "OnTriggerEnter", other);
				}
			}
		}

		private static bool Overlap(Collider a, Collider b)
		{
			Shape(a, out Vector3 a0, out Vector3 a1, out float ar);
			Shape(b, out Vector3 b0, out Vector3 b1, out float br);
			return SegmentDistance(a0, a1, b0, b1) <= ar + br;
		}

		/// <summary>The collider as a segment (its two ends, one point for a sphere) and a radius, in world space.</summary>
		private static void Shape(Collider c, out Vector3 p0, out Vector3 p1, out float radius)
		{
			Transform t = c.transform;
			Vector3 s = t.lossyScale;
			float k = Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
			Vector3 center = Vector3.zero;
			Vector3 half = Vector3.zero;
			radius = 0f;
			if (c is SphereCollider sphere)
			{
				center = sphere.center;
				radius = sphere.radius;
			}
			else if (c is CapsuleCollider capsule)
			{
				center = capsule.center;
				radius = capsule.radius;
				Vector3 axis = capsule.direction == 0 ? Vector3.right : capsule.direction == 2 ? Vector3.forward : Vector3.up;
				half = axis * Mathf.Max(0f, capsule.height * 0.5f - capsule.radius);
			}
			else if (c is BoxCollider box)
			{
				center = box.center;
				radius = Mathf.Min(box.size.x, Mathf.Min(box.size.y, box.size.z)) * 0.5f;
			}
			p0 = t.TransformPoint(center + half);
			p1 = t.TransformPoint(center - half);
			radius *= k;
		}

		/// <summary>The shortest distance between two segments.</summary>
		private static float SegmentDistance(Vector3 p1, Vector3 q1, Vector3 p2, Vector3 q2)
		{
			Vector3 d1 = q1 - p1;
			Vector3 d2 = q2 - p2;
			Vector3 r = p1 - p2;
			float a = Vector3.Dot(d1, d1);
			float e = Vector3.Dot(d2, d2);
			float f = Vector3.Dot(d2, r);
			float sc = 0f;
			float tc = 0f;
			if (a > 1E-06f || e > 1E-06f)
			{
				if (a <= 1E-06f)
				{
					tc = Mathf.Clamp01(f / e);
				}
				else
				{
					float c = Vector3.Dot(d1, r);
					if (e <= 1E-06f)
					{
						sc = Mathf.Clamp01(-c / a);
					}
					else
					{
						float b = Vector3.Dot(d1, d2);
						float denom = a * e - b * b;
						sc = denom > 1E-06f ? Mathf.Clamp01((b * f - c * e) / denom) : 0f;
						tc = (b * sc + f) / e;
						if (tc < 0f)
						{
							tc = 0f;
							sc = Mathf.Clamp01(-c / a);
						}
						else if (tc > 1f)
						{
							tc = 1f;
							sc = Mathf.Clamp01((b - c) / a);
						}
					}
				}
			}
			return Vector3.Distance(p1 + d1 * sc, p2 + d2 * tc);
		}
	}

	public static class Physics
	{
		/// <summary>Nothing to hit.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = default(RaycastHit);
			return false;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			return Raycast(ray, out hitInfo);
		}
	}
}
