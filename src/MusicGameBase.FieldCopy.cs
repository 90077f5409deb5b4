/*
 * Declares the shared state and tuning values of MusicGameBase: resource path roots, prefab and
 * sprite names, enums for stages and battle-mode states, judge timing windows, gauge tuning values
 * and camera move presets. No method appears here, so every field simply starts at the value
 * shown. Many arrays hold five slots, the value of ArtistCharaMax. Some lists are kept
 * index-parallel by length, such as BossModelIdList with BossDamageScoreAdjustPosYList and
 * BossObjectPath with BossObjects. Row n of AppealWazaOnTable has exactly n of its five entries
 * true; for example, row 3 enables slots 0, 2 and 4.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;  

using FullSerializer;
public abstract partial class MusicGameBase : UseSceneBase {

	// オリジナル関連
	protected const string EffectPathRoot = "3D/Effect/Prefabs/" ;
	/// <summary>
	/// Every path root ends in a slash, so a file or prefab name can be appended directly to form a
	/// full resource path.
	/// </summary>
	protected const string CameraPathRoot = "Csv/Camera/" ;
	protected const string CameraCoefficientPathRoot = "Prefabs/Camera/" ;
	protected const string HitEffectPathRoot = "3D/Effect/AttackMode/HitEffect/" ;
	protected const string StatusEffectPathRoot = "3D/Effect/AttackMode/StatusEffect/" ;

	// SEキューネーム
	protected const string SeCueNameFavoriteArtistYoukai = "external_InGame_SE_MEM_123" ;
	// ステージ
	public enum StageIndex {
		/// <summary>
		/// Live is pinned to 0 and the rest count up from it. Max comes after the two real stages,
		/// so its value, 2, equals their count.
		/// </summary>
		Live = 0 , 
		AttackMode , 
		Max , 
	}
	// 難易度
	protected Difficulty CurrentDifficulty = Difficulty.Hard ;
	// ヘッダー情報
	protected CsvPlayWaveHeader CsvWaveHeader ;

	// トランザクションID
	protected string TransactionID = string.Empty ;
	// Shared情報
	protected O_WaveMusic Music ;
	// クリア進捗状況
	public enum CLEAR_SCHEDULE
	{
		/// <summary>
		/// The explicit values rise with progress, NONE 0, WATCH 1, PLAYED 2, so a comparison such
		/// as &gt;= WATCH is true for both later states.
		/// </summary>
		NONE = 0,
		WATCH = 1, //「鑑賞したことがある=プレー不要な演出を見たことがある」
		PLAYED = 2 //「プレーしたことがある」
	}
	/// <summary>
	/// An enum field defaults to 0, so this starts at NONE until code assigns it.
	/// </summary>
	protected CLEAR_SCHEDULE CurrentClisc;

	// ボタンのリングのイメージ定義
	protected Image[] ImageTapBases = new Image[95] ;
	/// <summary>
	/// Sized by WazaMax. ImageTapBases above has a fixed 95 slots, so any index outside 0 to 94
	/// throws IndexOutOfRangeException.
	/// </summary>
	protected Image[] ImageTapButtonWazas= new Image[WazaMax] ;

	/// <summary>
	/// Sized by FlickTapBaseCount, the same length as FlickEventWork, so one flick slot index fits
	/// both arrays.
	/// </summary>
	protected Image[] ImageFlickCircles = new Image[FlickTapBaseCount] ;

	protected Image[] ImageButtonMsgs = new Image[3] ;

	// 演出定義
	public enum Verifaction {
		/// <summary>
		/// Max follows the two real entries, so its value, 2, is their count.
		/// </summary>
		Artist_Appeal ,

		Boss_Appeal ,

		Max , 
	}

	// ボタン、ボスオムライスの親指定
	enum TapButton {
		TapButton = 0 , 
		TapButton2 , 
	}


	// バトルモードの各状態
	public enum AttackModeStateType {
		/// <summary>
		/// The members take the implicit values 0 to 6 in the order listed, and LiveAttackMode is
		/// 0.
		/// </summary>
		LiveAttackMode , 
		CountDown , 
		Ready , 
		AppealWazaMission , 
		WazaMission , 
		MissionClear , 
		WazaAction , 
	}
	/// <summary>
	/// This field has no access modifier, so it is private to MusicGameBase. It starts in
	/// LiveAttackMode.
	/// </summary>
	AttackModeStateType AttackModeState = AttackModeStateType.LiveAttackMode;

	// バトルモードの変数
	public AttackModeController[] AttackModeControllerList = new AttackModeController[5] ;
    /// <summary>
    /// Five entries, the same length as AttackModeControllerList and IsWeakAttacks. Every vector
    /// starts at (0,0).
    /// </summary>
    public Vector2[] CharaPanelPosList= new Vector2[5] ;
	/// <summary>
	/// All five flags start false, the bool default.
	/// </summary>
	public bool[] IsWeakAttacks = new bool[5];

    /// <summary>
    /// 動かすサモンの番号
    /// </summary>
    protected int DebugMoveCharaNumber = 2;
	protected string[] DebugSelectCharaNames= new string[5];
    /// <summary>
    /// カメラの移動の値
    /// </summary>
	protected float[] DebugCameraMoveValues = {0.01f,0.1f,1} ;
	/// <summary>
	/// Ten animator slots, twice the five used by most per-character arrays here. Each slot starts
	/// null.
	/// </summary>
	protected Animator[] UnitAnime = new Animator[10] ;

	/// <summary>
	/// -1 is not a valid array index, so SelectChara and SelectWhellNumber both start with no slot
	/// selected.
	/// </summary>
	protected int SelectChara = -1;
	protected int SelectWhellNumber = -1;

	// スコア
	protected int[] ScoreCounts= new int[4] ;

	/// <summary>
	/// HitPoint starts at 100, and each of the three AudiencePoint entries also starts at 100.
	/// </summary>
	protected float HitPoint = 100f ;
	protected float[] AudiencePoint = {100f,100f,100f} ;

	protected bool[] IsFirstClearPoints = new bool[3] ;

	// 召喚ゲージ付加変数
	const float AppealGaugePointAdjustA = 10f ;
	const float AppealGaugePointAdjustB = 3f ;
	/// <summary>
	/// Four gauges (YoukiGaugeCountMax) of 25 each give 4 × 25 = 100, the starting value of
	/// YoukiGaugeMax.
	/// </summary>
	const float AppealGaugeCapacityOne = 25f ;	// 空ゲージ1本の容量
	const int YoukiGaugeCountMax = 4 ;	// 召喚ゲージ本数の最大値
	const int ArtistYoukaiModelIdOrochi = 17 ;	// ピューつーのモデルID
	const float AppealGaugeOrochiAdjust = 1.4f ;

	/// <summary>
	/// Starts at -1, below any combo count of zero or more.
	/// </summary>
	protected int ComboCountPrev = -1 ;
	/// <summary>
	/// Starts true and stays true until code sets it false.
	/// </summary>
	protected bool ComboFull = true ;

	/// <summary>
	/// Both camera timers are private floats, starting at 3000 and 4500.
	/// </summary>
	private float CameraCounter = 3000f ;
	private float CameraAction = 4500f ;

	private Vector3[] CameraPosFix = new Vector3[5] ;

	/// <summary>
	/// The coefficient lists start empty rather than null, so entries can be added at once. Their
	/// names are matched by CameraCoeffienceName and AudienceCoeffienceName below.
	/// </summary>
	protected List<CameraPosCoefficient> CoefficientList = new List<CameraPosCoefficient>() ;
	protected List<CameraPosCoefficient> AudienceCoefficientList = new List<CameraPosCoefficient>() ;

	protected List<MusicGameDefine.CameraData> AudienceCameraTransform = new List<MusicGameDefine.CameraData>() ;
	protected List<MusicGameDefine.CameraData> ncamTransform = new List<MusicGameDefine.CameraData>() ;

	/// <summary>
	/// Each array in this block has five slots, and every element starts null or zero until the
	/// slot is filled.
	/// </summary>
	protected GameObject[] YoukaiList = new GameObject[5] ;
	protected GameObject[] InstrumentList = new GameObject[5] ;
	protected Animator[] YoukaiAnimList = new Animator[5] ;
	protected Animator[] InstrumentAnimList = new Animator[5] ;
	protected GameObject[] AppealStage = new GameObject[5] ;
	protected Vector3[] AppealPosFix = new Vector3[5] ;
	protected int[] CharaSizeFix = new int[5] ;
	protected GameObject[] AppealChara = new GameObject[5] ;
	protected GameObject[] AppealGakki = new GameObject[5] ;
	/// <summary>
	/// Created eagerly, so it is not null before first use.
	/// </summary>
	protected AppealWazaInfo CurrentAppealWazaInfo = new AppealWazaInfo() ;
	protected int IntensivelineIndex = 1 ;
	protected int IntensivelineAttackModeIndex = 1 ;
	protected float AudienceResultTime = 1.5f ;
	protected float AudienceClearTime = 3f ;
	protected float AudienceClimaxTime = 3f ;
	protected int AudienceHeart = 3 ;
	/// <summary>
	/// The angle fix turns -180 degrees about Y, a half turn.
	/// </summary>
	protected Vector3 PlayStartCharaPosFix = new Vector3(0,0,-4) ;
	protected Vector3 PlayStartCharaAngleFix = new Vector3(0,-180,0) ;
	protected Vector3 ResultCharaPosFix = new Vector3(0,100,0) ;
	protected float SmokeDeleteTime = 0.4f ;
	protected float AudienceCharaDisableTime = 3f ;
	protected float AudienceCharaEnableTime = 2.3f ;
	/// <summary>
	/// The medal, drop and achieve item lists start empty rather than null.
	/// </summary>
	protected List<MedalItem> MedalItems = new List<MedalItem>() ;
	protected List<UserDropItem> DropItems = new List<UserDropItem>() ;
	protected List<UserDropItem> AchieveItems = new List<UserDropItem>() ;
	protected float DispSmokeEffectTime = 0.48f ;
	protected List<MusicGameDefine.GameCharaData> chara_data = new List<MusicGameDefine.GameCharaData>() ;
	/// <summary>
	/// Holds the same text as the const EffectPathRoot, but as an instance field it can be
	/// reassigned, which the const cannot.
	/// </summary>
	protected string EFFECT_FOLDER_PATH = "3D/Effect/Prefabs/" ;
	protected List<MusicGameDefine.EffectWatch> effectwatch = new List<MusicGameDefine.EffectWatch>() ;
	protected string Kemuri2PrefabName = "kemuri2_hi" ;
	/// <summary>
	/// Initialized from StartWaitTimeInit.
	/// </summary>
	protected float StartWaitTime = StartWaitTimeInit ;
	protected float MessageStartTime = 0.8f ;
	protected float PlayEndWaitTime = 3.1f ;
	/// <summary>
	/// Each half value is stored rather than computed: 794 / 2 = 397 and 529 / 2 = 264.5. Changing
	/// a base without its half leaves the pair out of step.
	/// </summary>
	protected float ScreenWidthBase = 794f ;
	protected float ScreenWidthBaseHalf = 397f ;
	protected float ScreenHeightBase = 529f ;
	protected float ScreenHeightBaseHalf = 264.5f ;
	protected float UiWidthBase = 1020f ;
	protected float UiHeightBase = 685f ;
	/// <summary>
	/// These multipliers and adjusts start at 1, so they change nothing until assigned.
	/// </summary>
	protected float MuleWidth = 1f ;
	protected float MuleHeight = 1f ;
	protected float ScreenPosYAdjust = 1f ;
	protected float TapButtonAdjustPosY = 1f ;
	protected float TutorialPanelAdjustScale = 1f ;
	protected float CameraAdjustFov = 1f ;
	protected float TapButtonAdjustPosYAdjust = 0.1f ;
	protected float CameraAdjustFovAdjust = 0.15f ;
	/// <summary>
	/// The tap-up flick distance, 40, is smaller than the general flick distance, 50.
	/// </summary>
	protected float JudgeFlickDistance = 50f ;
	protected float JudgeFlickDistanceTapUp = 40f ;
	protected Button[] VerifyButtons = new Button[3] ;
	protected Text[] VerifyTexts = new Text[3] ;
	protected Text[] DebugWindowTexts = new Text[3] ;
	protected float TimeScale = 1f ;
	protected float[] BossWarningPlayPanelStatusValues = new float[3] ;
	/// <summary>
	/// Three rising values: 1.2, 1.5, 3.
	/// </summary>
	protected float[] PanelAdjustBossFavoriteValues = {1.2f,1.5f,3f} ;
	/// <summary>
	/// -1 is the no-index value, the same convention as SelectChara.
	/// </summary>
	protected int ArrayYoukaiIndexNone = -1 ;
	protected float AppealParameterHpDamageAdjust = 0.1f ;
	protected float AppealParameterHpUpAdjust = 2f ;
	protected float AppealParameterStatusUpAdjust = 1f ;
	/// <summary>
	/// PanelCheckThird, 1.5, is three times PanelCheckSecond, 0.5.
	/// </summary>
	protected float PanelCheckThird = 1.5f ;
	protected float PanelCheckSecond = 0.5f ;
	/// <summary>
	/// Nine model IDs. BossDamageScoreAdjustPosYList also has nine entries, so an index into this
	/// list fits that one only while both keep the same length and order.
	/// </summary>
	protected List<int> BossModelIdList = new List<int>
	{
		ModelIdMitsumatanozuchi,
		ModelIdDaikokaisencho,
		ModelIdYamelinjasensei,
		ModelIdMosomonmon,
		ModelIdKabukiroid,
		ModelIdGalactalian,
		ModelIdPrisonbreaker,
		ModelIdGogogogodfather,
		ModelIdKusoyumemigachino,
	} ;
	/// <summary>
	/// Five X values 1.4 apart and centred on 0. Combined with the three Y values 1.1 apart on the
	/// next line, they give a grid of 5 × 3 = 15 positions.
	/// </summary>
	protected float[] ObjPosXs = {-2.8f,-1.4f,0f,1.4f,2.8f} ;
	protected float[] ObjPosYs = {1.6f,0.5f,-0.6f} ;
	/// <summary>
	/// Eight paths for the eight BossObjects slots. Entries 1 and 2 hold the same Food path.
	/// </summary>
	protected string[] BossObjectPath = 
	{
		"Prefabs/AttackMode/Object/Barrel/Barrel",
		"Prefabs/AttackMode/Object/Food/Food",
		"Prefabs/AttackMode/Object/Food/Food",
		"Prefabs/AttackMode/Object/Food/RecoveryYG",
		"Prefabs/AttackMode/Object/Junk/Junk",
		"Prefabs/AttackMode/Object/Dynamite/Dynamite",
		"Prefabs/AttackMode/Object/DynamiteCross/DynamiteCross",
		"Prefabs/AttackMode/Object/Pyramid/Pyramid",
	} ;
	protected GameObject[] BossObjects = new GameObject[8] ;
	protected float MosomonmonHpUpArtist = 5f ;
	protected float PrisonbreakerHpUpArtist = 5f ;
	/// <summary>
	/// 12.5 is half of AppealGaugeCapacityOne, 25.
	/// </summary>
	protected float PrisonbreakerYoukiGaugeUpArtist = 12.5f ;
	protected float MosomonmonHpUpBoss = 10f ;
	protected float YamelinjasenseiObjAttack = 1.2f ;
	protected float KabukiroidObjAttack = 1.2f ;
	protected float PrisonbreakerObjAttack = 1.5f ;
	protected float KusoyumemigachinoObjAttack = 2f ;
	/// <summary>
	/// Stays -1 until a boss model ID is assigned.
	/// </summary>
	protected int BossModelId = -1 ;
	/// <summary>
	/// Four plays with 0.7 between them cover three intervals, 3 × 0.7 = 2.1, from the first start
	/// to the last.
	/// </summary>
	protected int AlertStartSePlayCnt = 4 ;
	protected float AlertStartSeIntervalTime = 0.7f ;
	/// <summary>
	/// The list starts empty, and the paired character number starts at -1.
	/// </summary>
	protected List<int> AppealChanceList = new List<int>() ;
	protected int AppealChanceCharaNum = -1 ;
	protected float AppealChanceDamageEffect = 1.5f ;
	protected int AreaChangeTime = 10000000 ;
	protected int AreaChangeSubTime = 3000 ;
	/// <summary>
	/// Both tables start as the identity 0 to 4, so slot i maps to i until a table is rewritten.
	/// </summary>
	protected int[] WarningPlayCharaTable = {0,1,2,3,4} ;
	protected int[] WarningPlayObjTable = {0,1,2,3,4} ;
	protected List<float> BossDamageScoreAdjustPosYList = new List<float>
	{
		-0.7f,
		-0.85f,
		-0.85f,
		-0.6f,
		-0.75f,
		-0.6f,
		-0.75f,
		-0.7f,
		-0.8f,
	} ;
	protected List<Vector2> AtkObjList = new List<Vector2>() ;
	protected List<BossObjectBase.FlickDirection> AtkObjDirections = new List<BossObjectBase.FlickDirection>() ;
	/// <summary>
	/// Four angles, 90 degrees apart.
	/// </summary>
	protected int[] AtkObjFrickAngles = {0,90,180,270} ;
	protected List<int> EmptyArrayList = new List<int>() ;
	protected float LineIndexFixValue = 2f ;
	protected int PatternFoodCountMax = 4 ;
	/// <summary>
	/// The eight values form four rising pairs, (1,2), (2,3), (3,4) and (4,5). Four is also
	/// PatternFoodCountMax.
	/// </summary>
	protected int[] PatternFoodMinMax = {1,2,2,3,3,4,4,5} ;
	protected int PrisonbreakerItemCountMax = 5 ;
	protected float BossHpUpMin = 5f ;
	protected float BossHpUpAddMax = 15f ;
	/// <summary>
	/// Spelled in full because the using of UnityEngine also brings in a Random type. The
	/// parameterless constructor does not use a fixed seed.
	/// </summary>
	protected System.Random SystemRandom = new System.Random() ;
	protected bool IsBossWarningPlayAttackSingle = true ;
	protected List<ScoreResult> BossScoreResults = new List<ScoreResult>() ;
	protected List<int> BosscharaNums = new List<int>() ;
	protected List<int> BossAlertAreaValues = new List<int>() ;
	protected float BossZeroWaitTime = 5.5f ;
	/// <summary>
	/// AtkButtonStates, AtkButtonCharaNums and AtkButtonTapEffectController are all sized by
	/// AtkMax, so one button index fits all three.
	/// </summary>
	protected AtkButtonState[] AtkButtonStates = new AtkButtonState[AtkMax] ;
	protected int[] AtkButtonCharaNums = new int[AtkMax] ;
	protected TapEffectController[] AtkButtonTapEffectController = new TapEffectController[AtkMax] ;
	protected string SkipPointerDownAnim = "PointerDown" ;
	protected float LongTapRadius = 180f ;
	/// <summary>
	/// JudgeTimingButtonAllFloat, 0.3, is this value divided by 1000.
	/// </summary>
	protected int JudgeTimingButtonAll = 300 ;
	protected int JudgeTimingAttakButton = 300 ;
	protected float JudgeTimingButtonAllFloat = 0.3f ;
	/// <summary>
	/// 400, wider than the 300 used by the other attack button windows.
	/// </summary>
	protected int JudgeTimingAttakObjButton = 400 ;
	protected int JudgeLongEnd = 300 ;
	protected int JudgeManyEnd = 300 ;
	/// <summary>
	/// -1 is the invalid-score value.
	/// </summary>
	protected int InvalidScore = -1 ;
	protected LongFlickTapEvent[] LongTapEventWork = new LongFlickTapEvent[LongTapBaseCount] ;
	protected LongFlickTapEvent[] FlickEventWork = new LongFlickTapEvent[FlickTapBaseCount] ;
	/// <summary>
	/// The three long-tap ratios fall from 0.4 to 0.2 to 0.1.
	/// </summary>
	protected float LongTapPerfectPercent = 0.4f ;
	protected float LongTapPerfectGreat = 0.2f ;
	protected float LongTapPerfectGood = 0.1f ;
	/// <summary>
	/// Sized by ManyTapMax, and each element starts at 0.
	/// </summary>
	protected int[] ManyTapInputs = new int[ManyTapMax] ;
	protected int ManyTapInputMax = 10 ;
	protected int JudgeFlickEnd = 300 ;
	protected int BossObjFlickEndBaseTime = 450 ;
	/// <summary>
	/// The start thresholds fall 290, 90, -110, -290. The end thresholds, 290, 110, -90, -290, are
	/// the start values negated and reversed.
	/// </summary>
	protected int JudgeTimeFlickStartGood = 290 ;
	protected int JudgeTimeFlickStartGreat = 90 ;
	protected int JudgeTimeFlickStartPerfect = -110 ;
	protected int JudgeTimeFlickStartGreat2 = -290 ;
	protected int JudgeTimeFlickEndGood = 290 ;
	protected int JudgeTimeFlickEndGreat = 110 ;
	protected int JudgeTimeFlickEndPerfect = -90 ;
	protected int JudgeTimeFlickEndGreat2 = -290 ;
	/// <summary>
	/// 60 degrees, less than the 90-degree spacing of AtkObjFrickAngles.
	/// </summary>
	protected int JudgeFlickAngle = 60 ;

	const string CameraCoeffienceName = "CameraPosCoefficient" ;
	const string AudienceCoeffienceName = "AudienceCameraPosCoefficient" ;

	/// <summary>
	/// Starts at None. CameraTypeMin on the next line is 1.
	/// </summary>
	protected AttackModeCameraNum CurrentAttackModeCameraNum = AttackModeCameraNum.None;
	protected const int CameraTypeMin = 1;

	/// <summary>
	/// This preset fills the first two vectors. Every other attack-mode preset here passes zero
	/// vectors for them.
	/// </summary>
	protected MoveCameraData MoveCameraDataAttackModeBefore = new MoveCameraData(new Vector3(0,5,10)  , new Vector3(16.8f,180,0)  , AttackModeCameraFov, new Vector3(0,5,4) , new Vector3(21,180,0) , 2.5f );
	/// <summary>
	/// The Far and Near presets each have an iPhoneX variant with its own position and angle.
	/// </summary>
	protected MoveCameraData MoveCameraDataAttackModeFar = new MoveCameraData(new Vector3(0,0,0)    , new Vector3(0,0,0) , AttackModeCameraFov , new Vector3(0,5.2f,8.9f) , new Vector3(23.6f,180,0) , 0.1f ) ;
	protected MoveCameraData MoveCameraDataAttackModeFariPhoneX = new MoveCameraData(new Vector3(0,0,0)    , new Vector3(0,0,0) , AttackModeCameraFov , new Vector3(0,4.5f,10.4f) , new Vector3(18,180,0) , 0.1f ) ;
	protected MoveCameraData MoveCameraDataAttackModeNear = new MoveCameraData(new Vector3(0,0,0)    , new Vector3(0,0,0) , AttackModeCameraFov , new Vector3(0,3.7f,6.3f) , new Vector3(16.8f,180,0) , 0.1f ) ;
	protected MoveCameraData MoveCameraDataAttackModeNeariPhoneX = new MoveCameraData(new Vector3(0,0,0)    , new Vector3(0,0,0) , AttackModeCameraFov , new Vector3(0,3.3f,8.3f) , new Vector3(13,180,0) , 0.1f ) ;
	// カメラ切り替え時間。
	const float AttackModeCameraChangeTime = 1.5f;
	// 召喚技演出後カメラをやり直す時間
	protected MoveCameraData MoveCameraDataAttackModeAfterAppealWazaAudience = new MoveCameraData(new Vector3(0,0,0)    , new Vector3(0,0,0) , AttackModeCameraFov , new Vector3(0,4.7f,3.95f) , new Vector3(23.62f,180,0) , 0.01f ) ;
	/// <summary>
	/// This Artist variant uses the same final argument, 0.01, as the Audience variant above it.
	/// </summary>
	protected MoveCameraData MoveCameraDataAttackModeAfterAppealWazaArtist = new MoveCameraData(new Vector3(0,0,0)    , new Vector3(0,0,0) , AttackModeCameraFov , new Vector3(0,3,8) , new Vector3(15,180,0) , 0.01f ) ;
	// ドラム切り替わり演出戻り
	protected MoveCameraData MoveCameraDataAttackModeAllZero = new MoveCameraData(new Vector3(0,0,0)    , new Vector3(0,0,0) , AttackModeCameraFov , new Vector3(0,4.1f,5.6f) , new Vector3(25,180,0) , 3f ) ;
	// ドラムに化けて攻撃して、白ゲージ削りきった時のカメラ演出
	protected MoveCameraData MoveCameraDataAttackModeAllZeroBoss0 = new MoveCameraData(new Vector3(0,0,0)    , new Vector3(0,0,0) , AttackModeCameraFov , new Vector3(0,4,1) , new Vector3(0,180,0) , 1.2f ) ;
	/// <summary>
	/// In this group, Boss06 and Boss07 carry identical arguments, as do Boss16 and Boss17. Editing
	/// one of a pair does not change the other.
	/// </summary>
	protected MoveCameraData MoveCameraDataAttackModeAllZeroBoss01 = new MoveCameraData(new Vector3(0,0,0)    , new Vector3(0,0,0) , AttackModeCameraFov , new Vector3(0,5.5f,0.3f) , new Vector3(30,180,0) , 1.2f ) ;
	protected MoveCameraData MoveCameraDataAttackModeAllZeroBoss02 = new MoveCameraData(new Vector3(0,0,0)    , new Vector3(0,0,0) , AttackModeCameraFov , new Vector3(0,4.5f,0.1f) , new Vector3(25,180,0) , 1.2f ) ;
	protected MoveCameraData MoveCameraDataAttackModeAllZeroBoss1 = new MoveCameraData(new Vector3(0,0,0)    , new Vector3(0,0,0) , AttackModeCameraFov , new Vector3(0,2,3.5f) , new Vector3(17,180,0) , 1.2f ) ;
	protected MoveCameraData MoveCameraDataAttackModeAllZeroBoss11 = new MoveCameraData(new Vector3(0,0,0)    , new Vector3(0,0,0) , AttackModeCameraFov , new Vector3(0,2.5f,1.5f) , new Vector3(10,180,0) , 0.8f ) ;
	protected MoveCameraData MoveCameraDataAttackModeAllZeroBoss12 = new MoveCameraData(new Vector3(0,0,0)    , new Vector3(0,0,0) , AttackModeCameraFov , new Vector3(0,2.8f,1.3f) , new Vector3(17,180,0) , 1f ) ;
	protected MoveCameraData MoveCameraDataAttackModeAllZeroBoss2 = new MoveCameraData(new Vector3(0,0,0)    , new Vector3(0,0,0) , AttackModeCameraFov , new Vector3(0,4.5f,11) , new Vector3(15,180,0) , 3f ) ;
	protected MoveCameraData MoveCameraDataAttackModeAllZeroBoss03 = new MoveCameraData(new Vector3(0,0,0)    , new Vector3(0,0,0) , AttackModeCameraFov , new Vector3(-1,4.75f,2) , new Vector3(22,170,10) , 1.2f ) ;
	protected MoveCameraData MoveCameraDataAttackModeAllZeroBoss13 = new MoveCameraData(new Vector3(0,0,0)    , new Vector3(0,0,0) , AttackModeCameraFov , new Vector3(-0.2f,4.6f,1.5f) , new Vector3(20,177,0) , 1.2f ) ;
	protected MoveCameraData MoveCameraDataAttackModeAllZeroBoss23 = new MoveCameraData(new Vector3(0,0,0)    , new Vector3(0,0,0) , AttackModeCameraFov , new Vector3(0,2.5f,1.7f) , new Vector3(17,180,0) , 1f ) ;
	protected MoveCameraData MoveCameraDataAttackModeAllZeroBoss04 = new MoveCameraData(new Vector3(0,0,0)    , new Vector3(0,0,0) , AttackModeCameraFov , new Vector3(-1,4.1f,0.9f) , new Vector3(18,170,10) , 1.2f ) ;
	protected MoveCameraData MoveCameraDataAttackModeAllZeroBoss14 = new MoveCameraData(new Vector3(0,0,0)    , new Vector3(0,0,0) , AttackModeCameraFov , new Vector3(-0.2f,4.8f,1.1f) , new Vector3(18.5f,178,0) , 1.2f ) ;
	protected MoveCameraData MoveCameraDataAttackModeAllZeroBoss24 = new MoveCameraData(new Vector3(0,0,0)    , new Vector3(0,0,0) , AttackModeCameraFov , new Vector3(0,2.5f,2.3f) , new Vector3(17,180,0) , 1.2f ) ;
	protected MoveCameraData MoveCameraDataAttackModeAllZeroBoss05 = new MoveCameraData(new Vector3(0,0,0)    , new Vector3(0,0,0) , AttackModeCameraFov , new Vector3(-1,5,0.9f) , new Vector3(17.5f,170,10) , 1.2f ) ;
	protected MoveCameraData MoveCameraDataAttackModeAllZeroBoss15 = new MoveCameraData(new Vector3(0,0,0)    , new Vector3(0,0,0) , AttackModeCameraFov , new Vector3(-0.2f,4.5f,1.1f) , new Vector3(19,178,0) , 1.2f ) ;
	protected MoveCameraData MoveCameraDataAttackModeAllZeroBoss25 = new MoveCameraData(new Vector3(0,0,0)    , new Vector3(0,0,0) , AttackModeCameraFov , new Vector3(0,2.5f,2) , new Vector3(17,180,0) , 1.2f ) ;
	protected MoveCameraData MoveCameraDataAttackModeAllZeroBoss06 = new MoveCameraData(new Vector3(0,0,0)    , new Vector3(0,0,0) , AttackModeCameraFov , new Vector3(-0.5f,3.3f,-2) , new Vector3(18,170,10) , 1.5f ) ;
	protected MoveCameraData MoveCameraDataAttackModeAllZeroBoss16 = new MoveCameraData(new Vector3(0,0,0)    , new Vector3(0,0,0) , AttackModeCameraFov , new Vector3(-0.1f,3.5f,-1.2f) , new Vector3(18.5f,178,0) , 1.5f ) ;
	protected MoveCameraData MoveCameraDataAttackModeAllZeroBoss26 = new MoveCameraData(new Vector3(0,0,0)    , new Vector3(0,0,0) , AttackModeCameraFov , new Vector3(0,2.5f,2.3f) , new Vector3(17,180,0) , 1.5f ) ;
	protected MoveCameraData MoveCameraDataAttackModeAllZeroBoss07 = new MoveCameraData(new Vector3(0,0,0)    , new Vector3(0,0,0) , AttackModeCameraFov , new Vector3(-0.5f,3.3f,-2) , new Vector3(18,170,10) , 1.5f ) ;
	protected MoveCameraData MoveCameraDataAttackModeAllZeroBoss17 = new MoveCameraData(new Vector3(0,0,0)    , new Vector3(0,0,0) , AttackModeCameraFov , new Vector3(-0.1f,3.5f,-1.2f) , new Vector3(18.5f,178,0) , 1.5f ) ;
	protected MoveCameraData MoveCameraDataAttackModeAllZeroBoss27 = new MoveCameraData(new Vector3(0,0,0)    , new Vector3(0,0,0) , AttackModeCameraFov , new Vector3(-0.2f,1.7f,1) , new Vector3(20,180,0) , 1.5f ) ;
	protected MoveCameraData MoveCameraDataAttackModeAllZeroBoss08 = new MoveCameraData(new Vector3(0,0,0)    , new Vector3(0,0,0) , AttackModeCameraFov , new Vector3(-1.3f,5.1f,-0.25f) , new Vector3(17.5f,170,10) , 1.5f ) ;
	protected MoveCameraData MoveCameraDataAttackModeAllZeroBoss18 = new MoveCameraData(new Vector3(0,0,0)    , new Vector3(0,0,0) , AttackModeCameraFov , new Vector3(-0.2f,4.5f,1.1f) , new Vector3(19,178,0) , 1.5f ) ;
	protected MoveCameraData MoveCameraDataAttackModeAllZeroBoss28 = new MoveCameraData(new Vector3(0,0,0)    , new Vector3(0,0,0) , AttackModeCameraFov , new Vector3(0.33f,3.2f,3.3f) , new Vector3(20,180,0) , 1.5f ) ;

	/// <summary>
	/// These two presets use PlayingCameraFov, while the attack-mode presets use
	/// AttackModeCameraFov.
	/// </summary>
	protected MoveCameraData MoveCameraDataBeforeAppeal_1 = new MoveCameraData(new Vector3(0,0,0)    , new Vector3(0,0,0) , PlayingCameraFov , new Vector3(0,2.5f,-5) , new Vector3(23,0,0) , 0.5f ) ;
	protected MoveCameraData MoveCameraDataBeforeAppeal_2 = new MoveCameraData(new Vector3(0,0,0)    , new Vector3(0,0,0) , PlayingCameraFov , new Vector3(0,0.4f,-1.7f) , new Vector3(0,0,0) , 1.5f ) ;

	protected Vector3 BeforeAppeal_2CameraAdjustMax = new Vector3 (0f, 0.2f, -0.5f) ;

	/// <summary>
	/// All three medal presets share NormalCameraFovAudience and GetMedalMoveCameraTime, and each
	/// fills the first two vectors.
	/// </summary>
	protected MoveCameraData MoveCameraDataGetMedalOutDoor = new MoveCameraData(new Vector3(0,3,7)    , new Vector3(16,180,0) , NormalCameraFovAudience , new Vector3(0,1.14f,4.5f) , new Vector3(3,180,0) , GetMedalMoveCameraTime ) ;
	protected MoveCameraData MoveCameraDataGetMedalInDoor = new MoveCameraData(new Vector3(0,3.5f,-5)    , new Vector3(17,0,0) , NormalCameraFovAudience , new Vector3(0,0.9f,-0.5f) , new Vector3(3,0,0) , GetMedalMoveCameraTime ) ;
	protected MoveCameraData MoveCameraDataGetMedalBoss = new MoveCameraData(new Vector3(0,0.9f,-4)    , new Vector3(0,0,0) , NormalCameraFovAudience , new Vector3(0,0.9f,-2) , new Vector3(0,0,0) , GetMedalMoveCameraTime ) ;

	protected Vector3 GetMedalCameraAdjustMax = new Vector3 (0f, 0.5f, -2.5f) ;
	protected float GetMedalSkipCameraTime = 0.2f ;

	/// <summary>
	/// A single-slot array.
	/// </summary>
	protected CameraMoveWork[] CameraMove = new CameraMoveWork[1] ;

	// 現在の譜面の配置情報を格納する配列
	protected MusicMode CurrentMusicMode = MusicMode.Normal ;

	/// <summary>
	/// Both score lists and CurrentButtonList start empty rather than null.
	/// </summary>
	protected List<MusicScore> MusicScoreList = new List<MusicScore>() ;
	protected List<MusicScore> MusicScoreListAtk = new List<MusicScore>() ;

	protected List<MusicScore> CurrentButtonList = new List<MusicScore>() ;

	// バトルモードの書き出したesvのデータ格納処理 
	// 表示開始の前判定時間(単位はms)
	protected int WarningPlayStartBeforeJudgeTime = 2000 ;
	// 表示終了の前判定時間(単位はms)
	protected int WarningPlayEndBeforeJudgeTime = 2500 ;
	// 逆算する表示開始秒数
	protected float WarningPlayStartBeforeSkipTime = 4f ;
	// 逆算表示秒数調整
	protected float WarningPlayStartSkipTime = 1f ;
	// 表示終了時の逆算
	protected float WarningPlayEndBeforeSkipTime = 2f ;

	// 技がONかOFF
	protected bool[,] AppealWazaOnTable = 
	{ 
		{ false, false, false,false,false },
		{ false,false,true,false,false },
		{ false,true,false,true,false},
		{ true,false,true,false,true },
		{ true,false,true,true,true },
		{ true,true,true,true,true },
	} ;

	// 同時判定扱いの基準時間(単位はms)
	protected int ButtonSameTimeLag = 10 ;
	// ゲームボタンバーの表示時間(単位はms)
	protected long ButtonBarLifeTime = 100L ;
	// タップボタンゲームバーの大きさ(単位はピクセル)
	protected float TapButtonBarRadius = 70f ;
	// ロングボタンゲームバーの大きさ(単位はピクセル)
	protected float LongButtonBarRadius = 110f ;
	/// <summary>
	/// This is a private const of 30, beside the tap radius of 70 and the long radius of 110.
	/// </summary>
	const float FlickButtonBarRadius = 30f ;
	// ゲームボタンバー部分を持つ配列
	protected List<GameObject> GoButtonBars = new List<GameObject>() ;
	protected List<MusicScore> AtkButtonOmenList = new List<MusicScore>() ;

	// フリックのタイムリミット
	protected long FlickInputTimeLimitMin = 200 ;

	/// <summary>
	/// The near base Y, -400, sits 40 below the regular base Y, -360.
	/// </summary>
	protected const float AtkButtonUnitPosX = 310 ;
	protected const float AtkButtonBasePosY = -360 ;
	protected const float AtkButtonAdjustPosY = 130 ;
	protected const float AtkButtonBasePosYNear = -400 ;

	protected const float AudienceYoukaiFarButtonAdjustPosX = 140;
	protected const float AudienceYoukaiNearButtonAdjustPosX = 200;
	protected const float AudienceYoukaiButtonUnderPosY = 100;
	protected const float AudienceYoukaiButtonSizePosY = 300;
	protected const float AudienceYoukaiUnderPosZ = 2.7f;
	protected const float AudienceYoukaiSizePosZ = 4;

	/// <summary>
	/// The near adjust adds 70 and scales by 0.9.
	/// </summary>
	protected const float AdjsustAddPosXNear = 70 ;
	protected const float AdjsustMulePosXNear=0.9f;
	protected const float AdjsustMulePosXiPhoneX = 0.9f;
	protected const float AdjsustMulePosYiPhoneX = 0.9f;
	protected const float AdjsustMulePosYLongiPhoneX = 0.9f;
	protected const float PanelSizeZNear = 200;
	const int AtkObjFlickPosAdjust = 90 ;
	protected const float AdjsustMulePosYFlickDowniPhoneX = 0.8f;

	/// <summary>
	/// Five, the length of TapSeNames and of most per-character arrays here.
	/// </summary>
	const int ArtistCharaMax = 5 ;

	protected List<AttakcButtonCharaInfo> NextCharaInfoList = new List<AttakcButtonCharaInfo>() ;

	/// <summary>
	/// Private, with eight slots that start at 0.
	/// </summary>
	float[] CmpValueAddTable = new float[8] ;
	/// <summary>
	/// Ends with an underscore so that a suffix can follow it to form a full parameter name.
	/// </summary>
	protected const string OrderParamNameBase = "ATTACK_TAP_APPEAR_ORDER_" ;

	// 青や黄色のキャラクターのエリアID
	public const int FirstAreaID = 1 ;
	// 赤のキャラクターのエリアID
	protected const int SecondAreaID = 2 ;
	// 赤ボタンのエリアID
	protected const int SecondAreaStageID = 3 ;

	// 判定処理
	// タップボタンを押している時は、秒数×0.93。
	protected float TapOnTimeParcent = 0.93f ;
	// タップボタンを押してない時は、秒数×0.14
	protected const float TapOffTime = 0.14f ; 
	// 長いボタンをタップした判定(output.longJudge[動かすエリアID]=ONにする。)
	protected int JudgeTimingLongAdd = 200 ;

	// 技に召喚したキャラを入れる
	protected int[] AppealWazaCharaNumTable = new int[]{-1,-1,-1} ;

	// ボタンを押したときにならす音(今は全部同じにしとく)
	protected string[] TapSeNames = new string[ArtistCharaMax] ;
	// チュートリアルの譜面のファイル接尾表記名
	public string[] ReplacedMusicNumbers = 
	{
		"_01",
		"_02",
		"_03",
		"_04",
	} ;

	/// <summary>
	/// Four rows of three suffixes each. The first column matches ReplacedMusicNumbers entry for
	/// entry, for example row 1 starts with "_02".
	/// </summary>
	protected string[][] ReplaceMusicNumbers = 
	{
		new string[]{"_01","_11","_21"},
		new string[]{"_02","_12","_22"},
		new string[]{"_03","_13","_23"},
		new string[]{"_04","_14","_24"},
	} ;

	const int ScoreResutFixNumber = 3 ;

	// ロングタップを要求したか
	protected bool[] LongTapFlags = new bool[LongMax] ;

	/// <summary>
	/// Sized by ManyMax. LongTapFlags above is sized by LongMax, and both arrays start at zero or
	/// false.
	/// </summary>
	protected float[] ManyTapCounts = new float[ManyMax] ;

	protected List<int> AtkButtonTagPreList = new List<int>() ;

	// チュートリアルの矢印位置修正
	protected float TutorialArrowAdjustPosY = 1f ;
	/// <summary>
	/// TutorialArrowAdjustPosY starts at 1, next to these two constants, 1.78 and 1.8.
	/// </summary>
	const float TutorialArrowAdjustStanderd = 1.78f ;
	const float TutorialArrowAdjustMule = 1.8f ;

	// iPhonex用調整
	protected const float LiveiPhoneScale = 0.912f ;

	/// <summary>
	/// Starts at CmpValueLarge.
	/// </summary>
	protected float SureFirstDistanceNear = CmpValueLarge ;

	protected List<GameObject> VerifyModelList = new List<GameObject>() ;

	// 演出画面の大きさ調整
	private Vector3 VerifyModelAddPosTable = new Vector3(-1,0.2f,2) ;
	/// <summary>
	/// Private vectors, so only MusicGameBase can read them.
	/// </summary>
	private Vector3 VerifyModelAdjustPosMule = new Vector3(0.25f,0.1f,0.4f) ;

	// チュートリアルの時のライブプレハブパス
	protected string LiveTutorialPrefabsPath = "Prefabs/Live/Tutorial/" ;
	protected string LiveTutorialCanvas = "LiveTutorialCanvas" ;
	protected string LiveTutorialRhythm = "LiveTutorialRhthum" ;
	protected string LiveTutorialBattle = "LiveTutorialBattle" ;
	protected string LiveTutorialBoss = "LiveTutorialBattleBoss" ;

	// バトルの最初のチュートリアルフラグ
	protected bool IsTutorialLiveBattleFirst = true ;

	/// <summary>
	/// 100, equal to 4 gauges × 25.
	/// </summary>
	protected float YoukiGaugeMax = 100f ;

	// デバッグ用の一時停止フラグ
	protected bool DebugPauseStatus = true ;

	// 召喚プレイヤーの位置格納配列
	protected Vector3[] ArtistYoukaiPosition = 
	{
		new Vector3(-1.5f,0f,2f) ,
		new Vector3(-0.55f,0f,2f) ,
		new Vector3(0f,0f,1.5f) ,
		new Vector3(0.55f,0f,2f) ,
		new Vector3(1.5f,0f,2f) ,
	} ;

	// 送られてくるキャラ配列をさらにソートしたものを格納する配列
	protected int[] selectCharaNumber = {0,1,2,3,4} ;

	// 観客配列
	protected List<GameObject> AudienceCharacters = new List<GameObject>() ;
	/// <summary>
	/// The character and animator lists start empty rather than null.
	/// </summary>
	protected List<Animator> AudienceCharacterAnimators = new List<Animator>() ;

	// 全部で9つ配置きめきめテーブル
	protected List<Vector3[]> AudiencePositionList = new List<Vector3[]>
	{
		null,
		AudiencePositionOne,
		AudiencePositionTwo,
		AudiencePositionThree,
	} ;

	/// <summary>
	/// Readonly, so it cannot be reassigned after construction. It is a half turn about Y.
	/// </summary>
	protected readonly Vector3 InitBossEulerAngles = new Vector3(0,180,0);

	// 観客席の敵を持っておくための配列
	protected AudienceYoukaiOne[] StageAudienceYoukais = new AudienceYoukaiOne[AudienceDispCountMax] ;

	// 攻撃の床を反転させる時の変数
	protected Vector3 AttackStageReverseEulerAngle = new Vector3(0,180,0) ;

	/// <summary>
	/// Readonly value 2.
	/// </summary>
	protected readonly int TutorialLiveStageID = 2;

	// 攻撃属性
	protected int[] AudienceAttribute ={2,3,1} ;
	/// <summary>
	/// Model scale 10 and collider height 4.
	/// </summary>
	protected const float DefaultAuddienceModelScale = 10 ;
	protected const float AudienceColliderHeight = 4;
	/// <summary>
	/// Four center-Y values. AudienceRadiusTables also has four, so one index fits both arrays.
	/// </summary>
	protected float[] AudienceColliderCenterYTables = {0.3f,-0.2f,0 ,0.5f} ;

	protected float[] AudienceRadiusTables ={0.7f,0.3f,0.7f,1.25f} ;

	protected const float DefaultAdjustEffectPosY = 1 ;

	// 技の貼り付ける盤の位置修正(↑↓左右)
	protected float[] AppealWazaFireableBoardAjustYs ={0.14f,0.17f,0.2f,0.22f,0.22f} ;
	/// <summary>
	/// AppealWazaFireableBoardAjustYs above has five entries, one per slot.
	/// </summary>
	protected const float AppealWazaFireableBoardPosZ = -0.1f ;
	protected const float AppealWazaFireableBoardPosXDiv = 50 ;

	// 攻撃画面の背景
	protected readonly string AttackStageEtcPath = "3D/bg/Audience/Attack_phase1/AttackStagePhase1Etc" ;

	// ランキング
	public struct uirank_seat_f
	{
		/// <summary>
		/// Each array field in these structs starts null until assigned.
		/// </summary>
		public string[] top_seat_layer;
	}
	/// <summary>
	/// Each ranking struct pairs a firend member and an all_user member of the same _f type.
	/// </summary>
	public struct uirank_seat
	{
		public uirank_seat_f firend;
		public uirank_seat_f all_user;
	}
	public struct uirank_desk_f
	{
		public string top_desk;
	}
	public struct uirank_desk
	{
		public uirank_desk_f firend;
		public uirank_desk_f all_user;
	}
	public struct uirank_entertainer_f
	{
		public bool setting;
		public string having_flag;
	}
	public struct uirank_entertainer
	{
		public uirank_entertainer_f firend;
		public uirank_entertainer_f all_user;
	}
	public struct uirank_achievement_f
	{
		public string people_talk_layer;
	}
	public struct uirank_achievement
	{
		public uirank_achievement_f firend;
		public uirank_achievement_f all_user;
	}

	/// <summary>
	/// The two members take the values 0 and 1. AttackModeStageBgPathCommon has the same names and
	/// values but is a separate type, so values from the two enums cannot be mixed without a cast.
	/// </summary>
	public enum StageBgPathCommon
	{
		Path ,
		NameBase ,
	}
	public enum AttackModeStageBgPathCommon
	{
		Path ,
		NameBase ,
	}

	/// <summary>
	/// The regular stage background offset, -1000, is far larger than the attack-mode one, -20.
	/// </summary>
	protected float StageBgAddPosY = -1000f ;
	protected bool IsStageBgOnScreen = true ;
	protected float AttackModeStageBgAddPosY = -20f ;
	protected bool AttackModeIsStageBgOnScreen = true ;

	// メモリスキル
	protected List<SkillContent> SkillContentList = new List<SkillContent>() ;
	protected List<SkillData> SkillDataList = new List<SkillData>() ;

	/// <summary>
	/// The prefab and effect lists start empty rather than null.
	/// </summary>
	protected List<GameObject> InstantiatedPrefabs = new List<GameObject>() ;
	protected List<GameObject> InstantiatedEffects = new List<GameObject>() ;
	/// <summary>
	/// Five entries, each starting at 1.
	/// </summary>
	protected int[] NeededSoulCounts = {1,1,1,1,1} ;

	/// <summary>
	/// Most of these name arrays hold three names. LongRingNames and ManyRingNames hold four.
	/// </summary>
	protected string[] NormalRedRingNames = {"normal_ring_red_03_1","normal_ring_red_03_2","normal_ring_red_03_3"} ;
	protected string[] NormalBlueRingNames = {"normal_ring_blue_03_1","normal_ring_blue_03_2","normal_ring_blue_03_3"} ;
	protected string[] AppealRingNames = {"appeal_ring_1","appeal_ring_2","appeal_ring_3"} ;
	protected string[] LongRingNames = {"normal_ring_yellow_1","normal_ring_yellow_2","normal_ring_yellow_3","normal_ring_yellow_4"} ;
	protected string[] ManyRingNames = {"shots_ring2_1","shots_ring2_2","shots_ring2_3","shots_ring2_3"} ;
	protected string[] AttackModeBossRingNames = {"attack_mode_boss_1","attack_mode_boss_2","attack_mode_boss_3"} ;
	protected string[] AttackModeBossSameTimeRingNames = {"attack_mode_sametime_boss_1","attack_mode_sametime_boss_2","attack_mode_sametime_boss_3"} ;
	protected string[] AttackModeAppealRingNames = {"attack_mode_appeal_1","attack_mode_appeal_2","attack_mode_appeal_3"} ;
	protected string[] AttackModeAudienceRingNames = {"attack_mode_audience_1","attack_mode_audience_2","attack_mode_audience_3"} ;
	protected string[] AttackModeObjRingNames = {"attack_mode_atk_obj_1","attack_mode_atk_obj_2","attack_mode_atk_obj_3"} ;
	protected string[] AttackModeLongBossRingNames = {"attack_mode_long_ring_1","attack_mode_long_ring_2","attack_mode_long_ring_3"} ;
	protected string[] AttackModeFlickRingNames = {"attack_mode_flick_1","attack_mode_flick_2","attack_mode_flick_3"} ;
	/// <summary>
	/// Twelve names arranged in on/off pairs: each even index holds a tap_on name and the next odd
	/// index holds its tap_off twin, covering six button kinds.
	/// </summary>
	protected string[] AttackModeButtonsNames = 
	{
		"tap_on_atk_blue",
		"tap_off_atk_blue",
		"tap_on_atk_boss",
		"tap_off_atk_boss",
		"tap_on_atk_sametime_boss",
		"tap_off_atk_sametime_boss",
		"tap_on_atk_appeal",
		"tap_off_atk_appeal",
		"tap_on_atk_audience",
		"tap_off_atk_audience",
		"tap_on_atk_flick",
		"tap_off_atk_flick",
	} ;
	/// <summary>
	/// Seven names, with img_alert_base at both index 2 and index 3.
	/// </summary>
	protected string[] AlertStartPanelFileNames = 
	{
		"img_alert_dropping2",
		"img_alert_dropping1",
		"img_alert_base",
		"img_alert_base",
		"img_alert_tipstex",
		"img_alert_text",
		"img_alert_text_white",
	} ;

	/// <summary>
	/// 9999999, the largest seven-digit value.
	/// </summary>
	protected int ScorePointLimit = 9999999 ;
	protected float ScaleInOutTime = 0.1f ;
	/// <summary>
	/// The ratio 0.85 sits beside a long adjust of 1000.
	/// </summary>
	protected float CircleInTimePercentage = 0.85f ;
	protected long CircleInTimePercentageAdjust = 1000L ;
	protected float LongTapEventTimeAdjustArea = 0.2f ;
	protected float ButtonBarInvalidDistance = 20f ;
	protected float FlickRingDistance = -200f ;
	/// <summary>
	/// Five zero values.
	/// </summary>
	protected int[] ClearRankValues = new int[5] ;
	protected float ClearGaugeMovePosXBarTime = 0.5f ;
	protected float HitPointGaugeMovePosXBarTime = 0.5f ;
	protected float AudienceGaugeMovePosXBarTime = 0.2f ;
	protected Sprite[] CharaFaceSprites = new Sprite[5] ;
	protected string SmallCardPathCommonName = "YAListIcon_" ;
	/// <summary>
	/// -1 is the no-item index.
	/// </summary>
	protected int InvalidItemIndex = -1 ;
	protected float SetRewardItemWaitTime = 2.5f ;

}
