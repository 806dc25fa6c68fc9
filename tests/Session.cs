// Test helper: a run of the program from a scene, on a fresh PlayerPrefs file (seeded first when asked), removed after.
using System;
using System.IO;
using Start;
using UnityEngine;

namespace Tests
{
	public sealed class Session : IDisposable
	{
		readonly string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".json");

		public Session(string scene, Action seed = null)
		{
			Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", prefs);
			PlayerPrefs.Reload();
			if (seed != null) seed();
			Driver.Boot(scene);
		}

		// A second run of the program on the same saved state.
		public void Restart(string scene) { Driver.Boot(scene); }

		public void Dispose() { File.Delete(prefs); }
	}
}
