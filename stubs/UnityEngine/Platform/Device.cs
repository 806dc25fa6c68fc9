// Stand-in for UnityEngine.Screen, SystemInfo and QualitySettings (Unity is not available here): a fixed 1920x1080 device.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get; private set; } = 1920;
		public static int height { get; private set; } = 1080;

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
		}
	}

	/// <summary>
	/// Unlike Unity, which reports the device it runs on, each value here is fixed.
	/// </summary>
	public static class SystemInfo
	{
		public static int processorCount { get { return 4; } }
		public static int graphicsShaderLevel { get { return 50; } }
		public static int graphicsMemorySize { get { return 2048; } }
		public static int systemMemorySize { get { return 4096; } }
		public static string deviceUniqueIdentifier { get { return "stand-in-device-0001"; } }
	}

	public static class QualitySettings
	{
		public static int antiAliasing { get; set; }
	}
}
