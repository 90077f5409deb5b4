/*
 * Builds a local-server response that gives the player the Easy and Normal charts of every song
 * tied to the player's stages. InitLocalServer reads the requested stage ID, collects the user's
 * stages through GetStages, then passes that list to GetMusicScores, whose result goes into
 * Receive under "user_music_scores". Each chart entry is a new record with all clear and combo
 * flags at 0 and possession_state 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// ステージ解放 廊下の演出デバッグ用
[System.Serializable]
sealed class ApiDebugReleaseStage : LocalApiBase
{
    enum AchieveTable {
        DesignateRank = 1, // ランクで指定
        DesignateMedal,  // メダルで指定
        DesignateArtist, // 特定アーティストで指定
        DesignateMusic,  // 特定の楽曲(Easy Normalも含む)で指定
        Max,
    };

    /** 解放したステージID */
    int RequestStageId;

    public ApiDebugReleaseStage()
    {

    }

    public override void InitLocalServer()
    {
        Debug.Log("MessageDebugReleaseStage:ローカル実行");

        // ローカルサーバーでは開始指定ステージIDを取得する
        RequestStageId = System.Convert.ToInt32(Request["stage_id"]);

        List<object> stageData = GetStages();

        //ステージ対応楽曲譜面のデータ
        Receive.Add("user_music_scores", GetMusicScores(stageData));
    
    }

    /// <summary>
    /// Resolves each stage to its song by going from stage to chart to song, then asks for that
    /// song's Easy and Normal charts, so a stage whose own chart is a harder one still yields the
    /// two lower charts. existAddList holds the chart IDs already emitted. For example, two stages
    /// that use charts of the same song add Easy and Normal only once, giving two entries rather
    /// than four.
    /// </summary>
    private List<object> GetMusicScores(List<object> stageData)
    {
        List<object> items = new List<object>();

        List<int> existAddList = new List<int>();

        foreach (IDictionary<string, object> item in stageData)
        {
            int stageID = (int)item["stage_id"];
            int musicScoreID = Database<MasterData.Stage>.Get(stageID).MusicScoreId();
            int musicID = Database<MasterData.MusicScore>.Get(musicScoreID).MusicId();
            int musicScoreIdEasy = MusicScoreDatabase.GetMusicIDAndDifficulty(musicID, Difficulty.Easy).Id();
            int musicScoreIdNormal = MusicScoreDatabase.GetMusicIDAndDifficulty(musicID, Difficulty.Normal).Id();
            //既に追加したかどうかチェック
            bool isAdd = true;
            // A linear scan of the emitted IDs; the same check is repeated below for the Normal
            // chart, and both checks share one list.
            foreach(int addID in existAddList)
            {
                if(addID == musicScoreIdEasy)
                {
                    isAdd = false;
                    break;
                }
            }
            //追加していないなら
            if(isAdd)
            {
                existAddList.Add(musicScoreIdEasy);
                IDictionary item2 = new Dictionary<string, object> 
                {
                    {"music_score_id",musicScoreIdEasy},			
                    {"is_rhythm_clear",0},			
                    {"is_rhythm_full_combo",0},
                    {"is_rhythm_full_hp",0},
                    {"is_rhythm_in_artist_youkai", 0}, 
                    {"created_at", 0},
                    {"possession_state", 1},
                };
                items.Add(item2);
            }

            //既に追加したかどうかチェック
            isAdd = true;
            foreach (int addID in existAddList)
            {
                if (addID == musicScoreIdNormal)
                {
                    isAdd = false;
                    break;
                }
            }
            if (isAdd)
            {
                existAddList.Add(musicScoreIdNormal);
                IDictionary item2 = new Dictionary<string, object> 
                {
                    {"music_score_id",musicScoreIdNormal},			
                    {"is_rhythm_clear",0},			
                    {"is_rhythm_full_combo",0},
                    {"is_rhythm_full_hp",0},
                    {"is_rhythm_in_artist_youkai", 0}, 
                    {"created_at", 0},
                    {"possession_state", 1},
                };
                items.Add(item2);
            }
        }
        return items;
    }


    /// <summary>
    /// Wraps each user stage ID in a one-key dictionary so GetMusicScores can read it back as
    /// item["stage_id"]. The rhythm stage is left out, so its song never adds charts here.
    /// </summary>
    private List<object> GetStages()
    {
        List<object> stages = new List<object>();

        List<UserStage> list = Singleton<UserDataManager>.Instance.GetUserStageList();

        foreach (UserStage stage in list)
        {
            if(stage.stage_id == MusicSelectController.RhythmStageID) continue;
            IDictionary member = new Dictionary<string, object>
            {
                {"stage_id", stage.stage_id},
            };
            stages.Add(member);
        }

        return stages;
    }
}
