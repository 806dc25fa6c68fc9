// Stand-in for UnityEngine.Debug (Unity is not available here): each message is one line on stdout.
namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { System.Console.WriteLine(Text(message)); }
		public static void LogWarning(object message) { System.Console.WriteLine("[warning] " + Text(message)); }
		public static void LogError(object message) { System.Console.WriteLine("[error] " + Text(message)); }

		private static string Text(object message) { return message == null ? "Null" : message.ToString(); }
	}
}
