// Stand-in for UnityEngine.Space (Unity is not available here): the coordinate space of Transform.Rotate/Translate.
namespace UnityEngine
{
	public enum Space
	{
		World = 0,
		Self = 1
	}
}
