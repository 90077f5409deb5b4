/*
 * Wraps the "real_money_shops" master table of purchasable products. Rows are looked up by id,
 * listed in full, or found by scanning for a platform together with a sort number and category, or
 * with the music-package category. The scans return the first matching row or null. Platform and
 * PremiumItemShowCategoryID hold the integer values compared against the PlatformId and Category
 * columns.
 */
using System.Collections.Generic;

public class RealMoneyShopDatabase : Database<MasterData.RealMoneyShop>
{
	/// <summary> データベースの名前 </summary>
	public static readonly string Name = "real_money_shops";

    /// <summary>
    /// PlatformId の値
    /// </summary>
    public static class Platform
    {
        /// <summary>
        /// Equals the integer value of ClientType.Android; pass it as platformId to the scans
        /// below.
        /// </summary>
        public const int GooglePlay = (int)ClientType.Android;    // ShopController は 2 の行だけ並べる
    }

    /// <summary>
    /// プレミアム商品の表示カテゴリ（Category）
    /// </summary>
    public enum PremiumItemShowCategoryID
    {
        /// <summary>
        /// Category values for premium items, compared with the row's Category column.
        /// </summary>
        MonthlyBuyItem = 13,    // 月額購入
        OmikujiBuyItem = 14,    // おみくじ購入
    }

	//-------------------------------------------------------------------
    /// <summary>
    /// 初期化
    /// </summary>
    public static void Initialize()
    {
        Database<MasterData.RealMoneyShop>.InitializeCommon(RealMoneyShopDatabase.Name);
    }

    /// <summary>
    /// id から取得
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public static MasterData.RealMoneyShop GetDataFromID(int id)
    {
        MasterData.RealMoneyShop result = null;
        if (RealMoneyShopDatabase.TryGet(id, out result))
        {
            return result;
        }
        return null;
    }

    /// <summary>
    /// すべての課金データをリストで取得
    /// </summary>
    public static List<MasterData.RealMoneyShop> GetAllRealMoneyShopDataList()
    {
        // New list per call, in AllList.Values order.
        List<MasterData.RealMoneyShop> realMoneyShopDataListAll = new List<MasterData.RealMoneyShop>();
        foreach (MasterData.RealMoneyShop realMoneyShopData in AllList.Values)
        {
            realMoneyShopDataListAll.Add(realMoneyShopData);
        }
        return realMoneyShopDataListAll;
    }

    /// <summary>
    /// PlatformIdとPackageSortNumとCategoryから取得
    /// </summary>
    /// <param name="platformId"></param>
    public static MasterData.RealMoneyShop GetDataFromSortNum(int platformId, int packageSortNum, int category)
    {
        // All three columns must match. The first row enumerated wins; null when none matches.
        foreach (MasterData.RealMoneyShop realMoneyShopData in AllList.Values)
        {
            if (realMoneyShopData.PlatformId() == platformId && realMoneyShopData.PackageSortNum() == packageSortNum && realMoneyShopData.Category() == category)
            {
                return realMoneyShopData;
            }
        }
        return null;
    }


    /// <summary>
    /// リアルマネーショップの楽曲用パッケージの情報のみを取得する
    /// </summary>
    /// <returns></returns>
    public static MasterData.RealMoneyShop GetDataFromMusicPackage(int platformId)
    {
        foreach (MasterData.RealMoneyShop realMoneyShopData in AllList.Values)
        {
            // Returns just one music-package row for the platform, the first enumerated, even if
            // several exist.
            if (realMoneyShopData.PlatformId() == platformId && realMoneyShopData.Category() == (int)RealMoneyShopCategory.MusicPackage)
            {
                return realMoneyShopData;
            }
        }
        return null;
    }
}
