/*
 * Builds the title and description text shown for one mission from master data. SetDescriptionText
 * copies the raw title, then picks a formatter by the mission's condition code, 1 to 20. Each
 * formatter reads ConditionParameter values, looks up stage, youkai, music or medal names where
 * needed, and fills them into the description template with string.Format. Three of them also
 * format the title with a youkai name. Results are held in Title and Description until the next
 * call.
 */
using UnityEngine;
using System.Collections.Generic;

public class MissionDescriptionController {

		/// <summary>
		/// Raw mission title, or the title formatted with a youkai name for conditions 12, 15 and
		/// 16.
		/// </summary>
		internal string Title = string.Empty;
		/// <summary>
		/// Filled template for the last mission passed in; it keeps its previous value when the
		/// condition code is not 1 to 20.
		/// </summary>
		internal string Description = string.Empty;
		internal List<string> DescriptionList = new List<string>();
		
		/// <summary>
		/// ミッションの説明を作る
		/// </summary>
		/// <param name="missionData">Mission data.</param>
		public void SetDescriptionText( MasterData.Mission missionData )
		{
			// Reset to the raw template first, so a formatter that rewrites it always starts from
			// the template.
			Title = missionData.Title();
			
			// Each condition code has its own formatter; 20 uses the template unformatted, and
			// unknown codes leave Description as it was.
			switch(missionData.Condition())
			{
				case 1:
				Description = RhythmLiveFullComboMessage(missionData);
				break;
				case 2:
				Description = RhythmLiveFullHpMessage(missionData);
				break;
				case 3:
				Description = RhythmLiveAppointYoukaiMessage(missionData);
				break;
				case 4:
				Description = LiveBattleFullCombeMessage(missionData);
				break;
				case 5:
				Description = LiveBattleFullHpMessage(missionData);
				break;
				case 6:
				Description = LiveBattleAppealSkillMessage(missionData);
				break;
				case 7:
				Description = LiveBattleStageMessage(missionData);
				break;
				case 8:
				Description = LiveBattleStageAndAppointYoukaiMessage(missionData);
				break;
				case 9:
				Description = StageAchievementCountMessage(missionData);
				break;
				case 10:
				Description = StageAchievementClearMessage(missionData);
				break;
				case 11:
				Description = AppointYoukaiMessage(missionData);
				break;
				case 12:
				Description = AppointYoukaiLevelMessage(missionData);
				break;
				case 13:
				Description = AppointYoukaiLevelCountMessage(missionData);
				break;
				case 14:
				Description = AppointYoukaiCountMessage(missionData);
				break;
				case 15:
				Description = AppointYoukaieAppealSkillLevelMessage(missionData);
				break;
				case 16:
				Description = AppointYoukaieRhythmSkillLevelMessage(missionData);
				break;
				case 17:
				Description = AppointYoukaiMedalCollectionMessage(missionData);
				break;
				case 18:
				Description = MusicClearMessage(missionData);
				break;
				case 19:
				Description = MusicCollectionMessage(missionData);
				break;
			case 20:
				Description = missionData.Description();
				break;
				default:
				break;
			}
		}

		/// <summary>
		/// ライブパフォーマンスのフルコンボのときのメッセージ
		/// </summary>
		/// <returns>The full comble message.</returns>
		/// <param name="missionData">Mission data.</param>
		private string RhythmLiveFullComboMessage(MasterData.Mission missionData)
		{
			// The score ID itself, not a music name, fills placeholder {0}.
			int musicScoreId = missionData.ConditionParameter1();
			
			return string.Format(missionData.Description(), 
			                     musicScoreId);
		}

		/// <summary>
		/// ライブパフォーマンスのHP満タンのときのメッセージ
		/// </summary>
		/// <returns>The full comble message.</returns>
		/// <param name="missionData">Mission data.</param>
		private string RhythmLiveFullHpMessage(MasterData.Mission missionData)
		{
			// Same as the full-combo case: the raw score ID fills {0}.
			int musicScoreId = missionData.ConditionParameter1();
			
			return string.Format(missionData.Description(), 
			                     musicScoreId);
		}

		/// <summary>
		/// ライブパフォーマンスの指定の楽譜のときのメッセージ
		/// </summary>
		/// <returns>The full comble message.</returns>
		/// <param name="missionData">Mission data.</param>
		private string RhythmLiveAppointYoukaiMessage(MasterData.Mission missionData)
		{
			// Two lookups turn the score ID into a music name, first score to music ID and then
			// music to name; parameter 2 is a youkai ID shown by name in {1}.
			int musicScoreId = missionData.ConditionParameter1();
			
			MasterData.MusicScore musicScorData = Database<MasterData.MusicScore>.Get(musicScoreId);
			string musicName = Database<MasterData.Music>.Get(musicScorData.MusicId()).Name();
			
			int youkaiId = missionData.ConditionParameter2();
			
			return string.Format(missionData.Description(), 
			                     musicName, 
			                     Database<MasterData.Youkai>.Get(youkaiId).Name());
		}

		/// <summary>
		/// ライブバトル指定のステージでフルコンボのときのメッセージ
		/// </summary>
		/// <returns>The full comble message.</returns>
		/// <param name="missionData">Mission data.</param>
		private string LiveBattleFullCombeMessage(MasterData.Mission missionData)
		{
			// Parameter 1 is a stage ID, replaced by the stage name in {0}.
			int stageId = missionData.ConditionParameter1();
			return string.Format(missionData.Description(), 
			                     Database<MasterData.Stage>.Get(stageId).Name());
		}

		/// <summary>
		/// ライブバトル指定のステージでHP満タンのときのメッセージ
		/// </summary>
		/// <returns>The full comble message.</returns>
		/// <param name="missionData">Mission data.</param>
		private string LiveBattleFullHpMessage(MasterData.Mission missionData)
		{
			// Same stage-name fill as the full-combo case.
			int stageId = missionData.ConditionParameter1();
			return string.Format(missionData.Description(), 
			                     Database<MasterData.Stage>.Get(stageId).Name());
		}

		/// <summary>
		/// ライブバトルの演出条件のメッセージ
		/// </summary>
		/// <returns>The full comble message.</returns>
		/// <param name="missionData">Mission data.</param>
		private string LiveBattleAppealSkillMessage(MasterData.Mission missionData)
		{
			// The skill level goes in as a plain number.
			int skillLevel = missionData.ConditionParameter1();
			return string.Format(missionData.Description(), 
			                     skillLevel);
		}

		/// <summary>
		/// ライブバトルの指定ステージ初
		/// </summary>
		/// <returns>The full comble message.</returns>
		/// <param name="missionData">Mission data.</param>
		private string LiveBattleStageMessage(MasterData.Mission missionData)
		{
			// Stage ID resolved to its name, as in the other stage conditions.
			int stageId = missionData.ConditionParameter1();
			return string.Format(missionData.Description(), 
			                     Database<MasterData.Stage>.Get(stageId).Name());
		}

		/// <summary>
		/// 指定の楽譜の獲得メッセージ
		/// </summary>
		/// <returns>指定の楽譜の獲得メッセージ</returns>
		/// <param name="missionData">Mission data.</param>
		private string LiveBattleStageAndAppointYoukaiMessage(MasterData.Mission missionData)
		{
			
			// Stage name fills {0} and the youkai name fills {1}.
			int stageId = missionData.ConditionParameter1();
			int appointYoukaiId = missionData.ConditionParameter2();
			return string.Format(missionData.Description(), 
			                     Database<MasterData.Stage>.Get(stageId).Name(),
			                     Database<MasterData.Youkai>.Get(appointYoukaiId).Name());
		}
		
	/// <summary>
	/// ライブバトルステージのスコア更新を◯回達成条件メッセージ
	/// </summary>
	/// <returns>ライブバトルステージのスコア更新を◯回達成条件メッセージ</returns>
	/// <param name="missionData">Mission data.</param>
	private string StageAchievementCountMessage(MasterData.Mission missionData)
	{
		
		// A plain count in {0}; no lookup.
		int achievementCount = missionData.ConditionParameter1();
		return string.Format(missionData.Description(), 
			                     achievementCount);
			                     
	}
	
	/// <summary>
	/// ライブバトルステージに指定された回数でクリア条件メッセージ
	/// </summary>
	/// <returns>ライブバトルステージに指定された回数でクリア条件メッセージ</returns>
	/// <param name="missionData">Mission data.</param>
	private string StageAchievementClearMessage(MasterData.Mission missionData)
	{
		
		// The stage name fills {0}.
		int stageId = missionData.ConditionParameter1();
		return string.Format(missionData.Description(), 
			                     Database<MasterData.Stage>.Get(stageId).Name());
	}
	
	/// <summary>
	/// 指定された妖怪を獲得メッセージ
	/// </summary>
	/// <returns>指定された妖怪の獲得メッセージ</returns>
	/// <param name="missionData">Mission data.</param>
	private string AppointYoukaiMessage(MasterData.Mission missionData)
	{
		// The youkai ID becomes its name in {0}.
		int youkaiId = missionData.ConditionParameter1();
		return string.Format(missionData.Description(), 
			                     Database<MasterData.Youkai>.Get(youkaiId).Name());
	}
	
	/// <summary>
	/// レベル◯以上になった妖怪の獲得メッセージ
	/// </summary>
	/// <returns>レベル◯以上になった妖怪の獲得メッセージ</returns>
	/// <param name="missionData">Mission data.</param>
	private string AppointYoukaiLevelMessage(MasterData.Mission missionData)
	{
		int youkaiId = missionData.ConditionParameter1();
		int youkaiLevel = missionData.ConditionParameter2();
		// The title template also gets the youkai name, so both texts carry it for this condition;
		// the level goes into {1} of the description.
		Title = string.Format(missionData.Title(), Database<MasterData.Youkai>.Get(youkaiId).Name());
		return string.Format(missionData.Description(), 
			                     Database<MasterData.Youkai>.Get(youkaiId).Name(), youkaiLevel);
	}

	/// <summary>
	/// レベル◯以上になった妖怪を◯回獲得メッセージ
	/// </summary>
	/// <returns>レベル◯以上になった妖怪の獲得メッセージ</returns>
	/// <param name="missionData">Mission data.</param>
	private string AppointYoukaiLevelCountMessage(MasterData.Mission missionData)
	{
		// Both parameters are plain numbers: the level in {0} and the count in {1}.
		int youkaiLevel = missionData.ConditionParameter1();
		int achievementCount = missionData.ConditionParameter2();
		return string.Format( missionData.Description(), youkaiLevel, achievementCount);
	} 

	/// <summary>
	/// 指定された妖怪をレベルに係わらず〇回獲得メッセージ
	/// </summary>
	/// <returns>指定された妖怪をレベルに係わらず〇回獲得メッセージ</returns>
	/// <param name="missionData">Mission data.</param>
	private string AppointYoukaiCountMessage( MasterData.Mission missionData)
	{
		// A plain count in {0}.
		var countValue = missionData.ConditionParameter1();
		return string.Format( missionData.Description(), countValue);
	}
	

	/// <summary>
	/// レベル◯以上になった妖怪を獲得メッセージ
	/// </summary>
	/// <returns>レベル◯以上になった妖怪の獲得メッセージ</returns>
	/// <param name="missionData">Mission data.</param>
	private string AppointYoukaieAppealSkillLevelMessage(MasterData.Mission missionData)
	{
		var youkaiId = missionData.ConditionParameter1();
		var appealSkillLevel = missionData.ConditionParameter2();
		// Same title rewrite as condition 12; the appeal skill level fills {1}.
		Title = string.Format(missionData.Title(), Database<MasterData.Youkai>.Get(youkaiId).Name());
		return string.Format( missionData.Description(), Database<MasterData.Youkai>.Get(youkaiId).Name(), appealSkillLevel);
	}
	/// <summary>
	/// レベル◯以上になった妖怪を獲得メッセージ
	/// </summary>
	/// <returns>レベル◯以上になった妖怪の獲得メッセージ</returns>
	/// <param name="missionData">Mission data.</param>
	private string AppointYoukaieRhythmSkillLevelMessage(MasterData.Mission missionData)
	{
		var youkaiId = missionData.ConditionParameter1();
		var rhythmSkillLevel = missionData.ConditionParameter2();
		// Same title rewrite as condition 12; the rhythm skill level fills {1}.
		Title = string.Format(missionData.Title(), Database<MasterData.Youkai>.Get(youkaiId).Name());
		return string.Format( missionData.Description(), Database<MasterData.Youkai>.Get(youkaiId).Name(), 
			                                       rhythmSkillLevel);
	}
	
	/// <summary>
	/// 指定された妖怪のメダルを規定数揃えると黄金メダルをゲット条件メッセージ
	/// </summary>
	/// <returns>指定された妖怪のメダルを規定数揃えると黄金メダルをゲットのメッセージ</returns>
	/// <param name="missionData">Mission data.</param>
	private string AppointYoukaiMedalCollectionMessage(MasterData.Mission missionData)
	{

		//Valueデータの取得
		List<int> conditionIdlist = new List<int>();
		// Nine empty strings, so all nine Format arguments exist even when fewer medals are set,
		// and unused placeholders become empty text.
		List<string> countValueList = new List<string>();
		for(int i = 0 ; i < 9 ; i ++ )
		{
			countValueList.Add(string.Empty);
		}
		// Zero parameters are skipped, so set IDs are packed to the front: parameters 101, 0, 205
		// give the list 101, 205, which fills slots 0 and 1.
		CheackConditionParameter(conditionIdlist, missionData.ConditionParameter1() );
		CheackConditionParameter(conditionIdlist, missionData.ConditionParameter2() );
		CheackConditionParameter(conditionIdlist, missionData.ConditionParameter3() );
		CheackConditionParameter(conditionIdlist, missionData.ConditionParameter4() );
		CheackConditionParameter(conditionIdlist, missionData.ConditionParameter5() );
		CheackConditionParameter(conditionIdlist, missionData.ConditionParameter6() );
		CheackConditionParameter(conditionIdlist, missionData.ConditionParameter7() );
		CheackConditionParameter(conditionIdlist, missionData.ConditionParameter8() );
		CheackConditionParameter(conditionIdlist, missionData.ConditionParameter9() );
		
		//MasterDataのメダルから、河童などの名前を取得する。
		string youkaiName = string.Empty;
		// At most nine entries can be collected, so i stays within the nine slots.
		for( int i = 0 ; i < conditionIdlist.Count ; i ++ )
		{
			if(conditionIdlist[i] != 0)
			{
				// Each entry is an item ID; its MedalId leads to the medal record whose youkai
				// name is shown.
				MasterData.Medal medal = Database<MasterData.Medal>.Get(Database<MasterData.Item>.Get(conditionIdlist[i]).MedalId());
				youkaiName = medal.YoukaiName();
				countValueList[i] = youkaiName;
			}
		}
		
		return string.Format( missionData.Description(), 
		                     countValueList[0],
		                     countValueList[1],
		                     countValueList[2],
		                     countValueList[3],
		                     countValueList[4],
		                     countValueList[5],
		                     countValueList[6],
		                     countValueList[7],
		                     countValueList[8] );
	}



	/// <summary>
	/// 指定された曲をクリアすると条件メッセージ獲得メッセージ
	/// </summary>
	/// <returns>指定された曲をクリアすると条件メッセージの獲得メッセージ</returns>
	/// <param name="missionData">Mission data.</param>
	private string MusicClearMessage(MasterData.Mission missionData)
	{
		// Parameter 1 is inserted as a number, as in MusicCollectionMessage.
		var countValue = missionData.ConditionParameter1();
		
		return string.Format( missionData.Description(), countValue);
			                     
	}
	
	/// <summary>
	/// 指定された曲をクリアすると獲得メッセージ
	/// </summary>
	/// <returns>指定された曲をクリアすると条件メッセージの獲得メッセージ</returns>
	/// <param name="missionData">Mission data.</param>
	private string MusicCollectionMessage(MasterData.Mission missionData)
	{
		
		// Parameter 1 is inserted as a plain number in {0}.
		int countValue = missionData.ConditionParameter1();
		return string.Format( missionData.Description(), countValue);	                     
	}

	
	#region //-- private --//

	/// <summary>
	/// 未使用ConditionParameterをListに格納しないようにチェックする。
	/// </summary>
	/// <param name="ConditionIdList">Condition identifier list.</param>
	/// <param name="value">Value.</param>
	private void CheackConditionParameter( List<int> ConditionIdList , int value )
	{
		// Zero marks an unused parameter and is not added.
		if(value != 0)
		{
			ConditionIdList.Add(value);
		}
	}
	#endregion
	


}
