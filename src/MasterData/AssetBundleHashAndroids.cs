/*
 * Root of the Android hash table, holding its rows in one vector. Callers get the count from
 * ListLength and then fetch rows by index with List.
 */
namespace MasterData
{
	using FlatBuffers;

	/// <summary>
	/// AssetBundleHashAndroid の全行（list）を持つルート。テーブル asset_bundle_hash_androids
	/// </summary>
	public class AssetBundleHashAndroids : Table
	{
		public static AssetBundleHashAndroids GetRootAsAssetBundleHashAndroids(ByteBuffer _bb) { return GetRootAsAssetBundleHashAndroids(_bb, new AssetBundleHashAndroids()); }
		public static AssetBundleHashAndroids GetRootAsAssetBundleHashAndroids(ByteBuffer _bb, AssetBundleHashAndroids obj) { return (obj.__init(_bb.GetInt(_bb.position()) + _bb.position(), _bb)); }
		public AssetBundleHashAndroids __init(int _i, ByteBuffer _bb)
		{
			bb_pos = _i;
			bb = _bb;
			return this;
		}

		/// <summary>
		/// This overload makes a new row object on each call; the other reuses the one passed in
		/// and re-points it at row j.
		/// </summary>
		public AssetBundleHashAndroid List(int j) { return List(new AssetBundleHashAndroid(), j); }
		public AssetBundleHashAndroid List(AssetBundleHashAndroid obj, int j)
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
