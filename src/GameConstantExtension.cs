/// <summary>
/// Converts a GameConstant row's raw string value to string, int or float. Int parsing follows the
/// current culture, while float parsing uses the invariant culture, so 1.5 reads the same on every
/// device.
/// </summary>
public static class GameConstantExtension
{
    /// <summary>
    /// 値をstringに変換する
    /// </summary>
    public static string ToString(this MasterData.GameConstant data)
    {
        return data.Value();
    }

    /// <summary>
    /// 値をintに変換する
    /// </summary>
    public static int ToInt(this MasterData.GameConstant data)
    {
        return int.Parse(data.Value());
    }

    /// <summary>
    /// 値をfloatに変換する
    /// </summary>
    public static float ToFloat(this MasterData.GameConstant data)
    {
        return float.Parse(data.Value(), System.Globalization.CultureInfo.InvariantCulture);
    }
}
