/*
 * Fills the shop row for a youkai or package entry: the currency icon from the scene type, the
 * price digits, the name and picture from the shop type, and then purchase markers from the user's
 * stored purchase state.
 */
using UnityEngine;
using UnityEngine.UI;

public class YoukaiShopListItemUIView : MonoBehaviour
{
	[SerializeField]
	private GameObject RealMoneyObject;

	[SerializeField]
	private GameObject GeraPointObject;

	[SerializeField]
	private Text YoukaiNameText;

	[SerializeField]
	private TextNumberObject PriceCounter;

	[SerializeField]
	private GameObject Price;

	[SerializeField]
	private ArtistYoukaiCardController ArtistCard;

	[SerializeField]
	private GameObject DetailButton;

	[SerializeField]
	private GameObject PurchasedImage;

	[SerializeField]
	private GameObject ExchangedImage;

	[SerializeField]
	private Image PackageIconImage;

	public void Init(ShopListData data)
	{
		// Scene types other than DLC and GP leave both currency objects as they are.
		if (data.SceneType == ShopController.SceneType.DLC)
		{
			this.RealMoneyObject.SetActive(true);
			this.GeraPointObject.SetActive(false);
		}
		else if (data.SceneType == ShopController.SceneType.GP)
		{
			this.RealMoneyObject.SetActive(false);
			this.GeraPointObject.SetActive(true);
		}
		Singleton<GameManager>.Instance.SetNumber(this.PriceCounter.GetNumbers(), data.Price, SpriteTextCategory.Rowdy, null);
		// Youkai entries use the first youkai and its level. Every other shop type shows the
		// package name and icon.
		if (data.ShopType == ShopController.ShopType.Youkai)
		{
			this.YoukaiNameText.text = data.YoukaiDataList[0].Name();
			this.ArtistCard.Init(data.YoukaiDataList[0].Id(), data.YoukaiLevelList[0], true, false);
		}
		else
		{
			this.YoukaiNameText.text = data.PackageName;
			this.PackageIconImage.sprite = Singleton<AtlasDataManager>.Instance.GetSprite(AtlasDataManager.Category.ItemIcon, data.PackageIconName);
		}
		int purchaseState = Singleton<UserDataManager>.Instance.GetUserPurchase(data.ID, (int)data.SceneType).purchaseState;
		bool enable = purchaseState == 2;
		bool enable2 = purchaseState == 1;
		// In GP scenes, music and music packages show ExchangedImage only for state 2, youkai show
		// PurchasedImage only for state 1, and other shop types change no marker. Elsewhere, state
		// 1 or 2 shows PurchasedImage and hides DetailButton, and the price shows only for state
		// 0.
		if (data.SceneType == ShopController.SceneType.GP)
		{
			if (data.ShopType == ShopController.ShopType.Music || data.ShopType == ShopController.ShopType.MusicPackage)
			{
				this.ExchangedImage.SetActive(enable);
				this.DetailButton.SetActive(!enable);
			}
			else if (data.ShopType == ShopController.ShopType.Youkai)
			{
				this.PurchasedImage.SetActive(enable2);
				this.DetailButton.SetActive(!enable2);
			}
		}
		else
		{
			this.PurchasedImage.SetActive(enable2 || enable);
			this.DetailButton.SetActive(!enable2 && !enable);
			this.PriceCounter.gameObject.SetActive(purchaseState == 0);
		}
	}
}
