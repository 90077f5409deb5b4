/*
 * Builds, on the client, the response for saving a finished quest play in either rhythm mode or
 * live battle mode. InitLocalServer first copies the Request values into the instance fields,
 * folds repeated drop item ids into counted entries and works out the clear rank. It then computes
 * the drop items, medal drops and music-score rewards, and passes those lists on to the builders
 * for the user, item, medal, score, stage and result sections of Receive. Every Get method reads
 * the fields set at the start of InitLocalServer, so those fields must be filled before any
 * builder runs. Owned data comes from UserDataManager as it stood before the play, and the medal
 * and audience draws use UnityEngine.Random, so two runs can give different output.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using MasterData;

internal sealed class ApiQuestSaveLive : LocalApiBase
{
	/// <summary>
	/// Caps the medal drop percent in GetMedalItems and is also the exclusive upper bound of the
	/// roll it is compared with.
	/// </summary>
	private static readonly int RangeMax = 100;
	/// <summary>
	/// Item id of the point entry that GetDropItems appends to every drop list.
	/// </summary>
	private static readonly int GeraPointID = 3;

	/// <summary>
	/// Filled from Request in InitLocalServer. A RequestResult of zero is treated as a failed play
	/// and any other value as a clear, and RequestMusicMode is compared with the MusicMode values.
	/// </summary>
	private int RequestStageId;		
	private int RequestResult;		
	private int RequestMusicScoreId;	
	private int RequestMusicMode;		
	/// <summary>
	/// The internal flag fields are tested only for being nonzero, or for being greater than zero
	/// in GetIsAchieved, so any nonzero value counts as set.
	/// </summary>
	internal int RequestAppealCount;
	internal int RequestAppealPower;
	internal int RequestIsFullHp;
	internal int RequestIsFullCombo;
	internal int RequestRemainingHp;
	internal int RequestIsNoAudienceYoukaiDamage;
	internal int RequestSuperDamageCount;
	internal int RequestIsNoMiss;
	internal int RequestIsNoHorizontalFilck;
	internal int RequestIsNoAppealSkill;
	internal int RequestBigDamageCount;
	/// <summary>
	/// Nested dictionary holding "score", "combo" and "tap_results". The score and combo are read
	/// into their own fields right after it is assigned.
	/// </summary>
	private IDictionary RequestAchievements;
	private int RequestScore;
	private int RequestCombo;
	/// <summary>
	/// The AchieveRank from GetClearRank, stored as an int. GetUserMusicResult adds to a rank
	/// counter only when this is 1, 2, 3 or 4.
	/// </summary>
	private int ClearRank;
	/// <summary>
	/// Sum of every tap_results element except the last. It scales the rewards of a failed rhythm
	/// play.
	/// </summary>
	private int RequestTapNum;
	/// <summary>
	/// The audience lists are parallel by index: the ID, level and after-HP values at the same
	/// position describe one audience youkai. The consumers stop at the end of the shortest list.
	/// </summary>
	private List<int> RequestUserYoukaiIDList;
	private List<int> RequestAudienceYoukaiIDList;
	private List<int> RequestAudienceYoukaiLevelList;
	private List<int> RequestAudienceYoukaiAfterHpList;
	
	// 楽曲モード
	private enum MusicMode
	{
		/// <summary>
		/// These numbers are compared with the raw music_mode request value, so they must match
		/// what the caller sends.
		/// </summary>
		Rhythm		= 1,	//リズムモード
		LiveBattle	= 2,	//ライブモード
	}
	
	// ステージアチーブ
	public enum StageAchieve
	{
		/// <summary>
		/// GetIsAchieved switches on the same numbers written as literals, so renumbering this enum
		/// does not change that switch.
		/// </summary>
		YoukaiArtist = 1,	// 妖怪アーティスト
		HpPercentClear = 2,	// HPX％以上クリア
		NoAudienceDamage = 3, // 被ダメージ0
		SuperDamageCount = 4, // 超被ダメージX回
		NoMiss = 5,	// 音ゲーミス0
		NoHorizontalFilck	= 6,	// 横フリック禁止
		NoUseAppealSkill	= 7,	// アピール技使用禁止
		BigDamageCount	= 8,	// 大ダメージX回
	}

	public ApiQuestSaveLive()
	{
	}
	
	/// <summary>
	/// Runs the whole local save. It parses the request, builds the reward lists once, and hands
	/// the same list instances to several builders so that related sections agree with each other.
	/// </summary>
	public override void InitLocalServer()
	{
		Debug.Log ("MessageQuestSaveLive:ローカル実行");
		
		// リクエストパラメータからデータ取り出し
		RequestStageId = Convert.ToInt32(Request["stage_id"]);
		RequestResult = Convert.ToInt32(Request["result"]);
		RequestMusicMode = Convert.ToInt32(Request["music_mode"]);
		RequestMusicScoreId = Convert.ToInt32(Request["music_score_id"]);
		RequestAppealCount = Convert.ToInt32(Request["appeal_count"]);
		RequestAppealPower = Convert.ToInt32(Request["appeal_power"]);
		RequestIsFullHp = Convert.ToInt32(Request["is_full_hp"]);
		RequestIsFullCombo = Convert.ToInt32(Request["is_full_combo"]);
		// The achievements entry is needed: score and combo are read from it right away, without a
		// null check.
		RequestAchievements = (IDictionary)Request["achievements"];
		
		RequestScore = Convert.ToInt32(RequestAchievements["score"]);
		
		RequestCombo = Convert.ToInt32(RequestAchievements["combo"]);
		
		// The loop stops at Count-1, so the last element is left out. For example, [10, 5, 2, 1]
		// gives RequestTapNum = 17.
		var requestTapResults = (List<object>)RequestAchievements["tap_results"];
		RequestTapNum = 0;
		for (int i = 0; i < requestTapResults.Count-1; i++)
		{
			RequestTapNum += Convert.ToInt32(requestTapResults[i]);
		}
							
		// Unlike the audience lists below, user_youkai_ids is read without a null test, so the
		// request must contain it.
		RequestUserYoukaiIDList = new List<int>();
		List<object> requestUserYoukaiIDs = (List<object>)Request["user_youkai_ids"];	
		for (int i = 0; i < requestUserYoukaiIDs.Count; i++)
		{
			RequestUserYoukaiIDList.Add(Convert.ToInt32(requestUserYoukaiIDs[i]));
		}
		
		RequestAudienceYoukaiIDList = new List<int>();
		// The variable still points at the list stored in Request, so Clear empties that list
		// inside Request too. After this method, Request holds emptied lists for these keys.
		if (requestUserYoukaiIDs != null) {
			requestUserYoukaiIDs.Clear();
		}
		requestUserYoukaiIDs = (List<object>)Request["audience_youkai_ids"];	
		// The null test in the loop condition lets a missing audience list produce an empty field
		// list.
		for (int i = 0; requestUserYoukaiIDs != null && i < requestUserYoukaiIDs.Count; i++)
		{
			RequestAudienceYoukaiIDList.Add(Convert.ToInt32(requestUserYoukaiIDs[i]));
		}

		RequestAudienceYoukaiLevelList = new List<int>();
		if (requestUserYoukaiIDs != null) {
			requestUserYoukaiIDs.Clear();
		}
		requestUserYoukaiIDs = (List<object>)Request["audience_youkai_levels"];	
		for (int i = 0; requestUserYoukaiIDs != null && i < requestUserYoukaiIDs.Count; i++)
		{
			RequestAudienceYoukaiLevelList.Add(Convert.ToInt32(requestUserYoukaiIDs[i]));
		}

		RequestAudienceYoukaiAfterHpList = new List<int>();
		if (requestUserYoukaiIDs != null) {
			requestUserYoukaiIDs.Clear();
		}
		requestUserYoukaiIDs = (List<object>)Request["audience_youkai_after_hps"];	
		for (int i = 0; requestUserYoukaiIDs != null && i < requestUserYoukaiIDs.Count; i++)
		{
			RequestAudienceYoukaiAfterHpList.Add(Convert.ToInt32(requestUserYoukaiIDs[i]));
		}

		#region　アイテムデータ
		
		// dropItemList holds one counted entry per distinct positive id, and dropItemIDList
		// records the ids already emitted. For example, drop_item_ids [5, 0, 5, 7] gives {5: 2}
		// and {7: 1}, because 0 is skipped and the second 5 is found in dropItemIDList.
		List<object> dropItemList = new List<object>();
		List<int> dropItemIDList = new List<int>();
		var requestItems = (List<object>)Request["drop_item_ids"];
		if( requestItems != null && requestItems.Count > 0 )
		{
			for( int i = 0; i < requestItems.Count; ++i )
			{
				int dropItemID  = Convert.ToInt32(requestItems[i]);
				// Ids of zero or less are ignored, both as entries and, in effect, in the counts,
				// since a positive id never equals them.
				if( dropItemID <= 0 )
				{
					continue;
				}
				
				// 取得済み Item かどうか
				bool alreadyEntried = false;
				foreach( int id in dropItemIDList )
				{
					if( id == dropItemID )
					{
						alreadyEntried = true;
						break;
					}
				}
				if( alreadyEntried )
				{
					continue;
				}
				
				// リザルトに表示される数を算出
				int dropItemCount = 0;
				// Counts every occurrence of this id in the whole request list, so the first time
				// an id is met it already gets its full total.
				for( int j = 0; j < requestItems.Count; ++j )
				{
					if( dropItemID == Convert.ToInt32(requestItems[j]) )
					{
						++dropItemCount;
					}
				}
				
				// 報酬データ登録
				IDictionary dropItem = new Dictionary<string, object>();
				dropItem.Add("item_id", dropItemID);
				dropItem.Add("item_count", dropItemCount);
				// Plain drops carry achievement id 0, content -1 and rank 0. The point entry in
				// GetDropItems uses the same values, which set them apart from the music-score
				// achievement rewards.
				dropItem.Add("music_achieve_id", 0);
				dropItem.Add("music_achieve_content", -1);
				dropItem.Add("music_achieve_rank", 0);
				dropItemList.Add(dropItem);
				dropItemIDList.Add(dropItemID);
			}
		}
		#endregion
							
		// クリアランク取得
		ClearRank	= GetClearRank(RequestScore);
				
		// These achievement inputs are read only by GetIsAchieved through GetStages, so they have
		// to be set before the Receive section below.
		RequestRemainingHp = Convert.ToInt32(Request["remaining_hp"]);
		RequestIsNoAudienceYoukaiDamage = Convert.ToInt32(Request["is_no_audienceyoukai_damage"]);
		RequestSuperDamageCount = Convert.ToInt32(Request["super_damage_count"]);
		RequestIsNoMiss = Convert.ToInt32(Request["is_no_miss"]);
		RequestIsNoHorizontalFilck = Convert.ToInt32(Request["is_no_horizontal_filck"]);
		RequestIsNoAppealSkill = Convert.ToInt32(Request["is_no_appeal_skill"]);
		RequestBigDamageCount = Convert.ToInt32(Request["big_damage_count"]);
		
		// ドロップアイテム取得
		List<object> dropItems	= GetDropItems(dropItemList);
		// 報酬︓メダル
		List<object> dropMedals = GetMedalItems();
		// 報酬︓スコア
		List<object> dropMusicScores = GetMusicScoreItems();
				
		// Set to 1 only for a cleared live battle with at least one appeal. It is passed to
		// GetUserData.
		int feverStartFlag		= 0;
		
		// クリアかつライブモードならフィーバー！
		if ((RequestResult != 0) && (RequestMusicMode == (int)MusicMode.LiveBattle))
		{
			if(RequestAppealCount > 0)
			{
				feverStartFlag = 1;
			}
		}
		
		#region リザルトに表示するデータ
		// ユーザーデータ
		Receive.Add("user", GetUserData(feverStartFlag));
		
		// 報酬︓ユーザーアイテムリスト
		Receive.Add("user_items", GetUserItems(dropItems, dropMusicScores));
		
		// リザルトユーザー妖怪データ
		Receive.Add("user_youkais", GetYoukais());
		
		// メダルユーザーデータ
		Receive.Add("user_medals", GetUserMedals(dropMedals));
		
		// プレイした時点での計算がいらない、ユーザミュージックデータ
		Receive.Add("user_musics", GetNone());
		
		// スコアユーザーデータ
		Receive.Add("user_music_scores", GetUserMusicScores(dropMusicScores));
		
		// お届け物ユーザーデータ
		Receive.Add("user_delivery_items", GetNone());
		
		// 報酬︓メダル
		Receive.Add("medal_items", dropMedals);
		
		// 報酬︓アイテム
		Receive.Add("drop_items", dropItems);
		
		// 報酬︓楽曲スコアアイテム
		Receive.Add("achieve_items", dropMusicScores);
		
		// エリア開放データ
		Receive.Add("user_areas", GetAreas());
		
		// ステージクリアデータ
		Receive.Add("user_stages", GetStages(dropMedals, dropMusicScores));
		
		// 最終リザルトユーザーデータ
		Receive.Add("user_music_result", GetUserMusicResult());
		#endregion
	}
	
	/// <summary>
	/// Returns a new empty list on each call, so user_musics and user_delivery_items never share
	/// one instance.
	/// </summary>
	private List<object> GetNone()
	{
		List<object> userList = new List<object>();
		return userList;	
	}
	
	// クリアランク計算
	internal int GetClearRank(int requestScore) {
		// The checks run from S down to C, and the first threshold met wins. For example, with C1
		// = 1000 and B1 = 2000, a score of 1500 gives RankC. A score below C1 leaves
		// AchieveRank.None.
		AchieveRank achieveRank = AchieveRank.None;
		
		// クリアスコア取得
		MasterData.MusicScore  musicScore = Database<MasterData.MusicScore>.Get(RequestMusicScoreId);	
	 	// The played score and its achievement row must exist in the master data, because both are
	 	// dereferenced without a null check.
	 	MasterData.MusicAchieve achieve = Database<MasterData.MusicAchieve>.Get(musicScore.MusicAchieveId());
								
		if (requestScore >= achieve.ConditionS1())	achieveRank = AchieveRank.RankS;
		else if (requestScore >= achieve.ConditionA1())			achieveRank = AchieveRank.RankA;
		else if (requestScore >= achieve.ConditionB1())			achieveRank = AchieveRank.RankB;
		else if (requestScore >= achieve.ConditionC1())			achieveRank = AchieveRank.RankC;
		
		return (int)achieveRank;
	}
								
	// リザルトに表示する報酬アイテム取得
	private List<object> GetDropItems(List<object> dropItemList)
	{
		// Builds the drop items shown on the result screen. The request's item drops are copied
		// only for a cleared live battle. A point entry is always added last, even when its count
		// is 0, in either mode and whether or not the play was cleared.
		List<object> dropList = new List<object>();
	
		// 報酬リストの追加
		if ((RequestResult != 0) && (RequestMusicMode == (int)MusicMode.LiveBattle)) {
			if ((dropItemList != null) && (dropItemList.Count > 0)) {
				foreach (var dropItem in dropItemList) 
			    {
					dropList.Add(dropItem);
				}
			}
		}
		
		// In rhythm mode this is computed from the unit's average level and the song difficulty.
		// In live battle it is summed from the audience youkai.
		int drop_point_count = 0;
		if (RequestMusicMode == (int)MusicMode.Rhythm)
		{
			MasterData.MusicScore  musicScore  = Database<MasterData.MusicScore>.Get(RequestMusicScoreId);
			
			// 楽曲のレコメンドレベル(実質「難易度」)
			int music_level = musicScore.RecommendLevel();
			
			// リズムモード
			// 平均LV算出
			int total_user_level = 0;
			// Averages the levels of the current unit's youkai with integer division. For example,
			// levels 10, 11 and 13 give 34 / 3 = 11. An empty unit would throw
			// DivideByZeroException.
			int[] unit_youkai_ids = Singleton<UserDataManager>.Instance.GetUserUnit( Singleton<UserDataManager>.Instance.GetCurrentUnitNo() ).user_youkai_ids;
			for( int i = 0; i < unit_youkai_ids.Length; ++i )
			{
				UserYoukai youkai = Singleton<UserDataManager>.Instance.GetUserYoukai( unit_youkai_ids[i] );
				total_user_level += youkai.level;
			}
			
			total_user_level /= unit_youkai_ids.Length;

			// 最大レベルで制限
			int extra_level = GameConstantDatabase.ToInt("RHYTHM_GET_EXP_LEVEL_MAX") ;
			if( total_user_level > extra_level )
			{
				total_user_level = extra_level;
			}
			if( music_level > extra_level )
			{
				music_level = extra_level;
			}

			// リズムモード取得GP算出
			drop_point_count = GameConstantDatabase.ToInt("RHYTHM_GET_GP_" + total_user_level);
			
			// The master difficulty is one higher than the Difficulty enum value. The enum's name,
			// in upper case, completes the constant key for the difficulty correction.
			Difficulty difficulty = (Difficulty)(musicScore.Difficulty() - 1);
			
			// 難易度による補正
			int level_different = GameConstantDatabase.ToInt("ATTACK_EXP_RHYTHM_LEVEL_DIFFICULTY_" + difficulty.ToString().ToUpper());

			// The int sum is divided by a float, so the multiplier keeps its fraction. For
			// example, music level 5, correction 1 and rate 10 give 6 / 10 + 1 = 1.6, which turns
			// a base of 100 into 160.
			float magnifyRate   = GameConstantDatabase.ToFloat("RHYTHM_MAGNIFICATE_EXP");
			float magnify_exp   = (music_level + level_different) / magnifyRate + 1;
			drop_point_count    = (int)((float)drop_point_count * magnify_exp);
			
			// リザルトで失敗していたら、tap_resultを掛ける
			if (RequestResult == 0) {
				// On a failed play the points are scaled by taps over notes, then halved. For
				// example, 160 points, 300 taps and 600 notes give 160 * 300 / 600 / 2 = 40. A
				// score with zero notes is not guarded.
				drop_point_count = (int)((float)drop_point_count * RequestTapNum / musicScore.NoteCount() / 2f);
			}						
		}
		else
		{
			// ライブバトルの場合
			MasterData.Stage stage = StageDatabase.GetDataFromID(RequestStageId);
			
			// 獲得GP
			int dropGP = 0;
			
			// 客妖怪毎の判定処理
			for (int i = 0; i < RequestAudienceYoukaiIDList.Count; i++)
			{
				// Stops at the first index that has no matching level or after-HP, so a short
				// parallel list cuts off the rest.
				if((i + 1) > RequestAudienceYoukaiLevelList.Count || (i + 1) > RequestAudienceYoukaiAfterHpList.Count)
				{
					break;
				}
				int audienceYoukaiId = RequestAudienceYoukaiIDList[i];
				int audienceYoukaiLevel = RequestAudienceYoukaiLevelList[i];
				
				// The parameter is looked up for every audience youkai, but it is used only on a
				// failed play, for its starting HP.
				MasterData.AudienceYoukaiParameter parameter = AudienceYoukaiParameterDatabase.GetYoukaiIdAndLevel(audienceYoukaiId, audienceYoukaiLevel);
				
				// The point value depends on the position. Index 0 uses the stage's main audience
				// value, index 1 uses the first entry of audience table 1, and index 2 uses the
				// second entry of table 2's list. At index 3 and above, dropGP keeps the value
				// from the previous iteration.
				switch(i)
				{
				case 0: // 主役			
					dropGP					= stage.AudienceYoukaiGerapoint();
					break;
				case 1: // 子分1
					dropGP					= 0;
					if(stage.AudienceTableId1() != 0)
					{
						List<StageAudienceYoukai> audienceData = StageAudienceYoukaiDatabase.GetListForAudienceTableID(stage.AudienceTableId1());
						if(audienceData != null && audienceData.Count > 0)
						{
							dropGP			= audienceData[0].AudienceYoukaiGerapoint();
						}
					}
					break;
				case 2: // 子分2
					dropGP					= 0;
					if(stage.AudienceTableId1() != 0)
					{
						List<MasterData.StageAudienceYoukai> audienceData2 = StageAudienceYoukaiDatabase.GetListForAudienceTableID(stage.AudienceTableId2());
						if(audienceData2 != null && audienceData2.Count > 1)
						{
							dropGP			= audienceData2[1].AudienceYoukaiGerapoint();
						}
					}
					break;
				}
				
				if (RequestResult == 0) {
					float beforeHp = parameter.Hp();
					// On a failed play each youkai gives half of its share in proportion to the HP
					// removed. For example, 50 points, 200 starting HP and 50 HP left give 50 *
					// 150 / 200 / 2 = 18.75, which truncates to 18.
					dropGP = (int)(dropGP * (beforeHp - RequestAudienceYoukaiAfterHpList[i]) / beforeHp / 2);
				}
				
				
				drop_point_count += dropGP;
			}
		}

		// The point entry uses the same field layout as the plain drops, so later consumers can
		// treat every drop list entry alike.
		IDictionary dropitemGP = new Dictionary<string, object>();
		dropitemGP.Add("item_id", GeraPointID);
		dropitemGP.Add("item_count", drop_point_count);
		dropitemGP.Add("music_achieve_id", 0);
		dropitemGP.Add("music_achieve_content", -1);
		dropitemGP.Add("music_achieve_rank", 0);
		dropList.Add(dropitemGP);
		return dropList;
	}
	
	/// <summary>
	/// Merges the drop items and music-score rewards into one list of owned-item totals, one entry
	/// per item id. The first occurrence of an id is converted with ConvertItemData, which adds the
	/// amount already owned; later occurrences only add their count.
	/// </summary>
	private List<object> GetUserItems(List<object> dropItems, List<object> dropMusicScoreItems)
	{
		List<object> userItemList = new List<object>();
		bool existence		= false;
		
		// リザルトに表示するアイテムリストにドロップアイテムを登録
		foreach (IDictionary<string, object> dropItem in dropItems)
		{
			existence = false;
			// Only entries added earlier in this call are searched. For example, if the user owns
			// 100 of an item that drops 40 and a score reward gives 5 more, the single entry ends
			// at 145.
			foreach (IDictionary<string, object> userItem in userItemList)
			{
				if(Convert.ToInt32(userItem["item_id"])==Convert.ToInt32(dropItem["item_id"]))
				{
					existence	= true;
					userItem["item_count"] = Convert.ToInt32(userItem["item_count"]) + Convert.ToInt32(dropItem["item_count"]);
				}
			}
			if(!existence)
			{
				userItemList.Add(ConvertItemData(dropItem));
			}
		}
		
		// リザルトに表示するアイテムリストに楽曲スコアのアイテムを登録
		foreach (IDictionary<string, object> dropMusicScoreItem in dropMusicScoreItems)
		{
			existence = false;
			foreach (IDictionary<string, object> userItem in userItemList)
			{
				if(Convert.ToInt32(userItem["item_id"])==Convert.ToInt32(dropMusicScoreItem["item_id"]))
				{
					existence	= true;
					userItem["item_count"] = Convert.ToInt32(userItem["item_count"]) + Convert.ToInt32(dropMusicScoreItem["item_count"]);
				}
			}
			if(!existence)
			{
				userItemList.Add(ConvertItemData(dropMusicScoreItem));
			}
		}
		
		return userItemList;
	}

	/// <summary>
	/// The returned count is a total after the play, not a delta: the dropped amount plus what the
	/// user already owns, or 0 owned when no user item exists. The "item_id" object is copied
	/// through without conversion.
	/// </summary>
	private IDictionary ConvertItemData(IDictionary<string, object> item)
	{
		IDictionary dropItem = new Dictionary<string, object>();
		int itemId = Convert.ToInt32(item["item_id"]);
		int itemCount = Convert.ToInt32(item["item_count"]);
		int previousCount = Singleton<UserDataManager>.Instance.GetUserItem(itemId)==null ? 0 : Singleton<UserDataManager>.Instance.GetUserItem(itemId).item_count;
									
		dropItem.Add("item_id", item["item_id"]);
		dropItem.Add("item_count", itemCount+previousCount);
		dropItem.Add("created_at", 0);
		
		return dropItem;
	}

	/// <summary>
	/// Builds a new user-medal record for each medal drop whose item exists in ItemDatabase. Both
	/// "id" and "medal_id" take the master medal id. The (int) unbox needs the stored item_id to be
	/// a boxed int, which GetMedalItems provides.
	/// </summary>
	private List<object> GetUserMedals(List<object> dropMedals)
	{	
		List<object> userMedals = new List<object>();
		foreach (IDictionary<string, object> dropMedal in dropMedals)
		{
			if(ItemDatabase.GetDataFromID((int)dropMedal["item_id"])==null)
				 continue;
			
			var youkai_medal = MedalDatabase.GetDataFromID(ItemDatabase.GetDataFromID((int)dropMedal["item_id"]).MedalId());
			IDictionary medalinfo = new Dictionary<string, object>();
			medalinfo.Add("id", youkai_medal.Id());
			medalinfo.Add("user_youkai_id", 0);
			medalinfo.Add("medal_id", youkai_medal.Id());
			medalinfo.Add("lock_state", 0);		//とりあえずfalse
			medalinfo.Add("level", 1);
			medalinfo.Add("exp", 0);
			medalinfo.Add("removed_at", 0);
			medalinfo.Add("remove_state", 0);
			medalinfo.Add("created_at", 0);
			userMedals.Add(medalinfo);
		}
		return userMedals;
	}
	
	/// <summary>
	/// Reports two kinds of scores: dropped score items the user does not yet own, with
	/// possession_state 1, and, after a rhythm clear, an updated record for the played score with
	/// possession_state 2. Items that map to no score id, or to a score already owned, are skipped.
	/// </summary>
	private List<object> GetUserMusicScores(List<object> dropMusicScores)
	{
		List<object> musicScores = new List<object>();
		foreach (IDictionary<string, object> dropMusicScore in dropMusicScores)
		{
			if(ItemDatabase.GetDataFromID((int)dropMusicScore["item_id"])==null)
				 continue;
			
			int music_score_id = ItemDatabase.GetDataFromID((int)dropMusicScore["item_id"]).MusicScoreId();
			if (music_score_id <= 0) continue;
			UserMusicScore userMusicScore = Singleton<UserDataManager>.Instance.GetUserMusicScore(music_score_id);
			if (userMusicScore != null) continue;
			
			IDictionary musicScoreInfo = new Dictionary<string, object>();
			musicScoreInfo.Add("music_score_id", music_score_id);
			musicScoreInfo.Add("is_rhythm_clear", 0);
			musicScoreInfo.Add("is_rhythm_full_combo", 0);
			musicScoreInfo.Add("is_rhythm_full_hp", 0);
			musicScoreInfo.Add("is_rhythm_in_artist_youkai", 0);
			musicScoreInfo.Add("created_at", 0);
			musicScoreInfo.Add("possession_state", 1);
			musicScores.Add(musicScoreInfo);
		}
				
		// リズムモードでリザルトOKなら、ユーザスコアデータに追加
		if ((RequestResult != 0) && (RequestMusicMode == (int)MusicMode.Rhythm)) {
			// The played score must already be owned, because its stored flags are read without a
			// null check.
			UserMusicScore	srcUserMusicScore = Singleton<UserDataManager>.Instance.GetUserMusicScore(RequestMusicScoreId);

			// 妖怪アーティスト
			int youkaiArtist = 0;
			// A mission with condition 3 whose first parameter is the played score sets
			// youkaiArtist to 1 when any unit member's youkai_id equals the mission's second
			// parameter.
			List<Mission> missions = MissionDatabase.GetAllMissionData();
			foreach (var mission in missions)
			{
				if (mission.Condition () == 3 && RequestMusicScoreId == mission.ConditionParameter1()) {
					for (int i = 0; i < RequestUserYoukaiIDList.Count; i++) {
						UserYoukai userYoukai	= Singleton<UserDataManager>.Instance.GetUserYoukai(RequestUserYoukaiIDList[i]);
						if (userYoukai.youkai_id == mission.ConditionParameter2()) {
							youkaiArtist = 1;
						}
					}
				}
			}

			IDictionary musicScore	= new Dictionary<string, object>();
			musicScore.Add("music_score_id", RequestMusicScoreId);
			// The clear and full-combo/full-HP flags only move towards set. A score never cleared
			// takes the raw RequestResult, which is nonzero in this branch, and a score cleared
			// before reports 1.
			musicScore.Add("is_rhythm_clear", (srcUserMusicScore.is_rhythm_clear == 0) ? RequestResult : 1);
			musicScore.Add("is_rhythm_full_combo", (srcUserMusicScore.is_rhythm_full_combo != 0 || RequestIsFullCombo != 0 ? 1 : 0));
			musicScore.Add("is_rhythm_full_hp", (srcUserMusicScore.is_rhythm_full_hp != 0 || RequestIsFullHp != 0 ? 1 : 0));
			musicScore.Add("is_rhythm_in_artist_youkai", youkaiArtist);
			musicScore.Add("created_at", 0);
			musicScore.Add("possession_state", 2);
			musicScores.Add (musicScore);
		}
		return musicScores;
	}
			
	
	// ユーザ妖怪取得処理
	private List<object> GetYoukais()
	{
		// プレイ結果に応じて妖怪の経験値を増やす		
		List<object> userYoukaiList = new List<object>();
		// Total experience from this play. Every unit member receives all of it.
		int getExp = 0;
		
		// Rhythm mode uses the same average-level, cap and difficulty formula as the points in
		// GetDropItems, but with the "RHYTHM_GET_EXP_LEVEL_" base table.
		if(RequestMusicMode==(int)MusicMode.Rhythm)
		{
			MasterData.MusicScore  musicScore  = Database<MasterData.MusicScore>.Get(RequestMusicScoreId);
			
			int music_level = musicScore.RecommendLevel();

			// リズムモード
			// 平均LV算出
			int total_user_level = 0;
			int[] unit_youkai_ids = Singleton<UserDataManager>.Instance.GetUserUnit( Singleton<UserDataManager>.Instance.GetCurrentUnitNo() ).user_youkai_ids;
			for( int i = 0; i < unit_youkai_ids.Length; ++i )
			{
				UserYoukai youkai = Singleton<UserDataManager>.Instance.GetUserYoukai( unit_youkai_ids[i] );
				total_user_level += youkai.level;
			}
			
			total_user_level /= unit_youkai_ids.Length;

			// 最大レベルで制限
			int extra_level = GameConstantDatabase.ToInt("RHYTHM_GET_EXP_LEVEL_MAX") ;
			if( total_user_level > extra_level )
			{
				total_user_level = extra_level;
			}
			if( music_level > extra_level )
			{
				music_level = extra_level;
			}
			
			// リズムモード取得Exp算出
			getExp = GameConstantDatabase.ToInt("RHYTHM_GET_EXP_LEVEL_" + total_user_level);
			
			// As in GetDropItems, Difficulty is the master value minus one, and its upper-case
			// name selects the correction constant.
			Difficulty difficulty = (Difficulty)(musicScore.Difficulty() - 1);
			
			// 難易度による補正
			int level_different = GameConstantDatabase.ToInt("ATTACK_EXP_RHYTHM_LEVEL_DIFFICULTY_" + difficulty.ToString().ToUpper());
		
			float magnifyRate   = GameConstantDatabase.ToFloat("RHYTHM_MAGNIFICATE_EXP");
			// For example, a base of 200 with music level 4, correction 2 and rate 6 gives a
			// multiplier of 6 / 6 + 1 = 2.0, so 400 exp.
			float magnifyExp = (music_level + level_different)/ magnifyRate + 1;
			getExp = (int)(getExp * magnifyExp);

			// リザルトで失敗していたら、tap_resultを掛ける
			if (RequestResult == 0) {
				// Failure scaling matches the points: exp times taps over notes, halved.
				getExp = (int)((float)getExp * RequestTapNum / musicScore.NoteCount() / 2f);
			}
		}
		else
		{
		// ライブバトルの場合
			for (int i = 0; i < RequestAudienceYoukaiIDList.Count; i++)
			{
				// Live battle sums each audience youkai's GetExp, with the same stop on a short
				// parallel list as GetDropItems.
				if((i + 1) > RequestAudienceYoukaiLevelList.Count || (i + 1) > RequestAudienceYoukaiAfterHpList.Count)
				{
					break;
				}
				int audienceYoukaiId = RequestAudienceYoukaiIDList[i];
				int audienceYoukaiLevel = RequestAudienceYoukaiLevelList[i];
				
				MasterData.AudienceYoukaiParameter parameter = AudienceYoukaiParameterDatabase.GetYoukaiIdAndLevel(audienceYoukaiId, audienceYoukaiLevel);
				
				int exp = parameter.GetExp();
				if (RequestResult == 0) {
					float beforeHp = parameter.Hp();
					// On failure the exp is scaled by the fraction of HP removed and halved. For
					// example, 80 exp with 100 HP of which 25 remain gives 80 * 75 / 100 / 2 = 30.
					exp = (int)(exp * (beforeHp - RequestAudienceYoukaiAfterHpList[i]) / beforeHp / 2);
				}
				
				
				getExp += exp;
			}
		}
		
		// ユニットのユーザ妖怪のデータ
		int[] userUnitYoukaiIds = Singleton<UserDataManager>.Instance.GetUserUnit(Singleton<UserDataManager>.Instance.GetCurrentUnitNo()).user_youkai_ids;
		// Each youkai of the current unit gets a result record with the same getExp added.
		foreach(int userYoukaiId in userUnitYoukaiIds)
		{
			userYoukaiList.Add(GetResultUserYoukai(Singleton<UserDataManager>.Instance.GetUserYoukai(userYoukaiId), getExp));
		}
		return userYoukaiList;
	}


	/// <summary>
	/// Applies addExp to a youkai and returns its record after the play. Level-ups are found by
	/// comparing the new cumulative exp with each next level's Exp() threshold, and the stats come
	/// from the parameter row of the final level. Exp is not capped at the maximum level.
	/// </summary>
	public object GetResultUserYoukai(UserYoukai userYoukai, int addExp)
	{
		MasterData.Youkai masterYoukai = Database<MasterData.Youkai>.Get(userYoukai.youkai_id);
		
		
		int levelMax = YoukaiParameterDatabase.GetLevelMax(userYoukai.youkai_id);
		int resultExp     = userYoukai.exp + addExp;
		int resultLevel   = userYoukai.level;
		
		
		// 加算前の楽器タイプ
		InstrumentType beforeInstrumentType = Singleton<GameManager>.Instance.GetInstrumentTypeFromLevel(userYoukai.level);
		
		// 加算後のレベルの取得
		if (levelMax > userYoukai.level)
		{
			// Example: level 5, exp 90, addExp 30 gives 120. If level 6 needs 100 and level 7
			// needs 150, the loop ends at level 6. The left test comes first, so a parameter
			// fetched past levelMax is never dereferenced.
			MasterData.YoukaiParameter nextParameter = YoukaiParameterDatabase.GetYoukaiIdAndLevel(userYoukai.youkai_id, resultLevel+1);
			while (levelMax > resultLevel && resultExp >= nextParameter.Exp())
			{
				// The new level comes from the parameter row's Level(), so the row found for
				// resultLevel + 1 sets the value.
				resultLevel = nextParameter.Level();
				nextParameter = YoukaiParameterDatabase.GetYoukaiIdAndLevel(userYoukai.youkai_id, resultLevel + 1);
			}
		}
		
		MasterData.YoukaiParameter resultParameter = YoukaiParameterDatabase.GetYoukaiIdAndLevel(masterYoukai.Id(), resultLevel);

		// 加算後の楽器タイプ
		InstrumentType resultInstrumentType = Singleton<GameManager>.Instance.GetInstrumentTypeFromLevel(resultLevel);
		
		IDictionary retUserYoukai = new Dictionary<string, object>();
		retUserYoukai.Add("level", resultLevel);
		retUserYoukai.Add("exp", resultExp);
		retUserYoukai.Add("performance", resultParameter.Performance());
		retUserYoukai.Add("technique", resultParameter.Technique());
		retUserYoukai.Add("hp", resultParameter.Hp());
		retUserYoukai.Add("agility", resultParameter.Agility());
		retUserYoukai.Add("defense", resultParameter.Defense());		
		retUserYoukai.Add("id", userYoukai.id);
		retUserYoukai.Add("youkai_id", userYoukai.youkai_id);
		retUserYoukai.Add("is_locked", userYoukai.is_locked);
		retUserYoukai.Add("appeal_level", userYoukai.appeal_level);
		retUserYoukai.Add("skill_level", userYoukai.skill_level);
		retUserYoukai.Add("user_medal_ids", userYoukai.user_medal_ids);
		// The instrument changes only when the level-based instrument type rises past the type
		// before the play. Otherwise the stored instrument is kept.
		retUserYoukai.Add("instrument", beforeInstrumentType < resultInstrumentType ? (int)resultInstrumentType : (int)userYoukai.instrument); //楽器見た目変化対策
		retUserYoukai.Add("is_instruments", GetInstrumentList(resultLevel));
		retUserYoukai.Add("removed_at", userYoukai.removed_at);
		retUserYoukai.Add("created_at", userYoukai.created_at);
		retUserYoukai.Add("possession_state", userYoukai.possession_state);

		return retUserYoukai;	
	}
	
	/// <summary>
	/// Draws at most one medal after a cleared live battle. The candidates are audience youkai
	/// whose medal the user does not own; one is picked at random and then kept with a chance based
	/// on its medal probability. The entry holds the medal item id and the 1-based audience
	/// position.
	/// </summary>
	private List<object> GetMedalItems()
	{
		List<object> medals = new List<object>();
		if ((RequestResult != 0) && (RequestMusicMode == (int)MusicMode.LiveBattle)) {
			List<int> dropInfo = new List<int>();
			
			List<UserMedal> userMedals = Singleton<UserDataManager>.Instance.GetUserMedalList();
			// メダル出すかの判定前に、持ってるメダルを除く
			foreach (int audienceYoukaiID in RequestAudienceYoukaiIDList) {
				// With no owned medals the ownership filter is skipped and every positive audience
				// id is a candidate.
				if(userMedals.Count>0)
				{
					bool isValid = true;
					foreach (UserMedal userMedal in userMedals)
					{	
						MasterData.Medal masterMedal = Database<MasterData.Medal>.Get(userMedal.medal_id);
						if (masterMedal.AudienceYoukaiId() > 0 && masterMedal.AudienceYoukaiId() == audienceYoukaiID)
						{
							isValid = false;
							break;
						}
					}
					
					if (!isValid) continue;
				}
				
				// Ids of zero or less are dropped, which covers the 0 placeholders written when an
				// audience lot returns null.
				if (audienceYoukaiID > 0)
				{
					dropInfo.Add (audienceYoukaiID);				
				}
			}
			
			int dropAudienceYoukaiID = 0;
			if (dropInfo.Count == 1) {
				// 1体なら、そのままドロップします
				dropAudienceYoukaiID = dropInfo[0];
			} else if (dropInfo.Count > 1) {
				// 抽選します
				int index = UnityEngine.Random.Range(0, dropInfo.Count);
				// Random.Range with int arguments leaves out the maximum, so each index from 0 to
				// Count-1 is equally likely.
				dropAudienceYoukaiID = dropInfo[index];
			}
			
			if (dropAudienceYoukaiID <= 0)
					return medals;
						
			MasterData.AudienceYoukai audience = Database<MasterData.AudienceYoukai>.Get(dropAudienceYoukaiID);
			// メダルの抽選
			int favorite_youkai	= audience.FavoriteYoukai1();
			int medal_probability = audience.MedalProbability();
			// dropの割合ごとの計算
			int drop_rate_a = GameConstantDatabase.ToInt("DROP_MEDAL_DROP_RATE_A");
			// 好きな妖怪の測定
			float prefer_youkai_rate = 1;
			
			foreach (int userYoukaiID in RequestUserYoukaiIDList) 
			{
				// Any unit member matching the audience's favourite youkai switches the rate to
				// the target-artist constant. Further matches set the same value again.
				var youkai = Singleton<UserDataManager>.Instance.GetUserYoukai(userYoukaiID);
				if (youkai.youkai_id == favorite_youkai) 
				{
					prefer_youkai_rate = GameConstantDatabase.ToFloat("DROP_MEDAL_TARGET_ARTIST_RATE");
				}
			}
			// For example, probability 30, favourite rate 1.5 and DROP_MEDAL_DROP_RATE_A 10 give
			// 4.5.
			float drop_percent = medal_probability * prefer_youkai_rate / drop_rate_a;
			if (drop_percent > RangeMax)
				drop_percent = RangeMax;
			
			// The int overload returns 0 to 99. With drop_percent 4.5, rolls 0 to 4 pass, which is
			// 5 of 100. A percent of 0 still passes on a roll of 0, and the cap at RangeMax makes
			// a drop certain.
			float random			= UnityEngine.Random.Range(0, RangeMax);
	
			if (random <= drop_percent) {
				IDictionary medal = new Dictionary<string, object>();
				// あとで　どの妖怪のメダルを表示させるか、選ぶために　indexをそえます。
				int index_drop = 0;
				// "no" is the 1-based position of the first occurrence of the chosen id in the
				// request's audience list, or 1 if it is not found.
				for (int i = 0; i < RequestAudienceYoukaiIDList.Count; i++)
				{
					if (RequestAudienceYoukaiIDList[i] == dropAudienceYoukaiID)
					{
						index_drop = i;
						break;
					}
				}
				medal.Add("no", index_drop+1);
				medal.Add("item_id", audience.MedalItemId());
				medals.Add(medal);	
			}
		}
		return medals;
	}
	
	/// <summary>
	/// After a cleared rhythm play, collects the rewards of the played score's achievement row.
	/// Score and combo rewards are given only the first time a threshold is crossed; clear-count
	/// rewards are given when the new clear count exactly equals a condition.
	/// </summary>
	private List<object> GetMusicScoreItems()
	{
		List<object> scores = new List<object>();
		if ((RequestResult != 0) && (RequestMusicMode == (int)MusicMode.Rhythm))
		{
			// 楽譜ごとにお宝ドロップリストが違う
			
			MasterData.MusicScore	musicScore		= Database<MasterData.MusicScore>.Get(RequestMusicScoreId);

			// アチーブリストを検索
			int				addAchieveListID		= musicScore.MusicAchieveId();
            MasterData.MusicAchieve addAchieveList	= Database<MasterData.MusicAchieve>.Get(addAchieveListID);
			
			// 現在所持しているスコアアイテムを確認
			UserMusicScore	srcUserMusicScore		= Singleton<UserDataManager>.Instance.GetUserMusicScore(RequestMusicScoreId);
			// The previous result is looked up by GetCurrentMusic's score id, not by
			// RequestMusicScoreId, so the two must refer to the same score.
			UserMusicResult srcUserMusicResult	 	= Singleton<UserDataManager>.Instance.GetUserMusicResult(Singleton<UserDataManager>.Instance.GetCurrentMusic().music_score_id);

			// スコアによるアイテム取得
			// Cランク以上
			if (RequestScore >= addAchieveList.ConditionC1()) {
				// A tier is paid only when this score reaches it and the stored high score was
				// below it. For example, with C1 1000, B1 2000, an old best of 1200 and a new
				// score of 2500, only the B rewards are added. Several tiers can be paid in one
				// play.
				if (srcUserMusicResult == null || srcUserMusicResult.high_score < addAchieveList.ConditionC1()) {
					SetMusicAchieveData(scores, addAchieveList.ItemIdC11(), addAchieveList.ItemCountC11(), addAchieveListID, AchieveContent.Score, MusicAchieveRank.C);
					SetMusicAchieveData(scores, addAchieveList.ItemIdC12(), addAchieveList.ItemCountC12(), addAchieveListID, AchieveContent.Score, MusicAchieveRank.C);
					SetMusicAchieveData(scores, addAchieveList.ItemIdC13(), addAchieveList.ItemCountC13(), addAchieveListID, AchieveContent.Score, MusicAchieveRank.C);
					SetMusicAchieveData(scores, addAchieveList.ItemIdC14(), addAchieveList.ItemCountC14(), addAchieveListID, AchieveContent.Score, MusicAchieveRank.C);
				}
			}
			// Bランク以上
			if (RequestScore >= addAchieveList.ConditionB1()) {
				if (srcUserMusicResult == null || srcUserMusicResult.high_score < addAchieveList.ConditionB1()) {
					SetMusicAchieveData(scores, addAchieveList.ItemIdB11(), addAchieveList.ItemCountB11(), addAchieveListID, AchieveContent.Score, MusicAchieveRank.B);
					SetMusicAchieveData(scores, addAchieveList.ItemIdB12(), addAchieveList.ItemCountB12(), addAchieveListID, AchieveContent.Score, MusicAchieveRank.B);
					SetMusicAchieveData(scores, addAchieveList.ItemIdB13(), addAchieveList.ItemCountB13(), addAchieveListID, AchieveContent.Score, MusicAchieveRank.B);
					SetMusicAchieveData(scores, addAchieveList.ItemIdB14(), addAchieveList.ItemCountB14(), addAchieveListID, AchieveContent.Score, MusicAchieveRank.B);
				}
			}
			// Aランク以上
			if (RequestScore >= addAchieveList.ConditionA1()) {
				if (srcUserMusicResult == null || srcUserMusicResult.high_score < addAchieveList.ConditionA1()) {
					SetMusicAchieveData(scores, addAchieveList.ItemIdA11(), addAchieveList.ItemCountA11(), addAchieveListID, AchieveContent.Score, MusicAchieveRank.A);
					SetMusicAchieveData(scores, addAchieveList.ItemIdA12(), addAchieveList.ItemCountA12(), addAchieveListID, AchieveContent.Score, MusicAchieveRank.A);
					SetMusicAchieveData(scores, addAchieveList.ItemIdA13(), addAchieveList.ItemCountA13(), addAchieveListID, AchieveContent.Score, MusicAchieveRank.A);
					SetMusicAchieveData(scores, addAchieveList.ItemIdA14(), addAchieveList.ItemCountA14(), addAchieveListID, AchieveContent.Score, MusicAchieveRank.A);
				}
			}
			// Sランク以上
			if (RequestScore >= addAchieveList.ConditionS1()) {
				// The first S item is added without the positive-id check that SetMusicAchieveData
				// and the S12–S14 blocks apply.
				if (srcUserMusicResult == null || srcUserMusicResult.high_score < addAchieveList.ConditionS1()) {
					// S
					IDictionary musicAchieve = new Dictionary<string, object>();
					musicAchieve.Add("item_id", addAchieveList.ItemIdS11());
					musicAchieve.Add("item_count", addAchieveList.ItemCountS11());
					musicAchieve.Add("music_achieve_id", addAchieveListID);
					musicAchieve.Add("music_achieve_content", (int)AchieveContent.Score);
					musicAchieve.Add("music_achieve_rank", (int)MusicAchieveRank.S);
					scores.Add(musicAchieve);
					// S12
					if (addAchieveList.ItemIdS12() > 0) {
						musicAchieve = new Dictionary<string, object>();
						musicAchieve.Add("item_id", addAchieveList.ItemIdS12());
						musicAchieve.Add("item_count", addAchieveList.ItemCountS12());
						musicAchieve.Add("music_achieve_id", addAchieveListID);
						musicAchieve.Add("music_achieve_content", (int)AchieveContent.Score);
						musicAchieve.Add("music_achieve_rank", (int)MusicAchieveRank.S);
						scores.Add(musicAchieve);
					}
					// S13
					if (addAchieveList.ItemIdS13() > 0) {
						musicAchieve = new Dictionary<string, object>();
						musicAchieve.Add("item_id", addAchieveList.ItemIdS13());
						musicAchieve.Add("item_count", addAchieveList.ItemCountS13());
						musicAchieve.Add("music_achieve_id", addAchieveListID);
						musicAchieve.Add("music_achieve_content", (int)AchieveContent.Score);
						musicAchieve.Add("music_achieve_rank", (int)MusicAchieveRank.S);
						scores.Add(musicAchieve);
					}
					// S14
					if (addAchieveList.ItemIdS14() > 0) {
						musicAchieve = new Dictionary<string, object>();
						musicAchieve.Add("item_id", addAchieveList.ItemIdS14());
						musicAchieve.Add("item_count", addAchieveList.ItemCountS14());
						musicAchieve.Add("music_achieve_id", addAchieveListID);
						musicAchieve.Add("music_achieve_content", (int)AchieveContent.Score);
						musicAchieve.Add("music_achieve_rank", (int)MusicAchieveRank.S);
						scores.Add(musicAchieve);
					}
				}
			}
						
			// コンボによるアイテム取得
			// ここは、以前にアイテムを取得していない、判定をいれます。
			// Cランク以上
			if (RequestCombo >= addAchieveList.ConditionC2()) {
				// Combo tiers follow the same rule against the stored max_combo, with one item per
				// tier.
				if (srcUserMusicResult == null || srcUserMusicResult.max_combo < addAchieveList.ConditionC2()) {
					IDictionary musicAchieve = new Dictionary<string, object>();
					musicAchieve.Add("item_id", addAchieveList.ItemIdC2());
					musicAchieve.Add("item_count", addAchieveList.ItemCountC2());
					musicAchieve.Add("music_achieve_id", addAchieveListID);
					musicAchieve.Add("music_achieve_content", (int)AchieveContent.Combo);
					musicAchieve.Add("music_achieve_rank", (int)MusicAchieveRank.C);
					scores.Add(musicAchieve);
				}
			}
			// Bランク以上
			if (RequestCombo >= addAchieveList.ConditionB2()) {
				if (srcUserMusicResult == null || srcUserMusicResult.max_combo < addAchieveList.ConditionB2()) {
					IDictionary musicAchieve_b = new Dictionary<string, object>();
					musicAchieve_b.Add("item_id", addAchieveList.ItemIdB2());
					musicAchieve_b.Add("item_count", addAchieveList.ItemCountB2());
					musicAchieve_b.Add("music_achieve_id", addAchieveListID);
					musicAchieve_b.Add("music_achieve_content", (int)AchieveContent.Combo);
					musicAchieve_b.Add("music_achieve_rank", (int)MusicAchieveRank.B);
					scores.Add(musicAchieve_b);
				}
			}
			// Aランク以上
			if (RequestCombo >= addAchieveList.ConditionA2()) {
				if (srcUserMusicResult == null || srcUserMusicResult.max_combo < addAchieveList.ConditionA2()) {	
					IDictionary musicAchieve_c = new Dictionary<string, object>();
					musicAchieve_c.Add("item_id", addAchieveList.ItemIdA2());
					musicAchieve_c.Add("item_count", addAchieveList.ItemCountA2());
					musicAchieve_c.Add("music_achieve_id", addAchieveListID);
					musicAchieve_c.Add("music_achieve_content", (int)AchieveContent.Combo);
					musicAchieve_c.Add("music_achieve_rank", (int)MusicAchieveRank.A);
					scores.Add(musicAchieve_c);
				}
			}
			// Sランク以上
			if (RequestCombo >= addAchieveList.ConditionS2()) {
				if (srcUserMusicResult == null || srcUserMusicResult.max_combo < addAchieveList.ConditionS2()) {
					IDictionary musicAchieve_d = new Dictionary<string, object>();
					musicAchieve_d.Add("item_id", addAchieveList.ItemIdS2());
					musicAchieve_d.Add("item_count", addAchieveList.ItemCountS2());
					musicAchieve_d.Add("music_achieve_id", addAchieveListID);
					musicAchieve_d.Add("music_achieve_content", (int)AchieveContent.Combo);
					musicAchieve_d.Add("music_achieve_rank", (int)MusicAchieveRank.S);
					scores.Add(musicAchieve_d);
				}
			}

			
			// 回数によるアイテム取得
			int clearTimes = srcUserMusicResult == null ? 1 : srcUserMusicResult.clear_times + 1;
			// Cランク回数部分の分岐判定
			if (clearTimes == addAchieveList.ConditionC3()) 
			{
				// clearTimes counts this clear: the stored clear_times plus one, or 1 with no
				// stored result. The test is exact equality, so with a stored count of 4 and C3 =
				// 5 the C rewards come only on this clear.
				IDictionary musicAchieve = new Dictionary<string, object>();
				musicAchieve.Add("item_id", addAchieveList.ItemIdC31());
				musicAchieve.Add("item_count", addAchieveList.ItemCountC31());
				musicAchieve.Add("music_achieve_id", addAchieveListID);
				musicAchieve.Add("music_achieve_content", (int)AchieveContent.Clear);
				musicAchieve.Add("music_achieve_rank", (int)MusicAchieveRank.C);
				scores.Add(musicAchieve);
				
				// C32
				if (addAchieveList.ItemIdC32() > 0) {
					IDictionary musicAchieve_b = new Dictionary<string, object>();
					musicAchieve_b.Add("item_id", addAchieveList.ItemIdC32());
					musicAchieve_b.Add("item_count", addAchieveList.ItemCountC32());
					musicAchieve_b.Add("music_achieve_id", addAchieveListID);
					musicAchieve_b.Add("music_achieve_content", (int)AchieveContent.Clear);
					musicAchieve_b.Add("music_achieve_rank", (int)MusicAchieveRank.C);
					scores.Add(musicAchieve_b);
				}
				
				// C33
				if (addAchieveList.ItemIdC33() > 0) {
					IDictionary musicAchieve_c = new Dictionary<string, object>();
					musicAchieve_c.Add("item_id", addAchieveList.ItemIdC33());
					musicAchieve_c.Add("item_count", addAchieveList.ItemCountC33());
					musicAchieve_c.Add("music_achieve_id", addAchieveListID);
					musicAchieve_c.Add("music_achieve_content", (int)AchieveContent.Clear);
					musicAchieve_c.Add("music_achieve_rank", (int)MusicAchieveRank.C);
					scores.Add(musicAchieve_c);
				}

				// C34
				if (addAchieveList.ItemIdC34() > 0) {
					IDictionary musicAchieve_d = new Dictionary<string, object>();
					musicAchieve_d.Add("item_id", addAchieveList.ItemIdC34());
					musicAchieve_d.Add("item_count", addAchieveList.ItemCountC34());
					musicAchieve_d.Add("music_achieve_id", addAchieveListID);
					musicAchieve_d.Add("music_achieve_content", (int)AchieveContent.Clear);
					musicAchieve_d.Add("music_achieve_rank", (int)MusicAchieveRank.C);
					scores.Add(musicAchieve_d);
				}				
			}
			// Bランク回数部分 
			if (clearTimes == addAchieveList.ConditionB3()) {
				// The B, A and S clear-count rewards each add a single item, without a positive-id
				// check.
				IDictionary musicAchieve = new Dictionary<string, object>();
				musicAchieve.Add("item_id", addAchieveList.ItemIdB3());
				musicAchieve.Add("item_count", addAchieveList.ItemCountB3());
				musicAchieve.Add("music_achieve_id", addAchieveListID);
				musicAchieve.Add("music_achieve_content", (int)AchieveContent.Clear);
				musicAchieve.Add("music_achieve_rank", (int)MusicAchieveRank.B);
				scores.Add(musicAchieve);
			}
			// Aランク回数部分
			if (clearTimes == addAchieveList.ConditionA3()) {
				IDictionary musicAchieve = new Dictionary<string, object>();
				musicAchieve.Add("item_id", addAchieveList.ItemIdA3());
				musicAchieve.Add("item_count", addAchieveList.ItemCountA3());
				musicAchieve.Add("music_achieve_id", addAchieveListID);
				musicAchieve.Add("music_achieve_content", (int)AchieveContent.Clear);
				musicAchieve.Add("music_achieve_rank", (int)MusicAchieveRank.A);
				scores.Add(musicAchieve);
			}
			// Sランク回数部分 
			if (clearTimes == addAchieveList.ConditionS3()) {
				IDictionary musicAchieve = new Dictionary<string, object>();
				musicAchieve.Add("item_id", addAchieveList.ItemIdS3());
				musicAchieve.Add("item_count", addAchieveList.ItemCountS3());
				musicAchieve.Add("music_achieve_id", addAchieveListID);
				musicAchieve.Add("music_achieve_content", (int)AchieveContent.Clear);
				musicAchieve.Add("music_achieve_rank", (int)MusicAchieveRank.S);
				scores.Add(musicAchieve);
			}
		}
		
		return scores;
	}
	
	/// <summary>
	/// Unlocks areas on the first clear of a stage whose category is 2. The stage's own area gets
	/// state 1, and when NextId1 is set, the next stage's area gets state 3.
	/// </summary>
	private List<object> GetAreas()
	{
		List<object> areas = new List<object>();
		
		// ユーザーのステージの状態が必要
		UserStage userStage  = Singleton<UserDataManager>.Instance.GetUserStageData(RequestStageId);
		
		MasterData.Stage stage		= StageDatabase.GetDataFromID(RequestStageId);
		MasterData.Stage nextStage	= StageDatabase.GetDataFromID(stage.NextId1());
		
		// エリアの解放
		if ((RequestResult != 0) && (userStage.state != 1) && (stage.Category() == 2)) {
			// The area entries are written only when the stored stage state was not already 1, so
			// a replay adds none.
			IDictionary area1 = new Dictionary<string, object>();
			area1.Add("area_id", stage.AreaId());
			area1.Add("state", 1);
			areas.Add(area1);
			if (stage.NextId1() != 0) {
				IDictionary area2 = new Dictionary<string, object>();
				area2.Add("area_id", nextStage.AreaId());
				area2.Add("state", 3);
				areas.Add(area2);
			}
		}
		
		return areas;
	}
	
	/// <summary>
	/// Builds the stage updates. The first entry is always the played stage, with its state, a new
	/// audience draw, achievements and flags. After a first clear, entries for the next stages
	/// follow, then completed stages for rhythm score drops, then any secret stage results.
	/// </summary>
	private List<object> GetStages(List<object> dropMedals, List<object> dropMusicScores)
	{
		List<object> stageDataList = new List<object>();
		
		UserStage userStage  = Singleton<UserDataManager>.Instance.GetUserStageData(RequestStageId);
		
		MasterData.Stage stage		= StageDatabase.GetDataFromID(RequestStageId);
		int isMoveStageClear = 0;
		
		IDictionary stageData = new Dictionary<string, object>();
		stageData.Add("stage_id", stage.Id());
		// A stage already cleared keeps state 1 even when this play failed.
		if ((RequestResult != 0) || (userStage.state == 1))
		{
			// クリア後なら状態と妖怪が変わる
			stageData.Add("state", 1);
			
			List<Mission> missions = MissionDatabase.GetAllMissionData();
			foreach (var mission in missions)
			{
				// A condition-8 mission tied to this stage marks is_in_artist_youkai when a unit
				// member's youkai matches its second parameter. Both loops end at the first match.
				if (mission.Condition () == 8 && RequestStageId == mission.ConditionParameter1()) {
					// userYoukaiListの中に求められているのがあるか
					for (int i = 0; i < RequestUserYoukaiIDList.Count; i++) {
						UserYoukai userYoukai	= Singleton<UserDataManager>.Instance.GetUserYoukai(RequestUserYoukaiIDList[i]);
						if (userYoukai.youkai_id == mission.ConditionParameter2()) {
							isMoveStageClear = 1;
							break;
						}
						
					}
					if (isMoveStageClear != 0) {
						break;
					}
				}
			}
		}
		else
		{
			stageData.Add("state", 0);
		}

		// 次回の客妖怪抽選
		List<int> audienceYoukaiIdList			= new List<int>();
		List<int> audienceYoukaiLevelList		= new List<int>();
		
        // The audience for the next play is the stage's fixed main youkai plus one draw from each
        // audience table. A null draw is written as id 0 and level 0.
        audienceYoukaiIdList.Add(stage.AudienceYoukaiId());
        audienceYoukaiLevelList.Add(stage.AudienceYoukaiLevel());
				
		MasterData.StageAudienceYoukai lotAudienceYoukai = GetAudienceYoukaiLot(StageAudienceYoukaiDatabase.GetListForAudienceTableID(stage.AudienceTableId1()));
		audienceYoukaiIdList.Add(lotAudienceYoukai == null ? 0 : lotAudienceYoukai.AudienceYoukaiId());
		audienceYoukaiLevelList.Add(lotAudienceYoukai == null ? 0 : lotAudienceYoukai.AudienceYoukaiLevel());
		
		MasterData.StageAudienceYoukai lotAudienceYoukai2 = GetAudienceYoukaiLot(StageAudienceYoukaiDatabase.GetListForAudienceTableID(stage.AudienceTableId2()));
		audienceYoukaiIdList.Add(lotAudienceYoukai2 == null ? 0 : lotAudienceYoukai2.AudienceYoukaiId());
		audienceYoukaiLevelList.Add(lotAudienceYoukai2 == null ? 0 : lotAudienceYoukai2.AudienceYoukaiLevel());
						
		stageData.Add("audience_youkai_ids", audienceYoukaiIdList);
		stageData.Add("audience_youkai_levels", audienceYoukaiLevelList);
		
		MasterData.StageAchieve stageAchieve = StageAchieveDatabase.GetDataFromID(stage.AchievementId());
		// Each slot takes the stored flag plus this play's result through GetIsAchieved. A slot
		// achieved earlier stays 1.
		stageData.Add ("is_achieved_1", GetIsAchieved(stageAchieve.Condition1(), stageAchieve.ConditionParameter1(), userStage.is_achieved_1, dropMedals)) ;
		stageData.Add ("is_achieved_2", GetIsAchieved(stageAchieve.Condition2(), stageAchieve.ConditionParameter2(), userStage.is_achieved_2, dropMedals));
		stageData.Add ("is_achieved_3", GetIsAchieved(stageAchieve.Condition3(), stageAchieve.ConditionParameter3(), userStage.is_achieved_3, dropMedals));
		// Full combo and full HP are sticky: set if stored before or reported by this play.
		stageData.Add ("is_full_combo", (userStage.is_full_combo != 0 || RequestIsFullCombo != 0 ? 1 : 0));
		stageData.Add ("is_full_hp", (userStage.is_full_hp != 0 || RequestIsFullHp != 0 ? 1 : 0));
		stageData.Add ("is_in_artist_youkai", isMoveStageClear);
		stageData.Add ("is_secret_unlock_1", 0);
		stageData.Add ("is_secret_unlock_2", 0);
		stageData.Add ("is_secret_unlock_3", 0);
		
		stageDataList.Add(stageData);
		
		//先アンロック
		if ((RequestResult != 0) && (userStage.state != 1)) {
			// Looks at both next-stage ids. Missing stages and stages of category 3 are skipped.
			List<MasterData.Stage> nextStages = new List<Stage>();
			nextStages.Add (StageDatabase.GetDataFromID(stage.NextId1()));
			nextStages.Add (StageDatabase.GetDataFromID(stage.NextId2()));
			
			foreach (var nextStage in nextStages) {
				if (nextStage == null)
					continue;
				
				if (nextStage.Category() == 3)
					continue;
				
				UserStage src_user_stage  = Singleton<UserDataManager>.Instance.GetUserStageData(nextStage.Id());
				
				// Only next stages whose stored state is 2 or 5 are rewritten, each with its own
				// new audience draw.
				if (src_user_stage.state == 2 || src_user_stage.state == 5) {
					audienceYoukaiIdList			= new List<int>();
					audienceYoukaiLevelList		= new List<int>();
					
			        audienceYoukaiIdList.Add(nextStage.AudienceYoukaiId());
			        audienceYoukaiLevelList.Add(nextStage.AudienceYoukaiLevel());
					
					MasterData.StageAudienceYoukai lotAudienceYoukai3 = GetAudienceYoukaiLot(StageAudienceYoukaiDatabase.GetListForAudienceTableID(nextStage.AudienceTableId1()));
					audienceYoukaiIdList.Add(lotAudienceYoukai3 == null ? 0 : lotAudienceYoukai3.AudienceYoukaiId());
					audienceYoukaiLevelList.Add(lotAudienceYoukai3 == null ? 0 : lotAudienceYoukai3.AudienceYoukaiLevel());
					
					MasterData.StageAudienceYoukai lotAudienceYoukai4 = GetAudienceYoukaiLot(StageAudienceYoukaiDatabase.GetListForAudienceTableID(nextStage.AudienceTableId2()));
					audienceYoukaiIdList.Add(lotAudienceYoukai4 == null ? 0 : lotAudienceYoukai4.AudienceYoukaiId());
					audienceYoukaiLevelList.Add(lotAudienceYoukai4 == null ? 0 : lotAudienceYoukai4.AudienceYoukaiLevel());
									
					// 新しいステージクリア状況
					int unlockState			= 4;	// 4 : NEW!!, 6 : 新規コンプリート!!
					List<UserMusicScore> userMusicScoreList = Singleton<UserDataManager>.Instance.GetUserMusicScoreList();
					// If the user already owns the next stage's score, a state-2 stage becomes 6
					// for category 4 and 3 otherwise, and a state-5 stage becomes 6. With the
					// score not owned, the state stays 4.
					foreach (var variable in userMusicScoreList)
					{
						if (variable.music_score_id == nextStage.MusicScoreId()) {
							if (src_user_stage.state == 2) {
								if (nextStage.Category() == 4) {
									unlockState = 6;
								} else {
									unlockState = 3;
								}
							} else {
								unlockState = 6;
							}
							break;
						}
					}
					
					stageData = new Dictionary<string, object>();
					stageData.Add("stage_id", nextStage.Id());
					stageData.Add("state", unlockState);
					stageData.Add("audience_youkai_ids", audienceYoukaiIdList);
					stageData.Add("audience_youkai_levels", audienceYoukaiLevelList);
					stageData.Add ("is_achieved_1", 0);
					stageData.Add ("is_achieved_2", 0);
					stageData.Add ("is_achieved_3", 0);
					stageData.Add ("is_full_combo", 0);
					stageData.Add ("is_full_hp", 0);
					stageData.Add ("is_in_artist_youkai", 0);
					stageData.Add ("is_secret_unlock_1", 0);
					stageData.Add ("is_secret_unlock_2", 0);
					stageData.Add ("is_secret_unlock_3", 0);
	
					stageDataList.Add(stageData);
				}
			}	
		}

		// ステージ追加
		if ((RequestResult != 0) && (RequestMusicMode == (int)MusicMode.Rhythm))
		{
			// リズムモードなら獲得した楽譜のステージをコンプリートにする
			List<UserStage> userStageList = Singleton<UserDataManager>.Instance.GetUserStageList();
			// After a rhythm clear, each dropped score item that maps to a score marks the first
			// user stage in list order that uses that score and is in state 4 or 5. That stage
			// becomes state 6 and its other stored fields are copied unchanged. The break limits
			// this to one stage per item.
			foreach (var dropMusicScore in dropMusicScores) 
			{
				MasterData.Item itemData = ItemDatabase.GetDataFromID((int)((IDictionary)dropMusicScore)["item_id"]);
				if(itemData!=null)
				{
					MasterData.MusicScore tmpMusicScore  = MusicScoreDatabase.GetDataFromID(itemData.MusicScoreId());
					if(tmpMusicScore!=null)
					{
						foreach (var tmpUserStage in userStageList) 
						{
							MasterData.Stage unlockStageData = StageDatabase.GetDataFromID(tmpUserStage.stage_id);
							if (tmpMusicScore.Id() == unlockStageData.MusicScoreId())
							{
								if (tmpUserStage.state == 5 || tmpUserStage.state == 4) 
								{
									stageData = new Dictionary<string, object>();
									stageData.Add("stage_id", tmpUserStage.stage_id);
									stageData.Add("state", 6);
									stageData.Add("audience_youkai_ids", tmpUserStage.audience_youkai_ids);
									stageData.Add("audience_youkai_levels", tmpUserStage.audience_youkai_levels);
									stageData.Add ("is_achieved_1", tmpUserStage.is_achieved_1);
									stageData.Add ("is_achieved_2", tmpUserStage.is_achieved_2);
									stageData.Add ("is_achieved_3", tmpUserStage.is_achieved_3);
									stageData.Add ("is_full_combo", tmpUserStage.is_full_combo);
									stageData.Add ("is_full_hp", tmpUserStage.is_full_hp);
									stageData.Add ("is_in_artist_youkai", tmpUserStage.is_in_artist_youkai);
									stageData.Add ("is_secret_unlock_1", tmpUserStage.is_secret_unlock_1);
									stageData.Add ("is_secret_unlock_2", tmpUserStage.is_secret_unlock_2);
									stageData.Add ("is_secret_unlock_3", tmpUserStage.is_secret_unlock_3);
									stageDataList.Add(stageData);
									break;
								}
							}
						}
					}
				}
			}
		}
		
		// 隠しステージロック解除処理
		if (RequestResult != 0)
		{
			// Checks every secret stage with GetStageSecret and adds each non-null result.
			List<Stage> stages = StageDatabase.GetListForSecret();
			foreach (var tmpStage in stages) 
			{
				object retData = GetStageSecret(tmpStage.Id(), RequestStageId, dropMedals, dropMusicScores);
				if (retData != null)
				{
					stageDataList.Add(retData);
				}
			}
		}
			
		
		return stageDataList;
	}
	
	/// <summary>
	/// Returns one converted object per medal the user owns, in the order UserDataManager lists
	/// them.
	/// </summary>
	private List<object> GetUserMedalList () {
		List<object> ret = new List<object>();
		List<UserMedal> userMedalList = Singleton<UserDataManager>.Instance.GetUserMedalList();
		for (int i = 0; i < userMedalList.Count; i++)
		{
			ret.Add	 (GetObjectUserMedal (userMedalList [i]));
		}
		return ret;
	}		
	
	/// <summary>
	/// Builds a medal record for the given id and master medal, at the initial youkai level and exp
	/// from LocalApiBase.
	/// </summary>
	public object GetObjectMedalData(int id, MasterData.Medal youkaiMedal) {
		IDictionary retData = new Dictionary <string, object>();

		retData.Add ("id", id);
        retData.Add ("user_youkai_id", 0);		// 未使用
        retData.Add ("medal_id", youkaiMedal.Id());
        retData.Add ("level", LocalApiBase.InitialYoukaiLevel);
        retData.Add ("exp", LocalApiBase.InitialYoukaiExp);
        retData.Add ("created_at", 0);
		
		return retData;

	}
	
	
	// アチーブ条件チェック
	private int GetIsAchieved(int condition, int conditionParameter, int isAchieved, List<object> dropMedals) {
		// A stored achievement is never cleared. Otherwise a failed play gives 0, and a clear
		// gives 1 only when the condition's test passes. An unknown condition logs an error and
		// gives 0.
		if (isAchieved != 0) { // データ取得済み
			return 1;
		}
		if (RequestResult == 0) { // 失敗
			return 0;
		}
		
		switch(condition) {
		case 1: // 妖怪アーティスト
			// Passes when any unit member's youkai_id equals the parameter.
			for (int i = 0; i < RequestUserYoukaiIDList.Count; i++) {
				UserYoukai userYoukai	= Singleton<UserDataManager>.Instance.GetUserYoukai(RequestUserYoukaiIDList[i]);
				if (userYoukai.youkai_id == conditionParameter) {
					return 1;
				}
			}
			break;
		case 2: // HPX％以上クリア
			// The remaining HP from the request is compared directly with the parameter, so both
			// must use the same scale.
			if (RequestRemainingHp >= conditionParameter) {
				return 1;
			}
			break;
		case 3: // 被ダメージ0
			if (RequestIsNoAudienceYoukaiDamage > 0) {
				return 1;
			}
			break;
		case 4: // 超被ダメージX回
			// Case 4 here and case 8 below pass when the reported count reaches the parameter.
			if (RequestSuperDamageCount >= conditionParameter) {
				return 1;
			}
			break;
		case 5: // 音ゲーミス0
			if (RequestIsNoMiss > 0) {
				return 1;
			}
			break;
		case 6: // 横フリック禁止
			if (RequestIsNoHorizontalFilck > 0) {
				return 1;
			}
			break;
		case 7: // アピール技使用禁止
			if (RequestIsNoAppealSkill > 0) {
				return 1;
			}
			break;
		case 8: // 大ダメージX回
			if (RequestBigDamageCount >= conditionParameter) {
				return 1;
			}
			break;
		default:
			Debug.LogError("Error : ステージアチーブマスターデータのConditionがおかしいです。");
			break;
		}
		return 0;
	}
	
	
	//抽選
	private static MasterData.StageAudienceYoukai GetAudienceYoukaiLot(List<MasterData.StageAudienceYoukai> audienceYoukai) {
		// Weighted draw that walks the entries in order. Each entry draws r from 1 to sum-1, is
		// chosen when weight / r, an integer division, is at least 1 (that is, when weight >= r),
		// and otherwise takes its weight off sum. For example, with weights 1 and 3 the first
		// entry is chosen only on r = 1 of {1, 2, 3}. An empty list returns null.
		int sum = 0;
		// 抽選番号の総数の取得
		foreach(MasterData.StageAudienceYoukai stageAudienceYoukai in audienceYoukai)
		{
			sum += stageAudienceYoukai.Weight();
		}
		
		// 一つ一つ確認
		foreach(MasterData.StageAudienceYoukai stageAudienceYoukai in audienceYoukai)
		{
			if ((stageAudienceYoukai.Weight() / UnityEngine.Random.Range(1, sum)) >= 1) {
				return stageAudienceYoukai;
			}
			sum -= stageAudienceYoukai.Weight();
		}
		return null;
	}
	
	/// <summary>
	/// Builds the song's result record after the play. A clear merges the best score and combo,
	/// adds to the play and clear counts and increments the counter for ClearRank. A failure
	/// returns the stored record with play_times raised by one, or a zero record when nothing is
	/// stored.
	/// </summary>
	public object GetUserMusicResult()
	{
		IDictionary user_music_result = new Dictionary<string, object>();
		
		if (RequestResult != 0)
		{
			// ステージデータ
			UserMusicResult srcUserMusicResult = Singleton<UserDataManager>.Instance.GetUserMusicResult(Singleton<UserDataManager>.Instance.GetCurrentMusic().music_score_id);
			
			int highScore = 0;
			int maxCombo  = 0;
			
			if(srcUserMusicResult==null)
			{
				highScore = RequestScore;
				maxCombo  = RequestCombo;
			}
			else
			{
				// Keeps the larger of the new and stored value. For example, a stored high score
				// of 8000 and a new one of 7500 keep 8000.
				highScore = RequestScore > srcUserMusicResult.high_score ? RequestScore : srcUserMusicResult.high_score;
				maxCombo  = RequestCombo > srcUserMusicResult.max_combo ? RequestCombo : srcUserMusicResult.max_combo;
			}
			
			int playTimes     = srcUserMusicResult == null ? 1 : srcUserMusicResult.play_times + 1;
			// Adds the raw RequestResult, so a nonzero result other than 1 changes the count by
			// that value.
			int clearTimes    = srcUserMusicResult == null ? RequestResult : srcUserMusicResult.clear_times + RequestResult;
			int rankOneTimes  = srcUserMusicResult == null ? 0 : srcUserMusicResult.rank_1_times;
			int rankTwoTimes  = srcUserMusicResult == null ? 0 : srcUserMusicResult.rank_2_times;
			int rankThreeTimes= srcUserMusicResult == null ? 0 : srcUserMusicResult.rank_3_times;	
			int rankFourTimes = srcUserMusicResult == null ? 0 : srcUserMusicResult.rank_4_times;	
			
			// Any ClearRank outside 1–4 leaves every rank counter unchanged.
			switch (ClearRank)
			{
				case 1:
					++rankOneTimes;
					break;
				case 2:
					++rankTwoTimes;
					break;
				case 3:
					++rankThreeTimes;
					break;
				case 4:
					++rankFourTimes;
					break;
			};
			
			user_music_result.Add("music_score_id", 	Singleton<UserDataManager>.Instance.GetCurrentMusic().music_score_id);
			user_music_result.Add("high_score", 		highScore);
			user_music_result.Add("max_combo", 			maxCombo);
			user_music_result.Add("play_times", 		playTimes);
			user_music_result.Add("clear_times", 		clearTimes);
			user_music_result.Add("rank_1_times", 		rankOneTimes);
			user_music_result.Add("rank_2_times", 		rankTwoTimes);
			user_music_result.Add("rank_3_times", 		rankThreeTimes);
			user_music_result.Add("rank_4_times", 		rankFourTimes);
			user_music_result.Add("cleared_at", 		0);
			user_music_result.Add("fullcombo_at", 		0);
			user_music_result.Add("achieved_at_1", 		0);
			user_music_result.Add("achieved_at_2", 		0);
			user_music_result.Add("achieved_at_3", 		0);
		}
		else
		{
			// Failなのでベストスコアだけ返しておく
			int music_score_id = Singleton<UserDataManager>.Instance.GetCurrentMusic().music_score_id;
			UserMusicResult srcUserMusicResult = Singleton<UserDataManager>.Instance.GetUserMusicResult(music_score_id);
			
			if (srcUserMusicResult != null)
			{
				user_music_result.Add("music_score_id", 	srcUserMusicResult.music_score_id);
				user_music_result.Add("high_score", 		srcUserMusicResult.high_score);
				user_music_result.Add("max_combo", 			srcUserMusicResult.max_combo);
				// A failed play still counts as a play, but the clear count and rank counters stay
				// as stored.
				user_music_result.Add("play_times", 		srcUserMusicResult.play_times + 1);
				user_music_result.Add("clear_times", 		srcUserMusicResult.clear_times);
				user_music_result.Add("rank_1_times", 		srcUserMusicResult.rank_1_times);
				user_music_result.Add("rank_2_times", 		srcUserMusicResult.rank_2_times);
				user_music_result.Add("rank_3_times", 		srcUserMusicResult.rank_3_times);
				user_music_result.Add("rank_4_times", 		srcUserMusicResult.rank_4_times);
				user_music_result.Add("cleared_at", 		srcUserMusicResult.cleared_at);
				user_music_result.Add("fullcombo_at", 		srcUserMusicResult.fullcombo_at);
				user_music_result.Add("achieved_at_1", 		srcUserMusicResult.achieved_at_1);
				user_music_result.Add("achieved_at_2", 		srcUserMusicResult.achieved_at_2);
				user_music_result.Add("achieved_at_3", 		srcUserMusicResult.achieved_at_3);
			}
			else
			{
				user_music_result.Add("music_score_id", 	music_score_id);
				user_music_result.Add("high_score", 		0);
				user_music_result.Add("max_combo", 			0);
				user_music_result.Add("play_times", 		1);
				user_music_result.Add("clear_times", 		0);
				user_music_result.Add("rank_1_times", 		0);
				user_music_result.Add("rank_2_times", 		0);
				user_music_result.Add("rank_3_times", 		0);
				user_music_result.Add("rank_4_times", 		0);
				user_music_result.Add("cleared_at", 		0);
				user_music_result.Add("fullcombo_at", 		0);
				user_music_result.Add("achieved_at_1", 		0);
				user_music_result.Add("achieved_at_2", 		0);
				user_music_result.Add("achieved_at_3", 		0);
			}
		}
		return user_music_result;
	}
	#region 汎用

	/// <summary>
	/// Adds one achievement reward entry in the shared layout, and skips it when itemId is zero or
	/// less so that unused item slots in the master data add nothing.
	/// </summary>
	private void SetMusicAchieveData(List<object> dataList, int itemId, int itemCount, int musicAchieveId, AchieveContent achieveContent, MusicAchieveRank achieveRank) {
		if (itemId > 0)
		{
			IDictionary musicAchieveInfo = new Dictionary<string, object>();
			musicAchieveInfo.Add("item_id", itemId);
			musicAchieveInfo.Add("item_count", itemCount);
			musicAchieveInfo.Add("music_achieve_id", musicAchieveId);
			musicAchieveInfo.Add("music_achieve_content", (int)achieveContent);
			musicAchieveInfo.Add("music_achieve_rank", (int)achieveRank);
			dataList.Add(musicAchieveInfo);
		}
	}
	
	
	// 敵の妖怪抽選
	public static List<int>[] CreateAudienceYoukais(MasterData.Stage stage)
	{
		// Static version of the audience draw in GetStages. It returns an array of two lists, ids
		// and levels, each holding three entries: the stage's main youkai, then one draw each from
		// tables 1 and 2, with 0 when a draw returns null.
		List<int> audienceYoukaiIdList			= new List<int>();
		List<int> audienceYoukaiLevelList		= new List<int>();
		
		audienceYoukaiIdList.Add(stage.AudienceYoukaiId());
        audienceYoukaiLevelList.Add(stage.AudienceYoukaiLevel());
		
		MasterData.StageAudienceYoukai lotAudienceYoukai = GetAudienceYoukaiLot(StageAudienceYoukaiDatabase.GetListForAudienceTableID(stage.AudienceTableId1()));
		audienceYoukaiIdList.Add(lotAudienceYoukai == null ? 0 : lotAudienceYoukai.AudienceYoukaiId());
		audienceYoukaiLevelList.Add(lotAudienceYoukai == null ? 0 : lotAudienceYoukai.AudienceYoukaiLevel());
		
		MasterData.StageAudienceYoukai lotAudienceYoukai2 = GetAudienceYoukaiLot(StageAudienceYoukaiDatabase.GetListForAudienceTableID(stage.AudienceTableId2()));
		audienceYoukaiIdList.Add(lotAudienceYoukai2 == null ? 0 : lotAudienceYoukai2.AudienceYoukaiId());
		audienceYoukaiLevelList.Add(lotAudienceYoukai2 == null ? 0 : lotAudienceYoukai2.AudienceYoukaiLevel());
		
		List<int>[] ret = new List<int>[] {audienceYoukaiIdList, audienceYoukaiLevelList};
		return ret;
	}
	
	#endregion
}
