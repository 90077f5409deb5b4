/// <summary>
/// 称号データベース
/// </summary>
public class HonorificDatabase : Database<MasterData.Honorific>
{
	public HonorificDatabase()
	{
	}

	public static readonly string Name = "honorifics";

	public static new void Initialize()
	{
        InitializeCommon(Name);
	}
	
    /// <summary>
    /// 称号取得
    /// </summary>
    public static string GetListForHonorificID(int id)
    {
        MasterData.Honorific data;
        // Returns the title row's Name, or null for an unknown id; TryGet skips the error log that
        // the base Get writes.
        if (TryGet(id, out data))
        {
            return data.Name();
        }
        return null;
    }
}
