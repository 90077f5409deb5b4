/*
 * Root of music_details, whose vector at slot 4 lists every MusicDetail row. When that vector is
 * absent, ListLength returns 0 and List returns null. List does not check j, so callers keep it
 * between 0 and ListLength() minus 1.
 */
namespace MasterData
{
	using FlatBuffers;

	/// <summary>
	/// MusicDetail の全行（list）を持つルート。テーブル music_details
	/// </summary>
	public class MusicDetails : Table
	{
		public static MusicDetails GetRootAsMusicDetails(ByteBuffer _bb) { return GetRootAsMusicDetails(_bb, new MusicDetails()); }
		public static MusicDetails GetRootAsMusicDetails(ByteBuffer _bb, MusicDetails obj) { return (obj.__init(_bb.GetInt(_bb.position()) + _bb.position(), _bb)); }
		public MusicDetails __init(int _i, ByteBuffer _bb)
		{
			bb_pos = _i;
			bb = _bb;
			return this;
		}

		public MusicDetail List(int j) { return List(new MusicDetail(), j); }
		public MusicDetail List(MusicDetail obj, int j)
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
