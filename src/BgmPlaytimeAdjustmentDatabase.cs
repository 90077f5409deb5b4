/// <summary>
/// バックグラウンドBGMの再生時間調整データベース
/// </summary>
public class BgmPlaytimeAdjustmentDatabase : Database<MasterData.BgmPlaytimeAdjustment>
{
	public BgmPlaytimeAdjustmentDatabase()
	{
	}

	public static readonly string Name = "bgm_playtime_adjustments";

	public static new void Initialize()
	{
        InitializeCommon(Name);
	}

    /// <summary>
    /// 端末名から対象のPlayBackGroundBGMの時間を返す
    /// </summary>
    public static int GetAdjustTimeFromDeviceName(string deviceName)
    {
        // 0 is the result when no row matches.
        int adjustTime = 0;
        foreach (MasterData.BgmPlaytimeAdjustment data in GetAllList().Values)
        {
            // Takes the first row, in the table's enumeration order, whose Name contains
            // deviceName as a case-sensitive substring, so one row's Name can cover several
            // devices.
            if (data.Name().Contains(deviceName))
            {
                adjustTime = data.Time();
                break;
            }
        }
        return adjustTime;
    }
}
