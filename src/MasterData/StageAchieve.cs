/*
 * Reads one row of stage achievement conditions in place from a FlatBuffers buffer. __init, or
 * GetRootAsStageAchieve for a buffer whose root is a single row, points the object at a table.
 * Each accessor then looks up its field in the row's vtable and reads the int stored there, giving
 * 0 when the row never wrote that field. The conditions and their parameters come as three
 * numbered pairs.
 */
namespace MasterData
{
	using FlatBuffers;

	/// <summary>
	/// ステージ実績の条件。テーブル stage_achieves
	/// </summary>
	public class StageAchieve : Table
	{
		public StageAchieve() { }
		public static StageAchieve GetRootAsStageAchieve(ByteBuffer _bb) { return GetRootAsStageAchieve(_bb, new StageAchieve()); }
		/// <summary>
		/// The buffer's first 4 bytes at position() hold the offset to the root table, so adding
		/// position() gives the table's absolute position.
		/// </summary>
		public static StageAchieve GetRootAsStageAchieve(ByteBuffer _bb, StageAchieve obj) { return (obj.__init(_bb.GetInt(_bb.position()) + _bb.position(), _bb)); }
		public StageAchieve __init(int _i, ByteBuffer _bb)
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
		public int Condition1()
		{
			// Field slots go up by 2 from 4 (vtable offset = 4 + 2 × field index), so Condition1
			// is field 1 at slot 6 and ConditionParameter3 is field 6 at slot 16.
			int o = __offset(6);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int ConditionParameter1()
		{
			int o = __offset(8);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int Condition2()
		{
			int o = __offset(10);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int ConditionParameter2()
		{
			int o = __offset(12);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int Condition3()
		{
			int o = __offset(14);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int ConditionParameter3()
		{
			int o = __offset(16);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
	}
}
