/*
 * Answers a local youkai reinforcement request. The reinforced youkai from GetReinforceYoukai
 * replaces its stored counterpart in the returned youkai list. The material items named in the
 * request are subtracted from the held item counts, and medals are returned as stored. The
 * response also carries the user record, a fixed result of 1 and a premium_ymoney of 0.
 */
using System;
using System.Collections.Generic;

[Serializable]
internal sealed class ApiReinforceYoukai : LocalApiBase
{

    public ApiReinforceYoukai()
    { 
    }

    public override void InitLocalServer()
    {
        UnityEngine.Debug.Log("MessageReinforceReinforceUserYoukai:ローカル実行");

        //リクエスト
        UserYoukai userYoukai = GetReinforceYoukai();

		// Each list builder reads from UserDataManager; the youkai builder needs the reinforced
		// youkai fetched above.
		List<object> userYoukaiArr = GetUserYoukaiList(userYoukai);
		List<object> userItemArr = GetUserItemList();
		List<object> userMedalArr = GetUserMedalList();

        //情報更新
        Receive.Add("result", 1);
        Receive.Add("user", GetUserData(0));
        Receive.Add("user_youkais", userYoukaiArr);
		Receive.Add("user_items", userItemArr);
		Receive.Add("user_medals", userMedalArr);
        Receive.Add("premium_ymoney", 0);
    }

	private List<object> GetUserYoukaiList(UserYoukai userYoukai)
	{

	    List<object> userYoukaiList = new List<object>();

		List<UserYoukai> dataList = Singleton<UserDataManager>.Instance.GetUserYoukaiList();

	    for (int i = 0; i < dataList.Count; i++)
	    {
			// Matching is by id, and the replacement is written into the list obtained from the
			// manager; a reinforced youkai whose id is absent from that list is not added.
			if (dataList[i].id == userYoukai.id)
			{
				dataList[i] = userYoukai;
			}

			userYoukaiList.Add(GetObjectUserYoukai(dataList[i]));
	    }

	    return userYoukaiList;

	}

	private List<object> GetUserItemList()
	{
	    List<object> userItemList = new List<object>();

	    List<UserItem> dataList = Singleton<UserDataManager>.Instance.GetUserItemList();

		//リクエストから送られてきた強化で使用した素材アイテムリスト
		List<MaterialItem> materialItemList = new List<MaterialItem>();
		// Each material entry is a dictionary with item_id and item_count, both converted from
		// boxed values.
		List<object> materialItems = (List<object>)Request["material_items"];
		for (int i = 0; i < materialItems.Count; i++)
		{
			System.Collections.Generic.IDictionary<string, object> item = (System.Collections.Generic.IDictionary<string, object>)materialItems[i];
			MaterialItem materialItem = new MaterialItem(Convert.ToInt32(item["item_id"]), Convert.ToInt32(item["item_count"]));
			materialItemList.Add(materialItem);
		}

        for (int i = 0; i < materialItemList.Count; i++)
        {
			// Zero or negative counts are skipped, so a material entry can never raise a held
			// count.
			if (materialItemList[i].item_count <= 0) continue;
            for (int j = 0; j < dataList.Count; j++)
            {
                // Only the first held item with this id is reduced. For example, holding 5 and
                // using 3 leaves 2; using 7 leaves -2, which is logged as an error but still
                // returned.
                if (materialItemList[i].item_id == dataList[j].item_id)
                {
					dataList[j].item_count -= materialItemList[i].item_count;
					if (dataList[j].item_count < 0)
					{
						UnityEngine.Debug.LogError("強化で使用されたItemID :" + dataList[j].item_id + " の個数が不正値です");
					}
                    break;
                }
            }
        }

	    // All held items are returned, including those left at zero or below.
	    for (int i = 0; i < dataList.Count; i++)
	    {
			userItemList.Add(this.GetObjectItemData(dataList[i].item_id, dataList[i].item_count));
	    }

	    return userItemList;
	}

	private List<object> GetUserMedalList() {
		
		List<object> userMedalList = new List<object>();
		List<UserMedal> serverList = Singleton<UserDataManager>.Instance.GetUserMedalList();
		for (int i = 0; i < serverList.Count; i++) {
			userMedalList.Add(GetObjectUserMedal(serverList[i]));
		}
		return userMedalList;
	}

}
