/*
 * Wraps the "music_scores" master table, whose rows tie a music id and difficulty to a chart level
 * and an achievement id. Lookups by music and difficulty or by achievement id scan all rows and
 * take the first match. Lookup by item id goes through ItemDatabase to find the score id first.
 */
using UnityEngine;
using System.Collections.Generic;
using MasterData;

/// <summary>
/// 音楽スコアデータベース
/// </summary>
public class MusicScoreDatabase : Database<MasterData.MusicScore>
{
	/// <summary> データベースの名前 </summary>
	public static readonly string Name = "music_scores";

    /// <summary>
    /// 楽譜を売る課金ショップ商品のカテゴリ（RealMoneyShop.Category）
    /// </summary>
    public enum MusicScoreCategory
    {
        /// <summary>
        /// Carries the integer value of RealMoneyShopCategory.DlcPackage, so it can be compared
        /// directly with shop category columns.
        /// </summary>
        Dlc = (int)RealMoneyShopCategory.DlcPackage,    // DLC楽曲パック
    }

    //-------------------------------------------------------------------
    /// <summary>
    /// 初期化
    /// </summary>
    public static void Initialize()
    {
        Database<MasterData.MusicScore>.InitializeCommon(MusicScoreDatabase.Name);
    }


    /// <summary>
    /// リストに登録された音楽情報を取得する
    /// </summary>
    public static List<MasterData.MusicScore> GetAllMusicScoreData()
    {
        // New list per call, in AllList.Values order.
        List<MasterData.MusicScore> allMusicData = new List<MasterData.MusicScore>();
        foreach (MasterData.MusicScore musicData in AllList.Values)
        {
            allMusicData.Add(musicData);
        }
        return allMusicData;
    }


    /// <summary>
    /// Returns the first row matching both the music id and the difficulty, or null. The stored
    /// Difficulty column is one higher than the enum value: enum value 0 matches a row whose
    /// Difficulty() is 1.
    /// </summary>
    public static MasterData.MusicScore GetMusicIDAndDifficulty(int musicID, Difficulty difficulty)
    {
        MasterData.MusicScore musicScore = null;

        foreach (MasterData.MusicScore musicData in MusicScoreDatabase.GetAllList().Values)
        {
            if (musicID == musicData.MusicId() && (int)difficulty == musicData.Difficulty() - 1)
            {
                musicScore = musicData;
                break;
            }
        }
        return musicScore;
    }

    /// <summary>
    /// MusciAchievesのIDを元に取得
    /// </summary>
    /// <param name="musicAchieveId"></param>
    /// <returns></returns>
    public static MasterData.MusicScore GetDataFromMusicAchieveId(int musicAchieveId)
    {
        MasterData.MusicScore musicScore = null;

        foreach (MasterData.MusicScore musicData in MusicScoreDatabase.GetAllList().Values)
        {
            // First row whose MusicAchieveId equals the argument; null when none does.
            if (musicAchieveId == musicData.MusicAchieveId())
            {
                musicScore = musicData;
                break;
            }
        }
        return musicScore;
    }

    /// <summary>
    /// Returns 0 when no row exists for that music and difficulty, otherwise the row's Level.
    /// </summary>
    public static int GetLevel(int musicID, Difficulty difficulty)
    {
        int level = 0;

        MasterData.MusicScore musicScore = MusicScoreDatabase.GetMusicIDAndDifficulty(musicID, difficulty);

        if (musicScore != null)
        {
            level = musicScore.Level();
        }
        return level;
    }

    /// <summary>
    /// id から取得
    /// </summary>
    public static MasterData.MusicScore GetDataFromID(int id)
    {
        MasterData.MusicScore result = null;
        if (MusicScoreDatabase.TryGet(id, out result))
        {
            return result;
        }
        return null;
    }

    /// <summary>
    /// アイテムIDから取得
    /// </summary>
    public static MasterData.MusicScore GetDataFromItemId(int itemID)
    {
        MasterData.MusicScore result = null;

        // Two-step lookup: item row, then its MusicScoreId through GetDataFromID, which returns
        // null when that score id is not in this table.
        MasterData.Item musicScoreItem = ItemDatabase.GetDataFromID(itemID);

        result = GetDataFromID(musicScoreItem.MusicScoreId());

        return result;
    }
}
