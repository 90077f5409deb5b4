/*
 * Root of the iOS version table, exposing its rows as one vector of table offsets read through
 * ListLength and List.
 */
namespace MasterData
{
	using FlatBuffers;

	/// <summary>
	/// AssetBundleVersionIos の全行（list）を持つルート。テーブル asset_bundle_version_ioss
	/// </summary>
	public class AssetBundleVersionIoss : Table
	{
		public static AssetBundleVersionIoss GetRootAsAssetBundleVersionIoss(ByteBuffer _bb) { return GetRootAsAssetBundleVersionIoss(_bb, new AssetBundleVersionIoss()); }
		public static AssetBundleVersionIoss GetRootAsAssetBundleVersionIoss(ByteBuffer _bb, AssetBundleVersionIoss obj) { return (obj.__init(_bb.GetInt(_bb.position()) + _bb.position(), _bb)); }
		public AssetBundleVersionIoss __init(int _i, ByteBuffer _bb)
		{
			bb_pos = _i;
			bb = _bb;
			return this;
		}

		/// <summary>
		/// Allocates a new row reader on every call; the two-argument overload avoids that inside
		/// loops.
		/// </summary>
		public AssetBundleVersionIos List(int j) { return List(new AssetBundleVersionIos(), j); }
		public AssetBundleVersionIos List(AssetBundleVersionIos obj, int j)
		{
			int o = __offset(4);
			// The passed obj is re-pointed and returned, so a reference kept from an earlier call
			// now reads row j. Null means the vector field is absent.
			return o != 0 ? obj.__init(__indirect(__vector(o) + j * 4), bb) : null;
		}
		public int ListLength()
		{
			int o = __offset(4);
			return o != 0 ? __vector_len(o) : 0;
		}
	}
}
