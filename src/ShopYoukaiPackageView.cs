/*
 * Fills a shop package detail panel with the package name, the price drawn as sprite digits
 * through GameManager, the jacket sprite from the item icon atlas, and the description text.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopYoukaiPackageView : MonoBehaviour
{
	#region SerializeField
	[SerializeField] private Text DetailTileText;
	[SerializeField] private TextNumberObject PriceCounter;
	[SerializeField] private Image JacketImage;
	[SerializeField] private Text PackDescriptionText;
	[SerializeField] private Scrollbar Scrollbar;
	#endregion

	/// <summary>
	/// 妖怪情報設定
	/// </summary>
	/// <param name="data">ショップリストデータ</param>
	public void SetYoukaiPackageDetailView(ShopListData data)
	{
		DetailTileText.text = data.PackageName;

		//価格
		Singleton<GameManager>.Instance.SetNumber(
			PriceCounter.GetNumbers(),
			data.Price,
			SpriteTextCategory.Rowdy);

		// ジャケット
		JacketImage.sprite =
			Singleton<AtlasDataManager>.Instance.GetSprite(
				AtlasDataManager.Category.ItemIcon,
				data.PackageIconName);

		// The scrollbar is reset after the new description is set, so each package opens at the
		// top instead of where the last one was left.
		PackDescriptionText.text = data.Description;

		// スクロールバーを一番上に持ってくる
		Scrollbar.value = 1.0f;
	}
}
