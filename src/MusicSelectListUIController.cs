/*
 * Drives the visible state of the song-select screen from data passed in by the list and select
 * controllers. Init fills the jacket row of each playable difficulty and the centre song's title,
 * credits, rank badges and recommended level. ChangeUI refreshes all of these after the list
 * moves, and BeginLive animates the jackets when play starts. The live-battle flag on
 * SelectController picks which panel, title widgets and jacket row are used, and battle mode uses
 * only the normal row. After each refresh a coroutine re-evaluates the difficulty buttons, and a
 * separate sort pull-down switches between open and closed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


internal class MusicSelectListUIController : MonoBehaviour
{
    [SerializeField]
    MusicSelectListController ListController;

    [SerializeField]
    MusicSelectListItemUIView[] EasyItemUIViewList;

    [SerializeField]
    MusicSelectListItemUIView[] NormalItemUIViewList;

    [SerializeField]
    MusicSelectListItemUIView[] HardItemUIViewList;

    /// <summary>
    /// The title, singer, lyrist and composer arrays are indexed by (int)CurrentSceneType, so
    /// element 0 must be the rhythm layout and element 1 the battle layout.
    /// </summary>
    [SerializeField]
    Image[] TitleImageList;

    [SerializeField]
    Text[] SingerTextList;

    [SerializeField]
    Text[] LyristTextList;

    [SerializeField]
    Text[] ComposerTextList;

    [SerializeField]
    Button HardDifficultyButton;

    [SerializeField]
    TextNumberObject TextNumberLevelRecommend;

    [SerializeField]
    GameObject IconCautionLevelRecommend;

    [SerializeField]
    GameObject PanelLevelRecommend;

    /// <summary>
    /// Used only as an index into ComposerTextPositions.
    /// </summary>
    enum LyricsTextStatus
    {
        OFF,
        ON
    }

    [Header("ソード関連")]
    [SerializeField]
    Image SortPullDownImage;

    [SerializeField]
    GameObject[] SortStatusObjects;

    //ソート画像のFill Amountの値
    float CurrentChangeSortFillAmountValue;

    //変化させる時間
    float ChangeSortFillAmountTime = .1f;

    //ソート画像の状態(開く/閉じる/アップデート)
    PullDownStatus CurrentPullDownStatus;
    enum PullDownStatus
    {
        Close,
        Open,
        Update,
    }

    internal enum SortStatus
    {
        Date,
        Difficulty,
        Alphabetical,
    }

    [SerializeField]
    MusicSelectController SelectController;
    [SerializeField]
    MusicSelectUnitController UnitController;

    /// <summary>
    /// Starts as LiveRhythm, the default first member, and only Init switches it to LiveBattle.
    /// </summary>
    SceneType CurrentSceneType;
    enum SceneType
    {
        LiveRhythm,
        LiveBattle,
    }

    /// <summary>
    /// Element 0 is shown in rhythm mode and element 1 in live battle.
    /// </summary>
    [SerializeField]
    GameObject[] PlaneList;

    /// <summary>
    /// When the lyrist line is hidden, the composer text sits at x 0 (OFF). When the lyrist line is
    /// shown, it moves to x 138 (ON); y stays -34 in both cases.
    /// </summary>
    readonly Vector3[] ComposerTextPositions = new Vector3[] { new Vector3(0f, -34f, 0f), new Vector3(138f, -34f, 0f) };

    [Header("演奏モード専用")]
    [SerializeField]
    Image[] ScoreRankImageList;

    [SerializeField]
    Image[] ComboRankImageList;

    [SerializeField]
    Image[] ClearRankImageList;


	/// <summary>
	/// Expects the three music-number and disable arrays to have one entry per jacket placement
	/// slot. The difficulty argument selects which row gets the recommended level and which
	/// difficulty button starts out selected.
	/// </summary>
	internal void Init(int[] easyMusicNumbers, int[] normalMusicNumbers, int[] hardMusicNumbers, bool[] isEasyDisableList, bool[] isNormalDisableList, bool[] isHardDisableList, List<MusicSelectListData> easyListData, List<MusicSelectListData> normalListData, List<MusicSelectListData> hardListData, int difficulty)
    {
        if (SelectController.IsLiveBattle())
        {
            CurrentSceneType = SceneType.LiveBattle;
        }

        // Exactly one of the two panels is active, chosen by mode.
        PlaneList[0].SetActive(!SelectController.IsLiveBattle());
        PlaneList[1].SetActive(SelectController.IsLiveBattle());

        // The literal 0, 1 and 2 passed here act as the difficulty index into LevelList and into
        // GetItemUIViewList, so they must match the Difficulty values.
        InitJacket(normalMusicNumbers, isNormalDisableList, normalListData, 1, difficulty == (int)Difficulty.Normal);
        //ライブバトルは、normal譜面のみプレイする。ライブバトル以外は、他の二つの難易度も初期化する
        if (!SelectController.IsLiveBattle())
        {
            InitJacket(easyMusicNumbers, isEasyDisableList, easyListData, 0, difficulty == (int)Difficulty.Easy);
            InitJacket(hardMusicNumbers, isHardDisableList, hardListData, 2, difficulty == (int)Difficulty.Hard);
        }
        //難易度表示を更新する
        StartCoroutine(RunSetDifficultyUI(difficulty));
        //hardリストデータが何もかきこまれていなければ、
        //hardボタンを押す事ができないようにする
        if (hardListData.Count <= 0 )
        {
            // The click motion and click sound are switched off as well, so the disabled button
            // gives no feedback.
            HardDifficultyButton.enabled = false;
            HardDifficultyButton.GetComponent<UIButtonClickMotion>().enabled = false;
            HardDifficultyButton.GetComponent<UIButtonClickSound>().enabled = false;
        }
    }

    /// <summary>
    /// Walks the placement slots in order, and musicNumbers[j] maps slot j to its entry in
    /// listData. The first slot flagged in isDisableList ends the loop, so no later slot is filled.
    /// </summary>
    void InitJacket(int[] musicNumbers, bool[] isDisableList, List<MusicSelectListData> listData, int difficulty, bool isDifficulty)
{
    for (int j = 0; j < (int)MusicSelectListController.JacketPlacement.Max; j++)
    {
        if (isDisableList[j])
        {
            break;
        }
        if (j == (int)MusicSelectListController.JacketPlacement.Center)
        {
            UpdateCenterJacket(listData, musicNumbers, j, difficulty);
            // Only the centre slot refreshes the title, credits and unit display, because those
            // describe the focused song.
            StartCoroutine(UnitController.Init(SelectController.IsLiveBattle(),
                Singleton<GameManager>.Instance.GetYoukaiAppealActivations(false, listData[musicNumbers[j]].ID,
                    SelectController.UserYoukais)));

            // The recommended level is set only for the difficulty that is currently selected, so
            // the other rows do not overwrite it.
            if (isDifficulty)
                SetRecommendLevel(listData[musicNumbers[j]].ID, difficulty);
        }
        GetItemUIViewList(difficulty)[j].SetItemImage(Singleton<AtlasDataManager>.Instance.GetSprite(AtlasDataManager.Category.CDJaket, listData[musicNumbers[j]].JacketSpriteName),
            listData[musicNumbers[j]].LevelList[difficulty],
            listData[musicNumbers[j]].SongAttribute,
            listData[musicNumbers[j]].RecommendationInst,
            listData[musicNumbers[j]].IsFullAchieve,
            !SelectController.IsLiveBattle(),
            listData[musicNumbers[j]].IsNew
            );
    }
}

    /// <summary>
    /// Writes into the widgets of the current scene type. The index parameter is a placement slot,
    /// resolved through musicNumbers.
    /// </summary>
    void UpdateCenterJacket(List<MusicSelectListData> listData, int[] musicNumbers, int index, int difficulty)
    {
        TitleImageList[(int)CurrentSceneType].sprite = Singleton<AtlasDataManager>.Instance.GetSprite(AtlasDataManager.Category.MusicTitle, listData[musicNumbers[index]].TitleSpriteName);
        TitleImageList[(int)CurrentSceneType].SetNativeSize();

        SingerTextList[(int)CurrentSceneType].text = listData[musicNumbers[index]].SingerName;
        if (string.IsNullOrEmpty(listData[musicNumbers[index]].LyristName))
        {
            LyristTextList[(int)CurrentSceneType].gameObject.SetActive(false);
            ComposerTextList[(int)CurrentSceneType].transform.localPosition = ComposerTextPositions[(int)LyricsTextStatus.OFF];
        }
        else
        {
            LyristTextList[(int)CurrentSceneType].text = TextDatabase.Get("MUSIC_LYRIST_TEXT") + listData[musicNumbers[index]].LyristName;
            LyristTextList[(int)CurrentSceneType].gameObject.SetActive(true);
            ComposerTextList[(int)CurrentSceneType].transform.localPosition = ComposerTextPositions[(int)LyricsTextStatus.ON];
        }
        ComposerTextList[(int)CurrentSceneType].text = TextDatabase.Get("MUSIC_COMPOSER_TEXT") + listData[musicNumbers[index]].ComposerName;

        // Rank badges exist only in rhythm mode.
        if (!SelectController.IsLiveBattle())
        {
            for (int i = 0; i < ScoreRankImageList.Length; i++)
            {
                // RankTable holds three badge indices: [0] score, [1] combo and [2] clear. For
                // each one, only the image whose position equals the rank stays enabled; for
                // example, a score rank of 2 enables ScoreRankImageList[2] and disables the rest.
                ScoreRankImageList[i].enabled = (i == listData[musicNumbers[index]].RankTable[0]);
                ComboRankImageList[i].enabled = (i == listData[musicNumbers[index]].RankTable[1]);
                ClearRankImageList[i].enabled = (i == listData[musicNumbers[index]].RankTable[2]);
            }
        }
    }

    /// <summary>
    /// placementNumbers[i] is the placement that view slot i currently occupies, so the views can
    /// rotate while the centre is found by value rather than by index. Slots that are neither
    /// centre nor off-screen keep their current mask.
    /// </summary>
    internal void ChangeUI(int[] placementNumbers, int[] musicNumbers, List<MusicSelectListData> listData, int difficulty)
    {
        for (int i = 0; i < (int)MusicSelectListController.JacketPlacement.Max; i++)
        {
            GetItemUIViewList(difficulty)[i].SetItemImage(Singleton<AtlasDataManager>.Instance.GetSprite(AtlasDataManager.Category.CDJaket, listData[musicNumbers[i]].JacketSpriteName),
                listData[musicNumbers[i]].LevelList[difficulty],
                listData[musicNumbers[i]].SongAttribute,
                listData[musicNumbers[i]].RecommendationInst,
                listData[musicNumbers[i]].IsFullAchieve,
                !SelectController.IsLiveBattle(),
                listData[musicNumbers[i]].IsNew);

            // The NEW icon shows for every new song, but it flashes only when that song sits at
            // the centre.
            GetItemUIViewList(difficulty)[i].SetFlashNewIcon(listData[musicNumbers[i]].IsNew, placementNumbers[i] == (int)MusicSelectListController.JacketPlacement.Center && listData[musicNumbers[i]].IsNew);
            if (placementNumbers[i] == (int)MusicSelectListController.JacketPlacement.Center)
            {
                // The centre jacket is masked while its song is not downloaded.
                GetItemUIViewList(difficulty)[i].SetMask(!listData[musicNumbers[i]].IsDownloaded);
                UpdateCenterJacket(listData, musicNumbers, i, difficulty);
                StartCoroutine(UnitController.Init(SelectController.IsLiveBattle(), Singleton<GameManager>.Instance.GetYoukaiAppealActivations(false, listData[musicNumbers[i]].ID, SelectController.UserYoukais)));
                SetRecommendLevel(listData[musicNumbers[i]].ID, difficulty);
            }

            // Jackets in either off-screen placement are always masked.
            if (placementNumbers[i] == (int)MusicSelectListController.JacketPlacement.RightOffScreen || placementNumbers[i] == (int)MusicSelectListController.JacketPlacement.LeftOffScreen)
            {
                GetItemUIViewList(difficulty)[i].SetMask(true);
            }
        }

        StartCoroutine(RunSetDifficultyUI(difficulty));
    }

    /// <summary>
    /// In live battle the normal row is returned whatever difficulty is passed. Otherwise the row
    /// matches the difficulty, and any value other than Easy, Normal or Hard yields null.
    /// </summary>
    MusicSelectListItemUIView[] GetItemUIViewList(int difficulty)
    {
        MusicSelectListItemUIView[] CurrentItemUIViewList = null;
        if (SelectController.IsLiveBattle())
        {
            CurrentItemUIViewList = NormalItemUIViewList;
        }
        else
        {
            if(difficulty == (int)Difficulty.Easy)
            {
                CurrentItemUIViewList = EasyItemUIViewList;
            }
            else if (difficulty == (int)Difficulty.Normal)
            {
                CurrentItemUIViewList = NormalItemUIViewList;
            }
            else if (difficulty == (int)Difficulty.Hard)
            {
                CurrentItemUIViewList = HardItemUIViewList;
            }
        }
        return CurrentItemUIViewList;
    }

    /// <summary>
    /// Once play starts, the centre jacket changes scale and every other jacket changes alpha.
    /// </summary>
    internal void BeginLive(int[] placementNumbers, int difficulty)
    {
        for (int i = 0; i < (int)MusicSelectListController.JacketPlacement.Max; i++)
        {
            if (placementNumbers[i] == (int)MusicSelectListController.JacketPlacement.Center)
            {
                GetItemUIViewList(difficulty)[i].ChangeJacketScale();
                continue;
            }

            GetItemUIViewList(difficulty)[i].ChangeJacketAlpha();
        }
    }

    /// <summary>
    /// Shows the recommended level of the song and difficulty, and shows the caution icon when the
    /// average level of the current unit's youkai is below it.
    /// </summary>
    void SetRecommendLevel(int musicID, int difficulty)
    {
        //ライブバトルのときは オススメLv表示を消す
        if (SelectController.IsLiveBattle())
        {
            PanelLevelRecommend.SetActive(false);
            return;
        }
        PanelLevelRecommend.SetActive(true);
        MasterData.MusicScore data = MusicScoreDatabase.GetMusicIDAndDifficulty(musicID, (Difficulty)difficulty);
        Singleton<GameManager>.Instance.SetNumber(TextNumberLevelRecommend.GetNumbers(), data.RecommendLevel(), SpriteTextCategory.Page, null);

        int youkaiTotalLevel = 0;
        UserUnit userUnit = Singleton<UserDataManager>.Instance.GetUserUnit(Singleton<UserDataManager>.Instance.GetCurrentUnitNo());

        for (int i = 0; i < userUnit.user_youkai_ids.Length; i++)
        {
            UserYoukai userYoukai = Singleton<UserDataManager>.Instance.GetUserYoukai(userUnit.user_youkai_ids[i]);

            youkaiTotalLevel += userYoukai.level;
        }
        // Example: youkai levels of 10, 20 and 30 give 60 / 3 = 20, so a recommended level of 25
        // shows the caution icon and a recommended level of 20 does not.
        float youkaiLevelAverage = (float)youkaiTotalLevel / (float)userUnit.user_youkai_ids.Length;

        IconCautionLevelRecommend.SetActive(youkaiLevelAverage < data.RecommendLevel());
    }

    /// <summary>
    /// Toggles the pull-down from Close to Open or from Open to Close. UpdateSortListFillAmount
    /// overwrites the Update state within this same call, and calls made while in Update are
    /// ignored.
    /// </summary>
    internal void ChangeSortFillAmount()
    {
        if (CurrentPullDownStatus == PullDownStatus.Close)
        {
            CurrentPullDownStatus = PullDownStatus.Update;
            CurrentChangeSortFillAmountValue = 0f;
            UpdateSortListFillAmount(true);
        }
        else if (CurrentPullDownStatus == PullDownStatus.Open)
        {
            CurrentPullDownStatus = PullDownStatus.Update;
            CurrentChangeSortFillAmountValue = 0f;
            UpdateSortListFillAmount(false);
        }
    }

    void UpdateSortListFillAmount(bool isOpen)
    {
        if (isOpen)
        {
            CurrentPullDownStatus = PullDownStatus.Open;
        }
        else
        {
            CurrentPullDownStatus = PullDownStatus.Close;
        }

        // Opening and closing only activate or deactivate the pull-down image.
        SortPullDownImage.gameObject.SetActive(isOpen);
    }

    internal void SetSortButtonImage(MusicSelectListController.SortStatus status)
    {
        for (int i = 0; i < SortStatusObjects.Length; i++)
        {
            SortStatusObjects[i].SetActive(false);
        }
        // Assumes SortStatusObjects follows the order of the SortStatus enum, since the enum value
        // is used directly as the index.
        SortStatusObjects[(int)status].SetActive(true);
    }

    /// <summary>
    /// Image.fillAmount ranges from 0 to 1.
    /// </summary>
    void SetSortFillAmount(float value)
    {
        SortPullDownImage.fillAmount = value;
    }

    /// <summary>
    /// Performs the same CD-jacket atlas lookup that the jacket code runs inline.
    /// </summary>
    public Sprite GetJacketAtlasSprite(string spriteName)
    {
        return Singleton<AtlasDataManager>.Instance.GetSprite(AtlasDataManager.Category.CDJaket, spriteName);
    }

    public Sprite GetMusicTitleAtlasSprite(string spriteName)
    {
        return Singleton<AtlasDataManager>.Instance.GetSprite(AtlasDataManager.Category.MusicTitle, spriteName);
    }

    [Header("難易度表示用")]
    [SerializeField]
    private List<GameObject> DifficultyIconMaskList = new List<GameObject>();
    [SerializeField]
    private List<GameObject> DifficultyIconList = new List<GameObject>();
    [SerializeField]
    private List<GameObject> LockIconList = new List<GameObject>();
    
    /// <summary>
    /// Requires the mask, icon and lock lists and GetCurrentMusicDataDifficulties() to have an
    /// entry for each difficulty index that DifficultyIconMaskList covers.
    /// </summary>
    public IEnumerator RunSetDifficultyUI(int difficulty)
    {
        Button currentClickButton = null;
        UIButtonClickMotion currentClickMotion = null;
        for (int i = 0; i < DifficultyIconMaskList.Count; i++)
        {
            DifficultyIconList[i].SetActive(i == difficulty);
            //ロックされていないか
            bool isOpen = ListController.GetCurrentMusicDataDifficulties()[i];
            bool isClickedDifficulty = (difficulty == i);
            // A locked difficulty shows its lock icon, and its button, click motion and click
            // sound are disabled.
            LockIconList[i].SetActive(!isOpen);
            DifficultyIconMaskList[i].GetComponent<Button>().enabled = isOpen;
            DifficultyIconMaskList[i].GetComponent<UIButtonClickMotion>().enabled = isOpen;
            DifficultyIconMaskList[i].GetComponent<UIButtonClickSound>().enabled = isOpen;

            // The selected difficulty's button is remembered only when that difficulty is
            // unlocked.
            if (isOpen && isClickedDifficulty)
            {
                currentClickButton = DifficultyIconMaskList[i].GetComponent<Button>();
                currentClickMotion = DifficultyIconMaskList[i].GetComponent<UIButtonClickMotion>();
            }
        }

        if (currentClickButton != null)
        {
            // The header is masked while the selected button's click motion plays, and the
            // coroutine checks again each frame until the motion ends.
            Singleton<HeaderManager>.Instance.SetMask(true);
            while (!(currentClickMotion.IsMotionEnd()))
            {
                yield return null;
            }
            // Afterwards the selected difficulty's button stays disabled, so it cannot be pressed
            // again while it is selected.
            currentClickButton.enabled = false;
            currentClickMotion.enabled = false;
            Singleton<HeaderManager>.Instance.SetMask(false);
        }
    }
}
