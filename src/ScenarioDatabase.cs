/*
 * Wraps the "scenarios" master table, offering Initialize and a lookup by scenario id that scans
 * all rows.
 */
using MasterData;

public class ScenarioDatabase : Database<MasterData.Scenario>
{
	/// <summary> データベースの名前 </summary>
	public static readonly string Name = "scenarios";

	//-------------------------------------------------------------------
    /// <summary>
    /// 初期化
    /// </summary>
    public static void Initialize()
    {
        Database<MasterData.Scenario>.InitializeCommon(ScenarioDatabase.Name);
    }

    /// <summary>
    /// ScenarioIDから取得
    /// </summary>
    public static MasterData.Scenario GetListForScenarioID(int ScenarioID)
    {
        MasterData.Scenario Data = null;
        // The loop never stops early, so if several rows share the id, the last one enumerated is
        // returned; null when none matches.
        foreach(MasterData.Scenario Scenario in ScenarioDatabase.GetAllList().Values)
        {
            if(Scenario.Id() == ScenarioID)
            {
                Data = Scenario;
            }
        }
        return Data;
    }
}
