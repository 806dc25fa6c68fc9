// Stand-in for UnityEngine.Collider and BoxCollider (Unity is not available here): axis-aligned boxes (rotation ignored) for Physics.Simulate and Physics.Raycast.
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody rb = t.GetComponent<Rigidbody>();
					if (rb != null) return rb;
				}
				return null;
			}
		}

		internal virtual bool GetWorldBox(out Vector3 min, out Vector3 max)
		{
			min = max = Vector3.zero;
			return false;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; } = Vector3.zero;
		public Vector3 size { get; set; } = Vector3.one;

		internal override bool GetWorldBox(out Vector3 min, out Vector3 max)
		{
			Transform t = transform;
			Vector3 scale = t.localScale;
			for (Transform p = t.parent; p != null; p = p.parent)
				scale = Vector3.Scale(scale, p.localScale);
			Vector3 c = t.position + Vector3.Scale(center, scale);
			Vector3 s = Vector3.Scale(size, scale);
			Vector3 e = new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)) * 0.5f;
			min = c - e;
			max = c + e;
			return true;
		}
	}
}
