/*
 * Root of music_scores: a vector at slot 4 of 4-byte offsets, one per MusicScore row. Row j is
 * found by following the offset at the vector start plus 4*j. An absent vector gives length 0 and
 * null rows.
 */
namespace MasterData
{
	using FlatBuffers;

	/// <summary>
	/// MusicScore の全行（list）を持つルート。テーブル music_scores
	/// </summary>
	public class MusicScores : Table
	{
		public static MusicScores GetRootAsMusicScores(ByteBuffer _bb) { return GetRootAsMusicScores(_bb, new MusicScores()); }
		public static MusicScores GetRootAsMusicScores(ByteBuffer _bb, MusicScores obj) { return (obj.__init(_bb.GetInt(_bb.position()) + _bb.position(), _bb)); }
		public MusicScores __init(int _i, ByteBuffer _bb)
		{
			bb_pos = _i;
			bb = _bb;
			return this;
		}

		public MusicScore List(int j) { return List(new MusicScore(), j); }
		public MusicScore List(MusicScore obj, int j)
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
