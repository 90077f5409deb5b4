/*
 * Loads the Android asset bundle hash table and returns the hash from the one record stored under
 * key 1.
 */
using System.Collections.Generic;
using MasterData;

public class AssetBundleHashDatabase : Database<AssetBundleHashAndroid>
{
	public static readonly string Name = "asset_bundle_hash_androids";

	public static void Initialize()
	{
		Database<AssetBundleHashAndroid>.InitializeCommon(Name);
	}

	public static string GetHash()
	{
		Dictionary< int, AssetBundleHashAndroid > all = GetAllList();

		// 最新版一つのみ所持される
		AssetBundleHashAndroid hashData = all[ 1 ];

		// The dictionary from GetAllList must hold key 1, or the indexer above throws
		// KeyNotFoundException.
		return hashData.Hash();

	}
}
