/**
 * @file   IJsonConvertible.cs
 * @brief  Jsonコンバートインターフェイス.
 */

/// <summary>
/// Jsonコンバートインターフェイス.
/// </summary>
public interface IJsonConvertible
{
    /// <summary>
    /// Jsonに変換する
    /// </summary>
    /// <returns>Json化した中身</returns>
    object ConvertToJson();
}
