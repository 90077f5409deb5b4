/*
 * Reads one ng_words row from the shared buffer on every call: an int id at slot 4 and a string at
 * slot 6. An absent id reads as 0 and an absent word as null.
 */
namespace MasterData
{
	using FlatBuffers;

	/// <summary>
	/// NGワード。テーブル ng_words
	/// </summary>
	public class NgWord : Table
	{
		public NgWord() { }
		public static NgWord GetRootAsNgWord(ByteBuffer _bb) { return GetRootAsNgWord(_bb, new NgWord()); }
		public static NgWord GetRootAsNgWord(ByteBuffer _bb, NgWord obj) { return (obj.__init(_bb.GetInt(_bb.position()) + _bb.position(), _bb)); }
		public NgWord __init(int _i, ByteBuffer _bb)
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
		public string Word()
		{
			int o = __offset(6);
			return o != 0 ? __string(o + bb_pos) : null;
		}
	}
}
