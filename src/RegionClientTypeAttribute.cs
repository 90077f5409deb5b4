using System;
using UnityEngine;

/// <summary>
/// 地域 および クライアントアプリ種別 を指定する属性の基底です。
/// </summary>
[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
class RegionClientTypeValueAttributeBase : Attribute
{
    /// <summary>
    /// コンストラクタです。
    /// </summary>
    /// <param name="region">地域。</param>
    /// <param name="clientType">クライアントアプリ種別。</param>
    internal RegionClientTypeValueAttributeBase(GameRegion region, ClientType clientType)
    {
        Region = region;
        ClientType = clientType;
    }

    /// <summary>
    /// 地域を取得できます。
    /// </summary>
    internal GameRegion Region { get; private set; }

    /// <summary>
    /// クライアントアプリ種別を取得できます。
    /// </summary>
    internal ClientType ClientType { get; private set; }

    /// <summary>
    /// 条件に合う属性を取得します。
    /// </summary>
    /// <typeparam name="T">属性として定義された型。</typeparam>
    /// <param name="enumValue">列挙体の値。</param>
    /// <param name="region">条件とする地域。</param>
    /// <param name="clientType">条件とするクライアントアプリ種別。</param>
    /// <returns></returns>
    internal static T Search<T>(Enum enumValue, GameRegion region, ClientType clientType)
        where T : RegionClientTypeValueAttributeBase
    {
        // Both region and client type must match. A member with only a region match still yields
        // null.
        T[] attributes = Utility.GetAttributes<T>(enumValue);

        foreach (T attribute in attributes) {
            if (attribute.Region == region && attribute.ClientType == clientType) {
                return attribute;
            }
        }

        // A missing pair logs a warning and returns null instead of throwing, so callers must
        // handle null.
        Debug.LogWarning("条件に一致した定義がありません. type=" + typeof(T) + " enum=[" + enumValue.GetType() + "." + enumValue + "] region=[" + region + "] clientType=[" + clientType + "]");

        return null;
    }
}

/// <summary>
/// 地域と 文字列値 のセットを指定できる属性の基底です。
/// </summary>
class RegionClientTypeStringValueAttributeBase : RegionClientTypeValueAttributeBase
{
    /// <summary>
    /// コンストラクタです。
    /// </summary>
    /// <param name="region">地域。</param>
    /// <param name="clientType">クライアントアプリ種別。</param>
    /// <param name="value">指定の地域に対応する文字列値。</param>
    internal RegionClientTypeStringValueAttributeBase(GameRegion region, ClientType clientType, string value) : base(region, clientType)
    {
        Value = value;
    }

    /// <summary>
    /// 文字列値を取得します。
    /// </summary>
    internal string Value { get; private set; }
}

/// <summary>
/// 地域ごとにクライアントアプリ種別まで区切った固有名を指定するための属性です。
/// </summary>
class RegionClientTypeNameAttribute : RegionClientTypeStringValueAttributeBase
{
    internal RegionClientTypeNameAttribute(GameRegion region, ClientType clientType, string value) : base(region, clientType, value) { }
}

/// <summary>
/// 地域・クライアントアプリ種別に関する情報を取得するための拡張メソッドです。
/// </summary>
static class RegionClientTypeAttributeExtensions
{
    /// <summary>
    /// 地域ごとの固有名を取得します。
    /// </summary>
    /// <param name="enumValue">RegionClientTypeAttributeが定義されているenum型の値。</param>
    /// <param name="region">地域。</param>
    /// <param name="clientType">クライアントアプリ種別。</param>
    /// <returns></returns>
    internal static string GetRegionClientTypeName(this Enum enumValue, GameRegion region, ClientType clientType)
    {
        // Returns null, after Search logs a warning, when no attribute matches the region and
        // client type pair.
        RegionClientTypeNameAttribute attr = RegionClientTypeValueAttributeBase.Search<RegionClientTypeNameAttribute>(enumValue, region, clientType);
        if (attr != null) {
            return attr.Value;
        }

        return null;
    }
}
