using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;
using MasterData;

public abstract class LocalApiBase {

	#region 定数・定義
	/// <summary>
	/// Starting values for newly created youkai and medals; level and exp are also reused as the
	/// initial medal level and exp in GetObjectMedalData.
	/// </summary>
	public static readonly int InitialYoukaiLevel = 1;
	public static readonly int InitialYoukaiExp = 0;
	/// <summary>
	/// These arrays are static and are placed into result dictionaries by reference, so every
	/// youkai dictionary built by GetObjectYoukaiData shares the same two array instances; writing
	/// into one changes them all.
	/// </summary>
	public static readonly int[] InitialSetYoukaiMedals = new int[3] { 0, 0, 0};
	public static readonly int[] InitialIsInstruments = new int[5] { 1, 0, 0, 0, 0};

	public enum MissionType {
		None,
		Rhythm,
		Attack,
		Growth,
		Collection,
	}

	/// <summary>
	/// Mission states advance Opened to Achieved inside GetUpdateMission; several of its cases
	/// compare against the literals 1 and 2, which equal Opened and Achieved here.
	/// </summary>
	public enum RewardState {
		Unopened = 0,
		Opened = 1,
		Achieved = 2,
		Received = 3,
	}

	/// <summary>
	/// ステージ秘密開放のタイプ
	/// </summary>
	private enum SecretType {
		StageCleaer = 1,
		GetMedal = 2,
	}

	/// <summary>
	/// These values are compared directly with the stage master's secret type values in
	/// GetIsSecretUnlocked, so the numbering must match that data.
	/// </summary>
	public enum SecretUnlocked {
		GetMusic = 0,
		YoukaiMedal = 1,
		GetMedal = 2,
	}
	#endregion

	/// <summary>
	/// Set to 1 by GetReinforceYoukai when a level, skill or appeal cap is reached; this class only
	/// ever assigns 1 and never resets it.
	/// </summary>
	protected int Limit;

	protected LocalApiBase() { }

	/// <summary>
	/// Request holds the deserialized body of the current call and Receive the response being
	/// built; both are replaced on every Send.
	/// </summary>
	internal IDictionary Request { get; set; }
	internal IDictionary Receive { get; set; }
	internal string Error { get; set; }

	/// <summary>
	/// Runs as a coroutine but finishes in one step, so a caller iterating it gets no intermediate
	/// frames; the headers argument is not read.
	/// </summary>
	internal IEnumerator Send(byte[] postData, Dictionary<string, string> headers) {
		string postString = System.Text.Encoding.UTF8.GetString(postData);
		// MiniJSON yields Dictionary<string, object> for objects and List<object> for arrays,
		// which is why later code casts Request values to those types; a body that is not a JSON
		// object leaves Request null.
		Request = MiniJSON.Json.Deserialize(postString) as IDictionary;

		//レスポンスの作成
		Receive = new Dictionary<string, object>();

		// The subclass hook runs after Receive exists and before the common fields are added, so
		// it can fill Receive using Request.
		InitLocalServer();

		// Dictionary.Add throws on a duplicate key, so InitLocalServer must not itself add
		// result_code, time or master_data_hash.
		Receive.Add("result_code", 0);
		Receive.Add("time", 0);
		Receive.Add("master_data_hash", string.Empty);
		Error = string.Empty;

		// Error is always empty and result_code always 0 here; no failure is ever reported through
		// these fields.
		yield break;
	}

	/// <summary>
	/// サーバー処理
	/// </summary>
	public virtual void InitLocalServer(){
		// Base behaviour only logs a message and leaves Receive without any response data beyond
		// the common fields Send adds afterwards.
		Debug.Log("サーバー処理が行われていません");
	}

	/// <summary>
	/// ユーザーデータの取得
	/// </summary>
	/// <returns>The user data.</returns>
	public object GetUserData(int appealClearCount = 0){
		// Builds a new dictionary from the current UserData each call, so later changes to the
		// stored user are not reflected in an earlier result.
		UserData userdata = Singleton<UserDataManager>.Instance.GetUserData();
		IDictionary userData = new Dictionary<string,object>();
		userData.Add("nickname", userdata.nickname);
		userData.Add("honorific_id", userdata.honorific_id);
		userData.Add("free_ymoney", userdata.free_ymoney);
		userData.Add("bingo_point", userdata.bingo_point);
		userData.Add("hitodama", userdata.hitodama);
		userData.Add("hitodama_recovered_at", userdata.hitodama_recovered_at);
		userData.Add("main_unit_no", userdata.main_unit_no);
		userData.Add("max_unit", userdata.max_unit);
		userData.Add("max_youkai", userdata.max_youkai);
		userData.Add("max_medal", userdata.max_medal);
		// Any positive argument adds exactly one, regardless of its size: a stored count of 4 with
		// appealClearCount 3 reports 5, and 0 reports 4.
		userData.Add("appeal_clear_count", appealClearCount > 0 ? userdata.appeal_clear_count + 1 : userdata.appeal_clear_count);
		userData.Add("login_days", userdata.login_days);
		// Enum-typed fields are cast to int so the response carries plain numbers.
		userData.Add("tutorial_state", (int)userdata.tutorial_state);
		userData.Add("tutorial_sequence", userdata.tutorial_sequence);
		userData.Add("unique_youkai", (int)userdata.unique_youkai);

		return userData;
	}

	/// <summary>
	/// アイテムデータの取得
	/// </summary>
	/// <returns>The new object item data.</returns>
	/// <param name="id">ID.</param>
	/// <param name="count">Count.</param>
	public object GetObjectItemData(int id, int count){
		// created_at is fixed at 0; no acquisition time is recorded for items built here.
		IDictionary itemData = new Dictionary<string,object>();

		itemData.Add("item_id", id);	// アイテムID
		itemData.Add("item_count", count);		// 個数
		itemData.Add("created_at", 0);	// 獲得時刻

		return itemData;
	}
	
	/// <summary>
	/// ゲーム開始時の妖怪データの作成
	/// </summary>
	/// <returns>The object youkai data.</returns>
	public object GetObjectYoukaiData(int id, Youkai youkaiData){
		IDictionary youkai = new Dictionary<string,object>();
		// Stats come from the parameter table at InitialYoukaiLevel, so a new youkai always starts
		// with its level-1 performance, technique, hp, agility and defense.
		YoukaiParameter youkaiParameter = YoukaiParameterDatabase.GetYoukaiIdAndLevel(youkaiData.Id(), InitialYoukaiLevel);

		youkai.Add("id", id);				// ユーザー妖怪ID
		youkai.Add("youkai_id", youkaiData.Id());	// 妖怪ID
		youkai.Add("is_locked", 0);				// 妖怪ロック
		youkai.Add("level", InitialYoukaiLevel);				// レベル
		youkai.Add("appeal_level", InitialYoukaiLevel);		// アピールレベル
		youkai.Add("skill_level", InitialYoukaiLevel);			// スキルレベル
		youkai.Add("performance", youkaiParameter.Performance());	// 演奏力
		youkai.Add("technique", youkaiParameter.Technique());		// 歌唱力
		youkai.Add("hp", youkaiParameter.Hp());				// HP
		youkai.Add("agility", youkaiParameter.Agility());		// 素早さ
		youkai.Add("defense", youkaiParameter.Defense());		// 防御力
		youkai.Add("exp", InitialYoukaiExp);					// 経験値
		// The static initial arrays are stored by reference, not copied.
		youkai.Add("user_medal_ids", InitialSetYoukaiMedals);	// 装備タラウ
		youkai.Add("instrument",0);				// 楽器
		youkai.Add("is_instruments", InitialIsInstruments);	// 所有楽器リスト
		youkai.Add("removed_at", 0);			// 除外時刻
		// created_at is filled with the user youkai id rather than a time, so ordering by
		// created_at follows id order for youkai made here.
		youkai.Add("created_at", id);			// 獲得時刻
		youkai.Add("possession_state", 1);		// 所持状態

		return youkai;
	}

	/// <summary>
	/// 所有妖怪データの取得
	/// </summary>
	/// <returns>The object youkai data.</returns>
	public object GetObjectUserYoukai(UserYoukai userYoukai){
		// Copies every stored field as is, with no recalculation, giving the client the youkai
		// exactly as UserDataManager holds it.
		IDictionary youkai = new Dictionary<string,object>();

		youkai.Add("id", userYoukai.id);				// ユーザー妖怪ID
		youkai.Add("youkai_id", userYoukai.youkai_id);	// 妖怪ID
		youkai.Add("is_locked", userYoukai.is_locked);				// 妖怪ロック
		youkai.Add("level", userYoukai.level);				// レベル
		youkai.Add("appeal_level", userYoukai.appeal_level);		// アピールレベル
		youkai.Add("skill_level", userYoukai.skill_level);			// スキルレベル
		youkai.Add("performance", userYoukai.performance);	// 演奏力
		youkai.Add("technique", userYoukai.technique);		// 歌唱力
		youkai.Add("hp", userYoukai.hp);				// HP
		youkai.Add("agility", userYoukai.agility);		// 素早さ
		youkai.Add("defense", userYoukai.defense);		// 防御力
		youkai.Add("exp", userYoukai.exp);					// 経験値
		youkai.Add("user_medal_ids", userYoukai.user_medal_ids);	// 装備タラウ
		youkai.Add("instrument", userYoukai.instrument);				// 楽器
		youkai.Add("is_instruments", userYoukai.is_instruments);	// 所有楽器リスト
		youkai.Add("removed_at", userYoukai.removed_at);			// 除外時刻
		youkai.Add("created_at", userYoukai.created_at);			// 獲得時刻
		youkai.Add("possession_state", userYoukai.possession_state);		// 所持状態

		return youkai;
	}

	/// <summary>
	/// 指定レベルの妖怪データの取得
	/// </summary>
	/// <returns>The object user youkai from level.</returns>
	/// <param name="userYoukai">User youkai.</param>
	/// <param name="level">Level.</param>
	public object GetObjectUserYoukaiFromLevel(UserYoukai userYoukai, int level){
		// Keeps identity, lock, appeal and skill levels from the stored youkai but replaces level,
		// stats and exp with the table values for the given level.
		YoukaiParameter youkaiParameter = YoukaiParameterDatabase.GetYoukaiIdAndLevel(userYoukai.youkai_id, level);
		IDictionary youkai = new Dictionary<string,object>();

		youkai.Add("id", userYoukai.id);				// ユーザー妖怪ID
		youkai.Add("youkai_id", userYoukai.youkai_id);	// 妖怪ID
		youkai.Add("is_locked", userYoukai.is_locked);				// 妖怪ロック
		youkai.Add("level", level);				// レベル
		youkai.Add("appeal_level", userYoukai.appeal_level);		// アピールレベル
		youkai.Add("skill_level", userYoukai.skill_level);			// スキルレベル
		youkai.Add("performance", youkaiParameter.Performance());				// 演奏力
		youkai.Add("technique", youkaiParameter.Technique());					// 歌唱力
		youkai.Add("hp", youkaiParameter.Hp());				// HP
		youkai.Add("agility", youkaiParameter.Agility());	// 素早さ
		youkai.Add("defense", youkaiParameter.Defense());	// 防御力
		youkai.Add("exp", youkaiParameter.Exp());					// 経験値
		youkai.Add("user_medal_ids", userYoukai.user_medal_ids);	// 装備タラウ
		// The instrument and the owned-instrument flags are both derived from the level, so any
		// instrument choice stored on the youkai is overwritten.
		youkai.Add("instrument", (int)(Singleton<GameManager>.Instance.GetInstrumentTypeFromLevel(level)));				// 楽器
		youkai.Add("is_instruments", GetInstrumentList(level));	// 所有楽器リスト
		youkai.Add("removed_at", userYoukai.removed_at);			// 除外時刻
		youkai.Add("created_at", userYoukai.created_at);			// 獲得時刻
		youkai.Add("possession_state", userYoukai.possession_state);		// 所持状態

		return youkai;
	}

	/// <summary>
	/// 妖怪のメダルの作成
	/// </summary>
	/// <returns>The object medal data.</returns>
	/// <param name="id">ID.</param>
	/// <param name="medal">Medal.</param>
	public object GetObjectMedalData(int id, Medal youkaiMedal){
		// A new medal starts at level 1 with 0 exp and user_youkai_id 0; created_at is fixed at 0.
		IDictionary medal = new Dictionary<string,object>();

		medal.Add("id", id);					// ユーザーメダルID
		medal.Add("user_youkai_id", 0);			// ユーザー妖怪ID
		medal.Add("medal_id", youkaiMedal.Id());		// メダルID
		medal.Add("level", InitialYoukaiLevel);				// メダルレベル
		medal.Add("exp", InitialYoukaiExp);					// メダル経験値
		medal.Add("created_at", 0);				// 獲得時刻

		return medal;
	}

	/// <summary>
	/// 妖怪が持っているメダルの作成
	/// </summary>
	/// <returns>The object medal data.</returns>
	/// <param name="id">ID.</param>
	/// <param name="medal">Medal.</param>
	public object GetObjectUserMedal(UserMedal userMedal){
		// Straight field copy of a stored medal, mirroring the keys that GetObjectMedalData
		// produces.
		IDictionary medal = new Dictionary<string,object>();

		medal.Add("id", userMedal.id);					// ユーザーメダルID
		medal.Add("user_youkai_id", userMedal.user_youkai_id);			// ユーザー妖怪ID
		medal.Add("medal_id", userMedal.medal_id);		// メダルID
		medal.Add("level", userMedal.level);				// メダルレベル
		medal.Add("exp", userMedal.exp);					// メダル経験値
		medal.Add("created_at", userMedal.created_at);				// 獲得時刻

		return medal;
	}

	/// <summary>
	/// 強化された妖怪情報の取得
	/// </summary>
	/// <returns>The reinforce youkai.</returns>
	protected UserYoukai GetReinforceYoukai(){
		// Reads user_youkai_id and material_items from Request, so Send must have run first; the
		// stored youkai is not modified, and a new UserYoukai with the result is returned.
		int id = Convert.ToInt32(Request["user_youkai_id"]);
		UserYoukai userYoukai = Singleton<UserDataManager>.Instance.GetUserYoukai(id);
		// 強化で使用するアイテムの効果を追加
		ItemFunction function = ItemFunction.Exp;
		int level = userYoukai.level;
		int exp = userYoukai.exp;
		int levelUp = 0;
		int appealLevel = userYoukai.appeal_level;
		int rhythmSkill = userYoukai.skill_level;
		int limit = 0;

		// The instrument type at the starting level is captured so the result can tell whether
		// levelling up unlocked a higher one.
		InstrumentType beforeInstrument = Singleton<GameManager>.Instance.GetInstrumentTypeFromLevel(level);

		Item item;
		List<MaterialItem> materialItems = new List<MaterialItem>();
		// Each entry is expected to be a JSON object with item_id and item_count; Convert.ToInt32
		// accepts the long or double values MiniJSON produces.
		List<object> requestItems = (List<object>)Request["material_items"];
		for(int i = 0 ; i < requestItems.Count ; i++){
			IDictionary<string,object> itemDic = ((IDictionary<string,object>)requestItems[i]);
			MaterialItem materialItem = new MaterialItem(Convert.ToInt32(itemDic["item_id"]), Convert.ToInt32(itemDic["item_count"]));
			materialItems.Add(materialItem);
		}

		// レベルを上げるアイテムはエラーチェックで弾くのでこの時点では確認しない
		if(materialItems.Count > 0){
			// Only the first material item decides the function; every item in the list is then
			// applied as that function, so mixing item kinds is not handled here.
			function = (ItemFunction)(ItemDatabase.GetDataFromID(materialItems[0].item_id)).Function();
		}else{
			Debug.LogError("アイテムが選択されずに強化処理が呼び出されました。");
			return null;
		}

		// Defaults to the stats at the current level; only the Exp branch moves it forward, so
		// skill and appeal items leave stats unchanged.
		YoukaiParameter youkaiParameter = YoukaiParameterDatabase.GetYoukaiIdAndLevel(userYoukai.youkai_id, level);
		switch(function){
			case ItemFunction.Exp:
				// limit is the highest level the parameter table allows for this youkai.
				limit = YoukaiParameterDatabase.GetLevelMax(userYoukai.youkai_id);

				for(int i = 0; i < materialItems.Count; i++){
					item = ItemDatabase.GetDataFromID(materialItems[i].item_id);
					// Each item adds ItemParam1 times its count; for example two items with
					// ItemParam1 50 add 100 exp.
					int plusExp = item.ItemParam1() * materialItems[i].item_count;
					exp += plusExp;
				}
				// levelUp ends one past the number of levels gained, which is why the final level
				// adds levelUp - 1. Example: level 5, limit 10, exp 120 after items, level 6 needs
				// 100 and level 7 needs 150: level 6 is accepted with levelUp 1, level 7 fails
				// with levelUp 2, so the result is level 6.
				while(true){
					// At the cap levelUp is still bumped before breaking so the minus one in the
					// final level cancels out: level 10 with limit 10 gives levelUp 1 and stays at
					// 10.
					if(level + levelUp >= limit)
					{
						Limit = 1;
						levelUp++;
						break;
					}
					levelUp++;
					YoukaiParameter nextYoukai = YoukaiParameterDatabase.GetYoukaiIdAndLevel(userYoukai.youkai_id, level + levelUp);
					// nextYoukai.Exp() is treated as the total exp needed for that level and is
					// compared with the accumulated exp, not with the exp gained in this call.
					if(exp >= nextYoukai.Exp()){
						youkaiParameter = nextYoukai;
					}else{
						break;
					}
				}
				break;
			case ItemFunction.RhythmSkill:
				// Items are added in order until the sum reaches the constant maximum; the stored
				// skill level is the sum at that point and is not clamped, so it can exceed the
				// maximum.
				limit = GameConstantDatabase.ToInt("USER_YOUKAI_SKILL_LEVEL_MAX");
				for(int i = 0; i < materialItems.Count; i++){
					item = ItemDatabase.GetDataFromID(materialItems[i].item_id);
					rhythmSkill += item.ItemParam1() * materialItems[i].item_count;
					if(rhythmSkill >= limit){
						Limit = 1;
						break;
					}
				}
				break;
			case ItemFunction.AppealLevel:
				// Same accumulation as the skill branch but for appeal level, stopping at the
				// first item that reaches the constant maximum.
				limit = GameConstantDatabase.ToInt("USER_YOUKAI_APPEAL_LEVEL_MAX");
				for(int i = 0; i < materialItems.Count; i++){
					item = ItemDatabase.GetDataFromID(materialItems[i].item_id);
					appealLevel += item.ItemParam1() * materialItems[i].item_count;
					if(appealLevel >= limit){
						Limit = 1;
						break;
					}
				}
				break;	
			default:
				// An unknown function is only logged; the method still returns a copy with the
				// level, exp and stats unchanged.
				Debug.LogError("不正なアイテムが強化で選択されました");
				break;
		}

		// Fields not affected by reinforcement are copied from the stored youkai so the result can
		// replace it whole.
		UserYoukai reinforceUserYoukai = new UserYoukai();

		reinforceUserYoukai.id = userYoukai.id;
		reinforceUserYoukai.youkai_id = userYoukai.youkai_id;
		reinforceUserYoukai.is_locked = userYoukai.is_locked;
		reinforceUserYoukai.created_at = userYoukai.created_at;
		reinforceUserYoukai.removed_at = userYoukai.removed_at;
		reinforceUserYoukai.user_medal_ids = userYoukai.user_medal_ids;

		// Only Exp items change the level; for level 9 with limit 10 and enough exp, levelUp ends
		// at 2 and the level becomes 10.
		reinforceUserYoukai.level = function == ItemFunction.Exp ? userYoukai.level + (levelUp - 1) : userYoukai.level;
		reinforceUserYoukai.is_instruments = GetInstrumentList(reinforceUserYoukai.level);

		InstrumentType afterInstrument = Singleton<GameManager>.Instance.GetInstrumentTypeFromLevel(reinforceUserYoukai.level);
		// The instrument switches to the new type only when it is higher than before; otherwise
		// the youkai keeps its own instrument.
		reinforceUserYoukai.instrument = beforeInstrument < afterInstrument ? (int)afterInstrument : userYoukai.instrument;
		reinforceUserYoukai.appeal_level = appealLevel;
		reinforceUserYoukai.skill_level = rhythmSkill;

		// exp includes all added item exp even when the level cap stopped levelling; stats come
		// from the last level that was accepted.
		reinforceUserYoukai.exp = exp;
		reinforceUserYoukai.hp = youkaiParameter.Hp();
		reinforceUserYoukai.performance = youkaiParameter.Performance();
		reinforceUserYoukai.technique = youkaiParameter.Technique();
		reinforceUserYoukai.agility = youkaiParameter.Agility();
		reinforceUserYoukai.defense = youkaiParameter.Defense();

		reinforceUserYoukai.possession_state = userYoukai.possession_state;

		return reinforceUserYoukai;
	}

	/// <summary>
	/// レベル情報から楽器の情報を取得
	/// </summary>
	/// <returns>The instrument list.</returns>
	/// <param name="level">Level.</param>
	public int[] GetInstrumentList(int level){
		// Flags the instruments owned at a level as a prefix of ones: Second gives two, Third
		// three, Fourth four, and any other type gives only the first; the fifth slot is never set
		// here.
		int[] isInstruments = new int[5]{1,0,0,0,0};
		InstrumentType type = Singleton<GameManager>.Instance.GetInstrumentTypeFromLevel(level);

		if(type == InstrumentType.Second){
			isInstruments = new int[5]{1,1,0,0,0};
		}else if(type == InstrumentType.Third){
			isInstruments = new int[5]{1,1,1,0,0};
		}else if(type == InstrumentType.Fourth){
			isInstruments = new int[5]{1,1,1,1,0};
		}

		return isInstruments;
	}

	/// <summary>
	/// ハッシュ作成関数(MD5ハッシュ使用)
	/// </summary>
	/// <returns>The md5 hash.</returns>
	/// <param name="baseString">Base string.</param>
	public string CreateHash(string baseString){
		// Hashes the UTF-8 bytes with MD5 and writes each byte as two lowercase hex digits, giving
		// a 32-character string.
		byte[] base_byte = Encoding.UTF8.GetBytes(baseString);

		MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider ();
		byte[] md5hash = md5.ComputeHash (base_byte);
		// Clear releases the provider's resources once the hash has been computed.
		md5.Clear ();

		StringBuilder sb = new StringBuilder();
		foreach (byte b in md5hash) {
			sb.Append (b.ToString ("x2"));
		}

		return sb.ToString ();
	}

	public long GetServerTime(DateTime dateTime){
		// Returns whole seconds elapsed since the fixed base time 1970-01-01 09:00 by DateTime
		// subtraction, ignoring DateTime.Kind; the cast truncates, so 1970-01-01 09:01:30.5 gives
		// 90 and earlier times give negative values.
		DateTime baseTime = new DateTime(1970, 1, 1, 9, 0, 0, 0);
		return (long)(dateTime - baseTime).TotalSeconds;
	}

	#region ミッション
	public List<UserMission> GetUpdateMissionList(List<UserMission> userMissionList){
		// Only missions in the Opened state are recalculated; Unopened, Achieved and Received
		// entries are returned untouched, and the list is changed in place as well as returned.
		for(int i = 0; i < userMissionList.Count; i++){	// 未達成または開いていない報酬のみ更新
			if (userMissionList[i].state == (int)RewardState.Opened) {
				// 未達成なら更新
				MissionData missionData = MissionDatabase.GetMissionData(userMissionList[i].mission_id);
				// GetUpdateMission can return null for a SkillAcquisitionLimited mission tied to
				// another unique youkai, in which case that list slot becomes null.
				userMissionList[i] = GetUpdateMission(userMissionList[i]);
			}
		}
		return userMissionList;
	}

	private UserMission GetUpdateMission(UserMission userMission){
		// Most cases set conditional_max from a master parameter, recount progress from
		// UserDataManager, clamp conditional_count to conditional_max and move state from Opened
		// to Achieved once the target is met. A condition not listed leaves the mission unchanged.
		Mission target = Database<Mission>.Get(userMission.mission_id);
		switch (target.Condition()){
		case (int)MissionMaster.ConditionType.StageCleanRhythm:
			userMission.conditional_max = target.ConditionParameter1();
			List<UserMusicScore> rhythmScores = Singleton<UserDataManager>.Instance.GetUserMusicScoreList();
			int rhythmCount = 0;
			// Counts every stored music score with the full-combo flag set, one per score entry,
			// and compares the total with ConditionParameter1.
			foreach (var item in rhythmScores){
				// 楽曲のリズムゲームがクリアされているかの条件
				if (item.is_rhythm_full_combo != 0){
					rhythmCount++;
				}
			}
			userMission.conditional_count = rhythmCount;
			// The count is clamped so the displayed progress never exceeds the target, while the
			// achievement test uses the unclamped count.
			if (userMission.conditional_count > userMission.conditional_max) {
				userMission.conditional_count = (int)userMission.conditional_max;
			}
			if (rhythmCount >= target.ConditionParameter1() && userMission.state == (int)RewardState.Opened) {
				userMission.state = (int)RewardState.Achieved;
			}
			break;

		case (int)MissionMaster.ConditionType.StageCleanRhythmFullHp:
			userMission.conditional_max = target.ConditionParameter1();
			List<UserMusicScore> hpScores = Singleton<UserDataManager>.Instance.GetUserMusicScoreList();
			int hpCount = 0;
			foreach (var item in hpScores){
				if (item.is_rhythm_full_hp != 0){
					hpCount++;
				}
			}
			userMission.conditional_count = hpCount;
			if (userMission.conditional_count > userMission.conditional_max) {
				userMission.conditional_count = (int)userMission.conditional_max;
			}
			if (hpCount >= target.ConditionParameter1() && userMission.state == (int)RewardState.Opened) {
				userMission.state = (int)RewardState.Achieved;
			}
			break;

		case (int)MissionMaster.ConditionType.StageUnlockByMusic:
			// Single-step missions use a maximum of 1; when the condition is not met
			// conditional_count is left at its previous value rather than reset.
			userMission.conditional_max = 1;
			UserMusicScore musicScore = Singleton<UserDataManager>.Instance.GetUserMusicScore(target.ConditionParameter1());
			if(musicScore != null && musicScore.is_rhythm_in_artist_youkai != 0){
				userMission.conditional_count = 1;
				if(userMission.state == (int)RewardState.Opened){
					userMission.state = (int)RewardState.Achieved;
				}
			}
			break;

		// 全楽曲解放時に不要な処理なので一旦分岐
		case (int)MissionMaster.ConditionType.StageCleanEasyNormalHard:
			userMission.conditional_max = target.ConditionParameter1();
			List<UserMusicScore> aScore = Singleton<UserDataManager>.Instance.GetUserMusicScoreList();
			int aScoreCount = 0;
			
			// selectID holds music ids already checked, so several difficulty scores of the same
			// music count that music at most once.
			List<int> selectID = new List<int>();
			foreach (UserMusicScore score in aScore){		// 簡単、普通、困難をクリアしているか確認する
				// いま確認している楽曲が
				MusicScore aID = Database<MusicScore>.Get(score.music_score_id);
				int musicId = aID.MusicId();
				bool isSame = true;
				foreach (int ID in selectID) {
					if(ID == musicId){
						isSame = false;
						break;	
					}
				}
				if(isSame){
					// A music counts only when its Easy, Normal and Hard scores all exist and are
					// cleared, checked in that order; a missing or uncleared score stops the chain
					// and the music is still marked as checked.
					MusicScore seekScoreID = MusicScoreDatabase.GetMusicIDAndDifficulty(musicId, Difficulty.Easy);
					UserMusicScore seekScore = Singleton<UserDataManager>.Instance.GetUserMusicScore(seekScoreID.Id());
					if(seekScore == null){
						Debug.Log("楽曲が取得したけれど、簡単の譜面が取得していませんの楽曲IDは:musicID" + musicId);	
					}else{
						if(seekScore.is_rhythm_clear != 0){
							seekScoreID = MusicScoreDatabase.GetMusicIDAndDifficulty(musicId, Difficulty.Normal);
							seekScore = Singleton<UserDataManager>.Instance.GetUserMusicScore(seekScoreID.Id());
							if(seekScore == null){
								Debug.Log("楽曲が取得したけれど、普通の譜面が取得していませんの楽曲IDは:musicID" + musicId);	
							}else{
								if(seekScore.is_rhythm_clear != 0){
									seekScoreID = MusicScoreDatabase.GetMusicIDAndDifficulty(musicId, Difficulty.Hard);
									seekScore = Singleton<UserDataManager>.Instance.GetUserMusicScore(seekScoreID.Id());
									if(seekScore == null){
										Debug.Log("楽曲が取得したけれど、困難の譜面が取得していませんの楽曲IDは:musicID" + musicId);	
									}else{
										if(seekScore.is_rhythm_clear != 0){
											aScoreCount++;
										}
									}
								}
							}
						}
					}
					// The music id is recorded whether or not it counted, so later scores of the
					// same music are skipped.
					selectID.Add(musicId);
				}
			}
			userMission.conditional_count = aScoreCount;
			
			if (userMission.conditional_count > userMission.conditional_max) {
				userMission.conditional_count = (int)userMission.conditional_max;
			}

			if (aScoreCount >= target.ConditionParameter1() && userMission.state == (int)RewardState.Opened) {
				userMission.state = (int)RewardState.Achieved;
			}
			break;
			
		case (int)MissionMaster.ConditionType.StageComplete:
			userMission.conditional_max = 1;
			// ConditionParameter1 is a stage id here; the mission is met when that user stage
			// exists and has its full-combo flag set.
			UserStage stage1 = Singleton<UserDataManager>.Instance.GetUserStageData(target.ConditionParameter1());
			if(stage1 != null && stage1.is_full_combo != 0){
				userMission.conditional_count = 1;
				if(userMission.state == (int)RewardState.Opened ){
					userMission.state = (int)RewardState.Achieved;
				}
			}
			break;

		case (int)MissionMaster.ConditionType.StageNotDamage:
			userMission.conditional_max = 1;
			UserStage stage2 = Singleton<UserDataManager>.Instance.GetUserStageData(target.ConditionParameter1());
			if(stage2 != null && stage2.is_full_hp != 0){
				userMission.conditional_count = 1;
				if(userMission.state == (int)RewardState.Opened ){
					userMission.state = (int)RewardState.Achieved;
				}
			}
			break;

		case (int)MissionMaster.ConditionType.Appeal:
			userMission.conditional_max = target.ConditionParameter1();
			UserData userData = Singleton<UserDataManager>.Instance.GetUserData();
			userMission.conditional_count = userData.appeal_clear_count;
			if (userMission.conditional_count > userMission.conditional_max) {
				userMission.conditional_count = (int)userMission.conditional_max;
			}
			if (userData.appeal_clear_count >= target.ConditionParameter1() && userMission.state == (int)RewardState.Opened) {
				userMission.state = (int)RewardState.Achieved;
			}
			break;

		case (int)MissionMaster.ConditionType.StageStautsChange:
			userMission.conditional_max = 1;
			UserStage stage3 = Singleton<UserDataManager>.Instance.GetUserStageData(target.ConditionParameter1());
			// Uses literal states: stage state 1 and mission states 1 to 2, which equal Opened to
			// Achieved.
			if(stage3 != null && stage3.state == 1){
				userMission.conditional_count = 1;
				if(userMission.state == 1){
					userMission.state = 2;
				}
			}
			break;
		
		case (int)MissionMaster.ConditionType.StageAppearYoukai:
			userMission.conditional_max = 1;
			UserStage stage4 = Singleton<UserDataManager>.Instance.GetUserStageData(target.ConditionParameter1());
			if(stage4 != null && stage4.is_in_artist_youkai != 0){
				userMission.conditional_count = 1;
				if(userMission.state == 1){
					userMission.state = 2;
				}
			}
			break;

		case (int)MissionMaster.ConditionType.StageCompleteCountWiththreeStart:
			userMission.conditional_max = target.ConditionParameter1();
			// Sums the three achievement flags of every user stage, so each stage adds up to 3;
			// two stages with all three and one flag give 4.
			int stage9 = 0;
			List<UserStage> userStage9 = Singleton<UserDataManager>.Instance.GetUserStageList();
			foreach (var item in userStage9) {
				// リズムゲームステージを確認しない
				if(item.stage_id == MusicSelectController.RhythmStageID){
					continue;
				}
				if (item.is_achieved_1 != 0) {
					stage9++;
				}
				if (item.is_achieved_2 != 0) {
					stage9++;
				}
				if (item.is_achieved_3 != 0) {
					stage9++;
				}
			}

			userMission.conditional_count = stage9;
			if (userMission.conditional_count > userMission.conditional_max) {
				userMission.conditional_count = (int)userMission.conditional_max;
			}
			if (stage9 >= target.ConditionParameter1() && userMission.state == (int)RewardState.Opened) {
				userMission.state = (int)RewardState.Achieved;
			}
			break;
		
		case (int)MissionMaster.ConditionType.StageThreeStar:
			// Progress is the number of achievement flags set on one stage, out of 3; the mission
			// is met only when all three are set.
			userMission.conditional_max = 3;
			UserStage stage10 = Singleton<UserDataManager>.Instance.GetUserStageData(target.ConditionParameter1());
			if(stage10 != null){
				userMission.conditional_count = 0;
			
				bool isAchived1 = false;
				bool isAchived2 = false;
				bool isAchived3 = false;
				if(stage10.is_achieved_1 != 0){
					userMission.conditional_count++;
					isAchived1 = true;
				}
				if(stage10.is_achieved_2 != 0){
					userMission.conditional_count++;	
					isAchived2 = true;
				}
				if(stage10.is_achieved_3 != 0){
					userMission.conditional_count++;	
					isAchived3 = true;
				}
				if (userMission.conditional_count > userMission.conditional_max) {
					userMission.conditional_count = (int)userMission.conditional_max;
				}
				if (isAchived1 && isAchived2 && isAchived3 && userMission.state == 1) {
					userMission.state = 2;
				}
			}
			break;
		
		case (int)MissionMaster.ConditionType.UserYoukaiReachStageClearLevel:
			// ConditionParameter1 picks the youkai by youkai id and ConditionParameter2 is the
			// target level; if the youkai is not owned, progress is reset to 0.
			userMission.conditional_max = target.ConditionParameter2();
			userMission.conditional_count = 0;

			UserYoukai legeUser = Singleton<UserDataManager>.Instance.GetUserYoukaiForYoukaiID(target.ConditionParameter1());
			if (legeUser != null) {
				userMission.conditional_count = legeUser.level;
				if (userMission.conditional_count > userMission.conditional_max) {
					userMission.conditional_count = (int)userMission.conditional_max;
				}
				if (legeUser.level >= target.ConditionParameter2() && userMission.state == 1) {
					userMission.state = 2;
				}
			}
			break;

		case (int)MissionMaster.ConditionType.LevelUp30:
			userMission.conditional_max = target.ConditionParameter2();
			
			int levelUp30 = 0;
			// Counts owned youkai whose level is at least ConditionParameter1, with
			// ConditionParameter2 as the number required; with parameters 30 and 3 and levels 35,
			// 30 and 12, the count is 2 and the mission stays Opened.
			List<UserYoukai> limitUserYoukaiList = Singleton<UserDataManager>.Instance.GetUserYoukaiList();
			foreach (var item in limitUserYoukaiList) {
				if(item.level >= target.ConditionParameter1()){
					levelUp30++;
				}
			}

			userMission.conditional_count = levelUp30;
			if (userMission.conditional_count > userMission.conditional_max) {
				userMission.conditional_count = (int)userMission.conditional_max;
			}

			if (levelUp30 >= target.ConditionParameter2() && userMission.state == 1) {
				userMission.state = 2;
			}
			break;

		case (int)MissionMaster.ConditionType.AppealLevel20:
			userMission.conditional_max = target.ConditionParameter2();
			userMission.conditional_count = 0;
			
			// Same pattern as the level case, but compares the owned youkai's appeal_level with
			// ConditionParameter2.
			UserYoukai appealLevel20User = Singleton<UserDataManager>.Instance.GetUserYoukaiForYoukaiID(target.ConditionParameter1());
			if (appealLevel20User != null) {
				userMission.conditional_count = appealLevel20User.appeal_level;
				if (userMission.conditional_count > userMission.conditional_max) {
					userMission.conditional_count = (int)userMission.conditional_max;
				}
				if (appealLevel20User.appeal_level >= target.ConditionParameter2() && userMission.state == 1) {
					userMission.state = 2;
				}
			}
			break;

		case (int)MissionMaster.ConditionType.YoukaiSkillLevel20:
			userMission.conditional_max = target.ConditionParameter2();
			userMission.conditional_count = 0;

			UserYoukai touchLevel20User = Singleton<UserDataManager>.Instance.GetUserYoukaiForYoukaiID(target.ConditionParameter1());
			if (touchLevel20User != null) {
				userMission.conditional_count = touchLevel20User.skill_level;
				if (userMission.conditional_count > userMission.conditional_max) {
					userMission.conditional_count = (int)userMission.conditional_max;
				}
				if (touchLevel20User.skill_level >= target.ConditionParameter2() && userMission.state == 1) {
					userMission.state = 2;
				}
			}
			break;

		case (int)MissionMaster.ConditionType.YoukaiChange:
			userMission.conditional_max = 1;
			userMission.conditional_count = 0;

			// Met as soon as any owned youkai has the youkai id in ConditionParameter1.
			UserYoukai change = Singleton<UserDataManager>.Instance.GetUserYoukaiForYoukaiID(target.ConditionParameter1());
			if (change != null) {
				userMission.conditional_count = 1;
				if (userMission.state == 1) {
					userMission.state = 2;
				}
			}
			break;

		case (int)MissionMaster.ConditionType.LevelUp15:
			userMission.conditional_max = target.ConditionParameter1();
			
			List<UserYoukai> plus15UserYoukaiList = Singleton<UserDataManager>.Instance.GetUserYoukaiList();
			// Progress is the total number of owned youkai, with ConditionParameter1 as the number
			// required; their levels are not checked.
			userMission.conditional_count = plus15UserYoukaiList.Count;
			if (userMission.conditional_count > userMission.conditional_max) {
				userMission.conditional_count = (int)userMission.conditional_max;
			}
			if (plus15UserYoukaiList.Count >= target.ConditionParameter1() && userMission.state == 1) {
				userMission.state = 2;
			}
			break;

		case (int)MissionMaster.ConditionType.SkillAcquisitionLimited:
			int uniqueID = target.ConditionUnique();
			// When ConditionUnique is non-zero it must equal the user's unique_youkai, otherwise
			// null is returned and the mission is not updated.
			if(uniqueID != 0){
				if(Singleton<UserDataManager>.Instance.MyData.unique_youkai != (UserData.UniqueYoukai)uniqueID){
					return null;
				}
			}

			int count = 0;
			// The maximum is the number of positive parameters among the nine; two positive
			// parameters and seven zeros give a maximum of 2.
			count += target.ConditionParameter1() > 0 ? 1 : 0;
			count += target.ConditionParameter2() > 0 ? 1 : 0;
			count += target.ConditionParameter3() > 0 ? 1 : 0;
			count += target.ConditionParameter4() > 0 ? 1 : 0;
			count += target.ConditionParameter5() > 0 ? 1 : 0;
			count += target.ConditionParameter6() > 0 ? 1 : 0;
			count += target.ConditionParameter7() > 0 ? 1 : 0;
			count += target.ConditionParameter8() > 0 ? 1 : 0;
			count += target.ConditionParameter9() > 0 ? 1 : 0;
			userMission.conditional_max = count;
			int[] setMedals = new int[9] {
				target.ConditionParameter1(),
				target.ConditionParameter2(),
				target.ConditionParameter3(),
				target.ConditionParameter4(),
				target.ConditionParameter5(),
				target.ConditionParameter6(),
				target.ConditionParameter7(),
				target.ConditionParameter8(),
				target.ConditionParameter9(),
			};

			bool isSetMedal = true;
			userMission.conditional_count = 0;
			
			// Each positive parameter is an item id; it counts when that item exists and the user
			// owns a medal with the item's medal id.
			for (int i = 0; i < setMedals.Length; i++) {
				if(setMedals[i] > 0){
					Item item = ItemDatabase.GetDataFromID(setMedals[i]);
					if(item != null){
						if(Singleton<UserDataManager>.Instance.IsUserMedalFromMedalID(item.MedalId())){
							userMission.conditional_count++;
						}
					}
				}
			}
			
			if (userMission.conditional_count > userMission.conditional_max) {
				userMission.conditional_count = (int)userMission.conditional_max;
			}

			// Uses equality rather than at-least, so every listed medal must be owned: with a
			// maximum of 2 and one owned medal the mission stays Opened.
			if (userMission.conditional_max == userMission.conditional_count && userMission.state == 1) {
				userMission.state = 2;
			}
			break;
			
		case (int)MissionMaster.ConditionType.StageAllCleanLight:
			userMission.conditional_max = target.ConditionParameter1();
			List<UserMusicScore> lightScores = Singleton<UserDataManager>.Instance.GetUserMusicScoreList();
			int lightCount = 0;
			foreach (var item in lightScores) {
				//データベースからリズムゲームのJSON情報を参照する
				MusicScore mapData = Database<MusicScore>.Get(item.music_score_id);
				if (mapData == null) {
					continue;
				}
				if (mapData.Difficulty() != (int)Difficulty.Easy) {
					continue;
				}
				//難易度が簡単なので、譜面データベースから楽曲を取得できる
				Music musicData = Database<Music>.Get(mapData.MusicId());
				// 「アドバイ」はリズムゲームで遊べないので除外
				if (musicData.Category() == MasterData.Music.CATEGORY.ADVENTURE) {
					continue;
				}
				// 以下の確認条件は、上記過程を通過した楽曲のみが対応
				if (item.is_rhythm_clear != 0) {
					lightCount++;
				}
			}
			userMission.conditional_count = lightCount;
			if (userMission.conditional_count > userMission.conditional_max) {
				userMission.conditional_count = (int)userMission.conditional_max;
			}
			if (lightCount >= target.ConditionParameter1() && userMission.state == (int)RewardState.Opened) {
				userMission.state = (int)RewardState.Achieved;
			}
			break;
		
		case (int)MissionMaster.ConditionType.TwitterLink:
			userMission.conditional_max = target.ConditionParameter1();
			
			// Reads a saved integer flag with default 0; any non-zero value sets progress to 1 and
			// achieves the mission.
			int twitterSuccess = UserSaveData.GetInt(UserSaveData.SaveNumber.IsMELMEZOLink, 0, GameDataManager.SaveType.Number1);

			if(twitterSuccess != 0){
				userMission.conditional_count = 1;
				if(userMission.state == 1){
					userMission.state = 2;
				}
			}
			break;
		}

		// The same instance that was passed in is returned after being changed in place.
		return userMission;
	}
	#endregion

	/// <returns>The stage secret.</returns>
	/// <param name="stageID">Stage I.</param>
	/// <param name="dropMedals">Drop medals.</param>
	/// <param name="dropMusicScores">Drop music scores.</param>
	public object GetStageSecret(int stageID, int clearStageID, List<object> dropMedals, List<object> dropMusicScores){
		// Returns null unless the user stage is in state 2; otherwise it returns the stage's
		// updated record, either fully unlocked with state 3 or still in state 2 with the current
		// unlock flags.
		Dictionary<string, object> stageSecret = new Dictionary<string, object>();

		int[] id = new int[3]{0,0,0};

		Stage masterStage = Database<Stage>.Get(stageID);
		UserStage userStage = Singleton<UserDataManager>.Instance.GetUserStageData(stageID);
		// userStage is read without a null check, so the stage must already exist in the user's
		// data.
		if(userStage.state != 2){
			return null;
		}

		// The first secret always uses the GetMusic rule with the stage's own music score; the
		// second and third use the secret types and parameters from the stage master.
		int isUnlocked1 = GetIsSecretUnlocked((int)SecretUnlocked.GetMusic, masterStage.MusicScoreId(), userStage.is_secret_unlock_1, clearStageID, dropMedals, dropMusicScores);
		int isUnlocked2 = GetIsSecretUnlocked(masterStage.SecretType1(), masterStage.SecretParameter1(), userStage.is_secret_unlock_2, clearStageID, dropMedals, dropMusicScores);
		int isUnlocked3 = GetIsSecretUnlocked(masterStage.SecretType2(), masterStage.SecretParameter2(), userStage.is_secret_unlock_3, clearStageID, dropMedals, dropMusicScores);

		// Only when all three secrets are unlocked does the stage move to state 3 and receive its
		// audience youkai.
		if(isUnlocked1 != 0 && isUnlocked2 != 0 && isUnlocked3 != 0){
			List<int> stageSecretYoukaiIds = new List<int>();
			List<int> stageSecretYoukaiLevels = new List<int>();
			// The audience list always has three entries: the stage's fixed audience youkai first,
			// then one draw from each of the two audience tables.
			stageSecretYoukaiIds.Add(masterStage.AudienceYoukaiId());
			stageSecretYoukaiLevels.Add(masterStage.AudienceYoukaiLevel());

			// A table whose draw gives null, including an empty table, puts 0 into both the id and
			// the level lists.
			StageAudienceYoukai audienceYoukai = GetAudienceYoukaiLot(StageAudienceYoukaiDatabase.GetListForAudienceTableID(masterStage.AudienceTableId1()));
			stageSecretYoukaiIds.Add(audienceYoukai == null ? 0 : audienceYoukai.AudienceYoukaiId());
			stageSecretYoukaiLevels.Add(audienceYoukai == null ? 0 : audienceYoukai.AudienceYoukaiLevel());

			audienceYoukai = GetAudienceYoukaiLot(StageAudienceYoukaiDatabase.GetListForAudienceTableID(masterStage.AudienceTableId2()));
			stageSecretYoukaiIds.Add(audienceYoukai == null ? 0 : audienceYoukai.AudienceYoukaiId());
			stageSecretYoukaiLevels.Add(audienceYoukai == null ? 0 : audienceYoukai.AudienceYoukaiLevel());

			stageSecret.Add("stage_id", masterStage.Id());
			stageSecret.Add("state", 3);
			stageSecret.Add("audience_youkai_ids", stageSecretYoukaiIds);
			stageSecret.Add("audience_youkai_levels", stageSecretYoukaiLevels);
			stageSecret.Add("is_achieved_1", 0);
			stageSecret.Add("is_achieved_2", 0);
			stageSecret.Add("is_achieved_3", 0);
			stageSecret.Add("is_full_combo", 0);
			stageSecret.Add("is_full_hp", 0);
			stageSecret.Add("is_in_artist_youkai", 0);
			stageSecret.Add("is_secret_unlock_1", 1);
			stageSecret.Add("is_secret_unlock_2", 1);
			stageSecret.Add("is_secret_unlock_3", 1);
		}else{
			// While some secret is still locked, state stays 2 and the per-secret flags are
			// reported so progress toward the unlock is kept.
			stageSecret.Add("stage_id", masterStage.Id());
			stageSecret.Add("state", 2);
			// The same zero array is used for both ids and levels, so the two keys refer to one
			// shared instance.
			stageSecret.Add("audience_youkai_ids", id);
			stageSecret.Add("audience_youkai_levels", id);
			stageSecret.Add("is_achieved_1", 0);
			stageSecret.Add("is_achieved_2", 0);
			stageSecret.Add("is_achieved_3", 0);
			stageSecret.Add("is_full_combo", 0);
			stageSecret.Add("is_full_hp", 0);
			stageSecret.Add("is_in_artist_youkai", 0);
			stageSecret.Add("is_secret_unlock_1", isUnlocked1);
			stageSecret.Add("is_secret_unlock_2", isUnlocked2);
			stageSecret.Add("is_secret_unlock_3", isUnlocked3);
		}
		return stageSecret;
	}

	/// <summary>
	/// ステージの解放条件を満たしているかを確認する
	/// </summary>
	/// <returns>The is secret unlocked.</returns>
	/// <param name="condition">Condition.</param>
	/// <param name="conditionParameter">Condition parameter.</param>
	/// <param name="dropMedals">Drop medals.</param>
	/// <param name="dropMusicScores">Drop music scores.</param>
	private int GetIsSecretUnlocked(int condition, int conditionParameter, int isUnlocked, int clearStageID, List<object> dropMedals, List<object> dropMusicScores){
		// An already unlocked secret stays unlocked, so these conditions are only checked for
		// secrets not yet set.
		if(isUnlocked != 0){
			return 1;
		}

		switch(condition){
			case (int)SecretUnlocked.GetMusic:
				// First checks the music scores dropped by this play, then the scores the user
				// already owns; a match in either unlocks.
				foreach(IDictionary<string, object> aMusicScore in dropMusicScores){
					if(aMusicScore.ContainsKey("item_id")){
						// The (int) cast unboxes, so item_id must be stored as a boxed int; a long
						// or double value throws InvalidCastException.
						Item item = ItemDatabase.GetDataFromID((int)aMusicScore["item_id"]);
						if(item != null){
							if(item.MusicScoreId() == conditionParameter){
								return 1;
							}
						}
					}
				}
				// Compares each owned score's master id with the parameter; this returns 1 when
				// the owned score's music_score_id has a master entry and equals
				// conditionParameter.
				List<UserMusicScore> userMusicScores = Singleton<UserDataManager>.Instance.GetUserMusicScoreList();
				foreach(UserMusicScore aMusicScore in userMusicScores){
					MusicScore masterMusicScore = Database<MusicScore>.Get(aMusicScore.music_score_id);
					if(masterMusicScore != null){
						if(masterMusicScore.Id() == conditionParameter){
							return 1;
						}
					}
				}
				break;

			case (int)SecretUnlocked.YoukaiMedal:
				// conditionParameter is a stage id here: it unlocks when that stage was just
				// cleared, or when a user stage with that id is in state 1.
				if(clearStageID > 0 && clearStageID == conditionParameter){
					return 1;
				}
				// 今回クリアしたステージが登録ステージに含まれるか確認
				List<UserStage> userStages = Singleton<UserDataManager>.Instance.GetUserStageList();
				foreach(UserStage aStage in userStages){
					if(aStage.stage_id == conditionParameter && aStage.state == 1){
						return 1;
					}
				}
				break;

			case (int)SecretUnlocked.GetMedal:
				// conditionParameter is an item id; the match is made on the item's medal id,
				// checked first in this play's drops and then in the owned medals.
				Item masteritem = Database<Item>.Get(conditionParameter);
				// 今回ドロップしてきたメダルが含まれているか確認
				if(dropMedals != null){
					foreach(IDictionary<string, object> item in dropMedals){
						Item dropItem = ItemDatabase.GetDataFromID((int)item["item_id"]);
						if(dropItem != null){
							if(dropItem.MedalId() == masteritem.MedalId()){
								return 1;
							}
						}
					}
				}
				// 既に入手しているメダルに含まれているか確認
				List<UserMedal> userMedals = Singleton<UserDataManager>.Instance.GetUserMedalList();
				foreach(UserMedal medal in userMedals){
					if(medal.medal_id == masteritem.MedalId()){
						return 1;
					}
				}
				break;

			default:
				// An unknown secret type is logged and treated as locked.
				Debug.LogError("Error : ステージマスターデータのsecret_type_1 or secret_type_2がおかしいです。");
				break;
		}
		return 0;
	}

	/// <summary>
	/// 登場ユニットのアイテムを抽選する
	/// </summary>
	/// <returns>The audience youkai lot.</returns>
	/// <param name="audienceYoukai">Audience youkai.</param>
	internal StageAudienceYoukai GetAudienceYoukaiLot(List<StageAudienceYoukai> audienceYoukai){
		// Draws one entry with probability weighted by Weight(); an empty list leaves total at 0
		// and returns null.
		int total = 0;
		foreach(StageAudienceYoukai aYoukai in audienceYoukai){
			total += aYoukai.Weight();
		}
		
		foreach(StageAudienceYoukai aYoukai in audienceYoukai){
			// UnityEngine.Random.Range with ints excludes its upper bound, so the draw is in 1 to
			// total minus 1, and an entry is chosen when the draw is at most its weight. With
			// weights 2 and 2, total is 4, the first is chosen on draws 1 or 2; on draw 3 total
			// drops to 2 and the second is chosen.
			if((float)aYoukai.Weight() / (float)UnityEngine.Random.Range(1, total) >= 1){
				return aYoukai;
			}
			// Removing the rejected entry's weight makes the next draw cover only the entries
			// still left.
			total -= aYoukai.Weight();
		}
		// null is returned only if no entry passes the test.
		return null;
	}
}
