/*
 * Wraps each mission row in a MissionData object holding its id, text, category, condition,
 * prerequisite mission and two reward item and count pairs, and indexes those wrappers by mission
 * id. MissionDatabase.Initialize builds the wrappers after the shared rows load. GetMissionData
 * reads the wrappers, while GetAllMissionData returns the raw rows.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

/// <summary>
/// ミッションデータ
/// </summary>
public class MissionData
{
	//ミッションの条件
	public enum MissionCondition
	{
        RhythmLiveFullCombe				= 1,	//リズムライブフルコンボ
		RhythmLiveFullHp				= 2,	//リズムライブHP満タンクリア
        RhythmLiveAppointYoukai			= 3,	//リズムライブ指定妖怪出演
        LiveBattleFullCombe				= 4,	//リズムバトルフルコンボ
		LiveBattleFullHp				= 5,	//リズムバトルHP満タンクリア
		LiveBattleAppealSkill			= 6,	//リズムバトルアピールスキル使用
		LiveBattleStage					= 7,	//リズムバトルステージ指定
		LiveBattleStageAndAppointYoukai = 8,	//リズムバトルステージ指定かつ指定妖怪出演
		StageAchievementCount           = 9,	//ステージ実績件数
		StageAchievementClear			= 10,	//ステージ実績クリア
		AppointYoukai                   = 11,	//指定妖怪入手
		AppointYoukaiLevel              = 12,	//指定妖怪レベル
		AppointYoukaiLevelCount         = 13,	//指定妖怪レベル件数
		AppointYoukaiCount				= 14,	//指定妖怪の数
		AppointYoukaieAppealSkillLevel	= 15,	//指定妖怪のアピールスキルレベル
		AppointYoukaieRhythmSkillLevel	= 16,	//指定妖怪のリズムスキルレベル
		AppointYoukaiMedalCollection	= 17,	//指定妖怪の勲章コレクション
		MusicClear						= 18,	//楽曲クリア
		MusicCollection					= 19,	//楽曲コレクション
		MELMEZORink						= 20,	//L5IDリンク
	}

	/// <summary>
	/// Readonly fields that are assigned only in the constructor from one mission row and do not
	/// change afterwards.
	/// </summary>
	internal readonly int					Id;
	internal readonly string				Title				= string.Empty;
	internal readonly string				Description			= string.Empty;
	internal readonly int					Type;
	internal readonly int					Category;
	internal readonly List<int>				ConditionalTypeList = new List<int>();
	internal readonly List<int>				ConditionalTargetList = new List<int>();
	internal readonly List<int>				ConditionalNumList = new List<int>();
	internal readonly int					Condition;
	internal readonly int					RequireMissionID;
	internal readonly int					RewardItemID1;
	internal readonly int					RewardItemNum1;
	internal readonly int					RewardItemID2;
	internal readonly int					RewardItemNum2;

	/// <summary>
	/// Copies each field from the row once; the object keeps no reference to the row itself.
	/// </summary>
	public MissionData( MasterData.Mission data )
	{
		Id               = data.Id();
		Title            = data.Title();
		Description      = data.Description();
		Category         = data.Category();
		Condition        = data.Condition();
		RequireMissionID = data.RequireMissionId();
		RewardItemID1    = data.ItemId1();
		RewardItemNum1   = data.ItemCount1();
		RewardItemID2    = data.ItemId2();
		RewardItemNum2   = data.ItemCount2();
	}
}


/// <summary>
/// ミッションデータベース
/// </summary>
public class MissionDatabase : Database<MasterData.Mission>
{
	//ミッションのスパン
	private enum MissionSpan
	{
		Nomal = 0,
		Daily,
		Weekly,
		Monthly,
		Max,
	}

	static Dictionary<int, MissionData> AllDataListByKey = new Dictionary<int,MissionData>();

	public MissionDatabase()
	{
	}
	
	public static readonly string Name = "missions";
	
	public static new void Initialize()
	{
        InitializeCommon(Name);

		Dictionary<int, MasterData.Mission> allMissionList = GetAllList();
		// Copies the values to a list so the loop can index them; each wrapper is keyed by its
		// row's own Id field, not by the AllList key.
		List<MasterData.Mission> allMissionListArray = new List<MasterData.Mission>( allMissionList.Values );

		for( int i = 0; i < allMissionListArray.Count; ++i )
		{
			MissionData missionData = new MissionData( allMissionListArray[i] );
			// Add throws if two rows share an Id.
			AllDataListByKey.Add( missionData.Id, missionData );
		}
	}

	public static MissionData GetMissionData( int id )
	{
		// Returns null for an unknown id, without logging.
		if( AllDataListByKey.ContainsKey( id ) )
		{
			return AllDataListByKey[id];
		}

		return null;
	}

	public static List<MasterData.Mission> GetAllMissionData()
	{
		// Returns a new list of the raw rows on each call, in enumeration order.
		List<MasterData.Mission> missionList = new List<MasterData.Mission>();

		foreach( MasterData.Mission missionInfo in AllList.Values )
		{
			missionList.Add( missionInfo );
		}

		return missionList;
	}

}
