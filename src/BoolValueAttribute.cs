using System;

/// <summary>
/// Enum のフィールドに書いて bool 型情報が取得できる属性の基底です。
/// </summary>
/// <remarks>
/// 継承した属性を Enum に記述し、拡張メソッドから取得してください。<br />
/// 拡張メソッドは個別に用意する必要があります。
/// </remarks>
[AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
class BoolValueAttributeBase : Attribute
{
    /// <summary>
    /// コンストラクタです。
    /// </summary>
    /// <param name="value"></param>
    protected BoolValueAttributeBase(bool value)
    {
        Value = value;
    }

    /// <summary>
    /// 紐づく値を取得できます。
    /// </summary>
    internal bool Value { get; private set; }

    /// <summary>
    /// Enum からこの属性に紐づく boolean 値を取得します。
    /// </summary>
    /// <typeparam name="T">Enumにこの属性を継承して記述した型。</typeparam>
    /// <param name="enumValue">呼び出し元の列挙体。</param>
    /// <returns>取得した値。</returns>
    internal static bool Get<T>(Enum enumValue)
        where T : BoolValueAttributeBase
    {
        // This overload treats a missing attribute as an error and throws.
        return Get<T>(enumValue, false);
    }

    /// <summary>
    /// Enum からこの属性に紐づく boolean 値を取得します。
    /// </summary>
    /// <typeparam name="T">Enumにこの属性を継承して記述した型。</typeparam>
    /// <param name="enumValue">呼び出し元の列挙体。</param>
    /// <param name="isAllowUndefined">値が未定義でもエラーとしないなら true .</param>
    /// <returns>取得した値、isAllowUndefined == true かつ未定義のとき、false .</returns>
    internal static bool Get<T>(Enum enumValue, bool isAllowUndefined)
        where T : BoolValueAttributeBase
    {
        // With isAllowUndefined true, a missing attribute returns false, which looks the same as
        // an explicit false value.
        T attribute = Utility.GetAttribute<T>(enumValue);

        if (attribute == null) {
            if (isAllowUndefined == true) {
                return false;
            }
            else {
                throw new Exception("attribute is not defined. attribute=[" + typeof(T).Name + "] enumType=[" + enumValue.GetType().Name + "] enumValue=[" + enumValue + "]");
            }
        }

        return attribute.Value;
    }
}

/// <summary>
/// Enum のフィールドに書いて bool 型情報が取得できる属性です。
/// </summary>
class BoolValueAttribute : BoolValueAttributeBase
{
    internal BoolValueAttribute(bool value) : base(value) { }
}

/// <summary>
/// Enum のフィールドに書いて使えるフラグ指定属性です。
/// </summary>
class FlagAttribute : BoolValueAttributeBase
{
    internal FlagAttribute(bool value) : base(value) { }
}

/// <summary>
/// Enum にある BoolValueAttribute を簡易に扱うための拡張メソッドです。
/// </summary>
static class BoolValueAttributeExtensions
{
    /// <summary>
    /// Enum から BoolValueAttribute を取得します。
    /// </summary>
    /// <param name="enumValue"></param>
    /// <returns></returns>
    internal static bool GetBoolValue(this Enum enumValue)
    {
        return BoolValueAttributeBase.Get<BoolValueAttribute>(enumValue);
    }

    /// <summary>
    /// Enum から FlagAttribute を取得します。
    /// </summary>
    /// <param name="enumValue"></param>
    /// <returns></returns>
    internal static bool GetFlag(this Enum enumValue)
    {
        return BoolValueAttributeBase.Get<FlagAttribute>(enumValue);
    }
}
