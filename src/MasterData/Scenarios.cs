/*
 * Root of scenarios, holding Scenario rows in a vector at slot 4. List(j) allocates a new Scenario
 * on each call. List(obj, j) re-points obj and returns it, so a reference held from an earlier
 * call changes row when obj is reused.
 */
namespace MasterData
{
	using FlatBuffers;

	/// <summary>
	/// Scenario の全行（list）を持つルート。テーブル scenarios
	/// </summary>
	public class Scenarios : Table
	{
		public static Scenarios GetRootAsScenarios(ByteBuffer _bb) { return GetRootAsScenarios(_bb, new Scenarios()); }
		public static Scenarios GetRootAsScenarios(ByteBuffer _bb, Scenarios obj) { return (obj.__init(_bb.GetInt(_bb.position()) + _bb.position(), _bb)); }
		public Scenarios __init(int _i, ByteBuffer _bb)
		{
			bb_pos = _i;
			bb = _bb;
			return this;
		}

		public Scenario List(int j) { return List(new Scenario(), j); }
		public Scenario List(Scenario obj, int j)
		{
			int o = __offset(4);
			return o != 0 ? obj.__init(__indirect(__vector(o) + j * 4), bb) : null;
		}
		public int ListLength()
		{
			int o = __offset(4);
			return o != 0 ? __vector_len(o) : 0;
		}
	}
}
