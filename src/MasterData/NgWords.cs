/*
 * Root of ng_words, holding every NgWord row in a vector at slot 4. To walk the rows, call
 * ListLength once, then List(obj, j) for each j below it, reusing obj. With no vector, the length
 * is 0.
 */
namespace MasterData
{
	using FlatBuffers;

	/// <summary>
	/// NgWord の全行（list）を持つルート。テーブル ng_words
	/// </summary>
	public class NgWords : Table
	{
		public static NgWords GetRootAsNgWords(ByteBuffer _bb) { return GetRootAsNgWords(_bb, new NgWords()); }
		public static NgWords GetRootAsNgWords(ByteBuffer _bb, NgWords obj) { return (obj.__init(_bb.GetInt(_bb.position()) + _bb.position(), _bb)); }
		public NgWords __init(int _i, ByteBuffer _bb)
		{
			bb_pos = _i;
			bb = _bb;
			return this;
		}

		public NgWord List(int j) { return List(new NgWord(), j); }
		public NgWord List(NgWord obj, int j)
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
