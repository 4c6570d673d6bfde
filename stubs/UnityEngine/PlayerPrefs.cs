// Stand-in for Unity's PlayerPrefs (engine not available here): key-value preferences kept in a JSON file under persistentDataPath.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	/// <summary>
	/// Persistent preferences in persistentDataPath/PlayerPrefs.json (written on every change and on
	/// Save). A missing string is "", a missing number 0.
	/// </summary>
	public static class PlayerPrefs
	{
		/// <summary>
		/// Keeps preferences in three typed dictionaries, read from PlayerPrefs.json on first use
		/// and rewritten whole after every change; each setter first clears the key from all three,
		/// so a key holds one type.
		/// </summary>
		private sealed class Store
		{
			public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, float> Floats { get; set; } = new Dictionary<string, float>();
			public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
		}

		private static readonly object Lock = new object();
		private static Store _store;

		private static string FilePath
		{
			get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
		}

		private static Store Data
		{
			get
			{
				if (_store == null)
				{
					string path = FilePath;
					_store = File.Exists(path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path)) ?? new Store() : new Store();
				}
				return _store;
			}
		}

		public static string GetString(string key)
		{
			return GetString(key, string.Empty);
		}

		public static string GetString(string key, string defaultValue)
		{
			lock (Lock)
			{
				string value;
				return Data.Strings.TryGetValue(key, out value) ? value : defaultValue;
			}
		}

		public static void SetString(string key, string value)
		{
			lock (Lock)
			{
				Remove(key);
				Data.Strings[key] = value ?? string.Empty;
				// Unity writes to disk only on Save or at quit; this stub writes after every
				// change.
				Write();
			}
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			lock (Lock)
			{
				int value;
				return Data.Ints.TryGetValue(key, out value) ? value : defaultValue;
			}
		}

		public static void SetInt(string key, int value)
		{
			lock (Lock)
			{
				Remove(key);
				Data.Ints[key] = value;
				Write();
			}
		}

		public static float GetFloat(string key, float defaultValue = 0f)
		{
			lock (Lock)
			{
				float value;
				return Data.Floats.TryGetValue(key, out value) ? value : defaultValue;
			}
		}

		public static void SetFloat(string key, float value)
		{
			lock (Lock)
			{
				Remove(key);
				Data.Floats[key] = value;
				Write();
			}
		}

		public static bool HasKey(string key)
		{
			lock (Lock)
			{
				return Data.Strings.ContainsKey(key) || Data.Ints.ContainsKey(key) || Data.Floats.ContainsKey(key);
			}
		}

		public static void DeleteKey(string key)
		{
			lock (Lock)
			{
				Remove(key);
				Write();
			}
		}

		public static void DeleteAll()
		{
			lock (Lock)
			{
				_store = new Store();
				Write();
			}
		}

		public static void Save()
		{
			lock (Lock)
			{
				Write();
			}
		}

		/// <summary>
		/// Forgets the in-memory copy; the next read loads the file again.
		/// </summary>
		internal static void ClearCache()
		{
			lock (Lock)
			{
				_store = null;
			}
		}

		private static void Remove(string key)
		{
			Data.Strings.Remove(key);
			Data.Ints.Remove(key);
			Data.Floats.Remove(key);
		}

		private static void Write()
		{
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Data));
		}
	}
}
