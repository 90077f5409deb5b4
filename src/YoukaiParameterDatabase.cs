/*
 * Loads the "youkai_parameters" table and groups its rows by youkai id and then level into a
 * two-level table used for direct lookups. The grouping rules and per-group handling match those
 * of the appeal parameter table. GetLevelMax and GetListForLevel scan the raw rows instead of the
 * grouped table.
 */
using System.Collections.Generic;
using UnityEngine;
using MasterData;

/// <summary>
/// 妖怪パラメーターデータベース
/// </summary>
public class YoukaiParameterDatabase : Database<MasterData.YoukaiParameter>
{
	/// <summary> データベースの名前 </summary>
	public static readonly string Name = "youkai_parameters";

    //-------------------------------------------------------------------
    /// <summary>
    /// 妖怪IDとレベルごとのパラメータを格納
    /// </summary>
    private static Dictionary<int, Dictionary<int, MasterData.YoukaiParameter>> YoukaiParameterExpTypeTable = new Dictionary<int, Dictionary<int, MasterData.YoukaiParameter>>();

	//-------------------------------------------------------------------
    /// <summary>
    /// 初期化
    /// </summary>
    public static void Initialize()
    {
        Database<MasterData.YoukaiParameter>.InitializeCommon(YoukaiParameterDatabase.Name);

        // Rows must arrive grouped by youkai id, with each level appearing once per id; otherwise
        // Dictionary.Add throws. Rows (id 7, level 1), (7, 2), (8, 1) give {7: {1, 2}, 8: {1}}.
        int befor_youkai_id = -1;
        Dictionary<int, MasterData.YoukaiParameter> work_youkai_param_table = null;
        foreach (MasterData.YoukaiParameter youkaiParam in YoukaiParameterDatabase.GetAllList().Values)
        {
            if (youkaiParam.YoukaiId() != befor_youkai_id)
            {
                if (work_youkai_param_table != null)
                {
                    // 値が変わったらテーブルに登録する
                    YoukaiParameterExpTypeTable.Add(befor_youkai_id, work_youkai_param_table);
                    work_youkai_param_table = null;
                }
                befor_youkai_id = youkaiParam.YoukaiId();
                work_youkai_param_table = new Dictionary<int, MasterData.YoukaiParameter>();
            }
            work_youkai_param_table.Add(youkaiParam.Level(), youkaiParam);
        }

        // 最後のテーブルに登録する
        if (work_youkai_param_table != null)
        {
            // Stores the last group, which the loop never reaches because no id change follows it.
            YoukaiParameterExpTypeTable.Add(befor_youkai_id, work_youkai_param_table);
        }
    }


    /// <summary>
    /// 妖怪のIDとレベルから妖怪情報を取得する
    /// </summary>
    public static MasterData.YoukaiParameter GetYoukaiIdAndLevel(int youkaiId, int level)
    {
        // Null when the youkai id or the level is missing.
        if (YoukaiParameterExpTypeTable.ContainsKey(youkaiId))
        {
            Dictionary<int, MasterData.YoukaiParameter> youkaiTypeTable = YoukaiParameterExpTypeTable[youkaiId];
            if (youkaiTypeTable.ContainsKey(level))
            {
                return youkaiTypeTable[level];
            }
            else
            {
                return null;
            }
        }
        else
        {
            return null;
        }
    }


    //-------------------------------------------------------------------
    /// <summary>
    /// 妖怪IDから妖怪のレベルの最大値を取得する
    /// </summary>
    /// <param name="youkaiId"></param>
    /// <returns></returns>
    public static int GetLevelMax(int youkaiId)
    {
        // Highest Level among the youkai's rows; 0 when it has none.
        int levelMax = 0;

        foreach (MasterData.YoukaiParameter youkaiParam in YoukaiParameterDatabase.GetAllList().Values)
        {
            if (youkaiId == youkaiParam.YoukaiId())
            {
                if (levelMax < youkaiParam.Level())
                {
                    levelMax = youkaiParam.Level();
                }
            }
        }
        return levelMax;
    }


    /// <summary>
    /// 妖怪のレベルからデータを取得する
    /// </summary>
    public static List<MasterData.YoukaiParameter> GetListForLevel(int level)
    {
        // Gathers rows of every youkai at the given level; empty list when no row has that level.
        List<MasterData.YoukaiParameter> table = new List<MasterData.YoukaiParameter>();
        foreach (MasterData.YoukaiParameter youKaiList in YoukaiParameterDatabase.GetAllList().Values)
        {
            if (youKaiList.Level() == level)
            {
                table.Add(youKaiList);
            }
        }
        return table;
    }
}
