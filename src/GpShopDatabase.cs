/*
 * Exposes the gp_shops rows by id, as a copied list, or by an item they contain.
 */
using System.Collections.Generic;

/// <summary>
///gpショップデータベース
/// </summary>
public class GpShopDatabase : Database<MasterData.GpShop>
{
	public GpShopDatabase()
	{
	}

	public static readonly string Name = "gp_shops";

	public static new void Initialize()
	{
        InitializeCommon(Name);
    }

	public static MasterData.GpShop GetDataFromID( int id )
	{
		MasterData.GpShop data;
		// Uses TryGet, so a missing id returns null without the error log of the base Get.
		if( TryGet( id , out data ) )
		{
			return data;
		}

		return null;
	}

	public static List<MasterData.GpShop> GetAllGpShopData()
	{
		List<MasterData.GpShop> gpShopList = new List<MasterData.GpShop>();

		foreach( MasterData.GpShop data in AllList.Values )
		{
			gpShopList.Add( data );
		}

		return gpShopList;
	}

	public static MasterData.GpShop GetDataFromItemId( int itemID )
	{
		MasterData.GpShop retData = null;
		Dictionary<int, MasterData.GpShop> allMusicList = GetAllList();

		// Scans linearly in enumeration order and returns the first row whose first, second or
		// third item slot equals itemID, or null if none does.
		foreach( MasterData.GpShop ItemData in allMusicList.Values )
		{
			if ( itemID == ItemData.ItemId1() )
			{
				retData = ItemData;
				break;
			}

			if ( itemID == ItemData.ItemId2() )
			{
				retData = ItemData;
				break;
			}

			if ( itemID == ItemData.ItemId3() )
			{
				retData = ItemData;
				break;
			}

		}

		return retData;
	}
}
