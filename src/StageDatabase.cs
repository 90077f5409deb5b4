/*
 * Wraps the "stages" master table. Beyond a lookup by id, it offers filtered lists: stages of one
 * area, stages in the secret category, and all stages. Each list method builds a new list by
 * scanning the rows in enumeration order, returning an empty list when nothing matches.
 */
using UnityEngine;
using System.Collections.Generic;
using MasterData;

/// <summary>
/// ステージデータベース
/// </summary>
public class StageDatabase : Database<MasterData.Stage>
{
	/// <summary> データベースの名前 </summary>
	public static readonly string Name = "stages";

	//-------------------------------------------------------------------
    /// <summary>
    /// 初期化
    /// </summary>
    public static void Initialize()
    {
        Database<MasterData.Stage>.InitializeCommon(StageDatabase.Name);
    }

    /// <summary>
    /// エリアごとのステージを取得
    /// </summary>
    public static List<MasterData.Stage> GetListForAreaID(int areaID)
    {
        List<MasterData.Stage> data = new List<MasterData.Stage>();
        data.Clear();

        // Keeps every stage whose AreaId equals areaID; empty list for an unknown area.
        foreach(MasterData.Stage attendance in StageDatabase.GetAllList().Values)
        {
            if(attendance.AreaId() == areaID)
            {
                data.Add(attendance);
            }
        }
        return data;
    }

    /// <summary>
    /// id から取得
    /// </summary>
    public static MasterData.Stage GetDataFromID(int id)
    {
        MasterData.Stage result = null;
        if (StageDatabase.TryGet(id, out result))
        {
            return result;
        }
        return null;
    }

    /// <summary>
    /// シークレットライブにして取得
    /// </summary>
    public static List<MasterData.Stage> GetListForSecret()
    {
        List<MasterData.Stage> data = new List<MasterData.Stage>();
        data.Clear();

        foreach (MasterData.Stage attendance in StageDatabase.GetAllList().Values)
        {
            // Compares the Category column with the integer value of StageCategory.Secret.
            if (attendance.Category() == (int)(StageCategory.Secret))
            {
                data.Add(attendance);
            }
        }
        return data;
    }

    /// <summary>
    /// 全てのステージデータを取得
    /// </summary>
    public static List<MasterData.Stage> GetAllStageData()
    {
        // Copies every row into a new list; adding or removing entries does not change AllList.
        List<MasterData.Stage> data = new List<MasterData.Stage>();

        foreach (MasterData.Stage stage in StageDatabase.AllList.Values)
        {
            data.Add(stage);
        }
        return data;
    }
}
