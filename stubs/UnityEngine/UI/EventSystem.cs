// Stand-in for UnityEngine.EventSystems (Unity is not available here): no pointer ever rests on UI here.
namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour
	{
	}

	public class EventSystem : UIBehaviour
	{
		private static EventSystem plain;

		// The scene's first enabled one, else a plain instance, so it is never null like in a Unity scene.
		public static EventSystem current
		{
			get
			{
				foreach (EventSystem e in Object.FindObjectsOfType<EventSystem>())
					if (e.enabled) return e;
				return plain ??= new EventSystem();
			}
		}

		public bool IsPointerOverGameObject() { return false; }
		public bool IsPointerOverGameObject(int pointerId) { return false; }
	}
}
