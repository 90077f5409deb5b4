/*
 * Reads one real_money_shops row from a FlatBuffers buffer. It mixes int fields, such as price,
 * category and item ids, with string fields, such as the product id and package texts. Absent ints
 * read as 0 and absent strings as null. Two nested enums give named values for Category and
 * PlatformId; this class never compares against them itself.
 */
namespace MasterData
{
	using FlatBuffers;

	/// <summary>
	/// 課金ショップの商品。テーブル real_money_shops
	/// </summary>
	public class RealMoneyShop : Table
	{
		public RealMoneyShop() { }
		public static RealMoneyShop GetRootAsRealMoneyShop(ByteBuffer _bb) { return GetRootAsRealMoneyShop(_bb, new RealMoneyShop()); }
		public static RealMoneyShop GetRootAsRealMoneyShop(ByteBuffer _bb, RealMoneyShop obj) { return (obj.__init(_bb.GetInt(_bb.position()) + _bb.position(), _bb)); }
		public RealMoneyShop __init(int _i, ByteBuffer _bb)
		{
			bb_pos = _i;
			bb = _bb;
			return this;
		}

		public int Id()
		{
			int o = __offset(4);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int PlatformId()
		{
			int o = __offset(6);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int Category()
		{
			int o = __offset(8);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int PackageSortNum()
		{
			int o = __offset(10);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public string ProductId()
		{
			int o = __offset(12);
			return o != 0 ? __string(o + bb_pos) : null;
		}
		public int Price()
		{
			int o = __offset(14);
			// Price is a plain 32-bit int, with no currency or scale field stored alongside it in
			// this row.
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public string PackageName()
		{
			int o = __offset(16);
			return o != 0 ? __string(o + bb_pos) : null;
		}
		public string PackageIconName()
		{
			int o = __offset(18);
			return o != 0 ? __string(o + bb_pos) : null;
		}
		public string Description()
		{
			int o = __offset(20);
			return o != 0 ? __string(o + bb_pos) : null;
		}
		public int ItemId1()
		{
			int o = __offset(22);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int ItemId2()
		{
			int o = __offset(24);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int ItemId3()
		{
			int o = __offset(26);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int StartId()
		{
			int o = __offset(28);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int EndId()
		{
			int o = __offset(30);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}

		/// <summary>
		/// Category の値のうち RealMoneyShopCategory に無いもの
		/// </summary>
		public enum CategoryID
		{
			/// <summary>
			/// Category() returns int, so comparing needs a cast:
			/// (int)CategoryID.GACHA_TICKET_EXCHANGE == row.Category() holds when the row stores
			/// 10.
			/// </summary>
			GACHA_TICKET_EXCHANGE = 10,	// ガチャチケット交換
		}

		/// <summary>
		/// PlatformId の値のうちプラットフォーム以外のもの
		/// </summary>
		public enum PlatformID
		{
			/// <summary>
			/// The same applies to PlatformId: a row storing 11 matches
			/// (int)PlatformID.PREMIUMTAPE.
			/// </summary>
			PREMIUMTAPE = 11,	// プレテープ
		}
	}
}
