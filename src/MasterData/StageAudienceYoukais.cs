/*
 * Root of the stage audience-youkai data, holding the vector of StageAudienceYoukai rows that
 * List(j) and ListLength read.
 */
namespace MasterData
{
	using FlatBuffers;

	/// <summary>
	/// StageAudienceYoukai の全行（list）を持つルート。テーブル stage_audience_youkais
	/// </summary>
	public class StageAudienceYoukais : Table
	{
		public static StageAudienceYoukais GetRootAsStageAudienceYoukais(ByteBuffer _bb) { return GetRootAsStageAudienceYoukais(_bb, new StageAudienceYoukais()); }
		public static StageAudienceYoukais GetRootAsStageAudienceYoukais(ByteBuffer _bb, StageAudienceYoukais obj) { return (obj.__init(_bb.GetInt(_bb.position()) + _bb.position(), _bb)); }
		public StageAudienceYoukais __init(int _i, ByteBuffer _bb)
		{
			bb_pos = _i;
			bb = _bb;
			return this;
		}

		public StageAudienceYoukai List(int j) { return List(new StageAudienceYoukai(), j); }
		/// <summary>
		/// This overload re-points the given obj and returns it, so a loop from 0 to ListLength() -
		/// 1 can read every row with one instance; a row object returned earlier then shows the new
		/// row.
		/// </summary>
		public StageAudienceYoukai List(StageAudienceYoukai obj, int j)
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
