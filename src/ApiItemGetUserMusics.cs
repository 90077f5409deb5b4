/*
 * Answers the user music request from the initial item master data with two lists: songs under
 * "user_musics" and charts under "user_music_scores". Each initial item is resolved through the
 * Item master to its song or chart ID. Every chart starts with all clear and combo flags at 0 and
 * is marked New.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
sealed class ApiItemGetUserMusics : LocalApiBase
{
    public ApiItemGetUserMusics()
    {
    }

    public override void InitLocalServer()
    {
        Debug.Log("MessageItemGetUserMusics:ローカル実行");
        Receive.Add("user_musics", GetMusics());
        Receive.Add("user_music_scores", GetMusicScores());
    }

    private List<object> GetMusics()
    {
        List<MasterData.InitialItem> list = InitialItemDatabase.GetInitialItemDataForMusic();

        List<object> retList     = new List<object>();

        foreach (MasterData.InitialItem item in list)
        {
            // The song ID comes from the Item master row named by the initial item's ItemId, not
            // from the initial item itself.
            MasterData.Item dataItem = Database<MasterData.Item>.Get(item.ItemId());
            IDictionary data = new Dictionary<string, object>
            {
                {"music_id", dataItem.MusicId()},
                {"created_at", 0},
            };
            retList.Add(data);
        }

        return retList;
    }

    private List<object> GetMusicScores()
    {
        List<MasterData.InitialItem> list = InitialItemDatabase.GetInitialItemDataForMusicScore();

        List<object> retList     = new List<object>();

        foreach (MasterData.InitialItem item in list)
        {
            // This is the same lookup as in GetMusics, but it reads the chart ID of the Item
            // master row.
            MasterData.Item dataItem = Database<MasterData.Item>.Get(item.ItemId());
            IDictionary data = new Dictionary<string, object>
            {
                {"music_score_id", dataItem.MusicScoreId()},
                {"is_rhythm_clear", 0},
                {"is_rhythm_full_combo", 0},
                {"is_rhythm_full_hp", 0},
                {"is_rhythm_in_artist_youkai", 0},
                {"created_at", 0},
                {"possession_state", (int)PossessionState.New},
            };
            retList.Add(data);
        }

        return retList;
    }
}
