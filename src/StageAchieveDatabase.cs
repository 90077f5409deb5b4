/*
 * Wraps the "stage_achieves" master table: Initialize registers the table name, and GetDataFromID
 * returns the row for an id or null.
 */
using UnityEngine;
using MasterData;

/// <summary>
/// ステージアチーブデータベース
/// </summary>
public class StageAchieveDatabase : Database<MasterData.StageAchieve>
{
	/// <summary> データベースの名前 </summary>
	public static readonly string Name = "stage_achieves";

	//-------------------------------------------------------------------
    /// <summary>
    /// 初期化
    /// </summary>
    public static void Initialize()
    {
        Database<MasterData.StageAchieve>.InitializeCommon(StageAchieveDatabase.Name);
    }

    /// <summary>
    /// id から取得
    /// </summary>
    public static MasterData.StageAchieve GetDataFromID(int id)
    {
        MasterData.StageAchieve result = null;
        // Null on a miss, like the other id getters.
        if (StageAchieveDatabase.TryGet(id, out result))
        {
            return result;
        }
        return null;
    }
}
