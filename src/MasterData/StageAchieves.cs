/*
 * Root table of the stage achievement data: its single field is a vector of offsets to
 * StageAchieve rows, which List(j) turns into row objects and ListLength counts.
 */
namespace MasterData
{
	using FlatBuffers;

	/// <summary>
	/// StageAchieve の全行（list）を持つルート。テーブル stage_achieves
	/// </summary>
	public class StageAchieves : Table
	{
		public static StageAchieves GetRootAsStageAchieves(ByteBuffer _bb) { return GetRootAsStageAchieves(_bb, new StageAchieves()); }
		public static StageAchieves GetRootAsStageAchieves(ByteBuffer _bb, StageAchieves obj) { return (obj.__init(_bb.GetInt(_bb.position()) + _bb.position(), _bb)); }
		public StageAchieves __init(int _i, ByteBuffer _bb)
		{
			bb_pos = _i;
			bb = _bb;
			return this;
		}

		public StageAchieve List(int j) { return List(new StageAchieve(), j); }
		public StageAchieve List(StageAchieve obj, int j)
		{
			int o = __offset(4);
			// Each element is a 4-byte offset, so row j's offset is read at vector start + j × 4
			// (for j = 2, start + 8) and then followed; callers keep j below ListLength().
			return o != 0 ? obj.__init(__indirect(__vector(o) + j * 4), bb) : null;
		}
		public int ListLength()
		{
			int o = __offset(4);
			return o != 0 ? __vector_len(o) : 0;
		}
	}
}
