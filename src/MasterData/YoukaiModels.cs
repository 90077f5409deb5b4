/*
 * Root of the youkai model data: a vector of offsets to YoukaiModel rows that List(j) resolves and
 * ListLength counts, with null and 0 when the field is absent.
 */
namespace MasterData
{
	using FlatBuffers;

	/// <summary>
	/// YoukaiModel の全行（list）を持つルート。テーブル youkai_models
	/// </summary>
	public class YoukaiModels : Table
	{
		public static YoukaiModels GetRootAsYoukaiModels(ByteBuffer _bb) { return GetRootAsYoukaiModels(_bb, new YoukaiModels()); }
		public static YoukaiModels GetRootAsYoukaiModels(ByteBuffer _bb, YoukaiModels obj) { return (obj.__init(_bb.GetInt(_bb.position()) + _bb.position(), _bb)); }
		public YoukaiModels __init(int _i, ByteBuffer _bb)
		{
			bb_pos = _i;
			bb = _bb;
			return this;
		}

		public YoukaiModel List(int j) { return List(new YoukaiModel(), j); }
		public YoukaiModel List(YoukaiModel obj, int j)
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
