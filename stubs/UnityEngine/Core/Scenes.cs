// Stand-in for UnityEngine.SceneManagement.SceneManager, UnityEngine.Resources and SendMessageOptions (Unity is not available here): scenes are builders registered by the start.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(string sceneName)
		{
			EngineLoop.pendingScene = sceneName;
		}

		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			AsyncOperation op = new AsyncOperation { sceneName = sceneName };
			EngineLoop.loading.Add(op);
			return op;
		}
	}
}

namespace UnityEngine
{
	public enum SendMessageOptions
	{
		RequireReceiver = 0,
		DontRequireReceiver = 1
	}

	public static class Resources
	{
		internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

		public static void Register(string path, Object asset) { assets[path] = asset; }

		/// <summary>
		/// Only assets passed to Register are found here, unlike Unity, which loads from the
		/// project's Resources folders.
		/// </summary>
		public static Object Load(string path)
		{
			Object o;
			return assets.TryGetValue(path, out o) ? o : null;
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path) as T;
		}
	}
}
