/*
 * Reads an iOS asset bundle version row from the buffer. Id comes back as 0 when the field was not
 * written.
 */
namespace MasterData
{
	using FlatBuffers;

	/// <summary>
	/// iOS版アセットバンドル1件の版情報（Android版と同じ並び、読むのはIdだけ）。テーブル asset_bundle_version_ioss
	/// </summary>
	public class AssetBundleVersionIos : Table
	{
		public AssetBundleVersionIos() { }
		public static AssetBundleVersionIos GetRootAsAssetBundleVersionIos(ByteBuffer _bb) { return GetRootAsAssetBundleVersionIos(_bb, new AssetBundleVersionIos()); }
		/// <summary>
		/// Passing obj lets a caller reuse one reader instead of allocating a new one for each
		/// root.
		/// </summary>
		public static AssetBundleVersionIos GetRootAsAssetBundleVersionIos(ByteBuffer _bb, AssetBundleVersionIos obj) { return (obj.__init(_bb.GetInt(_bb.position()) + _bb.position(), _bb)); }
		public AssetBundleVersionIos __init(int _i, ByteBuffer _bb)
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
	}
}
