/*
 * Local-server handler for claiming mission rewards: it grants every reward item of the requested
 * missions and reports all resulting changes. InitLocalServer first reads the mission IDs into
 * RequestMissionIDs, which GetItems and GetMissions both read, so that step must come first.
 * GetItems produces the merged item list, and GetYoukais, GetUserMedals and GetUserMusicScores
 * each derive new youkai, medals or charts from it, skipping anything the user already owns. The
 * chart list then feeds GetStages, which unlocks matching locked stages and adds secret stage
 * data.
 */
using System.Collections;
using System.Collections.Generic;
using MasterData;

[System.Serializable]
sealed class ApiMissionReceiveMissionRewards : LocalApiBase
{
    // 受取を希望するミッションID
    int[] RequestMissionIDs;

    public ApiMissionReceiveMissionRewards()
    {

    }

    public override void InitLocalServer()
    {
        UnityEngine.Debug.Log("MessageReceiveMissionReward:ローカル実行");
        // 受け取るmissionIDを決める必要がある。
        RequestMissionIDs = GetUserMissionIDs();

        // 受け取ったミッションのアイテム配布情報を追加する
        List<object> items = GetItems();

        // Computed once and reused, because the same chart list is both reported and used to
        // decide which stages unlock.
        List<object> userMusicScores = GetUserMusicScores(items);

        Receive.Add("user_delivery_items", GetDeliveryItems());
        Receive.Add("user_missions", GetMissions());
        Receive.Add("user_items", items);
        Receive.Add("user_youkais", GetYoukais(items));
        Receive.Add("user_medals", GetUserMedals(items));
        Receive.Add("user_music_scores", userMusicScores);
        Receive.Add("user_stages", GetStages(userMusicScores));
    }

    /// <summary>
    /// Sums the two reward slots of every requested mission by item ID, then adds what the user
    /// already holds, so each item appears once with its new total. For example, two missions
    /// rewarding item 10 with counts 2 and 3 merge to 5, and a user holding 4 gets an entry with 9.
    /// Slots with an ID of 0 or less are ignored. Each mission's fields are read directly, so every
    /// requested ID must be found by MissionDatabase.GetMissionData.
    /// </summary>
    private List<object> GetItems()
    {
        List<object> ret = new List<object>();

        // アイテム情報を作成する
        int[] missionIds = RequestMissionIDs;

        // DictionaryにMergeする
        Dictionary<int, int> mergeItems = new Dictionary<int, int>();

        for (int i = 0; i < missionIds.Length; i++)
        {
            MissionData mission = MissionDatabase.GetMissionData(missionIds[i]);

            List<KeyValuePair<int, int>> itemData = new List<KeyValuePair<int, int>>(){
                new KeyValuePair<int, int>(mission.RewardItemID1, mission.RewardItemNum1),
                new KeyValuePair<int, int>(mission.RewardItemID2, mission.RewardItemNum2),
            };

            foreach (KeyValuePair<int, int> items in itemData)
            {
                int id  = items.Key;
                int num = items.Value;

                // 無効値取得したIDは飛ばす
                if (id <= 0) continue;

                // 存在してた場合
                if (mergeItems.ContainsKey(id))
                {
                    // 値をプラスする
                    mergeItems[id] = mergeItems[id] + num;
                }
                // 存在してない場合
                else
                {
                    mergeItems.Add(id, num);
                }
            }
        }

        // The reported item_count is the merged reward plus the held count, so it is the new total
        // rather than the amount gained; an item the user lacks counts as 0 held.
        foreach (KeyValuePair<int, int> items in mergeItems)
        {
            // アイテムID
            int id  = items.Key;
            // 所持数
            int num = items.Value;

            // ユーザーが誰かのアイテムが持っていなければ0
            int userNum = (Singleton<UserDataManager>.Instance.GetUserItem(id) == null)
                            ? 0 : Singleton<UserDataManager>.Instance.GetUserItem(id).item_count;

            // すでに持っていることろもあるかもしれないので
            // 所持数を加算する
            ret.Add( GetObjectItemData( id, (num + userNum) ) );
        }

        return ret;
    }

    /**
     * 配布する妖怪追加情報を返す
     */
    private List<object> GetYoukais(List<object> items)
    {
        List<object> ret = new List<object>();

        List<MasterData.InitialItem> rangeItems = InitialItemDatabase.GetAllInitialItemData();

        List<UserYoukai> list = Singleton<UserDataManager>.Instance.GetUserYoukaiList();

        // New user youkai IDs start one above the highest existing ID and count up for each youkai
        // added. For example, with IDs 1, 2 and 5 the new ones are 6, 7 and so on, and with no
        // youkai the first is 0.
        int unitID = -1;

        foreach (UserYoukai userYoukai in list)
        {
            if (unitID < userYoukai.id)
            {
                unitID = userYoukai.id;
            }
        }
        // 保存データはカウントし始めが０なので１を足して次のIDは指す
        unitID++; 
        
        // Only items whose Item master row names a youkai the user does not own yet produce an
        // entry, and each entry takes the next ID.
        foreach (IDictionary<string,object> item in items)
        {
            // ゲームデータに存在するかどうか
            if (ItemDatabase.GetDataFromID((int)item["item_id"]) == null) continue;

            // そのアイテムIDがYoukaiIdを持っているものかチェック
            int youkaiID = ItemDatabase.GetDataFromID((int)item["item_id"]).YoukaiId();

            // 外れ値なら飛ばす
            if (youkaiID <= 0) continue;

            // UserDataとして存在していないかどうかを確認
            UserYoukai isUserYoukai = Singleton<UserDataManager>.Instance.GetUserYoukaiForYoukaiID(youkaiID);

            // すでに存在しているものだったら飛ばす
            if (isUserYoukai != null) continue;

            ret.Add(GetObjectYoukaiData(unitID, YoukaiDatabase.GetDataFromID(youkaiID)));
            unitID++;// ゲームデータ上各補は被ってはいけないので増やす
        }

        return ret;
    }

    /**
     * メダルを取得させるためのデータを返す
     */
    private List<object> GetUserMedals(List<object> items)
    {
        List<object> ret = new List<object>();

        foreach (IDictionary<string,object> item in items)
        {
            // ゲームデータに存在するかどうか
            if (ItemDatabase.GetDataFromID((int)item["item_id"]) == null) continue;

            // そのアイテムIDがMedalIdを持っているものかチェック
            int medalID = ItemDatabase.GetDataFromID((int)item["item_id"]).MedalId();

            // 外れ値なら飛ばす
            if (medalID <= 0) continue;

            // そのユーザーがすでに持っている場合は飛ばす
            UserMedal user_medal = Singleton<UserDataManager>.Instance.GetUserMedal(medalID);
            if (user_medal != null) continue;

            // A new medal record uses the medal ID as both its own id and its medal_id, has
            // user_youkai_id 0, and starts at level 1 with no exp.
            MasterData.Medal check_medal = MedalDatabase.GetDataFromID(medalID);

            IDictionary medalData = new Dictionary<string, object>
            {
                {"id", check_medal.Id()},
                {"user_youkai_id", 0},
                {"medal_id", check_medal.Id()},
                {"lock_state", 0},
                {"level", 1},
                {"exp", 0},
                {"removed_at", 0},
                {"remove_state", 0},
                {"created_at", 0},
            };
            ret.Add( medalData );
        }
        return ret;
    }

    /**
     * MusicScoreを取得させるためのデータを返す
     */
    private List<object> GetUserMusicScores(List<object> items)
    {
        List<object> ret = new List<object>();

        foreach (IDictionary<string,object> item in items)
        {
            // ゲームデータに存在するかどうか
            if (ItemDatabase.GetDataFromID((int)item["item_id"]) == null) continue;

            // そのアイテムIDがMusicScoreIdを持っているものかチェック
            int musicScoreID = ItemDatabase.GetDataFromID((int)item["item_id"]).MusicScoreId();

            // 外れ値なら飛ばす
            if (musicScoreID <= 0) continue;

            // そのユーザーがすでに持っている場合は飛ばす
            UserMusicScore user_music_score = Singleton<UserDataManager>.Instance.GetUserMusicScore(musicScoreID);
            if (user_music_score != null) continue;

            // Charts the user lacks are added with all flags at 0 and marked New; GetStages later
            // compares these IDs with the stage charts.
            IDictionary musicScoreData = new Dictionary<string, object>
            {
                {"music_score_id", musicScoreID},
                {"is_rhythm_clear", 0},
                {"is_rhythm_full_combo", 0},
                {"is_rhythm_full_hp", 0},
                {"is_rhythm_in_artist_youkai", 0},
                {"created_at", 0},
                {"possession_state", (int)PossessionState.New},
            };
            ret.Add( musicScoreData );
        }
        return ret;
    }

    /// <summary>
    /// Reports each requested mission as received, then the missions it opens. A requested ID found
    /// in the saved list has its state set to RECEIVED and is remembered in dropMusicIDList. An ID
    /// not found is still reported, with the values of a new UserMission. Every master mission
    /// whose RequireMissionId equals a remembered ID is then added as enabled with zero progress,
    /// so claiming one mission also sends its follow-ups.
    /// </summary>
    private List<object> GetMissions()
    {
        List<object> ret = new List<object>();

        // ミッション情報を作成する
        int[] missionIds = RequestMissionIDs;

        List<int> dropMusicIDList = new List<int>();

        for (int i = 0; i < missionIds.Length; i++)
        {
            // 現在のミッション情報を取得
            List<UserMission> userMissionList = Singleton<UserDataManager>.Instance.GetUserMissionList();

            UserMission userMission = new UserMission();

            // The inner loop does not stop at a match, so every saved entry with this ID is marked
            // and remembered.
            for (int j = 0; j < userMissionList.Count; ++j)
            {
                if (userMissionList[j].mission_id == missionIds[i])
                {
                    userMission = userMissionList[j];
                    userMission.state = (int)Mission.Possession.RECEIVED;
                    dropMusicIDList.Add(userMission.mission_id);
                }
            }
            IDictionary member = new Dictionary<string, object>
            {
                {"mission_id", missionIds[i]},			
                {"state", userMission.state},			
                {"conditional_count", userMission.conditional_count},
                {"conditional_max", userMission.conditional_max},
                {"achieved_times", userMission.achieved_times},
            };

            ret.Add(member);
        }

        // 受け取ったミッションに続くミッションを送る
        List<MasterData.Mission> list = MissionDatabase.GetAllMissionData();
        List<UserMission> addMissionList = new List<UserMission>();

        foreach (int missionID in dropMusicIDList)
        {
            foreach (MasterData.Mission mission in list)
            {
                if (mission.RequireMissionId() == missionID)
                {
                    UserMission add_mission = new UserMission();
                    add_mission.mission_id = mission.Id();
                    add_mission.state = (int)Mission.Possession.ENABLE;
                    add_mission.conditional_count = 0;
                    add_mission.conditional_max = 0;
                    add_mission.achieved_times = 0;
                    addMissionList.Add(add_mission);
                }
            }
        }
        // Only the follow-up missions, not the requested ones, go through the base class update
        // before being serialized.
        addMissionList = GetUpdateMissionList(addMissionList);

        for (int i = 0; i < addMissionList.Count; ++i)
        {
            IDictionary member = new Dictionary<string, object>
            {
                {"mission_id", addMissionList[i].mission_id},			
                {"state", addMissionList[i].state},			
                {"conditional_count", addMissionList[i].conditional_count},
                {"conditional_max", addMissionList[i].conditional_max},
                {"achieved_times", addMissionList[i].achieved_times},
            };

            ret.Add(member);
        }

        return ret;
    }

    /// <summary>
    /// This handler delivers nothing, so "user_delivery_items" is always an empty list.
    /// </summary>
    private List<object> GetDeliveryItems()
    {
        List<object> ret = new List<object>();

        return ret;
    }

    // Requestされた値からIDを抽出
    private int[] GetUserMissionIDs()
    {
        List<int> user_mission_ids = new List<int>();
        // The request must carry "mission_ids" as a List<object>, or the cast throws. Each element
        // goes through Convert.ToInt32, so values of any numeric type and numeric strings are
        // accepted. An empty list yields an empty array, and then no items or missions are
        // reported.
        List<object> list = (List<object>)Request["mission_ids"];
        for(int i = 0; i < list.Count; i++)
        {
            user_mission_ids.Add( System.Convert.ToInt32(list[i]) );
        }
        return user_mission_ids.ToArray();
    }

    // ミッションよりドロップした
    // ステージのクリア情報	
    private List<object> GetStages(List<object> dropMusicScores)
    {
        List<object> ret = new List<object>();

        List<UserStage> userStageList = Singleton<UserDataManager>.Instance.GetUserStageList();

        //ドロップした楽曲譜面IDとステージ対応楽曲譜面IDが
        //同じで、ロック中のステージを解放する
        foreach (IDictionary<string,object> userMusicScore in dropMusicScores)
        {
            //もし、譜面の配布がなかったらなにもしない
            MasterData.MusicScore get_music_score = MusicScoreDatabase.GetDataFromID((int)userMusicScore["music_score_id"]);

            if(get_music_score != null)
            {
                // For each distributed chart, only the first locked user stage whose master chart
                // matches is reported. It is copied from the saved stage with its state changed to
                // Unlocked, and stages that are already unlocked are left out.
                foreach (UserStage userStage in userStageList)
                {
                    MasterData.Stage stage = StageDatabase.GetDataFromID(userStage.stage_id);

                    if(get_music_score.Id() == stage.MusicScoreId() 
                        && userStage.state == (int)Stage.PossessionState.Locked)
                    {
                        Dictionary<string, object> data = new Dictionary<string, object>
                        {
                            {"stage_id", userStage.stage_id},			
                            {"state", (int)Stage.PossessionState.Unlocked},			
                            {"audience_youkai_ids", userStage.audience_youkai_ids},
                            {"audience_youkai_levels", userStage.audience_youkai_levels},
                            {"is_achieved_1", userStage.is_achieved_1},			
                            {"is_achieved_2", userStage.is_achieved_2},			
                            {"is_achieved_3", userStage.is_achieved_3},
                            {"is_full_combo", userStage.is_full_combo},
                            {"is_full_hp", userStage.is_full_hp},
                            {"is_in_artist_youkai", userStage.is_in_artist_youkai},
                            {"is_secret_unlock_1", userStage.is_secret_unlock_1},
                            {"is_secret_unlock_2", userStage.is_secret_unlock_2},
                            {"is_secret_unlock_3", userStage.is_secret_unlock_3},
                        };

                        ret.Add(data);
                        break;
                    }
                }
            }
        }

        // シークレットステージの情報を追加する
        List<MasterData.Stage> stages = StageDatabase.GetListForSecret();

        // Each secret stage from the master data is checked against the distributed charts by the
        // base class helper, and only non-null results are added.
        foreach (MasterData.Stage stage in stages)
        {
            object data = GetStageSecret(stage.Id(), 0, null, dropMusicScores);
            if (data != null) ret.Add(data);
        }

        return ret;
    }
}
