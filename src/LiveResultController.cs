/*
 * Runs the result screen shown after a play, in one of two modes: a rhythm play result or a live
 * battle result. Awake starts Init, which reads the delivered play data (or fixed values when none
 * arrives), works out achieve ranks, instrument changes and reward lists, loads sprites and waits
 * for two atlas categories before setting IsInit. Update then starts one coroutine state machine,
 * which moves forward at most one state per frame through page 1 and stops at NextButton until
 * OnNextButton moves it to ChangePage. Page 2 then shows EXP, instrument-change dialogs, GP and
 * reward items. OnSkipCountUp jumps either page to its end state, and a NExT press in Finish saves
 * user data and changes scene.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using MasterData;
using UnityEngine.UI;
using Text = UnityEngine.UI.Text;
using System;
using System.Linq;

public class LiveResultController : UseSceneBase
{
    // アトラス情報
    private readonly string AtlasPath = "2D/UI/LiveResult/Atlas/";
    /// <summary>
    /// Joined with AtlasPath in Init to form the Resources path; every sprite found there is added
    /// to AtlasSpriteTable by name, so two sprites with the same name would make Dictionary.Add
    /// throw.
    /// </summary>
    private readonly string AtlasName = "LiveResult";
    // 表示する背景図
    [SerializeField]
    GameObject PanelBgWin;
    /// <summary>
    /// SetActiveBg turns exactly one of PanelBgWin and PanelBgLose on, chosen by IsClear.
    /// </summary>
    [SerializeField]
    GameObject PanelBgLose;
    // 表示している間の時間
    private readonly float PanelHiddenTime = 1.5f;
    // ClearRankEffectのスケール
    private readonly Vector3 ClearRankEffectScale = new Vector3(100, 100, 100);
    //　クリア評価を表す文字列
    string[] ClearRankTexts = { string.Empty, "music_result_C", "music_result_B", "music_result_A", "music_result_S" };
    //　評価達成段位を表す文字列
    string[] AchieveRankTexts = { "music_result_s0", "music_result_sC", "music_result_sB", "music_result_sA", "music_result_sS" };

    #region 演奏、ライブバトル共通

    #region 共通ページ1

    #region PanelSlide関連
    [Header("演奏、ライブバトル共通")]
    [Header("共通ページ1")]
    [SerializeField]
    GameObject WinPanelSlide;
    [SerializeField]
    GameObject LosePanelSlide;
    #endregion

    #region YoukaiLevelUp、YoukaiExpUp関連
    /// <summary>
    /// Init pairs element i with the i-th youkai id of the current user unit and with
    /// OldUserYoukais[i], so this list must not be longer than either of those.
    /// </summary>
    [SerializeField]
    List<LiveResultYoukaiController> YoukaiControllers;
    #endregion

    #region FooterSlide関連
    [SerializeField]
    SlideObject FooterSlide;
    #endregion

    #region ExpUp、GPUp関連
    /// <summary>
    /// Like most per-panel arrays in this class, indexed by (int)CurrentPanelType: slot 0 holds the
    /// win layout and slot 1 the lose layout.
    /// </summary>
    [SerializeField]
    LiveResultExpAndGPController[] ExpControllers;
    [SerializeField]
    LiveResultExpAndGPController[] GpControllers;
    #endregion

    #region PaperEffect関連
    /// <summary>
    /// Indexed by the int value of GameManager.GetScreenRate(), so there must be one entry for each
    /// value that call can return; only shown on a clear.
    /// </summary>
    [SerializeField]
    GameObject[] PaperEffectList;
    #endregion

    #region PapelePanel関連
    /// <summary>
    /// Deactivated on ChangePage in both modes, before the page-2 object for the current panel type
    /// is activated.
    /// </summary>
    [SerializeField]
    GameObject Page1Panel;
    #endregion

    #endregion

    #region 共通ページ2

    #region RewardItem関連
    [Header("共通ページ2")]
    [SerializeField]
    GameObject[] RewardItemPanel;
    /// <summary>
    /// One row controller per reward slot; InitItemPanelScrollContent fills the first
    /// RewardItems.Count rows and hides the rest, so rewards beyond this list's length get no row.
    /// </summary>
    [SerializeField]
    List<LiveResultItemListController> ItemControllerList;
    #endregion

    #region RewardItemPanelのスクロールContent関連
    /// <summary>
    /// Filled by SetRewardItemData from drop and achieve items, minus item id 3, whose counts go
    /// into NowGp instead. Music score items stay in the list for the page-1 dialogs and are
    /// removed when the reward rows are built.
    /// </summary>
    List<UserDropItem> RewardItems = new List<UserDropItem>();
    /// <summary>
    /// Taken from the delivery data as it is; the page flow does not read it.
    /// </summary>
    List<MedalItem> MedalItems = new List<MedalItem>();
    [Header("共通ページ2のアイテムのスクロール関連")]
    int CurrentItemPanelPageNum = 0;
    /// <summary>
    /// True while StartMoveItemPanelScrollContent is running; both scroll buttons ignore taps
    /// during that time, so a scroll cannot start while another is in progress.
    /// </summary>
    bool IsItemPanelScroll = false;
    //　１回のスクロールが終わるまでの時間
    float ItemPanelScrollTime = 0.5f;
    //　１回のスクロールで移動する距離
    readonly float ItemPanelScrollDistance = 500f;
    //　１回のスクロールの移動量
    readonly float ItemPanelScrollSpeed = 25f;
    //　１ページに表示するListの上限
    readonly int OnePageItemListLimit = 5;
    [SerializeField]
    Transform ItemPanelScrollContent = null;
    [SerializeField]
    GameObject ItemPanelRightScrollButton;
    [SerializeField]
    GameObject ItemPanelLeftScrollButton;
    [SerializeField]
    GameObject[] ItemPanelPageIconBase;
    [SerializeField]
    GameObject[] ItemPanelPageIcon;
    [SerializeField]
    GameObject NotGetItemMessageObj;
    readonly string AnimationPrefabPath = "Prefabs/Mission/Canvas_GetItem";
    #endregion

    #endregion

    #endregion

    #region 演奏モード

    #region 演奏モード　UnityEditor設定項目

    [Header("演奏モード")]
    [SerializeField]
    GameObject[] LiveRhythmResultPage1s;
    [SerializeField]
    GameObject[] LiveRhythmResultPage2s;

    #endregion

    #region 演奏モードページ1

    #region Score関連

    [Header("演奏モードページ1")]
    [SerializeField]
    LiveResultScoreController[] ScoreControllers;

    #endregion

    #region Combo関連

    [SerializeField]
    LiveResultComboController[] ComboControllers;

    #endregion

    #region CumulativeClear関連

    /// <summary>
    /// Counts up NowClear, the stored clear count for the played score; unlike score and combo it
    /// has no new-record check.
    /// </summary>
    [SerializeField]
    LiveResultCumulativeClearController[] CumulativeClearControllers;

    #endregion

    #region LiveRhythmBgInk関連

    [SerializeField]
    GameObject[] LiveRhytymWinBgInkObjs;
    [SerializeField]
    GameObject[] LiveRhytymLoseBgInkObjs;

    #endregion

    #region ClearStamp関連

    [SerializeField]
    GameObject[] LiveRhythmClaerStampPanels;

    #endregion

    #region AchieveStar関連

    [SerializeField]
    GameObject ScoreAchieveStarBaseObj;
    /// <summary>
    /// SetAchieveRank activates only the element whose index equals the rank's int value and
    /// deactivates the others, so element order must follow the AchieveRank enum.
    /// </summary>
    [SerializeField]
    List<UIAchieveAnimation> ScoreAchieveStars;
    [SerializeField]
    GameObject ComboAchieveStarBaseObj;
    [SerializeField]
    List<UIAchieveAnimation> ComboAchieveStars;
    /// <summary>
    /// Parent object of the clear-count star animations.
    /// </summary>
    [SerializeField]
    GameObject ClearAchieveStarBaseObj;
    [SerializeField]
    List<UIAchieveAnimation> ClearAchieveStars;

    #endregion

    #region TapResult関連

    /// <summary>
    /// Given the note count, tap results, clear flag and full-combo flag; the flow waits for its
    /// IsFinish before stamping.
    /// </summary>
    [SerializeField]
    LiveResultTapResultController[] TapResultControllers;

    #endregion

    #endregion

    #endregion

    #region ライブバトルモード

    #region ライブバトルモード　UnityEditor設定項目

    [Header("ライブバトルモード")]
    [SerializeField]
    GameObject[] LiveBattleResultPage1s;
    [SerializeField]
    GameObject[] LiveBattleResultPage2s;

    #endregion

    #region ライブバトルモードページ1
    #region AchievePanelSlide関連
    [Header("ライブバトルモードページ1")]
    [SerializeField]
    SlideObject[] Achieve1PanelSlides;
    [SerializeField]
    SlideObject[] Achieve2PanelSlides;
    [SerializeField]
    SlideObject[] Achieve3PanelSlides;
    #endregion

    #region AchieveCount関連
    /// <summary>
    /// クリア条件を満たすステージアチーブのEnum
    /// </summary>
    private enum Achieve
    {
        /// <summary>
        /// Values 0 to 2 also serve as indexes: the three stage conditions in SetStageAchieveText
        /// and the three ink rows in the rhythm flow.
        /// </summary>
        Condition1,
        Condition2,
        Condition3,
    };
    /// <summary>
    /// Six texts in two groups of three: 0–2 for the win panel and 3–5 for the lose panel, selected
    /// by UIContentAdj; SetScoreAchieve writes in them the threshold that was reached, not the
    /// played value.
    /// </summary>
    [SerializeField]
    List<Text> ResultAchieveCountTextList = new List<Text>();
    #endregion

    #region TapResult関連
    /// <summary>
    /// Passed as it is to the tap result controller; null when no achievement data supplied it.
    /// </summary>
    int[] Tapresults;
    /// <summary>
    /// Set from the delivered is_fullcombo flag, where any value above zero counts as true.
    /// </summary>
    bool IsFullCombo;
    #endregion

    #region AchieveMessage関連
    /// <summary>
    /// Six mask objects in the same win/lose grouping as ResultAchieveCountTextList;
    /// SetStageAchieve hides a mask to uncover an achieved condition's star.
    /// </summary>
    [SerializeField]
    List<GameObject> AchieveStarMaskList;
    /// <summary>
    /// The three masks of the current panel, collected in SetGameData and passed to the stage
    /// achieve dialog; SetGameData must run only once, or this list grows past three.
    /// </summary>
    List<GameObject> CurrentAchieveStarMaskList = new List<GameObject>();
    #endregion

    #region BossStamp関連
    /// <summary>
    /// Boss stamp panel per PanelType, shown in the live battle ClearStamp state or by its page-1
    /// skip.
    /// </summary>
    [SerializeField]
    GameObject[] LiveBattleStampPanels;
    #endregion
    #endregion

    #endregion

    /// <summary>
    /// Null when the scene manager's delivery data is missing or not a LiveResultDelivery;
    /// GetDeliveryData then uses fixed values instead.
    /// </summary>
    LiveResultDelivery ReceiveDeliveryData;

    /// <summary>
    /// The initial value never reaches the screen: both branches of GetDeliveryData overwrite it
    /// through SetGameData.
    /// </summary>
    int NowScore = 654321;          //　演奏したスコア
    int OldScore;                   //　今まで獲得した最高スコア
    int OldCombo;                   //　今まで獲得した最高コンボ
    int NowCombo;                   //　現在のコンボ
    /// <summary>
    /// The clear_times already stored for the played score (0 when no result exists); it is
    /// compared with the third achieve condition and shown by the cumulative clear counter.
    /// </summary>
    int NowClear;
    /// <summary>
    /// Note count of the played score, set in SetScoreAchieve and passed to the tap result display.
    /// </summary>
    int NowNoteCount;
    /// <summary>
    /// Stages 813 and 823 have their own boss-state handling in OnNextButton.
    /// </summary>
    int StageID = 1;
    /// <summary>
    /// Still 0 after delivery unless set elsewhere, so Init derives it from the first youkai whose
    /// EXP difference is positive; for example, a youkai going from 120 to 170 EXP gives 50, and
    /// the youkai after it are not checked.
    /// </summary>
    int NowExp;                     //　獲得経験値
    /// <summary>
    /// Starts at 0 and is raised by the counts of every reward item with id 3 in SetRewardItemData.
    /// </summary>
    int NowGp;                      //　獲得GP
    /// <summary>
    /// Also decides CurrentPanelType, the background, win or lose animations, stars, stamps and
    /// whether reward rows are filled.
    /// </summary>
    bool IsClear = true;
    bool IsLiveBattle = true;       //　ライブバトルの演奏後であればTrue
    bool[] IsInstChangeList;
    bool[] IsGetMusicScoreList;   //　獲得した楽譜を表示したか
    /// <summary>
    /// Pre-play youkai state, indexed in parallel with the current unit's user_youkai_ids;
    /// SetGameData reads five entries and Init reads one per YoukaiController.
    /// </summary>
    UserYoukai[] OldUserYoukais;
    /// <summary>
    /// Youkai whose instrument model id changed during the play; the instrument dialogs go through
    /// it in order using CurrentChangedInstYoukaiNum.
    /// </summary>
    List<UserYoukai> ChangedInstUserYoukaiList = new List<UserYoukai>();
    /// <summary>
    /// Rank reached against the played score's S/A/B/C thresholds, set once in SetScoreAchieve.
    /// </summary>
    AchieveRank ScoreAchieveRank;
    AchieveRank ComboAchieveRank;
    AchieveRank ClearAchieveRank;

    //　通常のリザルトシーン
    MusicResultState CurrentMusicResultState = MusicResultState.None;
    /// <summary>
    /// Order matters: OnSkipCountUp compares the int values, treating states before NextButton as
    /// page 1 and states between NextButton and Finish as page 2, so adding a state changes which
    /// skip applies to it.
    /// </summary>
    enum MusicResultState
    {
        None,
        Start,                          //　リザルト開始時点化のチェック

        SlideIn,                        //　メッセージのスライド開始
        ResultMessageWait,              //　結果のメッセージを表示して待機

        ScoreStart,                     //　スコア表示開始
        ScoreWait,                      //　スコア表示完了まで待機
        ScoreAchieve,                   //　スコアアチーブ表示完了まで待機

        ComboStart,                     //　コンボ表示開始
        ComboWait,                      //　コンボ表示完了まで待機
        ComboAchieve,                   //　コンボアチーブ表示完了まで待機

        TapResult,                      //　Tap表示開始
        TapResultWait,                  //　Tap表示完了まで待機

        ClearCountStart,                //　クリアカウンター開始
        ClearWait,                      //　クリアカウンター完了まで待機
        ClearAchieve,                   //　クリアアチーブ表示完了まで待機

        ClearStamp,                     //　クリア印のスタンプ表示

        CheakNewMusicScore,             //　新規楽譜入手のチェック

        NextButton,                     //　次に進むボタンの表示

        ChangePage,                     //　第二次リザルトに切り替え

        AddExp,                         //　経験値の表示
        AddExpWait,

        CheakInstChange,                //　楽器組み換え問答のチェック

        AddGp,
        AddGpWait,

        RewardItem,                     //　獲得したアイテムの表示

        Finish,                         //　第二次リザルト完了
    };
    /// <summary>
    /// Shared by both modes; holds the seconds left before the win or lose message is hidden.
    /// </summary>
    float Timer = 0.0f;                 //　各ステート間のタイマー
    /// <summary>
    /// Music score id, not music id; MusicScore.Get maps it to the music for titles and details.
    /// </summary>
    int CurrentMusicScoreID = 0;        //　プレイした楽曲
    int CurrentDifficulty = 0;          //　プレイした難易度
    /// <summary>
    /// Win = 0 and Lose = 1 index every per-panel array, and multiplied by 3 they give
    /// UIContentAdj.
    /// </summary>
    enum PanelType
    {
        Win = 0,
        Lose,
    }
    /// <summary>
    /// Left as Win unless SetGameData receives a failed play.
    /// </summary>
    PanelType CurrentPanelType = PanelType.Win;

    //今回取得した楽譜リストを獲得したかを確認
    bool IsWaitGetMusicScore = false;
    //楽器組み替えを表示中か
    bool IsShowingYoukaiChangeInst = false;
    //何番目の楽器組み替えを表示しているか
    int CurrentChangedInstYoukaiNum = 0;

    #region ライブバトルリザルト

    //　ライブバトルリザルトシーン
    StageResultState CurrentStageResultState = StageResultState.None;
    /// <summary>
    /// Also ordered for OnSkipCountUp's range checks; the Achieve1, Achieve2 and Achieve3 states
    /// only pass on to their wait states.
    /// </summary>
    enum StageResultState
    {
        None,
        Start,          //　リザルト開始時点化のチェック

        Message,        //　結果のメッセージを表示して待機

        Achieve1,                //　アチーブ１表示開始
        AchieveWait1,            //　アチーブ１表示完了まで待機
        Achieve2,                //　アチーブ２表示開始
        AchieveWait2,            //　アチーブ２表示完了まで待機
        Achieve3,                //　アチーブ３表示開始
        AchieveWait3,            //　アチーブ３表示完了まで待機

        ClearStamp,                     //　クリア印のスタンプ表示

        NextButton,                     //　次に進むボタンの表示

        ChangePage,                     //　第二次リザルトに切り替え

        AddExp,                         //　経験値の表示
        AddExpWait,

        CheakInstChange,                //　楽器組み換え問答のチェック

        AddGp,
        AddGpWait,

        RewardItem,                     //　獲得したアイテムの表示

        Finish,                         //　第二次リザルト完了
    };
    /// <summary>
    /// Six texts in the same win/lose grouping as the other achieve lists, filled by
    /// SetStageAchieveText.
    /// </summary>
    [SerializeField]
    List<Text> StageAchieveTextList;
    /// <summary>
    /// The condition number is appended, so condition 2 looks up the text key "STAGE_ACHIEVE_2".
    /// </summary>
    private readonly string TextKey = "STAGE_ACHIEVE_";
    /// <summary>
    /// 0 on the win panel and 3 on the lose panel; added to i in every six-entry achieve list so
    /// that only the current panel's three entries are used.
    /// </summary>
    int UIContentAdj;
    /// <summary>
    /// True while any youkai's EXP count-up has not ended; the AddExpWait state does not go forward
    /// while it is set.
    /// </summary>
    bool IsWaitAddYouakiExp = false;

    #endregion

    /// <summary>
    /// Filled once in Init from the LiveResult atlas, keyed by sprite name.
    /// </summary>
    private IDictionary<string, Sprite> AtlasSpriteTable = new Dictionary<string, Sprite>();

    //　カウントアップをスキップする
    bool IsSkipExpCountUp = false;
    /// <summary>
    /// Tap area for OnSkipCountUp: active from the end of the message through the stamp, and again
    /// during page 2; each skip hides it.
    /// </summary>
    [SerializeField]
    GameObject SkipCountUpTriggerObj;
    //　何回スキップタップを押せばスキップする
    readonly int TotalSkipPerformanceTapCount = 1;
    /// <summary>
    /// Counts skip taps towards TotalSkipPerformanceTapCount; with that limit at 1 the first tap
    /// skips, and the count returns to 0 every time a skip happens.
    /// </summary>
    int CurrentSkipPerformanceTapCount = 0;

    /// <summary>
    /// False until Init has read data and both atlas categories report ready; Update starts nothing
    /// before then.
    /// </summary>
    public bool IsInit
    {
        get;
        private set;
    }

    /// <summary>
    /// Reads the delivered play data and passes it to SetGameData; with no delivery it builds a
    /// fixed set of values from the current unit, so the rest of the scene always has data to work
    /// with.
    /// </summary>
    private void GetDeliveryData()
    {
        // The as-cast gives null for delivery data of any other type, which sends control to the
        // else branch.
        ReceiveDeliveryData = Singleton<GameSceneManager>.Instance.DeliveryData as LiveResultDelivery;

        if (ReceiveDeliveryData != null)
        {
            int tScore = ReceiveDeliveryData.scorePoint;
            int tCombo = ReceiveDeliveryData.comboCountMax;
            CurrentMusicScoreID = ReceiveDeliveryData.musicScoreID;
            CurrentDifficulty = ReceiveDeliveryData.difficulty;
            int tStageID = ReceiveDeliveryData.stageID;
            bool tIsClear = ReceiveDeliveryData.isClear;
            bool tIsLiveBattle = ReceiveDeliveryData.isLiveBattle;
            UserYoukai[] tUserYoukai = ReceiveDeliveryData.UserYoukais;
            MedalItems = ReceiveDeliveryData.MedalItems;
            var tDropItems = ReceiveDeliveryData.DropItems;
            var tAchieveItems = ReceiveDeliveryData.AchieveItems;
            Achievement tAchieve = ReceiveDeliveryData.AchievementData;
            OldScore = ReceiveDeliveryData.oldHighScore;
            OldCombo = ReceiveDeliveryData.oldMaxCombo;

            int tOldClear = 0;
            // A missing music result leaves the old clear count at 0.
            UserMusicResult tMusicResult = Singleton<UserDataManager>.Instance.GetUserMusicResult(CurrentMusicScoreID);
            if (tMusicResult != null)
            {
                tOldClear = tMusicResult.clear_times;
            }
            // Tap results and the full-combo flag are read from AchievementData, so that object
            // must be present in delivered data.
            SetGameData(tScore, tCombo, tOldClear, tStageID, tIsClear, tIsLiveBattle, tUserYoukai, tAchieve.tap_results, tDropItems, tAchieveItems, tAchieve.is_fullcombo);
        }
        else
        {
            // 仮データを作成
            CurrentMusicScoreID = 10;
            CurrentDifficulty = 1;
            // The current unit must contain at least five youkai ids, because the loop below reads
            // indices 0 to 4.
            UserUnit tUserUnit = Singleton<UserDataManager>.Instance.GetUserUnit(Singleton<UserDataManager>.Instance.MyCurrentUnitNo);
            int[] tYoukaiLevels = new int[3];
            int[] tIsInstruments = { 1, 0, 0, 0, 0 };
            UserYoukai[] NewUserYoukais = new UserYoukai[5];
            for (int i = 0; i < 5; i++)
            {
                UserYoukai tYoukai = Singleton<UserDataManager>.Instance.GetUserYoukai(tUserUnit.user_youkai_ids[i]);
                // Each copy keeps the live youkai's id and youkai_id but uses fixed values for the
                // other constructor arguments, so SetGameData compares the live youkai with these
                // values as their pre-play state.
                NewUserYoukais[i] = new UserYoukai(tYoukai.id, tYoukai.youkai_id, 0, 30, 1, 1, 1, 1, 1, 1, 1, 0, tYoukaiLevels, 0, tIsInstruments);
            }
            var tDropItems = new List<UserDropItem>();
            var tAchieveItems = new List<UserDropItem>();
            // Traced: score 1000, combo 654, clear count set to CurrentMusicScoreID (10), stage
            // 813, cleared, live battle, tap results null and full combo 1.
            SetGameData(1000, 654, CurrentMusicScoreID, 813, true, true, NewUserYoukais, null, tDropItems, tAchieveItems, 1);

            // Set after SetGameData, because SetGameData overwrites Tapresults with the null it
            // received.
            Tapresults = new int[] { 100, 100, 100, 0 };
            // A non-zero value here stops Init from working out EXP from the youkai differences.
            NowExp = 99999;
            NowGp = 6666;
            OldScore = 0;
            OldCombo = 0;
        }
    }

    /// <summary>
    /// Stores the play outcome, chooses the panel type and its UI offset, finds instrument changes,
    /// then computes achieve ranks and rewards; the last two depend on UIContentAdj and
    /// CurrentMusicScoreID, which must already be set.
    /// </summary>
    private void SetGameData(int score, int combo, int clear, int stageID, bool isClear, bool isLiveBattle, UserYoukai[] oldUserYoukais, int[] tap_results, List<UserDropItem> dropItems, List<UserDropItem> achieveItems, int isFullcombo)
    {
        NowScore = score;
        NowCombo = combo;
        NowClear = clear;
        StageID = stageID;
        IsClear = isClear;
        if (!isClear)
            CurrentPanelType = PanelType.Lose;
        // Example: a failed play sets Lose (1), so UIContentAdj = 3 and the lose panel's entries
        // 3–5 are used.
        UIContentAdj = (int)CurrentPanelType * 3;
        for (int i = 0; i < 3; i++)
        {
            // Needs AchieveStarMaskList to hold at least UIContentAdj + 3 entries.
            CurrentAchieveStarMaskList.Add(AchieveStarMaskList[i + UIContentAdj]);
        }
        IsLiveBattle = isLiveBattle;
        OldUserYoukais = oldUserYoukais;
        // The new state is read from the current unit rather than passed in, so index i of
        // oldUserYoukais must refer to the same youkai as user_youkai_ids[i].
        UserUnit tUserUnit = Singleton<UserDataManager>.Instance.GetUserUnit(Singleton<UserDataManager>.Instance.MyCurrentUnitNo);
        int[] tYoukaiLevels = new int[3];
        for (int i = 0; i < 5; i++)
        {
            UserYoukai tYoukai = Singleton<UserDataManager>.Instance.GetUserYoukai(tUserUnit.user_youkai_ids[i]);
            Youkai tYoukaiData = Youkai.Get(tYoukai.youkai_id);
            int oldInst = 0;
            // Instrument slots 0–3 map to the four model ids; any other value leaves the model at
            // 0.
            switch (OldUserYoukais[i].instrument)
            {
                case 0:
                    oldInst = tYoukaiData.InstrumentModelId();
                    break;
                case 1:
                    oldInst = tYoukaiData.InstrumentModelId2();
                    break;
                case 2:
                    oldInst = tYoukaiData.InstrumentModelId3();
                    break;
                case 3:
                    oldInst = tYoukaiData.InstrumentModelId4();
                    break;
            }
            int newInst = 0;
            switch (tYoukai.instrument)
            {
                case 0:
                    newInst = tYoukaiData.InstrumentModelId();
                    break;
                case 1:
                    newInst = tYoukaiData.InstrumentModelId2();
                    break;
                case 2:
                    newInst = tYoukaiData.InstrumentModelId3();
                    break;
                case 3:
                    newInst = tYoukaiData.InstrumentModelId4();
                    break;
            }
            // A change counts only when the model ids differ, so switching between two slots that
            // share a model is not reported.
            bool isChangeInst = oldInst != newInst;
            // Slot 3 is the hard instrument; the three flags below together can hide a change to
            // it.
            bool isHardMode = tYoukai.instrument == 3;
            bool isIdenticalHardModel = tYoukaiData.InstrumentModelId3() == tYoukaiData.InstrumentModelId4();
            bool isUnlockHardMode = OldUserYoukais[i].is_instruments[2] != 0;

            // Example: an old slot-0 model differs from the new slot-3 model, slots 3 and 4 share
            // one model, and old is_instruments[2] is non-zero: no dialog is queued. Change any
            // one of these three and the youkai is queued.
            if (isChangeInst && !(isHardMode && isIdenticalHardModel && isUnlockHardMode))
            {
                ChangedInstUserYoukaiList.Add(tYoukai);
            }
        }
        Tapresults = tap_results;
        // Any value above zero counts as a full combo.
        IsFullCombo = isFullcombo > 0 ? true : false;
        // Called after UIContentAdj is set, because it writes achieve texts at i + UIContentAdj.
        SetScoreAchieve(NowScore, NowCombo, NowClear);
        SetRewardItemData(dropItems, achieveItems);
    }

    /// <summary>
    /// Merges achieve items into the drop list and moves item id 3 into NowGp. RewardItems refers
    /// to the same list object as dropItems, so the caller's list is changed as well.
    /// </summary>
    private void SetRewardItemData(List<UserDropItem> dropItems, List<UserDropItem> achieveItems)
    {
        RewardItems = dropItems;
        for (int i = 0; i < achieveItems.Count; i++)
        {
            RewardItems.Add(achieveItems[i]);
        }
        // Example: drops [id 3 ×50, id 7 ×1] plus achieves [id 3 ×20] add 70 to NowGp and leave
        // RewardItems as [id 7 ×1].
        foreach (var item in RewardItems)
        {
            if (item.item_id == 3)
            {
                NowGp += item.item_count;
            }
        }
        // Removal happens after the sum, because the sum needs those entries.
        RewardItems.RemoveAll((UserDropItem item) => { return item.item_id == 3; });
    }

    /// <summary>
    /// Rates score, combo and clear count against the played score's S, A, B and C thresholds,
    /// checking the highest rank first, and writes the threshold reached into the current panel's
    /// count texts.
    /// </summary>
    private void SetScoreAchieve(int score, int combo, int clear)
    {
        MusicScore tMusicScore = MusicScore.Get(CurrentMusicScoreID);
        MusicAchieve tMusicAchieve = MusicAchieve.Get(tMusicScore.MusicAchieveId());
        // NowNoteCount is set here as a side effect, so the tap result display depends on this
        // method having run.
        NowNoteCount = tMusicScore.NoteCount();
        AchieveRank[] tAchieveRank = new AchieveRank[3];
        int[] tPlayResult = new int[3];
        tPlayResult[0] = score;
        tPlayResult[1] = combo;
        tPlayResult[2] = clear;
        int[] ConditionS = new int[3];
        int[] ConditionA = new int[3];
        int[] ConditionB = new int[3];
        int[] ConditionC = new int[3];
        ConditionS[0] = tMusicAchieve.ConditionS1();
        ConditionS[1] = tMusicAchieve.ConditionS2();
        ConditionS[2] = tMusicAchieve.ConditionS3();
        ConditionA[0] = tMusicAchieve.ConditionA1();
        ConditionA[1] = tMusicAchieve.ConditionA2();
        ConditionA[2] = tMusicAchieve.ConditionA3();
        ConditionB[0] = tMusicAchieve.ConditionB1();
        ConditionB[1] = tMusicAchieve.ConditionB2();
        ConditionB[2] = tMusicAchieve.ConditionB3();
        ConditionC[0] = tMusicAchieve.ConditionC1();
        ConditionC[1] = tMusicAchieve.ConditionC2();
        ConditionC[2] = tMusicAchieve.ConditionC3();

        // Example: score 80000 with S at 100000 and A at 70000 gives RankA and the text "70000".
        // Below C the rank is None and the text keeps its previous content.
        for (var i = 0; i < 3; ++i)
        {
            if (tPlayResult[i] >= ConditionS[i])
            {
                tAchieveRank[i] = AchieveRank.RankS;
                ResultAchieveCountTextList[i + UIContentAdj].text = ConditionS[i].ToString();
            }
            else if (tPlayResult[i] >= ConditionA[i])
            {
                tAchieveRank[i] = AchieveRank.RankA;
                ResultAchieveCountTextList[i + UIContentAdj].text = ConditionA[i].ToString();
            }
            else if (tPlayResult[i] >= ConditionB[i])
            {
                tAchieveRank[i] = AchieveRank.RankB;
                ResultAchieveCountTextList[i + UIContentAdj].text = ConditionB[i].ToString();
            }
            else if (tPlayResult[i] >= ConditionC[i])
            {
                tAchieveRank[i] = AchieveRank.RankC;
                ResultAchieveCountTextList[i + UIContentAdj].text = ConditionC[i].ToString();
            }
            else
            {
                tAchieveRank[i] = AchieveRank.None;
            }
        }

        ScoreAchieveRank = tAchieveRank[0];
        ComboAchieveRank = tAchieveRank[1];
        ClearAchieveRank = tAchieveRank[2];
    }

    /// <summary>
    /// Only requests the main theme BGM through the base class's sound helper, then finishes at
    /// once.
    /// </summary>
    public override IEnumerator RestartScene()
    {
        CreateSoundSourceBgmName(SoundDefine.BgmNameMainTheme);
        yield break;
    }

    /// <summary>
    /// No start work is needed here; setup runs from Awake through Init.
    /// </summary>
    protected override IEnumerator OnStart()
    {
        yield break;
    }

    private void Awake()
    {
        // Reset before Init starts so that Update does nothing until the coroutine sets it again.
        IsInit = false;
        StartCoroutine(Init());
    }

    /// <summary>
    /// Order matters: delivery data first, because the youkai controllers and the background need
    /// OldUserYoukais, NowExp and IsClear. The coroutine then polls the atlas categories once per
    /// frame and sets both ready flags only after both are done.
    /// </summary>
    private IEnumerator Init()
    {
        // 受取データの取得
        GetDeliveryData();

        // スプライト取得
        Sprite[] sprites = Resources.LoadAll<Sprite>(AtlasPath + AtlasName);
        foreach (Sprite s in sprites)
        {
            // Dictionary.Add throws on a repeated sprite name, which would stop Init before IsInit
            // becomes true.
            AtlasSpriteTable.Add(s.name, s);
        }

        // 陰陽師の情報を設定
        UserUnit tUserUnit = Singleton<UserDataManager>.Instance.GetUserUnit(Singleton<UserDataManager>.Instance.MyCurrentUnitNo);
        for (var i = 0; i < YoukaiControllers.Count; ++i)
        {
            UserYoukai tYoukai = Singleton<UserDataManager>.Instance.GetUserYoukai(tUserUnit.user_youkai_ids[i]);
            // Each controller receives both the new and the old level and EXP, so it can animate
            // the gain itself.
            YoukaiControllers[i].Init(this, tYoukai.youkai_id, tYoukai.level, OldUserYoukais[i].level, tYoukai.exp, OldUserYoukais[i].exp, IsClear, tYoukai.instrument);
            // Only the first youkai with a positive difference sets NowExp; a delivered or fixed
            // non-zero NowExp is never replaced.
            if (NowExp <= 0)
                NowExp = tYoukai.exp - OldUserYoukais[i].exp;
        }

        // Runs as a separate pass after every controller has been given its Init data.
        for (var i = 0; i < YoukaiControllers.Count; ++i)
        {
            YoukaiControllers[i].SetParameter(true);
        }

        SetActiveBg(IsClear);

        // AtlasDataを初期化
        AtlasDataManager.Instance.Init(AtlasDataManager.Category.TextNumber);
        // Both categories are requested before the waits, so the two can load at the same time.
        AtlasDataManager.Instance.Init(AtlasDataManager.Category.MusicTitle);
        // AtlasDataの初期化が終わるまで待つ.
        while (!AtlasDataManager.Instance.IsInitEnd(AtlasDataManager.Category.TextNumber))
        {
            yield return 0;
        }
        while (!AtlasDataManager.Instance.IsInitEnd(AtlasDataManager.Category.MusicTitle))
        {
            yield return 0;
        }

        // Only the rhythm state is reset; the live battle state is still None from its field
        // initializer.
        CurrentMusicResultState = MusicResultState.None;

        IsInit = true;
        // IsReadyScene is the base class flag that Update also checks before starting a flow.
        IsReadyScene = true;
    }

    private void Update()
    {
        // Runs every frame but starts a coroutine only once: the state changes from None to Start
        // before StartCoroutine, so the check fails on later frames.
        if (IsInit && IsReadyScene && Singleton<GameSceneManager>.Instance.IsFadeFinished())
        {
            //　通常のリザルトシーン
            if (!IsLiveBattle)
            {
                if (CurrentMusicResultState == MusicResultState.None)
                {
                    CurrentMusicResultState = MusicResultState.Start;
                    StartCoroutine(CoStartLiveRhytymResult());
                }
            }
            //　ライブバトルリザルトシーン
            else
            {
                if (CurrentStageResultState == StageResultState.None)
                {
                    CurrentStageResultState = StageResultState.Start;
                    StartCoroutine(CoStartLiveBattleResult());
                }
            }
        }
    }

    //　背景図のアクティブ化
    void SetActiveBg(bool isClear)
    {
        // The win background goes with a clear and the lose background with a failure.
        if (isClear)
        {
            PanelBgWin.gameObject.SetActive(true);
            PanelBgLose.gameObject.SetActive(false);
        }
        else
        {
            PanelBgWin.gameObject.SetActive(false);
            PanelBgLose.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Turns on only the star animation at index (int)achieveRank, restarting it with Init, and
    /// turns every other non-null entry off. A null list does nothing, which the flows use on a
    /// loss.
    /// </summary>
    public void SetAchieveRank(AchieveRank achieveRank, List<UIAchieveAnimation> achieveAnimations)
    {
        var index = (int)achieveRank;
        // A rank whose int value is greater than the length of AchieveRankTexts returns before any
        // star changes.
        if (AchieveRankTexts.Length < index)
        {
            return;
        }
        if (achieveAnimations != null)
        {
            for (var i = 0; i < achieveAnimations.Count; ++i)
            {
                if (i == index)
                {
                    if (achieveAnimations[i] != null)
                    {
                        achieveAnimations[i].gameObject.SetActive(true);
                        achieveAnimations[i].Init();
                    }
                }
                else
                {
                    if (achieveAnimations[i] != null)
                    {
                        achieveAnimations[i].gameObject.SetActive(false);
                    }
                }
            }

        }
    }

    /// <summary>
    /// Reads the current stage's user record and, for each of its three flags that is not
    /// Uncompleted, hides the matching mask on the current panel to uncover that star. It plays one
    /// Evaluate sound if any flag is set; with no record nothing changes.
    /// </summary>
    void SetStageAchieve()
    {
        UserStage tUserStage = Singleton<UserDataManager>.Instance.GetUserStageData(Singleton<UserDataManager>.Instance.GetCurrentStageID());
        if (tUserStage != null)
        {
            int[] isStageAchieveList = { tUserStage.is_achieved_1, tUserStage.is_achieved_2, tUserStage.is_achieved_3 };
            bool isAchieve = false;
            for (int i = 0; i < isStageAchieveList.Length; i++)
            {
                if (isStageAchieveList[i] != (int)StageAchieveStatus.Uncompleted)
                {
                    AchieveStarMaskList[i + UIContentAdj].gameObject.SetActive(false);
                    isAchieve = true;
                }
            }
            if (isAchieve)
            {
                PlaySe(SoundDefine.SeNumber.Evaluate);
            }
        }
    }

    /// <summary>
    /// Fills the current panel's three condition texts from the stage's achieve data, falling back
    /// to stage 101 with a warning when the current stage id is zero or negative.
    /// </summary>
    public void SetStageAchieveText()
    {
        int tCurrentStageID = Singleton<UserDataManager>.Instance.GetCurrentStageID();
        if (tCurrentStageID <= 0)
        {
            Debug.LogWarning("Invalid currentStageID = " + tCurrentStageID);
            tCurrentStageID = 101;
        }

        Stage tStage = StageDatabase.GetDataFromID(tCurrentStageID);
        StageAchieve tAchieveData = StageAchieveDatabase.GetDataFromID(tStage.AchievementId());
        for (var i = 0; i < 3; ++i)
        {
            string parString = null;
            int achieveCondition = 0;
            int achieveConditionParameter = 0;
            // Maps loop index 0–2 to the condition and parameter pair with the same number, using
            // the Achieve enum values.
            if (i == (int)Achieve.Condition1)
            {
                achieveCondition = tAchieveData.Condition1();
                achieveConditionParameter = tAchieveData.ConditionParameter1();
            }
            else if (i == (int)Achieve.Condition2)
            {
                achieveCondition = tAchieveData.Condition2();
                achieveConditionParameter = tAchieveData.ConditionParameter2();
            }
            else if (i == (int)Achieve.Condition3)
            {
                achieveCondition = tAchieveData.Condition3();
                achieveConditionParameter = tAchieveData.ConditionParameter3();
            }

            string tTextKey = TextKey + achieveCondition;

            // Condition type 1 treats its parameter as a youkai id and substitutes that youkai's
            // name; every other type substitutes the number as text.
            if (achieveCondition == 1)
            {
                parString = YoukaiDatabase.GetDataFromID(achieveConditionParameter).Name();
            }
            else
            {
                parString = achieveConditionParameter.ToString();
            }
            // The key comes from the condition type, and the substituted string comes from its
            // parameter.
            StageAchieveTextList[i + UIContentAdj].text = TextDatabase.Get(tTextKey, parString.ToString());
        }
    }

    /// <summary>
    /// Compares the score with the S, A and B constants, read from the game constant database on
    /// every call, highest first; anything below B returns RankC. Example: a score between the A
    /// and S constants returns RankA.
    /// </summary>
    public ClearRank GetClearRank(int score)
    {
        ClearRank ret = ClearRank.RankC;

        if (score >= GameConstantExtension.ToInt(GameConstantDatabase.Get("RESULT_SCORE_CLEAR_RANK_S")))
        {
            ret = ClearRank.RankS;
        }
        else if (score >= GameConstantExtension.ToInt(GameConstantDatabase.Get("RESULT_SCORE_CLEAR_RANK_A")))
        {
            ret = ClearRank.RankA;
        }
        else if (score >= GameConstantExtension.ToInt(GameConstantDatabase.Get("RESULT_SCORE_CLEAR_RANK_B")))
        {
            ret = ClearRank.RankB;
        }

        return ret;
    }

    /// <summary>
    /// 「NExT」ボタンの挙動
    /// </summary>
    public void OnNextButton()
    {
        // Presses are ignored while the footer is still sliding. The first accepted press at
        // NextButton moves the active flow to ChangePage; the other mode's state stays at None, so
        // only one of the two checks can match.
        if (FooterSlide.IsSlide() == false)
        {
            if (CurrentMusicResultState == MusicResultState.NextButton)
            {
                CurrentMusicResultState = MusicResultState.ChangePage;
            }

            if (CurrentStageResultState == StageResultState.NextButton)
            {
                CurrentStageResultState = StageResultState.ChangePage;
            }

            // Nothing below runs while the scene manager is loading.
            if (!Singleton<GameSceneManager>.Instance.IsLoading())
            {
                // Runs on every accepted press that passes the loading check, including the one
                // that only switches to ChangePage.
                UpdateLiveBattleDlcMusicId();
                // A press counts as a scene change only after the active flow has reached Finish.
                if (CurrentMusicResultState == MusicResultState.Finish || CurrentStageResultState == StageResultState.Finish)
                {
                    //　ライブバトルモードのリザルトシーンの「NExT」ボタンの挙動
                    if (IsLiveBattle)
                    {
                        // Stage 813: a clear moves the last boss state from 0 to 1, or from 1 to 2
                        // with the game-clear flag set; a failure sets it to 0 and, when it was 1,
                        // sets IsLastBossLose.
                        if (StageID == 813)        //　ラスボスのステージ
                        {
                            if (IsClear)
                            {
                                //	ラスボスの通常バージョン終了後に帰る場合
                                if (Singleton<UserDataManager>.Instance.GetCurrentLastBossState() == 0)
                                {
                                    Singleton<UserDataManager>.Instance.SetCurrentLastBossState(1);
                                    // With the game-clear flag still 0, the LastBoss scene is
                                    // loaded and the method returns here, skipping the StageSelect
                                    // change below.
                                    if (Singleton<UserDataManager>.Instance.GetGameClear() == 0)
                                    {
                                        Singleton<GameSceneManager>.Instance.ChangeScene(GameSceneName.LastBoss);
                                        Singleton<UserDataManager>.Instance.Save();
                                        return;
                                    }
                                }
                                //	ラスボスの別バージョン終了後
                                else if (Singleton<UserDataManager>.Instance.GetCurrentLastBossState() == 1)
                                {
                                    Singleton<UserDataManager>.Instance.SetCurrentLastBossState(2);
                                    Singleton<UserDataManager>.Instance.SetGameClear((int)LastBossDefine.GameClear.Clear);
                                    Singleton<UserDataManager>.Instance.Save();
                                }
                            }
                            else
                            {
                                if (Singleton<UserDataManager>.Instance.GetCurrentLastBossState() == 1)
                                    LastBossDefine.IsLastBossLose = true;
                                Singleton<UserDataManager>.Instance.SetCurrentLastBossState(0);
                            }
                        }
                        else if (StageID == 823)        //　難しいラスボス挑戦
                        {
                            if (IsClear)
                            {
                                //  難しいラスボスの通常バージョン終了後に帰る場合
                                if (Singleton<UserDataManager>.Instance.GetCurrentHardLastBossState() == 0)
                                {
                                    Singleton<UserDataManager>.Instance.SetCurrentHardLastBossState(1);
                                }
                                //	難しいラスボスの別バージョン終了後
                                else if (Singleton<UserDataManager>.Instance.GetCurrentHardLastBossState() == 1)
                                {
                                    Singleton<UserDataManager>.Instance.SetCurrentHardLastBossState(0);
                                }
                            }
                            else
                            {
                                Singleton<UserDataManager>.Instance.SetCurrentHardLastBossState(0);
                            }
                        }
                        // Saves once for every live battle path that reaches here, whether or not
                        // a boss branch ran.
                        Singleton<UserDataManager>.Instance.Save();
                        Singleton<GameSceneManager>.Instance.ChangeScene(GameSceneName.StageSelect, null, false, true, true, true);
                    }
                    //　通常のリザルトシーンの「NExT」ボタンの挙動
                    else
                    {
                        //　メニューに帰る前に、ハウスに帰ってくる
                        UserTutorial tUserTutorial = Singleton<UserDataManager>.Instance.GetUserTutorial();

                        // ハウス: 初めて”演奏”勝利後に戻る場合
                        if (tUserTutorial.GetIsExecuted(TutorialID.PlayRhythm) == false && Singleton<ScriptManager>.Instance.CheckFirstPlayCleared())
                        {
                            tUserTutorial.SetIsExecuted(TutorialID.FirstPlayRhythmWinHome, true);
                            Singleton<UserDataManager>.Instance.Save();
                            Singleton<GameSceneManager>.Instance.ChangeScene(GameSceneName.Home);
                        }
                        else
                        {
                            // Otherwise the player goes back to music select with the current
                            // music number, difficulty and sort order.
                            var deliveryObj = new MusicSelectDelivery();
                            deliveryObj.DeliveryType = MusicSelectDelivery.Type.Rhythm;
                            deliveryObj.StageId = 0;
                            deliveryObj.MusicId = Singleton<UserDataManager>.Instance.GetCurrentMusicNo();
                            deliveryObj.Difficulty = Singleton<UserDataManager>.Instance.GetCurrentDifficulty();
                            deliveryObj.SortNumber = Singleton<UserDataManager>.Instance.GetCurrentMusicSort();
                            deliveryObj.YoukaiAppealActivations = null;
                            Singleton<UserDataManager>.Instance.Save();
                            Singleton<GameSceneManager>.Instance.ChangeScene(GameSceneName.MusicSelect, deliveryObj, false, true, true);
                        }
                    }

                }
            }
        }
    }

    /// <summary>
    /// リザルト終了後、次にライブバトルに挑戦する用のフェスの曲を選曲する処理
    /// ※「NExT」ボタンを押すと、呼び出される。
    /// </summary>
    private void UpdateLiveBattleDlcMusicId()
    {
        // Collects the distinct music ids among the user's scores whose music category is
        // RealMoney or GpShop and picks one with Random.Range, whose upper bound is exclusive,
        // storing -1 when none qualify. Example: three scores of two such musics give a list of
        // two ids and an index of 0 or 1.
        var currentUserMusicList = Singleton<UserDataManager>.Instance.GetUserMusicScoreList();
        var musicIdList = new List<int>();
        for (var i = 0; i < currentUserMusicList.Count; ++i)
        {
            var musicScore = MusicScore.Get(currentUserMusicList[i].music_score_id);
            if (Music.Get(musicScore.MusicId()).Category() == (int)MusicCategory.RealMoney || Music.Get(musicScore.MusicId()).Category() == (int)MusicCategory.GpShop)
            {
                if (!musicIdList.Contains(musicScore.MusicId()))
                {
                    musicIdList.Add(musicScore.MusicId());
                }
            }
        }

        if (musicIdList.Count < 1)
        {
            Singleton<GameManager>.Instance.RandomDlcMusicId = -1;
        }
        else
        {
            var randomIndex = UnityEngine.Random.Range(0, musicIdList.Count);
            Singleton<GameManager>.Instance.RandomDlcMusicId = musicIdList[randomIndex];
        }
    }

    #region 演奏モードのリザルトファンクション

    /// <summary>
    /// 通常のリザルトシーンの流れ
    /// </summary>
    private IEnumerator CoStartLiveRhytymResult()
    {
        // Handles one state per frame: each loop pass runs one branch and then yields, so moving
        // from one state to the next always costs at least one frame. The loop ends as soon as the
        // state is Finish, whether the flow or a skip set it.
        while (CurrentMusicResultState != MusicResultState.Finish)
        {
            if (CurrentMusicResultState == MusicResultState.Start)
            {
                // The title and difficulty display is only set up in the rhythm mode.
                SetMusicTitleInfo();
                LiveRhythmResultPage1s[(int)CurrentPanelType].SetActive(true);

                //　陰陽師のアクション
                if (IsClear)
                {
                    for (int i = 0; i < YoukaiControllers.Count; i++)
                    {
                        YoukaiControllers[i].PlayWin();
                    }
                }
                else
                {
                    for (int i = 0; i < YoukaiControllers.Count; i++)
                    {
                        YoukaiControllers[i].PlayLose();
                    }
                }
                // SlideIn runs on the next frame, after the page and the youkai animations have
                // started.
                CurrentMusicResultState = MusicResultState.SlideIn;
            }
            else if (CurrentMusicResultState == MusicResultState.SlideIn)
            {
                if (IsClear)
                    WinPanelSlide.SetActive(true);
                else
                    LosePanelSlide.SetActive(true);
                // The countdown starts in the frame the slide is activated.
                Timer = PanelHiddenTime;
                CurrentMusicResultState = MusicResultState.ResultMessageWait;
            }
            else if (CurrentMusicResultState == MusicResultState.ResultMessageWait)
            {
                Timer -= Time.deltaTime;
                if (Timer <= 0.0f)
                {
                    WinPanelSlide.gameObject.SetActive(false);
                    LosePanelSlide.gameObject.SetActive(false);
                    CurrentMusicResultState = MusicResultState.ScoreStart;
                    // From here on a tap can skip the rest of page 1.
                    SkipCountUpTriggerObj.SetActive(true);
                }
            }
            else if (CurrentMusicResultState == MusicResultState.ScoreStart)
            {
                // Init and the ink activation run again every frame until the controller reports
                // that its slide has ended; only then does the count-up start.
                ScoreControllers[(int)CurrentPanelType].gameObject.SetActive(true);
                ScoreControllers[(int)CurrentPanelType].Init(this, NowScore);
                if (IsClear)
                {
                    LiveRhytymWinBgInkObjs[(int)Achieve.Condition1].SetActive(true);
                }
                else
                {
                    LiveRhytymLoseBgInkObjs[(int)Achieve.Condition1].SetActive(true);
                }

                if (ScoreControllers[(int)CurrentPanelType].IsSlideEnd())
                {
                    ScoreControllers[(int)CurrentPanelType].StartCountUp();
                    CurrentMusicResultState = MusicResultState.ScoreWait;
                }
            }
            else if (CurrentMusicResultState == MusicResultState.ScoreWait)
            {
                if (ScoreControllers[(int)CurrentPanelType].IsCountUpFinish)
                {
                    // HighScoreならNEW MUSICの文字を表示
                    ScoreControllers[(int)CurrentPanelType].SetNewRecordAnim(NowScore > OldScore && IsClear);
                    // A new record needs both a score above the old high score and a clear; a
                    // failed play never shows it.
                    ScoreControllers[(int)CurrentPanelType].ShowNewRecordImage(NowScore > OldScore && IsClear);
                    CurrentMusicResultState = MusicResultState.ScoreAchieve;
                }
            }
            else if (CurrentMusicResultState == MusicResultState.ScoreAchieve)
            {
                // On a loss no stars change, but the Evaluate sound still plays.
                if (IsClear)
                {
                    SetAchieveRank(ScoreAchieveRank, ScoreAchieveStars);
                }
                else
                {
                    SetAchieveRank(ScoreAchieveRank, null);
                }
                PlaySe(SoundDefine.SeNumber.Evaluate);
                CurrentMusicResultState = MusicResultState.ComboStart;
            }
            else if (CurrentMusicResultState == MusicResultState.ComboStart)
            {
                // Same sequence as the score rows, using NowCombo, OldCombo and the second ink.
                ComboControllers[(int)CurrentPanelType].gameObject.SetActive(true);
                ComboControllers[(int)CurrentPanelType].Init(this, NowCombo);
                if (IsClear)
                {
                    LiveRhytymWinBgInkObjs[(int)Achieve.Condition2].SetActive(true);
                }
                else
                {
                    LiveRhytymLoseBgInkObjs[(int)Achieve.Condition2].SetActive(true);
                }

                if (ComboControllers[(int)CurrentPanelType].IsSlideEnd())
                {
                    ComboControllers[(int)CurrentPanelType].StartCountUp();
                    CurrentMusicResultState = MusicResultState.ComboWait;
                }
            }
            else if (CurrentMusicResultState == MusicResultState.ComboWait)
            {
                if (ComboControllers[(int)CurrentPanelType].IsCountUpFinish)
                {
                    // HighScoreならNEW MUSICの文字を表示
                    ComboControllers[(int)CurrentPanelType].SetNewRecordAnim(NowCombo > OldCombo && IsClear);
                    ComboControllers[(int)CurrentPanelType].ShowNewRecordImage(NowCombo > OldCombo && IsClear);
                    CurrentMusicResultState = MusicResultState.ComboAchieve;
                }
            }
            else if (CurrentMusicResultState == MusicResultState.ComboAchieve)
            {
                if (IsClear)
                {
                    SetAchieveRank(ComboAchieveRank, ComboAchieveStars);
                }
                else
                {
                    SetAchieveRank(ComboAchieveRank, null);
                }
                PlaySe(SoundDefine.SeNumber.Evaluate);
                CurrentMusicResultState = MusicResultState.ClearCountStart;
            }
            else if (CurrentMusicResultState == MusicResultState.ClearCountStart)
            {
                // Same sequence again for the stored clear count and the third ink, without a
                // new-record step.
                CumulativeClearControllers[(int)CurrentPanelType].gameObject.SetActive(true);
                CumulativeClearControllers[(int)CurrentPanelType].Init(this, NowClear);
                if (IsClear)
                {
                    LiveRhytymWinBgInkObjs[(int)Achieve.Condition3].SetActive(true);
                }
                else
                {
                    LiveRhytymLoseBgInkObjs[(int)Achieve.Condition3].SetActive(true);
                }

                if (CumulativeClearControllers[(int)CurrentPanelType].IsSlideEnd())
                {
                    CumulativeClearControllers[(int)CurrentPanelType].StartCountUp();
                    CurrentMusicResultState = MusicResultState.ClearWait;
                }
            }
            else if (CurrentMusicResultState == MusicResultState.ClearWait)
            {
                if (CumulativeClearControllers[(int)CurrentPanelType].IsCountUpFinish)
                {
                    CurrentMusicResultState = MusicResultState.ClearAchieve;
                }
            }
            else if (CurrentMusicResultState == MusicResultState.ClearAchieve)
            {
                if (IsClear)
                {
                    SetAchieveRank(ClearAchieveRank, ClearAchieveStars);
                }
                else
                {
                    SetAchieveRank(ClearAchieveRank, null);
                }
                PlaySe(SoundDefine.SeNumber.Evaluate);
                CurrentMusicResultState = MusicResultState.TapResult;
            }
            else if (CurrentMusicResultState == MusicResultState.TapResult)
            {
                TapResultControllers[(int)CurrentPanelType].gameObject.SetActive(true);
                // Tapresults can be null when the delivery's achievement data had none.
                TapResultControllers[(int)CurrentPanelType].StartTapResult(NowNoteCount, Tapresults, IsClear, IsFullCombo);
                CurrentMusicResultState = MusicResultState.TapResultWait;
            }
            else if (CurrentMusicResultState == MusicResultState.TapResultWait)
            {
                if (TapResultControllers[(int)CurrentPanelType].IsFinish)
                {
                    CurrentMusicResultState = MusicResultState.ClearStamp;
                }
            }
            else if (CurrentMusicResultState == MusicResultState.ClearStamp)
            {
                // The paper effect and win sound appear only on a clear; the skip tap is disabled
                // because page 1 is complete.
                LiveRhythmClaerStampPanels[(int)CurrentPanelType].SetActive(true);
                if (IsClear)
                {
                    PlaySe(SoundDefine.SeNumber.ResultWin);
                    PaperEffectList[(int)Singleton<GameManager>.Instance.GetScreenRate()].SetActive(true);
                }
                else
                {
                    PlaySe(SoundDefine.SeNumber.ResultLose);
                }
                SkipCountUpTriggerObj.SetActive(false);
                CurrentMusicResultState = MusicResultState.NextButton;
            }
            else if (CurrentMusicResultState == MusicResultState.NextButton)
            {
                // On a clear, the first frame here opens the music score dialog chain. On every
                // later frame, and on every frame after a loss, FooterSlide.SetIn is called again.
                // The state stays here until OnNextButton changes it.
                if (!IsWaitGetMusicScore && IsClear)
                {
                    ShowGetMusicScoreDialog(RewardItems, null);
                    IsWaitGetMusicScore = true;
                }
                else
                {
                    FooterSlide.SetIn();
                }
            }
            else if (CurrentMusicResultState == MusicResultState.ChangePage)
            {
                // Page 1 is hidden before page 2 is shown, and the skip tap is enabled again for
                // page 2.
                Page1Panel.SetActive(false);
                LiveRhythmResultPage2s[(int)CurrentPanelType].SetActive(true);
                SkipCountUpTriggerObj.SetActive(true);
                CurrentMusicResultState = MusicResultState.AddExp;
            }
            else if (CurrentMusicResultState == MusicResultState.AddExp)
            {
                // Init and SetIn run every frame until the EXP slide stops moving; only then do
                // the EXP and youkai count-ups start together.
                ExpControllers[(int)CurrentPanelType].gameObject.SetActive(true);
                ExpControllers[(int)CurrentPanelType].Init(this, NowExp);
                ExpControllers[(int)CurrentPanelType].Slide.SetIn();
                if (!ExpControllers[(int)CurrentPanelType].Slide.IsSlide())
                {
                    ExpControllers[(int)CurrentPanelType].StartCountUp(null);
                    foreach (LiveResultYoukaiController youkai in YoukaiControllers)
                    {
                        youkai.StartCountUp();
                    }
                    CurrentMusicResultState = MusicResultState.AddExpWait;
                }
            }
            else if (CurrentMusicResultState == MusicResultState.AddExpWait)
            {
                // After the total EXP finishes, the flow also waits until every youkai has
                // finished counting, unless a skip set IsSkipExpCountUp.
                if (ExpControllers[(int)CurrentPanelType].IsCountUpFinish)                    //　陰陽師の経験値も終わった確認
                {
                    if (!IsSkipExpCountUp)
                    {
                        IsWaitAddYouakiExp = false;
                        foreach (LiveResultYoukaiController youkai in YoukaiControllers)
                        {
                            if (!youkai.IsEndCountUp())
                            {
                                IsWaitAddYouakiExp = true;
                                break;
                            }
                        }
                    }
                    if (!IsWaitAddYouakiExp)
                    {
                        if (ChangedInstUserYoukaiList.Count > 0)
                        {
                            // IsShowingYoukaiChangeInst stays true once the first dialog opens, so
                            // only that dialog is started here; each later one is opened by the
                            // previous dialog's close callback.
                            if (!IsShowingYoukaiChangeInst)
                            {
                                ShowChangeInstrumentDialog(ChangedInstUserYoukaiList[CurrentChangedInstYoukaiNum]);
                            }
                        }
                        else
                        {
                            IsWaitYoukaiChangeInst = false;
                        }

                        // Starts true, so with queued changes the flow waits until the last
                        // instrument dialog has closed.
                        if (!IsWaitYoukaiChangeInst)
                        {
                            CurrentMusicResultState = MusicResultState.AddGp;
                        }
                    }
                }
            }
            else if (CurrentMusicResultState == MusicResultState.AddGp)
            {
                // Same slide-then-count pattern as AddExp, with NowGp and no youkai counters.
                GpControllers[(int)CurrentPanelType].gameObject.SetActive(true);
                GpControllers[(int)CurrentPanelType].Init(this, NowGp);
                GpControllers[(int)CurrentPanelType].Slide.SetIn();
                if (!GpControllers[(int)CurrentPanelType].Slide.IsSlide())
                {
                    GpControllers[(int)CurrentPanelType].StartCountUp(null);
                    CurrentMusicResultState = MusicResultState.AddGpWait;
                }
            }
            else if (CurrentMusicResultState == MusicResultState.AddGpWait)
            {
                if (GpControllers[(int)CurrentPanelType].IsCountUpFinish)
                {
                    CurrentMusicResultState = MusicResultState.RewardItem;
                }
            }
            else if (CurrentMusicResultState == MusicResultState.RewardItem)
            {
                // The panel appears on a loss too, but its rows are filled only on a clear.
                RewardItemPanel[(int)CurrentPanelType].SetActive(true);
                if (IsClear)
                {
                    InitItemPanelScrollContent();
                }
                SkipCountUpTriggerObj.SetActive(false);
                CurrentMusicResultState = MusicResultState.Finish;
            }
            yield return 0;
        }
    }
    #endregion

    #region ライブバトルモードのリザルトファンクション

    /// <summary>
    /// ライブバトルリザルトシーンの流れ
    /// </summary>
    private IEnumerator CoStartLiveBattleResult()
    {
        // Same one-state-per-frame loop as the rhythm flow, with stage achieve slides in place of
        // the score, combo and clear counters.
        while (CurrentStageResultState != StageResultState.Finish)
        {
            if (CurrentStageResultState == StageResultState.Start)
            {
                // Unlike the rhythm flow, the page, the youkai animations and the message slide
                // all start in this one state.
                LiveBattleResultPage1s[(int)CurrentPanelType].SetActive(true);

                //　陰陽師のアクション
                if (IsClear)
                {
                    for (int i = 0; i < YoukaiControllers.Count; i++)
                    {
                        YoukaiControllers[i].PlayWin();
                    }
                }
                else
                {
                    for (int i = 0; i < YoukaiControllers.Count; i++)
                    {
                        YoukaiControllers[i].PlayLose();
                    }
                }

                if (IsClear)
                    WinPanelSlide.SetActive(true);
                else
                    LosePanelSlide.SetActive(true);
                Timer = PanelHiddenTime;
                CurrentStageResultState = StageResultState.Message;
            }
            else if (CurrentStageResultState == StageResultState.Message)
            {
                Timer -= Time.deltaTime;
                if (Timer <= 0.0f)
                {
                    WinPanelSlide.gameObject.SetActive(false);
                    LosePanelSlide.gameObject.SetActive(false);

                    // The stage stars and texts are set just before the three slides start, and
                    // all three slides begin in the same frame.
                    SetStageAchieve();
                    SetStageAchieveText();
                    Achieve1PanelSlides[(int)CurrentPanelType].SetIn();
                    Achieve2PanelSlides[(int)CurrentPanelType].SetIn();
                    Achieve3PanelSlides[(int)CurrentPanelType].SetIn();

                    SkipCountUpTriggerObj.SetActive(true);

                    CurrentStageResultState = StageResultState.Achieve1;
                }
            }
            else if (CurrentStageResultState == StageResultState.Achieve1)
            {
                CurrentStageResultState = StageResultState.AchieveWait1;
            }
            else if (CurrentStageResultState == StageResultState.AchieveWait1)
            {
                // Each wait state goes on only when its slide stops moving, so the three are
                // acknowledged in order.
                if (Achieve1PanelSlides[(int)CurrentPanelType].IsSlide() == false)
                {
                    CurrentStageResultState = StageResultState.Achieve2;
                }
            }
            else if (CurrentStageResultState == StageResultState.Achieve2)
            {
                CurrentStageResultState = StageResultState.AchieveWait2;
            }
            else if (CurrentStageResultState == StageResultState.AchieveWait2)
            {
                if (Achieve2PanelSlides[(int)CurrentPanelType].IsSlide() == false)
                {
                    CurrentStageResultState = StageResultState.Achieve3;
                }
            }
            else if (CurrentStageResultState == StageResultState.Achieve3)
            {
                CurrentStageResultState = StageResultState.AchieveWait3;
            }
            else if (CurrentStageResultState == StageResultState.AchieveWait3)
            {
                if (Achieve3PanelSlides[(int)CurrentPanelType].IsSlide() == false)
                {
                    CurrentStageResultState = StageResultState.ClearStamp;
                }
            }
            else if (CurrentStageResultState == StageResultState.ClearStamp)
            {
                // Same stamp step as the rhythm flow, using the boss stamp panels.
                LiveBattleStampPanels[(int)CurrentPanelType].SetActive(true);
                if (IsClear)
                {
                    PaperEffectList[(int)Singleton<GameManager>.Instance.GetScreenRate()].SetActive(true);
                    PlaySe(SoundDefine.SeNumber.ResultWin);
                }
                else
                {
                    PlaySe(SoundDefine.SeNumber.ResultLose);
                }
                SkipCountUpTriggerObj.SetActive(false);
                CurrentStageResultState = StageResultState.NextButton;
            }
            else if (CurrentStageResultState == StageResultState.NextButton)
            {
                // No music score dialogs in this mode; the footer is requested every frame until
                // OnNextButton changes the state.
                FooterSlide.SetIn();
            }
            else if (CurrentStageResultState == StageResultState.ChangePage)
            {
                Page1Panel.SetActive(false);
                LiveBattleResultPage2s[(int)CurrentPanelType].SetActive(true);
                SkipCountUpTriggerObj.SetActive(true);
                CurrentStageResultState = StageResultState.AddExp;
            }
            else if (CurrentStageResultState == StageResultState.AddExp)
            {
                // Page 2 runs the same EXP, instrument dialog, GP and reward steps as the rhythm
                // flow, with the same waits.
                ExpControllers[(int)CurrentPanelType].gameObject.SetActive(true);
                ExpControllers[(int)CurrentPanelType].Init(this, NowExp);               //　経験値スライドイン
                ExpControllers[(int)CurrentPanelType].Slide.SetIn();
                if (!ExpControllers[(int)CurrentPanelType].Slide.IsSlide())
                {
                    ExpControllers[(int)CurrentPanelType].StartCountUp(null);
                    foreach (LiveResultYoukaiController youkai in YoukaiControllers)
                    {
                        youkai.StartCountUp();
                    }
                    CurrentStageResultState = StageResultState.AddExpWait;
                }
            }
            else if (CurrentStageResultState == StageResultState.AddExpWait)
            {
                // The youkai count-ups and instrument dialogs gate this state in the same way as
                // in the rhythm flow.
                if (ExpControllers[(int)CurrentPanelType].IsCountUpFinish)                    //　陰陽師の経験値も終わった確認
                {
                    if (!IsSkipExpCountUp)
                    {
                        IsWaitAddYouakiExp = false;
                        foreach (LiveResultYoukaiController youkai in YoukaiControllers)
                        {
                            if (!youkai.IsEndCountUp())
                            {
                                IsWaitAddYouakiExp = true;
                                break;
                            }
                        }
                    }
                    if (!IsWaitAddYouakiExp)
                    {
                        if (ChangedInstUserYoukaiList.Count > 0)
                        {
                            if (!IsShowingYoukaiChangeInst)
                            {
                                ShowChangeInstrumentDialog(ChangedInstUserYoukaiList[CurrentChangedInstYoukaiNum]);
                            }
                        }
                        else
                        {
                            IsWaitYoukaiChangeInst = false;
                        }

                        if (!IsWaitYoukaiChangeInst)
                        {
                            CurrentStageResultState = StageResultState.AddGp;
                        }
                    }
                }
            }
            else if (CurrentStageResultState == StageResultState.AddGp)
            {
                GpControllers[(int)CurrentPanelType].gameObject.SetActive(true);
                GpControllers[(int)CurrentPanelType].Init(this, NowGp);
                GpControllers[(int)CurrentPanelType].Slide.SetIn();
                if (!GpControllers[(int)CurrentPanelType].Slide.IsSlide())
                {
                    GpControllers[(int)CurrentPanelType].StartCountUp(null);
                    CurrentStageResultState = StageResultState.AddGpWait;
                }
            }
            else if (CurrentStageResultState == StageResultState.AddGpWait)
            {
                if (GpControllers[(int)CurrentPanelType].IsCountUpFinish)
                {
                    CurrentStageResultState = StageResultState.RewardItem;
                }
            }
            else if (CurrentStageResultState == StageResultState.RewardItem)
            {
                RewardItemPanel[(int)CurrentPanelType].SetActive(true);
                if (IsClear)
                {
                    InitItemPanelScrollContent();
                }
                SkipCountUpTriggerObj.SetActive(false);
                CurrentStageResultState = StageResultState.Finish;
            }
            yield return 0;
        }
    }
    #endregion

    /// <summary>
    /// Builds a text listing drop items and counts, medal names and achieve items, writing "なし" for
    /// each empty list, and opens a simple dialog that closes itself from its callback.
    /// </summary>
    private void OpenDebugDialog(List<UserDropItem> dropItems, List<MedalItem> medalItems, List<UserDropItem> achieveItems)
    {
        String msg = "----- 取得アイテム、取得メダル仮表示 -----\n\n";
        msg += "<取得アイテム>\n";
        if (dropItems.Count == 0)
        {
            msg += "なし" + "\n";
        }
        else
        {
            foreach (UserDropItem dropItem in dropItems)
            {
                msg += ItemDatabase.GetDataFromID(dropItem.item_id).Name() + " × " + dropItem.item_count + "\n";
            }
        }
        msg += "\n<取得メダル>\n";
        if (medalItems.Count == 0)
        {
            msg += "なし" + "\n";
        }
        else
        {
            foreach (MedalItem medalItem in medalItems)
            {
                // The medal name is found in two steps: item id to the item's MedalId, then the
                // medal record.
                msg += MedalDatabase.GetDataFromID(ItemDatabase.GetDataFromID(medalItem.item_id).MedalId()).Name() + "\n";
            }
        }
        msg += "\n<アチーブメント>\n";
        if (achieveItems.Count == 0)
        {
            msg += "なし" + "\n";
        }
        else
        {
            foreach (UserDropItem achieveItem in achieveItems)
            {
                msg += ItemDatabase.GetDataFromID(achieveItem.item_id).Name() + " × " + achieveItem.item_count + "\n";
            }
        }

        DialogController dialog = null;
        // The callback uses dialog, which is only assigned when StartDialog returns, so the
        // callback must not run before that.
        dialog = DialogController.StartDialog(msg, () =>
        {
            dialog.CloseDialog(null);
        });
    }

    /// <summary>
    /// Resets to page 0 and fills the reward rows from RewardItems, with music score items removed,
    /// then sets the right button and the page dots.
    /// </summary>
    private void InitItemPanelScrollContent()
    {
        CurrentItemPanelPageNum = 0;
        // The empty check is made before music score items are removed.
        if (RewardItems.Count <= 0)
        {
            NotGetItemMessageObj.SetActive(true);
            return;
        }
        // Music score items were already shown as dialogs on page 1, so they get no row here.
        RewardItems.RemoveAll((UserDropItem item) => { return Item.Get(item.item_id).Category() == (int)ItemCategory.MusicScore; });
        PlaySe(SoundDefine.SeNumber.DropItem);
        for (int i = 0; i < ItemControllerList.Count; i++)
        {
            if (i < RewardItems.Count)
            {
                ItemControllerList[i].gameObject.SetActive(true);
                ItemControllerList[i].Init(RewardItems[i]);
            }
            else
            {
                ItemControllerList[i].gameObject.SetActive(false);
            }
        }
        Debug.Log(RewardItems.Count > (CurrentItemPanelPageNum + 1) * OnePageItemListLimit);
        // Example: 7 rewards on page 0: 7 > (0 + 1) × 5, so the right button is shown.
        ItemPanelRightScrollButton.SetActive(RewardItems.Count > (CurrentItemPanelPageNum + 1) * OnePageItemListLimit);
        for (int i = 0; i < ItemPanelPageIconBase.Length; i++)
        {
            // Rounds up: 7 rewards give (7 + 4) / 5 = 2 pages.
            var itemTotalPageNum = (RewardItems.Count + OnePageItemListLimit - 1) / OnePageItemListLimit;
            // With a single page the dot backgrounds are not changed here and keep their current
            // active state.
            if (itemTotalPageNum > 1)
            {
                ItemPanelPageIconBase[i].SetActive(i < itemTotalPageNum);
            }
        }
        SetItemPanelScrollContentPageIcon(CurrentItemPanelPageNum);
    }

    /// <summary>
    /// Marks only the dot for the current page. The loop returns at the first inactive background,
    /// so active backgrounds are expected to run from index 0.
    /// </summary>
    private void SetItemPanelScrollContentPageIcon(int currentPageNum)
    {
        for (int i = 0; i < ItemPanelPageIconBase.Length; i++)
        {
            if (!ItemPanelPageIconBase[i].activeSelf)
            {
                return;
            }
            ItemPanelPageIcon[i].SetActive(i == currentPageNum);
        }
    }

    /// <summary>
    /// Moves one page right when more rewards lie beyond the current page. Example: 8 rewards on
    /// page 0 move to page 1 and scroll to x = -500, after which the right button hides because 8
    /// is not more than 10.
    /// </summary>
    public void OnRightScrollButton()
    {
        if (IsItemPanelScroll)
        {
            return;
        }

        if (RewardItems.Count > (CurrentItemPanelPageNum + 1) * OnePageItemListLimit)
        {
            CurrentItemPanelPageNum++;
            SetItemPanelScrollContentPageIcon(CurrentItemPanelPageNum);
            StartCoroutine(StartMoveItemPanelScrollContent(-CurrentItemPanelPageNum * ItemPanelScrollDistance));
            ItemPanelLeftScrollButton.SetActive(CurrentItemPanelPageNum > 0);
            ItemPanelRightScrollButton.SetActive(RewardItems.Count > (CurrentItemPanelPageNum + 1) * OnePageItemListLimit);
        }
    }

    /// <summary>
    /// Moves one page left without a count check; the target is recomputed from the new page, so
    /// going from page 1 to page 0 scrolls back to x = 0.
    /// </summary>
    public void OnLeftScrollButton()
    {
        if (IsItemPanelScroll)
        {
            return;
        }
        CurrentItemPanelPageNum--;
        SetItemPanelScrollContentPageIcon(CurrentItemPanelPageNum);
        StartCoroutine(StartMoveItemPanelScrollContent(-CurrentItemPanelPageNum * ItemPanelScrollDistance));

        ItemPanelLeftScrollButton.SetActive(CurrentItemPanelPageNum > 0);
        ItemPanelRightScrollButton.SetActive(RewardItems.Count > (CurrentItemPanelPageNum + 1) * OnePageItemListLimit);
    }

    /// <summary>
    /// Only x changes; y and z keep their current local values.
    /// </summary>
    public void MoveItemPanelScrollContent(float posX)
    {
        Vector3 tPos = ItemPanelScrollContent.localPosition;
        tPos.x = posX;
        ItemPanelScrollContent.localPosition = tPos;
    }

    /// <summary>
    /// Steps 25 units per frame towards the target and ends once 500 units have been covered,
    /// snapping to the exact target. Example: from 0 to -500 takes 20 frames, and the 20th frame
    /// sets x = -500. The distance is fixed per call, so each call moves one page.
    /// </summary>
    private IEnumerator StartMoveItemPanelScrollContent(float totalPosX)
    {
        IsItemPanelScroll = true;
        float currentPosX = ItemPanelScrollContent.localPosition.x;
        float moveDistance = 0;
        bool isScrollEnd = false;
        while (!isScrollEnd)
        {
            if (totalPosX > currentPosX)
            {
                currentPosX += ItemPanelScrollSpeed;
            }
            else
            {
                currentPosX -= ItemPanelScrollSpeed;
            }
            moveDistance += ItemPanelScrollSpeed;
            // moveDistance only grows, so Math.Abs does not change it.
            isScrollEnd = Math.Abs(moveDistance) >= ItemPanelScrollDistance;

            if (isScrollEnd)
            {
                MoveItemPanelScrollContent(totalPosX);
            }
            else
            {
                MoveItemPanelScrollContent(currentPosX);
            }
            yield return 0;
        }
        IsItemPanelScroll = false;
    }

    /// <summary>
    /// Ignored during multi-touch; otherwise opens the music detail dialog for the played score's
    /// music and difficulty, with an empty close callback.
    /// </summary>
    public void OnClickAchieve()
    {
        if (Input.touchCount > 1)
        {
            return;
        }

        MusicDetailController detailController = null;
        detailController = MusicDetailController.StartDialog(() =>
        {
        });
        detailController.Init(MusicScore.Get(CurrentMusicScoreID).MusicId(), CurrentDifficulty, 1, false, null);
    }

    public void OnClickStageAchieve()
    {
        // Passes the current panel's three masks, whose active states show which stage stars are
        // still hidden.
        var controller = StageAchieveDialogController.StartDialog();
        controller.Init(CurrentAchieveStarMaskList);
    }

    /// <summary>
    /// Shows one music score dialog at a time. On the first call musicScoreList is null and is
    /// built from the MusicScore items in dropItemList. Each close removes the shown item and its
    /// pair, then calls again with the shorter list; closing the last dialog slides the footer in.
    /// </summary>
    private void ShowGetMusicScoreDialog(List<UserDropItem> dropItemList, List<UserDropItem> musicScoreList)
    {
        if (musicScoreList == null)
        {
            musicScoreList = new List<UserDropItem>();
            for (int i = 0; i < dropItemList.Count; i++)
            {
                if (Item.Get(dropItemList[i].item_id).Category() == (int)ItemCategory.MusicScore)
                {
                    musicScoreList.Add(dropItemList[i]);
                }
            }
        }
        if (musicScoreList.Count < 1)
            return;

        int tScoreItemId = 0;
        tScoreItemId = musicScoreList[0] == null ? 0 : musicScoreList[0].item_id;
        int tTrackItemId = 0;
        int parIndex = 0;
        // Scans from the end down to index 1, so the matching item with the lowest index after 0
        // ends up as the pair. Example: [A(c1,r2), B(c3,r1), C(c1,r2), D(c1,r2)] pairs A with C,
        // and the next call receives [B, D].
        for (int i = musicScoreList.Count - 1; i > 0; i--)
        {
            if (musicScoreList[i].music_achieve_content == musicScoreList[0].music_achieve_content && musicScoreList[i].music_achieve_rank == musicScoreList[0].music_achieve_rank)
            {
                tTrackItemId = musicScoreList[i].item_id;
                parIndex = i;
            }
        }
        DialogController dialog = null;
        dialog = DialogController.StartDialog(tScoreItemId, 1, () =>
        {
            dialog.CloseDialog(null);

            if (musicScoreList.Count > 1)
            {
                // The pair is removed before element 0 so that parIndex still points to it.
                if (parIndex > 0)
                    musicScoreList.Remove(musicScoreList[parIndex]);
                musicScoreList.Remove(musicScoreList[0]);
                // RewardItems is only used for filtering when the list is null, so here the
                // remaining list is used as it is.
                ShowGetMusicScoreDialog(RewardItems, musicScoreList);
            }
            else
            {
                FooterSlide.SetIn();
            }
        }, () =>           //　SEを鳴らす
        {
            PlaySe(SoundDefine.SeNumber.GetMusicScore);
        }, tTrackItemId, true, musicScoreList[0].music_achieve_rank);
    }

    /// <summary>
    /// Starts true and becomes false only when no instrument changes were found or the last change
    /// dialog has closed; both AddExpWait states wait for it.
    /// </summary>
    private bool IsWaitYoukaiChangeInst = true;

    /// <summary>
    /// Opens one instrument-change dialog for the given youkai; its close callback moves to the
    /// next queued youkai, or clears IsWaitYoukaiChangeInst after the last one.
    /// </summary>
    private void ShowChangeInstrumentDialog(UserYoukai userYoukai)
    {
        IsShowingYoukaiChangeInst = true;
        var youkaiData = Youkai.Get(userYoukai.youkai_id);
        DialogController dialog = null;
        dialog = DialogController.StartDialog(DialogController.ChangeInstrument.GetNew, TextDatabase.Get("INSTRUMENT_CHANGE_DIALOG_TITLE", youkaiData.Name()), TextDatabase.Get("INSTRUMENT_CHANGE_DIALOG_SUPPLEMENT"), userYoukai.id, () =>
        {
            dialog.CloseDialog(null);
            CurrentChangedInstYoukaiNum++;
            if (CurrentChangedInstYoukaiNum < ChangedInstUserYoukaiList.Count)            //　すでに取れた組み換えリストにまだ参照できる要素があれば
            {
                ShowChangeInstrumentDialog(ChangedInstUserYoukaiList[CurrentChangedInstYoukaiNum]);           //　組み換えダイアログを表示
            }
            else
            {
                IsWaitYoukaiChangeInst = false;
            }
        }, () =>
        {
            PlaySe(SoundDefine.SeNumber.ChangeInst);
        });
    }

    /// <summary>
    /// スキップ演出の進入点
    /// 2017/9/20　現在　仕様はスキップボタンを押すと、演出全省略するだけ。ゆっくりしたくない人向けの機能。
    /// </summary>
    public void OnSkipCountUp()
    {
        // Page 1 states jump to NextButton and page 2 states jump to Finish; the NextButton and
        // Finish states themselves are left unchanged.
        CurrentSkipPerformanceTapCount++;
        if (CurrentSkipPerformanceTapCount < TotalSkipPerformanceTapCount)
        {
            return;
        }
        CurrentSkipPerformanceTapCount = 0;
        //  演奏モードの場合
        if (!IsLiveBattle)
        {
            // Comparison by enum int relies on the declared order of MusicResultState.
            if ((int)CurrentMusicResultState < (int)MusicResultState.NextButton)
            {
                SkipLiveRhythmResultPage1();
            }
            else if ((int)CurrentMusicResultState > (int)MusicResultState.NextButton && (int)CurrentMusicResultState < (int)MusicResultState.Finish)
            {
                SkipLiveRhythmResultPage2();
            }
        }
        //  ライブバトルモードの場合
        else
        {
            // Uses the same ranges with StageResultState.
            if ((int)CurrentStageResultState < (int)StageResultState.NextButton)
            {
                SkipLiveButtleResultPage1();
            }
            else if ((int)CurrentStageResultState > (int)StageResultState.NextButton && (int)CurrentStageResultState < (int)StageResultState.Finish)
            {
                SkipLiveButtleResultPage2();
            }
        }
        // Hidden after any skip, even when the state was outside both ranges.
        SkipCountUpTriggerObj.SetActive(false);
    }

    /// <summary>
    /// 楽曲のあるタイトルを表示する
    /// 演奏モードページ１のみ実行
    /// </summary>
    [SerializeField]
    GameObject MusicTitleObj;
    /// <summary>
    /// Receives the title sprite from the MusicTitle atlas category, which Init waited for.
    /// </summary>
    [SerializeField]
    Image MusicTitleImage;
    /// <summary>
    /// One object per difficulty, where index equals the difficulty value.
    /// </summary>
    [SerializeField]
    GameObject[] MusitDiffcultyObjList;
    /// <summary>
    /// Follows music score id → music → music detail to get the title sprite name, sets the sprite
    /// at its native size, and activates only the difficulty object matching CurrentDifficulty.
    /// </summary>
    private void SetMusicTitleInfo()
    {
        MusicTitleObj.SetActive(true);
        var tMusicScoreData = MusicScore.Get(CurrentMusicScoreID);
        var tMusicId = tMusicScoreData.MusicId();
        var tMusicData = Music.Get(tMusicId);
        var tMusicDetailId = tMusicData.DetailId();
        var tMusicDetailData = MusicDetail.Get(tMusicDetailId);
        MusicTitleImage.sprite = AtlasDataManager.Instance.GetSprite(AtlasDataManager.Category.MusicTitle, tMusicDetailData.TitleSpriteName());
        MusicTitleImage.SetNativeSize();
        for (int i = 0; i < MusitDiffcultyObjList.Length; i++)
        {
            MusitDiffcultyObjList[i].SetActive(CurrentDifficulty == i);
        }
    }

    /// <summary>
    /// カウントアップをスキップする
    /// 二ページ目はスキップ演出想定（仕様変わる可能性あり）
    /// </summary>
    public void StopCountUp(LiveResultScoreBase scoreController)
    {
        // Stops every coroutine on that controller, which ends its count-up so SetNumber can show
        // the final value.
        scoreController.StopAllCoroutines();
    }

    /// <summary>
    /// スキップ演出処理(演奏モード１ページ)
    /// 良い方法かわからないが、とりあえず動くコードでorz( ´ﾟДﾟ)
    /// </summary>
    public void SkipLiveRhythmResultPage1()
    {
        // For each row: Init, then stop the count-up, then set the final number and stars, so the
        // row ends showing its final value whichever state it was in.
        ScoreControllers[(int)CurrentPanelType].gameObject.SetActive(true);
        ScoreControllers[(int)CurrentPanelType].Init(this, NowScore);
        if (IsClear)
        {
            LiveRhytymWinBgInkObjs[(int)Achieve.Condition1].SetActive(true);
        }
        else
        {
            LiveRhytymLoseBgInkObjs[(int)Achieve.Condition1].SetActive(true);
        }
        StopCountUp(ScoreControllers[(int)CurrentPanelType]);
        ScoreControllers[(int)CurrentPanelType].SetNumber(NowScore);
        // HighScoreならNEW MUSICの文字を表示
        ScoreControllers[(int)CurrentPanelType].SetNewRecordAnim(NowScore > OldScore && IsClear);
        ScoreControllers[(int)CurrentPanelType].ShowNewRecordImage(NowScore > OldScore && IsClear);
        if (IsClear)
        {
            SetAchieveRank(ScoreAchieveRank, ScoreAchieveStars);
        }
        else
        {
            SetAchieveRank(ScoreAchieveRank, null);
        }

        ComboControllers[(int)CurrentPanelType].gameObject.SetActive(true);
        ComboControllers[(int)CurrentPanelType].Init(this, NowCombo);
        if (IsClear)
        {
            LiveRhytymWinBgInkObjs[(int)Achieve.Condition2].SetActive(true);
        }
        else
        {
            LiveRhytymLoseBgInkObjs[(int)Achieve.Condition2].SetActive(true);
        }
        StopCountUp(ComboControllers[(int)CurrentPanelType]);
        ComboControllers[(int)CurrentPanelType].SetNumber(NowCombo);
        // HighScoreならNEW MUSICの文字を表示
        ComboControllers[(int)CurrentPanelType].SetNewRecordAnim(NowCombo > OldCombo && IsClear);
        ComboControllers[(int)CurrentPanelType].ShowNewRecordImage(NowCombo > OldCombo && IsClear);
        if (IsClear)
        {
            SetAchieveRank(ComboAchieveRank, ComboAchieveStars);
        }
        else
        {
            SetAchieveRank(ComboAchieveRank, null);
        }

        CumulativeClearControllers[(int)CurrentPanelType].gameObject.SetActive(true);
        CumulativeClearControllers[(int)CurrentPanelType].Init(this, NowClear);
        if (IsClear)
        {
            LiveRhytymWinBgInkObjs[(int)Achieve.Condition3].SetActive(true);
        }
        else
        {
            LiveRhytymLoseBgInkObjs[(int)Achieve.Condition3].SetActive(true);
        }
        StopCountUp(CumulativeClearControllers[(int)CurrentPanelType]);
        CumulativeClearControllers[(int)CurrentPanelType].SetNumber(NowClear);
        if (IsClear)
        {
            SetAchieveRank(ClearAchieveRank, ClearAchieveStars);
        }
        else
        {
            SetAchieveRank(ClearAchieveRank, null);
        }
        // The Evaluate sound plays only when the skip happens before any star step has its own
        // sound from the TapResult state onward.
        if ((int)CurrentMusicResultState < (int)MusicResultState.TapResult)
        {
            PlaySe(SoundDefine.SeNumber.Evaluate);
        }

        TapResultControllers[(int)CurrentPanelType].gameObject.SetActive(true);
        // SkipCountUp shows the final tap results at once instead of StartTapResult's sequence.
        TapResultControllers[(int)CurrentPanelType].SkipCountUp(NowNoteCount, Tapresults, IsClear, IsFullCombo);
        LiveRhythmClaerStampPanels[(int)CurrentPanelType].SetActive(true);
        if (IsClear)
        {
            PlaySe(SoundDefine.SeNumber.ResultWin);
            PaperEffectList[(int)Singleton<GameManager>.Instance.GetScreenRate()].SetActive(true);
        }
        else
        {
            PlaySe(SoundDefine.SeNumber.ResultLose);
        }
        // Setting NextButton lets the flow's next frame handle the footer and the music score
        // dialogs as usual.
        CurrentMusicResultState = MusicResultState.NextButton;
    }

    /// <summary>
    /// スキップ演出処理(演奏モード２ページ)
    /// </summary>
    public void SkipLiveRhythmResultPage2()
    {
        // Sets the EXP and GP panels to their final values and starts the youkai count-ups only to
        // skip them at once.
        ExpControllers[(int)CurrentPanelType].gameObject.SetActive(true);
        ExpControllers[(int)CurrentPanelType].Init(this, NowExp);               //　経験値スライドイン
        ExpControllers[(int)CurrentPanelType].Slide.SetIn();
        StopCountUp(ExpControllers[(int)CurrentPanelType]);
        ExpControllers[(int)CurrentPanelType].SetNumber(NowExp);
        foreach (LiveResultYoukaiController youkai in YoukaiControllers)
        {
            youkai.StartCountUp();
        }
        // Makes the AddExpWait state stop waiting on the youkai count-ups.
        IsSkipExpCountUp = true;
        for (int i = 0; i < YoukaiControllers.Count; i++)
        {
            YoukaiControllers[i].SkipCountExpAndLevel();
        }

        // Opens the first instrument dialog if none is open; its callbacks go through the rest
        // even after the flow reaches Finish.
        if (ChangedInstUserYoukaiList.Count > 0 && !IsShowingYoukaiChangeInst)
        {
            ShowChangeInstrumentDialog(ChangedInstUserYoukaiList[CurrentChangedInstYoukaiNum]);
        }

        GpControllers[(int)CurrentPanelType].gameObject.SetActive(true);
        GpControllers[(int)CurrentPanelType].Init(this, NowGp);
        GpControllers[(int)CurrentPanelType].Slide.SetIn();
        StopCountUp(GpControllers[(int)CurrentPanelType]);
        GpControllers[(int)CurrentPanelType].SetNumber(NowGp);

        RewardItemPanel[(int)CurrentPanelType].SetActive(true);
        if (IsClear)
        {
            InitItemPanelScrollContent();
        }
        // Finish ends the coroutine loop on its next check, so the AddGp and RewardItem states do
        // not run again.
        CurrentMusicResultState = MusicResultState.Finish;
    }

    /// <summary>
    /// スキップ演出処理(ライブバトルモード１ページ)
    /// </summary>
    public void SkipLiveButtleResultPage1()
    {
        // Starts all three achieve slides and the stamp with its sound. This skip does not call
        // SetStageAchieve or SetStageAchieveText.
        Achieve1PanelSlides[(int)CurrentPanelType].SetIn();
        Achieve2PanelSlides[(int)CurrentPanelType].SetIn();
        Achieve3PanelSlides[(int)CurrentPanelType].SetIn();
        LiveBattleStampPanels[(int)CurrentPanelType].SetActive(true);
        if (IsClear)
        {
            PaperEffectList[(int)Singleton<GameManager>.Instance.GetScreenRate()].SetActive(true);
            PlaySe(SoundDefine.SeNumber.ResultWin);
        }
        else
        {
            PlaySe(SoundDefine.SeNumber.ResultLose);
        }
        // NextButton lets the flow's next frame slide the footer in.
        CurrentStageResultState = StageResultState.NextButton;
    }

    /// <summary>
    /// スキップ演出処理(ライブバトルモード２ページ)
    /// </summary>
    public void SkipLiveButtleResultPage2()
    {
        // Same as the rhythm page-2 skip, except that IsSkipExpCountUp stays unchanged and each
        // youkai's count-up is started and skipped in one pass.
        ExpControllers[(int)CurrentPanelType].gameObject.SetActive(true);
        ExpControllers[(int)CurrentPanelType].Init(this, NowExp);               //　経験値スライドイン
        ExpControllers[(int)CurrentPanelType].Slide.SetIn();
        StopCountUp(ExpControllers[(int)CurrentPanelType]);
        ExpControllers[(int)CurrentPanelType].SetNumber(NowExp);
        for (int i = 0; i < YoukaiControllers.Count; i++)
        {
            YoukaiControllers[i].StartCountUp();
            YoukaiControllers[i].SkipCountExpAndLevel();
        }

        if (ChangedInstUserYoukaiList.Count > 0 && !IsShowingYoukaiChangeInst)
        {
            ShowChangeInstrumentDialog(ChangedInstUserYoukaiList[CurrentChangedInstYoukaiNum]);
        }

        GpControllers[(int)CurrentPanelType].gameObject.SetActive(true);
        GpControllers[(int)CurrentPanelType].Init(this, NowGp);
        GpControllers[(int)CurrentPanelType].Slide.SetIn();
        StopCountUp(GpControllers[(int)CurrentPanelType]);
        GpControllers[(int)CurrentPanelType].SetNumber(NowGp);

        RewardItemPanel[(int)CurrentPanelType].SetActive(true);
        if (IsClear)
        {
            InitItemPanelScrollContent();
        }
        // The flow's loop sees Finish on its next pass and stops, so OnNextButton's scene change
        // becomes available.
        CurrentStageResultState = StageResultState.Finish;
    }
}
