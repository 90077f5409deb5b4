/*
 * Drives a song-select carousel of seven jacket objects per difficulty (Easy, Normal, Hard). It
 * turns drags and button presses into animated one-step scrolls and keeps each jacket mapped to a
 * song entry. Init loads the song lists from user and master data, records each jacket's starting
 * transform as the pose of its slot, and seeds two parallel per-object arrays: the slot each
 * jacket occupies and the list index it shows. Each frame, CheckScroll starts a step, UpdateScroll
 * moves every jacket toward its neighbouring slot, and EndScroll rotates the slot and index
 * arrays, fills in the jacket entering from off screen and refreshes UIController. In live battle
 * every per-difficulty getter returns the Normal arrays, so all difficulties share one list.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;

internal class MusicSelectListController : MonoBehaviour
{
    /// <summary>
    /// Slots form a ring in value order. A right scroll moves each jacket to the next value, with
    /// LeftCenter wrapping to Center, and a left scroll moves it to the previous value. Max is the
    /// slot count, 7, and sizes every per-slot array.
    /// </summary>
    internal enum JacketPlacement
    {
        Center,
        RightCenter,
        Right,
        RightOffScreen,
        LeftOffScreen,
        Left,
        LeftCenter,
        Max
    }

    /// <summary>
    /// Wait means a touch or button has armed a scroll that CheckScroll may start. End means idle.
    /// The two scroll values hold for the length of one animation.
    /// </summary>
    internal enum ScrollStatus
    {
        Wait,
        RihgtScroll,
        LeftScroll,
        End,
    }

    /// <summary>
    /// Values are matched against the sortNumber passed to ChangeSort and are returned as an int by
    /// GetCurrentSortStatus.
    /// </summary>
    internal enum SortStatus
    {
        Date,
        Level,
        Alphabetical,
    }

    /// <summary>
    /// One panel per difficulty, indexed by the difficulty value; only the panel whose index equals
    /// CurrentDifficulty is kept active.
    /// </summary>
    [SerializeField]
    private GameObject[] JacketPanelList;
    /// <summary>
    /// Seven jackets per difficulty. InitJacket records the starting local transform of element i
    /// as the pose of slot i, so the element order has to follow JacketPlacement.
    /// </summary>
    [SerializeField]
    private GameObject[] EasyJacketObjList;
    [SerializeField]
    private GameObject[] NormalJacketObjList;
    [SerializeField]
    private GameObject[] HardJacketObjList;

    /// <summary>
    /// Per-slot poses for Easy, indexed by JacketPlacement, filled once in InitJacket and read by
    /// UpdateScroll as the two ends of each movement; the Normal and Hard groups below use the same
    /// layout.
    /// </summary>
    private Vector3[] EasyJacketPositons = new Vector3[(int)JacketPlacement.Max];
    private Vector3[] EasyJacketAngles = new Vector3[(int)JacketPlacement.Max];
    private Vector3[] EasyJacketScales = new Vector3[(int)JacketPlacement.Max];
    [SerializeField]
    public int[] EasyJacketPlacementStatusList = new int[(int)JacketPlacement.Max];
    [SerializeField]
    public int[] EasyMusicStatusList = new int[(int)JacketPlacement.Max];

    private Vector3[] NormalJacketPositons = new Vector3[(int)JacketPlacement.Max];
    private Vector3[] NormalJacketAngles = new Vector3[(int)JacketPlacement.Max];
    private Vector3[] NormalJacketScales = new Vector3[(int)JacketPlacement.Max];
    [SerializeField]
    public int[] NormalJacketPlacementStatusList = new int[(int)JacketPlacement.Max];
    [SerializeField]
    public int[] NormalMusicStatusList = new int[(int)JacketPlacement.Max];

    private Vector3[] HardJacketPositons = new Vector3[(int)JacketPlacement.Max];
    private Vector3[] HardJacketAngles = new Vector3[(int)JacketPlacement.Max];
    private Vector3[] HardJacketScales = new Vector3[(int)JacketPlacement.Max];
    [SerializeField]
    public int[] HardJacketPlacementStatusList = new int[(int)JacketPlacement.Max];
    [SerializeField]
    public int[] HardMusicStatusList = new int[(int)JacketPlacement.Max];

    /// <summary>
    /// True marks a slot with no song to show. InitJacket sets these when a difficulty has fewer
    /// than four songs, and EndScroll shifts them in limited mode. CheckScroll and
    /// SetActiveScrollButton read the LeftCenter and RightCenter entries to decide whether each
    /// direction is possible.
    /// </summary>
    private bool[] IsEasyDisableJacketList = new bool[(int)JacketPlacement.Max];
    private bool[] IsNormalDisableJacketList = new bool[(int)JacketPlacement.Max];
    private bool[] IsHardDisableJacketList = new bool[(int)JacketPlacement.Max];

    /// <summary>
    /// Horizontal drag distance in screen pixels that must be exceeded before a drag starts a
    /// scroll.
    /// </summary>
    private float ScrollThreshold = 10.0f;
    /// <summary>
    /// Length in seconds of one slot-to-slot animation; CurrentScrollTime runs from 0 up to this
    /// value.
    /// </summary>
    private float ScrollTime = 0.2f;
    private float CurrentScrollTime = 0.0f;
    private ScrollStatus CurrentScrollStatus = ScrollStatus.End;
    /// <summary>
    /// Set by the scroll buttons and by MoveLeftScroll/MoveRihgtScroll to request a step without a
    /// drag. CheckScroll puts it back to End as soon as it acts on it.
    /// </summary>
    private ScrollStatus ForcedScrollStatus = ScrollStatus.End;
    [SerializeField]
    private GameObject LeftScrollButton;
    [SerializeField]
    private GameObject RightScrollButton;
    [SerializeField]
    private GameObject DifficultySelectPanel;

    /// <summary>
    /// Screen position recorded on pointer down; while the touch is held, CheckScroll compares the
    /// current position against it every frame.
    /// </summary>
    private Vector3 StartTouchPos = Vector3.zero;

    private bool IsActiveTouch = false;
    private bool IsActiveScroll = false;

    /// <summary>
    /// Set by InitJacket when a difficulty has fewer than four songs. In that mode EndScroll moves
    /// the disable flags along with the jackets, so empty slots travel round the ring.
    /// </summary>
    private bool IsEasyLimitedScroll = false;
    private bool IsNormalLimitedScroll = false;
    private bool IsHardLimitedScroll = false;

    /// <summary>
    /// Song entries per difficulty in carousel order. Only ChangeSort changes the order, by sorting
    /// and then rotating. The MusicStatusList values index into these lists.
    /// </summary>
    private List<MusicSelectListData> EasyMusicDataList = new List<MusicSelectListData>();
    private List<MusicSelectListData> NormalMusicDataList = new List<MusicSelectListData>();
    private List<MusicSelectListData> HardMusicDataList = new List<MusicSelectListData>();

    /// <summary>
    /// Last applied sort, reported by GetCurrentSortStatus and passed to the sort button image.
    /// </summary>
    private SortStatus CurrentSortStatus = SortStatus.Date;
    /// <summary>
    /// Difficulty value stored as an int; it selects which per-difficulty arrays the getters
    /// return.
    /// </summary>
    private int CurrentDifficulty = (int)Difficulty.Easy;

    [SerializeField]
    private MusicSelectListUIController UIController;

    /// <summary>
    /// ID of the song last seen at the center. Update starts the preview BGM only when the centered
    /// song differs from it; -1 matches no song at first.
    /// </summary>
    private int OldMusicID = -1;

    [SerializeField]
    private MusicSelectController SelectController;

    /// <summary>
    /// Set by BeginLive or SetIsPlay; while true, the pointer, scroll, difficulty and sort handlers
    /// return at once.
    /// </summary>
    private bool IsPlay = false;

    private bool isEditor = false;

    /// <summary>
    /// Shown while the centered song is not downloaded; refreshed in Init, at the end of every
    /// EndScroll and in UpdateDownloadMusicData.
    /// </summary>
    [SerializeField]
    private GameObject[] DownloadMessageObjs;
    [SerializeField]
    private Image PlayButtonTextImage;
    [SerializeField]
    private Image NextButtonTextImage;


    /// <summary>
    /// LoadList must run first because InitJacket reads the song lists. CurrentDifficulty is set
    /// only after all three InitJacket calls, and everything after that resolves to the chosen
    /// difficulty. initialMusicID is used only when it is above zero, by ChangeSort, to rotate that
    /// song to the center.
    /// </summary>
    internal void Init(int sortNumber, int initialMusicID, int difficulty = (int)Difficulty.Easy)
    {
        // 曲リスト読み込み
        LoadList();

        // 表示初期化
        InitJacket((int)Difficulty.Easy, difficulty == (int)Difficulty.Easy, ref EasyJacketPositons, ref EasyJacketAngles, ref EasyJacketScales, ref EasyJacketObjList, ref EasyJacketPlacementStatusList, ref EasyMusicStatusList, ref IsEasyDisableJacketList, ref IsEasyLimitedScroll);
        InitJacket((int)Difficulty.Normal, difficulty == (int)Difficulty.Normal, ref NormalJacketPositons, ref NormalJacketAngles, ref NormalJacketScales, ref NormalJacketObjList, ref NormalJacketPlacementStatusList, ref NormalMusicStatusList, ref IsNormalDisableJacketList, ref IsNormalLimitedScroll);
        InitJacket((int)Difficulty.Hard, difficulty == (int)Difficulty.Hard, ref HardJacketPositons, ref HardJacketAngles, ref HardJacketScales, ref HardJacketObjList, ref HardJacketPlacementStatusList, ref HardMusicStatusList, ref IsHardDisableJacketList, ref IsHardLimitedScroll);
        // InitJacket may have hidden RightScrollButton for the chosen difficulty;
        // SetActiveScrollButton then sets both buttons from that difficulty's disable flags.
        CurrentDifficulty = difficulty;
        SetActiveScrollButton();
        DifficultySelectPanel.SetActive(Singleton<GameManager>.Instance.IsRhythmMode());

        UIController.Init(
            GetMusicStatusList((int)Difficulty.Easy),
            GetMusicStatusList((int)Difficulty.Normal),
            GetMusicStatusList((int)Difficulty.Hard),
            IsDisableJacketList((int)Difficulty.Easy),
            IsDisableJacketList((int)Difficulty.Normal),
            IsDisableJacketList((int)Difficulty.Hard),
            GetMusicSelectListDataList((int)Difficulty.Easy),
            GetMusicSelectListDataList((int)Difficulty.Normal),
            GetMusicSelectListDataList((int)Difficulty.Hard),
            CurrentDifficulty);

        // 選曲画面パネルの表示切替
        for (int i = 0; i < JacketPanelList.Length; i++)
        {
            // The panel index is compared with the difficulty value, so JacketPanelList must be
            // ordered by difficulty.
            if (i == CurrentDifficulty)
            {
                JacketPanelList[i].SetActive(true);
            }
            else
            {
                JacketPanelList[i].SetActive(false);
            }
        }

        // Live-battle lists, built with one or two entries in LoadList, are left unsorted.
        // Otherwise the list is sorted, and with isStart true the initial song is rotated to index
        // 0, which InitJacket gave to the Center jacket.
        if (!SelectController.IsLiveBattle())
        {
            ChangeSort(sortNumber, difficulty, initialMusicID, true);
        }

        for (int i = 0; i < DownloadMessageObjs.Length; i++)
        {
            DownloadMessageObjs[i].SetActive(IsNotDownload());
        }

        // The play label shows only for a downloaded song outside live battle, and the next label
        // only for a downloaded song in live battle; neither shows while the centered song still
        // needs a download.
        PlayButtonTextImage.enabled = !IsNotDownload() && !SelectController.IsLiveBattle();
        NextButtonTextImage.enabled = SelectController.IsLiveBattle() && !IsNotDownload();

        // UI更新
        UIController.ChangeUI(
            GetJacketPlacementStatusList(CurrentDifficulty), 
            GetMusicStatusList(CurrentDifficulty),
            GetMusicSelectListDataList(CurrentDifficulty),
            CurrentDifficulty);

        SelectController.SetActiveUnitSelectButtonOff();
    }

    /// <summary>
    /// Records each jacket's starting localPosition, localEulerAngles and localScale as the pose of
    /// the slot with the same index, puts object i in slot i, and assigns list indices. The arrays
    /// are passed by ref, but only their elements are written; isLimitedScroll is the one ref that
    /// gets reassigned.
    /// </summary>
    private void InitJacket(
        int difficulty,
        bool isCurrentDifficulty,
        ref Vector3[] jacketPositons, 
        ref Vector3[] jacketAngles, 
        ref Vector3[] jacketScales, 
        ref GameObject[] jacketObjList, 
        ref int[] jacketPlacementStatusList, 
        ref int[] musicStatusList, 
        ref bool[] isDisableJacketList,
        ref bool isLimitedScroll)
    {
        for (int i = 0; i < (int)JacketPlacement.Max; i++)
        {
            jacketPositons[i] = jacketObjList[i].transform.localPosition;
            jacketAngles[i] = jacketObjList[i].transform.localEulerAngles;
            jacketScales[i] = jacketObjList[i].transform.localScale;
            jacketPlacementStatusList[i] = i;
        }

        // 必要な数の楽曲があるか確認
        List<MusicSelectListData> dataList = GetMusicSelectListDataList(difficulty);
        int dataCount = 0;
        // Only slots 0-3 (Center, RightCenter, Right, RightOffScreen) get indices 0-3 here. If the
        // list runs out at slot i, slots i to 6 are disabled and hidden, and the difficulty
        // becomes limited. With 2 songs, Center shows 0, RightCenter shows 1 and slots 2-6 are
        // disabled, so the right scroll is impossible. With an empty list even Center is disabled.
        for (int i = 0; i < 4; i++)
        {
            if (i >= dataList.Count)
            {
                for (int j = i; j < (int)JacketPlacement.Max; j++)
                {
                    // ジャケットを入れる数にすら足りない場合は無効設定
                    isDisableJacketList[j] = true;
                    jacketObjList[j].SetActive(false);
                }

                if (isCurrentDifficulty)
                {
                    // データが少ないのでスクロールボタンを無効化
                    RightScrollButton.SetActive(false);
                }
                isLimitedScroll = true;
                break;
            }

            musicStatusList[i] = dataCount;
            dataCount++;
        }

        if (!isLimitedScroll)
        {
            dataCount = (dataList.Count - 1);
            // With at least four songs, the left-hand slots count down from the end of the list.
            // For example, 10 songs give LeftCenter 9, Left 8 and LeftOffScreen 7, and 4 songs
            // give 3, 2 and 1.
            for (int i = ((int)JacketPlacement.LeftCenter); i >= 4; i--)
            {
                if (dataCount < 0)
                {
                    dataCount = (dataList.Count - 1);
                }
                musicStatusList[i] = dataCount;
                dataCount--;
            }
        }
    }

    /// <summary>
    /// Fills the song lists. In live battle only NormalMusicDataList is filled: with the stage's
    /// song, plus an optional random DLC song, or in debug mode with every owned Normal score.
    /// Otherwise each owned score becomes an entry appended to the list for its difficulty. The
    /// lists are only appended to here, never cleared.
    /// </summary>
    private void LoadList()
    {
        if (SelectController.IsLiveBattle())
        {
            // On stages 813 and 823 with the matching last-boss state equal to 1, the owned-score
            // list is bypassed. A single fixed song entry goes into the Normal list, marked
            // downloaded, and it shows "???" credits until GetGameClear reaches 2.
            if ((Singleton<UserDataManager>.Instance.GetCurrentLastBossState() == 1 &&
                 SelectController.GetStageID() == 813) ||
                (Singleton<UserDataManager>.Instance.GetCurrentHardLastBossState() == 1 &&
                 SelectController.GetStageID() == 823))
            {
                // 覇者降臨ミッション特別処理＠遊べる曲が１曲しか無い
                MasterData.MusicScore masterMusicScore = Database<MasterData.MusicScore>.Get(151);
                MasterData.Music masterMusic = Database<MasterData.Music>.Get(51);

                var isNotClear = (Singleton<UserDataManager>.Instance.GetGameClear() < 2);
                MusicSelectListData newData = CreateTempListData(masterMusic.Id(), true, isNotClear);
                newData.IsDownloaded = true;

                NormalMusicDataList.Add(newData);

                return;
            }


            List<UserMusicScore> userMusicScoreList = Singleton<UserDataManager>.Instance.GetUserMusicScoreList();
            MasterData.Stage masterStage = Database<MasterData.Stage>.Get(SelectController.GetStageID());
            int authMusicScoreId = masterStage.MusicScoreId();

            for (int i = 0; i < userMusicScoreList.Count; i++)
            {
                MasterData.MusicScore masterMusicScore = Database<MasterData.MusicScore>.Get(userMusicScoreList[i].music_score_id);
                MasterData.Music masterMusic = Database<MasterData.Music>.Get(masterMusicScore.MusicId());
                MasterData.MusicDetail masterMusicDetail = Database<MasterData.MusicDetail>.Get(masterMusic.DetailId());

                if (!IsEnableMusic(masterMusic.Id()))
                {
                    continue;
                }

                var easy_level = MusicScoreDatabase.GetLevel(masterMusic.Id(), Difficulty.Easy);
                var normal_level = MusicScoreDatabase.GetLevel(masterMusic.Id(), Difficulty.Normal);
                var hard_level = MusicScoreDatabase.GetLevel(masterMusic.Id(), Difficulty.Hard);

                MusicSelectListData newData = new MusicSelectListData();
                // Master difficulty values are one higher than the Difficulty enum; only scores
                // that map to Normal are considered for the live-battle list.
                if (masterMusicScore.Difficulty() - 1 == (int)Difficulty.Normal)
                {
                    // Debug mode adds every owned Normal score and keeps looping. Otherwise only
                    // the score whose song matches the stage's music score is added, and the loop
                    // then breaks, leaving one or two entries.
                    if (Singleton<GameManager>.Instance.IsDebugModeMusicSelect)
                    {
                        newData.Init(masterMusic.Id(), masterMusic.HowToRead(), userMusicScoreList[i].created_at, masterMusic.MusicDataFolderName(),
                            easy_level, normal_level, hard_level,
                            masterMusicDetail.SingerName(), masterMusicDetail.LyristName(), masterMusicDetail.ComposerName(),
                            masterMusicDetail.JacketSpriteName(), masterMusicDetail.TitleSpriteName(), masterMusic.PreviewBgmCueName());
                        newData.IsDownloaded = Singleton<SoundManager>.Instance.IsInstalled(masterMusicScore.MusicId());
                        NormalMusicDataList.Add(newData);
                    }
                    else if (masterMusic.Id() == Database<MasterData.MusicScore>.Get(masterStage.MusicScoreId()).MusicId())
                    {
                        // Stages 813 and 823 are tested again here without the boss-state
                        // condition, so they still get the last-boss presentation; here the
                        // credits stay hidden only while GetGameClear is below 1.
                        var isLastBoss = SelectController.GetStageID() == 813 ||
                                         SelectController.GetStageID() == 823;
                        var isNotClear = (Singleton<UserDataManager>.Instance.GetGameClear() < 1);
                        NormalMusicDataList.Add(CreateTempListData(masterMusic.Id(), isLastBoss, isNotClear));

						// A random DLC song is appended as a second entry when its ID is above
						// zero, the stage is not in the Random category and that song differs from
						// the stage's own.
						if (Singleton<GameManager>.Instance.RandomDlcMusicId > 0)
						{
							if (Database<MasterData.Stage>.Get (SelectController.GetStageID ()).Category () != (int)StageCategory.Random && masterMusic.Id () != Singleton<GameManager>.Instance.RandomDlcMusicId) 
							{
                                NormalMusicDataList.Add(CreateTempListData(Singleton<GameManager>.Instance.RandomDlcMusicId, false, false));
                            }
						}

                        break;
                    }
                }
            }
        }
        else
        {
            List<UserMusicScore> userMusicScoreList = Singleton<UserDataManager>.Instance.GetUserMusicScoreList();
            for (int i = 0; i < userMusicScoreList.Count; i++)
            {
                // Scores with an id of zero or less are skipped before any master-data lookup.
                if (userMusicScoreList[i].music_score_id <= 0)
                {
                    continue;
                }

                MasterData.MusicScore masterMusicScore = Database<MasterData.MusicScore>.Get(userMusicScoreList[i].music_score_id);
                MasterData.Music masterMusic = Database<MasterData.Music>.Get(masterMusicScore.MusicId());
                MasterData.MusicDetail masterMusicDetail = Database<MasterData.MusicDetail>.Get(masterMusic.DetailId());

                // Scores whose song is in the RealMoney category never enter any list outside live
                // battle.
                if (masterMusic.Category() == (int)MusicCategory.RealMoney)
                {
                    continue;
                }

                if (!IsEnableMusic(masterMusic.Id()))
                {
                    continue;
                }

                var easy_level = MusicScoreDatabase.GetLevel(masterMusic.Id(), Difficulty.Easy);
                var normal_level = MusicScoreDatabase.GetLevel(masterMusic.Id(), Difficulty.Normal);
                var hard_level = MusicScoreDatabase.GetLevel(masterMusic.Id(), Difficulty.Hard);

                int songAttribute = masterMusicDetail.SongAttribute();
                int recommendationInstId = masterMusicDetail.RecommendationInstId1();

                // Rank data is built only when a result exists. Score, combo and clear count are
                // each ranked into rankTable, and the entry counts as a full score only when all
                // three reach S. Without a result the table is passed as null.
                UserMusicResult userMusicResult = Singleton<UserDataManager>.Instance.GetUserMusicResult(userMusicScoreList[i].music_score_id);
                bool isFullScore = false;
                Dictionary<int, int> rankTable = new Dictionary<int, int>(); // MusicSelectListDataで使うのでnewしとく

                if (userMusicResult != null)
                {
                    MasterData.MusicAchieve masterMusicAchieve = Database<MasterData.MusicAchieve>.Get(masterMusicScore.MusicAchieveId());
                    bool isRankS_Score = GetRankValue(rankTable, AchieveContent.Score, userMusicResult.high_score, masterMusicAchieve);
                    bool isRankS_Combo = GetRankValue(rankTable, AchieveContent.Combo, userMusicResult.max_combo, masterMusicAchieve);
                    bool isRankS_ClearCount = GetRankValue(rankTable, AchieveContent.Clear, userMusicResult.clear_times, masterMusicAchieve);

                    if (isRankS_Score && isRankS_Combo && isRankS_ClearCount)
                    {
                        isFullScore = true;
                    }
                }
                else
                {
                    rankTable = null;
                }

                // Any user score with this score id and the NotNew possession state clears the new
                // flag. The scan covers the whole user list, including the current entry.
                bool isNew = true;
                foreach (UserMusicScore user in Singleton<UserDataManager>.Instance.GetUserMusicScoreList())
                {
                    if ((user.music_score_id == masterMusicScore.Id()) &&
                        (user.possession_state == (int)PossessionState.NotNew))
                    {
                        isNew = false;
                        break;
                    }
                }

                // The one-based master difficulty becomes the zero-based enum value; an entry
                // whose value matches none of Easy, Normal or Hard is built but added to no list.
                int difficulty = masterMusicScore.Difficulty() - 1;
                MusicSelectListData newData = new MusicSelectListData();
                newData.Init(
                    masterMusic.Id(),
                    masterMusic.HowToRead(),
                    userMusicScoreList[i].created_at,
                    masterMusic.MusicDataFolderName(),
                    easy_level, normal_level, hard_level,
                    masterMusicDetail.SingerName(),
                    masterMusicDetail.LyristName(),
                    masterMusicDetail.ComposerName(),
                    masterMusicDetail.JacketSpriteName(),
                    masterMusicDetail.TitleSpriteName(),
                    masterMusic.PreviewBgmCueName(),
                    songAttribute,
                    recommendationInstId,
                    isFullScore, rankTable, isNew, masterMusicScore.Id(),
                    Singleton<SoundManager>.Instance.IsInstalled(masterMusicScore.MusicId()));

                if ((Difficulty)difficulty == Difficulty.Easy)
                {
                    EasyMusicDataList.Add(newData);
                }
                else if ((Difficulty)difficulty == Difficulty.Normal)
                {
                    NormalMusicDataList.Add(newData);
                }
                else if ((Difficulty)difficulty == Difficulty.Hard)
                {
                    HardMusicDataList.Add(newData);
                }
            }
        }
    }

    /// <summary>
    /// Filters only during a boss live battle. For a music ID below the length of
    /// LiveDefine.ButtonTexts, the song is kept only if the first "B" in its text is at character
    /// index 7; a text with no "B" gives -1 and is rejected. IDs at or past the array end, and all
    /// songs outside boss live battles, are allowed.
    /// </summary>
    private bool IsEnableMusic(int musicID)
    {
        // ミッション用
        if (SelectController.IsLiveBattle() && SelectController.IsBoss())
        {
            if (musicID < LiveDefine.ButtonTexts.Length)
            {
                string difficultyText = LiveDefine.ButtonTexts[musicID];
                int index = difficultyText.IndexOf("B");
                int requiredLevelIndex = 7;
                if (index != requiredLevelIndex)
                {
                    return false;
                }
            }
        }
        return true;
    }

    private List<MusicSelectListData> GetMusicSelectListDataList(int difficulty)
    {
        // Like every getter down to IsLimitedScroll, this returns the Normal member in live battle
        // whatever difficulty is asked, otherwise the member for the given difficulty, and null
        // for any other value.
        List<MusicSelectListData> musicDataList = null;
        if (SelectController.IsLiveBattle())
        {
            musicDataList = NormalMusicDataList;
        }
        else
        {
            if (difficulty == (int)Difficulty.Easy)
            {
                musicDataList = EasyMusicDataList;
            }
            else if (difficulty == (int)Difficulty.Normal)
            {
                musicDataList = NormalMusicDataList;
            }
            else if (difficulty == (int)Difficulty.Hard)
            {
                musicDataList = HardMusicDataList;
            }
        }

        return musicDataList;
    }

    private GameObject[] GetJacketObjList(int difficulty)
    {
        GameObject[] jacketObjList = null;
        if (SelectController.IsLiveBattle())
        {
            jacketObjList = NormalJacketObjList;
        }
        else
        {
            if (difficulty == (int)Difficulty.Easy)
            {
                jacketObjList = EasyJacketObjList;
            }
            else if (difficulty == (int)Difficulty.Normal)
            {
                jacketObjList = NormalJacketObjList;
            }
            else if (difficulty == (int)Difficulty.Hard)
            {
                jacketObjList = HardJacketObjList;
            }
        }

        return jacketObjList;
    }

    private int[] GetJacketPlacementStatusList(int difficulty)
    {
        // The getters return the field arrays themselves, so EndScroll and InitJacket change the
        // stored state when they write through the returned array.
        int[] jacketPlacementStatusList = null;
        if (SelectController.IsLiveBattle())
        {
            jacketPlacementStatusList = NormalJacketPlacementStatusList;
        }
        else
        {
            if (difficulty == (int)Difficulty.Easy)
            {
                jacketPlacementStatusList = EasyJacketPlacementStatusList;
            }
            else if (difficulty == (int)Difficulty.Normal)
            {
                jacketPlacementStatusList = NormalJacketPlacementStatusList;
            }
            else if (difficulty == (int)Difficulty.Hard)
            {
                jacketPlacementStatusList = HardJacketPlacementStatusList;
            }
        }

        return jacketPlacementStatusList;
    }

    private int[] GetMusicStatusList(int difficulty)
    {
        int[] musicStatusList = null;
        if (SelectController.IsLiveBattle())
        {
            musicStatusList = NormalMusicStatusList;
        }
        else
        {
            if (difficulty == (int)Difficulty.Easy)
            {
                musicStatusList = EasyMusicStatusList;
            }
            else if (difficulty == (int)Difficulty.Normal)
            {
                musicStatusList = NormalMusicStatusList;
            }
            else if (difficulty == (int)Difficulty.Hard)
            {
                musicStatusList = HardMusicStatusList;
            }
        }

        return musicStatusList;
    }

    private Vector3[] GetJacketPositons(int difficulty)
    {
        Vector3[] jacketPositons = null;
        if (SelectController.IsLiveBattle())
        {
            jacketPositons = NormalJacketPositons;
        }
        else
        {
            if (difficulty == (int)Difficulty.Easy)
            {
                jacketPositons = EasyJacketPositons;
            }
            else if (difficulty == (int)Difficulty.Normal)
            {
                jacketPositons = NormalJacketPositons;
            }
            else if (difficulty == (int)Difficulty.Hard)
            {
                jacketPositons = HardJacketPositons;
            }
        }

        return jacketPositons;
    }

    private Vector3[] GetJacketAngles(int difficulty)
    {
        Vector3[] jacketAngles = null;
        if (SelectController.IsLiveBattle())
        {
            jacketAngles = NormalJacketAngles;
        }
        else
        {
            if (difficulty == (int)Difficulty.Easy)
            {
                jacketAngles = EasyJacketAngles;
            }
            else if (difficulty == (int)Difficulty.Normal)
            {
                jacketAngles = NormalJacketAngles;
            }
            else if (difficulty == (int)Difficulty.Hard)
            {
                jacketAngles = HardJacketAngles;
            }
        }

        return jacketAngles;
    }

    private Vector3[] GetJacketScales(int difficulty)
    {
        Vector3[] jacketScales = null;
        if (SelectController.IsLiveBattle())
        {
            jacketScales = NormalJacketScales;
        }
        else
        {
            if (difficulty == (int)Difficulty.Easy)
            {
                jacketScales = EasyJacketScales;
            }
            else if (difficulty == (int)Difficulty.Normal)
            {
                jacketScales = NormalJacketScales;
            }
            else if (difficulty == (int)Difficulty.Hard)
            {
                jacketScales = HardJacketScales;
            }
        }

        return jacketScales;
    }

    private bool[] IsDisableJacketList(int difficulty)
    {
        bool[] isDisableJacketList = null;
        if (SelectController.IsLiveBattle())
        {
            isDisableJacketList = IsNormalDisableJacketList;
        }
        else
        {
            if (difficulty == (int)Difficulty.Easy)
            {
                isDisableJacketList = IsEasyDisableJacketList;
            }
            else if (difficulty == (int)Difficulty.Normal)
            {
                isDisableJacketList = IsNormalDisableJacketList;
            }
            else if (difficulty == (int)Difficulty.Hard)
            {
                isDisableJacketList = IsHardDisableJacketList;
            }
        }

        return isDisableJacketList;
    }

    private bool IsLimitedScroll(int difficulty)
    {
        // Unlike the array getters, an unknown difficulty yields false here rather than null.
        bool isLimitedScroll = false;
        if (SelectController.IsLiveBattle())
        {
            isLimitedScroll = IsNormalLimitedScroll;
        }
        else
        {
            if (difficulty == (int)Difficulty.Easy)
            {
                isLimitedScroll = IsEasyLimitedScroll;
            }
            else if (difficulty == (int)Difficulty.Normal)
            {
                isLimitedScroll = IsNormalLimitedScroll;
            }
            else if (difficulty == (int)Difficulty.Hard)
            {
                isLimitedScroll = IsHardLimitedScroll;
            }
        }

        return isLimitedScroll;
    }

    /// <summary>
    /// While a touch is held or a button has forced a scroll, CheckScroll may start a step. While a
    /// step runs, UpdateScroll advances it, and a change in the song at the Center slot starts that
    /// song's preview BGM once.
    /// </summary>
    private void Update()
    {
        if (IsActiveTouch || ForcedScrollStatus != ScrollStatus.End)
        {
            CheckScroll();
        }

        if (IsActiveScroll)
        {
            UpdateScroll();
            MusicSelectListData data = GetCurrentMusicData();
            // Slots change only inside EndScroll, so the centered song read here changes on the
            // frame the animation completes.
            if (OldMusicID != data.ID)
            {
                OldMusicID = data.ID;
                SelectController.StartBgm(data.PreviewBgmCueName);
            }
        }
    }

    /// <summary>
    /// Switches the visible difficulty, then scrolls the new difficulty's carousel instantly until
    /// its center shows the song ID the old difficulty had centered, and refreshes the UI. It is
    /// ignored during play, a running scroll or a tap ban unless isInit is set.
    /// </summary>
    internal void ChangeDifficulty(int difficulty, bool isInit = false)
    {
        if (!isInit)
        {
            if (IsPlay || IsActiveScroll || SelectController.IsTapBan())
            {
                return;
            }
        }

        int oldDifficulty = CurrentDifficulty;
        CurrentDifficulty = difficulty;

        // 選曲画面パネルの表示切替
        for (int i = 0; i < JacketPanelList.Length; i++)
        {
            if (i == CurrentDifficulty)
            {
                JacketPanelList[i].SetActive(true);
            }
            else
            {
                JacketPanelList[i].SetActive(false);
            }
        }

        MusicSelectListData oldData = GetMusicDataFromDifficulty(oldDifficulty);
        List<MusicSelectListData> oldList = GetMusicSelectListDataList(oldDifficulty);
        List<MusicSelectListData> newList = GetMusicSelectListDataList(CurrentDifficulty);
        int oldID = oldData.ID;
        int currentID = GetCurrentMusicData().ID;
        // Walks the new list in order. If the old center ID comes before the new center ID,
        // isInShortage becomes true and the loop below scrolls right, toward lower list indices;
        // otherwise it scrolls left. With list A, B, C, C centered and old ID A, A comes first, so
        // right steps go C, B, A.
        bool isInShortage = false;
        foreach (MusicSelectListData data in newList)
        {
            if (data.ID == currentID)
            {
                break;
            }
            if (data.ID == oldID)
            {
                isInShortage = true;
            }
        }

        // The loop ends only when the center shows oldID, so the new list has to contain that ID.
        // Each step finishes its animation within the call. In live battle both lists are the
        // Normal list, so oldID equals currentID and no step runs.
        while (oldID != currentID)
        {
            if (isInShortage)
            {
                MoveRihgtScroll();
            }
            else
            {
                MoveLeftScroll();
            }
            currentID = GetCurrentMusicData().ID;
        }

        // UI更新
        UIController.ChangeUI(
            GetJacketPlacementStatusList(difficulty), 
            GetMusicStatusList(difficulty), 
            GetMusicSelectListDataList(difficulty),
            CurrentDifficulty);

        SelectController.SetActiveUnitSelectButtonOff();
    }

    /// <summary>
    /// Starts a one-step scroll when the status is Wait and either the horizontal drag exceeds
    /// ScrollThreshold or a forced direction is pending. diff is start minus now, so a finger
    /// moving right gives a negative x and a right scroll. A forced request zeroes diff so the
    /// touch position cannot pick the direction.
    /// </summary>
    private void CheckScroll(bool isPlaySe = true)
    {
        Vector3 screenNow = GetTouchScreenPosBase();
        Vector3 diff = StartTouchPos - screenNow;
        if (ForcedScrollStatus != ScrollStatus.End)
        {
            diff = Vector3.zero;
        }

        // EndScroll returns the status to Wait while the touch is held, and StartTouchPos is not
        // reset. A drag held beyond the threshold therefore starts a new step each time one ends.
        if (Math.Abs(diff.x) > ScrollThreshold || ForcedScrollStatus != ScrollStatus.End)
        {
            if (CurrentScrollStatus == ScrollStatus.Wait)
            {
                // 右スクロール
                if (diff.x < 0 || ForcedScrollStatus == ScrollStatus.RihgtScroll)
                {
                    ForcedScrollStatus = ScrollStatus.End;
                    // A right step brings the LeftCenter jacket to Center, so it is refused when
                    // that slot is disabled; the status goes to End and no animation starts.
                    if (!IsDisableJacketList(CurrentDifficulty)[(int)JacketPlacement.LeftCenter])
                    {
                        CurrentScrollStatus = ScrollStatus.RihgtScroll;

                        // The jacket about to enter from LeftOffScreen is activated, and it and
                        // the Right jacket about to leave are moved to the first sibling position.
                        // Under Unity UI sibling order that draws them beneath the other jackets.
                        for (int i = 0; i < (int)JacketPlacement.Max; i++)
                        {
                            if (GetJacketPlacementStatusList(CurrentDifficulty)[i] == (int)JacketPlacement.LeftOffScreen &&
                                !IsDisableJacketList(CurrentDifficulty)[GetJacketPlacementStatusList(CurrentDifficulty)[(int)JacketPlacement.LeftOffScreen]])
                            {
                                GetJacketObjList(CurrentDifficulty)[i].SetActive(true);
                                GetJacketObjList(CurrentDifficulty)[i].transform.SetAsFirstSibling(); // 再描画を調整
                            }

                            if (GetJacketPlacementStatusList(CurrentDifficulty)[i] == (int)JacketPlacement.Right)
                            {
                                GetJacketObjList(CurrentDifficulty)[i].transform.SetAsFirstSibling(); // 再描画を調整
                            }
                        }
                    }
                    else
                    {
                        CurrentScrollStatus = ScrollStatus.End;
                        return;
                    }
                }
                // 左スクロール
                else if (diff.x > 0 || ForcedScrollStatus == ScrollStatus.LeftScroll)
                {
                    ForcedScrollStatus = ScrollStatus.End;
                    // The left step mirrors this: it needs a song at RightCenter, reveals the
                    // jacket at RightOffScreen and moves the Left jacket to the back.
                    if (!IsDisableJacketList(CurrentDifficulty)[(int)JacketPlacement.RightCenter])
                    {
                        CurrentScrollStatus = ScrollStatus.LeftScroll;

                        for (int i = 0; i < (int)JacketPlacement.Max; i++)
                        {
                            if (GetJacketPlacementStatusList(CurrentDifficulty)[i] == (int)JacketPlacement.RightOffScreen &&
                              !IsDisableJacketList(CurrentDifficulty)[GetJacketPlacementStatusList(CurrentDifficulty)[(int)JacketPlacement.RightOffScreen]])
                            {
                                GetJacketObjList(CurrentDifficulty)[i].SetActive(true);
                                GetJacketObjList(CurrentDifficulty)[i].transform.SetAsFirstSibling(); // 再描画を調整
                            }

                            if (GetJacketPlacementStatusList(CurrentDifficulty)[i] == (int)JacketPlacement.Left)
                            {
                                GetJacketObjList(CurrentDifficulty)[i].transform.SetAsFirstSibling(); // 再描画を調整
                            }
                        }
                    }
                    else
                    {
                        CurrentScrollStatus = ScrollStatus.End;
                        return;
                    }
                }

                // The animation starts from time zero. IsActiveScroll hands control to
                // UpdateScroll in Update, or in the loops of MoveLeftScroll/MoveRihgtScroll, which
                // pass isPlaySe as false.
                CurrentScrollTime = 0.0f;
                IsActiveScroll = true;

                if (isPlaySe)
                {
                    SelectController.PlaySe(SoundDefine.SeNumber.PageMove);
                }
            }
        }
    }

    /// <summary>
    /// Advances the animation by Time.deltaTime, clamped at ScrollTime. It places every jacket on
    /// the straight line from its current slot's pose toward the neighbouring slot's pose, at
    /// fraction CurrentScrollTime / ScrollTime. At 0.1 s of 0.2 s, each jacket is halfway in
    /// position and scale.
    /// </summary>
    private void UpdateScroll()
    {
        CurrentScrollTime += Time.deltaTime; // スクロール時

        if (CurrentScrollTime > ScrollTime)
        {
            CurrentScrollTime = ScrollTime;
        }

        for (int i = 0; i < (int)JacketPlacement.Max; i++)
        {
            int base_i = 0;

            // base_i is the target slot: one up for a right step, with 6 wrapping to 0, and one
            // down for a left step, with 0 wrapping to 6.
            if (CurrentScrollStatus == ScrollStatus.RihgtScroll)
            {
                if (GetJacketPlacementStatusList(CurrentDifficulty)[i] == (int)JacketPlacement.Max - 1)
                {
                    base_i = 0;
                }
                else
                {
                    base_i = GetJacketPlacementStatusList(CurrentDifficulty)[i] + 1;
                }
            }
            else if (CurrentScrollStatus == ScrollStatus.LeftScroll)
            {
                if (GetJacketPlacementStatusList(CurrentDifficulty)[i] == 0)
                {
                    base_i = (int)JacketPlacement.Max - 1;
                }
                else
                {
                    base_i = GetJacketPlacementStatusList(CurrentDifficulty)[i] - 1;
                }
            }

            Vector3 pos = GetJacketPositons(CurrentDifficulty)[GetJacketPlacementStatusList(CurrentDifficulty)[i]] + (GetJacketPositons(CurrentDifficulty)[base_i] - GetJacketPositons(CurrentDifficulty)[GetJacketPlacementStatusList(CurrentDifficulty)[i]]) * CurrentScrollTime / ScrollTime;
            GetJacketObjList(CurrentDifficulty)[i].transform.localPosition = pos;

            // Angles go through GetNearAngle so the y rotation takes the shorter way round rather
            // than spinning across the 0/360 seam.
            Vector3 angle = GetJacketAngles(CurrentDifficulty)[GetJacketPlacementStatusList(CurrentDifficulty)[i]] + GetNearAngle(GetJacketAngles(CurrentDifficulty)[GetJacketPlacementStatusList(CurrentDifficulty)[i]], GetJacketAngles(CurrentDifficulty)[base_i]) * CurrentScrollTime / ScrollTime;
            GetJacketObjList(CurrentDifficulty)[i].transform.localEulerAngles = angle;

            Vector3 scale = GetJacketScales(CurrentDifficulty)[GetJacketPlacementStatusList(CurrentDifficulty)[i]] + (GetJacketScales(CurrentDifficulty)[base_i] - GetJacketScales(CurrentDifficulty)[GetJacketPlacementStatusList(CurrentDifficulty)[i]]) * CurrentScrollTime / ScrollTime;
            GetJacketObjList(CurrentDifficulty)[i].transform.localScale = scale;
        }

        // The clamp above makes the last update land exactly on the target pose before EndScroll
        // rewrites the slot arrays.
        if (CurrentScrollTime >= ScrollTime)
        {
            EndScroll();
        }
    }

    /// <summary>
    /// Finishes a step: moves each jacket's slot by one in the scroll direction, gives the jacket
    /// now in the far off-screen slot its new list index, and hides off-screen jackets. It then
    /// refreshes the status, UI, download indicators and scroll buttons, and clears IsActiveScroll
    /// last.
    /// </summary>
    private void EndScroll()
    {
        CurrentScrollTime = 0.0f;
        List<MusicSelectListData> dataList = GetMusicSelectListDataList(CurrentDifficulty);

        if (CurrentScrollStatus == ScrollStatus.RihgtScroll)
        {
            // Right step: slot 6 wraps to 0 and every other slot goes up by one. In limited mode
            // the flags follow the songs. For a jacket whose slot flag is clear, that flag is set
            // and the next slot's flag cleared; the jacket wrapping from LeftCenter clears
            // Center's flag and sets LeftCenter's.
            for (int i = ((int)JacketPlacement.Max - 1); i >= 0; i--)
            {
                if (GetJacketPlacementStatusList(CurrentDifficulty)[i] == ((int)JacketPlacement.Max - 1))
                {
                    GetJacketPlacementStatusList(CurrentDifficulty)[i] = 0;
                    if (IsLimitedScroll(CurrentDifficulty))
                    {
                        IsDisableJacketList(CurrentDifficulty)[0] = false;
                        IsDisableJacketList(CurrentDifficulty)[(int)JacketPlacement.Max - 1] = true;
                    }
                }
                else
                {
                    if (IsLimitedScroll(CurrentDifficulty))
                    {
                        if (!IsDisableJacketList(CurrentDifficulty)[GetJacketPlacementStatusList(CurrentDifficulty)[i]])
                        {
                            IsDisableJacketList(CurrentDifficulty)[GetJacketPlacementStatusList(CurrentDifficulty)[i]] = true;
                            IsDisableJacketList(CurrentDifficulty)[GetJacketPlacementStatusList(CurrentDifficulty)[i] + 1] = false;
                        }
                    }
                    GetJacketPlacementStatusList(CurrentDifficulty)[i] += 1;
                }
            }

            // Only the jacket now at LeftOffScreen gets a new song: the index before the one shown
            // at Left, wrapping below zero to the last index. With 10 songs and Left showing 0, it
            // gets 9.
            for (int i = 0; i < (int)JacketPlacement.Max; i++)
            {
                if (GetJacketPlacementStatusList(CurrentDifficulty)[i] == (int)JacketPlacement.LeftOffScreen)
                {
                    for (int j = 0; j < (int)JacketPlacement.Max; j++)
                    {
                        if (GetJacketPlacementStatusList(CurrentDifficulty)[j] == (int)JacketPlacement.Left)
                        {
                            GetMusicStatusList(CurrentDifficulty)[i] = GetMusicStatusList(CurrentDifficulty)[j] - 1;
                        }
                    }

                    if (GetMusicStatusList(CurrentDifficulty)[i] < 0)
                    {
                        GetMusicStatusList(CurrentDifficulty)[i] = dataList.Count - 1;
                    }
                }
            }
        }
        else
        {
            // Left step: slot 0 wraps to 6 and every other slot goes down by one, and in limited
            // mode the disable flags are moved toward lower slots.
            for (int i = 0; i < (int)JacketPlacement.Max; i++)
            {
                if (GetJacketPlacementStatusList(CurrentDifficulty)[i] == 0)
                {
                    GetJacketPlacementStatusList(CurrentDifficulty)[i] = (int)JacketPlacement.Max - 1;
                    if (!IsDisableJacketList(CurrentDifficulty)[i])
                    {
                        if (IsLimitedScroll(CurrentDifficulty))
                        {
                            IsDisableJacketList(CurrentDifficulty)[0] = true;
                            IsDisableJacketList(CurrentDifficulty)[(int)JacketPlacement.Max - 1] = false;
                        }
                    }
                }
                else
                {
                    if (IsLimitedScroll(CurrentDifficulty))
                    {
                        if (!IsDisableJacketList(CurrentDifficulty)[GetJacketPlacementStatusList(CurrentDifficulty)[i]])
                        {
                            if (i < (int)JacketPlacement.Max - 1)
                            {
                                IsDisableJacketList(CurrentDifficulty)[GetJacketPlacementStatusList(CurrentDifficulty)[i]] = true;
                                IsDisableJacketList(CurrentDifficulty)[GetJacketPlacementStatusList(CurrentDifficulty)[i] - 1] = false;
                            }
                        }
                    }
                    GetJacketPlacementStatusList(CurrentDifficulty)[i] -= 1;
                }
            }

            // The jacket now at RightOffScreen takes the index after the one shown at Right,
            // wrapping to 0 at the list end. With 10 songs and Right showing 9, it gets 0.
            for (int i = 0; i < (int)JacketPlacement.Max; i++)
            {
                if (GetJacketPlacementStatusList(CurrentDifficulty)[i] == (int)JacketPlacement.RightOffScreen)
                {
                    for (int j = 0; j < (int)JacketPlacement.Max; j++)
                    {
                        if (GetJacketPlacementStatusList(CurrentDifficulty)[j] == (int)JacketPlacement.Right)
                        {
                            GetMusicStatusList(CurrentDifficulty)[i] = GetMusicStatusList(CurrentDifficulty)[j] + 1;
                        }
                    }

                    if (GetMusicStatusList(CurrentDifficulty)[i] >= dataList.Count)
                    {
                        GetMusicStatusList(CurrentDifficulty)[i] = 0;
                    }
                }
            }
        }

        // Jackets in either off-screen slot are deactivated unless that slot is flagged disabled;
        // CheckScroll reactivates the one about to enter on the next step.
        for (int i = 0; i < (int)JacketPlacement.Max; i++)
        {
            if (GetJacketPlacementStatusList(CurrentDifficulty)[i] == (int)JacketPlacement.RightOffScreen || GetJacketPlacementStatusList(CurrentDifficulty)[i] == (int)JacketPlacement.LeftOffScreen)
            {
                if (!IsDisableJacketList(CurrentDifficulty)[GetJacketPlacementStatusList(CurrentDifficulty)[i]])
                {
                    GetJacketObjList(CurrentDifficulty)[i].SetActive(false);
                }
            }
        }

        // Returning to Wait while the finger is still down lets CheckScroll chain another step;
        // otherwise the carousel goes idle.
        if (IsActiveTouch)
        {
            CurrentScrollStatus = ScrollStatus.Wait;
        }
        else
        {
            CurrentScrollStatus = ScrollStatus.End;
        }

        // UI更新
        UIController.ChangeUI(
            GetJacketPlacementStatusList(CurrentDifficulty),
            GetMusicStatusList(CurrentDifficulty),
            dataList,
            CurrentDifficulty);

        for (int i = 0; i < DownloadMessageObjs.Length; i++)
        {
            DownloadMessageObjs[i].SetActive(IsNotDownload());
        }

        PlayButtonTextImage.enabled = !IsNotDownload() && !SelectController.IsLiveBattle();
        NextButtonTextImage.enabled = SelectController.IsLiveBattle() && !IsNotDownload();
        SetActiveScrollButton();
        IsActiveScroll = false;

        SelectController.SetActiveUnitSelectButtonOff();
    }

    /// <summary>
    /// Finds the jacket at Center, falling back to jacket 0 if none is found, and reports whether
    /// that jacket's song entry is not downloaded. It indexes the list directly, so the list must
    /// hold at least one entry.
    /// </summary>
    internal bool IsNotDownload()
    {
        int[] jacketList = GetJacketPlacementStatusList(CurrentDifficulty);
        int[] musicList = GetMusicStatusList(CurrentDifficulty);
        List<MusicSelectListData> dataList = GetMusicSelectListDataList(CurrentDifficulty);
        int centerIndex = 0;
        for (int i = 0; i < jacketList.Length; i++)
        {
            if (jacketList[i] == (int)JacketPlacement.Center)
            {
                centerIndex = i;
                break;
            }
        }
        return !dataList[musicList[centerIndex]].IsDownloaded;
    }

    /// <summary>
    /// The right button needs a song at LeftCenter and the left button one at RightCenter, the same
    /// checks CheckScroll makes before each direction.
    /// </summary>
    public void SetActiveScrollButton()
    {
        if (IsDisableJacketList(CurrentDifficulty)[(int)JacketPlacement.LeftCenter])
        {
            RightScrollButton.SetActive(false);
        }
        else
        {
            RightScrollButton.SetActive(true);
        }

        if (IsDisableJacketList(CurrentDifficulty)[(int)JacketPlacement.RightCenter])
        {
            LeftScrollButton.SetActive(false);
        }
        else
        {
            LeftScrollButton.SetActive(true);
        }
    }

    /// <summary>
    /// Releases the touch even mid-step. An armed step that has not started returns to End; a
    /// running step ends as End in EndScroll because IsActiveTouch is now false.
    /// </summary>
    public void OnPointerUp()
    {
        if (IsPlay)
        {
            return;
        }

        IsActiveTouch = false;

        if (CurrentScrollStatus == ScrollStatus.Wait)
        {
            CurrentScrollStatus = ScrollStatus.End;
        }
    }

    /// <summary>
    /// A touch arms a scroll only from the idle End state: it records the start position and moves
    /// to Wait, so Update calls CheckScroll every frame.
    /// </summary>
    public void OnPointerDown()
    {
        if (IsPlay || IsActiveScroll || SelectController.IsTapBan())
        {
            return;
        }

        if (CurrentScrollStatus == ScrollStatus.End)
        {
            StartTouchPos = GetTouchScreenPosBase();
            IsActiveTouch = true;
            CurrentScrollStatus = ScrollStatus.Wait;
        }
    }

    /// <summary>
    /// Returns the touch position when exactly one touch is down. With none or several it returns
    /// Vector3.zero, and CheckScroll then measures the drag from the screen origin. When isEditor
    /// is true, the mouse position is used instead.
    /// </summary>
    protected Vector3 GetTouchScreenPosBase()
    {
        Vector3 pos = Vector3.zero;

        if (isEditor)
        {
            pos = Input.mousePosition;
        }
        else if (Input.touchCount > 0 && Input.touchCount < 2)
        {
            pos = Input.GetTouch(0).position;
        }

        return pos;
    }

    /// <summary>
    /// Returns the rotation from degreeSelf to degreeTarget with only y folded into -180..180, so
    /// 350 to 10 degrees gives +20 rather than -340; x and z are the raw differences.
    /// </summary>
    protected Vector3 GetNearAngle(Vector3 degreeSelf, Vector3 degreeTarget)
    {
        Vector3 toGoAngle = degreeTarget - degreeSelf;

        if (toGoAngle.y > 180.0f)
        {
            toGoAngle.y -= 360.0f;
        }
        else if (toGoAngle.y < -180.0f)
        {
            toGoAngle.y += 360.0f;
        }

        return toGoAngle;
    }

    /// <summary>
    /// Button handler: only when idle, it queues a forced left step and arms Wait. Update sees the
    /// forced status, and CheckScroll starts the step with its sound effect.
    /// </summary>
    public void OnLeftScroll()
    {
        if (IsPlay || IsActiveScroll || SelectController.IsTapBan())
        {
            return;
        }
        if (CurrentScrollStatus == ScrollStatus.End)
        {
            ForcedScrollStatus = ScrollStatus.LeftScroll;
            CurrentScrollStatus = ScrollStatus.Wait;
        }
    }

    public void OnRihgtScroll()
    {
        if (IsPlay || IsActiveScroll || SelectController.IsTapBan())
        {
            return;
        }
        if (CurrentScrollStatus == ScrollStatus.End)
        {
            ForcedScrollStatus = ScrollStatus.RihgtScroll;
            CurrentScrollStatus = ScrollStatus.Wait;
        }
    }

    /// <summary>
    /// 左スクロールを行います
    /// </summary>
    public void MoveLeftScroll()
    {
        // Runs a whole left step inside this call. CheckScroll(false) starts it without sound,
        // then UpdateScroll repeats, each call adding the same frame's Time.deltaTime, until
        // EndScroll clears IsActiveScroll; at 60 fps that is about 12 calls. A refused step leaves
        // IsActiveScroll false, so nothing moves. OldMusicID is updated without starting a
        // preview.
        if (CurrentScrollStatus == ScrollStatus.End)
        {
            ForcedScrollStatus = ScrollStatus.LeftScroll;
            CurrentScrollStatus = ScrollStatus.Wait;
            CheckScroll(false);

            while (IsActiveScroll)
            {
                UpdateScroll();
            }

            MusicSelectListData data = GetCurrentMusicData();
            if (OldMusicID != data.ID)
            {
                OldMusicID = data.ID;
            }
        }
    }

    /// <summary>
    /// 右スクロールを行います
    /// </summary>
    public void MoveRihgtScroll()
    {
        // Same as MoveLeftScroll in the right direction; it is refused when the LeftCenter slot is
        // disabled.
        if (CurrentScrollStatus == ScrollStatus.End)
        {
            ForcedScrollStatus = ScrollStatus.RihgtScroll;
            CurrentScrollStatus = ScrollStatus.Wait;
            CheckScroll(false);

            while (IsActiveScroll)
            {
                UpdateScroll();
            }

            MusicSelectListData data = GetCurrentMusicData();
            if (OldMusicID != data.ID)
            {
                OldMusicID = data.ID;
            }
        }
    }

    internal int GetCurrentDifficulty()
    {
        return CurrentDifficulty;
    }

    /// <summary>
    /// Returns null for an empty list, otherwise the entry shown by the jacket at Center. If no
    /// jacket is at Center, it falls back to the entry whose ID is 2, then to the first entry.
    /// </summary>
    internal MusicSelectListData GetCurrentMusicData()
    {
        List<MusicSelectListData> dataList = GetMusicSelectListDataList(CurrentDifficulty);
        if(dataList.Count == 0){
            return null;
        }
        for (int i = 0; i < (int)JacketPlacement.Max; i++)
        {
            if (GetJacketPlacementStatusList(CurrentDifficulty)[i] == (int)JacketPlacement.Center)
            {
                return dataList[GetMusicStatusList(CurrentDifficulty)[i]];
            }
        }

        for (int i = 0; i < dataList.Count; i++)
        {
            if (dataList[i].ID == 2)
            {
                return dataList[i];
            }
        }

        return dataList[0];
    }

    /// <summary>
    /// Same lookup as GetCurrentMusicData for a given difficulty; ChangeDifficulty uses it to read
    /// the previous difficulty's center.
    /// </summary>
    internal MusicSelectListData GetMusicDataFromDifficulty(int difficulty)
    {
        List<MusicSelectListData> dataList = GetMusicSelectListDataList(difficulty);
        if (dataList.Count == 0)
        {
            return null;
        }
        for (int i = 0; i < (int)JacketPlacement.Max; i++)
        {
            if (GetJacketPlacementStatusList(difficulty)[i] == (int)JacketPlacement.Center)
            {
                return dataList[GetMusicStatusList(difficulty)[i]];
            }
        }

        for (int i = 0; i < dataList.Count; i++)
        {
            if (dataList[i].ID == 2)
            {
                return dataList[i];
            }
        }

        return dataList[0];
    }

    /// <summary>
    /// Searches the current difficulty's list for musicID, falling back to ID 2 and then to the
    /// first entry; it returns null only for an empty list. ChangeSort relies on the fallback when
    /// the initial song is absent.
    /// </summary>
    internal MusicSelectListData GetMusicDataFromID(int musicID)
    {
        List<MusicSelectListData> dataList = GetMusicSelectListDataList(CurrentDifficulty);
        if (dataList.Count == 0)
        {
            return null;
        }
        for (int i = 0; i < dataList.Count; i++)
        {
            if (dataList[i].ID == musicID)
            {
                return dataList[i];
            }
        }

        for (int i = 0; i < dataList.Count; i++)
        {
            if (dataList[i].ID == 2)
            {
                return dataList[i];
            }
        }

        return dataList[0];
    }

    /// <summary>
    /// Hands the current slot layout to UIController and sets IsPlay, which blocks further input
    /// until SetIsPlay(false).
    /// </summary>
    internal void BeginLive()
    {
        UIController.BeginLive(GetJacketPlacementStatusList(CurrentDifficulty), CurrentDifficulty);
        IsPlay = true;
    }

    internal void SetIsPlay(bool isPlay)
    {
        IsPlay = isPlay;
    }

    /// <summary>
    /// 並び替えボタンを開く、閉じる
    /// </summary>
    public void OnSort()
    {
        // Only opens or closes the sort menu through UIController; the list is untouched.
        if (IsPlay || IsActiveScroll || SelectController.IsTapBan())
        {
            return;
        }
        UIController.ChangeSortFillAmount();
    }

    /// <summary>
    /// ソート：日付順ボタン
    /// </summary>
    public void OnDateSort()
    {
        if (IsPlay || IsActiveScroll || SelectController.IsTapBan())
        {
            return;
        }
        // Sorting keeps the centered song where it is (see ChangeSort), then the same menu call as
        // OnSort runs.
        ChangeSort((int)SortStatus.Date, CurrentDifficulty);
        UIController.ChangeSortFillAmount();
    }

    /// <summary>
    /// ソート：Lv順ボタン
    /// </summary>
    public void OnLevelSort()
    {
        if (IsPlay || IsActiveScroll || SelectController.IsTapBan())
        {
            return;
        }
        ChangeSort((int)SortStatus.Level, CurrentDifficulty);
        UIController.ChangeSortFillAmount();
    }

    /// <summary>
    /// ソート：五十音順ボタン
    /// </summary>
    public void OnAlphabeticalSort()
    {
        if (IsPlay || IsActiveScroll || SelectController.IsTapBan())
        {
            return;
        }
        ChangeSort((int)SortStatus.Alphabetical, CurrentDifficulty);
        UIController.ChangeSortFillAmount();
    }

    /// <summary>
    /// Sorts the difficulty's list in place, then rotates it so the per-jacket indices still line
    /// up. At start-up the initial song moves to index 0, which the Center jacket shows; later the
    /// previously centered song moves back to its old index. The rotation works on the
    /// CurrentDifficulty list, and every caller passes CurrentDifficulty, so both name the same
    /// list.
    /// </summary>
    private void ChangeSort(int sortNumber, int difficulty, int initialMusicID = 0, bool isStart = false)
    {
        // The centered entry and its index are taken before sorting; IndexOf gives -1 if that
        // entry is not in this list.
        MusicSelectListData centerData = GetCurrentMusicData();
        List<MusicSelectListData> dataList = GetMusicSelectListDataList(difficulty);
        int oldDataIndex = dataList.IndexOf(centerData);
        switch (sortNumber)
        {
            case (int)SortStatus.Date:
                CurrentSortStatus = SortStatus.Date;
                // CompositeSort gets CreatedAt as the first key with Descending and ID as the
                // second with Ascending; the level and reading sorts below pass Ascending for both
                // keys.
                dataList.Sort((MusicSelectListData a, MusicSelectListData b) => (SortManager.CompositeSort(a.CreatedAt, b.CreatedAt, a.ID, b.ID, SortManager.SortedBy.Descending, SortManager.SortedBy.Ascending)));
                break;
            case (int)SortStatus.Level:
                CurrentSortStatus = SortStatus.Level;
                dataList.Sort((MusicSelectListData a, MusicSelectListData b) => (SortManager.CompositeSort(a.LevelList[difficulty], b.LevelList[difficulty], a.ID, b.ID, SortManager.SortedBy.Ascending, SortManager.SortedBy.Ascending)));
                break;
            case (int)SortStatus.Alphabetical:
                CurrentSortStatus = SortStatus.Alphabetical;
                dataList.Sort((MusicSelectListData a, MusicSelectListData b) => (SortManager.CompositeSort(a.HowToRead, b.HowToRead, a.ID, b.ID, SortManager.SortedBy.Ascending, SortManager.SortedBy.Ascending)));
                break;
        }

        // If the initial song sorts to index 5, a rotation of -5 shifts every entry down five
        // places so that song sits at index 0.
        if (isStart && initialMusicID > 0)
        {
            MusicSelectListData data = GetMusicDataFromID(initialMusicID);
            int initialMusicIndex = dataList.IndexOf(data);
            MusicDataListSortFix(0 - initialMusicIndex);
        }
        else if (!IsEasyLimitedScroll)
        {
            // If the centered song is at index 3 before sorting and 7 after, value is -4, and four
            // left rotations bring it back to index 3, so the Center jacket keeps showing it. This
            // step is skipped while the Easy list is limited.
            int roleIndex = dataList.IndexOf(centerData);
            int value = oldDataIndex - roleIndex;
            MusicDataListSortFix(value);
        }

        UIController.SetSortButtonImage(CurrentSortStatus);

        // At start-up Init calls ChangeUI afterwards, so only later sorts refresh the UI here.
        if (!isStart)
        {
            UIController.ChangeUI(
                GetJacketPlacementStatusList(difficulty),
                GetMusicStatusList(difficulty),
                dataList,
                difficulty);
        }
    }

    /// <summary>
    /// Rotates the current difficulty's list by value places. Each positive step moves the last
    /// entry to the front, and each negative step moves the first entry to the end. Each step uses
    /// adjacent swaps, costing count times |value| swaps, and zero leaves the list unchanged. [A,
    /// B, C] with value -1 becomes [B, C, A].
    /// </summary>
    private void MusicDataListSortFix(int value)
    {
        List<MusicSelectListData> dataList = GetMusicSelectListDataList(CurrentDifficulty);
        if (value > 0)
        {
            for (int j = 0; j < value; j++)
            {
                for (int i = dataList.Count - 1; i > 0; i--)
                {
                    MusicSelectListData temp = dataList[i];
                    dataList[i] = dataList[i - 1];
                    dataList[i - 1] = temp;
                }
            }
        }
        else if (value < 0)
        {
            for (int j = 0; j > value; j--)
            {
                for (int i = 0; i < dataList.Count - 1; i++)
                {
                    MusicSelectListData temp = dataList[i];
                    dataList[i] = dataList[i + 1];
                    dataList[i + 1] = temp;
                }
            }
        }
    }

    internal int GetCurrentSortStatus()
    {
        return (int)CurrentSortStatus;
    }

    /// <summary>
    /// 指定ランクの値判定
    /// </summary>
    /// <param name="rankTable">リザルト用ランクテーブル</param>
    /// <param name="achieveType">何の目標値か</param>
    /// <param name="value">実績値</param>
    /// <param name="musicAchieve">曲に応じた目標値マスタ</param>
    /// <returns>Sランクを達成したか</returns>
    private bool GetRankValue(Dictionary<int, int> rankTable, AchieveContent achieveType, int value, MasterData.MusicAchieve musicAchieve)
    {
        // Each case compares value against that content's S, A, B and C thresholds from highest to
        // lowest and stores the first rank reached, or None, under the achieveType key. With
        // ConditionS1 1000 and ConditionA1 800, a score of 850 stores RankA and returns false.
        // Other achieveType values leave the table untouched and return false. rankTable must not
        // be null.
        bool isAchieveS = false;

        switch (achieveType)
        {
            case AchieveContent.Score:
                if (value >= musicAchieve.ConditionS1())
                {
                    rankTable[(int)achieveType] = (int)ClearRank.RankS;
                    isAchieveS = true;
                }
                else if (value >= musicAchieve.ConditionA1())
                {
                    rankTable[(int)achieveType] = (int)ClearRank.RankA;
                }
                else if (value >= musicAchieve.ConditionB1())
                {
                    rankTable[(int)achieveType] = (int)ClearRank.RankB;
                }
                else if (value >= musicAchieve.ConditionC1())
                {
                    rankTable[(int)achieveType] = (int)ClearRank.RankC;
                }
                else
                {
                    rankTable[(int)achieveType] = (int)ClearRank.None;
                }
                break;

            case AchieveContent.Combo:
                if (value >= musicAchieve.ConditionS2())
                {
                    rankTable[(int)achieveType] = (int)ClearRank.RankS;
                    isAchieveS = true;
                }
                else if (value >= musicAchieve.ConditionA2())
                {
                    rankTable[(int)achieveType] = (int)ClearRank.RankA;
                }
                else if (value >= musicAchieve.ConditionB2())
                {
                    rankTable[(int)achieveType] = (int)ClearRank.RankB;
                }
                else if (value >= musicAchieve.ConditionC2())
                {
                    rankTable[(int)achieveType] = (int)ClearRank.RankC;
                }
                else
                {
                    rankTable[(int)achieveType] = (int)ClearRank.None;
                }
                break;

            case AchieveContent.Clear:
                if (value >= musicAchieve.ConditionS3())
                {
                    rankTable[(int)achieveType] = (int)ClearRank.RankS;
                    isAchieveS = true;
                }
                else if (value >= musicAchieve.ConditionA3())
                {
                    rankTable[(int)achieveType] = (int)ClearRank.RankA;
                }
                else if (value >= musicAchieve.ConditionB3())
                {
                    rankTable[(int)achieveType] = (int)ClearRank.RankB;
                }
                else if (value >= musicAchieve.ConditionC3())
                {
                    rankTable[(int)achieveType] = (int)ClearRank.RankC;
                }
                else
                {
                    rankTable[(int)achieveType] = (int)ClearRank.None;
                }
                break;
        }

        return isAchieveS;
    }

    /// <summary>
    /// Marks, for each difficulty from Easy to Hard, whether the song centered in the current
    /// difficulty also has an entry in that difficulty's list. It reads the three lists directly,
    /// without the live-battle redirection the getters apply.
    /// </summary>
    public bool[] GetCurrentMusicDataDifficulties()
    {
        bool[] bools = new bool[(int)Difficulty.Hard + 1];
        List<MusicSelectListData> dataList = new List<MusicSelectListData>();

        for (int j = 0; j < bools.Length; j++)
        {
            switch (j)
            {
                case (int)Difficulty.Easy:
                    dataList = EasyMusicDataList;
                    break;
                case (int)Difficulty.Normal:
                    dataList = NormalMusicDataList;
                    break;
                case (int)Difficulty.Hard:
                    dataList = HardMusicDataList;
                    break;
            }

            for (int i = 0; i < dataList.Count; i++)
            {
                if (GetCurrentMusicData().ID == dataList[i].ID)
                {
                    bools[j] = true;
                    break;
                }
            }
        }
        return bools;
    }

    /// <summary>
    /// Marks the first entry with musicID as downloaded in each difficulty's list; in live battle
    /// all three passes hit the Normal list. It then refreshes the carousel UI, the download
    /// messages and the play and next labels for the centered song.
    /// </summary>
    public void UpdateDownloadMusicData(int musicID)
    {
        for (int j = (int)Difficulty.Easy; j <= (int)Difficulty.Hard; j++)
        {
            List<MusicSelectListData> dataList = GetMusicSelectListDataList(j);
            for (int i = 0; i < dataList.Count; i++)
            {
                if (dataList[i].ID == musicID)
                {
                    dataList[i].IsDownloaded = true;
                    break;
                }
            }
        }

        var dataList_new = GetMusicSelectListDataList(CurrentDifficulty);
        UIController.ChangeUI(
            GetJacketPlacementStatusList(CurrentDifficulty),
            GetMusicStatusList(CurrentDifficulty),
            dataList_new,
            CurrentDifficulty);
        for (int i = 0; i < DownloadMessageObjs.Length; i++)
        {
            DownloadMessageObjs[i].SetActive(IsNotDownload());
        }
        PlayButtonTextImage.enabled = !IsNotDownload() && !SelectController.IsLiveBattle();
        PlayButtonTextImage.enabled = !IsNotDownload() && !SelectController.IsLiveBattle();
        NextButtonTextImage.enabled = !IsNotDownload() && SelectController.IsLiveBattle();
    }

    /// <summary>
    /// Builds a list entry straight from master data with a creation time of 0, for songs placed by
    /// the stage rather than taken from an owned score. A last-boss entry is always marked
    /// downloaded: with isNotClear true it shows "???" credits and the no-clear title sprite,
    /// otherwise the real credits with the clear jacket sprite. Any other entry asks SoundManager
    /// whether the song is installed.
    /// </summary>
    public MusicSelectListData CreateTempListData(int musicId, bool isLastBoss = false, bool isNotClear = false)
    {

        MasterData.Music masterMusic = Database<MasterData.Music>.Get(musicId);
        MasterData.MusicDetail masterMusicDetail = Database<MasterData.MusicDetail>.Get(masterMusic.DetailId());

        var easy_level = MusicScoreDatabase.GetLevel(masterMusic.Id(), Difficulty.Easy);
        var normal_level = MusicScoreDatabase.GetLevel(masterMusic.Id(), Difficulty.Normal);
        var hard_level = MusicScoreDatabase.GetLevel(masterMusic.Id(), Difficulty.Hard);

        MusicSelectListData newData = new MusicSelectListData();
        if (isLastBoss)
        {
            if (isNotClear)
            {
                newData.Init(masterMusic.Id(), masterMusic.HowToRead(), 0, masterMusic.MusicDataFolderName(),
                    easy_level, normal_level, hard_level,
                    "???", "???", "???",
                    masterMusicDetail.JacketSpriteName(), LastBossDefine.LastBossNoClearTitleSpriteName, masterMusic.PreviewBgmCueName());
            }
            else
            {
                newData.Init(masterMusic.Id(), masterMusic.HowToRead(), 0, masterMusic.MusicDataFolderName(),
                    easy_level, normal_level, hard_level,
                    masterMusicDetail.SingerName(), masterMusicDetail.LyristName(), masterMusicDetail.ComposerName(),
                    LastBossDefine.LastBossClearJacketSpriteName, masterMusicDetail.TitleSpriteName(), masterMusic.PreviewBgmCueName());
            }
            newData.IsDownloaded = (true);
        }
        else
        {
            newData.Init(masterMusic.Id(), masterMusic.HowToRead(), 0, masterMusic.MusicDataFolderName(),
                easy_level, normal_level, hard_level,
                masterMusicDetail.SingerName(), masterMusicDetail.LyristName(), masterMusicDetail.ComposerName(),
                masterMusicDetail.JacketSpriteName(), masterMusicDetail.TitleSpriteName(), masterMusic.PreviewBgmCueName());
            newData.IsDownloaded = (Singleton<SoundManager>.Instance.IsInstalled(musicId));
        }
        return newData;
    }
}
