/// <summary>
/// 楽曲コレクションのリストで使用するデータ
/// </summary>
public class MusicCollectionListData
{
    public int ID { get; set; }
    /// <summary>
    /// Indexed easy = 0, normal = 1, hard = 2, as Init fills it.
    /// </summary>
    public int[] LevelList = new int[3];
    public string SingerName { get; set; }
    public string JacketSpriteName { get; set; }
    public string TitleSpriteName { get; set; }
    public string PreviewBgmCueName { get; set; }
    public string HowToRead { get; set; }
    public int CreatedAt { get; set; }
    public int SortOrder { get; set; }
    /// <summary>
    /// Defaults to 1 when the object is created, but Init's parameter defaults to 0, so calling
    /// Init without a status sets it to 0.
    /// </summary>
    public int Status = 1;
    public bool[] IsEnableDifficulties = new bool[3];

    public void Init(int musicID, int easyLevel, int normalLevel, int hardLevel, string singerName, string jacketSpriteBame, string titleSpriteName, string previewBgmCueName, string howToRead, int createdAt, int sortOrder, bool[] isEnableDifficulties,int miuscStatus = 0)
    {
        this.ID = musicID;
        this.LevelList[0] = easyLevel;
        this.LevelList[1] = normalLevel;
        this.LevelList[2] = hardLevel;
        this.SingerName = singerName;
        this.JacketSpriteName = jacketSpriteBame;
        this.TitleSpriteName = titleSpriteName;
        this.PreviewBgmCueName = previewBgmCueName;
        this.HowToRead = howToRead;
        this.CreatedAt = createdAt;
        this.SortOrder = sortOrder;
        // The caller's array replaces the default one and is shared by reference, not copied.
        this.IsEnableDifficulties = isEnableDifficulties;
        this.Status = miuscStatus;
    }
}
