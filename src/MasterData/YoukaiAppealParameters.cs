/*
 * Root of the appeal parameter data, holding a vector of offsets to YoukaiAppealParameter rows;
 * List(j) follows the offset at vector start + j × 4 and ListLength counts the rows, giving 0 when
 * the field is absent.
 */
namespace MasterData
{
	using FlatBuffers;

	/// <summary>
	/// YoukaiAppealParameter の全行（list）を持つルート。テーブル youkai_appeal_parameters
	/// </summary>
	public class YoukaiAppealParameters : Table
	{
		public static YoukaiAppealParameters GetRootAsYoukaiAppealParameters(ByteBuffer _bb) { return GetRootAsYoukaiAppealParameters(_bb, new YoukaiAppealParameters()); }
		public static YoukaiAppealParameters GetRootAsYoukaiAppealParameters(ByteBuffer _bb, YoukaiAppealParameters obj) { return (obj.__init(_bb.GetInt(_bb.position()) + _bb.position(), _bb)); }
		public YoukaiAppealParameters __init(int _i, ByteBuffer _bb)
		{
			bb_pos = _i;
			bb = _bb;
			return this;
		}

		public YoukaiAppealParameter List(int j) { return List(new YoukaiAppealParameter(), j); }
		public YoukaiAppealParameter List(YoukaiAppealParameter obj, int j)
		{
			int o = __offset(4);
			// When the list field is missing this returns null for any j, matching a ListLength of
			// 0.
			return o != 0 ? obj.__init(__indirect(__vector(o) + j * 4), bb) : null;
		}
		public int ListLength()
		{
			int o = __offset(4);
			return o != 0 ? __vector_len(o) : 0;
		}
	}
}
