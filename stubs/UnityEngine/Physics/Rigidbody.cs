// Stand-in for UnityEngine.Rigidbody (Unity is not available here): mass, drag, velocity, forces; moved by Physics.Simulate (no gravity, no spin).
namespace UnityEngine
{
	public class Rigidbody : Component
	{
		internal Vector3 force;

		public float mass { get; set; } = 1f;
		public float drag { get; set; }
		public Vector3 velocity { get; set; }
		public Vector3 centerOfMass { get; set; }
		public bool isKinematic { get; set; }

		public void AddForce(Vector3 force) { this.force += force; }
	}
}
