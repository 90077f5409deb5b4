/*
 * Root of the areas table; its only field is a vector of Area rows, read by index without copying.
 */
namespace MasterData
{
	using FlatBuffers;

	/// <summary>
	/// Area の全行（list）を持つルート。テーブル areas
	/// </summary>
	public class Areas : Table
	{
		public static Areas GetRootAsAreas(ByteBuffer _bb) { return GetRootAsAreas(_bb, new Areas()); }
		public static Areas GetRootAsAreas(ByteBuffer _bb, Areas obj) { return (obj.__init(_bb.GetInt(_bb.position()) + _bb.position(), _bb)); }
		public Areas __init(int _i, ByteBuffer _bb)
		{
			bb_pos = _i;
			bb = _bb;
			return this;
		}

		public Area List(int j) { return List(new Area(), j); }
		public Area List(Area obj, int j)
		{
			int o = __offset(4);
			// Each vector entry is a 4-byte offset, so row j's offset sits at j * 4 and is
			// followed to the row; j should be below ListLength.
			return o != 0 ? obj.__init(__indirect(__vector(o) + j * 4), bb) : null;
		}
		public int ListLength()
		{
			int o = __offset(4);
			return o != 0 ? __vector_len(o) : 0;
		}
	}
}
