/*
 * Reads one audience youkai model row: a string asset path and model name, an int size and camera
 * adjustment, and float scales and heights. Fields are looked up through the table's vtable on
 * each call, and missing ones read as 0, 0.0f or null.
 */
namespace MasterData
{
	using FlatBuffers;

	/// <summary>
	/// 客妖怪のモデル情報。テーブル audience_youkai_models
	/// </summary>
	public class AudienceYoukaiModel : Table
	{
		public AudienceYoukaiModel() { }
		public static AudienceYoukaiModel GetRootAsAudienceYoukaiModel(ByteBuffer _bb) { return GetRootAsAudienceYoukaiModel(_bb, new AudienceYoukaiModel()); }
		public static AudienceYoukaiModel GetRootAsAudienceYoukaiModel(ByteBuffer _bb, AudienceYoukaiModel obj) { return (obj.__init(_bb.GetInt(_bb.position()) + _bb.position(), _bb)); }
		public AudienceYoukaiModel __init(int _i, ByteBuffer _bb)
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
		public string Path()
		{
			int o = __offset(6);
			return o != 0 ? __string(o + bb_pos) : null;
		}
		public string Model()
		{
			int o = __offset(8);
			return o != 0 ? __string(o + bb_pos) : null;
		}
		public int Size()
		{
			int o = __offset(10);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public float Scale()
		{
			int o = __offset(12);
			// An absent Scale reads as 0.0f, not 1, so multiplying by it gives zero for a row that
			// never set it.
			return o != 0 ? bb.GetFloat(o + bb_pos) : (float)0.0f;
		}
		public float AttackScale()
		{
			int o = __offset(14);
			return o != 0 ? bb.GetFloat(o + bb_pos) : (float)0.0f;
		}
		public float OverheadHeight()
		{
			int o = __offset(16);
			return o != 0 ? bb.GetFloat(o + bb_pos) : (float)0.0f;
		}
		public int CameraAdjustment()
		{
			int o = __offset(18);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public float StageDetailPosY()
		{
			int o = __offset(20);
			return o != 0 ? bb.GetFloat(o + bb_pos) : (float)0.0f;
		}
	}
}
