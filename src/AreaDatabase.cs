/*
 * Loads the area master table named "areas" through the shared Database base. GetAllAreaData
 * builds a new list from AllList's values on every call, so callers can change that list without
 * touching the table.
 */
using System.Collections.Generic;
using MasterData;

public class AreaDatabase : Database<Area>
{
	public static readonly string Name = "areas";

	public static void Initialize()
	{
		Database<Area>.InitializeCommon(Name);
	}

	public static List<MasterData.Area> GetAllAreaData()
	{
		List< Area > list = new List< Area >();

		foreach( var item in AllList.Values)
		{
			list.Add( item );
		}

		return list;
	}
}
