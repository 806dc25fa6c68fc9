// Stand-in for UnityEngine.Rigidbody (Unity is not available here): mass, drag, velocity, forces; moved by Physics.Simulate (no gravity, no spin).
namespace UnityEngine
{
	public class Rigidbody : Component
	{
		internal Vector3 force;

		[SerializeField] float m_Mass = 1f;
		[SerializeField] float m_Drag;
		[SerializeField] Vector3 m_CenterOfMass;
		[SerializeField] bool m_IsKinematic;

		public float mass { get { return m_Mass; } set { m_Mass = value; } }
		public float drag { get { return m_Drag; } set { m_Drag = value; } }
		public Vector3 velocity { get; set; }
		public Vector3 centerOfMass { get { return m_CenterOfMass; } set { m_CenterOfMass = value; } }
		public bool isKinematic { get { return m_IsKinematic; } set { m_IsKinematic = value; } }

		public void AddForce(Vector3 force) { this.force += force; }
	}
}
