/*
 * Holds the state of a live rhythm-battle scene in one abstract class derived from UseSceneBase.
 * It declares resource path roots, serialized cameras, canvases, button images and sprites, and
 * timing windows that judge taps, long presses, rapid taps and flicks. It also declares fixed
 * camera-move presets for the attack mode and boss phases, boss and audience tables, and per-slot
 * arrays for five artists and up to three audience members. Fields marked SerializeField take
 * their values from the serialized component, and the rest start from the initializers written
 * here. The four abstract methods at the end are the hooks a concrete subclass must supply:
 * restart, end with the name of the next scene, per-frame update, and start of the appeal result.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public abstract partial class MusicGameBase : UseSceneBase {
	#region fields

	/// <summary>
	/// Because this is a public const, its value is copied into every assembly that reads it.
	/// Callers in other assemblies keep the old value until they are rebuilt.
	/// </summary>
	public const float RingReachingTime = 1f;
	private LiveDelivery ReceiveDeliveryData;
	/// <summary>
	/// Declared as System.Boolean, which is the same type as the bool used by the neighbouring
	/// flags. Like them, it starts false.
	/// </summary>
	private Boolean IsRestart;
	private bool IsCreatePerfomer; // Perfomerの作成済みフラグ
	/// <summary>
	/// This holds the same text as EFFECT_FOLDER_PATH, declared further down. The two are separate
	/// fields, so changing one leaves the other as it was.
	/// </summary>
	protected readonly String EffectPathRoot = "3D/Effect/Prefabs/";
	/// <summary>
	/// Every path root here ends in a slash, so a file or prefab name can be appended to it with no
	/// separator in between.
	/// </summary>
	protected readonly String CameraPathRoot = "Csv/Camera/";
	protected readonly String CameraCoefficientPathRoot = "Prefabs/Camera/";
	protected readonly String HitEffectPathRoot = "3D/Effect/AttackMode/HitEffect/";
	protected readonly String StatusEffectPathRoot = "3D/Effect/AttackMode/StatusEffect/";
	readonly String SeCueNameFavoriteArtistYoukai = "external_InGame_SE_MEM_123";
	protected int CurrentBgmNumber; // 楽曲番号
	/// <summary>
	/// Starts at Difficulty.Hard and keeps that value until something assigns another difficulty.
	/// </summary>
	protected Difficulty CurrentDifficulty = Difficulty.Hard;
	protected bool IsGuestBoss; // ゲストボス
	int CurrentStageID; // ステージID

	string TransactionID = string.Empty; // トランザクションID
	bool IsSaveLive; // ライブ情報更新処理を行うか
	protected bool IsSaveLiveEnd; // ライブ情報更新終了
	/// <summary>
	/// These internal fields can be read and written by any class in the same assembly. Each array
	/// is null until it is assigned, so a reader must not assume a length before then.
	/// </summary>
	internal UserYoukai[] DeliveryUserYoukais; // ユーザ妖怪補正
	internal int[] YoukaiAppealActivations; // 応援ワザ発動効果
	internal int[] DeliveryAudienceYoukaiIds; // お客様配置情報
	internal int[] DeliveryAudienceYoukaiLevels; // お客様レベル情報
	/// <summary>
	/// The master-data arrays for the artist and the audience start as null. Nothing in their
	/// declarations ties their lengths to each other or to the five artist slots.
	/// </summary>
	MasterData.Youkai[] ArtistYoukais; // 妖怪マスタ情報(お客様)
	MasterData.YoukaiParameter[] ArtistYoukaiParameters; // 妖怪パラメータマスタ情報(お客様)
	protected MasterData.YoukaiAppealParameter[] ArtistYoukaiAppealParameters; // 妖怪応援ワザパラメータマスタ情報(お客様)
	MasterData.AudienceYoukai[] AudienceYoukais; // お客様妖怪マスタ情報
	MasterData.AudienceYoukaiParameter[] AudienceYoukaiParameters; // お客様パラメータマスタ情報
	int[] InstrumentCategory; // 楽器マスタ
	int ArtistYoukaiTotalHP; // 自妖怪合計HP
	int AudienceYoukaiAttackAverage; // お客様妖怪の攻撃力平均値
	internal int AppealWazaCount; // 応援ワザアナウンス前に実行していたwazaCount（記録用）
	internal int AppealWazaPercent; // 応援ワザ中で設定されているpercent値
	internal int[] DeliveryDropItemIds;

	#endregion fields


	#region カメラ

	/// <summary>
	/// The main camera and the effect camera are each serialized twice, once as a Transform and
	/// once as a Camera. Each pair has to be wired to the same object, or moving the Transform will
	/// not move the Camera that renders.
	/// </summary>
	[SerializeField]
	protected Transform MainCameraTransform; // メインカメラのTransform

	[SerializeField]
	protected Camera MainCamera; // メインカメラ

	[SerializeField]
	protected Transform EffectCameraTransform; // エフェクト用カメラのTransform

	[SerializeField]
	protected Camera EffectCamera; // エフェクト用カメラ
	#endregion カメラ


	#region キャンパス

	/// <summary>
	/// Starts false. It sits next to the appeal-technique canvases and the tap-gauge controller
	/// that are serialized below it.
	/// </summary>
	protected bool IsUpdateAfterAppeal;

	[SerializeField]
	protected GameObject MainDrawCanvas; // メインキャンパス

	[SerializeField]
	protected GameObject AppealWazaUIDrawCanvas; // 応援ワザ用UIキャンパス

	[SerializeField]
	protected AppealWazaAttack AppealWazaAttack; // 応援ワザUI

	[SerializeField]
	protected AppealWazaTapGaugeController AppealWazaTapGaugeController;
	#endregion キャンパス

	#region ボタン
	[SerializeField]
	private GameObject NoteUIRootObj; // ノートUI
	/// <summary>
	/// Unity serializes this field, so the array saved on the component replaces the new Image[95]
	/// written here. The size 95 (one per note tag, MusicDataTag.TagButtonMax) is only the default
	/// for a freshly added component, so read Length rather than assuming 95. The same holds for the
	/// other serialized arrays below that are created with a size.
	/// </summary>
	[SerializeField]
	protected Image[] ImageTapBases = new Image[95]; // タップ（リズムゲーム）画像
	[SerializeField]
	protected Image[] ImageTapButtonWazas = new Image[WazaMax]; // タップ応援ワザボタン画像
	[SerializeField]
	protected Image[] ImageManyTapEtcs = new Image[4]; // 連打ケアレスミス防止モード背景画像
	[SerializeField]
	protected Image[] ImageManyTapCounts = new Image[4]; // 連打画像
	[SerializeField]
	protected Image[] ImageFlickCircles = new Image[FlickTapBaseCount]; // フリック画像
	[SerializeField]
	protected Image[] ImageButtonMsgs = new Image[3]; // ボタンアニメーション通知メッセージ
	/// <summary>
	/// Both controller arrays are private and take their contents only from serialization. Nothing
	/// here gives them a length.
	/// </summary>
	[SerializeField]
	private DrawButtonOmenController[] DrawButtonOmenControllers; // 予兆制御クラス
	[SerializeField]
    private AtkButtonController[] AtkButtonControllers;
	/// <summary>
	/// The button sprites come in On/Off pairs for each button kind: normal, same-time, boss, boss
	/// same-time, appeal, weak point, object, and the marked variants. Keep each pair together when
	/// adding a new kind.
	/// </summary>
	[SerializeField]
    protected Sprite SpriteTapOn; // タップ（リズムバトル）
	[SerializeField]
    protected Sprite SpriteTapOff;
	[SerializeField]
    protected Sprite SpriteTapOnSameTime; // タップ（リズムバトル、同時押し）
	[SerializeField]
    protected Sprite SpriteTapOffSameTime;
	[SerializeField]
    protected Sprite SpriteWazaOn; // 応援ワザ
	[SerializeField]
    protected Sprite SpriteWazaOff;
	[SerializeField]
    protected Sprite SpriteAtkOn; // 通常ボタン
	[SerializeField]
    protected Sprite SpriteAtkOff;
	[SerializeField]
    protected Sprite SpriteAtkOnSameTime; // 同時押しボタン
	[SerializeField]
    protected Sprite SpriteAtkOffSameTime;
	[SerializeField]
    protected Sprite SpriteAtkOnBoss; // ボス通常ボタン
	[SerializeField]
    protected Sprite SpriteAtkOffBoss;
	[SerializeField]
    protected Sprite SpriteAtkOnSameTimeBoss; // ボス同時押しボタン
	[SerializeField]
    protected Sprite SpriteAtkOffSameTimeBoss;
	[SerializeField]
    protected Sprite SpriteAtkAppealOn; // 応援ボタン
	[SerializeField]
    protected Sprite SpriteAtkAppealOff;
	[SerializeField]
    protected Sprite SpriteAtkAudienceOn; // 弱点ボタン
	[SerializeField]
    protected Sprite SpriteAtkAudienceOff;
	[SerializeField]
    protected Sprite SpriteAtkObjOn; // オブジェクトタイプ攻撃
	[SerializeField]
    protected Sprite SpriteAtkObjOff;
	[SerializeField]
    protected Sprite SpriteAtkOnMark; // 通常ボタンオン（マーク付き）つまり相性が良い・同時
	[SerializeField]
    protected Sprite SpriteAtkOffMark; // 通常ボタンオフ（マーク付き）つまり相性が良い・同時
	[SerializeField]
    protected Sprite SpriteAtkOnMarkBoss; // ボス戦相性が良い・同時
	[SerializeField]
    protected Sprite SpriteAtkOffMarkBoss; // ボス戦相性が良い・同時
	[SerializeField]
    protected Sprite SpriteAtkAppealOnMark; // 応援（マーク付き）
	[SerializeField]
    protected Sprite SpriteAtkAppealOffMark; // 応援（マーク付き）
	[SerializeField]
    protected Sprite SpriteAtkAffinityOnMark; //通常（マーク付き）（相性が良い）
	[SerializeField]
    protected Sprite SpriteAtkAffinityOffMark; //通常（マーク付き）（相性が悪い）

	/// <summary>
	/// These sprite arrays have no initializer, so their size comes entirely from the serialized
	/// component.
	/// </summary>
	[SerializeField]
    protected Sprite[] SpriteManyNums; // 連打数字
    [SerializeField]
    protected Sprite[] SpriteFlickOns; // フリック矢印オン
    [SerializeField]
    protected Sprite[] SpriteFlickOffs; // フリック矢印オフ
	#endregion ボタン

	#region その他
	[SerializeField]
    protected ApealWazaTelop ObjectApealWazaTelop; // 応援ワザユーザー吹き出し
	#endregion その他

	#region 各モード
	/// <summary>
	/// Both state enums start at the enum's zero value, because the field has no initializer.
	/// </summary>
	private AttackModeStateType AttackModeState;
	private ModeChangeStateType ModeChangeState;
	protected bool IsModeChangeSoon;

	/// <summary>
	/// This field is not serialized, so the array always has five slots. Every slot is null until a
	/// controller is stored in it.
	/// </summary>
	protected AttackModeController[] AttackModeControllerList = new AttackModeController[5];
	
	/// <summary>
	/// Five Vector2 entries, all (0,0) until they are filled. The field is internal so that other
	/// classes in the assembly can read the positions.
	/// </summary>
	internal Vector2[] CharaPanelPosList = new Vector2[5]; // 攻撃モード用キャラパネル配置位置リストの受け渡し用

	protected GameObject AttackModeStageBg; // 攻撃モード用ステージ背景
	protected GameObject AttackModeStageEtc; // 攻撃モード用ステージタッチ時オブジェクト
	#endregion 各モード

	#region アーティスト妖怪
	protected GameObject AudiencePrefab; // お客様妖怪一体分のprefab
	protected ArtistYoukaiCollision ArtistCollision;
	protected GameObject ArtistHitEffect; // アーチストヒットエフェクト
	protected GameObject ArtistRecoveryEffect; // アーチスト回復エフェクト
	protected GameObject ArtistStatusUpEffect; // アーチストステータスUPエフェクト

	protected Animator AppealZoneAnimator; // お客様妖怪変化アニメーター
	GameObject AppealZoneAura;
	#endregion アーティスト妖怪

	#region 各ステージ画像
	LoadLightmap AttackModeStageBgLightMap;
	[SerializeField]
	protected GameObject BossStartFog; // ボス出現霧エフェクト
	#endregion 各ステージ画像
	[SerializeField]
	private AlertAreaManager AlertArea;
	[SerializeField]
	private BossAttackHitUIController BossAttackHitUI;
	/// <summary>
	/// Five flags, all false at first, one per artist slot, matching the other arrays that are
	/// created with size 5.
	/// </summary>
	private bool[] IsWeakAttacks = new bool[5];

	#region ギミック
	[SerializeField]
	private AttackMobMaterialController StageMobMaterialController; // ギミックによるmaterial操作のオブジェクト
	#endregion ギミック

	#region デバッグ用
	[SerializeField]
	private GameObject DebugMoveButton; // デバッグキャラ移動ボタン
	[SerializeField]
	private GameObject DebugChangeCharaButton; // デバッグキャラ変更ボタン
	[SerializeField]
	private Text DebugMoveCharaNameText; // キャラ名表示用テキスト
	/// <summary>
	/// Starts at 2. That falls inside the 0 to 4 range of the five-entry arrays next to it.
	/// </summary>
	private int DebugMoveCharaNumber = 2; // キャラ整理番号
	/// <summary>
	/// Five entries, each null until a name is written into it.
	/// </summary>
	private string[] DebugSelectCharaNames = new string[5]; // キャラ変更用プレイヤー名
	[SerializeField]
	private Text DebugChangeAnimButtonText; // モーション再生ボタンテキスト

	private DebugCameraStatus DebugCurrentCameraStatus; // 現在のカメラ編集ステータス

	[SerializeField]
	private GameObject DebugCameraObj; // デバッグカメラButton
	[SerializeField]
	private GameObject DebugCameraUI; // カメラデバッグ用
	[SerializeField]
	private Text DebugCurrentStatusText; // 現在のステータス
	[SerializeField]
	private Text[] DebugCameraValueTexts; // xyzのカメラ位置・アングルテキスト

	[SerializeField]
	private Text DebugMoveValueText; // 移動値テキスト
	/// <summary>
	/// Three step sizes, each ten times the one before it: 0.01, 0.1 and 1. Only indexes 0 to 2 are
	/// valid.
	/// </summary>
	private float[] DebugCameraMoveValues = {0.01f,0.1f,1}; // カメラ移動値
	private int DebugCameraCurrentMoveValue; // カメラ移動値現在の位置
	#endregion デバッグ用

	/// <summary>
	/// Not serialized, so the length is always 10 as written. Entries are null until assigned.
	/// </summary>
	protected Animator[] UnitAnime = new Animator[10];
	/// <summary>
	/// The player and instrument Animators start null. They are separate from the ten-slot
	/// UnitAnime array above.
	/// </summary>
	protected Animator player;
	protected Animator player_gakki;
	/// <summary>
	/// Both selections start at -1, which no array accepts as an index. Any read that uses them as
	/// an index must first check that they are 0 or more.
	/// </summary>
	protected int SelectChara = -1;
	protected int SelectWhellNumber = -1;

	#region ゲージ・スコア・コンボ
	[SerializeField]
	private GameObject GoBgGauge;
	[SerializeField]
	private GameObject GoScore;
	[SerializeField]
	protected Image[] ImageScoreSmalls = new Image[4];
	[SerializeField]
	protected Sprite[] SpriteScoreNums = new Sprite[10];

	/// <summary>
	/// The score starts at 0. ScorePointLimit further down holds 9999999, the largest seven-digit
	/// value.
	/// </summary>
	protected int ScorePoint = 0;
	/// <summary>
	/// Because this is a const, the compiler substitutes 1.0 wherever it is used. As a rate, 1.0
	/// leaves a value unchanged, so 500 × 1.0 = 500.
	/// </summary>
	protected const float ScoreRateInit = 1.0f; // 標準スコア倍率
	LiveCalcController CalcController; // 計算用クラス
	/// <summary>
	/// Four counters, all starting at 0.
	/// </summary>
	int[] ScoreCounts = new int[4];
	/// <summary>
	/// Hit points start at 100, the same full value that each entry of AudiencePoint starts at.
	/// </summary>
	float HitPoint = 100f;
	protected bool IsGameClearAttackMode;
	bool IsAudienceYoukaiDamage; // お客様HP変化フラグ
	int SuperDamageCount; // ハイスコアカウント数
	int BigDamageCount; // ビッグスコアカウント数
	bool IsHorizontalFlicked;
	bool IsUsedAppealSkill;
	/// <summary>
	/// A const is substituted at compile time. AudiencePoint and IsFirstClearPoints below hold three
	/// entries each, one per audience slot, so keep them in step if this changes.
	/// </summary>
	internal const int AudienceMax = 3; // 学習用/最大お客様数

	/// <summary>
	/// Every point starts full at 100 and every flag starts false, one per audience slot up to
	/// AudienceMax.
	/// </summary>
	protected float[] AudiencePoint = {100f,100f,100f};
	protected bool[] IsFirstClearPoints = new bool[3];
	/// <summary>
	/// Starts empty at 0. Compare YoukiGaugeMax (100) further down, which is the value needed to
	/// fill the gauge.
	/// </summary>
	float YoukiPoint = 0;

	float AppealGaugePointAdjustA = 10f;
	float AppealGaugePointAdjustB = 3f;
	/// <summary>
	/// Four segments of 25 give 4 × 25 = 100, which equals YoukiGaugeMax. Changing this value or
	/// YoukiGaugeCountMax alone breaks that equality.
	/// </summary>
	float AppealGaugeCapacityOne = 25f;
	readonly int YoukiGaugeCountMax = 4;
	/// <summary>
	/// The model id 17 is kept as a plain readonly int, next to the 1.4 value whose name shares the
	/// same suffix.
	/// </summary>
	readonly int ArtistYoukaiModelIdOrochi = 17;
	readonly float AppealGaugeOrochiAdjust = 1.4f;

	/// <summary>
	/// The combo starts at 0 and its maximum at 0. ComboCountPrev starts at -1, a value that a
	/// count rising from 0 can never equal.
	/// </summary>
	protected int ComboCount = 0; // 現在のコンボ数
	protected int ComboCountMax = 0; // 最大コンボ数
	protected int ComboCountPrev = -1; // 現在のコンボ数(保存)
	/// <summary>
	/// Starts true, so the full-combo state holds until something clears it.
	/// </summary>
	protected bool ComboFull = true; //フルコンボ達成フラグ
	#endregion ゲージ・スコア・コンボ

	#region テキスト情報
	protected SimpleMsgController SimpleMsg;
	#endregion テキスト情報

	#region カメラ関連
	[SerializeField]
	protected AppealWazaController AppealController; // 応援ワザ情報表示用クラス
	/// <summary>
	/// CameraType starts at 0, while CameraTypeMin further down is 1. The starting type therefore
	/// lies below that minimum until it is assigned.
	/// </summary>
	protected int CameraType = 0; // 現在のカメラタイプ
	int CameraPrevType = 0; // 一つ前のカメラタイプ
	/// <summary>
	/// CameraAction (4500) is 1500 above CameraCounter (3000) at start.
	/// </summary>
	protected float CameraCounter = 3000f;
	protected float CameraAction = 4500f;

	/// <summary>
	/// Five entries, one per YoukaiList slot, filled from the youkai positions at run time.
	/// </summary>
	protected Vector3[] CameraPosFix = new Vector3[5]; // カメラ位置補正値

	/// <summary>
	/// Both coefficient lists are created empty when the instance is built, so they are never null
	/// before their first use.
	/// </summary>
	protected List<CameraPosCoefficient> CoefficientList = new List<CameraPosCoefficient>();
	protected List<CameraPosCoefficient> AudienceCoefficientList = new List<CameraPosCoefficient>();

    [SerializeField]
    private CameraLoader CameraDataLoader;
	/// <summary>
	/// Both camera-data lists start empty. They hold MusicGameDefine.CameraData entries for the
	/// audience view and the normal view respectively.
	/// </summary>
	protected List<MusicGameDefine.CameraData> AudienceCameraTransform = new List<MusicGameDefine.CameraData>();
	protected List<MusicGameDefine.CameraData> ncamTransform = new List<MusicGameDefine.CameraData>();
	#endregion カメラ関連

	#region ステージ変更関連
	/// <summary>
	/// Five slots each, one per artist. Entries are null until the stage objects are assigned.
	/// </summary>
	protected GameObject[] YoukaiList = new GameObject[5];
	/// <summary>
	/// The instrument objects and both Animator arrays have five slots each, the same as
	/// YoukaiList. A slot index should mean the same artist across all four arrays.
	/// </summary>
	protected GameObject[] InstrumentList = new GameObject[5];
	Animator[] YoukaiAnimList = new Animator[5];
	Animator[] InstrumentAnimList = new Animator[5];
	protected GameObject AppealBg2;
	protected GameObject SakuraBg;
	protected GameObject StageBg;
	StageGimmick StageBgGimmick;
	LoadLightmap StageBgLightMap;
	protected GameObject AudienceStageBg;
	/// <summary>
	/// Five stage slots and five position fixes for the appeal technique. The position fixes start
	/// at (0,0,0).
	/// </summary>
	protected GameObject[] AppealStage = new GameObject[5];
	protected Vector3[] AppealPosFix = new Vector3[5]; // 応援ワザ時の妖怪位置補正値(左右前足、助障害物)
	/// <summary>
	/// Five entries, one per artist slot, filled from chara_data at run time.
	/// </summary>
	protected int[] CharaSizeFix = new int[5]; // キャラサイズ補正値
    [SerializeField]
	protected GameObject FadePanelAfterAppealWaza; // 応援ワザ後演出用フェード
	/// <summary>
	/// The character and instrument objects for the appeal technique are five-slot arrays whose
	/// entries start null.
	/// </summary>
	protected GameObject[] AppealChara = new GameObject[5]; // 応援ワザ演出用(弱点妖怪キャラクター)
	protected GameObject[] AppealGakki = new GameObject[5]; // 応援ワザ演出用(弱点妖怪楽器)

	#region 攻撃モード
	/// <summary>
	/// A new AppealWazaInfo is created when the instance is built. Reads made before any other
	/// assignment therefore get that object rather than null.
	/// </summary>
	protected AppealWazaInfo CurrentAppealWazaInfo = new AppealWazaInfo(); // 現応援ワザ情報
	/// <summary>
	/// Both Intensiveline indexes are 1. The private one and the protected one are separate fields.
	/// </summary>
	readonly int IntensivelineIndex = 1; // IntensivelineのIndex
	protected readonly int IntensivelineAttackModeIndex = 1; // IntensivelineのIndex
	#endregion 攻撃モード

	[SerializeField]
	protected Image AppearMsgPos; // 妖怪出現メッセージ出現位置
	[SerializeField]
	protected Image AppearWazaNamePos; // 応援ワザネーム出現位置
	[SerializeField]
	protected Image ImagePos; // ？？？出現位置

	/// <summary>
	/// AudienceResultTime (1.5) is half of AudienceClearTime (3), and AudienceClimaxTime is also 3.
	/// </summary>
	protected readonly float AudienceResultTime = 1.5f; // お客様退場時間
	protected readonly float AudienceClearTime = 3f; // お客様ハートエフェクトの再生時間 トーク開始と同期を取る
	protected readonly float AudienceClimaxTime = 3f; // お客様歓声の再生時間
	/// <summary>
	/// A readonly int of 3, kept as an attack-power threshold according to its comment.
	/// </summary>
	protected readonly int AudienceHeart = 3; // 攻撃力ﾒﾀﾊﾟﾆｱにハートが出現する攻撃力
	protected bool IsAudienceReaction; // お客様アニメものちほど記述

	/// <summary>
	/// A Y angle of -180 is a half turn and faces the same way as the +180 used by
	/// InitBossEulerAngles and AttackStageReverseEulerAngle.
	/// </summary>
	protected readonly Vector3 PlayStartCharaPosFix = new Vector3(0,0,-4); // リザルト時全体妖怪位置補正値
	protected readonly Vector3 PlayStartCharaAngleFix = new Vector3(0,-180,0); // リザルト時全体妖怪角度補正値
	/// <summary>
	/// Adds 100 on Y and leaves X and Z unchanged, so a position of (1,0,2) becomes (1,100,2).
	/// </summary>
	protected readonly Vector3 ResultCharaPosFix = new Vector3(0,100,0); // リザルト時全体妖怪位置補正値

	/// <summary>
	/// The smoke fade takes 0.4 and the smoke display time further down takes 0.48, a gap of 0.08.
	/// </summary>
	protected readonly float SmokeDeleteTime = 0.4f; // スモークフェードアウト時間
	/// <summary>
	/// The audience comes back 2.3 after the result camera move, which is 0.7 before the 3 taken by
	/// AudienceCharaDisableTime.
	/// </summary>
	protected readonly float AudienceCharaDisableTime = 3f; // お客様非表示時間(リザルト用)
	protected readonly float AudienceCharaEnableTime = 2.3f; // リザルト用カメラ移動後お客様表示までの遅延時間
	protected bool IsBadScore; // アートゲージ空ゲームオーバー
	protected bool IsOutdoorStage;
	/// <summary>
	/// The three item lists are internal and created empty. Other classes in the assembly add to
	/// these same list instances.
	/// </summary>
	internal List<MedalItem> MedalItems = new List<MedalItem>(); // 取得メダルリスト
	internal List<UserDropItem> DropItems = new List<UserDropItem>(); // 獲得アイテムリスト
	internal List<UserDropItem> AchieveItems = new List<UserDropItem>(); // 栄光の証アイテムリスト
	protected readonly float DispSmokeEffectTime = 0.48f;
	#endregion 応援ワザ

	// メダルエフェクト情報コントローラー
	[SerializeField]
	internal MedalEffectInfoController MedalEffectInfoController;
	// スキルリング情報コントローラー
	[SerializeField]
	internal SkillInfoController[] SkillInfoController;

	/// <summary>
	/// Created empty. CharaSizeFix takes its values from this list.
	/// </summary>
	protected List<MusicGameDefine.GameCharaData> chara_data = new List<MusicGameDefine.GameCharaData>();
	/// <summary>
	/// Both path-text arrays and both bool arrays start null. The ints lengthanim and lengtheffect
	/// are declared separately, so nothing keeps them equal to any array length.
	/// </summary>
	private string[] apkInst_path_text;
	private string[] apkCon_path_text;
	protected float Bunshi;
	private bool[] borneanim;
	private int lengthanim;
	protected readonly string EFFECT_FOLDER_PATH = "3D/Effect/Prefabs/";
	private bool[] borneffect;
	private int lengtheffect;
	/// <summary>
	/// Created empty and protected, so subclasses can read and add watch entries.
	/// </summary>
	protected List<MusicGameDefine.EffectWatch> effectwatch = new List<MusicGameDefine.EffectWatch>();
	protected readonly String Kemuri2PrefabName = "kemuri2_hi";

	protected GameObject MedalEffect;

	/// <summary>
	/// This is copied from StartWaitTimeInit when the instance is built. Changing this field later
	/// does not affect the constant.
	/// </summary>
	protected float StartWaitTime = StartWaitTimeInit;
	protected float PlayWaitTime;
	protected bool IsPlayStart;
	protected SceneState LiveState;
	readonly float MessageStartTime = 0.8f;
	/// <summary>
	/// The delay from the end of the clear or game-over effect to the move to the result is 3.1,
	/// which is 2.3 more than MessageStartTime (0.8).
	/// </summary>
	readonly float PlayEndWaitTime = 3.1f; // クリア・ゲームオーバー演出終了後リザルトへの遷移までのディレイ時間

	protected bool IsResultEnd; // リザルト演出終了
	protected bool IsPlayEnd; // プレイ演出終了

	#region プレビュー用とか

	/// <summary>
	/// Starts false. The preview UI objects below are serialized whether or not preview mode is on.
	/// </summary>
	protected bool IsPreviewMode;

	[SerializeField]
	private GameObject PreviewNoteDispChangeUI; // プレビュー拡張

	[SerializeField]
	private GameObject[] PreviewNoteDispOnUIs; // プレビュー拡張表示(表示ON/表示OFF)
	[SerializeField]
	private GameObject[] PreviewNoteDispOffUIs;

	[SerializeField]
	private GameObject[] PreviewLeftUIs; // プレビュー拡張表示(左側/右側)
	[SerializeField]
	private GameObject[] PreviewRightUIs;

	[SerializeField]
	private Animator VisilbilityAnim; // プレビュー見やすさアニメ
	#endregion プレビュー用とか


	#region 見た目等調整
	/// <summary>
	/// The screen base (794 × 529) and the UI base below (1020 × 685) describe different reference
	/// sizes and cannot be swapped.
	/// </summary>
	readonly float ScreenWidthBase = 794f;
	/// <summary>
	/// Must stay exactly half of ScreenWidthBase (794 / 2 = 397). ScreenHeightBaseHalf is likewise
	/// 529 / 2 = 264.5.
	/// </summary>
	readonly float ScreenWidthBaseHalf = 397f;
	/// <summary>
	/// Dividing the sizes gives an aspect of about 794 / 529 ≈ 1.50 for the screen base, against
	/// 1020 / 685 ≈ 1.49 for the UI base.
	/// </summary>
	readonly float ScreenHeightBase = 529f;
	readonly float ScreenHeightBaseHalf = 264.5f;
	/// <summary>
	/// The UI base is 1020 × 685. It is kept apart from the screen base, which is 794 × 529.
	/// </summary>
	readonly float UiWidthBase = 1020f;
	readonly float UiHeightBase = 685f;

	float MuleWidth = 1f;
	float MuleHeight = 1f;
	protected float ScreenPosYAdjust = 1f;
	/// <summary>
	/// The button position factor and the camera factor both start at 1. They sit beside their
	/// fixed adjust steps of 0.1 and 0.15.
	/// </summary>
	float TapButtonAdjustPosY = 1f; // 予兆・ボタン位置調整
	float TutorialPanelAdjustScale = 1f;
	readonly float TapButtonAdjustPosYAdjust = 0.1f; // 予兆・ボタン位置調整値
	float CameraAdjustFov = 1f;
	readonly float CameraAdjustFovAdjust = 0.15f; // カメラ位置調整値
	/// <summary>
	/// The flick distance for tap-up is 40, which is 10 less than the ordinary flick distance of
	/// 50.
	/// </summary>
	protected readonly float JudgeFlickDistance = 50f; // フリック距離（50px想定）
	protected readonly float JudgeFlickDistanceTapUp = 40f; // フリック距離（150px想定
	#endregion 見た目調整

	#region 検閲用機能

	[SerializeField]
	protected GameObject ExitButton; // 一度ライブを終了するか確認するためのボタン

	/// <summary>
	/// The three buttons and three texts are serialized arrays of the same default size. A button
	/// and a text at the same index belong together only if they are wired that way.
	/// </summary>
	[SerializeField]
	protected Button[] VerifyButtons = new Button[3]; // 制御用
	[SerializeField]
	protected Text[] VerifyTexts = new Text[3];
	[SerializeField]
	protected GameObject VerifyDispBase;

	[SerializeField]
	protected Text DebugText;
	[SerializeField]
	private Text DebugTextBgm;

	[SerializeField]
	private GameObject DebugForcedResultButton; // リザルト即表示
	[SerializeField]
	private GameObject DebugForcedWinButton; // ゲーム即終了→クリア
	[SerializeField]
	private GameObject DebugForcedLoseButton; // ゲーム即終了→ゲームオーバー

	/// <summary>
	/// Starts false and is protected, so subclasses may switch it.
	/// </summary>
	protected bool SpeedingUp = false;

	[SerializeField]
	protected GameObject DebugWindowBase;
	[SerializeField]
	protected Text[] DebugWindowTexts = new Text[3];
	#endregion 検閲用機能
	protected bool IsInitEnd; // イニシャライズ終わったかどうか

	/// <summary>
	/// The game is not paused at start. TimeScale begins at 1.
	/// </summary>
	bool IsPause; // ポーズ中かどうか
	float TimeScale = 1f;
	iTween Tween;
	[SerializeField]
	private PauseWindow PauseWindow;
	protected bool IsExitGame; // ゲームを終了するのかしないのか

	protected bool IsBanTutorialAppealWaza; // チュートリアルで応援ワザ（特定の一回）を禁止する権利

	/// <summary>
	/// Three status values, all 0.0 at first, beside the three panel adjust values 1.2, 1.5 and 3.
	/// </summary>
	float[] BossWarningPlayPanelStatusValues = new float[3];
	readonly float[] PanelAdjustBossFavoriteValues = {1.2f,1.5f,3f}; // ボス期待度バフ出現Panel数毎の加算Y値
	/// <summary>
	/// -1 is outside the index range of every array, so it cannot be mistaken for a real youkai
	/// slot.
	/// </summary>
	readonly int ArrayYoukaiIndexNone = -1;
	float AppealParameterHpDamageAdjust = 0.1f;
	/// <summary>
	/// These two adjust values are internal and not readonly, so any class in the assembly can
	/// change them while the scene runs.
	/// </summary>
	internal float AppealParameterHpUpAdjust = 2f;
	internal float AppealParameterStatusUpAdjust = 1f;
	readonly float PanelCheckThird = 1.5f;
	readonly float PanelCheckSecond = 0.5f;

	[SerializeField]
	private GameObject AppealChanceMessage;

    private GameObject BossDeadEffect; // ボス撃破エフェクト

	/// <summary>
	/// The nine boss model ids cover 98 to 106 with no gaps. They are protected consts, so
	/// subclasses get them compiled in.
	/// </summary>
	protected const int ModelIdMitsumatanozuchi = 105;
	protected const int ModelIdDaikokaisencho = 106;
	protected const int ModelIdYamelinjasensei = 98;
	protected const int ModelIdMosomonmon = 99;
	protected const int ModelIdKabukiroid = 100;
	protected const int ModelIdGalactalian = 101;
	protected const int ModelIdPrisonbreaker = 102;
	protected const int ModelIdGogogogodfather = 103;
	protected const int ModelIdKusoyumemigachino = 104;
	/// <summary>
	/// Holds all nine boss constants in the order 105, 106, then 98 to 104. A membership check such
	/// as Contains does not depend on that order.
	/// </summary>
	List<int> BossModelIdList = new List<int>{
		ModelIdMitsumatanozuchi,
		ModelIdDaikokaisencho,
		ModelIdYamelinjasensei,
		ModelIdMosomonmon,
		ModelIdKabukiroid,
		ModelIdGalactalian,
		ModelIdPrisonbreaker,
		ModelIdGogogogodfather,
		ModelIdKusoyumemigachino
	}; // ボスModelIdリスト

	/// <summary>
	/// Steps of 1.4 from -2.8 to 2.8, the middle entry at 0.
	/// </summary>
	readonly float[] ObjPosXs = {-2.8f,-1.4f,0f,1.4f,2.8f}; // オブジェクト配置X座標
	/// <summary>
	/// Three rows, from 1.6 at the top down to -0.6.
	/// </summary>
	readonly float[] ObjPosYs = {1.6f,0.5f,-0.6f}; // オブジェクト配置Y座標
	/// <summary>
	/// Eight prefab paths, the same count as the eight slots of BossObjects. Any index from 0 to 7
	/// is valid in both arrays.
	/// </summary>
	readonly string[] BossObjectPath = {
		"Prefabs/AttackMode/Object/Barrel/Barrel",
		"Prefabs/AttackMode/Object/Food/Food",
		"Prefabs/AttackMode/Object/Food/Food",
		"Prefabs/AttackMode/Object/Food/RecoveryYG",
		"Prefabs/AttackMode/Object/Junk/Junk",
		"Prefabs/AttackMode/Object/Dynamite/Dynamite",
		"Prefabs/AttackMode/Object/DynamiteCross/DynamiteCross",
		"Prefabs/AttackMode/Object/Pyramid/Pyramid",
	};
	GameObject[] BossObjects = new GameObject[8];

	/// <summary>
	/// Holds the current boss play part and starts at the enum's zero value.
	/// </summary>
	protected BossPlayPart currentBossPlayPart;

	#region ボス専用補正値
	readonly float MosomonmonHpUpArtist = 5f; // ボス妖怪が専用能力時のHP回復値

	readonly float PrisonbreakerHpUpArtist = 5f; // ボス妖怪が専用能力時のHP回復値

	/// <summary>
	/// 12.5 is half of AppealGaugeCapacityOne (25) and an eighth of YoukiGaugeMax (100).
	/// </summary>
	readonly float PrisonbreakerYoukiGaugeUpArtist = 12.5f; // ボス妖怪が専用能力時の酒天童子ゲージ回復値

	readonly float MosomonmonHpUpBoss = 10f; // ボス出現時に加算されるHpUpPoint

	/// <summary>
	/// Four object attack values: 1.2 for two bosses, 1.5 and 2 for the others.
	/// </summary>
	readonly float YamelinjasenseiObjAttack = 1.2f; // 攻撃オブジェクトの攻撃力

	readonly float KabukiroidObjAttack = 1.2f; // 攻撃オブジェクトの攻撃力

	readonly float PrisonbreakerObjAttack = 1.5f; // 攻撃オブジェクトの攻撃力

	readonly float KusoyumemigachinoObjAttack = 2f; // 攻撃オブジェクトの攻撃力

	/// <summary>
	/// Starts at -1. That matches none of the boss ids from 98 to 106, so no boss is matched until
	/// a real id is stored.
	/// </summary>
	protected int BossModelId = -1;

	/// <summary>
	/// Four plays at 0.7 second intervals put the last play 3 × 0.7 = 2.1 seconds after the first.
	/// </summary>
	readonly int AlertStartSePlayCnt = 4; // 警報SE再生回数
	readonly float AlertStartSeIntervalTime = 0.7f; // 警報SE再生間隔
	#endregion ボス専用補正値

	/// <summary>
	/// Both warning-play patterns start at the enum's zero value. The second one is kept separately
	/// for stage objects.
	/// </summary>
	WarningPlayType CurrentWarningPlayType;

	WarningPlayType CurrentWarningPlayTypeObj; // ステージオブジェクト用ボス期待度バフのパターン

	/// <summary>
	/// Created empty and filled at run time with timings, in the order they are added.
	/// </summary>
	List<int> AppealChanceList = new List<int>(); // 応援チャンスの発動タイミング

	/// <summary>
	/// -1 here is the same outside-any-index value used by the other "none" markers.
	/// </summary>
	protected int AppealChanceCharaNum = -1; // 応援チャンス妖怪キャラ番号

	protected bool IsAppealChanceButton; // 応援チャンス妖怪ボタンフラグ

    readonly float AppealChanceDamageEffect = 1.5f; // 応援チャンスボタンによるダメージ半減

	/// <summary>
	/// Both counters start at 0. One guards against ending early and the other is used for the
	/// pattern search.
	/// </summary>
	int WarningPlayCount; // ボス予告演出カウンタ(早期終了防止)

	int WarningPatternCount; // ボス予告演出カウンタ(パターン検索用)

	/// <summary>
	/// Starts equal to NoAreaChangeTime (10000000). It is a plain field, not readonly, so it can be
	/// set to a real time later.
	/// </summary>
	int AreaChangeTime = 10000000;

	readonly int AreaChangeSubTime = 3000;

	/// <summary>
	/// Both "no area change" consts are 10000000. Being consts, they can never be reassigned.
	/// </summary>
	const int NoAreaChangeTime = 10000000; // エリア変更しないフレーム

	const int NoAreaChangeCount = 10000000; // エリア変更しない回数

	/// <summary>
	/// Arrays elsewhere in the class are created with a literal 5, not with ArtistMax. Changing
	/// this const does not resize those arrays.
	/// </summary>
	const int ArtistMax = 5;

	/// <summary>
	/// One entry per artist (ArtistMax, 5), reordered at run time. ArtistCharaMax is a separate field
	/// with the same value.
	/// </summary>
	int[] WarningPlayCharaTable = {0,1,2,3,4}; // キャラボス期待度バフ発動順番テーブル

	/// <summary>
	/// Starts at 0, the first position in WarningPlayCharaTable.
	/// </summary>
	int WarningPlayCharaIndex;

	/// <summary>
	/// Starts as 0 to 4 in order; ResetWarningPlayCharaTable replaces it at run time.
	/// </summary>
	int[] WarningPlayObjTable = {0,1,2,3,4}; // ボス専用攻撃発動順番テーブル

	/// <summary>
	/// Nine Y offsets, the same count as BossModelIdList.
	/// </summary>
	List<float> BossDamageScoreAdjustPosYList = new List<float>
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
	}; // ボスダメージ表記位置Y

	/// <summary>
	/// One X offset of -200 is shared by every boss, while the Y offset comes from the nine-entry
	/// list above.
	/// </summary>
	readonly float BossDamageScoreAdjustPosX = -200f; // ボスダメージ表記位置X

	/// <summary>
	/// The object positions and their flick directions are two separate lists. Entries at the same
	/// index belong together only if they are added in step.
	/// </summary>
	List<Vector2> AtkObjList = new List<Vector2>(); // 攻撃オブジェクト配置リスト格納

	List<BossObjectBase.FlickDirection> AtkObjDirections = new List<BossObjectBase.FlickDirection>();

	/// <summary>
	/// Four directions, 0 to 270 in steps of 90 degrees, written in the 0–360 range, so any
	/// comparison must use that range.
	/// </summary>
	readonly int[] AtkObjFrickAngles = {0,90,180,270}; // フリック角度

	/// <summary>
	/// Starts empty. This is a single List
	/// instance, so anything that modifies it changes it for every later reader.
	/// </summary>
	List<int> EmptyArrayList = new List<int>(); // ネガティブ移動用配列バックアップ

	/// <summary>
	/// Starts at 2 and is not readonly, so it can change at run time.
	/// </summary>
	float LineIndexFixValue = 2f; // 線路オブジェクトの始点補正値（メーターレーン数）

	/// <summary>
	/// The pattern flag starts false and the counter starts at 0. The counter's limit,
	/// PatternFoodCountMax, is 4.
	/// </summary>
	bool IsPatternFood; // 餓狼伝パーンの1つ前か？

	int PatternFoodCount; // 餓狼伝パーン用カウンタ
	readonly int PatternFoodCountMax = 4; // 上記の最大

	/// <summary>
	/// The eight values read two at a time give four pairs, (1,2), (2,3), (3,4) and (4,5). That
	/// matches PatternFoodCountMax (4).
	/// </summary>
	readonly int[] PatternFoodMinMax = {1,2,2,3,3,4,4,5}; // 餓狼伝パーンの間隔最小値と最大値+1

	readonly int PrisonbreakerItemCountMax = 5; // 脱獄囚料理カウント

	/// <summary>
	/// Both counts start at 0. The failure count is kept beside the total, and each failure adds to
	/// the recovery factor.
	/// </summary>
	int WarningPlayButtonTotal; // ボス予告演出ボタン数

	int WarningPlayButtonFailed; // 失敗数
	readonly float BossHpUpMin = 5f; // ボスHp回復最小係数

	readonly float BossHpUpAddMax = 15f; // 失敗数毎の各項目ボスHp回復係数加算値

	GameObject BossHpUpEffect; // ボスHp回復のエフェクト

	/// <summary>
	/// Created with the parameterless System.Random constructor, so each instance gets its own seed
	/// and its sequence cannot be replayed.
	/// </summary>
	System.Random SystemRandom = new System.Random();

	/// <summary>
	/// Starts true and is cleared once another boss-only attack has fired.
	/// </summary>
	bool IsBossWarningPlayAttackSingle = true; // 他のボス専用攻撃が発動したか

	/// <summary>
	/// Three lists created empty: boss score results, character numbers and alert-area values.
	/// </summary>
	List<ScoreResult> BossScoreResults = new List<ScoreResult>();

	List<int> BosscharaNums = new List<int>();

	List<int> BossAlertAreaValues = new List<int>();

	#region ボタン情報
	/// <summary>
	/// The on-screen count and both totals start at 0.
	/// </summary>
	int AtkButtonCount; // 今何個表示されているのか

	int AtkButtonCountTotal; // 攻撃時のボタンおしてね!!のトータル生成数

	int AtkObjButtonCountTotal; // 攻撃オブジェクト表示時のボタン生成数

	/// <summary>
	/// Waits 5.5 before the result animation when a boss attacks with zero HP left.
	/// </summary>
	readonly float BossZeroWaitTime = 5.5f; // ボスが攻めてくるときに残HPが0の時に一定時間待ってリザルトアニメ再生

	protected bool IsGetMedalSkip; // メダルゲットスキップワザ

	/// <summary>
	/// Three parallel arrays sized by AtkMax. Index i in each describes the same attack button.
	/// </summary>
	AtkButtonState[] AtkButtonStates = new AtkButtonState[AtkMax];
	int[] AtkButtonCharaNums = new int[AtkMax];
	TapEffectController[] AtkButtonTapEffectController = new TapEffectController[AtkMax]; // 押されたとき演出
	protected bool IsTutorialAnimationPlaying; // チュートリアル再生中
	/// <summary>
	/// Used as exact text, so it must match the name it is compared to character for character.
	/// </summary>
	readonly string SkipPointerDownAnim = "PointerDown";
	
	[SerializeField]
	protected GameObject TapCatch;


	#region ロングボタン
	bool IsUpdateAfterPauseLongTap;
	/// <summary>
	/// The long-tap radius is 180. It is larger than every button-bar radius further down, which
	/// range from 30 to 110.
	/// </summary>
	readonly float LongTapRadius = 180f; // タップボタンの半径と同じサイズ
	/// <summary>
	/// The button window and the attack-button window are both 300.
	/// </summary>
	protected readonly int JudgeTimingButtonAll = 300; // ボタン入力時間
	protected readonly int JudgeTimingAttakButton = 300; // 攻撃ボタン判定時間
	/// <summary>
	/// JudgeTimingButtonAll (300 ms) in seconds. Update both together or int and float comparisons
	/// will disagree.
	/// </summary>
	readonly float JudgeTimingButtonAllFloat = 0.3f; // ボタン入力時間
	/// <summary>
	/// Starts false.
	/// </summary>
	bool IsAttackSame;
	/// <summary>
	/// The attack-object window is 400, which is 100 longer than the 300 used for ordinary attack
	/// buttons.
	/// </summary>
	protected readonly int JudgeTimingAttakObjButton = 400; // 攻撃オブジェクト判定時間
	/// <summary>
	/// The long end, many-tap end and flick end windows are all 300.
	/// </summary>
	readonly int JudgeLongEnd = 300; // ロング終了判定時間
	readonly int JudgeManyEnd = 300; // 連打終了判定時間

	/// <summary>
	/// -1 marks an invalid note, and no count of points can reach it. SuccessScore is a separate
	/// fixed value.
	/// </summary>
	readonly int InvalidScore = -1; // 無効ノートのスコア値
	readonly int SuccessScore = 3002; // 成功ノートのスコア値

	/// <summary>
	/// These two work arrays are sized by LongTapBaseCount and FlickTapBaseCount, so each has one
	/// entry per base of its kind.
	/// </summary>
	LongFlickTapEvent[] LongTapEventWork = new LongFlickTapEvent[LongTapBaseCount];
	LongFlickTapEvent[] FlickEventWork = new LongFlickTapEvent[FlickTapBaseCount];
	/// <summary>
	/// The three long-tap percentages halve at each step: 0.4, 0.2 and 0.1.
	/// </summary>
	float LongTapPerfectPercent = 0.4f;
	float LongTapPerfectGreat = 0.2f;
	float LongTapPerfectGood = 0.1f;
	/// <summary>
	/// One input counter per many-tap slot, each starting at 0, beside the limit ManyTapInputMax
	/// (10).
	/// </summary>
	int[] ManyTapInputs = new int[ManyTapMax];
	readonly int ManyTapInputMax = 10;
	#endregion ロングボタン
	readonly int JudgeFlickEnd = 300; // フリック終了判定時間

	#region フリック
	/// <summary>
	/// The base end time for boss objects is 450, which is 150 more than JudgeFlickEnd (300).
	/// </summary>
	readonly int BossObjFlickEndBaseTime = 450; // フリック終了判定時間(ボスオブジェクト用基準値 

	#endregion フリック
	/// <summary>
	/// Both the start and the end windows run from 290 down to -290. The inner bounds mirror each
	/// other: start Great 90 against end Perfect -90, and start Perfect -110 against end Great 110.
	/// These are plain ints, not readonly.
	/// </summary>
	int JudgeTimeFlickStartGood = 290;
	int JudgeTimeFlickStartGreat = 90;
	int JudgeTimeFlickStartPerfect = -110;
	int JudgeTimeFlickStartGreat2 = -290;
	int JudgeTimeFlickEndGood = 290;
	int JudgeTimeFlickEndGreat = 110;
	int JudgeTimeFlickEndPerfect = -90;
	int JudgeTimeFlickEndGreat2 = -290;
	/// <summary>
	/// The flick angle tolerance is 60, while the four object flick directions are 90 apart.
	/// </summary>
	int JudgeFlickAngle = 60;
	#endregion ボタン情報

	[SerializeField]
	private GameObject PauseButton;

	#region プレビュー用とか
	/// <summary>
	/// Both preview flags start false.
	/// </summary>
	bool IsChangeVisilbilityAnim; // 見やすさアニメ変更
	bool IsVisibilityModePrev; // 一個前の見やすさモード
	#endregion プレビュー用とか


	#region カメラ位置調整
	/// <summary>
	/// Starts at 0.0.
	/// </summary>
	float CameraCoefficientPos = 0.0f;
	#endregion カメラ位置調整

	#region リザルト
	protected bool IsEndAudience; // お客様退場完了フラグ

	#endregion リザルト

	#region パス指定
	/// <summary>
	/// All four camera paths start null until they are set. Each one should be formed from the
	/// matching path root above.
	/// </summary>
	protected String PlayCameraPath;
	protected String AudienceCameraPath;
	protected String CameraCoefficientPath;
	protected String AudienceCoefficientPath;
    /// <summary>
    /// Used as exact text, so these names must match the resources they refer to.
    /// </summary>
    readonly String CameraCoeffienceName = "CameraPosCoefficient";
    readonly String AudienceCoeffienceName = "AudienceCameraPosCoefficient";
	#endregion パス指定

	#region カメラモード
	protected MusicGameDefine.CameraData camTrans; // 現在のカメラ位置
	
	/// <summary>
	/// Starts at AttackModeCameraNum.None and is set once a count of attack-mode cameras applies.
	/// </summary>
	protected AttackModeCameraNum CurrentAttackModeCameraNum = AttackModeCameraNum.None; // 現在何体カメラの状態にあるか

	/// <summary>
	/// Serialized, so the speed curve comes from the component and not from code.
	/// </summary>
	[SerializeField]
	private AnimationCurve TargetMoveSpeedCurve; // アーチストカメラデータ(UnityEditor)

	/// <summary>
	/// Starts at eCameraMode.Normal.
	/// </summary>
	protected eCameraMode CameraMode = eCameraMode.Normal; // 表示カメラモード(通常or敵に近づくカメラ)
	readonly int CameraTypeMin = 1;

	/// <summary>
	/// Each MoveCameraData takes two vectors, a field of view, two more vectors and a float. This
	/// is the only attack-mode preset whose first two vectors are not zero. Its float, 2.5, is the
	/// largest among the presets that open with two zero vectors, apart from the 3 used by AllZero
	/// and Boss2.
	/// </summary>
	protected readonly MoveCameraData MoveCameraDataAttackModeBefore = new MoveCameraData(new Vector3(0,5,10)  , new Vector3(16.8f,180,0)  , AttackModeCameraFov, new Vector3(0,5,4) , new Vector3(21,180,0) , 2.5f ); // カメラワークデータ（0：開始前）
	readonly MoveCameraData MoveCameraDataAttackModeFar = new MoveCameraData(new Vector3(0,0,0)    , new Vector3(0,0,0) , AttackModeCameraFov , new Vector3(0,5.2f,8.9f) , new Vector3(23.6f,180,0) , 0.1f ); // カメラワークデータ（0：開始前遠距離）
	/// <summary>
	/// Compared with the Far preset, this variant sits 1.5 further out in z (10.4 against 8.9), 0.7
	/// lower (4.5 against 5.2), and uses an X angle 5.6 smaller (18 against 23.6).
	/// </summary>
	readonly MoveCameraData MoveCameraDataAttackModeFariPhoneX = new MoveCameraData(new Vector3(0,0,0)    , new Vector3(0,0,0) , AttackModeCameraFov , new Vector3(0,4.5f,10.4f) , new Vector3(18,180,0) , 0.1f ); // カメラワークデータ（0：開始前遠距離）
	readonly MoveCameraData MoveCameraDataAttackModeNear = new MoveCameraData(new Vector3(0,0,0)    , new Vector3(0,0,0) , AttackModeCameraFov , new Vector3(0,3.7f,6.3f) , new Vector3(16.8f,180,0) , 0.1f ); // カメラワークデータ（0：開始前近距離）
	/// <summary>
	/// Compared with Near, this variant sits 2.0 further out in z (8.3 against 6.3), 0.4 lower (3.3
	/// against 3.7), and uses an X angle 3.8 smaller (13 against 16.8).
	/// </summary>
	readonly MoveCameraData MoveCameraDataAttackModeNeariPhoneX = new MoveCameraData(new Vector3(0,0,0)    , new Vector3(0,0,0) , AttackModeCameraFov , new Vector3(0,3.3f,8.3f) , new Vector3(13,180,0) , 0.1f ); // カメラワークデータ（0：開始前近距離）
	readonly float AttackModeCameraChangeTime = 1.5f;

	/// <summary>
	/// Both after-appeal presets end with 0.01, the smallest float among the presets. The audience
	/// version sits higher and closer in z than the artist version.
	/// </summary>
	protected readonly MoveCameraData MoveCameraDataAttackModeAfterAppealWazaAudience = new MoveCameraData(new Vector3(0,0,0)    , new Vector3(0,0,0) , AttackModeCameraFov , new Vector3(0,4.7f,3.95f) , new Vector3(23.62f,180,0) , 0.01f ); // カメラワークデータ（1：お客様応援撃破後）
	protected readonly MoveCameraData MoveCameraDataAttackModeAfterAppealWazaArtist = new MoveCameraData(new Vector3(0,0,0)    , new Vector3(0,0,0) , AttackModeCameraFov , new Vector3(0,3,8) , new Vector3(15,180,0) , 0.01f ); // カメラワークデータ（1：アーチスト応援撃破後）

	readonly MoveCameraData MoveCameraDataAttackModeAllZero = new MoveCameraData(new Vector3(0,0,0)    , new Vector3(0,0,0) , AttackModeCameraFov , new Vector3(0,4.1f,5.6f) , new Vector3(25,180,0) , 3f ); // カメラワークデータ（1：音ゲー後）

	/// <summary>
	/// Boss0 has an X angle of 0. Boss01 and Boss02 keep Boss0's 1.2 and change only the position
	/// and the X angle.
	/// </summary>
	protected readonly MoveCameraData MoveCameraDataAttackModeAllZeroBoss0 = new MoveCameraData(new Vector3(0,0,0)    , new Vector3(0,0,0) , AttackModeCameraFov , new Vector3(0,4,1) , new Vector3(0,180,0) , 1.2f ); // カメラワークデータ（1：音ゲー後）
	protected readonly MoveCameraData MoveCameraDataAttackModeAllZeroBoss01 = new MoveCameraData(new Vector3(0,0,0)    , new Vector3(0,0,0) , AttackModeCameraFov , new Vector3(0,5.5f,0.3f) , new Vector3(30,180,0) , 1.2f );
	protected readonly MoveCameraData MoveCameraDataAttackModeAllZeroBoss02 = new MoveCameraData(new Vector3(0,0,0)    , new Vector3(0,0,0) , AttackModeCameraFov , new Vector3(0,4.5f,0.1f) , new Vector3(25,180,0) , 1.2f );
	/// <summary>
	/// The Boss1 group uses 1.2, 0.8 and 1. The Boss2 preset sits far out at z 11 with 3, the same
	/// as AllZero.
	/// </summary>
	protected readonly MoveCameraData MoveCameraDataAttackModeAllZeroBoss1 = new MoveCameraData(new Vector3(0,0,0)    , new Vector3(0,0,0) , AttackModeCameraFov , new Vector3(0,2,3.5f) , new Vector3(17,180,0) , 1.2f );
	protected readonly MoveCameraData MoveCameraDataAttackModeAllZeroBoss11 = new MoveCameraData(new Vector3(0,0,0)    , new Vector3(0,0,0) , AttackModeCameraFov , new Vector3(0,2.5f,1.5f) , new Vector3(10,180,0) , 0.8f );
	protected readonly MoveCameraData MoveCameraDataAttackModeAllZeroBoss12 = new MoveCameraData(new Vector3(0,0,0)    , new Vector3(0,0,0) , AttackModeCameraFov , new Vector3(0,2.8f,1.3f) , new Vector3(17,180,0) , 1f );
	protected readonly MoveCameraData MoveCameraDataAttackModeAllZeroBoss2 = new MoveCameraData(new Vector3(0,0,0)    , new Vector3(0,0,0) , AttackModeCameraFov , new Vector3(0,4.5f,11) , new Vector3(15,180,0) , 3f ); // カメラワークデータ（1：音ゲー後）
	/// <summary>
	/// From 03 to 28, each second digit from 3 to 8 has three presets, with first digit 0, 1 and 2.
	/// The 0 presets use angle (x,170,10), the 1 presets (x,177 or 178,0), and the 2 presets
	/// (x,180,0).
	/// </summary>
	protected readonly MoveCameraData MoveCameraDataAttackModeAllZeroBoss03 = new MoveCameraData(new Vector3(0,0,0)    , new Vector3(0,0,0) , AttackModeCameraFov , new Vector3(-1,4.75f,2) , new Vector3(22,170,10) , 1.2f );
	protected readonly MoveCameraData MoveCameraDataAttackModeAllZeroBoss13 = new MoveCameraData(new Vector3(0,0,0)    , new Vector3(0,0,0) , AttackModeCameraFov , new Vector3(-0.2f,4.6f,1.5f) , new Vector3(20,177,0) , 1.2f );
	protected readonly MoveCameraData MoveCameraDataAttackModeAllZeroBoss23 = new MoveCameraData(new Vector3(0,0,0)    , new Vector3(0,0,0) , AttackModeCameraFov , new Vector3(0,2.5f,1.7f) , new Vector3(17,180,0) , 1f );
	protected readonly MoveCameraData MoveCameraDataAttackModeAllZeroBoss04 = new MoveCameraData(new Vector3(0,0,0)    , new Vector3(0,0,0) , AttackModeCameraFov , new Vector3(-1,4.1f,0.9f) , new Vector3(18,170,10) , 1.2f );
	protected readonly MoveCameraData MoveCameraDataAttackModeAllZeroBoss14 = new MoveCameraData(new Vector3(0,0,0)    , new Vector3(0,0,0) , AttackModeCameraFov , new Vector3(-0.2f,4.8f,1.1f) , new Vector3(18.5f,178,0) , 1.2f );
	protected readonly MoveCameraData MoveCameraDataAttackModeAllZeroBoss24 = new MoveCameraData(new Vector3(0,0,0)    , new Vector3(0,0,0) , AttackModeCameraFov , new Vector3(0,2.5f,2.3f) , new Vector3(17,180,0) , 1.2f );
	protected readonly MoveCameraData MoveCameraDataAttackModeAllZeroBoss05 = new MoveCameraData(new Vector3(0,0,0)    , new Vector3(0,0,0) , AttackModeCameraFov , new Vector3(-1,5,0.9f) , new Vector3(17.5f,170,10) , 1.2f );
	protected readonly MoveCameraData MoveCameraDataAttackModeAllZeroBoss15 = new MoveCameraData(new Vector3(0,0,0)    , new Vector3(0,0,0) , AttackModeCameraFov , new Vector3(-0.2f,4.5f,1.1f) , new Vector3(19,178,0) , 1.2f );
	protected readonly MoveCameraData MoveCameraDataAttackModeAllZeroBoss25 = new MoveCameraData(new Vector3(0,0,0)    , new Vector3(0,0,0) , AttackModeCameraFov , new Vector3(0,2.5f,2) , new Vector3(17,180,0) , 1.2f );
	protected readonly MoveCameraData MoveCameraDataAttackModeAllZeroBoss06 = new MoveCameraData(new Vector3(0,0,0)    , new Vector3(0,0,0) , AttackModeCameraFov , new Vector3(-0.5f,3.3f,-2) , new Vector3(18,170,10) , 1.5f );
	protected readonly MoveCameraData MoveCameraDataAttackModeAllZeroBoss16 = new MoveCameraData(new Vector3(0,0,0)    , new Vector3(0,0,0) , AttackModeCameraFov , new Vector3(-0.1f,3.5f,-1.2f) , new Vector3(18.5f,178,0) , 1.5f );
	protected readonly MoveCameraData MoveCameraDataAttackModeAllZeroBoss26 = new MoveCameraData(new Vector3(0,0,0)    , new Vector3(0,0,0) , AttackModeCameraFov , new Vector3(0,2.5f,2.3f) , new Vector3(17,180,0) , 1.5f );
	/// <summary>
	/// Boss07 and Boss17 hold the same values as Boss06 and Boss16.
	/// </summary>
	protected readonly MoveCameraData MoveCameraDataAttackModeAllZeroBoss07 = new MoveCameraData(new Vector3(0,0,0)    , new Vector3(0,0,0) , AttackModeCameraFov , new Vector3(-0.5f,3.3f,-2) , new Vector3(18,170,10) , 1.5f );
	protected readonly MoveCameraData MoveCameraDataAttackModeAllZeroBoss17 = new MoveCameraData(new Vector3(0,0,0)    , new Vector3(0,0,0) , AttackModeCameraFov , new Vector3(-0.1f,3.5f,-1.2f) , new Vector3(18.5f,178,0) , 1.5f );
	protected readonly MoveCameraData MoveCameraDataAttackModeAllZeroBoss27 = new MoveCameraData(new Vector3(0,0,0)    , new Vector3(0,0,0) , AttackModeCameraFov , new Vector3(-0.2f,1.7f,1) , new Vector3(20,180,0) , 1.5f );
	protected readonly MoveCameraData MoveCameraDataAttackModeAllZeroBoss08 = new MoveCameraData(new Vector3(0,0,0)    , new Vector3(0,0,0) , AttackModeCameraFov , new Vector3(-1.3f,5.1f,-0.25f) , new Vector3(17.5f,170,10) , 1.5f );
	/// <summary>
	/// Boss18 has the same position and angle as Boss15, but uses 1.5 instead of 1.2.
	/// </summary>
	protected readonly MoveCameraData MoveCameraDataAttackModeAllZeroBoss18 = new MoveCameraData(new Vector3(0,0,0)    , new Vector3(0,0,0) , AttackModeCameraFov , new Vector3(-0.2f,4.5f,1.1f) , new Vector3(19,178,0) , 1.5f );
	protected readonly MoveCameraData MoveCameraDataAttackModeAllZeroBoss28 = new MoveCameraData(new Vector3(0,0,0)    , new Vector3(0,0,0) , AttackModeCameraFov , new Vector3(0.33f,3.2f,3.3f) , new Vector3(20,180,0) , 1.5f );

	/// <summary>
	/// The two presets before the appeal use a Y angle of 0, while the attack-mode presets use
	/// angles near 180. They run for 0.5 and then 1.5.
	/// </summary>
	readonly MoveCameraData MoveCameraDataBeforeAppeal_1 = new MoveCameraData(new Vector3(0,0,0)    , new Vector3(0,0,0) , PlayingCameraFov , new Vector3(0,2.5f,-5) , new Vector3(23,0,0) , 0.5f ); // カメラワークデータ（0：開始前）
	readonly MoveCameraData MoveCameraDataBeforeAppeal_2 = new MoveCameraData(new Vector3(0,0,0)    , new Vector3(0,0,0) , PlayingCameraFov , new Vector3(0,0.4f,-1.7f) , new Vector3(0,0,0) , 1.5f ); // カメラワークデータ（0：開始前）
	/// <summary>
	/// Applied in full to the BeforeAppeal_2 end position (0,0.4,-1.7), this gives (0,0.6,-2.2).
	/// </summary>
	readonly Vector3 BeforeAppeal_2CameraAdjustMax = new Vector3 (0f, 0.2f, -0.5f); // カメラの[CameraAdjustFov]が0の時にCameraに加算する値

	/// <summary>
	/// The outdoor medal preset faces Y 180, while the indoor and boss presets face Y 0. All three
	/// take GetMedalMoveCameraTime as their last argument.
	/// </summary>
	readonly MoveCameraData MoveCameraDataGetMedalOutDoor = new MoveCameraData(new Vector3(0,3,7)    , new Vector3(16,180,0) , NormalCameraFovAudience , new Vector3(0,1.14f,4.5f) , new Vector3(3,180,0) , GetMedalMoveCameraTime ); // アウト_アートマスク

	readonly MoveCameraData MoveCameraDataGetMedalInDoor = new MoveCameraData(new Vector3(0,3.5f,-5)    , new Vector3(17,0,0) , NormalCameraFovAudience , new Vector3(0,0.9f,-0.5f) , new Vector3(3,0,0) , GetMedalMoveCameraTime ); // イン_アートマスク
	readonly MoveCameraData MoveCameraDataGetMedalBoss = new MoveCameraData(new Vector3(0,0.9f,-4)    , new Vector3(0,0,0) , NormalCameraFovAudience , new Vector3(0,0.9f,-2) , new Vector3(0,0,0) , GetMedalMoveCameraTime ); // ボス_アートマスク
	/// <summary>
	/// Applied in full to a position such as (0,0.9,-2), this gives (0,1.4,-4.5).
	/// </summary>
	readonly Vector3 GetMedalCameraAdjustMax = new Vector3 (0f, 0.5f, -2.5f); // カメラの[CameraAdjustFov]が0の時にCameraに加算する値

	/// <summary>
	/// The skip move takes 0.2.
	/// </summary>
	readonly float GetMedalSkipCameraTime = 0.2f;

	/// <summary>
	/// Not serialized, so the array always has exactly one CameraMoveWork slot.
	/// </summary>
	private CameraMoveWork[] CameraMove = new CameraMoveWork[1]; // カメラ操作用ワーク
	#endregion カメラモード

	#region 譜面情報
	/// <summary>
	/// The mode starts at MusicMode.Normal. The normal score list and the attack-mode score list
	/// are separate, both created empty.
	/// </summary>
	protected MusicMode CurrentMusicMode = MusicMode.Normal;
	List<MusicGameBase.MusicScore> MusicScoreList = new List<MusicScore>();
	List<MusicGameBase.MusicScore> MusicScoreListAtk = new List<MusicScore>(); // 攻撃モード用譜面情報
	protected List<MusicGameBase.MusicScore> CurrentButtonList = new List<MusicScore>();
	/// <summary>
	/// All score counters start at 0. The warning-play start flag starts false.
	/// </summary>
	int MusicScoreCounter;
	int MusicScoreCounterOmen;
	int MusicScoreCounterWaza;
	int MusicScoreCounterStart;
	int MusicScoreCounterWarningPlayStart;
	bool IsWarningPlayStart;
	int WarningPlayStartEndTime;
	int WarningPlayXpos;
	int WarningPlayYpos;
	/// <summary>
	/// Starts at 0.0.
	/// </summary>
	float TagExeSkipTimer = 0.0f;
	int MusicScoreCounterWarningPlayEnd;
	int MusicScoreCounterWarningPlayStartBefore;
	/// <summary>
	/// The start-before judge time is 2000 and the end-before judge time is 2500, 500 apart. The
	/// three skip times that follow are floats: 4, 1 and 2.
	/// </summary>
	readonly int WarningPlayStartBeforeJudgeTime = 2000;
	readonly int WarningPlayEndBeforeJudgeTime = 2500;
	readonly float WarningPlayStartBeforeSkipTime = 4f;
	readonly float WarningPlayStartSkipTime = 1f;
	readonly float WarningPlayEndBeforeSkipTime = 2f;

	#region 訪問前
	/// <summary>
	/// Starts false.
	/// </summary>
	bool IsBeforeAppeal;
	#endregion 訪問前
	#endregion 譜面情報

	#region 応援ワザ
	/// <summary>
	/// The appeal flags start false and the displayed appeal score starts at 0.
	/// </summary>
	protected bool IsAppealWaza;
	protected bool IsAppealResultAttackMode; // 攻撃モード用応援ワザリザルトを呼び出したか
	protected bool IsAppealWazaScore;
	protected int AppealWazaScore; // 応援ワザ表示（数字）
	#endregion 応援ワザ

	/// <summary>
	/// The number sprites and the tens and ones images are serialized arrays. Their sizes come from
	/// the component.
	/// </summary>
	[SerializeField]
	private Sprite[] SpriteButtonNumbers; // ボタン音ゲーの数字.
	[SerializeField]
	private Image[] ImageTapNumbers;
	[SerializeField]
	private Image[] ImageTapNumberTens;
	[SerializeField]
	private Image[] ImageTapNumberOnes;
	[SerializeField]
	private GameObject[] FlickNumberBases;
	/// <summary>
	/// The event times are longs, while the pre-tap and pre-long values next to them are ints.
	/// </summary>
	int ButtonNumber;
	long ButtonNumberEventTime;
	long SameTimeEventTime;
	int EventTimePreTapAndFlick;
	int TagPreTapAndFlick;
	int EventTimePreLong;
	int TagPreLong;

	#region 攻撃モード用応援ワザ
	/// <summary>
	/// Input starts closed, and the button count starts at 0.
	/// </summary>
	bool IsWazaInputOk;
	int WazaButtonCount;
	/// <summary>
	/// Indexed [row, column], row 0 to 5 and column 0 to 4. Any other index throws
	/// IndexOutOfRangeException.
	/// </summary>
	readonly bool[,] AppealWazaOnTable = {
		{ false, false, false,false,false },
		{ false,false,true,false,false },
		{ false,true,false,true,false},
		{ true,false,true,false,true },
		{ true,false,true,true,true },
		{ true,true,true,true,true },
	}; // 攻撃モード用応援ワザパラメータ
	/// <summary>
	/// Starts at 0.
	/// </summary>
	int AppealWazaCallCount;
	#endregion 攻撃モード用応援ワザ

	#region ボタンバー情報（予告用）
	/// <summary>
	/// The same-time lag is 10. The bar lifetime is a long, 100L.
	/// </summary>
	readonly int ButtonSameTimeLag = 10;
	readonly long ButtonBarLifeTime = 100L;
	/// <summary>
	/// The tap, long and flick bar radii are 70, 110 and 30. The long radius is 40 more than the
	/// tap radius.
	/// </summary>
	readonly float TapButtonBarRadius = 70f;
	readonly float LongButtonBarRadius = 110f;
	readonly float FlickButtonBarRadius = 30f; //Oldは2.9
	#endregion ボタンバー情報（予告用）

	#region ボタン情報
	/// <summary>
	/// These six counters and AtkObjCount all start at 0.
	/// </summary>
	int TapCount; // 下記チュートリアル・ビジュアライズ用
	int LongCount; // 下記チュートリアル・ビジュアライズ用
	int ManyCount; // 下記チュートリアル・ビジュアライズ用
	int FlickCount; // 下記チュートリアル・ビジュアライズ用
	int WazaCount; // 下記チュートリアル・ビジュアライズ用
	int AtkCount; // 下記チュートリアル・ビジュアライズ用
	int AtkObjCount;
	/// <summary>
	/// Internal and created empty, so other classes in the assembly share this one list instance.
	/// </summary>
	internal List<GameObject> GoButtonBars = new List<GameObject>(); // ボタンバー格納
	List<MusicGameBase.MusicScore> AtkButtonOmenList = new List<MusicScore>();
	/// <summary>
	/// The minimum flick input time is 200.
	/// </summary>
	readonly int FlickInputTimeLimitMin = 200;
	#endregion ボタン情報

	#region 攻撃ボタン情報
	/// <summary>
	/// Holds the pre-appeal coroutine. It is null until one is stored.
	/// </summary>
	IEnumerator coroutineBeforeAppeal; // 開始前演出

	readonly float AtkButtonUnitPosX = 310; // 攻撃ボタン妖怪配置座標
	/// <summary>
	/// The near base Y (-400) sits 40 below the base Y (-360).
	/// </summary>
	readonly float AtkButtonBasePosY = -360;
	readonly float AtkButtonAdjustPosY = 130;
	readonly float AtkButtonBasePosYNear = -400;
	/// <summary>
	/// The audience button offset in X is 140 when far and 200 when near, a gap of 60.
	/// </summary>
	readonly float AudienceYoukaiFarButtonAdjustPosX = 140;
	readonly float AudienceYoukaiNearButtonAdjustPosX = 200;
	readonly float AudienceYoukaiButtonUnderPosY = 100;
	readonly float AudienceYoukaiButtonSizePosY = 300;
	readonly float AudienceYoukaiUnderPosZ = 2.7f;
	readonly float AudienceYoukaiSizePosZ = 4;
	readonly float AdjsustAddPosXNear = 70;
	readonly float AdjsustMulePosXNear = 0.9f;
	readonly float AdjsustMulePosXiPhoneX = 0.9f;
	readonly float AdjsustMulePosYiPhoneX = 0.9f;
	readonly float AdjsustMulePosYLongiPhoneX = 0.9f;
	readonly float PanelSizeZNear = 200;
	readonly int AtkObjFlickPosAdjust = 90;
	readonly float AdjsustMulePosYFlickDowniPhoneX = 0.8f;
	/// <summary>
	/// Holds 5, the same value as the const ArtistMax. It is a separate readonly field.
	/// </summary>
	readonly int ArtistCharaMax = 5; // 攻撃力メタパニアキャラクター基準値(他と統一した方が順当かも)
	/// <summary>
	/// Eight, the same count as CmpValueAddTable.
	/// </summary>
	const int AttakcButtonCharaMax = 8;

	List<AttakcButtonCharaInfo> NextCharaInfoList = new List<AttakcButtonCharaInfo>();
	/// <summary>
	/// The invalid agility and invalid number are both -1, a value that is outside every index
	/// range.
	/// </summary>
	const int InvalidAgility = -1;
	const int InvalidNumber = -1;
	const float CmpValueLarge = 10000.0f;
	/// <summary>
	/// Eight addends, read from GameConstantDatabase at run time. Priority follows the size of each
	/// addend, not its position in the array.
	/// </summary>
	float[] CmpValueAddTable = new float[8]; // ソート優先項目順

	/// <summary>
	/// Ends in an underscore, so a suffix appended to it forms a complete parameter name.
	/// </summary>
	readonly string OrderParamNameBase = "ATTACK_TAP_APPEAR_ORDER_";
	#endregion 攻撃ボタン情報

	/// <summary>
	/// Starts false.
	/// </summary>
	bool IsAudienceAttackOff; // 実行中お客様攻撃力調整無の時true
	/// <summary>
	/// The area ids are 1 and 2. The stage id that needs the move is 3.
	/// </summary>
	readonly int FirstAreaID = 1; //エリア番号最初
	readonly int SecondAreaID = 2; //エリア番号次
	readonly int SecondAreaStageID = 3; //上記の移行必要ステージID
	int TagLongCharaNum; // ロングノーツの終了妖怪番号

	/// <summary>
	/// The on-time factor is 0.93 and the fade-out time is 0.14.
	/// </summary>
	readonly float TapOnTimeParcent = 0.93f; // タップ応援ワザ用ボタンオン時間
	readonly float TapOffTime = 0.14f; // タップ応援ワザ用フェードアウト時間
	protected readonly int JudgeTimingLongAdd = 200; // ロング最終判定時間
	/// <summary>
	/// Three entries, all -1, the same count as AudienceMax.
	/// </summary>
	int[] AppealWazaCharaNumTable = new int[]{-1,-1,-1};
	/// <summary>
	/// Five entries, one per TapSeCategory, all null until assigned.
	/// </summary>
	string[] TapSeNames = new string[5];
	/// <summary>
	/// Four suffixes held as strings, so they match only as exact text.
	/// </summary>
	readonly string[] ReplacedMusicNumbers = {
		"_01",
		"_02",
		"_03",
		"_04",
	}; // 妖怪に置き換えて良い楽曲ID（神楽、悪路王更夜叉も用意がある先第7楽曲）
	/// <summary>
	/// Four rows of three suffixes, the same count as ReplacedMusicNumbers. The suffixes are strings,
	/// so any comparison is textual, not numeric.
	/// </summary>
	readonly string[][] ReplaceMusicNumbers = {
		new string[]{"_01","_11","_21"},
		new string[]{"_02","_12","_22"},
		new string[]{"_03","_13","_23"},
		new string[]{"_04","_14","_24"},
	}; // 置き換え後の楽曲ID
	/// <summary>
	/// A readonly int of 3 used for the score result display.
	/// </summary>
	readonly int ScoreResutFixNumber = 3; // スコアリザルト表記補正値

	#region ゲーム検証用機能
	/// <summary>
	/// Starts false.
	/// </summary>
	bool IsMonitoringLoopSeStop = false;
	/// <summary>
	/// One flag per long-tap slot (LongMax).
	/// </summary>
	bool[] LongTapFlags = new bool[LongMax];
	/// <summary>
	/// One counter per many-tap slot (ManyMax).
	/// </summary>
	float[] ManyTapCounts = new float[ManyMax];
	List<int> AtkButtonTagPreList = new List<int>(); // 攻撃モード用終了テキスト通知用タグ相方向けの一時保管用(最大4)
	#endregion ゲーム検証用機能

	#region チュートリアル用補正値
	/// <summary>
	/// The arrow factor starts at 1. The two fixed tutorial values beside it are 1.78 and 1.8.
	/// </summary>
	protected float TutorialArrowAdjustPosY = 1f;
	readonly float TutorialArrowAdjustStanderd = 1.78f;
	readonly float TutorialArrowAdjustMule = 1.8f;
	#endregion チュートリアル用補正値

	#region ライブ画面デザイン機能追加(iPhoneX機種の場合にButton類が画面外に行かないように調整したり)
	/// <summary>
	/// Starts false. The serialized roots below are the UI groups this section adjusts.
	/// </summary>
	protected bool IsiPhoneX;
	[SerializeField]
	private GameObject MaskiPhoneX;
	[SerializeField]
	private GameObject ClearGaugeRoot;
	[SerializeField]
	private GameObject HitPointGaugeRoot;
	[SerializeField]
	private GameObject SkillRoot;
	[SerializeField]
	private GameObject FavoriteBalloonRoot;
	[SerializeField]
	private GameObject SkipButtonBaseRoot;

	/// <summary>
	/// A factor of 0.912, so an element 100 units wide becomes 91.2.
	/// </summary>
	readonly float LiveiPhoneScale = 0.912f;
	#endregion ライブ画面デザイン機能追加(iPhoneX機種の場合にButton類が画面外に行かないように調整したり)

	/// <summary>
	/// Takes the value of the const CmpValueLarge, 10000, when the instance is built.
	/// </summary>
	readonly float SureFirstDistanceNear = CmpValueLarge; // 攻撃妖怪表示位置が近い場合の初撃距離差

	/// <summary>
	/// The frame count starts at 0 and the previous time at 0.0.
	/// </summary>
	int FrameCount;

	float PrevTime;
	GameObject VerifyModelBases; // 追加表示モデル格納用
	/// <summary>
	/// Created empty. The two readonly vectors after it are fixed and cannot be reassigned.
	/// </summary>
	List<GameObject> VerifyModelList = new List<GameObject>();
	readonly Vector3 VerifyModelAddPosTable = new Vector3(-1,0.2f,2); // 追加モデル追加座標
	readonly Vector3 VerifyModelAdjustPosMule = new Vector3(0.25f,0.1f,0.4f); // 追加モデル補正座標

	#region ライブチュートリアル
	LiveTutorialManager LiveTutorialManager;
	LiveTutorialResources LiveTutorialResources;
	protected bool IsLiveTutorial;
	/// <summary>
	/// The tutorial folder path ends in a slash, so the canvas, rhythm, battle and boss prefab
	/// names can be appended directly. Each name must match its prefab as exact text.
	/// </summary>
	readonly string LiveTutorialPrefabsPath = "Prefabs/Live/Tutorial/";
	readonly string LiveTutorialCanvas = "LiveTutorialCanvas";
	readonly string LiveTutorialRhythm = "LiveTutorialRhthum";
	readonly string LiveTutorialBattle = "LiveTutorialBattle";
	readonly string LiveTutorialBoss = "LiveTutorialBattleBoss";
	/// <summary>
	/// Starts true.
	/// </summary>
	bool IsTutorialLiveBattleFirst = true;
	#endregion ライブチュートリアル

	/// <summary>
	/// Separate from YoukiGaugeCountMax (4). One is a float fill amount and the other an int
	/// count.
	/// </summary>
	readonly float YoukiGaugeMax = 100f; // ゲージ満タンになるまでに必要な値
	/// <summary>
	/// Starts at 0.
	/// </summary>
	int TutorialCharaNum; // チュートリアル妖怪キャラ番号

	[SerializeField]
	private GameObject FullComboMaskBg;

	[SerializeField]
	private CheckTapSeReq CheckTapSeReq;

	/// <summary>
	/// Starts true, unlike the other pause-related flags, which start false.
	/// </summary>
	bool DebugPauseStatus = true;

	/// <summary>
	/// x runs from -1.5 to 1.5, z is 2 except 1.5 for the middle one. This gives five positions, one
	/// for each of the five artist slots.
	/// </summary>
	readonly Vector3[] ArtistYoukaiPosition = {
		new Vector3(-1.5f,0f,2f) ,
		new Vector3(-0.55f,0f,2f) ,
		new Vector3(0f,0f,1.5f) ,
		new Vector3(0.55f,0f,2f) ,
		new Vector3(1.5f,0f,2f) ,
	}; // アーチスト妖怪位置対応表

	/// <summary>
	/// Starts as 0 to 4 in order, one number per artist slot. It is protected, so subclasses can
	/// reorder it.
	/// </summary>
	protected int[] selectCharaNumber = {0,1,2,3,4};
	protected int[] UserYoukaiIds;
	protected String LiveStageModelPath;
	protected String AudienceStageModelPath;
	protected String AttackModeStageModelPath;
	/// <summary>
	/// AudienceDispCount starts at 0. AudienceCountCenter is fixed at 7.
	/// </summary>
	protected int AudienceDispCount; // 表示中のお客様数
	protected readonly int AudienceCountCenter = 7; // 中央配置時は常にお客様数7とする
	protected List<GameObject> AudienceCharacters = new List<GameObject>(); // お客様妖怪モデル
	/// <summary>
	/// Starts false.
	/// </summary>
	protected bool IsCreateAudienceCharacters;
	protected List<Animator> AudienceCharacterAnimators = new List<Animator>(); // お客様妖怪Animator
	protected Animator BossAnimator;
	/// <summary>
	/// Index 0 holds null and indexes 1 to 3 hold AudiencePositionOne to AudiencePositionThree. An
	/// audience count of 1 to 3 therefore reads its own position array directly, and a count of 0
	/// reads null.
	/// </summary>
	protected List<Vector3[]> AudiencePositionList = new List<Vector3[]>
	{
		null,
		AudiencePositionOne,
		AudiencePositionTwo,
		AudiencePositionThree,
	};
	/// <summary>
	/// (0,180,0) is a half turn about Y.
	/// </summary>
	readonly Vector3 InitBossEulerAngles = new Vector3(0,180,0); // ボスrotation初期値
	protected AudienceYoukaiManager AudienceManager;
	/// <summary>
	/// Sized by AudienceDispCountMax. Every entry is null until an audience youkai is stored in it.
	/// </summary>
	protected AudienceYoukaiOne[] StageAudienceYoukais = new AudienceYoukaiOne[AudienceDispCountMax];
	/// <summary>
	/// Starts at 0.
	/// </summary>
	protected int LastZeroIndex; // 残りHP0妖怪のているインデックス
	protected AudienceBossBase BossController;
	/// <summary>
	/// Has the same value as InitBossEulerAngles. It is not readonly, so it can be reassigned.
	/// </summary>
	protected Vector3 AttackStageReverseEulerAngle = new Vector3(0,180,0);
	/// <summary>
	/// Starts at 2 and holds the stage id, so it can be restored after the tutorial.
	/// </summary>
	int TutorialLiveStageID = 2; // ライブ開始時のステージIDの記憶用(チュートリアル終了後、ステージID戻す)
	/// <summary>
	/// Three entries, one per audience slot. Indexes 0 to 2 are valid.
	/// </summary>
	protected readonly int[] AudienceAttribute = {2,3,1}; // お客様妖怪属性
	/// <summary>
	/// A scale of 10.
	/// </summary>
	readonly float DefaultAuddienceModelScale = 10; // お客様妖怪未使用アニメ
	/// <summary>
	/// A collider height of 4. It is paired with the four-entry center and radius tables around it.
	/// </summary>
	readonly float AudienceColliderHeight = 4;
	/// <summary>
	/// Four entries indexed by audience size, the same count as AudienceRadiusTables. An index of 4
	/// or more into either throws IndexOutOfRangeException.
	/// </summary>
	readonly float[] AudienceColliderCenterYTables = {0.3f,-0.2f,0 ,0.5f};
	readonly float[] AudienceRadiusTables = {0.7f,0.3f,0.7f,1.25f};
	/// <summary>
	/// An effect Y of 1.
	/// </summary>
	readonly float DefaultAdjustEffectPosY = 1; // お客様妖怪出現演出y座標
	/// <summary>
	/// Starts false.
	/// </summary>
	bool IsCharaOffScreenPos; // キャラ場外配置用(お相手妖怪演出、ボス専用攻撃演出、ボス撃破演出で利用想定)
	/// <summary>
	/// Starts at 0.
	/// </summary>
	int AudienceDeadCount;
	/// <summary>
	/// Five values that never decrease, 0.14, 0.17, 0.2, 0.22 and 0.22. The last two are equal. The
	/// array is not readonly.
	/// </summary>
	float[] AppealWazaFireableBoardAjustYs = {0.14f,0.17f,0.2f,0.22f,0.22f};
	readonly float AppealWazaFireableBoardPosZ = -0.1f; // 応援ワザ発動可能看板の座標(進行方向と逆向きに回転のため、設置対象物より装置側に置く、ボード定義:剣)
	/// <summary>
	/// A divisor of 50, so an X of 100 becomes 2.
	/// </summary>
	readonly float AppealWazaFireableBoardPosXDiv = 50; // 進行方向対して水平になるようにするための除算値
	readonly String AttackStageEtcPath = "3D/bg/Audience/Attack_phase1/AttackStagePhase1Etc";
	/// <summary>
	/// Starts false.
	/// </summary>
	bool IsCreateStage; // ステージ生成済み
	/// <summary>
	/// The normal background offset is -1000 on Y, while the attack-mode background offset is -20.
	/// Both on-screen flags start true.
	/// </summary>
	readonly float StageBgAddPosY = -1000f;
	bool IsStageBgOnScreen = true;
	readonly float AttackModeStageBgAddPosY = -20f;
	bool AttackModeIsStageBgOnScreen = true;

	#region スキルリング
	/// <summary>
	/// The skill content and skill data lists start empty. IsSkillExecuted starts false and
	/// EffectValue starts at 0.
	/// </summary>
	List<SkillContent> SkillContentList = new List<SkillContent>();
	List<SkillData> SkillDataList = new List<SkillData>();
	bool IsSkillExecuted;
	float EffectValue; // スキルリングのパーティクル機能用 
	#endregion スキルリング

	#region ノート検証用
	/// <summary>
	/// The appear time is a long and the circle-in time is a float.
	/// </summary>
	long ButtonAppearTime; // ボタンバー出現時間
	float CircleInTime; // 円出現時間補正値

	#endregion ノート検証用

	#region ゲージ更新用
	/// <summary>
	/// These gauge, combo and name controllers are internal and serialized. Their values come from
	/// the component.
	/// </summary>
	[SerializeField]
	internal ClearGaugeController ClearGaugeController; // 進行度ゲージ
	[SerializeField]
	internal HitPointGaugeController HitPointGaugeController; // hpゲージ(通常)
	[SerializeField]
	internal HitPointGaugeAttackModeController HitPointGaugeAttackModeController; // hpゲージ(攻撃モード)
	[SerializeField]
	protected AudienceYoukaiHpGaugesManager AudienceYoukaiHpGaugesManager;
	[SerializeField]
	internal AudienceGaugeController AudienceGaugeController; // お客様ゲージ
	[SerializeField]
	internal ComboController ComboController; // コンボ(通常)
	[SerializeField]
	internal ComboController ComboControllerAttackMode; // コンボ(攻撃モード)
	[SerializeField]
	internal GameObject AttackModeGauges; // 攻撃モード用ゲージ格納オブジェクト
	[SerializeField]
	internal ComboScorePlus ComboScorePlus; // コンボスコア(通常)
	[SerializeField]
	internal YoukiGaugeController YoukiGaugeController; // 酒呑童子ゲージ
	[SerializeField]
	internal AudienceYoukaiNameController AudienceYoukaiNameController; // お客様名
	[SerializeField]
	internal AudienceYoukaiMessageController AudienceYoukaiMessageController; // お客様面白セリフ
	#endregion ゲージ更新用

	#region ダメージ関連
	/// <summary>
	/// The ordinary damage controller is private, while the boss-dead controller is protected.
	/// </summary>
	[SerializeField]
	private DamageBaseController DamageBaseController;
	[SerializeField]
	protected DamageBaseController DamageBaseControllerBossDead;

	[SerializeField]
	protected HpDamageFlashController HpDamageFlashController; // ダメージフラッシュ
	#endregion ダメージ関連

	#region 期待度パネル表示機能情報
	/// <summary>
	/// Serialized. The panel object and its controller are separate references.
	/// </summary>
	[SerializeField]
    private GameObject AlertStartPanel;
	[SerializeField]
    private AlertStartPanelController AlertStartPanelController;

	readonly float ScaleInOutTime = 0.1f;
	/// <summary>
	/// Holds the image currently being scaled, so a later scale-in or scale-out can target it. Each
	/// scale step takes ScaleInOutTime (0.1 s).
	/// </summary>
	UnityEngine.UI.Image ImageScaleiTween;
	#endregion 期待度パネル表示機能情報

	#region 貪欲なスキル情報
	/// <summary>
	/// Serialized.
	/// </summary>
	[SerializeField]
	protected FavoriteBalloonController FavoriteBalloon;
	#endregion 貪欲なスキル情報

	#region システムウィンドウとメダル情報
	/// <summary>
	/// The system window and the medal pieces are internal and serialized.
	/// </summary>
	[SerializeField]
	internal SystemWindow SystemWindow;

	[SerializeField]
	internal GameObject MedalBase;
	[SerializeField]
	internal GameObject Medal;
	[SerializeField]
	internal Image MedalFace;
	[SerializeField]
	internal Image MedalAttribute;
	[SerializeField]
	internal Image MedalFrame;
	[SerializeField]
	internal Image MedalRank;
	[SerializeField]
	internal Sprite[] SpriteMedalRanks;

	[SerializeField]
	internal GameObject RankBase;

	// スキップボタン
	[SerializeField]
	protected GameObject SkipButton;
	#endregion システムウィンドウとメダル情報

	/// <summary>
	/// Both lists are serialized. The empty lists created here are only what a freshly added
	/// component starts with.
	/// </summary>
	[SerializeField]
	private List<GameObject> InstantiatedPrefabs = new List<GameObject>();
	[SerializeField]
	private List<GameObject> InstantiatedEffects = new List<GameObject>();

	#region ノート検証用
	#region ノート画像
	/// <summary>
	/// The ring sprite arrays take their sizes from the component, separately from the name tables
	/// below.
	/// </summary>
	[SerializeField]
    private Sprite[] SpriteRedRings;
	[SerializeField]
    private Sprite[] SpriteBlueRings;
	[SerializeField]
    private Sprite[] SpriteBlueRingsBoss;
	[SerializeField]
	private Sprite[] SpriteBlueRingsBossSametime;

	[SerializeField]
    private Sprite[] SpriteAppearRings;
	[SerializeField]
    private Sprite[] SpriteAttackModeAppealRings;
	[SerializeField]
    private Sprite[] SpriteAttackModeAudienceRings;
	[SerializeField]
    private Sprite[] SpriteAtkObjRings;
	[SerializeField]
    private Sprite[] SpriteLongRings;
	[SerializeField]
    private Sprite[] SpriteLongRingsBoss;
	[SerializeField]
    private Sprite[] SpriteManyRings;
	[SerializeField]
    private Sprite[] SpriteFlickRings;
	[SerializeField]
    private Sprite[] SpriteScores;
    #endregion ノート画像

	/// <summary>
	/// Five counts, each 1. The array is not readonly, so its entries can change.
	/// </summary>
	int[] NeededSoulCounts = {1,1,1,1,1}; // 上記の数を格納
	readonly string[] NormalRedRingNames = {"normal_ring_red_03_1","normal_ring_red_03_2","normal_ring_red_03_3"};
	readonly string[] NormalBlueRingNames = {"normal_ring_blue_03_1","normal_ring_blue_03_2","normal_ring_blue_03_3"};
	readonly string[] AppealRingNames = {"appeal_ring_1","appeal_ring_2","appeal_ring_3"};
	/// <summary>
	/// Holds four names, one more than the three-name tables around it, so valid indexes run 0 to
	/// 3.
	/// </summary>
	readonly string[] LongRingNames = {"normal_ring_yellow_1","normal_ring_yellow_2","normal_ring_yellow_3","normal_ring_yellow_4"};
	/// <summary>
	/// Holds four names like LongRingNames, so valid indexes run 0 to 3.
	/// </summary>
	readonly string[] ManyRingNames = {"shots_ring2_1","shots_ring2_2","shots_ring2_3","shots_ring2_3"};
	readonly string[] AttackModeBossRingNames = {"attack_mode_boss_1","attack_mode_boss_2","attack_mode_boss_3"};
	readonly string[] AttackModeBossSameTimeRingNames = {"attack_mode_sametime_boss_1","attack_mode_sametime_boss_2","attack_mode_sametime_boss_3"};
	readonly string[] AttackModeAppealRingNames = {"attack_mode_appeal_1","attack_mode_appeal_2","attack_mode_appeal_3"};
	readonly string[] AttackModeAudienceRingNames = {"attack_mode_audience_1","attack_mode_audience_2","attack_mode_audience_3"};
	readonly string[] AttackModeObjRingNames = {"attack_mode_atk_obj_1","attack_mode_atk_obj_2","attack_mode_atk_obj_3"};
	readonly string[] AttackModeLongBossRingNames = {"attack_mode_long_ring_1","attack_mode_long_ring_2","attack_mode_long_ring_3"};
	/// <summary>
	/// Three entries, like most ring tables, so valid indexes stop at 2.
	/// </summary>
	readonly string[] AttackModeFlickRingNames = {"attack_mode_flick_1","attack_mode_flick_2","attack_mode_flick_3"}; // フリックボタン
	/// <summary>
	/// Twelve names in six on/off pairs. Each even index 2k holds an on name and the next odd index
	/// 2k+1 holds the matching off name.
	/// </summary>
	readonly string[] AttackModeButtonsNames = {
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
	}; // ボタン色
	/// <summary>
	/// The compiler does not tie this const to the length of AlertStartPanelFileNames. Update both
	/// together.
	/// </summary>
	const int AlertStartPanelFileNameCount = 7;
	/// <summary>
	/// Seven sprite names, AlertStartPanelFileNameCount of them.
	/// </summary>
	readonly string[] AlertStartPanelFileNames = {
		"img_alert_dropping2",
		"img_alert_dropping1",
		"img_alert_base",
		"img_alert_base",
		"img_alert_tipstex",
		"img_alert_text",
		"img_alert_text_white",
	};
	#endregion ノート検証用

	/// <summary>
	/// 9999999, seven nines.
	/// </summary>
	readonly int ScorePointLimit = 9999999; // 任意のスコアポイント数値

	/// <summary>
	/// Serialized.
	/// </summary>
	[SerializeField]
	private TapScoreEffectsManager TapScoreEffectsManager;

	/// <summary>
	/// 0.85 of 1000 is 850. The second value is a long, 1000L.
	/// </summary>
	readonly float CircleInTimePercentage = 0.85f; // 円出現時間補正値
	readonly long CircleInTimePercentageAdjust = 1000L;
	/// <summary>
	/// Starts at 0. It sits beside a fixed factor of 0.2.
	/// </summary>
	long LongTapEventTimeAdjust; // ロング出現時間補正値
	readonly float LongTapEventTimeAdjustArea = 0.2f;

	#region フリック予告機能実装
	[SerializeField]
	private TapEffectsManager TapEffectsManager;

	#region フリック時間
	// Start, 円小さくなって終わりの2パターンあり
	readonly float ButtonBarInvalidDistance = 20f; // バーの見た目が表示されない距離
	/// <summary>
	/// Negative, unlike ButtonBarInvalidDistance (20).
	/// </summary>
	readonly float FlickRingDistance = -200f; // スタート地点からの距離
	#endregion フリック時間
	#endregion フリック予告機能実装

	/// <summary>
	/// Five values, all 0.
	/// </summary>
	int[] ClearRankValues = new int[5];

	/// <summary>
	/// The clear and hit-point gauge moves take 0.5 each, and the audience gauge move takes 0.2.
	/// </summary>
	readonly float ClearGaugeMovePosXBarTime = 0.5f; // ゲージ押し出し時間
	readonly float HitPointGaugeMovePosXBarTime = 0.5f;
	readonly float AudienceGaugeMovePosXBarTime = 0.2f;

	#region スキルリング
	/// <summary>
	/// Serialized.
	/// </summary>
	[SerializeField]
    private Animator SkillExecutedAnim;
	#endregion スキルリング

	#region 属性水晶
	[SerializeField]
	private Sprite[] CharaAttributeSprites;
	[SerializeField]
	private Sprite[] CharaAttributeWakuSprites;
	[SerializeField]
	private Sprite[] CharaAttributeEyeSprites;
	/// <summary>
	/// Five slots, all null at first. The small-card name prefix ends in an underscore, so an id
	/// can be appended to it.
	/// </summary>
	private Sprite[] CharaFaceSprites = new Sprite[5]; // キャラフェイス(スモール)
	readonly string SmallCardPathCommonName = "YAListIcon_";
	#endregion 属性水晶

	#region お客様アイテムドロップ表示
	[SerializeField]
	private AudienceYoukaiItemsManager AudienceYoukaiItemsManager;

	/// <summary>
	/// -1 is outside every index range. The reward item wait is 2.5.
	/// </summary>
	readonly int InvalidItemIndex = -1;
	readonly float SetRewardItemWaitTime = 2.5f;
	#endregion お客様アイテムドロップ表示

	/// <summary>
	/// Serialized.
	/// </summary>
	[SerializeField]
	private Image AppealChanceBonusImage;

	/// <summary>
	/// Serialized.
	/// </summary>
	[SerializeField]
	private GameObject FadePanelEnd; // 終了時に使うフェード

	#region 唯一見えるbuild_num検証用機能
	/// <summary>
	/// Static, so one dictionary is shared by every instance of the class and outlives any single
	/// instance.
	/// </summary>
	private static Dictionary<string, int> apz = new Dictionary<string, int>();
	#endregion 唯一見えるbuild_num検証用機能

	#region Protected methods

	/// <summary>
	/// Every concrete subclass must override this. It takes no arguments and returns nothing.
	/// </summary>
	protected abstract void DoRestartScene();

	/// <summary>
	/// Takes the name of the next scene as a string. Every concrete subclass must override it.
	/// </summary>
	protected abstract void DoOnEnd(string nextScene);

	/// <summary>
	/// Every concrete subclass must override this to provide its own per-frame work.
	/// </summary>
	protected abstract void DoUpdate();

	/// <summary>
	/// Every concrete subclass must override this to start its own appeal-result handling.
	/// </summary>
	protected abstract void StartAppealWazaResult();
	#endregion
}
