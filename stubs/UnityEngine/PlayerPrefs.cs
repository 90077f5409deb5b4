// Stand-in for the Unity engine's PlayerPrefs: a real key/value store kept as JSON in
// persistentDataPath/PlayerPrefs.json, read on first use, written on Save() (and on Application.Quit).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	/// <summary>
	/// Nothing in this stub throws this exception. Unity throws it in web builds when setting a
	/// value would push the store past its size limit.
	/// </summary>
	public class PlayerPrefsException : Exception
	{
		public PlayerPrefsException(string error) : base(error)
		{
		}
	}

	public sealed class PlayerPrefs
	{
		private static Dictionary<string, JsonElement> s_Raw;
		private static Dictionary<string, object> s_Values;

		internal static string FilePath
		{
			get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
		}

		internal static void Unload()
		{
			s_Values = null;
		}

		private static Dictionary<string, object> Values
		{
			get
			{
				if (s_Values == null)
				{
					s_Values = new Dictionary<string, object>(StringComparer.Ordinal);
					if (File.Exists(FilePath))
					{
						s_Raw = JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath));
						foreach (var kv in s_Raw)
						{
							// stored as {"t":"s|i|f","v":...}
							string t = kv.Value.GetProperty("t").GetString();
							JsonElement v = kv.Value.GetProperty("v");
							s_Values[kv.Key] = t == "i" ? (object)v.GetInt32() : t == "f" ? (object)v.GetSingle() : v.GetString();
						}
					}
				}
				return s_Values;
			}
		}

		public static void SetString(string key, string value)
		{
			Values[key] = value ?? "";
		}

		public static string GetString(string key)
		{
			return GetString(key, "");
		}

		public static string GetString(string key, string defaultValue)
		{
			return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Values[key] = value;
		}

		public static int GetInt(string key)
		{
			return GetInt(key, 0);
		}

		public static int GetInt(string key, int defaultValue)
		{
			return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		}

		public static void SetFloat(string key, float value)
		{
			Values[key] = value;
		}

		public static float GetFloat(string key)
		{
			return GetFloat(key, 0f);
		}

		public static float GetFloat(string key, float defaultValue)
		{
			return Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
		}

		public static bool HasKey(string key)
		{
			return Values.ContainsKey(key);
		}

		public static void DeleteKey(string key)
		{
			Values.Remove(key);
		}

		/// <summary>Writes the store to its file.</summary>
		public static void Save()
		{
			if (s_Values == null)
			{
				return;
			}
			var doc = new Dictionary<string, object>();
			foreach (var kv in s_Values)
			{
				string t = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				doc[kv.Key] = new Dictionary<string, object> { { "t", t }, { "v", kv.Value } };
			}
			string tmp = FilePath + ".tmp";
			File.WriteAllText(tmp, JsonSerializer.Serialize(doc, new JsonSerializerOptions { WriteIndented = true }));
			File.Move(tmp, FilePath, true);
		}
	}
}
