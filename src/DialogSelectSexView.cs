/*
 * Scenario dialog for picking a gender before confirming with OK. Init keeps the man and woman
 * callbacks in the inherited Yes and No slots and mutes OK's click sound. Each choice toggles its
 * highlight mask, records the matching callback and fully enables OK. OK then runs whichever
 * callback was chosen last.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// シナリオ性別選択ダイアログコントロール
/// </summary>
public class DialogSelectSexView : DialogNoTitleAndYesNoButtonView
{
	[SerializeField] private GameObject ManOnMask;
	[SerializeField] private GameObject WomenOnMask;

	[SerializeField] private Button OkButton = null;
	[SerializeField] private Image OkButtonTextImage = null;

    /// <summary>
    /// Holds the callback of the last choice made; it stays null until a choice is made, so OK does
    /// nothing before then.
    /// </summary>
    public System.Action OnClickOKCallback;

    /// <summary>
    /// ダイアログ初期化
    /// </summary>
    /// <param name="message">メッセージ</param>
    /// <param name="callbackOnClickMan">男が押下時コールバック</param>
    /// <param name="callbackOnClickWomen">女が押下時コールバック</param>
    public void Init(string message, System.Action callbackOnClickMan, System.Action callbackOnClickWomen)
	{
		this.SetMessage(message);
		this.PressYesCallback = callbackOnClickMan;
		this.PressNoCallback = callbackOnClickWomen;

		// 選ばれるまではOKボタンのクリック音を鳴らさない
		OkButton.GetComponent<UIButtonClickSound>().enabled = false;
    }

	// 男押下
	public void OnClickMan()
	{
		this.ManOnMask.SetActive(true);
		this.WomenOnMask.SetActive(false);

		// Choosing man makes OK run the Yes callback.
		this.OnClickOKCallback = this.PressYesCallback;

		this.ReleaseOkButton();
	}

	// 女押下
	public void OnClickWomen()
	{
		this.ManOnMask.SetActive(false);
		this.WomenOnMask.SetActive(true);

		// Choosing woman makes OK run the No callback.
		this.OnClickOKCallback = this.PressNoCallback;
		this.OkButton.interactable = true;

		this.ReleaseOkButton();
	}

	// OK押下
	public void OnClickOK()
	{
        if (this.OnClickOKCallback != null)
        {
            this.OnClickOKCallback.Invoke();
        }
	}

	/// <summary>
	/// Turns on interactivity, click motion and click sound, and sets OK's label image to white.
	/// </summary>
	private void ReleaseOkButton()
	{
		OkButton.interactable = true;
		OkButton.GetComponent<UIButtonClickMotion>().enabled = true;
		OkButton.GetComponent<UIButtonClickSound>().enabled = true;
        OkButtonTextImage.color = Color.white;
	}
}
