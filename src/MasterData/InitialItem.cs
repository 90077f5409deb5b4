/*
 * Reads one initial item row: an ItemId and its ItemCount, both ints that default to 0 when
 * absent.
 */
namespace MasterData
{
	using FlatBuffers;

	/// <summary>
	/// 初回所有アイテム。テーブル initial_items
	/// </summary>
	public class InitialItem : Table
	{
		public InitialItem() { }
		public static InitialItem GetRootAsInitialItem(ByteBuffer _bb) { return GetRootAsInitialItem(_bb, new InitialItem()); }
		public static InitialItem GetRootAsInitialItem(ByteBuffer _bb, InitialItem obj) { return (obj.__init(_bb.GetInt(_bb.position()) + _bb.position(), _bb)); }
		public InitialItem __init(int _i, ByteBuffer _bb)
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
		public int ItemId()
		{
			int o = __offset(6);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int ItemCount()
		{
			int o = __offset(8);
			// A missing ItemCount reads as 0, the same as a count of zero.
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
	}
}
