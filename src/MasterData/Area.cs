/*
 * Reads one row of the areas table in place from a FlatBuffers buffer. __init records the buffer
 * and the row's position. Each getter looks up its field slot and returns 0 or null when the row
 * lacks that field.
 */
namespace MasterData
{
	using FlatBuffers;

	/// <summary>
	/// エリアマスターの1行。テーブル areas
	/// </summary>
	public class Area : Table
	{
		public Area() { }
		public static Area GetRootAsArea(ByteBuffer _bb) { return GetRootAsArea(_bb, new Area()); }
		/// <summary>
		/// The first int at the buffer's position is the offset of the root table, so it is added
		/// to that position.
		/// </summary>
		public static Area GetRootAsArea(ByteBuffer _bb, Area obj) { return (obj.__init(_bb.GetInt(_bb.position()) + _bb.position(), _bb)); }
		public Area __init(int _i, ByteBuffer _bb)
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
		public string Description()
		{
			int o = __offset(8);
			return o != 0 ? __string(o + bb_pos) : null;
		}
		public string Icon()
		{
			int o = __offset(10);
			return o != 0 ? __string(o + bb_pos) : null;
		}
		public string PrefabName()
		{
			int o = __offset(12);
			return o != 0 ? __string(o + bb_pos) : null;
		}
	}
}
