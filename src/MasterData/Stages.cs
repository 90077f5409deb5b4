/*
 * Root of the stage data, holding a vector of offsets to Stage rows; List(j) resolves row j
 * through that vector, and when the list field is absent ListLength gives 0 and List gives null.
 */
namespace MasterData
{
	using FlatBuffers;

	/// <summary>
	/// Stage の全行（list）を持つルート。テーブル stages
	/// </summary>
	public class Stages : Table
	{
		public static Stages GetRootAsStages(ByteBuffer _bb) { return GetRootAsStages(_bb, new Stages()); }
		public static Stages GetRootAsStages(ByteBuffer _bb, Stages obj) { return (obj.__init(_bb.GetInt(_bb.position()) + _bb.position(), _bb)); }
		public Stages __init(int _i, ByteBuffer _bb)
		{
			bb_pos = _i;
			bb = _bb;
			return this;
		}

		public Stage List(int j) { return List(new Stage(), j); }
		public Stage List(Stage obj, int j)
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
