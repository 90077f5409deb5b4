/*
 * Root of the Android version table. Its single vector field holds offsets to
 * AssetBundleVersionAndroid rows, so callers read ListLength first and then fetch rows by index
 * with List.
 */
namespace MasterData
{
	using FlatBuffers;

	/// <summary>
	/// AssetBundleVersionAndroid の全行（list）を持つルート。テーブル asset_bundle_version_androids
	/// </summary>
	public class AssetBundleVersionAndroids : Table
	{
		public static AssetBundleVersionAndroids GetRootAsAssetBundleVersionAndroids(ByteBuffer _bb) { return GetRootAsAssetBundleVersionAndroids(_bb, new AssetBundleVersionAndroids()); }
		public static AssetBundleVersionAndroids GetRootAsAssetBundleVersionAndroids(ByteBuffer _bb, AssetBundleVersionAndroids obj) { return (obj.__init(_bb.GetInt(_bb.position()) + _bb.position(), _bb)); }
		public AssetBundleVersionAndroids __init(int _i, ByteBuffer _bb)
		{
			bb_pos = _i;
			bb = _bb;
			return this;
		}

		public AssetBundleVersionAndroid List(int j) { return List(new AssetBundleVersionAndroid(), j); }
		public AssetBundleVersionAndroid List(AssetBundleVersionAndroid obj, int j)
		{
			int o = __offset(4);
			// Each vector element is a 4-byte offset, so row j's slot is at the vector start plus
			// j*4. __indirect follows that offset to the row table, and j must stay within
			// 0..ListLength()-1.
			return o != 0 ? obj.__init(__indirect(__vector(o) + j * 4), bb) : null;
		}
		public int ListLength()
		{
			int o = __offset(4);
			return o != 0 ? __vector_len(o) : 0;
		}
	}
}
