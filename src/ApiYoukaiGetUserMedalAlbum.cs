/*
 * Builds a local medal album. Every master medal is sorted by tribe type and then id, and laid out
 * tribe by tribe into pages of PageMedalCount entries. Each partly filled last page of a tribe is
 * padded with placeholder entries. The response also carries MaxPage and MaxMedalCount as fixed
 * values rather than counts derived from the list.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using MasterData;

internal sealed class ApiYoukaiGetUserMedalAlbum : LocalApiBase
{

    public ApiYoukaiGetUserMedalAlbum()
    {

    }

    public override void InitLocalServer()
    {
        UnityEngine.Debug.Log("MessageYoukaiGetUserMedalAlbum:ローカル実行");

        //情報更新
        Receive.Add("medal_album_sections", GetObjectMedalAlbumSections());
        Receive.Add("max_page", MaxPage);
        Receive.Add("max_count", MaxMedalCount); 

    }

    private List<object> GetObjectMedalAlbumSections()
    {
        List<object> medals = new List<object>();
        Dictionary<int, Medal> ReadMedalsList = Database<Medal>.GetAllList();
        List<Medal> getMedalList = new List<Medal>();
        foreach(KeyValuePair<int, Medal> list in ReadMedalsList)
        {
            getMedalList.Add(list.Value);
        }

        // The layout loop below relies on this order: medals of one tribe must be contiguous, with
        // tribe types rising.
        getMedalList.Sort((Medal a, Medal b) =>
                {
                    return SortManager.CompositeSort(
                        a.TribeType(), b.TribeType(), 
                        a.Id(), b.Id()
                        , SortManager.SortedBy.Ascending, SortManager.SortedBy.Ascending);
                });


        int count = 0;
        int readIndex = 0;
        int minId = -1;
        // i is the tribe type being laid out, running from 1 up to MaxPage - 1; medals of any
        // other tribe type are never emitted.
        for (int i = 1; i < MaxPage; i++)
        {
            if (readIndex < getMedalList.Count)
            {
                // Consumes medals while their tribe equals i. The break at the last medal keeps
                // readIndex from passing the end, and that medal's tribe no longer matches on
                // later passes.
                for (; i == getMedalList[readIndex].TribeType(); readIndex++)
                {
                    System.Collections.IDictionary medalParam = new System.Collections.Generic.Dictionary<string, object>();
                    medalParam.Add("id", getMedalList[readIndex].Id());
                    medalParam.Add("user_id", UserDataManager.Instance.GetUserID());
                    medalParam.Add("medal_id", getMedalList[readIndex].Id());
                    medalParam.Add("state", 0);
                    medals.Add(medalParam);
                    // count is the fill of the current page; after 12 it restarts at 1 for the
                    // next page. For example, a tribe of 14 medals ends with count 2.
                    if (count >= PageMedalCount)
                    {
                        count = 1;
                    }
                    else
                    {
                        count++;
                    }
                    if (readIndex >= (getMedalList.Count - 1))
                        break;
                }
            }
            // Pads the tribe's last page to 12 entries. The 14-medal example gets 10 placeholders,
            // while a tribe with exactly 12 medals or none gets none.
            if (count > 0 && count < PageMedalCount)
            {
                for (; count < PageMedalCount; count++)
                {
                    System.Collections.IDictionary medalParam = new System.Collections.Generic.Dictionary<string, object>();
                    // minId is shared across tribes, so placeholder ids run -1, -2 and onward and
                    // never repeat; medal_id -1 marks an entry as a placeholder.
                    medalParam.Add("id", minId--);
                    medalParam.Add("user_id", UserDataManager.Instance.GetUserID());
                    medalParam.Add("medal_id", -1);
                    medalParam.Add("state", 0);
                    medals.Add(medalParam);
                }
            }
            count = 0;
        }

        return medals;
    }

    private readonly int PageMedalCount = 12;
    private readonly int MaxPage = 10;
    private readonly int MaxMedalCount = 120;

}
