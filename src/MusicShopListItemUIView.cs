/*
 * Fills one music shop row. Init picks the real-money or gera-point price look by scene type and
 * writes the price digits and package title. It lays out jacket images according to how many songs
 * the package holds. It then shows the purchased image or the detail button from the purchase
 * state stored per ID and scene type.
 */
using UnityEngine;
using UnityEngine.UI;

public class MusicShopListItemUIView : MonoBehaviour
{
    [SerializeField]
    private GameObject RealMoneyObject;
    [SerializeField]
    private GameObject GeraPointObject;

    [SerializeField]
    private Text PackageTitleText;

    [SerializeField]
    private Image JacketImage;

    [SerializeField]
    private Image[] JacketImageList;

    [SerializeField]
    private GameObject JacketBase;

    [SerializeField]
    private GameObject JacketSubPosition;

    [SerializeField]
    private TextNumberObject PriceCounter;

    [SerializeField]
    private GameObject Price;

    [SerializeField]
    private GameObject DetailButton;

    [SerializeField]
    private GameObject PurchasedImage;

    [SerializeField]
    private GameObject ExchangedImage;

    /// <summary>
    /// ジャケット表示
    /// </summary>
    public enum JacketViewType
    {
        /// <summary>
        /// Init reads only Package, as the upper bound of the branch that fills the per-slot jacket
        /// images.
        /// </summary>
        Single  = 1,
        Double  = 2,
        Other   = 4,
        Package = 5,
    };

    public void Init( ShopListData data )
	{
        // Scene types other than DLC and GP leave both price objects unchanged.
        if (data.SceneType == ShopController.SceneType.DLC)
        {
            RealMoneyObject.SetActive(true);
            GeraPointObject.SetActive(false);
        }
        else if (data.SceneType == ShopController.SceneType.GP)
        {
            RealMoneyObject.SetActive(false);
            GeraPointObject.SetActive(true);
        }

        Singleton<GameManager>.Instance.SetNumber(PriceCounter.GetNumbers(), data.Price, SpriteTextCategory.Rowdy);
        PackageTitleText.text = data.PackageName;

        // 作る
        if (data.ShopType == ShopController.ShopType.Music)
        {
            // With fewer than five songs each jacket is shown. Five or more songs put the package
            // icon from the item-icon atlas on the single jacket image instead.
            if (data.MusicDataList.Count < 5)
            {
                for (int i = 0; i < data.MusicDataList.Count; ++i)
                {
                    // One song uses the single large JacketImage. Two to four use matching slots,
                    // so three songs fill JacketImageList[0] to [2], and the list needs at least
                    // four slots.
                    if (data.MusicDataList.Count == 1)
                    {
                        JacketImage.sprite = Singleton<AtlasDataManager>.Instance.GetSprite(AtlasDataManager.Category.CDJaket, data.MusicDataList[i].JacketSpriteName);
                        JacketImage.gameObject.SetActive(true);
                    }
                    else if (data.MusicDataList.Count <= (int)JacketViewType.Package)
                    {
                        JacketImageList[i].sprite = Singleton<AtlasDataManager>.Instance.GetSprite(AtlasDataManager.Category.CDJaket, data.MusicDataList[i].JacketSpriteName);
                        JacketImageList[i].gameObject.SetActive(true);
                    }
                }
            }
            else
            {
                JacketImage.sprite = Singleton<AtlasDataManager>.Instance.GetSprite(AtlasDataManager.Category.ItemIcon, data.PackageIconName);
            }
        }

        // 2個の場合は位置を少し変える
        if (data.MusicDataList.Count == 2)
        {
            // Applies whenever exactly two songs are listed, whatever the shop type.
            JacketBase.transform.position = JacketSubPosition.transform.position;
        }

        // DBから購入状態を取得
        int val = Singleton<UserDataManager>.Instance.GetUserPurchase(data.ID, (int)data.SceneType).purchaseState;
        bool isPurchased = (val == 2); // 2は購入済み

        // GPの場合
        if (ShopController.SceneType.GP == data.SceneType)
        {
            PurchasedImage.SetActive(isPurchased);
            DetailButton.SetActive(!isPurchased);
        }
        // DLCは未購入の場合のみ値段を表示
        else
        {
            PurchasedImage.SetActive(isPurchased);
            DetailButton.SetActive(!isPurchased);
            // The price shows only for state 0. A state that is neither 0 nor 2, such as 1, hides
            // the price but keeps the detail button.
            Price.gameObject.SetActive(val==0? true:false);

        }
    }
}
