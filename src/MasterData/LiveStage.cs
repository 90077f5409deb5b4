/*
 * Reads one live stage row that holds only strings after the Id. These are path and model pairs
 * for the normal stage, the attack mode stage and the audience, plus a camera path and the
 * CameraCsv and AudienceCameraCsv strings. Each accessor resolves its slot through the vtable and
 * returns null when that string was not written.
 */
namespace MasterData
{
	using FlatBuffers;

	/// <summary>
	/// ライブの背景ステージとカメラ。テーブル live_stages
	/// </summary>
	public class LiveStage : Table
	{
		public LiveStage() { }
		public static LiveStage GetRootAsLiveStage(ByteBuffer _bb) { return GetRootAsLiveStage(_bb, new LiveStage()); }
		public static LiveStage GetRootAsLiveStage(ByteBuffer _bb, LiveStage obj) { return (obj.__init(_bb.GetInt(_bb.position()) + _bb.position(), _bb)); }
		public LiveStage __init(int _i, ByteBuffer _bb)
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
		public string AttackModePath()
		{
			int o = __offset(10);
			return o != 0 ? __string(o + bb_pos) : null;
		}
		public string AttackModeModel()
		{
			int o = __offset(12);
			return o != 0 ? __string(o + bb_pos) : null;
		}
		public string AudiencePath()
		{
			int o = __offset(14);
			return o != 0 ? __string(o + bb_pos) : null;
		}
		public string AudienceModel()
		{
			int o = __offset(16);
			return o != 0 ? __string(o + bb_pos) : null;
		}
		public string CameraPath()
		{
			int o = __offset(18);
			return o != 0 ? __string(o + bb_pos) : null;
		}
		public string CameraCsv()
		{
			// __string decodes from the buffer on every call and does not cache the result.
			int o = __offset(20);
			return o != 0 ? __string(o + bb_pos) : null;
		}
		public string AudienceCameraCsv()
		{
			int o = __offset(22);
			return o != 0 ? __string(o + bb_pos) : null;
		}
	}
}
