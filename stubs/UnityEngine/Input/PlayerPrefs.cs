// Stand-in for UnityEngine.PlayerPrefs (Unity is not available here): typed key/value store kept in one JSON file (env PLAYERPREFS_PATH, else ~/.unity-stand-in/playerprefs.json).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		class Store
		{
			public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
			public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
		}

		static readonly JsonSerializerOptions options = new JsonSerializerOptions
		{
			WriteIndented = true,
			NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals
		};

		static Store store;
		static string path;

		public static string filePath
		{
			get
			{
				string env = Environment.GetEnvironmentVariable("PLAYERPREFS_PATH");
				if (!string.IsNullOrEmpty(env)) return env;
				return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".unity-stand-in", "playerprefs.json");
			}
		}

		static Store Data
		{
			get
			{
				if (store == null) Reload();
				return store;
			}
		}

		public static void Reload()
		{
			path = filePath;
			store = null;
			if (File.Exists(path))
			{
				string text = File.ReadAllText(path);
				if (text.Trim().Length > 0)
					store = JsonSerializer.Deserialize<Store>(text, options);
			}
			if (store == null) store = new Store();
		}

		static void Write()
		{
			string dir = Path.GetDirectoryName(Path.GetFullPath(path));
			Directory.CreateDirectory(dir);
			File.WriteAllText(path, JsonSerializer.Serialize(store, options));
		}

		static void Remove(Store s, string key)
		{
			s.ints.Remove(key);
			s.floats.Remove(key);
			s.strings.Remove(key);
		}

		public static int GetInt(string key, int defaultValue) => Data.ints.TryGetValue(key, out int v) ? v : defaultValue;
		public static int GetInt(string key) => GetInt(key, 0);
		public static float GetFloat(string key, float defaultValue) => Data.floats.TryGetValue(key, out float v) ? v : defaultValue;
		public static float GetFloat(string key) => GetFloat(key, 0f);
		public static string GetString(string key, string defaultValue) => Data.strings.TryGetValue(key, out string v) ? v : defaultValue;
		public static string GetString(string key) => GetString(key, "");

		public static void SetInt(string key, int value)
		{
			Store s = Data;
			Remove(s, key);
			s.ints[key] = value;
			// Each change is written to the file at once here, including by DeleteKey and
			// DeleteAll, whereas Unity keeps changes in memory until PlayerPrefs.Save or quit.
			Write();
		}

		public static void SetFloat(string key, float value)
		{
			Store s = Data;
			Remove(s, key);
			s.floats[key] = value;
			Write();
		}

		public static void SetString(string key, string value)
		{
			Store s = Data;
			Remove(s, key);
			s.strings[key] = value ?? "";
			Write();
		}

		public static bool HasKey(string key)
		{
			Store s = Data;
			return s.ints.ContainsKey(key) || s.floats.ContainsKey(key) || s.strings.ContainsKey(key);
		}

		public static void DeleteKey(string key)
		{
			Remove(Data, key);
			Write();
		}

		public static SortedDictionary<string, object> GetAll()
		{
			Store s = Data;
			var all = new SortedDictionary<string, object>(StringComparer.Ordinal);
			foreach (var kv in s.ints) all[kv.Key] = kv.Value;
			foreach (var kv in s.floats) all[kv.Key] = kv.Value;
			foreach (var kv in s.strings) all[kv.Key] = kv.Value;
			return all;
		}

		public static void DeleteAll()
		{
			Data.ints.Clear();
			Data.floats.Clear();
			Data.strings.Clear();
			Write();
		}
	}
}
