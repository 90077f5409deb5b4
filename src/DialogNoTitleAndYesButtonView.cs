/*
 * A message-only dialog with one Yes button. Init sets the text and the Yes callback, and the
 * device back key taps YesButton while the dialog blocks raycasts.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogNoTitleAndYesButtonView : DialogViewBase
{
	public void Init(string message, System.Action callbackOnClickYes)
	{
		this.SetMessage(message);
		this.PressYesCallback = callbackOnClickYes;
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
            cTouchUtil.EmulateTapButton(this.YesButton);
        }
    }

    [SerializeField] private DialogBase Dialog = null;
    [SerializeField] private Button YesButton = null;
}
