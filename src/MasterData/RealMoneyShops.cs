/*
 * Root of real_money_shops, with all RealMoneyShop rows in a vector at slot 4. List returns rows
 * in stored vector order and does no sorting by PackageSortNum or anything else. An absent vector
 * gives length 0.
 */
namespace MasterData
{
	using FlatBuffers;

	/// <summary>
	/// RealMoneyShop の全行（list）を持つルート。テーブル real_money_shops
	/// </summary>
	public class RealMoneyShops : Table
	{
		public static RealMoneyShops GetRootAsRealMoneyShops(ByteBuffer _bb) { return GetRootAsRealMoneyShops(_bb, new RealMoneyShops()); }
		public static RealMoneyShops GetRootAsRealMoneyShops(ByteBuffer _bb, RealMoneyShops obj) { return (obj.__init(_bb.GetInt(_bb.position()) + _bb.position(), _bb)); }
		public RealMoneyShops __init(int _i, ByteBuffer _bb)
		{
			bb_pos = _i;
			bb = _bb;
			return this;
		}

		public RealMoneyShop List(int j) { return List(new RealMoneyShop(), j); }
		public RealMoneyShop List(RealMoneyShop obj, int j)
		{
			int o = __offset(4);
			return o != 0 ? obj.__init(__indirect(__vector(o) + j * 4), bb) : null;
		}
		public int ListLength()
		{
			int o = __offset(4);
			return o != 0 ? __vector_len(o) : 0;
		}
	}
}
