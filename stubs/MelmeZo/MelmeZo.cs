// Stand-in for the sign-in and cloud-save service SDK (MelmeZo): a plain local sign-in that makes
// no network call. The account - its user keys (udkey), each with its payment keys (gdkey), the
// device link and one cloud save per udkey - is kept in a file, MelmeZo.json in
// Application.persistentDataPath (beside the save, not in the folders that the game deletes as
// downloaded data). Every request ends at once (IsEndRequest is true) with status code 0; a
// request that needs a signed-in user before Login gives status 3002, and one naming an unknown
// udkey fails (status -1). The service's
// reward status (GetMelmeZoStatusCode) and the client versions it reports are kept in the same
// file (0 and empty until set there).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

public static class MelmeZo
{
	public const int StatusOk = 0;
	public const int StatusNotLoggedIn = 3002;
	/// <summary>The request was not made (an unknown udkey).</summary>
	public const int StatusNotMade = -1;

	/// <summary>What the account file holds.</summary>
	public class Account
	{
		public List<UserKey> udkeys { get; set; } = new List<UserKey>();
		public bool linked { get; set; }
		public int status { get; set; }
		public string androidRequestVersion { get; set; } = string.Empty;
		public string iosRequestVersion { get; set; } = string.Empty;
	}

	public class UserKey
	{
		public string udkey { get; set; }
		public List<string> gdkeys { get; set; } = new List<string>();
		public string cloudSave { get; set; }
		public string cloudSaveLastModified { get; set; }
	}

	static Account account;
	static string accountPath;
	static string currentUdkey = string.Empty;
	static bool loggedIn;
	static int lastStatusCode;
	static string cloudSaveData = string.Empty;
	static string cloudSaveLastModified = string.Empty;

	public static string authUrl { get; private set; }
	public static string apiUrl { get; private set; }
	public static string saveUrl { get; private set; }
	public static string apKey { get; private set; }
	public static string gameVersion { get; private set; }
	public static bool needSignature { get; private set; }
	public static bool needMultiResponse { get; private set; }

	static string AccountPath { get { return Path.Combine(Application.persistentDataPath, "MelmeZo.json"); } }

	/// <summary>The account of the current save folder (read again when the folder changes).</summary>
	static Account Data
	{
		get
		{
			string path = AccountPath;
			if (account == null || path != accountPath)
			{
				accountPath = path;
				account = File.Exists(path) ? JsonSerializer.Deserialize<Account>(File.ReadAllText(path)) : new Account();
				currentUdkey = string.Empty;
				loggedIn = false;
			}
			return account;
		}
	}

	static void Save()
	{
		Directory.CreateDirectory(Path.GetDirectoryName(accountPath));
		File.WriteAllText(accountPath, JsonSerializer.Serialize(account));
	}

	static UserKey Find(string udkey)
	{
		return string.IsNullOrEmpty(udkey) ? null : Data.udkeys.Find(u => u.udkey == udkey);
	}

	/// <summary>-1 is the current udkey, else the index in the account's list.</summary>
	static UserKey At(int index)
	{
		if (index < 0)
		{
			return Find(currentUdkey);
		}
		return index < Data.udkeys.Count ? Data.udkeys[index] : null;
	}

	static MelmeZoResult Done(int statusCode)
	{
		lastStatusCode = statusCode;
		return new MelmeZoResult(false);
	}

	static MelmeZoResult Failed()
	{
		lastStatusCode = StatusNotMade;
		return new MelmeZoResult(true);
	}

	/// <summary>Requests that need a signed-in user answer 3002 before Login.</summary>
	static bool NeedsLogin()
	{
		if (loggedIn)
		{
			return false;
		}
		lastStatusCode = StatusNotLoggedIn;
		return true;
	}

	public static void Init(string authUrl, string apiUrl, string saveUrl, string apKey, string gameVersion)
	{
		MelmeZo.authUrl = authUrl;
		MelmeZo.apiUrl = apiUrl;
		MelmeZo.saveUrl = saveUrl;
		MelmeZo.apKey = apKey;
		MelmeZo.gameVersion = gameVersion;
		account = null;
		lastStatusCode = StatusOk;
	}

	public static void NeedSignature(bool need)
	{
		needSignature = need;
	}

	public static void NeedMultiResponse(bool need)
	{
		needMultiResponse = need;
	}

	/// <summary>Uses a udkey this device signed in with before.</summary>
	public static void SetUdkey(string udkey)
	{
		if (string.IsNullOrEmpty(udkey))
		{
			return;
		}
		if (Find(udkey) == null)
		{
			Data.udkeys.Add(new UserKey { udkey = udkey });
			Save();
		}
		currentUdkey = udkey;
	}

	/// <summary>Signs in with the current udkey, or a new one when there is none.</summary>
	public static MelmeZoResult Login()
	{
		if (Find(currentUdkey) == null)
		{
			string udkey = currentUdkey;
			if (string.IsNullOrEmpty(udkey))
			{
				udkey = Data.udkeys.Count > 0 ? Data.udkeys[0].udkey : "ud" + Guid.NewGuid().ToString("N");
			}
			SetUdkey(udkey);
		}
		loggedIn = true;
		return Done(StatusOk);
	}

	public static bool IsLoggedIn()
	{
		return loggedIn;
	}

	/// <summary>Links this device to the account (the local sign-in always agrees).</summary>
	public static void StartAutoLinkDevice()
	{
		Data.linked = true;
		Save();
		Done(StatusOk);
	}

	public static bool IsLinkedAccount()
	{
		return Data.linked;
	}

	public static MelmeZoResult SelectUdkey(string udkey)
	{
		if (NeedsLogin())
		{
			return new MelmeZoResult(false);
		}
		if (Find(udkey) == null)
		{
			return Failed();
		}
		currentUdkey = udkey;
		return Done(StatusOk);
	}

	public static MelmeZoResult MelmeZoStatus()
	{
		return Done(StatusOk);
	}

	/// <summary>Adds a gdkey to the current udkey.</summary>
	public static MelmeZoResult CreateGdkey(bool checkEveryPayment)
	{
		if (NeedsLogin())
		{
			return new MelmeZoResult(false);
		}
		UserKey user = Find(currentUdkey);
		if (user == null)
		{
			return Failed();
		}
		user.gdkeys.Add("gd" + Guid.NewGuid().ToString("N"));
		Save();
		return Done(StatusOk);
	}

	public static MelmeZoResult UploadCloudSaveUdkey(string udkey, string data)
	{
		if (NeedsLogin())
		{
			return new MelmeZoResult(false);
		}
		UserKey user = Find(udkey);
		if (user == null)
		{
			return Failed();
		}
		user.cloudSave = data;
		user.cloudSaveLastModified = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss");
		Save();
		cloudSaveData = data;
		cloudSaveLastModified = user.cloudSaveLastModified;
		return Done(StatusOk);
	}

	/// <summary>Reads the udkey's cloud save; none gives empty data and an empty date.</summary>
	public static MelmeZoResult DownloadCloudSaveUdkey(string udkey)
	{
		if (NeedsLogin())
		{
			return new MelmeZoResult(false);
		}
		UserKey user = Find(udkey);
		if (user == null)
		{
			return Failed();
		}
		cloudSaveData = user.cloudSave ?? string.Empty;
		cloudSaveLastModified = user.cloudSaveLastModified ?? string.Empty;
		return Done(StatusOk);
	}

	public static string GetCloudSaveData()
	{
		return cloudSaveData;
	}

	public static string GetCloudSaveLastModified()
	{
		return cloudSaveLastModified;
	}

	/// <summary>Requests end as they are made.</summary>
	public static bool IsEndRequest()
	{
		return true;
	}

	public static void Cancel()
	{
	}

	public static int GetLastStatusCode()
	{
		return lastStatusCode;
	}

	public static int GetMelmeZoStatusCode()
	{
		return Data.status;
	}

	public static string GetAndroidRequestVersion()
	{
		return Data.androidRequestVersion;
	}

	public static string GetiOSRequestVersion()
	{
		return Data.iosRequestVersion;
	}

	public static int GetUdkeyCount()
	{
		return Data.udkeys.Count;
	}

	/// <summary>-1 is the current udkey; an index past the list gives an empty string.</summary>
	public static string GetUdkey(int index)
	{
		UserKey user = At(index);
		return user != null ? user.udkey : string.Empty;
	}

	public static int GetGdkeyCount(int udkeyIndex)
	{
		UserKey user = At(udkeyIndex);
		return user != null ? user.gdkeys.Count : 0;
	}

	public static string GetGdkey(int gdkeyIndex, int udkeyIndex)
	{
		UserKey user = At(udkeyIndex);
		return user != null && gdkeyIndex >= 0 && gdkeyIndex < user.gdkeys.Count ? user.gdkeys[gdkeyIndex] : string.Empty;
	}
}
