/*
 * Reads one scripts row from a FlatBuffers buffer: a filename string plus seven int fields. Each
 * accessor resolves its vtable slot on every call. A missing field returns 0, or null for
 * Filename.
 */
namespace MasterData
{
	using FlatBuffers;

	/// <summary>
	/// スクリプトの起動条件。テーブル scripts
	/// </summary>
	public class Script : Table
	{
		public Script() { }
		public static Script GetRootAsScript(ByteBuffer _bb) { return GetRootAsScript(_bb, new Script()); }
		public static Script GetRootAsScript(ByteBuffer _bb, Script obj) { return (obj.__init(_bb.GetInt(_bb.position()) + _bb.position(), _bb)); }
		public Script __init(int _i, ByteBuffer _bb)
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
		public string Filename()
		{
			int o = __offset(6);
			return o != 0 ? __string(o + bb_pos) : null;
		}
		public int Scene()
		{
			int o = __offset(8);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int Timing()
		{
			int o = __offset(10);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int TutorialID1()
		{
			int o = __offset(12);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int TutorialID2()
		{
			int o = __offset(14);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		/// <summary>
		/// Value1 and Value2 carry no type or meaning of their own here; how they are interpreted
		/// is up to the caller.
		/// </summary>
		public int Value1()
		{
			int o = __offset(16);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int Value2()
		{
			int o = __offset(18);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
	}
}
