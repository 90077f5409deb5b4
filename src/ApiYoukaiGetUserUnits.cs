/*
 * Returns five local units, numbered from InitialUnitNum, each named from a text template with its
 * 1-based position. All five share one youkai id list. That list is taken, in order, from the
 * initial items whose item maps to a youkai, and its length is capped by a game constant.
 */
using System;
using System.Collections.Generic;
using MasterData;
using System.Collections;

[Serializable]
internal sealed class ApiYoukaiGetUserUnits : LocalApiBase
{

    public ApiYoukaiGetUserUnits()
    {

    }

    public override void InitLocalServer()
    {
        UnityEngine.Debug.Log("MessageYoukaiGetUserUnits:ローカル実行");

        //情報更新
        Receive.Add("user_units", GetUnits());
    }

    private List<object> GetUnits()
    {
        List<object> units = new List<object>();
        List<int> youkaiIDList = new List<int>();

        List<InitialItem> initialItems = InitialItemDatabase.GetAllInitialItemData();

        int cnt = 0;
        foreach (InitialItem initialItem in initialItems)
        {
            Item itemData = ItemDatabase.GetDataFromID(initialItem.ItemId());
            if (itemData.YoukaiId() != 0)
            {
                youkaiIDList.Add(itemData.YoukaiId());
                cnt++;
            }
            // The cap is checked after each item, so collection stops as soon as cnt reaches it;
            // items without a youkai don't raise cnt.
            if(cnt >= GameConstantDatabase.Get("YOUKAI_UNIT_YOUKAI_SPECIFIED_CNT").ToInt())
            {
                break;
            }
        }

        for (int unitNo = InitialUnitNum; unitNo < InitialUnitNum + 5; unitNo++)
        {
            System.Collections.IDictionary unitParam = new System.Collections.Generic.Dictionary<string, object>();
            unitParam.Add("unit_no", unitNo);
            // The position is unitNo - InitialUnitNum + 1; with InitialUnitNum at 1, unit 3 gets
            // "3".
            unitParam.Add("name", string.Format(TextDatabase.Get("UNIT_INITIAL_NAME_TEXT"), (unitNo - InitialUnitNum + 1).ToString()));
            // Every unit holds the same list instance, not a copy.
            unitParam.Add("user_youkai_ids", youkaiIDList);
            units.Add(unitParam);
        }

        return units;
    }

    private static readonly int InitialUnitNum = 1;

}
