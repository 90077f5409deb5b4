/*
 * Reads one per-level parameter row for an audience youkai: the owning youkai id, the level and
 * five int stats. Every field is an int fetched through the vtable and defaults to 0 when absent.
 */
namespace MasterData
{
	using FlatBuffers;

	/// <summary>
	/// 客妖怪のレベルごとのパラメータ（同じ客妖怪の行は続けて並ぶ）。テーブル audience_youkai_parameters
	/// </summary>
	public class AudienceYoukaiParameter : Table
	{
		public AudienceYoukaiParameter() { }
		public static AudienceYoukaiParameter GetRootAsAudienceYoukaiParameter(ByteBuffer _bb) { return GetRootAsAudienceYoukaiParameter(_bb, new AudienceYoukaiParameter()); }
		public static AudienceYoukaiParameter GetRootAsAudienceYoukaiParameter(ByteBuffer _bb, AudienceYoukaiParameter obj) { return (obj.__init(_bb.GetInt(_bb.position()) + _bb.position(), _bb)); }
		/// <summary>
		/// __init only records the table position and the buffer. No field is read until an
		/// accessor runs, so the same reader can be pointed at another row without reading
		/// anything.
		/// </summary>
		public AudienceYoukaiParameter __init(int _i, ByteBuffer _bb)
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
		public int AudienceYoukaiId()
		{
			int o = __offset(6);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int Level()
		{
			int o = __offset(8);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int Hp()
		{
			int o = __offset(10);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int Attack()
		{
			int o = __offset(12);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int Defense()
		{
			int o = __offset(14);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int Agility()
		{
			int o = __offset(16);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		/// <summary>
		/// GetExp is a stored field, not a computation; it reads the int in slot 18.
		/// </summary>
		public int GetExp()
		{
			int o = __offset(18);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
	}
}
