/*
 * Root of the gp shop table, exposing GpShop rows by index through a vector of table offsets.
 */
namespace MasterData
{
	using FlatBuffers;

	/// <summary>
	/// GpShop の全行（list）を持つルート。テーブル gp_shops
	/// </summary>
	public class GpShops : Table
	{
		public static GpShops GetRootAsGpShops(ByteBuffer _bb) { return GetRootAsGpShops(_bb, new GpShops()); }
		public static GpShops GetRootAsGpShops(ByteBuffer _bb, GpShops obj) { return (obj.__init(_bb.GetInt(_bb.position()) + _bb.position(), _bb)); }
		public GpShops __init(int _i, ByteBuffer _bb)
		{
			bb_pos = _i;
			bb = _bb;
			return this;
		}

		/// <summary>
		/// Allocates a new GpShop on each call.
		/// </summary>
		public GpShop List(int j) { return List(new GpShop(), j); }
		public GpShop List(GpShop obj, int j)
		{
			int o = __offset(4);
			return o != 0 ? obj.__init(__indirect(__vector(o) + j * 4), bb) : null;
		}
		public int ListLength()
		{
			int o = __offset(4);
			// Returns 0 when the vector field is absent, which leaves index loops empty.
			return o != 0 ? __vector_len(o) : 0;
		}
	}
}
