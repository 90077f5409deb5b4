/*
 * One row of the iOS asset bundle hash table, read in place from a FlatBuffers buffer. Only the id
 * field in slot 4 is read.
 */
namespace MasterData
{
	using FlatBuffers;

	/// <summary>
	/// iOS版アセットバンドルのハッシュ（Android版と同じ並び、読むのはIdだけ）。テーブル asset_bundle_hash_ioss
	/// </summary>
	public class AssetBundleHashiOS : Table
	{
		public AssetBundleHashiOS() { }
		public static AssetBundleHashiOS GetRootAsAssetBundleHashiOS(ByteBuffer _bb) { return GetRootAsAssetBundleHashiOS(_bb, new AssetBundleHashiOS()); }
		public static AssetBundleHashiOS GetRootAsAssetBundleHashiOS(ByteBuffer _bb, AssetBundleHashiOS obj) { return (obj.__init(_bb.GetInt(_bb.position()) + _bb.position(), _bb)); }
		public AssetBundleHashiOS __init(int _i, ByteBuffer _bb)
		{
			bb_pos = _i;
			bb = _bb;
			return this;
		}

		public int Id()
		{
			// __offset gives 0 when the row lacks the field, so the id then reads as 0.
			int o = __offset(4);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
	}
}
