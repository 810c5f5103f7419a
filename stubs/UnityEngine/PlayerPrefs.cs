// Stand-in for the Unity engine: PlayerPrefs kept in memory, written to a JSON file by Save when FilePath is set.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		internal sealed class Store
		{
			public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
		}

		static Store data = new Store();
		static string filePath;

		// Stand-in only. Null keeps the prefs in memory only; setting a path reads that file if it exists.
		public static string FilePath
		{
			get => filePath;
			set
			{
				filePath = value;
				var text = value != null && File.Exists(value) ? File.ReadAllText(value) : "";
				if (text.Trim().Length > 0) data = JsonSerializer.Deserialize<Store>(text) ?? new Store();
			}
		}

		public static int GetInt(string key, int defaultValue = 0) => data.Ints.TryGetValue(key, out var v) ? v : defaultValue;
		public static string GetString(string key, string defaultValue = "") => data.Strings.TryGetValue(key, out var v) ? v : defaultValue;

		public static void SetInt(string key, int value) { DeleteKey(key); data.Ints[key] = value; }
		public static void SetString(string key, string value) { DeleteKey(key); data.Strings[key] = value; }

		public static bool HasKey(string key) => data.Ints.ContainsKey(key) || data.Strings.ContainsKey(key);

		public static void DeleteKey(string key)
		{
			data.Ints.Remove(key);
			data.Strings.Remove(key);
		}

		public static void DeleteAll() => data = new Store();

		public static void Save()
		{
			if (filePath != null) File.WriteAllText(filePath, JsonSerializer.Serialize(data));
		}
	}
}
