/*
 * Loads the Android asset bundle version master table named "asset_bundle_version_androids"
 * through the shared Database base.
 */
using MasterData;

public class AssetBundleVersionDatabase : Database<AssetBundleVersionAndroid>
{
    public static readonly string Name = "asset_bundle_version_androids";

    public static void Initialize()
    {
        Database<AssetBundleVersionAndroid>.InitializeCommon(Name);
    }

}
