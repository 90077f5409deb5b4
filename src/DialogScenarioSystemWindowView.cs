/*
 * System window used inside scenario conversations. It switches between an OK-only notice and a
 * Yes/No choice. Init overwrites the message and callbacks only when the new values are non-empty
 * or non-null, so otherwise the earlier values stay in place.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// シナリオ会話内のシステムのダイアログコントロール
/// </summary>
public class DialogScenarioSystemWindowView : DialogViewBase
{
	/// <summary>
	/// YesNoボタン
	/// </summary>
	[SerializeField] private GameObject YesNoButton = null;
	/// <summary>
	/// Okボタン
	/// </summary>
	[SerializeField] private GameObject OkButton = null;

    /// <summary>
    /// ダイアログ初期化
    /// </summary>
    /// <param name="message">メッセージ</param>
    /// <param name="callbackOnClickYes">OKボタンを押下した際に呼び出されるコールバック</param>
    /// <param name="callbackOnClickNo">Cancelボタンを押下した際に呼び出されるコールバック</param>
    public void Init(string message, bool isNotice, System.Action callbackOnClickYes, System.Action callbackOnClickNo, bool isHideOkButton = false)
	{

        // An empty or null message leaves the existing text unchanged.
        if (!string.IsNullOrEmpty(message))
        {
            this.SetMessage(message);
        }

        if (callbackOnClickYes != null)
        {
            // The Yes callback is wrapped so that, after running, it can also hide the OK button
            // when isHideOkButton is true.
            this.PressYesCallback = ()=>
            {
                if (callbackOnClickYes != null)
                {
                    callbackOnClickYes.Invoke();
                }
                if (isHideOkButton && OkButton != null)
                {
                    OkButton.SetActive(false);
                }
            };
        }
        // A null No callback keeps whatever No callback was set before.
        if (callbackOnClickNo != null)
        {
            this.PressNoCallback = callbackOnClickNo;
        }

        if(YesNoButton != null)
        {
            // isNotice true shows only OK, and false shows only the Yes/No pair; each button is
            // skipped if it is not assigned.
            YesNoButton.SetActive(!isNotice);
        }
        if(OkButton != null
           )
        {
            OkButton.SetActive(isNotice);
        }
	}
}
