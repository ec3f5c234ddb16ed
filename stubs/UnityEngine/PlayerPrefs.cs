// Stand-in for Unity's PlayerPrefs: int, float and string values kept per key with their type, in a file
// (prefs.json) in the folder that GAME_PREFS_DIR names, so that they survive a restart.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		sealed class Entry
		{
			public string Type { get; set; }
			public string Value { get; set; }
		}

		static Dictionary<string, Entry> s_values;
		static bool s_dirty;

		/// <summary>
		/// Unity keeps these values in a per-platform store such as the Windows registry; here they
		/// live in one JSON file under this folder, which falls back to .gamedata/prefs in the
		/// working directory when GAME_PREFS_DIR is unset or empty.
		/// </summary>
		public static string Folder
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("GAME_PREFS_DIR");
				return string.IsNullOrEmpty(dir) ? Path.Combine(Directory.GetCurrentDirectory(), ".gamedata", "prefs") : dir;
			}
		}

		static string FilePath { get { return Path.Combine(Folder, "prefs.json"); } }

		static Dictionary<string, Entry> Values
		{
			get
			{
				if (s_values == null)
				{
					s_values = File.Exists(FilePath)
						? JsonSerializer.Deserialize<Dictionary<string, Entry>>(File.ReadAllText(FilePath))
						: new Dictionary<string, Entry>();
				}
				return s_values;
			}
		}

		static string Get(string key, string type)
		{
			return Values.TryGetValue(key, out Entry e) && e.Type == type ? e.Value : null;
		}

		static void Set(string key, string type, string value)
		{
			Values[key] = new Entry { Type = type, Value = value };
			s_dirty = true;
		}

		public static int GetInt(string key) { return GetInt(key, 0); }

		public static int GetInt(string key, int defaultValue)
		{
			string v = Get(key, "int");
			return v == null ? defaultValue : int.Parse(v, System.Globalization.CultureInfo.InvariantCulture);
		}

		public static void SetInt(string key, int value) { Set(key, "int", value.ToString(System.Globalization.CultureInfo.InvariantCulture)); }

		public static float GetFloat(string key, float defaultValue)
		{
			string v = Get(key, "float");
			return v == null ? defaultValue : float.Parse(v, System.Globalization.CultureInfo.InvariantCulture);
		}

		public static void SetFloat(string key, float value) { Set(key, "float", value.ToString("R", System.Globalization.CultureInfo.InvariantCulture)); }

		public static string GetString(string key, string defaultValue) { return Get(key, "string") ?? defaultValue; }

		public static void SetString(string key, string value) { Set(key, "string", value ?? ""); }

		public static bool HasKey(string key) { return Values.ContainsKey(key); }

		public static void DeleteAll()
		{
			Values.Clear();
			s_dirty = true;
		}

		public static void Save()
		{
			if (!s_dirty) return;
			Directory.CreateDirectory(Folder);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
			s_dirty = false;
		}

		internal static void Reload()
		{
			s_values = null;
			s_dirty = false;
		}
	}
}
