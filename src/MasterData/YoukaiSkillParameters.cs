/*
 * Root of the skill parameter data, holding a vector of offsets to YoukaiSkillParameter rows that
 * List(j) resolves and ListLength counts.
 */
namespace MasterData
{
	using FlatBuffers;

	/// <summary>
	/// YoukaiSkillParameter の全行（list）を持つルート。テーブル youkai_skill_parameters
	/// </summary>
	public class YoukaiSkillParameters : Table
	{
		public static YoukaiSkillParameters GetRootAsYoukaiSkillParameters(ByteBuffer _bb) { return GetRootAsYoukaiSkillParameters(_bb, new YoukaiSkillParameters()); }
		public static YoukaiSkillParameters GetRootAsYoukaiSkillParameters(ByteBuffer _bb, YoukaiSkillParameters obj) { return (obj.__init(_bb.GetInt(_bb.position()) + _bb.position(), _bb)); }
		public YoukaiSkillParameters __init(int _i, ByteBuffer _bb)
		{
			bb_pos = _i;
			bb = _bb;
			return this;
		}

		public YoukaiSkillParameter List(int j) { return List(new YoukaiSkillParameter(), j); }
		public YoukaiSkillParameter List(YoukaiSkillParameter obj, int j)
		{
			int o = __offset(4);
			// Row j's offset is read at vector start + j × 4 and followed; with no list field this
			// gives null and ListLength gives 0.
			return o != 0 ? obj.__init(__indirect(__vector(o) + j * 4), bb) : null;
		}
		public int ListLength()
		{
			int o = __offset(4);
			return o != 0 ? __vector_len(o) : 0;
		}
	}
}
