/*
 * Loads the audience youkai model master table through the shared Database base.
 */
using MasterData;

public class AudienceYoukaiModelDatabase : Database<AudienceYoukaiModel>
{
    public static readonly string Name = "audience_youkai_models";

    public static void Initialize()
    {
        Database<AudienceYoukaiModel>.InitializeCommon(Name);
    }
}
