/*
 * Splits the rows of items owned at start by the category of the item they grant, so music and
 * music score entries can be listed separately or all together. Initialize needs ItemDatabase to
 * be initialized first, because it looks up each ItemId there.
 */
using System.Collections.Generic;

/// <summary>
/// 初回所有アイテムデータベース
/// </summary>
public class InitialItemDatabase : Database<MasterData.InitialItem>
{
    /// <summary>
    /// Filled by row Id, with later duplicates overwriting earlier ones.
    /// </summary>
    static Dictionary<int, MasterData.InitialItem> AllDataListByKey = new Dictionary<int, MasterData.InitialItem>();
    static Dictionary<int, MasterData.InitialItem> InitialItemMusicTable = new Dictionary<int, MasterData.InitialItem>();
    static Dictionary<int, MasterData.InitialItem> InitialItemMusicScoreTable = new Dictionary<int, MasterData.InitialItem>();

    public InitialItemDatabase()
    {
    }

    public static readonly string Name = "initial_items";

    static new public void Initialize()
    {
        InitializeCommon(Name);

        foreach (var info in AllList.Values)
        {
            AllDataListByKey[info.Id()] = info;
        }

        foreach (MasterData.InitialItem data in GetAllList().Values)
        {
            // Calls the base Get, so an unknown ItemId logs an error and returns null, and the row
            // is then skipped.
            MasterData.Item item = ItemDatabase.Get(data.ItemId());
            if( item == null) { continue; }
            if (item.Category() == (int)ItemUpdateData.ItemCategory.MUSIC)
            {
                // Keyed by ItemId, so two rows granting the same music item make Add throw; rows
                // of other categories go into neither table.
                InitialItemMusicTable.Add(data.ItemId(), data);
                continue;
            }

            if (item.Category() == (int)ItemUpdateData.ItemCategory.MUSIC_SCORE)
            {
                InitialItemMusicScoreTable.Add(data.ItemId(), data);
                continue;
            }
        }
    }

    /// <summary>
    /// 初回所有アイテムデータを全て返す
    /// </summary>
    public static List<MasterData.InitialItem> GetAllInitialItemData()
    {
        List<MasterData.InitialItem> list = new List<MasterData.InitialItem>();

        foreach (MasterData.InitialItem data in AllList.Values)
        {
            list.Add(data);
        }
        return list;
    }

    /// <summary>
    /// 楽曲用の初回所有アイテムデータを全て返す
    /// </summary>
    public static List<MasterData.InitialItem> GetInitialItemDataForMusic()
    {
        // Returns a new list on each call, so callers may change it without touching the table.
        return new List<MasterData.InitialItem>(InitialItemMusicTable.Values);
    }

    /// <summary>
    /// 楽譜用の初回所有アイテムデータを全て返す
    /// </summary>
    public static List<MasterData.InitialItem> GetInitialItemDataForMusicScore()
    {
        return new List<MasterData.InitialItem>(InitialItemMusicScoreTable.Values);
    }
}
