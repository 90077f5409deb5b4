/*
 * Opens and closes a download confirmation dialog. The view receives its yes and no callbacks
 * before the open coroutine starts, and CloseDialog runs the close coroutine and then an optional
 * callback.
 */
using System;
using UnityEngine;

public class MusicCollectionDownloadWindowController : MonoBehaviour
{

    #region Inspector
    [SerializeField]
    private MusicCollectionDownloadWindowView DownloadDialogView = null;
    [SerializeField]
    private DialogBase DialogBase = null;
    #endregion


    #region ダウンロード確認ダイアログ

    /// <summary>
    /// 通信情報ダイアログ開始
    /// </summary>
    /// <param name="callbackOnClickYes"></param>
    /// <param name="callbackOnClickNo"></param>
    internal void StartDialogDownload(System.Action callbackOnClickYes, System.Action callbackOnClickNo)
    {
        // The view is activated and its callbacks set before the open animation begins.
        InitTypeDownloadWindow(callbackOnClickYes, callbackOnClickNo);
        StartCoroutine(DialogBase.Open());
    }
    /// <summary>
    /// 通信情報ダイアログの初期化
    /// </summary>
    /// <param name="callbackOnClickYes"></param>
    /// <param name="callbackOnClickNo"></param>
    private void InitTypeDownloadWindow(System.Action callbackOnClickYes, System.Action callbackOnClickNo)
    {
        DownloadDialogView.gameObject.SetActive(true);
        DownloadDialogView.Init(callbackOnClickYes, callbackOnClickNo);
    }

    internal void CloseDialog(System.Action callbackOnFinished = null)
    {
        // Null-checked inside the lambda, so the callback parameter may be omitted.
        StartCoroutine(DialogBase.Close(() => { if (callbackOnFinished != null) { callbackOnFinished(); } })); 
    }

    internal void SetActiveDownloadWindow(bool isActive)
    {
        DialogBase.gameObject.SetActive(isActive);
    }
    #endregion
}
