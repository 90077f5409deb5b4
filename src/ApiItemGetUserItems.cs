/*
 * Returns the starting item list for the local server under "user_items", taken from the initial
 * item master data.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
sealed class ApiItemGetUserItems : LocalApiBase
{
    private static readonly int YMoneyID = 1; // 課金Yメダル
    private static readonly int FreeYMoneyID = 2; // 無料Yメダル
    private static readonly int NotViewId = 10000;

    public ApiItemGetUserItems()
    {

    }

    public override void InitLocalServer()
    {
        Debug.Log("MessageItemGetUserItems:ローカル実行");
        Receive.Add("user_items", GetInitialItems());
    }

    private List<object> GetInitialItems()
    {
        List<MasterData.InitialItem> list = InitialItemDatabase.GetAllInitialItemData();

        List<object> retList     = new List<object>();

        foreach (MasterData.InitialItem item in list)
        {
            // Yメダルは「メッセージのUserItems」にふくまない
            if (YMoneyID == item.Id() || FreeYMoneyID == item.Id()) continue;

            // アイテムIDが特定のもの以上なら除外する
            if (NotViewId < item.ItemId()) break;

            IDictionary data = new Dictionary<string, object>
            {
                {"item_id", item.ItemId()},
                {"item_count", item.ItemCount()},
                {"created_at", 0},
            };
            retList.Add(data);
        }

        return retList;
    }
}
