/*
 * Shows the reward dialog for up to two music-score items. Init turns each non-zero item ID into
 * its score ID and music. It then checks the user's owned scores to decide whether the new banner
 * is shown, and when an achieve rank is passed it picks the message and rank icon. The images come
 * from a coroutine that waits for the title and jacket atlases. That coroutine draws the first
 * score's jacket and title plus one difficulty badge per granted score. Update routes the device
 * back key to YesButton while the dialog blocks raycasts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// MusicScoreアイテム入手ダイアログ
/// </summary>
public class DialogMissionGetMusicScore : DialogViewBase
{

    #region ■■■■■■ Var

    /// <summary>
    /// ★は前状態に追加(MusicScoreのアイテムがランクチェンジによる配布用)
    /// </summary>
    /// <param name="itemId1"></param>
    /// <param name="itemId2"></param>
    /// <param name="callbackOnClickNo"></param>
    public void Init(int itemId1, int itemId2, System.Action callbackOnClickNo, MusicAchieveRank achieveRank = MusicAchieveRank.None)
    {
        // ★
        List<int> itemIDList = new List<int>() {itemId1, itemId2 };

        this.PressNoCallback = callbackOnClickNo;

        // Each valid item overwrites this, so it ends up as the music of the last valid item. It
        // stays 0 when both IDs are 0 or unknown.
        int musicId = 0;
        // Score IDs granted by this dialog; they are used both to judge newness and as the
        // coroutine's input.
        List<int> haveList = new List<int>();

        int scoreId = 0;
        for (int i = 0; i < itemIDList.Count; i++)
        {
            // An ID of 0 is treated as an empty slot and skipped.
            if (itemIDList[i] != 0)
            {
                // アイテムマスタ取得
                MasterData.Item masterItem = Database<MasterData.Item>.Get(itemIDList[i]);

                // Item IDs missing from the item master are skipped, so haveList can end up with
                // fewer than two entries.
                if (masterItem != null)
                {
                    // 該当音楽のMusicScoreマスタ取得
                    scoreId = masterItem.MusicScoreId();

                    // 所持済みIDリストに加える
                    haveList.Add(scoreId);

                    // 該当音楽
                    musicId = Database<MasterData.MusicScore>.Get(scoreId).MusicId();
                }
            }
        }

        // 新規かどうか
        bool isOldScore = false;
        // The user's owned scores are scanned to see whether a score of this music was already
        // owned apart from the ones just granted.
        List<UserMusicScore> userMusicScoreList = Singleton<UserDataManager>.Instance.GetUserMusicScoreList();

        for (int i = 0; i < userMusicScoreList.Count; i++)
        {
            // Only the first owned score whose music matches decides the result, because the loop
            // breaks on it whether or not it sets the flag.
            if (Database<MasterData.MusicScore>.Get(userMusicScoreList[i].music_score_id).MusicId() == musicId)
            {
                // If that first match is not among the granted scores, the music counts as old.
                // For example, owning score 501 of the music while being granted 502 makes it old.
                if (!haveList.Contains(userMusicScoreList[i].music_score_id))
                {
                    // 新規配布ではない
                    isOldScore = true;
                }
                break;
            }
        }
        // "新規"バンナー
        ReleaseMusicScoreBgImage.gameObject.SetActive(!isOldScore);

        // ★
        if (haveList.Count > 0)
        {
            // Only started when something valid was granted, since the coroutine reads
            // musicScoreIdList[0].
            StartCoroutine(this.LoadMusicTitleAndJaket(haveList));
        }

        // ★ 達成ランク演出用:新規かどうか、ランク演出は達成ランク演出は新規の場合でない場合ともに表示するが、メッセージを変更
        if (achieveRank != MusicAchieveRank.None)
        {
            // The rank message changes only with newness; the rank icons below are updated in both
            // cases.
            SetMessage(isOldScore ? TextDatabase.Get("LIVE_RESULT_GET_MUSICSCORE") : TextDatabase.Get("LIVE_RESULT_GET_NEW_MUSICSCORE"));

            // Indices 0 and 1 are never touched. From 2 upward, an icon is enabled only when its
            // index equals the rank's integer value; for example, a rank value of 3 enables icon 3
            // and disables the others.
            for (var i = 2; i < AchieveRankIconImages.Length; i++)
            {
                if (AchieveRankIconImages != null)
                {
                    AchieveRankIconImages[i].enabled = i == (int)achieveRank;
                }
            }
        }
    }

    #endregion ■■■■■■ Var


    #region ■■■■■■ Load

    /// <summary>
    /// 曲タイトル、ジャケット画像を読み込む
    /// </summary>
    /// <returns></returns>
    private IEnumerator LoadMusicTitleAndJaket(List<int> musicScoreIdList)
    {
        // マスタ情報
        Singleton<AtlasDataManager>.Instance.Init(AtlasDataManager.Category.MusicTitle);
        Singleton<AtlasDataManager>.Instance.Init(AtlasDataManager.Category.CDJaket);

        // Both the title and jacket atlases must finish initialising before GetSprite below can
        // read from them.
        while (!Singleton<AtlasDataManager>.Instance.IsInitEnd(AtlasDataManager.Category.MusicTitle)
            || !Singleton<AtlasDataManager>.Instance.IsInitEnd(AtlasDataManager.Category.CDJaket))
        {
            // Yielding 0 resumes on the next frame, so this polls once per frame.
            yield return 0;
        }

        // 仮で先頭に指定
        MasterData.MusicDetail musicDetailData = Database<MasterData.MusicDetail>.Get(Database<MasterData.Music>.Get(Database<MasterData.MusicScore>.Get(musicScoreIdList[0]).MusicId()).DetailId());

        // 画像・曲名
        this.JacketImage.sprite = Singleton<AtlasDataManager>.Instance.GetSprite(AtlasDataManager.Category.CDJaket, musicDetailData.JacketSpriteName());

        // Title and jacket both come from the first score in the list only.
        this.MusicTitleImage.sprite = Singleton<AtlasDataManager>.Instance.GetSprite(AtlasDataManager.Category.MusicTitle, musicDetailData.TitleSpriteName());
        // Resizes the Image to the sprite's own pixel size so the title keeps its proportions.
        this.MusicTitleImage.SetNativeSize();

        // 難易度
        for (int msi = 0; msi < musicScoreIdList.Count; msi++)
        {
            // MusicScore
            MasterData.MusicScore musicScoreData = Database<MasterData.MusicScore>.Get(musicScoreIdList[msi]);

            if (musicScoreData != null)
            {
                // Difficulty is 1-based in the master, so difficulty 1 maps to
                // MusicDifficultyImageList[0].
                int diffIndex = musicScoreData.Difficulty() - 1;
                if (this.MusicDifficultyImageList[diffIndex] != null)
                {
                    // Badges are only switched on here, never off, so one badge is shown for each
                    // granted difficulty.
                    this.MusicDifficultyImageList[diffIndex].gameObject.SetActive(true);
                }
            }
        }
        yield break;
    }

    #endregion ■■■■■■ Load


    #region ■■■■■■ MonoBehaviour メソッド

    // ■ 更新
    private void Update()
    {
        // ■ 端末の BACK キーを使用可能にする
        if (cTouchUtil.IsBackKeyDown() && this.Dialog.IsBlocksRaycasts())
        {
            // ■ ボタンに割り当てられた処理を呼び出す
            cTouchUtil.EmulateTapButton(this.YesButton);
        }
    }


    #endregion ■■■■■■ MonoBehaviour メソッド


    #region ■■■■■■ Serializ

    /// <summary>
    /// ダイアログ
    /// </summary>
    [SerializeField] private DialogBase Dialog = null;
    /// <summary>
    /// コールバック用
    /// </summary>
    [SerializeField] private Button YesButton = null;

    /// <summary>
    /// 曲タイトル
    /// </summary>
    [SerializeField] private Image MusicTitleImage = null;
    /// <summary>
    /// 難易度
    /// </summary>
    [SerializeField] private Image[] MusicDifficultyImageList = null;
    /// <summary>
    /// ジャケット画像
    /// </summary>
    [SerializeField] private Image JacketImage = null;

    /// <summary> ランク達成演出用 </summary>
    [SerializeField]
    private Image[] AchieveRankIconImages;

    /// <summary>
    /// 新規背景画像
    /// </summary>
    [SerializeField] private Image ReleaseMusicScoreBgImage = null;

    #endregion ■■■■■■ Serializ
}
