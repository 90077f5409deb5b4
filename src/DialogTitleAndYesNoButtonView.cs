using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// タイトルつき・Yes/Noボタンありのダイアログコントロール
/// </summary>
public class DialogTitleAndYesNoButtonView : DialogViewBase
{
    /// <summary>
    /// ダイアログ初期化
    /// </summary>
    /// <param name="title">タイトル</param>
    /// <param name="message">メッセージ</param>
    /// <param name="callbackOnClickYes">OKボタンを押下した際に呼び出されるコールバック</param>
    /// <param name="callbackOnClickNo">Cancelボタンを押下した際に呼び出されるコールバック</param>
    public void Init(string title, string message, System.Action callbackOnClickYes, System.Action callbackOnClickNo)
    {
        // The title and message use the base setters.
        this.SetTitle(title);
        // Message text.
        this.SetMessage(message);
        // Yes callback.
        this.PressYesCallback = callbackOnClickYes;
        // No callback.
        this.PressNoCallback = callbackOnClickNo;
    }
}
