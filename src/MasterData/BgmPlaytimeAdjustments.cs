/*
 * Root of the BGM adjustment table. Rows are reached by index through a vector of offsets, so
 * finding one by Name means scanning from 0 to ListLength().
 */
namespace MasterData
{
	using FlatBuffers;

	/// <summary>
	/// BgmPlaytimeAdjustment の全行（list）を持つルート。テーブル bgm_playtime_adjustments
	/// </summary>
	public class BgmPlaytimeAdjustments : Table
	{
		public static BgmPlaytimeAdjustments GetRootAsBgmPlaytimeAdjustments(ByteBuffer _bb) { return GetRootAsBgmPlaytimeAdjustments(_bb, new BgmPlaytimeAdjustments()); }
		public static BgmPlaytimeAdjustments GetRootAsBgmPlaytimeAdjustments(ByteBuffer _bb, BgmPlaytimeAdjustments obj) { return (obj.__init(_bb.GetInt(_bb.position()) + _bb.position(), _bb)); }
		public BgmPlaytimeAdjustments __init(int _i, ByteBuffer _bb)
		{
			bb_pos = _i;
			bb = _bb;
			return this;
		}

		public BgmPlaytimeAdjustment List(int j) { return List(new BgmPlaytimeAdjustment(), j); }
		/// <summary>
		/// Re-initializes and returns the given obj, or returns null if the vector field is
		/// missing.
		/// </summary>
		public BgmPlaytimeAdjustment List(BgmPlaytimeAdjustment obj, int j)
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
