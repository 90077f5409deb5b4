/*
 * Supplies the local response for the music results request. InitLocalServer stores
 * GetMusicResult's list under one key, and that list is always empty, so local runs report no
 * recorded results.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


//==================================================
/// Messageクライアント「実績取得」
//==================================================
[System.Serializable]
sealed class ApiQuestGetMusicResults : LocalApiBase
{

    //==================================================
    /// コンストラクタ
    //==================================================
    public ApiQuestGetMusicResults()
    {

    }


    //==================================================
    /// ローカル通信（ローカルサーバース作成）
    //==================================================
    override public void InitLocalServer()
    {
        Debug.Log("MessageQuestGetMusicResults:ローカル実行");

        this.Receive.Add("user_music_results", this.GetMusicResult());
    }

    /// 楽曲実績取得(ローカルデータ版)
    private List<object> GetMusicResult()
    {
        // Nothing is added before returning, so callers get an empty list rather than null.
        var listUserAreaData = new List<object>();

        return listUserAreaData;
    }
}
