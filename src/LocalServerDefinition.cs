/// <summary>
/// ローカルサーバ 定義クラス
/// </summary>
public class LocalServerDefinition
{
    /// <summary>
    /// String identifiers for the local server's message types, grouped by prefix: Account, Friend,
    /// Item, Mission, Quest, Reinforce, Scenario, Shop, Youkai and Debug. Each value is the same
    /// text as the constant's name, with one exception further down. Code that compares these
    /// strings matches on the value, not on the name.
    /// </summary>
    internal const string MessageAccountCheckTerminalAccount = "MessageAccountCheckTerminalAccount";
    internal const string MessageAccountCreateUser = "MessageAccountCreateUser";
    internal const string MessageAccountDeleteSaveData = "MessageAccountDeleteSaveData";
    internal const string MessageAccountEntryTerminalAccount = "MessageAccountEntryTerminalAccount";
    internal const string MessageAccountGetAccountData = "MessageAccountGetAccountData";
    internal const string MessageAccountLinkLevel5ID = "MessageAccountLinkLevel5ID";
    internal const string MessageAccountSelectAccountData = "MessageAccountSelectAccountData";
    internal const string MessageAccountSignUp = "MessageAccountSignUp";
    /// <summary>
    /// The server-info and master-data entries sit between the Account and Friend groups. They are
    /// general requests rather than part of a feature group.
    /// </summary>
    internal const string MessageGetServerInfo = "MessageGetServerInfo";
    internal const string MessageMasterDataGet = "MessageMasterDataGet";
    /// <summary>
    /// The Friend group covers listing, requesting, responding to and breaking friendships, and
    /// searching for users.
    /// </summary>
    internal const string MessageFriendBreakFriendShip = "MessageFriendBreakFriendShip";
    internal const string MessageFriendGetFriendRequests = "MessageFriendGetFriendRequests";
    internal const string MessageFriendGetFriends = "MessageFriendGetFriends";
    internal const string MessageFriendRequestFriend = "MessageFriendRequestFriend";
    internal const string MessageFriendRespondFriendRequest = "MessageFriendRespondFriendRequest";
    internal const string MessageFriendSearchUser = "MessageFriendSearchUser";
    /// <summary>
    /// The Item group reads delivery items and their logs, user items, medals and musics. It also
    /// receives deliveries and recovers Hitodama.
    /// </summary>
    internal const string MessageItemGetDeliveryItemLogs = "MessageItemGetDeliveryItemLogs";
    internal const string MessageItemGetDeliveryItems = "MessageItemGetDeliveryItems";
    internal const string MessageItemGetUserItems = "MessageItemGetUserItems";
    internal const string MessageItemGetUserMedals = "MessageItemGetUserMedals";
    internal const string MessageItemGetUserMusics = "MessageItemGetUserMusics";
    internal const string MessageItemReceiveDeliveryItems = "MessageItemReceiveDeliveryItems";
    internal const string MessageItemRecoverHitodama = "MessageItemRecoverHitodama";
    /// <summary>
    /// The Mission group lists missions and receives their rewards.
    /// </summary>
    internal const string MessageMissionGetUserMissions = "MessageMissionGetUserMissions";
    internal const string MessageMissionReceiveMissionRewards = "MessageMissionReceiveMissionRewards";
    /// <summary>
    /// The Quest group covers the live lifecycle, from begin to save, plus area, stage and
    /// music-result state.
    /// </summary>
    internal const string MessageQuestBeginLive = "MessageQuestBeginLive";
    internal const string MessageQuestGetAreaStageStates = "MessageQuestGetAreaStageStates";
    internal const string MessageQuestGetAreaStates = "MessageQuestGetAreaStates";
    internal const string MessageQuestGetMusicResults = "MessageQuestGetMusicResults";
    internal const string MessageQuestGetStageStates = "MessageQuestGetStageStates";
    internal const string MessageQuestSetStageStates = "MessageQuestSetStageStates";
    internal const string MessageQuestSaveLive = "MessageQuestSaveLive";
    /// <summary>
    /// The Reinforce group has a calculation message and a message that applies the reinforcement.
    /// </summary>
    internal const string MessageReinforceCalculateReinforceYoukai = "MessageReinforceCalculateReinforceYoukai";
    internal const string MessageReinforceReinforceUserYoukai = "MessageReinforceReinforceUserYoukai";
    internal const string MessageScenarioFinishReading = "MessageScenarioFinishReading";
	/// <summary>
	/// The Shop group splits purchases by store: App Store and Google Play each have their own
	/// message, and there is also a generic premium-item purchase.
	/// </summary>
	internal const string MessageShopGetHitodamaShopItems = "MessageShopGetHitodamaShopItems";
    internal const string MessageShopGetPremiumItems = "MessageShopGetPremiumItems";
    internal const string MessageShopPurchaseAtAppStore = "MessageShopPurchaseAtAppStore";
    internal const string MessageShopPurchaseAtGooglePlay = "MessageShopPurchaseAtGooglePlay";
    internal const string MessageShopPurchasePremiumItem = "MessageShopPurchasePremiumItem";
    /// <summary>
    /// The login message is declared here rather than with the other Account constants. Its value
    /// still uses the Account prefix.
    /// </summary>
    internal const string MessageAccountLogin = "MessageAccountLogin";
    /// <summary>
    /// User data is a group of its own, with a single message.
    /// </summary>
    internal const string MessageUserGetUserData = "MessageUserGetUserData";
    /// <summary>
    /// The Youkai group covers medal equipment, box expansion, units, lock state and the medal
    /// album.
    /// </summary>
    internal const string MessageYoukaiEquipYoukaiMedals = "MessageYoukaiEquipYoukaiMedals";
    internal const string MessageYoukaiExpandUserYoukaiMax = "MessageYoukaiExpandUserYoukaiMax";
    internal const string MessageYoukaiGetUserUnits = "MessageYoukaiGetUserUnits";
    internal const string MessageYoukaiGetUserYoukais = "MessageYoukaiGetUserYoukais";
    internal const string MessageYoukaiSaveUserUnit = "MessageYoukaiSaveUserUnit";
    internal const string MessageYoukaiSetYoukaiLockState = "MessageYoukaiSetYoukaiLockState";
    /// <summary>
    /// The value ends in "Albums" while the name ends in "Album". Anything matching on the string
    /// must use the plural form.
    /// </summary>
    internal const string MessageYoukaiGetUserMedalAlbum = "MessageYoukaiGetUserMedalAlbums";
    internal const string MessageYoukaiLoadUserMedalAlbumSection = "MessageYoukaiLoadUserMedalAlbumSection";

    /// <summary>
    /// The Debug group's messages read or force game state: all scores, all audience youkai, all
    /// medals, stage release and level setting.
    /// </summary>
    internal const string MessageDebugGetAllUserMusicScores = "MessageDebugGetAllUserMusicScores";
    internal const string MessageDebugGetAllAudienceYoukais = "MessageDebugGetAllAudienceYoukais";
    internal const string MessageDebugReleaseStages = "MessageDebugReleaseStages";
    internal const string MessageDebugGetAllMedals = "MessageDebugGetAllMedals";
    internal const string MessageDebugSetAudienceYoukaiLevels = "MessageDebugSetAudienceYoukaiLevels";
}
