/*
 * Generic base for the master-data tables. A subclass's Initialize calls InitializeCommon with its
 * table name to copy the loaded rows from DatabaseManager into AllList, after which Get, TryGet
 * and Contains answer id lookups. Static fields are separate for each closed generic type, so
 * every T keeps its own rows, name and flag.
 */
using FlatBuffers;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// マスターデータからデータを参照するためのデータベース
/// </summary>
public class Database<T> where T : Table
{
    protected static Dictionary<int, T> AllList = new Dictionary<int, T>();

    private static string Name;
    private static bool InitializeFlag = false;

    public Database()
    {
    }

    protected static void InitializeCommon(string name)
    {
        // Only the first call for a given T loads; later calls return without touching AllList.
        if (InitializeFlag)
        {
            return;
        }
        InitializeFlag = true;

        Name = name;

        var allList = DatabaseManager.Instance.GetList(name);
        foreach (var keyValues in allList)
        {
            AllList.Add(keyValues.Key, (T)allList[keyValues.Key]);
        }
    }

    /// <summary>
    /// 保持している全てのデータを取得
    /// </summary>
    public static Dictionary<int, T> GetAllList()
    {
        return AllList;
    }

    /// <summary>
    /// keyからデータを取得
    /// </summary>
    public static T Get(int key)
    {
        // A missing key logs the table name and key and returns null instead of throwing.
        try
        {
            return AllList[key];
        }
        catch (Exception e)
        {
            Debug.LogError("[" + Name + "] Key<" + key + "> is not found in " + Name + ". : " + e);

            return null;
        }
    }

    /// <summary>
    /// マスターデータから取得データが無い場合でも例外が発生しないため、代わりにfalseが返る
    /// </summary>
    public static bool TryGet(int key, out T data)
    {
        return AllList.TryGetValue(key, out data);
    }

    /// <summary>
    /// マスターデータが存在する場合はtrueが返る
    /// </summary>
    public static bool Contains(int key)
    {
        return AllList.ContainsKey(key);
    }
}
