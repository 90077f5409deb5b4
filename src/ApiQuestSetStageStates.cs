/*
 * Emulates a stage-state update locally. It reads parallel stage_ids and states arrays from the
 * request and answers with one user_stages record per requested stage. Every field of a record
 * comes from the stored user stage except state, which is taken from the request at the same
 * index. InitLocalServer parses both int lists before GetStages reads them by shared index, so the
 * two lists must be filled first. Stored stage data is only read here, never written.
 */
using System;
using System.Collections.Generic;

[Serializable]
internal sealed class ApiQuestSetStageStates : LocalApiBase
{


    /// <summary>
    /// Stage ids in request order; entry i pairs with RequestStateList[i].
    /// </summary>
    private List<int> RequestStageIdList;

    private List<int> RequestStateList;

    public ApiQuestSetStageStates()
    {

    }

    public override void InitLocalServer()
    {
        UnityEngine.Debug.Log("MessageQuestSetStageStates:ローカル実行");
        //リクエスト
        RequestStageIdList = new List<int>();
        // Convert.ToInt32 accepts any boxed numeric element, so the request list may hold whatever
        // numeric type the request parser produced.
        List<object> Array1 = (List<object>)Request["stage_ids"];
        for (int i = 0; i < Array1.Count; i++)
        {
            RequestStageIdList.Add(Convert.ToInt32(Array1[i]));
        }

        RequestStateList = new List<int>();
        List<object> Array2 = (List<object>)Request["states"];
        for (int i = 0; i < Array2.Count; i++)
        {
            RequestStateList.Add(Convert.ToInt32(Array2[i]));
        }

        //情報更新
        Receive.Add("user_stages", GetStages());
    }

    private List<object> GetStages()
    {

        List<object> stageIdList = new List<object>();

        //クエストステージデータを取得
        for (int i = 0; i < RequestStageIdList.Count; i++)
        {
            UserStage obj = Singleton<UserDataManager>.Instance.GetUserStageData(RequestStageIdList[i]);
            System.Collections.IDictionary parameter = new System.Collections.Generic.Dictionary<string, object>();
            parameter.Add("stage_id", obj.stage_id);
            // The state at the same index is used, so states needs at least as many entries as
            // stage_ids or the indexer throws; extra states are ignored.
            parameter.Add("state", RequestStateList[i]);
            parameter.Add("audience_youkai_ids", obj.audience_youkai_ids);
            parameter.Add("audience_youkai_levels", obj.audience_youkai_levels);
            parameter.Add("is_achieved_1", obj.is_achieved_1);
            parameter.Add("is_achieved_2", obj.is_achieved_2);
            parameter.Add("is_achieved_3", obj.is_achieved_3);
            parameter.Add("is_full_combo", obj.is_full_combo);
            parameter.Add("is_full_hp", obj.is_full_hp);
            parameter.Add("is_in_artist_youkai", obj.is_in_artist_youkai);
            parameter.Add("is_secret_unlock_1", obj.is_secret_unlock_1);
            parameter.Add("is_secret_unlock_2", obj.is_secret_unlock_2);
            parameter.Add("is_secret_unlock_3", obj.is_secret_unlock_3);
            stageIdList.Add(parameter);
        }

        return stageIdList;

    }

}
