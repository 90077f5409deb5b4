/*
 * Reads one BGM playtime adjustment row: an Id, a string Name and an int Time, each looked up
 * through the vtable.
 */
namespace MasterData
{
	using FlatBuffers;

	/// <summary>
	/// 端末ごとのBGM再生時間の調整値。テーブル bgm_playtime_adjustments
	/// </summary>
	public class BgmPlaytimeAdjustment : Table
	{
		public BgmPlaytimeAdjustment() { }
		public static BgmPlaytimeAdjustment GetRootAsBgmPlaytimeAdjustment(ByteBuffer _bb) { return GetRootAsBgmPlaytimeAdjustment(_bb, new BgmPlaytimeAdjustment()); }
		public static BgmPlaytimeAdjustment GetRootAsBgmPlaytimeAdjustment(ByteBuffer _bb, BgmPlaytimeAdjustment obj) { return (obj.__init(_bb.GetInt(_bb.position()) + _bb.position(), _bb)); }
		public BgmPlaytimeAdjustment __init(int _i, ByteBuffer _bb)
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
		public int Time()
		{
			int o = __offset(8);
			// Time is a raw int that reads as 0 when unset, so an absent value and an explicit
			// zero adjustment look the same.
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
	}
}
