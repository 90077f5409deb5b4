/*
 * Root of the model table, giving indexed access to AudienceYoukaiModel rows stored as a vector of
 * offsets.
 */
namespace MasterData
{
	using FlatBuffers;

	/// <summary>
	/// AudienceYoukaiModel の全行（list）を持つルート。テーブル audience_youkai_models
	/// </summary>
	public class AudienceYoukaiModels : Table
	{
		public static AudienceYoukaiModels GetRootAsAudienceYoukaiModels(ByteBuffer _bb) { return GetRootAsAudienceYoukaiModels(_bb, new AudienceYoukaiModels()); }
		public static AudienceYoukaiModels GetRootAsAudienceYoukaiModels(ByteBuffer _bb, AudienceYoukaiModels obj) { return (obj.__init(_bb.GetInt(_bb.position()) + _bb.position(), _bb)); }
		public AudienceYoukaiModels __init(int _i, ByteBuffer _bb)
		{
			bb_pos = _i;
			bb = _bb;
			return this;
		}

		public AudienceYoukaiModel List(int j) { return List(new AudienceYoukaiModel(), j); }
		public AudienceYoukaiModel List(AudienceYoukaiModel obj, int j)
		{
			int o = __offset(4);
			// __vector(o) gives the first element's position. For j = 2 the slot is 8 bytes past
			// it, and __indirect adds the offset stored there to reach the row.
			return o != 0 ? obj.__init(__indirect(__vector(o) + j * 4), bb) : null;
		}
		public int ListLength()
		{
			int o = __offset(4);
			return o != 0 ? __vector_len(o) : 0;
		}
	}
}
