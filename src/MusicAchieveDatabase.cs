/*
 * Wraps the "music_achieves" master table for lookups by achievement id or by item id. Initialize
 * registers the table name with the shared Database base. GetDataFormID goes through the inherited
 * TryGet. GetDataFromItemID scans every row, comparing the item id against twenty item-id columns.
 * Both lookups return null when nothing matches.
 */
using UnityEngine;
using MasterData;

/// <summary>
/// 音楽アチーブデータベース
/// </summary>
public class MusicAchieveDatabase : Database<MasterData.MusicAchieve>
{
	/// <summary> データベースの名前 </summary>
	public static readonly string Name = "music_achieves";

	//-------------------------------------------------------------------
    /// <summary>
    /// 初期化
    /// </summary>
    public static void Initialize()
    {
        Database<MasterData.MusicAchieve>.InitializeCommon(MusicAchieveDatabase.Name);
    }

    /// <summary>
    /// id からデータを取得(id指定)
    /// </summary>
    public static MasterData.MusicAchieve GetDataFormID(int id)
    {
        MasterData.MusicAchieve result = null;
        // TryGet reports success through its return value, and the method returns null on a miss
        // rather than the out variable.
        if (MusicAchieveDatabase.TryGet(id, out result))
        {
            return result;
        }
        return null;
    }

    /// <summary>
    /// アイテムidからデータを取得
    /// </summary>
    public static MasterData.MusicAchieve GetDataFromItemID(int itemID)
    {
        MasterData.MusicAchieve music = null;

        // Linear scan over all rows, stopping at the first row where any of the S1x, A1x, B1x, C1x
        // or C3x item columns equals itemID. If two rows share an item id, the one enumerated
        // first wins.
        foreach (MasterData.MusicAchieve music_achieve_data in MusicAchieveDatabase.GetAllList().Values)
        {
            if (itemID == music_achieve_data.ItemIdS11()
                || itemID == music_achieve_data.ItemIdS12()
                || itemID == music_achieve_data.ItemIdS13()
                || itemID == music_achieve_data.ItemIdS14()

                || itemID == music_achieve_data.ItemIdA11()
                || itemID == music_achieve_data.ItemIdA12()
                || itemID == music_achieve_data.ItemIdA13()
                || itemID == music_achieve_data.ItemIdA14()

                || itemID == music_achieve_data.ItemIdB11()
                || itemID == music_achieve_data.ItemIdB12()
                || itemID == music_achieve_data.ItemIdB13()
                || itemID == music_achieve_data.ItemIdB14()

                || itemID == music_achieve_data.ItemIdC11()
                || itemID == music_achieve_data.ItemIdC12()
                || itemID == music_achieve_data.ItemIdC13()
                || itemID == music_achieve_data.ItemIdC14()

                || itemID == music_achieve_data.ItemIdC31()
                || itemID == music_achieve_data.ItemIdC32()
                || itemID == music_achieve_data.ItemIdC33()
                || itemID == music_achieve_data.ItemIdC34())
            {
                music = music_achieve_data;

                // Writes the matched achievement id to the Unity console on every successful
                // lookup.
                UnityEngine.Debug.Log("アチーブのID:" + music.Id());

                break;
            }
        }


        // Still null when no column of any row matched itemID.
        return music;
    }

}
