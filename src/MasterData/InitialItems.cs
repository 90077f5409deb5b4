/*
 * Root of the initial item table, giving indexed access to InitialItem rows through one vector of
 * table offsets.
 */
namespace MasterData
{
	using FlatBuffers;

	/// <summary>
	/// InitialItem の全行（list）を持つルート。テーブル initial_items
	/// </summary>
	public class InitialItems : Table
	{
		public static InitialItems GetRootAsInitialItems(ByteBuffer _bb) { return GetRootAsInitialItems(_bb, new InitialItems()); }
		public static InitialItems GetRootAsInitialItems(ByteBuffer _bb, InitialItems obj) { return (obj.__init(_bb.GetInt(_bb.position()) + _bb.position(), _bb)); }
		public InitialItems __init(int _i, ByteBuffer _bb)
		{
			bb_pos = _i;
			bb = _bb;
			return this;
		}

		/// <summary>
		/// Builds a new InitialItem on each call; the overload below reuses one supplied by the
		/// caller.
		/// </summary>
		public InitialItem List(int j) { return List(new InitialItem(), j); }
		public InitialItem List(InitialItem obj, int j)
		{
			int o = __offset(4);
			return o != 0 ? obj.__init(__indirect(__vector(o) + j * 4), bb) : null;
		}
		public int ListLength()
		{
			int o = __offset(4);
			// Returns 0 when the vector field is absent.
			return o != 0 ? __vector_len(o) : 0;
		}
	}
}
