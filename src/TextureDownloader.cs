/*
 * Downloads an image by URL with retries and passes the texture to a callback. StartDownload runs
 * Download as a coroutine on the singleton instance. Download makes up to MaxRetryCount attempts
 * and stops at the first success. If no attempt succeeds it logs an error, and the callback is
 * never called.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// テクスチャのダウンローダー
/// </summary>
public class TextureDownloader : Singleton<TextureDownloader>
{
    [SerializeField]
    private int MaxRetryCount = 5;

    /// <summary>
    /// ダウンロードを開始する
    /// </summary>
    /// <param name="owner">このオブジェクトが破棄されていたらコールバックを呼ばないため、処理を依頼したオーナーを渡す</param>
    /// <param name="url">URL</param>
    /// <param name="callbackOnFinished">ダウンロード終了時に呼ぶコールバック</param>
    public static void StartDownload(GameObject owner,
        string url,
        Action<Texture> callbackOnFinished)
    {
        Singleton<TextureDownloader>.Instance.StartCoroutine(
            Singleton<TextureDownloader>.Instance.Download(owner, url, callbackOnFinished));
    }

    /// <summary>
    /// ダウンロードを行う
    /// </summary>
    public IEnumerator Download(GameObject owner,
        string url,
        Action<Texture> callbackOnFinished)
    {
        bool isFinished = false;

        // ダウンロード
        for (int retryCount = 0; retryCount < MaxRetryCount; retryCount++)
        {
            // ロード
            using (var www = new WWW(url))
            {
                yield return www;

                // 成否判定
                if (www.error != null)
                {
                    Debug.LogWarning("# TextureDownloader : [" + url + "]のダウンロードに失敗 (RetryCount=" + retryCount + ")");
                    continue;
                }
                // A destroyed owner compares equal to null, so its callback is skipped; the
                // download still counts as finished and no retry follows.
                if (owner != null && callbackOnFinished != null)
                {
                    callbackOnFinished(www.texture);
                }
                isFinished = true;
                break;
            }
        }
        if (!isFinished)
        {
            Debug.LogError("# TextureDownloader : [" + url + "]から画像がダウンロード出来ませんでした");
        }
        yield break;
    }
}
