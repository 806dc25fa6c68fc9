// Stand-in for UnityEngine.Collider and BoxCollider (Unity is not available here): axis-aligned boxes (rotation ignored) for Physics.Simulate and Physics.Raycast.
namespace UnityEngine
{
	public class Collider : Component
	{
		[SerializeField] bool m_Enabled = true;
		[SerializeField] bool m_IsTrigger;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public bool isTrigger { get { return m_IsTrigger; } set { m_IsTrigger = value; } }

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
		[SerializeField] Vector3 m_Center = Vector3.zero;
		[SerializeField] Vector3 m_Size = Vector3.one;

		public Vector3 center { get { return m_Center; } set { m_Center = value; } }
		public Vector3 size { get { return m_Size; } set { m_Size = value; } }

		/// <summary>
		/// Rotation is ignored, so the box stays axis-aligned in world space with scales multiplied
		/// up the parents. Unity's BoxCollider turns with its transform.
		/// </summary>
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
