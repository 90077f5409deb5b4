/*
 * Declares the integer codes shared across the game: rarities, ranks, categories, item and
 * tutorial ids, scene names, server targets, and error and result codes. The enums hold no logic,
 * and the only place one enum uses another is Server's attributes, which take GameRegion values.
 * Most follow one pattern: a None or Non sentinel, then the real members, then a trailing Max or
 * LimitValue one past the last. Warning 1591, which reports public members without XML doc
 * comments, is disabled up to the restore at the end.
 */
#pragma warning disable 1591
public enum ArtistRare
{
    /// <summary>
    /// Counting starts at 1, so R is 2, SR is 3, SSR is 4 and Max is 5, and a zero value names no
    /// rarity.
    /// </summary>
    N = 1,
    R,
    SR,
    SSR,

    Max,
}

public enum ArtistYoukaiLevelLimit
{
    Type1 = 60,
    Type2 = 80,

    /// <summary>
    /// Max is one above Type2 (80 + 1 = 81), so a test such as value &lt; Max accepts 80 and
    /// rejects 81.
    /// </summary>
    Max = 81,
}

public enum AchieveContent
{
    /// <summary>
    /// None sits at -1 so that Score starts at 0 and Max (3) equals the number of real entries,
    /// which suits sizing an array indexed by this enum.
    /// </summary>
    None  = -1,

    Score = 0,
    Combo,
    Clear,

    Max,
}

public enum AchieveRank
{
    /// <summary>
    /// None takes 0, the value of an unset field, so RankC through RankS run from 1 to 4 and Max is
    /// 5.
    /// </summary>
    None = 0,

    RankC,
    RankB,
    RankA,
    RankS,

    Max,
}

public enum AreaNumber
{
    ID1 = 1,
    ID2,
    ID3,
    ID4,
    ID5,

    /// <summary>
    /// Unlike most Max members in this file, this one equals the last real value (5) rather than
    /// one past it, so a loop must run up to and including Max.
    /// </summary>
    Max = ID5,
}

public enum ClearRank
{
    /// <summary>
    /// Same layout as AchieveRank, value for value, but a separate type, so moving a value between
    /// the two needs an explicit cast.
    /// </summary>
    None = 0,

    RankC,
    RankB,
    RankA,
    RankS,

    Max,
}

internal enum ClientType
{
    Editor = 0,
    iOS,
    Android,

    LimitValue,

    /// <summary>
    /// Other (100) lies above LimitValue (3), so a range check against LimitValue treats it as out
    /// of range.
    /// </summary>
    Other = 100,

    /// <summary>
    /// Now has the same value as Android (2); a switch cannot hold separate cases for both, and
    /// pointing Now at another platform changes every use of it.
    /// </summary>
    Now = Android,
}

public enum Digit
{
    /// <summary>
    /// None is -1, so Num1 maps to index 0 and Max (6) is the count of digits.
    /// </summary>
    None = -1,

    Num1 = 0,
    Num2,
    Num3,
    Num4,
    Num5,
    Num6,

    Max,
}

public enum Difficulty
{
    Easy,
    Normal,
    Hard,

    Max,
}

public enum ExpBallType
{
    /// <summary>
    /// These indices 0 to 3 line up with ItemId 3002 to 3005, so adding 3002 gives the matching
    /// ItemId, for example ExpBallL (2) + 3002 = 3004.
    /// </summary>
    ExpBallS,
    ExpBallM,
    ExpBallL,
    ExpBallEx,

    Max,
}

public enum GameErrorCode
{
    /// <summary>
    /// Codes are grouped by their leading digits, one block per feature, with steps of 10 inside a
    /// block; a new code fits by taking a free value in its block, while changing an existing value
    /// changes what any stored or logged number means.
    /// </summary>
    None = 0,

    SoundManagerLoadFailed = 15000,
    
    AssetBundleWWWDownloadFailed      = 16000,
    AssetBundleAssetNotFound          = 16010,
    AssetBundleAssetBundleLoadFailed  = 16020,
    AssetBundleLoadAssetFailed        = 16030,
    AssetBundleInvalidLoadMode        = 16100,

    NetworkManager_Busy               = 17010,
    NetworkManager_Callback           = 17020,

    Message_Unknown                   = 18000,
    Message_Callback_Finish           = 18010,
    Message_Callback_Send             = 18011,
    Message_Callback_Clear            = 18012,
    Message_Callback_Dialog           = 18013,
    Message_NoSuccess                 = 18014,

    LoginMessageFailed                = 100000,
    LoginGetUserItemsFailed           = 100010,
    LoginGetUserMusicsFailed          = 100020,
    LoginGetUserYoukaisFailed         = 100030,
    LoginGetUserMedalFailed           = 100040,
    LoginGetUserUnitFailed            = 100050,
    LoginGetUserAreasStagesFailed     = 100060,
    LoginGetUserMedalAlbumFailed      = 100070,
    SignUpMessageFailed               = 100100,
    GetServerInfoFailed               = 100200,
    GetMasterDataFailed               = 100300,
    GetAccountDataFailed              = 100400,
    GetAccountCreateUserFailed        = 100410,
    SelectAccountDataFailed           = 100420,
    EntryTerminalAccountFailed        = 100500,
    CheckTerminalAccountFailed        = 100510,

    LiveBeginFailed                   = 110000,
    LiveSaveResultFailed              = 110010,

    FriendBlockFollowerFailed         = 120000,
    FriendFollowFailed                = 120010,
    FriendUnfollowFailed              = 120020,
    FriendGetListFailed               = 120030,
    FriendSearchFailed                = 120040,

    PresentBoxGetListFailed           = 130000,
    PresentBoxGetHistoryFailed        = 130010,
    PresentBoxReceiveFailed           = 130020,

    UserDataSaveFailed                = 140000,
    UserItemSaveFailed                = 140010,
    UserMusicSaveFailed               = 140020,
    UserYoukaiSaveFailed              = 140030,
    UserMedalSaveFailed               = 140040,
    UserUnitSaveFailed                = 140050,
    UserAreaSaveFailed                = 140060,
    UserStageSaveFailed               = 140070,

    MessageFailureGetShopItems        = 150000,
    MessageFailurePurchaseShopItem    = 150010,
    RecoverHitodamaFailed             = 160000,
    GetHitodamaShopItemsFailed        = 160010,
    PurchasePremiumItemFailed         = 160020,
    GetPremiumItemsFailed             = 160030,

    ReinforceYoukaiApiFailed          = 180000,
    PromoteYoukaiApiFailed            = 180010,
    PredictionYoukaiApiFailed         = 180020,

    GetUserMissionApiFailed           = 190000,
    ReceiveMissionRewardApiFailed     = 190010,
	ScenarioFinishReadingApiFailed	  = 200000,
}

internal enum GameRegion
{
    /// <summary>
    /// Non (0) is the unset default; ja and en are the keys that Server's HostName attributes take.
    /// </summary>
    Non = 0,

    ja,
    en,

    LimitValue, // 国籍別定義の上限
}

public enum GameSceneName
{
    /// <summary>
    /// Title starts at 0 and LastBoss is 25, which makes Max 26; inserting a scene before Max
    /// renumbers every later scene.
    /// </summary>
    None = -1,      // 未設定

    Title = 0,
    Home,
    StageSelect,
    AreaSelect,
    MusicSelect,
    MusicCollection,
    UnitSelect,
    ArtistYoukaiSelect,
    ArtistYoukaiCatalog,
    MedalYoukaiCatalog,
    LiveRhythm,
    LiveBattle,
    LiveResult,
    Mission,
    Option,
    Timing,
    MusicShop,
    TestMenu,
    ModelViewerApk,
    ScriptViewer,
    MusicImpactViewer,
    Menu,
    GpShop,
    Shop,
    UnitFormation,
    LastBoss,

    Max,
}

public enum HonorificContent
{
    None = 0,

    Ser,
    Boy,
    Girl,

    Max,
}

public enum HtmlCategory
{
    None = 0,

    Directoy,       // ディレクトリ指定
    FileName,       // ファイル名指定

    Max,
}

public enum InstrumentCategory
{
    /// <summary>
    /// Gt is 1 and Ba is 7, so an array sized by Max (8) keeps index 0 for None.
    /// </summary>
    None = 0,

    Gt,
    Ds,
    Key,
    Sax,
    DJ,
    Acc,
    Ba,

    Max,
}

public enum InstrumentType
{
    First = 0,

    Second,
    Third,
    Fourth,

    Max,
}

public enum ItemCategory
{
    /// <summary>
    /// Values are set explicitly from 1, so Max becomes 7 and 0 is not a category.
    /// </summary>
    System      = 1,      // 1:システム
    Consumable  = 2,      // 2:消耗
    Youkai      = 3,      // 3:妖怪
    YoukaiMedal = 4,      // 4:妖怪メダル
    Music       = 5,      // 5:楽曲
    MusicScore  = 6,      // 6:楽曲チャート

    Max,
}

public enum ItemFunction
{
    /// <summary>
    /// The thousands digit of the related ItemId entries equals these values: Exp 3 with 3002 to
    /// 3005, RhythmSkill 4 with 4001, and AppealLevel 5 with 5001.
    /// </summary>
    Hitodama       = 1, // 1:ヒトダマ
    Evolution      = 2, // 2:進化素材
    Exp            = 3, // 3:経験値
    RhythmSkill    = 4, // 4:リズムスキルレベルアップ
	AppealLevel    = 5, // 5:アピールレベルアップ

    Max,
}

public enum ItemId
{
    /// <summary>
    /// Values are sparse, so Max (5002, one above AppealSkillUp) is an upper bound and not a count;
    /// iterating from 0 to Max hits mostly undefined values.
    /// </summary>
    GP           = 3,
    ExpBallS     = 3002,
    ExpBallM     = 3003,
    ExpBallL     = 3004,
    ExpBallEX    = 3005,
    RhythmSkillUp = 4001,
    AppealSkillUp = 5001,

    Max          = 5002,
}

public enum L5iDAPIErrorCode
{
    /// <summary>
    /// Codes are not declared in numeric order, and positive values sit beside the negative
    /// ErrorOccurred and TimeOut; with no Max, compare by member rather than by range.
    /// </summary>
    DatebaseError			            = 1005,
    MissingRequredParameters	        = 2003,
    UnknownAPKey				        = 4007,
    DisabledAPKey				        = 3001,
    InvalidPaymentID			        = 3007,
    InvalidProductTypeCD		        = 3010,
    UnknownUDKey				        = 4009,
    DisabledUDKey				        = 4017,
    UnknownGDKey				        = 4018,

    ErrorOccurred				        = -1000,
    TimeOut					            = -1001
}

public enum Level5IDStatus
{
    /// <summary>
    /// Statuses run from 1 to 19 in tiers of three, ascending by value, and Max (20) is one past
    /// VIP3.
    /// </summary>
    Economy     = 1,
    Silver1     = 2,
    Silver2     = 3,
    Silver3     = 4,
    Gold1       = 5,
    Gold2       = 6,
    Gold3       = 7,
    Platinum1   = 8,
    Platinum2   = 9,
    Platinum3   = 10,
    Black1      = 11,
    Black2      = 12,
    Black3      = 13,
    Diamond1    = 14,
    Diamond2    = 15,
    Diamond3    = 16,
    VIP1        = 17,
    VIP2        = 18,
    VIP3        = 19,

    Max         = 20,
}

public enum MenuCategory
{
    Unit = 0,
    ArtistYoukaiCatalog,
    Misson,
    ItemCollection,
    MusicCollection,
    GpShop,
    MedalCollection,
    Option,
    Home,

    Max,
}

internal enum MessageErrorType
{
	/// <summary>
	/// Non is 0 here, whereas MessageResultCode.Non is 10001, so the two are not interchangeable.
	/// </summary>
	Non = 0,

	Connect,            // 接続失敗
	Etc,                // メッセージサイズなど
	Maintenance,        // メンテナンス
	Session,            // セッションタイムアウト
	Kind,               // メッセージチャック毎のエラー
}

internal enum MessageResultCode
{
	/// <summary>
	/// Codes below StartDefine (10000) come first and codes from 10001 up follow it, so a
	/// comparison against StartDefine separates the two groups.
	/// </summary>
	Success = 0,
	UNKNOWN_ERROR = 1,
	INVALID_CONFIGURATION = 2,
	INVALID_ARGUMENT = 3,
	DATABASE_ERROR = 4,

    /// <summary>
    /// Shares the value 4 with DATABASE_ERROR, so the two compare equal and a switch can contain
    /// only one of them.
    /// </summary>
    INVALID_ENVIRONMENT = 4,

    INVALID_JSON = 101,
    SESSION_ERROR = 102,
    INVALID_REQUEST_HASH = 103,

	/// <summary>
	/// Declared after 103 but numerically lower, so member order here does not follow value order.
	/// </summary>
	MAINTENANCE_ALL = 91,
	MAINTENANCE_ALL_EMERGENCY = 92,

	INVALID_MASTERDATA = 104,
	UNSUPPORTED_LANGUAGE = 105,

	UPDATE_CLIENT_VERSION = 106,

	USER_NOT_FOUND = 201,
	USER_ALREADY_EXISTS = 202,
	WRONG_UUID = 203,
	USER_BANNED = 204,
	INCLUDE_NG_WORD = 211,
	CANNOT_FIND_TRANSACTION = 230,
	RESOLVED_TRANSACTION = 231,
	SHORTAGE_HITODAMA = 301,
	CANNOT_SELECT_STAGE = 322,
	ARTIST_YOUKAI_RECIPE_NOT_MATCH = 609,
	ARTIST_YOUKAI_DELETED_YOUKAI = 610,
	ARTIST_YOUKAI_NOT_LEVEL_MAX = 611,
	SEARCH_BY_SELF_IDENTIFICATION_KEY = 1101,
	INVALID_FRIEND_STATE = 1103,
	FOLLOER_LIMIT_OVER = 1106,
	FRIEND_ALREADY_REQUEST = 2001,
	FRIEND_ALREADY_FRIEND = 2002,
	FRIEND_CODE_NONE = 2004,
	FRIEND_CODE_NOT_FOUND = 2005,
	FRIEND_UPPER_LIMIT = 2006,
	FRIEND_UPPER_LIMIT_OPPONENT = 2007,
	FRIEND_REQUEST_ALREADY_FRIEND = 2008,
	FRIEND_REQUEST_ID_NONE = 2009,
	FRIEND_NOT_ACCESS_RIGHT = 2012,

    StartDefine = 10000,

    /// <summary>
    /// Non is 10001, not 0, so an unset field defaults to Success instead.
    /// </summary>
    Non = 10001,
    DebugForceError = 10100,    // デバッグ用
    NothingHtml = 11000,
    WrongJson = 11010,
    NothingResultCode = 11100,
    UndefinedResultCode = 11101,
    NothingServerTime = 11110,
    FailureApiResponse = 11200, // API成功だったが、API内でエラー

    // システム異常値
    ServerTimeOverGapError = 12000,

    // その他
    NetworkManagerError = 19999,

	// 500 Internal Server Error
	InternalServerError = 20500,
}

public enum MissionCategory
{
    LiveRhythm = 1,     // リズムゲーム(楽曲単体)
    LiveBattle,         // バトルゲーム(楽曲単体)
    ArtistYoukai,       // 幻想録取得数
    Other,              // その他

    Max,
}

public enum MissionState
{
    /// <summary>
    /// Progress starts at 1, so a zero-valued field names no state, and Max is 4.
    /// </summary>
    Progress = 1,       // 進行中（（未達成）
    Complete,           // 達成
    Received,           // 受け取り

    Max,
}

public enum MusicAchieveRank
{
    None = 0,

    /// <summary>
    /// F is 1 and S is 5, so ranks compare numerically from F up to S.
    /// </summary>
    F,
    C,
    B,
    A,
    S,

    Max,
}

public enum MusicCategory
{
    InitOpen = 1,       // 初期解放
    MusicAchieve,       // 楽曲実績で解放
    GpShop,             // gpガチャで抽選
    RealMoney,          // 課金で抽選
    Mission,            // 楽曲ミッションまたはイベントで解放
    TimingAjd,          // タイミング調整用楽曲
    BossOnly,           // ボス討伐の為だけの楽曲

    Max,
}

public enum PossessionState
{
    /// <summary>
    /// Close is 0, the value an unset field holds, and this enum has no Max.
    /// </summary>
    Close = 0,

    New, // NEWを表示
    NotNew, // NEWを表示しない
}

public enum RecommendInst
{
    First = 0,

    Second,
    Third,

    Max,
}

public enum ScoreResultType
{
    /// <summary>
    /// TotalNote (4) follows the four judgements, so an array sized by Max (5) has one slot per
    /// judgement plus one for the total.
    /// </summary>
    Perfection = 0,
    Good,
    OK,
    Miss,

    TotalNote,

    Max,
}

internal enum Server
{
    /// <summary>
    /// Non (-1) lies outside the range from 0 to LimitValue (7) that the attributed members occupy.
    /// </summary>
    Non = -1,
    /// <summary>
    /// Each member pairs a Name string with one HostName per GameRegion and an IsKey flag, and
    /// every member here passes IsKey(false).
    /// </summary>
    [Name("development"), HostName(GameRegion.ja, "dev.game-server.example"), HostName(GameRegion.en, "未定"), IsKey(false)]
    Development = 0,

    [Name("staging"), HostName(GameRegion.ja, "stg.game-server.example"), HostName(GameRegion.en, "未定"), IsKey(false)]
    Staging,

	[Name("development2"), HostName(GameRegion.ja, "dev2.game-server.example"), HostName(GameRegion.en, "未定"), IsKey(false)]
    Development2,

	[Name("staging2"), HostName(GameRegion.ja, "stg2.game-server.example"), HostName(GameRegion.en, "未定"), IsKey(false)]
    Staging2,

    /// <summary>
    /// Qa, Review and Release pass the same ja host as Staging, so they differ only in Name.
    /// </summary>
    [Name("qa"), HostName(GameRegion.ja, "stg.game-server.example"), HostName(GameRegion.en, "未定"), IsKey(false)]
    Qa,

    [Name("review"), HostName(GameRegion.ja, "stg.game-server.example"), HostName(GameRegion.en, "未定"), IsKey(false)]
    Review,

    [Name("release"), HostName(GameRegion.ja, "stg.game-server.example"), HostName(GameRegion.en, "未定"), IsKey(false)]
    Release,

    LimitValue,
}

public enum ShopState
{
    NotPurchased = 0,   // 未購入
    Purchased,          // 購入済み
    Downloaded,         // ダウンロード済み

    Max,
}

public enum SpriteTextCategory
{
    None = 0,

    White,
    Blue,
    Exp,
    Score,
    Shop,
    YMoney,
    Rowdy,
    Page,
    LiveResultScore,

    Max,
}

public enum StageIconCategory
{
    Normal = 1,
    Boss,
    Secret,
    Start,
    Next,
    Back,

    Max,
}

public enum TapType
{
    Normal = 0,
    Flick,
    Many,
    Long,
    Same,

    /// <summary>
    /// SameNormal has the same value as Same (4), so the simultaneous types mirror the first four
    /// at an offset of 4; for example SameNormal (4) + Long (3) = SameLong (7).
    /// </summary>
    SameNormal = Same,
    SameFlick,
    SameMany,
    SameLong,

    Max
}

public enum TutorialID
{
    /// <summary>
    /// Values 8 and 9 are unassigned, so Max (24) is an upper bound rather than a count.
    /// </summary>
    Init = 1,
    RythmHome,
    PlayRhythm,
    LiveHome,
    SelectLiveBattle,
    PlayLiveBattle,
    TutorialEnd,

    LiveRhythm = 10,
    LiveBattle = 11,

    /// <summary>
    /// This group runs from 12 to 20, and OneTimeItemCatalog is set explicitly to 21, the value it
    /// would take anyway.
    /// </summary>
    Mitsumatanozuchi = 12,
    Daikokaisencho,
    Yamelinjasensei,
    Mosomonmon,
    Kabukiroid,
    Galactalian,
    Prisonbreaker,
    Gogogogodfather,
    Kusoyumemigachino,

    OneTimeItemCatalog = 21,
    OneTimeUnitFormation,

    FirstPlayRhythmWinHome,

    Max
}

internal enum UserMusicDataStatus
{
    /// <summary>
    /// No member has the value 0, so an unset field holds a value that matches none of these names.
    /// </summary>
    Release = 1,                // 1:開放
    UnqualifiedForAchieve,      // 2:楽曲実績条件未達成
    NotPurchasedForGp,          // 3:GP購入条件未達
    NotPurchasedForMoney,       // 4:課金購入条件未達
    UnqualifiedForMission,      // 5:楽曲ミッション条件未達成
    WaitDownload,               // 6:ダウンロード待ち
}

internal enum UserMusicSaveDataValue
{
    Status = 0,
    ReleaseIndex = 1,
}

public enum YesNoStatus
{
    None = 0,   // 不確定
    Yes,        // はい
    No,         // いいえ
}

public enum YoukaiAttribute
{
    /// <summary>
    /// None is -1, not 0, so an unset field (0) is neither None nor any attribute, and validation
    /// has to reject both.
    /// </summary>
    None = -1,
    Lovery = 1,
    Cool = 2,
    Wild = 3,

    Max = 4,
}

public enum YoukaiSize
{
    TypeS = 1,
    TypeM = 2,
    TypeL = 3,
    TypeLL = 4,

    Max = 5,
}

public enum MedalRank
{
    E = 1,
    D,
    C,
    B,
    A,
    S,

    Max
}

public enum MedalYoukaiTribe
{
    None = 0,

    Isamashi = 1,   // イサマシイ
    Fushigi,        // フシギ
    Goketsu,        // ゴゥケツ
    Pirichi,        // ピリチ
    Pokapoka,       // ポカポカ
    Usurakage,      // ウスラカゲ
    Bukimi,         // ブキミ
    Nyororon,       // ニョロロン
    Boss,           // ボス

    Max,
}

public enum MedalSlot
{
    /// <summary>
    /// Num2 starts at 2 so that each member's value equals its number, Num5 being 5 and Max 6.
    /// </summary>
    Num2 = 2,
    Num3,
    Num4,
    Num5,

    Max
}

public enum MedalFrameType
{
    /// <summary>
    /// Silver starts at 1, so Dream is 7 and Max is 8.
    /// </summary>
    Silver = 1,
    Classic,
    Zu,
    Boss,
    Meriken,
    Legend,
    Dream,

    Max,
}
#pragma warning restore
