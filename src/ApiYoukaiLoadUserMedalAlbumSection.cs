/*
 * Answers a request for one medal's album section. The medal_id from the request selects both the
 * stored album section and the stored user medal, each by a linear search that takes the first
 * match. Either lookup logs a warning and yields null when nothing matches.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using MasterData;

internal sealed class ApiYoukaiLoadUserMedalAlbumSection : LocalApiBase
{
    public ApiYoukaiLoadUserMedalAlbumSection()
    {

    }

    public override void InitLocalServer()
    {
        UnityEngine.Debug.Log("MessageYoukaiLoadUserMedalAlbumSection:ローカル実行");

        int medalID = Convert.ToInt32(Request["medal_id"]);

        // 情報更新
        Receive.Add("user_medalAlbumSection", GetObjectYoukaiLoadUserMedalAlbumSection(medalID));
        Receive.Add("user_medal", GetObjectUserMedal(GetUserMedal(medalID)));
    }

    /// <summary>
    /// Returns a dictionary with id, user_id, medal_id and state copied from the first section
    /// whose medal_id matches, or null if none does.
    /// </summary>
    private System.Object GetObjectYoukaiLoadUserMedalAlbumSection(int medalID)
    {
        List<UserMedalAlbumSection> serverList = Singleton<UserDataManager>.Instance.GetUserMedalAlbumSectionList();

        for (int i = 0; i < serverList.Count; i++)
        {
            if (serverList[i].medal_id == medalID)
            {
                System.Collections.IDictionary albumSection = new System.Collections.Generic.Dictionary<string, object>();
                albumSection.Add("id", serverList[i].id);
                albumSection.Add("user_id", serverList[i].user_id);
                albumSection.Add("medal_id", serverList[i].medal_id);
                albumSection.Add("state", serverList[i].state);
                return albumSection;
            }
        }
        UnityEngine.Debug.LogWarning("指定された辞典情報がUserMedalAlbumSectionの中に存在しませんでした");

        return null;
    }

    /// <summary>
    /// Returns the stored UserMedal element itself, with no new object built here, and it is passed
    /// straight to GetObjectUserMedal.
    /// </summary>
    private UserMedal GetUserMedal(int medalID)
    {
        List<UserMedal> serverList = Singleton<UserDataManager>.Instance.GetUserMedalList();

        for (int i = 0; i < serverList.Count; i++)
        {
            if (serverList[i].medal_id == medalID)
            {
                return serverList[i];
            }
        }

        UnityEngine.Debug.LogWarning("指定されたmedalIDがUserMedalの中に存在しませんでした");

        return null;
    }

}
