// Stand-in for UnityEngine.Animator and Animation (Unity is not available here): nothing moves; calls are recorded.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		private Dictionary<string, bool> bools = new Dictionary<string, bool>();

		public readonly List<string> triggers = new List<string>();
		public string state { get; private set; }

		public void SetBool(string name, bool value) { bools[name] = value; }
		public bool GetBool(string name) { bools.TryGetValue(name, out bool b); return b; }
		public void SetTrigger(string name) { triggers.Add(name); }
		public void Play(string stateName) { state = stateName; }
	}

	public class Animation : Behaviour
	{
		public bool isPlaying { get; private set; }
		public string playing { get; private set; }

		public bool Play() { isPlaying = true; return true; }
		/// <summary>
		/// Always returns true, while Unity returns false when no such clip can be played.
		/// </summary>
		public bool Play(string animation) { playing = animation; isPlaying = true; return true; }
		public void Stop() { isPlaying = false; }
	}
}
