/*
 * Reads one youkai model row in place from a FlatBuffers buffer: the asset path and model name,
 * then display tuning for several scenes, such as get, home, appeal, attack, music impact and
 * result. Most tuning values are 4-byte floats read with GetFloat, while Size, CameraAdjustment
 * and MusicImpactType are ints. Any field absent from the row reads as 0, 0.0f or null. Get
 * reaches rows through Database<YoukaiModel> rather than through this buffer.
 */
namespace MasterData
{
	using FlatBuffers;

	/// <summary>
	/// 妖怪のモデルと表示位置の調整値。テーブル youkai_models
	/// </summary>
	public class YoukaiModel : Table
	{
		public YoukaiModel() { }
		public static YoukaiModel GetRootAsYoukaiModel(ByteBuffer _bb) { return GetRootAsYoukaiModel(_bb, new YoukaiModel()); }
		public static YoukaiModel GetRootAsYoukaiModel(ByteBuffer _bb, YoukaiModel obj) { return (obj.__init(_bb.GetInt(_bb.position()) + _bb.position(), _bb)); }
		public YoukaiModel __init(int _i, ByteBuffer _bb)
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
		/// <summary>
		/// Size is an int while Scale and the other scale fields are floats, so they sit in
		/// separate slots (10 and 12) and are read with different calls.
		/// </summary>
		public int Size()
		{
			int o = __offset(10);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public float Scale()
		{
			int o = __offset(12);
			return o != 0 ? bb.GetFloat(o + bb_pos) : (float)0.0f;
		}
		public float GetScale()
		{
			int o = __offset(14);
			return o != 0 ? bb.GetFloat(o + bb_pos) : (float)0.0f;
		}
		public float HomeScale()
		{
			int o = __offset(16);
			return o != 0 ? bb.GetFloat(o + bb_pos) : (float)0.0f;
		}
		/// <summary>
		/// Each scale and offset is read on its own; nothing here combines them, so, for example,
		/// FixScale is not multiplied into Scale.
		/// </summary>
		public float FixScale()
		{
			int o = __offset(18);
			return o != 0 ? bb.GetFloat(o + bb_pos) : (float)0.0f;
		}
		/// <summary>
		/// FixAddPosX and FixAddPosY are a pair at slots 20 and 22; a row that sets only one leaves
		/// the other reading 0.0f.
		/// </summary>
		public float FixAddPosX()
		{
			int o = __offset(20);
			return o != 0 ? bb.GetFloat(o + bb_pos) : (float)0.0f;
		}
		public float FixAddPosY()
		{
			int o = __offset(22);
			return o != 0 ? bb.GetFloat(o + bb_pos) : (float)0.0f;
		}
		public float AppealScale()
		{
			int o = __offset(24);
			return o != 0 ? bb.GetFloat(o + bb_pos) : (float)0.0f;
		}
		public float AttackScale()
		{
			int o = __offset(26);
			return o != 0 ? bb.GetFloat(o + bb_pos) : (float)0.0f;
		}
		public float AdditionEffectPosY()
		{
			int o = __offset(28);
			return o != 0 ? bb.GetFloat(o + bb_pos) : (float)0.0f;
		}
		public float AdditionEffectScale()
		{
			int o = __offset(30);
			return o != 0 ? bb.GetFloat(o + bb_pos) : (float)0.0f;
		}
		public int CameraAdjustment()
		{
			int o = __offset(32);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		/// <summary>
		/// Returned as a raw int code with no enum conversion; the Y and Z offsets that follow are
		/// floats.
		/// </summary>
		public int MusicImpactType()
		{
			int o = __offset(34);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public float MusicImpactAddPosY()
		{
			int o = __offset(36);
			return o != 0 ? bb.GetFloat(o + bb_pos) : (float)0.0f;
		}
		public float MusicImpactAddPosZ()
		{
			int o = __offset(38);
			return o != 0 ? bb.GetFloat(o + bb_pos) : (float)0.0f;
		}
		public float ResultScale()
		{
			int o = __offset(40);
			return o != 0 ? bb.GetFloat(o + bb_pos) : (float)0.0f;
		}
		/// <summary>
		/// The win and lose result offsets are four separate floats at slots 42 to 48, so a row may
		/// give a win offset and leave the lose offset at 0.0f.
		/// </summary>
		public float ResultWinAddPosX()
		{
			int o = __offset(42);
			return o != 0 ? bb.GetFloat(o + bb_pos) : (float)0.0f;
		}
		public float ResultWinAddPosY()
		{
			int o = __offset(44);
			return o != 0 ? bb.GetFloat(o + bb_pos) : (float)0.0f;
		}
		public float ResultLoseAddPosX()
		{
			int o = __offset(46);
			return o != 0 ? bb.GetFloat(o + bb_pos) : (float)0.0f;
		}
		public float ResultLoseAddPosY()
		{
			int o = __offset(48);
			return o != 0 ? bb.GetFloat(o + bb_pos) : (float)0.0f;
		}

		/// <summary>
		/// Database&lt;YoukaiModel&gt;.Get と同じ（無いIDはログを出して null）
		/// </summary>
		public static YoukaiModel Get(int id)
		{
			// Uses the same lookup path as Youkai.Get and takes a row id, not a position in
			// YoukaiModels.
			return Database<YoukaiModel>.Get(id);
		}
	}
}
