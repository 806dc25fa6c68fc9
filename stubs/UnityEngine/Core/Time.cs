// Stand-in for UnityEngine.Time (Unity is not available here): a simulated clock; each frame is 0.02 s of real time, scaled by timeScale.
namespace UnityEngine
{
	public static class Time
	{
		internal const double frameSeconds = 0.02;
		internal static double timeNow, fixedTimeNow, realNow;
		internal static float delta, unscaledDelta;
		internal static bool inFixed;
		private static float scale = 1f;

		public static float time { get { return (float)(inFixed ? fixedTimeNow : timeNow); } }
		public static float deltaTime { get { return inFixed ? fixedDeltaTime : delta; } }
		public static float fixedDeltaTime { get { return 0.02f; } }
		public static float unscaledDeltaTime { get { return unscaledDelta; } }
		public static float realtimeSinceStartup { get { return (float)realNow; } }
		public static float timeScale { get { return scale; } set { scale = value < 0f ? 0f : value; } }
		public static int frameCount { get; internal set; }

		internal static void Reset()
		{
			timeNow = fixedTimeNow = realNow = 0;
			delta = unscaledDelta = 0f;
			inFixed = false;
			scale = 1f;
			frameCount = 0;
		}
	}
}
