/*
 * Root of the parameter table, exposing every level row through one vector of table offsets.
 */
namespace MasterData
{
	using FlatBuffers;

	/// <summary>
	/// AudienceYoukaiParameter の全行（list）を持つルート。テーブル audience_youkai_parameters
	/// </summary>
	public class AudienceYoukaiParameters : Table
	{
		public static AudienceYoukaiParameters GetRootAsAudienceYoukaiParameters(ByteBuffer _bb) { return GetRootAsAudienceYoukaiParameters(_bb, new AudienceYoukaiParameters()); }
		public static AudienceYoukaiParameters GetRootAsAudienceYoukaiParameters(ByteBuffer _bb, AudienceYoukaiParameters obj) { return (obj.__init(_bb.GetInt(_bb.position()) + _bb.position(), _bb)); }
		public AudienceYoukaiParameters __init(int _i, ByteBuffer _bb)
		{
			bb_pos = _i;
			bb = _bb;
			return this;
		}

		/// <summary>
		/// Creates a new AudienceYoukaiParameter on each call. Pass one to the two-argument
		/// overload to reuse it while scanning many rows.
		/// </summary>
		public AudienceYoukaiParameter List(int j) { return List(new AudienceYoukaiParameter(), j); }
		public AudienceYoukaiParameter List(AudienceYoukaiParameter obj, int j)
		{
			int o = __offset(4);
			return o != 0 ? obj.__init(__indirect(__vector(o) + j * 4), bb) : null;
		}
		public int ListLength()
		{
			// An absent vector field reads as length 0.
			int o = __offset(4);
			return o != 0 ? __vector_len(o) : 0;
		}
	}
}
