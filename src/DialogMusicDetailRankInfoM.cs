/*
 * Shows the rewards for a music ranking entry in one of two layouts. Each Init overload turns on
 * its own root panel and shows the detail row and value for the rank type. It then converts every
 * reward item to its music-score ID and starts a coroutine that waits for atlases before filling
 * the images. The single layout draws the first score's title and jacket, with difficulty badges
 * placed in list order. The multiple layout draws the titles of the first and last scores and
 * splits the badges into two rows of MusicScoreCountMax each. All badge sprites are copied from
 * MusicDifficultyImageRefList at the difficulty minus one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 楽曲ランキング情報ダイアログ
/// </summary>
public class DialogMusicDetailRankInfoM : DialogViewBase
{
    #region ■■■■■■ 定義

    /// <summary>
    /// 項目
    /// </summary>
    private enum Type : int
    {
        /// <summary>
        /// Index 0 selects the single-reward root panel and the first title slot of the multiple
        /// layout.
        /// </summary>
        First,
        /// <summary>
        /// Index 1 selects the multiple-reward root panel and the second title slot.
        /// </summary>
        Second,
    }

    #endregion ■■■■■■ 定義


    #region ■■■■■■ 変数

    /// <summary>
    /// 複数報酬の場合に楽曲譜面を分ける数
    /// </summary>
    private readonly int MusicScoreCountMax = 2;

    #endregion ■■■■■■ 変数


    #region ■■■■■■ Serializ

    /// <summary>
    /// お知らせUI 0:報酬単独 1:報酬複数
    /// </summary>
    [SerializeField] private GameObject[] RootPanel;

    /// <summary>
    /// 参照用の譜面難易度
    /// </summary>
    [SerializeField] private Image[] MusicDifficultyImageRefList;

	/// <summary>
	/// 詳細表示
	/// </summary>
	[SerializeField]
	private GameObject[] DetailList;

	/// <summary>
	/// 値
	/// </summary>
	[SerializeField]
    private Text[] ValueTextBox;

	/// <summary>
	/// ダイアログ
	/// </summary>
	[SerializeField]
    private DialogBase Dialog;
    /// <summary>
    /// コールバック用
    /// </summary>
    [SerializeField]
    private Button CloseButton;

    #region ■単独

    /// <summary>
    /// 曲タイトル
    /// </summary>
    [Header("----単独-----")]
    [SerializeField]
    private Image MusicTitleImage;
    /// <summary>
    /// 難易度
    /// </summary>
    [SerializeField]
    private Image[] MusicDifficultyImageList;
    /// <summary>
    /// ジャケット画像
    /// </summary>
    [SerializeField]
    private Image JacketImage;

    #endregion ■単独

    #region ■複数

    /// <summary>
    /// 曲タイトル
    /// </summary>
    [Header("----複数-----")]
    [SerializeField]
    private Image[] MultipleMusicTitleImageList;
    /// <summary>
    /// 難易度1
    /// </summary>
    [SerializeField]
    private Image[] MultipleMusicDifficultyImageList1;
    /// <summary>
    /// 難易度2
    /// </summary>
    [SerializeField]
    private Image[] MultipleMusicDifficultyImageList2;

    #endregion ■複数

    #endregion ■■■■■■ Serializ


    #region ■■■■■■ public メソッド

    #region ■■■単一報酬表示

    // ■ 初期化
    public void Init(int rankType, int value, List<int> itemIdList, System.Action callbackOnClickNo)
    {
        // Only the single-reward root is switched on; the other root is left as it is.
        this.RootPanel[(int)Type.First].SetActive(true);

        // Stored as the No callback, while Update taps CloseButton on back.
        this.PressNoCallback = callbackOnClickNo;

        // 報酬タイプを設定
        this.DetailList[rankType].SetActive(true);

        // rankType indexes DetailList and ValueTextBox directly, so both arrays must be ordered by
        // the rank type's integer value.
        if (rankType == (int)MasterDataDefineLabel.MusicDetailRankType.TYPE_LIVE_CURERACY)	// ライブ回数勤続
        {
            // The live-count type gets the counter suffix 回; for example, a value of 10 shows
            // "10回".
            this.ValueTextBox[rankType].text = value.ToString() + "回";
        }
        else
        {
            // Every other rank type shows the bare number.
            this.ValueTextBox[rankType].text = value.ToString();
        }

        // アイテムリスト初期化
        List<int> postItemIdList = new List<int>();

        // MusicScoreID取得
        int scoreId = 0;
        // Every item ID must exist in the item master, since its record is used without a null
        // check.
        for (int i = 0; i < itemIdList.Count; i++)
        {
            // アイテムマスタ取得
            MasterData.Item masterItem = Database<MasterData.Item>.Get(itemIdList[i]);

            // 該当音楽のMusicScoreマスタ取得
            scoreId = masterItem.MusicScoreId();

            // ★★★譜面情報を登録
            postItemIdList.Add(scoreId);
        }

        // The coroutine reads element 0, so it is started only when at least one score ID was
        // collected.
        if(postItemIdList.Count > 0)
        {
            StartCoroutine(this.LoadMusicTitleAndJaket(postItemIdList));
        }

    }

    /// <summary>
    /// 曲タイトル、ジャケット画像を読み込む
    /// </summary>
    /// <returns></returns>
    private IEnumerator LoadMusicTitleAndJaket(List<int> musicScoreIdList)
    {
        // マスタ情報
        Singleton<AtlasDataManager>.Instance.Init(AtlasDataManager.Category.MusicTitle);
        // The jacket atlas is needed as well, because this layout also draws the jacket.
        Singleton<AtlasDataManager>.Instance.Init(AtlasDataManager.Category.CDJaket);

        // GetSprite below is called only after both atlases report that they are ready.
        while (!Singleton<AtlasDataManager>.Instance.IsInitEnd(AtlasDataManager.Category.MusicTitle)
            || !Singleton<AtlasDataManager>.Instance.IsInitEnd(AtlasDataManager.Category.CDJaket))
        {
            // Waits one frame per pass.
            yield return 0;
        }

        // 仮で先頭に指定
        MasterData.MusicDetail musicDetailData = Database<MasterData.MusicDetail>.Get(Database<MasterData.Music>.Get(Database<MasterData.MusicScore>.Get(musicScoreIdList[0]).MusicId()).DetailId());

        // 画像・曲名
        this.MusicTitleImage.sprite = Singleton<AtlasDataManager>.Instance.GetSprite(AtlasDataManager.Category.MusicTitle, musicDetailData.TitleSpriteName());
        // Sizes the title image to its sprite's native pixel size.
        this.MusicTitleImage.SetNativeSize();

        // 難易度
        for (int msi = 0; msi < musicScoreIdList.Count; msi++)
        {
            // MusicScore
            MasterData.MusicScore musicScoreData = Database<MasterData.MusicScore>.Get(musicScoreIdList[msi]);

            // 選択曲の難易度表示
            int diffIndex = musicScoreData.Difficulty();
            // Badges are placed by list position rather than by difficulty: score msi always uses
            // slot msi.
            if (this.MusicDifficultyImageList[msi] != null)
            {
                this.MusicDifficultyImageList[msi].gameObject.SetActive(true);

                // The sprite is chosen by difficulty minus one. For example, scores of difficulty
                // 3 then 1 give slot 0 the sprite from reference 2 and slot 1 the sprite from
                // reference 0.
                if(this.MusicDifficultyImageRefList[diffIndex - 1] != null)
                {
                    this.MusicDifficultyImageList[msi].sprite = this.MusicDifficultyImageRefList[diffIndex - 1].sprite;
                }
            }
        }
        // The jacket is set after the badges, and again only for the first score.
        this.JacketImage.sprite = Singleton<AtlasDataManager>.Instance.GetSprite(AtlasDataManager.Category.CDJaket, musicDetailData.JacketSpriteName());

        yield break;
    }

    #endregion ■■■単一報酬表示


    #region ■■■複数報酬表示

    // ■ 初期化
    public void Init(int rankType, int value, List<int> itemIdList, bool isMultiple , System.Action callbackOnClickNo)
    {
        // Only the multiple-reward root is switched on.
        this.RootPanel[(int)Type.Second].SetActive(true);

        this.PressNoCallback = callbackOnClickNo;

        // 報酬タイプを設定
        this.DetailList[rankType].SetActive(true);

        // Formats the value the same way as the single overload, adding 回 for the live-count type.
        if (rankType == (int)MasterDataDefineLabel.MusicDetailRankType.TYPE_LIVE_CURERACY) // ライブ回数勤続
        {
            this.ValueTextBox[rankType].text = value.ToString() + "回";
        }
        else
        {
            this.ValueTextBox[rankType].text = value.ToString();
        }

        // アイテムリスト初期化
        List<int> postItemIdList = new List<int>();

        // MusicScoreID取得
        int scoreId = 0;
        // Same item-to-score conversion as the single overload; every item must exist in the
        // master.
        for (int i = 0; i < itemIdList.Count; i++)
        {
            // アイテムマスタ取得
            MasterData.Item masterItem = Database<MasterData.Item>.Get(itemIdList[i]);

            // 該当音楽のMusicScoreマスタ取得
            scoreId = masterItem.MusicScoreId();

            // ★★★譜面情報を登録
            postItemIdList.Add(scoreId);
        }

        // The coroutine reads both the first and the last element, so it needs at least one score
        // ID.
        if (postItemIdList.Count > 0)
        {
            StartCoroutine(this.LoadMusicTitle(postItemIdList));
        }
    }

    /// <summary>
    /// 曲タイトル画像を読み込む
    /// </summary>
    /// <returns></returns>
    private IEnumerator LoadMusicTitle(List<int> musicScoreIdList)
    {
        // マスタ情報
        Singleton<AtlasDataManager>.Instance.Init(AtlasDataManager.Category.MusicTitle);

        // Only the title atlas is awaited, because this layout draws no jacket.
        while (!Singleton<AtlasDataManager>.Instance.IsInitEnd(AtlasDataManager.Category.MusicTitle))
        {
            yield return 0;
        }

        // 先頭と末尾を指定
        MasterData.MusicDetail musicDetailData1 = Database<MasterData.MusicDetail>.Get(Database<MasterData.Music>.Get(Database<MasterData.MusicScore>.Get(musicScoreIdList[0]).MusicId()).DetailId());
        // The second title comes from the last score, so with a single score both title slots show
        // the same music.
        MasterData.MusicDetail musicDetailData2 = Database<MasterData.MusicDetail>.Get(Database<MasterData.Music>.Get(Database<MasterData.MusicScore>.Get(musicScoreIdList[musicScoreIdList.Count - 1]).MusicId()).DetailId());

        // 曲名
        this.MultipleMusicTitleImageList[(int)Type.First].sprite = Singleton<AtlasDataManager>.Instance.GetSprite(AtlasDataManager.Category.MusicTitle, musicDetailData1.TitleSpriteName());
        // Each title image is resized to its own sprite.
        this.MultipleMusicTitleImageList[(int)Type.First].SetNativeSize();

        this.MultipleMusicTitleImageList[(int)Type.Second].sprite = Singleton<AtlasDataManager>.Instance.GetSprite(AtlasDataManager.Category.MusicTitle, musicDetailData2.TitleSpriteName());
        this.MultipleMusicTitleImageList[(int)Type.Second].SetNativeSize();

        // 難易度
        for (int msi = 0; msi < musicScoreIdList.Count; msi++)
        {
            // MusicScore
            MasterData.MusicScore musicScoreData = Database<MasterData.MusicScore>.Get(musicScoreIdList[msi]);

            // 選択曲の難易度表示
            int diffIndex = musicScoreData.Difficulty();

            // The first MusicScoreCountMax scores fill row 1, and the rest fill row 2 from its
            // slot 0. With four scores, indices 0 and 1 go to row 1 slots 0 and 1, and indices 2
            // and 3 go to row 2 slots 0 and 1.
            if (msi < this.MusicScoreCountMax)
            {
                if (this.MultipleMusicDifficultyImageList1[msi] != null)
                {
                    this.MultipleMusicDifficultyImageList1[msi].gameObject.SetActive(true);

                    // The sprite is picked by difficulty minus one, as in the single layout.
                    if (this.MusicDifficultyImageRefList[diffIndex - 1] != null)
                    {
                        this.MultipleMusicDifficultyImageList1[msi].sprite = this.MusicDifficultyImageRefList[diffIndex - 1].sprite;
                    }
                }
            }
            else
            {
                // The index is offset by MusicScoreCountMax so that row 2 starts at slot 0.
                if (this.MultipleMusicDifficultyImageList2[msi - this.MusicScoreCountMax] != null)
                {
                    this.MultipleMusicDifficultyImageList2[msi - this.MusicScoreCountMax].gameObject.SetActive(true);

                    if (this.MusicDifficultyImageRefList[diffIndex - 1] != null)
                    {
                        this.MultipleMusicDifficultyImageList2[msi - this.MusicScoreCountMax].sprite = this.MusicDifficultyImageRefList[diffIndex - 1].sprite;
                    }
                }
            }
        }

        yield break;
    }

    #endregion ■■■複数報酬表示


    #region ■■■■■■ MonoBehaviour メソッド

    #region ■■■■■ 更新 ■■■■■

    /// <summary>
    /// ■ 更新
    /// </summary>
    private void Update()
    {
        // ■ 端末の BACK キーを使用可能にする
        if (cTouchUtil.IsBackKeyDown() && this.Dialog.IsBlocksRaycasts())
        {
            // ■ ボタンに割り当てられた処理を呼び出す
            cTouchUtil.EmulateTapButton(this.CloseButton);
        }
    }

    #endregion ■■■■■ 更新 ■■■■■

    #endregion ■■■■■■ MonoBehaviour メソッド

    #endregion ■■■■■■ public メソッド
}
