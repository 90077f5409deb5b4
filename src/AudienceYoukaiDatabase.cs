/*
 * Loads the audience youkai master table and looks up records by ID or by medal item ID.
 */
using MasterData;

public class AudienceYoukaiDatabase : Database<AudienceYoukai>
{
    public static readonly string Name = "audience_youkais";

    public static void Initialize()
    {
        Database<AudienceYoukai>.InitializeCommon(Name);
    }

    public static MasterData.AudienceYoukai GetDataFromID(int id)
    {
        AudienceYoukai data;
        // Returns null when TryGet finds no record for the ID.
        if (TryGet(id, out data))
        {
            return data;
        }
        return null;
    }

    public static MasterData.AudienceYoukai  GetDataFromMedalItemId( int medalItemId )
    {
        // Linear scan of every record that returns the first whose MedalItemId matches, or null if
        // none does.
        foreach ( var item in Database<AudienceYoukai>.GetAllList() )
        {
            if(item.Value.MedalItemId() == medalItemId)
            {
                return item.Value;
            }
        }

        return null;
    }
}
