/*
 * Root of the instrument model table, holding InstrumentModel rows in one vector of table offsets.
 */
namespace MasterData
{
	using FlatBuffers;

	/// <summary>
	/// InstrumentModel の全行（list）を持つルート。テーブル instrument_models
	/// </summary>
	public class InstrumentModels : Table
	{
		public static InstrumentModels GetRootAsInstrumentModels(ByteBuffer _bb) { return GetRootAsInstrumentModels(_bb, new InstrumentModels()); }
		public static InstrumentModels GetRootAsInstrumentModels(ByteBuffer _bb, InstrumentModels obj) { return (obj.__init(_bb.GetInt(_bb.position()) + _bb.position(), _bb)); }
		public InstrumentModels __init(int _i, ByteBuffer _bb)
		{
			bb_pos = _i;
			bb = _bb;
			return this;
		}

		public InstrumentModel List(int j) { return List(new InstrumentModel(), j); }
		public InstrumentModel List(InstrumentModel obj, int j)
		{
			int o = __offset(4);
			// Returns null if the vector is absent. Otherwise it re-points obj at row j through
			// the 4-byte offset at the vector start plus 4*j.
			return o != 0 ? obj.__init(__indirect(__vector(o) + j * 4), bb) : null;
		}
		public int ListLength()
		{
			int o = __offset(4);
			return o != 0 ? __vector_len(o) : 0;
		}
	}
}
