/*
 * Root of the items table, reaching Item rows by index through one vector of table offsets.
 */
namespace MasterData
{
	using FlatBuffers;

	/// <summary>
	/// Item の全行（list）を持つルート。テーブル items
	/// </summary>
	public class Items : Table
	{
		public static Items GetRootAsItems(ByteBuffer _bb) { return GetRootAsItems(_bb, new Items()); }
		public static Items GetRootAsItems(ByteBuffer _bb, Items obj) { return (obj.__init(_bb.GetInt(_bb.position()) + _bb.position(), _bb)); }
		public Items __init(int _i, ByteBuffer _bb)
		{
			bb_pos = _i;
			bb = _bb;
			return this;
		}

		public Item List(int j) { return List(new Item(), j); }
		public Item List(Item obj, int j)
		{
			int o = __offset(4);
			// Returns null when the vector field is missing. The passed obj is re-pointed, not
			// copied.
			return o != 0 ? obj.__init(__indirect(__vector(o) + j * 4), bb) : null;
		}
		public int ListLength()
		{
			int o = __offset(4);
			return o != 0 ? __vector_len(o) : 0;
		}
	}
}
