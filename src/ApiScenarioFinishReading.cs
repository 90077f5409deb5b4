/*
 * Handles finishing a scenario locally. The only list that can be non-empty is user_items, which
 * holds the scenario's reward item with its new total when the reward is granted; the scenario is
 * then marked as read. The youkai, medal, music and delivery lists are each sent as a fresh empty
 * list. is_received_rewards is true whichever branch ran.
 */
using System;
using System.Collections.Generic;
using MasterData;

[Serializable]
internal sealed class ApiScenarioFinishReading : LocalApiBase
{
    public ApiScenarioFinishReading()
    {

    }

    public override void InitLocalServer()
    {
        //情報更新
        Receive.Add("user", GetUserData(0));

        Receive.Add("user_items", GetItems());
        Receive.Add("user_youkais", GetDeliveryItems());
        Receive.Add("user_medals", GetDeliveryItems());
        Receive.Add("user_musics", GetDeliveryItems());
        Receive.Add("user_delivery_items", GetDeliveryItems());

        Receive.Add("scenario_id", Request["scenario_id"]);
        Receive.Add("is_received_rewards", true);
    }

    // アイテムの受け渡し。
    private List<object> GetItems()
    {
        List<object> items = new List<object>();

        int scenario_id = Convert.ToInt32(Request["scenario_id"]);

        Scenario scenario = ScenarioDatabase.GetListForScenarioID(scenario_id);

        // An already-read scenario, or one whose prerequisite is unread, gives an empty list. A
        // prerequisite id of 0 counts as no prerequisite and falls through to granting.
        if (UserDataManager.Instance.CheckIsEndScenario((int)scenario_id))
        {
            UnityEngine.Debug.Log("既読シナリオのためアイテムは追加されません");
        }
        else if (!UserDataManager.Instance.CheckIsEndScenario(scenario.PrerequireUnlockId()) && scenario.PrerequireUnlockId() != 0)
        {
            //クリアに必要なシナリオが見ていないかった
            UnityEngine.Debug.Log("条件となるシナリオが未読のためアイテムは追加されません");
        }
        else
        {
            // The total is the held count plus the reward count, with 0 held when the user has no
            // such item. For example, holding 3 with a reward of 2 reports 5.
            int itemNow = UserDataManager.Instance.GetUserItem(scenario.ItemId()) == null ? 0 : UserDataManager.Instance.GetUserItem(scenario.ItemId()).item_count;
            items.Add(GetObjectItemData(scenario.ItemId(), (scenario.ItemCount() + itemNow)));

            // Marking the scenario read after granting makes a repeat call for the same id take
            // the first branch and grant nothing.
            UserDataManager.Instance.SetIsEndScenario(scenario_id, true);
        }

        return items;

    }

    private List<object> GetDeliveryItems()
    {
        List<object> deliveryItems = new List<object>();
        return deliveryItems;
    }

}
