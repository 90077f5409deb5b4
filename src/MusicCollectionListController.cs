/*
 * Runs a music collection list as seven recycled panel slots that scroll vertically around a
 * centre slot, and handles what tapping the centred song's jacket leads to. Entries are built once
 * from master music data, the user's score records and owned DLC, then shown through slots whose
 * placements rotate by one for each item step. Swipes, flicks and scrollbar drags all feed
 * movement into the shared TotalScrollMoveValue and ItemScrollMoveValue counters. Each full step
 * rotates placements and refills the slot that wraps off screen. A position-fix phase then snaps
 * the slots home and refreshes the jacket, scrollbar and preview BGM, with Update dispatching all
 * of this each frame from state set by the touch handlers.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Init must run before any input or sort call, because SetMusicPanel records each slot's home
/// transform and fills PanelObjectList, which every movement method indexes together with
/// UIControllerList and PanelPlacementStatusList by the same slot number.
/// </summary>
public class MusicCollectionListController : MonoBehaviour
{
    /// <summary>
    /// 楽曲パネルの配置
    /// 上から0-7
    /// </summary>
    internal enum PanelPlacement
    {
        /// <summary>
        /// The values double as indices into PanelPositions and PanelScales, and the code relies on
        /// their order: Center is (Max - 1) / 2 = 3, and one step moves a slot's placement by
        /// exactly one, wrapping between TopOffScreen and BottomOffScreen.
        /// </summary>
        TopOffScreen,       // 画面外上側
        Top,                // 上
        TopCenter,          // 上中央
        Center,             // 中央
        BottomCenter,       // 下中央
        Bottom,             // 下
        BottomOffScreen,    // 画面外下側

        /// <summary>
        /// Max is the slot count, seven, and sizes every per-slot array; UIControllerList needs at
        /// least this many entries because SetMusicPanel indexes it up to Max - 1.
        /// </summary>
        Max
    }


    /// <summary>
    /// スクロール方向
    /// </summary>
    private enum ScrollDirection
    {
        /// <summary>
        /// UpScroll advances to later entries (CurrentUseMusicNumber grows) and DownScroll returns
        /// to earlier ones; an upward finger drag produces UpSwipe and then UpScroll steps, so the
        /// name follows the panel movement.
        /// </summary>
        UpScroll = 0,
        DownScroll = 1,

        Max
    };


    /// <summary>
    /// スクロール状態
    /// </summary>
    private enum ScrollStatus
    {
        /// <summary>
        /// Wait is set on touch-down before any movement, the swipe and flick values come from
        /// touch input or ForcedScrollFromMusicID, Scrollbar comes from SetScrollbarMove, PosFix
        /// runs the snap in EndScroll, and End means idle; OnPointerDown and ChangeSort act only in
        /// End.
        /// </summary>
        Wait,           // 待機
        UpSwipe,        // 上方スワイプ
        DownSwipe,      // 下方スワイプ
        UpFlick,        // 上方フリック
        DownFlick,      // 下方フリック
        Scrollbar,      // Scrollbar
        PosFix,         // 位置補正
        End             // スクロール終了
    };


    /// <summary>
    /// ソートの種類
    /// </summary>
    internal enum SortStatus
    {
        /// <summary>
        /// ChangeSort uses these values as indices into SortStatusObjects, so the label objects
        /// must be ordered Date, Difficulty, Alphabetical.
        /// </summary>
        Date,           // 更新日
        Difficulty,     // 難易度
        Alphabetical    // 五十音
    }


    /// <summary>
    /// プルダウンのステータス
    /// </summary>
    private enum PullDownStatus
    {
        /// <summary>
        /// Update marks a toggle in progress; ChangeSortFillAmount ignores calls while the status
        /// is in it.
        /// </summary>
        Close,  // 閉じる
        Open,   // 開ける
        Update  // アップデート中
    }


    /// <summary>
    /// DLC楽曲データ
    /// </summary>
    private class DLCMusicData
    {
        /// <summary>楽曲ID</summary>
        public int MusicId { get; private set; }
        /// <summary>ダウンロード済み</summary>
        public bool IsDownloaded { get; private set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="musicId">楽曲ID</param>
        /// <param name="isDownloaded">ダウンロード済み</param>
        public DLCMusicData(int musicId, bool isDownloaded)
        {
            // IsDownloaded is fixed at creation from SoundManager.IsInstalled in
            // CreateDLCMusicList, and LoadList reads it to choose between Released and
            // NeedDownload.
            MusicId = musicId;
            IsDownloaded = isDownloaded;
        }
    }

    // MUSIC COLLECTION LIST PRFAB VALUE
    [SerializeField]
    private MusicCollectionController CollectionController;
    [SerializeField]
    private Button DetailButton;
    [SerializeField]
    private Image DetailButtonText;
    /// <summary>
    /// One controller per slot; slot i also owns PanelObjectList[i] and
    /// PanelPlacementStatusList[i], so the three collections stay aligned for the life of the list.
    /// </summary>
    [SerializeField]
    private MusicCollectionListItemUIController[] UIControllerList;

    /// <summary>
    /// Recorded in OnPointerDown; every swipe frame measures the finger's offset from this point,
    /// not from the previous frame.
    /// </summary>
    private Vector3 StartTouchPos = Vector3.zero;          // タッチした座標保存用
    /// <summary>
    /// TotalScrollMoveValue sums all movement since the scroll began and drives the scrollbar and
    /// the flick end test; ItemScrollMoveValue keeps only the remainder inside the current item
    /// step and drives panel interpolation.
    /// </summary>
    private float TotalScrollMoveValue = 0f;               // スクロールの移動値総計
    private float ItemScrollMoveValue = 0f;                // アイテムの移動値
    /// <summary>
    /// During a swipe this is the offset from StartTouchPos, positive when the finger has moved
    /// down the screen; during a flick or forced scroll it is replaced by the total distance the
    /// scroll must cover.
    /// </summary>
    private float ScrollPosYDistance = 0f;                 // 移動距離

    /// <summary>
    /// Each swipe frame adds ScrollPosYDistance / 8, so the speed grows with how far the finger is
    /// held from its start point: an offset of 80 adds 10 per frame and crosses one 83.6 step on
    /// the ninth frame.
    /// </summary>
    private readonly float SwipeMoveSpeed = 8f;            // スワイプ時の移動スピード係数
    /// <summary>
    /// Movement equal to one item step; crossing it rotates the placements once, and
    /// ItemScrollMoveValue / ScrollItemThreshold is the fraction used to pose slots between
    /// neighbouring placements.
    /// </summary>
    private float ScrollItemThreshold = 83.6f;             // スクロール時の閾値(y方向)

    private bool IsActiveTouch = false;                    // タッチ状態    
    private bool IsActiveScroll = false;                   // スクロール状態

    /// <summary>
    /// IsStopUpScroll blocks steps toward later entries and IsStopDownScroll blocks steps toward
    /// earlier ones; the down flag starts true because the list opens on the first entry.
    /// </summary>
    private bool IsStopUpScroll = false;                   // 上スクロール停止フラグ
    private bool IsStopDownScroll = true;                  // 下スクロール停止フラグ
    /// <summary>
    /// Set by CheckFlickScroll on a release fast enough to pass 20 but below the 400 flick
    /// threshold; EndScroll then adds one extra step in that direction and clears both flags when
    /// the snap ends.
    /// </summary>
    private bool IsUpFlickPosFix = false;                  // 上フリック位置微調整
    private bool IsDownFlickPosFix = false;                // 下フリック位置微調整

    /// <summary>
    /// Index into MusicDataList of the centred entry, held within 0 to Count - 1 by
    /// UpdateMusicNumber.
    /// </summary>
    private int CurrentUseMusicNumber = 0;                 // 現在クライアントで選択している楽曲パネル
    /// <summary>
    /// The previous values start at -1 so the first comparison in SetMusicPanelUI cannot match;
    /// after each refill they equal the current edge indices, letting SetMusicPanelUI hide a
    /// wrapped slot when the edge did not move.
    /// </summary>
    private int PrevMaximumUseMusicNumber = -1;            // 前回の最大値(0スタート)
    /// <summary>
    /// Maximum and Minimum are the MusicDataList indices at the bottom and top edges of the slot
    /// ring, and they are the entries loaded into slots that wrap around.
    /// </summary>
    private int MaximumUseMusicNumber = 0;                 // 使用している楽曲リストの最大値(0スタート)
    private int PrevMinimumUseMusicNumber = -1;            // 前回の最小値(0スタート)
    private int MinimumUseMusicNumber = 0;                 // 使用している楽曲リストの最小値(0スタート) 

    /// <summary>
    /// Runs from 0 to 1 during PosFix; 0 marks EndScroll's first frame, which is why
    /// SetScrollbarMove and the end of EndScroll reset it.
    /// </summary>
    private float CurrentPositionFixTime = 0f;             // 位置補正用時間 
    /// <summary>
    /// PosFixSpeed is chosen on EndScroll's first frame, 3 normally and 6 after a small flick, so
    /// at 60 frames per second the snap takes about 20 or 10 frames.
    /// </summary>
    private readonly float NormalPosFixSpped = 3f;         // 位置補正速度    
    private readonly float SmallFlickPosFixSpeed = 6f;     // 小フリック時の位置補正速度     
    private float PosFixSpeed = 0;

    [SerializeField]
    private Scrollbar ListScrollbar;                       // スクロールバー
    /// <summary>
    /// Scrollbar value per item, 1 / (Count - 1), set in SetScrollbarSize; a scrollbar value of 1
    /// stands for the first entry and 0 for the last.
    /// </summary>
    private float ScrollbarItemThreshold;                  // アイテムの閾値
    /// <summary>
    /// Scrollbar value at which the current item step began; differences from it are converted into
    /// item movement.
    /// </summary>
    private float PrevScrollbarValue = 1f;                 // Scrollbarの移動値
    /// <summary>
    /// Float residue of 1 - ScrollbarItemThreshold * (Count - 1), added to the divisor in
    /// PanelMoveScrollbar.
    /// </summary>
    private float ScrollValueCorrection = 0f;              // 移動値補正 
    /// <summary>
    /// Set when a scrollbar drag is released; the next PanelMoveScrollbar frame then switches to
    /// PosFix.
    /// </summary>
    private bool IsEndScrollbar = false;                   // Scrollbar終端到達フラグ

    /// <summary>
    /// Base y below which a slot headed for TopOffScreen is collapsed to zero scale in
    /// SetPnaelTransform instead of being moved.
    /// </summary>
    private readonly float UpScollPanelHidePosY = -20f;    // 上側のパネル非表示切り替え

    /// <summary>
    /// Ring buffer of the last five swipe offsets written by SetDistanceValue, with DistanceCnt as
    /// the next write position; CheckFlickScroll reads it on release and then clears it.
    /// </summary>
    private int DistanceCnt = 0;
    private float[] DistanceValueList = new float[5];

    /// <summary>
    /// A flick needs the buffered offsets to vary by at least 400 in total and then covers 3 steps
    /// of 83.6, which is 250.8, at half that per frame, so it ends after two frames; between 20 and
    /// 400 only the small-flick flag is set.
    /// </summary>
    private readonly int FlickMoveValue = 3;               // フリック時の移動倍率
    private readonly float FlickThreshold = 400f;          // フリック時の閾値
    private readonly float SmallFlickThreshold = 20f;      // 小フリック時の閾値
    private readonly float FlickMoveSpeed = 0.5f;          // フリック時の移動スピード係数     

    private readonly float ChangeSortFillAmountTime = 0.1f;// ソート名パネルの開閉時間
    private float CurrentChangeSortFillAmountValue = 0f;

    // SORT STATUS
    [SerializeField]
    private Image SortPullDownListImage;
    [SerializeField]
    private GameObject[] SortStatusObjects;

    /// <summary>
    /// Captured once from each slot's transform in SetMusicPanel and indexed by PanelPlacement,
    /// these are the home poses the slots move between, so the panels' starting layout in the scene
    /// defines the ring.
    /// </summary>
    private List<GameObject> PanelObjectList = new List<GameObject>();          // パネルオブジェクトリスト
    private Vector3[] PanelPositions = new Vector3[(int)PanelPlacement.Max];    // パネルの元の座標
    private Vector3[] PanelAngles = new Vector3[(int)PanelPlacement.Max];       // パネルの元の角度
    private Vector3[] PanelScales = new Vector3[(int)PanelPlacement.Max];       // パネルの元のスケール

    /// <summary>
    /// CurrentScrollStatus drives Update's dispatch; PrevFixScrollStatus keeps the status active
    /// when PosFix began, so EndScroll knows which direction a small flick went.
    /// </summary>
    private ScrollStatus CurrentScrollStatus = ScrollStatus.End;                // スクロールステータス
    private ScrollStatus PrevFixScrollStatus = ScrollStatus.End;

    /// <summary>
    /// MusicDataList holds every listed entry in display order; PanelPlacementStatusList[i] is
    /// where slot i sits now and holds each placement once, since every step shifts all seven by
    /// one with wraparound.
    /// </summary>
    private List<MusicCollectionListData> MusicDataList = new List<MusicCollectionListData>();  // 楽曲データリスト
    private PanelPlacement[] PanelPlacementStatusList = new PanelPlacement[(int)PanelPlacement.Max];    // パネルのプレースメントリスト 

    private PullDownStatus CurrentPullDownStatus = PullDownStatus.Close;

    /// <summary>
    /// When true, GetTouchScreenPosBase reads the mouse instead of touches.
    /// </summary>
    private bool IsEditor = false;

    // JACKET DIRECTION  

    [SerializeField]
    private MusicCollectionDownloadWindowController DownloadWindowController = null;
    [SerializeField]
    private MusicCollectionDialogWindowController MusicCollectionDialogController = null;

    [SerializeField]
    private GameObject JacketMaskObj = null;

    [SerializeField]
    private GameObject JacketButtonObj = null;
    [SerializeField]
    private GameObject[] JacketButtonTexts = null;

    [SerializeField]
    private GameObject JacketDescription = null;

    [SerializeField]
    private GameObject JacketReleaseDescriptionText = null;

    [SerializeField]
    private GameObject JacketNotReleaseDescriptionText = null;


    [SerializeField]
    private Image JacketImage;

    [SerializeField]
    private Image JacketUnlockImage;

    /// <summary>DLC購入ダイアログのPrefabパス</summary>
    private readonly string PurchaseConsentDialogPrefabPath = "Prefabs/Shop/PurchaseConsentDialog";

    /// <summary>制限解除されたDLC楽曲リスト</summary>
    private List<DLCMusicData> DLCMusicList = new List<DLCMusicData>();

    /// <summary>ダイアログが表示されているか</summary>
    public bool IsOpenDLCDialog { get; private set; }

    /// <summary>ダウンロードダイアログが表示されているか</summary>
    public bool IsOpenDownloadDialog { get; private set; }

    /// <summary>
    ///    ミュージックコレクションのダイアログが表示中なのかを取得する
    /// </summary>
    public bool IsOpenMusicCollectionDialog { get; private set; } = false;

    /// <summary>
    /// ID whose preview SetBgm last handled; -1 until the first call, so any entry counts as a
    /// change.
    /// </summary>
    private int CurrentMusicID = -1;

    /// <summary>
    /// Status of the centred entry, refreshed by SetJacketMessage and read by SetBgm and
    /// OnClickJacketButton, so the jacket must be refreshed before the BGM.
    /// </summary>
    private int MusicStatus = (int)MusicCollection.MusicStatus.Released;

    /// <summary>強制スクロールするために必要なスクロールするアイテムの間隔</summary>
    private readonly float ForcedScrollItemThreshold = 84f;

    /// <summary>
    ///    ダウンロードが失敗したダイアログが表示されているか
    /// </summary>
    public bool IsOpenDownloadFaildDialog { get; private set; } = false;

    /// <summary>
    /// BGMを再生するかを待つフラグ
    /// </summary>
    private bool IsWaitPlayBgm = true;


    /// <summary>
    /// 初期化
    /// </summary>
    internal void Init(bool isWaitPlayBgm = true)
    {
        // LoadList must come first because panel set-up, scrollbar sizing and SetJacketMessage all
        // index MusicDataList; SetJacketMessage reads the centred entry, so the list needs at
        // least one entry here.
        LoadList();     // 楽曲情報取得
        SetMusicNumber();
        SetMusicPanel();
        SetScrollbarSize();   // Scrollbarサイズ計算
        SetActiveDetailButton(true);

        // Without waiting, the preview starts at once; otherwise IsWaitPlayBgm stays true until
        // SetBgm runs at the end of the first position fix, and flick sounds stay muted until
        // then.
        IsWaitPlayBgm = isWaitPlayBgm;
        if (!IsWaitPlayBgm)
        {
            SetBgm();
        }

        IsOpenDownloadFaildDialog = false;
    }


    /// <summary>
    /// ユーザーが持つ楽曲リストだけロード 
    /// </summary> 
    private void LoadList(bool isInit = false)
    {
        // MusicDataList is rebuilt from scratch on each call, and the DLC ownership list is built
        // before the loop because the Dlc case reads it.
        MusicDataList.Clear();
        // マスターリスト
        List<MasterData.Music> musicMasterList = MusicDatabase.GetAllMusicData();
        // ユーザーリスト
        List<UserMusicScore> userMusicScoreList = Singleton<UserDataManager>.Instance.GetUserMusicScoreList();

        CreateDLCMusicList();

        foreach (MasterData.Music musicData in musicMasterList)
        {
            // The switch maps each master category to an initial display status; two categories
            // are left out of the list by continue, which moves on to the next master entry.
            int category = musicData.Category();
            // ステータスのデフォルト値
            var musicStatus = (int)MusicCollection.MusicStatus.Released;

            switch (category)
            {
                case (int)MusicCollection.MusicCategory.Song:           // 楽曲
                    musicStatus = (int)MusicCollection.MusicStatus.Released;
                    break;
                case (int)MusicCollection.MusicCategory.Rival:          // ライバル
                    musicStatus = (int)MusicCollection.MusicStatus.Rival;
                    break;
                case (int)MusicCollection.MusicCategory.PremiumVersion: // 苦楽譜
                    musicStatus = (int)MusicCollection.MusicStatus.PremiumVersion;
                    break;
                case (int)MusicCollection.MusicCategory.Dlc:            // DLC楽曲
                    {
                        // A DLC song not found among the owned DLC keeps DownloadLicenses; an
                        // owned one becomes Released when its audio is installed and NeedDownload
                        // otherwise.
                        musicStatus = (int)MusicCollection.MusicStatus.DownloadLicenses;
                        DLCMusicData data = DLCMusicList.Find(n => n.MusicId == musicData.Id());
                        if (data != null)
                        {
                            if (data.IsDownloaded)
                            {
                                musicStatus = (int)MusicCollection.MusicStatus.Released;
                            }
                            else
                            {
                                musicStatus = (int)MusicCollection.MusicStatus.NeedDownload;
                            }
                        }
                        break;
                    }
                case (int)MusicCollection.MusicCategory.Mission:        // ミッション
                    musicStatus = (int)MusicCollection.MusicStatus.Mission;
                    break;
                case (int)MusicCollection.MusicCategory.ItachoraButton: // 流斗
                    continue;   // 表示せず
                case (int)MusicCollection.MusicCategory.MusicLesson:    // レッスン譜
                    continue;   // 表示せず
                default:                // 念のため
                    musicStatus = (int)MusicCollection.MusicStatus.Released;
                    break;
            }

            var musicDetailData = Database<MasterData.MusicDetail>.Get(musicData.DetailId());

            // Stays int.MaxValue when the user has no score for this song; otherwise it takes the
            // created_at of the last matching score record in the user list.
            int minimumCreatedAt = int.MaxValue;  // 作成日は範囲なので小さいもの(新しいもの)に換える
            bool[] oneDayPlayDifficultyBool = new bool[3];
            // ユーザーからパーフェクト達成してるかどうか
            foreach (var userMusicScoreData in userMusicScoreList)
            {
                // ミュージックスコアマスターから楽曲ID取得
                var userMusicScoreId = Database<MasterData.MusicScore>.Get(userMusicScoreData.music_score_id).MusicId();
                // ユーザーマスターから楽曲IDで検索
                if (musicData.Id() == userMusicScoreId)
                {
                    // キャノンボールでのステータスは変更しない
                    if (musicStatus != (int)MusicCollection.MusicStatus.NeedDownload)
                    {
                        // Any score record shows a song as Released, except an owned DLC still
                        // awaiting download, which keeps NeedDownload so its audio is fetched
                        // first.
                        musicStatus = (int)MusicCollection.MusicStatus.Released;
                    }

                    // Difficulty() is shifted to zero-based, so it must be 1 to 3 to fit the
                    // three-element played array; a record for difficulty 2 marks index 1.
                    int userMusicScoreDifficulty = Database<MasterData.MusicScore>.Get(userMusicScoreData.music_score_id).Difficulty() - 1;
                    oneDayPlayDifficultyBool[userMusicScoreDifficulty] = true;

                    // 更新順有効のサイン
                    minimumCreatedAt = userMusicScoreData.created_at;
                }

            }

            // Levels for Easy, Normal and Hard are stored per song; ChangeSort's difficulty order
            // later uses only the Normal one.
            var musicCollectionCollectListData = new MusicCollectionListData();
            musicCollectionCollectListData.Init(
                musicData.Id(),                                                                 // 楽曲ID
                MusicScoreDatabase.GetLevel(musicData.Id(), Difficulty.Easy),                   // 譜面レベル
                MusicScoreDatabase.GetLevel(musicData.Id(), Difficulty.Normal),                 // 難易度
                MusicScoreDatabase.GetLevel(musicData.Id(), Difficulty.Hard),                   // 譜面レベル
                musicDetailData.SingerName(),                                                   // 歌手名 
                musicDetailData.JacketSpriteName(),                                             // ジャケットスプライト名
                musicDetailData.TitleSpriteName(),                                              // タイトルスプライト名              
                musicData.PreviewBgmCueName(),                                                  // BGMキューシート名
                musicData.HowToRead(),                                                          // 読み方
                minimumCreatedAt,                                                               // 更新日時
                musicData.SortOrder(),                                                          // 並び順
                oneDayPlayDifficultyBool,
                musicStatus);                                                                   // ステータス 

            MusicDataList.Add(musicCollectionCollectListData);
        }

        // The default order is ascending SortOrder with ascending ID breaking ties; list index is
        // scroll position, so any re-sort must re-seat the slots as ChangeSort does.
        MusicDataList.Sort((a, b) => SortManager.CompositeSort(a.SortOrder, b.SortOrder, a.ID, b.ID,
            SortManager.SortedBy.Ascending, SortManager.SortedBy.Ascending));
    }

    /// <summary>
    /// スワイプ処理用更新処理
    /// </summary>
    private void Update()
    {
        // マルチタッチなら処理しない---
        bool isMultiTouch = Input.touchCount > 1;
        // Any frame with two or more touches is skipped entirely, freezing the scroll state until
        // a single touch remains.
        if( isMultiTouch )
        {
            return;
        }

        // スクロール中--------
        if (CurrentScrollStatus != ScrollStatus.PosFix)
        {
            // タッチ状態
            if (IsActiveTouch)
            {
                // Touch and scroll checks run in the same frame, and CheckScroll may set
                // IsActiveScroll, so movement begins on the first frame the finger moves.
                CheckScroll();
            }

            // 楽曲選択リストスクロール状態
            if (IsActiveScroll)
            {
                UpdateScroll();
            }
        }

        // 位置補正中
        if (CurrentScrollStatus == ScrollStatus.PosFix)
        {
            // Placed after the movement block so a status switched to PosFix by this frame's
            // movement starts snapping in the same frame.
            EndScroll();
        }
    }


    /// <summary>
    /// スクロールチェック    
    /// </summary>    
    private void CheckScroll()
    {
        SetScrollMoveValue();
    }


    /// <summary>
    /// スクロール更新処理
    /// </summary>
    private void UpdateScroll()
    {
        // Wait, PosFix and End have no case, so nothing moves until a touch offset, flick or
        // scrollbar drag sets a moving status.
        switch (CurrentScrollStatus)
        {
            // フリック状態
            case ScrollStatus.UpFlick:          // 上方フリック
            case ScrollStatus.DownFlick:        // 下方フリック
                PanelMoveFlick();
                break;

            // スワイプ状態
            case ScrollStatus.UpSwipe:          // 上方スワイプ
            case ScrollStatus.DownSwipe:        // 下方スワイプ
                PanelMoveSwipe();
                break;

            // Scrollbar操作
            case ScrollStatus.Scrollbar:
                PanelMoveScrollbar();
                break;
        }
    }


    /// <summary>
    /// 楽曲の番号を更新
    /// </summary>
    private void SetMusicNumber()
    {
        // The loop runs once per placement from Center to BottomOffScreen, four times, leaving
        // MaximumUseMusicNumber at 3 to match the four slots SetMusicPanel fills; the value does
        // not depend on MusicDataList.Count.
        int dataIndex = 0;      // MusicDataListのインデックス

        // 表示上最小の番号
        MinimumUseMusicNumber = 0;

        // PanelPlacement.Center以降の要素の数ループ
        for (int musicIndex = ((int)PanelPlacement.Max - 1) / 2; musicIndex < (int)PanelPlacement.Max; musicIndex++)
        {
            // 表示上最大の番号
            MaximumUseMusicNumber = dataIndex;
            dataIndex++;
        }
    }


    /// <summary>
    /// 楽曲データをパネルにセット
    /// </summary>
    private void SetMusicPanel()
    {
        // Slot i starts at placement i; slots from Center downward receive entries 0, 1, 2 and so
        // on while data lasts, and the rest are cleared and hidden, so the first entry opens
        // centred with nothing above it.
        int dataIndex = 0;      // MusicDataListのインデックス

        for (int i = 0; i < (int)PanelPlacement.Max; i++)
        {
            // 元の座標と角度とスケールを保存
            PanelPositions[i] = UIControllerList[i].transform.localPosition;
            PanelAngles[i] = UIControllerList[i].transform.localEulerAngles;
            PanelScales[i] = UIControllerList[i].transform.localScale;

            PanelObjectList.Add(UIControllerList[i].gameObject);

            // パネルが配置状態
            PanelPlacementStatusList[i] = (PanelPlacement)i;

            // パネルのプレースメントが中央以降かつ楽曲データが残っているとき
            if (i >= ((int)PanelPlacement.Max - 1) / 2 && dataIndex < MusicDataList.Count)
            {
                // 楽曲リストのセットアップ
                UIControllerList[i].Init(MusicDataList[dataIndex]);

                dataIndex++;

                // 最初だけ選択パネルのサイズに変更
                if (i == ((int)PanelPlacement.Max - 1) / 2)
                {
                    // Only the centre slot gets the selected height at start; the other slots keep
                    // their initial height.
                    UIControllerList[i].ChangeMusicPanelHeight(true, false);
                }
            }
            else
            {
                // 楽曲リストのセットアップ
                UIControllerList[i].Init(null);
                UIControllerList[i].gameObject.SetActive(false);
            }
        }

        // Fills the jacket area for the centred entry and caches its status for SetBgm.
        SetJacketMessage();
    }

    /// <summary>
    /// Scrollbarの長さを計算する
    /// </summary>
    private void SetScrollbarSize()
    {
        // With one entry or none the scrollbar is left as it is and ScrollbarItemThreshold stays
        // 0.
        if (MusicDataList.Count > 1)
        {
            // For 5 entries the per-item value is 1 / 4 = 0.25 and the correction is 1 - 0.25 * 4
            // = 0, so the five entries sit at scrollbar values 1, 0.75, 0.5, 0.25 and 0.
            ListScrollbar.size = 1 / ((float)MusicDataList.Count - 1);
            ScrollbarItemThreshold = ListScrollbar.size;
            ScrollValueCorrection = (1f - ScrollbarItemThreshold * ((float)MusicDataList.Count - 1));

            // The per-item value is already kept in ScrollbarItemThreshold; the handle's displayed
            // size is then set to a fixed 0.33 regardless of the count.
            ListScrollbar.size = 0.33f;
        }
    }


    /// <summary>
    /// スクロールの移動量をセット
    /// </summary>
    private void SetScrollMoveValue()
    {
        // The offset is measured from the touch-down point, so ScrollPosYDistance is a running
        // displacement, not a per-frame delta.
        Vector3 moveValue = GetTouchScreenPosBase();
        // マルチタッチならば 
        if (Input.touchCount > 1)
        {
            // With several touches both points become zero, so the offset is zero and the early
            // return below leaves the status unchanged.
            moveValue = Vector3.zero;
            StartTouchPos = Vector3.zero;
        }
        // 変数に保存
        Vector3 moveTotal = StartTouchPos - moveValue;
        ScrollPosYDistance = moveTotal.y;

        // 定期的に移動距離を取得
        SetDistanceValue();

        // A finger moved down the screen, with y decreasing, gives a positive offset and
        // DownSwipe; moved up gives UpSwipe. A zero offset returns early, so the status stays Wait
        // while the finger has not moved, which OnPointerUp treats as a tap.
        if (ScrollPosYDistance > 0)
        {
            CurrentScrollStatus = ScrollStatus.DownSwipe;
        }
        else if (ScrollPosYDistance < 0)
        {
            CurrentScrollStatus = ScrollStatus.UpSwipe;
        }
        else
        {
            return;
        }

        IsActiveScroll = true;
    }


    /// <summary>
    /// フリック状態の確認
    /// </summary>
    private void CheckFlickScroll()
    {
        // 移動距離の差を足す
        float totalDistance = 0f;
        // Sums how much the magnitude changes between neighbouring buffer entries in array order,
        // so a steady hold adds little while a fast release adds a lot: offsets 0, 100, 250, 420,
        // 500 give 100 + 150 + 170 + 80 = 500, a flick.
        for (int i = 0; i < DistanceValueList.Length - 1; i++)
        {
            totalDistance += Mathf.Abs(Mathf.Abs(DistanceValueList[i]) - Mathf.Abs(DistanceValueList[i + 1]));
        }
        // 閾値を超えているかどうか
        if (totalDistance >= FlickThreshold)
        {
            if (ScrollPosYDistance > 0)
            {
                CurrentScrollStatus = ScrollStatus.DownFlick;
                // The flick target replaces the offset: 83.6 * 3 = 250.8, which PanelMoveFlick
                // covers at half per frame.
                ScrollPosYDistance = ScrollItemThreshold * FlickMoveValue;
            }
            else if (ScrollPosYDistance < 0)
            {
                CurrentScrollStatus = ScrollStatus.UpFlick;
                ScrollPosYDistance = -ScrollItemThreshold * FlickMoveValue;
            }
        }
        // フリックぐらいの速さ
        else if (totalDistance >= SmallFlickThreshold)
        {
            if (ScrollPosYDistance > 0)
            {
                // Only the direction is flagged here; the extra step is taken by EndScroll once
                // the swipe has switched to PosFix.
                IsDownFlickPosFix = true;
            }
            else if (ScrollPosYDistance < 0)
            {
                IsUpFlickPosFix = true;
            }
        }

        // リセット
        for (int i = 0; i < DistanceValueList.Length; i++)
        {
            // Clearing the buffer keeps this gesture's offsets out of the next gesture's flick
            // test.
            DistanceValueList[i] = 0f;
        }
        DistanceCnt = 0;
    }


    /// <summary>
    /// スワイプ移動処理
    /// </summary>
    private void PanelMoveSwipe()
    {
        // スクロールを止めるパネルがあるかつ
        // スクロールアイテムのスレッショルド限界に来ていないかつ
        // 止めるパネルのロック
        if (((CurrentScrollStatus == ScrollStatus.UpSwipe && IsStopUpScroll) ||
            (CurrentScrollStatus == ScrollStatus.DownSwipe && IsStopDownScroll)))
        {
            // 最後のポジション保存
            PrevFixScrollStatus = CurrentScrollStatus;

            // スクロール状態変更
            CurrentScrollStatus = ScrollStatus.PosFix;     // スクロール状態を変更
            // Pushing against a blocked end moves nothing; the slots are snapped back by EndScroll
            // instead.
            return;
        }

        // スクロールのトータルのサイズを足す
        TotalScrollMoveValue += ScrollPosYDistance / SwipeMoveSpeed;
        ItemScrollMoveValue += ScrollPosYDistance / SwipeMoveSpeed;

        // Order matters: the scrollbar follows the total first, CheckScrollItemThreshold then
        // turns whole steps into placement rotations and keeps the remainder, and only then are
        // the slots posed from that remainder.
        UpdateScrollbar();
        CheckScrollItemThreshold();
        UpdatePanelTransform();
    }


    /// <summary>
    /// フリック移動処理
    /// </summary>
    private void PanelMoveFlick()
    {
        // スクロールを止めるパネルがあるかつ
        // スクロールアイテムのスレッショルド限界に来ていないかつ
        // 止めるパネルのロック
        if (((CurrentScrollStatus == ScrollStatus.UpFlick && IsStopUpScroll) ||
            (CurrentScrollStatus == ScrollStatus.DownFlick && IsStopDownScroll)))
        {
            // 最後のポジション保存
            PrevFixScrollStatus = CurrentScrollStatus;

            // スクロール状態変更
            CurrentScrollStatus = ScrollStatus.PosFix;     // スクロール状態を変更
            return;
        }

        // Adds half the flick target per frame: from a zero start with a 250.8 target the total
        // goes 125.4 then 250.8, and ItemScrollMoveValue crosses the step once and then twice,
        // three steps in all.
        TotalScrollMoveValue += ScrollPosYDistance * FlickMoveSpeed;
        ItemScrollMoveValue += ScrollPosYDistance * FlickMoveSpeed;

        UpdateScrollbar();
        CheckScrollItemThreshold();

        // スクロールのトータルのサイズを足す
        // ScrollPosYDistanceと同じかそれ以上の値なら終わり
        if (Math.Abs(TotalScrollMoveValue) >= Math.Abs(ScrollPosYDistance))
        {
            // 最後のポジション保存
            PrevFixScrollStatus = CurrentScrollStatus;

            // スクロール状態変更
            CurrentScrollStatus = ScrollStatus.PosFix;     // スクロール状態を変更 
            // The end test compares the running total, which includes any swipe movement made
            // before release, against the flick target; on this final frame the slots are not
            // posed here because EndScroll takes over.
            return;
        }

        UpdatePanelTransform();
    }


    /// <summary>
    /// Scrollbarのヌルヌル移動処理
    /// </summary>
    private void PanelMoveScrollbar()
    {
        // Converts the scrollbar's change since PrevScrollbarValue into items and then into step
        // movement: with 5 entries, going from 1 to 0.7 is -0.3 / 0.25 = -1.2 items, so
        // ItemScrollMoveValue becomes -100.32, one step toward later entries is taken and -16.72
        // remains.
        float scrollMoveValue = 0;

        // 前回の値との差
        float scrollbarValue = ListScrollbar.value - PrevScrollbarValue;
        // 前回と今現在の値との差をスレッショルドで割る
        scrollMoveValue = scrollbarValue / (ScrollbarItemThreshold + ScrollValueCorrection);

        // 閾値
        ItemScrollMoveValue = scrollMoveValue * ScrollItemThreshold;

        // ItemScrollMoveValue is overwritten rather than added to, because the scrollbar gives a
        // position relative to PrevScrollbarValue, not a per-frame delta.
        CheckScrollItemThreshold();

        if (Mathf.Abs(scrollMoveValue) >= 1)
        {
            // Re-bases PrevScrollbarValue so the leftover fraction is kept: in that example -16.72
            // / 83.6 = -0.2 items, so Prev becomes 0.7 + 0.05 = 0.75, the value for entry 1.
            PrevScrollbarValue = ListScrollbar.value - (ScrollbarItemThreshold * (ItemScrollMoveValue / ScrollItemThreshold));
        }

        UpdatePanelTransform();

        // ドラグを離したとき
        if (IsEndScrollbar)
        {
            // Switched only after this frame's posing, so the last drag position is applied before
            // the snap.
            CurrentScrollStatus = ScrollStatus.PosFix;
        }
    }


    /// <summary>
    /// スクロールアイテムが閾値以上に行っているかの確認
    /// </summary>
    private void CheckScrollItemThreshold()
    {
        // 画面上方にスクロール
        if (ItemScrollMoveValue >= ScrollItemThreshold &&
            (CurrentScrollStatus == ScrollStatus.DownSwipe ||
             CurrentScrollStatus == ScrollStatus.DownFlick ||
             CurrentScrollStatus == ScrollStatus.Scrollbar))
        {
            // A while loop, so a large movement takes several steps in one frame; when the
            // blocking flag is set the value is still reduced but no step is taken, which drains
            // movement pushed against the end of the list.
            while (ItemScrollMoveValue >= ScrollItemThreshold)
            {
                if (!IsStopDownScroll)
                {
                    // The edge numbers are updated before the placements rotate, because the
                    // rotation calls SetMusicPanelUI, which loads the entry index just computed.
                    UpdateMusicNumber(ScrollDirection.DownScroll);
                }

                ItemScrollMoveValue = ItemScrollMoveValue - ScrollItemThreshold;

                if (!IsStopDownScroll)
                {
                    UpdatePanelPlacementStatus(ScrollDirection.DownScroll);
                }
            }
        }
        // 画面下方にスクロール
        else if (ItemScrollMoveValue <= -ScrollItemThreshold &&
                 (CurrentScrollStatus == ScrollStatus.UpSwipe ||
                  CurrentScrollStatus == ScrollStatus.UpFlick ||
                  CurrentScrollStatus == ScrollStatus.Scrollbar))
        {
            while (ItemScrollMoveValue <= -ScrollItemThreshold)
            {
                if (!IsStopUpScroll)
                {
                    UpdateMusicNumber(ScrollDirection.UpScroll);
                }

                ItemScrollMoveValue = ItemScrollMoveValue + ScrollItemThreshold;

                if (!IsStopUpScroll)
                {
                    UpdatePanelPlacementStatus(ScrollDirection.UpScroll);
                }
            }
        }
    }


    /// <summary>
    /// 位置の変更
    /// </summary>
    private void UpdatePanelPlacementStatus(ScrollDirection direction)
    {
        // 画面下にスクロール時
        if (direction == ScrollDirection.UpScroll)
        {
            // Every slot moves one placement up, with TopOffScreen wrapping to BottomOffScreen;
            // the slot leaving Center shrinks and plays the flick sound unless the first preview
            // is still pending.
            for (int i = 0; i < (int)PanelPlacement.Max; i++)
            {
                // 中央パネルから外れるとき
                if (PanelPlacementStatusList[i] == PanelPlacement.Center)
                {
                    UIControllerList[i].ChangeMusicPanelHeight(false, false);           // サイズ変更

                    if (!IsWaitPlayBgm)
                    {
                        Singleton<SoundManager>.Instance.PlaySe(SoundDefine.SeNumber.Flick);
                    }
                }

                // 各パネルの配置状態変更
                if (PanelPlacementStatusList[i] == PanelPlacement.TopOffScreen)
                {
                    PanelPlacementStatusList[i] = PanelPlacement.BottomOffScreen;
                }
                else
                {
                    // Decrementing the enum moves the slot to the placement above; the wrap case
                    // keeps it from dropping below TopOffScreen.
                    PanelPlacementStatusList[i]--;
                }

                // 上中央から中央になるとき
                if (PanelPlacementStatusList[i] == PanelPlacement.Center)
                {
                    // 上との描画順変更
                    PanelObjectList[i].transform.SetAsLastSibling();
                    // The new centre slot is made the last sibling, so it draws over its
                    // neighbours, and its mask is turned off.
                    UIControllerList[i].ChangeMask(false);
                }

                // 上画面外から下方への時
                if (PanelPlacementStatusList[i] == PanelPlacement.BottomOffScreen)
                {
                    // これを描画優先を下に変更(ソート名と重なるのを防ぐため)
                    PanelObjectList[i].transform.SetAsFirstSibling();

                    // The wrapped slot is refilled from MusicDataList[MaximumUseMusicNumber] or
                    // hidden when there is no new entry, which is how the end of the list shows as
                    // empty slots.
                    SetMusicPanelUI(i, ScrollDirection.UpScroll);
                }

                if (IsStopDownScroll)
                {
                    // Any step toward later entries frees the way back toward earlier ones.
                    IsStopDownScroll = false;
                }
            }

            // Outside scrollbar drags, the step checks whether the slot now just below the centre
            // is hidden; a hidden slot there means no later entry exists, so further steps are
            // blocked and the snap begins at once.
            if (CurrentScrollStatus != ScrollStatus.Scrollbar)
            {
                for (int i = 0; i < (int)PanelPlacement.Max; i++)
                {
                    if (PanelPlacementStatusList[i] == PanelPlacement.Center)
                    {
                        for (int k = 0; k < (int)PanelPlacement.Max; k++)
                        {
                            if (PanelPlacementStatusList[k] == PanelPlacement.BottomCenter)
                            {
                                if (!PanelObjectList[k].activeSelf)
                                {
                                    IsStopUpScroll = true;

                                    // 最後のポジション保存
                                    PrevFixScrollStatus = CurrentScrollStatus;

                                    // スクロール状態変更
                                    CurrentScrollStatus = ScrollStatus.PosFix;
                                    break;
                                }
                                else
                                {
                                    IsStopUpScroll = false;
                                }
                            }
                        }
                    }
                }
            }
        }
        // 画面上にスクロール時
        else
        {
            // Mirror of the branch above: placements move down, BottomOffScreen wraps to
            // TopOffScreen and is refilled from MinimumUseMusicNumber, and a hidden slot just
            // above the centre blocks further steps toward earlier entries.
            for (int i = 0; i < (int)PanelPlacement.Max; i++)
            {
                // 中央パネルから外れるとき
                if (PanelPlacementStatusList[i] == PanelPlacement.Center)
                {
                    UIControllerList[i].ChangeMusicPanelHeight(false, false);           // サイズ変更

                    if (!IsWaitPlayBgm)
                    {
                        Singleton<SoundManager>.Instance.PlaySe(SoundDefine.SeNumber.Flick);
                    }
                }


                // 各パネルの配置状態変更
                if (PanelPlacementStatusList[i] == PanelPlacement.BottomOffScreen)
                {
                    PanelPlacementStatusList[i] = PanelPlacement.TopOffScreen;
                }
                else
                {
                    PanelPlacementStatusList[i]++;
                }

                if (PanelPlacementStatusList[i] == PanelPlacement.Center)
                {
                    // 上との描画順変更
                    PanelObjectList[i].transform.SetAsLastSibling();
                    UIControllerList[i].ChangeMask(false);
                }

                if (PanelPlacementStatusList[i] == PanelPlacement.BottomOffScreen)
                {
                    // 一番下へ
                    PanelObjectList[i].transform.SetAsFirstSibling();
                }

                // 下画面外から上画面外へ
                if (PanelPlacementStatusList[i] == PanelPlacement.TopOffScreen)
                {
                    SetMusicPanelUI(i, ScrollDirection.DownScroll);
                }

                if (IsStopUpScroll)
                {
                    IsStopUpScroll = false;
                }
            }

            if (CurrentScrollStatus != ScrollStatus.Scrollbar)
            {
                for (int i = 0; i < (int)PanelPlacement.Max; i++)
                {
                    if (PanelPlacementStatusList[i] == PanelPlacement.Center)
                    {
                        for (int k = 0; k < (int)PanelPlacement.Max; k++)
                        {
                            if (PanelPlacementStatusList[k] == PanelPlacement.TopCenter)
                            {
                                if (!PanelObjectList[k].activeSelf)
                                {
                                    IsStopDownScroll = true;

                                    // 最後のポジション保存
                                    PrevFixScrollStatus = CurrentScrollStatus;

                                    // スクロール状態変更
                                    CurrentScrollStatus = ScrollStatus.PosFix;
                                    break;
                                }
                                else
                                {
                                    IsStopDownScroll = false;
                                }
                            }
                        }
                    }
                }
            }
        }
    }


    /// <summary>
    /// 楽曲の番号の更新処理
    /// </summary>
    /// <param name="direction"></param>
    private void UpdateMusicNumber(ScrollDirection direction)
    {
        // 画面下にスクロール時
        if (direction == ScrollDirection.UpScroll)
        {
            // Runs before the placements rotate, so it reads the edge slots in their old
            // positions. The bottom edge grows only if the BottomOffScreen slot held an entry and
            // more entries remain; the top edge grows only if the TopOffScreen slot, about to wrap
            // away, was showing one. From the start state, with slots 3 to 6 showing entries 0 to
            // 3, the first step makes the maximum 4, which the wrapping slot then loads.
            for (int i = 0; i < (int)PanelPlacement.Max; i++)
            {
                if (PanelPlacementStatusList[i] == PanelPlacement.BottomOffScreen &&
                    PanelObjectList[i].activeSelf &&
                    MaximumUseMusicNumber < MusicDataList.Count - 1)
                {
                    MaximumUseMusicNumber++;
                }

                if (PanelPlacementStatusList[i] == PanelPlacement.TopOffScreen &&
                    PanelObjectList[i].activeSelf)
                {
                    MinimumUseMusicNumber++;
                }
            }

            // CurrentUseMusicNumber is clamped to the list here, independently of the edge
            // indices.
            if (CurrentUseMusicNumber < MusicDataList.Count - 1)
            {
                CurrentUseMusicNumber++;
            }
        }
        // 画面上にスクロール時
        else
        {
            // Toward earlier entries the same rules run mirrored, with the top edge held at 0 or
            // above.
            for (int i = 0; i < (int)PanelPlacement.Max; i++)
            {
                if (PanelPlacementStatusList[i] == PanelPlacement.TopOffScreen &&
                    PanelObjectList[i].activeSelf &&
                    MinimumUseMusicNumber > 0)
                {
                    MinimumUseMusicNumber--;
                }

                if (PanelPlacementStatusList[i] == PanelPlacement.BottomOffScreen &&
                    PanelObjectList[i].activeSelf)
                {
                    MaximumUseMusicNumber--;
                }
            }

            if (CurrentUseMusicNumber > 0)
            {
                CurrentUseMusicNumber--;
            }
        }
    }


    /// <summary>
    /// パネルの位置を変更
    /// </summary>
    private void UpdatePanelTransform()
    {
        // Each slot is posed between its own placement and a neighbour, one placement lower when
        // ItemScrollMoveValue is positive and one higher when it is negative, with zero resolved
        // by the scroll direction; slots at the off-screen ends take a separately chosen target.
        for (int listIndex = 0; listIndex < (int)PanelPlacement.Max; listIndex++)
        {
            int currentIndex = (int)PanelPlacementStatusList[listIndex];
            int nextIndex = 0;

            if (CurrentScrollStatus == ScrollStatus.UpSwipe || CurrentScrollStatus == ScrollStatus.UpFlick)
            {
                if (ItemScrollMoveValue >= 0)
                {
                    if (PanelPlacementStatusList[listIndex] == PanelPlacement.BottomOffScreen)
                    {
                        for (int k = 0; k < (int)PanelPlacement.Max; k++)
                        {
                            if (PanelPlacementStatusList[listIndex] == PanelPlacement.TopOffScreen)
                            {
                                nextIndex = k;
                            }
                        }
                    }
                    else
                    {
                        nextIndex = currentIndex + 1;
                    }

                }
                else
                {
                    if (PanelPlacementStatusList[listIndex] == PanelPlacement.TopOffScreen)
                    {
                        for (int k = 0; k < (int)PanelPlacement.Max; k++)
                        {
                            if (PanelPlacementStatusList[listIndex] == PanelPlacement.BottomOffScreen)
                            {
                                nextIndex = k;
                            }
                        }
                    }
                    else
                    {
                        nextIndex = currentIndex - 1;
                    }
                }
            }
            else
            {
                if (ItemScrollMoveValue <= 0)
                {
                    if (PanelPlacementStatusList[listIndex] == PanelPlacement.TopOffScreen)
                    {
                        for (int k = 0; k < (int)PanelPlacement.Max; k++)
                        {
                            if (PanelPlacementStatusList[listIndex] == PanelPlacement.BottomOffScreen)
                            {
                                nextIndex = k;
                            }
                        }
                    }
                    else
                    {
                        nextIndex = currentIndex - 1;
                    }
                }
                else
                {
                    if (PanelPlacementStatusList[listIndex] == PanelPlacement.BottomOffScreen)
                    {
                        for (int k = 0; k < (int)PanelPlacement.Max; k++)
                        {
                            if (PanelPlacementStatusList[listIndex] == PanelPlacement.TopOffScreen)
                            {
                                nextIndex = k;
                            }
                        }
                    }
                    else
                    {
                        nextIndex = currentIndex + 1;
                    }
                }
            }

            SetPnaelTransform(listIndex, currentIndex, nextIndex);
        }
    }


    /// <summary>
    ///  InflateAreaControllerの表示を等間隔で変形
    /// </summary>
    private void SetPnaelTransform(int listIndex, int currentPanelIndex, int nextPanelIndex)
    {
        // Both branches move position and scale linearly from the slot's home placement toward the
        // target by |ItemScrollMoveValue| / ScrollItemThreshold, so at 41.8 out of 83.6 a slot
        // sits halfway between the two home positions at a halfway scale.
        Vector3 position, scale, distance;

        // 上へスクロール
        if (ItemScrollMoveValue >= 0)
        {
            position = PanelPositions[currentPanelIndex];
            scale = (PanelScales[currentPanelIndex] - PanelScales[nextPanelIndex]);
            distance = PanelPositions[nextPanelIndex] - PanelPositions[currentPanelIndex];

            position.x += distance.x * (ItemScrollMoveValue / ScrollItemThreshold);

            // 一定以下だと
            if (position.y < UpScollPanelHidePosY && nextPanelIndex == (int)PanelPlacement.TopOffScreen)
            {
                // Zero scale hides the slot without deactivating it, and its position is not
                // updated on this path; EndScroll later restores the home scale.
                PanelObjectList[listIndex].transform.localScale = Vector3.zero;
            }
            else
            {
                position.y += distance.y * (ItemScrollMoveValue / ScrollItemThreshold);

                // 倍率を算出
                scale *= (ItemScrollMoveValue / ScrollItemThreshold);

                // 反映
                PanelObjectList[listIndex].transform.localPosition = position;
                PanelObjectList[listIndex].transform.localScale = PanelScales[currentPanelIndex] - scale;
            }
        }
        else    // 下へスクロール
        {
            position = PanelPositions[currentPanelIndex];
            // For negative movement the differences are taken the other way round, so multiplying
            // by the negative fraction still moves the slot toward its target.
            scale = (PanelScales[nextPanelIndex] - PanelScales[currentPanelIndex]);
            distance = PanelPositions[currentPanelIndex] - PanelPositions[nextPanelIndex];

            position.x += distance.x * (ItemScrollMoveValue / ScrollItemThreshold);
            position.y += distance.y * (ItemScrollMoveValue / ScrollItemThreshold);

            // 倍率を算出
            scale *= (ItemScrollMoveValue / ScrollItemThreshold);

            // 反映
            PanelObjectList[listIndex].transform.localPosition = position;
            PanelObjectList[listIndex].transform.localScale = PanelScales[currentPanelIndex] - scale;
        }
    }


    /// <summary>
    /// 移動距離を順番に保存
    /// </summary>
    private void SetDistanceValue()
    {
        // Called once per touch frame, so the buffer holds the last five frames' offsets, wrapping
        // to index 0 after index 4.
        DistanceValueList[DistanceCnt] = ScrollPosYDistance;
        DistanceCnt++;

        // 末尾まで来たら先頭に戻る
        if (DistanceCnt >= DistanceValueList.Length)
        {
            DistanceCnt = 0;
        }
    }


    /// <summary>
    /// Scrollbarの移動
    /// </summary>
    /// <param name="isScroll"></param>
    internal void SetScrollbarMove(bool isScroll)
    {
        // Passing true starts a drag: touch handling stops, Update routes to PanelMoveScrollbar,
        // and resetting CurrentPositionFixTime makes a later EndScroll redo its first-frame set-up
        // even if a snap was interrupted.
        if (isScroll)
        {
            IsActiveTouch = false;
            IsActiveScroll = true;

            IsEndScrollbar = false;

            CurrentPositionFixTime = 0f;

            // スクロールの状態変更
            CurrentScrollStatus = ScrollStatus.Scrollbar;
        }
        else if (!isScroll &&
            (CurrentScrollStatus == ScrollStatus.Scrollbar))
        {
            // スクロールを止める条件を設定
            if (CurrentUseMusicNumber == 0)
            {
                // On release the ends are re-flagged from the current entry, because steps taken
                // during a drag skip the edge check in UpdatePanelPlacementStatus.
                IsStopDownScroll = true;
            }
            else if (CurrentUseMusicNumber == MusicDataList.Count - 1)
            {
                IsStopUpScroll = true;
            }

            // PosFix is entered from PanelMoveScrollbar on its next frame, after one more posing.
            IsEndScrollbar = true;
        }
    }

    /// <summary>
    /// Scrollbarを数値に合わせて動かす
    /// </summary>
    private void UpdateScrollbar()
    {
        /// 計算式
        /// (ListのScrollMoveValueとScrollItemThtreholdの割合) * Scrollbarの閾値 + Scrollbarの前回の値

        float value = TotalScrollMoveValue / ScrollItemThreshold;
        // Example: with 5 entries, PrevScrollbarValue 1 and a total of -41.8, the value is 1 +
        // (-0.5 * 0.25) = 0.875, halfway toward entry 1.
        ListScrollbar.value = PrevScrollbarValue + value * ScrollbarItemThreshold;
    }


    /// <summary>
    /// スクロールをを終了する
    /// </summary>
    private void EndScroll()
    {
        // First frame of the snap only: the speed is chosen, any small-flick extra step is
        // applied, and the slots are resized so only the centre one is tall.
        if (CurrentPositionFixTime == 0)
        {
            PosFixSpeed = NormalPosFixSpped;

            // スナップ処理中の固まり防止
            if (PrevFixScrollStatus == ScrollStatus.UpSwipe || PrevFixScrollStatus == ScrollStatus.UpFlick)
            {
                // A small flick toward later entries adds one step, unless that end is blocked,
                // and snaps at double speed.
                if (!IsStopUpScroll && IsUpFlickPosFix)
                {
                    UpdateMusicNumber(ScrollDirection.UpScroll);
                    UpdatePanelPlacementStatus(ScrollDirection.UpScroll);

                    PosFixSpeed = SmallFlickPosFixSpeed;
                }
            }
            else if (PrevFixScrollStatus == ScrollStatus.DownSwipe || PrevFixScrollStatus == ScrollStatus.DownFlick)
            {
                if (!IsStopDownScroll && IsDownFlickPosFix)
                {
                    UpdateMusicNumber(ScrollDirection.DownScroll);
                    UpdatePanelPlacementStatus(ScrollDirection.DownScroll);

                    PosFixSpeed = SmallFlickPosFixSpeed;
                }
            }

            // 中央パネル選択中か
            for (int i = 0; i < (int)PanelPlacement.Max; i++)
            {
                // The centre slot is made tall unless it already is; every other slot is shrunk
                // with the second flag set.
                if (PanelPlacementStatusList[i] == PanelPlacement.Center)
                {
                    if (!UIControllerList[i].GetIsSelectPanel())
                    {
                        UIControllerList[i].ChangeMusicPanelHeight(true, false);
                    }
                }
                else
                {
                    UIControllerList[i].ChangeMusicPanelHeight(false, true);
                }
            }
        }

        // With speed 3 at 60 frames per second the fraction rises by 0.05 per frame and reaches 1
        // after 20 frames.
        CurrentPositionFixTime += Time.deltaTime * PosFixSpeed;

        if (CurrentPositionFixTime >= 1f)
        {
            CurrentPositionFixTime = 1f;
        }

        for (int listIndex = 0; listIndex < (int)PanelPlacement.Max; listIndex++)
        {
            int status = (int)PanelPlacementStatusList[listIndex];

            // Each frame closes that fraction of the remaining gap, so the motion eases in and
            // lands exactly on the home position once the fraction is 1; the scale jumps to the
            // home scale at once.
            PanelObjectList[listIndex].transform.localPosition += (PanelPositions[status] - PanelObjectList[listIndex].transform.localPosition) * CurrentPositionFixTime;
            PanelObjectList[listIndex].transform.localScale = PanelScales[status];
        }

        // 位置補正終了
        if (CurrentPositionFixTime >= 1f)
        {
            // Completion refreshes everything tied to the centred entry: jacket and status first,
            // then the scrollbar, the detail button and the preview BGM.
            for (int i = 0; i < (int)PanelPlacement.Max; i++)
            {
                if (PanelPlacementStatusList[i] == PanelPlacement.Center)
                {
                    SetJacketMessage();
                }
            }

            // Snaps the scrollbar to the entry: 5 entries with index 2 gives 1 - 0.25 * 2 = 0.5,
            // and PrevScrollbarValue follows so the next drag measures from there.
            ListScrollbar.value = 1 - (ScrollbarItemThreshold * CurrentUseMusicNumber);
            PrevScrollbarValue = ListScrollbar.value;

            SetActiveDetailButton(true);

            // 詳細ページから戻った際に再生する
            if (IsWaitPlayBgm)
            {
                // While the first preview is still pending, each slot's title image is reset to
                // its native size.
                for (int i = 0; i < UIControllerList.Length; i++)
                {
                    UIControllerList[i].TitleImageSetNative();
                }
            }

            // BGMの再生、停止処理        
            SetBgm();

            // Resetting the counters and flick flags and setting status End lets the next gesture
            // start from zero, and OnPointerDown requires End.
            CurrentPositionFixTime = 0;
            TotalScrollMoveValue = 0;
            ItemScrollMoveValue = 0;

            IsUpFlickPosFix = false;
            IsDownFlickPosFix = false;

            CurrentScrollStatus = ScrollStatus.End;     // スクロール状態を終了に
            IsActiveScroll = false;
        }
    }


    /// <summary>
    /// 長押し中処理
    /// </summary>
    public void OnPointerDown()
    {
        // マルチタッチならば処理しない
        bool multiTouch = Input.touchCount > 1;
        if (multiTouch)
        {
            return;
        }

        // スクロール中でないとき
        if (CurrentScrollStatus == ScrollStatus.End)
        {
            //  パネルサイズ処理
            for (int i = 0; i < (int)PanelPlacement.Max; i++)
            {
                // A selected centre slot is shrunk as soon as the finger lands, and the detail
                // button stays disabled until the tap or scroll completes.
                if (PanelPlacementStatusList[i] == PanelPlacement.Center && UIControllerList[i].GetIsSelectPanel())
                {
                    UIControllerList[i].ChangeMusicPanelHeight(false, false);
                    Singleton<SoundManager>.Instance.PlaySe(SoundDefine.SeNumber.Flick);
                }
            }

            // Touch-down is honoured only while idle, so touching during a scroll or snap leaves
            // that movement running.
            StartTouchPos = GetTouchScreenPosBase();

            IsActiveTouch = true;

            CurrentScrollStatus = ScrollStatus.Wait;        // スクロールの状態変更

            SetActiveDetailButton(false);
        }

    }


    /// <summary>
    /// タッチ離した瞬間の処理
    /// </summary>
    public void OnPointerUp()
    {
        // マルチタッチならば処理しない
        bool multiTouch = Input.touchCount > 1;
        if (multiTouch)
        {
            return;
        }

        // A scrollbar drag ends through SetScrollbarMove(false), not through this handler.
        if (CurrentScrollStatus == ScrollStatus.Scrollbar)
        {
            return;
        }

        // Flick detection runs before the status checks because it may turn a swipe into a flick,
        // which keeps moving on its own after release.
        IsActiveTouch = false;

        // フリックをスローする
        CheckFlickScroll();

        // フリック状態ならば以下処理しない
        if (CurrentScrollStatus == ScrollStatus.UpFlick ||
            CurrentScrollStatus == ScrollStatus.DownFlick)
        {
            return;
        }

        // Still Wait means no offset was ever measured, so this was a tap: the centre slot's
        // height and the detail button are restored without scrolling, while a swipe in progress
        // goes to PosFix instead.
        if (CurrentScrollStatus == ScrollStatus.Wait)
        {
            // パネルサイズ処理
            for (int i = 0; i < (int)PanelPlacement.Max; i++)
            {
                if (PanelPlacementStatusList[i] == PanelPlacement.Center)
                {
                    if (!UIControllerList[i].GetIsSelectPanel())
                    {
                        UIControllerList[i].ChangeMusicPanelHeight(true, false);
                    }
                }
            }

            SetActiveDetailButton(true);

            CurrentScrollStatus = ScrollStatus.End;
        }
        else if (CurrentScrollStatus != ScrollStatus.PosFix &&
                 CurrentScrollStatus != ScrollStatus.End)
        {
            // 最後のポジション保存
            PrevFixScrollStatus = CurrentScrollStatus;

            // スクロール状態変更
            CurrentScrollStatus = ScrollStatus.PosFix;     // スクロール状態を変更
        }


    }


    /// <summary>
    /// Returns the mouse position when IsEditor is set, otherwise the position of a single touch,
    /// and zero when there are no touches or more than one.
    /// </summary>
    protected Vector3 GetTouchScreenPosBase()
    {
        Vector3 paramPos = Vector3.zero;
        if (IsEditor)
        {
            paramPos = Input.mousePosition;
        }
        else if (Input.touchCount > 0 && Input.touchCount < 2)
        {
            paramPos = (Vector3)Input.GetTouch(0).position;
        }
        return paramPos;
    }


    /// <summary>
    /// 現在表示されている楽曲の情報を返す
    /// </summary>
    /// <returns></returns>
    internal MusicCollectionListData GetCurrentMusicData()
    {
        // Needs a non-empty list; it follows CurrentUseMusicNumber, which changes once per step
        // rather than when the snap finishes.
        return MusicDataList[CurrentUseMusicNumber];
    }


    /// <summary>
    /// 指定した楽曲IDの楽曲情報を返す
    /// </summary>
    /// <param name="id"></param>
    internal MusicCollectionListData GetMusicData(int id)
    {
        // Linear search by ID; returns null when no entry matches.
        for (int i = 0; i < MusicDataList.Count; i++)
        {
            if (id == MusicDataList[i].ID)
            {
                return MusicDataList[i];
            }
        }

        return null;
    }


    /// <summary>
    /// ミュージックパネルのUIをセット
    /// </summary>
    /// <param name="index"></param>
    /// <param name="direction"></param>
    private void SetMusicPanelUI(int index, ScrollDirection direction)
    {
        // 下へドラグ時
        if (direction == ScrollDirection.UpScroll)
        {
            // paramaterをリセット
            // 配列外か
            if (MaximumUseMusicNumber > MusicDataList.Count - 1 ||
                MaximumUseMusicNumber == PrevMaximumUseMusicNumber)
            {
                // An unchanged edge index means UpdateMusicNumber found no further entry, so the
                // wrapped slot is hidden, and that hidden slot is what later blocks the scroll.
                PanelObjectList[index].SetActive(false);
            }
            else
            {
                UIControllerList[index].SetMusicData(MusicDataList[MaximumUseMusicNumber]);
                PanelObjectList[index].SetActive(true);
            }
        }
        else   // 上へドラグ時
        {
            // 配列外か
            if (MinimumUseMusicNumber < 0 ||
                MinimumUseMusicNumber == PrevMinimumUseMusicNumber)
            {
                PanelObjectList[index].SetActive(false);
            }
            else
            {
                // Here the top edge index is loaded, the entry just before the topmost one shown.
                UIControllerList[index].SetMusicData(MusicDataList[MinimumUseMusicNumber]);
                PanelObjectList[index].SetActive(true);
            }
        }

        // Both previous values are stored after every refill, whichever direction ran.
        PrevMaximumUseMusicNumber = MaximumUseMusicNumber;
        PrevMinimumUseMusicNumber = MinimumUseMusicNumber;
    }


    /// <summary>
    /// 詳細ボタンを設定
    /// </summary>
    /// <param name="isActive"></param>
    public void SetActiveDetailButton(bool isActive)
    {
        // Turns the button, its click motion and its click sound on or off together and greys its
        // image and label; the button must carry Image, UIButtonClickMotion and UIButtonClickSound
        // components.
        DetailButton.enabled = isActive;
        DetailButton.GetComponent<Image>().color = isActive ? Color.white : Color.gray;
        DetailButtonText.color = isActive ? Color.white : Color.gray;
        DetailButton.GetComponent<UIButtonClickMotion>().enabled = isActive;
        DetailButton.GetComponent<UIButtonClickSound>().enabled = isActive;
    }


    /// <summary>
    /// BGMの設定
    /// </summary>
    private void SetBgm()
    {
        MusicCollectionListData data = GetCurrentMusicData();

        // Three cases for the centred entry: a new entry that is Released starts its preview, the
        // same entry restarts only while the first preview is pending, and a new locked entry
        // stops the music; MusicStatus must already describe this entry.
        if ((CurrentMusicID != data.ID) && (MusicStatus == (int)MusicCollection.MusicStatus.Released))
        {
            CollectionController.StartBgm(data.PreviewBgmCueName);
        }
        else if (CurrentMusicID == data.ID)
        {
            // 最初にBGMがならないので再度鳴らす
            if (IsWaitPlayBgm)
            {
                CollectionController.StartBgm(data.PreviewBgmCueName);
            }
        }
        else
        {
            CollectionController.StopBgm();
        }

        // Recording the ID and clearing IsWaitPlayBgm make later calls for the same entry do
        // nothing.
        CurrentMusicID = data.ID;

        IsWaitPlayBgm = false;
    }


    /// <summary>
    /// ソートの変更
    /// </summary>
    /// <param name="sort"></param>
    internal void ChangeSort(SortStatus sort, bool isStart = false)
    {
        // Ignored during any scroll or snap; the centred entry is remembered by reference so the
        // same song stays centred after the list is reordered.
        if (CurrentScrollStatus != ScrollStatus.End)
        {
            return;
        }

        MusicCollectionListData musicData = GetCurrentMusicData();

        switch (sort)
        {
            case SortStatus.Date:       // 日付
                // Newest first by CreatedAt with ascending ID for ties; entries without a score
                // record keep int.MaxValue from LoadList and so come first in this order.
                MusicDataList.Sort((a, b) => SortManager.CompositeSort(a.CreatedAt, b.CreatedAt, a.ID, b.ID,
                    SortManager.SortedBy.Descending, SortManager.SortedBy.Ascending));
                break;
            case SortStatus.Alphabetical: // あいうえお
                // Ascending by HowToRead with ascending ID for ties.
                MusicDataList.Sort((a, b) => SortManager.CompositeSort(a.HowToRead, b.HowToRead, a.ID, b.ID,
                    SortManager.SortedBy.Ascending, SortManager.SortedBy.Ascending));

                break;
            case SortStatus.Difficulty: // 難易度
                // Uses the Normal level only, so Easy and Hard levels do not affect the order.
                MusicDataList.Sort((a, b) => SortManager.CompositeSort(a.LevelList[(int)Difficulty.Normal], b.LevelList[(int)Difficulty.Normal], a.ID, b.ID,
                    SortManager.SortedBy.Ascending, SortManager.SortedBy.Ascending));
                break;
        }

        // IndexOf finds the remembered object, and all slots are rebuilt around its new position.
        int musicIndex = MusicDataList.IndexOf(musicData);
        SetSortListData(musicIndex);
        for (int i = 0; i < SortStatusObjects.Length; i++)
        {
            SortStatusObjects[i].SetActive(false);
        }
        // The label shown is picked by using the enum value as an index into SortStatusObjects.
        SortStatusObjects[(int)sort].SetActive(true);

        // Example: the entry now at index 2 of 5 gives 1 - 2 / 5 = 0.6, and PrevScrollbarValue
        // takes the same value so the next drag measures from it.
        ListScrollbar.value = 1 - (float)musicIndex / MusicDataList.Count;
        ItemScrollMoveValue = ListScrollbar.value;
        PrevScrollbarValue = ListScrollbar.value;
    }


    /// <summary>
    /// ソートリストのデータセット
    /// </summary>
    /// <param name="selectMusicIndex"></param>
    private void SetSortListData(int selectMusicIndex)
    {
        // 実行パネルインデックス
        int paramIndex = 0;

        // 楽曲データインデックス
        int musicSortIndex = 0;

        // The edge indices are reset to the selected entry and both stop flags are cleared; each
        // neighbouring slot that receives an entry then widens its edge by one.
        CurrentUseMusicNumber = selectMusicIndex;
        MaximumUseMusicNumber = selectMusicIndex;
        MinimumUseMusicNumber = selectMusicIndex;

        IsStopUpScroll = false;
        IsStopDownScroll = false;

        for (int i = 0; i < (int)PanelPlacement.Max; i++)
        {
            // paramIndex is the slot's offset from the centre, from -3 to 3; slots keep their
            // current placements and only their contents change.
            paramIndex = (int)PanelPlacementStatusList[i] - ((int)PanelPlacement.Max - 1) / 2;
            musicSortIndex = selectMusicIndex + paramIndex;

            // 中央パネルインデックスの自分の入っている配置ステートが
            // TopCenter以外の最大と最小楽曲Noリストの調整
            if (paramIndex < 0)
            {
                // Example, selecting index 1: TopCenter receives entry 0 and the minimum drops to
                // 0, while Top and TopOffScreen would need -1 and -2 and are hidden.
                if (musicSortIndex >= 0)
                {
                    UIControllerList[i].SetMusicData(MusicDataList[musicSortIndex]);

                    MinimumUseMusicNumber--;
                    PanelObjectList[i].SetActive(true);
                }
                else
                {
                    PanelObjectList[i].SetActive(false);
                    if (PanelPlacementStatusList[i] == PanelPlacement.TopCenter)
                    {
                        // No entry just above the centre means the centre holds the first entry,
                        // so steps toward earlier entries are blocked.
                        IsStopDownScroll = true;
                    }
                }
            }
            else if (paramIndex > 0)
            {
                if (musicSortIndex <= MusicDataList.Count - 1)
                {
                    UIControllerList[i].SetMusicData(MusicDataList[musicSortIndex]);

                    MaximumUseMusicNumber++;
                    PanelObjectList[i].SetActive(true);
                }
                else
                {
                    PanelObjectList[i].SetActive(false);
                    if (PanelPlacementStatusList[i] == PanelPlacement.BottomCenter)
                    {
                        // No entry just below the centre means the centre holds the last entry, so
                        // steps toward later entries are blocked.
                        IsStopUpScroll = true;
                    }
                }
            }
            else
            {
                UIControllerList[i].SetMusicData(MusicDataList[musicSortIndex]);
                CurrentUseMusicNumber = selectMusicIndex;
            }
        }

        // Syncing the previous values makes the next wrap compare against the edges just built.
        PrevMaximumUseMusicNumber = MaximumUseMusicNumber;
        PrevMinimumUseMusicNumber = MinimumUseMusicNumber;
    }


    /// <summary>
    /// ソートリストのFillAmountを変更
    /// </summary>
    internal void ChangeSortFillAmount()
    {
        // Close leads to opening and Open to closing; the Update state rejects calls until the
        // coroutine sets the final state, which happens inside StartCoroutine because the
        // coroutine runs to its first yield before returning.
        if (CurrentPullDownStatus == PullDownStatus.Close)
        {
            CurrentPullDownStatus = PullDownStatus.Update;

            CurrentChangeSortFillAmountValue = 0;
            StartCoroutine(UpdateSortListFillAmount(true));
        }
        else if (CurrentPullDownStatus == PullDownStatus.Open)
        {
            CurrentPullDownStatus = PullDownStatus.Update;

            CurrentChangeSortFillAmountValue = 0;
            StartCoroutine(UpdateSortListFillAmount(false));
        }
    }


    /// <summary>
    /// ソートリストのFillAmountの更新
    /// </summary>
    /// <param name="isOpen"></param>
    /// <returns></returns>
    IEnumerator UpdateSortListFillAmount(bool isOpen)
    {
        if (isOpen)
        {
            CurrentPullDownStatus = PullDownStatus.Open;
        }
        else
        {
            CurrentPullDownStatus = PullDownStatus.Close;
        }

        // The pull-down image's object is shown or hidden at once.
        SortPullDownListImage.gameObject.SetActive(isOpen);

        yield break;
    }

    /// <summary>
    /// ジャケット
    /// </summary>
    private void SetJacketMessage()
    {
        // Sets the jacket sprite from the atlas for the centred entry, then caches its status in
        // MusicStatus for SetBgm and the jacket button.
        JacketImage.sprite = Singleton<AtlasDataManager>.Instance.GetSprite(AtlasDataManager.Category.CDJaket, MusicDataList[CurrentUseMusicNumber].JacketSpriteName);

        MusicStatus = MusicDataList[CurrentUseMusicNumber].Status;
        // Released shows the plain jacket; NeedDownload shows the mask, button and release
        // description without the lock image; every other status shows the mask, button, lock
        // image and not-released text.
        bool isMusicUnlock = MusicStatus == (int)MusicCollection.MusicStatus.Released ? true : false;
        bool isReleaseDescription = MusicStatus == (int)MusicCollection.MusicStatus.NeedDownload ? true : false;
        // isMusicUnlockとisReleaseDescriptionのどちらかがtrueのときのみfalse
        JacketUnlockImage.enabled = !(isMusicUnlock || isReleaseDescription);

        JacketMaskObj.SetActive(!isMusicUnlock);
        JacketButtonObj.SetActive(!isMusicUnlock);
        JacketDescription.SetActive(!isMusicUnlock || isReleaseDescription);
        JacketNotReleaseDescriptionText.SetActive(!isMusicUnlock && !isReleaseDescription);
        JacketReleaseDescriptionText.SetActive(isReleaseDescription);
        foreach (var text in JacketButtonTexts)
        {
            if (text != null)
            {
                text.SetActive(false);
            }
        }
        if (!isMusicUnlock)
        {
            // JacketButtonTexts is indexed by the status value, so its order must follow
            // MusicCollection.MusicStatus; null entries are skipped when hiding.
            JacketButtonTexts[MusicStatus].SetActive(true);
        }

    }

    /// <summary>
    /// ジャケットがタップされたときの処理
    /// </summary>
    public void OnClickJacketButton()
    {
        // Taps are ignored during multi-touch and while any scroll or snap is active.
        if (IsTapBan())
        {
            return;
        }

        MusicCollectionListData currentSelectMusic = MusicDataList[CurrentUseMusicNumber];
        // The item is found as the first whose MusicScoreId equals the ID of the centred song's
        // Normal-difficulty score; itemData stays null when none matches.
        MasterData.MusicScore userMusicScoreData = MusicScoreDatabase.GetMusicIDAndDifficulty(currentSelectMusic.ID, Difficulty.Normal);
        MasterData.Item itemData = null;

        // ユーザーが持ってるアイテムと楽曲IDで検索
        foreach (var item in Database<MasterData.Item>.GetAllList())
        {
            if (item.Value.MusicScoreId() == userMusicScoreData.Id())
            {
                itemData = item.Value;
                break;
            }
        }

        // The action follows MusicStatus as cached by SetJacketMessage; Released has no case, so
        // tapping an unlocked jacket does nothing.
        switch (MusicStatus)
        {
            case (int)MusicCollection.MusicStatus.PremiumVersion:
                {
                    MasterData.MusicAchieve musicAchieveData = null;
                    AchieveContent achieveContent = AchieveContent.None;  // スコアの扱いを決める
                    AchieveRank achieveRank = AchieveRank.None;// スコアの達成度 

                    musicAchieveData = MusicAchieveDatabase.GetDataFromItemID(itemData.Id());
                    var musicScoreData = MusicScoreDatabase.GetDataFromMusicAchieveId(musicAchieveData.Id());

                    if (musicAchieveData != null)
                    {
                        // The item's ID is checked against the achievement's four S, A, B and C
                        // score slots and then its four C3 clear slots, and the first group that
                        // contains it decides whether the condition is a score rank or a clear.
                        if (itemData.Id() == musicAchieveData.ItemIdS11() ||
                            itemData.Id() == musicAchieveData.ItemIdS12() ||
                            itemData.Id() == musicAchieveData.ItemIdS13() ||
                            itemData.Id() == musicAchieveData.ItemIdS14())
                        {
                            achieveContent = AchieveContent.Score;
                            achieveRank = AchieveRank.RankS;
                        }
                        else if (itemData.Id() == musicAchieveData.ItemIdA11() ||
                            itemData.Id() == musicAchieveData.ItemIdA12() ||
                            itemData.Id() == musicAchieveData.ItemIdA13() ||
                            itemData.Id() == musicAchieveData.ItemIdA14())
                        {
                            achieveContent = AchieveContent.Score;
                            achieveRank = AchieveRank.RankA;
                        }
                        else if (itemData.Id() == musicAchieveData.ItemIdB11() ||
                            itemData.Id() == musicAchieveData.ItemIdB12() ||
                            itemData.Id() == musicAchieveData.ItemIdB13() ||
                            itemData.Id() == musicAchieveData.ItemIdB14())
                        {
                            achieveContent = AchieveContent.Score;
                            achieveRank = AchieveRank.RankB;
                        }
                        else if (itemData.Id() == musicAchieveData.ItemIdC11() ||
                            itemData.Id() == musicAchieveData.ItemIdC12() ||
                            itemData.Id() == musicAchieveData.ItemIdC13() ||
                            itemData.Id() == musicAchieveData.ItemIdC14())
                        {
                            achieveContent = AchieveContent.Score;
                            achieveRank = AchieveRank.RankC;
                        }
                        else if (itemData.Id() == musicAchieveData.ItemIdC31() ||
                            itemData.Id() == musicAchieveData.ItemIdC32() ||
                            itemData.Id() == musicAchieveData.ItemIdC33() ||
                            itemData.Id() == musicAchieveData.ItemIdC34())
                        {
                            achieveContent = AchieveContent.Clear;
                            achieveRank = AchieveRank.RankC;
                        }
                        else
                        {
                            Debug.LogError("musicAchieveID:" + musicAchieveData.Id() + "で譜面が取得できない");
                            achieveContent = AchieveContent.None;
                            achieveRank = AchieveRank.None;
                        }
                    }
                    else
                    {
                        Debug.LogError("楽曲アチーブのが見つからなかった");
                    }



                    // ミュージックスコアと楽曲アチーブから譜面コンディションを取得
                    MasterData.MusicScore musicScoreDatabase = null;

                    // Takes the first MusicScore whose MusicAchieveId matches; its song supplies
                    // the title sprite and its difficulty is shown in the dialog.
                    foreach (var musicScore in Database<MasterData.MusicScore>.GetAllList())
                    {
                        if (musicScore.Value.MusicAchieveId() == musicScoreData.MusicAchieveId())
                        {
                            musicScoreDatabase = musicScore.Value;
                            break;
                        }
                    }

                    var musicId = musicScoreDatabase.MusicId();
                    var musicData = Database<MasterData.Music>.Get(musicScoreDatabase.MusicId());
                    var musicDetailData = Database<MasterData.MusicDetail>.Get(musicData.DetailId());

                    // 譜面取得コンディション
                    int condition = 0;

                    // 取得方法
                    if (achieveContent == AchieveContent.Score)
                    {
                        // 取得条件
                        switch (achieveRank)
                        {
                            // Score ranks read the matching Condition*1 value, while a clear reads
                            // ConditionC3 below.
                            case AchieveRank.RankS:
                                condition = musicAchieveData.ConditionS1();
                                break;
                            case AchieveRank.RankA:
                                condition = musicAchieveData.ConditionA1();
                                break;
                            case AchieveRank.RankB:
                                condition = musicAchieveData.ConditionB1();
                                break;
                            case AchieveRank.RankC:
                                condition = musicAchieveData.ConditionC1();
                                break;
                            case AchieveRank.None:
                            default:
                                Debug.LogError("必要な得点が見つからなかった");
                                break;
                        }
                    }
                    else if (achieveContent == AchieveContent.Clear)
                    {
                        // 取得条件
                        condition = musicAchieveData.ConditionC3();
                    }
                    else
                    {
                        Debug.LogError("処理エラー、コンボ数で楽譜取得できない。");
                    }

                    // The flag is raised before the dialog opens and cleared only by its close
                    // callback.
                    IsOpenMusicCollectionDialog = true;

                    MusicCollectionDialogController.StartDialog(
                        musicDetailData.TitleSpriteName(),
                        musicScoreDatabase.Difficulty(),
                        condition,
                        () =>
                        {
                            IsOpenMusicCollectionDialog = false;

                            MusicCollectionDialogController.CloseWindow(null);
                        }, false);

                    break;
                }
            case (int)MusicCollection.MusicStatus.Mission:          // ミッション
                {
                    Debug.Log(itemData.Id());

                    MasterData.Mission SampMission = null;
                    // ユーザーが持ってるアイテムと楽曲IDで検索
                    foreach (var item in Database<MasterData.Mission>.GetAllList())
                    {
                        // The first mission that rewards this item in either item slot supplies
                        // the title and description shown.
                        if (item.Value.ItemId1() == itemData.Id() ||
                            item.Value.ItemId2() == itemData.Id())
                        {
                            SampMission = item.Value;
                            break;
                        }
                    }

                    MissionDescriptionController missionDescription = new MissionDescriptionController();

                    missionDescription.SetDescriptionText(SampMission);

                    IsOpenMusicCollectionDialog = true;

                    // 条件は使わないので0入れておき、条件分岐もしない。
                    MusicCollectionDialogController.StartDialog(
                        missionDescription.Title + "\n\n" + missionDescription.Description,
                        0,
                        0,
                        () =>
                        {
                            IsOpenMusicCollectionDialog = false;

                            MusicCollectionDialogController.CloseWindow(null);
                        }, true);
                    break;
                }
            case (int)MusicCollection.MusicStatus.DownloadLicenses: // DLC購入できる
                // Buyable DLC opens the purchase consent dialog and then the shop, passing the
                // Normal score ID.
                StartCoroutine(ChangeDlcScene(userMusicScoreData.Id()));
                break;
            case (int)MusicCollection.MusicStatus.Rival:            // ライバル               
                {
                    // ゲージショップへ遷移
                    var shopDelivery = new ShopDelivery();
                    // Rival songs go straight to the shop with GP delivery and the Normal score
                    // ID.
                    shopDelivery.DeliveryType = ShopDelivery.Type.GP;
                    shopDelivery.MusicScoreId = userMusicScoreData.Id();

                    ChangeScene(GameSceneName.Shop, shopDelivery);
                    break;
                }
            case (int)MusicCollection.MusicStatus.NeedDownload:     // ダウンロードが必要
                // Owned DLC without its audio offers the download for the song ID.
                StartCoroutine(ShowDownloadWindow(currentSelectMusic.ID));
                break;
        }
    }

    /// <summary>
    ///    ダウンロード可否ダイアログを表示
    /// </summary>
    /// <param name="musicId">BGMをダウンロードする楽曲ID</param>
    /// <returns></returns>
    private IEnumerator ShowDownloadWindow(int musicId)
    {
        // Both buttons clear IsOpenDownloadDialog and close the dialog, and only confirm sets
        // isDownloadStart; the coroutine polls the flag each frame, so it resumes the frame after
        // either button.
        bool isDownloadStart = false;
        IsOpenDownloadDialog = true;
        DialogController dialog = null;

        // ダイアログ表示
        dialog = DialogController.StartDialog(TextDatabase.Get("DLC_DIALOG_DOWNLOAD_MUSIC"),
            () =>
            {
                isDownloadStart = true;
                IsOpenDownloadDialog = false;
                dialog.CloseDialog(null);
            },
            () =>
            {
                IsOpenDownloadDialog = false;
                dialog.CloseDialog(null);
            });

        // ダイアログが開いている間処理待ち
        while (IsOpenDownloadDialog)
        {
            yield return null;
        }

        // ダウンロードが開始されていればBGMデータをインストールする
        if (isDownloadStart)
        {
            // The loading indicator brackets the install, which is polled each frame until
            // SoundManager reports it finished.
            Singleton<Loading>.Instance.Begin();
            // BGMデータをダウンロードする
            Singleton<SoundManager>.Instance.EntryIndividualInstallFile(musicId);
            Singleton<SoundManager>.Instance.StartIndividualInstall();

            while (!Singleton<SoundManager>.Instance.IsIndividualInstallFinished())
            {
                yield return null;
            }

            Singleton<Loading>.Instance.End();

            // BGMデータのインストールに成功
            if (Singleton<SoundManager>.Instance.IsInstallSucceeded())
            {
                // IsWaitPlayBgm is set first because SetBgm, called from UpdateMusicData for the
                // same centred ID, only starts the preview of an unchanged entry while that flag
                // is true.
                IsWaitPlayBgm = true;
                UpdateMusicData(musicId, (int)MusicCollection.MusicStatus.Released);
            }
            else
            {
                // インストールに失敗
                string text = "DLC_DIALOG_DOWNLOAD_FAILED_MUSIC_SIMPLE";
                // The message key switches to the file variant when the write step failed; the
                // flag stays raised until the failure dialog's button closes it.
                IsOpenDownloadFaildDialog = true;

                // インストールするデータの書き込みに失敗した場合
                if (!Singleton<SoundManager>.Instance.IsInstallSucceededWrite())
                {
                    text = "DLC_DIALOG_DOWNLOAD_FAILED_MUSIC_FILE_SIMPLE";
                }

                // ダウンロードが失敗したダイアログを表示
                dialog = DialogController.StartDialog(TextDatabase.Get(text),
                    () =>
                    {
                        IsOpenDownloadFaildDialog = false;
                        dialog.CloseDialog(null);
                    }, true, false);
            }
        }
    }   /// ShowDownloadWindow()

    /// <summary>
    ///    UserDataとUserSaveDataを更新する
    /// </summary>
    /// <param name="musicId">BGMをダウンロードする楽曲ID</param>
    /// <param name="musicStatus">楽曲のステータス</param>
    private void UpdateMusicData(int musicId, int musicStatus)
    {
        // The release counter is increased and saved before the user music record is built, so the
        // record carries the new index.
        int releaseIndex = Singleton<UserDataManager>.Instance.GetCurrentMusicReleaseIndex() + 1;
        Singleton<UserDataManager>.Instance.SetCurrentMusicReleaseIndex(releaseIndex);
        UserSaveData.Set(UserSaveData.SaveNumber.CurrentMusicReleaseIndex, releaseIndex, GameDataManager.SaveType.Number1);

        UserMusicData userMusicData = new UserMusicData();
        userMusicData.music_id = musicId;
        userMusicData.music_status = musicStatus;
        userMusicData.release_index = releaseIndex;
        Singleton<UserDataManager>.Instance.UpdateUserMusicData(userMusicData);
        UserSaveData.Set(UserSaveData.SaveNumber.UserMusicDataList, Singleton<UserDataManager>.Instance.GetUserMusicDataList());

        // Writes both saved values to storage with a single save.
        UserSaveData.Save();

        MusicStatus = musicStatus;
        // The in-memory entries are updated as well, and CreatedAt takes the release index, so the
        // date sort places the song by that counter from now on.
        foreach (MusicCollectionListData music in MusicDataList)
        {
            if (music.ID == musicId)
            {
                music.Status = musicStatus;
                music.CreatedAt = releaseIndex;
            }
        }

        // Jacket before BGM, so SetBgm sees the updated MusicStatus.
        SetJacketMessage();
        SetBgm();
    }   /// UpdateMusicData()

    /// <summary>
    /// シーン遷移
    /// </summary>
    /// <param name="sceneName">シーン名</param>
    /// <param name="sendDeliveryData">送信データ</param>
    private void ChangeScene(GameSceneName sceneName, SceneDeliveryData sendDeliveryData)
    {
        // Ignored while a scene load is in progress; otherwise the menu-change flag and previous
        // menu scene are carried over from the current delivery data, and the current scene is
        // recorded as the previous one.
        if (!Singleton<GameSceneManager>.Instance.IsLoading())
        {
            //リモートだけどLobbyとMenuの区切りなら、前の区切りから来た場所を教える
            sendDeliveryData.IsMenuSceneChange = Singleton<GameSceneManager>.Instance.DeliveryData.IsMenuSceneChange;
            sendDeliveryData.PrevSceneNameForMenu = Singleton<GameSceneManager>.Instance.DeliveryData.PrevSceneNameForMenu;
            sendDeliveryData.PrevSceneName = Singleton<GameSceneManager>.Instance.CurrentSceneName;
            Singleton<GameSceneManager>.Instance.ChangeScene(sceneName, sendDeliveryData,false,true,true,false,false);
        }
    }

    /// <summary>
    /// DLC楽曲リストを作成
    /// </summary>
    void CreateDLCMusicList()
    {
        // Gathers purchases flagged both as DLC and as purchased.
        List<UserPurchase> upl = Singleton<UserDataManager>.Instance.GetUserPurchaseList();
        List<UserPurchase> dlcUserPurchases = new List<UserPurchase>();
        for (int i = 0; i < upl.Count; i++)
        {
            if ((upl[i].IsDLC) && (upl[i].IsPurchased))
            {
                dlcUserPurchases.Add(upl[i]);
            }
        }
        for (int i = 0; i < dlcUserPurchases.Count; i++)
        {
            MasterData.RealMoneyShop rms = RealMoneyShopDatabase.GetDataFromID(dlcUserPurchases[i].id - 1000);

            // Only shop rows in the DLC music score category contribute songs; other DLC purchases
            // add nothing.
            if (rms.Category() == (int)MusicScoreDatabase.MusicScoreCategory.Dlc)
            {
                int startID = rms.StartId();
                int endID = rms.EndId();
                List<MasterData.MusicScore> mList = new List<MasterData.MusicScore>();
                // StartId to EndId, inclusive, are sort numbers of music score shop rows on the
                // same platform; each row yields three scores through ItemId1 to ItemId3, so two
                // rows give six scores.
                for (int j = startID; j <= endID; j++)
                {
                    MasterData.RealMoneyShop rm = RealMoneyShopDatabase.GetDataFromSortNum(rms.PlatformId(), j, (int)RealMoneyShopCategory.MusicScore);
                    mList.Add(MusicScoreDatabase.GetDataFromID(rm.ItemId1()));
                    mList.Add(MusicScoreDatabase.GetDataFromID(rm.ItemId2()));
                    mList.Add(MusicScoreDatabase.GetDataFromID(rm.ItemId3()));
                }
                List<int> buyMusicIDs = new List<int>();
                // Scores are reduced to distinct music IDs, since several scores of one song share
                // an ID.
                for (int j = 0; j < mList.Count; j++)
                {
                    int musicID = mList[j].MusicId();
                    if (!buyMusicIDs.Contains(musicID))
                    {
                        buyMusicIDs.Add(musicID);
                    }
                }
                for (int j = 0; j < buyMusicIDs.Count; j++)
                {
                    // The installed state is read now, and LoadList uses it to pick Released or
                    // NeedDownload.
                    DLCMusicList.Add(new DLCMusicData(buyMusicIDs[j], Singleton<SoundManager>.Instance.IsInstalled(buyMusicIDs[j])));
                }
            }
        }
    }

    /// <summary>
    /// Loads and instantiates the consent dialog prefab from Resources, opens it, and waits until
    /// its callback clears isLoop; the change to the DLC shop with the given score ID follows.
    /// </summary>
    private IEnumerator ChangeDlcScene(int musicScoreId)
    {
        // ダイアログが表示されているフラグを立てる
        bool isLoop = true;
        IsOpenDLCDialog = true;

        // DLC購入確認ダイアログ用
        GameObject prefabResources = (GameObject)Resources.Load(PurchaseConsentDialogPrefabPath);
        GameObject dialogRootObject = GameObject.Instantiate(prefabResources) as GameObject;

        // マネーの変化
        PurchaseConsentDialogController controller = dialogRootObject.GetComponent<PurchaseConsentDialogController>();

        // ダイアログを開く
        controller.StartCoroutine(controller.Dialog.Open(false));

        // 同意ダイアログの初期化
        controller.Init(TextDatabase.Get("PURCHASE_DIALOG_CONCENT"),
            () =>
            {
                // The callback only ends the wait; the shop transition runs afterwards in this
                // coroutine.
                isLoop = false;
            });


        // 待ち
        while (isLoop)
        {
            yield return null;
        }

        // ゲージリストへ
        IsOpenDLCDialog = false;

        var sendDLCDeliveryData = new ShopDelivery();
        sendDLCDeliveryData.DeliveryType = ShopDelivery.Type.DLC;
        sendDLCDeliveryData.MusicScoreId = musicScoreId;
        ChangeScene(GameSceneName.Shop, sendDLCDeliveryData);
    }


    /// <summary>
    /// リストをタップできるのか
    /// </summary>
    /// <returns></returns>
    internal bool IsTapBan()
    {
        // マルチタッチならば処理しない
        bool disableTouch = Input.touchCount > 1;
        // IsActiveScroll stays true through flicks and the snap until EndScroll finishes, so
        // jacket taps wait until the list has settled.
        if (disableTouch)
        {
            return true;
        }

        // 現在スクロール状態なのか
        if (IsActiveScroll)
        {
            return true;
        }

        return false;
    }


    /// <summary>
    /// 強制的に楽曲のスクロールを行う
    /// </summary>
    /// <param name="id"></param>
    internal void ForcedScrollFromMusicID(int id)
    {
        // 自分の楽曲IDのインデックスを取得する
        int selectIndex = -1;
        // If the ID occurs more than once the last index is used; no match leaves the list
        // untouched.
        for (int i = 0; i < MusicDataList.Count; i++)
        {
            if (id == MusicDataList[i].ID)
            {
                selectIndex = i;
            }
        }

        // 見つからなければ以下処理しない
        if (selectIndex == -1) { return; }

        // 強制スクロールはフリック
        CurrentScrollStatus = ScrollStatus.UpFlick;        // スクロールの状態変更
        // Starts an UpFlick directly, so Update moves it through PanelMoveFlick without a touch:
        // for index 5 the target is -420, covered as -210 per frame, and 420 / 83.6 is about 5.02,
        // so five steps are taken and the small remainder is snapped away.
        IsActiveScroll = true;

        // インデックスに対して移動距離を計算
        ScrollPosYDistance = -ForcedScrollItemThreshold * selectIndex;
    }
}
