/*
 * Reads the missions root table and hands out Mission rows from its vector at slot 4. When that
 * vector is missing, ListLength returns 0 and List returns null.
 */
namespace MasterData
{
	using FlatBuffers;

	/// <summary>
	/// Mission の全行（list）を持つルート。テーブル missions
	/// </summary>
	public class Missions : Table
	{
		public static Missions GetRootAsMissions(ByteBuffer _bb) { return GetRootAsMissions(_bb, new Missions()); }
		/// <summary>
		/// Adds the root offset stored at the buffer's position to that position: position 0
		/// holding 16 puts the table at byte 16.
		/// </summary>
		public static Missions GetRootAsMissions(ByteBuffer _bb, Missions obj) { return (obj.__init(_bb.GetInt(_bb.position()) + _bb.position(), _bb)); }
		public Missions __init(int _i, ByteBuffer _bb)
		{
			bb_pos = _i;
			bb = _bb;
			return this;
		}

		public Mission List(int j) { return List(new Mission(), j); }
		public Mission List(Mission obj, int j)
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
