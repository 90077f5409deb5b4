/*
 * Root of musics, whose vector at slot 4 lists Music rows. GetRootAsMusics must run first so that
 * bb_pos points at this table before ListLength or List is called. List(obj, j) reuses the Music
 * object passed in.
 */
namespace MasterData
{
	using FlatBuffers;

	/// <summary>
	/// Music の全行（list）を持つルート。テーブル musics
	/// </summary>
	public class Musics : Table
	{
		public static Musics GetRootAsMusics(ByteBuffer _bb) { return GetRootAsMusics(_bb, new Musics()); }
		public static Musics GetRootAsMusics(ByteBuffer _bb, Musics obj) { return (obj.__init(_bb.GetInt(_bb.position()) + _bb.position(), _bb)); }
		public Musics __init(int _i, ByteBuffer _bb)
		{
			bb_pos = _i;
			bb = _bb;
			return this;
		}

		public Music List(int j) { return List(new Music(), j); }
		public Music List(Music obj, int j)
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
