/*
 * Reads the live_stages root table from a FlatBuffers buffer and exposes its LiveStage rows as a
 * vector at vtable slot 4. GetRootAsLiveStages sets the table start, then ListLength and List(j)
 * read that vector.
 */
namespace MasterData
{
	using FlatBuffers;

	/// <summary>
	/// LiveStage の全行（list）を持つルート。テーブル live_stages
	/// </summary>
	public class LiveStages : Table
	{
		public static LiveStages GetRootAsLiveStages(ByteBuffer _bb) { return GetRootAsLiveStages(_bb, new LiveStages()); }
		public static LiveStages GetRootAsLiveStages(ByteBuffer _bb, LiveStages obj) { return (obj.__init(_bb.GetInt(_bb.position()) + _bb.position(), _bb)); }
		public LiveStages __init(int _i, ByteBuffer _bb)
		{
			bb_pos = _i;
			bb = _bb;
			return this;
		}

		public LiveStage List(int j) { return List(new LiveStage(), j); }
		public LiveStage List(LiveStage obj, int j)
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
