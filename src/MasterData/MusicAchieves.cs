/*
 * Root of music_achieves: one vector at slot 4 holds offsets to all MusicAchieve rows. List(obj,
 * j) re-points the caller's object with __init, so a loop up to ListLength can reuse one object
 * instead of allocating one per row.
 */
namespace MasterData
{
	using FlatBuffers;

	/// <summary>
	/// MusicAchieve の全行（list）を持つルート。テーブル music_achieves
	/// </summary>
	public class MusicAchieves : Table
	{
		public static MusicAchieves GetRootAsMusicAchieves(ByteBuffer _bb) { return GetRootAsMusicAchieves(_bb, new MusicAchieves()); }
		public static MusicAchieves GetRootAsMusicAchieves(ByteBuffer _bb, MusicAchieves obj) { return (obj.__init(_bb.GetInt(_bb.position()) + _bb.position(), _bb)); }
		public MusicAchieves __init(int _i, ByteBuffer _bb)
		{
			bb_pos = _i;
			bb = _bb;
			return this;
		}

		public MusicAchieve List(int j) { return List(new MusicAchieve(), j); }
		public MusicAchieve List(MusicAchieve obj, int j)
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
