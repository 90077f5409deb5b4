/*
 * Reads one level's numbers for an appeal technique in place from a FlatBuffers buffer, keyed by
 * YoukaiAppealId and Level. The rhythm and attack function parameters are 4-byte floats read with
 * GetFloat, and the rest are ints read with GetInt. An absent field of either kind reads as zero.
 */
namespace MasterData
{
	using FlatBuffers;

	/// <summary>
	/// アピール技のレベルごとのパラメータ（同じ技の行は続けて並ぶ）。テーブル youkai_appeal_parameters
	/// </summary>
	public class YoukaiAppealParameter : Table
	{
		public YoukaiAppealParameter() { }
		public static YoukaiAppealParameter GetRootAsYoukaiAppealParameter(ByteBuffer _bb) { return GetRootAsYoukaiAppealParameter(_bb, new YoukaiAppealParameter()); }
		public static YoukaiAppealParameter GetRootAsYoukaiAppealParameter(ByteBuffer _bb, YoukaiAppealParameter obj) { return (obj.__init(_bb.GetInt(_bb.position()) + _bb.position(), _bb)); }
		public YoukaiAppealParameter __init(int _i, ByteBuffer _bb)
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
		public int YoukaiAppealId()
		{
			int o = __offset(6);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		/// <summary>
		/// Level is a plain int on each row; this class offers no lookup by technique and level, it
		/// only reads the row it was pointed at.
		/// </summary>
		public int Level()
		{
			int o = __offset(8);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		/// <summary>
		/// An absent field gives 0.0f, which a caller cannot tell apart from a stored zero.
		/// </summary>
		public float RhythmFunctionParameter()
		{
			int o = __offset(10);
			return o != 0 ? bb.GetFloat(o + bb_pos) : (float)0.0f;
		}
		public float AttackFunctionParameter()
		{
			int o = __offset(12);
			return o != 0 ? bb.GetFloat(o + bb_pos) : (float)0.0f;
		}
		public int AttackFunctionTime()
		{
			int o = __offset(14);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int AttackGaugeConsumption()
		{
			int o = __offset(16);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
	}
}
