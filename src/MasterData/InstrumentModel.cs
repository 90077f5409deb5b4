/*
 * Reads one instrument model row: Category and Rarity ints, plus strings for the model and
 * animator asset paths and names and up to three sound effect file names. Fields resolve through
 * the vtable on each call. The static Get passes id lookups to Database<InstrumentModel>.
 */
namespace MasterData
{
	using FlatBuffers;

	/// <summary>
	/// 楽器モデル。テーブル instrument_models
	/// </summary>
	public class InstrumentModel : Table
	{
		public InstrumentModel() { }
		public static InstrumentModel GetRootAsInstrumentModel(ByteBuffer _bb) { return GetRootAsInstrumentModel(_bb, new InstrumentModel()); }
		public static InstrumentModel GetRootAsInstrumentModel(ByteBuffer _bb, InstrumentModel obj) { return (obj.__init(_bb.GetInt(_bb.position()) + _bb.position(), _bb)); }
		public InstrumentModel __init(int _i, ByteBuffer _bb)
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
		public int Category()
		{
			int o = __offset(6);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int Rarity()
		{
			int o = __offset(8);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public string ModelPath()
		{
			int o = __offset(10);
			return o != 0 ? __string(o + bb_pos) : null;
		}
		public string Model()
		{
			int o = __offset(12);
			return o != 0 ? __string(o + bb_pos) : null;
		}
		public string AnimatorPath()
		{
			int o = __offset(14);
			return o != 0 ? __string(o + bb_pos) : null;
		}
		public string Animator()
		{
			int o = __offset(16);
			return o != 0 ? __string(o + bb_pos) : null;
		}
		public string SeFileName1()
		{
			// SeFileName1..3 occupy slots 18, 20 and 22. An unset one reads as null, so a row can
			// yield fewer than three names.
			int o = __offset(18);
			return o != 0 ? __string(o + bb_pos) : null;
		}
		public string SeFileName2()
		{
			int o = __offset(20);
			return o != 0 ? __string(o + bb_pos) : null;
		}
		public string SeFileName3()
		{
			int o = __offset(22);
			return o != 0 ? __string(o + bb_pos) : null;
		}

		/// <summary>
		/// Database&lt;InstrumentModel&gt;.Get と同じ（無いIDはログを出して null）
		/// </summary>
		public static InstrumentModel Get(int id)
		{
			// Only forwards the id; any lookup or caching happens inside
			// Database<InstrumentModel>.
			return Database<InstrumentModel>.Get(id);
		}
	}
}
