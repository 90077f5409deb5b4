/// <summary>
/// インストゥルメントモデルデータベース
/// </summary>
public class InstrumentModelDatabase : Database<MasterData.InstrumentModel>
{
	public InstrumentModelDatabase()
	{
	}

	public static readonly string Name = "instrument_models";

	public static new void Initialize()
	{
		// Fills only the shared id-keyed rows; lookups use the inherited Get, TryGet and Contains.
		InitializeCommon(Name);
	}
}
