/// <summary>
/// 課金ショップのカテゴリ（RealMoneyShop.Category）。値は ShopController.ShopType のもの
/// </summary>
public enum RealMoneyShopCategory
{
	Music = (int)ShopController.ShopType.Music,			// 楽曲（StartId..EndId の楽譜行）
	Youkai = (int)ShopController.ShopType.Youkai,			// 妖怪1体
	MusicPackage = (int)ShopController.ShopType.MusicPackage,	// 楽曲パッケージ（StartId..EndId の楽曲行）
	YoukaiPackage = (int)ShopController.ShopType.YoukaiPackage,	// 妖怪パッケージ（StartId..EndId の妖怪行）
	MusicScore = (int)ShopController.ShopType.MusicScore,		// 楽譜3つ（ItemId1..3）
	DlcPackage = 7,		// DLCパッケージ（楽曲と楽曲パッケージ。ShopType に無い値）
}
