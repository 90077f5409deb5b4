/*
 * Reads one item master row: Name, Description and ItemIcon strings, Category, Function and Rarity
 * ints, an ItemParam1, and link ids to a youkai, medal, music and music score. Each accessor
 * resolves its field through the vtable. Absent fields give 0 or null, so a link id of 0 reads the
 * same as one that was never written. The static Get forwards to Database<Item>.
 */
namespace MasterData
{
	using FlatBuffers;

	/// <summary>
	/// アイテムマスターの1行。テーブル items
	/// </summary>
	public class Item : Table
	{
		public Item() { }
		public static Item GetRootAsItem(ByteBuffer _bb) { return GetRootAsItem(_bb, new Item()); }
		public static Item GetRootAsItem(ByteBuffer _bb, Item obj) { return (obj.__init(_bb.GetInt(_bb.position()) + _bb.position(), _bb)); }
		public Item __init(int _i, ByteBuffer _bb)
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
		public string ItemIcon()
		{
			int o = __offset(10);
			return o != 0 ? __string(o + bb_pos) : null;
		}
		public int Category()
		{
			int o = __offset(12);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int Function()
		{
			int o = __offset(14);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int Rarity()
		{
			int o = __offset(16);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int ItemParam1()
		{
			int o = __offset(18);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int YoukaiId()
		{
			int o = __offset(20);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int MedalId()
		{
			// Slots run from 4 to 26 in steps of 2, one per field in order, so MedalId at slot 22
			// is the tenth field.
			int o = __offset(22);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int MusicId()
		{
			int o = __offset(24);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int MusicScoreId()
		{
			int o = __offset(26);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}

		/// <summary>
		/// Database&lt;Item&gt;.Get と同じ（無いIDはログを出して null）
		/// </summary>
		public static Item Get(int id)
		{
			return Database<Item>.Get(id);
		}
	}
}
