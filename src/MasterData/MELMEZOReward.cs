/*
 * Reads one melmezo_rewards row directly from a shared FlatBuffers buffer. __init only records the
 * table start and the buffer. Each accessor looks up its vtable slot and reads from there, so an
 * absent field reads as 0, or as null for TextImageFileName.
 */
namespace MasterData
{
	using FlatBuffers;

	/// <summary>
	/// L5ID連携の報酬。テーブル melmezo_rewards
	/// </summary>
	public class MELMEZOReward : Table
	{
		public MELMEZOReward() { }
		public static MELMEZOReward GetRootAsMELMEZOReward(ByteBuffer _bb) { return GetRootAsMELMEZOReward(_bb, new MELMEZOReward()); }
		public static MELMEZOReward GetRootAsMELMEZOReward(ByteBuffer _bb, MELMEZOReward obj) { return (obj.__init(_bb.GetInt(_bb.position()) + _bb.position(), _bb)); }
		public MELMEZOReward __init(int _i, ByteBuffer _bb)
		{
			bb_pos = _i;
			bb = _bb;
			return this;
		}

		public int Id()
		{
			int o = __offset(4);
			// Slots rise by two per field from 4, so Rank at slot 6 is the second field. __offset
			// returns 0 when the row leaves the field out.
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int Rank()
		{
			int o = __offset(6);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int Item1Id()
		{
			int o = __offset(8);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int Item1Count()
		{
			int o = __offset(10);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int Item2Id()
		{
			int o = __offset(12);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int Item2Count()
		{
			int o = __offset(14);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int Youkai1Level()
		{
			int o = __offset(16);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int Youkai2Level()
		{
			int o = __offset(18);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public string TextImageFileName()
		{
			int o = __offset(20);
			return o != 0 ? __string(o + bb_pos) : null;
		}
	}
}
