/*
 * Reads one level's stats for a youkai in place from a FlatBuffers buffer. The row holds the
 * youkai id and level that key it, the experience value, and HP, performance, technique, agility
 * and defense. All fields are ints read with GetInt, and any field absent from the row reads as 0.
 */
namespace MasterData
{
	using FlatBuffers;

	/// <summary>
	/// 妖怪のレベルごとのパラメータ（同じ妖怪の行は続けて並ぶ）。テーブル youkai_parameters
	/// </summary>
	public class YoukaiParameter : Table
	{
		public YoukaiParameter() { }
		public static YoukaiParameter GetRootAsYoukaiParameter(ByteBuffer _bb) { return GetRootAsYoukaiParameter(_bb, new YoukaiParameter()); }
		public static YoukaiParameter GetRootAsYoukaiParameter(ByteBuffer _bb, YoukaiParameter obj) { return (obj.__init(_bb.GetInt(_bb.position()) + _bb.position(), _bb)); }
		public YoukaiParameter __init(int _i, ByteBuffer _bb)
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
		/// <summary>
		/// YoukaiId and Level are separate fields; this class offers no lookup by the pair and only
		/// reads the row it was pointed at.
		/// </summary>
		public int YoukaiId()
		{
			int o = __offset(6);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int Level()
		{
			int o = __offset(8);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int Exp()
		{
			int o = __offset(10);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int Hp()
		{
			int o = __offset(12);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int Performance()
		{
			int o = __offset(14);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int Technique()
		{
			int o = __offset(16);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int Agility()
		{
			int o = __offset(18);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int Defense()
		{
			int o = __offset(20);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
	}
}
