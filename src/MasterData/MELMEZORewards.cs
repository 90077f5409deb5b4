/*
 * Root of melmezo_rewards. Its one vector, at slot 4, holds every MELMEZOReward row.
 */
namespace MasterData
{
	using FlatBuffers;

	/// <summary>
	/// MELMEZOReward の全行（list）を持つルート。テーブル melmezo_rewards
	/// </summary>
	public class MELMEZORewards : Table
	{
		public static MELMEZORewards GetRootAsMELMEZORewards(ByteBuffer _bb) { return GetRootAsMELMEZORewards(_bb, new MELMEZORewards()); }
		public static MELMEZORewards GetRootAsMELMEZORewards(ByteBuffer _bb, MELMEZORewards obj) { return (obj.__init(_bb.GetInt(_bb.position()) + _bb.position(), _bb)); }
		public MELMEZORewards __init(int _i, ByteBuffer _bb)
		{
			bb_pos = _i;
			bb = _bb;
			return this;
		}

		public MELMEZOReward List(int j) { return List(new MELMEZOReward(), j); }
		public MELMEZOReward List(MELMEZOReward obj, int j)
		{
			int o = __offset(4);
			// Each vector entry is a 4-byte offset, so row j is found through __indirect at the
			// vector start plus 4*j. j is not checked against ListLength here.
			return o != 0 ? obj.__init(__indirect(__vector(o) + j * 4), bb) : null;
		}
		public int ListLength()
		{
			int o = __offset(4);
			return o != 0 ? __vector_len(o) : 0;
		}
	}
}
