// Stand-in of the Unity engine (headless): PlayerPrefs, kept in one JSON file under Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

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

		static Store store;
		static string storeFile;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }

		// Read lazily, and again whenever persistentDataPath points elsewhere.
		static Store Data
		{
			get
			{
				string f = FilePath;
				if (store == null || f != storeFile)
				{
					storeFile = f;
					store = File.Exists(f) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(f)) ?? new Store() : new Store();
				}
				return store;
			}
		}

		static void Set<T>(Dictionary<string, T> into, string key, T value)
		{
			Store d = Data;
			d.ints.Remove(key);
			d.floats.Remove(key);
			d.strings.Remove(key);
			into[key] = value;
			// Writes the whole file on every change, while Unity keeps changes in memory until
			// Save is called or the application quits.
			Save();
		}

		static T Get<T>(Dictionary<string, T> from, string key, T defaultValue)
		{
			T v;
			return from.TryGetValue(key, out v) ? v : defaultValue;
		}

		public static void SetInt(string key, int value) { Set(Data.ints, key, value); }
		public static void SetString(string key, string value) { Set(Data.strings, key, value ?? ""); }
		public static int GetInt(string key, int defaultValue = 0) { return Get(Data.ints, key, defaultValue); }
		public static string GetString(string key, string defaultValue = "") { return Get(Data.strings, key, defaultValue); }

		public static bool HasKey(string key)
		{
			Store d = Data;
			return d.ints.ContainsKey(key) || d.floats.ContainsKey(key) || d.strings.ContainsKey(key);
		}

		public static void DeleteKey(string key)
		{
			Store d = Data;
			if (d.ints.Remove(key) | d.floats.Remove(key) | d.strings.Remove(key))
				Save();
		}

		public static void DeleteAll()
		{
			store = new Store();
			storeFile = FilePath;
			Save();
		}

		public static void Save()
		{
			Store d = Data;
			File.WriteAllText(storeFile, JsonSerializer.Serialize(d));
		}
	}
}
