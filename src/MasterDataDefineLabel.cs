/// <summary>
/// マスターデータ・通信の定義ラベル
/// </summary>
public static class MasterDataDefineLabel
{
	#region 通信識別子
	// The request id is the message object, whose string form is its class name. These labels
	// are the names LocalServerManager.MainProcess picks a local handler by.
	public const string MessageAccountCreateUser = "MessageAccountCreateUser";
	/// <summary>
	/// Each value is spelled the same as the message class it names, so renaming a message class
	/// needs the matching constant changed too, or the name-based lookup no longer matches.
	/// </summary>
	public const string MessageAccountDeleteSaveData = "MessageAccountDeleteSaveData";
	public const string MessageAccountGetAccountData = "MessageAccountGetAccountData";
	public const string MessageAccountLogin = "MessageAccountLogin";
	public const string MessageAccountSelectAccountData = "MessageAccountSelectAccountData";
	public const string MessageAccountSignUp = "MessageAccountSignUp";
	public const string MessageGetServerInfo = "MessageGetServerInfo";
	public const string MessageItemGetUserItems = "MessageItemGetUserItems";
	public const string MessageItemGetUserMedals = "MessageItemGetUserMedals";
	public const string MessageItemGetUserMusics = "MessageItemGetUserMusics";
	public const string MessageMissionGetUserMissions = "MessageMissionGetUserMissions";
	public const string MessageMissionReceiveMissionRewards = "MessageMissionReceiveMissionRewards";
	public const string MessageQuestBeginLive = "MessageQuestBeginLive";
	public const string MessageQuestGetAreaStageStates = "MessageQuestGetAreaStageStates";
	public const string MessageQuestGetMusicResults = "MessageQuestGetMusicResults";
	public const string MessageQuestSetStageStates = "MessageQuestSetStageStates";
	public const string MessageQuestSaveLive = "MessageQuestSaveLive";
	public const string MessageReinforceCalculateReinforceYoukai = "MessageReinforceCalculateReinforceYoukai";
	public const string MessageReinforceReinforceUserYoukai = "MessageReinforceReinforceUserYoukai";
	public const string MessageScenarioFinishReading = "MessageScenarioFinishReading";
	public const string MessageShopPurchaseAtAppStore = "MessageShopPurchaseAtAppStore";
	public const string MessageShopPurchaseAtGooglePlay = "MessageShopPurchaseAtGooglePlay";
	public const string MessageYoukaiGetUserUnits = "MessageYoukaiGetUserUnits";
	public const string MessageYoukaiGetUserYoukais = "MessageYoukaiGetUserYoukais";
	public const string MessageYoukaiSaveUserUnit = "MessageYoukaiSaveUserUnit";
	public const string MessageYoukaiGetUserMedalAlbums = "MessageYoukaiGetUserMedalAlbums";
	public const string MessageYoukaiLoadUserMedalAlbumSection = "MessageYoukaiLoadUserMedalAlbumSection";
	/// <summary>
	/// The Debug labels are plain strings like the rest, so a typo still compiles and only shows up
	/// as a lookup that finds nothing.
	/// </summary>
	public const string MessageDebugGetAllUserMusicScores = "MessageDebugGetAllUserMusicScores";
	public const string MessageDebugGetAllAudienceYoukais = "MessageDebugGetAllAudienceYoukais";
	public const string MessageDebugReleaseStages = "MessageDebugReleaseStages";
	public const string MessageDebugGetAllMedals = "MessageDebugGetAllMedals";
	public const string MessageDebugSetAudienceYoukaiLevels = "MessageDebugSetAudienceYoukaiLevels";
	#endregion

	/// <summary>
	/// 難易度（Difficulty と同じ並び）
	/// </summary>
	public enum DifficultyType
	{
		/// <summary>
		/// Each member is cast from the matching Difficulty member, so its int equals that member's
		/// and casting back to Difficulty gives the same member.
		/// </summary>
		Easy = (int)Difficulty.Easy,
		Normal = (int)Difficulty.Normal,
		Hard = (int)Difficulty.Hard,
	}

	/// <summary>
	/// アイテムのカテゴリ（Item.Category）
	/// </summary>
	public enum ItemCategoryType
	{
		/// <summary>
		/// Both members are aliases by cast, so converting Gerapo or Master back to ItemCategory
		/// gives System or Consumable.
		/// </summary>
		Gerapo = (int)ItemCategory.System,		// ゲラポ（所持数でなくポイントに加算）
		Master = (int)ItemCategory.Consumable,		// 所持アイテム
	}

	/// <summary>
	/// 課金ショップの配送形式（RealMoneyShop.Category）
	/// </summary>
	public enum RealMoneyShopShippingStyle
	{
		/// <summary>
		/// This is the only member, so any other RealMoneyShopCategory value has no name here;
		/// casting one to this enum still compiles and gives an unnamed value.
		/// </summary>
		Youkai = (int)RealMoneyShopCategory.Youkai,		// 妖怪1体
	}

	/// <summary>
	/// ステージのカテゴリ（Stage.Category）
	/// </summary>
	public enum StageCategory
	{
		/// <summary>
		/// global:: is needed because inside this class the name StageCategory means this nested
		/// enum, and without it the initialiser would refer to itself.
		/// </summary>
		BOSS = (int)global::StageCategory.Boss,		// ボス
		SECRET = (int)global::StageCategory.Secret,		// 秘密
	}

	/// <summary>
	/// 楽曲詳細のランク種類（AchieveContent と同じ並び）
	/// </summary>
	public enum MusicDetailRankType
	{
		/// <summary>
		/// The value is (int)AchieveContent.Clear, so it follows that member rather than a fixed
		/// number.
		/// </summary>
		TYPE_LIVE_CURERACY = (int)AchieveContent.Clear,	// ライブ回数勤続
	}

	/// <summary>
	/// メダルの枠（YoukaiMedalDefine.MedalFrameNames の添字）
	/// </summary>
	public enum MedalFrameType
	{
		/// <summary>
		/// Same global:: reason as StageCategory: the nested MedalFrameType would otherwise hide
		/// the top-level one, and each member's int equals its top-level counterpart.
		/// </summary>
		BOSS = (int)global::MedalFrameType.Boss,
		DREAM = (int)global::MedalFrameType.Dream,
	}
}
