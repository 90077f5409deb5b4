/*
 * Runs the title screen as a state machine that Update advances once per frame: Wait, then
 * MasterData, then MELMEZOInit, then FadeInWait, then AnimationWait, then None. OnStart and
 * RestartScene set IsReadyScene so the Wait step can begin; master data loading, link-status
 * setup, the fade and the logo animation each report back through fields that Update polls. Taps
 * on the screen, the link button and the support button all pass through IsTapBan, which reads the
 * shared flags IsScreenOn, CanTap and the two dialog-open flags. A screen tap leads through
 * CoStartDownloadOrSaveData and CoStartSaveData to a save-slot dialog, then to CoChangeSceneHome.
 * That coroutine picks the next scene from the saved tutorial progress.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// タイトルシーンクラス.
/// </summary>
public class TitleController : UseSceneBase
{
    /// <summary>
    /// セーブデータ選択パネル.
    /// </summary>
    [SerializeField]
    private TitleSaveDataController SaveDataController;

    /// <summary>
    /// フェードスクリーン.
    /// </summary>
    [SerializeField]
    private FadeScreen FadeController;

    /// <summary>
    /// 黒パネル.
    /// </summary>
    [SerializeField]
    private GameObject BlackPanel;

    /// <summary>
    /// タイトルロゴアニメーションコンポーネント.
    /// </summary>
    [SerializeField]
    private Animator TitleLogoAnim;

    /// <summary>
    /// 画面タップ用ボタン.
    /// </summary>
    [SerializeField]
    private Button ScreenButton;

    /// <summary>
    /// valdera　idボタン.
    /// </summary>
    [SerializeField]
    private GameObject Level5IDButton;

    /// <summary>
    /// valdera　idボタン.
    /// </summary>
    [SerializeField]
    private GameObject Level5IDLogo;

    /// <summary>
    /// オート演奏テキストコンポーネント.
    /// </summary>
    [SerializeField]
    private Text TextAutoPerfect;

    /// <summary>
    /// チュートリアルスキップテキストコンポーネント.
    /// </summary>
    [SerializeField]
    private Text TextTutorialSkip;

    /// <summary>
    /// 各グロボタン用デバッグUIリスト.
    /// </summary>
    [SerializeField]
    private GameObject[] DebugButtons;

    /// <summary>
    /// Only RestartScene writes this text in this class, and it clears it to empty.
    /// </summary>
    [SerializeField]
    private Text ServerText;

    /// <summary>
    /// タイトルアニメーション用オブジェクトのリスト.
    /// </summary>
    [SerializeField]
    private List<GameObject> AnimationList = new List<GameObject>();

    /// <summary>
    /// レベル5boidボタンアニメーション用オブジェクトのリスト.
    /// </summary>
    [SerializeField]
    private List<GameObject> Level5IDStatusList = new List<GameObject>();

    /// <summary>
    /// 画面タップが有効であるかどうかのフラグ.
    /// </summary>
    private bool IsScreenOn;

    /// <summary>
    /// フェードスクリーンがアクティブであるかどうかのフラグ.
    /// </summary>
    private bool IsActiveFadeScreen;

    /// <summary>
    /// アニメーションが終了したかどうかのフラグ.
    /// </summary>
    private bool IsAnimationEnd;

    /// <summary>
    /// L5IDの初期化が終了したかどうかのフラグ.
    /// </summary>
    private bool IsInitMELMEZO;

    /// <summary>
    /// 初回起動かどうかのフラグ.
    /// </summary>
    private bool IsFirst;

    /// <summary>
    /// 現在の状態.
    /// </summary>
    private State CurrentState;

    /// <summary>
    /// Webビューコントローラー.
    /// </summary>
    private WebViewController WebController;

    /// <summary>
    /// valdera　idボタン押下状態.
    /// </summary>
    private bool IsOpenLevel5IDLinkDialog;

    /// <summary>
    /// サポートダイアログ押下状態.
    /// </summary>
    private bool IsOpenSupportDialog;

    /// <summary>
    /// サポートダイアログが事項されているかどうかのフラグ.
    /// </summary>
    private bool CurrentEnableSupportDialog;

    /// <summary>
    /// アプリケーション終了で問い合わせが動作しているかどうかのフラグ.
    /// </summary>
    private bool IsActiveApplicationQuitDialog;

    /// <summary>
    /// バージョン表示用テキスト.
    /// </summary>
    [SerializeField]
    private Text VersionText;

    /// <summary>
    /// バージョンのファイルパス.
    /// </summary>
    private const string VersionFile = "Version/VersionValue";

    /// <summary>
    /// Level5ボタンのアニメーションオブジェクト番号.
    /// </summary>
    private const int Level5ButtonAnimationObjIndex = 4;

    /// <summary>
    /// セーブデータの数.
    /// </summary>
    private const int SaveTypeCount = 3;

    /// <summary>
    /// ダイアログのソートオーダー加算数.
    /// </summary>
    private readonly int SortingOrderAddNumber = 10;

    /// <summary>
    /// タイトルアニメーション終了時間(再生時間 * 0-1).
    /// </summary>
    private readonly float TitleAnimatorEndTime = 0.5f;

    /// <summary>
    /// バージョン状態.
    /// </summary>
    private enum VersionType
    {
        /// <summary>
        /// Index 0 of the comma-separated version file read by SetVersionCode.
        /// </summary>
        Code, /// コード状態.
        /// <summary>
        /// Index 1 of the comma-separated version file read by SetVersionCode.
        /// </summary>
        Date, /// 日付状態.
    }

    /// <summary>
    /// 状態リストです.
    /// </summary>
    private enum State
    {
        /// <summary>
        /// Final state: Update stops advancing the title sequence once AnimationWait finishes.
        /// </summary>
        None, /// 無し

        /// <summary>
        /// Set by OnStart; Update leaves it only once the scene fade is finished and IsReadyScene
        /// is true.
        /// </summary>
        Wait, // 待機
        /// <summary>
        /// Waits for GameManager.IsGetMasterDataEnd, which CoStartMasterDataDownload drives.
        /// </summary>
        MasterData, // マスター情報

        /// <summary>
        /// Waits for IsInitMELMEZO, which InitLevel5IDButton sets on every path it takes.
        /// </summary>
        MELMEZOInit, // valdera id初期化
        /// <summary>
        /// Waits for FadeScreenFinish to clear IsActiveFadeScreen after FadeIn.
        /// </summary>
        FadeInWait, // フェードイン

        /// <summary>
        /// Waits for CoStartAnimationEnd to set IsAnimationEnd.
        /// </summary>
        AnimationWait, // アニメーション待ち

        AssetDownload, // アセットダウンロード
    }

    /// <summary>
    /// タップが有効かどうかのフラグ.
    /// </summary>
    private bool CanTap = true;

    /// <summary>
    /// シーン復帰用コルーチン.
    /// </summary>
    /// <returns>コルーチン.</returns>
    public override IEnumerator RestartScene()
    {
        // Polls once per frame, since yield return 0 resumes on the next frame, until GameManager
        // finishes initializing.
        while (!Singleton<GameManager>.Instance.IsInitialized)
        {
            yield return 0;
        }

        CreateSoundSource();
        ServerText.text = string.Empty;
        VersionText.text = string.Empty;

        // Converts the stored 0-100 volume to the 0-1 range with float division, so a value of 80
        // becomes 0.8.
        Singleton<SoundManager>.Instance.SetBgmVolume(GameManager.InitialBgmVolume / 100f);
        Singleton<SoundManager>.Instance.SetSeVolume(GameManager.InitialSeVolume / 100f);
        // Update's Wait case also requires this flag before the title sequence starts.
        IsReadyScene = true;
    }

    /// <summary>
    /// 開始コルーチン.
    /// </summary>
    /// <returns>コルーチン.</returns>
    protected override IEnumerator OnStart()
    {
        while (!Singleton<GameManager>.Instance.IsInitialized)
        {
            yield return 0;
        }

        // Evaluated once before the loop, so only the network state is re-checked on each pass.
        bool isLink = this.IsMELMEZOLink();

        // Without a connection and without an existing link, the error dialog is shown again after
        // each close until a connection appears; a linked player can continue offline.
        while (!Singleton<GameManager>.Instance.IsNetworkConnection() && !isLink)
        {
            yield return Singleton<GameManager>.Instance.MELMEZOErrorDialog(0);
        }

        // Setting Wait only after the connection check keeps Update's state machine idle until
        // this point.
        CurrentState = State.Wait;

        IsReadyScene = true;
    }

    /// <summary>
    /// L5IDと連動しているかどうかをチェックする.
    /// </summary>
    /// <returns>L5IDと連動していたらtrueが返ります.</returns>
    private bool IsMELMEZOLink()
    {
        string udkey = UserSaveData.GetMelmezoUdkey();
        string resource = string.Empty;            // リソースバージョン番号

        resource = UserSaveData.GetString(UserSaveData.SaveNumber.CurrentAndroidRcClientVersion, string.Empty, GameDataManager.SaveType.Number1);

        // True only when both the udkey and the saved resource version from save slot Number1 are
        // non-empty.
        return !string.IsNullOrEmpty(udkey) && !string.IsNullOrEmpty(resource);
    }

    /// <summary>
    /// アップデートコルーチン.
    /// </summary>
    /// <returns>コルーチン.</returns>
    private void Update()
    {
        // The back key is ignored during a scene change, while the save-slot dialog is up, while
        // taps are banned, or while a quit dialog is already showing.
        if (cTouchUtil.IsBackKeyDown() && !Singleton<GameSceneManager>.Instance.IsChangingScene && !SaveDataController.IsAliveDialog() && !this.IsTapBan() && !IsActiveApplicationQuitDialog)
        {
            // An open web view keeps the back key from opening the quit dialog.
            if (this.WebController == null || !this.WebController.IsUse())
            {
                if (Singleton<ScriptManager>.Instance.IsFinished())
                {
                    this.PlaySe(SoundDefine.SeNumber.Cancel);
                    // Set before the dialog opens so the check above blocks a second quit dialog;
                    // only the cancel button clears it again.
                    IsActiveApplicationQuitDialog = true;
                    DialogController dialog = null;
                    // The variable is declared first so both button lambdas can capture it and
                    // close the same dialog.
                    dialog = DialogController.StartDialog(
                        "ゲームを終了します。\nよろしいですか？", () =>
                        {
                            dialog.CloseDialog();
                            Application.Quit();
                        },
                        () =>
                        {
                            dialog.CloseDialog();
                            IsActiveApplicationQuitDialog = false;
                        });
                }
            }
        }

        // Each case waits for one condition and then moves to the next state, so each step starts
        // only once per title sequence.
        switch (CurrentState)
        {
            case State.None:
                break;

            case State.Wait:
                if (Singleton<GameSceneManager>.Instance.IsFadeFinished() && IsReadyScene)
                {
                    // While IsScreenOn is true IsTapBan reports a ban, so taps stay blocked for
                    // the whole intro until AnimationWait ends.
                    IsScreenOn = true;

                    // Starts a zero-length FadeOut so the screen begins faded before FadeIn runs
                    // in the MELMEZOInit step.
                    this.FadeInit();
                    this.SetActiveAnimation(false);
                    StartBgm(SoundDefine.BgmNameTitle);
                    // Started without waiting; the MasterData case detects completion through
                    // GameManager.IsGetMasterDataEnd.
                    StartCoroutine(CoStartMasterDataDownload());
                    // Runs before the next state is entered, so the save-data cleanup happens
                    // before any save slot can be picked.
                    this.DelectNotSelectYoukaiSaveData();
                    CurrentState = State.MasterData;
                }

                break;

            case State.MasterData:
                if (Singleton<GameManager>.Instance.IsGetMasterDataEnd)
                {
                    // Started without waiting; the coroutine sets IsInitMELMEZO, which the next
                    // state polls.
                    StartCoroutine(this.InitLevel5IDButton());
                    CurrentState = State.MELMEZOInit;
                }

                break;

            case State.MELMEZOInit:
                if (IsInitMELMEZO)
                {
                    BlackPanel.SetActive(false);

                    // FadeIn sets IsActiveFadeScreen, and the fade's completion callback clears
                    // it, which the FadeInWait case detects through IsFadeEnd.
                    this.FadeIn();
                    CurrentState = State.FadeInWait;
                }

                break;

            case State.FadeInWait:
                if (this.IsFadeEnd())
                {
                    this.PlaySe(SoundDefine.SeNumber.TitleCall);
                    this.SetActiveAnimation(true);
                    // The coroutine clears IsAnimationEnd first and sets it when the logo reaches
                    // its end point or the frame limit runs out.
                    StartCoroutine(CoStartAnimationEnd());
                    CurrentState = State.AnimationWait;
                }

                break;

            case State.AnimationWait:
                if (IsAnimationEnd)
                {
                    // Clearing IsScreenOn is what lets IsTapBan allow taps again once the intro is
                    // over.
                    IsScreenOn = false;
                    this.DisableLevel5IDStatusList();
                    CurrentState = State.None;
                }

                break;
        }
    }

    /// <summary>
    /// 破棄時に呼ばれる.
    /// </summary>
    private void OnDestroy()
    {
        Screen.sleepTimeout = SleepTimeout.SystemSetting;
    }

    /// <summary>
    /// レベル5IDのステータスを更新するメソッド.
    /// </summary>
    /// <param name="code">ステータス指定の値.</param>
    private void SetActiveLevel5IDButton(int code)
    {
        // Code 0 activates status entry 0 and hides the logo, leaving the other entries and the
        // button components as they were.
        if (code == 0)
        {
            Level5IDStatusList[0].SetActive(true);
            Level5IDLogo.SetActive(false);
            return;
        }

        // Returns early when the requested entry is already showing, so repeated status updates
        // with the same code do nothing. The code must be a valid index into Level5IDStatusList.
        if (Level5IDStatusList[code].activeSelf)
        {
            return;
        }

        // Only one status entry stays active: all are hidden before the requested one is shown.
        for (int i = 0; i < Level5IDStatusList.Count; ++i)
        {
            Level5IDStatusList[i].SetActive(false);
        }

        Level5IDStatusList[code].SetActive(true);
        Level5IDLogo.SetActive(true);

        // Re-enables the link button's Button and UIButtonClickMotion, which SetScreenOn turns
        // off.
        Button button = this.Level5IDButton.GetComponent<Button>();
        button.enabled = true;

        UIButtonClickMotion buttonMotion = this.Level5IDButton.GetComponent<UIButtonClickMotion>();
        buttonMotion.enabled = true;
    }

    /// <summary>
    /// 各ボタンを、使用できるようにする.
    /// </summary>
    private void SetScreenOn()
    {
        // IsScreenOn true makes IsTapBan report a ban, so further taps are blocked while a tap is
        // being handled; SetScreenOff undoes both changes.
        IsScreenOn = true;

        Button button = this.Level5IDButton.GetComponent<Button>();
        button.enabled = false;

        UIButtonClickMotion buttonMotion = this.Level5IDButton.GetComponent<UIButtonClickMotion>();
        buttonMotion.enabled = false;
    }

    /// <summary>
    /// 各ボタンを、使用できなくする.
    /// </summary>
    private void SetScreenOff()
    {
        // Reverses SetScreenOn: taps are allowed again and the link button's click components are
        // switched back on.
        IsScreenOn = false;

        Button button = this.Level5IDButton.GetComponent<Button>();
        button.enabled = true;

        UIButtonClickMotion buttonMotion = this.Level5IDButton.GetComponent<UIButtonClickMotion>();
        buttonMotion.enabled = true;
    }

    #region フェード

    /// <summary>
    /// フェードイン用初期化.
    /// </summary>
    public void FadeInit()
    {
        this.IsActiveFadeScreen = true;
        // Marks a fade as running before starting it, so IsFadeEnd stays false until
        // FadeScreenFinish runs.
        this.FadeController.FadeOut(0.0f, this.FadeScreenFinish);
    }

    /// <summary>
    /// フェードイン.
    /// </summary>
    public void FadeIn()
    {
        this.IsActiveFadeScreen = true;
        // Uses FadeScreen.FadeTime as the duration; FadeScreenFinish clears the running flag when
        // it ends.
        this.FadeController.FadeIn(FadeScreen.FadeTime, this.FadeScreenFinish);
    }

    /// <summary>
    /// フェードアウト.
    /// </summary>
    public void FadeOut()
    {
        this.IsActiveFadeScreen = true;
        this.FadeController.FadeOut(FadeScreen.FadeTime, this.FadeScreenFinish);
    }

    /// <summary>
    /// フェード終了を判定する.
    /// </summary>
    /// <returns>フェード終了したらtrueが返ります.</returns>
    public bool IsFadeEnd()
    {
        // True once the completion callback of the last FadeInit, FadeIn or FadeOut has run.
        return !this.IsActiveFadeScreen;
    }

    /// <summary>
    /// フェード終了時に呼ばれる.
    /// </summary>
    private void FadeScreenFinish()
    {
        // Passed as the completion callback of every fade here; this is the only place
        // IsActiveFadeScreen is set back to false.
        this.IsActiveFadeScreen = false;
    }

    #endregion

    /// <summary>
    /// アニメーションをアクティブにするメソッド.
    /// </summary>
    private void SetActiveAnimation(bool isActive)
    {
        // Toggles every object in AnimationList; the entry at Level5ButtonAnimationObjIndex (4) is
        // also passed to GameManager.HideLevel5IDObj.
        for (int i = 0; i < AnimationList.Count; ++i)
        {
            AnimationList[i].SetActive(isActive);

            // レベル５アイコンのアニメーションを非表示にする
            if (i == Level5ButtonAnimationObjIndex)
            {
                // Called only when the list has at least five entries, because the index check
                // only matches at i == 4.
                Singleton<GameManager>.Instance.HideLevel5IDObj(AnimationList[i], isActive);
            }
        }
    }

    private void DisableLevel5IDStatusList()
    {
    }

    /// <summary>
    /// タイトルアニメを終了するのを待つコルーチン.
    /// </summary>
    /// <returns>コルーチン.</returns>
    private IEnumerator CoStartAnimationEnd()
    {
        // Cleared at the start so Update's AnimationWait case cannot see a result left over from
        // an earlier run.
        this.IsAnimationEnd = false;
        bool loop = true;

        // The limit counts frames, not seconds: 1800 frames is 30 seconds at 60 frames per second
        // but 60 seconds at 30.
        int loopEndCount = 30 * 60; // 30秒到達時にループ処理終了
        {
            while (loop)
            {
                AnimatorStateInfo currentAnimeState = TitleLogoAnim.GetCurrentAnimatorStateInfo(0);
                // Only the state with this full path on layer 0 ends the wait early; other states
                // just use up the frame limit.
                if (currentAnimeState.nameHash == Animator.StringToHash("Base Layer.Title_logo"))
                {
                    // normalizedTime 0.5 is halfway through the clip's first pass; values at 1.0
                    // and above count completed loops.
                    if (currentAnimeState.normalizedTime >= TitleAnimatorEndTime)
                    {
                        loop = false;
                    }
                }

                // Whichever comes first, the logo reaching 0.5 or the counter reaching 0, ends the
                // loop.
                if (--loopEndCount <= 0)
                {
                    loop = false;
                }

                yield return 0;
            }
        }

        this.IsAnimationEnd = true;
    }

    /// <summary>
    /// 画面タップ時に呼ばれる.
    /// </summary>
    public void OnScreen()
    {
        Debug.Log("OnScreen 1");
        // A ban covers the intro, loading, missing master data, multitouch and open link or
        // support dialogs.
        if (this.IsTapBan())
        {
            Debug.Log("OnScreen 3");
            return;
        }

        Debug.Log("OnScreen 2");

        if (this.SaveDataController.IsAliveDialog())
        {
            return;
        }

        // Blocks further taps and disables the link button before any async step starts; the
        // cancel paths and the link dialog's close callback call SetScreenOff to undo this.
        this.SetScreenOn();
        this.PlaySe(SoundDefine.SeNumber.Ok);

        // リソースバージョンチェック
        if (Singleton<GameManager>.Instance.CheckAgreementVersion())
        {
            // When the version check passes, the save-slot flow starts directly.
            StartCoroutine(CoStartDownloadOrSaveData());
        }
        else
        {
            Level5IDLinkController controller = null;
            // Otherwise the link dialog is shown first, and the save-slot flow does not start from
            // this tap.
            controller = Level5IDLinkController.StartDialog(
                false,
                false,
                () =>
                {
                    // CoGetTerminalAccount runs the callback during StartCoroutine's first step,
                    // so this runs right away once the dialog's first button fires.
                    StartCoroutine(CoGetTerminalAccount(() =>
                    {
                        // Closing with SetScreenOff as the callback gives taps back to the player
                        // once the dialog is gone.
                        controller.CloseDialog(this.SetScreenOff);

                        // The link status is requested only for a linked account, and its result
                        // picks which status entry SetActiveLevel5IDButton shows.
                        if (MelmeZo.IsLinkedAccount())
                        {
                            StartCoroutine(Level5IDLinkController.SetMELMEZOStatus(
                            (int statusCode) =>
                            {
                                this.SetActiveLevel5IDButton(statusCode);
                            }));
                        }
                    }));
                },
                null);
        }
    }

    /// <summary>
    /// レベル５アイコンを押したときに呼ばれる.
    /// </summary>
    public void OnLevel5ID()
    {
        if (this.IsTapBan())
        {
            return;
        }

        // 連動用ダイアログ表示中は操作無しにする.
        if (IsOpenLevel5IDLinkDialog)
        {
            return;
        }

        // Set before any dialog opens so a second tap returns at the check above; every exit path
        // below clears it again.
        IsOpenLevel5IDLinkDialog = true;

        IsScreenOn = false;
        this.PlaySe(SoundDefine.SeNumber.Ok);

        // A saved link flag that is not zero skips the dialogs and opens the account page through
        // Level5IDLinkController.OpenL5IDURL.
        if (UserSaveData.GetInt(UserSaveData.SaveNumber.IsMELMEZOLink, 0, GameDataManager.SaveType.Number1) != 0)
        {
            Level5IDLinkController.OpenL5IDURL();
            IsOpenLevel5IDLinkDialog = false;
            return;
        }

        // The coroutine clears IsOpenLevel5IDLinkDialog when its dialogs finish.
        StartCoroutine(this.RunOpenLevel5IdDialog());
    }

    /// <summary>
    /// レベル5ID開始コルーチン.
    /// </summary>
    /// <returns>コルーチン.</returns>
    private IEnumerator RunOpenLevel5IdDialog()
    {
        // isLoop ends the wait for the explanation dialog, and isClose records whether its close
        // button was used instead of the continue button.
        bool isLoop = true;
        bool isClose = false;

        Level5IDLinkController controller = null;

        controller = Level5IDLinkController.ExplanationStartDialog();

        // The first callback continues to the link dialog; the second marks the dialog as closed
        // and ends the flow.
        StartCoroutine(controller.InitExplanation(
            "連動・機種変について",
            "VALDERA IDに連動することで\nセーブデータをアップロードすることができます。\n\nアップロードしたセーブデータはLEVEL5 IDに\n連動した他端末でダウンロードすることができます。\n\n登録や連動はゲームを進めた後でも\n行うことができます。",
            () =>
            {
                isLoop = false;
            },
            () =>
            {
                isClose = true;
                isLoop = false;
            }));

        // Polls once per frame until one of the two explanation callbacks clears isLoop.
        while (isLoop)
        {
            yield return 0;
        }

        // Closing the explanation dialog ends the flow without opening the link dialog.
        if (isClose)
        {
            IsOpenLevel5IDLinkDialog = false;
            yield break;
        }

        controller = null;
        // The first argument is true here, while the tap path in OnScreen passes false.
        controller = Level5IDLinkController.StartDialog(
            true,
            false,
            () =>
            {
                // Closed with SetScreenOff as the callback so taps work again after the dialog is
                // gone.
                controller.CloseDialog(this.SetScreenOff);

                // Without a network connection the status is not requested and the flow just ends.
                if (!Singleton<GameManager>.Instance.IsNetworkConnection())
                {
                    IsOpenLevel5IDLinkDialog = false;
                    return;
                }

                // The status request runs on its own; the open flag below is cleared without
                // waiting for it.
                if (MelmeZo.IsLinkedAccount())
                {
                    StartCoroutine(Level5IDLinkController.SetMELMEZOStatus(
                    (int statusCode) =>
                    {
                        this.SetActiveLevel5IDButton(statusCode);
                    }));
                }

                IsOpenLevel5IDLinkDialog = false;
            },
            null);
    }

    /// <summary>
    /// サポートボタン押下時に呼ばれる.
    /// </summary>
    public void OnSupport()
    {
        if (this.IsTapBan())
        {
            return;
        }

        // サポートダイアログ操作中の操作禁止
        if (IsOpenSupportDialog)
        {
            return;
        }

        // IsOpenSupportDialog bans taps in IsTapBan, and CurrentEnableSupportDialog is what
        // IsEnableSupportDialog reports.
        IsOpenSupportDialog = true;
        CurrentEnableSupportDialog = true;

        DialogController dialog = null;
        // The callbacks are taken in order: re-download, cache clear, cloud upload, cloud
        // download, official page, how-to, help, close; each one clears the two flags.
        dialog = DialogController.StartDialog(
                    DialogController.Title.Support,
                    "サポート",
                    () =>
                    {
                        // Cleared while the confirmation sub-dialog is up; StartDeleteCache's
                        // cancel sets it back to true, StartDownloadAgain's cancel does not.
                        CurrentEnableSupportDialog = false;

                        // The support dialog stays open until the sub-dialog is confirmed; its
                        // callback then closes the support dialog with OnScreen as the close
                        // callback.
                        this.StartDownloadAgain(() =>
                        {
                            dialog.CloseDialog(this.OnScreen);
                            IsOpenSupportDialog = false;
                        });
                    },
                    () =>
                    {
                        CurrentEnableSupportDialog = false;

                        this.StartDeleteCache(() =>
                        {
                            dialog.CloseDialog(this.OnScreen);
                            IsOpenSupportDialog = false;
                        });
                    },
                    () =>
                    {
                        // The upload coroutine ends by calling OnSupport, which reopens this menu.
                        StartCoroutine(this.StartCloudUpload());
                        dialog.CloseDialog();
                        IsOpenSupportDialog = false;
                        CurrentEnableSupportDialog = false;
                    },
                    () =>
                    {
                        StartCoroutine(this.StartCloudDownload());
                        dialog.CloseDialog();
                        IsOpenSupportDialog = false;
                        CurrentEnableSupportDialog = false;
                    },
                    () =>
                    {
                        this.StartOfficialPage();
                        dialog.CloseDialog();
                        IsOpenSupportDialog = false;
                        CurrentEnableSupportDialog = false;
                    },
                    () =>
                    {
                        this.StartHowTo();
                        dialog.CloseDialog();
                        IsOpenSupportDialog = false;
                        CurrentEnableSupportDialog = false;
                    },
                    () =>
                    {
                        this.StartHelp();
                        dialog.CloseDialog();
                        IsOpenSupportDialog = false;
                        CurrentEnableSupportDialog = false;
                    },
                    () =>
                    {
                        // Plain close: only the dialog and the two flags are reset.
                        dialog.CloseDialog();
                        IsOpenSupportDialog = false;
                        CurrentEnableSupportDialog = false;
                    },
                    this);
    }

    /// <summary>
    /// サポートダイアログが有効かどうか.
    /// </summary>
    /// <returns>サポートダイアログが有効ならTrue.</returns>
    internal bool IsEnableSupportDialog()
    {
        // False while one of the re-download or cache-clear confirmation dialogs is open, and
        // false again once the menu is closed.
        return CurrentEnableSupportDialog;
    }

    /// <summary>
    /// 全データ再取得を開始する.
    /// </summary>
    /// <param name="callback">コールバック処理.</param>
    private void StartDownloadAgain(Action callback)
    {
        DialogController dialog = null;
        // Confirmation dialog; only the OK button deletes the downloaded data and then runs the
        // callback.
        dialog = DialogController.StartDialog(
            DialogController.Title.DownloadAgain,
            "全データ再取得",
            "全てのゲームデータを再ダウンロードしますか？",
            "全データ再取得を実行しても\n<color=red>プレイデータは消えません。</color>",
            "<color=red>強制終了や進行不可など正常にプレイが\nできなくなった場合におためしください。</color>",
            () =>
            {
                // ダウンロードリセット
                Singleton<GameManager>.Instance.DeleteDownloadData();

                dialog.CloseDialog();

                // A null callback is allowed; the dialog still closes.
                if (callback != null)
                {
                    callback();
                }
            },
            () =>
            {
                dialog.CloseDialog();
            },
            false);
        // Adds SortingOrderAddNumber (10) to the dialog's sorting order while the support dialog
        // is still open.
        dialog.AddSortingOrder(this.SortingOrderAddNumber);
    }

    /// <summary>
    /// キャッシュ削除を開始する.
    /// </summary>
    /// <param name="callback">コールバック処理.</param>
    private void StartDeleteCache(Action callback)
    {
        DialogController dialog = null;
        // Same flow as StartDownloadAgain, but OK clears the cache and cancel marks the support
        // dialog as active again.
        dialog = DialogController.StartDialog(
            DialogController.Title.DownloadAgain,
            "キャッシュクリア",
            "アプリ内のキャッシュを削除しますか？",
            "キャッシュを削除しても\n<color=red>プレイデータは消えません。</color>",
            string.Empty,
            () =>
            {
                // The cache is removed before the dialog closes and the callback runs.
                this.DeleteCache();
                dialog.CloseDialog();

                if (callback != null)
                {
                    callback();
                }
            },
            () =>
            {
                CurrentEnableSupportDialog = true;
                dialog.CloseDialog();
            },
            true);
        // Adds SortingOrderAddNumber (10) to the dialog's sorting order while the support dialog
        // is still open.
        dialog.AddSortingOrder(this.SortingOrderAddNumber);
    }

    /// <summary>
    /// キャッシュを削除する.
    /// </summary>
    private void DeleteCache()
    {
        try
        {
            // Only subfolders of the temporary cache path are deleted, each one recursively; files
            // lying directly in that folder are kept.
            DirectoryInfo di = new DirectoryInfo(Application.temporaryCachePath);
            foreach (DirectoryInfo folder in di.GetDirectories())
            {
                // A folder whose full path contains /Library/Caches/Snapshots is skipped.
                if (!folder.FullName.Contains("/Library/Caches/Snapshots"))
                {
                    folder.Delete(true);
                }
            }
        }
        catch (IOException)
        {
            // An IOException stops the loop, so folders after the failing one stay in place; other
            // exception types are not caught here.
            Debug.LogError("Cache内削除できないファイルを検出した.");
        }
    }

    /// <summary>
    /// 公式ページを開始する.
    /// </summary>
    private void StartOfficialPage()
    {
        string url = "http://www.official-site.example/title/";
        Application.OpenURL(url);
    }

    /// <summary>
    /// あそびかただを開始するコルーチン.
    /// </summary>
    private void StartHowTo()
    {
        string url = string.Empty;

        // The loading overlay begins before the web data is prepared and ends inside the callback,
        // once the web view dialog is opened.
        Singleton<Loading>.Instance.Begin();
        Singleton<GameManager>.Instance.CreateWebViewData(() =>
        {
            // Builds a file URL under persistentDataPath, so the HTML must already exist there
            // when CreateWebViewData calls back.
            url = "file://" + Application.persistentDataPath + "/Android/Html/howto/howto.html";

            // The controller is kept so Update does not open the quit dialog on the back key while
            // the web view is in use; the close callback clears it.
            this.WebController = WebViewController.StartDialog(url, "あそびかた", false, () =>
            {
                this.WebController = null;
            });

            Singleton<Loading>.Instance.End();
        });
    }

    /// <summary>
    /// ヘルプを開始するコルーチン.
    /// </summary>
    private void StartHelp()
    {
        string url = string.Empty;

        Singleton<Loading>.Instance.Begin();
        Singleton<GameManager>.Instance.CreateWebViewData(() =>
        {
            string basePath = "file://" + Application.persistentDataPath;
            string path = string.Empty;

            // IsNotJudgeVersion picks help.html; otherwise help_off.html is shown.
            if (Singleton<GameManager>.Instance.IsNotJudgeVersion())
            {
                path = "Html/help/help.html";
            }
            else
            {
                path = "Html/help/help_off.html";
            }

            // Both help pages sit under the same Android folder of persistentDataPath as the
            // how-to page.
            url = basePath + "/Android/" + path;

            this.WebController = WebViewController.StartDialog(url, "ヘルプ", false, () =>
            {
                this.WebController = null;
            });

            Singleton<Loading>.Instance.End();
        });
    }

    /// <summary>
    /// クラウドのアップロードを開始する.
    /// </summary>
    /// <returns>コルーチン.</returns>
    private IEnumerator StartCloudUpload()
    {
        bool isUpload = false;
        bool isLoop = true;

        // CanTap false bans taps in IsTapBan for the whole upload flow; each exit point sets it
        // back to true.
        CanTap = false;

        // Passing IsLoginEnd lets CoMELMEZOLink skip logging in again when a login has already
        // finished.
        yield return StartCoroutine(CoMELMEZOLink(Singleton<GameManager>.Instance.IsLoginEnd));

        string udkey = Singleton<GameManager>.Instance.GetUdkey();
        // Without a udkey nothing can be uploaded, so the flow ends after allowing taps again.
        if (string.IsNullOrEmpty(udkey))
        {
            Debug.LogError("udkeyが存在していません");
            CanTap = true;
            yield break;
        }

        List<AccountUser> accountUserList = Singleton<AccountDataManager>.Instance.GetAccountUserList();
        bool isAccountUserDataValid = false;

        // A null list counts as no data; otherwise one valid account user is enough, because the
        // results are combined with OR.
        if (accountUserList != null)
        {
            for (int i = 0; i < accountUserList.Count; i++)
            {
                // For example, with results false, true, false the flag ends as true.
                isAccountUserDataValid |= accountUserList[i].IsValid();
            }
        }

        DialogController controller = null;
        // With valid data the player confirms the overwrite; otherwise a one-button notice is
        // shown and nothing is uploaded.
        if (isAccountUserDataValid)
        {
            controller = DialogController.StartDialog(
                " セーブデータをアップロードします。\nサーバーにあるセーブデータは\n上書きされます。よろしいですか？", () =>
                {
                    isUpload = true;
                    isLoop = false;
                    controller.CloseDialog();
                }, () =>
                {
                    isLoop = false;
                    controller.CloseDialog();
                });
        }
        else
        {
            controller = DialogController.StartDialog(
                "セーブデータが存在しないため\nアップロードできませんでした。", () =>
                {
                    isLoop = false;
                    controller.CloseDialog();
                }, true);
        }

        // Polls each frame until a dialog button clears isLoop; isUpload records whether OK was
        // chosen.
        while (isLoop)
        {
            yield return null;
        }

        // isLoop is set again so the second wait below holds until the result dialog is closed.
        if (isUpload)
        {
            isLoop = true;
            string uploadText = SaveData.Uploading();
            // An empty upload text shows the no-data notice instead of contacting the server.
            if (string.IsNullOrEmpty(uploadText))
            {
                controller = DialogController.StartDialog(
                    "セーブデータが存在しないため\nアップロードできませんでした。", () =>
                    {
                        isLoop = false;
                        controller.CloseDialog();
                    }, true);
            }
            else
            {
                // The completion callback opens the result dialog, whose button clears isLoop for
                // the wait below.
                yield return StartCoroutine(Singleton<GameDataManager>.Instance.UploadMELMEZOCloud(udkey, uploadText, (int error) =>
                {
                    controller = DialogController.StartDialog(
                     "セーブデータをアップロードしました。", () =>
                     {
                         isLoop = false;
                         controller.CloseDialog();
                     }, true);
                }));
            }
        }

        // When no upload was chosen, isLoop is already false and this loop ends at once.
        while (isLoop)
        {
            yield return null;
        }

        // Taps are allowed again and the support menu reopens, because the menu was closed when
        // this flow began.
        CanTap = true;
        this.OnSupport();
    }

    /// <summary>
    /// クラウドからのダウンロードを開始する.
    /// </summary>
    /// <returns>コルーチン.</returns>
    private IEnumerator StartCloudDownload()
    {
        // CanTap false bans taps for the whole download flow.
        CanTap = false;

        // The udkey is read before CoMELMEZOLink runs, so a sign-up done there does not change the
        // key used below.
        string udkey = Singleton<GameManager>.Instance.GetUdkey();

        bool isDownload = false;
        bool isLoop = true;
        bool isTitleBack = false;
        DateTime time = new DateTime();

        // No argument is passed, so a login is attempted unless CoMELMEZOLink's sign-up marks this
        // as a first run.
        yield return StartCoroutine(CoMELMEZOLink());

        //// Timezoneの置き換え
        string dataStr = string.Empty;
        bool success = false;
        yield return StartCoroutine(Singleton<GameDataManager>.Instance.DownloadMELMEZOCloud(
            udkey,
            (string json, bool isSuccess) =>
            {
                // An empty last-modified value leaves success false, so the flow ends just after
                // this call with taps allowed again.
                string lastModified = MelmeZo.GetCloudSaveLastModified();
                if (string.IsNullOrEmpty(lastModified))
                {
                    return;
                }

                dataStr = json;
                // The parsed time is shifted by the local offset below before it is shown.
                time = DateTime.Parse(lastModified);
                success = isSuccess;
            }));

        if (!success)
        {
            this.CanTap = true;
            yield break;
        }

        DialogController controller = null;
        TimeZone zone = TimeZone.CurrentTimeZone;
        // The device's UTC offset at the current moment is added to the parsed time; for example
        // 03:00 with a +09:00 offset is shown as 12:00.
        TimeSpan offset = zone.GetUtcOffset(DateTime.Now);
        DateTime jst = time + offset;

        // An empty string or the literal text null both count as no save data on the server.
        if (!string.IsNullOrEmpty(dataStr) && dataStr != "null")
        {
            controller = DialogController.StartDialog(
                jst.ToString("yyyy/MM/dd HH:mm:ss") + "の\nセーブデータをダウンロードします。\n現在プレイ中データは削除されます。\nよろしいですか？", () =>
                {
                    isDownload = true;
                    isLoop = false;
                    controller.CloseDialog();
                }, () =>
                {
                    isLoop = false;
                    controller.CloseDialog();
                });
        }
        else
        {
            controller = DialogController.StartDialog(
                 "サーバーにセーブデータが存在しないため\nダウンロードできませんでした。", () =>
                 {
                     isLoop = false;
                     controller.CloseDialog();
                 }, true);
        }

        // Polls until the player answers; isDownload records OK.
        while (isLoop)
        {
            yield return null;
        }

        if (isDownload)
        {
            isLoop = true;

            // Applies the downloaded data, then shows a notice whose button sets isTitleBack.
            SaveData.Downloading(dataStr);

            controller = DialogController.StartDialog(
                "セーブデータをダウンロードしました。\nタイトルに戻ります", () =>
                {
                    isLoop = false;
                    isTitleBack = true;
                    controller.CloseDialog();
                }, true);
        }

        // Holds until the completion notice is closed; if no download was chosen, isLoop is
        // already false.
        while (isLoop)
        {
            yield return null;
        }

        this.CanTap = true;

        // After a successful download the support menu is not reopened.
        if (!isTitleBack)
        {
            this.OnSupport();
        }
    }

    /// <summary>
    /// サーバー情報ボタン押下時に呼ばれる.
    /// </summary>
    public void OnServerInfo()
    {
    }

    /// <summary>
    /// タイトル画面内のタップが有効か判定する.
    /// </summary>
    /// <returns>タップ無効ならtrueが返ります.</returns>
    public bool IsTapBan()
    {
        // More than one active touch counts as a ban.
        bool isMultitouch = Input.touchCount > 1;

        // Any one condition bans taps: IsScreenOn, scene loading, master data not yet loaded,
        // CanTap false, multitouch, or an open link or support dialog.
        if (this.IsScreenOn || Singleton<GameSceneManager>.Instance.IsLoading() ||
            !Singleton<GameManager>.Instance.IsGetMasterDataEnd || !this.CanTap ||
            isMultitouch || this.IsOpenLevel5IDLinkDialog || this.IsOpenSupportDialog)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// マスターデータダウンロード処理.
    /// </summary>
    /// <returns>コルーチン.</returns>
    private IEnumerator CoStartMasterDataDownload()
    {
        // When master data is already loaded, the coroutine does nothing and the loading overlay
        // is never shown.
        if (!Singleton<GameManager>.Instance.IsGetMasterDataEnd)
        {
            Singleton<Loading>.Instance.Begin();
            // The download runs as its own coroutine, and this one polls the shared end flag each
            // frame.
            StartCoroutine(Singleton<GameManager>.Instance.StartGetMasterData());

            while (!Singleton<GameManager>.Instance.IsGetMasterDataEnd)
            {
                yield return 0;
            }

            // One extra frame passes before the loading overlay ends.
            yield return 0;
            Singleton<Loading>.Instance.End();
        }
    }

    /// <summary>
    /// ダウンロードまたはセーブデータ開始処理.
    /// </summary>
    /// <returns>コルーチン.</returns>
    private IEnumerator CoStartDownloadOrSaveData()
    {
        // The overlay ends one frame later, while CoStartSaveData keeps running on its own.
        Singleton<Loading>.Instance.Begin();

        if (Singleton<GameManager>.Instance.IsGetMasterDataEnd)
        {
            // The save flow starts only when master data is loaded; otherwise the tap does nothing
            // beyond the overlay.
            StartCoroutine(CoStartSaveData());
        }

        yield return 0;
        Singleton<Loading>.Instance.End();
    }

    /// <summary>
    /// セーブデータ開始処理.
    /// </summary>
    /// <returns>コルーチン.</returns>
    private IEnumerator CoStartSaveData()
    {
        // The TextNumber atlas must finish initializing before any save-slot dialog opens.
        Singleton<AtlasDataManager>.Instance.Init(AtlasDataManager.Category.TextNumber);

        while (!Singleton<AtlasDataManager>.Instance.IsInitEnd(AtlasDataManager.Category.TextNumber))
        {
            yield return 0;
        }

        // Sets IsFirst, which the branches below read, and signs up or logs in as needed.
        yield return StartCoroutine(CoMELMEZOLink());

        bool loop = false;
        bool isCancel = false;
        // A linked account with an account selection first gets a dialog whose cancel button ends
        // the flow.
        if (MelmeZo.IsLinkedAccount() && Singleton<AccountDataManager>.Instance.IsLevel5IDAccountSelect())
        {
            Level5IDLinkController controller = null;
            loop = true;
            // Both buttons clear loop only in the close callback, so the wait below lasts until
            // the dialog is fully closed.
            controller = Level5IDLinkController.StartDialog(false, true, () =>
            {
                controller.CloseDialog(() => { loop = false; });
            }, () =>
            {
                controller.CloseDialog(() =>
                {
                    loop = false;
                    isCancel = true;
                });
            });
        }

        while (loop)
        {
            yield return 0;
        }

        // Cancelling gives taps back through SetScreenOff and shows no save-slot dialog.
        if (isCancel)
        {
            this.SetScreenOff();
            yield break;
        }

        List<AccountUser> accountUsers = Singleton<AccountDataManager>.Instance.GetAccountUserList();

        // Existing account users on a run that is not a first run open the load dialog; the first
        // user's user_youkai decides which kind.
        if (accountUsers != null && accountUsers.Count > 0 && !IsFirst)
        {
            // With user_youkai present the dialog is a load dialog that can be cancelled; without
            // it, the slot dialog has no cancel and the slot starts as a first run.
            if (accountUsers[0].user_youkai != null)
            {
                this.SaveDataController.StartDialog("ロード", (int saveNo) =>
                {
                    StartCoroutine(CoChangeSceneHome(saveNo));
                }, () =>
                {
                    this.SaveDataController.CloseDialog();
                    this.SetScreenOff();
                });
            }
            else
            {
                // An empty title, no cancel callback and the extra true open the dialog for a new
                // game; CoChangeSceneHome then skips closing it.
                this.SaveDataController.StartDialog(string.Empty, (int saveNo) =>
                {
                    StartCoroutine(CoChangeSceneHome(saveNo, true));
                }, null, true);
            }
        }
        else if (MelmeZo.IsLinkedAccount())
        {
            // A linked account with no usable account users still gets the load dialog that can be
            // cancelled.
            this.SaveDataController.StartDialog("ロード", (int saveNo) =>
            {
                StartCoroutine(CoChangeSceneHome(saveNo));
            }, () =>
            {
                this.SaveDataController.CloseDialog();
                this.SetScreenOff();
            });
        }
        else
        {
            // Every other case, such as a first run, opens the new-game slot dialog.
            this.SaveDataController.StartDialog(string.Empty, (int saveNo) =>
            {
                StartCoroutine(CoChangeSceneHome(saveNo, true));
            }, null, true);
        }
    }

    /// <summary>
    /// ホームシーンへ移っていくコルーチン.
    /// </summary>
    /// <param name="saveNo">セーブデータ番号.</param>
    /// <param name="isFirst">初回起動状態.</param>
    /// <returns>コルーチン.</returns>
    private IEnumerator CoChangeSceneHome(int saveNo, bool isFirst = false)
    {
        // A first run skips closing the save dialog here.
        if (!isFirst)
        {
            this.SaveDataController.CloseDialog();
        }

        // The chosen slot is loaded before the next scene is worked out.
        yield return StartCoroutine(Singleton<GameManager>.Instance.StartContinueGame(saveNo));

        GameSceneName nextSceneName = GameSceneName.Home;
        SceneDeliveryData deliveryData = null;

        // When a title scenario plays, its end is awaited and the next scene stays Home with a
        // forced black background.
        bool isPlayed = Singleton<ScriptManager>.Instance.CheckScriptStart(GameSceneName.Title);
        bool isForceBgInvisible = false;

        if (isPlayed)
        {
            // シナリオが再生されたならAtomSourceを作成
            Singleton<SoundManager>.Instance.CreateAtomSource();

            // シナリオ再生終了を待つ
            while (Singleton<ScriptManager>.Instance.IsFinished() == false)
            {
                yield return null;
            }

            // シナリオ終了後黒背景化
            isForceBgInvisible = true;
        }
        else
        {
            UserTutorial tutorial = Singleton<UserDataManager>.Instance.GetUserTutorial();
            // Tutorial routing applies only while TutorialEnd has not run; otherwise the next
            // scene stays Home.
            if (!tutorial.GetIsExecuted(TutorialID.TutorialEnd))
            {
                // Both Init and RythmHome must be done before any other scene is chosen.
                if (tutorial.GetIsExecuted(TutorialID.Init) &&
                    tutorial.GetIsExecuted(TutorialID.RythmHome))
                {
                    // Neither a first rhythm win nor PlayRhythm done: resume in MusicSelect in
                    // Rhythm mode, using the saved music, difficulty and sort.
                    if ((tutorial.GetIsExecuted(TutorialID.FirstPlayRhythmWinHome) ||
                        tutorial.GetIsExecuted(TutorialID.PlayRhythm)) == false)
                    {
                        nextSceneName = GameSceneName.MusicSelect;
                        Singleton<GameManager>.Instance.SetMusicMode(GameManager.MusicMode.Rhythm);

                        deliveryData = new MusicSelectDelivery()
                        {
                            DeliveryType = MusicSelectDelivery.Type.Rhythm,

                            StageId = 0,
                            MusicId = Singleton<UserDataManager>.Instance.GetCurrentMusicNo(),
                            Difficulty = Singleton<UserDataManager>.Instance.GetCurrentDifficulty(),
                            SortNumber = Singleton<UserDataManager>.Instance.GetCurrentMusicSort(),
                            YoukaiAppealActivations = null // 引き継がない
                        };
                    }
                    else if (tutorial.GetIsExecuted(TutorialID.PlayRhythm) == false ||
                             (tutorial.GetIsExecuted(TutorialID.LiveHome) &&
                             tutorial.GetIsExecuted(TutorialID.SelectLiveBattle) &&
                             tutorial.GetIsExecuted(TutorialID.PlayLiveBattle)))
                    {
                        // 何もしない
                    }
                    else
                    {
                        // Reached when PlayRhythm is done but at least one of LiveHome,
                        // SelectLiveBattle or PlayLiveBattle is not; the player is sent to
                        // StageSelect in LiveBattle mode.
                        nextSceneName = GameSceneName.StageSelect;
                        Singleton<GameManager>.Instance.SetMusicMode(GameManager.MusicMode.LiveBattle);

                        // ステージが解禁されているかどうか（つまり妖怪ガシャを引いている人かどうか）
                        bool isStageOpened = false;
                        List<UserStage> stageList = Singleton<UserDataManager>.Instance.GetUserStageList();
                        // Only the first stage in the list is checked; state 1 counts as opened
                        // and becomes the current stage.
                        if (stageList.Count > 0)
                        {
                            isStageOpened = stageList[0].state == 1;
                            if (isStageOpened)
                            {
                                Singleton<UserDataManager>.Instance.SetCurrentStageID(stageList[0].stage_id);
                            }
                        }

                        // ステージが解禁されていなければチュートリアルをやり直してやる
                        if (!isStageOpened)
                        {
                            // With no opened stage, these three steps are marked as not executed
                            // so the tutorial flow runs them again.
                            tutorial.SetIsExecuted(TutorialID.PlayRhythm, false);
                            tutorial.SetIsExecuted(TutorialID.LiveHome, false);
                            tutorial.SetIsExecuted(TutorialID.SelectLiveBattle, false);
                        }
                    }
                }
            }
        }

        // The next scene is Home unless a tutorial branch above changed it, and deliveryData is
        // set only in the MusicSelect branch.
        Singleton<GameSceneManager>.Instance.ChangeScene(nextSceneName, deliveryData, false, true, true, false, isForceBgInvisible);
    }

    /// <summary>
    /// クラウドをアップするか開始するダイアログ時に呼ばれるコルーチン.
    /// </summary>
    /// <param name="callback">コールバック処理.</param>
    /// <returns>コルーチン.</returns>
    private IEnumerator CoGetTerminalAccount(Action callback)
    {
        // StartCoroutine runs the body up to its first yield right away, so the callback runs
        // synchronously inside the StartCoroutine call.
        if (callback != null)
        {
            callback();
        }

        yield break;
    }

    /// <summary>
    /// レベル5IDのステータスを更新するコルーチン.
    /// </summary>
    /// <returns>コルーチン.</returns>
    private IEnumerator InitLevel5IDButton()
    {
        // Offline, the button uses the status saved on disk; a link flag other than 1 leaves
        // status 0.
        if (!Singleton<GameManager>.Instance.IsNetworkConnection())
        {
            int defaltStatus = 0;
            if (UserSaveData.GetInt(UserSaveData.SaveNumber.IsMELMEZOLink, 0, GameDataManager.SaveType.Number1) == 1)
            {
                defaltStatus = UserSaveData.GetInt(UserSaveData.SaveNumber.CurrentMELMEZOStatus, 0, GameDataManager.SaveType.Number1);
            }

            SetActiveLevel5IDButton(defaltStatus);
            this.IsInitMELMEZO = true;
            yield break;
        }

        // With no udkey, the status is not fetched and initialization ends here.
        if (string.IsNullOrEmpty(UserSaveData.GetMelmezoUdkey()))
        {
            this.IsInitMELMEZO = true;
            yield break;
        }

        // Online with a udkey, a link flag of 1 requests the live status; any other value shows
        // status 0.
        if (UserSaveData.GetInt(UserSaveData.SaveNumber.IsMELMEZOLink, 0, GameDataManager.SaveType.Number1) == 1)
        {
            // The request is not awaited, so IsInitMELMEZO below becomes true before the status
            // arrives.
            StartCoroutine(Level5IDLinkController.SetMELMEZOStatus((int statusCode) =>
            {
                SetActiveLevel5IDButton(statusCode);
            }));
        }
        else
        {
            SetActiveLevel5IDButton(0);
        }

        this.IsInitMELMEZO = true;
    }

    private IEnumerator CoMELMEZOLink(bool isLoginEnd = false)
    {
        // Reset on every call; only a fresh sign-up can set it back to true.
        this.IsFirst = false;

        // A saved AccountID of 0 in slot Number1 means no account yet, so sign-up runs first.
        if (UserSaveData.GetInt(UserSaveData.SaveNumber.AccountID, 0, GameDataManager.SaveType.Number1) == 0)
        {
            yield return Singleton<GameManager>.Instance.RunAccountSignUp();

            // After sign-up, a link flag of 0 marks the run as first, which later picks the
            // new-game save dialog.
            this.IsFirst = UserSaveData.GetInt(UserSaveData.SaveNumber.IsMELMEZOLink, 0, GameDataManager.SaveType.Number1) == 0 ? true : false;
        }

        // Login is skipped on a first run, and also when the caller reports a login already
        // finished.
        if (!this.IsFirst && !isLoginEnd)
        {
            yield return StartCoroutine(Singleton<GameManager>.Instance.StartLogin());
        }
    }

    /// <summary>
    /// versionテキストにバージョン文字列を表示する.
    /// </summary>
    private void SetVersionCode()
    {
        // Loads the text resource at VersionFile, Version/VersionValue.
        TextAsset scriptData = Resources.Load<TextAsset>(VersionFile);
        string versionValue = scriptData.text;

        // The text is split on commas; VersionType gives the indexes, 0 for the code and 1 for the
        // date.
        string[] split = versionValue.Split(new char[] { ',' });
        string codeVersion = string.Empty;
        string dateVersion = string.Empty;

        // With fewer than two fields the version text is left as it is.
        if (split.Length > 1)
        {
            codeVersion = split[(int)VersionType.Code];
            dateVersion = split[(int)VersionType.Date];

            VersionText.text = "Version:" + codeVersion + " , " + dateVersion;
        }
    }

    /// <summary>
    /// チュートリアル未端スキップ対応で未選択の妖怪はセーブデータを削除する.
    /// </summary>
    private void DelectNotSelectYoukaiSaveData()
    {
        // Loops over the save slots 0 to SaveTypeCount - 1 by casting the index to
        // GameDataManager.SaveType, so SaveTypeCount must match those slot values.
        for (int i = 0; i < SaveTypeCount; i++)
        {
            // チュートリアルデータ
            // チュートリアルがオフでもチュートリアルデータは作成される.
            UserTutorial mainTutorial = UserSaveData.GetUserTutorial(UserSaveData.SaveNumber.UserTutorial, (GameDataManager.SaveType)i);

            // チュートリアルデータが無かったら抜ける
            if (mainTutorial == null)
            {
                continue;
            }

            // A slot whose RythmHome tutorial step has run is kept; every other slot that has
            // tutorial data is reset.
            bool CheckRythmHome = mainTutorial.GetIsExecuted(TutorialID.RythmHome);
            Debug.Log("ホーム画面のチュートリアルシナリオは読み済んでいましたか？" + CheckRythmHome);

            // 読み終わり判定でなければ、未開始扱いでセーブデータ削除させる.
            if (CheckRythmHome == true)
            {
                // Slots past the home tutorial keep all their data.
                continue;
            }

            // プロフィール
            // ゲーム起動時にuserIdが０かどうかで新規作成か判定するので削除する
            UserSaveData.Remove(UserSaveData.SaveNumber.Profile, 0, (GameDataManager.SaveType)i);

            // 妖怪メニュー
            // サーバからのダウンロード判定が無い為に、起動時にサーバからのリリース済みの妖怪を引っ張ってくるデータを削除する
            UserSaveData.Remove(UserSaveData.SaveNumber.CurrentMusicReleaseIndex, 0, (GameDataManager.SaveType)i);

            ////  チュートリアルスキップしてシナリオを飛ばしているプレイヤー\n
            ////  スキップと言いつつチュートリアルデータは、同時作成され、　\n
            ////  リズムステージチュートリアルシナリオの終了判定データや、　\n
            ////  タイトル＞オプション＞チュートリアルスキップフラグを保持したクラスが\n
            ////  作成されてしまうので、ファイルごと削除（初期化）させる.
            ////    ・DelectNotSelectYoukaiSaveData時にセーブデータ削除
            ////    ・チュートリアルスキップは、セーブ内部にスキップフラグそのものは持たず、End=True判定で動いている
            Singleton<UserDataManager>.Instance.DeleteSaveData((GameDataManager.SaveType)i);

            // チュートリアルスキップ済のユーザーの場合、AccountIDを保持しているので
            // もう一度UserId０で接続処理して、妖怪をAPIから取ってくるようにさせている.
            bool isResetSave = false;
            // Looks at every slot, not only the one just reset, for a saved UserID other than 0.
            for (int id = 0; id < SaveTypeCount; id++)
            {
                int userId = UserSaveData.GetInt(UserSaveData.SaveNumber.UserID, 0, (GameDataManager.SaveType)id);
                if (userId != 0)
                {
                    isResetSave = true;
                    break;
                }
            }

            // Only when no slot has a user ID is the AccountID in slot Number1 removed, so
            // CoMELMEZOLink signs up again on the next tap.
            if (isResetSave == false)
            {
                UserSaveData.Remove(UserSaveData.SaveNumber.AccountID, 0, GameDataManager.SaveType.Number1);
            }
        }
    }
}
