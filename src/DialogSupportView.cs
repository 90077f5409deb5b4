/*
 * Title-screen support menu that forwards each of its buttons to a callback given in Init. Init
 * also passes each save-cloud button to GameManager along with the stored link flag, and hides the
 * help buttons while the data download is unfinished. Every press handler ignores input when more
 * than one touch is active. The back key taps BackButton only when the dialog blocks raycasts and
 * the title controller given to Init allows the support dialog.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// サポートダイアログ
/// </summary>
public class DialogSupportView : DialogViewBase
{
	/// <summary>
	/// Per-button callbacks set by Init, each run by its matching press handler; a null callback
	/// makes that button do nothing.
	/// </summary>
	internal System.Action PressDownloadAgainCallback = null;
	internal System.Action PressDeleteCacheCallback = null;
	internal System.Action PressMELMEZOSaveCloudUploadCallback = null;
	internal System.Action PressMELMEZOSaveCloudDownloadCallback = null;
	internal System.Action PressOfficialPageCallback = null;
	internal System.Action PressHowToCallback = null;
	internal System.Action PressHelpCallback = null;

	/// <summary>
	/// Kept for Update's back-key check, so Init must run before back can be handled.
	/// </summary>
	private TitleController CurrentTitleController = null;

    /// <summary>
    /// ダイアログ初期化
    /// </summary>
    /// <param name="title">タイトル</param>
    /// <param name="callbackOnClickDownloadAgain">データダウンロードのコールバック</param>
    /// <param name="callbackOnClickDeleteCache">キャッシュ削除のコールバック</param>
    /// <param name="callbackOnClickOfficialPage">公式ページのコールバック</param>
    /// <param name="callbackOnClickHowTo">ゲームの遊び方のコールバック</param>
    /// <param name="callbackOnClickHelp">ヘルプのコールバック</param>
    /// <param name="callbackOnClickNo">TOP画面に戻るコールバック</param>
	/// <param name="titleController">TitleControllerクラス</param>
    public void Init(
		string title,
        System.Action callbackOnClickDownloadAgain,
        System.Action callbackOnClickDeleteCache,
		System.Action callbackOnClickUpload,
		System.Action callbackOnClickDownload,
		System.Action callbackOnClickOfficialPage,
        System.Action callbackOnClickHowTo,
        System.Action callbackOnClickHelp,
        System.Action callbackOnClickNo,
		TitleController titleController)
	{
		this.SetTitle(title);
		this.PressDownloadAgainCallback = callbackOnClickDownloadAgain;
		this.PressDeleteCacheCallback = callbackOnClickDeleteCache;
		this.PressMELMEZOSaveCloudUploadCallback = callbackOnClickUpload;
		this.PressMELMEZOSaveCloudDownloadCallback = callbackOnClickDownload;
		this.PressOfficialPageCallback = callbackOnClickOfficialPage;
		this.PressHowToCallback = callbackOnClickHowTo;
		this.PressHelpCallback = callbackOnClickHelp;
		this.PressNoCallback = callbackOnClickNo;

        CurrentTitleController = titleController;

        // The link flag is true only when the stored value is 1; it is read from save slot Number1
        // with a default of 0.
        var isLink = (UserSaveData.GetInt(UserSaveData.SaveNumber.IsMELMEZOLink, 0, GameDataManager.SaveType.Number1) == 1) ? true : false;
        for (int i=0; i<MELMEZOSaveCloudButtons.Length; i++)
        {
            // Each save-cloud button's GameObject is handed to GameManager together with the link
            // flag.
            Singleton<GameManager>.Instance.HideLevel5IDObj(MELMEZOSaveCloudButtons[i].gameObject, isLink); 
		}

		// ダウンロードが完了してなければヘルプ画面のボタンを無効にする
		if (!Singleton<GameManager>.Instance.IsDownloadEnd)
		{
			// The help buttons are deactivated rather than made non-interactive, and nothing in
			// this class turns them on again.
			for (int i = 0; i < HelpButtons.Length; ++i)
			{
				HelpButtons[i].gameObject.SetActive(false);
			}
		}
    }

    /// <summary>
    /// データダウンロード押下時
    /// </summary>
    public void OnDownloadAgainPressed()
	{
		// With more than one finger down the press is dropped. All seven press handlers here use
		// this same guard.
		if (Input.touchCount > 1)
		{
			return;
		}

        if (this.PressDownloadAgainCallback != null)
        {
            this.PressDownloadAgainCallback.Invoke();
        }
    }

	/// <summary>
	/// キャッシュ削除押下時
	/// </summary>
	public void OnDeleteCachePressed()
	{
		if (Input.touchCount > 1)
		{
			return;
		}

		if (this.PressDeleteCacheCallback != null)
        {
            this.PressDeleteCacheCallback.Invoke();
        }
    }

	/// <summary>
	/// OfficialPage押下時
	/// </summary>
	public void OnOfficialPagePressed()
	{
		if (Input.touchCount > 1)
		{
			return;
		}

		if (this.PressOfficialPageCallback != null)
		{
			this.PressOfficialPageCallback.Invoke();
		}
	}

	/// <summary>
	/// 遊び方押下時
	/// </summary>
	public void OnHowToPressed()
	{
		if (Input.touchCount > 1)
		{
			return;
		}

		if (this.PressHowToCallback != null)
        {
            this.PressHowToCallback.Invoke();
        }
    }

	/// <summary>
	/// ヘルプ押下時
	/// </summary>
	public void OnHelpPressed()
	{
		if (Input.touchCount > 1)
		{
			return;
		}

		if (this.PressHelpCallback != null)
        {
            this.PressHelpCallback.Invoke();
        }
    }

	// (MELMEZO) 引き継ぎ押下時
	public void OnMELMEZOSaveCloudUpload()
	{
		if (Input.touchCount > 1)
			return;

		// Upload press; a null callback is skipped.
		if (this.PressMELMEZOSaveCloudUploadCallback != null)
			this.PressMELMEZOSaveCloudUploadCallback.Invoke();
	}

	// (MELMEZO) 復旧押下時
	public void OnMELMEZOSaveCloudDownload()
	{
		if (Input.touchCount > 1)
			return;

		// Download press; a null callback is skipped.
		if (this.PressMELMEZOSaveCloudDownloadCallback != null)
			this.PressMELMEZOSaveCloudDownloadCallback.Invoke();
	}
    
	[SerializeField]
	private Button[] HelpButtons = null;

	[SerializeField]
	private Button[] MELMEZOSaveCloudButtons = null;

	/// <summary>
	/// MonoBehaviourメソッド
	/// </summary>
	private void Update()
	{
		// The title controller is queried only after the back-key and raycast checks pass, thanks
		// to short-circuit evaluation.
		if (cTouchUtil.IsBackKeyDown() && this.Dialog.IsBlocksRaycasts() && CurrentTitleController.IsEnableSupportDialog())
		{
			cTouchUtil.EmulateTapButton(this.BackButton);
		}
	}

	[SerializeField] private DialogBase Dialog = null;
	[SerializeField] private Button BackButton = null;
}
