/*
 * Finds medal rows by id or by the audience youkai they belong to.
 */
using System.Collections.Generic;

/// <summary>
/// 勲章データベース
/// </summary>
public class MedalDatabase : Database<MasterData.Medal>
{
	public MedalDatabase()
	{
	}

	public static readonly string Name = "medals";

	public static new void Initialize()
	{
        InitializeCommon(Name);
	}

	public static MasterData.Medal GetDataFromID( int id )
	{
		MasterData.Medal data;
		// Uses TryGet, so an unknown id gives null without logging.
		if( TryGet( id , out data ) )
		{
			return data;
		}

		return null;
	}

	public static MasterData.Medal GetDataFromAudienceYoukaiID( int audienceYoukaiId )
	{
		MasterData.Medal retMedalInfo = null;

		// Scans linearly and returns the first medal whose AudienceYoukaiId matches, or null when
		// none does.
		foreach( KeyValuePair<int,MasterData.Medal> medalInfo in GetAllList() )
		{
			if( medalInfo.Value.AudienceYoukaiId() == audienceYoukaiId )
			{
				retMedalInfo = medalInfo.Value;
				break;
			}
		}

		return retMedalInfo;
	}
}
