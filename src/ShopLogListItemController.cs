/*
 * Fills one purchase-history row. Init finds the shop master entry for the logged product, then
 * shows its package name, one of two category icons, the purchase date and time, and the store
 * price drawn digit by digit with number sprites. If no entry matches, the row is left unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Title: ユーザが購入したセルの管理
/// </summary>
public class ShopLogListItemController : MonoBehaviour {
	#region -Private Values-
	[SerializeField]
	private GameObject ImageArtistYoukai = null;

	[SerializeField]
	private GameObject ImageMusicPack = null;

	[SerializeField]
	private Text TextProductName = null;

	[SerializeField]
	private Image[] ImagePrices = null;

	[SerializeField]
	private Text TextPurchaseDate = null;

	[SerializeField]
	private Text TextPurchaseTime = null;
	#endregion

	#region -Public Methods-
	/// <summary>
	/// 初期化
	/// </summary>
	public void Init( PurchaserLogData logData ) {
		MasterData.RealMoneyShop realMoneyShop = null;

		System.Collections.Generic.List<MasterData.RealMoneyShop> list =
			RealMoneyShopDatabase.GetAllRealMoneyShopDataList();

		// Only entries with platform id 2 are considered, and the first whose product ID matches
		// is used.
		foreach( MasterData.RealMoneyShop data in list ) {
			if( data.PlatformId() != 2 ) {
				continue;
			}
			if( logData.ProductID == data.ProductId() ) {
				realMoneyShop = data;
				break;
			}
		}

		if( realMoneyShop != null ) {
			this.TextProductName.text = realMoneyShop.PackageName();
			this.ImageMusicPack.SetActive(
					realMoneyShop.Category() == 2 ||
					realMoneyShop.Category() == 4 );
			this.ImageArtistYoukai.SetActive(
					realMoneyShop.Category() == 3 ||
					realMoneyShop.Category() == 5 );

			System.DateTime date = logData.PurchaseDateTime;

			this.TextPurchaseDate.text = date.ToString( "yyyy/MM/dd" );
			this.TextPurchaseTime.text = date.ToString( "HH:mm" );

			string storePrice = Singleton<PurchaserManager>.Instance.GetStorePrice(
					logData.ProductID, realMoneyShop.Price() ).ToString( "#,0" );

			// Slots are filled right to left, idx walking the images and i the formatted price;
			// e.g. "1,200" with 6 slots puts '0','0','2' in slots 5 to 3, keeps slot 2 active for
			// the comma with its sprite unchanged, puts '1' in slot 1 and hides slot 0.
			int idx = this.ImagePrices.Length - 1;
			int i = storePrice.Length - 1;

			for( ; idx >= 0; --idx, --i ) {
				this.ImagePrices[ idx ].gameObject.SetActive( i >= 0 );
				if( i < 0 ) {
					continue;
				}

				char c = storePrice[ i ];
				if( c == ',' ) {
					continue;
				}
				this.ImagePrices[ idx ].sprite = Singleton<AtlasDataManager>.Instance
							.GetSpriteTextNumber(
								SpriteTextCategory.Rowdy, ( int )char.GetNumericValue( c ) );
			}
		}
	}
	#endregion
}
