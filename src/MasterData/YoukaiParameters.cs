/*
 * Root of the youkai parameter data, holding a vector of offsets to YoukaiParameter rows; List(j)
 * reads row j and ListLength counts them.
 */
namespace MasterData
{
	using FlatBuffers;

	/// <summary>
	/// YoukaiParameter の全行（list）を持つルート。テーブル youkai_parameters
	/// </summary>
	public class YoukaiParameters : Table
	{
		public static YoukaiParameters GetRootAsYoukaiParameters(ByteBuffer _bb) { return GetRootAsYoukaiParameters(_bb, new YoukaiParameters()); }
		public static YoukaiParameters GetRootAsYoukaiParameters(ByteBuffer _bb, YoukaiParameters obj) { return (obj.__init(_bb.GetInt(_bb.position()) + _bb.position(), _bb)); }
		public YoukaiParameters __init(int _i, ByteBuffer _bb)
		{
			bb_pos = _i;
			bb = _bb;
			return this;
		}

		public YoukaiParameter List(int j) { return List(new YoukaiParameter(), j); }
		public YoukaiParameter List(YoukaiParameter obj, int j)
		{
			int o = __offset(4);
			// Row j's offset is read at vector start + j × 4, so j must stay below ListLength();
			// with no list field the result is null.
			return o != 0 ? obj.__init(__indirect(__vector(o) + j * 4), bb) : null;
		}
		public int ListLength()
		{
			int o = __offset(4);
			return o != 0 ? __vector_len(o) : 0;
		}
	}
}
