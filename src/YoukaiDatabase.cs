/*
 * Wraps the "youkais" master table. Besides lookup by id, it builds a name index in Initialize for
 * GetDataFromName. Single-column getters return a name, a model id or an instrument model id. An
 * instrument index from 0 to 4 selects one of five instrument columns. GetYoukaiAppealData chains
 * into YoukaiAppealDatabase, and GetYoukaiIdMostYounger walks ids downward to find the lowest id
 * in a run of rows sharing the same name.
 */
using System.Collections.Generic;
using UnityEngine;
using MasterData;

/// <summary>
/// 妖怪データベース
/// </summary>
public class YoukaiDatabase : Database<MasterData.Youkai>
{
    /// <summary>
    /// データベースの名前
    /// </summary>
    public static readonly string Name = "youkais";

    /// <summary>
    /// キーが要素。キーはわかりやすくしたい。
    /// </summary>
    private static Dictionary<string, MasterData.Youkai> AllDataListByKey = new Dictionary<string, MasterData.Youkai>();

    /// <summary>
    /// 初期化
    /// </summary>
    public static void Initialize()
    {
        Database<MasterData.Youkai>.InitializeCommon(YoukaiDatabase.Name);
        // キー参照用のを作成しておく
        foreach (MasterData.Youkai youkaiData in YoukaiDatabase.AllList.Values)
        {
            // When several rows share a name, the last enumerated replaces the others, so
            // GetDataFromName returns that one.
            AllDataListByKey[youkaiData.Name()] = youkaiData;
        }
    }

    //-------------------------------------------------------------------
    /// <summary>
    /// 妖怪名をIDから取得
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public static string GetListFromYoukaiID(int id)
    {
        MasterData.Youkai listForYoukai = null;
        if (YoukaiDatabase.TryGet(id, out listForYoukai))
        {
            // Returns the youkai's name, or null for an unknown id.
            return listForYoukai.Name();
        }

        return null;
    }

    //-------------------------------------------------------------------
    /// <summary>
    /// 妖怪モデルID値を妖怪IDから取得
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public static int GetYoukaiModelIDFromYoukaiID(int id)
    {
        MasterData.Youkai youkaiData = null;
        if (YoukaiDatabase.TryGet(id, out youkaiData))
        {
            // 0 for an unknown id.
            return youkaiData.YoukaiModelId();
        }

        return 0;
    }

    //-------------------------------------------------------------------
    /// <summary>
    /// 楽器のモデルID値を妖怪IDから取得
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public static int GetInstrumentModelIDFromYoukaiID(int id)
    {
        MasterData.Youkai youkaiData = null;
        if (YoukaiDatabase.TryGet(id, out youkaiData))
        {
            return youkaiData.InstrumentModelId();
        }

        return 0;
    }

    //-------------------------------------------------------------------
    /// <summary>
    /// 妖怪IDと所持楽器から楽器のモデルIDを取得する
    /// </summary>
    /// <param name="id">妖怪ID</param>
    /// <param name="instrument">所持楽器</param>
    public static int GetInstrumentModelIDFromYoukaiIDAndInstrument(int id, int instrument)
    {
        MasterData.Youkai youkaiData = null;
        if (YoukaiDatabase.TryGet(id, out youkaiData))
        {
            // Indices 0 to 4 select InstrumentModelId through InstrumentModelId5. Any other index,
            // or an unknown youkai id, logs an error and returns -1, unlike
            // GetInstrumentModelIDFromYoukaiID, which returns 0.
            switch (instrument)
            {
                case 0:
                    return youkaiData.InstrumentModelId();
                case 1:
                    return youkaiData.InstrumentModelId2();
                case 2:
                    return youkaiData.InstrumentModelId3();
                case 3:
                    return youkaiData.InstrumentModelId4();
                case 4:
                    return youkaiData.InstrumentModelId5();
                default:
                    Debug.LogError("指定された所持楽器値が不正値です");
                    return -1;
            }
        }
        Debug.LogError("指定された妖怪IDが不正値です");
        return -1;
    }

    /// <summary>
    /// 取得する
    /// </summary>
    public static MasterData.Youkai GetDataFromID(int id)
    {
        MasterData.Youkai result = null;
        if (YoukaiDatabase.TryGet(id, out result))
        {
            return result;
        }
        return null;
    }

    /// <summary>
    /// 取得する
    /// </summary>
    public static MasterData.Youkai GetDataFromName(string name)
    {
        MasterData.Youkai result;
        // Uses the name index filled in Initialize; null when no row has that name.
        if (AllDataListByKey.TryGetValue(name, out result))
        {
            return result;
        }
        return null;
    }

    //-------------------------------------------------------------------
    /// <summary>
    /// 妖怪IDから妖怪アピールのデータを取得。
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public static MasterData.YoukaiAppeal GetYoukaiAppealData(int id)
    {
        MasterData.Youkai youkaiData = null;
        if (YoukaiDatabase.TryGet(id, out youkaiData))
        {
            // The youkai row stores only the appeal id; the appeal row itself is fetched from
            // YoukaiAppealDatabase.
            int youkaiAppealId = youkaiData.YoukaiAppealId();
            MasterData.YoukaiAppeal youkaiAppealData = YoukaiAppealDatabase.Get(youkaiAppealId);
            return youkaiAppealData;
        }

        return null;
    }



    /// <summary>
    /// リストに登録された妖怪情報を取得する
    /// </summary>
    public static List<MasterData.Youkai> GetAllYoukaiData()
    {
        // New list per call, in AllList.Values order.
        List<MasterData.Youkai> allYoukaiData = new List<MasterData.Youkai>();
        foreach (MasterData.Youkai youkaiData in AllList.Values)
        {
            allYoukaiData.Add(youkaiData);
        }
        return allYoukaiData;
    }

    //-------------------------------------------------------------------
    /// <summary>
    /// 同名の妖怪の若いIDを捜す(前方検査)
    /// </summary>
    /// <param name="youkaiId"></param>
    /// <returns></returns>
    public static int GetYoukaiIdMostYounger(int youkaiId)
    {
        // Steps downward from youkaiId while each row has the same name. On the first differing
        // name it returns the id just above it. Example: ids 3, 4 and 5 share a name and id 2
        // differs; starting at 5 it checks 5, 4, 3, then 2, and returns 3. Name() is called on
        // each Get result, so every visited id must resolve to a row.
        MasterData.Youkai youkaiData = YoukaiDatabase.Get(youkaiId);

        // The loop stops at id 1 without comparing it; id 1 is checked after the loop.
        while ( youkaiId > 1 )
        {
            MasterData.Youkai otherData = YoukaiDatabase.Get(youkaiId);
            if (youkaiData.Name() != otherData.Name())
            {
                youkaiId = youkaiId + 1;
                break;
            }

            youkaiId = youkaiId - 1;
        }

        // Handles a run that reaches id 1. Example: id 1 differs and ids 2 and 3 match; starting
        // at 3 the loop ends at 1, and this check yields 2. If id 1 matches, 1 is returned.
        if (youkaiId == 1 && youkaiData.Name() != YoukaiDatabase.Get(1).Name())
        {
            youkaiId = 2;
        }

        return youkaiId;
    }
}
