/*
 * Shows the pause overlay and handles its resume, quit and visibility buttons. Init takes the two
 * callbacks, opens the window with a scale-and-fade curve and unlocks taps. Update then advances
 * the open and close timers every frame. Quitting, or resuming while no BGM plays, starts the
 * close animation; when it ends, the callback chosen by CurrentTapSelect runs and the object
 * deactivates. Resuming during BGM instead hides the window and runs a three-step countdown
 * coroutine that calls the resume callback itself. After the first resume or quit tap, further
 * taps are ignored until Init runs again.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;

/// <summary>
/// ポーズ画面
/// Initメソッドを最後に呼ぶと動作が始まります。
/// </summary>
public class PauseWindow : ControllerBase
{
    // カメラ
    [SerializeField]
    GameObject MainPauseCamera;

    // ポーズ画面
    [SerializeField]
    private GameObject Window;

    // 閉じるボタン
    [SerializeField]
    private UIButtonClickMotionPause ResumeButton;
    // タイトルに戻るボタン
    [SerializeField]
    private UIButtonClickMotionPause PlayEndButton;

    // ボタンを押した時に鳴らすオーディオクリップ
    [SerializeField]
    private AudioClip AudioClip;
    // ボタンを押した時に鳴らすオーディオソース
    [SerializeField]
    private AudioSource AudioSource;

    // シーンを切り替えるボタンのテキストイメージ
    [SerializeField]
    private Image PlayEndImageText1;
    // シーンを切り替えるボタンの説明テキストイメージ
    [SerializeField]
    private Image PlayEndImageText2;

    // 閉じるボタン処理実行コールバック
    Action ExecResumeCallBack;
    // シーンを切り替えるボタン処理実行コールバック
    Action ExecPlayEndCallBack;

    // 連打防止
    bool IsTapBun;

    // タップ時の選択用enum(ポーズ画面アニメーション終了後のコールバック処理用に使う)
    private TapSelect CurrentTapSelect = TapSelect.None;

    // ビジビリティーボタン
    enum ButtonVisibility
    {
        /// <summary>
        /// The int value of these names is what OnVisibilityChange receives as its index: OnOn is 0
        /// and OffOn is 1.
        /// </summary>
        OnOn,
        OffOn
    }
    [SerializeField]
    private GameObject ButtonOnOn;
    [SerializeField]
    private GameObject ButtonOnOff;
    [SerializeField]
    private GameObject ButtonOffOn;
    [SerializeField]
    private GameObject ButtonOffOff;

    /// <summary>
    /// Used as the starting image index, and the countdown shows images 3, 2 and 1, so
    /// CountDownImages needs at least four entries.
    /// </summary>
    readonly int CountDownMax = 3;
    [SerializeField]
    private Image[] CountDownImages;
    /// <summary>
    /// Every timer advances by this amount once per frame, so durations are counted in frames
    /// rather than seconds.
    /// </summary>
    float OneFrameValue = 1f / 30f;
    /// <summary>
    /// Over a countdown step of about 30 frames the image scale rises from 0.4 to about 0.98 and
    /// its alpha falls from 0.8 to about 0.22.
    /// </summary>
    readonly float CountDownScaleInit = 0.4f;
    readonly float CountDownScaleUp = 0.02f;
    readonly float CountDownAlphaInit = 0.8f;
    readonly float CountDownAlphaDown = 0.02f;

    [SerializeField]
    private AnimationCurve WindowOpenCurve;
    /// <summary>
    /// Any value of 1 or more means idle; 100 keeps both animations off until they are started.
    /// </summary>
    float WindowOpenTimer = 100f;
    float WindowCloseTimer = 100f;
    CanvasGroup CanvasGroup;

    private void Update()
    {
        // Runs whichever of the open and close animations is in progress; it stops once the object
        // is deactivated.
        UpdateWindow();
    }

    /// <summary>
    /// 初期化処理
    /// </summary>
    internal void Init(Action resumeCallBack, Action playEndCallBack, bool isFirstTutorial)
    {
        ExecResumeCallBack = resumeCallBack;
        ExecPlayEndCallBack = playEndCallBack;


        // The object is activated and InitCanvasGroup runs before StartWindowOpenCurve, because
        // UpdateWindow writes CanvasGroup.alpha on its first call.
        SetActive(true);
        Window.SetActive(true);
        InitCanvasGroup();
        StartWindowOpenCurve();

        // ボタン初期化
        SetVisibilityButtons();
        SetActiveClearCountDownImages();

        // 最初のチュートリアルでは、グレーアウトして押せなくする
        if (isFirstTutorial)
        {
            // The three-argument Color keeps alpha at 1, so the button stays visible. Disabling
            // the Button component stops clicks from reaching OnPlayEnd.
            Color alphaGrey = new Color(0.5f, 0.5f, 0.5f);
            PlayEndButton.gameObject.GetComponent<Image>().color = alphaGrey;
            PlayEndImageText1.color = alphaGrey;
            PlayEndImageText2.color = alphaGrey;
            PlayEndButton.gameObject.GetComponent<Button>().enabled = false;
        }

        // Only Init clears the tap lock that OnResume and OnPlayEnd set.
        IsTapBun = false;
    }

    /// <summary>
    /// ゲームオブジェクト設定
    /// </summary>
    internal void SetActive(bool isActive)
    {

        // カメラON/OFF
        if (MainPauseCamera != null)
        {
            MainPauseCamera.SetActive(isActive);
        }

        // 全体SetActive切り替え
        gameObject.SetActive(isActive);
    }

    /// <summary>
    /// ゲームオブジェクトのActive状態を取得
    /// </summary>
    /// <returns></returns>
    internal bool GetActive()
    {
        return gameObject.activeSelf;
    }

    public void OnResume()
    {
        if (IsTapBun)
        {
            return;
        }
        IsTapBun = true;

        CallOggSe();

        // With BGM playing, the countdown handles resuming itself; otherwise the close animation
        // does it by way of CurrentTapSelect.
        if (Singleton<SoundManager>.Instance.IsPlayBgm())
        {
            // カウントダウン開始
            StartCoroutine(CoResumeCountDown());
        }
        else
        {
            StartWindowClose();

            ResumeButton.StartTapCurve();
            // Read when the close animation finishes to decide which callback to run.
            CurrentTapSelect = TapSelect.Resume;
        }
    }

    // 音楽選択画面へのコールバック
    public void OnPlayEnd()
    {
        if (IsTapBun)
        {
            return;
        }
        IsTapBun = true;

        CallOggSe();


        StartWindowClose();

        PlayEndButton.StartTapCurve();
        CurrentTapSelect = TapSelect.PlayEnd;
    }

    /// <summary>
    /// ビジビリティーボタン表示設定
    /// </summary>
    private void SetVisibilityButtons()
    {
        // ButtonOnOn being null is taken to mean none of the four buttons are in use.
        if (ButtonOnOn != null)
        {
            bool isVisibility = Singleton<UserDataManager>.Instance.GetIsVisibilityMode();
            // With the mode on, OnOn and OffOff show; with it off, OnOff and OffOn show.
            ButtonOnOn.SetActive(isVisibility);
            ButtonOnOff.SetActive(!isVisibility);
            ButtonOffOn.SetActive(!isVisibility);
            ButtonOffOff.SetActive(isVisibility);
        }
    }
    /// <summary>
    /// ビジビリティーオンオフ入れ替え
    /// </summary>
    public void OnVisibilityChange(int index)
    {
        // Checks the tap lock but does not set it, so toggling stays possible until resume or quit
        // is tapped.
        if (IsTapBun)
        {
            return;
        }

        if (ButtonOnOn != null)
        {
            // オンオフ切り替え
            Singleton<UserDataManager>.Instance.SetIsVisibilityMode(!Singleton<UserDataManager>.Instance.GetIsVisibilityMode());
            SetVisibilityButtons();
            CallOggSe();

            // The tap curve plays on whichever visible button matches the index passed in by the
            // button.
            if (index == (int)ButtonVisibility.OffOn)
            {
                ButtonOffOn.GetComponent<UIButtonClickMotionPause>().StartTapCurve();
            }
            else
            {
                ButtonOnOn.GetComponent<UIButtonClickMotionPause>().StartTapCurve();
            }
        }
    }

    /// <summary>
    /// カウントダウン画像非表示
    /// </summary>
    private void SetActiveClearCountDownImages()
    {
        // Every countdown image starts hidden, so only the one the countdown activates is seen.
        for (int i = 0; i < CountDownImages.Length; i++)
        {
            CountDownImages[i].gameObject.SetActive(false);
        }
    }

    private IEnumerator CoResumeCountDown()
    {
        // Pauseウィンドウ非表示
        Window.SetActive(false);

        // The count steps 3, 2, 1; count-- hides the current image before the lower one is shown.
        int count = CountDownMax;
        CountDownImages[count].gameObject.SetActive(true);

        yield return CoWaitTime(count, 1f);
        CountDownImages[count--].gameObject.SetActive(false);

        CountDownImages[count].gameObject.SetActive(true);
        yield return CoWaitTime(count, 1f);
        CountDownImages[count--].gameObject.SetActive(false);

        CountDownImages[count].gameObject.SetActive(true);
        yield return CoWaitTime(count, 1f);

        // On this path CurrentTapSelect is not used: the resume callback runs here, before the
        // last image is hidden and the object is deactivated.
        if (ExecResumeCallBack != null)
        {
            ExecResumeCallBack();
        }

        CountDownImages[count].gameObject.SetActive(false);

        SetActive(false);

        CallOggSe();
    }

    /// <summary>
    /// A 1-second wait lasts about 30 frames because it subtracts a fixed step per frame.
    /// </summary>
    private IEnumerator CoWaitTime(int count, float waitTimer)
    {
        float scale = CountDownScaleInit;
        float alpha = CountDownAlphaInit;

        while (waitTimer > 0f)
        {
            // The scale and alpha are applied before the frame yields, so the first frame shows
            // 0.4 and 0.8.
            waitTimer -= OneFrameValue;

            SetScale(CountDownImages[count].gameObject, scale);
            SetImageAlpha(CountDownImages[count], alpha);
            yield return null;
            scale += CountDownScaleUp;
            alpha -= CountDownAlphaDown;
        }
    }

    private void CallOggSe()
    {
    }

    private void StartWindowOpenCurve()
    {
        // Calling UpdateWindow at once means the first drawn frame is already at curve time 0.1.
        WindowOpenTimer = 0f;
        UpdateWindow();
    }

    private void UpdateWindow()
    {
        if (WindowOpenTimer < 1f)
        {
            // A step of 0.1 per frame finishes opening in 10 frames; the clamp makes the last
            // value exactly 1.
            WindowOpenTimer += OneFrameValue * 3f;
            if (WindowOpenTimer >= 1f)
            {
                WindowOpenTimer = 1f;
            }

            float value = WindowOpenCurve.Evaluate(WindowOpenTimer);
            SetScale(Window, value);
            CanvasGroup.alpha = value;
        }

        if (WindowCloseTimer < 1f)
        {
            // A step of 1/6 per frame finishes closing in 6 frames.
            WindowCloseTimer += OneFrameValue * 5f;
            if (WindowCloseTimer >= 1f)
            {
                WindowCloseTimer = 1f;

                // Only the tap choice recorded by OnResume or OnPlayEnd picks the callback; None
                // just logs a warning.
                if (CurrentTapSelect == TapSelect.Resume)
                {
                    if (ExecResumeCallBack != null)
                    {
                        ExecResumeCallBack();
                    }
                }
                else if (CurrentTapSelect == TapSelect.PlayEnd)
                {
                    if (ExecPlayEndCallBack != null)
                    {
                        ExecPlayEndCallBack();
                    }
                }
                else
                {
                    Debug.LogWarning("Invalid CurrentTapSelect = " + CurrentTapSelect.ToString());
                }

                // Deactivating stops Update, so the timers stay at 1 until Init or a new close
                // resets them.
                SetActive(false);
            }

            var value = 1f - WindowCloseTimer;
            CanvasGroup.alpha = value;
            // As alpha fades to 0, the scale shrinks from about 1.47 on the first close frame to
            // 1.3.
            SetScale(Window, 1.3f + (value * 0.2f));
        }
    }

    private void InitCanvasGroup()
    {
        // The CanvasGroup may be absent; the close animation then never starts.
        CanvasGroup = gameObject.GetComponent<CanvasGroup>();
        if (CanvasGroup != null)
        {
            CanvasGroup.alpha = 1f;
        }
        // Cancels any close still pending from an earlier opening, so it cannot fire a callback on
        // reopen.
        WindowCloseTimer = 100f;
    }

    void StartWindowClose()
    {
        // Without a CanvasGroup the close animation never starts, so neither callback runs and the
        // window stays active.
        if (CanvasGroup != null)
        {
            WindowCloseTimer = 0f;
            UpdateWindow();
        }
    }

    enum TapSelect
    {
        None,
        Resume,
        PlayEnd
    }
}
