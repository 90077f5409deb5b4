/*
 * Root of the audience youkai table. Its single vector field holds offsets to AudienceYoukai rows,
 * which are read by index.
 */
namespace MasterData
{
	using FlatBuffers;

	/// <summary>
	/// AudienceYoukai の全行（list）を持つルート。テーブル audience_youkais
	/// </summary>
	public class AudienceYoukais : Table
	{
		public static AudienceYoukais GetRootAsAudienceYoukais(ByteBuffer _bb) { return GetRootAsAudienceYoukais(_bb, new AudienceYoukais()); }
		public static AudienceYoukais GetRootAsAudienceYoukais(ByteBuffer _bb, AudienceYoukais obj) { return (obj.__init(_bb.GetInt(_bb.position()) + _bb.position(), _bb)); }
		public AudienceYoukais __init(int _i, ByteBuffer _bb)
		{
			bb_pos = _i;
			bb = _bb;
			return this;
		}

		public AudienceYoukai List(int j) { return List(new AudienceYoukai(), j); }
		public AudienceYoukai List(AudienceYoukai obj, int j)
		{
			int o = __offset(4);
			// j must stay below ListLength(). The row is found by following the 4-byte offset
			// stored at slot j of the vector.
			return o != 0 ? obj.__init(__indirect(__vector(o) + j * 4), bb) : null;
		}
		public int ListLength()
		{
			int o = __offset(4);
			return o != 0 ? __vector_len(o) : 0;
		}
	}
}
