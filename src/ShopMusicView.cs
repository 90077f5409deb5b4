using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Fills the purchase detail view for a song or song package: texts, price, title bar, scrollbar
/// and jacket art.
/// </summary>
public class ShopMusicView : MonoBehaviour
{
    /// <summary>
    /// タイトルテキスト
    /// </summary>
    [SerializeField]
    Text DetailTileText;

    /// <summary>
    /// 説明文テキスト
    /// </summary>
    [SerializeField]
    Text DetailDescriptionText;

    /// <summary>
    /// 説明文テキスト
    /// </summary>
    [SerializeField]
    Text DetailDescriptionScorllText;

    /// <summary>
    /// 値段表示　DLC
    /// </summary>
    [SerializeField]
    GameObject RealMoneyObject;

    /// <summary>
    /// 値段表示　ゲラポイント
    /// </summary>
    [SerializeField]
    GameObject GeraPointObject;

    /// <summary>
    /// 金額表示カウンター
    /// </summary>
    [SerializeField]
    TextNumberObject PriceCounter;

    /// <summary>
    /// 詳細画像
    /// </summary>
    [SerializeField]
    Image JacketImage;

    /// <summary>
    /// 詳細画像リスト
    /// </summary>
    [SerializeField]
    Image[] JacketImageList;

    /// <summary>
    /// 楽曲画像土台
    /// </summary>
    [SerializeField]
    GameObject JacketBase;

    /// <summary>
    /// サブポジション
    /// </summary>
    [SerializeField]
    GameObject JacketSubPosition;

    /// <summary>
    /// 通常楽曲タイトル
    /// </summary>
    [SerializeField]
    GameObject NormalTitleBar;

    /// <summary>
    /// パッケージ楽曲タイトル
    /// </summary>
    [SerializeField]
    GameObject PackageTitleBar;

    /// <summary>
    /// リストスクロールバー
    /// </summary>
    [SerializeField]
    Scrollbar ListScrollbar;

    /// <summary>
    /// スクロールバーを囲んだ四角
    /// </summary>
    [SerializeField]
    GameObject ScrollbarRectObj;

    /// <summary>
    /// 楽曲パッケージ説明文
    /// </summary>
    [SerializeField]
    GameObject NormalTitlePackageDesc;

    #region 表示指定
    /// <summary>
    /// 楽曲の具体的な表示
    /// </summary>
    /// <param name="data"></param>
    public void SetMusicDetailView(ShopListData data)
    {
        //文字設定
        DetailTileText.text = data.PackageName;
        DetailDescriptionText.text = data.Description;
        // Both texts get the same description; which one is seen depends on the layout active at
        // the time.
        DetailDescriptionScorllText.text = data.Description;

        //お金の表示
        RealMoneyObject.SetActive(data.SceneType == ShopController.SceneType.DLC);
        GeraPointObject.SetActive(data.SceneType == ShopController.SceneType.GP);

        // The price is drawn as sprite digits in the counter for both GP and DLC; only the
        // currency icon changes.
        Singleton<GameManager>.Instance.SetNumber(PriceCounter.GetNumbers(),
            data.Price,
            SpriteTextCategory.Rowdy,
            null);

        //表示判定
        var isPackage = data.ShopType == ShopController.ShopType.MusicPackage;
        // The scrollbar appears only when the score list is longer than one page; for example with
        // a limit of 5, six scores need it.
        var isScroll = data.MusicScoreList.Count > ShopController.OnePageItemListLimit;

        NormalTitleBar.SetActive(!isPackage);
        // The package description is shown only on a normal title bar with no scrollbar, since
        // both use the same space.
        NormalTitlePackageDesc.SetActive(!isPackage && !isScroll);
        PackageTitleBar.SetActive(isPackage);
        ListScrollbar.gameObject.SetActive(isScroll);
        ScrollbarRectObj.SetActive(isScroll);
        // Value 1 puts the scrollbar back at its start each time a new item opens.
        ListScrollbar.value = 1;

        // Turned off first so that a jacket left over from the previous item stays hidden unless a
        // package or a single song shows it again.
        JacketImage.gameObject.SetActive(false);

        //画像設定
        if (isPackage)
        {
            // A package uses its own icon from the item atlas, not song jackets.
            JacketImage.sprite = Singleton<AtlasDataManager>.Instance.GetSprite(AtlasDataManager.Category.ItemIcon, data.PackageIconName);
            JacketImage.gameObject.SetActive(true);
        }
        else
        {
            //通常の画像設定

            // 表示していない画像をオフにする
            for (int j = 0; j < JacketImageList.Length; j++)
            {
                // All small jackets are hidden first; only as many as the item has songs are
                // turned back on.
                JacketImageList[j].gameObject.SetActive(false);
            }

            // 販売データのジャケット数で分岐
            for (int i = 0; i < data.MusicDataList.Count; i++)
            {
                // 1曲なら
                if (data.MusicDataList.Count == 1)
                {
                    // 大きい画像に読み込み
                    JacketImage.sprite = Singleton<AtlasDataManager>.Instance.GetSprite(AtlasDataManager.Category.CDJaket, data.MusicDataList[i].JacketSpriteName);
                    // One song shows the large jacket and leaves the small ones hidden.
                    JacketImage.gameObject.SetActive(true);
                }
                // 5曲未満なら
                else if (data.MusicDataList.Count < 5)
                {
                    // 土台座標をメインポジションに設定
                    JacketBase.transform.position = JacketImage.transform.position;

                    // 小さい画像を順番に読み込み
                    JacketImageList[i].sprite = Singleton<AtlasDataManager>.Instance.GetSprite(AtlasDataManager.Category.CDJaket, data.MusicDataList[i].JacketSpriteName);
                    // With 2 to 4 songs each gets the small slot matching its index, so the list
                    // needs at least four slots.
                    JacketImageList[i].gameObject.SetActive(true);
                }
            }

            // 2曲なら
            if (data.MusicDataList.Count == 2)
            {
                // 土台座標をサブポジションに設定
                JacketBase.transform.position = JacketSubPosition.transform.position;
            }
        }
    }
    #endregion
}
