/*
 * Runs the tutorial dialogue shown before a live. Init copies the resource arrays, passes them to
 * DescriptionDisp and applies the panel scale; it must run before CoStartTutorial. CoStartTutorial
 * shows the first whisper line in both YesNoDialog and SerifWindow and waits for Yes or No. Yes
 * plays the explanation and then the last line; No leads to the SelectedNo or Last line. Either
 * way it finishes by waiting for the start button and removing the grey back. CurrentMessageType
 * serves as the index into the message arrays and as a wait flag. SetNextMessage sets it to Wait,
 * and a SerifWindow callback sets it back, which lets follow-up lines appear.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ライブ演出解説
/// </summary>
public class LiveTutorialManager : ControllerBase {
 
	/// <summary>
	/// Values double as indexes: First 0, SelectedNo 1, Last 2, SelectedNoBeforeStart 3; Wait only
	/// marks a pending SerifWindow callback.
	/// </summary>
	enum MessageType {
		First,
        SelectedNo,
        Last,
        SelectedNoBeforeStart,
        Wait,
    }

	enum VoiceType
    {
		WindowOpenFirst,
        FirstYes,
        FirstNo,
        FirstNoYes,
        WindowOpenLast,
        LastYes,

        Max,
    }

    // canvas
    [SerializeField]
    private Canvas
        CameraCanvas;

    // 灰色のバック
    [SerializeField]
    private Image
        GreyBack;

    [SerializeField]
    private YesNoDialog
        YesNoDialog;

    [SerializeField]
    private DescriptionDisp
        DescriptionDisp;

    [SerializeField]
    private SerifWindowController
        SerifWindow;

    // 現在のメッセージの種類
    private MessageType
        CurrentMessageType;

    // 各メッセージ文章
    private string[]
        CurrentMessages;

    private string[]
        CurrentWhisperSerifVoice;

    // 各顔パターン
    private int[]
        CurrentWhisperFaces;

    // 次ページのメッセージ
    private string[]
        CurrentNextPageMessages;

    // 次ページのボイス
    private string[]
        CurrentNextPageSerifVoices;

    // 次ページの顔パターン
    private int[]
        CurrentNextPageWhisperFaces;

    /// <summary>
    /// When set, a No answer first shows the branch line, and the flow then treats the answer as if
    /// the last line should follow.
    /// </summary>
    [SerializeField]
    private bool
        IsBranchForSelectedNo = false;

    [SerializeField]
    internal string
        BranchForSelectedNoWhisperSerif;

    [SerializeField]
    private int
        BranchForSelectedNoWhisperFaceType;

    [SerializeField]
    private string
        BranchForSelectedNoWhisperVoice;
    // ゲーム開始時のウェイトタイム
    private readonly float TutorialLastWaitTime = 1.5f;
    /// <summary>
    /// Delay passed to PlaySe for every voice.
    /// </summary>
    private readonly float VoiceWaitTime = 0.1f;


	// ボスチュートリアルの拡大率より言語が大きくなりすぎないように調整
	public readonly float DefaultPanelScale = 1.0f;


	//****************************************************************
	// 初期化
	//****************************************************************

    internal void Init( LiveTutorialResources liveTutorialResources, float scale )
    {
        // The canvas renders through the main camera.
        this.CameraCanvas.worldCamera = Camera.main;

        this.CurrentMessages = liveTutorialResources.WhisperSerif;
        this.CurrentWhisperSerifVoice = liveTutorialResources.WhisperSerifVoice;
        this.CurrentWhisperFaces = liveTutorialResources.WhisperFaceType;
        this.CurrentNextPageMessages = liveTutorialResources.WhisperNextPageSerifs;
        this.CurrentNextPageSerifVoices = liveTutorialResources.WhisperNextPageVoices;
        this.CurrentNextPageWhisperFaces = liveTutorialResources.WhisperNextPageFaceType;

        this.IsBranchForSelectedNo = liveTutorialResources.IsBranchForSelectedNo;
        this.BranchForSelectedNoWhisperFaceType = liveTutorialResources.BranchForSelectedNoWhisperFaceType;
        this.BranchForSelectedNoWhisperVoice = liveTutorialResources.BranchForSelectedNoWhisperVoice;
        this.BranchForSelectedNoWhisperSerif = liveTutorialResources.BranchForSelectedNoWhisperSerif;

        // DescriptionDisp gets the same resources, since CoDescriptionDisp indexes them later.
        this.DescriptionDisp.Init( liveTutorialResources );

        // メッセージリソースから最初のリソース。
        this.CurrentMessageType = MessageType.First;
        // 一時的にセリフを保持するフラグを立てる。
        this.SerifWindow.SetIsHoldSerif(true);

		// Scale is applied only when it differs from 1, through a SetCanvasBounds component that
		// must sit on this object.
		if (scale != DefaultPanelScale)
		{
			SetCanvasBounds csp = base.GetComponent<SetCanvasBounds>();
			csp.ApplyScale(new Vector3(scale, scale, 1.0f));
		}

	}

    // 最初からホワイトアウトまでのコルーチン
    internal IEnumerator CoStartTutorial()
    {
        this.CurrentMessageType = MessageType.First;

        SetActiveGreyBack(true);
        bool isNextPage = false;
        // Decides whether the First line has a follow-up page.
        this.SetNextMessageFlag( ref isNextPage, CurrentMessageType );
        
            
        // セリフの吹き出しと解説ボタンを出す
        SetYesNoWindowMessage ( CurrentMessages[(int)CurrentMessageType], 
                                CurrentWhisperFaces[(int)CurrentMessageType], 
                                isNextPage, 
                                CurrentWhisperSerifVoice[0] );
        this.YesNoDialog.SetActive(true);
        // While a follow-up is pending the Yes/No buttons stay hidden; the SerifWindow callback in
        // SetNextMessage shows them again.
        this.YesNoDialog.SetActiveYesNoButton(!isNextPage);

        // Runs alongside the loop below. With a follow-up it sets CurrentMessageType to Wait until
        // the balloon callback, then shows the follow-up line.
        StartCoroutine( SetNextMessage( isNextPage, CurrentMessageType, true, false ) );

        // 二択が選ばれるまでループ
        while (YesNoDialog.GetButtonResult() == YesNoStatus.None)
        {
            yield return null;
        }

        // ボス3-10Noボタンを押した時だけ文言を出し、Yesボタンのみ表示する。
        if ( YesNoDialog.GetButtonResult() == YesNoStatus.No && IsBranchForSelectedNo)
        {
            YesNoDialog.SetActive(true);
            SetYesNoWindowMessage(  BranchForSelectedNoWhisperSerif, 
                                    BranchForSelectedNoWhisperFaceType,
                                    false,
                                    BranchForSelectedNoWhisperVoice);

            // Yesを押すまで、待機
            while (YesNoDialog.GetButtonResult() == YesNoStatus.None)
            {
                yield return null;
            }

            // このとき、YesNoDialogはYesになるが、最終的に再度Noを選択し最初のチュートリアルを繰り返させるようにする。
            // NoはYesに、YesはNoに変更
            if (YesNoDialog.GetButtonResult() == YesNoStatus.Yes)
            {
                YesNoDialog.SetButtonResult(YesNoStatus.No);
            }
            else
            {
                YesNoDialog.SetButtonResult(YesNoStatus.Yes);
            }
        }

        // Closes the dialog, then allows 0.2 seconds for it to close before deactivating it.
        YesNoDialog.CloseDialog();

        // ウェイト。ダイアログが閉じきるまで待ってもらいます。
        yield return new WaitForSeconds(0.2f);
        YesNoDialog.SetActive(false);

		// Yesを選択した場合は解説を表示する
		bool isLiveSkip = false;
		if (YesNoDialog.GetButtonResult() == YesNoStatus.Yes)
		{
			isLiveSkip = true;
		}

		if (isLiveSkip)
		{
			// After Yes the last message is index 2.
			CurrentMessageType = MessageType.Last;

			// 解説の表示が終わるまで待機
			yield return new WaitForSeconds(0.2f);
			// Yielding the started coroutine suspends here until DescriptionDisp has closed.
			yield return StartCoroutine(DescriptionDisp.CoDescriptionDisp());

			// Voice index 4 is the one for the final window opening.
			PlaySe (CurrentWhisperSerifVoice[4], VoiceWaitTime);

			isNextPage = false;
			this.SetNextMessageFlag(ref isNextPage, CurrentMessageType);

			// 吹き出しを「ゲームスタートを押してください」に変更する
			YesNoDialog.SetTextMessage(CurrentMessages[(int)CurrentMessageType], (YesNoDialog.WhisperFacePattern)CurrentWhisperFaces[(int)CurrentMessageType]);
			// ballon
			SerifWindow.ChangeMessage(CurrentMessages[(int)CurrentMessageType], 0.0f, true, isNextPage);
			// Any follow-up for Last is shown with the No button hidden, leaving only start.
			StartCoroutine( SetNextMessage( isNextPage, CurrentMessageType, true, true ) );
			// ゲームスタートボタンのみ表示
			YesNoDialog.SetActiveNoButton(false);
			YesNoDialog.SetActive(true);
		}
		else
		{
			// With the branch enabled, a No here came from the inverted answer, so it shows Last
			// (index 2) instead of SelectedNo (index 1).
			if (IsBranchForSelectedNo)
			{
				CurrentMessageType = MessageType.Last;
			}
			else
			{
				CurrentMessageType = MessageType.SelectedNo;
			}

			// Voice index 2 is the one for choosing No.
			PlaySe (CurrentWhisperSerifVoice[2], VoiceWaitTime);

			// 吹き出しを「ゲームスタートを押してください」に変更する
			YesNoDialog.SetTextMessage(CurrentMessages[(int)CurrentMessageType], (YesNoDialog.WhisperFacePattern)CurrentWhisperFaces[(int)CurrentMessageType]);
			// ballon
			this.SetNextMessageFlag(ref isNextPage, CurrentMessageType);
			SerifWindow.ChangeMessage(CurrentMessages[(int)CurrentMessageType], 0.0f, true, isNextPage);
			// ゲームスタートボタンのみ表示
			YesNoDialog.SetActiveNoButton(false);
			YesNoDialog.SetActive(true);

            // 次のページがある時は、半端な状態で表示されていると気持ちが悪いので、YesNoボタンをだした後に、セリフを見えるようにしてあげる。
			if (isNextPage)
			{
				this.YesNoDialog.SetActiveYesNoButton(!isNextPage);
				this.SerifWindow.SetBossTutorialCallBack(() => 
				{
					this.CurrentMessageType = MessageType.SelectedNoBeforeStart;
				});

				while ( this.CurrentMessageType != MessageType.SelectedNoBeforeStart )
				{
					yield return null;
				}

				this.CurrentMessageType = MessageType.SelectedNoBeforeStart;
				this.SetYesNoWindowMessage(
					this.CurrentNextPageMessages[(int)CurrentMessageType],
					this.CurrentNextPageWhisperFaces[(int)CurrentMessageType],
					false,
					CurrentNextPageSerifVoices[(int)CurrentMessageType] );

				this.SerifWindow.ChangeMessage(
					this.CurrentNextPageMessages[(int)CurrentMessageType], 0.0f, true, false);
				// ゲームスタートボタンのみ表示
				this.YesNoDialog.SetActiveNoButton(false);
				this.YesNoDialog.SetActive(true);
			}
		}

		// 結果が出るまでループ
		while (YesNoDialog.GetButtonResult() == YesNoStatus.None)
        {
            yield return null;
        }

        YesNoDialog.CloseDialog();

        yield return new WaitForSeconds(.2f);
        YesNoDialog.SetActive(false);

        // 次のリクエストの為にホワイトアウトに入る
        SetActiveGreyBack(false);

        // Holds for 1.5 seconds before returning to the caller.
        yield return new WaitForSeconds(TutorialLastWaitTime);
    }

    // 遅延化する必要が無いもの
    internal void EndTutorial()
    {
        // Hides both objects at once, with no animation or wait.
        DescriptionDisp.gameObject.SetActive(false);
        gameObject.SetActive(false);
    }

    // 灰色のバックのアクティブ化
    internal void SetActiveGreyBack(bool isActive)
    {
        GreyBack.gameObject.SetActive(isActive);
    }

    // 吹き出しのメッセージのセット
    private void SetYesNoWindowMessage ( string serif, int faceType, bool isCursor, string voice )
    {
        // The same text goes to the dialog and the balloon; faceType is cast to the dialog's face
        // enum, so it must be a valid enum value.
        YesNoDialog.SetTextMessage(serif, (YesNoDialog.WhisperFacePattern)faceType);
        // ballon
        SerifWindow.ChangeMessage(serif, 0.0f, true, isCursor );

        // se
        PlaySe( voice, VoiceWaitTime );
	}


    // 次の吹き出しのメッセージのセット
    private IEnumerator SetNextMessage ( bool isNextPage, MessageType messageType, bool isSetYesNoBotton, bool isHideNoButton = false )
	{
		// Does nothing without a follow-up page.
		if (isNextPage)
		{
			CurrentMessageType = MessageType.Wait;
			// The callback restores messageType, which ends the wait, shows the buttons and clears
			// itself so it fires only once.
			SerifWindow.SetBossTutorialCallBack(() =>
			{
				this.CurrentMessageType = messageType;
				YesNoDialog.SetActiveYesNoButton(isSetYesNoBotton);
				this.SerifWindow.SetBossTutorialCallBack(null);
			});

			while (CurrentMessageType == MessageType.Wait)
			{
				yield return null;
			}

            // Shows the next-page entry for messageType without a cursor, since nothing follows
            // it.
            this.SetYesNoWindowMessage(
                this.CurrentNextPageMessages[ (int)messageType ],
				this.CurrentNextPageWhisperFaces[ (int)messageType ],
				false,
                this.CurrentNextPageSerifVoices[ (int)messageType ] );

			if (isHideNoButton)
			{
				this.YesNoDialog.SetActiveNoButton(false);
			}
		}
	}

    // 次の吹き出しを表示するかどうか判定を行う
    private void SetNextMessageFlag ( ref bool isNextPage, MessageType messageType )
    {
        // True only when the next-page array has a non-null, non-empty entry at the current type's
        // index; with a four-element array whose index 1 is empty, SelectedNo gets false.
        isNextPage = false;
        if (CurrentNextPageMessages != null && 
			0 < CurrentNextPageMessages.Length && 
			(int)CurrentMessageType < CurrentNextPageMessages.Length && 
			CurrentNextPageMessages[(int)CurrentMessageType] != null && 
			0 < CurrentNextPageMessages[(int)messageType].Length)
        {
            isNextPage = true;
        }
    }
}
