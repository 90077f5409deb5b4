/*
 * Runs the lifecycle of the live (rhythm) scene, from loading delivered settings to handing off to
 * the result or home scene. RestartScene calls GetDeliveryData first, because the calc controller
 * and the score path read the song, difficulty and youkai it fills. It then loads the score and
 * calls PlayRestartSetting, which resets counters and starts the loading coroutines. Update drives
 * the play state each frame, while OnBgmPause and OnBgmResume save and restore Time.timeScale
 * under the shared IsPause flag. The end coroutines save the live and then set IsResultEnd, which
 * UpdateResult turns into ChangeResult; IsExitGame lets only the first scene change through.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

public abstract partial class MusicGameBase : UseSceneBase
{
    /// <summary>
    /// Read only by ChangeResult, which copies both into the result delivery as the previous best
    /// values.
    /// </summary>
    private int OldHighScore { get; set; }
    private int OldMaxCombo { get; set; }

    /// <summary>
    /// Starts CoOnStart without waiting for it and finishes at once; both coroutines only log.
    /// </summary>
    protected override IEnumerator OnStart() {
        Debug.Log("MusicGameBase.OnStart!");
        StartCoroutine(CoOnStart());
        yield break;
    }

    private IEnumerator CoOnStart()
    {
        Debug.Log("MusicGameBase.CoOnStart!");
        yield break;
    }

    /// <summary>
    /// Although an IEnumerator, this never yields before its end, so all the work below runs on the
    /// first MoveNext. The order matters: GetDeliveryData sets CurrentBgmNumber, CurrentDifficulty
    /// and DeliveryUserYoukais, and CalcController.Init and the score folder path below both use
    /// them.
    /// </summary>
    public override IEnumerator RestartScene()
    {
        Debug.Log("MusicGameBase.RestartScene!");
        // When SpeedingUp is true, PlayRestartSetting skips creating the performers, camera,
        // audience youkai and stage.
        SpeedingUp = Singleton<GameManager>.Instance.Saving;
        InitAspectRatioVariable();
        InitTutorialLiveBattleID();

        GetDeliveryData();
        SetiPhoneXTapButtonAdjust();
        // A new controller is built on every restart, so no calc state from the previous run is
        // kept.
        CalcController = new LiveCalcController();
        CalcController.Init(CurrentBgmNumber, CurrentDifficulty, DeliveryUserYoukais, SetIsWeakAttack);

        RestartUIAtlasLoad();
        InitTapButtonAll();
        InitTapTimmingTime();
        SetTapSeSetNumber();

        // In attack mode the score folder is the song folder plus either the attack folder or, for
        // a guest boss, the boss attack folder.
        if (IsLiveAttackMode())
        {
            string attackPath = "";
            if (!IsGuestBoss)
            {
                attackPath = LiveDefine.MusicDataPath + MusicDatabase.GetMusicDataFolderNameFromID(CurrentBgmNumber)
                    + LiveDefine.MusicDataFolderAttack;
            }
            else
            {
                attackPath = LiveDefine.MusicDataPath + MusicDatabase.GetMusicDataFolderNameFromID(CurrentBgmNumber)
                    + LiveDefine.MusicDataFolderAttackBoss;
            }

            // If the guest boss folder has no score, the plain attack folder is tried instead, and
            // the result of that second call is not checked. A non-boss attack score that fails to
            // load gets no second try.
            if (!InitMusicScore(attackPath, true)) // ファイルがない場合
            {
                if (IsGuestBoss) // ボスならば
                {
                    attackPath = LiveDefine.MusicDataPath + MusicDatabase.GetMusicDataFolderNameFromID(CurrentBgmNumber)
                        + LiveDefine.MusicDataFolderAttack;

                    InitMusicScore(attackPath, true);
                }
            }

            SetNextCharaInfos();
            RestartSettingBoss();
            RestartBossPlay();
            // This overwrites the value GetDeliveryData set from GetAppealWazaCountMax, so in
            // attack mode the count starts at 0.
            Singleton<GameManager>.Instance.AppealWazaCount = 0;
            InitUiAttackMode();
        }
        else
        {
            // Normal mode reads the score straight from the song folder, with the attack flag
            // false.
            InitMusicScore(LiveDefine.MusicDataPath + MusicDatabase.GetMusicDataFolderNameFromID(CurrentBgmNumber), false);
        }

        IsPlayEnd = false;
        CurrentMusicMode = MusicMode.Normal;

        if (IsPreviewMode)
        {
            // This runs before the mask check below, so a preview that has a mask always shows it.
            Singleton<GameManager>.Instance.AutoPerfect = true; // プレビューならオートパーフェクトをオンにする
            ChangePreviewUILayout();
        }
        // Outside tutorials the full-combo mask follows AutoPerfect; in a tutorial it keeps
        // whatever state it had.
        if (!IsTutorial() && FullComboMaskBg != null)
        {
            if (Singleton<GameManager>.Instance.AutoPerfect)
            {
                FullComboMaskBg.SetActive(true);
            }
            else
            {
                FullComboMaskBg.SetActive(false);
            }
        }
        // These flags are cleared before DoRestartScene and PlayRestartSetting so the once-only
        // guards in ExitGame and ChangeResult, and the save waits in the end coroutines, start
        // fresh.
        IsExitGame = false;
        IsSaveLive = false;
        IsSaveLiveEnd = false;

        DoRestartScene();
        PlayRestartSetting();
        yield break;
    }

    /// <summary>
    /// The cast uses "as", so delivery data of any other type, or none, gives null and takes the
    /// fallback branch, which builds the party from the user's first unit.
    /// </summary>
    private void GetDeliveryData() {

        ReceiveDeliveryData = Singleton<GameSceneManager>.Instance.DeliveryData as LiveDelivery;
        if (ReceiveDeliveryData != null) {
            CurrentBgmNumber = ReceiveDeliveryData.BgmNumber;
            IsGuestBoss = ReceiveDeliveryData.isGuestBoss;
            SetAttackModeState(
                ReceiveDeliveryData.IsAttackMode ? AttackModeStateType.LiveAttackMode : AttackModeStateType.LiveNormal);
            // The raw int from the delivery is turned into the Difficulty enum.
            CurrentDifficulty = (Difficulty) ToEnumFromInt(ReceiveDeliveryData.difficulty, typeof (Difficulty));
            UserYoukaiIds = ReceiveDeliveryData.UserYoukaiIds;
            if (UserYoukaiIds == null) {
                Debug.LogWarning("ReceiveDeliveryData.UserYoukaiIds = null!!!");
            }
            CurrentStageID = ReceiveDeliveryData.StageID;
            TransactionID = ReceiveDeliveryData.TransactionID;
            DeliveryUserYoukais = ReceiveDeliveryData.UserYoukais;
            YoukaiAppealActivations = ReceiveDeliveryData.YoukaiAppealActivations;
            // This runs before the attack-mode reversal below, so it sees the arrays in delivered
            // order.
            SetAppealWazaCharaNumTable();
            if (DeliveryUserYoukais == null) {
                Debug.LogWarning("ReceiveDeliveryData.UserYoukais = null!!!");
            }

            // The reversal reads indices 0 to 4, so an attack-mode delivery must carry at least
            // five ids and five youkai. For example, ids [a,b,c,d,e] become [e,d,c,b,a], and
            // ChangeResult reverses the youkai again so the result gets the delivered order back.
            if (ReceiveDeliveryData.IsAttackMode) { // アタックモードならば、ユーザーようかいIDとようかい情報の順番を逆にする
                int[] _tempUserIds = new[] { // 逆転させる
                    ReceiveDeliveryData.UserYoukaiIds[4],
                    ReceiveDeliveryData.UserYoukaiIds[3],
                    ReceiveDeliveryData.UserYoukaiIds[2],
                    ReceiveDeliveryData.UserYoukaiIds[1],
                    ReceiveDeliveryData.UserYoukaiIds[0]
                };
                UserYoukaiIds = _tempUserIds;
                UserYoukai[] _tempYoukais = new[] {
                    ReceiveDeliveryData.UserYoukais[4],
                    ReceiveDeliveryData.UserYoukais[3],
                    ReceiveDeliveryData.UserYoukais[2],
                    ReceiveDeliveryData.UserYoukais[1],
                    ReceiveDeliveryData.UserYoukais[0]
                };
                DeliveryUserYoukais = _tempYoukais;

                // The audience fallback applies only in attack mode; a normal-mode delivery leaves
                // the audience arrays as they were.
                if (ReceiveDeliveryData.AudienceYoukaiIds != null) {
                    DeliveryAudienceYoukaiIds = ReceiveDeliveryData.AudienceYoukaiIds;
                    DeliveryAudienceYoukaiLevels = ReceiveDeliveryData.AudienceYoukaiLevels;
                } else {
                    DeliveryAudienceYoukaiIds = new[] { 42, 17, 27 }; // ダミーのおきゃくようかいID（モヒカン、幽霊、クロベエ）
                    DeliveryAudienceYoukaiLevels = AttackModeDefine.AudienceYoukaiLevelDummy; // ダミーのおきゃくようかいレベル
                    Debug.LogError("ReceiveDeliveryData.AudienceYoukaiIds = null!!!");
                }
            }
            DeliveryDropItemIds = ReceiveDeliveryData.DropItemIDs;
            IsPreviewMode = ReceiveDeliveryData.IsPreview;
        }
        else
        {
            // IsGuestBoss is not assigned in this branch, so it keeps its current value. The stage
            // id is derived from DebugStageIDAddValue: when that value is 0, 3 - 0 + 1 gives stage
            // 4.
            CurrentBgmNumber = 2; // ダミーの曲 魂こがし
            CurrentDifficulty = Difficulty.Easy; // ダミーの難易度
            CurrentStageID = 3 - DebugStageIDAddValue + 1; // ライブ会場
            TransactionID = string.Empty;
            // Needs at least one unit in the user's unit list, and five ids in that unit, because
            // indices 0 to 4 are read.
            UserYoukaiIds = Singleton<UserDataManager>.Instance.GetUserUnitList()[0].user_youkai_ids;
            // ダミーのユーザーようかいID(0番目のアサインユニット)
            UserYoukai youkai0 = Singleton<UserDataManager>.Instance.GetUserYoukai(UserYoukaiIds[0]);
            // ダミーのユーザーようかい 1体目
            UserYoukai youkai1 = Singleton<UserDataManager>.Instance.GetUserYoukai(UserYoukaiIds[1]);
            // ダミーのユーザーようかい 2体目
            UserYoukai youkai2 = Singleton<UserDataManager>.Instance.GetUserYoukai(UserYoukaiIds[2]);
            // ダミーのユーザーようかい 3体目
            UserYoukai youkai3 = Singleton<UserDataManager>.Instance.GetUserYoukai(UserYoukaiIds[3]);
            // ダミーのユーザーようかい 4体目
            UserYoukai youkai4 = Singleton<UserDataManager>.Instance.GetUserYoukai(UserYoukaiIds[4]);
            // ダミーのユーザーようかい 5体目
            UserYoukai[] _tempUserYoukai = new[] {youkai0, youkai1, youkai2, youkai3, youkai4};

            DeliveryUserYoukais = _tempUserYoukai;

            if (!IsGuestBoss) {
                DeliveryAudienceYoukaiIds = new[] { 27, 42, 17 }; // ダミーのおきゃくようかいID（モヒカン、幽霊、クロベエ）
            } else {
                DeliveryAudienceYoukaiIds = new[] { 6, 42, 17 }; // ダミーのボスようかいID（モヒカン、幽霊、クロベエ）
            }
            DeliveryAudienceYoukaiLevels = AttackModeDefine.AudienceYoukaiLevelDummy; // ダミーのおきゃくようかいレベル（全員３のはず）

            // This branch writes table entries 0 to 2 directly instead of calling
            // SetAppealWazaCharaNumTable, so the table must already have at least three slots.
            AppealWazaCharaNumTable[0] = 2; // アピールわざ1の敵中キャラ
            AppealWazaCharaNumTable[1] = 3; // アピールわざ2の敵中キャラ
            AppealWazaCharaNumTable[2] = 1; // アピールわざ3の敵中キャラ

            DeliveryDropItemIds = new[] { 3003, 4001, 5001 };
        }

        // Runs after either branch, so the boss model change applies to delivered and fallback
        // data alike.
        if (IsGuestBoss) // ゲストボスならば、モデルIDをいじくっちゃおう☆
        {
            SetBossModelId();
        }

        // The arrays always have five slots. The loop skips indices past
        // DeliveryUserYoukais.Length, so with three delivered youkai, slots 3 and 4 stay null and
        // their InstrumentCategory entries stay 0.
        ArtistYoukais = new MasterData.Youkai[5];
        ArtistYoukaiParameters = new MasterData.YoukaiParameter[5];
        ArtistYoukaiAppealParameters = new MasterData.YoukaiAppealParameter[5];
        InstrumentCategory = new int[5];
        ArtistYoukaiTotalHP = 0;
        for (int i = 0; i < 5; i++) {
            // デリバリー部分補間：異常終了を防ぐため
            if (i >= DeliveryUserYoukais.Length) {
                continue;
            }
            ArtistYoukais[i] = Database<MasterData.Youkai>.Get(DeliveryUserYoukais[i].youkai_id);
            ArtistYoukaiParameters[i] = YoukaiParameterDatabase.GetYoukaiIdAndLevel(
                DeliveryUserYoukais[i].youkai_id, DeliveryUserYoukais[i].level);
            MasterData.InstrumentModel _Instrument = Database<MasterData.InstrumentModel>.Get(
                ArtistYoukais[i].InstrumentModelId());
            InstrumentCategory[i] = _Instrument.Category();
            // Total HP is the sum of each artist's Hp at its own level.
            ArtistYoukaiTotalHP += ArtistYoukaiParameters[i].Hp();
            // ようかい情報取得 
            MasterData.YoukaiAppeal _Appeal = Database<MasterData.YoukaiAppeal>.Get(
                ArtistYoukais[i].YoukaiAppealId());
            // Appeal parameters come from the youkai's appeal id combined with the user youkai's
            // appeal_level.
            ArtistYoukaiAppealParameters[i] = YoukaiAppealParameterDatabase.GetYoukaiAppealIdAndLevel(
                _Appeal.Id(), DeliveryUserYoukais[i].appeal_level);
        }

        // Only attack mode builds audience data. An id of 0 or less marks an empty slot and leaves
        // both entries null, and such slots are skipped in the average below.
        if (IsLiveAttackMode()) {
            AudienceYoukais = new MasterData.AudienceYoukai[3];
            AudienceYoukaiParameters = new MasterData.AudienceYoukaiParameter[3];
            for (int i = 0; i < 3; i++) {
                // デリバリー部分補間：異常終了を防ぐため
                if (i >= DeliveryAudienceYoukaiIds.Length || i >= DeliveryAudienceYoukaiLevels.Length) {
                    continue;
                }
                if (DeliveryAudienceYoukaiIds[i] > 0) {
                    AudienceYoukais[i] = Database<MasterData.AudienceYoukai>.Get(DeliveryAudienceYoukaiIds[i]);
                    AudienceYoukaiParameters[i] =
                        AudienceYoukaiParameterDatabase.GetYoukaiIdAndLevel(DeliveryAudienceYoukaiIds[i],
                            DeliveryAudienceYoukaiLevels[i]);
                } else {
                    AudienceYoukais[i] = null;
                    AudienceYoukaiParameters[i] = null;
                }
            }
            // おきゃくようかいの攻撃力平均を求める
            int _total = 0;
            // The average uses integer division and truncates. For example, attacks 10 and 15 with
            // the third slot empty give 25 / 2 = 12.
            int _count = 0;
            for (int i = 0; i < AudienceYoukaiParameters.Length; i++) {
                if (AudienceYoukaiParameters[i] != null) {
                    _total += AudienceYoukaiParameters[i].Attack();
                    _count += 1;
                }
            }
            AudienceYoukaiAttackAverage = _total/_count;
        }
        // In attack mode, RestartScene resets this to 0 right after this method returns.
        Singleton<GameManager>.Instance.AppealWazaCount = GetAppealWazaCountMax();
    }

    /// <summary>
    /// IsRestart is set here and never cleared in this code, so the whole setup runs only once per
    /// instance and later calls return at once.
    /// </summary>
    protected void PlayRestartSetting() {
        if (IsRestart) {
            return;
        }
        IsRestart = true;

        PlayRestartInstantiatedPrefabs();

        SetActiveTextBgm();
        SetActiveDebugForceResultButton();

        StartCoroutine(CoPlayRestartCharaAndAppeal());
        StartCoroutine(CoGetLiveStageData());

        // UpdateStartWaitTime counts StartWaitTime down and starts the BGM once it reaches
        // PlayWaitTime, which is 0 here.
        StartWaitTime = StartWaitTimeInit;
        PlayWaitTime = 0f;
        IsPlayStart = false;
        CurrentButtonList.Clear();
        MusicScoreCounter = 0;
        MusicScoreCounterOmen = 0;
        MusicScoreCounterWaza = 0;
        MusicScoreCounterStart = 0;
        IsBeforeAppeal = false;

        StopBgm();

        ScorePoint = 0;
        // SetComboCount(0) takes the break path and can clear ComboFull or raise ComboCountMax, so
        // the next two lines must follow it to restore a clean start.
        SetComboCount(0);
        ComboCountMax = 0;
        ComboFull = true;
        RestartScoreCount();

        RestartGetMasterDataConstents();
        MedalEffect = null;

        StartCoroutine(LoadArtistYoukaiIcons());//アタックモードかそうでないかに関わらず全員アイコンをロードするようにしています
        // While SpeedingUp is set, none of the performer, camera, audience or stage coroutines
        // start. The camera and the audience youkai are chosen by mode.
        if (!SpeedingUp) {
            StartCoroutine(CoCreatePerformer()); //演者
            if (!IsLiveAttackMode()) {
                StartCoroutine(CoPlayRestartLoadCamera()); //カメラ
            } else {
                StartCoroutine(CoCreateAudienceYoukais()); //お客妖怪
            }
            StartCoroutine(CoCreateStage()); //ステージ
        }
        // Outside tutorials, a guest boss live also loads the tutorial.
        if (!IsTutorial() && IsGuestBoss) {
            StartCoroutine(CoLoadTutorial()); //チュートリアル
        }

        InitPauseWindow(); //中断ウィンドウ
        InitClearGauge(); //クリアゲージ
        InitHitPointGauge(); //ヒットポイントゲージ
        InitAudienceGauge(); //お客ようかいゲージ
        InitAutoPerfect();
        InitSkill();
        InitApealWazaTelop();

        CameraType = 0;
        CameraPrevType = -1;
        CameraCounter = 3000; //3000固定
        CameraAction = 4500; //4500固定
        // The sound source for the song and the voices is created inside this coroutine, after
        // CurrentBgmNumber becomes positive.
        StartCoroutine(CoSoundLoad()); //ようかいボイスをロードする
        RestartButtonWork();
        RestartDebugWindow();

        IsAudienceYoukaiDamage = false;
        SuperDamageCount = 0;
        BigDamageCount = 0;
        IsHorizontalFlicked = false;
        IsUsedAppealSkill = false;
        SetiPhoneXSetting();
    }

    /// <summary>
    /// Waits one frame at a time until CurrentBgmNumber is positive, then creates the sound source
    /// once. Voices come from UserDataManager: user youkai not found there, or with no appeal data,
    /// add no voice. Because UserYoukaiIds is reversed in attack mode, the voices are listed in
    /// that reversed order. A guest boss adds the voice of the youkai at
    /// DeliveryAudienceYoukaiIds[0].
    /// </summary>
    private IEnumerator CoSoundLoad() {
        while (true) {
            if (CurrentBgmNumber > 0) {
                List<string> voices = new List<string>(5);
                for (int i = 0; i < UserYoukaiIds.Length; i++) {
                    UserYoukai youkai = Singleton<UserDataManager>.Instance.GetUserYoukai(UserYoukaiIds[i]);
                    if (youkai != null) {
                        MasterData.YoukaiAppeal appeal = YoukaiDatabase.GetYoukaiAppealData(youkai.youkai_id);
                        if (appeal != null) {
                            voices.Add(appeal.AppealVoiceFileName());
                        }
                    }
                }
                if (IsGuestBoss) // ボスだったら
                {
                    MasterData.AudienceYoukai BossYoukai = Database<MasterData.AudienceYoukai>.Get(DeliveryAudienceYoukaiIds[0]);
                    voices.Add(BossYoukai.VoiceFileName());
                }
                CreateSoundSource(CurrentBgmNumber, voices.ToArray(), true);
                // Reads the latency and then rewinds the BGM time to 0, both after the source
                // exists.
                Singleton<SoundManager>.Instance.GetLatency();
                Singleton<SoundManager>.Instance.SetBgmTime(0);
                break;
            } else {
                yield return null;
            }
        }
        yield break;
    }

    /// <summary>
    /// DoOnEnd runs before the sound is stopped. MedalEffect is set to null after Destroy, so a
    /// later call skips it.
    /// </summary>
    public override IEnumerator OnEnd(String nextScene)
    {
        Debug.Log("MusicGameBase.OnEnd!");
        DoOnEnd(nextScene);
        StopBgm();
        StopSe();
        if (MedalEffect != null)
        {
            Destroy(MedalEffect);
            MedalEffect = null;
        }
        yield break;
    }

    /// <summary>
    /// The back key acts like the pause button, but only after init, while not exiting, outside
    /// tutorials, previews and live tutorials, and before play ends.
    /// </summary>
    private void Update()
    {
        UpdateAfterPauseLongTap();
        if (cTouchUtil.IsBackKeyDown() && IsInitEnd && !IsExitGame)
        {
            if (!IsTutorial() && !IsPreviewMode && !IsLiveTutorial)
            {
                if (!IsPlayEnd)
                {
                    OnPauseWindowButton();
                }
            }
        }

        // The BGM time is read every frame before DoUpdate, so the per-state logic sees the
        // current position.
        GetBgmTime();

        DoUpdate();


        // Play logic runs only in the Play state while BGM is enabled. When UpdateMusicScoreList
        // reports the score finished, the state moves to PlayEnd, the main camera stops and all
        // tap buttons are cleared.
        if (LiveState == SceneState.Play && IsBgmEnable())
        {
            UpdateSkill();
            UpdateAutoPerfect();
            UpdateAttackTarget();
            UpdateIsWazaFireable();
            UpdateCheckCurrentAudienceLife();
            UpdateIsZeroAudienceGauge();
            UpdateAttackModeCamera();
            UpdateAppealWazaFireableBoard();
            if (UpdateMusicScoreList(false))
            {
                LiveState = SceneState.PlayEnd;
                MoveCameraStop(CameraKind.Main);
                InitTapButtonAll();
            }
        }

        // These run every frame whatever the state, including while paused.
        MonitoringLoopSeStop();
        UpdateCameraAfterAppealLandingEffect();
        UpdateDebugWindow();
        UpdateVerifyModel();
    }

    /// <summary>
    /// The BGM clock advances only while not paused; OnBgmPause and OnBgmResume toggle IsPause.
    /// </summary>
    private void FixedUpdate()
    {
        if (!IsPause)
        {
            Singleton<SoundManager>.Instance.UpdateBgmTime();
        }
    }

    /// <summary>
    /// In tutorials, previews, live tutorials or after play ends, backgrounding only pauses the
    /// audio and time, and returning resumes them unless the pause window is open. In normal play,
    /// backgrounding opens the pause window and returning does not resume, so the player must close
    /// the window.
    /// </summary>
    private void OnApplicationPause(Boolean pauseStatus)
    {
        if (IsInitEnd && !IsExitGame)
        {
            if (IsTutorial() || IsPreviewMode || IsLiveTutorial || IsPlayEnd)
            {
                if (pauseStatus) OnBgmPause();
                else if (!PauseWindow.GetActive())
                    OnBgmResume();
            }
            else
            {
                if (pauseStatus && !IsPause)
                {
                    OnPauseWindowButton();
                }
            }
        }
    }

    /// <summary>
    /// IsPause makes repeat calls do nothing. The current timeScale is saved so that resuming
    /// restores it rather than forcing 1. The camera's iTween is disabled only during an
    /// attack-mode appeal result, and it is kept in Tween so resume can turn it back on.
    /// </summary>
    public void OnBgmPause()
    {
        if (!IsPause)
        {
            Singleton<SoundManager>.Instance.SetPause();

            TimeScale = Time.timeScale;
            Time.timeScale = 0f;
            IsPause = true;

            if (IsAppealResultAttackMode)
            {
                Tween = MainCamera.gameObject.GetComponent<iTween>();
                if (Tween != null)
                {
                    Tween.enabled = false;
                }
            }

            PauseLongTapEventTriger();
        }
    }

    /// <summary>
    /// Restores the timeScale saved by OnBgmPause and re-enables any stored tween, then drops the
    /// reference so a later resume does not touch it again.
    /// </summary>
    public void OnBgmResume()
    {
        if (IsPause)
        {
            Singleton<SoundManager>.Instance.SetResume();

            Time.timeScale = TimeScale;
            IsPause = false;

            if (Tween != null)
            {
                Tween.enabled = true;
                Tween = null;
            }

            ResumeLongTapEventTriger();
        }
    }

    /// <summary>
    /// Toggles the pause window. When not paused and the window is hidden, this plays the pause
    /// button's tap curve if that button is visible, pauses, and opens the window with the resume
    /// and exit callbacks. When paused with the window open, it asks the window to resume. When
    /// paused with the window hidden, it does nothing.
    /// </summary>
    public void OnPauseWindowButton()
    {
        if (!IsPause)
        {
            if (!PauseWindow.GetActive())
            {
                if (PauseButton.activeSelf)
                {
                    PauseButton.GetComponent<UIButtonClickMotionPause>().StartTapCurve();
                }
                OnBgmPause();
                Action func = ExecPlayEndCallback;
                PauseWindow.Init(ExecResumeCallback, func, IsFirstTutorial());
                SetIsVisibilityModePrev();
            }
        }
        else
        {
            if (PauseWindow.GetActive())
            {
                PauseWindow.OnResume();
            }
        }
    }

    private void InitPauseWindow()
    {
        PauseWindow.SetActive(false);
    }

    /// <summary>
    /// After resuming, non-attack modes restore the visibility mode state recorded by
    /// SetIsVisibilityModePrev when the window opened.
    /// </summary>
    private void ExecResumeCallback()
    {
        OnBgmResume();
        if (!IsLiveAttackMode())
        {
            CheckIsVisibilityModePrev();
        }
    }

    /// <summary>
    /// Resumes first so timeScale is restored before the scene changes to Home.
    /// </summary>
    private void ExecPlayEndCallback()
    {
        OnBgmResume();
        ExitGame();
    }

    /// <summary>
    /// Each listed ring is hidden or destroyed before the list is cleared, and the tap base images
    /// are hidden as well.
    /// </summary>
    protected void InitTapButtonAll()
    {
        //箇所を管理してボタンをまとめて非表示に
        for (int i = 0; i < CurrentButtonList.Count; i++)
        {
            MusicScore _score = CurrentButtonList[i];

            SetActiveFalseOrDestroyRing(_score);
        }
        CurrentButtonList.Clear();
        SetActiveImages(ref ImageTapBases, false);
    }

    protected void SetActiveExitButton(Boolean isActive)
    {
    }

    //ゲーム終了
    public void ExitGame()
    {
        // IsExitGame is shared with ChangeResult, so only the first of the two to run changes
        // scene; any later call returns here.
        if (IsExitGame) {
            return;
        }
        IsExitGame = true;

        StopSoundAll();
        Singleton<GameSceneManager>.Instance.ChangeScene(GameSceneName.Home, null);

        SetActivevFadePanelEnd(true);
    }
    //ゲーム終了

    //リザルトへ移行
    public void ChangeResult()
    {
        if (IsExitGame) {
            return;
        }
        IsExitGame = true;

        StopSoundAll();
        MasterData.MusicScore _score =
            MusicScoreDatabase.GetMusicIDAndDifficulty(CurrentBgmNumber, CurrentDifficulty);
        LiveResultDelivery _result = new LiveResultDelivery();
        _result.musicScoreID = _score.Id();
        _result.difficulty = (Int32) CurrentDifficulty;
        _result.scorePoint = ScorePoint;
        _result.comboCountMax = ComboCountMax;
        _result.stageID = CurrentStageID;
        _result.isClear = IsGameClear();
        _result.isLiveBattle = IsLiveAttackMode();
        // In attack mode the youkai were reversed on entry, so they are reversed again here:
        // [e,d,c,b,a] becomes [a,b,c,d,e].
        if (!IsLiveAttackMode()) {
            _result.UserYoukais = DeliveryUserYoukais;
        } else {
            UserYoukai[] _tempUserYoukai = new[] {
                DeliveryUserYoukais[4],
                DeliveryUserYoukais[3],
                DeliveryUserYoukais[2],
                DeliveryUserYoukais[1],
                DeliveryUserYoukais[0]
            };
            _result.UserYoukais = _tempUserYoukai;
        }
        _result.MedalItems = MedalItems;
        _result.DropItems = DropItems;
        _result.AchieveItems = AchieveItems;
        _result.oldHighScore = OldHighScore;
        _result.oldMaxCombo = OldMaxCombo;
        // Convert.ToInt32(ComboFull) passes 1 for a full combo and 0 otherwise.
        _result.AchievementData = new Achievement(ScorePoint, ComboCountMax, Convert.ToInt32(ComboFull), GetScoreCounts());
        Singleton<GameSceneManager>.Instance.ChangeScene(GameSceneName.LiveResult, _result);

        SetActivevFadePanelEnd(true);
    }
    //リザルトへ移行


    private void StopSoundAll()
    {
        StopBgm();
        StopSe();
        Singleton<SoundManager>.Instance.StopTapSe();
    }

    /// <summary>
    /// Counts down with scaled frame time. At 60 fps, a 2-second wait with PlayWaitTime 0 starts
    /// the BGM after about 120 frames, and IsPlayStart keeps it from starting twice.
    /// </summary>
    protected void UpdateStartWaitTime()
    {
        if (StartWaitTime > 0f)
        {
            StartWaitTime -= Time.deltaTime;

            if (StartWaitTime <= PlayWaitTime)
            {
                if (!IsPlayStart)
                {
                    StartBgm(MusicDatabase.GetBgmCueNameFromID(CurrentBgmNumber));
                    IsPlayStart = true;
                }
            }
        }
    }

    /// <summary>
    /// Shows the ready message and moves straight to WaitStart2, so this runs once per start.
    /// Gauges appear only outside previews, and the audience manager is set up only in attack mode,
    /// using the delivered or fallback audience arrays.
    /// </summary>
    protected void UpdateStartWait1()
    {
        MessageYouiController _MessageYoui =
            GetInstantiatedGoPrefabClass<MessageYouiController>(PrefabsForCloneNum.MessageYoui);
        _MessageYoui.transform.SetParent(MainDrawCanvas.transform);
        _MessageYoui.Create();
        LiveState = SceneState.WaitStart2;
        //ようい＋ＳＥ
        StartCoroutine(PlayVoiceCoroutine(SoundDefine.GetSeName(SoundDefine.SeNumber.VoiceInGameJibanyan6)));
        if (IsPreviewMode == false) {
            StartCoroutine(CoStartGaugeAppearance());
            //スコアゲージ出現
            StartScoreAppearance();
            //コンボゲージの出現
            StartComboAppearance();
        }
        //おきゃくようかいの初期化
        if(IsLiveAttackMode()){
            AudienceManager.Init(DeliveryAudienceYoukaiIds, DeliveryAudienceYoukaiLevels);
            AudienceManager.SetStopAudience(false);
        }
        if (Singleton<UserDataManager>.Instance.GetIsVisibilityMode() && !IsLiveAttackMode()) {
            VisilbilityAnim.SetTrigger("AlphaOut");   // ビジビリティの動画の表示アニメション再生
        }
        SetIsChangeVisilbilityAnim(true);
    }

    /// <summary>
    /// The clear gauge appears first, and the HP and audience gauges appear 0.1 s later.
    /// WaitForSeconds uses scaled time, so a pause holds this delay.
    /// </summary>
    private IEnumerator CoStartGaugeAppearance()
    {
        StartClearGaugeAppearance();
        yield return new WaitForSeconds(0.1f);
        StartHitPointGaugeAppearance();
        StartAudienceGaugeAppearance();
        yield break;
    }

    /// <summary>
    /// Returns true only on the call where StartWaitTime first drops below MessageStartTime,
    /// because the state then changes to PlayStart. In attack mode every controller's action turn
    /// is reset at that point.
    /// </summary>
    protected bool UpdateStartWait2()
    {
        Boolean result = false;
        if (StartWaitTime < MessageStartTime)
        {
            result = true;
            MessageStartController _MessageStart =
                GetInstantiatedGoPrefabClass<MessageStartController>(PrefabsForCloneNum.MessageStart);
            _MessageStart.transform.SetParent(MainDrawCanvas.transform);
            _MessageStart.Create();
            LiveState = SceneState.PlayStart;
            PlayVoice(SoundDefine.SeNumber.VoiceInGameJibanyan7);
            //アタックモードだったら、行動ゲージを初期化
            if(IsLiveAttackMode()){
                for (int i = 0; i < AttackModeControllerList.Length; i++){
                    AttackModeControllerList[i].ActionController.SetTurn(false);
                }
            }
            if (IsPreviewMode) {
                PreviewNoteDispChangeUI.GetComponent<Animator>().SetBool("IsUp", true); //見本ノート拡大アニメーション開始
            }
        }
        return result;
    }

    /// <summary>
    /// Does nothing until the wait has fully run out. It then enters Play, starts every non-null
    /// youkai and instrument animator, and removes both start messages.
    /// </summary>
    protected void SetPlayStart() // スタート待ち終わり
    {
        if (StartWaitTime > 0f) {
            return;
        }
        LiveState = SceneState.Play;
        if (YoukaiAnimList != null) {
            for (int i = 0; i < YoukaiAnimList.Length; i++) {
                if (YoukaiAnimList[i] != null) {
                    YoukaiAnimList[i].SetBool("Play", true); // 妖怪踊って！！
                }
            }
        }
        if (InstrumentAnimList != null) {
            for (int i = 0; i < InstrumentAnimList.Length; i++) {
                if (InstrumentAnimList[i] != null) {
                    InstrumentAnimList[i].SetBool("Play", true); // 楽器も踊って！！
                }
            }
        }
        DestoryInstantiatedPrefabNumber(PrefabsForCloneNum.MessageYoui);
        DestoryInstantiatedPrefabNumber(PrefabsForCloneNum.MessageStart);
        SetCameraModeChange();
        SetActiveAudiences(true); // 客も踊って
		if (AudienceYoukaiHpGaugesManager != null)
		{
			AudienceYoukaiHpGaugesManager.SetActiveAll(true);
		}
        // Attack-mode stages only: the outdoor background's start rotation is cleared, and a guest
        // boss shows its favourite balloon.
        if (!IsLiveNormal())
        {
            if (IsOutdoorStage) // 開始演出の回転を無くす
            {
                AttackModeStageBg.transform.localEulerAngles = Vector3.zero;
            }
            if (IsGuestBoss) // ボスが好みのようかいを表示
            {
                FavoriteBalloon.DispBalloon();
            }
        }
    }

    /// <summary>
    /// Moves on from PlayEnd on the same call. The clear coroutine runs only when the game is
    /// cleared and not over; every other case takes the not-clear path.
    /// </summary>
    protected void UpdatePlayEnd() {
        StopBgm();
        EndSkill();
        LiveState = SceneState.PlayEndGetMedal;
        if (IsGameClear() && !IsGameOver()) {
            StartCoroutine(CoPlayEndClear());
        } else {
            StartCoroutine(CoPlayEndNotClear());
        }
        if (Singleton<UserDataManager>.Instance.GetIsVisibilityMode() && !IsLiveAttackMode()) {
            VisilbilityAnim.SetTrigger("AlphaIn"); // ビジビリティの動画の非表示アニメション再生
        }
        SetIsChangeVisilbilityAnim(false);
    }

    /// <summary>
    /// Waits for IsResultEnd, which the end coroutines set. The flag is cleared and the state
    /// changed before ChangeResult, so this fires once.
    /// </summary>
    protected void UpdateResult()
    {
        if (IsResultEnd)
        {
            IsResultEnd = false;
            LiveState = SceneState.SceneChange;
            ChangeResult();
        }
    }

    /// <summary>
    /// A full-combo message appears only in non-attack modes with ComboFull still true; attack mode
    /// always shows the plain clear message. Previews skip saving. Otherwise a non-empty
    /// TransactionID runs RunSaveLive and then waits on IsSaveLiveEnd, and an empty one marks the
    /// save as done at once.
    /// </summary>
    private IEnumerator CoPlayEndClear()
    {
        if (!IsLiveAttackMode()) {
            SetTriggerCharaAnim("Win"); // おわり はねてええええ
        }
        PlayVoice(SoundDefine.SeNumber.VoiceInGameJibanyan8);
        PlaySe(SoundDefine.SeNumber.Cheer); // 歓声
        if (!ComboFull || IsLiveAttackMode()) {
            MessageClearController _MessageClear =
                GetInstantiatedGoPrefabClass<MessageClearController>(PrefabsForCloneNum.MessageClear);
            _MessageClear.transform.SetParent(MainDrawCanvas.transform);
            _MessageClear.Create();
        } else {
            MessageFullComboController _FullCombo =
                GetInstantiatedGoPrefabClass<MessageFullComboController>(PrefabsForCloneNum.MessageFullCombo);
            _FullCombo.transform.SetParent(MainDrawCanvas.transform);
            _FullCombo.Create();
            PlaySe(SoundDefine.SeNameFullCombo);
        }
        yield return new WaitForSeconds(PlayEndWaitTime);

        if (!IsPreviewMode) {
            if (!string.IsNullOrEmpty(TransactionID)) {
                yield return StartCoroutine(RunSaveLive());
            } else {
                IsSaveLiveEnd = true;
            }
            while (!IsSaveLiveEnd) {
                yield return null;
            }
        } else {
            OnEndPreview();
        }
        StopSe();
        yield return new WaitForSeconds(0.5f);
        IsResultEnd = true;
    }

    /// <summary>
    /// Unlike the clear path, this has no preview branch and loads its message prefab straight from
    /// Resources. The save and wait steps match the clear path.
    /// </summary>
    private IEnumerator CoPlayEndNotClear() {
        if (!IsLiveAttackMode()) {
            SetTriggerCharaAnim("Lose"); // おわり ざんねん
            PlaySe(SoundDefine.SeNameAttackModeNotClear);
        }
        PlaySe(SoundDefine.SeNumber.Booing); // ブーイング
        MessageNotClearController _NotClear =
            (MessageNotClearController) Instantiate(
                Resources.Load<MessageNotClearController>(LivePrefabsPath + "MessageNotClear"));
        _NotClear.transform.SetParent(MainDrawCanvas.transform);
        _NotClear.Create();
        yield return new WaitForSeconds(PlayEndWaitTime);
        if (!string.IsNullOrEmpty(TransactionID)) {
            yield return StartCoroutine(RunSaveLive());
        } else {
            IsSaveLiveEnd = true;
        }
        while (!IsSaveLiveEnd) {
            yield return null;
        }
        StopSe();
        yield return new WaitForSeconds(0.5f);
        IsResultEnd = true;
    }

    /// <summary>
    /// An instrument is triggered only when the youkai at the same index exists, and
    /// InstrumentAnimList is indexed with the same index.
    /// </summary>
    protected void SetTriggerCharaAnim(String animeName) {
        if (YoukaiAnimList != null) {
            for (int i = 0; i < YoukaiAnimList.Length; i++) {
                if (YoukaiAnimList[i] != null) {
                    YoukaiAnimList[i].SetTrigger(animeName);
                    if (InstrumentAnimList[i] != null) {
                        InstrumentAnimList[i].SetTrigger(animeName);
                    }
                }
            }
        }
    }

    protected void SetTriggerCharaAnim(int charaNum, String animeName)
    {
        if (YoukaiAnimList != null && YoukaiAnimList[charaNum] != null)
        {
            YoukaiAnimList[charaNum].SetTrigger(animeName);
            if (InstrumentAnimList[charaNum] != null)
            {
                InstrumentAnimList[charaNum].SetTrigger(animeName);
            }
        }
    }

    protected void SetTriggerTargetArtist(String animeName, TargetPanelPattern targetPattern) {
        for (int i = 0; i < 5; i++) {
            if (IsGetTargetPanel(i, targetPattern)) {
                SetTriggerCharaAnim(i, animeName);
            }
        }
    }

    /// <summary>
    /// Sorts a character by the x of its current panel. When |x| &gt;= PanelCheckThird it is Side,
    /// otherwise when |x| &gt;= PanelCheckSecond it is Middle, otherwise Center. With hypothetical
    /// limits of 100 and 200, x = -250 is Side, 150 is Middle and 50 is Center.
    /// </summary>
    private Boolean IsGetTargetPanel(int charaNum, TargetPanelPattern targetPattern) {
        TargetPanelPattern _targetPanel = TargetPanelPattern.Center;
        Vector2 _currentTarget = AttackModeControllerList[charaNum].GetCurrentPanelPos();
        if (-PanelCheckThird >= _currentTarget.x || _currentTarget.x >= PanelCheckThird) {
            _targetPanel = TargetPanelPattern.Side;
        } else if (-PanelCheckSecond >= _currentTarget.x || _currentTarget.x >= PanelCheckSecond) {
            _targetPanel = TargetPanelPattern.Middle;
        }
        return _targetPanel == targetPattern;
    }

    /// <summary>
    /// Passing 0 is the break case. With the ComboNotReset skill the combo goes on by one instead;
    /// without it, a break clears ComboFull. The maximum is updated after every change.
    /// </summary>
    private void SetComboCount(int count)
    {
        if (count == 0)
        {
            if (IsSkill(SkillType.ComboNotReset))
            {
                // For example, with the skill and ComboCount 12, a break sets the count to 13 and
                // leaves ComboFull true.
                count = ComboCount + 1;
            }
            else
            {
                ComboFull = false;
            }
        }
        ComboCount = count;
        if (ComboCount > ComboCountMax)
        {
            ComboCountMax = ComboCount;
        }
    }

    /// <summary>
    /// HP stays within 0 to 100: 95 + 10 gives 100, and 3 - 10 gives 0. Tutorials ignore HP
    /// changes, and attack mode also updates the damage flash.
    /// </summary>
    internal void AddHitPointGaugePoint(float addPoint) {
        if (IsTutorial()) {
            return;
        }
        HitPoint = Mathf.Clamp(HitPoint + addPoint, 0f, 100f);
        if (IsLiveAttackMode()) {
            HpDamageFlashController.SetHpDamageFlash(HitPoint);
        }
    }

    protected float GetHitPoint()
    {
        return HitPoint;
    }

    /// <summary>
    /// The point is subtracted, so a positive value lowers the gauge: 5 - 8 clamps to 0. In a
    /// tutorial or tutorial live battle the floor is raised to 1, so the gauge never reaches 0
    /// there.
    /// </summary>
    protected void AddAudienceGaugePointOnce(int arrayIndex, float point)
    {
        float comboRateValue = point;
        AudiencePoint[arrayIndex] = Mathf.Clamp((AudiencePoint[arrayIndex] - comboRateValue), 0f, 100f);
        if (IsTutorial() || IsSetTutorialLiveBattleID())
        {
            if (AudiencePoint[arrayIndex] <= 0f)
            {
                AudiencePoint[arrayIndex] = 1f;
            }
        }
    }

    private void SetAudiencePointAll(float point)
    {
        for (int i = 0; i < AudiencePoint.Length; i++)
        {
            AudiencePoint[i] = point;
        }
    }

    /// <summary>
    /// The plus animation plays only when the clamped value actually rises, so adding at 100 plays
    /// nothing.
    /// </summary>
    private void AddYoukiGaugePoint(float addPoint) {
        float _PrevYoukiPoint = YoukiPoint;
        YoukiPoint += addPoint;
        YoukiPoint = Mathf.Clamp(YoukiPoint, 0f, 100f);
        if (YoukiPoint > _PrevYoukiPoint) {
            YoukiGaugeController.SetPlusAnim();
        }
    }

    /// <summary>
    /// The point is added to the current value, not assigned, and the clamped result is then pushed
    /// to the gauge display. This also lifts the tutorial appeal-move ban.
    /// </summary>
    private void SetYoukiGaugePointForce(float point) {
        AddYoukiGaugePoint(point);
        YoukiGaugeController.SetPoint(YoukiPoint);
        IsBanTutorialAppealWaza = false;
    }

    private void AddPoints() {
    }
}
