/*
 * Reads one scenarios row: four 32-bit ints at vtable slots 4, 6, 8 and 10, read directly from the
 * buffer that __init points it at. Any field the row omits reads as 0, so a stored 0 ItemCount
 * cannot be told apart from an absent one.
 */
namespace MasterData
{
	using FlatBuffers;

	/// <summary>
	/// シナリオ。テーブル scenarios
	/// </summary>
	public class Scenario : Table
	{
		public Scenario() { }
		public static Scenario GetRootAsScenario(ByteBuffer _bb) { return GetRootAsScenario(_bb, new Scenario()); }
		public static Scenario GetRootAsScenario(ByteBuffer _bb, Scenario obj) { return (obj.__init(_bb.GetInt(_bb.position()) + _bb.position(), _bb)); }
		public Scenario __init(int _i, ByteBuffer _bb)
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
		public int PrerequireUnlockId()
		{
			int o = __offset(6);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int ItemId()
		{
			int o = __offset(8);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int ItemCount()
		{
			int o = __offset(10);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
	}
}
