/*
 * Prepares the local-server response for starting a live: the youkai of the chosen unit, the
 * stage's audience youkai and levels, and the drop items rolled for them. For the rhythm stage,
 * the audience is three copies of the master stage's audience youkai and level, and no drops are
 * rolled. For any other stage, the audience comes from the saved user stage and IsLiveBattle is
 * set, so GetDropItems rolls drops; IsLiveBattle must therefore be set before GetDropItems runs.
 * Finally, the chosen chart is stored as the current music in UserDataManager.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using MasterData;

// ライブ開始時のユーザーデータ更新で使われます。
sealed class ApiQuestBeginLive : LocalApiBase
{
    // ライブバトル中
    private bool IsLiveBattle;

    public ApiQuestBeginLive()
    {

    }

    public override void InitLocalServer()
    {
        // 編成番号を取得する
        int youkaiUnitNo = System.Convert.ToInt32(Request["unit_no"]);

        List<object> youkaiList = new List<object>();
        // Each youkai ID of the unit is turned into its response object, in unit order.
        int[] youkaiIdList = Singleton<UserDataManager>.Instance.GetUserUnit( youkaiUnitNo ).user_youkai_ids;
        foreach(int userYoukaiID in youkaiIdList)
        {
            youkaiList.Add(GetObjectUserYoukai( Singleton<UserDataManager>.Instance.GetUserYoukai(userYoukaiID) ));
        }

        List<int> audienceList = new List<int>();
        List<int> audienceLevelList = new List<int>();

        //ステージIDを取得
        int stageID = System.Convert.ToInt32(Request["stage_id"]);

        //リズムの時
        if(stageID == MusicSelectController.RhythmStageID)
        {
            //リズム用のステージを取得
            MasterData.Stage rhythmStage = Database<MasterData.Stage>.Get(stageID);

            audienceList.Add(rhythmStage.AudienceYoukaiId());
            audienceList.Add(rhythmStage.AudienceYoukaiId());
            audienceList.Add(rhythmStage.AudienceYoukaiId());

            audienceLevelList.Add(rhythmStage.AudienceYoukaiLevel());
            audienceLevelList.Add(rhythmStage.AudienceYoukaiLevel());
            audienceLevelList.Add(rhythmStage.AudienceYoukaiLevel());

            IsLiveBattle = false;
        }
        else
        {
            //ステージIDをもとにユーザーステージ情報を取得
            UserStage userStage = Singleton<UserDataManager>.Instance.GetUserStageData(stageID);

            //ユーザーステージの妖怪ID列と
            //妖怪レベル列を取得し、追加する
            for(int i = 0; i < userStage.audience_youkai_ids.Length; ++i)
            {
                audienceList.Add(userStage.audience_youkai_ids[i]);
                audienceLevelList.Add(userStage.audience_youkai_levels[i]);
            }

            IsLiveBattle = true;
        }

        Receive.Add("user", GetUserData(0));
        // The transaction ID is a hash built from the requested chart ID as a string.
        Receive.Add("transaction_id", CreateHash(Request["music_score_id"].ToString()));
        Receive.Add("user_youkais", youkaiList);
        Receive.Add("audience_youkai_ids", audienceList);
        Receive.Add("audience_youkai_levels", audienceLevelList);
        Receive.Add("drop_item_ids", GetDropItems(stageID, audienceList));

        //楽曲選択結果を作成する
        UserMusicResult musicResult = new UserMusicResult(System.Convert.ToInt32(Request["music_score_id"]));
        Singleton<UserDataManager>.Instance.SetCurrentMusic(musicResult);
    }

    //ドロップ卵のIDリストを返す
    //ステージに登場してる妖怪ごとに、ドロップ卵を抽選する
    private List<int> GetDropItems(int stageID, List<int> audienceIDList)
    {
        List<int> dropItemIDList = new List<int>();

        //ライブバトルじゃないならなにもしない
        if (IsLiveBattle)
        {
            // ステージデータを取得する
            MasterData.Stage stage_data = StageDatabase.GetDataFromID(stageID);

            // Drops use cumulative weights: each threshold below is a running sum, and a roll
            // lands in the first band whose threshold is above it. For example, weights 50, 20,
            // 10, 10, 5, 3 and 2 give a total of 100 and thresholds 50, 70, 80, 90, 95 and 98. A
            // roll of 72 falls in the third band, and a roll of 99 falls in the last one, which
            // covers the seventh weight's share without a threshold of its own.
            int dropTotal = stage_data.ItemDropWeight0() 
                            + stage_data.ItemDropWeight1()
                            + stage_data.ItemDropWeight2()
                            + stage_data.ItemDropWeight3()
                            + stage_data.ItemDropWeight4()
                            + stage_data.ItemDropWeight5()
                            + stage_data.ItemDropWeight6();

            // ドロップアイテムの個数設定
            int item_num_none = stage_data.ItemDropWeight0();
            int item_num_a = stage_data.ItemDropWeight1() + item_num_none;
            int item_num_b = stage_data.ItemDropWeight2() + item_num_a;
            int item_num_c = stage_data.ItemDropWeight3() + item_num_b;
            int item_num_d = stage_data.ItemDropWeight4() + item_num_c;
            int item_num_e = stage_data.ItemDropWeight5() + item_num_d;

            // 3体の観客妖怪それぞれについて抽選する
            for (int i = 0; i < 3; ++i)
            {
                // いなかった場合は抽選しない
                if (audienceIDList.Count <= i || audienceIDList[i] <= 0)
                {
                    dropItemIDList.Add(0);
                    continue;
                }

                // 抽選1回
                int item_num_lot = UnityEngine.Random.Range(0, dropTotal);

                // 抽選に当たった個数によっては項目数が異なるので見分けながら格納する
                if (item_num_lot < item_num_none)
                {
                    dropItemIDList.Add(0); // ないことが多いので無い場合は「0」を設定しておく
                }
                else if (item_num_lot < item_num_a)
                {
                    dropItemIDList.Add(3002); // 卵a
                }
                else if (item_num_lot < item_num_b)
                {
                    dropItemIDList.Add(3003); // 卵b
                }
                else if (item_num_lot < item_num_c)
                {
                    dropItemIDList.Add(3004); // 卵c
                }
                else if (item_num_lot < item_num_d)
                {
                    dropItemIDList.Add(4001); // 卵SR
                }
                else if (item_num_lot < item_num_e)
                {
                    dropItemIDList.Add(5001); // 卵UR
                }
                else
                {
                    dropItemIDList.Add(3005); // 卵d
                }
            }
        }

        // For the rhythm stage the list is empty rather than three zeros.
        return dropItemIDList;
    }
}
