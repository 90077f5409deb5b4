/*
 * Shows the stage detail dialog: Init looks up the stage master and user records, loads the
 * background and up to three audience models (center, left, right, where the center slot becomes a
 * boss when its master data is flagged), and works out a warning flag for each slot by comparing
 * its level with the current unit's average level plus a tuning coefficient. Model, name and
 * background loads finish in callbacks that set readiness flags, and the WaitInit coroutine polls
 * those flags before it reveals the panels, effects and models. The close and decision buttons run
 * coroutines that wait for their click motion to end and then call the callbacks passed to Init.
 * The glass buttons open and close one enemy info panel at a time, and a skip path sends
 * begin-live and save-live messages and then reloads stage select. CanTap and the header mask
 * block input while these transitions run.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

// 一階層ダイアログ操作
public class StageSelectDetailController : MonoBehaviour
{
	#region Define
	/// <summary>
	/// The values double as indexes into EnemyInfoPrefabNames, GlassButtonMotionList and
	/// EnemyInfoPanelPosList, so those lists must follow this order; Center, Left and Right also
	/// index audience_youkai_ids directly in OpenEnemyInfo, while Boss reads index 0 there.
	/// </summary>
	private enum InfoType
	{
		Center = 0,
		Left   = 1,
		Right  = 2,
		Boss   = 3,
		Max    = 4,
	}

	/// <summary>
	/// Written into the "_Outline" float of every skinned mesh material under an audience parent
	/// once its model finishes loading.
	/// </summary>
	private const float AudienceYoukaiOutline = 0.001f;
	#endregion
	#region enum
	#endregion

	#region SerializeField
	// モデル表示用。
	[SerializeField] private Canvas CameraCanvas1;
	[SerializeField] private Canvas CameraCanvas2;
	/// <summary>
	/// All three canvases get the camera passed to Init; this one also becomes the parent of each
	/// enemy info panel that OpenEnemyInfo creates.
	/// </summary>
	[SerializeField] private Canvas CameraCanvas3;

	[SerializeField]
	private GameObject RootPanel = null;

	// 上はい/閉じるボタン
	[SerializeField]
	private UIButtonClickMotion CloseButtonClickMotion = null;

	/// <summary>
	/// RunYesButton polls this motion and calls the yes callback only after it reports IsMotionEnd.
	/// </summary>
	[SerializeField]
	private UIButtonClickMotion DecisionButtonClickMotion = null;
	#region アンコールメイン観客
	// アンコールメイン観客
	[SerializeField]
	private GameObject AudienceYoukaiCenter = null;

	// アンコールメイン観客 左
	[SerializeField]
	private GameObject AudienceYoukaiLeft = null;

	// アンコールメイン観客 右
	[SerializeField]
	private GameObject AudienceYoukaiRight = null;

	// アンコールメイン観客　サイズ
	[SerializeField]
	private List<GameObject> AudienceYoukaiCenterList = null;

	// アンコールメイン観客　左サイズ
	[SerializeField]
	private List<GameObject> AudienceYoukaiLeftList = null;

	// アンコールメイン観客　右サイズ
	[SerializeField]
	private List<GameObject> AudienceYoukaiRightList = null;

	// アンコールメイン観客 ボスModelサイズ
	[SerializeField]
	private GameObject AudienceYoukaiCenterBoss = null;
	// 観客名
	[SerializeField]
	private Image ImageAudienceYoukaiNameCenter = null;

	// 観客左名
	[SerializeField]
	private Image ImageAudienceYoukaiNameLeft = null;

	// 観客右名
	[SerializeField]
	private Image ImageAudienceYoukaiNameRight = null;

	// 観客名
	[SerializeField]
	private Image ImageAudienceYoukaiBoss = null;

	// 観客(難易度Hard)
	[SerializeField]
	private GameObject AudienceYoukaiBossHard = null;

	// 警戒アイコン
	[SerializeField]
	private GameObject WaringIconCenter = null;

	// 警戒アイコン左
	[SerializeField]
	private GameObject WaringIconLeft = null;

	// 警戒アイコン右
	[SerializeField]
	private GameObject WaringIconRight = null;

	// 警戒アイコン
	[SerializeField]
	private GameObject WaringIconBoss = null;


	// 観客レベル
	[SerializeField]
	private TextNumberObject AudienceYoukaiLevelCenter = null;

	// 観客レベル左
	[SerializeField]
	private TextNumberObject AudienceYoukaiLevelLeft = null;

	// 観客レベル右
	[SerializeField]
	private TextNumberObject AudienceYoukaiLevelRight = null;

	// 観客レベル
	[SerializeField]
	private TextNumberObject AudienceYoukaiLevelBoss = null;

	/// <summary>
	/// CloseEnemyInfo sets every entry active again after it destroys the info panel.
	/// </summary>
	[SerializeField]
	private List<GameObject> GlassButtonList = null;

	/// <summary>
	/// Indexed by (int)InfoType in OpenEnemyInfo, so it needs at least four entries in Center,
	/// Left, Right, Boss order; the panel opens only after that button's motion ends.
	/// </summary>
	[SerializeField]
	private List<UIButtonClickMotion> GlassButtonMotionList = null;

	/// <summary>
	/// Non-null exactly while an enemy info panel is open; OnClickInfo and Update use it to choose
	/// between opening and closing.
	/// </summary>
	private StageSelectEnemyInfoController EnemyInfoController = null;

	/// <summary>
	/// Each transform's local position, scale and rotation are copied onto the new info panel,
	/// indexed by InfoType.
	/// </summary>
	[SerializeField]
	private List<Transform> EnemyInfoPanelPosList;

	private readonly string[] InstrumentIconNames = {
		"icon_Instrument_guitar_plain",
		"icon_Instrument_drum_plain",
		"icon_Instrument_keyboard_plain",
		"icon_Instrument_saxophone_plain",
		"icon_Instrument_dj_plain",
		"icon_Instrument_accordion_plain",
		"icon_Instrument_base_plain"
	};

	/// <summary>
	/// Joined with an EnemyInfoPrefabNames entry to form the Resources path, for example the Left
	/// entry gives "Prefabs/StageSelect/EnemyInfo/EnemyInfo_Left".
	/// </summary>
	private readonly string EnemyInfoPrefabPath = "Prefabs/StageSelect/EnemyInfo/";

	/// <summary>
	/// Order must match InfoType because OpenEnemyInfo indexes this array with (int)infoType.
	/// </summary>
	private readonly string[] EnemyInfoPrefabNames = {
		"EnemyInfo_Center",
		"EnemyInfo_Left",
		"EnemyInfo_Right",
		"EnemyInfo_Boss"
	};
	#endregion

	#region エフェクト
	// エフェクト
	[SerializeField]
	private GameObject EffectAudienceYoukaiCenter = null;

	// エフェクト
	[SerializeField]
	private GameObject EffectAudienceYoukaiLeft = null;

	// エフェクト
	[SerializeField]
	private GameObject EffectAudienceYoukaiRight = null;

	/// <summary>
	/// Parent for the boss effect; it is positioned by SetInfoEffect only when the center audience
	/// is a boss, but WaitInit activates it every time.
	/// </summary>
	[SerializeField]
	private GameObject EffectAudienceYoukaiBoss = null;

	// エフェクトサイズ
	[SerializeField]
	private GameObject EffectAudienceYoukaiCenterS = null;

	// エフェクトサイズ左
	[SerializeField]
	private GameObject EffectAudienceYoukaiLeftS = null;

	// エフェクトサイズ右
	[SerializeField]
	private GameObject EffectAudienceYoukaiRightS = null;

	// エフェクトサイズ
	[SerializeField]
	private GameObject EffectAudienceYoukaiCenterM = null;

	// エフェクトサイズ左
	[SerializeField]
	private GameObject EffectAudienceYoukaiLeftM = null;

	// エフェクトサイズ右
	[SerializeField]
	private GameObject EffectAudienceYoukaiRightM = null;

	// 普通
	[SerializeField]
	private GameObject StageInfoEffectNormal = null;

	// 強敵
	[SerializeField]
	private GameObject StageInfoEffectWarning = null;

	// 強敵 
	[SerializeField]
	private GameObject StageInfoEffectHard = null;
	#endregion

	#region 位置レアチェンジ用
	/// <summary>
	/// 詳細画面の観客表示位置Large
	/// </summary>
	private readonly List<Vector3> DetailYoukaiCenterSizeLPosList = new List<Vector3>
	{
		new Vector3(1.549f, -1.135f, 7.025f),
		new Vector3(1.516f, -1.127f, 7.064f),
		new Vector3(1.440f, -1.122f, 7.156f),
		new Vector3(1.353f, -1.1127f, 7.2598f),
	};

	/// <summary>
	/// 詳細画面の観客表示位置SashMid
	/// </summary>
	private readonly List<Vector3> DetailYoukaiCenterSizeSMPosList = new List<Vector3>
	{
		new Vector3(1.628f, -1.131f, 6.919f),
		new Vector3(1.574f, -1.126f, 6.983f),
		new Vector3(1.533f, -1.122f, 7.032f),
		new Vector3(1.4375f, -1.1139f, 7.1517f),
	};

	/// <summary>
	/// 詳細画面の観客表示位置Large
	/// </summary>
	private readonly List<Vector3> DetailYoukaiLeftSizeLPosList = new List<Vector3>
	{
		new Vector3(1.454f, -1.128f, 6.929f),
		new Vector3(1.416f, -1.119f, 6.984f),
		new Vector3(1.342f, -1.116f, 7.069f),
		new Vector3(1.253f, -1.107f, 7.182f),
	};

	/// <summary>
	/// 詳細画面の観客表示位置SashMid
	/// </summary>
	private readonly List<Vector3> DetailYoukaiLeftSizeSMPosList = new List<Vector3>
	{
		new Vector3(1.5492f, -1.1245f, 6.8297f),
		new Vector3(1.516f, -1.1215f, 6.882f),
		new Vector3(1.46f, -1.119f, 6.944f),
		new Vector3(1.374f, -1.108f, 7.048f),
	};

	/// <summary>
	/// 詳細画面の観客表示位置Large
	/// </summary>
	private readonly List<Vector3> DetailYoukaiRightSizeLPosList = new List<Vector3>
	{
		new Vector3(1.654f, -1.141f, 7.108f),
		new Vector3(1.612f, -1.134f, 7.147f),
		new Vector3(1.536f, -1.129f, 7.242f),
		new Vector3(1.4483f, -1.119f, 7.3432f),
	};

	/// <summary>
	/// 詳細画面の観客表示位置SashMid
	/// </summary>
	private readonly List<Vector3> DetailYoukaiRightSizeSMPosList = new List<Vector3>
	{
		new Vector3(1.7236f, -1.1364f, 6.9981f),
		new Vector3(1.659f, -1.1308f, 7.0637f),
		new Vector3(1.602f, -1.1264f, 7.1394f),
		new Vector3(1.5098f, -1.1173f, 7.239f),
	};

	/// <summary>
	/// 詳細画面の観客表示位置Boss
	/// </summary>
	private readonly List<Vector3> DetailYoukaiBossPosList = new List<Vector3>
	{
		new Vector3(1.519f, -1.146f, 7.066f),
		new Vector3(1.445f, -1.145f, 7.156f),
		new Vector3(1.401f, -1.135f, 7.208f),
		new Vector3(1.299f, -1.129f, 7.332f),
	};

	/// <summary>
	/// エフェクト表示位置M
	/// </summary>
	readonly List<Vector3> EffectYoukaiCenterSizeMPosList = new List<Vector3>
	{
		new Vector3(5f, -42f, 1614f),
		new Vector3(5f, -42f, 1845f),
		new Vector3(5f, -42f, 2200f),
		new Vector3(5f, -42f, 2992f),
	};

	/// <summary>
	/// エフェクト表示位置S
	/// </summary>
	readonly List<Vector3> EffectYoukaiCenterSizeSPosList = new List<Vector3>
	{
		new Vector3(2f, -94f, 2837f),
		new Vector3(2f, -94f, 3382f),
		new Vector3(2f, -94f, 4133f),
		new Vector3(2f, -94f, 4959f),
	};

	/// <summary>
	/// エフェクト表示位置M
	/// </summary>
	readonly List<Vector3> EffectYoukaiLeftSizeMPosList = new List<Vector3>
	{
		new Vector3(-350f, -42f, 1704f),
		new Vector3(-382f, -42f, 2156f),
		new Vector3(-410f, -42f, 2683f),
		new Vector3(-454f, -42f, 3665f),
	};

	/// <summary>
	/// エフェクト表示位置S
	/// </summary>
	readonly List<Vector3> EffectYoukaiLeftSizeSPosList = new List<Vector3>
	{
		new Vector3(-469f, -94f, 3500f),
		new Vector3(-514f, -94f, 4351f),
		new Vector3(-560f, -94f, 5289f),
		new Vector3(-620f, -94f, 6706f),
	};

	/// <summary>
	/// エフェクト表示位置M
	/// </summary>
	readonly List<Vector3> EffectYoukaiRightSizeMPosList = new List<Vector3>
	{
		new Vector3(360f, -42f, 1614f),
		new Vector3(395f, -42f, 1991f),
		new Vector3(418f, -42f, 2263f),
		new Vector3(462f, -42f, 2999f),
	};

	/// <summary>
	/// エフェクト表示位置S
	/// </summary>
	readonly List<Vector3> EffectYoukaiRightSizeSPosList = new List<Vector3>
	{
		new Vector3(460f, -94f, 2821f),
		new Vector3(500f, -94f, 3488f),
		new Vector3(535f, -94f, 4014f),
		new Vector3(585f, -94f, 4994f),
	};

	/// <summary>
	/// エフェクト表示位置Boss
	/// </summary>
	readonly List<Vector3> EEffectYoukaiBossPosList = new List<Vector3>
	{
		new Vector3(-6f, -19f, 548f),
		new Vector3(-6f, -19f, 692f),
		new Vector3(-6f, -19f, 815f),
		new Vector3(-6f, -19f, 1061f),
	};
	#endregion
	/// <summary>
	/// Set from the stage master in Init; WaitInit later reads its background name and Id from it.
	/// </summary>
	public MasterData.Stage CurrentStageData { get; private set; }
	/// <summary>
	/// Init may overwrite the first audience id in this record's array in place, so OpenEnemyInfo
	/// later sees the replaced id.
	/// </summary>
	internal UserStage CurrentUserStage { get; private set; }
	/// <summary>
	/// False from the start of Init until WaitInit has revealed everything, and cleared again by
	/// RunNoButton before the no callback runs.
	/// </summary>
	public bool IsInit { get; private set; }

	#region 変数
	/// <summary>
	/// OnClose ignores taps unless this object's IsOpenWatch is true.
	/// </summary>
	private StageSelectPrefabBase PrefabBase = null;

	// モデル
	private GameObject ModelCenter = null;
	/// <summary>
	/// Each model is assigned in its load callback and destroyed when a different stage is opened
	/// and in OnDestroy.
	/// </summary>
	private GameObject ModelLeft = null;
	private GameObject ModelRight = null;
	/// <summary>
	/// Effect instances created by SetInfoEffect; they stay hidden until WaitInit and are destroyed
	/// by DestroyEffect at the next stage change.
	/// </summary>
	private List<GameObject> EffectItems = new List<GameObject>();

	/// <summary>
	/// Local positions of every size parent, captured at the end of each Init and written back by
	/// RunNoButton.
	/// </summary>
	private List<Vector3> InitCenterPosition = new List<Vector3>();
	private List<Vector3> InitLeftPosition = new List<Vector3>();
	private List<Vector3> InitRightPosition = new List<Vector3>();

	// BG1
	[SerializeField]
	private GameObject DetailPanelFront = null;

	// ウィンドウ閉じるボタン
	[SerializeField]
	private GameObject CloseButton = null;

	// ウィンドウ決定ボタン
	[SerializeField]
	private GameObject DecisionButton = null;

	// BG2
	[SerializeField]
	private Image DetailPanelBG = null;

	/// <summary>
	/// Started on open by WaitInit and again on close by RunNoButton, together with either
	/// PanelMotionFront or PanelMotionFrontBoss depending on IsBoss.
	/// </summary>
	[SerializeField]
	private UIPanelMotion PanelMotion = null;

	[SerializeField]
	private UIPanelMotion PanelMotionFront = null;

	[SerializeField]
	private UIPanelMotion PanelMotionFrontBoss = null;
	#endregion

	[SerializeField]
	private GameObject DebugSkip = null;
	// OKやった時の関数ポインタ
	private System.Action PressYesCallback = null;

	// NGやった時の関数ポインタ
	private System.Action PressNoCallback = null;

	/// <summary>
	/// One-shot latches set by OnClose and OnDecision and reset only by Init, so each button acts
	/// at most once per Init.
	/// </summary>
	private bool IsClose = false;
	private bool IsDecision = false;

	// 1つ前のクエストID
	private int PrevStageID = -1;

	/// <summary>
	/// Readiness flags that WaitInit polls until all four are true; each audience flag is set by
	/// its model load callback, or at once when that slot is empty.
	/// </summary>
	private bool IsImageBG = false;
	private bool IsAudience1 = false;
	private bool IsAudience2 = false;
	private bool IsAudience3 = false;
	/// <summary>
	/// Taken from the center audience's BossFlag and reset only when a different stage is opened,
	/// so reopening the same stage keeps the previous value.
	/// </summary>
	private bool IsBoss = false;

	/// <summary>
	/// False while an open, close or panel transition runs; IsTapBan combines it with the
	/// multi-touch check.
	/// </summary>
	private bool CanTap = true;

	/// <summary>
	/// Received from the begin-live response and sent back in RunSaveLive.
	/// </summary>
	private string TransactionID = string.Empty;

	/// <summary>
	/// Stops RunBeginLive from starting twice; it is cleared again only when the begin message
	/// fails.
	/// </summary>
	private bool IsBeginLive = false;

	[SerializeField]
	private GameObject BossCaptureButtonObj;

	/// <summary>
	/// Set only when the center audience is a boss, to play that boss's capture script;
	/// OnClickBossCapture invokes it.
	/// </summary>
	private System.Action BossCaptureCallBack;

	/// <summary>
	/// Init compares this with the user stage id to decide whether to gray out the tutorial images.
	/// </summary>
	private readonly int StartStageId = 101;

	[SerializeField]
	private Image[] GrayOutImageListForTutorialList;

	/// <summary>
	/// Opaque gray with RGB 166, 166, 166, written over the color of each tutorial gray-out image.
	/// </summary>
	private readonly Color32 GrayOutColor = new Color32(166, 166, 166, 255);

	/// <summary>
	/// Together with IsBoss, decides in WaitInit whether the boss capture button is shown.
	/// </summary>
	private bool IsReadBossTutorial;
	#endregion

	#region 関数
	/// <summary>
	/// 初期化。
	/// </summary>
	internal void Init(StageSelectPrefabBase stageSelectPrefabBase, Camera camera, int stageID, System.Action callbackOnClickYes, System.Action callbackOnClickNo) {

		// Every canvas renders through the camera given by the caller, so Init must receive the
		// camera used by the stage select scene.
		CameraCanvas1.worldCamera = camera;
		CameraCanvas2.worldCamera = camera;
		CameraCanvas3.worldCamera = camera;

		this.PrefabBase = stageSelectPrefabBase;

		// The master and user records are fetched with the same id, and the rest of Init
		// dereferences both without null checks.
		CurrentStageData = Database<MasterData.Stage>.Get(stageID);

		CurrentUserStage = Singleton<UserDataManager>.Instance.GetUserStageData(stageID);

		bool IsStartStageScenario = Singleton<ScriptManager>.Instance.CheckScriptStart(CurrentStageData.AreaId(), CurrentStageData.Id());

		// Gray-out happens only for the start stage while its script check returns true; nothing
		// in this class restores the original colors.
		if (CurrentUserStage.stage_id == StartStageId && IsStartStageScenario == true)
		{
			GrayOutImageForTutorial();
		}

		PressYesCallback = callbackOnClickYes;
		PressNoCallback  = callbackOnClickNo;

		// Flags are cleared before any load is requested so WaitInit waits for this call's loads
		// and not for state left from a previous one.
		IsInit = false;
		IsClose = false;
		IsDecision = false;
		IsImageBG = false;
		// BG2 
		string bgName = CurrentStageData.InfoBgName();
		// The callback only records that the load finished; WaitInit later fetches the sprite
		// itself with GetSprite once IsImageBG is true.
		Singleton<ImageDataManager>.Instance.Load(ImageDataManager.Category.StageInformationBG, bgName, (sprite) =>
		{
			IsImageBG = true;
		});

		if (BossCaptureButtonObj != null)
		{
			BossCaptureButtonObj.SetActive(false);
		}

		Singleton<HeaderManager>.Instance.ChangeStageUI(HeaderStatus.SubTitle.StageInfo);

		// Audience roots stay hidden until WaitInit, so half-loaded models are never visible.
		AudienceYoukaiCenter.SetActive(false);
		AudienceYoukaiLeft.SetActive(false);
		AudienceYoukaiRight.SetActive(false);

		// Models, effects and warnings are rebuilt only when the stage differs from the previous
		// Init; reopening the same stage keeps the old models and leaves IsAudience1..3 true, so
		// WaitInit then waits only for the background.
		if (PrevStageID != stageID)
		{
			IsBoss = false;

			// Root scale goes back to one before new models are parented under the slot parents.
			AudienceYoukaiCenter.transform.localScale = new Vector3(1f, 1f, 1f);
			AudienceYoukaiLeft.transform.localScale = new Vector3(1f, 1f, 1f);
			AudienceYoukaiRight.transform.localScale = new Vector3(1f, 1f, 1f);

			// Earlier models are destroyed before the new load requests that replace these
			// references.
			if (ModelCenter != null)
			{
				Destroy(ModelCenter);
			}

			if (ModelLeft != null)
			{
				Destroy(ModelLeft);
			}

			if (ModelRight != null)
			{
				Destroy(ModelRight);
			}

			IsAudience1 = false;
			IsAudience2 = false;
			IsAudience3 = false;

			int id1 = -1;
			int id2 = -1;
			int id3 = -1;

            // Ids stay -1 when the stage lists fewer audiences; only slots with a positive id are
            // loaded below.
            if( 1 <= CurrentUserStage.audience_youkai_ids.Length ){
				// Under these last-boss states the first id is replaced inside the user stage
				// array itself, not only in the local id1.
				if(Singleton<UserDataManager>.Instance.GetCurrentLastBossState() == 1 && CurrentUserStage.stage_id == 813){
					CurrentUserStage.audience_youkai_ids[0] = 104;
				}
				else if(Singleton<UserDataManager>.Instance.GetCurrentHardLastBossState() == 1 && CurrentUserStage.stage_id == 823){
					CurrentUserStage.audience_youkai_ids[0] =  113;
				}
				id1 = CurrentUserStage.audience_youkai_ids[ 0 ];
			}
            if( 2 <= CurrentUserStage.audience_youkai_ids.Length ){
                id2 = CurrentUserStage.audience_youkai_ids[ 1 ];
            }
            if( 3 <= CurrentUserStage.audience_youkai_ids.Length ){
                id3 = CurrentUserStage.audience_youkai_ids[ 2 ];
            }

			MasterData.AudienceYoukai aY1 = null;
			MasterData.AudienceYoukai aY2 = null;
			MasterData.AudienceYoukai aY3 = null;

			MasterData.AudienceYoukaiModel mdCenter = null;
			MasterData.AudienceYoukaiModel mdLeft = null;
			MasterData.AudienceYoukaiModel mdRight = null;

			// Both coefficients are added to the average unit level to form the warning threshold,
			// one for normal audiences and one for the boss.
			float enemyBaseVal = GameConstantDatabase.ToFloat("STAGE_INFO_FORMIDABLE_ENEMY_COEF");
			float bossBaseVal = GameConstantDatabase.ToFloat("STAGE_INFO_FORMIDABLE_BOSS_COEF");

			// Mean level of the current unit, built as the sum of level divided by count; levels
			// 10, 20 and 30 give 10/3 + 20/3 + 30/3 = 20, and an empty unit skips the loop and
			// leaves 0.
			float avg = 0;
			var unit = Singleton<UserDataManager>.Instance.GetUserUnit(Singleton<UserDataManager>.Instance.GetCurrentUnitNo());
			var youkaiCount = unit.user_youkai_ids.Length;
			for (var i = 0; i < youkaiCount; i++)
			{
				UserYoukai youkai = Singleton<UserDataManager>.Instance.GetUserYoukai(unit.user_youkai_ids[i]);

				avg += (float)youkai.level / (float)youkaiCount;
			}

			// level, isWarning and isHard are reused for each slot in turn.
			int level = 0;
			bool isWarning = false;
			bool isHard = false;

			// One entry per slot in center, left, right order, read later by the effect placement.
			List<bool> warningList = new List<bool>();

			// Cast to int to index every position table; each table has four entries.
			GameManager.ScreenRate rate = Singleton<GameManager>.Instance.GetScreenRate();
			// center
			if (0 < id1)
			{
				// Any nonzero BossFlag makes the center slot a boss, which switches its position
				// table, name image, level display and effect.
				aY1 = Database<MasterData.AudienceYoukai>.Get(id1);
				IsBoss = aY1.BossFlag() == 0 ? false : true;
				mdCenter = Database<MasterData.AudienceYoukaiModel>.Get(aY1.AudienceYoukaiModelId());

				// The center model always uses the first entry of AudienceYoukaiCenterList; only
				// the position table changes with size and boss state.
				GameObject parent = SetYoukaiModelParent(AudienceYoukaiCenterList[0], rate, (YoukaiSize)mdCenter.Size(), IsBoss ? InfoType.Boss : InfoType.Center);
				parent.transform.localScale = Vector3.one;
				// The load finishes later; the callback shrinks the parent to 0.1, lifts it by the
				// model's StageDetailPosY and sets IsAudience1 last, so WaitInit sees the slot
				// ready only after those steps.
				CharacterCreateController.SetReq(id1, parent, (model, instrument, animator) =>
				{
					ModelCenter = model;
					parent.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
					SetAudienceYoukaiAddPosY(parent, mdCenter.StageDetailPosY());

					var meshs = parent.GetComponentsInChildren<SkinnedMeshRenderer>();
					for (int i = 0; i < meshs.Length; i++) {
						meshs[i].material.SetFloat("_Outline", AudienceYoukaiOutline);
					}
					IsAudience1 = true;
				}, isAudience: true);

				// A boss name goes into the boss image without SetNativeSize, while a normal
				// center name is resized to its sprite.
				Singleton<ImageDataManager>.Instance.Load(ImageDataManager.Category.GuestName, ImageDataManager.GuestNamePath + aY1.FileKeyword(), (sprite) =>
				{
					if (IsBoss == true)
					{
						ImageAudienceYoukaiBoss.sprite = sprite;
					}
					else
					{
						ImageAudienceYoukaiNameCenter.sprite = sprite;
						ImageAudienceYoukaiNameCenter.SetNativeSize();
					}
				});

				// audience_youkai_levels is read at the same index as audience_youkai_ids, so both
				// arrays must be at least as long as the filled slots.
				level = CurrentUserStage.audience_youkai_levels[0];
				if (IsBoss == true)
				{
					// Warning only when the level is strictly above the threshold: with an average
					// of 20 and a coefficient of 5, level 26 warns and level 25 does not.
					isWarning = (avg + bossBaseVal) < level;
				}
				else
				{
					isWarning = (avg + enemyBaseVal) < level;
				}
				
				warningList.Add(isWarning);

				if(IsBoss == true)
				{
					// isHard is only worked out for a boss; for normal slots it stays false and
					// the effect can only be normal or warning.
					isHard = AttackModeDefine.IsHardBoss(id1);

					WaringIconBoss.SetActive(isWarning);
					AudienceYoukaiBossHard.SetActive(isHard);

					// 警戒度
					Singleton<GameManager>.Instance.SetNumber(AudienceYoukaiLevelBoss.GetNumbers(), level, SpriteTextCategory.Page);
					// Each digit image is resized to its sprite after the number is written.
					SetNativeSizeImageList(AudienceYoukaiLevelBoss.GetNumbers());

					// 現在参照中の妖怪を、倒すボスに対応したチュートリアルが完了しているか確認
					int bossID = AttackModeDefine.GetHardBossNormalId(id1);

					// Boss ids that BossIDToTutorialID has no case for fall back to its default
					// tutorial id.
					IsReadBossTutorial = Singleton<UserDataManager>.Instance.GetUserTutorial().GetIsExecuted(BossIDToTutorialID(bossID));

					// The lambda captures the normal boss id, so the capture script matches the
					// boss shown when Init ran.
					BossCaptureCallBack = () =>
					{
						// 捕獲シナリオ
						Singleton<ScriptManager>.Instance.PlayDuplicateScript(BossCaptureDefine.GetBossCaptureScript(bossID));
					};
				}
				else
				{
					WaringIconCenter.SetActive(isWarning);

					// 警戒度
					Singleton<GameManager>.Instance.SetNumber(AudienceYoukaiLevelCenter.GetNumbers(), level, SpriteTextCategory.Page);
					SetNativeSizeImageList(AudienceYoukaiLevelCenter.GetNumbers());

					// A normal center clears this flag, which keeps the capture button hidden.
					IsReadBossTutorial = false;
				}
			}
			else
			{
				// 観客がいなければロードしない
				IsAudience1 = true;
				// An empty slot counts as ready and adds false, so each later slot keeps its own
				// index in warningList.
				warningList.Add(false);
			}

			// left
			if (0 < id2)
			{
				aY2 = Database<MasterData.AudienceYoukai>.Get(id2);
				mdLeft = Database<MasterData.AudienceYoukaiModel>.Get(aY2.AudienceYoukaiModelId());

				// Like the center, the left model always uses the first entry of its list, placed
				// by size.
				GameObject parent = SetYoukaiModelParent(AudienceYoukaiLeftList[0], rate, (YoukaiSize)mdLeft.Size(), InfoType.Left);
				parent.transform.localScale = Vector3.one;
				CharacterCreateController.SetReq(id2, parent, (model, instrument, animator) =>
				{
					ModelLeft = model;
					parent.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
					SetAudienceYoukaiAddPosY(parent, mdLeft.StageDetailPosY());

					var meshs = parent.GetComponentsInChildren<SkinnedMeshRenderer>();
					for (int i = 0; i < meshs.Length; i++) {
						meshs[i].material.SetFloat("_Outline", AudienceYoukaiOutline);
					}
					IsAudience2 = true;
				}, isAudience: true);

				Singleton<ImageDataManager>.Instance.Load(ImageDataManager.Category.GuestName, ImageDataManager.GuestNamePath + aY2.FileKeyword(), (sprite) =>
				{
					ImageAudienceYoukaiNameLeft.sprite = sprite;
					ImageAudienceYoukaiNameLeft.SetNativeSize();
				});

				level = CurrentUserStage.audience_youkai_levels[1];
				// Left and right audiences always use the normal-enemy coefficient.
				isWarning = (avg + enemyBaseVal) < level;
				warningList.Add(isWarning);
				WaringIconLeft.SetActive(isWarning);

				// 警戒度
				Singleton<GameManager>.Instance.SetNumber(AudienceYoukaiLevelLeft.GetNumbers(), level, SpriteTextCategory.Page);
				SetNativeSizeImageList(AudienceYoukaiLevelLeft.GetNumbers());
			}
			else
			{
				// 観客がいなければロードしない
				IsAudience2 = true;
				warningList.Add(false);
			}

			// right
			if (0 < id3)
			{
				aY3 = Database<MasterData.AudienceYoukai>.Get(id3);
				mdRight = Database<MasterData.AudienceYoukaiModel>.Get(aY3.AudienceYoukaiModelId());

				GameObject parent = SetYoukaiModelParent(AudienceYoukaiRightList[0], rate, (YoukaiSize)mdRight.Size(), InfoType.Right);
				parent.transform.localScale = Vector3.one;
				CharacterCreateController.SetReq(id3, parent, (model, instrument, animator) =>
				{
					ModelRight = model;
					parent.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
					SetAudienceYoukaiAddPosY(parent, mdRight.StageDetailPosY());

					var meshs = parent.GetComponentsInChildren<SkinnedMeshRenderer>();
					for (int i = 0; i < meshs.Length; i++) {
						meshs[i].material.SetFloat("_Outline", AudienceYoukaiOutline);
					}
					IsAudience3 = true;
				}, isAudience: true);

				Singleton<ImageDataManager>.Instance.Load(ImageDataManager.Category.GuestName, ImageDataManager.GuestNamePath + aY3.FileKeyword(), (sprite) =>
				{
					ImageAudienceYoukaiNameRight.sprite = sprite;
					ImageAudienceYoukaiNameRight.SetNativeSize();
				});

				level = CurrentUserStage.audience_youkai_levels[2];
				isWarning = (avg + enemyBaseVal) < level;
				warningList.Add(isWarning);
				WaringIconRight.SetActive(isWarning);

				// 警戒度
				Singleton<GameManager>.Instance.SetNumber(AudienceYoukaiLevelRight.GetNumbers(), level, SpriteTextCategory.Page);
				SetNativeSizeImageList(AudienceYoukaiLevelRight.GetNumbers());
			}
			else
			{
				// 観客がいなければロードしない
				IsAudience3 = true;
			}

			// Effects from the previous stage are destroyed before new ones are added to
			// EffectItems.
			DestroyEffect();
			if (IsBoss == true)
			{
				// The boss effect uses the center model's size and the first warning entry; isHard
				// picks the hard prefab.
				SetInfoEffect(EffectAudienceYoukaiBoss, rate, (YoukaiSize)mdCenter.Size(), warningList[0], isHard, InfoType.Boss);
			}
			else
			{
				// An effect is spawned only for slots whose model data was loaded, so empty slots
				// get none.
				if (mdCenter != null)
				{
					// warningList holds one entry per slot in order; an empty center or left
					// slot adds false, so each slot keeps its own index.
					SetInfoEffect(EffectAudienceYoukaiCenterS, rate, (YoukaiSize)mdCenter.Size(), warningList[0], false, InfoType.Center);
				}
				if (mdLeft != null)
				{
					SetInfoEffect(EffectAudienceYoukaiLeftS, rate, (YoukaiSize)mdLeft.Size(), warningList[1], false, InfoType.Left);
				}
				if (mdRight != null)
				{
					SetInfoEffect(EffectAudienceYoukaiRightS, rate, (YoukaiSize)mdRight.Size(), warningList[2], false, InfoType.Right);
				}
			}
		}
		// Recorded after the rebuild check; the skip path also sends this value as the stage id.
		PrevStageID = stageID;

		// DisSetYoukaiするので初期化
		InitCenterPosition = new List<Vector3>();
		// These lists are rebuilt on every Init, including reopens of the same stage.
		InitLeftPosition = new List<Vector3>();
		InitRightPosition = new List<Vector3>();

		// 観客のキャラを初期座標として設定
		foreach (GameObject tmpCenter in AudienceYoukaiCenterList)
		{
			// Captured after SetYoukaiModelParent has moved the first parent, so RunNoButton
			// restores the stage-specific positions and not the scene defaults.
			InitCenterPosition.Add(tmpCenter.transform.localPosition);
		}

		foreach (GameObject tmpLeft in AudienceYoukaiLeftList)
		{
			InitLeftPosition.Add(tmpLeft.transform.localPosition);
		}

		foreach (GameObject tmpRight in AudienceYoukaiRightList)
		{
			InitRightPosition.Add(tmpRight.transform.localPosition);
		}

		// Showing the dialog is deferred to the coroutine, so Init returns before any load
		// completes.
		StartCoroutine(WaitInit());
	}

	/// <summary>
	/// 初期化待ち
	/// </summary>
	/// <returns></returns>
	private IEnumerator WaitInit()
	{
		// Checks once per frame until every audience callback and the background callback have
		// run.
		while (!IsAudience1 || !IsAudience2 || !IsAudience3 || !IsImageBG)
		{
			yield return 0;
		}

		//スクリプト再生終了待ち(チュートリアル開始直後でなければ即終了)
		while (!Singleton<ScriptManager>.Instance.IsFinished() && CurrentStageData.Id() == 813)
		{
			// This extra wait applies only to stage id 813; on other stages the condition is false
			// at once.
			yield return 0;
		}

		// The capture button appears only for a boss whose matching tutorial is already marked
		// executed.
		if (BossCaptureButtonObj != null)
		{
			BossCaptureButtonObj.SetActive(IsBoss && IsReadBossTutorial);
		}

		// Reveals the effect instances that SetInfoEffect created inactive.
		foreach (var effectObj in EffectItems)
		{
			effectObj.SetActive(true);
		}

		AudienceYoukaiCenter.SetActive(true);
		AudienceYoukaiLeft.SetActive(true);
		AudienceYoukaiRight.SetActive(true);

		EffectAudienceYoukaiCenter.SetActive(true);
		EffectAudienceYoukaiLeft.SetActive(true);
		EffectAudienceYoukaiRight.SetActive(true);
		EffectAudienceYoukaiBoss.SetActive(true);

		DetailPanelFront.SetActive(true);
		CloseButton.SetActive(true);
		DecisionButton.SetActive(true);

		PanelMotion.gameObject.SetActive(true);

		Singleton<HeaderManager>.Instance.ChangeActiveSubHeader(true);
		Singleton<HeaderManager>.Instance.ChangeStageUI(HeaderStatus.SubTitle.StageInfo);

		// BG2 
		string bgName = CurrentStageData.InfoBgName();
		// The sprite comes from the image manager's cache, which the earlier Load callback has
		// filled.
		DetailPanelBG.sprite = Singleton<ImageDataManager>.Instance.GetSprite(ImageDataManager.Category.StageInformationBG, bgName);
		PanelMotion.SetStart();

		// Only one of the two front panels is active, chosen by IsBoss.
		if (IsBoss == true)
		{
			PanelMotionFrontBoss.gameObject.SetActive(true);
			PanelMotionFrontBoss.SetStart();
			PanelMotionFront.gameObject.SetActive(false);
		}
		else
		{
			PanelMotionFront.gameObject.SetActive(true);
			PanelMotionFront.SetStart();
			PanelMotionFrontBoss.gameObject.SetActive(false);
		}
		// RunWaitScenario hides MaskObj once scripts finish; taps are re-enabled and IsInit set
		// only after everything is shown.
		StartCoroutine(RunWaitScenario());
		CanTap = true;
		IsInit = true;
	}

	/// <summary>
	/// Only the three audience model references are destroyed here.
	/// </summary>
	private void OnDestroy()
	{
		if (ModelCenter != null)
		{
			Destroy(ModelCenter);
		}

		if (ModelLeft != null)
		{
			Destroy(ModelLeft);
		}

		if (ModelRight != null)
		{
			Destroy(ModelRight);
		}
	}

	/// <summary>
	/// Instantiates the hard, warning or normal effect prefab (hard takes precedence), positions
	/// the shared parent from a table chosen by size, slot and screen rate, then parents the effect
	/// under it inactive and records it in EffectItems. TypeL uses the M tables and every other
	/// size the S tables; for example, Left with TypeL at rate 2 puts the parent at (-410, -42,
	/// 2683).
	/// </summary>
	private void SetInfoEffect(GameObject parent, GameManager.ScreenRate screenRate, YoukaiSize size, bool isWaring, bool isHard, InfoType type)
	{
		GameObject obj = null;
		if (isHard == true)
		{
			obj = Instantiate(StageInfoEffectHard) as GameObject;
		}
		else
		{
			if (isWaring == false)
			{
				obj = Instantiate(StageInfoEffectNormal) as GameObject;
			}
			else
			{
				obj = Instantiate(StageInfoEffectWarning) as GameObject;
			}
		}

		// This rotation is set before parenting; the hard branch below replaces it with zero Euler
		// angles once the effect is a child.
		obj.transform.localRotation = new Quaternion(3.0822f, -1.4865f, -1.4865f, 1.000f);

		parent.SetActive(true);
		if(size == YoukaiSize.TypeL)
		{
			if(type == InfoType.Center)
			{
				parent.transform.localPosition = EffectYoukaiCenterSizeMPosList[(int)screenRate];
			}
			else if(type == InfoType.Left)
			{
				parent.transform.localPosition = EffectYoukaiLeftSizeMPosList[(int)screenRate];
			}
			else if (type == InfoType.Right)
			{
				parent.transform.localPosition = EffectYoukaiRightSizeMPosList[(int)screenRate];
			}
			else if (type == InfoType.Boss)
			{
				parent.transform.localPosition = EEffectYoukaiBossPosList[(int)screenRate];
			}


		}
		else
		{
			if (type == InfoType.Center)
			{
				parent.transform.localPosition = EffectYoukaiCenterSizeSPosList[(int)screenRate];
			}
			else if (type == InfoType.Left)
			{
				parent.transform.localPosition = EffectYoukaiLeftSizeSPosList[(int)screenRate];
			}
			else if (type == InfoType.Right)
			{
				parent.transform.localPosition = EffectYoukaiRightSizeSPosList[(int)screenRate];
			}
			else if (type == InfoType.Boss)
			{
				parent.transform.localPosition = EEffectYoukaiBossPosList[(int)screenRate];
			}
		}

		// Assigning transform.parent keeps the world transform, so the local scale and position
		// are set again right after.
		obj.transform.parent = parent.transform;

		obj.transform.localScale = Vector3.one;

		if(isHard == false)
		{
			// Normal and warning effects sit at a fixed local offset from the parent, while the
			// hard effect sits on the parent's origin.
			obj.transform.localPosition = new Vector3(2.15f, 23.6f, -1348f);
		}
		else
		{
			obj.transform.localPosition = Vector3.zero;
			obj.transform.transform.localEulerAngles = Vector3.zero;
		}
		EffectItems.Add(obj);

		// Kept hidden until WaitInit shows all EffectItems at once.
		obj.SetActive(false);
	}

	/// <summary>
	/// Picks the parent for a model: a boss with a boss parent gets that parent, with every list
	/// entry hidden. Otherwise a Size of 1 to 4 selects entry Size - 1 and shows only it (size 3
	/// gives index 2), and the boss parent is hidden. A size outside 1..4 returns the first entry
	/// without toggling the list.
	/// </summary>
	private GameObject GetYoukaiModelParent(MasterData.AudienceYoukaiModel model, List<GameObject> parentList, GameObject parentBoss = null)
	{
		GameObject retObj = parentList[0];
		if (IsBoss == true)
		{
			if(parentBoss != null)
			{
				retObj = parentBoss;
				parentBoss.SetActive(true);
				for (var i = 0; i < parentList.Count; i++)
				{
					parentList[i].SetActive(false);
				}
			}
		}
		else
		{
			int size = model.Size();
			if (0 < size && size < 5)
			{
				retObj = parentList[size - 1];
				for (var i = 0; i < parentList.Count; i++)
				{
					if (i == size - 1)
					{
						parentList[i].SetActive(true);
					}
					else
					{
						parentList[i].SetActive(false);
					}
				}
			}
			if (parentBoss != null)
			{
				parentBoss.SetActive(false);
			}
		}

		return retObj;
	}

	/// <summary>
	/// Activates the parent and moves it to the entry of a four-entry table picked by slot, size
	/// and (int)screenRate. TypeL uses the L tables and every other size the SM tables, while Boss
	/// uses the same table either way; it returns the same object it was given.
	/// </summary>
	private GameObject SetYoukaiModelParent(GameObject parent, GameManager.ScreenRate screenRate, YoukaiSize size, InfoType type)
	{
		parent.SetActive(true);

		if (size == YoukaiSize.TypeL)
		{
			if (type == InfoType.Center)
			{
				parent.transform.localPosition = DetailYoukaiCenterSizeLPosList[(int)screenRate];
			}
			else if (type == InfoType.Left)
			{
				parent.transform.localPosition = DetailYoukaiLeftSizeLPosList[(int)screenRate];
			}
			else if (type == InfoType.Right)
			{
				parent.transform.localPosition = DetailYoukaiRightSizeLPosList[(int)screenRate];
			}
			else if (type == InfoType.Boss)
			{
				parent.transform.localPosition = DetailYoukaiBossPosList[(int)screenRate];
			}
		}
		else
		{
			if (type == InfoType.Center)
			{
				parent.transform.localPosition = DetailYoukaiCenterSizeSMPosList[(int)screenRate];
			}
			else if (type == InfoType.Left)
			{
				parent.transform.localPosition = DetailYoukaiLeftSizeSMPosList[(int)screenRate];
			}
			else if (type == InfoType.Right)
			{
				parent.transform.localPosition = DetailYoukaiRightSizeSMPosList[(int)screenRate];
			}
			else if (type == InfoType.Boss)
			{
				parent.transform.localPosition = DetailYoukaiBossPosList[(int)screenRate];
			}
		}
		return parent;
	}

	/// <summary>
	/// Adds the offset to the current local y; because SetYoukaiModelParent resets the parent
	/// position first on each stage change, the offset does not accumulate across stages.
	/// </summary>
	private void SetAudienceYoukaiAddPosY(GameObject model, float addPosY)
	{
		var nowPos = model.transform.localPosition;

		nowPos.y += addPosY;

		model.transform.localPosition = nowPos;
	}

	private void DestroyEffect()
	{
		// Destroys every recorded effect and then clears the list so a later call does not touch
		// destroyed objects.
		foreach (var item in EffectItems)
		{
			Destroy(item);
		}
		EffectItems.Clear();
	}

	/// <summary>
	/// 閉じる
	/// </summary>
	public void OnClose() {

		// Taps are ignored unless the prefab base reports IsOpenWatch, the dialog accepts taps,
		// there is at most one touch and close has not already started.
		if (!PrefabBase.IsOpenWatch)
		{
			return;
		}
		if (!CanTap)
		{
			return;
		}

		if (Input.touchCount > 1) {
			return;
		}

		if (IsClose == true) {
			return;
		}
		IsClose = true;

		StartCoroutine(RunNoButton());
	}

	/// <summary>
	/// 何かのボタンを押して閉じまで
	/// </summary>
	/// <returns></returns>
	private IEnumerator RunNoButton() {
		
		// The header mask and CanTap block other input for the whole close sequence.
		Singleton<HeaderManager>.Instance.SetMask(true);

		CanTap = false;

		// The panel motions are started again for closing, using the front variant that matches
		// IsBoss.
		PanelMotion.SetStart();
		if (IsBoss == true)
		{
			PanelMotionFrontBoss.SetStart();
		}
		else
		{
			PanelMotionFront.SetStart();
		}
		// Three frame waits pass before the close button's motion is polled.
		yield return 0;		// 初めだけずれるので・・・

		yield return 0;
		yield return 0;

		// 閉じる終了待ち
		while (CloseButtonClickMotion.IsMotionEnd() == false) {
			yield return 0;
		}

		// 1フレ余計に終わらないと？
		yield return 0;

		// Teardown and the no callback run only when a callback was given; position restore and
		// re-enabling taps below run either way.
		if (PressNoCallback != null) {

			IsInit = false;

			AudienceYoukaiCenter.SetActive(false);
			AudienceYoukaiLeft.SetActive(false);
			AudienceYoukaiRight.SetActive(false);
			EffectAudienceYoukaiCenter.SetActive(false);
			EffectAudienceYoukaiLeft.SetActive(false);
			EffectAudienceYoukaiRight.SetActive(false);
			EffectAudienceYoukaiBoss.SetActive(false);
			DetailPanelFront.SetActive(false);
			CloseButton.SetActive(false);
			DecisionButton.SetActive(false);

			PanelMotion.gameObject.SetActive(false);
			PanelMotionFront.gameObject.SetActive(false);
			PanelMotionFrontBoss.gameObject.SetActive(false);

			Singleton<HeaderManager>.Instance.ChangeActiveSubHeader(false);

			PressNoCallback();

		}

		//ドラッグしていた可能性があるので位置補正
		for (int i = 0; i < InitCenterPosition.Count; i++)
		{
			// Restores each size parent to its Init snapshot; the snapshot lists were built from
			// these same lists, so the counts match.
			AudienceYoukaiCenterList[i].transform.localPosition = InitCenterPosition[i]; 
		}

		for (int i = 0; i < InitLeftPosition.Count; i++)
		{
			AudienceYoukaiLeftList[i].transform.localPosition = InitLeftPosition[i];
		}

		for (int i = 0; i < InitRightPosition.Count; i++)
		{
			AudienceYoukaiRightList[i].transform.localPosition = InitRightPosition[i];
		}

		CanTap = true;

		Singleton<HeaderManager>.Instance.SetMask(false);
	}

	/// <summary>
	/// 決定ボタンを押す
	/// </summary>
	public void OnDecision() {

		// Unlike OnClose, this checks neither IsOpenWatch nor CanTap; it sets CanTap false, and
		// RunYesButton leaves it false, so taps stay blocked until the next WaitInit.
		if (Input.touchCount > 1) {
			return;
		}

		if (IsDecision == true) {
			return;
		}
		IsDecision = true;

		CanTap = false;

		StartCoroutine(RunYesButton());
	}

	/// <summary>
	/// 決定ボタンを押してから閉じまで
	/// </summary>
	/// <returns></returns>
	private IEnumerator RunYesButton() {

		// Unlike the close path, nothing is hidden here; the yes callback runs after the decision
		// motion ends and one more frame passes.
		Singleton<HeaderManager>.Instance.SetMask(true);

		// 次の frame から
		yield return 0;

		// 押す終了待ち
		while (DecisionButtonClickMotion.IsMotionEnd() == false) {
			yield return 0;
		}

		// 1フレ余計に終わらないと？
		yield return 0;

		if (PressYesCallback != null) {
	
			PressYesCallback();
		}

		Singleton<HeaderManager>.Instance.SetMask(false);
	}

	#region スキップ
	/// <summary>
	/// Starts the begin-live and save-live chain and shows the menu button at once, without waiting
	/// for the messages.
	/// </summary>
	public void OnSkipStage()
	{
		StartCoroutine(RunBeginLive());

		Singleton<HeaderManager>.Instance.SetMenuButtonActive(true);
	}

	/// <summary>
	/// 開始
	/// </summary>
	/// <returns></returns>
	public IEnumerator RunBeginLive()
	{
		// Re-entry guard; a second call while a send is running or after success returns
		// immediately.
		if (IsBeginLive == true)
		{
			yield break;
		}

		IsBeginLive = true;

		var sendData = new MessageQuestBeginLive.MessageSendData();
		sendData.stage_id = PrevStageID;
		// Music and difficulty are fixed for this path and unit 1 is always sent; the stage id is
		// the one from the last Init.
		var musicScore = MusicScoreDatabase.GetMusicIDAndDifficulty(10, Difficulty.Easy);
		sendData.music_score_id = musicScore.Id();
		sendData.unit_no = 1;

		MessageQuestBeginLive msg = new MessageQuestBeginLive(sendData);

		// 通信失敗時のリトライを有効化する
		msg.IsRetryWithConnectionError = true;

		// Waits for the send, with retries on connection errors turned on above; a failure reports
		// a fatal error and clears IsBeginLive so the path can run again.
		yield return StartCoroutine(msg.Send());
		if (msg.IsSuccess == false)
		{
			FatalError.ReportBreak(GameErrorCode.LiveBeginFailed, "ライブ開始失敗");
			IsBeginLive = false;

			yield break;
		}
		else
		{
			var msgBody = msg.ReceiveData as MessageQuestBeginLive.MessageReceiveData;
			Singleton<UserDataManager>.Instance.SetUserData(msgBody.user, msg.ServerTime);

			// The transaction id must be stored before RunSaveLive starts, because that coroutine
			// sends it.
			TransactionID = msgBody.transaction_id;

			StartCoroutine(RunSaveLive());
		}
	}

	/// <summary>
	/// 保存
	/// </summary>
	/// <returns></returns>
	public IEnumerator RunSaveLive()
	{
		// Sends a fixed result for the last Init's stage with the stored transaction id; on
		// success it stores the returned user, area and stage data and changes to the stage select
		// scene.
		var sendData = new MessageQuestSaveLive.MessageSendData();
		sendData.stage_id = PrevStageID;
		sendData.transaction_id = TransactionID;
		sendData.music_mode = 2;
		var musicScoreData = MusicScoreDatabase.GetMusicIDAndDifficulty(1, Difficulty.Normal);
		sendData.music_score_id = musicScoreData.Id();
		sendData.appeal_count = 0;
		sendData.appeal_power = 0;
		sendData.is_full_hp = 0;
		sendData.result = 1;
		int[] scoreList = new int[4];
		sendData.achievements = new Achievement(1, 1, 1, scoreList);

		var idList = new List<int>();
		var unit1 = Singleton<UserDataManager>.Instance.GetUserUnit(1);
		sendData.user_youkai_ids = unit1.user_youkai_ids;
		idList.Clear();
		// The same three-element array is sent as the audience ids, levels and remaining HP
		// values.
		idList.AddRange( new int[ 3 ] {
			1,
			2,
			3
		});
		sendData.audience_youkai_ids = idList.ToArray();
		sendData.audience_youkai_levels = idList.ToArray();
		sendData.audience_youkai_after_hps = idList.ToArray();

		MessageQuestSaveLive msg = new MessageQuestSaveLive(sendData);

		// 通信失敗時のリトライを有効化する
		msg.IsRetryWithConnectionError = true;

		yield return StartCoroutine(msg.Send());
		if (msg.IsSuccess == false)
		{
			FatalError.ReportBreak(GameErrorCode.LiveSaveResultFailed, "ライブ開始失敗");

			yield break;
		}
		else
		{
			var msgBody = msg.ReceiveData as MessageQuestSaveLive.MessageReceiveData;
			Singleton<UserDataManager>.Instance.SetUserData(msgBody.user, msg.ServerTime);
			Singleton<UserDataManager>.Instance.UpdateUserAreas(msgBody.user_areas);
			Singleton<UserDataManager>.Instance.UpdateUserStages(msgBody.user_stages);
			Singleton<GameSceneManager>.Instance.ChangeScene(GameSceneName.StageSelect);
		}
	}
	#endregion

	/// <summary>
	/// 二度押し防止
	/// </summary>
	/// <returns>The tap ban.</returns>
	private bool IsTapBan()
	{
		// True when a transition is running or more than one finger is touching.
		bool IsBan = false;
		IsBan = (CanTap == false || Input.touchCount > 1);
		return IsBan;
	}
	/// <summary>
	/// Works as a toggle: with no panel open, an index from 0 to 3 opens that panel and any other
	/// index does nothing; with a panel open, any index closes it. OnClickInfo is also passed to
	/// the panel's Init, so the panel's own button closes it through this method.
	/// </summary>
	public void OnClickInfo(int index)
	{
		if (!IsTapBan())
		{
			if (EnemyInfoController == null)
			{
				switch (index)
				{
					case (int)InfoType.Center:
						StartCoroutine(OpenEnemyInfo(InfoType.Center));
						break;
					case (int)InfoType.Left:
						StartCoroutine(OpenEnemyInfo(InfoType.Left));
						break;
					case (int)InfoType.Right:
						StartCoroutine(OpenEnemyInfo(InfoType.Right));
						break;
					case (int)InfoType.Boss:
						StartCoroutine(OpenEnemyInfo(InfoType.Boss));
						break;
				}
			}
			else
			{
				StartCoroutine(CloseEnemyInfo());
			}
		}
	}
	private IEnumerator OpenEnemyInfo(InfoType infoType)
	{
		// Masks the header and waits for the pressed glass button's motion; CanTap is cleared only
		// inside the wait, so if the motion has already ended it is never cleared.
		Singleton<HeaderManager>.Instance.SetMask(true);
		var buttonMotion = GlassButtonMotionList[(int)infoType];
		while (!buttonMotion.IsMotionEnd())
		{
			CanTap = false;
			yield return 0;
		}
		// The prefab is loaded from Resources by slot name and placed under CameraCanvas3 with the
		// matching placeholder's local transform.
		var enemyInfo = Instantiate(Resources.Load<GameObject>(EnemyInfoPrefabPath + EnemyInfoPrefabNames[(int)infoType]));
		enemyInfo.transform.SetParent(CameraCanvas3.gameObject.transform);
		enemyInfo.transform.localPosition = EnemyInfoPanelPosList[(int)infoType].localPosition;
		enemyInfo.transform.localScale = EnemyInfoPanelPosList[(int)infoType].localScale;
		enemyInfo.transform.localRotation = EnemyInfoPanelPosList[(int)infoType].localRotation;

		EnemyInfoController = enemyInfo.GetComponent<StageSelectEnemyInfoController>();

		var isBoss = (infoType == InfoType.Boss);

		if (isBoss)
		{
			// The boss panel reads the first audience id, the same slot the boss model came from.
			EnemyInfoController.Init(CurrentUserStage.audience_youkai_ids[0], OnClickInfo);
		}
		else
		{
			EnemyInfoController.Init(CurrentUserStage.audience_youkai_ids[(int)infoType], OnClickInfo);
		}

		CanTap = true;
		Singleton<HeaderManager>.Instance.SetMask(false);
	}

	/// <summary>
	/// 敵情報パネルを閉じます
	/// </summary>
	/// <returns>null</returns>
	private IEnumerator CloseEnemyInfo()
	{
		// Plays the cancel sound, waits for the panel's own glass button motion, then destroys the
		// panel and clears the reference so the next tap opens one again.
		Singleton<SoundManager>.Instance.PlaySe(SoundDefine.SeNumber.Cancel);

		Singleton<HeaderManager>.Instance.SetMask(true);
		var buttonMotion = EnemyInfoController.GlassButtonMotion;
		while (!buttonMotion.IsMotionEnd())
		{
			CanTap = false;
			yield return 0;
		}
		Destroy(EnemyInfoController.gameObject);
		EnemyInfoController = null;

		foreach (var glassButton in GlassButtonList)
		{
			glassButton.SetActive(true);
		}
		CanTap = true;
		Singleton<HeaderManager>.Instance.SetMask(false);
	}

	private void SetNativeSizeImageList(List<Image> imageList)
	{
		foreach (var image in imageList)
		{
			image.SetNativeSize();
		}
	}

	public void OnClickBossCapture()
	{
		if (IsTapBan())
		{
			return;
		}

		if (BossCaptureCallBack != null)
		{
			BossCaptureCallBack();
		}
	}

	/// <summary>
	/// チュートリアルを
	/// 初回のみ進められないようにグレーアウトする
	/// </summary>
	private void GrayOutImageForTutorial()
	{
		// Null entries are skipped; the others get GrayOutColor.
		for (int i = 0; i < GrayOutImageListForTutorialList.Length; ++i)
		{
			if (GrayOutImageListForTutorialList[i] != null)
			{
				GrayOutImageListForTutorialList[i].color = GrayOutColor;
			}
		}
	}

	/// <summary>
	/// Boos妖怪idに対応したチュートリアルIDに変換
	/// </summary>
	/// <param name="boosId"></param>
	/// <returns></returns>
	internal TutorialID BossIDToTutorialID(int boosId)
	{
		// Maps a normal boss id to its tutorial; any id without a case returns the first tutorial
		// id.
		TutorialID ret = TutorialID.Mitsumatanozuchi;
		switch (boosId)
		{
			case 6: ret = TutorialID.Mitsumatanozuchi; break;
			case 14: ret = TutorialID.Daikokaisencho; break;
			case 98: ret = TutorialID.Yamelinjasensei; break;
			case 99: ret = TutorialID.Mosomonmon; break;
			case 100: ret = TutorialID.Kabukiroid; break;
			case 101: ret = TutorialID.Galactalian; break;
			case 102: ret = TutorialID.Prisonbreaker; break;
			case 103: ret = TutorialID.Gogogogodfather; break;
			case 104: ret = TutorialID.Kusoyumemigachino; break;
		}
		return ret;
	}

	private void Update()
	{
		// The back key acts only when no scene change, tap block, script or achievement dialog is
		// active; it closes an open info panel, or otherwise emulates a tap on BackButton.
		if (cTouchUtil.IsBackKeyDown() && !Singleton<GameSceneManager>.Instance.IsChangingScene && !IsTapBan()&& Singleton<ScriptManager>.Instance.IsFinished() && !Singleton<HeaderManager>.Instance.IsShowAchieveDialog())
		{
			if (EnemyInfoController == null)
			{
				cTouchUtil.EmulateTapButton(BackButton);
			}
			else
			{
				StartCoroutine(CloseEnemyInfo());
			}
		}
	}

	[SerializeField]
	private UnityEngine.UI.Button BackButton;

	/// <summary>
	/// Sets MaskObj active or inactive for the caller; RunWaitScenario also turns it off.
	/// </summary>
	public void SetMaskObj(bool isActive)
	{
		MaskObj.SetActive(isActive);
	}

	[SerializeField]
	private GameObject MaskObj;

	/// <summary>
	/// シナリオ実行後の処理
	/// </summary>
	/// <returns></returns>
	private IEnumerator RunWaitScenario()
	{
		// Checks once per frame until the script manager finishes, then hides MaskObj.
		while (!Singleton<ScriptManager>.Instance.IsFinished())
		{
			yield return null;
		}
		MaskObj.SetActive(false);
	}
	#endregion
}
