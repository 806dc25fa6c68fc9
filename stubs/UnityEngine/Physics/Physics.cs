// Stand-in for UnityEngine.Physics (Unity is not available here): plain fixed-step integration, box overlaps raising OnCollision* messages, and raycasts against boxes.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Physics
	{
		public const int IgnoreRaycastLayer = 4;
		public const int DefaultRaycastLayers = -5;
		public const int AllLayers = -1;

		struct Box
		{
			public Collider collider;
			public Rigidbody body;
			public Vector3 min, max;
		}

		static Dictionary<(Rigidbody, Collider), bool> touching = new Dictionary<(Rigidbody, Collider), bool>();

		static List<Box> Boxes()
		{
			var boxes = new List<Box>();
			foreach (Collider c in Object.FindObjectsOfType<Collider>())
			{
				// Triggers are dropped, so in this stub they send no OnTrigger messages and
				// raycasts never hit them. In Unity, triggers send those messages and, under
				// default settings, raycasts hit them.
				if (!c.enabled || c.isTrigger || !c.GetWorldBox(out Vector3 min, out Vector3 max))
					continue;
				boxes.Add(new Box { collider = c, body = c.attachedRigidbody, min = min, max = max });
			}
			return boxes;
		}

		/// <summary>
		/// Moves bodies only by force, mass and drag. Unlike Unity, there is no gravity, and
		/// overlapping boxes are never pushed apart; they only raise OnCollision messages.
		/// </summary>
		public static void Simulate(float step)
		{
			Rigidbody[] bodies = Object.FindObjectsOfType<Rigidbody>();
			foreach (Rigidbody rb in bodies)
			{
				if (!rb.isKinematic)
				{
					Vector3 v = rb.velocity + rb.force / rb.mass * step;
					v *= 1f / (1f + rb.drag * step);
					rb.velocity = v;
					rb.transform.position += v * step;
				}
				rb.force = Vector3.zero;
			}

			List<Box> boxes = Boxes();
			var now = new Dictionary<(Rigidbody, Collider), bool>();
			var events = new List<(string, Rigidbody, Collision)>();
			foreach (Rigidbody rb in bodies)
			{
				foreach (Box own in boxes)
				{
					if (own.body != rb) continue;
					foreach (Box other in boxes)
					{
						if (other.body == rb || now.ContainsKey((rb, other.collider))) continue;
						if (rb.isKinematic && (other.body == null || other.body.isKinematic)) continue;
						Vector3 lo = new Vector3(Mathf.Max(own.min.x, other.min.x), Mathf.Max(own.min.y, other.min.y), Mathf.Max(own.min.z, other.min.z));
						Vector3 hi = new Vector3(Mathf.Min(own.max.x, other.max.x), Mathf.Min(own.max.y, other.max.y), Mathf.Min(own.max.z, other.max.z));
						if (lo.x >= hi.x || lo.y >= hi.y || lo.z >= hi.z) continue;
						var key = (rb, other.collider);
						now[key] = true;
						var collision = new Collision { collider = other.collider, rigidbody = other.body, contacts = new[] { new ContactPoint { point = (lo + hi) * 0.5f } } };
						events.Add((touching.ContainsKey(key) ? "OnCollisionStay" : "OnCollisionEnter", rb, collision));
					}
				}
			}
			var live = new HashSet<Collider>();
			foreach (Box b in boxes) live.Add(b.collider);
			var liveBodies = new HashSet<Rigidbody>(bodies);
			foreach (var key in touching.Keys)
			{
				if (now.ContainsKey(key) || !liveBodies.Contains(key.Item1) || !live.Contains(key.Item2)) continue;
				var collision = new Collision { collider = key.Item2, rigidbody = key.Item2.attachedRigidbody, contacts = new ContactPoint[0] };
				events.Add(("OnCollisionExit", key.Item1, collision));
			}
			touching = now;

			foreach (var (message, rb, collision) in events)
			{
				if (rb != null && collision.collider != null)
					rb.gameObject.SendMessage(message, collision, SendMessageOptions.DontRequireReceiver);
			}
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return Raycast(origin, direction, out RaycastHit hit, maxDistance, layerMask);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = default(RaycastHit);
			Vector3 d = direction.normalized;
			if (d == Vector3.zero) return false;
			bool found = false;
			float best = maxDistance;
			foreach (Box b in Boxes())
			{
				if (((1 << b.collider.gameObject.layer) & layerMask) == 0) continue;
				if (!RayBox(origin, d, b.min, b.max, out float t, out Vector3 normal) || t > best) continue;
				if (found && t == best) continue;
				found = true;
				best = t;
				hitInfo = new RaycastHit { collider = b.collider, distance = t, point = origin + d * t, normal = normal };
			}
			return found;
		}

		static bool RayBox(Vector3 o, Vector3 d, Vector3 min, Vector3 max, out float tEnter, out Vector3 normal)
		{
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			normal = Vector3.zero;
			float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, mins = { min.x, min.y, min.z }, maxs = { max.x, max.y, max.z };
			for (int i = 0; i < 3; i++)
			{
				if (Mathf.Abs(ds[i]) < 1E-12f)
				{
					if (os[i] < mins[i] || os[i] > maxs[i]) { tEnter = 0f; return false; }
					continue;
				}
				float t1 = (mins[i] - os[i]) / ds[i], t2 = (maxs[i] - os[i]) / ds[i];
				if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
				if (t1 > tmin)
				{
					tmin = t1;
					normal = Vector3.zero;
					if (i == 0) normal.x = -Mathf.Sign(ds[i]);
					else if (i == 1) normal.y = -Mathf.Sign(ds[i]);
					else normal.z = -Mathf.Sign(ds[i]);
				}
				if (t2 < tmax) tmax = t2;
			}
			tEnter = tmin;
			return tmin <= tmax && tmin >= 0f;
		}
	}
}
