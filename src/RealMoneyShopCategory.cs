/// <summary>
/// 課金ショップのカテゴリ（RealMoneyShop.Category）
/// </summary>
public enum RealMoneyShopCategory
{
	Music = 2,			// 楽曲（StartId..EndId の楽譜行）
	Youkai = 3,			// 妖怪1体
	MusicPackage = 4,	// 楽曲パッケージ（StartId..EndId の楽曲行）
	YoukaiPackage = 5,	// 妖怪パッケージ（StartId..EndId の妖怪行）
	DlcPackage = 6,		// DLCパッケージ（楽曲と楽曲パッケージ）
	MusicScore = 7,		// 楽譜3つ（ItemId1..3）
}
