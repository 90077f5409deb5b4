/*
 * Root of the text data: a vector of offsets to Text rows, read one row at a time with List(j) for
 * j from 0 to ListLength() - 1; with no list field there are 0 rows and List gives null.
 */
namespace MasterData
{
	using FlatBuffers;

	/// <summary>
	/// Text の全行（list）を持つルート。テーブル texts
	/// </summary>
	public class Texts : Table
	{
		public static Texts GetRootAsTexts(ByteBuffer _bb) { return GetRootAsTexts(_bb, new Texts()); }
		public static Texts GetRootAsTexts(ByteBuffer _bb, Texts obj) { return (obj.__init(_bb.GetInt(_bb.position()) + _bb.position(), _bb)); }
		public Texts __init(int _i, ByteBuffer _bb)
		{
			bb_pos = _i;
			bb = _bb;
			return this;
		}

		public Text List(int j) { return List(new Text(), j); }
		public Text List(Text obj, int j)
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
