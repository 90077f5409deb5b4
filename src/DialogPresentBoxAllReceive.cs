/*
 * Confirmation dialog for receiving all presents at once. Init only stores the OK and NG callbacks
 * and sets no text.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// プレゼントBOXメニューの全件受け取りボタンイベント
/// </summary>
public class DialogPresentBoxAllReceive : DialogViewBase
{
    /// <summary>
    /// ダイアログ初期化
    /// </summary>
    /// <param name="callbackOnClickYes">OKボタンを押下した際に呼び出されるコールバック</param>
    /// <param name="callbackOnClickNo">NGボタンを押下した際に呼び出されるコールバック</param>
    public void Init(System.Action callbackOnClickYes, System.Action callbackOnClickNo)
    {
        this.PressYesCallback = callbackOnClickYes;
        this.PressNoCallback = callbackOnClickNo;
    }
}
