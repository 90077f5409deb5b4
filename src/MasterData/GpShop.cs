/*
 * Reads one gp shop product row: Category and Price ints, a Description string and up to three
 * item ids in consecutive slots.
 */
namespace MasterData
{
	using FlatBuffers;

	/// <summary>
	/// gpショップの商品。テーブル gp_shops
	/// </summary>
	public class GpShop : Table
	{
		public GpShop() { }
		public static GpShop GetRootAsGpShop(ByteBuffer _bb) { return GetRootAsGpShop(_bb, new GpShop()); }
		/// <summary>
		/// Reads the root offset at the buffer's position and adds that position to find where the
		/// table starts.
		/// </summary>
		public static GpShop GetRootAsGpShop(ByteBuffer _bb, GpShop obj) { return (obj.__init(_bb.GetInt(_bb.position()) + _bb.position(), _bb)); }
		public GpShop __init(int _i, ByteBuffer _bb)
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
		public int Category()
		{
			int o = __offset(6);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int Price()
		{
			int o = __offset(8);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public string Description()
		{
			int o = __offset(10);
			return o != 0 ? __string(o + bb_pos) : null;
		}
		/// <summary>
		/// ItemId1..3 sit in slots 12, 14 and 16, and an unwritten slot reads as 0.
		/// </summary>
		public int ItemId1()
		{
			int o = __offset(12);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int ItemId2()
		{
			int o = __offset(14);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int ItemId3()
		{
			int o = __offset(16);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
	}
}
