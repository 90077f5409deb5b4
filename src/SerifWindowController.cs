/*
 * Drives a dialogue window that types a line one character at a time, plays a sound per character,
 * and can offer Yes and No buttons with callbacks. OpenWindow sets the name, plays the open
 * animations and passes the text to ChangeMessage. ChangeMessage either shows the text at once or
 * stops any earlier reveal and starts CoSetTextMessage. While that coroutine runs, IsUpdate is
 * true and PressSerifWindowNextCursor only drops the per-character wait to zero. Once typing ends,
 * a press sets EndMessage, which callers poll through IsEndMessage. CloseWindow stores a callback
 * that EventTriggerCloseEnd runs once.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// セリフウインドウを制御するクラス
/// </summary>
public class SerifWindowController : ControllerBase
{
    [SerializeField]
    private Text TextMessage;  									// セリフ
    [SerializeField]
    private Text TextName;       								// 名前

    [SerializeField]
    private Image Window;     									// ウインドウ背景
    [SerializeField]
    private Image ImageNextCursor;   							// 次へ進むアイコンのイメージ
    [SerializeField]
    private GameObject ImageNextCursorObject;					// 次へ進むアイコンのオブジェクト

    [SerializeField]
    private Animator WindowAnim;     							// アニメーション

    [SerializeField]
    private GameObject YesButton = null;						// YESボタン
    [SerializeField]
    private GameObject NoButton = null;							// NOボタン
    [SerializeField]
    private Image YesImage = null;
    [SerializeField]
    private Image NoImage = null;
    [SerializeField]
    private Sprite SpriteReview = null;							// 「見直す」のpngファイル
    [SerializeField]
    private Sprite SpriteExit = null;							// 「終了」のpngファイル
    [SerializeField]
    private Sprite SpriteReadjustment = null;					// 「再調整する」のpngファイル
    [SerializeField]
    private Sprite SpriteFinish = null;							// 「おわる」のpngファイル

	/// <summary>
	/// Kept so ChangeMessage can stop a reveal that is still running before it starts the next one.
	/// </summary>
	private IEnumerator SetTextMessageCoroutine = null;			// セリフを設定しているコルーチンの参照
	/// <summary>
	/// Full text the coroutine reveals; it is empty when the text was shown at once.
	/// </summary>
	private string SerifString = string.Empty;					// セリフ
    /// <summary>
    /// Set true when the player advances past a finished line or presses Yes or No. Each
    /// ChangeMessage resets it.
    /// </summary>
    private bool EndMessage = false;							// セリフ終了フラグ
    /// <summary>
    /// Reset to OneCharacterWaitTime when each reveal starts. A skip sets it to 0; the loop then
    /// neither yields nor plays sounds, so the rest of the line appears in the same frame.
    /// </summary>
    private float CurrentOneCharacterWaitTime;					// 現在の一文字送りウエイト

    Action CallbackYes = null;
    Action CallbackNo = null;

    /// <summary>
    /// Seconds per character, so a 20-character line takes about one second plus any start delay.
    /// </summary>
    private readonly float OneCharacterWaitTime = 0.05f;		// 一文字送りウエイト
    private readonly float OneCharacterWaitTimeSkip = 0f;		// 一文字送りウエイト（スキップ時）
    /// <summary>
    /// A full-width space does not refresh the displayed text by itself. It only plays the middle
    /// sound and waits, and it appears with the next character's update.
    /// </summary>
    private readonly char UpperSpace = '\u3000';				// 全角スペース
    /// <summary>
    /// The not-yet-typed tail is wrapped in this rich-text color tag so it keeps its place in the
    /// layout while unseen, and line breaks do not shift as characters appear.
    /// </summary>
    private const string StartHiddenTag = "<color=#0000>";      // 色を見えないようにする（みえてないだけ）
    private const string EndHiddenTag = "</color>";             // 色を見えないようにする（みえてないだけ）

    /// <summary>
    /// ウインドウを開く/閉じる時間
    /// </summary>
    public static readonly float WindowOpenCloseTime = 0.3f;

    /// <summary>
    /// ウインドウを開く
    /// </summary>
    /// <param name="message">メッセージ</param>
    internal void OpenWindow(string message, string name, bool isSkipSerifWait = false)
    {
        // This overload leaves CallbackYes and CallbackNo as they are. Callbacks stored by an
        // earlier two-choice open therefore still make PressSerifWindowNextCursor ignore presses.
        SetTextName(name);
        gameObject.SetActive(true);
        WindowAnim.Play("Open");
        // Buttons are reactivated and made interactable on every open, because the Yes and No
        // handlers disable interaction and EventTriggerCloseEnd deactivates them.
        SetYesNoButtonActive(true);
        SetYesNoButtonInteractable(true);
        PlayYesNoButtonScaleAnimation("Open");

        if (this.ButtonClickSoundGroup != null)
        {
            this.ButtonClickSoundGroup.SetClickSoundsActive(true);
        }

        if (!isSkipSerifWait)
        {
            ChangeMessage(message, WindowOpenCloseTime);
        }
        else 
        {
            // A skipped wait shows the whole message at once with the cursor visible and starts no
            // coroutine.
            ChangeMessage(message, 0f, false, true, isSkipSerifWait);
        }
    }

    /// <summary>
    /// YesNoボタンのActive状態
    /// </summary>
    /// <param name="isActive"></param>
    internal void SetYesNoButtonActive(bool isActive)
    {
        if (YesButton != null)
        {
            YesButton.SetActive(isActive);
        }

        if (NoButton != null)
        {
            NoButton.SetActive(isActive);
        }
    }

    /// <summary>
    /// YesNoボタンのインタラクティブ状態
    /// </summary>
    /// <param name="isInteractable"></param>
    internal void SetYesNoButtonInteractable(bool isInteractable)
    {
        if (YesButton != null)
        {
            // Each assigned button object needs a Button component.
            YesButton.GetComponent<Button>().interactable = isInteractable;
        }

        if (NoButton != null)
        {
            NoButton.GetComponent<Button>().interactable = isInteractable;
        }
    }

    /// <summary>
    /// YesNoボタンのアニメーション状態
    /// </summary>
    /// <param name="state"></param>
    internal void PlayYesNoButtonScaleAnimation(string state)
    {
        if (YesButton != null)
        {
            Animator anim = YesButton.GetComponent<Animator>();
            // A button without an Animator is left alone.
            if (anim != null)
            {
                anim.Play(state);
            }
        }

        if (NoButton != null)
        {
            Animator anim = NoButton.GetComponent<Animator>();
            if (anim != null)
            {
                anim.Play(state);
            }
        }
    }

    /// <summary>
    /// ウインドウタイプ
    /// </summary>
    public enum WindowType
    {
        /// <summary>
        /// Normal keeps whatever Yes and No sprites the images currently hold. Tutorial and Timing
        /// replace them in OpenWindow.
        /// </summary>
        Normal,
        Tutorial,
        Timing
    }

    /// <summary>
    /// ウインドウを開く
    /// </summary>
    /// <param name="message">メッセージ</param>
    /// <param name="callbackYes">YESボタンを押したら呼ばれるコールバック</param>
    /// <param name="callbackNo">NOボタンを押したら呼ばれるコールバック</param>
    /// <param name="isConvStringToEscape">特殊文字をコントロールに変換するかのフラグ</param>
    internal void OpenWindow(WindowType windowType, string message, string name, Action callbackYes, Action callbackNo = null, bool isConvStringToEscape = false, bool isShowCursor = true, bool isSkipSerifWait = false)
    {
        SetTextName(name);
        gameObject.SetActive(true);
        WindowAnim.Play("Open");
        SetYesNoButtonActive(true);
        SetYesNoButtonInteractable(true);
        PlayYesNoButtonScaleAnimation("Open");

        if (this.ButtonClickSoundGroup != null)
        {
            this.ButtonClickSoundGroup.SetClickSoundsActive(true);
        }

        if (!isSkipSerifWait)
        {
            ChangeMessage(message, WindowOpenCloseTime, isConvStringToEscape, isShowCursor);
        }
        else
        {
            ChangeMessage(message, 0f, isConvStringToEscape, isShowCursor, isSkipSerifWait);
        }

        // Stored after the message starts; the press handlers read them later.
        CallbackYes = callbackYes;
        CallbackNo = callbackNo;

        if (windowType == WindowType.Tutorial)
        {
            YesImage.sprite = SpriteReview;
            // SetNativeSize resizes each image to its new sprite's pixel size.
            YesImage.SetNativeSize();
            NoImage.sprite = SpriteExit;
            NoImage.SetNativeSize();
        }

        if (windowType == WindowType.Timing)
        {
            YesImage.sprite = SpriteReadjustment;
            YesImage.SetNativeSize();
            NoImage.sprite = SpriteFinish;
            NoImage.SetNativeSize();
        }
       
        if (NoButton != null)
        {
            // NoButton must carry a UIButtonClickSound. Tutorial gets the OK sound, and every
            // other type gets the cancel sound.
            var clickSound = NoButton.GetComponent<UIButtonClickSound>();
            if (windowType == WindowType.Tutorial)
            {
                clickSound.SoundID = SoundDefine.SeNumber.Ok;
            }
            else
            {
                clickSound.SoundID = SoundDefine.SeNumber.Cancel;
            }
        }
    }

    /// <summary>
    /// セリフを変更する
    /// </summary>
    /// <param name="message">メッセージ</param>
    internal void ChangeMessage(string message, float waitTime = 0f, bool isConvStringToEscape = false, bool isShowCursor = true, bool isSkipSerifWait = false)
    {
        EndMessage = false;
        // Without a skip, this only stores the text in SerifString and clears the display for the
        // coroutine to fill.
        SetTextMessage(message, !isSkipSerifWait, isConvStringToEscape);

        if (SetTextMessageCoroutine != null)
        {
            StopCoroutine(SetTextMessageCoroutine);
            SetTextMessageCoroutine = null;
            // Cleared here because the stopped coroutine never reaches its own reset.
            IsUpdate = false;
        }

        if (!isSkipSerifWait)
        {
            SetTextMessageCoroutine = CoSetTextMessage(waitTime, isShowCursor);
            StartCoroutine(SetTextMessageCoroutine);
        }

        // The cursor is shown as soon as the line starts, and the coroutine sets it again when
        // typing ends.
        if (ImageNextCursor != null)
        {
            ImageNextCursor.gameObject.SetActive(isShowCursor);
        }

        if (ImageNextCursorObject != null)
        {
            ImageNextCursorObject.SetActive(isShowCursor);
        }
    }

    /// <summary>
    /// セリフが最後まで読んだか取得
    /// </summary>
    internal bool IsEndMessage()
    {
        return EndMessage;
    }

    // 閉じ終わった時に呼ばれるコールバック
    Action OnCloseEndCallback = null;

    /// <summary>
    /// ウインドウを閉じる
    /// </summary>
    internal void CloseWindow(Action closeCallback)
    {
        // Only the latest callback is kept, so a second CloseWindow before the close ends replaces
        // the first.
        OnCloseEndCallback = closeCallback;

        WindowAnim.Play("Close");
        PlayYesNoButtonScaleAnimation("Close");
        Debug.Log("-----CALL CLOSE-----");
    }

    /// <summary>
    /// セリフを設定する
    /// </summary>
    internal void SetTextMessage(string message, bool isUpdate, bool isConvStringToEscape = false)
    {
        if (isConvStringToEscape)
        {
            message = DescriptionDisp.ConvStringToEscape(message);
        }

        // false shows the text at once. true clears the display and leaves the text in SerifString
        // for CoSetTextMessage.
        if (isUpdate == false)
        {
            TextMessage.text = message;
            SerifString = string.Empty;
        }
        else
        {
            TextMessage.text = string.Empty;
            SerifString = message;
        }
    }

    /// <summary>
    /// セリフ
    /// </summary>
    /// <param name="waitTime">スタートまでの待ち時間</param>
    private IEnumerator CoSetTextMessage(float waitTime, bool isShowCursor = true)
	{
        // Set during the start delay too, so a press in that delay is not taken as an advance.
        IsUpdate = true;

		if ( waitTime > 0)
		{
			// 指定された待機
			yield return new WaitForSeconds(waitTime);
		}

        CurrentOneCharacterWaitTime = OneCharacterWaitTime;

		// 一文字ずつ表示する
		for ( int i = 0 ; i < SerifString.Length ; i++ )
		{
			int code = SerifString[i];
			string seName = string.Empty;

			if ( SerifString[i] != UpperSpace )
			{
                // まだ表示していない部分は不可視にしておく
                string aryText = string.Format("{0}{1}{2}{3}", SerifString.Substring(0, i), StartHiddenTag,
                                                                    SerifString.Substring(i, SerifString.Length - i), EndHiddenTag);
                // For "abc" at i = 1, this shows "a" followed by "bc" inside the hidden tag.
                this.TextMessage.text =  aryText;

				// Every character but the last plays the low sound and the last plays the high
				// one, so "abc" plays low, low, high.
				if ( i < SerifString.Length - 1)
				{
					seName = SoundDefine.SeNameSerifLow;
				}
				else
				{
					seName = SoundDefine.SeNameSerifHigh;
				}
			}
			else if ( SerifString[i] == '\n')
			{
				seName = SoundDefine.SeNameSerifMiddle;
			}
            else if (SerifString[i] == UpperSpace)
            {
                seName = SoundDefine.SeNameSerifMiddle;
            }
            // Sounds and waits happen only while the wait is above zero.
            if (string.IsNullOrEmpty(seName) == false && CurrentOneCharacterWaitTime > OneCharacterWaitTimeSkip)
			{
				Singleton<SoundManager>.Instance.PlaySeBySimple(seName);

				yield return new WaitForSeconds(CurrentOneCharacterWaitTime);
			}
		}

        // Replaces the tagged string with the plain text so no hidden tag remains.
        TextMessage.text = SerifString;

        if (ImageNextCursor != null)
        {
            ImageNextCursor.gameObject.SetActive(isShowCursor);
        }

        if (ImageNextCursorObject != null)
        {
            ImageNextCursorObject.SetActive(isShowCursor);
        }

        IsUpdate = false;

        // 終わったんでnull
        SetTextMessageCoroutine = null;

        yield break;
	}

    /// <summary>
    /// 待って閉じるコルーチン
    /// </summary>
    /// <param name="waitTime">待ち時間</param>
    internal IEnumerator CoCloseWait(float waitTime)
    {
        // Only deactivates the object after the wait. The caller must start this as a coroutine.
        if (waitTime > 0)
        {
            // 指定された待機
            yield return new WaitForSeconds(waitTime);
        }

        this.gameObject.SetActive(false);

        yield break;
    }

    /// <summary>
    /// 会話相手の名前を設定
    /// </summary>
    /// <param name="name">名前</param>
    internal void SetTextName(string name)
    {
        // 名前
        if (TextName != null)
        {
            TextName.text = name;
        }
    }
	
	/// <summary>
	/// 次を表示ボタンが押された
	/// </summary>
    public void PressSerifWindowNextCursor()
	{
        // A press during typing only speeds it up, so advancing takes a further press after typing
        // ends.
        if (IsUpdate)
        {
            CurrentOneCharacterWaitTime = OneCharacterWaitTimeSkip;
            return;
        }

        // Presses are ignored while the Yes button is shown, and also whenever either callback is
        // set, even if the buttons are hidden.
        if (YesButton != null && YesButton.activeSelf)
        {
            // 二択なのでボタン押してくれ
            return;
        }

        // ボタン押して欲しい場面なのでOKだいじょうぶ
        if (CallbackYes != null || CallbackNo != null)
        {
            return;
        }

        EndMessage = true;

        // 止められても困る
        if (ImageNextCursor != null)
        {
            ImageNextCursor.gameObject.SetActive(false);
        }

        // 止められても困る
        if (ImageNextCursorObject != null)
        {
            ImageNextCursorObject.SetActive(false);
        }

		// 次へ
        if (!IsHoldSerif)
        {
            // With IsHoldSerif set, the finished line stays on screen after advancing.
            TextMessage.text = string.Empty;
        }

        // チュートリアルでボスのアニメーションが始まる
        if (BossTutorialCallBack != null)
        {
            // Runs on every accepted advance, not just the first.
            BossTutorialCallBack();
        }
    }

    /// <summary>
    /// YesNoが押された
    /// </summary>
    private void PressYesNo()
    {
        // Zeroes the per-character wait so a reveal that is still running stops waiting.
        CurrentOneCharacterWaitTime = OneCharacterWaitTimeSkip;

        EndMessage = true;

        // 止められても困る
        if (ImageNextCursor != null)
        {
            ImageNextCursor.gameObject.SetActive(false);
        }

        // 止められても困る
        if (ImageNextCursorObject != null)
        {
            ImageNextCursorObject.SetActive(false);
        }

        // 消さないと残ってしまう（次がくるからってのもある）
        TextMessage.text = string.Empty;
    }

    /// <summary>
    /// Yesが押された
    /// </summary>
    public void OnPressYes()
    {
        // Ignored while more than one finger touches the screen.
        if (Input.touchCount > 1)
        {
            return;
        }

        PressYesNo();

        if (CallbackYes != null)
        {
            CallbackYes();
        }

        // Both buttons stay non-interactable until the next OpenWindow, which blocks repeated
        // presses.
        SetYesNoButtonInteractable(false);
    }
    /// <summary>
    /// Noが押された
    /// </summary>
	public void OnPressNo()
	{
        if (Input.touchCount > 1)
        {
            return;
        }

	    PressYesNo();

        if (CallbackNo != null)
		{
			CallbackNo();
		}

        SetYesNoButtonInteractable(false);
    }

    /// <summary>
    /// 閉じた後のイベント
    /// </summary>
    public void EventTriggerCloseEnd()
    {
        if (OnCloseEndCallback != null)
        {
            OnCloseEndCallback();
            // Cleared after the call, so one close runs its callback once.
            OnCloseEndCallback = null;
        }

        // Yes and No buttons are hidden after each close, whether or not a callback was stored.
        SetYesNoButtonActive(false);
    }


    [SerializeField]
    private UIButtonClickSoundGroup ButtonClickSoundGroup = null;//!<ボタンのクリック音をまとめて制御するクラス

    /// <summary>
    /// True from the start of CoSetTextMessage until it finishes or ChangeMessage stops it.
    /// </summary>
    private bool IsUpdate = false;
    private System.Action BossTutorialCallBack = null; // ボスチュートリアルで使うコールバック
    public void SetBossTutorialCallBack(System.Action bossTutorialCallBack)
    {
        this.BossTutorialCallBack = bossTutorialCallBack;
    }

    private bool IsHoldSerif = false; //!< 最後のセリフを残すかどうか
    public void SetIsHoldSerif(bool isHoldSerif)
    {
        this.IsHoldSerif = isHoldSerif;
    }
}
