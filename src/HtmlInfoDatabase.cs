/*
 * Lists the Name of every html_info row in a given HtmlCategory.
 */
using System.Collections.Generic;

/// <summary>
/// HTML情報データベース
/// </summary>
public class HtmlInfoDatabase : Database<MasterData.HtmlInfo>
{
    public HtmlInfoDatabase()
    {
    }

    public static readonly string Name = "html_info";

    public static new void Initialize()
    {
        InitializeCommon(Name);
    }

    /// <summary>
    /// 指定カテゴリから登録情報のリストを取得する
    /// </summary>
    public static List<string> GetDirectioryList(HtmlCategory category)
    {
        List<string> list = new List<string>();

        foreach (MasterData.HtmlInfo info in GetAllList().Values)
        {
            // Compares the stored int category with the enum's numeric value; the list keeps
            // enumeration order and is empty when nothing matches.
            if (info.Category() == (int)category)
            {
                list.Add(info.Name());
            }
        }

        return list;
    }
}
