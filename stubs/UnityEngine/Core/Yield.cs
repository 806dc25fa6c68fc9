// Stand-in for UnityEngine's yield instructions (Unity is not available here): Coroutine, WaitForSeconds & co., AsyncOperation, WWW.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using StbImageSharp;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal bool done;
		internal object wait;
		internal int yieldFrame;
		internal double resumeAt;
		internal readonly List<Coroutine> waiters = new List<Coroutine>();
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class WaitForSecondsRealtime : YieldInstruction
	{
		internal float seconds;
		public WaitForSecondsRealtime(float time) { seconds = time; }
	}

	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public class AsyncOperation : YieldInstruction
	{
		internal string sceneName;

		public bool allowSceneActivation { get; set; } = true;
		public float progress { get; internal set; }
		public bool isDone { get; internal set; }
	}

	public class WWW : YieldInstruction
	{
		private Texture2D tex;

		public WWW(string url) { this.url = url; }

		public string url { get; }
		public bool isDone { get { return true; } }
		public Texture2D texture { get { return tex ??= Load(url) ?? new Texture2D(2, 2); } }

		// A file:// URL names a file (relative paths from the working directory); its image, rows bottom-up like Unity's;
		// a missing file or one that is not an image gives the placeholder.
		static Texture2D Load(string url)
		{
			string path = url.StartsWith("file://") ? url.Substring(7) : null;
			if (path == null || !File.Exists(path)) return null;
			ImageResult image;
			try { image = ImageResult.FromMemory(File.ReadAllBytes(path), ColorComponents.RedGreenBlueAlpha); }
			catch (System.Exception) { return null; }
			Texture2D t = new Texture2D(image.Width, image.Height);
			int row = image.Width * 4;
			for (int y = 0; y < image.Height; y++)
				System.Buffer.BlockCopy(image.Data, y * row, t.pixels, (image.Height - 1 - y) * row, row);
			return t;
		}
	}
}
