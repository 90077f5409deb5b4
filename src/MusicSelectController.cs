/*
 * Sets up the song selection screen from the scene's delivery data and the current unit, waits for
 * three atlas categories, then initialises the list and an optional tutorial script. Leaving the
 * screen goes one of three ways: back to home or stage select, to unit select, or into a live
 * through a server begin-live request whose reply fills the live delivery. Pressing play on a song
 * that is not installed runs a confirm-and-download flow instead. Taps pass through IsTapBan,
 * which refuses them until Init finishes and while a live start, a unit-select change or a
 * download is under way.
 */
using MasterData;
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Collections;
using System.Linq;

public class MusicSelectController : UseSceneBase
{
    [SerializeField]
    MusicSelectListController ListController;

    /// <summary>
    /// Stage id sent to the server instead of the delivered one whenever the screen is not in
    /// live-battle mode; RunBeginLive writes it into CurrentStageID.
    /// </summary>
    public static readonly int RhythmStageID = 9999;

    /// <summary>
    /// Set true in OnPlay, then cleared as soon as any unit slot is empty or cannot be resolved to
    /// a user youkai.
    /// </summary>
    bool IsPlay;

    /// <summary>
    /// Only the LiveBattle value is tested, through IsLiveBattle; without delivery data it keeps
    /// the enum's default value.
    /// </summary>
    MusicSelectDelivery.Type CurrentDeliveryType;

    /// <summary>
    /// These five are copied from the delivery in GetDeliveryData; without a delivery only
    /// CurrentStageID is set and the others stay 0.
    /// </summary>
    int CurrentStageID;
    int InitialMusicID;
    int InitialDifficulty;
    int CurrentStageIconIndex;
    int CurrentSortNumber;

    string TransactionID = string.Empty;
    int[] DeliveryYoukaiAppealActivations;

    /// <summary>
    /// Starts as the current unit's members in slot order and is replaced by the server's list
    /// after a successful begin-live; the live delivery and the appeal activations both read it.
    /// </summary>
    internal List<UserYoukai> UserYoukais;
    /// <summary>
    /// Null until RunBeginLive succeeds; IsBoss looks at its first entry.
    /// </summary>
    List<int> AudienceYoukaiIds;
    List<int> AudienceYoukaiLevels;
    public bool IsInit { get; private set; }
    /// <summary>
    /// Seconds waited after ListController.BeginLive before the live scene is requested.
    /// </summary>
    float LiveBeginTime = 1.0f;
    readonly Color32 GrayOutColor = new Color32(166, 166, 166, 255);
    List<int> DropItemIDs;

    /// <summary>
    /// Non-null while the detail dialog is open; its close callback clears it, and Update ignores
    /// the back key until then.
    /// </summary>
    MusicDetailController MusicDetail;

    /// <summary>
    /// Holds the download coroutine for its whole run; IsTapBan treats a non-null value as busy, so
    /// it is assigned before StartCoroutine.
    /// </summary>
    IEnumerator DownloadMusicCoroutine;
    /// <summary>
    /// Set when RunBeginLive starts and cleared only on failure, so after a successful start every
    /// tap stays refused until the scene changes.
    /// </summary>
    bool IsBeginLive;
    /// <summary>
    /// Set in OnUnitSelect and not cleared here, which keeps taps refused while the unit select
    /// scene loads.
    /// </summary>
    bool IsUnitSelect;

    MusicSelectDelivery ReceiveDeliveryData;

    bool IsPlayTutorial;

    #region Coroutine

    /// <summary>
    /// Both overrides of UseSceneBase end at once; setup runs from Awake instead.
    /// </summary>
    public override IEnumerator RestartScene()
    {
        yield break;
    }

    protected override IEnumerator OnStart()
    {
        yield break;
    }

    /// <summary>
    /// IsInit is cleared before Init starts, so every tap handler returns early while loading.
    /// </summary>
    void Awake()
    {
        IsInit = false;
        StartCoroutine(Init());
    }

    /// <summary>
    /// Order matters: delivery data first, since the list needs the initial song, difficulty and
    /// sort, then the atlases the list draws with, then the tutorial check once the list exists.
    /// </summary>
    IEnumerator Init()
    {
        GetDeliveryData();

        UserUnit unit = Singleton<UserDataManager>.Instance.GetUserUnit(Singleton<UserDataManager>.Instance.GetCurrentUnitNo());

        var youkais = new List<UserYoukai>();
        // A slot whose id has no user youkai still adds an entry here, so the list length always
        // equals the unit's slot count.
        for (int i = 0; i < unit.user_youkai_ids.Length; i++)
        {
            UserYoukai youkai = Singleton<UserDataManager>.Instance.GetUserYoukai(unit.user_youkai_ids[i]);
            youkais.Add(youkai);
        }
        UserYoukais = youkais;

        Singleton<AtlasDataManager>.Instance.Init(AtlasDataManager.Category.CDJaket);
        Singleton<AtlasDataManager>.Instance.Init(AtlasDataManager.Category.MusicTitle);
        Singleton<AtlasDataManager>.Instance.Init(AtlasDataManager.Category.ItemIcon);
        // Polls once per frame until all three atlas categories report finished.
        bool loop = true;
        while (loop)
        {
            if (Singleton<AtlasDataManager>.Instance.IsInitEnd(AtlasDataManager.Category.CDJaket) &&
                Singleton<AtlasDataManager>.Instance.IsInitEnd(AtlasDataManager.Category.MusicTitle) &&
                Singleton<AtlasDataManager>.Instance.IsInitEnd(AtlasDataManager.Category.ItemIcon))
            {
                loop = false;
                break;
            }
            yield return 0;
        }

        // With no delivery data, the initial song id, difficulty and sort are all 0.
        ListController.Init(CurrentSortNumber, InitialMusicID, InitialDifficulty);

        MusicSelectListData data = ListController.GetCurrentMusicData();
        // Prepares the preview cue of whichever song the list selected after Init.
        CreateSoundSourceBgmName(data.PreviewBgmCueName);

        yield return 0;

        // Outside live battle, a failed first play picks the after-lose script and otherwise the
        // scene's script, and both callbacks reset the difficulty to 0; in live battle the scene
        // script runs without a callback.
        if (IsLiveBattle() == false)
        {
            if (Singleton<ScriptManager>.Instance.CheckFirstPlayFailed())
            {
                IsPlayTutorial = Singleton<ScriptManager>.Instance.CheckScriptStart(ScriptManager.ScriptTimingID.RythmAfterLose, () =>
                {
                    ListController.ChangeDifficulty(0, true);
                });
            }
            else
            {
                IsPlayTutorial = Singleton<ScriptManager>.Instance.CheckScriptStart(GameSceneName.MusicSelect, false, null, () =>
                {
                    ListController.ChangeDifficulty(0, true);
                });
            }
        }
        else
        {
            IsPlayTutorial = Singleton<ScriptManager>.Instance.CheckScriptStart(GameSceneName.MusicSelect);
        }

        if (IsPlayTutorial)
        {
            GrayOutImageForTutorial();
        }

        // These flags are set last, so taps unlock only after the tutorial decision and grey-out
        // are done.
        IsReadyScene = true;
        IsInit = true;
    }

    /// <summary>
    /// Outside live battle, shows the overlay that blocks unit select while the current song is not
    /// downloaded.
    /// </summary>
    public void SetActiveUnitSelectButtonOff()
    {
        if (IsLiveBattle() == false && ListController != null)
        {
            UnitSelectButtonOff.SetActive(ListController.IsNotDownload());
        }
    }

    #endregion

    #region Dialog CallBack

    /// <summary>
    /// The selection is saved before the loading check, so it is stored even when the scene change
    /// is skipped. Live battle returns to stage select with the stage icon index; otherwise it goes
    /// home.
    /// </summary>
    public void OnBackScene()
    {
        if (IsTapBan())
        {
            return;
        }

        Debug.Log("Back Button click!");
        Singleton<UserDataManager>.Instance.SetCurrentMusicNo(ListController.GetCurrentMusicData().ID);
        Singleton<UserDataManager>.Instance.SetCurrentDifficulty(ListController.GetCurrentDifficulty());
        Singleton<UserDataManager>.Instance.SetCurrentMusicSort(ListController.GetCurrentSortStatus());

        if (!Singleton<GameSceneManager>.Instance.IsLoading())
        {
            Debug.Log("Next Scene!!");
            if (IsLiveBattle())
            {
                StageSelectDelivery sendDeliveryData = new StageSelectDelivery();
                sendDeliveryData.DeliveryType = StageSelectDelivery.Type.MusicSelect;
                sendDeliveryData.SelectedStageIconIndex = CurrentStageIconIndex;

                Singleton<GameSceneManager>.Instance.ChangeScene(GameSceneName.StageSelect, sendDeliveryData);
            }
            else
            {
                Singleton<GameSceneManager>.Instance.ChangeScene(GameSceneName.Home);
            }
        }
    }

    public void OnSetDifficulty(int difficulry)
    {
        if (IsTapBan())
        {
            return;
        }
        ListController.ChangeDifficulty(difficulry);
    }

    /// <summary>
    /// The close callback clears MusicDetail, which lets the back key act again.
    /// </summary>
    public void OnMusicDetailButton()
    {
        if (IsTapBan())
        {
            return;
        }

        MusicDetail = MusicDetailController.StartDialog(() =>
        {
            MusicDetail = null;
        });
        MusicDetail.Init(
            ListController.GetCurrentMusicData().ID,
            ListController.GetCurrentDifficulty(),
            (int)MusicDetailController.DialogType.MusicSelect,
            true
        );
    }

    public void OnPlay()
    {
        if (IsTapBan())
        {
            return;
        }

        // An undownloaded song starts the download flow instead of a live; nothing below runs.
        if (ListController.IsNotDownload())
        {
            DownloadMusicCoroutine = CoDownloadMusic(ListController.GetCurrentMusicData().ID);
            StartCoroutine(DownloadMusicCoroutine);
        }
        else
        {
            UserUnit unit = Singleton<UserDataManager>.Instance.GetUserUnit(Singleton<UserDataManager>.Instance.GetCurrentUnitNo());
            IsPlay = true;
            // Example: slot ids {12, 0, 7} stop at index 1 because 0 is not a valid id, so the
            // live is not started and the shortage dialog opens.
            for (int i = 0; i < unit.user_youkai_ids.Length; i++)
            {
                if (unit.user_youkai_ids[i] <= 0)
                {
                    IsPlay = false;
                    ListController.SetIsPlay(false);
                    break;
                }

                if (Singleton<UserDataManager>.Instance.GetUserYoukai(unit.user_youkai_ids[i]) == null)
                {
                    IsPlay = false;
                    ListController.SetIsPlay(false);
                    break;
                }
            }

            if (IsPlay)
            {
                // Live battle goes through unit select first instead of starting the live here.
                if (IsLiveBattle())
                {
                    OnUnitSelect();
                }
                else
                {
                    StartCoroutine(CoOnPlay());
                }
            }
            else
            {
                // The variable is declared before the call so the OK callback can close the same
                // dialog.
                DialogController dialog = null;
                dialog = DialogController.StartDialog(
                    "メンバー不足",
                    "ユニットのメンバーが足りていません。",
                    () =>
                    {
                        dialog.CloseDialog();
                    });
                ListController.SetIsPlay(false);
            }
        }
    }

    /// <summary>
    /// Masks the header for the whole sequence: begin-live request, list animation, wait, then
    /// building the live delivery and changing scene.
    /// </summary>
    IEnumerator CoOnPlay()
    {
        Singleton<HeaderManager>.Instance.SetMask(true);

        // RunBeginLive fills TransactionID, UserYoukais, AudienceYoukaiIds, AudienceYoukaiLevels
        // and DropItemIDs from the server reply. The ToArray calls below read those lists, so this
        // wait has to come first. If the request fails, IsBeginLive is reset and these lists may
        // still be null, so the mask is cleared and the coroutine stops there.
        yield return StartCoroutine(RunBeginLive());
        if (!IsBeginLive)
        {
            Singleton<HeaderManager>.Instance.SetMask(false);
            yield break;
        }

        // The list's begin-live display gets LiveBeginTime seconds before the scene change.
        ListController.BeginLive();
        yield return new WaitForSeconds(LiveBeginTime);

        Singleton<GameManager>.Instance.ResetIngameSetting();

        LiveDelivery sendDeliveryData = new LiveDelivery();

        Singleton<AtlasDataManager>.Instance.AllEnd();
        Singleton<ImageDataManager>.Instance.AllEnd();

        Singleton<UserDataManager>.Instance.SetCurrentMusicNo(ListController.GetCurrentMusicData().ID);
        Singleton<UserDataManager>.Instance.SetCurrentDifficulty(ListController.GetCurrentDifficulty());
        Singleton<UserDataManager>.Instance.SetCurrentMusicSort(ListController.GetCurrentSortStatus());

        // A score id of 0 or below skips this; otherwise the first matching score whose
        // possession_state is 1 is moved to 2 and saved, and the loop stops.
        int currentMusicScoreId = ListController.GetCurrentMusicData().MusicScoreID;
        if (currentMusicScoreId > 0)
        {
            List<UserMusicScore> userMusicScoreList = Singleton<UserDataManager>.Instance.GetUserMusicScoreList();
            foreach (UserMusicScore userMusicScore in userMusicScoreList)
            {
                if (userMusicScore.music_score_id == currentMusicScoreId && userMusicScore.possession_state == 1)
                {
                    userMusicScore.possession_state = 2;
                    Singleton<UserDataManager>.Instance.UpdateUserMusicScore(userMusicScore);
                    break;
                }
            }
        }

        // Unit numbers are one-based and the list is zero-based: current unit 3 reads index 2.
        int unitNumber = Singleton<UserDataManager>.Instance.GetCurrentUnitNo() - 1;
        int[] UserYoukaiIds = Singleton<UserDataManager>.Instance.GetUserUnitList()[unitNumber].user_youkai_ids;

        sendDeliveryData.UserYoukaiIds = UserYoukaiIds;
        sendDeliveryData.BgmNumber = ListController.GetCurrentMusicData().ID;
        sendDeliveryData.StageID = CurrentStageID;
        sendDeliveryData.TransactionID = TransactionID;
        // These ToArray calls need the lists that RunBeginLive filled on success.
        sendDeliveryData.UserYoukais = UserYoukais.ToArray();
        sendDeliveryData.AudienceYoukaiIds = AudienceYoukaiIds.ToArray();
        sendDeliveryData.AudienceYoukaiLevels = AudienceYoukaiLevels.ToArray();
        sendDeliveryData.difficulty = ListController.GetCurrentDifficulty();
        sendDeliveryData.isGuestBoss = IsBoss();
        sendDeliveryData.IsAttackMode = IsLiveBattle();
        sendDeliveryData.YoukaiAppealActivations = Singleton<GameManager>.Instance.GetYoukaiAppealActivations(IsLiveBattle(), ListController.GetCurrentMusicData().ID, UserYoukais);
        sendDeliveryData.DropItemIDs = DropItemIDs.ToArray();

        // Attack mode, which equals live-battle mode, chooses LiveBattle; otherwise LiveRhythm.
        GameSceneName nextSceneName = sendDeliveryData.IsAttackMode ? GameSceneName.LiveBattle : GameSceneName.LiveRhythm;
        Singleton<GameSceneManager>.Instance.ChangeScene(nextSceneName, sendDeliveryData, false, true, true, true, false);
        Singleton<HeaderManager>.Instance.SetMask(false);
    }

    /// <summary>
    /// Play and back are blocked, then the coroutine waits for the dialog to close; both buttons
    /// clear isShowDialog in the close callback, but only confirm sets isDownloadStart.
    /// </summary>
    IEnumerator CoDownloadMusic(int musicId)
    {
        PlayButtonOff.SetActive(true);
        BackButtonOff.SetActive(true);

        bool isDownloadStart = false;
        bool isShowDialog = true;

        DialogController dialog = null;
        dialog = DialogController.StartDialog(
            TextDatabase.Get("DLC_DIALOG_DOWNLOAD_MUSIC"),
            () =>
            {
                isDownloadStart = true;
                dialog.CloseDialog(() =>
                {
                    isShowDialog = false;
                });
            },
            () =>
            {
                dialog.CloseDialog(() =>
                {
                    isShowDialog = false;
                });
            }
        );

        while (isShowDialog)
        {
            yield return null;
        }

        if (isDownloadStart)
        {
            // The install is polled once per frame between the loading screen's Begin and End.
            Singleton<Loading>.Instance.Begin();

            Singleton<SoundManager>.Instance.EntryIndividualInstallFile(musicId);
            Singleton<SoundManager>.Instance.StartIndividualInstall();

            while (!Singleton<SoundManager>.Instance.IsIndividualInstallFinished())
            {
                yield return null;
            }

            Singleton<Loading>.Instance.End();

            // On success the song is marked with status 1 and its list entry refreshed; on failure
            // a write failure selects the file-specific message instead of the simple one.
            if (Singleton<SoundManager>.Instance.IsInstallSucceeded())
            {
                UpdateMusicData(musicId, 1);
                ListController.UpdateDownloadMusicData(musicId);
            }
            else
            {
                string textKey = "DLC_DIALOG_DOWNLOAD_FAILED_MUSIC_SIMPLE";

                if (!Singleton<SoundManager>.Instance.IsInstallSucceededWrite())
                {
                    // ファイル書き込みに失敗した場合、エラーメッセージを切り替える
                    textKey = "DLC_DIALOG_DOWNLOAD_FAILED_MUSIC_FILE_SIMPLE";
                }

                // The flag is reused so the same loop waits for the failure dialog to close.
                isShowDialog = true;
                dialog = DialogController.StartDialog(
                    TextDatabase.Get(textKey),
                    () =>
                    {
                        dialog.CloseDialog(() =>
                        {
                            isShowDialog = false;
                        });
                    },
                    true,
                    false
                );

                while (isShowDialog)
                {
                    yield return null;
                }
            }
        }

        // Runs after a cancel, a success or a failure alike: it recomputes the unit-select
        // overlay, releases play and back, and clears the coroutine field so taps unlock.
        SetActiveUnitSelectButtonOff();
        PlayButtonOff.SetActive(false);
        BackButtonOff.SetActive(false);
        DownloadMusicCoroutine = null;
        yield break;
    }

    /// <summary>
    /// Example: release index 4 becomes 5, is stored in memory and in the save slot, and is written
    /// as release_index on the song record; the whole music data list is then saved.
    /// </summary>
    void UpdateMusicData(int musicId, int musicStatus)
    {
        // 開放の順番を入れる
        int musicReleaseIndex = Singleton<UserDataManager>.Instance.GetCurrentMusicReleaseIndex() + 1;
        Singleton<UserDataManager>.Instance.SetCurrentMusicReleaseIndex(musicReleaseIndex);
        UserSaveData.Set(UserSaveData.SaveNumber.CurrentMusicReleaseIndex, musicReleaseIndex, GameDataManager.SaveType.Number1);

        //解放ステータスをダウンロード済みにする
        UserMusicData userMusicData = new UserMusicData();
        userMusicData.music_id = musicId;
        userMusicData.music_status = musicStatus;
        userMusicData.release_index = musicReleaseIndex;
        Singleton<UserDataManager>.Instance.UpdateUserMusicData(userMusicData);

        // リスト更新
        UserSaveData.Set(UserSaveData.SaveNumber.UserMusicDataList, Singleton<UserDataManager>.Instance.GetUserMusicDataList());
        UserSaveData.Save();
    }

    IEnumerator RunBeginLive()
    {
        // This repeats the tap gate for when CoOnPlay is started directly. If it blocks, nothing
        // is sent, and CoOnPlay goes on only if IsBeginLive was already set.
        if (IsTapBan())
        {
            yield break;
        }

        // Set before the request so further taps are refused while it is in flight.
        IsBeginLive = true;

        MessageQuestBeginLive.MessageSendData sendData = new MessageQuestBeginLive.MessageSendData();
        if (!IsLiveBattle())
        {
            CurrentStageID = RhythmStageID;
        }

        int musicID = ListController.GetCurrentMusicData().ID;
        // The score is looked up by song id and the list's difficulty cast to Difficulty; its Id
        // is what the server receives.
        MasterData.MusicScore musicScore = MusicScoreDatabase.GetMusicIDAndDifficulty(musicID, (Difficulty)ListController.GetCurrentDifficulty());

        sendData.stage_id = CurrentStageID;
        sendData.music_score_id = musicScore.Id();
        sendData.unit_no = Singleton<UserDataManager>.Instance.GetCurrentUnitNo();

        MessageQuestBeginLive msg = new MessageQuestBeginLive(sendData);
        // Connection errors are retried by the message itself before IsSuccess is checked.
        msg.IsRetryWithConnectionError = true;
        yield return StartCoroutine(msg.Send());

        // On failure an error is reported and the flag reset, which leaves the lists below
        // unchanged.
        if (!msg.IsSuccess)
        {
            FatalError.ReportBreak(GameErrorCode.LiveBeginFailed, "ライブ開始失敗");
            IsBeginLive = false;
        }
        else
        {
            MessageQuestBeginLive.MessageReceiveData receiveData = msg.ReceiveData as MessageQuestBeginLive.MessageReceiveData;
            // User data is refreshed with the server time before the reply's fields replace the
            // local ones.
            Singleton<UserDataManager>.Instance.SetUserData(receiveData.user, msg.ServerTime);

            TransactionID = receiveData.transaction_id;
            UserYoukais = receiveData.user_youkais;
            AudienceYoukaiIds = receiveData.audience_youkai_ids;
            AudienceYoukaiLevels = receiveData.audience_youkai_levels;
            DropItemIDs = receiveData.drop_item_ids;
        }
    }

    /// <summary>
    /// Saves the selection and sends song, stage, difficulty, sort and appeal activations to unit
    /// select; DefaultSelectUnitNumber -1 is passed unchanged, and Code and MusicID both carry the
    /// song id.
    /// </summary>
    public void OnUnitSelect()
    {
        if (IsTapBan())
        {
            return;
        }
        IsUnitSelect = true;

        Singleton<UserDataManager>.Instance.SetCurrentMusicNo(ListController.GetCurrentMusicData().ID);
        Singleton<UserDataManager>.Instance.SetCurrentDifficulty(ListController.GetCurrentDifficulty());
        Singleton<UserDataManager>.Instance.SetCurrentMusicSort(ListController.GetCurrentSortStatus());

        UnitSelectDelivery sendDeliveryData = new UnitSelectDelivery();

        if (IsLiveBattle())
        {
            sendDeliveryData.DeliveryType = UnitSelectDelivery.Type.LiveBattle;
        }
        else
        {
            sendDeliveryData.DeliveryType = UnitSelectDelivery.Type.Rhythm;
        }

        sendDeliveryData.Code = ListController.GetCurrentMusicData().ID;
        sendDeliveryData.StageID = CurrentStageID;
        sendDeliveryData.SelectedStageIconIndex = CurrentStageIconIndex;
        sendDeliveryData.Difficulty = ListController.GetCurrentDifficulty();
        sendDeliveryData.SortNumber = ListController.GetCurrentSortStatus();
        sendDeliveryData.YoukaiAppealActivations = Singleton<GameManager>.Instance.GetYoukaiAppealActivations(IsLiveBattle(), ListController.GetCurrentMusicData().ID, UserYoukais);
        sendDeliveryData.DefaultSelectUnitNumber = -1;
        sendDeliveryData.MusicID = ListController.GetCurrentMusicData().ID;
        sendDeliveryData.MusicScoreID = ListController.GetCurrentMusicData().MusicScoreID;

        Singleton<GameSceneManager>.Instance.ChangeScene(GameSceneName.UnitSelect, sendDeliveryData);
    }

    #endregion

    #region Getter

    /// <summary>
    /// Refuses a tap before Init ends, while a live start, unit-select change or download is in
    /// progress, and whenever more than one finger touches the screen.
    /// </summary>
    public bool IsTapBan()
    {
        if (!IsInit)
        {
            return true;
        }

        if (IsBeginLive || IsUnitSelect || DownloadMusicCoroutine != null)
        {
            return true;
        }

        if (Input.touchCount > 1)
        {
            return true;
        }

        return false;
    }

    internal bool IsLiveBattle()
    {
        return (CurrentDeliveryType == MusicSelectDelivery.Type.LiveBattle);
    }

    /// <summary>
    /// With audience youkai from the server, the first one's boss flag decides; otherwise the stage
    /// master's category is compared with 2. Before a begin-live reply the list is null, so the
    /// stage decides.
    /// </summary>
    internal bool IsBoss()
    {
        bool isBoss = false;

        if (AudienceYoukaiIds != null && 0 < AudienceYoukaiIds.Count)
        {
            var audienceYoukai = Database<MasterData.AudienceYoukai>.Get(AudienceYoukaiIds[0]);
            isBoss = audienceYoukai.BossFlag() != 0;
        }
        else
        {
            var masterStage = Database<MasterData.Stage>.Get(CurrentStageID);
            isBoss = masterStage.Category() == 2;
        }

        return isBoss;
    }

    /// <summary>
    /// ステージID取得
    /// </summary>
    internal int GetStageID()
    {
        return CurrentStageID;
    }

    #endregion

    #region Common methods

    /// <summary>
    /// Any delivery that is not a MusicSelectDelivery yields null here, and then only the stage id
    /// is set, to 101.
    /// </summary>
    void GetDeliveryData()
    {
        ReceiveDeliveryData = Singleton<GameSceneManager>.Instance.DeliveryData as MusicSelectDelivery;

        if (ReceiveDeliveryData != null)
        {
            CurrentDeliveryType = ReceiveDeliveryData.DeliveryType;
            CurrentStageID = ReceiveDeliveryData.StageId;
            CurrentStageIconIndex = ReceiveDeliveryData.StageIconIndex;
            InitialMusicID = ReceiveDeliveryData.MusicId;
            CurrentSortNumber = ReceiveDeliveryData.SortNumber;
            InitialDifficulty = ReceiveDeliveryData.Difficulty;
            DeliveryYoukaiAppealActivations = ReceiveDeliveryData.YoukaiAppealActivations;
        }
        else
        {
            CurrentStageID = 101;
        }
    }

    #endregion
    /// <summary>
    /// Passes 0 as the second argument to the two-argument StartBgm.
    /// </summary>
    internal void StartBgm(string cueName)
    {
        StartBgm(cueName, 0);
    }

    /// <summary>
    /// Only images active in the hierarchy are tinted; inactive ones keep their colour.
    /// </summary>
    void GrayOutImageForTutorial()
    {
        for (int i = 0; i < GrayOutImageListForTutorialList.Length; i++)
        {
            if (GrayOutImageListForTutorialList[i].gameObject.activeInHierarchy)
            {
                GrayOutImageListForTutorialList[i].color = GrayOutColor;
            }
        }
    }

    /// <summary>
    /// 戻るボタン押した時の処理
    /// </summary>
    void Update()
    {
        // 戻るボタン押した時の処理
        if (cTouchUtil.IsBackKeyDown())
        {
            // The hardware back key taps the back button only when no scene change is running,
            // taps are allowed, the script has finished, no detail dialog or download is open and
            // no achievement dialog is shown.
            if (Singleton<GameSceneManager>.Instance.IsChangingScene == false)
            {
                if (!IsTapBan())
                {
                    if (Singleton<ScriptManager>.Instance.IsFinished() == true) //スクリプトが終了している時だけ操作可能
                    {
                        if (MusicDetail == null)
                        {
                            if (DownloadMusicCoroutine == null)
                            {
                                if (Singleton<HeaderManager>.Instance.IsShowAchieveDialog() == false)
                                {
                                    cTouchUtil.EmulateTapButton(BackButton);
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 戻るボタン押下
    /// </summary>
    [SerializeField]
    Button BackButton;

    /// <summary>
    /// ユニット変更ボタン押下NGボタン
    /// </summary>
    [SerializeField]
    GameObject UnitSelectButtonOff;

    /// <summary>
    /// 戻るボタン押下NGボタン
    /// </summary>
    [SerializeField]
    GameObject BackButtonOff;

    /// <summary>
    /// プレイボタン押下NGボタン
    /// </summary>
    [SerializeField]
    GameObject PlayButtonOff;

    /// <summary>
    /// チュートリアルグレーアウト対象リスト
    /// </summary>
    [SerializeField]
    Image[] GrayOutImageListForTutorialList;
}
