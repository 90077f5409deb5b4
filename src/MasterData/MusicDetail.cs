/*
 * Reads one music_details row from a FlatBuffers buffer: an int id, five strings for credits and
 * sprite names, and two further int fields. Each accessor finds its vtable slot and reads at
 * bb_pos plus that offset, returning 0 or null when the field is absent.
 */
namespace MasterData
{
	using FlatBuffers;

	/// <summary>
	/// 楽曲の詳細情報。テーブル music_details
	/// </summary>
	public class MusicDetail : Table
	{
		public MusicDetail() { }
		public static MusicDetail GetRootAsMusicDetail(ByteBuffer _bb) { return GetRootAsMusicDetail(_bb, new MusicDetail()); }
		public static MusicDetail GetRootAsMusicDetail(ByteBuffer _bb, MusicDetail obj) { return (obj.__init(_bb.GetInt(_bb.position()) + _bb.position(), _bb)); }
		public MusicDetail __init(int _i, ByteBuffer _bb)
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
		public string SingerName()
		{
			int o = __offset(6);
			// String fields return null when absent, so callers must tell null apart from a stored
			// empty string.
			return o != 0 ? __string(o + bb_pos) : null;
		}
		public string ComposerName()
		{
			int o = __offset(8);
			return o != 0 ? __string(o + bb_pos) : null;
		}
		public string LyristName()
		{
			int o = __offset(10);
			return o != 0 ? __string(o + bb_pos) : null;
		}
		public string JacketSpriteName()
		{
			int o = __offset(12);
			return o != 0 ? __string(o + bb_pos) : null;
		}
		public string TitleSpriteName()
		{
			int o = __offset(14);
			return o != 0 ? __string(o + bb_pos) : null;
		}
		public int SongAttribute()
		{
			int o = __offset(16);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int RecommendationInstId1()
		{
			int o = __offset(18);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}

		/// <summary>
		/// Database&lt;MusicDetail&gt;.Get と同じ（無いIDはログを出して null）
		/// </summary>
		public static MusicDetail Get(int id)
		{
			// Delegates the lookup by id to Database<MusicDetail>.
			return Database<MusicDetail>.Get(id);
		}
	}
}
