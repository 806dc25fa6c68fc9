// Stand-in for UnityEngine.Collision and ContactPoint (Unity is not available here): what OnCollisionEnter/Stay/Exit receive about the other object.
namespace UnityEngine
{
	public struct ContactPoint
	{
		public Vector3 point { get; internal set; }
	}

	public class Collision
	{
		public Collider collider { get; internal set; }
		public Rigidbody rigidbody { get; internal set; }
		public ContactPoint[] contacts { get; internal set; }

		public GameObject gameObject => rigidbody != null ? rigidbody.gameObject : collider.gameObject;
		public Transform transform => rigidbody != null ? rigidbody.transform : collider.transform;
	}
}
