/*
 * Root of the constant table, holding all GameConstant rows in one vector. No lookup by Name is
 * offered here, only access by index.
 */
namespace MasterData
{
	using FlatBuffers;

	/// <summary>
	/// GameConstant の全行（list）を持つルート。テーブル game_constants
	/// </summary>
	public class GameConstants : Table
	{
		public static GameConstants GetRootAsGameConstants(ByteBuffer _bb) { return GetRootAsGameConstants(_bb, new GameConstants()); }
		public static GameConstants GetRootAsGameConstants(ByteBuffer _bb, GameConstants obj) { return (obj.__init(_bb.GetInt(_bb.position()) + _bb.position(), _bb)); }
		public GameConstants __init(int _i, ByteBuffer _bb)
		{
			bb_pos = _i;
			bb = _bb;
			return this;
		}

		public GameConstant List(int j) { return List(new GameConstant(), j); }
		public GameConstant List(GameConstant obj, int j)
		{
			int o = __offset(4);
			// Row j is reached by reading the 4-byte offset at the vector start plus 4*j and
			// adding it to that slot's position.
			return o != 0 ? obj.__init(__indirect(__vector(o) + j * 4), bb) : null;
		}
		public int ListLength()
		{
			int o = __offset(4);
			return o != 0 ? __vector_len(o) : 0;
		}
	}
}
