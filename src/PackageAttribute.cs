/*
 * Defines enum-field attributes for package identifiers keyed by region and client type, package
 * and host names keyed by region, and a boolean key flag, plus extension methods that read them.
 * The string getters look up the first attribute whose region, and where used client type, match
 * through the base-class Search, and return null when none matches, while IsKey throws when the
 * field has no IsKeyAttribute.
 */
using System;

/// <summary>
/// 指定リージョンのクライアントアプリバージョンチェック情報テーブルの record.identifier 検索範囲を指定します。
/// </summary>
class PackageIdentifierAttribute : RegionClientTypeStringValueAttributeBase
{
    /// <summary>
    /// AllowMultiple on the base lets one enum field carry one of these per region and client-type
    /// pair.
    /// </summary>
    internal PackageIdentifierAttribute(GameRegion region, ClientType clientType, string value) : base(region, clientType, value) { }
}

/// <summary>
/// パッケージ名を指定します。
/// </summary>
class PackageNameAttribute : RegionStringValueAttributeBase
{
    internal PackageNameAttribute(GameRegion region, string value) : base(region, value) { }
}

/// <summary>
/// ホスト名を指定します。
/// </summary>
class HostNameAttribute : RegionStringValueAttributeBase
{
    internal HostNameAttribute(GameRegion region, string value) : base(region, value) { }
}

/// <summary>
/// メインキーの属性を指定します。
/// </summary>
class IsKeyAttribute : BoolValueAttributeBase
{
    internal IsKeyAttribute(bool value) : base(value) { }
}

/// <summary>
/// パッケージに関する情報を取得するための拡張メソッドです。
/// </summary>
static class PackageAttributeExtensions
{
    /// <summary>
    /// クライアントアプリ種別ごとのバージョンチェック情報テーブルにアクセスする際に使う record.identifier を取得します。
    /// </summary>
    /// <param name="enumValue">PackageAttributeが定義されているenum型の値。</param>
    /// <param name="region">地域。</param>
    /// <param name="clientType">クライアントアプリ種別。</param>
    /// <returns></returns>
    public static string GetPackageIdentifier(this Enum enumValue, GameRegion region, ClientType clientType)
    {
        // Search logs a warning itself when nothing matches, so the null return below needs no
        // extra logging.
        PackageIdentifierAttribute attr = RegionClientTypeValueAttributeBase.Search<PackageIdentifierAttribute>(enumValue, region, clientType);
        if (attr != null) {
            return attr.Value;
        }

        return null;
    }

    /// <summary>
    /// 指定リージョンのパッケージ名を取得します。
    /// </summary>
    /// <param name="enumValue">PackageAttributeが定義されているenum型の値。</param>
    /// <param name="region">地域。</param>
    /// <returns></returns>
    public static string GetPackageName(this Enum enumValue, GameRegion region)
    {
        // If two attributes share a region, the first one returned by Utility.GetAttributes wins.
        PackageNameAttribute attr = RegionValueAttributeBase.Search<PackageNameAttribute>(enumValue, region);
        if (attr != null) {
            return attr.Value;
        }

        return null;
    }

    /// <summary>
    /// 指定リージョンのホスト名を取得します。
    /// </summary>
    /// <param name="enumValue">PackageAttributeが定義されているenum型の値。</param>
    /// <param name="region">地域。</param>
    /// <returns></returns>
    public static string GetHostName(this Enum enumValue, GameRegion region)
    {
        HostNameAttribute attr = RegionValueAttributeBase.Search<HostNameAttribute>(enumValue, region);
        if (attr != null) {
            return attr.Value;
        }

        return null;
    }

    /// <summary>
    /// メインキーの取得を確認します。
    /// </summary>
    /// <param name="enumValue">PackageAttributeが定義されているenum型の値。</param>
    /// <returns></returns>
    public static bool IsKey(this Enum enumValue)
    {
        // Uses the non-tolerant Get, so an enum field lacking IsKeyAttribute throws instead of
        // returning false.
        return BoolValueAttributeBase.Get<IsKeyAttribute>(enumValue);
    }
}
