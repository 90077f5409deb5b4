/*
 * Root of the html_info table, holding HtmlInfo rows as a vector of offsets read with ListLength
 * and List.
 */
namespace MasterData
{
	using FlatBuffers;

	/// <summary>
	/// HtmlInfo の全行（list）を持つルート。テーブル html_info
	/// </summary>
	public class HtmlInfos : Table
	{
		public static HtmlInfos GetRootAsHtmlInfos(ByteBuffer _bb) { return GetRootAsHtmlInfos(_bb, new HtmlInfos()); }
		public static HtmlInfos GetRootAsHtmlInfos(ByteBuffer _bb, HtmlInfos obj) { return (obj.__init(_bb.GetInt(_bb.position()) + _bb.position(), _bb)); }
		public HtmlInfos __init(int _i, ByteBuffer _bb)
		{
			bb_pos = _i;
			bb = _bb;
			return this;
		}

		public HtmlInfo List(int j) { return List(new HtmlInfo(), j); }
		public HtmlInfo List(HtmlInfo obj, int j)
		{
			int o = __offset(4);
			// Element j is 4*j bytes into the vector. __indirect turns the stored relative offset
			// into the row's absolute position.
			return o != 0 ? obj.__init(__indirect(__vector(o) + j * 4), bb) : null;
		}
		public int ListLength()
		{
			int o = __offset(4);
			return o != 0 ? __vector_len(o) : 0;
		}
	}
}
