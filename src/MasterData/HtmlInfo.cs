/*
 * Reads one HTML info row: Id, an int Category and a Name string, each fetched through the vtable
 * when called.
 */
namespace MasterData
{
	using FlatBuffers;

	/// <summary>
	/// HTML情報（カテゴリはHtmlCategory）。テーブル html_info
	/// </summary>
	public class HtmlInfo : Table
	{
		public HtmlInfo() { }
		public static HtmlInfo GetRootAsHtmlInfo(ByteBuffer _bb) { return GetRootAsHtmlInfo(_bb, new HtmlInfo()); }
		public static HtmlInfo GetRootAsHtmlInfo(ByteBuffer _bb, HtmlInfo obj) { return (obj.__init(_bb.GetInt(_bb.position()) + _bb.position(), _bb)); }
		public HtmlInfo __init(int _i, ByteBuffer _bb)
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
		public int Category()
		{
			int o = __offset(6);
			// Category is stored as a plain int and reads as 0 when the field was not written.
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public string Name()
		{
			int o = __offset(8);
			return o != 0 ? __string(o + bb_pos) : null;
		}
	}
}
