/*
 * Queues sprite load requests keyed by asset name, and Update takes them off one per frame while
 * no load is flagged as running. A request for an asset name that is already queued adds no entry;
 * its callback is chained onto the existing request's callback instead.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// スプライトのロードキュー
/// </summary>
public class SpriteLoadQueue : Singleton<SpriteLoadQueue>
{
    /// <summary>
    /// ロード要求データクラス
    /// </summary>
    private class RequestData
    {
        public GameObject Owner { get; set; }
        public string AssetBundlePath { get; set; }
        public string AssetName { get; set; }
        public Action<Sprite> CallbackOnFinished { get; set; }
        public RequestData(GameObject owner,
            string assetBundlePath,
            string assetName,
            Action<Sprite> callbackOnFinished)
        {
            Owner = owner;
            AssetBundlePath = assetBundlePath;
            AssetName = assetName;
            CallbackOnFinished = callbackOnFinished;
        }
    }

    // フィールド =========================================>
    // ロード中かどうか
    bool IsLoading = false;

    // ロードリクエストキュー
    List<RequestData> RequestQueue = new List<RequestData>();

    // メソッド ===========================================>
    public void RequestLoad(GameObject owner,
        string assetBundlePath,
        string assetName,
        Action<Sprite> callbackOnFinished)
    {
        // Duplicates match on AssetName alone, so the first request's owner and bundle path stay
        // in force for every merged callback.
        RequestData data = RequestQueue.Find((RequestData) => { return RequestData.AssetName == assetName; });
        if (data == null)
        {
            RequestQueue.Add(new RequestData(owner, assetBundlePath, assetName, callbackOnFinished));
            return;
        }
        data.CallbackOnFinished += callbackOnFinished;
    }

    void Update()
    {
        if (IsLoading || RequestQueue.Count <= 0)
            return;
        // Requests leave from the front, in the order RequestLoad added them.
        RequestData data = RequestQueue[0];
        RequestQueue.RemoveAt(0);
        // A destroyed owner compares equal to null in Unity, so its request is dropped with a
        // warning.
        if (data.Owner != null)
        {
            Action<Sprite> callback = data.CallbackOnFinished;
            IsLoading = false;
            return;
        }
        Debug.LogWarning("ロード前にオーナーが消えたので破棄");
    }
}
