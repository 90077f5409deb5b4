/*
 * Returns the user's mission list for the local server under "user_missions". If the saved list is
 * empty, GetMissions first seeds it with every master mission that requires no earlier mission,
 * each enabled with zero progress. It then passes the list through GetUpdateMissionList. The other
 * private helpers are small checks: a state lookup by mission ID, a target ID match in which 0
 * matches anything, a threshold test in either direction, and an all-bits-set test.
 */
using System.Collections;
using System.Collections.Generic;
using MasterData;

[System.Serializable]
sealed class ApiMissionGetUserMissions : LocalApiBase
{
    enum ConditionalType
    {
        Clear = 101,
        FullCombo = 102,
        HpFull = 103,
        YoukaiSelect = 104,
        Time = 201,
        AppealCount = 202,
        StageClear = 203,
        Leveling = 301,
        DesignateYoukai = 302,
        EarnedCount = 303,
        AppealLevel = 304,
        RhythmSkillLevel = 305,
        DesignateItem = 401,
        UseItemCount = 402,
        UseGeraPoint = 403,
    }
    
    public ApiMissionGetUserMissions()
    {
    }

    public override void InitLocalServer()
    {
        UnityEngine.Debug.Log("MessageMissionGetUserMissions:ローカル実行");
        Receive.Add("user_missions", GetMissions());
    }

    private List<object> GetMissions()
    {
        List<object> missions = new List<object>();

        // ユーザー情報のミッション一覧を取得
        List<UserMission> userMissionList = Singleton<UserDataManager>.Instance.GetUserMissionList();

        // セーブデータが無い場合
        if (userMissionList.Count <= 0)
        {
            // マスターデータから全てのミッション情報を取得して
            // 初期値として設定する
            List<MasterData.Mission> list = MissionDatabase.GetAllMissionData();

            // IDの数値がどうであれ
            // RequireMissionIdが0なミッション(最序盤のミッション)を
            // 初期値を元にして動ける状態にして（EnableFlag）表示しなければならない
            for (int num = 0; num < list.Count; num++)
            {
                if (list[num].RequireMissionId() == 0)
                {
                    UserMission add_mission = new UserMission();
                    add_mission.mission_id = list[num].Id();
                    add_mission.state = (int)Mission.Possession.ENABLE;
                    add_mission.conditional_count = 0;
                    add_mission.conditional_max = 0;
                    add_mission.achieved_times = 0;
                    userMissionList.Add(add_mission);
                }
            }
        }

        // Both the saved list and the seeded list go through the base class update before being
        // serialized, and null entries in its result are skipped below.
        userMissionList = GetUpdateMissionList(userMissionList);

        for (int i = 0; i < userMissionList.Count; ++i)
        {
            if (userMissionList[i] != null)
            {
                IDictionary member = new Dictionary<string, object>
                {
                    {"mission_id", userMissionList[i].mission_id},			
                    {"state", userMissionList[i].state},			
                    {"conditional_count", userMissionList[i].conditional_count},
                    {"conditional_max", userMissionList[i].conditional_max},
                    {"achieved_times", userMissionList[i].achieved_times}, 
                };

                missions.Add(member);
            }
        }

        return missions;
    }

    /// <summary>
    /// Returns the state of the first saved mission with this ID, or -1 when none matches.
    /// </summary>
    private int GetMissionState(int id)
    {
        List<UserMission> userMissionList = Singleton<UserDataManager>.Instance.GetUserMissionList();

        for (int i = 0; i < userMissionList.Count; ++i)
        {
            if (userMissionList[i].mission_id == id)
            {
                return userMissionList[i].state;
            }
        }

        return -1;
    }

    /**
     * ターゲットのIDが一致しているのか
     */
    private bool IsSameTargetID(int targetID, int currentID)
    {
        if (targetID != 0 && targetID != currentID)
        {
            return false;
        }
        return true;
    }
    /**
     * 現在の数値がターゲットに達しているか
     */
    private bool IsAchieveTargetNum(int targetNum, int currentNum, bool isOver = false)
    {
        //以上ならtrue
        if(!isOver)
        {
            if(targetNum > currentNum)
            {
                return false;
            }
        }
        //以下ならtrue
        else
        {
            if(targetNum < currentNum)
            {
                return false;
            }
        }

        return true;
    }
    /**
     * 立っているかどうか
     */
    private bool CheckAllBit(System.Collections.BitArray array)
    {
        foreach (bool value in array)
        {
            if(!value)
            {
                return false;
            }
        }

        return true;
    }
}
