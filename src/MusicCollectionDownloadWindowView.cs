/*
 * Stores the yes and no callbacks in the base view's fields for its buttons.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
public class MusicCollectionDownloadWindowView : DialogViewBase
{
    /// <summary>
    /// ダイアログの初期化
    /// </summary>
    /// <param name="callbackOnClickYes"></param>
    /// <param name="callbackOnClickNo"></param>
    public void Init(System.Action callbackOnClickYes, System.Action callbackOnClickNo)
    {
        PressYesCallback = callbackOnClickYes;
        PressNoCallback = callbackOnClickNo;
    }
}
