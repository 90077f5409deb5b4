/*
 * Reads one audience youkai AI row: two int settings and two float accumulation values after the
 * Id, each fetched through the vtable when called.
 */
namespace MasterData
{
	using FlatBuffers;

	/// <summary>
	/// 客妖怪の動き方（Idは客妖怪ID）。テーブル audience_youkai_ais
	/// </summary>
	public class AudienceYoukaiAI : Table
	{
		public AudienceYoukaiAI() { }
		public static AudienceYoukaiAI GetRootAsAudienceYoukaiAI(ByteBuffer _bb) { return GetRootAsAudienceYoukaiAI(_bb, new AudienceYoukaiAI()); }
		public static AudienceYoukaiAI GetRootAsAudienceYoukaiAI(ByteBuffer _bb, AudienceYoukaiAI obj) { return (obj.__init(_bb.GetInt(_bb.position()) + _bb.position(), _bb)); }
		public AudienceYoukaiAI __init(int _i, ByteBuffer _bb)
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
		public int MovePriority()
		{
			int o = __offset(6);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int StartPosition()
		{
			int o = __offset(8);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public float RowMoveAccumulation()
		{
			int o = __offset(10);
			// Floats are read as 4 bytes at the field's position. An unwritten field returns 0.0f,
			// the same as an explicit zero.
			return o != 0 ? bb.GetFloat(o + bb_pos) : (float)0.0f;
		}
		public float BackMoveAccumulation()
		{
			int o = __offset(12);
			return o != 0 ? bb.GetFloat(o + bb_pos) : (float)0.0f;
		}
	}
}
