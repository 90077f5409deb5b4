using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Static front end over SaveData. It turns a SaveNumber and an optional slot into a storage key,
/// then stores, reads or removes single values, lists and records.
/// </summary>
public class UserSaveData : MonoBehaviour
{
 private static readonly string PlayerPrefsUdKey = "udkey";
  /// <summary>
	/// 端末に保存されている値
  /// </summary>
    internal enum SaveNumber 
    {
        UUID,
        AccountID,
        IsMELMEZOLink,
        IsMELMEZOCloudLink,
        UdkeyIndex,
        FirstStart,
        AgreementVersion,
        Area1,
        Area2,
        Area3,
        Area4,
        Area5,
        Profile,
        Honorific,
        CurrentHonorific,
        CurrentBgmVolume,
        CurrentSeVolume,
        CurrentGraphicMode1,
        CurrentGraphicMode2,
        CurrentGraphicMode3,
        CurrentTimingPoint,
        LoginDay,
        LoginTime,
        SaveTime,
        ShowInfo,
        Filter,
        Sort,
        EndDownload,
        AccountData,
        UserID,
        SaveNo,
        HonorificID,
        UserData,
        GeraPoint,
        UserItemList,
        UserMusicList,
        UserMusicScoreList,
        UserYoukaiList,
        UserMedalList,
        UserUnitList,
        UserAreaList,
        UserStageList,
        UserMusicResultList,
        UserDeliveryItemList,
        UserMissionList,
        UserPurchaseList,
        UserPurchaseLogList,
        CurrentAreaID,
        CurrentStageNumber,
        CurrentUnitNo,
        SelectedItemIDs,
        FilterData,
        SortData,
        UserMedalAlbumSectionList,
        LastPlayedTime,
        UserMusicDataList,
        CurrentMusicReleaseIndex,
        UserTutorial,
        UserSecretWordIdUsedList,
        UserScenarioScriptIdList,
        CurrentLastBossState,
        GameClear,
        Platform,
        LocalHtmlVersion,
        CurrentTapSeVolume,
        CurrentVisibilityMode,
        CurrentMELMEZOStatus,
        CurrentHardLastBossState,
        CurrentIOSRcClientVersion,
        CurrentAndroidRcClientVersion,
        CurrentL5RewardStatus,
        Max,
    }
    /// <summary>
    /// Each entry is the stored key for the SaveNumber at the same position, because GetSaveKey
    /// indexes this array by the enum's integer value. A new SaveNumber must be added before Max
    /// and its key at the matching position here, or every later entry reads and writes another
    /// entry's data. Changing a string orphans whatever is already stored under the old key.
    /// </summary>
    static readonly string[] SaveKey =
    {
        "uuid",
        "accountID",
        "isl5idlink",
        "isl5idcloudlink",
        "udkeyindex",
        "firststart",
        "agreementversion",
        "area1",
        "area2",
        "area3",
        "area4",
        "area5",
        "profile",
        "honorific",
        "selectedhonorific",
        "bgmvolume",
        "sevolume",
        "graphicmode1",
        "graphicmode2",
        "graphicmode3",
        "timingpoint",
        "loginday",
        "logintime",
        "savetime",
        "showinfo",
        "filter",
        "sort",
        "enddownload",
        "accountdata",
        "userid",
        "saveno",
        "honorificid",
        "userdata",
        "gerapoint",
        "useritemlist",
        "usermusiclist",
        "usermusicscorelist",
        "useryoukailist",
        "usermedallist",
        "userunitlist",
        "userarealist",
        "userstagelist",
        "usermusicresultlist,",
        "userdeliveryitemlist",
        "usermissionlist",
        "userpurchaselist",
        "userpurchaseloglist",
        "currentareaid",
        "currentstagenumber",
        "currentunitno",
        "selecteditemids",
        "filterdata",
        "sortdata",
        "usermedalalbumsectionlist",
        "lastplayedtime",
        "UserMusicDataList",
        "currentMusicReleaseIndex",
        "usertutorial",
        "usersecretwordidusedlist",
        "userscenarioscriptidlist",
        "currentlastbossstate",
		"gameclear",
		"terminal",
		"localhtmlversion",
		"currenttapsevolume",
		"currentvisibilitymode",
		"currentl5idstatus",
		"currenthardlastbossstate",
		"currentIOSRcClientVersion",
		"currentAndroidRcClientVersion",
		"currentl5rewardstatus"
    };

	/// <summary>
	/// 端末に値を保存します
	/// </summary>
	internal static void Save()
	{
		SaveData.Save();
	}

	/// <summary>
	/// 項目名取得
	/// </summary>
	/// <param name="number">保存する番号</param>
	/// <returns></returns>
	internal static string GetSaveKey(SaveNumber number)
    {
        string saveKey = null;

        // Max and anything after it would read past the end of SaveKey, so they are refused here.
        if (number < SaveNumber.Max)
        {
            saveKey = SaveKey[(int)number];
        }
        else
        {
            Debug.LogError("Invalide SaveNumber=" + number);
        }

        return saveKey;
    }

	/// <summary>
	/// Stringを設定
	/// </summary>
	/// <param name="number">設定する種類</param>
	/// <param name="value">保存する値</param>
	/// <param name="saveType">データ種類</param>
	internal static void Set(SaveNumber number, string value, GameDataManager.SaveType saveType = GameDataManager.SaveType.Number1)
	{
		string saveKey = GetSaveKey(number);

        if (saveKey != null)
        {
			// The slot name is appended to the base key so each save slot keeps its own copy. For
			// example, UserData in slot Number1 is stored as "userdataNumber1".
			saveKey += saveType.ToString();
			SaveData.SetString(saveKey, value);
		}
	}

	/// <summary>
	/// intを設定
	/// </summary>
	/// <param name="number">設定する種類</param>
	/// <param name="value">保存する値</param>
	/// <param name="saveType">データ種類</param>
	internal static void Set(SaveNumber number, int value, GameDataManager.SaveType saveType = GameDataManager.SaveType.Number1)
    {
        string saveKey = GetSaveKey(number);

        if (saveKey != null)
        {
			saveKey += saveType.ToString();
			SaveData.SetInt(saveKey, value);
		}
	}

	/// <summary>
	/// floatを設定
	/// </summary>
	/// <param name="number">設定する種類</param>
	/// <param name="value">保存する値</param>
	internal static void Set(SaveNumber number, float value)
	{
		string saveKey = GetSaveKey(number);

		if (saveKey != null)
		{
			// No slot suffix is added, so a float such as a volume is stored once and shared by
			// every save slot.
			SaveData.SetFloat(saveKey, value);
		}
	}

	/// <summary>
	/// longを設定
	/// </summary>
	/// <param name="number">設定する種類</param>
	/// <param name="value">保存する値</param>
	/// <param name="saveType">データ種類</param>
	internal static void Set(SaveNumber number, long value, GameDataManager.SaveType saveType = GameDataManager.SaveType.Number1)
	{
		string saveKey = GetSaveKey(number);

        if (saveKey != null)
        {
			saveKey += saveType.ToString();
			SaveData.SetLong(saveKey, value);
		}
	}

	/// <summary>
	/// List(int)を設定
	/// </summary>
	/// <param name="number">設定する種類</param>
	/// <param name="list">保存する値</param>
	/// <param name="saveType">データ種類</param>
	internal static void Set(SaveNumber number, List<int> list, GameDataManager.SaveType saveType = GameDataManager.SaveType.Number1)
    {
        string saveKey = GetSaveKey(number);

		if (saveKey != null)
		{
			saveKey += saveType.ToString();
			SaveData.SetList(saveKey, list);
		}
	}

	/// <summary>
	/// List(bool)を設定
	/// </summary>
	/// <param name="number">設定する種類</param>
	/// <param name="list">保存する値</param>
	internal static void Set(SaveNumber number, List<bool> list)
	{
		string saveKey = GetSaveKey(number);

        if (saveKey != null)
        {
			// As with float values, bool lists have no slot suffix and are shared across all
			// slots.
			SaveData.SetList(saveKey, list);
        }
	}

	/// <summary>
	/// Stringを取得
	/// </summary>
	/// <param name="number">取得する種類</param>
	/// <param name="defaultValue">デフォルト値</param>
	/// <param name="saveType">データ種類</param>
	/// <returns></returns>
	internal static string GetString(SaveNumber number, string defaultValue = "", GameDataManager.SaveType saveType = GameDataManager.SaveType.Number1)
	{
		var retString = defaultValue;
		var saveKey = GetSaveKey(number);

        if (saveKey != null)
        {
			saveKey += saveType.ToString();
			retString = SaveData.GetString(saveKey, defaultValue);
		}

		return retString;
	}

	/// <summary>
	/// intを取得
	/// </summary>
	/// <param name="number">取得する種類</param>
	/// <param name="defaultValue">デフォルト値</param>
	/// <param name="saveType">データ種類</param>
	/// <returns></returns>
	internal static int GetInt(SaveNumber number, int defaultValue = 0, GameDataManager.SaveType saveType = GameDataManager.SaveType.Number1)
	{
		var retInt = defaultValue;
		var saveKey = GetSaveKey(number);

        if (saveKey != null)
        {
			saveKey += saveType.ToString();
			retInt = SaveData.GetInt(saveKey, defaultValue);
		}

		return retInt;
	}

	/// <summary>
	/// floatを取得
	/// </summary>
	/// <param name="number">取得する種類</param>
	/// <param name="defaultValue">デフォルト値</param>
	/// <returns></returns>
	internal static float GetFloat(SaveNumber number, float defaultValue = 0f)
	{
		var retFloat = defaultValue;
		var saveKey = GetSaveKey(number);

        if (saveKey != null)
        {
			retFloat = SaveData.GetFloat(saveKey, defaultValue);
		}

		return retFloat;
	}

	/// <summary>
	/// longを取得
	/// </summary>
	/// <param name="number">取得する種類</param>
	/// <param name="defaultValue">デフォルト値</param>
	/// <param name="saveType">データ種類</param>
	/// <returns></returns>
	internal static long GetLong(SaveNumber number, long defaultValue = 0, GameDataManager.SaveType saveType = GameDataManager.SaveType.Number1)
	{
		var retLong = defaultValue;
		var saveKey = GetSaveKey(number);

        if (saveKey != null)
        {
			saveKey += saveType.ToString();
			retLong = SaveData.GetLong(saveKey, defaultValue);
		}

		return retLong;
	}

	/// <summary>
	/// List(int)を取得
	/// </summary>
	/// <param name="number">取得する種類</param>
	/// <param name="saveType">データ種類</param>
	/// <returns></returns>
	internal static List<int> GetIntList(SaveNumber number, GameDataManager.SaveType saveType = GameDataManager.SaveType.Number1)
	{
		var retList = default(List<int>);
		var saveKey = GetSaveKey(number);

        if (saveKey != null)
        {
			saveKey += saveType.ToString();
			retList = SaveData.GetList(saveKey, new List<int>());
		}

		return retList;
	}

	/// <summary>
	/// List(bool)を取得
	/// </summary>
	/// <param name="number">取得する種類</param>
	/// <returns></returns>
	internal static List<bool> GetBoolList(SaveNumber number)
	{
		var retList = default(List<bool>);
		var saveKey = GetSaveKey(number);

        if (saveKey != null)
        {
			retList = SaveData.GetList(saveKey, new List<bool>());
        }

		return retList;
	}

	/// <summary>
	/// Stringを削除
	/// </summary>
	/// <param name="number">削除する種類</param>
	/// <param name="value">削除する値</param>
	/// <param name="saveType">データ種類</param>
	internal static void Remove(SaveNumber number, string value, GameDataManager.SaveType saveType = GameDataManager.SaveType.Number1)
	{
		string saveKey = GetSaveKey(number);

		if (saveKey != null)
		{
			saveKey += saveType.ToString();
			SaveData.Remove(saveKey);
		}
	}

	/// <summary>
	/// intを削除
	/// </summary>
	/// <param name="number">削除する種類</param>
	/// <param name="value">削除する値</param>
	/// <param name="saveType">データ種類</param>
	internal static void Remove(SaveNumber number, int value, GameDataManager.SaveType saveType = GameDataManager.SaveType.Number1)
    {
        string saveKey = GetSaveKey(number);

        if (saveKey != null)
        {
			saveKey += saveType.ToString();
			SaveData.Remove(saveKey);
		}
    }

	/// <summary>
	/// floatを削除
	/// </summary>
	/// <param name="number">削除する種類</param>
	/// <param name="value">削除する値</param>
	internal static void Remove(SaveNumber number, float value)
	{
		string saveKey = GetSaveKey(number);

		if (saveKey != null)
		{
			SaveData.Remove(saveKey);
		}
	}

	/// <summary>
	/// longを削除
	/// </summary>
	/// <param name="number">削除する種類</param>
	/// <param name="value">削除する値</param>
	/// <param name="saveType">データ種類</param>
	internal static void Remove(SaveNumber number, long value, GameDataManager.SaveType saveType = GameDataManager.SaveType.Number1)
	{
		string saveKey = GetSaveKey(number);

		if (saveKey != null)
		{
			saveKey += saveType.ToString();
			SaveData.Remove(saveKey);
		}
	}

	/// <summary>
	/// List(int)を削除
	/// </summary>
	/// <param name="number">削除する種類</param>
	/// <param name="list">削除する値</param>
	/// <param name="saveType">データ種類</param>
	internal static void Remove(SaveNumber number, List<int> list, GameDataManager.SaveType saveType = GameDataManager.SaveType.Number1)
    {
        string saveKey = GetSaveKey(number);

		if (saveKey != null)
		{
			saveKey += saveType.ToString();
			SaveData.Remove(saveKey);
		}
    }

	/// <summary>
	/// List(bool)を削除
	/// </summary>
	/// <param name="number">削除する種類</param>
	/// <param name="list">削除する値</param>
	internal static void Remove(SaveNumber number, List<bool> list)
    {
        string saveKey = GetSaveKey(number);

		if (saveKey != null)
		{
			SaveData.Remove(saveKey);
		}
    }

	/// <summary>
	/// エリアIDから保存IDを取得
	/// </summary>
	/// <returns></returns>
    internal static SaveNumber GetSaveNumberFromAreaID(AreaNumber areaID)
    {
        // Any area outside ID1 to ID5 falls back to Area1.
        SaveNumber saveNumber = SaveNumber.Area1;

        switch (areaID)
        {
            case AreaNumber.ID1:
                saveNumber = SaveNumber.Area1;
                break;
            case AreaNumber.ID2:
                saveNumber = SaveNumber.Area2;
                break;
            case AreaNumber.ID3:
                saveNumber = SaveNumber.Area3;
                break;
            case AreaNumber.ID4:
                saveNumber = SaveNumber.Area4;
                break;
            case AreaNumber.ID5:
                saveNumber = SaveNumber.Area5;
                break;
        }

        return saveNumber;
    }

    #region AccountData
	/// <summary>
	/// {Common} AccountDataを設定
	/// </summary>
	/// <param name="number">設定する種類</param>
	/// <param name="accountData">保存する値</param>
	/// <param name="saveType">データ種類</param>
	internal static void Set(SaveNumber number, AccountData accountData, GameDataManager.SaveType saveType = GameDataManager.SaveType.Number1)
    {
        string saveKey = GetSaveKey(number);

        if (saveKey != null)
        {
			saveKey += saveType.ToString();
			SaveData.SetClass(saveKey, accountData);
        }
    }

	/// <summary>
	/// {Common} AccountDataを取得
	/// </summary>
	/// <param name="number">取得する種類</param>
	/// <param name="saveType">データ種類</param>
	/// <returns></returns>
	internal static AccountData GetAccountData(SaveNumber number, GameDataManager.SaveType saveType = GameDataManager.SaveType.Number1)
    {
        // If the SaveNumber is invalid this stays null, and null is also the default passed to
        // SaveData for a missing entry.
        var retData = default(AccountData);
        string saveKey = GetSaveKey(number);

        if (saveKey != null)
        {
			saveKey += saveType.ToString();
			retData = SaveData.GetClass(saveKey, default(AccountData));
        }
        
        return retData;
    }

	/// <summary>
	/// {Common} AccountDataを削除
	/// </summary>
	/// <param name="number">削除する種類</param>
	/// <param name="accountData">削除する値</param>
	/// <param name="saveType">データ種類</param>
	internal static void Remove(SaveNumber number, AccountData accountData, GameDataManager.SaveType saveType = GameDataManager.SaveType.Number1)
    {
        string saveKey = GetSaveKey(number);

        if (saveKey != null)
        {
			saveKey += saveType.ToString();
			// Unlike the single-value removers, record and list removers pass the object along to
			// SaveData rather than removing by key alone.
			SaveData.RemoveClass(saveKey, accountData);
        }   
    }
    #endregion

    #region UserData
	/// <summary>
	/// {Common} UserDataを設定
	/// </summary>
	/// <param name="number">設定する種類</param>
	/// <param name="userData">保存する値</param>
	/// <param name="saveType">データ種類</param>
	internal static void Set(SaveNumber number, UserData userData, GameDataManager.SaveType saveType = GameDataManager.SaveType.Number1)
    {
        string saveKey = GetSaveKey(number);

        if (saveKey != null)
        {
			saveKey += saveType.ToString();
			SaveData.SetClass(saveKey, userData);
        }
    }

	/// <summary>
	/// {Common} UserDataを取得
	/// </summary>
	/// <param name="number">取得する種類</param>
	/// <param name="saveType">データ種類</param>
	/// <returns></returns>
	internal static UserData GetUserData(SaveNumber number, GameDataManager.SaveType saveType = GameDataManager.SaveType.Number1)
    {
        // Null is returned both for an invalid SaveNumber and when SaveData has no stored
        // UserData.
        UserData retData = null;
        string saveKey = GetSaveKey(number);

        if (saveKey != null)
        {
			saveKey += saveType.ToString();
			retData = SaveData.GetClass(saveKey, default(UserData));
        }
        
        return retData;
    }

	/// <summary>
	/// {Common} UserDataを削除
	/// </summary>
	/// <param name="number">削除する種類</param>
	/// <param name="userData">削除する値</param>
	/// <param name="saveType">データ種類</param>
	internal static void Remove(SaveNumber number, UserData userData, GameDataManager.SaveType saveType = GameDataManager.SaveType.Number1)
    {
        string saveKey = GetSaveKey(number);

        if (saveKey != null)
        {
			saveKey += saveType.ToString();
			SaveData.RemoveClass(saveKey, userData);
        }   
    }
    #endregion

    #region UserItem

    /// <summary>
    ///{Common} ユーザーアイテム を保存リストに設定
    /// </summary>
    /// <param name="number"> 保存する種類</param>
    /// <param name="list">保存するユーザーアイテム</param>
    /// <param name="saveType">保存する データ種類</param>
    internal static void Set(SaveNumber number, List<UserItem> list, GameDataManager.SaveType saveType = GameDataManager.SaveType.Number1)
    {
        string saveKey = GetSaveKey(number);

        if (saveKey != null)
        {
            saveKey += saveType.ToString();
            SaveData.SetList(saveKey, list);
        }
    }

    /// <summary>
    ///{Common} ユーザーアイテム を取得
    /// </summary>
    /// <param name="number"> 保存する種類</param>
    /// <param name="saveType">保存する データ種類</param>
    /// <returns></returns>
    internal static List<UserItem> GetUserItemList(SaveNumber number, GameDataManager.SaveType saveType = GameDataManager.SaveType.Number1)
    {
        var retList = default(List<UserItem>);
        var saveKey = GetSaveKey(number);

        if (saveKey != null)
        {
            saveKey += saveType.ToString();
            // A fresh empty list is the fallback for this slot; null is returned only for an
            // invalid SaveNumber.
            retList = SaveData.GetList(saveKey, new List<UserItem>());
        }

        return retList;
    }

    /// <summary>
    ///{Common} ユーザーアイテムリスト を削除
    /// </summary>
    /// <param name="number">保存する種類</param>
    /// <param name="list">保存するユーザーアイテムリスト</param>
    /// <param name="saveType">保存する データ種類</param>
    internal static void Remove(SaveNumber number, List<UserItem> list, GameDataManager.SaveType saveType = GameDataManager.SaveType.Number1)
    {
        string saveKey = GetSaveKey(number);

        if (saveKey != null)
        {
            saveKey += saveType.ToString();
            SaveData.RemoveList(saveKey, list);
        }
    }
    #endregion

    #region UserMusic

    /// <summary>
    ///{Common} ユーザー楽曲リスト を保存リストに設定
    /// </summary>
    /// <param name="number"> 保存する種類</param>
    /// <param name="list">保存するユーザー楽曲リスト</param>
    /// <param name="saveType">保存する データ種類</param>
    internal static void Set(SaveNumber number, List<UserMusic> list, GameDataManager.SaveType saveType = GameDataManager.SaveType.Number1)
    {
        string saveKey = GetSaveKey(number);

        if (saveKey != null)
        {
            saveKey += saveType.ToString();
            SaveData.SetList(saveKey, list);
        }
    }

    /// <summary>
    ///{Common} ユーザー楽曲 を取得
    /// </summary>
    /// <param name="number"> 保存する種類</param>
    /// <param name="saveType">保存する データ種類</param>
    /// <returns></returns>
    internal static List<UserMusic> GetUserMusicList(SaveNumber number, GameDataManager.SaveType saveType = GameDataManager.SaveType.Number1)
    {
        var retList = default(List<UserMusic>);
        var saveKey = GetSaveKey(number);

        if (saveKey != null)
        {
            saveKey += saveType.ToString();
            retList = SaveData.GetList(saveKey, new List<UserMusic>());
        }

        return retList;
    }

    /// <summary>
    ///{Common} ユーザー楽曲リスト を削除
    /// </summary>
    /// <param name="number">保存する種類</param>
    /// <param name="list">保存するユーザー楽曲リスト</param>
    /// <param name="saveType">保存する データ種類</param>
    internal static void Remove(SaveNumber number, List<UserMusic> list, GameDataManager.SaveType saveType = GameDataManager.SaveType.Number1)
    {
        string saveKey = GetSaveKey(number);

        if (saveKey != null)
        {
            saveKey += saveType.ToString();
            SaveData.RemoveList(saveKey, list);
        }
    }
    #endregion

    #region UserMusicScore

    /// <summary>
    ///{Common} ユーザー楽曲スコア を保存リストに設定
    /// </summary>
    /// <param name="number"> 保存する種類</param>
    /// <param name="list">保存するユーザー楽曲スコアリスト</param>
    /// <param name="saveType">保存する データ種類</param>
    internal static void Set(SaveNumber number, List<UserMusicScore> list, GameDataManager.SaveType saveType = GameDataManager.SaveType.Number1)
    {
        string saveKey = GetSaveKey(number);

        if (saveKey != null)
        {
            saveKey += saveType.ToString();
            SaveData.SetList(saveKey, list);
        }
    }

    /// <summary>
    ///{Common} ユーザー楽曲スコア を取得
    /// </summary>
    /// <param name="number"> 保存する種類</param>
    /// <param name="saveType">保存する データ種類</param>
    /// <returns></returns>
    internal static List<UserMusicScore> GetUserMusicScoreList(SaveNumber number, GameDataManager.SaveType saveType = GameDataManager.SaveType.Number1)
    {
        var retList = default(List<UserMusicScore>);
        var saveKey = GetSaveKey(number);

        if (saveKey != null)
        {
            saveKey += saveType.ToString();
            retList = SaveData.GetList(saveKey, new List<UserMusicScore>());
        }

        return retList;
    }

    /// <summary>
    ///{Common} ユーザー楽曲スコアリスト を削除
    /// </summary>
    /// <param name="number">保存する種類</param>
    /// <param name="list">保存するユーザー楽曲スコアリスト</param>
    /// <param name="saveType">保存する データ種類</param>
    internal static void Remove(SaveNumber number, List<UserMusicScore> list, GameDataManager.SaveType saveType = GameDataManager.SaveType.Number1)
    {
        string saveKey = GetSaveKey(number);

        if (saveKey != null)
        {
            saveKey += saveType.ToString();
            SaveData.RemoveList(saveKey, list);
        }
    }
    #endregion

    #region UserYoukai

    /// <summary>
    ///{Common} ユーザー妖怪リスト を保存リストに設定
    /// </summary>
    /// <param name="number"> 保存する種類</param>
    /// <param name="list">保存するユーザー妖怪リスト</param>
    /// <param name="saveType">保存する データ種類</param>
    internal static void Set(SaveNumber number, List<UserYoukai> list, GameDataManager.SaveType saveType = GameDataManager.SaveType.Number1)
    {
        string saveKey = GetSaveKey(number);

        if (saveKey != null)
        {
            saveKey += saveType.ToString();
            SaveData.SetList(saveKey, list);
        }
    }

    /// <summary>
    ///{Common} ユーザー妖怪 を取得
    /// </summary>
    /// <param name="number"> 保存する種類</param>
    /// <param name="saveType">保存する データ種類</param>
    /// <returns></returns>
    internal static List<UserYoukai> GetUserYoukaiList(SaveNumber number, GameDataManager.SaveType saveType = GameDataManager.SaveType.Number1)
    {
        var retList = default(List<UserYoukai>);
        var saveKey = GetSaveKey(number);

        if (saveKey != null)
        {
            saveKey += saveType.ToString();
            retList = SaveData.GetList(saveKey, new List<UserYoukai>());
        }

        return retList;
    }

    /// <summary>
    ///{Common} ユーザー妖怪リスト を削除
    /// </summary>
    /// <param name="number">保存する種類</param>
    /// <param name="list">保存するユーザー妖怪リスト</param>
    /// <param name="saveType">保存する データ種類</param>
    internal static void Remove(SaveNumber number, List<UserYoukai> list, GameDataManager.SaveType saveType = GameDataManager.SaveType.Number1)
    {
        string saveKey = GetSaveKey(number);

        if (saveKey != null)
        {
            saveKey += saveType.ToString();
            SaveData.RemoveList(saveKey, list);
        }
    }
    #endregion

    #region UserMedal

    /// <summary>
    ///{Common} ユーザーメダルリスト を保存リストに設定
    /// </summary>
    /// <param name="number"> 保存する種類</param>
    /// <param name="list">保存するユーザーメダルリスト</param>
    /// <param name="saveType">保存する データ種類</param>
    internal static void Set(SaveNumber number, List<UserMedal> list, GameDataManager.SaveType saveType = GameDataManager.SaveType.Number1)
    {
        string saveKey = GetSaveKey(number);

        if (saveKey != null)
        {
            saveKey += saveType.ToString();
            SaveData.SetList(saveKey, list);
        }
    }

    /// <summary>
    ///{Common} ユーザーメダル を取得
    /// </summary>
    /// <param name="number"> 保存する種類</param>
    /// <param name="saveType">保存する データ種類</param>
    /// <returns></returns>
    internal static List<UserMedal> GetUserMedalList(SaveNumber number, GameDataManager.SaveType saveType = GameDataManager.SaveType.Number1)
    {
        var retList = default(List<UserMedal>);
        var saveKey = GetSaveKey(number);

        if (saveKey != null)
        {
            saveKey += saveType.ToString();
            retList = SaveData.GetList(saveKey, new List<UserMedal>());
        }

        return retList;
    }

    /// <summary>
    ///{Common} ユーザーメダルリスト を削除
    /// </summary>
    /// <param name="number">保存する種類</param>
    /// <param name="list">保存するユーザーメダルリスト</param>
    /// <param name="saveType">保存する データ種類</param>
    internal static void Remove(SaveNumber number, List<UserMedal> list, GameDataManager.SaveType saveType = GameDataManager.SaveType.Number1)
    {
        string saveKey = GetSaveKey(number);

        if (saveKey != null)
        {
            saveKey += saveType.ToString();
            SaveData.RemoveList(saveKey, list);
        }
    }
    #endregion

    #region UserUnit

    /// <summary>
    ///{Common} ユーザーユニットリスト を保存リストに設定
    /// </summary>
    /// <param name="number"> 保存する種類</param>
    /// <param name="list">保存するユーザーユニットリスト</param>
    /// <param name="saveType">保存する データ種類</param>
    internal static void Set(SaveNumber number, List<UserUnit> list, GameDataManager.SaveType saveType = GameDataManager.SaveType.Number1)
    {
        string saveKey = GetSaveKey(number);

        if (saveKey != null)
        {
            saveKey += saveType.ToString();
            SaveData.SetList(saveKey, list);
        }
    }

    /// <summary>
    ///{Common} ユーザーユニット を取得
    /// </summary>
    /// <param name="number"> 保存する種類</param>
    /// <param name="saveType">保存する データ種類</param>
    /// <returns></returns>
    internal static List<UserUnit> GetUserUnitList(SaveNumber number, GameDataManager.SaveType saveType = GameDataManager.SaveType.Number1)
    {
        var retList = default(List<UserUnit>);
        var saveKey = GetSaveKey(number);

        if (saveKey != null)
        {
            saveKey += saveType.ToString();
            retList = SaveData.GetList(saveKey, new List<UserUnit>());
        }

        return retList;
    }

    /// <summary>
    ///{Common} ユーザーユニットリスト を削除
    /// </summary>
    /// <param name="number">保存する種類</param>
    /// <param name="list">保存するユーザーユニットリスト</param>
    /// <param name="saveType">保存する データ種類</param>
    internal static void Remove(SaveNumber number, List<UserUnit> list, GameDataManager.SaveType saveType = GameDataManager.SaveType.Number1)
    {
        string saveKey = GetSaveKey(number);

        if (saveKey != null)
        {
            saveKey += saveType.ToString();
            SaveData.RemoveList(saveKey, list);
        }
    }
    #endregion

    #region UserArea

    /// <summary>
    ///{Common} ユーザーエリアリスト を保存リストに設定
    /// </summary>
    /// <param name="number"> 保存する種類</param>
    /// <param name="list">保存するユーザーエリアリスト</param>
    /// <param name="saveType">保存する データ種類</param>
    internal static void Set(SaveNumber number, List<UserArea> list, GameDataManager.SaveType saveType = GameDataManager.SaveType.Number1)
    {
        string saveKey = GetSaveKey(number);

        if (saveKey != null)
        {
            saveKey += saveType.ToString();
            SaveData.SetList(saveKey, list);
        }
    }

    /// <summary>
    ///{Common} ユーザーエリア を取得
    /// </summary>
    /// <param name="number"> 保存する種類</param>
    /// <param name="saveType">保存する データ種類</param>
    /// <returns></returns>
    internal static List<UserArea> GetUserAreaList(SaveNumber number, GameDataManager.SaveType saveType = GameDataManager.SaveType.Number1)
    {
        var retList = default(List<UserArea>);
        var saveKey = GetSaveKey(number);

        if (saveKey != null)
        {
            saveKey += saveType.ToString();
            retList = SaveData.GetList(saveKey, new List<UserArea>());
        }

        return retList;
    }

    /// <summary>
    ///{Common} ユーザーエリアリスト を削除
    /// </summary>
    /// <param name="number">保存する種類</param>
    /// <param name="list">保存するユーザーエリアリスト</param>
    /// <param name="saveType">保存する データ種類</param>
    internal static void Remove(SaveNumber number, List<UserArea> list, GameDataManager.SaveType saveType = GameDataManager.SaveType.Number1)
    {
        string saveKey = GetSaveKey(number);

        if (saveKey != null)
        {
            saveKey += saveType.ToString();
            SaveData.RemoveList(saveKey, list);
        }
    }
    #endregion

    #region UserStage

    /// <summary>
    ///{Common} ユーザーステージリスト を保存リストに設定
    /// </summary>
    /// <param name="number"> 保存する種類</param>
    /// <param name="list">保存するユーザーステージリスト</param>
    /// <param name="saveType">保存する データ種類</param>
    internal static void Set(SaveNumber number, List<UserStage> list, GameDataManager.SaveType saveType = GameDataManager.SaveType.Number1)
    {
        string saveKey = GetSaveKey(number);

        if (saveKey != null)
        {
            saveKey += saveType.ToString();
            SaveData.SetList(saveKey, list);
        }
    }

    /// <summary>
    ///{Common} ユーザーステージ を取得
    /// </summary>
    /// <param name="number"> 保存する種類</param>
    /// <param name="saveType">保存する データ種類</param>
    /// <returns></returns>
    internal static List<UserStage> GetUserStageList(SaveNumber number, GameDataManager.SaveType saveType = GameDataManager.SaveType.Number1)
    {
        var retList = default(List<UserStage>);
        var saveKey = GetSaveKey(number);

        if (saveKey != null)
        {
            saveKey += saveType.ToString();
            retList = SaveData.GetList(saveKey, new List<UserStage>());
        }

        return retList;
    }

    /// <summary>
    ///{Common} ユーザーステージリスト を削除
    /// </summary>
    /// <param name="number">保存する種類</param>
    /// <param name="list">保存するユーザーステージリスト</param>
    /// <param name="saveType">保存する データ種類</param>
    internal static void Remove(SaveNumber number, List<UserStage> list, GameDataManager.SaveType saveType = GameDataManager.SaveType.Number1)
    {
        string saveKey = GetSaveKey(number);

        if (saveKey != null)
        {
            saveKey += saveType.ToString();
            SaveData.RemoveList(saveKey, list);
        }
    }
    #endregion

    #region UserMusicResult

    /// <summary>
    ///{Common} ユーザー楽曲リザルト を保存リストに設定
    /// </summary>
    /// <param name="number"> 保存する種類</param>
    /// <param name="list">保存するユーザー楽曲リザルトリスト</param>
    /// <param name="saveType">保存する データ種類</param>
    internal static void Set(SaveNumber number, List<UserMusicResult> list, GameDataManager.SaveType saveType = GameDataManager.SaveType.Number1)
    {
        string saveKey = GetSaveKey(number);

        if (saveKey != null)
        {
            saveKey += saveType.ToString();
            SaveData.SetList(saveKey, list);
        }
    }

    /// <summary>
    ///{Common} ユーザー楽曲リザルト を取得
    /// </summary>
    /// <param name="number"> 保存する種類</param>
    /// <param name="saveType">保存する データ種類</param>
    /// <returns></returns>
    internal static List<UserMusicResult> GetUserMusicResultList(SaveNumber number, GameDataManager.SaveType saveType = GameDataManager.SaveType.Number1)
    {
        var retList = default(List<UserMusicResult>);
        var saveKey = GetSaveKey(number);

        if (saveKey != null)
        {
            saveKey += saveType.ToString();
            retList = SaveData.GetList(saveKey, new List<UserMusicResult>());
        }

        return retList;
    }

    /// <summary>
    ///{Common} ユーザー楽曲リザルトリスト を削除
    /// </summary>
    /// <param name="number">保存する種類</param>
    /// <param name="list">保存するユーザー楽曲リザルトリスト</param>
    /// <param name="saveType">保存する データ種類</param>
    internal static void Remove(SaveNumber number, List<UserMusicResult> list, GameDataManager.SaveType saveType = GameDataManager.SaveType.Number1)
    {
        string saveKey = GetSaveKey(number);

        if (saveKey != null)
        {
            saveKey += saveType.ToString();
            SaveData.RemoveList(saveKey, list);
        }
    }
    #endregion

    #region UserDeliveryItem

    /// <summary>
    ///{Common} ユーザーお届け物リスト を保存リストに設定
    /// </summary>
    /// <param name="number"> 保存する種類</param>
    /// <param name="list">保存するユーザーお届け物リスト</param>
    /// <param name="saveType">保存する データ種類</param>
    internal static void Set(SaveNumber number, List<UserDeliveryItem> list, GameDataManager.SaveType saveType = GameDataManager.SaveType.Number1)
    {
        string saveKey = GetSaveKey(number);

        if (saveKey != null)
        {
            saveKey += saveType.ToString();
            SaveData.SetList(saveKey, list);
        }
    }

    /// <summary>
    ///{Common} ユーザーお届け物 を取得
    /// </summary>
    /// <param name="number"> 保存する種類</param>
    /// <param name="saveType">保存する データ種類</param>
    /// <returns></returns>
    internal static List<UserDeliveryItem> GetUserDeliveryItemList(SaveNumber number, GameDataManager.SaveType saveType = GameDataManager.SaveType.Number1)
    {
        var retList = default(List<UserDeliveryItem>);
        var saveKey = GetSaveKey(number);

        if (saveKey != null)
        {
            saveKey += saveType.ToString();
            retList = SaveData.GetList(saveKey, new List<UserDeliveryItem>());
        }

        return retList;
    }

    /// <summary>
    ///{Common} ユーザーお届け物リスト を削除
    /// </summary>
    /// <param name="number">保存する種類</param>
    /// <param name="list">保存するユーザーお届け物リスト</param>
    /// <param name="saveType">保存する データ種類</param>
    internal static void Remove(SaveNumber number, List<UserDeliveryItem> list, GameDataManager.SaveType saveType = GameDataManager.SaveType.Number1)
    {
        string saveKey = GetSaveKey(number);

        if (saveKey != null)
        {
            saveKey += saveType.ToString();
            SaveData.RemoveList(saveKey, list);
        }
    }
    #endregion

    #region UserMission

    /// <summary>
    ///{Common} ユーザーミッションリスト を保存リストに設定
    /// </summary>
    /// <param name="number"> 保存する種類</param>
    /// <param name="list">保存するユーザーミッションリスト</param>
    /// <param name="saveType">保存する データ種類</param>
    internal static void Set(SaveNumber number, List<UserMission> list, GameDataManager.SaveType saveType = GameDataManager.SaveType.Number1)
    {
        string saveKey = GetSaveKey(number);

        if (saveKey != null)
        {
            saveKey += saveType.ToString();
            SaveData.SetList(saveKey, list);
        }
    }

    /// <summary>
    ///{Common} ユーザーミッション を取得
    /// </summary>
    /// <param name="number"> 保存する種類</param>
    /// <param name="saveType">保存する データ種類</param>
    /// <returns></returns>
    internal static List<UserMission> GetUserMissionList(SaveNumber number, GameDataManager.SaveType saveType = GameDataManager.SaveType.Number1)
    {
        var retList = default(List<UserMission>);
        var saveKey = GetSaveKey(number);

        if (saveKey != null)
        {
            saveKey += saveType.ToString();
            retList = SaveData.GetList(saveKey, new List<UserMission>());
        }

        return retList;
    }

    /// <summary>
    ///{Common} ユーザーミッションリスト を削除
    /// </summary>
    /// <param name="number">保存する種類</param>
    /// <param name="list">保存するユーザーミッションリスト</param>
    /// <param name="saveType">保存する データ種類</param>
    internal static void Remove(SaveNumber number, List<UserMission> list, GameDataManager.SaveType saveType = GameDataManager.SaveType.Number1)
    {
        string saveKey = GetSaveKey(number);

        if (saveKey != null)
        {
            saveKey += saveType.ToString();
            SaveData.RemoveList(saveKey, list);
        }
    }
    #endregion

    #region UserPurchase

    /// <summary>
    ///{Common} ユーザー課金商品リスト を保存リストに設定
    /// </summary>
    /// <param name="number"> 保存する種類</param>
    /// <param name="list">保存するユーザー課金商品リスト</param>
    /// <param name="saveType">保存する データ種類</param>
    internal static void Set(SaveNumber number, List<UserPurchase> list, GameDataManager.SaveType saveType = GameDataManager.SaveType.Number1)
    {
        string saveKey = GetSaveKey(number);

        if (saveKey != null)
        {
            saveKey += saveType.ToString();
            SaveData.SetList(saveKey, list);
        }
    }

    /// <summary>
    ///{Common} ユーザー課金商品 を取得
    /// </summary>
    /// <param name="number"> 保存する種類</param>
    /// <param name="saveType">保存する データ種類</param>
    /// <returns></returns>
    internal static List<UserPurchase> GetUserPurchaseList(SaveNumber number, GameDataManager.SaveType saveType = GameDataManager.SaveType.Number1)
    {
        var retList = default(List<UserPurchase>);
        var saveKey = GetSaveKey(number);

        if (saveKey != null)
        {
            saveKey += saveType.ToString();
            retList = SaveData.GetList(saveKey, new List<UserPurchase>());
        }

        return retList;
    }

    /// <summary>
    ///{Common} ユーザー課金商品リスト を削除
    /// </summary>
    /// <param name="number">保存する種類</param>
    /// <param name="list">保存するユーザー課金商品リスト</param>
    /// <param name="saveType">保存する データ種類</param>
    internal static void Remove(SaveNumber number, List<UserPurchase> list, GameDataManager.SaveType saveType = GameDataManager.SaveType.Number1)
    {
        string saveKey = GetSaveKey(number);

        if (saveKey != null)
        {
            saveKey += saveType.ToString();
            SaveData.RemoveList(saveKey, list);
        }
    }
    #endregion

    #region UserPurchaseLog

    /// <summary>
    /// ユーザー課金ログリスト を保存リストに設定
    /// </summary>
    /// <param name="number"> 保存する種類</param>
    /// <param name="list">保存するユーザー課金ログリスト</param>
	/// <param name="saveType">データ種類</param>
	internal static void Set(SaveNumber number, List<UserPurchaseLog> list, GameDataManager.SaveType saveType = GameDataManager.SaveType.Number1)
    {
        string saveKey = GetSaveKey(number);

        if (saveKey != null)
        {
			saveKey += saveType.ToString();
			SaveData.SetList(saveKey, list);
		}
    }

	/// <summary>
	/// ユーザー課金ログ を取得
	/// </summary>
	/// <param name="number"> 保存する種類</param>
	/// <param name="saveType">保存する データ種類</param>
	internal static List<UserPurchaseLog> GetUserPurchaseLogList(SaveNumber number, GameDataManager.SaveType saveType = GameDataManager.SaveType.Number1)
    {
        var retList = default(List<UserPurchaseLog>);
        var saveKey = GetSaveKey(number);

        if (saveKey != null)
        {
			saveKey += saveType.ToString();
			retList = SaveData.GetList(saveKey, new List<UserPurchaseLog>());
		}

		return retList;
    }

	/// <summary>
	/// ユーザー課金ログリスト を削除
	/// </summary>
	/// <param name="number">保存する種類</param>
	/// <param name="list">保存するユーザー課金ログリスト</param>
	/// <param name="saveType">保存する データ種類</param>
	internal static void Remove(SaveNumber number, List<UserPurchaseLog> list, GameDataManager.SaveType saveType = GameDataManager.SaveType.Number1)
	{
		string saveKey = GetSaveKey(number);

		if (saveKey != null)
		{
			saveKey += saveType.ToString();
			SaveData.RemoveList(saveKey, list);
		}
	}
    #endregion

    #region UserMedalAlbumSection

    /// <summary>
    ///{Common} ユーザーメダルアルバムセクションリスト を保存リストに設定
    /// </summary>
    /// <param name="number"> 保存する種類</param>
    /// <param name="list">保存するユーザーメダルアルバムセクションリスト</param>
    /// <param name="saveType">保存する データ種類</param>
    internal static void Set(SaveNumber number, List<UserMedalAlbumSection> list, GameDataManager.SaveType saveType = GameDataManager.SaveType.Number1)
    {
        string saveKey = GetSaveKey(number);

        if (saveKey != null)
        {
            saveKey += saveType.ToString();
            SaveData.SetList(saveKey, list);
        }
    }

    /// <summary>
    ///{Common} ユーザーメダルアルバムセクション を取得
    /// </summary>
    /// <param name="number"> 保存する種類</param>
    /// <param name="saveType">保存する データ種類</param>
    /// <returns></returns>
    internal static List<UserMedalAlbumSection> GetUserMedalAlbumSectionList(SaveNumber number, GameDataManager.SaveType saveType = GameDataManager.SaveType.Number1)
    {
        var retList = default(List<UserMedalAlbumSection>);
        var saveKey = GetSaveKey(number);

        if (saveKey != null)
        {
            saveKey += saveType.ToString();
            retList = SaveData.GetList(saveKey, new List<UserMedalAlbumSection>());
        }

        return retList;
    }

    /// <summary>
    ///{Common} ユーザーメダルアルバムセクションリスト を削除
    /// </summary>
    /// <param name="number">保存する種類</param>
    /// <param name="list">保存するユーザーメダルアルバムセクションリスト</param>
    /// <param name="saveType">保存する データ種類</param>
    internal static void Remove(SaveNumber number, List<UserMedalAlbumSection> list, GameDataManager.SaveType saveType = GameDataManager.SaveType.Number1)
    {
        string saveKey = GetSaveKey(number);

        if (saveKey != null)
        {
            saveKey += saveType.ToString();
            SaveData.RemoveList(saveKey, list);
        }
    }
    #endregion

    #region UserMusicData

    /// <summary>
    ///{Common} ユーザー楽曲データリスト を保存リストに設定
    /// </summary>
    /// <param name="number"> 保存する種類</param>
    /// <param name="list">保存するユーザー楽曲データリスト</param>
	internal static void Set(SaveNumber number, List<UserMusicData> list)
    {
        string saveKey = GetSaveKey(number);

        if (saveKey != null)
        {
			// UserMusicData has no slot suffix, so one list serves every save slot, unlike the
			// other record lists here.
			SaveData.SetList(saveKey, list);
		}
    }

	/// <summary>
	///{Common} ユーザー楽曲データ を取得
	/// </summary>
	/// <param name="number"> 保存する種類</param>
	internal static List<UserMusicData> GetUserMusicDataList(SaveNumber number)
    {
        var retList = default(List<UserMusicData>);
        var saveKey = GetSaveKey(number);

        if (saveKey != null)
        {
			retList = SaveData.GetList(saveKey, new List<UserMusicData>());
		}

		return retList;
    }

	/// <summary>
	///{Common} ユーザー楽曲データリスト を削除
	/// </summary>
	/// <param name="number">保存する種類</param>
	/// <param name="list">保存するユーザー楽曲データリスト</param>
	internal static void Remove(SaveNumber number, List<UserMusicData> list)
	{
		string saveKey = GetSaveKey(number);

		if (saveKey != null)
		{
			SaveData.RemoveList(saveKey, list);
		}
	}
    #endregion

	#region FilterData

	/// <summary>
	///{Common} ユーザーフィルター を保存リストに設定
	/// </summary>
	/// <param name="number"> 保存する種類</param>
	/// <param name="filterData">保存するユーザーフィルター</param>
	/// <param name="saveType">保存する データ種類</param>
	internal static void Set(SaveNumber number, FilterData filterData, GameDataManager.SaveType saveType = GameDataManager.SaveType.Number1)
	{
		string saveKey = GetSaveKey(number);

		if (saveKey != null)
		{
            saveKey += saveType.ToString();
            SaveData.SetClass(saveKey, filterData);
		}
	}

	/// <summary>
	///{Common} ユーザーフィルター を取得
	/// </summary>
	/// <param name="number"> 保存する種類</param>
	/// <param name="saveType">保存する データ種類</param>
	/// <returns></returns>
	internal static FilterData GetFilterData(SaveNumber number, GameDataManager.SaveType saveType = GameDataManager.SaveType.Number1)
	{
		// Null is returned when the key is invalid or nothing is stored, so callers must supply
		// their own filter defaults.
		var retData = default(FilterData);
		var saveKey = GetSaveKey(number);

		if (saveKey != null)
		{
            saveKey += saveType.ToString();
            retData = SaveData.GetClass(saveKey, default(FilterData));
		}

		return retData;
	}

	/// <summary>
	///{Common} ユーザーフィルター を削除
	/// </summary>
	/// <param name="number">保存する種類</param>
	/// <param name="filterData">保存するユーザーフィルター</param>
	/// <param name="saveType">保存する データ種類</param>
	internal static void Remove(SaveNumber number, FilterData filterData, GameDataManager.SaveType saveType = GameDataManager.SaveType.Number1)
	{
		string saveKey = GetSaveKey(number);

		if (saveKey != null)
		{
            saveKey += saveType.ToString();
            SaveData.RemoveClass(saveKey, filterData);
		}
	}
	#endregion

	#region SortData

	/// <summary>
	///{Common} ユーザーソート を保存リストに設定
	/// </summary>
	/// <param name="number"> 保存する種類</param>
	/// <param name="sortData">保存するユーザーソート</param>
	/// <param name="saveType">保存する データ種類</param>
	internal static void Set(SaveNumber number, SortData sortData, GameDataManager.SaveType saveType = GameDataManager.SaveType.Number1)
	{
		string saveKey = GetSaveKey(number);

		if (saveKey != null)
		{
			saveKey += saveType.ToString();
			SaveData.SetClass(saveKey, sortData);
		}
	}

	/// <summary>
	///{Common} ユーザーソート を取得
	/// </summary>
	/// <param name="number"> 保存する種類</param>
	/// <param name="saveType">保存する データ種類</param>
	/// <returns></returns>
	internal static SortData GetSortData(SaveNumber number, GameDataManager.SaveType saveType = GameDataManager.SaveType.Number1)
	{
		// Null is returned when the key is invalid or nothing is stored, as with FilterData.
		var retData = default(SortData);
		var saveKey = GetSaveKey(number);

		if (saveKey != null)
		{
			saveKey += saveType.ToString();
			retData = SaveData.GetClass(saveKey, default(SortData));
		}

		return retData;
	}

	/// <summary>
	///{Common} ユーザーソート を削除
	/// </summary>
	/// <param name="number">保存する種類</param>
	/// <param name="sortData">保存するユーザーソート</param>
	/// <param name="saveType">保存する データ種類</param>
	internal static void Remove(SaveNumber number, SortData sortData, GameDataManager.SaveType saveType = GameDataManager.SaveType.Number1)
	{
		string saveKey = GetSaveKey(number);

		if (saveKey != null)
		{
            saveKey += saveType.ToString();
            SaveData.RemoveClass(saveKey, sortData);
		}
	}
	#endregion

	#region UserTutorial

	/// <summary>
	///{Common} ユーザーチュートリアルを保存リストに設定
	/// </summary>
	/// <param name="number"> 保存する種類</param>
	/// <param name="userTutorial">保存するユーザーチュートリアル</param>
	/// <param name="saveType">保存する データ種類</param>
	internal static void Set(SaveNumber number, UserTutorial userTutorial, GameDataManager.SaveType saveType = GameDataManager.SaveType.Number1)
    {
		string saveKey = GetSaveKey(number);

		if (saveKey != null)
		{
            saveKey += saveType.ToString();
            SaveData.SetClass(saveKey, userTutorial);
		}
    }

    /// <summary>
    ///{Common} ユーザーチュートリアル を取得
    /// </summary>
    /// <param name="number"> 保存する種類</param>
    /// <param name="saveType">保存する データ種類</param>
    /// <returns></returns>
    internal static UserTutorial GetUserTutorial(SaveNumber number, GameDataManager.SaveType saveType = GameDataManager.SaveType.Number1)
    {
        // Null is returned when the key is invalid or nothing is stored.
        var retData = default(UserTutorial);
        var saveKey = GetSaveKey(number);

        if (saveKey != null)
        {
            saveKey += saveType.ToString();
            retData = SaveData.GetClass(saveKey, default(UserTutorial));
        }

        return retData;
    }

	/// <summary>
	///{Common} ユーザーチュートリアル を削除
	/// </summary>
	/// <param name="number">保存する種類</param>
	/// <param name="userTutorial">保存するユーザーチュートリアル</param>
	/// <param name="saveType">保存する データ種類</param>
	internal static void Remove(SaveNumber number, UserTutorial userTutorial, GameDataManager.SaveType saveType = GameDataManager.SaveType.Number1)
	{
		string saveKey = GetSaveKey(number);

		if (saveKey != null)
		{
            saveKey += saveType.ToString();
            SaveData.RemoveClass(saveKey, userTutorial);
		}
	}
    #endregion

    #region MELMEZO
    /// <summary>
    /// L5ID利用者の udkeyを保存
    /// </summary>
    /// <param name="udkey">L5ID利用者の udkey</param>
    internal static void SetMelmezoUdkey(string udkey)
    {
        // This goes straight to PlayerPrefs under the fixed key "udkey", not through SaveData or
        // SaveNumber. It therefore has no slot suffix and holds one value per device.
        PlayerPrefs.SetString(PlayerPrefsUdKey, udkey);
    }

    /// <summary>
    /// 保存済みのL5ID利用者の udkeyを取得
    /// </summary>
    /// <returns>L5ID利用者の udkey(未保存の場合は String.Empty)</returns>
    internal static string GetMelmezoUdkey()
    {
        // When nothing is stored, this returns an empty string, not null.
        return PlayerPrefs.GetString(PlayerPrefsUdKey, string.Empty);
    }
#endregion

    /// <summary>
    /// 全てのユーザーに対してセーブデータを更新
    /// </summary>
    internal static void AllUserSaveData(UserSaveData.SaveNumber saveNumber, int saveValue)
    {
        Set(saveNumber, saveValue, GameDataManager.SaveType.Number1);
        Set(saveNumber, saveValue, GameDataManager.SaveType.Number2);
        Set(saveNumber, saveValue, GameDataManager.SaveType.Number3);
    }
}
