/*
 * Root of scripts, with every Script row in a vector at slot 4. This class offers only index
 * access, so finding a row by Id, Scene or Timing means scanning List(j) for each j below
 * ListLength().
 */
namespace MasterData
{
	using FlatBuffers;

	/// <summary>
	/// Script の全行（list）を持つルート。テーブル scripts
	/// </summary>
	public class Scripts : Table
	{
		public static Scripts GetRootAsScripts(ByteBuffer _bb) { return GetRootAsScripts(_bb, new Scripts()); }
		public static Scripts GetRootAsScripts(ByteBuffer _bb, Scripts obj) { return (obj.__init(_bb.GetInt(_bb.position()) + _bb.position(), _bb)); }
		public Scripts __init(int _i, ByteBuffer _bb)
		{
			bb_pos = _i;
			bb = _bb;
			return this;
		}

		public Script List(int j) { return List(new Script(), j); }
		public Script List(Script obj, int j)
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
