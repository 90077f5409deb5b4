/*
 * Wraps PlayerPrefs so that every write also records its key and stored kind (int, float or
 * string) in an index kept as MiniJSON text under KeyIndexKey, while reads go straight to
 * PlayerPrefs and never touch the index. Longs, lists and classes are stored as strings, so the
 * index records them as strings. Uploading walks that index to pack every recorded value, plus the
 * index itself, into one Base64 text. Downloading unpacks such a text, deletes the keys the
 * current index lists and writes the packed ones back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

/// <summary>
/// 端末保存（PlayerPrefs）のキー/値ストア
/// </summary>
/// <remarks>
/// int・float・文字列はそのまま、longは文字列、リストやクラスはJsonUtilityでJson文字列にして保存する。
/// 書いたキーとPlayerPrefs上の型を一覧（KeyIndexKey）に持ち、クラウド保存ではその一覧ごと1つの文字列にする。
/// </remarks>
public static class SaveData
{
	/// <summary>保存キー一覧のキー（値は キー→型 のJson）</summary>
	private static readonly string KeyIndexKey = "savedatakeyindex";

	/// <summary>一覧に記録するPlayerPrefs上の型</summary>
	private const string TypeInt = "i";
	private const string TypeFloat = "f";
	private const string TypeString = "s";

	/// <summary>クラウド保存文字列の中身のキー</summary>
	private static readonly string UploadIndexKey = "index";
	private static readonly string UploadDataKey = "data";

	#region 保存・取得
	/// <summary>
	/// The value is written before AddKey records it; every Set method ends up here or in SetFloat
	/// or SetString, so a key written straight to PlayerPrefs elsewhere is never uploaded.
	/// </summary>
	internal static void SetInt(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
		AddKey(key, TypeInt);
	}

	internal static int GetInt(string key, int defaultValue)
	{
		return PlayerPrefs.GetInt(key, defaultValue);
	}

	internal static void SetFloat(string key, float value)
	{
		PlayerPrefs.SetFloat(key, value);
		AddKey(key, TypeFloat);
	}

	internal static float GetFloat(string key, float defaultValue)
	{
		return PlayerPrefs.GetFloat(key, defaultValue);
	}

	internal static void SetString(string key, string value)
	{
		PlayerPrefs.SetString(key, value);
		AddKey(key, TypeString);
	}

	internal static string GetString(string key, string defaultValue)
	{
		return PlayerPrefs.GetString(key, defaultValue);
	}

	/// <summary>
	/// longはPlayerPrefsに無いので文字列で保存
	/// </summary>
	internal static void SetLong(string key, long value)
	{
		// Invariant culture keeps local signs and separators out, matching the parse in GetLong;
		// e.g. -42 is stored as "-42" and indexed as a string key.
		SetString(key, value.ToString(CultureInfo.InvariantCulture));
	}

	internal static long GetLong(string key, long defaultValue)
	{
		long value;
		// A missing key, or text that isn't an integer in long range such as "1.5", gives
		// defaultValue.
		if (!PlayerPrefs.HasKey(key) || !long.TryParse(PlayerPrefs.GetString(key, string.Empty), NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
		{
			return defaultValue;
		}
		return value;
	}

	/// <summary>
	/// リストをJsonで保存
	/// </summary>
	internal static void SetList<T>(string key, List<T> list)
	{
		SetString(key, ToJsonText(list));
	}

	/// <summary>
	/// リストを取得（無い・読めない時は defaultValue）
	/// </summary>
	internal static List<T> GetList<T>(string key, List<T> defaultValue)
	{
		if (!PlayerPrefs.HasKey(key))
		{
			return defaultValue;
		}
		List<T> list;
		// An existing key whose text FromJsonText rejects also gives defaultValue, so callers
		// can't tell a missing list from an unreadable one.
		if (!FromJsonText(PlayerPrefs.GetString(key, string.Empty), out list))
		{
			return defaultValue;
		}
		return list;
	}

	/// <summary>
	/// The list argument is not used; only the key decides what is removed.
	/// </summary>
	internal static void RemoveList<T>(string key, List<T> list)
	{
		Remove(key);
	}

	/// <summary>
	/// クラスをJsonで保存
	/// </summary>
	internal static void SetClass<T>(string key, T data)
	{
		SetString(key, ToJsonText(data));
	}

	/// <summary>
	/// クラスを取得（無い・読めない時は defaultValue）
	/// </summary>
	internal static T GetClass<T>(string key, T defaultValue)
	{
		if (!PlayerPrefs.HasKey(key))
		{
			return defaultValue;
		}
		T data;
		if (!FromJsonText(PlayerPrefs.GetString(key, string.Empty), out data))
		{
			return defaultValue;
		}
		return data;
	}

	internal static void RemoveClass<T>(string key, T data)
	{
		Remove(key);
	}

	/// <summary>
	/// 削除
	/// </summary>
	internal static void Remove(string key)
	{
		PlayerPrefs.DeleteKey(key);
		Dictionary<string, object> index = LoadIndex();
		// The index is rewritten only when it held the key, so removing an unknown key touches
		// PlayerPrefs only through DeleteKey.
		if (index.Remove(key))
		{
			SaveIndex(index);
		}
	}

	/// <summary>
	/// 端末に書き込む
	/// </summary>
	internal static void Save()
	{
		PlayerPrefs.Save();
	}
	#endregion

	#region クラウド保存
	/// <summary>
	/// 保存している全ての値を1つの文字列にする（何も無ければ空文字列）
	/// </summary>
	internal static string Uploading()
	{
		Dictionary<string, object> index = LoadIndex();
		if (index.Count == 0)
		{
			return string.Empty;
		}

		Dictionary<string, object> data = new Dictionary<string, object>();
		foreach (KeyValuePair<string, object> kvp in index)
		{
			// Each key is read with the getter of its recorded kind; TypeString and any unknown
			// kind use the string getter, and a key deleted outside this class uploads as 0, 0f or
			// an empty string.
			switch (kvp.Value as string)
			{
				case TypeInt:
					data.Add(kvp.Key, PlayerPrefs.GetInt(kvp.Key, 0));
					break;
				case TypeFloat:
					data.Add(kvp.Key, PlayerPrefs.GetFloat(kvp.Key, 0f));
					break;
				default:
					data.Add(kvp.Key, PlayerPrefs.GetString(kvp.Key, string.Empty));
					break;
			}
		}

		Dictionary<string, object> upload = new Dictionary<string, object>();
		upload.Add(UploadIndexKey, index);
		upload.Add(UploadDataKey, data);
		// Base64, so the text passes the cloud save unchanged; a download turns spaces back into
		// '+' for the same reason.
		return Convert.ToBase64String(Encoding.UTF8.GetBytes(MiniJSON.Json.Serialize(upload)));
	}

	/// <summary>
	/// Uploading で作った文字列で保存内容を置き換えて端末に書き込む
	/// </summary>
	internal static void Downloading(string uploadText)
	{
		IDictionary index;
		IDictionary data;
		if (!ReadUploadText(uploadText, out index, out data))
		{
			Debug.LogWarning("SaveData.Downloading: wrong data");
			return;
		}

		// 今の保存内容を消す
		foreach (KeyValuePair<string, object> kvp in LoadIndex())
		{
			// Only keys in the current index are deleted; other PlayerPrefs keys stay, and the
			// index entry itself is replaced by SaveIndex below.
			PlayerPrefs.DeleteKey(kvp.Key);
		}

		Dictionary<string, object> newIndex = new Dictionary<string, object>();
		foreach (DictionaryEntry entry in index)
		{
			string key = entry.Key as string;
			string type = entry.Value as string;
			// Entries whose key or kind isn't text, or that have no value in data, are dropped and
			// stay out of the new index.
			if (key == null || type == null || !data.Contains(key))
			{
				continue;
			}
			object value = data[key];
			switch (type)
			{
				case TypeInt:
					// Convert accepts the numeric type MiniJSON parsed, e.g. an uploaded 5 comes
					// back as 5 and 0.5 as 0.5f; a non-numeric value here throws.
					PlayerPrefs.SetInt(key, Convert.ToInt32(value, CultureInfo.InvariantCulture));
					break;
				case TypeFloat:
					PlayerPrefs.SetFloat(key, Convert.ToSingle(value, CultureInfo.InvariantCulture));
					break;
				default:
					PlayerPrefs.SetString(key, Convert.ToString(value, CultureInfo.InvariantCulture));
					break;
			}
			newIndex.Add(key, type);
		}
		SaveIndex(newIndex);
		Save();
	}

	/// <summary>
	/// Uploading で作った文字列から、指定キーのクラスを取り出す（無い・読めない時はnull相当）
	/// </summary>
	internal static T GetClassFromJson<T>(string json, string key)
	{
		IDictionary index;
		IDictionary data;
		T result;
		if (!ReadUploadText(json, out index, out data) || !data.Contains(key)
			|| !FromJsonText(data[key] as string, out result))
		{
			return default(T);
		}
		return result;
	}

	/// <summary>
	/// クラウド保存文字列を一覧と値に戻す
	/// </summary>
	private static bool ReadUploadText(string uploadText, out IDictionary index, out IDictionary data)
	{
		index = null;
		data = null;
		if (string.IsNullOrEmpty(uploadText))
		{
			return false;
		}
		try
		{
			// Only a Base64 error is caught; an index or data entry that isn't a dictionary leaves
			// its out parameter null, and the return below turns that into false.
			string text = Encoding.UTF8.GetString(Convert.FromBase64String(uploadText));
			IDictionary upload = MiniJSON.Json.Deserialize(text) as IDictionary;
			if (upload == null)
			{
				return false;
			}
			index = upload[UploadIndexKey] as IDictionary;
			data = upload[UploadDataKey] as IDictionary;
		}
		catch (FormatException)
		{
			return false;
		}
		return index != null && data != null;
	}
	#endregion

	#region Json・キー一覧
	/// <summary>
	/// オブジェクトをJson文字列にする
	/// </summary>
	private static string ToJsonText(object data)
	{
		return MiniJSON.Json.Serialize(JsonUtility.ObjectToJson(data, true));
	}

	/// <summary>
	/// Json文字列をオブジェクトにする
	/// </summary>
	private static bool FromJsonText<T>(string text, out T result)
	{
		result = default(T);
		if (text == null)
		{
			return false;
		}
		return JsonUtility.JsonToObject(out result, true, MiniJSON.Json.Deserialize(text), null);
	}

	/// <summary>
	/// キー一覧を読む
	/// </summary>
	private static Dictionary<string, object> LoadIndex()
	{
		Dictionary<string, object> index = new Dictionary<string, object>();
		// With no index saved yet, the default "{}" gives an empty dictionary, as does text that
		// isn't a JSON object.
		IDictionary saved = MiniJSON.Json.Deserialize(PlayerPrefs.GetString(KeyIndexKey, "{}")) as IDictionary;
		if (saved != null)
		{
			foreach (DictionaryEntry entry in saved)
			{
				index[(string)entry.Key] = entry.Value;
			}
		}
		return index;
	}

	/// <summary>
	/// キー一覧を書く
	/// </summary>
	private static void SaveIndex(Dictionary<string, object> index)
	{
		PlayerPrefs.SetString(KeyIndexKey, MiniJSON.Json.Serialize(index));
	}

	/// <summary>
	/// キーを一覧に加える
	/// </summary>
	private static void AddKey(string key, string type)
	{
		Dictionary<string, object> index = LoadIndex();
		object saved;
		// A key already recorded with the same kind skips the rewrite; a key moved from SetInt to
		// SetString has its kind replaced.
		if (index.TryGetValue(key, out saved) && (saved as string) == type)
		{
			return;
		}
		index[key] = type;
		SaveIndex(index);
	}
	#endregion
}
