/*
 * An untitled Yes/No dialog. Init sets the message and both callbacks, and Update maps the device
 * back key to a tap on NoButton while the dialog blocks raycasts.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// タイトルなし・Yes/Noボタンありのダイアログコントロール
/// </summary>
public class DialogNoTitleAndYesNoButtonView : DialogViewBase
{
	public void Init(string message, System.Action callbackOnClickYes, System.Action callbackOnClickNo)
	{
		this.SetMessage(message);
		this.PressYesCallback = callbackOnClickYes;
		this.PressNoCallback = callbackOnClickNo;
	}

    /// <summary>
    /// ■ 更新
    /// </summary>
    private void Update()
    {
        // ■ 端末の BACK キーを使用可能にする
        if (cTouchUtil.IsBackKeyDown() && this.Dialog.IsBlocksRaycasts())
        {
            // ■ ボタンに割り当てられた処理を呼び出す
            cTouchUtil.EmulateTapButton(this.NoButton);
        }
    }

    [SerializeField] private DialogBase Dialog = null;
    /// <summary>
    /// The back key lands here, so back behaves like pressing No.
    /// </summary>
    [SerializeField] private Button NoButton = null;
}
