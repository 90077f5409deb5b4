/*
 * Reads one youkai master row in place from a FlatBuffers buffer and offers static lookups that go
 * through Database<Youkai>. The accessors cover ints such as rarity, attribute and the ids of the
 * model, five instrument models, appeal and skill, and strings such as name, description, file
 * keyword and the get line. An absent int field reads as 0 and an absent string as null. Nothing
 * here writes to the buffer.
 */
namespace MasterData
{
	using FlatBuffers;

	/// <summary>
	/// 妖怪マスターの1行。テーブル youkais
	/// </summary>
	public class Youkai : Table
	{
		public Youkai() { }
		public static Youkai GetRootAsYoukai(ByteBuffer _bb) { return GetRootAsYoukai(_bb, new Youkai()); }
		public static Youkai GetRootAsYoukai(ByteBuffer _bb, Youkai obj) { return (obj.__init(_bb.GetInt(_bb.position()) + _bb.position(), _bb)); }
		public Youkai __init(int _i, ByteBuffer _bb)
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
		/// <summary>
		/// Strings are decoded from the buffer on each call, so repeated calls each build a new
		/// string.
		/// </summary>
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
		public string FileKeyword()
		{
			int o = __offset(10);
			return o != 0 ? __string(o + bb_pos) : null;
		}
		public string GetSerif()
		{
			int o = __offset(12);
			return o != 0 ? __string(o + bb_pos) : null;
		}
		public int Rarity()
		{
			int o = __offset(14);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int YoukaiAttribute()
		{
			int o = __offset(16);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int YoukaiModelId()
		{
			int o = __offset(18);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int InstrumentModelId()
		{
			int o = __offset(20);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		/// <summary>
		/// The five instrument model ids sit in consecutive slots 20 to 28 and are read
		/// independently; a row that omits one of them gives 0 for it.
		/// </summary>
		public int InstrumentModelId2()
		{
			int o = __offset(22);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int InstrumentModelId3()
		{
			int o = __offset(24);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int InstrumentModelId4()
		{
			int o = __offset(26);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int InstrumentModelId5()
		{
			int o = __offset(28);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int YoukaiAppealId()
		{
			int o = __offset(30);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int YoukaiSkillId()
		{
			int o = __offset(32);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}

		/// <summary>
		/// Database&lt;Youkai&gt;.Get と同じ（無いIDはログを出して null）
		/// </summary>
		public static Youkai Get(int id)
		{
			// Goes through Database<Youkai> rather than a list, so it takes a row id, not a
			// position in any list.
			return Database<Youkai>.Get(id);
		}
		public static System.Collections.Generic.Dictionary<int, Youkai> GetAllList()
		{
			// Hands back the dictionary that Database<Youkai>.GetAllList returns, keyed by int.
			return Database<Youkai>.GetAllList();
		}
	}
}
