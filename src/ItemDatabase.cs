/*
 * Looks up item rows by id, icon name or music score id, and tests whether an id is an experience
 * item. The icon and score lookups are linear scans that return the first match in enumeration
 * order, or null.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

/// <summary>
/// アイテムデータベース
/// </summary>
public class ItemDatabase : Database<MasterData.Item>
{
    public ItemDatabase()
	{
	}

	public static readonly string Name = "items";

	public static new void Initialize()
	{
        InitializeCommon(Name);
	}

    static Dictionary<String, MasterData.Item> AllDataListByKey = new Dictionary<string, MasterData.Item>();

    /// <summary>
    /// A key not in AllDataListByKey logs an error and returns a new, unpopulated Item instead of
    /// null; int ids still reach the base Get.
    /// </summary>
    public new static MasterData.Item Get(string key)
    {
        MasterData.Item info;
        if (AllDataListByKey.ContainsKey(key))
        {
            info = AllDataListByKey[key];
        }
        else
        {
            Debug.LogError("[" + Name + "] Key<" + key + "> is not found");
            return new MasterData.Item();
        }

        return info;
    }

    /// <summary>
    /// 経験値アイテムかどうか
    /// </summary>
    public static bool IsExpItem(int itemID)
    {
        bool retFlag = false;
        // Looks up by id through the base Get; the result is true only when the item's category is
        // CONSUMPTION and its function is OPERATION_EXP.
        MasterData.Item itemInfo = Get(itemID);
        if ( itemInfo.Category() == (int)ItemUpdateData.ItemCategory.CONSUMPTION )
        {
            if (itemInfo.Function() == (int)ItemUpdateData.Function.OPERATION_EXP)
            {
                retFlag = true;
            }
        }

        return retFlag;
    }

	public static MasterData.Item GetDataFromID( int id )
	{
        MasterData.Item data;
		// Uses TryGet, so an unknown id returns null with no error log.
		if( TryGet( id , out data ) )
		{
			return data;
		}

		return null;
	}

	public static MasterData.Item GetDataFromItemIcon( string itemIcon )
	{
		MasterData.Item retData = null;
		Dictionary<int, MasterData.Item> allMusicList = GetAllList();

		foreach( MasterData.Item ItemData in allMusicList.Values )
		{
			// Ordinal, case-sensitive string equality.
			if ( itemIcon == ItemData.ItemIcon() )
			{
				retData = ItemData;
				break;
			}
		}

		return retData;
	}

    /// <summary>
    /// 楽譜ID文字でitemデータを取得する
    /// </summary>
    public static MasterData.Item GetDataFromMusicScoreID(int musicScoreID)
    {
        MasterData.Item retData = null;
        Dictionary<int, MasterData.Item> allMusicList = GetAllList();

        foreach (MasterData.Item ItemData in allMusicList.Values)
        {
            if (musicScoreID == ItemData.MusicScoreId())
            {
                retData = ItemData;
                break;
            }
        }

        return retData;
    }

}
