/*
 * Dialog with a title, message and an editable text field, plus Yes/No callbacks. Init prefills
 * the field, and GetInputText returns whatever the field holds at the moment it is called,
 * including the user's edits.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// "出撃ユニットを選択"をタップした際に表示されるダイアログのコントロール
/// </summary>
public class DialogUnitSelectInputFieldView : DialogViewBase
{
	[SerializeField]
    private InputField InputPanel = null;

    /// <summary>
    /// ダイアログ初期化
    /// </summary>
    /// <param name="title">タイトル</param>
    /// <param name="message">メッセージ</param>
    /// <param name="inputMessage">初期で表示されているメッセージ</param>
    /// <param name="callbackOnClickYes">Yesボタンを押下した際に呼び出されるコールバック</param>
    /// <param name="callbackOnClickNo">Noボタンを押下した際に呼び出されるコールバック</param>
    public void Init(string title, string message, string inputMessage, System.Action callbackOnClickYes, System.Action callbackOnClickNo)
    {
        this.SetTitle(title);
        this.SetMessage(message);
        // The given text is placed in the field as its starting value, which the user can
        // overwrite.
        this.InputPanel.text = inputMessage;
        this.PressYesCallback = callbackOnClickYes;
        this.PressNoCallback = callbackOnClickNo;
    }

    /// <summary>
    /// 任意で入力されたメッセージを返します.
    /// </summary>
    /// <returns>任意で入力されたメッセージ</returns>
    public string GetInputText()
	{
		// Reads the field live, so the result reflects any edits made since Init.
		return InputPanel.text;
	}
}
