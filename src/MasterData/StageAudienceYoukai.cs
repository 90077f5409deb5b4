/*
 * Reads one row of a stage's audience-youkai draw table in place from a FlatBuffers buffer, with
 * the row addressed by __init or by GetRootAsStageAudienceYoukai. Every field is an int, and a
 * field absent from the row's vtable reads as 0, so a row that omits Weight gives a weight of 0.
 */
namespace MasterData
{
	using FlatBuffers;

	/// <summary>
	/// ステージの客妖怪抽選テーブルの1行。テーブル stage_audience_youkais
	/// </summary>
	public class StageAudienceYoukai : Table
	{
		public StageAudienceYoukai() { }
		public static StageAudienceYoukai GetRootAsStageAudienceYoukai(ByteBuffer _bb) { return GetRootAsStageAudienceYoukai(_bb, new StageAudienceYoukai()); }
		public static StageAudienceYoukai GetRootAsStageAudienceYoukai(ByteBuffer _bb, StageAudienceYoukai obj) { return (obj.__init(_bb.GetInt(_bb.position()) + _bb.position(), _bb)); }
		/// <summary>
		/// Returns this, so a list reader can point one object at many rows in turn instead of
		/// allocating a new one for each.
		/// </summary>
		public StageAudienceYoukai __init(int _i, ByteBuffer _bb)
		{
			bb_pos = _i;
			bb = _bb;
			return this;
		}

		public int Id()
		{
			int o = __offset(4);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int AudienceTableId()
		{
			int o = __offset(6);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int AudienceYoukaiId()
		{
			int o = __offset(8);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int AudienceYoukaiLevel()
		{
			int o = __offset(10);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int AudienceYoukaiGerapoint()
		{
			int o = __offset(12);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int Weight()
		{
			int o = __offset(14);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
	}
}
