/*
 * Loads the audience youkai AI master table through the shared Database base.
 */
using MasterData;

public class AudienceYoukaiAIDatabase : Database<AudienceYoukaiAI>
{
    public static readonly string Name = "audience_youkai_ais";

    public static void Initialize()
    {
        Database<AudienceYoukaiAI>.InitializeCommon(Name);
    }
}
