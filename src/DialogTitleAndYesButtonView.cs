using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// タイトルつき・OkButtonボタンありのダイアログコントロール
/// </summary>
public class DialogTitleAndYesButtonView : DialogViewBase
{
    /// <summary>
    /// ダイアログ初期化
    /// </summary>
    /// <param name="title">タイトル</param>
    /// <param name="message">メッセージ</param>
    /// <param name="callbackOnClickYes">Yesボタンを押下した際に呼び出されるコールバック</param>
    public void Init(string title, string message, System.Action callbackOnClickYes)
    {
        // The title and message use the base setters.
        this.SetTitle(title);
        // Message text.
        this.SetMessage(message);
        // Only Yes is set, so this dialog offers just one action.
        this.PressYesCallback = callbackOnClickYes;
    }
}
