/*
 * Root of the iOS hash table, with all rows in one vector read on demand. ListLength gives the
 * count, or 0 when the vector is missing, and List gives row j.
 */
namespace MasterData
{
	using FlatBuffers;

	/// <summary>
	/// AssetBundleHashiOS の全行（list）を持つルート。テーブル asset_bundle_hash_ioss
	/// </summary>
	public class AssetBundleHashiOSs : Table
	{
		public static AssetBundleHashiOSs GetRootAsAssetBundleHashiOSs(ByteBuffer _bb) { return GetRootAsAssetBundleHashiOSs(_bb, new AssetBundleHashiOSs()); }
		public static AssetBundleHashiOSs GetRootAsAssetBundleHashiOSs(ByteBuffer _bb, AssetBundleHashiOSs obj) { return (obj.__init(_bb.GetInt(_bb.position()) + _bb.position(), _bb)); }
		public AssetBundleHashiOSs __init(int _i, ByteBuffer _bb)
		{
			bb_pos = _i;
			bb = _bb;
			return this;
		}

		public AssetBundleHashiOS List(int j) { return List(new AssetBundleHashiOS(), j); }
		public AssetBundleHashiOS List(AssetBundleHashiOS obj, int j)
		{
			int o = __offset(4);
			// Row j's offset is stored at j * 4 in the vector. List returns null only when the
			// whole vector is absent, not for a j out of range.
			return o != 0 ? obj.__init(__indirect(__vector(o) + j * 4), bb) : null;
		}
		public int ListLength()
		{
			int o = __offset(4);
			return o != 0 ? __vector_len(o) : 0;
		}
	}
}
