/*
 * Root table wrapping the AI rows as one vector of offsets. ListLength gives the count, and
 * List(j) returns a reader placed on row j.
 */
namespace MasterData
{
	using FlatBuffers;

	/// <summary>
	/// AudienceYoukaiAI の全行（list）を持つルート。テーブル audience_youkai_ais
	/// </summary>
	public class AudienceYoukaiAIs : Table
	{
		public static AudienceYoukaiAIs GetRootAsAudienceYoukaiAIs(ByteBuffer _bb) { return GetRootAsAudienceYoukaiAIs(_bb, new AudienceYoukaiAIs()); }
		public static AudienceYoukaiAIs GetRootAsAudienceYoukaiAIs(ByteBuffer _bb, AudienceYoukaiAIs obj) { return (obj.__init(_bb.GetInt(_bb.position()) + _bb.position(), _bb)); }
		public AudienceYoukaiAIs __init(int _i, ByteBuffer _bb)
		{
			bb_pos = _i;
			bb = _bb;
			return this;
		}

		public AudienceYoukaiAI List(int j) { return List(new AudienceYoukaiAI(), j); }
		public AudienceYoukaiAI List(AudienceYoukaiAI obj, int j)
		{
			int o = __offset(4);
			return o != 0 ? obj.__init(__indirect(__vector(o) + j * 4), bb) : null;
		}
		public int ListLength()
		{
			int o = __offset(4);
			// Returns 0 instead of failing when the vector field is absent, so a loop up to
			// ListLength runs no iterations on an empty table.
			return o != 0 ? __vector_len(o) : 0;
		}
	}
}
