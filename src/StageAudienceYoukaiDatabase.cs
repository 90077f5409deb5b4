/*
 * Wraps the "stage_audience_youkais" master table. Its main query gathers every row that belongs
 * to a given audience table id.
 */
using UnityEngine;
using System.Collections.Generic;
using MasterData;

/// <summary>
/// ステージ観客妖怪データベース
/// </summary>
public class StageAudienceYoukaiDatabase : Database<MasterData.StageAudienceYoukai>
{
	/// <summary> データベースの名前 </summary>
	public static readonly string Name = "stage_audience_youkais";

	//-------------------------------------------------------------------
    /// <summary>
    /// 初期化
    /// </summary>
    public static void Initialize()
    {
        Database<MasterData.StageAudienceYoukai>.InitializeCommon(StageAudienceYoukaiDatabase.Name);
    }

    /// <summary>
    /// AudienceTableIDからローカルテーブル内のデータを取得
    /// </summary>
    /// <returns>対象データ</returns>
    public static List<MasterData.StageAudienceYoukai> GetListForAudienceTableID(int tableID)
    {
        List<MasterData.StageAudienceYoukai> Data = new List<MasterData.StageAudienceYoukai>();
        Data.Clear();

        // Collects every row whose AudienceTableId equals tableID, in enumeration order. With no
        // match the result is an empty list, never null.
        foreach (MasterData.StageAudienceYoukai Table in StageAudienceYoukaiDatabase.AllList.Values)
        {
            if(Table.AudienceTableId() == tableID)
            {
                Data.Add(Table);
            }
        }
        return Data;
    }
}
