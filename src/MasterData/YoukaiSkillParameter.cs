/*
 * Reads one level's numbers for a youkai skill in place from a FlatBuffers buffer, keyed by
 * YoukaiSkillId and Level. The row holds the trigger parameter, probability, function parameter
 * and function time. Every field is an int read with GetInt, and an absent one reads as 0.
 */
namespace MasterData
{
	using FlatBuffers;

	/// <summary>
	/// スキルのレベルごとのパラメータ。テーブル youkai_skill_parameters
	/// </summary>
	public class YoukaiSkillParameter : Table
	{
		public YoukaiSkillParameter() { }
		public static YoukaiSkillParameter GetRootAsYoukaiSkillParameter(ByteBuffer _bb) { return GetRootAsYoukaiSkillParameter(_bb, new YoukaiSkillParameter()); }
		public static YoukaiSkillParameter GetRootAsYoukaiSkillParameter(ByteBuffer _bb, YoukaiSkillParameter obj) { return (obj.__init(_bb.GetInt(_bb.position()) + _bb.position(), _bb)); }
		public YoukaiSkillParameter __init(int _i, ByteBuffer _bb)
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
		public int YoukaiSkillId()
		{
			int o = __offset(6);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int Level()
		{
			int o = __offset(8);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int TriggerParameter()
		{
			int o = __offset(10);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		/// <summary>
		/// Stored as an int, unlike the float parameters of YoukaiAppealParameter, and a row
		/// without it gives 0.
		/// </summary>
		public int Probability()
		{
			int o = __offset(12);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int FunctionParameter()
		{
			int o = __offset(14);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int FunctionTime()
		{
			int o = __offset(16);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
	}
}
