/*
 * Reads one appeal technique row in place from a FlatBuffers buffer. It holds the name, the image,
 * folder, UI, 3D and voice asset names, a background flag, and rhythm and attack description
 * strings. Absent string fields read as null and absent int fields as 0.
 */
namespace MasterData
{
	using FlatBuffers;

	/// <summary>
	/// アピール技。テーブル youkai_appeals
	/// </summary>
	public class YoukaiAppeal : Table
	{
		public YoukaiAppeal() { }
		public static YoukaiAppeal GetRootAsYoukaiAppeal(ByteBuffer _bb) { return GetRootAsYoukaiAppeal(_bb, new YoukaiAppeal()); }
		public static YoukaiAppeal GetRootAsYoukaiAppeal(ByteBuffer _bb, YoukaiAppeal obj) { return (obj.__init(_bb.GetInt(_bb.position()) + _bb.position(), _bb)); }
		public YoukaiAppeal __init(int _i, ByteBuffer _bb)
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
		public string Name()
		{
			int o = __offset(6);
			return o != 0 ? __string(o + bb_pos) : null;
		}
		public string PngName()
		{
			int o = __offset(8);
			return o != 0 ? __string(o + bb_pos) : null;
		}
		public string AppealFolderName()
		{
			int o = __offset(10);
			return o != 0 ? __string(o + bb_pos) : null;
		}
		public string AppealUiPath()
		{
			int o = __offset(12);
			return o != 0 ? __string(o + bb_pos) : null;
		}
		public string Appeal3dPath()
		{
			int o = __offset(14);
			return o != 0 ? __string(o + bb_pos) : null;
		}
		public string AppealVoiceFileName()
		{
			int o = __offset(16);
			return o != 0 ? __string(o + bb_pos) : null;
		}
		/// <summary>
		/// The voice file name and cue name are separate fields read independently; either may be
		/// null when the row omits it.
		/// </summary>
		public string AppealVoiceCueName()
		{
			int o = __offset(18);
			return o != 0 ? __string(o + bb_pos) : null;
		}
		/// <summary>
		/// Returned as a raw int with no conversion to bool, and a row that omits it gives 0.
		/// </summary>
		public int IsDisableAppealBg()
		{
			int o = __offset(20);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public string RhythmDescription()
		{
			int o = __offset(22);
			return o != 0 ? __string(o + bb_pos) : null;
		}
		public string AttackDescription()
		{
			int o = __offset(24);
			return o != 0 ? __string(o + bb_pos) : null;
		}
	}
}
