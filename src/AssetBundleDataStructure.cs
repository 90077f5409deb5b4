/*
 * Plain data shapes for asset bundle downloads: one version row per bundle as read from the
 * master, and the per-partition lists of bundles to fetch. The two static names mark the entries
 * that carry the hash of a whole patch or of the whole first download rather than of a single
 * bundle.
 */
using System.Collections.Generic;

/// <summary>
/// アセットバンドルのダウンロード情報の構造
/// </summary>
public class AssetBundleDataStructure
{
	/// <summary>パッチ全体のハッシュを持つ要素のバンドル名</summary>
	public static readonly string PatchDataHashString = "PatchDataHashString";
	/// <summary>初回ダウンロード全体のハッシュを持つ要素のバンドル名</summary>
	public static readonly string FirstDownloadDataHashString = "FirstDownloadDataHashString";

	/// <summary>
	/// バージョン情報1件（マスターの1行）
	/// </summary>
	public class AssetBundleVersionData
	{
		/// <summary>
		/// Set once by the constructor and exposed only through the getter methods below, so a
		/// version row cannot change after it is built.
		/// </summary>
		private readonly int partitionNumber;
		private readonly string assetBundleName;
		private readonly string assetBundleHash;
		private readonly int residentCacheNumber;
		private readonly int patchNumber;

		public AssetBundleVersionData(int partitionNumber, string assetBundleName, string assetBundleHash, int residentCacheNumber, int patchNumber)
		{
			this.partitionNumber = partitionNumber;
			this.assetBundleName = assetBundleName;
			this.assetBundleHash = assetBundleHash;
			this.residentCacheNumber = residentCacheNumber;
			this.patchNumber = patchNumber;
		}

		public int PartitionNumber() { return partitionNumber; }
		public string AssetBundleName() { return assetBundleName; }
		public string AssetBundleHash() { return assetBundleHash; }
		public int ResidentCacheNumber() { return residentCacheNumber; }
		public int PatchNumber() { return patchNumber; }
	}

	/// <summary>
	/// ダウンロードするアセットバンドル1件
	/// </summary>
	public class AssetBundleData
	{
		public string AssetBundleName;
		public string Hash;
		public int ResidentCacheNumber;
		/// <summary>バンドル名を"/"で分けたもの（最後がファイル名）</summary>
		public List<string> FolderList = new List<string>();
	}

	/// <summary>
	/// 分割ダウンロードの1区切り
	/// </summary>
	public class PartitionData
	{
		public int PartitionNumber;
		/// <summary>
		/// Starts empty, so bundles can be added without a null check.
		/// </summary>
		public List<AssetBundleData> AssetBundleDataList = new List<AssetBundleData>();
	}
}
