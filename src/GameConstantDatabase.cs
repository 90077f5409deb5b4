/*
 * Indexes game constant rows by their Name string as well as by id, and returns their values raw
 * or parsed as int or float. Initialize must run before any string lookup, because
 * AllDataListByKey is filled there.
 */
using System.Collections.Generic;
using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// ゲーム定数データベース
/// </summary>
public class GameConstantDatabase : Database<MasterData.GameConstant>
{
    static Dictionary<string, MasterData.GameConstant> AllDataListByKey = new Dictionary<string, MasterData.GameConstant>();
	
    public GameConstantDatabase()
	{
	}

	public static readonly string Name = "game_constants";

	public static new void Initialize()
	{
        InitializeCommon(Name);

        foreach (var info in AllList.Values)
        {
            // Uses indexer assignment, so rows sharing a Name do not throw; the last one
            // enumerated wins.
            AllDataListByKey[info.Name()] = info;
        }

    }

    /// <summary>
    /// keyからデータを取得
    /// </summary>
    public static new MasterData.GameConstant Get(string key)
    {
        MasterData.GameConstant info;
        try
        {
            // A missing key logs an error and yields a new, unpopulated GameConstant, so this Get
            // never returns null.
            info = AllDataListByKey[key];
        }
        catch (Exception e)
        {
            Debug.LogError("[" + Name + "] Key<" + key + "> is not found. : " + e);
            info = new MasterData.GameConstant();
        }

        return info;
    }

    public static bool TryGet(string key, out MasterData.GameConstant data)
    {
        return AllDataListByKey.TryGetValue(key, out data);
    }

    /// <summary>
    /// 指定の文字で参照した値をintに変換して返す。
    /// </summary>
    public static int ToInt(string key)
    {
        // Uses int.Parse with the current culture, so a value that is not an integer, such as 1.5,
        // throws FormatException.
        return int.Parse(Get(key).Value());
    }

    /// <summary>
    /// Parsed with the invariant culture, so the decimal separator is a period regardless of device locale.
    /// </summary>
    public static float ToFloat(string key)
    {
        return float.Parse(Get(key).Value(), CultureInfo.InvariantCulture);
    }

    public static string GetString(string key)
    {
        return Get(key).Value();
    }

}
