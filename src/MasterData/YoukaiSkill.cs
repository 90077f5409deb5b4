/*
 * Reads one youkai skill row in place from a FlatBuffers buffer: two description strings, one of
 * them for unit selection, and the int codes Trigger and Function. Absent strings read as null and
 * absent ints as 0.
 */
namespace MasterData
{
	using FlatBuffers;

	/// <summary>
	/// 妖怪のスキル。テーブル youkai_skills
	/// </summary>
	public class YoukaiSkill : Table
	{
		public YoukaiSkill() { }
		public static YoukaiSkill GetRootAsYoukaiSkill(ByteBuffer _bb) { return GetRootAsYoukaiSkill(_bb, new YoukaiSkill()); }
		public static YoukaiSkill GetRootAsYoukaiSkill(ByteBuffer _bb, YoukaiSkill obj) { return (obj.__init(_bb.GetInt(_bb.position()) + _bb.position(), _bb)); }
		public YoukaiSkill __init(int _i, ByteBuffer _bb)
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
		public string Description()
		{
			int o = __offset(6);
			return o != 0 ? __string(o + bb_pos) : null;
		}
		public string DescriptionUnitselect()
		{
			int o = __offset(8);
			return o != 0 ? __string(o + bb_pos) : null;
		}
		/// <summary>
		/// Trigger and Function are raw int codes; the per-level amounts that go with them are held
		/// in YoukaiSkillParameter rows, not here.
		/// </summary>
		public int Trigger()
		{
			int o = __offset(10);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int Function()
		{
			int o = __offset(12);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
	}
}
