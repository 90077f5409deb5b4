/*
 * Reads one Android asset bundle version row from the shared ByteBuffer. GetRootAs or the parent
 * list's List sets the table position. Each accessor then finds its field through the table's
 * vtable and returns 0 or null when that field was not written.
 */
namespace MasterData
{
	using FlatBuffers;

	/// <summary>
	/// Android版アセットバンドル1件の版情報。テーブル asset_bundle_version_androids
	/// </summary>
	public class AssetBundleVersionAndroid : Table
	{
		public AssetBundleVersionAndroid() { }
		public static AssetBundleVersionAndroid GetRootAsAssetBundleVersionAndroid(ByteBuffer _bb) { return GetRootAsAssetBundleVersionAndroid(_bb, new AssetBundleVersionAndroid()); }
		/// <summary>
		/// The table position is the int stored at the buffer's current position plus that
		/// position. For example, position 0 holding 12 puts the table at byte 12.
		/// </summary>
		public static AssetBundleVersionAndroid GetRootAsAssetBundleVersionAndroid(ByteBuffer _bb, AssetBundleVersionAndroid obj) { return (obj.__init(_bb.GetInt(_bb.position()) + _bb.position(), _bb)); }
		public AssetBundleVersionAndroid __init(int _i, ByteBuffer _bb)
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
		public string AssetBundleName()
		{
			int o = __offset(6);
			return o != 0 ? __string(o + bb_pos) : null;
		}
		public string AssetBundleHash()
		{
			int o = __offset(8);
			return o != 0 ? __string(o + bb_pos) : null;
		}
		public int PatchNumber()
		{
			int o = __offset(10);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int PartitionNumber()
		{
			int o = __offset(12);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public int ResidentCacheNumber()
		{
			int o = __offset(14);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
	}
}
