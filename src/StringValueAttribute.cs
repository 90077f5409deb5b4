using System;

/// <summary>
/// Enum のフィールドに書いて最終的に文字列情報が取得できる属性の基底です。
/// </summary>
/// <remarks>
/// 継承した属性を Enum に記述し、拡張メソッドから取得してください。<br />
/// 拡張メソッドは個別に用意する必要があります。
/// </remarks>
[AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
class StringValueAttributeBase : Attribute
{
    /// <summary>
    /// コンストラクタです。
    /// </summary>
    /// <param name="value"></param>
    protected StringValueAttributeBase(string value)
    {
        Value = value;
    }

    /// <summary>
    /// 紐づく文字列を取得できます。
    /// </summary>
    internal string Value { get; private set; }

    /// <summary>
    /// Enum からこの属性に紐づく 文字列 を取得します。
    /// </summary>
    /// <typeparam name="T">Enumにこの属性を継承して記述した型。</typeparam>
    /// <param name="enumValue">呼び出し元の列挙体。</param>
    /// <returns>取得した文字列。</returns>
    internal static string Get<T>(Enum enumValue)
        where T : StringValueAttributeBase
    {
        // This overload throws when the attribute is missing. Pass isAllowUndefined true to get
        // null instead.
        return Get<T>(enumValue, false);
    }

    /// <summary>
    /// Enum からこの属性に紐づく 文字列 を取得します。
    /// </summary>
    /// <typeparam name="T">Enumにこの属性を継承して記述した型。</typeparam>
    /// <param name="enumValue">呼び出し元の列挙体。</param>
    /// <param name="isAllowUndefined">値が未定義でもエラーとしないなら true .</param>
    /// <returns>取得した文字列、isAllowUndefined == true かつ未定義のとき、null .</returns>
    internal static string Get<T>(Enum enumValue, bool isAllowUndefined)
        where T : StringValueAttributeBase
    {
        // A missing attribute throws unless isAllowUndefined is true. A null return can also come
        // from an attribute defined with a null value.
        T attribute = Utility.GetAttribute<T>(enumValue);

        if (attribute == null) {
            if (isAllowUndefined == true) {
                return null;
            }
            else {
                throw new Exception("attribute is not defined. attribute=[" + typeof(T).Name + "] enumType=[" + enumValue.GetType().Name + "] enumValue=[" + enumValue + "]");
            }
        }

        return attribute.Value;
    }
}

/// <summary>
/// Enum のフィールドに書いて文字列情報が取得できる属性です。
/// </summary>
class StringValueAttribute : StringValueAttributeBase
{
    internal StringValueAttribute(string value) : base(value) { }
}

/// <summary>
/// Enum のフィールドに書いて固有名情報が取得できる属性です。
/// </summary>
/// <remarks>
/// 画像アトラスのファイル名が必要な場合などでは ToString() で代用できます。<br />
/// ローカライズ文字列をキーにしたい場合などではこの属性が役立ちます。<br />
/// </remarks>
class NameAttribute : StringValueAttributeBase
{
    internal NameAttribute(string value) : base(value) { }
}

/// <summary>
/// Enum のフィールドに書いてラベル情報が取得できる属性です。
/// </summary>
class LabelAttribute : StringValueAttributeBase
{
    internal LabelAttribute(string value) : base(value) { }
}

/// <summary>
/// Enum のフィールドに書いて Resources フォルダ内のファイルパスが取得できる属性です。
/// </summary>
class ResourcesPathAttribute : StringValueAttributeBase
{
    internal ResourcesPathAttribute(string value) : base(value) { }
}

/// <summary>
/// Enum にある StringValueAttribute を簡易に扱うための拡張メソッドです。
/// </summary>
static class StringValueAttributeExtensions
{
    /// <summary>
    /// Enum から StringValueAttribute を取得します。
    /// </summary>
    /// <param name="enumValue"></param>
    /// <returns></returns>
    internal static string GetStringValue(this Enum enumValue)
    {
        // Throws when the member has no StringValueAttribute.
        return StringValueAttributeBase.Get<StringValueAttribute>(enumValue);
    }

    /// <summary>
    /// Enum から NameAttribute を取得します。
    /// </summary>
    /// <param name="enumValue"></param>
    /// <returns></returns>
    public static string GetName(this Enum enumValue)
    {
        // Throws when the member has no NameAttribute. For a plain name, ToString() works without
        // an attribute.
        return StringValueAttributeBase.Get<NameAttribute>(enumValue);
    }

    /// <summary>
    /// Enum から LabelAttribute を取得します。
    /// </summary>
    /// <param name="enumValue"></param>
    /// <returns></returns>
    internal static string GetLabel(this Enum enumValue)
    {
        return StringValueAttributeBase.Get<LabelAttribute>(enumValue);
    }

    /// <summary>
    /// Enum から ResourcesPathAttribute を取得します。
    /// </summary>
    /// <param name="enumValue"></param>
    /// <returns></returns>
    internal static string GetResourcesPath(this Enum enumValue)
    {
        return StringValueAttributeBase.Get<ResourcesPathAttribute>(enumValue);
    }
}
