/*
 * Root of the appeal technique data: a vector of offsets to YoukaiAppeal rows that List(j)
 * resolves and ListLength counts, with null and 0 when the field is absent.
 */
namespace MasterData
{
	using FlatBuffers;

	/// <summary>
	/// YoukaiAppeal の全行（list）を持つルート。テーブル youkai_appeals
	/// </summary>
	public class YoukaiAppeals : Table
	{
		public static YoukaiAppeals GetRootAsYoukaiAppeals(ByteBuffer _bb) { return GetRootAsYoukaiAppeals(_bb, new YoukaiAppeals()); }
		public static YoukaiAppeals GetRootAsYoukaiAppeals(ByteBuffer _bb, YoukaiAppeals obj) { return (obj.__init(_bb.GetInt(_bb.position()) + _bb.position(), _bb)); }
		public YoukaiAppeals __init(int _i, ByteBuffer _bb)
		{
			bb_pos = _i;
			bb = _bb;
			return this;
		}

		public YoukaiAppeal List(int j) { return List(new YoukaiAppeal(), j); }
		public YoukaiAppeal List(YoukaiAppeal obj, int j)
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
