/*
 * Reads one game constant row of Id, Name and Value. Value is a string, so a numeric constant has
 * to be parsed by whoever reads it.
 */
namespace MasterData
{
	using FlatBuffers;

	/// <summary>
	/// ゲーム定数（Nameで引き、Valueは文字列で持つ）。テーブル game_constants
	/// </summary>
	public class GameConstant : Table
	{
		public GameConstant() { }
		public static GameConstant GetRootAsGameConstant(ByteBuffer _bb) { return GetRootAsGameConstant(_bb, new GameConstant()); }
		public static GameConstant GetRootAsGameConstant(ByteBuffer _bb, GameConstant obj) { return (obj.__init(_bb.GetInt(_bb.position()) + _bb.position(), _bb)); }
		public GameConstant __init(int _i, ByteBuffer _bb)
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
		public string Value()
		{
			int o = __offset(8);
			// Returns null, not an empty string, when the Value field was not written.
			return o != 0 ? __string(o + bb_pos) : null;
		}
	}
}
