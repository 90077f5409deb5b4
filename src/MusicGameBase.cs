using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public abstract partial class MusicGameBase : UseSceneBase {
	#region fields

	/// <summary>
	/// Unity never serializes const or readonly fields, so this value and every readonly table in
	/// this class can be changed only here in code. The inspector cannot override them.
	/// </summary>
	public const float RingReachingTime = 1f;
	private LiveDelivery ReceiveDeliveryData;
	private Boolean IsRestart;
	private bool IsCreatePerfomer; // Perfomerの作成済みフラグ
	/// <summary>
	/// Each path root ends with '/', so a file name can be appended directly. Keep the trailing
	/// slash if any root changes.
	/// </summary>
	protected readonly String EffectPathRoot = "Effect/MusicGame/Prefabs/";
	protected readonly String CameraPathRoot = "Data/";
	protected readonly String CameraCoefficientPathRoot = "Data/CameraCoefficient/";
	protected readonly String HitEffectPathRoot = "Effect/Battle/Prefabs/Hit_Ef_General/";
	protected readonly String StatusEffectPathRoot = "Effect/Battle/Prefabs/Status_Up/";
	readonly String SeCueNameFavoriteArtistYoukai = "se_51_3_big03";
	protected int CurrentBgmNumber; // 楽曲番号
	protected Difficulty CurrentDifficulty;
	protected bool IsGuestBoss; // ゲストボス
	int CurrentStageID; // ステージID

	string TransactionID; // トランザクションID
	bool IsSaveLive; // ライブ情報更新処理を行うか
	protected bool IsSaveLiveEnd; // ライブ情報更新終了
	internal UserYoukai[] DeliveryUserYoukais; // ユーザ妖怪補正
	internal int[] YoukaiAppealActivations; // 応援ワザ発動効果
	internal int[] DeliveryAudienceYoukaiIds; // お客様配置情報
	internal int[] DeliveryAudienceYoukaiLevels; // お客様レベル情報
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
	/// Unity serializes this field, so the array saved on the component replaces the new Image[5]
	/// written here. The size 5 is only the default for a freshly added component, so read Length
	/// rather than assuming 5. The same holds for the other serialized arrays below that are
	/// created with a size.
	/// </summary>
	[SerializeField]
	protected Image[] ImageTapBases = new Image[5]; // タップ（リズムゲーム）画像
	[SerializeField]
	protected Image[] ImageTapButtonWazas = new Image[2]; // タップ応援ワザボタン画像
	[SerializeField]
	protected Image[] ImageManyTapEtcs = new Image[4]; // 連打ケアレスミス防止モード背景画像
	[SerializeField]
	protected Image[] ImageManyTapCounts = new Image[4]; // 連打画像
	[SerializeField]
	protected Image[] ImageFlickCircles = new Image[3]; // フリック画像
	[SerializeField]
	protected Image[] ImageButtonMsgs = new Image[2]; // ボタンアニメーション通知メッセージ
	[SerializeField]
	private DrawButtonOmenController[] DrawButtonOmenControllers; // 予兆制御クラス
	[SerializeField]
    private AtkButtonController[] AtkButtonControllers;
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
	private AttackModeStateType AttackModeState;
	private ModeChangeStateType ModeChangeState;
	protected bool IsModeChangeSoon;

	protected AttackModeController[] AttackModeControllerList;
	
	internal Vector2[] CharaPanelPosList; // 攻撃モード用キャラパネル配置位置リストの受け渡し用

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
	private bool[] IsWeakAttacks;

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
	private int DebugMoveCharaNumber; // キャラ整理番号
	private string[] DebugSelectCharaNames; // キャラ変更用プレイヤー名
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
	private float[] DebugCameraMoveValues; // カメラ移動値
	private int DebugCameraCurrentMoveValue; // カメラ移動値現在の位置
	#endregion デバッグ用

	/// <summary>
	/// Not serialized, so the length is always 5 as written. Entries are null until assigned.
	/// </summary>
	protected Animator[] UnitAnime = new Animator[5];
	protected Animator player;
	protected Animator player_gakki;
	protected int SelectChara;
	protected int SelectWhellNumber;

	#region ゲージ・スコア・コンボ
	[SerializeField]
	private GameObject GoBgGauge;
	[SerializeField]
	private GameObject GoScore;
	[SerializeField]
	protected Image[] ImageScoreSmalls = new Image[4];
	[SerializeField]
	protected Sprite[] SpriteScoreNums = new Sprite[10];

	protected int ScorePoint = 0;
	/// <summary>
	/// A rate of 1.0 leaves the score unchanged.
	/// </summary>
	protected const float ScoreRateInit = 1.0f; // 標準スコア倍率
	LiveCalcController CalcController; // 計算用クラス
	int[] ScoreCounts;
	float HitPoint = 0;
	protected bool IsGameClearAttackMode;
	bool IsAudienceYoukaiDamage; // お客様HP変化フラグ
	int SuperDamageCount; // ハイスコアカウント数
	int BigDamageCount; // ビッグスコアカウント数
	bool IsHorizontalFlicked;
	bool IsUsedAppealSkill;
	/// <summary>
	/// A const is substituted at compile time, and the arrays below take their length from it when
	/// the component is created. Changing it resizes AudiencePoint and IsFirstClearPoints together.
	/// </summary>
	internal const int AudienceMax = 3; // 学習用/最大お客様数

	/// <summary>
	/// Every point starts at 0 and every flag starts false, one per audience slot up to
	/// AudienceMax.
	/// </summary>
	protected float[] AudiencePoint = new float[AudienceMax];
	protected bool[] IsFirstClearPoints = new bool[AudienceMax];
	float YoukiPoint = 0;

	float AppealGaugePointAdjustA;
	float AppealGaugePointAdjustB;
	float AppealGaugeCapacityOne;
	readonly int YoukiGaugeCountMax = 10;
	readonly int ArtistYoukaiModelIdOrochi = 22;
	readonly float AppealGaugeOrochiAdjust = 1.5f;

	protected int ComboCount = 0; // 現在のコンボ数
	protected int ComboCountMax = 0; // 最大コンボ数
	protected int ComboCountPrev = 0; // 現在のコンボ数(保存)
	protected bool ComboFull; //フルコンボ達成フラグ
	#endregion ゲージ・スコア・コンボ

	#region テキスト情報
	protected SimpleMsgController SimpleMsg;
	#endregion テキスト情報

	#region カメラ関連
	[SerializeField]
	protected AppealWazaController AppealController; // 応援ワザ情報表示用クラス
	protected int CameraType = 0; // 現在のカメラタイプ
	int CameraPrevType = 0; // 一つ前のカメラタイプ
	protected float CameraCounter = 0.0f;
	protected float CameraAction = 0.0f;

	/// <summary>
	/// Six entries, all with x = 0, so these corrections only move the camera in y and z.
	/// </summary>
	protected Vector3[] CameraPosFix = { // カメラ位置補正値
		new Vector3(0.0f, 16.7f, -21.1f),
		new Vector3(0.0f, 14.5f, -18.8f),
		new Vector3(0.0f, 12.5f, -16.9f),
		new Vector3(0.0f, 15.9f, -20.1f),
		new Vector3(0.0f, 22.1f, -26.8f),
		new Vector3(0.0f, 22.1f, -29.9f)
	};

	protected List<CameraPosCoefficient> CoefficientList;
	protected List<CameraPosCoefficient> AudienceCoefficientList;

    [SerializeField]
    private CameraLoader CameraDataLoader;
	protected List<MusicGameDefine.CameraData> AudienceCameraTransform;
	protected List<MusicGameDefine.CameraData> ncamTransform;
	#endregion カメラ関連

	#region ステージ変更関連
	/// <summary>
	/// Five slots each, matching UnitAnime. Entries are null until the stage objects are assigned.
	/// </summary>
	protected GameObject[] YoukaiList = new GameObject[5];
	protected GameObject[] InstrumentList = new GameObject[5];
	Animator[] YoukaiAnimList = new Animator[5];
	Animator[] InstrumentAnimList = new Animator[5];
	protected GameObject AppealBg2;
	protected GameObject SakuraBg;
	protected GameObject StageBg;
	StageGimmick StageBgGimmick;
	LoadLightmap StageBgLightMap;
	protected GameObject AudienceStageBg;
	protected GameObject[] AppealStage = new GameObject[5];
	protected Vector3[] AppealPosFix = { // 応援ワザ時の妖怪位置補正値(左右前足、助障害物)
		new Vector3(0.7f, 0.04f, 0.3f),
		new Vector3(0.7f, 0.03f, -0.3f),
		new Vector3(-3.6f, 0.01f, 0.0f),
		new Vector3(0.7f, 0.01f, -0.3f),
		new Vector3(0.7f, 0.01f, -0.3f)
	};
	/// <summary>
	/// Forty entries, indexes 0 to 39. Any other index throws IndexOutOfRangeException, so a new
	/// entry must be appended at the end to keep existing indexes meaning the same slot.
	/// </summary>
	protected int[] CharaSizeFix = { // キャラサイズ補正値
		20,	// (0)BASE=201:ミツマタノズチ
		20,	// (1)BASE=201:ミツマタノズチ
		20,	// (2)BASE=501:ダイコカイセンチョー
		20,	// (3)BASE=201:ミツマタノズチ
		20,	// (4)BASE=201:ミツマタノズチ
		10,	// (5)
		10,	// (6)
		5,	// (7)
		25,	// (8)
		15,	// (9)
		20,	// (10)BASE=1001:ヤメ・リンジャ先生
		15,	// (11)
		15,	// (12)
		15,	// (13)BASE=1006:ﾓｿﾓﾝﾓﾝ
		5,	// (14)
		10,	// (15)
		15,	// (16)BASE=1011:カブキロイド
		10,	// (17)
		15,	// (18)
		10,	// (19)
		25,	// (20)BASE=1016:銀河殺戮喇叭
		12,	// (21)
		12,	// (22)
		20,	// (23)
		17,	// (24)
		15,	// (25)BASE=1021:脱獄囚
		10,	// (26)
		15,	// (27)
		20,	// (28)
		20,	// (29)
		20,	// (30)BASE=1026:ごっごっご名付け親
		12,	// (31)
		10,	// (32)
		15,	// (33)
		16,	// (34)
		17,	// (35)BASE=1031:くそゆめ見が価値ノ
		20,	// (36)
		25,	// (37)
		25,	// (38)
		25	// (39)
	};
    [SerializeField]
	protected GameObject FadePanelAfterAppealWaza; // 応援ワザ後演出用フェード
	protected GameObject[] AppealChara = new GameObject[5]; // 応援ワザ演出用(弱点妖怪キャラクター)
	protected GameObject[] AppealGakki = new GameObject[5]; // 応援ワザ演出用(弱点妖怪楽器)

	#region 攻撃モード
	protected AppealWazaInfo CurrentAppealWazaInfo; // 現応援ワザ情報
	readonly int IntensivelineIndex = 5; // IntensivelineのIndex
	protected readonly int IntensivelineAttackModeIndex = 6; // IntensivelineのIndex
	#endregion 攻撃モード

	[SerializeField]
	protected Image AppearMsgPos; // 妖怪出現メッセージ出現位置
	[SerializeField]
	protected Image AppearWazaNamePos; // 応援ワザネーム出現位置
	[SerializeField]
	protected Image ImagePos; // ？？？出現位置

	protected readonly float AudienceResultTime = 12.0f; // お客様退場時間
	protected readonly float AudienceClearTime = 7.0f; // お客様ハートエフェクトの再生時間 トーク開始と同期を取る
	protected readonly float AudienceClimaxTime = 4.0f; // お客様歓声の再生時間
	protected readonly int AudienceHeart = 9; // 攻撃力ﾒﾀﾊﾟﾆｱにハートが出現する攻撃力
	protected bool IsAudienceReaction; // お客様アニメものちほど記述

	protected readonly Vector3 PlayStartCharaPosFix = new Vector3(-0.3f, 0.0f, 0.5f); // リザルト時全体妖怪位置補正値
	protected readonly Vector3 PlayStartCharaAngleFix = new Vector3(0.0f, -15.0f, 0.0f); // リザルト時全体妖怪角度補正値
	protected readonly Vector3 ResultCharaPosFix = new Vector3(0.0f, 0.0f, 15.0f); // リザルト時全体妖怪位置補正値

	protected readonly float SmokeDeleteTime = 2.0f; // スモークフェードアウト時間
	protected readonly float AudienceCharaDisableTime = 0.5f; // お客様非表示時間(リザルト用)
	protected readonly float AudienceCharaEnableTime = 0.8f; // リザルト用カメラ移動後お客様表示までの遅延時間
	protected bool IsBadScore; // アートゲージ空ゲームオーバー
	protected bool IsOutdoorStage;
	internal List<MedalItem> MedalItems; // 取得メダルリスト
	internal List<UserDropItem> DropItems; // 獲得アイテムリスト
	internal List<UserDropItem> AchieveItems; // 栄光の証アイテムリスト
	/// <summary>
	/// Readonly with no initializer, so it stays 0 unless a constructor assigns it.
	/// </summary>
	protected readonly float DispSmokeEffectTime;
	#endregion 応援ワザ

	// メダルエフェクト情報コントローラー
	[SerializeField]
	internal MedalEffectInfoController MedalEffectInfoController;
	// スキルリング情報コントローラー
	[SerializeField]
	internal SkillInfoController[] SkillInfoController;

	protected List<MusicGameDefine.GameCharaData> chara_data;
	private string[] apkInst_path_text;
	private string[] apkCon_path_text;
	protected float Bunshi;
	private bool[] borneanim;
	private int lengthanim;
	protected readonly string EFFECT_FOLDER_PATH = "Effect/";
	private bool[] borneffect;
	private int lengtheffect;
	protected List<MusicGameDefine.EffectWatch> effectwatch;
	protected readonly String Kemuri2PrefabName = "Stage10/Model/Prefabs/Sakura_JIKU185_3D";

	protected GameObject MedalEffect;

	protected float StartWaitTime;
	protected float PlayWaitTime;
	protected bool IsPlayStart;
	protected SceneState LiveState;
	readonly float MessageStartTime = 0.0f;
	readonly float PlayEndWaitTime = 4.0f; // クリア・ゲームオーバー演出終了後リザルトへの遷移までのディレイ時間

	protected bool IsResultEnd; // リザルト演出終了
	protected bool IsPlayEnd; // プレイ演出終了

	#region プレビュー用とか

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
	/// The screen base is about 4:3 (1708 / 1280 ≈ 1.334). The UI base below is 16:9 (1280 / 720 ≈
	/// 1.778). The two sets describe different reference sizes and cannot be swapped.
	/// </summary>
	readonly float ScreenWidthBase = 1708.0f;
	/// <summary>
	/// Must stay exactly half of ScreenWidthBase (1708 / 2 = 854). ScreenHeightBaseHalf is likewise
	/// 1280 / 2 = 640.
	/// </summary>
	readonly float ScreenWidthBaseHalf = 854.0f;
	readonly float ScreenHeightBase = 1280.0f;
	readonly float ScreenHeightBaseHalf = 640.0f;
	readonly float UiWidthBase = 1280.0f;
	readonly float UiHeightBase = 720.0f;

	float MuleWidth = 0.0f;
	float MuleHeight = 0.0f;
	protected float ScreenPosYAdjust = 0.0f;
	float TapButtonAdjustPosY = 0.0f; // 予兆・ボタン位置調整
	float TutorialPanelAdjustScale = 0.0f;
	readonly float TapButtonAdjustPosYAdjust = 1.72f; // 予兆・ボタン位置調整値
	float CameraAdjustFov = 0.0f;
	readonly float CameraAdjustFovAdjust = 0.2f; // カメラ位置調整値
	/// <summary>
	/// 27 for an assumed 50 px and 81 for an assumed 150 px both work out to 0.54 units per pixel.
	/// The tap-up distance stays exactly three times this one, so change the two together.
	/// </summary>
	protected readonly float JudgeFlickDistance = 27.0f; // フリック距離（50px想定）
	protected readonly float JudgeFlickDistanceTapUp = 81.0f; // フリック距離（150px想定
	#endregion 見た目調整

	#region 検閲用機能

	[SerializeField]
	protected GameObject ExitButton; // 一度ライブを終了するか確認するためのボタン

	[SerializeField]
	protected Button[] VerifyButtons; // 制御用
	[SerializeField]
	protected Text[] VerifyTexts;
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

	protected bool SpeedingUp = false;

	[SerializeField]
	protected GameObject DebugWindowBase;
	[SerializeField]
	protected Text[] DebugWindowTexts;
	#endregion 検閲用機能
	protected bool IsInitEnd; // イニシャライズ終わったかどうか

	bool IsPause; // ポーズ中かどうか
	float TimeScale;
	iTween Tween;
	[SerializeField]
	private PauseWindow PauseWindow;
	protected bool IsExitGame; // ゲームを終了するのかしないのか

	protected bool IsBanTutorialAppealWaza; // チュートリアルで応援ワザ（特定の一回）を禁止する権利

	float[] BossWarningPlayPanelStatusValues;
	/// <summary>
	/// The three values are 1, 3 and 5 times 1.36 (1.36, 4.08, 6.8). Keep that ratio if the step
	/// changes.
	/// </summary>
	readonly float[] PanelAdjustBossFavoriteValues = { 1.36f, 4.08f, 6.8f }; // ボス期待度バフ出現Panel数毎の加算Y値
	/// <summary>
	/// -1 can never be a valid array index, which is why it marks "no entry".
	/// </summary>
	readonly int ArrayYoukaiIndexNone = -1;
	float AppealParameterHpDamageAdjust;
	internal float AppealParameterHpUpAdjust;
	internal float AppealParameterStatusUpAdjust;
	/// <summary>
	/// Two block offsets from the base. For example, with BaseBlockPosY = 0 and BlockOffsetY = 1.5,
	/// this is -3.0 and PanelCheckSecond is -1.5. Both read static members of AlertAreaManager,
	/// which field initializers are allowed to use.
	/// </summary>
	readonly float PanelCheckThird = AlertAreaManager.BaseBlockPosY + AlertAreaManager.BlockOffsetY * -2;
	readonly float PanelCheckSecond = AlertAreaManager.BaseBlockPosY + AlertAreaManager.BlockOffsetY * -1;

	[SerializeField]
	private GameObject AppealChanceMessage;

    private GameObject BossDeadEffect; // ボス撃破エフェクト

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
	/// Holds the nine ModelIds 98 to 106. The list order follows the constants above, not numeric
	/// value.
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
	/// Steps of 0.5 from -1 to 1. -0f compares equal to 0f, so the middle entry behaves as zero.
	/// </summary>
	readonly float[] ObjPosXs = new float[] { -1f, -0.5f, -0f, 0.5f, 1f }; // オブジェクト配置X座標
	/// <summary>
	/// All five slots share the same height of 3.
	/// </summary>
	readonly float[] ObjPosYs = new float[] { 3f, 3f, 3f, 3f, 3f }; // オブジェクト配置Y座標
	readonly string[] BossObjectPath = new string[] {
		"Prefabs/Battle_Boss/Boss_Mosomonmon",
		"Prefabs/Battle_Boss/Boss_Kabukiroid",
		"Prefabs/Battle_Boss/Boss_Galactalian",
		"Prefabs/Battle_Boss/Boss_Prisonbreaker"
	};
	GameObject[] BossObjects;

	protected BossPlayPart currentBossPlayPart;

	#region ボス専用補正値
	readonly float MosomonmonHpUpArtist = 80f; // ボス妖怪が専用能力時のHP回復値

	readonly float PrisonbreakerHpUpArtist = 50f; // ボス妖怪が専用能力時のHP回復値

	readonly float PrisonbreakerYoukiGaugeUpArtist = 0.5f; // ボス妖怪が専用能力時の酒天童子ゲージ回復値

	readonly float MosomonmonHpUpBoss = 100f; // ボス出現時に加算されるHpUpPoint

	readonly float YamelinjasenseiObjAttack = 20f; // 攻撃オブジェクトの攻撃力

	readonly float KabukiroidObjAttack = 10f; // 攻撃オブジェクトの攻撃力

	readonly float PrisonbreakerObjAttack = 10f; // 攻撃オブジェクトの攻撃力

	readonly float KusoyumemigachinoObjAttack = 10f; // 攻撃オブジェクトの攻撃力

	protected int BossModelId;

	/// <summary>
	/// Eight plays at 0.11 second intervals put the last play 7 × 0.11 = 0.77 seconds after the
	/// first.
	/// </summary>
	readonly int AlertStartSePlayCnt = 8; // 警報SE再生回数
	readonly float AlertStartSeIntervalTime = 0.11f; // 警報SE再生間隔
	#endregion ボス専用補正値

	WarningPlayType CurrentWarningPlayType;

	WarningPlayType CurrentWarningPlayTypeObj; // ステージオブジェクト用ボス期待度バフのパターン

	List<int> AppealChanceList = new List<int> { 3, 5, 7 }; // 応援チャンスの発動タイミング

	protected int AppealChanceCharaNum; // 応援チャンス妖怪キャラ番号

	protected bool IsAppealChanceButton; // 応援チャンス妖怪ボタンフラグ

    readonly float AppealChanceDamageEffect = 0.5f; // 応援チャンスボタンによるダメージ半減

	int WarningPlayCount; // ボス予告演出カウンタ(早期終了防止)

	int WarningPatternCount; // ボス予告演出カウンタ(パターン検索用)

	int AreaChangeTime;

	readonly int AreaChangeSubTime = -1;

	/// <summary>
	/// Acts as a "never" marker and must stay above any real frame count. At 60 frames per second,
	/// 10,000,000 frames is about 166,667 seconds, roughly 46 hours. It still fits well inside int.
	/// </summary>
	const int NoAreaChangeTime = 10000000; // エリア変更しないフレーム

	const int NoAreaChangeCount = 10000000; // エリア変更しない回数

	const int ArtistMax = 5;

	/// <summary>
	/// Sized by ArtistMax (5). ArtistCharaMax is a separate field with the same value.
	/// </summary>
	int[] WarningPlayCharaTable = new int[ArtistMax]; // キャラボス期待度バフ発動順番テーブル

	int WarningPlayCharaIndex;

	/// <summary>
	/// The length comes from MusicGameDefine.MusicScoreWarningPlayObjAttackCount, and every entry
	/// starts at 0.
	/// </summary>
	int[] WarningPlayObjTable = new int[MusicGameDefine.MusicScoreWarningPlayObjAttackCount]; // ボス専用攻撃発動順番テーブル

	/// <summary>
	/// Four steps of 25, so the fourth entry sits 75 above the first.
	/// </summary>
	List<float> BossDamageScoreAdjustPosYList = new List<float>{ 0, 25f, 50f, 75f }; // ボスダメージ表記位置Y

	readonly float BossDamageScoreAdjustPosX = -200f; // ボスダメージ表記位置X

	List<Vector2> AtkObjList = new List<Vector2>(); // 攻撃オブジェクト配置リスト格納

	List<BossObjectBase.FlickDirection> AtkObjDirections = new List<BossObjectBase.FlickDirection>();

	/// <summary>
	/// Goes from 90 down to 270 in steps of 45 degrees, passing through 0. 315 and 270 are -45 and
	/// -90 written in the 0–360 range, so any comparison must use that range.
	/// </summary>
	readonly int[] AtkObjFrickAngles = new int[]{ 90, 45, 0, 315, 270 }; // フリック角度

	/// <summary>
	/// Five -1 entries, using the same "none" marker as the -1 constants. This is a single List
	/// instance, so anything that modifies it changes it for every later reader.
	/// </summary>
	List<int> EmptyArrayList = new List<int>{ -1, -1, -1, -1, -1 }; // ネガティブ移動用配列バックアップ

	float LineIndexFixValue = 5f; // 線路オブジェクトの始点補正値（メーターレーン数）

	bool IsPatternFood; // 餓狼伝パーンの1つ前か？

	int PatternFoodCount; // 餓狼伝パーン用カウンタ
	readonly int PatternFoodCountMax = 8; // 上記の最大

	/// <summary>
	/// Per the existing comment, the upper value is exclusive. If it is passed to
	/// System.Random.Next(min, max), which excludes max, the draw is 8 or 9.
	/// </summary>
	readonly int[] PatternFoodMinMax = new int[]{ 8, 10 }; // 餓狼伝パーンの間隔最小値と最大値+1

	readonly int PrisonbreakerItemCountMax = 8; // 脱獄囚料理カウント

	int WarningPlayButtonTotal; // ボス予告演出ボタン数

	int WarningPlayButtonFailed; // 失敗数
	readonly float BossHpUpMin = 0.5f; // ボスHp回復最小係数

	readonly float BossHpUpAddMax = 0.4f; // 失敗数毎の各項目ボスHp回復係数加算値

	GameObject BossHpUpEffect; // ボスHp回復のエフェクト

	System.Random SystemRandom;

	bool IsBossWarningPlayAttackSingle; // 他のボス専用攻撃が発動したか

	List<ScoreResult> BossScoreResults;

	List<int> BosscharaNums;

	List<int> BossAlertAreaValues;

	#region ボタン情報
	int AtkButtonCount; // 今何個表示されているのか

	int AtkButtonCountTotal; // 攻撃時のボタンおしてね!!のトータル生成数

	int AtkObjButtonCountTotal; // 攻撃オブジェクト表示時のボタン生成数

	readonly float BossZeroWaitTime = 0.5f; // ボスが攻めてくるときに残HPが0の時に一定時間待ってリザルトアニメ再生

	protected bool IsGetMedalSkip; // メダルゲットスキップワザ

	AtkButtonState[] AtkButtonStates;
	int[] AtkButtonCharaNums;
	TapEffectController[] AtkButtonTapEffectController; // 押されたとき演出
	protected bool IsTutorialAnimationPlaying; // チュートリアル再生中
	readonly string SkipPointerDownAnim = "PointerDown";
	
	[SerializeField]
	protected GameObject TapCatch;


	#region ロングボタン
	bool IsUpdateAfterPauseLongTap;
	readonly float LongTapRadius = 2.0f; // タップボタンの半径と同じサイズ
	protected readonly int JudgeTimingButtonAll = 160; // ボタン入力時間
	protected readonly int JudgeTimingAttakButton = 160; // 攻撃ボタン判定時間
	/// <summary>
	/// Float copy of JudgeTimingButtonAll (160). Update both together or int and float comparisons
	/// will disagree.
	/// </summary>
	readonly float JudgeTimingButtonAllFloat = (float) (160); // ボタン入力時間
	bool IsAttackSame;
	protected readonly int JudgeTimingAttakObjButton = 160; // 攻撃オブジェクト判定時間
	readonly int JudgeLongEnd = 160; // ロング終了判定時間
	/// <summary>
	/// Five times the 160 window shared by the tap, attack, long, flick and boss-object flick
	/// timings above and below.
	/// </summary>
	readonly int JudgeManyEnd = 800; // 連打終了判定時間

	readonly int InvalidScore = 3001; // 無効ノートのスコア値
	readonly int SuccessScore = 3002; // 成功ノートのスコア値

	LongFlickTapEvent[] LongTapEventWork;
	LongFlickTapEvent[] FlickEventWork;
	float LongTapPerfectPercent;
	float LongTapPerfectGreat;
	float LongTapPerfectGood;
	int[] ManyTapInputs;
	readonly int ManyTapInputMax = 10;
	#endregion ロングボタン
	readonly int JudgeFlickEnd = 160; // フリック終了判定時間

	#region フリック
	readonly int BossObjFlickEndBaseTime = 160; // フリック終了判定時間(ボスオブジェクト用基準値 

	#endregion フリック
	int JudgeTimeFlickStartGood;
	int JudgeTimeFlickStartGreat;
	int JudgeTimeFlickStartPerfect;
	int JudgeTimeFlickStartGreat2;
	int JudgeTimeFlickEndGood;
	int JudgeTimeFlickEndGreat;
	int JudgeTimeFlickEndPerfect;
	int JudgeTimeFlickEndGreat2;
	int JudgeFlickAngle;
	#endregion ボタン情報

	[SerializeField]
	private GameObject PauseButton;

	#region プレビュー用とか
	bool IsChangeVisilbilityAnim; // 見やすさアニメ変更
	bool IsVisibilityModePrev; // 一個前の見やすさモード
	#endregion プレビュー用とか


	#region カメラ位置調整
	float CameraCoefficientPos = 0.0f;
	#endregion カメラ位置調整

	#region リザルト
	protected bool IsEndAudience; // お客様退場完了フラグ

	#endregion リザルト

	#region パス指定
	protected String PlayCameraPath;
	protected String AudienceCameraPath;
	protected String CameraCoefficientPath;
	protected String AudienceCoefficientPath;
    /// <summary>
    /// Readonly with no initializer, so only a constructor can give it a value. Without one it
    /// stays null, as does AudienceCoeffienceName.
    /// </summary>
    readonly String CameraCoeffienceName;
    readonly String AudienceCoeffienceName;
	#endregion パス指定

	#region カメラモード
	protected MusicGameDefine.CameraData camTrans; // 現在のカメラ位置
	
	protected AttackModeCameraNum CurrentAttackModeCameraNum = AttackModeCameraNum.TITLE; // 現在何体カメラの状態にあるか

	[SerializeField]
	private AnimationCurve TargetMoveSpeedCurve; // アーチストカメラデータ(UnityEditor)

	protected eCameraMode CameraMode = eCameraMode.Normal; // 表示カメラモード(通常or敵に近づくカメラ)
	/// <summary>
	/// Readonly with no initializer, so it stays 0 unless a constructor assigns it.
	/// </summary>
	readonly int CameraTypeMin;

	protected readonly MoveCameraData MoveCameraDataAttackModeBefore = new MoveCameraData(0.0f, 3.0f, new Vector3(0.0f, 2.1f, 20.0f)); // カメラワークデータ（0：開始前）
	readonly MoveCameraData MoveCameraDataAttackModeFar = new MoveCameraData(0.0f, 2f, new Vector3(-0.7f, 2.12f, -25.91f)); // カメラワークデータ（0：開始前遠距離）
	readonly MoveCameraData MoveCameraDataAttackModeFariPhoneX = new MoveCameraData(0.0f, 2f, new Vector3(-0.7f, 1.42f, 20.0f)); // カメラワークデータ（0：開始前遠距離）
	readonly MoveCameraData MoveCameraDataAttackModeNear = new MoveCameraData(0.0f, 2f, new Vector3(-0.2f, 2.75f, -16.95f)); // カメラワークデータ（0：開始前近距離）
	readonly MoveCameraData MoveCameraDataAttackModeNeariPhoneX = new MoveCameraData(0.0f, 2f, new Vector3(-0.2f, 2.25f, -17.20f)); // カメラワークデータ（0：開始前近距離）
	readonly float AttackModeCameraChangeTime = 0.4f;

	protected readonly MoveCameraData MoveCameraDataAttackModeAfterAppealWazaAudience = new MoveCameraData(0.0f, 2,  new Vector3(0.0f, 1.4f, -1.61f)); // カメラワークデータ（1：お客様応援撃破後）
	protected readonly MoveCameraData MoveCameraDataAttackModeAfterAppealWazaArtist = new MoveCameraData(0.0f, 2,  new Vector3(-0.39f, 3.19f, -27.87f)); // カメラワークデータ（1：アーチスト応援撃破後）

	readonly MoveCameraData MoveCameraDataAttackModeAllZero = new MoveCameraData(0.0f, 0.7f,  new Vector3(-0.15f, 2.53f, -17.44f)); // カメラワークデータ（1：音ゲー後）

	protected readonly MoveCameraData MoveCameraDataAttackModeAllZeroBoss0 = new MoveCameraData(0.0f, 0.7f,  new Vector3(0.25f, 2.15f, -19.49f)); // カメラワークデータ（1：音ゲー後）
	protected readonly MoveCameraData MoveCameraDataAttackModeAllZeroBoss01 = new MoveCameraData(0.0f, 0.7f,  new Vector3(-0.81f, 2.15f, -20.24f));
	protected readonly MoveCameraData MoveCameraDataAttackModeAllZeroBoss02 = new MoveCameraData(0.0f, 0.7f,  new Vector3(2.25f, 2.15f, -20.24f));
	protected readonly MoveCameraData MoveCameraDataAttackModeAllZeroBoss1 = new MoveCameraData(0.0f, 0.7f,  new Vector3(1.28f, 2.70f, -19.50f));
	protected readonly MoveCameraData MoveCameraDataAttackModeAllZeroBoss11 = new MoveCameraData(0.0f, 0.7f,  new Vector3(-0.25f, 2.70f, -19.48f));
	protected readonly MoveCameraData MoveCameraDataAttackModeAllZeroBoss12 = new MoveCameraData(0.0f, 0.7f,  new Vector3(-1.81f, 2.70f, -19.74f));
	protected readonly MoveCameraData MoveCameraDataAttackModeAllZeroBoss2 = new MoveCameraData(0.0f, 0.7f,  new Vector3(0.70f, 2.53f, -20.24f)); // カメラワークデータ（1：音ゲー後）
	protected readonly MoveCameraData MoveCameraDataAttackModeAllZeroBoss03 = new MoveCameraData(0.0f, 0.7f,  new Vector3(0.8f, 1.6f, -19.24f));
	protected readonly MoveCameraData MoveCameraDataAttackModeAllZeroBoss13 = new MoveCameraData(0.0f, 0.7f,  new Vector3(-0.8f, 1.6f , -19.24f));
	protected readonly MoveCameraData MoveCameraDataAttackModeAllZeroBoss23 = new MoveCameraData(0.0f, 0.7f,  new Vector3(-2.8f, 1.6f, -19.24f));
	protected readonly MoveCameraData MoveCameraDataAttackModeAllZeroBoss04 = new MoveCameraData(0.0f, 0.7f,  new Vector3(0.1f, 2.15f, -13.36f));
	protected readonly MoveCameraData MoveCameraDataAttackModeAllZeroBoss14 = new MoveCameraData(0.0f, 0.7f,  new Vector3(-0.7f, 2.15f , -13.0f));
	protected readonly MoveCameraData MoveCameraDataAttackModeAllZeroBoss24 = new MoveCameraData(0.0f, 0.7f,  new Vector3(-1.4f, 2.15f, -12.7f));
	protected readonly MoveCameraData MoveCameraDataAttackModeAllZeroBoss05 = new MoveCameraData(0.0f, 0.7f,  new Vector3(-0.9f, 2.57f, -18.89f));
	protected readonly MoveCameraData MoveCameraDataAttackModeAllZeroBoss15 = new MoveCameraData(0.0f, 0.7f,  new Vector3(-2.15f, 2.57f , -18.60f));
	protected readonly MoveCameraData MoveCameraDataAttackModeAllZeroBoss25 = new MoveCameraData(0.0f, 0.7f,  new Vector3(-3.40f, 2.57f, -18.33f));
	protected readonly MoveCameraData MoveCameraDataAttackModeAllZeroBoss06 = new MoveCameraData(0.0f, 0.7f,  new Vector3(-1.86f, 2.05f, -17.34f));
	protected readonly MoveCameraData MoveCameraDataAttackModeAllZeroBoss16 = new MoveCameraData(0.0f, 0.7f,  new Vector3(-2.89f, 2.05f , -17.02f));
	protected readonly MoveCameraData MoveCameraDataAttackModeAllZeroBoss26 = new MoveCameraData(0.0f, 0.7f,  new Vector3(-3.93f, 2.05f, -16.63f));
	protected readonly MoveCameraData MoveCameraDataAttackModeAllZeroBoss07 = new MoveCameraData(0.0f, 0.7f,  new Vector3(-1.36f, 2.33f, -18.49f));
	protected readonly MoveCameraData MoveCameraDataAttackModeAllZeroBoss17 = new MoveCameraData(0.0f, 0.7f,  new Vector3(-2.79f, 2.33f , -18.16f));
	protected readonly MoveCameraData MoveCameraDataAttackModeAllZeroBoss27 = new MoveCameraData(0.0f, 0.7f,  new Vector3(-4.94f, 2.33f, -17.87f));
	protected readonly MoveCameraData MoveCameraDataAttackModeAllZeroBoss08 = new MoveCameraData(0.0f, 0.7f,  new Vector3(-0.98f, 1.75f, -18.04f));
	protected readonly MoveCameraData MoveCameraDataAttackModeAllZeroBoss18 = new MoveCameraData(0.0f, 0.7f,  new Vector3(-2.11f, 1.75f , -17.81f));
	protected readonly MoveCameraData MoveCameraDataAttackModeAllZeroBoss28 = new MoveCameraData(0.0f, 0.7f,  new Vector3(-3.54f, 1.75f, -17.38f));

	readonly MoveCameraData MoveCameraDataBeforeAppeal_1 = new MoveCameraData(0.0f, 1, new Vector3(0, 8, 0)); // カメラワークデータ（0：開始前）
	readonly MoveCameraData MoveCameraDataBeforeAppeal_2 = new MoveCameraData(0.0f, 1, new Vector3(0, 12, 7)); // カメラワークデータ（0：開始前）
	readonly Vector3 BeforeAppeal_2CameraAdjustMax = new Vector3(0f, -1.0f, -3.8f); // カメラの[CameraAdjustFov]が0の時にCameraに加算する値

	readonly MoveCameraData MoveCameraDataGetMedalOutDoor = new MoveCameraData(0.0f, 0.7f,  new Vector3(-0.85f, 2.15f, -18.84f)); // アウト_アートマスク

	readonly MoveCameraData MoveCameraDataGetMedalInDoor = new MoveCameraData(0.0f, 0.7f,  new Vector3(-0.05f, 1.86f, -19.58f)); // イン_アートマスク
	readonly MoveCameraData MoveCameraDataGetMedalBoss = new MoveCameraData(0.0f, 0.7f,  new Vector3(0.30f, 1.86f, -19.58f)); // ボス_アートマスク
	readonly Vector3 GetMedalCameraAdjustMax = new Vector3(0f, 0.0f, 0.1f); // カメラの[CameraAdjustFov]が0の時にCameraに加算する値

	readonly float GetMedalSkipCameraTime = 0.3f;

	private CameraMoveWork[] CameraMove; // カメラ操作用ワーク
	#endregion カメラモード

	#region 譜面情報
	protected MusicMode CurrentMusicMode;
	List<MusicGameBase.MusicScore> MusicScoreList;
	List<MusicGameBase.MusicScore> MusicScoreListAtk; // 攻撃モード用譜面情報
	protected List<MusicGameBase.MusicScore> CurrentButtonList;
	int MusicScoreCounter;
	int MusicScoreCounterOmen;
	int MusicScoreCounterWaza;
	int MusicScoreCounterStart;
	int MusicScoreCounterWarningPlayStart;
	bool IsWarningPlayStart;
	int WarningPlayStartEndTime;
	int WarningPlayXpos;
	int WarningPlayYpos;
	float TagExeSkipTimer = 0.0f;
	int MusicScoreCounterWarningPlayEnd;
	int MusicScoreCounterWarningPlayStartBefore;
	readonly int WarningPlayStartBeforeJudgeTime = 190;
	readonly int WarningPlayEndBeforeJudgeTime = 300;
	/// <summary>
	/// The three skip times are in seconds. The judge times above are ints on a different scale, so
	/// do not mix them.
	/// </summary>
	readonly float WarningPlayStartBeforeSkipTime = 0.7f;
	readonly float WarningPlayStartSkipTime = 1.1f;
	readonly float WarningPlayEndBeforeSkipTime = 0.8f;

	#region 訪問前
	bool IsBeforeAppeal;
	#endregion 訪問前
	#endregion 譜面情報

	#region 応援ワザ
	protected bool IsAppealWaza;
	protected bool IsAppealResultAttackMode; // 攻撃モード用応援ワザリザルトを呼び出したか
	protected bool IsAppealWazaScore;
	protected int AppealWazaScore; // 応援ワザ表示（数字）
	#endregion 応援ワザ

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
	int ButtonNumber;
	long ButtonNumberEventTime;
	long SameTimeEventTime;
	int EventTimePreTapAndFlick;
	int TagPreTapAndFlick;
	int EventTimePreLong;
	int TagPreLong;

	#region 攻撃モード用応援ワザ
	bool IsWazaInputOk;
	int WazaButtonCount;
	/// <summary>
	/// Indexed [row, column], each from 0 to 3. Any other index throws IndexOutOfRangeException.
	/// </summary>
	readonly bool[,] AppealWazaOnTable = new bool[4, 4] { // 攻撃モード用応援ワザパラメータ
		{ true, false, false, true },
		{ false, false, true, true },
		{ true, true, true, false },
		{ true, false, true, true }
	};
	int AppealWazaCallCount;
	#endregion 攻撃モード用応援ワザ

	#region ボタンバー情報（予告用）
	readonly int ButtonSameTimeLag = 20;
	readonly long ButtonBarLifeTime = 100;
	readonly float TapButtonBarRadius = 1.8f;
	readonly float LongButtonBarRadius = 3.0f;
	readonly float FlickButtonBarRadius = 2.25f; //Oldは2.9
	#endregion ボタンバー情報（予告用）

	#region ボタン情報
	int TapCount; // 下記チュートリアル・ビジュアライズ用
	int LongCount; // 下記チュートリアル・ビジュアライズ用
	int ManyCount; // 下記チュートリアル・ビジュアライズ用
	int FlickCount; // 下記チュートリアル・ビジュアライズ用
	int WazaCount; // 下記チュートリアル・ビジュアライズ用
	int AtkCount; // 下記チュートリアル・ビジュアライズ用
	int AtkObjCount;
	internal List<GameObject> GoButtonBars; // ボタンバー格納
	List<MusicGameBase.MusicScore> AtkButtonOmenList;
	readonly int FlickInputTimeLimitMin = 20;
	#endregion ボタン情報

	#region 攻撃ボタン情報
	IEnumerator coroutineBeforeAppeal; // 開始前演出

	readonly float AtkButtonUnitPosX = -1.79f; // 攻撃ボタン妖怪配置座標
	readonly float AtkButtonBasePosY = 1.16f;
	readonly float AtkButtonAdjustPosY = 2.1f;
	readonly float AtkButtonBasePosYNear = 0.26f;
	readonly float AudienceYoukaiFarButtonAdjustPosX = 1.5f;
	readonly float AudienceYoukaiNearButtonAdjustPosX = 1.3f;
	readonly float AudienceYoukaiButtonUnderPosY = 3.87f;
	readonly float AudienceYoukaiButtonSizePosY = -1.47f;
	readonly float AudienceYoukaiUnderPosZ = -3.0f;
	readonly float AudienceYoukaiSizePosZ = -4.5f;
	readonly float AdjsustAddPosXNear = 1.15f;
	readonly float AdjsustMulePosXNear = 0.3f;
	readonly float AdjsustMulePosXiPhoneX = -0.25f;
	readonly float AdjsustMulePosYiPhoneX = -0.9f;
	readonly float AdjsustMulePosYLongiPhoneX = -1.85f;
	readonly float PanelSizeZNear = 1.24f;
	readonly int AtkObjFlickPosAdjust = 280;
	readonly float AdjsustMulePosYFlickDowniPhoneX = 0.2f;
	readonly int ArtistCharaMax = 5; // 攻撃力メタパニアキャラクター基準値(他と統一した方が順当かも)
	const int AttakcButtonCharaMax = 8;

	List<AttakcButtonCharaInfo> NextCharaInfoList;
	/// <summary>
	/// -1 lies outside any valid agility value an array index could hold, so it marks "not set".
	/// </summary>
	const int InvalidAgility = -1;
	const int InvalidNumber = -1;
	const float CmpValueLarge = 10000.0f;
	/// <summary>
	/// Priority follows the size of each addend, not its position in the array. 0.1 ranks first and
	/// 0.001 second. 0.0001 at position 4 ranks above 0.000001 and 0.0000001 at positions 2 and 3.
	/// </summary>
	float[] CmpValueAddTable = new float[]{
		0.1f,
		0.001f,
		0.000001f,
		0.0000001f,
		0.0001f
	}; // ソート優先項目順

	readonly string OrderParamNameBase = "Rarity, CharaSortPriority, Attack";
	#endregion 攻撃ボタン情報

	bool IsAudienceAttackOff; // 実行中お客様攻撃力調整無の時true
	readonly int FirstAreaID = 37; //エリア番号最初
	readonly int SecondAreaID = 38; //エリア番号次
	readonly int SecondAreaStageID = 4; //上記の移行必要ステージID
	int TagLongCharaNum; // ロングノーツの終了妖怪番号

	/// <summary>
	/// Both this and TapOffTime are about one third (0.333 and 0.3333333), written with different
	/// precision.
	/// </summary>
	readonly float TapOnTimeParcent = 0.333f; // タップ応援ワザ用ボタンオン時間
	readonly float TapOffTime = 0.3333333f; // タップ応援ワザ用フェードアウト時間
	protected readonly int JudgeTimingLongAdd = 300; // ロング最終判定時間
	int[] AppealWazaCharaNumTable;
	/// <summary>
	/// Three entries, all null until assigned.
	/// </summary>
	string[] TapSeNames = new string[3];
	/// <summary>
	/// Eight IDs held as strings, so "201" and "1006" match only as exact text.
	/// </summary>
	readonly string[] ReplacedMusicNumbers = new string[]{ "201", "501", "1006", "1011", "1016", "1021", "1026", "1031" }; // 妖怪に置き換えて良い楽曲ID（神楽、悪路王更夜叉も用意がある先第7楽曲）
	/// <summary>
	/// Eight rows of five consecutive IDs, the same count as ReplacedMusicNumbers. The last two
	/// rows hold identical IDs. The IDs are strings, so any comparison is textual, not numeric.
	/// </summary>
	readonly string[][] ReplaceMusicNumbers = new string[][]{
			new string[]{ "1001", "1002", "1003", "1004", "1005" },
			new string[]{ "1006", "1007", "1008", "1009", "1010" },
			new string[]{ "1011", "1012", "1013", "1014", "1015" },
			new string[]{ "1016", "1017", "1018", "1019", "1020" },
			new string[]{ "1021", "1022", "1023", "1024", "1025" },
			new string[]{ "1026", "1027", "1028", "1029", "1030" },
			new string[]{ "1031", "1032", "1033", "1034", "1035" },
			new string[]{ "1031", "1032", "1033", "1034", "1035" }
		}; // 置き換え後の楽曲ID
	readonly int ScoreResutFixNumber = 500000; // スコアリザルト表記補正値

	#region ゲーム検証用機能
	bool IsMonitoringLoopSeStop = false;
	/// <summary>
	/// Five flags, the same count as the default ImageTapBases size.
	/// </summary>
	bool[] LongTapFlags = new bool[] {
		false, false, false, false, false
	};
	/// <summary>
	/// Four counters, the same count as the default ImageManyTapCounts size.
	/// </summary>
	float[] ManyTapCounts = new float[] {
		0, 0, 0, 0
	};
	List<int> AtkButtonTagPreList; // 攻撃モード用終了テキスト通知用タグ相方向けの一時保管用(最大4)
	#endregion ゲーム検証用機能

	#region チュートリアル用補正値
	protected float TutorialArrowAdjustPosY = 0.0f;
	readonly float TutorialArrowAdjustStanderd = 12.0f;
	readonly float TutorialArrowAdjustMule = -5.0f;
	#endregion チュートリアル用補正値

	#region ライブ画面デザイン機能追加(iPhoneX機種の場合にButton類が画面外に行かないように調整したり)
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
	/// A factor of 0.85, so an element 100 units wide becomes 85.
	/// </summary>
	readonly float LiveiPhoneScale = 0.85f;
	#endregion ライブ画面デザイン機能追加(iPhoneX機種の場合にButton類が画面外に行かないように調整したり)

	readonly float SureFirstDistanceNear = 2.0f; // 攻撃妖怪表示位置が近い場合の初撃距離差

	int FrameCount;

	float PrevTime;
	GameObject VerifyModelBases; // 追加表示モデル格納用
	List<GameObject> VerifyModelList = new List<GameObject>();
	readonly Vector3 VerifyModelAddPosTable = new Vector3(-5.0f, 0.0f, 0.0f); // 追加モデル追加座標
	readonly Vector3 VerifyModelAdjustPosMule = new Vector3(0.0f, 1.3f, 3.0f); // 追加モデル補正座標

	#region ライブチュートリアル
	LiveTutorialManager LiveTutorialManager;
	LiveTutorialResources LiveTutorialResources;
	protected bool IsLiveTutorial;
	/// <summary>
	/// Ends with '/', so the canvas and tutorial names below can be appended directly.
	/// </summary>
	readonly string LiveTutorialPrefabsPath = "Prefabs/Tutorial/";
	readonly string LiveTutorialCanvas = "LiveTutorialCanvas";
	readonly string LiveTutorialRhythm = "LiveTutorialRhythm";
	readonly string LiveTutorialBattle = "LiveTutorialBattle";
	readonly string LiveTutorialBoss = "LiveTutorialBoss";
	bool IsTutorialLiveBattleFirst;
	#endregion ライブチュートリアル

	/// <summary>
	/// Separate from YoukiGaugeCountMax (10). One is a float fill amount and the other an int
	/// count.
	/// </summary>
	readonly float YoukiGaugeMax = 5f; // ゲージ満タンになるまでに必要な値
	int TutorialCharaNum; // チュートリアル妖怪キャラ番号

	[SerializeField]
	private GameObject FullComboMaskBg;

	[SerializeField]
	private CheckTapSeReq CheckTapSeReq;

	bool DebugPauseStatus;

	/// <summary>
	/// x alternates between -6.31 and -5.89 while z rises from 2.06 to 9.85. This gives five
	/// staggered positions, one for each of the five artist slots.
	/// </summary>
	readonly Vector3[] ArtistYoukaiPosition = new Vector3[]{
		new Vector3(-6.31f, 0f, 2.06f),
		new Vector3(-5.89f, 0f, 3.67f),
		new Vector3(-6.31f, 0f, 5.85f), // 線の位置に合わせるならこっち
		new Vector3(-5.89f, 0f, 7.67f), // 線の位置に合わせるならこっち
		new Vector3(-6.31f, 0f, 9.85f)
	}; // アーチスト妖怪位置対応表

	protected int[] selectCharaNumber;
	protected int[] UserYoukaiIds;
	protected String LiveStageModelPath;
	protected String AudienceStageModelPath;
	protected String AttackModeStageModelPath;
	protected int AudienceDispCount; // 表示中のお客様数
	protected readonly int AudienceCountCenter = 7; // 中央配置時は常にお客様数7とする
	protected List<GameObject> AudienceCharacters; // お客様妖怪モデル
	protected bool IsCreateAudienceCharacters;
	protected List<Animator> AudienceCharacterAnimators; // お客様妖怪Animator
	protected Animator BossAnimator;
	protected List<Vector3[]> AudiencePositionList;
	/// <summary>
	/// 270 degrees about x is the same orientation as -90 degrees.
	/// </summary>
	readonly Vector3 InitBossEulerAngles = new Vector3(270, 0, 0); // ボスrotation初期値
	protected AudienceYoukaiManager AudienceManager;
	protected AudienceYoukaiOne[] StageAudienceYoukais;
	protected int LastZeroIndex; // 残りHP0妖怪のているインデックス
	protected AudienceBossBase BossController;
	protected Vector3 AttackStageReverseEulerAngle;
	int TutorialLiveStageID; // ライブ開始時のステージIDの記憶用(チュートリアル終了後、ステージID戻す)
	/// <summary>
	/// Thirty entries with values from 0 to 5. Indexes 0 to 29 are valid.
	/// </summary>
	protected readonly int[] AudienceAttribute = { // お客様妖怪属性
		5, 5, 0, 1, 1,
		2, 2, 3, 3, 4,
		0, 1, 2, 0, 1,
		3, 4, 0, 1, 2,
		3, 4, 4, 2, 0,
		1, 3, 3, 4, 0
	};
	readonly float DefaultAuddienceModelScale = 10.0f; // お客様妖怪未使用アニメ
	readonly float AudienceColliderHeight = 18.0f;
	/// <summary>
	/// Three entries, the same count as AudienceRadiusTables, AppealWazaFireableBoardAjustYs and
	/// the AudienceMax-sized arrays. An index of 3 or more into any of them throws
	/// IndexOutOfRangeException.
	/// </summary>
	readonly float[] AudienceColliderCenterYTables = new float[]{
		7.3f,
		6.2f,
		6.8f
	};
	readonly float[] AudienceRadiusTables = new float[]{
		3.5f,
		1.4f,
		1.8f
	};
	readonly float DefaultAdjustEffectPosY = 15.0f; // お客様妖怪出現演出y座標
	bool IsCharaOffScreenPos; // キャラ場外配置用(お相手妖怪演出、ボス専用攻撃演出、ボス撃破演出で利用想定)
	int AudienceDeadCount;
	float[] AppealWazaFireableBoardAjustYs = new float[]{
		2.0f,
		1.5f,
		1.0f
	};
	readonly float AppealWazaFireableBoardPosZ = 5.2f; // 応援ワザ発動可能看板の座標(進行方向と逆向きに回転のため、設置対象物より装置側に置く、ボード定義:剣)
	readonly float AppealWazaFireableBoardPosXDiv = 3.0f; // 進行方向対して水平になるようにするための除算値
	readonly String AttackStageEtcPath = "MusicGame/Prefabs/Prefab_JIKU503_3D0Inugami_Boss";
	bool IsCreateStage; // ステージ生成済み
	/// <summary>
	/// Uses the same 50 offset as AttackModeStageBgAddPosY.
	/// </summary>
	readonly float StageBgAddPosY = 50.0f;
	bool IsStageBgOnScreen;
	readonly float AttackModeStageBgAddPosY = 50.0f;
	bool AttackModeIsStageBgOnScreen;

	#region スキルリング
	List<SkillContent> SkillContentList;
	List<SkillData> SkillDataList;
	bool IsSkillExecuted;
	float EffectValue; // スキルリングのパーティクル機能用 
	#endregion スキルリング

	#region ノート検証用
	long ButtonAppearTime; // ボタンバー出現時間
	float CircleInTime; // 円出現時間補正値

	#endregion ノート検証用

	#region ゲージ更新用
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
	[SerializeField]
	private DamageBaseController DamageBaseController;
	[SerializeField]
	protected DamageBaseController DamageBaseControllerBossDead;

	[SerializeField]
	protected HpDamageFlashController HpDamageFlashController; // ダメージフラッシュ
	#endregion ダメージ関連

	#region 期待度パネル表示機能情報
	[SerializeField]
    private GameObject AlertStartPanel;
	[SerializeField]
    private AlertStartPanelController AlertStartPanelController;

	readonly float ScaleInOutTime = 0.15f;
	/// <summary>
	/// Holds the image currently being scaled, so a later scale-in or scale-out can target it. Each
	/// scale step takes ScaleInOutTime (0.15 s).
	/// </summary>
	UnityEngine.UI.Image ImageScaleiTween;
	#endregion 期待度パネル表示機能情報

	#region 貪欲なスキル情報
	[SerializeField]
	protected FavoriteBalloonController FavoriteBalloon;
	#endregion 貪欲なスキル情報

	#region システムウィンドウとメダル情報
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

	[SerializeField]
	private List<GameObject> InstantiatedPrefabs;
	[SerializeField]
	private List<GameObject> InstantiatedEffects;

	#region ノート検証用
	#region ノート画像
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
	/// Null until assigned.
	/// </summary>
	int[] NeededSoulCounts; // 上記の数を格納
	readonly string[] NormalRedRingNames = new string[] {
		"A_btn_red_cmn",
		"I_btn_red_cmn",
		"U_btn_red_cmn",
		"E_btn_red_cmn",
		"O_btn_red_cmn"
	};
	readonly string[] NormalBlueRingNames = new string[] {
		"A_btn_blue_cmn",
		"I_btn_blue_cmn",
		"U_btn_blue_cmn",
		"E_btn_blue_cmn",
		"O_btn_blue_cmn"
	};
	readonly string[] AppealRingNames = new string[] {
		"A_btn_ap_cmn",
		"I_btn_ap_cmn",
		"U_btn_ap_cmn",
		"E_btn_ap_cmn",
		"O_btn_ap_cmn"
	};
	readonly string[] LongRingNames = new string[] {
		"A_btn_get_cmn",
		"I_btn_get_cmn",
		"U_btn_get_cmn",
		"E_btn_get_cmn",
		"O_btn_get_cmn"
	};
	readonly string[] ManyRingNames = new string[] {
		"A_btn_many_cmn",
		"I_btn_many_cmn",
		"U_btn_many_cmn",
		"E_btn_many_cmn",
		"O_btn_many_cmn"
	};
	readonly string[] AttackModeBossRingNames = new string[] {
		"A_btn_duel_red",
		"I_btn_duel_blue",
		"U_btn_duel_8a1",
		"E_btn_duel_gold",
		"O_btn_duel_green"
	};
	/// <summary>
	/// The same five names as AttackModeBossRingNames, but kept as a separate array. Editing one
	/// does not change the other.
	/// </summary>
	readonly string[] AttackModeBossSameTimeRingNames = new string[] {
		"A_btn_duel_red",
		"I_btn_duel_blue",
		"U_btn_duel_8a1",
		"E_btn_duel_gold",
		"O_btn_duel_green"
	};
	readonly string[] AttackModeAppealRingNames = new string[] {
		"A_btn_ap_cmn",
		"I_btn_ap_cmn",
		"U_btn_ap_cmn",
		"E_btn_ap_cmn",
		"O_btn_ap_cmn"
	};
	readonly string[] AttackModeAudienceRingNames = new string[] {
		"A_btn_get_cmn",
		"I_btn_get_cmn",
		"U_btn_get_cmn",
		"E_btn_get_cmn",
		"O_btn_get_cmn"
	};
	readonly string[] AttackModeObjRingNames = new string[] {
		"A_btn_duel_red",	// mob0.png
		"I_btn_duel_blue",	// mob1.png
		"U_btn_duel_8a1",	// mob2.png
		"E_btn_duel_gold",	// mob3.png 光線攻撃
		"O_btn_duel_green",	// mob4.png 草攻撃
	};
	readonly string[] AttackModeLongBossRingNames = new string[] {
		"A_btn_get_cmn",
		"I_btn_get_cmn",
		"U_btn_get_cmn",
		"E_btn_get_cmn",
		"O_btn_get_cmn"
	};
	/// <summary>
	/// Only four entries (up, right, down, left), one fewer than the five-entry ring tables, so
	/// valid indexes stop at 3.
	/// </summary>
	readonly string[] AttackModeFlickRingNames = new string[] {
		"A_btn_up_cmn",
		"I_btn_right_cmn",
		"U_btn_down_cmn",
		"E_btn_left_cmn"
	}; // フリックボタン
	readonly string[] AttackModeButtonsNames = new string[] {
		"red",
		"blue",
		"aqua",
		"gold",
		"green"
	}; // ボタン色
	const int AlertStartPanelFileNameCount = 7;
	/// <summary>
	/// The length comes from AlertStartPanelFileNameCount, and every entry starts as null until
	/// something assigns it.
	/// </summary>
	readonly string[] AlertStartPanelFileNames = new string[AlertStartPanelFileNameCount];
	#endregion ノート検証用

	readonly int ScorePointLimit = 99999; // 任意のスコアポイント数値

	[SerializeField]
	private TapScoreEffectsManager TapScoreEffectsManager;

	readonly float CircleInTimePercentage = 0.553f; // 円出現時間補正値
	/// <summary>
	/// Declared as long, so combining it with the float percentage above needs a conversion.
	/// </summary>
	readonly long CircleInTimePercentageAdjust = 50;
	long LongTapEventTimeAdjust; // ロング出現時間補正値
	readonly float LongTapEventTimeAdjustArea = 0.5f;

	#region フリック予告機能実装
	[SerializeField]
	private TapEffectsManager TapEffectsManager;

	#region フリック時間
	// Start, 円小さくなって終わりの2パターンあり
	readonly float ButtonBarInvalidDistance = 100.0f; // バーの見た目が表示されない距離
	readonly float FlickRingDistance = 45.0f; // スタート地点からの距離
	#endregion フリック時間
	#endregion フリック予告機能実装

	int[] ClearRankValues;

	/// <summary>
	/// All three gauges use the same 0.34 seconds.
	/// </summary>
	readonly float ClearGaugeMovePosXBarTime = 0.34f; // ゲージ押し出し時間
	readonly float HitPointGaugeMovePosXBarTime = 0.34f;
	readonly float AudienceGaugeMovePosXBarTime = 0.34f;

	#region スキルリング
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
	private Sprite[] CharaFaceSprites; // キャラフェイス(スモール)
	readonly string SmallCardPathCommonName = "Picture/CardLarge/a_100_";
	#endregion 属性水晶

	#region お客様アイテムドロップ表示
	[SerializeField]
	private AudienceYoukaiItemsManager AudienceYoukaiItemsManager;

	/// <summary>
	/// Same -1 "none" marker as ArrayYoukaiIndexNone. It must never be used to index the item
	/// arrays.
	/// </summary>
	readonly int InvalidItemIndex = -1;
	readonly float SetRewardItemWaitTime = 1.0f;
	#endregion お客様アイテムドロップ表示

	[SerializeField]
	private Image AppealChanceBonusImage;

	[SerializeField]
	private GameObject FadePanelEnd; // 終了時に使うフェード

	#region 唯一見えるbuild_num検証用機能
	/// <summary>
	/// Static, so one dictionary is shared by every instance of every subclass. It keeps its
	/// contents across scene loads for as long as the scripting domain lives.
	/// </summary>
	private static Dictionary<string, int> apz = new Dictionary<string, int>();
	#endregion 唯一見えるbuild_num検証用機能

	#region Protected methods

	/// <summary>
	/// Every concrete scene must implement these four members. Unity cannot add an abstract class
	/// as a component, so the scene object always carries a subclass.
	/// </summary>
	protected abstract void DoRestartScene();

	/// <summary>
	/// nextScene is the scene name handed on when the live ends.
	/// </summary>
	protected abstract void DoOnEnd(string nextScene);

	/// <summary>
	/// Per-frame work belongs to the subclass.
	/// </summary>
	protected abstract void DoUpdate();

	protected abstract void StartAppealWazaResult();
	#endregion
}
