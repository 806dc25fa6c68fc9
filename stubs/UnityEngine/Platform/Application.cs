// Stand-in for UnityEngine.Application (Unity is not available here): Quit only raises a flag the start program ends on.
namespace UnityEngine
{
	public static class Application
	{
		public static bool quitRequested;

		public static bool isPlaying { get { return true; } }
		public static int targetFrameRate { get; set; } = -1;

		public static void Quit() { quitRequested = true; }
	}
}
