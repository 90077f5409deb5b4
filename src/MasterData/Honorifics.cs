/*
 * Root of the honorific table. Rows come back by index from a vector of offsets, and ListLength
 * gives how many there are.
 */
namespace MasterData
{
	using FlatBuffers;

	/// <summary>
	/// Honorific の全行（list）を持つルート。テーブル honorifics
	/// </summary>
	public class Honorifics : Table
	{
		public static Honorifics GetRootAsHonorifics(ByteBuffer _bb) { return GetRootAsHonorifics(_bb, new Honorifics()); }
		public static Honorifics GetRootAsHonorifics(ByteBuffer _bb, Honorifics obj) { return (obj.__init(_bb.GetInt(_bb.position()) + _bb.position(), _bb)); }
		public Honorifics __init(int _i, ByteBuffer _bb)
		{
			bb_pos = _i;
			bb = _bb;
			return this;
		}

		public Honorific List(int j) { return List(new Honorific(), j); }
		public Honorific List(Honorific obj, int j)
		{
			int o = __offset(4);
			// Re-points the passed obj at row j, so one reader can serve a whole loop. j must be
			// below ListLength().
			return o != 0 ? obj.__init(__indirect(__vector(o) + j * 4), bb) : null;
		}
		public int ListLength()
		{
			int o = __offset(4);
			return o != 0 ? __vector_len(o) : 0;
		}
	}
}
