using UnityEngine;
using System;
using System.Collections.Generic;


//==================================================
/// Messageクライアント「エリア演出の外見取得」
//==================================================
[System.Serializable]
sealed class ApiQuestGetAreaStageStates : LocalApiBase
{

    //==================================================
    /// コンストラクタ
    //==================================================
    public ApiQuestGetAreaStageStates()
    {

    }


    //==================================================
    /// ローカル通信（ローカルサーバース作成）
    //==================================================
    override public void InitLocalServer()
    {
        Debug.Log("MessageQuestGetAreaStageStates:ローカル実行");

        // The two keys are filled in this order by separate helpers, and neither helper reads
        // Receive.
        this.Receive.Add("user_areas", this.GetAreas());
        this.Receive.Add("user_stages", this.GetStages());
    }

    /// エリア情報取得(ローカルデータ版)
    private List<object> GetAreas()
    {
        var listUserAreaData = new List<object>();

        //DBデータを取得
        List<MasterData.Area> arrayAreaData = AreaDatabase.GetAllAreaData();

        //対象のデータを取得
        foreach (MasterData.Area data in arrayAreaData)
        {
            // One dictionary is built per area row. arrayAreaData[0] is read only inside the loop,
            // so an empty area table is never indexed and simply yields an empty list.
            var temp = new System.Collections.Generic.Dictionary<string, object>();
            
            //area_id
            temp.Add("area_id", data.Id());

            //state　【2】	0:未解放 2:解放済み 3:解除演出を見ていない
            int state = 0;
            // Matching is by Id, not position. The first area gets 3 (unlock effect not yet seen)
            // and the rest get 2, so ids 101, 102 and 103 give states 3, 2 and 2.
            if (data.Id() == arrayAreaData[0].Id()) state = 3;
            else state = 2;
            temp.Add("state", state);


            //リストに追加
            listUserAreaData.Add(temp);
        }

        return listUserAreaData;
    }

    /// ステージ情報取得
    List<object> GetStages()
    {
        var listStageData = new List<object>();// Dictionaryを追加するListを作成

        //DBデータを取得
        List<MasterData.Stage> arrayStageData = StageDatabase.GetAllStageData(); //対象のステージ情報を全て取得

        // This array of three zeros is shared by reference by every non-first stage, for both ids
        // and levels, so changing it would change all of those entries at once.
        int[] ids = new int[3];

        //対象のデータを取得
        foreach (MasterData.Stage data in arrayStageData)
        {
            var temp = new System.Collections.Generic.Dictionary<string, object>();

            //stage_id
            temp.Add("stage_id", data.Id());

            //state　【2】	0:未解放 2:解放済み
            int state = 0;
            // The first stage reports 0 (locked) and every other stage reports 2, the reverse of
            // the area rule.
            if (data.Id() == arrayStageData[0].Id()) state = 0;
            else state = 2;
            temp.Add("state", state);

            //audience_youkai_ids & audience_youkai_levels　観客とレベルデータを３人分取得
            List<int> idsList = new List<int>();
            List<int> levelList = new List<int>();
            if (data.Id() == arrayStageData[0].Id())
            {
                // The audience order is the stage's own audience followed by the first entry of
                // each of its two audience tables. Each lookup takes element [0], so it assumes
                // the table has at least one entry.
                idsList.Add(data.AudienceYoukaiId());
                idsList.Add(StageAudienceYoukaiDatabase.GetListForAudienceTableID(data.AudienceTableId1())[0].AudienceYoukaiId());
                idsList.Add(StageAudienceYoukaiDatabase.GetListForAudienceTableID(data.AudienceTableId2())[0].AudienceYoukaiId());

                levelList.Add(data.AudienceYoukaiLevel());
                levelList.Add(StageAudienceYoukaiDatabase.GetListForAudienceTableID(data.AudienceTableId1())[0].AudienceYoukaiLevel());
                levelList.Add(StageAudienceYoukaiDatabase.GetListForAudienceTableID(data.AudienceTableId2())[0].AudienceYoukaiLevel());

                temp.Add("audience_youkai_ids", idsList);
                temp.Add("audience_youkai_levels", levelList);
            }
            else
            {
                // Other stages get the int array instead of a List<int>, so consumers see a
                // different value type under the same key.
                temp.Add("audience_youkai_ids", ids);
                temp.Add("audience_youkai_levels", ids);
            }

            //is_achieved_x　
            temp.Add("is_achieved_1", 0);
            temp.Add("is_achieved_2", 0);
            temp.Add("is_achieved_3", 0);


            //is_full_combo　全コンボなし
            temp.Add("is_full_combo", 0);


            //is_full_hp　hp減っていない
            temp.Add("is_full_hp", 0);

            //is_in_artist_youkai　解放判定
            temp.Add("is_in_artist_youkai", 0);


            //is_secret_unlock_x　シークレット解放判定
            temp.Add("is_secret_unlock_1", 0);
            temp.Add("is_secret_unlock_2", 0);
            temp.Add("is_secret_unlock_3", 0);


            listStageData.Add(temp);// Listに追加
        }

        return listStageData;
    }
}
