/*
 * Builds the local-server account response from the save slots present on the device.
 * GetAccountSaveData probes save slots 1 to 3 and lists the ones that hold a save number.
 * InitLocalServer then loads each listed slot into UserDataManager in turn and, if that slot has
 * any youkai, adds a user summary from GetAccountUser. Loading replaces the manager's current
 * data, so GetAccountUser must run right after its slot's Load for the unit number and youkai it
 * reads to belong to that slot.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using MasterData;

[System.Serializable]
sealed class ApiGetAccountData : LocalApiBase
{
    public ApiGetAccountData ()
    {
    }

    public override void InitLocalServer()
    {
        Debug.Log("MessageAccountGetAccountData:ローカル実行");
        AccountData SaveData = GetAccountSaveData();

        List<object> account_users = new List<object>();
        for(int i = 0; i < SaveData.account_users.Count; i++)
        {
            // Loading switches the singleton to this slot, and after the loop it still holds the
            // last slot listed.
            Singleton<UserDataManager>.Instance.Load((GameDataManager.SaveType)SaveData.account_users[i].save_no);
            List<UserYoukai> userYoukaiList = Singleton<UserDataManager>.Instance.GetUserYoukaiList();
            if(userYoukaiList.Count > 0)
            {
                account_users.Add(
                    GetAccountUser(SaveData.account_users[i].save_no ,Singleton<UserDataManager>.Instance.GetCurrentUnitNo()));
            }
        }
        IDictionary data = new Dictionary<string,object>{
            {"account_id",1},
            {"gdkey",string.Empty},
            {"account_users", account_users},
        };
            
        Receive.Add("account_data", data);
        Receive.Add("account_data_list", null);
    }

    ///<summary>
    /// ローカルサーバー用の初期アカウントデータを作る。
    /// </summary>
    private AccountData GetAccountSaveData()
    {
        List<AccountUser> accountData = new List<AccountUser>();

        // A slot counts as present when its stored save number is not the default -1 returned for
        // a missing value. The second AccountUser argument, 0, 1 or 2, becomes the save_no that
        // InitLocalServer later loads.
        if(UserSaveData.GetInt(UserSaveData.SaveNumber.SaveNo, -1, GameDataManager.SaveType.Number1) != -1)
        {
            accountData.Add(new AccountUser(1, 0, "test1", 1, string.Empty, new UserYoukai(1,1,0,1,1,1,1,1,1,1,1,0, LocalApiBase.InitialSetYoukaiMedals, 0, LocalApiBase.InitialIsInstruments), 1));
        }

        if(UserSaveData.GetInt(UserSaveData.SaveNumber.SaveNo, -1, GameDataManager.SaveType.Number2) != -1)
        {
            accountData.Add(new AccountUser(1, 1, "test2", 1, string.Empty, new UserYoukai(1,1,0,1,1,1,1,1,1,1,1,0, LocalApiBase.InitialSetYoukaiMedals, 0, LocalApiBase.InitialIsInstruments), 1));
        }
        if(UserSaveData.GetInt(UserSaveData.SaveNumber.SaveNo, -1, GameDataManager.SaveType.Number3) != -1)
        {
            accountData.Add(new AccountUser(1, 2, "test3", 1, string.Empty, new UserYoukai(1,1,0,1,1,1,1,1,1,1,1,0, LocalApiBase.InitialSetYoukaiMedals, 0, LocalApiBase.InitialIsInstruments), 1));
        }

        AccountData data = new AccountData(1, string.Empty, accountData);
        return data;
    }

    // アカウントに紐付いたユーザー情報を返す
    private object GetAccountUser(int saveNo, int unitNo)
    {
        IDictionary data = new Dictionary<string, object>
        {
            {"user_id", 1},
            {"save_no", saveNo},
            {"nickname", UserSaveData.GetUserData(UserSaveData.SaveNumber.UserData, (GameDataManager.SaveType)saveNo).nickname},
            {"honorific_id", 1},
            {"identification_key", string.Empty},
        };
        List<UserUnit> userUnitList = UserSaveData.GetUserUnitList(UserSaveData.SaveNumber.UserUnitList, (GameDataManager.SaveType)saveNo);

        // Converts the one-based unit number to an index and clamps it into the list. For example,
        // with three units, unit 0 gives index 0 and unit 5 gives index 2.
        unitNo = unitNo - 1;
        if (unitNo < 0)
        {
            unitNo = 0;
        }
        if (unitNo >= userUnitList.Count)
        {
            unitNo = userUnitList.Count - 1;
        }
        //カウント1番目（前衛）の妖怪を編成画面で見せるため
        int youkaiID = userUnitList[unitNo].user_youkai_ids[(int)UserUnit.UnitArrange.Center];
        data.Add("user_youkai", GetObjectUserYoukai(Singleton<UserDataManager>.Instance.GetUserYoukai(youkaiID)));
        data.Add("last_played_at", UserSaveData.GetLong(UserSaveData.SaveNumber.LastPlayedTime, 1, (GameDataManager.SaveType)saveNo));

        return data;
    }

}
