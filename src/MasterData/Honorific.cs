/*
 * Reads one honorific row, an Id and a Name string, from the buffer at the position set by __init.
 */
namespace MasterData
{
	using FlatBuffers;

	/// <summary>
	/// 称号。テーブル honorifics
	/// </summary>
	public class Honorific : Table
	{
		public Honorific() { }
		public static Honorific GetRootAsHonorific(ByteBuffer _bb) { return GetRootAsHonorific(_bb, new Honorific()); }
		public static Honorific GetRootAsHonorific(ByteBuffer _bb, Honorific obj) { return (obj.__init(_bb.GetInt(_bb.position()) + _bb.position(), _bb)); }
		public Honorific __init(int _i, ByteBuffer _bb)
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
			// Returns null when the Name field was not written.
			return o != 0 ? __string(o + bb_pos) : null;
		}
	}
}
