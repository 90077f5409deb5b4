/*
 * Loads the melmezo_rewards rows and hands them out as a list.
 */
using System.Collections.Generic;

/// <summary>
/// L5ID報酬データベース
/// </summary>
public class MELMEZORewardDatabase : Database<MasterData.MELMEZOReward>
{
	public MELMEZORewardDatabase()
	{
	}

	public static readonly string Name = "melmezo_rewards";

	public static new void Initialize()
	{
		InitializeCommon(Name);
	}

	/// <summary>
	/// 現在保持しているL5ID報酬情報を全て取得する
	/// </summary>
	/// <returns>L5ID報酬データリスト</returns>
	public static List<MasterData.MELMEZOReward> GetAllMELMEZORewardListData()
	{
		// Copies every row into a new list on each call, in enumeration order, so callers can
		// change it freely.
		List<MasterData.MELMEZOReward> returnValue = new List<MasterData.MELMEZOReward>();

		foreach( MasterData.MELMEZOReward data in AllList.Values )
		{
			returnValue.Add( data );
		}

		return returnValue;
	}
}
