/*
 * Reads one music_scores row: seven 32-bit ints at vtable slots 4 to 16, read from a shared
 * FlatBuffers buffer positioned by __init. Each reads as 0 when the row omits it.
 */
namespace MasterData
{
	using FlatBuffers;

	/// <summary>
	/// 楽譜（楽曲と難易度の組）。テーブル music_scores
	/// </summary>
	public class MusicScore : Table
	{
		public MusicScore() { }
		public static MusicScore GetRootAsMusicScore(ByteBuffer _bb) { return GetRootAsMusicScore(_bb, new MusicScore()); }
		public static MusicScore GetRootAsMusicScore(ByteBuffer _bb, MusicScore obj) { return (obj.__init(_bb.GetInt(_bb.position()) + _bb.position(), _bb)); }
		public MusicScore __init(int _i, ByteBuffer _bb)
		{
			bb_pos = _i;
			bb = _bb;
			return this;
		}

		public int Id()
		{
			int o = __offset(4);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int MusicId()
		{
			int o = __offset(6);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int Difficulty()
		{
			int o = __offset(8);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int Level()
		{
			int o = __offset(10);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int RecommendLevel()
		{
			int o = __offset(12);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int NoteCount()
		{
			int o = __offset(14);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int MusicAchieveId()
		{
			int o = __offset(16);
			// Nothing here resolves this id to a row. That is left to the caller, for example
			// MusicAchieve.Get(score.MusicAchieveId).
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}

		/// <summary>
		/// Database&lt;MusicScore&gt;.Get と同じ（無いIDはログを出して null）
		/// </summary>
		public static MusicScore Get(int id)
		{
			// Static lookup through Database<MusicScore>; it uses no instance buffer.
			return Database<MusicScore>.Get(id);
		}
	}
}
