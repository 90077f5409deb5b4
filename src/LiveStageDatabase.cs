/// <summary>
/// ライブステージデータベース
/// </summary>
public class LiveStageDatabase : Database<MasterData.LiveStage>
{
	public LiveStageDatabase()
	{
	}

	public static readonly string Name = "live_stages";

	public static new void Initialize()
	{
		// Loads only the shared id-keyed rows; every lookup uses the inherited Database methods.
		InitializeCommon(Name);
	}
}
