/*
 * Runs the music detail dialog. StartDialog instantiates the prefab, starts its open animation and
 * stores a static close callback. Init then reads the music's three charts, their achievement
 * records and the user's saved results into one MusicDetailListData per difficulty, and passes the
 * selected one to MusicDetailUIController; OnSetDifficulty later switches among those cached
 * entries. The score, combo and clear-count handlers open a reward dialog for a chosen rank tier,
 * picking its layout from the reward item's category and how many extra rewards it has. The
 * preview handler sends a begin-live request and, on success, changes scene to LiveRhythm with a
 * preview LiveDelivery. IsOpenDialog and IsStartPreview are the shared state that IsTapBan checks
 * to refuse taps in the close, reward and preview handlers and for the back key in Update.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Must sit on the root of the MusicDetailCanvas prefab, because StartDialog gets it with
/// GetComponent on the instantiated root. The serialized UI controller, DialogBase, camera canvas
/// and close button must therefore be assigned on that prefab.
/// </summary>
public class MusicDetailController : MonoBehaviour
{
    /// <summary>
    /// Ordered from lowest to highest tier; Max is the count, used as array length and loop bound.
    /// </summary>
    /// <summary>
    /// ダイアログの呼び出し元（Init の status）
    /// </summary>
    public enum DialogType
    {
        /// <summary>
        /// This is the only declared value. Init takes status as a plain int and passes it through
        /// to the UI, so a value such as 2 is accepted without a matching member.
        /// </summary>
        MusicSelect = 1,    // 難易度画面からのダイアログ
    }

    public enum Rank
    {
        C,
        B,
        A,
        S,
        Max,
    }

    [SerializeField] MusicDetailUIController UIController;
    /// <summary>
    /// Index 0 to 2 into MusicLevels, MusicDetailList and IsEnableDifficulty. RunBeginLive also
    /// casts the same value to Difficulty, so the index order must agree with that enum.
    /// </summary>
    int CurrentDifficulty;
    int CurrentMusicId;
    /// <summary>
    /// Chart level per difficulty index, Easy at 0 through Hard at 2, written by LoadUserData.
    /// </summary>
    int[] MusicLevels = new int[3];
    /// <summary>
    /// Per-difficulty achievement and result data. LoadUserData appends to it in Easy, Normal, Hard
    /// order, and the handlers read it with CurrentDifficulty.
    /// </summary>
    List<MusicDetailListData> MusicDetailList = new List<MusicDetailListData>();
    YoukaiAttribute MusicAttribute;
    /// <summary>
    /// Passed whole to the UI. SetRecommendationInst writes slot 0.
    /// </summary>
    InstrumentCategory[] MusicRecommendationInstIdList = new InstrumentCategory[3];
    [SerializeField] DialogBase Dialog;
    /// <summary>
    /// Non-null only when the scene's delivery data is a LiveResultDelivery. Init uses that to
    /// treat the dialog as opened from a result screen.
    /// </summary>
    private LiveResultDelivery ReceiveDeliveryData;
    [SerializeField] Canvas CameraCanvas;
    /// <summary>
    /// Set at the start of a close, a reward dialog or a preview, and cleared by a reward dialog's
    /// close callback. While it is true, IsTapBan refuses further taps.
    /// </summary>
    bool IsOpenDialog;
    /// <summary>
    /// Copied from MusicSelectController.RhythmStageID when the begin-live request is built, and
    /// reused for the LiveDelivery.
    /// </summary>
    int CurrentStageID;
    /// <summary>
    /// UserYoukais through DropItemIDs are filled from the begin-live response in RunBeginLive and
    /// copied into the LiveDelivery by CoOnPreviewPlay. They are null until a request succeeds.
    /// </summary>
    List<UserYoukai> UserYoukais;
    List<int> AudienceYoukaiIds;
    List<int> AudienceYoukaiLevels;
    List<int> DropItemIDs;
    string TransactionID = string.Empty;
    /// <summary>
    /// Set at the start of RunBeginLive and cleared only when that request fails. While it is true,
    /// IsTapBan blocks every tap and the back key.
    /// </summary>
    bool IsStartPreview;
    static readonly string PrefabResourcesName = "Prefabs/MusicDetail/MusicDetailCanvas";
    /// <summary>
    /// Static, so it belongs to the class rather than the dialog instance, and each StartDialog
    /// call replaces it. The no-op default lets OnCloseDialog invoke it without a null check.
    /// </summary>
    static Action CallbackOnClickClose = () => { };
    [SerializeField] Button CloseButton;
    /// <summary>
    /// All false until Init supplies an array. LoadUserData assigns the caller's array by
    /// reference, so it is shared rather than copied, and it needs at least three entries.
    /// </summary>
    bool[] IsEnableDifficulty = new bool[3];

    /// <summary>
    /// Loads and instantiates the prefab, then starts the DialogBase open coroutine on the new
    /// instance before storing the callback. The returned controller is still empty; the caller
    /// must call Init to fill it.
    /// </summary>
    public static MusicDetailController StartDialog(Action callbackOnClickClose)
    {
        var cloneBase = Resources.Load(PrefabResourcesName) as GameObject;
        var clone = Instantiate(cloneBase);
        var MusicDetailDialog = clone.GetComponent<MusicDetailController>();
        MusicDetailDialog.StartCoroutine(MusicDetailDialog.Dialog.Open());
        CallbackOnClickClose = callbackOnClickClose;
        return MusicDetailDialog;
    }

    /// <summary>
    /// Sets IsOpenDialog so taps are refused during the close animation. Once DialogBase.Close
    /// finishes, it invokes the stored callback and destroys the whole prefab instance.
    /// </summary>
    public void OnCloseDialog()
    {
        if (IsTapBan()) return;

        IsOpenDialog = true;
        StartCoroutine(Dialog.Close(() =>
        {
            CallbackOnClickClose();
            Destroy(gameObject);
        }));
    }

    /// <summary>
    /// 外部からの楽曲詳細初期処置
    /// </summary>
    /// <param name="musicID">楽曲ID</param>
    /// <param name="status">1:難易度画面からのダイアログ  2:コラボイベント等からの楽曲選択</param>
    /// <param name="isEnableDifficulties">有効とする難易度</param>
    internal void Init(int musicID, int difficulty, int status = 1, bool isMusicSelect = false, bool[] isEnableDifficulties = null)
    {
        // Points the canvas at the main camera before any content is built. When result-screen
        // delivery data exists, isMusicSelect and isEnableDifficulties are ignored and true is
        // passed as the from-result flag, which leaves IsEnableDifficulty at its all-false
        // default.
        CameraCanvas.worldCamera = Camera.main;
        GetDeliveryData();
        // リザルト画面からのデリバリーデータがあるとき
        if (ReceiveDeliveryData != null)
        {
            LoadUserData(musicID, difficulty, status, true);
        }
        else
        {
            LoadUserData(musicID, difficulty, status, isMusicSelect, isEnableDifficulties);
        }
    }

    /// <summary>
    /// 指定楽曲のDBデータ読み出し設定
    /// 楽曲のデータ更新時にも使用
    /// </summary>
    /// <param name="musicID">楽曲ID</param>
    /// <param name="difficulty">難易度</param>
    /// <param name="status">アウトゲーム側での処理 1なら楽曲選択開始 2なら楽曲選択終了</param>
    /// <param name="isResultOrSelect">リザルトから来たか選択から来たか</param>
    /// <param name="isEnableDifficulty">選択可能な楽曲難易度配列</param>
    private void LoadUserData(int musicID, int difficulty, int status, bool isResultOrSelect = false, bool[] isEnableDifficulty = null)
    {
        // Recorded first because the final UI call indexes MusicLevels, MusicDetailList and
        // IsEnableDifficulty with CurrentDifficulty; a difficulty outside 0 to 2 throws there.
        CurrentMusicId = musicID;
        CurrentDifficulty = difficulty;

        // 選択可能な難易度があるとき
        if (isEnableDifficulty != null)
        {
            IsEnableDifficulty = isEnableDifficulty;
        }
        // DBデータの取得
        var music = Database<MasterData.Music>.Get(musicID);
        // Each of the three charts is dereferenced below for its achievement ID, level and chart
        // ID, so all three must exist for musicID.
        var musicScoreEasy = MusicScoreDatabase.GetMusicIDAndDifficulty(music.Id(), Difficulty.Easy);
        var musicScoreNormal = MusicScoreDatabase.GetMusicIDAndDifficulty(music.Id(), Difficulty.Normal);
        var musicScoreHard = MusicScoreDatabase.GetMusicIDAndDifficulty(music.Id(), Difficulty.Hard);

        var musicEasyAfchieve = Database<MasterData.MusicAchieve>.Get(musicScoreEasy.MusicAchieveId());
        var musicNormalAfchieve = Database<MasterData.MusicAchieve>.Get(musicScoreNormal.MusicAchieveId());
        var musicHardAfchieve = Database<MasterData.MusicAchieve>.Get(musicScoreHard.MusicAchieveId());

        // 楽曲難易度情報の格納
        MusicLevels[0] = musicScoreEasy.Level();
        MusicLevels[1] = musicScoreNormal.Level();
        MusicLevels[2] = musicScoreHard.Level();

        // 楽曲情報の取得
        var detail = Database<MasterData.MusicDetail>.Get(music.DetailId());
        // Only 1 to 3 is accepted and cast to YoukaiAttribute. For example, 0 or 4 logs an error
        // naming the detail ID and falls back to Lovery, so the dialog still opens.
        if (detail.SongAttribute() >= 1 && detail.SongAttribute() < 4)
        {
            MusicAttribute = (YoukaiAttribute)detail.SongAttribute();
        }
        else
        {
            Debug.LogError("music_details.csvで、ID:" + music.DetailId() + "の属性入力ミスしています");
            MusicAttribute = YoukaiAttribute.Lovery;
        }

        // おすすめの楽器情報を格納
        SetRecommendationInst(detail);

        var masterDetail = Database<MasterData.MusicDetail>.Get(music.DetailId());

        //難易度別に情報を取得
        var achievementIDList = new int[] { musicScoreEasy.MusicAchieveId(), musicScoreNormal.MusicAchieveId(), musicScoreHard.MusicAchieveId() };

        // Chart IDs in Easy, Normal, Hard order. The loop looks up the user's saved result for
        // each one.
        var musicScoreIdList = new[] {
            musicScoreEasy.Id(),
            musicScoreNormal.Id(),
            musicScoreHard.Id()
        };

        //ユーザーデータを元に出す情報を取得
        for (int i = 0; i < 3; ++i)
        {
            // A null result means no saved result for that chart. The entry is then built with
            // zero score, combo and clear count, so it reaches only tiers whose threshold is 0.
            var userResult = Singleton<UserDataManager>.Instance.GetUserMusicResult(musicScoreIdList[i]);
            var data = new MusicDetailListData();
            if (userResult != null)
            {
                data.Init(
                      userResult.high_score
                    , userResult.max_combo
                    , userResult.clear_times
                    , achievementIDList[i]
                );
            }
            else
            {
                data.Init(0, 0, 0, achievementIDList[i]);
            }
            // Appended in loop order, so one call adds three entries: Easy, Normal, Hard.
            MusicDetailList.Add(data);
        }

        //UIに新しい情報を適用させる
        UIController.Init(
              masterDetail.TitleSpriteName()               //サムネイル
            , masterDetail.SingerName()                    //歌手
            , masterDetail.LyristName()                    //作詞
            , masterDetail.ComposerName()                  //作曲
            , CurrentDifficulty                            //現在選択中の難易度
            , MusicLevels[CurrentDifficulty]               //現在の難易度星
            , MusicAttribute                               //属性のindex番号
            , MusicRecommendationInstIdList                //推奨楽器のindex番号配列
            , MusicDetailList[CurrentDifficulty]           //ランキングの説明
            , status                                       //外部から見た何の処理か
            , isResultOrSelect                             //リザルトから来たか選択から来たか
            , IsEnableDifficulty[CurrentDifficulty]        //選択可能か
        );
    }

    /// <summary>
    /// ボタンで難易度が変更された時
    /// </summary>
    public void OnSetDifficulty(int difficulty)
    {
        // Guards only against multi-touch, not IsTapBan, so a difficulty change is accepted even
        // while IsOpenDialog or IsStartPreview is set.
        bool IsMultiTouch = Input.touchCount > 1;
        if (IsMultiTouch) return;
        // There is no range check; difficulty is used directly as an index, so the button wiring
        // must pass 0, 1 or 2.
        CurrentDifficulty = difficulty;

        // Reuses the data cached by LoadUserData, so switching difficulty does no database access.
        UIController.ChangeUI(
            CurrentDifficulty,
            MusicLevels[CurrentDifficulty],
            MusicDetailList[CurrentDifficulty],
            IsEnableDifficulty[CurrentDifficulty]);
    }

    /// <summary>
    /// 推奨楽器の情報を取得
    /// </summary>
    /// <param name="musicDetail"></param>
    public void SetRecommendationInst(MasterData.MusicDetail musicDetail)
    {
        // Only the first recommendation field is read. Values 1 to 7 are cast to
        // InstrumentCategory; anything else, such as 0 or 8, becomes None.
        if (musicDetail.RecommendationInstId1() > 0 && musicDetail.RecommendationInstId1() < 8)
        {
            MusicRecommendationInstIdList[0] = (InstrumentCategory)musicDetail.RecommendationInstId1();
        }
        else
        {
            MusicRecommendationInstIdList[0] = InstrumentCategory.None;
        }
    }

    /// <summary>
    /// デリバリーデータ取得
    /// </summary>
    private void GetDeliveryData()
    {
        // The as cast yields null for any other delivery type and for no delivery data. Init
        // treats either case as not coming from a result screen.
        ReceiveDeliveryData = Singleton<GameSceneManager>.Instance.DeliveryData as LiveResultDelivery;
    }

    #region ダイアログ処理

    /// <summary>
    /// Rank 0 to 3 selects tier C, B, A or S. The tier's threshold, main reward ID and summed count
    /// come from the current MusicDetailListData, and the extra reward IDs in slots 12 to 14 come
    /// from the achievement master, kept only when positive. Any other rank leaves all three values
    /// at 0, so the item lookup below uses ID 0.
    /// </summary>
    public void OnClickScore(int rank)
    {
        if (IsTapBan()) return;

        // Set before any dialog is built so repeated taps are refused. Each path below either
        // leaves the reset to a dialog close callback or clears the flag directly.
        IsOpenDialog = true;
        int rankCount = 0;
        int rankItemID = 0;
        int rankItemCount = 0;

        var achieveMaster = Database<MasterData.MusicAchieve>.Get(MusicDetailList[CurrentDifficulty].AchievementID);
        var additionalIDList = new List<int>();

        switch (rank)
        {
            case 0:
                rankCount = MusicDetailList[CurrentDifficulty].RankCounterList[(int)AchieveContent.Score][(int)Rank.C];
                rankItemID = MusicDetailList[CurrentDifficulty].ItemIDList[(int)AchieveContent.Score][(int)Rank.C];
                rankItemCount = MusicDetailList[CurrentDifficulty].ItemCountList[(int)AchieveContent.Score][(int)Rank.C];

                if (achieveMaster.ItemIdC12() > 0)
                    additionalIDList.Add(achieveMaster.ItemIdC12());
                if (achieveMaster.ItemIdC13() > 0)
                    additionalIDList.Add(achieveMaster.ItemIdC13());
                if (achieveMaster.ItemIdC14() > 0)
                    additionalIDList.Add(achieveMaster.ItemIdC14());
                break;
            case 1:
                rankCount = MusicDetailList[CurrentDifficulty].RankCounterList[(int)AchieveContent.Score][(int)Rank.B];
                rankItemID = MusicDetailList[CurrentDifficulty].ItemIDList[(int)AchieveContent.Score][(int)Rank.B];
                rankItemCount = MusicDetailList[CurrentDifficulty].ItemCountList[(int)AchieveContent.Score][(int)Rank.B];

                if (achieveMaster.ItemIdB12() > 0)
                    additionalIDList.Add(achieveMaster.ItemIdB12());
                if (achieveMaster.ItemIdB13() > 0)
                    additionalIDList.Add(achieveMaster.ItemIdB13());
                if (achieveMaster.ItemIdB14() > 0)
                    additionalIDList.Add(achieveMaster.ItemIdB14());
                break;
            case 2:
                rankCount = MusicDetailList[CurrentDifficulty].RankCounterList[(int)AchieveContent.Score][(int)Rank.A];
                rankItemID = MusicDetailList[CurrentDifficulty].ItemIDList[(int)AchieveContent.Score][(int)Rank.A];
                rankItemCount = MusicDetailList[CurrentDifficulty].ItemCountList[(int)AchieveContent.Score][(int)Rank.A];

                if (achieveMaster.ItemIdA12() > 0)
                    additionalIDList.Add(achieveMaster.ItemIdA12());
                if (achieveMaster.ItemIdA13() > 0)
                    additionalIDList.Add(achieveMaster.ItemIdA13());
                if (achieveMaster.ItemIdA14() > 0)
                    additionalIDList.Add(achieveMaster.ItemIdA14());
                break;
            case 3:
                rankCount = MusicDetailList[CurrentDifficulty].RankCounterList[(int)AchieveContent.Score][(int)Rank.S];
                rankItemID = MusicDetailList[CurrentDifficulty].ItemIDList[(int)AchieveContent.Score][(int)Rank.S];
                rankItemCount = MusicDetailList[CurrentDifficulty].ItemCountList[(int)AchieveContent.Score][(int)Rank.S];

                if (achieveMaster.ItemIdS12() > 0)
                    additionalIDList.Add(achieveMaster.ItemIdS12());
                if (achieveMaster.ItemIdS13() > 0)
                    additionalIDList.Add(achieveMaster.ItemIdS13());
                if (achieveMaster.ItemIdS14() > 0)
                    additionalIDList.Add(achieveMaster.ItemIdS14());
                break;
            default:
                break;
        }

        // The reward's category decides what opens. System or Consumable shows a single item,
        // MusicScore shows score rewards, and any other category opens nothing.
        var itemCategory =  Database<MasterData.Item>.Get(rankItemID).Category();
        var isMultipleItem = itemCategory == (int)ItemCategory.MusicScore;

        DialogController dialog = null;

        // スコア以外なら商品１個だけ表示
        if (Database<MasterData.Item>.Get(rankItemID).Category() == (int)ItemCategory.System
            || Database<MasterData.Item>.Get(rankItemID).Category() == (int)ItemCategory.Consumable)
        {
            // The close callback captures dialog, which is assigned from this call's return value.
            // It closes the child dialog first and clears IsOpenDialog only after that close
            // completes.
            dialog = DialogController.StartMusicDetailRankInfoDialog(DialogController.MusicDetailRankInfo.Item, 0, rankCount,
            rankItemID, rankItemCount, () =>
            {
                dialog.CloseDialog(() => { IsOpenDialog = false; });
            }, null);
        }
        else
        {
            // The main reward goes first, so the list holds it plus up to three extras.
            additionalIDList.Insert(0, rankItemID);

            // スコア系なら
            if (isMultipleItem)
            {
                // 追加報酬が1個以下ならスコアを起動
                if (additionalIDList.Count < 3)
                {
                    // With the main reward at the front, Count < 3 means at most one extra. For
                    // example, C12 set with C13 and C14 at zero gives [main, C12], Count 2, and
                    // this single-score layout; two or three extras give Count 3 or 4 and the
                    // multiple layout.
                    dialog = DialogController.StartMusicDetailRankInfoDialog(DialogController.MusicDetailRankInfo.MusicScore, 0, rankCount,
                    rankItemID, rankItemCount, () =>
                    {
                        dialog.CloseDialog(() => { IsOpenDialog = false; });
                    }, additionalIDList);
                }
                else
                {
                    // 追加報酬が2個以上ならMultipleを起動
                    dialog = DialogController.StartMusicDetailRankInfoDialog(DialogController.MusicDetailRankInfo.MultipleMusicScore, 0, rankCount,
                    rankItemID, rankItemCount, () =>
                    {
                        dialog.CloseDialog(() => { IsOpenDialog = false; });
                    }, additionalIDList);
                }
            }
            else
            {
                // No dialog opens for this category, so the flag is cleared here; otherwise every
                // later tap would be refused.
                IsOpenDialog = false;
            }
        }
    }

    /// <summary>
    /// Same flow as OnClickScore but for combo tiers, with no extra reward slots. System and
    /// Consumable rewards show one item, and MusicScore rewards always use the multiple layout with
    /// a one-element list holding the tier's item.
    /// </summary>
    public void OnClickCombe(int rank)
    {
        if (IsTapBan()) return;

        IsOpenDialog = true;
        
        int rankCount = 0;
        int rankItemID = 0;
        int rankItemCount = 0;

        switch (rank)
        {
            case 0:
                rankCount = MusicDetailList[CurrentDifficulty].RankCounterList[(int)AchieveContent.Combo][(int)Rank.C];
                rankItemID = MusicDetailList[CurrentDifficulty].ItemIDList[(int)AchieveContent.Combo][(int)Rank.C];
                rankItemCount = MusicDetailList[CurrentDifficulty].ItemCountList[(int)AchieveContent.Combo][(int)Rank.C];
                break;
            case 1:
                rankCount = MusicDetailList[CurrentDifficulty].RankCounterList[(int)AchieveContent.Combo][(int)Rank.B];
                rankItemID = MusicDetailList[CurrentDifficulty].ItemIDList[(int)AchieveContent.Combo][(int)Rank.B];
                rankItemCount = MusicDetailList[CurrentDifficulty].ItemCountList[(int)AchieveContent.Combo][(int)Rank.B];
                break;
            case 2:
                rankCount = MusicDetailList[CurrentDifficulty].RankCounterList[(int)AchieveContent.Combo][(int)Rank.A];
                rankItemID = MusicDetailList[CurrentDifficulty].ItemIDList[(int)AchieveContent.Combo][(int)Rank.A];
                rankItemCount = MusicDetailList[CurrentDifficulty].ItemCountList[(int)AchieveContent.Combo][(int)Rank.A];
                break;
            case 3:
                rankCount = MusicDetailList[CurrentDifficulty].RankCounterList[(int)AchieveContent.Combo][(int)Rank.S];
                rankItemID = MusicDetailList[CurrentDifficulty].ItemIDList[(int)AchieveContent.Combo][(int)Rank.S];
                rankItemCount = MusicDetailList[CurrentDifficulty].ItemCountList[(int)AchieveContent.Combo][(int)Rank.S];
                break;
            default:
                break;
        }

        var itemCategory = Database<MasterData.Item>.Get(rankItemID).Category();
        var isMultipleItem = itemCategory == (int)ItemCategory.MusicScore;

        DialogController dialog = null;

        if (Database<MasterData.Item>.Get(rankItemID).Category() == (int)ItemCategory.System
            || Database<MasterData.Item>.Get(rankItemID).Category() == (int)ItemCategory.Consumable)
        {
            dialog = DialogController.StartMusicDetailRankInfoDialog(DialogController.MusicDetailRankInfo.Item, 1, rankCount,
           rankItemID, rankItemCount, () =>
           {
               dialog.CloseDialog(() => { IsOpenDialog = false; });
           }, null);
        }
        else
        {
            // With no dialog opened, IsOpenDialog is reset so later taps are accepted.
            if (isMultipleItem)
            {
                dialog = DialogController.StartMusicDetailRankInfoDialog(DialogController.MusicDetailRankInfo.MultipleMusicScore, 1, rankCount,
                    rankItemID, rankItemCount, () =>
                    {
                        dialog.CloseDialog(() => { IsOpenDialog = false; });
                    }, new List<int>() { rankItemID });
            }
            else
            {
                IsOpenDialog = false;
            }
        }
    }

    /// <summary>
    /// Same flow as OnClickScore but for clear-count tiers. Only tier C gathers extras (C32 to
    /// C34), and it keeps any that are nonzero rather than only positive ones.
    /// </summary>
    public void OnClickClearCount(int rank)
    {
        if (IsTapBan()) return;

        IsOpenDialog = true;

        int rankCount = 0;
        int rankItemID = 0;
        int rankItemCount = 0;
        var additionalIDList = new List<int>();

        switch (rank)
        {
            case 0:
                rankCount = MusicDetailList[CurrentDifficulty].RankCounterList[(int)AchieveContent.Clear][(int)Rank.C];
                rankItemID = MusicDetailList[CurrentDifficulty].ItemIDList[(int)AchieveContent.Clear][(int)Rank.C];
                rankItemCount = MusicDetailList[CurrentDifficulty].ItemCountList[(int)AchieveContent.Clear][(int)Rank.C];
                // Fetched only inside tier C, the only tier here that reads extra reward slots.
                var achieveMaster = Database<MasterData.MusicAchieve>.Get(MusicDetailList[CurrentDifficulty].AchievementID);
                if (achieveMaster.ItemIdC32() != 0)
                    additionalIDList.Add(achieveMaster.ItemIdC32());
                if (achieveMaster.ItemIdC33() != 0)
                    additionalIDList.Add(achieveMaster.ItemIdC33());
                if (achieveMaster.ItemIdC34() != 0)
                    additionalIDList.Add(achieveMaster.ItemIdC34());
                break;
            case 1:
                rankCount = MusicDetailList[CurrentDifficulty].RankCounterList[(int)AchieveContent.Clear][(int)Rank.B];
                rankItemID = MusicDetailList[CurrentDifficulty].ItemIDList[(int)AchieveContent.Clear][(int)Rank.B];
                rankItemCount = MusicDetailList[CurrentDifficulty].ItemCountList[(int)AchieveContent.Clear][(int)Rank.B];
                break;
            case 2:
                rankCount = MusicDetailList[CurrentDifficulty].RankCounterList[(int)AchieveContent.Clear][(int)Rank.A];
                rankItemID = MusicDetailList[CurrentDifficulty].ItemIDList[(int)AchieveContent.Clear][(int)Rank.A];
                rankItemCount = MusicDetailList[CurrentDifficulty].ItemCountList[(int)AchieveContent.Clear][(int)Rank.A];
                break;
            case 3:
                rankCount = MusicDetailList[CurrentDifficulty].RankCounterList[(int)AchieveContent.Clear][(int)Rank.S];
                rankItemID = MusicDetailList[CurrentDifficulty].ItemIDList[(int)AchieveContent.Clear][(int)Rank.S];
                rankItemCount = MusicDetailList[CurrentDifficulty].ItemCountList[(int)AchieveContent.Clear][(int)Rank.S];
                break;
            default:
                break;
        }

        var itemCategory = Database<MasterData.Item>.Get(rankItemID).Category();
        var isMultipleItem = itemCategory == (int)ItemCategory.MusicScore;

        DialogController dialog = null;

        // スコア以外なら商品１個だけ表示
        if (Database<MasterData.Item>.Get(rankItemID).Category() == (int)ItemCategory.System
            || Database<MasterData.Item>.Get(rankItemID).Category() == (int)ItemCategory.Consumable)
        {
            dialog = DialogController.StartMusicDetailRankInfoDialog(DialogController.MusicDetailRankInfo.Item, 2, rankCount,
            rankItemID, rankItemCount, () =>
            {
                dialog.CloseDialog(() => { IsOpenDialog = false; });
            }, null);
        }
        else
        {
            additionalIDList.Insert(0, rankItemID);

            // スコア系なら
            if (isMultipleItem)
            {
                // 追加報酬が1個以下ならスコアを起動
                if (additionalIDList.Count < 3)
                {
                    // For tiers B, A and S the list is just [main], Count 1, so they always get
                    // this layout. Tier C reaches MultipleMusicScore only when at least two of C32
                    // to C34 are set.
                    dialog = DialogController.StartMusicDetailRankInfoDialog(DialogController.MusicDetailRankInfo.MusicScore, 2, rankCount,
                    rankItemID, rankItemCount, () =>
                    {
                        dialog.CloseDialog(() => { IsOpenDialog = false; });
                    }, additionalIDList);
                }
                else
                {
                    // 追加報酬が2個以上ならMultipleを起動
                    dialog = DialogController.StartMusicDetailRankInfoDialog(DialogController.MusicDetailRankInfo.MultipleMusicScore, 2,rankCount,
                    rankItemID, rankItemCount, () =>
                    {
                        dialog.CloseDialog(() => { IsOpenDialog = false; });
                    }, additionalIDList);
                }
            }
            else
            {
                IsOpenDialog = false;
            }
        }
    }
    #endregion

    #region 楽曲プレビュー処理

    /// <summary>
    /// 楽曲プレビュー再生
    /// </summary>
    public void OnPreviewButton()
    {
        // IsOpenDialog is set before the coroutine starts so taps are refused while the begin-live
        // request runs.
        if (IsTapBan()) return;
        IsOpenDialog = true;
        StartCoroutine(CoOnPreviewPlay());
    }

    /// <summary>
    /// 楽曲ライブプレビュー再生処理
    /// </summary>
    /// <returns></returns>
    private IEnumerator CoOnPreviewPlay()
    {
        // Waits for the begin-live request. IsStartPreview is still true only if it succeeded, and
        // only that case builds the live arguments.
        yield return StartCoroutine(RunBeginLive());
        if (IsStartPreview)
        {
            // Resets in-game settings and ends the atlas and image managers before the scene
            // change.
            Singleton<GameManager>.Instance.ResetIngameSetting();

            var args = new LiveDelivery();
            Singleton<AtlasDataManager>.Instance.AllEnd();
            Singleton<ImageDataManager>.Instance.AllEnd();

            Singleton<UserDataManager>.Instance.SetCurrentMusicNo(CurrentMusicId);
            Singleton<UserDataManager>.Instance.SetCurrentDifficulty(CurrentDifficulty);

            // プレビュー用に楽曲を登録（楽曲へ戻れるように）
            Singleton<UserDataManager>.Instance.SetCurrentPreviewMusicNo(CurrentMusicId);
            Singleton<UserDataManager>.Instance.SetCurrentPreviewDifficulty(CurrentDifficulty);

            // Unit numbers are 1-based, so 1 is subtracted to index the unit list. For example,
            // unit 1 reads element 0; RunBeginLive sends the unsubtracted number as unit_no.
            int unitNo = Singleton<UserDataManager>.Instance.GetCurrentUnitNo() - 1;
            int[] UserYoukaiIds = Singleton<UserDataManager>.Instance.GetUserUnitList()[unitNo].user_youkai_ids;

            args.UserYoukaiIds = UserYoukaiIds;
            args.BgmNumber = CurrentMusicId;
            args.StageID = CurrentStageID;
            args.TransactionID = TransactionID;
            // These lists come from RunBeginLive's successful response, and ToArray puts copies of
            // them into the delivery.
            args.UserYoukais = UserYoukais.ToArray();
            args.AudienceYoukaiIds = AudienceYoukaiIds.ToArray();
            args.AudienceYoukaiLevels = AudienceYoukaiLevels.ToArray();
            args.difficulty = CurrentDifficulty;
            args.isGuestBoss = false;
            args.IsAttackMode = false;
            // Appeal activations are computed from the server-supplied UserYoukais, not from the
            // unit's IDs above.
            args.YoukaiAppealActivations = Singleton<GameManager>.Instance.GetYoukaiAppealActivations(false, CurrentMusicId, UserYoukais);
            args.DropItemIDs = DropItemIDs.ToArray();
            // Marks the live as a preview. LiveRhythm is then loaded with these arguments as its
            // delivery data.
            args.IsPreview = true;
            GameSceneName nextScene = GameSceneName.LiveRhythm;
            Singleton<GameSceneManager>.Instance.ChangeScene(nextScene, args);
        }
        yield break;
    }


    /// <summary>
    /// 楽曲ライブビギン処理
    /// </summary>
    /// <returns></returns>
    private IEnumerator RunBeginLive()
    {
        // Set first so IsTapBan blocks taps while the request runs; it is cleared only on
        // failure.
        IsStartPreview = true;
        // 送信データ
        var sendData = new MessageQuestBeginLive.MessageSendData();
        // Saved in CurrentStageID so CoOnPreviewPlay can put the same stage into the LiveDelivery.
        CurrentStageID = MusicSelectController.RhythmStageID;
        int musicID = CurrentMusicId;
        // CurrentDifficulty is cast directly to Difficulty to find the chart ID sent to the
        // server.
        var musicScore = MusicScoreDatabase.GetMusicIDAndDifficulty(musicID, (Difficulty)CurrentDifficulty);
        sendData.stage_id = CurrentStageID;
        sendData.music_score_id = musicScore.Id();
        sendData.unit_no = Singleton<UserDataManager>.Instance.GetCurrentUnitNo();

        // メッセージの生成
        var msg = new MessageQuestBeginLive(sendData);
        // Asks the message to retry on connection errors. A request that still fails reports
        // LiveBeginFailed and clears IsStartPreview, which makes CoOnPreviewPlay stop without a
        // scene change.
        msg.IsRetryWithConnectionError = true;
        yield return StartCoroutine(msg.Send());
        if (!msg.IsSuccess)
        {
            FatalError.ReportBreak(GameErrorCode.LiveBeginFailed, "ライブ開始失敗");
            IsStartPreview = false;
            yield break;
        }
        var receiveData = msg.ReceiveData as MessageQuestBeginLive.MessageReceiveData;
        // Stores the returned user data with the server time, then keeps the transaction ID,
        // youkai lists and drop items for CoOnPreviewPlay.
        Singleton<UserDataManager>.Instance.SetUserData(receiveData.user, msg.ServerTime);

        TransactionID = receiveData.transaction_id;
        UserYoukais = receiveData.user_youkais;
        AudienceYoukaiIds = receiveData.audience_youkai_ids;
        AudienceYoukaiLevels = receiveData.audience_youkai_levels;
        DropItemIDs = receiveData.drop_item_ids;
    }

    #endregion

    /// <summary>
    /// True when input must be ignored: after a preview has started taps are always blocked, otherwise
    /// multi-touch or an open dialog blocks them.
    /// </summary>
    private bool IsTapBan()
    {
        if (IsStartPreview) return true;

        bool IsMultiTouch = Input.touchCount > 1;
        if (IsMultiTouch) return true;

        return IsOpenDialog;
    }

    /// <summary>
    /// Update
    /// </summary>
    private void Update()
    {
        // Ignored while a scene change is running. Otherwise the back key emulates a tap on
        // CloseButton, so it behaves like pressing that button and is blocked by the same IsTapBan
        // rules.
        if (cTouchUtil.IsBackKeyDown() && !Singleton<GameSceneManager>.Instance.IsChangingScene)
        {
            if (!IsTapBan())
            {
                cTouchUtil.EmulateTapButton(CloseButton);
            }
        }
    }
}
