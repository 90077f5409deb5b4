using System;
using UnityEngine;

/// <summary>
/// 地域を指定する属性の基底です。
/// </summary>
[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
class RegionValueAttributeBase : Attribute
{
    /// <summary>
    /// コンストラクタです。
    /// </summary>
    /// <param name="region"></param>
    internal RegionValueAttributeBase(GameRegion region)
    {
        Region = region;
    }

    /// <summary>
    /// 地域を取得できます。
    /// </summary>
    internal GameRegion Region { get; private set; }

    /// <summary>
    /// 条件に合う属性を取得します。
    /// </summary>
    /// <typeparam name="T">属性として定義された型。</typeparam>
    /// <param name="enumValue">列挙体の値。</param>
    /// <param name="region">条件とする地域。</param>
    /// <returns></returns>
    internal static T Search<T>(Enum enumValue, GameRegion region)
        where T : RegionValueAttributeBase
    {
        // Only the first attribute with a matching region is used, so extra entries for the same
        // region are ignored.
        T[] attributes = Utility.GetAttributes<T>(enumValue);

        foreach (T attribute in attributes) {
            if (attribute.Region == region) {
                return attribute;
            }
        }

        // A missing region is only a warning with a null result, not an exception like
        // StringValueAttributeBase.Get.
        Debug.LogWarning("リージョンに一致した定義がありません. type=" + typeof(T) + " enum=[" + enumValue.GetType() + "." + enumValue + "] region=[" + region + "]");

        return null;
    }
}

/// <summary>
/// 地域と 文字列値 のセットを指定できる属性の基底です。
/// </summary>
class RegionStringValueAttributeBase : RegionValueAttributeBase
{
    /// <summary>
    /// コンストラクタです。
    /// </summary>
    /// <param name="region">地域。</param>
    /// <param name="value">指定の地域に対応する文字列値。</param>
    internal RegionStringValueAttributeBase(GameRegion region, string value) : base(region)
    {
        Value = value;
    }

    /// <summary>
    /// 文字列値を取得します。
    /// </summary>
    internal string Value { get; private set; }
}

/// <summary>
/// 地域ごとの固有名を指定するための属性です。
/// </summary>
class RegionNameAttribute : RegionStringValueAttributeBase
{
    internal RegionNameAttribute(GameRegion region, string value) : base(region, value) { }
}

/// <summary>
/// 地域に関する情報を取得するための拡張メソッドです。
/// </summary>
static class RegionAttributeExtensions
{
    /// <summary>
    /// 地域ごとの固有名を取得します。
    /// </summary>
    /// <param name="enumValue">RegionAttributeが定義されているenum型の値。</param>
    /// <param name="region">地域。</param>
    /// <returns></returns>
    internal static string GetRegionName(this Enum enumValue, GameRegion region)
    {
        RegionNameAttribute attr = RegionValueAttributeBase.Search<RegionNameAttribute>(enumValue, region);
        if (attr != null) {
            return attr.Value;
        }

        return null;
    }
}
