/*
 * Debug response for the local server that rebuilds every user youkai at the level given in the
 * request and returns them under "user_youkais".
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
sealed class ApiDebugSetAudienceYoukaiLevels : LocalApiBase
{
    // レベル
    int RequestLevel;

    public ApiDebugSetAudienceYoukaiLevels()
    {

    }

    public override void InitLocalServer()
    {
        Debug.Log("ApiDebugSetAudienceYoukaiLevels:ローカル実行");
        RequestLevel = System.Convert.ToInt32(Request["level"]);

        Receive.Add("user_youkais", GetUserYoukais());
    }

    private List<object> GetUserYoukais()
    {
        List<object> ret = new List<object>();

        // 現在の妖怪設定を取得する
        List<UserYoukai> UserYoukaiList = Singleton<UserDataManager>.Instance.GetUserYoukaiList();

        for(int i = 0; i < UserYoukaiList.Count; i++)
        {
            // Each entry is built by the base class helper from the stored youkai and the
            // requested level, in the same order as the user's youkai list.
            ret.Add(GetObjectUserYoukaiFromLevel(UserYoukaiList[i], RequestLevel));
        }

        return ret;
    }
}
