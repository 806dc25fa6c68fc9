// Stand-in for UnityEngine.Camera (Unity is not available here): nothing is drawn; Render only sends OnPostRender.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		[field: SerializeField] public float fieldOfView { get; set; } = 60f;
		public RenderTexture targetTexture { get; set; }

		public static Camera main
		{
			get
			{
				foreach (Camera c in Object.FindObjectsOfType<Camera>())
					if (c.enabled && c.gameObject.tag == "MainCamera") return c;
				return null;
			}
		}

		public void Render()
		{
			gameObject.SendMessage("OnPostRender", null, SendMessageOptions.DontRequireReceiver);
		}
	}
}
