/*
 * Returns the user's youkai for local play as one entry per initial item whose item record names a
 * youkai, in initial-item order. An item with youkai id 0 is skipped, and two items naming the
 * same youkai give two entries.
 */
using System;
using System.Collections.Generic;
using MasterData;

[Serializable]
internal sealed class ApiYoukaiGetUserYoukais : LocalApiBase
{

    public ApiYoukaiGetUserYoukais()
    {

    }

    public override void InitLocalServer()
    {
        UnityEngine.Debug.Log(" MessageYoukaiGetUserYoukais:ローカル実行");

        //情報更新
        Receive.Add("user_youkais", GetUserYoukais());
    }

    private List<object> GetUserYoukais()
    {

        List<InitialItem> list = InitialItemDatabase.GetAllInitialItemData();
        List<Youkai> youkailist = YoukaiDatabase.GetAllYoukaiData();
        List<object> youkais = new List<object>();
        int count = 1;

        foreach (InitialItem item in list)
        {

            Item itemdata = ItemDatabase.GetDataFromID(item.ItemId());

            if (itemdata.YoukaiId() != 0)
            {

                // Each entry is built from the youkai id together with its master record.
                youkais.Add(this.GetObjectYoukaiData(itemdata.YoukaiId(), YoukaiDatabase.GetDataFromID(itemdata.YoukaiId())));
                count++;
            }
        }
        return youkais;
    }

}
