/*
 * Reads one display text row in place from a FlatBuffers buffer: an int Id plus the strings Name
 * and Ja, located through the row's vtable.
 */
namespace MasterData
{
	using FlatBuffers;

	/// <summary>
	/// 表示テキスト（Nameで引く）。テーブル texts
	/// </summary>
	public class Text : Table
	{
		public Text() { }
		public static Text GetRootAsText(ByteBuffer _bb) { return GetRootAsText(_bb, new Text()); }
		public static Text GetRootAsText(ByteBuffer _bb, Text obj) { return (obj.__init(_bb.GetInt(_bb.position()) + _bb.position(), _bb)); }
		public Text __init(int _i, ByteBuffer _bb)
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
		/// <summary>
		/// A string field absent from the row reads as null, so code looking texts up by Name must
		/// allow for a null name.
		/// </summary>
		public string Name()
		{
			int o = __offset(6);
			return o != 0 ? __string(o + bb_pos) : null;
		}
		public string Ja()
		{
			int o = __offset(8);
			return o != 0 ? __string(o + bb_pos) : null;
		}
	}
}
