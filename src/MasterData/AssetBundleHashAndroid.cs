/*
 * One row of the Android asset bundle hash table, read in place from a FlatBuffers buffer: an id
 * in slot 4 and a hash string in slot 6.
 */
namespace MasterData
{
	using FlatBuffers;

	/// <summary>
	/// Android版アセットバンドルのハッシュ（最新版の1行のみ）。テーブル asset_bundle_hash_androids
	/// </summary>
	public class AssetBundleHashAndroid : Table
	{
		public AssetBundleHashAndroid() { }
		public static AssetBundleHashAndroid GetRootAsAssetBundleHashAndroid(ByteBuffer _bb) { return GetRootAsAssetBundleHashAndroid(_bb, new AssetBundleHashAndroid()); }
		public static AssetBundleHashAndroid GetRootAsAssetBundleHashAndroid(ByteBuffer _bb, AssetBundleHashAndroid obj) { return (obj.__init(_bb.GetInt(_bb.position()) + _bb.position(), _bb)); }
		public AssetBundleHashAndroid __init(int _i, ByteBuffer _bb)
		{
			bb_pos = _i;
			bb = _bb;
			return this;
		}

		public int Id()
		{
			// __offset gives 0 when the row has no such field, and then the id reads as 0 instead
			// of throwing.
			int o = __offset(4);
			return o != 0 ? bb.GetInt(o + bb_pos) : (int)0;
		}
		public string Hash()
		{
			int o = __offset(6);
			return o != 0 ? __string(o + bb_pos) : null;
		}
	}
}
