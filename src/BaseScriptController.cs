/*
 * Runs a parsed scenario script as a command interpreter over a Unity UI made of message boxes,
 * portrait layers, backgrounds, dialogs and tutorial overlays. A subclass supplies the script
 * through SetScript and StartScript, then calls PlayNextAction repeatedly; each call hands
 * commands to RunAction, which picks a Play*Action handler by the command's runtime type and
 * follows NextAction links. Progress stops whenever shared flags such as IsCommandWait,
 * IsOptionalWait, IsClickWaiting, IsFindGameObject or CurrentTextIndex say to wait, and
 * coroutines, iTween fades and dialog callbacks clear those flags later. WaitActions is a stack of
 * return points for GOSUB and branch bodies. Before running, SetResourceNameListForCache walks
 * every command to collect sprite paths, and CacheResources loads them into tables that later
 * commands read; Init must run first to hide windows and set canvas cameras.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Linq;

public abstract class BaseScriptController : MonoBehaviour
{
	/// <summary>
	/// Resources path of the dialog that SN_SCENE_CHANGE instantiates when the target scene is
	/// Shop; the scene change waits for that dialog's accept callback.
	/// </summary>
	private readonly string PurchaseConsentDialogPrefabPath = "Prefabs/Shop/PurchaseConsentDialog";

	[SerializeField]
	protected GameObject CanvasObject;
	/// <summary>
	/// SetActiveCanvas skips the call when CanvasObject is unassigned, so a controller with no
	/// canvas still runs commands that call it.
	/// </summary>
	public void SetActiveCanvas(bool active)
	{
		if (CanvasObject != null)
		{
			CanvasObject.SetActive(active);
		}
	}

    [SerializeField]
    private GameObject MessageBox;
    /// <summary>
    /// There is no null check here, unlike SetActiveCanvas: MessageBox must be assigned, because
    /// PlayMessageAction reads its activeSelf and OnClick hides it after a confirmed message.
    /// </summary>
    public void SetActiveMessageBox(bool active)
    {
        MessageBox.SetActive(active);
    }

	[SerializeField]
	private GameObject NameTextWindowObject;
	[SerializeField]
	private Text NameText;
	[SerializeField]
	private Text MessageText;
	[SerializeField]
	private Image FaceImage;
	/// <summary>
	/// UpdateViewText shows this icon once the whole message is visible, and OnClick hides it when
	/// the tap is taken as confirmation.
	/// </summary>
	[SerializeField]
	private GameObject ShowTextCompletedIcon;


	/// <summary>
	/// The background is drawn as a pair: BackImage holds the current sprite and BackFadeImage is
	/// an overlay used for the IN and X transitions of IMG_BG_SHOW. The GameObject fields are the
	/// iTween targets, which receive "SetAlpha" onupdate messages, while the Image fields hold
	/// sprite and color.
	/// </summary>
	[SerializeField]
	private GameObject BackImageObject;
	[SerializeField]
	private Image BackImage;
	[SerializeField]
	private GameObject BackFadeImageObject;
	[SerializeField]
	private Image BackFadeImage;

	/// <summary>
	/// These four arrays are parallel and indexed by layer, where a script layer number n maps to
	/// index n - 1. IMG_CH_SHOW and IMG_CH_CLEAR index all four with the same value, so they must
	/// have matching length and order.
	/// </summary>
	[SerializeField]
	private GameObject[] CharaImageObjects;
	[SerializeField]
	private ScriptLayerImage[] CharaImages;
	[SerializeField]
	private GameObject[] CharaFadeImageObjects;
	[SerializeField]
	private ScriptLayerImage[] CharaFadeImages;

	[SerializeField]
	private GameObject LoveExpImageParentObject;
	[SerializeField]
	private List<GameObject> LoveExpImageObjects;

	[SerializeField]
	private GameObject GeolabelObject;
	[SerializeField]
	private Text GeolabelText;

	[SerializeField]
	private Image FrontEventImage;
	[SerializeField]
	private Image FrontEventFrameImage;
	[SerializeField]
	private Image FrontMaskImage;

	[SerializeField]
	private Button SkipButton;

	[SerializeField]
	private Button ProfileDialogButton;

	[SerializeField]
	private Image ExplanatoryImage;

	/// <summary>
	/// Dimming overlay that SN_BG_MASK_SHOW fades from alpha 0 to 0.5 and SN_BG_MASK_HIDE fades
	/// back; Init starts it inactive.
	/// </summary>
	[SerializeField]
	[Header("シナリオ")]
	private ScriptLayerImage BackMaskImage;

	[SerializeField]
	[Header("シナリオ")]
	private ScriptLayerImage[] BackMaskSpaceImages;

	/// <summary>
	/// Receives the single BgImageSprite cached from SN_IMG_BG_SET and is faded by SN_IMG_BG_SHOW
	/// and SN_IMG_BG_HIDE.
	/// </summary>
	[SerializeField]
	private ScriptLayerImage BgImage;

	[SerializeField]
	private GameObject ScenarioUICanvas;

    [SerializeField]
    private GameObject TutorialMaskPanel;

    [SerializeField]
    private GameObject TutorialImageDescriptionPanel;

	[SerializeField]
	private GameObject TutorialRoot;

	/// <summary>
	/// Indexed by the integer value of TutorialMaskType, so its order must follow that enum.
	/// </summary>
	[SerializeField]
	private GameObject[] TutorialMaskImages;
    
	[SerializeField]
	private GameObject TutorialArrow;
	/// <summary>
	/// Assigned only during the caching walk, when an SN_TUTORIAL_MASK command names a known
	/// TutorialMaskType; SN_TUTORIAL_MASK at run time activates it, so it stays null if the walk
	/// never saw a valid type.
	/// </summary>
	private GameObject CurrentTutorialMask;

    /// <summary>
    /// Two portrait slots indexed by SerifCharaNumber; slot 0 also shows item icons for
    /// SN_IMG_ITEM_SHOW.
    /// </summary>
    [SerializeField]
    private ScriptLayerImage[] SerifCharaImages;
    
    /// <summary>
    /// YoukaiGetAnimation renders with this camera and disables it once every animation has
    /// finished; the instantiated prefabs are parented to YoukaiGetPrefabParentObj's parent, not to
    /// the object itself.
    /// </summary>
    [SerializeField]
    private Camera YoukaiGetCamera = null;
    [SerializeField]
    private GameObject YoukaiGetPrefabParentObj = null;

	[SerializeField]
	private Camera EffectCamera = null;

    /// <summary>
    /// Multiplies the y of the SN_ARROW_SHOW offset: an offset of (0, 200) with 1.5 puts the arrow
    /// at y = 300, and the default 1.0 leaves it unchanged.
    /// </summary>
    public float TutorialArrowAdjustPosY = 1.0f;

	/// <summary>
	/// Holds only the most recent arrow made by SN_ARROW_SHOW, so SN_ARROW_HIDE destroys only that
	/// instance.
	/// </summary>
	private GameObject TutorialArrowObject;

    /// <summary>
    /// CurrentTextIndex is either a character count of 0 or more while a message is being revealed,
    /// or one of the negative states. -1 means no text is pending and -2 means the full text is
    /// shown and a tap is awaited; NeedWaitAction blocks on every value except -1.
    /// </summary>
    protected enum CurrentTextIndexState
	{
		WaitingConfirm = -2,
		None = -1,
		Writing = 0
	}

	private enum ImageType
	{
		None = 0,
		Background = 1,
		FaceIcon = 2,
		Bustup = 3
	}

	/// <summary>
	/// Max (2) is the slot count, used as the loop bound over SerifCharaImages and each action's
	/// SerifCharaNames.
	/// </summary>
	public enum SerifCharaNumber
	{
		Chara1_1 = 0,
		Chara1_2 = 1,
		Max = 2
	}

	/// <summary>
	/// Parsed case-insensitively from script text in the caching walk; Max doubles as the not-found
	/// result there, so it must stay last.
	/// </summary>
	private enum TutorialMaskType
	{
		Live = 0,
		Max = 1
	}

	public bool IsLoadedScript { get; private set; }
	public List<string> BackgroundImageNames { get; private set; }									// 使用する背景画像の名前一覧
	public Dictionary<string, List<int>> FaceImageNames { get; private set; }						// 使用する顔画像の名前と表情ID
	public Dictionary<string, List<int>> BustupImageNames { get; private set; }						// 使用する立ち絵画像の名前と表情ID
	public Dictionary<string, string> CurrentCharaBasenames { get; private set; }					// 登場しているキャラの基本(人間態)名前一覧
	/// <summary>
	/// Carry-over state for the caching walk: SN_IMG_CH_SET records the two character names here,
	/// and each later SN_IMG_CH_SHOW combines them with its face numbers to build sprite paths.
	/// </summary>
	private string[] SpriteCharaNames = new string[2];												// セリフ時の立ち絵スプライトのキャラクタ名
	/// <summary>
	/// Holds each sprite path once; CacheImages loads the entries in order and keys
	/// SerifCharaSpriteTable by the same strings.
	/// </summary>
	private List<string> SerifCharaSpriteNameList = new List<string>();								// セリフ時の立ち絵スプライトのパス
	/// <summary>
	/// Keyed by the relative path that the caching walk writes back into each SN_IMG_CH_SHOW
	/// action, so the run-time lookup in PlayScenarioAction finds the loaded sprite directly.
	/// </summary>
	private Dictionary<string, Sprite> SerifCharaSpriteTable = new Dictionary<string, Sprite>();	// セリフ時の立ち絵スプライトのテーブル
	private readonly string SerifCharaSpritePath = "Scenario/Chara/Image/";
	private readonly string AnimationPrefabPath = "Prefabs/Mission/Canvas_GetItem";
	private readonly string BgImageSpritePath = "Scenario/Bg/";
	/// <summary>
	/// Only the last SN_IMG_BG_SET name seen in the walk is kept, so one background sprite is
	/// cached per script.
	/// </summary>
	private string BgImageName;
	private Sprite BgImageSprite;
	/// <summary>
	/// Caches GameObject.Find results by name so tutorial targets are searched once; child entries
	/// are looked up under the key parentName + childName.
	/// </summary>
	private Dictionary<string, GameObject> TutorialTargetObjectDictionary = new Dictionary<string, GameObject>();

	/// <summary>
	/// CacheResources sets this after invoking its callback, so the callback itself still sees
	/// false.
	/// </summary>
	public bool IsCompletedLoadResources { get; private set; }	// キャッシュのロード完了判定
	public bool IsStart { get; protected set; }					// スクリプトが開始状態に入ったかの判定
	/// <summary>
	/// PlayNextAction sets this once no command and no return point remains.
	/// </summary>
	public bool IsEnd { get; protected set; }					// スクリプトが終了状態に入ったかの判定


	/// <summary>
	/// Indexed by the integer value of ScriptCommandConst.CharacterPosition; filled once by the
	/// static constructor.
	/// </summary>
	protected static Vector2[] CharaViewPositions { get; private set; }

	[SerializeField]
    private SerifWindowController SerifWindowNormalController;
    [SerializeField]
    private SerifWindowController SerifWindowConfirmController;
    [SerializeField]
    private SerifWindowController SerifWindowNoticeController;

    [SerializeField]
    private SerifWindowController SystemMessageWindowNormalController;
    [SerializeField]
    private SerifWindowController SystemMessageWindowConfirmController;
    [SerializeField]
    private SerifWindowController SystemMessageWindowNoticeController;

    /// <summary>
    /// The one window that SN_WD_MSG, SN_WD_CLOSE and CommandWaitSerifEnd talk to;
    /// SetCurrentSerifWindow switches it and hides the other five.
    /// </summary>
    private SerifWindowController CurrentSerifWindowController;

	[SerializeField]
	private ScenarioSystemWindowController ScenarioSystemWindowController;

	[SerializeField]
	private ScenarioGetItemWindowController ScenarioGetItemWindowController;

    [SerializeField]
    private ScenarioGetArtistWindowController GetArtistWindowController;

    [SerializeField]
    private ScenarioSelectYoukaiWindowController SelectArtistWindowController;

    [SerializeField]
    private Transform WindowRootTransform;

    [SerializeField]
    private Transform CharaRootTransform;

    [SerializeField]
    private Transform ImageRootTransform;

	[SerializeField]
	private ScriptLayerImage TutorialImage;

	/// <summary>
	/// Created by InitItemIcon only after the ItemIcon atlas reports ready, a few frames after
	/// Init; SN_IMG_ITEM_SHOW and SN_ITEM_GET read it, so they must not run before then.
	/// </summary>
	private IconItemController IconItemController;

	[SerializeField]
	private Canvas MainCanvas;
	[SerializeField]
	private Canvas MaskCanvas;
	[SerializeField]
	private Canvas MaskCanvas2;

	/// <summary>
	/// Cleared by InitFocus; while true, NeedWaitAction halts the script.
	/// </summary>
	private bool IsClickWaiting = false;
	private static readonly float TargetObjectSizeDivValue = 2.0f;
	/// <summary>
	/// Delay in seconds between GameObject.Find retries in SetFilterTargetObjectAsync and
	/// SetPointerTargetObjectAsync.
	/// </summary>
	private static readonly float ReSearchTutorialTargetObjectIntervalTime = 0.1f;
	/// <summary>
	/// Half of a 50 by 69 pointer, that is (25, 34.5).
	/// </summary>
	private static readonly Vector2 FingerPointerHalfSize = new Vector2(50.0f, 69.0f) / 2;
	private ScriptCommandTutorialAction FilterMaskAction = null;
	private GameObject FilterMaskTargetObject = null;
	private ScriptCommandTutorialAction FingerPointAction = null;
	private GameObject FingerPointTargetObject = null;
	private Rect FilterMaskSetRect = new Rect();
	private Rect FingerPointTargetRect = new Rect();
	/// <summary>
	/// Number of consecutive frames a target rect must stay unchanged before AsyncFixFilterMaskRect
	/// treats it as settled.
	/// </summary>
	private static readonly int FixedObjectRectDecidedValue = 5;

	/// <summary>
	/// Subclass hooks: SetScript receives the parsed script, NeedWaitActionIndividual adds wait
	/// conditions checked last in NeedWaitAction, and PlayNextActionIndividual runs command types
	/// RunAction does not know and returns the command to run next.
	/// </summary>
	public abstract void SetScript(ParsedScript parsedScript);
	public abstract void StartScript();
	protected abstract bool NeedWaitActionIndividual();
	protected abstract ScriptCommandAction PlayNextActionIndividual(ScriptCommandAction nextRunAction);

	protected GameObject PrefabObject = null;						// インスタンス化したオブジェクト
	protected ParsedScript ParsedScript;							// パースされたスクリプト
	/// <summary>
	/// Null means the current chain has ended; PlayNextAction then pops a return point from
	/// WaitActions.
	/// </summary>
	protected ScriptCommandAction NextRunAction;					// 実行サイクル毎に実行する命令
	/// <summary>
	/// Used as a last-in, first-out stack of return points: GOSUB, branch bodies and
	/// ForcePlayLabelAction push the command to resume at, and PlayNextAction pops the most recent
	/// one.
	/// </summary>
	protected List<ScriptCommandAction> WaitActions = new List<ScriptCommandAction>();
	/// <summary>
	/// UpdateViewText only ever reveals the last entry.
	/// </summary>
	protected List<ScriptCommandMessageAction> MessageLogs = new List<ScriptCommandMessageAction>();
	protected GameObject LipsControllerObject = null;				// LIPSキャラを表示するオブジェクト
	protected bool IsFindGameObject = false;	// 実行に必要な GameObject.Find() が完了したかの判定
	protected bool CanClick = false;			// 画面をクリックできるかの判定
	protected bool IsOptionalWait = false;		// 任意のコールバックを受けるまで待機状態の判定
	protected bool IsCommandWait = false;		// 一定時間待機状態の判定
	protected bool IsFastForward = false;		// スキップかの判定
	protected bool IsMessageBoxShaking = false;	// メッセージウィンドウが揺れているかの判定
	/// <summary>
	/// Result of the last dialog or yes/no window, 0 for the first button and 1 for the second;
	/// branch conditions read it through GetVariable and RESULT_COPY copies it into GenvalA or
	/// GenvalB.
	/// </summary>
	protected int ResultA = 0;
	protected int GenvalA = 0;
	protected int GenvalB = 0;
	protected int CurrentTextIndex = (int)CurrentTextIndexState.None;
	/// <summary>
	/// Both are in milliseconds: UpdateViewText adds Time.deltaTime * 1000 to ElapsedTime and
	/// compares it with DispTextInterval, which MES_DELAY sets.
	/// </summary>
	protected float ElapsedTime = 0;		// テキスト表示用の時間計測変数
	protected float DispTextInterval = 0;	// テキスト表示の予約待機時間
	protected int ProgramID = 0;			// シナリオID
	protected int MainCharacterID = 0;		//expression_type_idが0の東雲泉のid
	protected int Sub1CharacterID = 1;		//expression_type_idが0の残杉ポポマのid
	protected int Sub2CharacterID = 2;		//expression_type_idが0の戸隠椿姫のid
	/// <summary>
	/// At most this many commands run in one PlayNextAction call, so a long chain with no waits is
	/// spread over several calls instead of holding one frame.
	/// </summary>
	protected static readonly int ScriptCommandLimitCount = 100;	// スクリプト中のコマンド実行限界回数
	private readonly float CharaPosY = 0.0f;
	/// <summary>
	/// SetPosCharaBoth places the two portraits at x = -300 and x = +300.
	/// </summary>
	private readonly float CharaBothPosX = 300.0f;
	private readonly float CharaSizeAdjust = 1.0f;
	private readonly float ItemIconSizeXY = 200.0f;
	/// <summary>
	/// Alpha threshold for portraits: at or below it a portrait counts as hidden and is faded in
	/// from 0.2, and at or above it SetCharaAlphaOut fades it out.
	/// </summary>
	private readonly float SerifCharaAlphaInStart = 0.2f;
	private static readonly float BackgroundFadeAnimationTime = 0.8f;			// 背景のフェードイン/アウト時間
	private static readonly float CharacterFadeAnimationTime = 0.5f;			// キャラクタのフェードイン/アウト時間
	private static readonly float MessageBoxShakeAnimationTime = 1.0f;			// 会話ウィンドウの揺れる時間
	private static readonly float CharacterShakeAnimationTime = 0.5f;			// キャラクタの揺れる時間
	/// <summary>
	/// White at alpha 0; SearchCharacterExistingLayer treats a layer with exactly this color as
	/// cleared.
	/// </summary>
	private static readonly Color SetClearWhiteColor = new Color(1.0f, 1.0f, 1.0f, 0.0f);
	private static readonly string BGMLoadPathFormat = "bgm/{0}";
	private static readonly string SELoadPathFormat = "se/{0}";
	private static readonly string VoiceLoadPathFormat = "voice/{0}";
	private static readonly string SoundAssetBundlePathFormat = "sound/{0}";
	private static readonly string SoundAssetPathFormat = "AssetBundles/sound/{0}";
	private static readonly string SoundeResourceExtenstion = ".ogg";

	/// <summary>
	/// SN_DESCRIPTION_DATA_ADD counts requested images in the first counter and completed loads in
	/// the second; ShowImageDescriptionWindow waits until the two are equal, and
	/// SN_DESCRIPTION_INIT resets both.
	/// </summary>
	private int ImageDescriptionLoadImageCounter;
	private int ImageDescriptionLoadEndImageCounter;

	/// <summary>
	/// Sizes the table to the number of CharacterPosition values and fills indices 0, 1 and 2 with
	/// x = -200, 0 and 200; the enum needs at least three values or type initialization fails, and
	/// any further entries stay at zero.
	/// </summary>
	static BaseScriptController()
	{
		Array positions = Enum.GetValues(typeof(ScriptCommandConst.CharacterPosition));
		CharaViewPositions = new Vector2[positions.Length];
		CharaViewPositions[1] = new Vector2(0.0f, 0.0f);
		CharaViewPositions[0] = new Vector2(-200.0f, 0.0f);
		CharaViewPositions[2] = new Vector2(200.0f, 0.0f);
	}

	/// <summary>
	/// A null prefab logs an error and starts Close instead of setting up. Otherwise every window,
	/// mask and background starts hidden so only script commands reveal them, the normal serif
	/// window becomes current, and all three canvases take Camera.main. The icon loader runs as a
	/// coroutine, so Init returns before IconItemController exists.
	/// </summary>
	protected void Init(GameObject prefabObject)
	{
		if (prefabObject == null)
		{
			Debug.LogError("prefabObjectが空です");
			this.Close();
			return;
		}

        prefabObject.SetActive(true);

		this.BackMaskImage.gameObject.SetActive(false);

		for (var i = 0; i < this.BackMaskSpaceImages.Length; i++)
		{
			this.BackMaskSpaceImages[i].gameObject.SetActive(false);
		}

		this.CurrentSerifWindowController = SerifWindowNormalController;
		this.SerifWindowNormalController.gameObject.SetActive(false);
		this.SerifWindowConfirmController.gameObject.SetActive(false);
		this.SerifWindowNoticeController.gameObject.SetActive(false);

		this.SystemMessageWindowNormalController.gameObject.SetActive(false);
		this.SystemMessageWindowConfirmController.gameObject.SetActive(false);
		this.SystemMessageWindowNoticeController.gameObject.SetActive(false);

		this.BgImage.gameObject.SetActive(false);

		this.ScenarioSystemWindowController.SetActiveSystemWindow(false);

		this.ScenarioGetItemWindowController.SetActiveSystemWindow(false);

		this.GetArtistWindowController.SetActiveSystemWindow(false);

        this.SelectArtistWindowController.SetActiveSystemWindow(false);

		PrefabObject = prefabObject;

		MainCanvas.worldCamera = Camera.main;
		MaskCanvas.worldCamera = Camera.main;
		MaskCanvas2.worldCamera = Camera.main;

		// 素材のロード
		StartCoroutine(InitItemIcon());
	}

    /// <summary>
    /// Polls once per frame until AtlasDataManager reports the ItemIcon category ready, then builds
    /// the icon controller.
    /// </summary>
    private IEnumerator InitItemIcon()
    {
        Singleton<AtlasDataManager>.Instance.Init(AtlasDataManager.Category.ItemIcon);
        yield return 0;
        while (true)
        {
            if (Singleton<AtlasDataManager>.Instance.IsInitEnd(AtlasDataManager.Category.ItemIcon))
            {
                break;
            }
            yield return 0;
        }
        this.IconItemController = new IconItemController();
        this.IconItemController.Init();
    }

	/// <summary>
	/// あらかじめ指定してあるラベルまでジャンプするメソッド
	/// </summary>
	public void SkipToLabel(string labelName)
	{
		labelName = labelName.ToUpper();

		if (ParsedScript.LabelActions.ContainsKey(labelName))
		{
			this.NextRunAction = ParsedScript.LabelActions[labelName][0];
		}
		else
		{
			Debug.LogError("存在しないラベル名の指定. Name:" + labelName);
		}
	}

	/// <summary>
	/// Visits one command and, for branch commands, each command in both bodies, recursing into
	/// nested branches. It does not follow NextAction links; SetResourceNameListForCache supplies
	/// every list to walk.
	/// </summary>
	private void SetResourceNameListForCacheRecursive(ScriptCommandAction action)
	{
		ScriptCommandBranchAction branch = action as ScriptCommandBranchAction;
		if (branch != null)
		{
			for (var i = 0; i < branch.LabelTrue.Count; i++)
			{
				this.SetResourceNameListForCacheRecursive(branch.LabelTrue[i]);
			}

			for (var i = 0; i < branch.LabelFalse.Count; i++)
			{
				this.SetResourceNameListForCacheRecursive(branch.LabelFalse[i]);
			}
		}

		// 立ち絵画像をあらかじめ取っておく
        if (action.ActionName == "SN_IMG_CH_SET")
        {
			ScriptCommandScenarioAction scenarioActionCaller = action as ScriptCommandScenarioAction;
			for (var i = 0; i < 2; i++)
			{
				this.SpriteCharaNames[i] = scenarioActionCaller.SerifCharaNames[i];
			}
		}
        // For each slot named by the last SN_IMG_CH_SET, builds the path
        // "{name}/sn_{name}_{face:00}", so name "abc" with face 3 gives "abc/sn_abc_03". The path
        // is stored once in the load list and written back into this action's SerifCharaNames,
        // which PlayScenarioAction later uses as the SerifCharaSpriteTable key.
        if (action.ActionName == "SN_IMG_CH_SHOW")
        {
			ScriptCommandScenarioAction scenarioActionCaller = action as ScriptCommandScenarioAction;
			for (var i = 0; i < 2; i++)
			{
				if (!string.IsNullOrEmpty(this.SpriteCharaNames[i]))
				{
                    string path = string.Format("{0}/sn_{0}_{1:00}", this.SpriteCharaNames[i], scenarioActionCaller.CharacterFace[i]);
					if (!this.SerifCharaSpriteNameList.Contains(path))
					{
                        this.SerifCharaSpriteNameList.Add(path);
					}
                    scenarioActionCaller.SerifCharaNames[i] = path;
				}
			}
		}

		// 背景をあらかじめ取っておく
		if (action.ActionName == ScriptCommandConst.ScenarioType.SN_IMG_BG_SET.ToString())
		{
			ScriptCommandScenarioAction scenarioActionBg = action as ScriptCommandScenarioAction;
			this.BgImageName = scenarioActionBg.BgImageName;
		}
		// Enum.Parse throws on an unknown or null name; the catch logs it and maskType stays Max,
		// which leaves CurrentTutorialMask unchanged.
		if (action.ActionName == ScriptCommandConst.ScenarioType.SN_TUTORIAL_MASK.ToString())
		{
			ScriptCommandScenarioAction tutorialScenarioAction = action as ScriptCommandScenarioAction;
			TutorialMaskType maskType = TutorialMaskType.Max;
			try
			{
				maskType = (TutorialMaskType)Enum.Parse(typeof(TutorialMaskType), tutorialScenarioAction.TutorialType, true);
			}
			catch
			{
				Debug.Log(tutorialScenarioAction.TutorialType + " is not found.");
			}
			if (maskType != TutorialMaskType.Max)
			{
				this.CurrentTutorialMask = this.TutorialMaskImages[(int)maskType];
			}
		}
	}

	/// <summary>
	/// Walks the main command list first, then every label list. SpriteCharaNames carries over
	/// between lists, so an SN_IMG_CH_SHOW inside a label pairs with whichever SN_IMG_CH_SET was
	/// visited last, and label lists come in the dictionary's enumeration order. ParsedScript must
	/// be set first.
	/// </summary>
	protected void SetResourceNameListForCache()
	{
		for (var i = 0; i < this.ParsedScript.ScriptCommandActions.Count; i++)
		{
			SetResourceNameListForCacheRecursive(this.ParsedScript.ScriptCommandActions[i]);
		}

		IEnumerator<List<ScriptCommandAction>> ite = this.ParsedScript.LabelActions.Values.GetEnumerator();
		while (ite.MoveNext())
		{
			for (var i = 0; i < ite.Current.Count; i++)
			{
				this.SetResourceNameListForCacheRecursive(ite.Current[i]);
			}
		}
	}

    /// <summary>
    /// For an IF, each command of both bodies goes to CheckAndSetResourceName, not the IF itself;
    /// for a SWITCH, every LabelCase entry except the last, then LabelDefault. Bodies are not
    /// searched recursively, so a branch nested inside a body reaches CheckAndSetResourceName and
    /// falls to its default case.
    /// </summary>
    private void DivideCheckResouceName(ScriptCommandAction action)
    {
		if (action.ActionName == ScriptCommandConst.BranchType.IF.ToString())
		{
			ScriptCommandBranchAction branchAction = action as ScriptCommandBranchAction;
			if (branchAction.LabelTrue != null && 0 < branchAction.LabelTrue.Count)
			{
				for (var i = 0; i < branchAction.LabelTrue.Count; i++)
				{
					this.CheckAndSetResourceName(branchAction.LabelTrue[i]);
				}
			}
			if (branchAction.LabelFalse != null && 0 < branchAction.LabelFalse.Count)
			{
				for (var i = 0; i < branchAction.LabelFalse.Count; i++)
				{
					this.CheckAndSetResourceName(branchAction.LabelFalse[i]);
				}
			}
		}
		else if (action.ActionName == ScriptCommandConst.ShowtimeBranchType.SWITCH.ToString())
		{
			ScriptCommandShowtimeBranchAction branchActionShowtime = action as ScriptCommandShowtimeBranchAction;
			for (var i = 0; i < branchActionShowtime.LabelCase.Length - 1; i++)
			{
                for (var j = 0; j < branchActionShowtime.LabelCase[i].Count; j++)
                {
                    this.CheckAndSetResourceName(branchActionShowtime.LabelCase[i][j]);
                }
			}
			if (branchActionShowtime.LabelDefault != null && 0 < branchActionShowtime.LabelDefault.Count)
			{
				for (var i = 0; i < branchActionShowtime.LabelDefault.Count; i++)
				{
					this.CheckAndSetResourceName(branchActionShowtime.LabelDefault[i]);
				}
			}
		}
		else
		{
			this.CheckAndSetResourceName(action);
		}
	}

	/// <summary>
	/// Records which images a script needs, keyed by the command name string. Face and bust-up
	/// lists keep duplicates, and IMG_BG_SHOW adds its name even when empty, while IMG_EV_SHOW
	/// skips empty names.
	/// </summary>
	private void CheckAndSetResourceName(ScriptCommandAction action)
	{
        switch (action.ActionName)
        {
			case "MES_CC":
				ScriptCommandMessageAction changeFace = action as ScriptCommandMessageAction;
				if (!this.FaceImageNames.ContainsKey(changeFace.ChangeCharacter))
				{
					this.FaceImageNames.Add(changeFace.ChangeCharacter, new List<int>());
				}
				this.FaceImageNames[changeFace.ChangeCharacter].Add(changeFace.Face);
				break;
			case "TH_MES_CC":
				break;
			case "IMG_EV_SHOW":
				ScriptCommandImageAction imgEvAction = action as ScriptCommandImageAction;
                if (!string.IsNullOrEmpty(imgEvAction.BackGround))
                {
					this.BackgroundImageNames.Add(imgEvAction.BackGround);
				}
				break;
			case "IMG_BG_SHOW":
				ScriptCommandImageAction bgAction = action as ScriptCommandImageAction;
				this.BackgroundImageNames.Add(bgAction.BackGround);
				break;
			case "IMG_CH_SHOW":
				ScriptCommandImageAction imgShowShare = action as ScriptCommandImageAction;
				if (!this.BustupImageNames.ContainsKey(imgShowShare.ChangeCharacter))
				{
					this.BustupImageNames.Add(imgShowShare.ChangeCharacter, new List<int>());
				}
				this.BustupImageNames[imgShowShare.ChangeCharacter].Add(imgShowShare.FaceType);

				// 表情切り替え用に、現在登場しているキャラクタを登録する
				int unitTagIndex = imgShowShare.ChangeCharacter.IndexOf("_");
				string baseName = imgShowShare.ChangeCharacter;
				if (0 <= unitTagIndex)
				{
					baseName = imgShowShare.ChangeCharacter.Substring(0, unitTagIndex);
				}
				if (!this.CurrentCharaBasenames.ContainsKey(baseName))
				{
					// 新規追加
					this.CurrentCharaBasenames.Add(baseName, imgShowShare.ChangeCharacter);
				}
				else
				{
					// 入れ替え
					this.CurrentCharaBasenames[baseName] = imgShowShare.ChangeCharacter;
				}
				break;

			case "IMG_CH_FACE":
				ScriptCommandImageAction imgFaceShare = action as ScriptCommandImageAction;
				if (imgFaceShare.ChangeCharacter != null)
				{
					// 人型名を指定
					if (!this.CurrentCharaBasenames.ContainsKey(imgFaceShare.ChangeCharacter))
					{
						Debug.LogWarning(imgFaceShare.ChangeCharacter + " に対応する IMG_CH_SHOW コマンドが存在しません.");
						break;
					}
					// Resolves the base name to the last full name shown under it;
					// BustupImageNames already has that key because the matching IMG_CH_SHOW added
					// it.
					string unitName = this.CurrentCharaBasenames[imgFaceShare.ChangeCharacter];
					this.BustupImageNames[unitName].Add(imgFaceShare.FaceType);
					if (!this.FaceImageNames.ContainsKey(unitName))
					{
						this.FaceImageNames.Add(unitName, new List<int>());
					}
					this.FaceImageNames[unitName].Add(imgFaceShare.FaceType);
				}
				break;
			case "T_IMAGE":
				ScriptCommandTutorialAction tutorialImage = action as ScriptCommandTutorialAction;
				this.BackgroundImageNames.Add(tutorialImage.ImageKeyName);
				break;
			case "BGM_PLAY":
				break;
			case "SE_PLAY":
				break;
			case "VOICE_PLAY":
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// キャッシュロード処理のコルーチン
	/// </summary>
	/// <returns>コルーチン</returns>
	public IEnumerator CacheResources(System.Action callbackOnFinished)
	{
        // 強制的にScaleを1にして、UIがズレて見えないように見せる
        RectTransform rectTransform = this.ScenarioUICanvas.GetComponent<RectTransform>();
        rectTransform.localPosition = Vector3.zero;
		rectTransform.localEulerAngles = Vector3.zero;
        rectTransform.localScale = Vector3.one;

		// 画像キャッシュ
		yield return StartCoroutine(CacheImages());

		if (callbackOnFinished != null) {
			callbackOnFinished.Invoke();
		}

		this.IsCompletedLoadResources = true;

		yield break;
	}

	protected void AddCacheBackgroundImage(string chacheImageName)
	{
		this.BackgroundImageNames.Add(chacheImageName);
	}

    /// <summary>
    /// Resources.Load blocks, so the coroutine finishes in one step. The sprite is stored even when
    /// it is null so the key exists; Dictionary.Add throws on a key already present, so this must
    /// run once per entry.
    /// </summary>
    private IEnumerator CoLoadCharaImage(string fileName)
    {
        if (!string.IsNullOrEmpty(fileName))
        {
            string path = SerifCharaSpritePath + fileName;
            var sprite = Resources.Load<Sprite>(path);
            this.SerifCharaSpriteTable.Add(fileName, sprite);
            if (sprite == null)
            {
                Debug.LogWarning("キャラクタスプライトロード失敗 Path=" + path);
            }
        }
        
        yield break;
    }

    /// <summary>
    /// A failed load leaves BgImageSprite null, which SN_IMG_BG_SET then assigns to BgImage.
    /// </summary>
    private IEnumerator CoLoadBgImage()
    {
		if (!string.IsNullOrEmpty(BgImageName))
		{
			string path = BgImageSpritePath + BgImageName;
            var sprite = Resources.Load<Sprite>(path);
            this.BgImageSprite = sprite;
            if (sprite == null)
            {
                Debug.LogWarning("BGスプライトロード失敗 Path=" + path);
            }
		}

        yield break;
    }

    /// <summary>
    /// Yielding an IEnumerator inside a Unity coroutine runs it as a nested coroutine, so loads
    /// happen one after another, character sprites first, then the background.
    /// </summary>
    private IEnumerator CacheImages()
    {
		for (var i = 0; i < this.SerifCharaSpriteNameList.Count; i++)
        {
            yield return CoLoadCharaImage(this.SerifCharaSpriteNameList[i]);
        }

        yield return CoLoadBgImage();
	}

	private IEnumerator CacheSounds()
	{
		yield break;
	}

	/// <summary>
	/// スクリーンタッチ時の挙動を制御するメソッド
	/// </summary>
	public virtual void OnClick()
	{
		if (!this.CanClick)
		{
			return;
		}

		if (1 < Input.touchCount)
		{
			// マルチタッチの場合は無視
			return;
		}

		this.CanClick = false;
		this.IsOptionalWait = false;

		if (this.CurrentTextIndex < 0)
		{
			this.CurrentTextIndex = (int)CurrentTextIndexState.None;
			this.ShowTextCompletedIcon.SetActive(false);

			if (this.IsMessageBoxShaking)
			{
				this.IsMessageBoxShaking = false;
				iTween.Stop(this.MessageBox);
			}

			if (!(this.NextRunAction is ScriptCommandLIPSAction))
			{
				this.SetActiveMessageBox(false);
			}
		}
		else
		{
            UpdateViewText(true);
		}
	}

	/// <summary>
	/// 次のコマンドへ進める処理
	/// </summary>
	public void PlayNextAction()
	{
		for (var actionCount = 0; actionCount < ScriptCommandLimitCount; actionCount++)
		{
			if (NeedWaitAction())
			{
				return;
			}

			// pendingしてたすべてのアクションを終了させると次は止まる事なく実行される
			// 未実行のコマンドなら上から再実行する
			while (NextRunAction == null)
			{
				if (0 < this.WaitActions.Count)
				{
					var index = this.WaitActions.Count - 1;
					this.NextRunAction = this.WaitActions[index];
					this.WaitActions.RemoveAt(index);
				}
				else
				{
					// すべてのアクションが終了した
					if (!this.IsEnd)
					{
						Debug.Log("実行予定のコマンドを全て実行しました.");
					}
					this.IsEnd = true;
					return;
				}
			} 

			NextRunAction = this.RunAction(NextRunAction);
		}
	}

	/// <summary>
	/// 現在状態を受けて、次のコマンド進行を待つ必要があるかを判定するメソッド
	/// </summary>
	/// <returns>bool.コマンド進行を待つ必要があるか判定</returns>
	private bool NeedWaitAction()
	{
		if (this.IsFindGameObject)
		{
			return true;
		}

		if (this.IsCommandWait)
		{
			return true;
		}

		if (this.IsOptionalWait)
		{
			this.CanClick = true;
			return true;
		}

		if (this.CurrentTextIndex != (int)CurrentTextIndexState.None)
		{
			this.CanClick = true;
			return true;
		}

		if (this.IsClickWaiting)
		{
			return true;
		}

		// 個別設定内容で待機する必要があるか
		if (NeedWaitActionIndividual())
		{
			return true;
		}

		// 現在の状態では進行することができる
		return false;
	}

	/// <summary>
	/// Pushes the current NextRunAction as a return point, so after the label's chain ends
	/// PlayNextAction resumes where it left off. The name is not upper-cased here, unlike
	/// SkipToLabel, and false means no label had that exact key.
	/// </summary>
	protected bool ForcePlayLabelAction(string labelName)
	{
		if (this.ParsedScript.LabelActions.ContainsKey(labelName))
		{
			WaitActions.Add(NextRunAction);
			NextRunAction = this.ParsedScript.LabelActions[labelName][0];
			return true;
		}
		else
		{
			return false;
		}
	}

	/// <summary>
	/// Fast-forward turns every production time into 0, so a 0.8-second background fade completes
	/// at once.
	/// </summary>
	protected float GetProductionTime(float time)
	{
		if (IsFastForward)
		{
			return 0;
		}
		else {
			return time;
		}
	}

	/// <summary>
	/// ScriptCommandAction型の情報を探査し、実行するメソッド
	/// </summary>
	/// <param name="action">Run action.ScriptCommandAction型の情報</param>
	private ScriptCommandAction RunAction(ScriptCommandAction action)
	{
        // A control command that returns a label start clears all stored return points for a JUMP,
        // while a GOSUB pushes its NextAction as a return point. A null result falls through to
        // the command's own NextAction.
        if (action is ScriptCommandControlAction)
        {
            var ret = PlayControlAction((ScriptCommandControlAction)action);

            // ラベル指定のコマンドを実行した場合は先に進める
            if (ret != null)
            {
                if (((ScriptCommandControlAction)action).Type == ScriptCommandConst.ControllType.GOSUB)
                {
                    WaitActions.Add(action.NextAction);
                }
                else
                {
                    WaitActions.Clear();
                }
                return ret;
            }
        }
        else if (action is ScriptCommandMessageAction)
        {
            PlayMessageAction((ScriptCommandMessageAction)action);
        }
        else if (action is ScriptCommandScenarioAction)
        {
            PlayScenarioAction((ScriptCommandScenarioAction)action);
        }
        else if (action is ScriptCommandSysWinAction)
        {
			PlaySysWinAction((ScriptCommandSysWinAction)action);
		}
        else if (action is ScriptCommandLIPSAction)
        {
            IsFastForward = false;
			if (this.SkipButton != null)
			{
				this.SkipButton.interactable = false;
			}
			PlayLIPSAction((ScriptCommandLIPSAction)action);
        }
        else if (action is ScriptCommandSoundAction)
        {
            PlaySoundAction((ScriptCommandSoundAction)action);
        }
        else if (action is ScriptCommandImageAction)
        {
            PlayImageAction((ScriptCommandImageAction)action);
        }
        else if (action is ScriptCommandFunctionAction)
        {
            PlayFunctionAction((ScriptCommandFunctionAction)action);
        }
        else if (action is ScriptCommandBranchAction)
        {
			ScriptCommandBranchAction branchAction = (ScriptCommandBranchAction)action;
			if (PlayBranchAction(branchAction))
			{
				WaitActions.Add(action.NextAction);
				return branchAction.LabelTrue[0];
			}
			// falseで、かつFalse Actionがある場合はそっちを優先して実行する
			if (branchAction.LabelFalse != null && 0 < branchAction.LabelFalse.Count)
			{
				WaitActions.Add(action.NextAction);
				return branchAction.LabelFalse[0];
			}
        }
		else if (action is ScriptCommandTutorialAction)
		{
			StartCoroutine(PlayTutorialAction((ScriptCommandTutorialAction)action));
		}
		else
		{
			return PlayNextActionIndividual(action);
		}

		// 次へ
		return action.NextAction;
	}

	private void SetImage(Image image, string spriteName, ImageType type = ImageType.None, int faceTypeID = 0, float alpha = 1.0f)
	{
	}

	/// <summary>
	/// コマンドに応じてScriptCommandAction型情報からテキストを読み込むメソッド
	/// </summary>
	/// <param name="action">Play message action.ScriptCommandAction型の情報</param>
	protected void PlayMessageAction(ScriptCommandMessageAction action)
	{
        if (!MessageBox.activeSelf)
        {
            this.SetActiveCanvas(true);
            this.SetActiveMessageBox(true);
            this.MessageText.text = string.Empty;
        }

		Debug.Log("PlayMessageAction => " + action.Type);

		switch (action.Type)
		{
			case ScriptCommandConst.MessageType.MES:
				MessageLogs.Add(action as ScriptCommandMessageAction);
				CurrentTextIndex = 0;
				break;

			case ScriptCommandConst.MessageType.MES_CLEAR:
				MessageText.text = string.Empty;
				CurrentTextIndex = (int)CurrentTextIndexState.None;
				SetImage(FaceImage, null, ImageType.FaceIcon, 0);
				break;

			case ScriptCommandConst.MessageType.MES_CC:
				break;

			case ScriptCommandConst.MessageType.MES_DELAY:
				DispTextInterval = action.DelayTime;
				break;

			case ScriptCommandConst.MessageType.MES_SHAKE:
				if (!this.IsFastForward)
				{
					float shakeTime = action.ShakeTime / 1000;
					// 秒数を指定しなかった場合は、デフォルト値を使用する
					if (shakeTime <= 0)
					{
						shakeTime = BaseScriptController.MessageBoxShakeAnimationTime;
					}

					iTween.ShakePosition(this.MessageBox, iTween.Hash("x", 10, "time", shakeTime));
					this.IsMessageBoxShaking = true;
				}
				break;
		}
	}

	/// <summary>
	/// コールドースシナリオ時のコマンドに応じてShowtimeScriptCommandAction型情報からテキストを読み込むメソッド
	/// </summary>
	/// <param name="action">Play message action show time.ShowtimeScriptCommandAction型の情報</param>
	protected void PlayMessageActionShowtime(ScriptCommandShowtimeAction action)
	{
        if (!MessageBox.activeSelf)
        {
            this.SetActiveCanvas(true);
            this.SetActiveMessageBox(true);
            this.MessageText.text = string.Empty;
        }

		Debug.Log("PlayMessageActionShowtime => " + action.Type);

		switch (action.Type)
		{
			case ScriptCommandConst.ShowtimeType.TH_MES:
				ScriptCommandMessageAction mesAction = new ScriptCommandMessageAction().SetMessage(action.Text);
				MessageLogs.Add(mesAction);
				CurrentTextIndex = 0;
				break;

			case ScriptCommandConst.ShowtimeType.TH_MES_CLEAR:
				MessageText.text = string.Empty;
				CurrentTextIndex = (int)CurrentTextIndexState.None;
				SetImage(FaceImage, null, ImageType.FaceIcon, 0);
				break;

			case ScriptCommandConst.ShowtimeType.TH_MES_CC:
				break;

			case ScriptCommandConst.ShowtimeType.TH_MES_DELAY:
				Debug.LogWarning("TH_MES_DELAY 未作成");
				break;
		}
	}

	protected void PlayLIPSAction(ScriptCommandLIPSAction action)
	{

	}

	private IEnumerator AnimatedLoveExpImages(bool isUp)
	{
		yield break;
	}

	public IEnumerator SaveLipsResults()
	{
		yield break;
	}

	/// <summary>
	/// Handles image commands. Every fade starts CommandWait for its duration, so the script pauses
	/// until the fade ends, and fast-forward makes those durations 0.
	/// </summary>
	protected void PlayImageAction(ScriptCommandImageAction action)
	{
		Debug.Log("PlayImageAction => " + action.Type);
		this.SetActiveCanvas(true);

        switch (action.Type)
		{
            case ScriptCommandConst.ImageType.IMG_EV_SHOW:
                if (action.ShowFlag == false)
                {
                    this.FrontEventImage.gameObject.SetActive(false);
                    this.FrontEventFrameImage.gameObject.SetActive(false);
                    this.FrontMaskImage.gameObject.SetActive(false);
                }
                else
                {
                    this.FrontMaskImage.gameObject.SetActive(action.ShouldShowMask);
					this.SetImage(this.FrontEventImage, action.BackGround, ImageType.Background);

                    // The frame is the sprite size times Scale plus 10 on each axis: a 400 by 300
                    // sprite at scale 1 gives a 410 by 310 frame. FrontEventImage must hold a
                    // sprite at this point.
                    Vector2 imgSize = this.FrontEventImage.sprite.rect.size;
					this.FrontEventFrameImage.rectTransform.sizeDelta = imgSize * action.Scale + new Vector2(10, 10);

					this.FrontEventFrameImage.gameObject.SetActive(true);
					this.FrontEventImage.gameObject.SetActive(true);
                }
				break;

			case ScriptCommandConst.ImageType.IMG_BG_SHOW:
				// "IN" fades from black: the overlay becomes a sprite-less black image going from
				// alpha 1 to 0 while the background goes from 0 to 1. "X" copies the old sprite
				// into the overlay and crossfades. Any other value, or null, swaps the sprite with
				// no fade and no wait.
				float fadeTime = GetProductionTime(BackgroundFadeAnimationTime);
				if (action.FadeType != null)
				{
					switch (action.FadeType)
					{
						case "IN":
							this.BackFadeImage.sprite = null;
							this.BackFadeImage.color = Color.black;
							iTween.ValueTo(this.BackFadeImageObject, iTween.Hash("from", 1f, "to", 0f, "time", fadeTime, "onupdate", "SetAlpha"));
							iTween.ValueTo(this.BackImageObject, iTween.Hash("from", 0f, "to", 1f, "time", fadeTime, "onupdate", "SetAlpha"));
							StartCoroutine(this.CommandWait(fadeTime));
							break;

						case "X":
							this.BackFadeImage.sprite = this.BackImage.sprite;
							this.BackFadeImage.color = Color.white;
							Color color = this.BackImage.color;
							color.a = 0f;
							this.BackImage.color = color;
							iTween.ValueTo(this.BackFadeImageObject, iTween.Hash("from", 1f, "to", 0f, "time", fadeTime, "onupdate", "SetAlpha"));
							iTween.ValueTo(this.BackImageObject, iTween.Hash("from", 0f, "to", 1f, "time", fadeTime, "onupdate", "SetAlpha"));
							StartCoroutine(this.CommandWait(fadeTime));
							break;
					}
				}
				SetImage(this.BackImage, action.BackGround, ImageType.Background);
				break;

			case ScriptCommandConst.ImageType.IMG_CH_SHOW:
				// Layer is a 1-based string, so "2" selects index 1 and null selects 0; int.Parse
				// throws on a non-numeric value.
				int charaLayeri = (action.Layer != null) ? int.Parse(action.Layer) - 1: 0;

				float fadeTimeCH = GetProductionTime(CharacterFadeAnimationTime);

				switch (action.FadeType)
				{
					case "X":
						this.CharaFadeImages[charaLayeri].sprite = this.CharaImages[charaLayeri].sprite;
						this.CharaFadeImages[charaLayeri].transform.localPosition = this.CharaImages[charaLayeri].transform.localPosition;

                        // 現在の画像をそのまま薄くして重ねる
                        Color charaColor = this.CharaImages[charaLayeri].color;
                        charaColor.a = 0f;
                        this.CharaImages[charaLayeri].color = charaColor;
                        iTween.ValueTo(this.CharaFadeImageObjects[charaLayeri], iTween.Hash("from", 1f, "to", 0f, "time", fadeTimeCH, "onupdate", "SetAlpha"));
                        iTween.ValueTo(this.CharaImageObjects[charaLayeri], iTween.Hash("from", 0f, "to", 1f, "time", fadeTimeCH, "onupdate", "SetAlpha"));
                        StartCoroutine(this.CommandWait(fadeTimeCH));
						break;

					case "IN":
					default:
						iTween.ValueTo(this.CharaImageObjects[charaLayeri], iTween.Hash("from", 0f, "to", 1f, "time", fadeTimeCH, "onupdate", "SetAlpha"));
						StartCoroutine(this.CommandWait(fadeTimeCH));
						break;
				}

				// The sprite is set at alpha 0 and the tween started above brings it up; the
				// stored base name is what IMG_CH_FACE later reuses.
				SetImage(CharaImages[charaLayeri], action.ChangeCharacter, ImageType.Bustup, action.FaceType, 0f);
				this.CharaImages[charaLayeri].transform.localPosition = CharaViewPositions[(int)action.Position];
				this.CharaImages[charaLayeri].SetBaseName(action.ChangeCharacter);
				break;

			case ScriptCommandConst.ImageType.IMG_CH_CLEAR:
				// Target layers come from a character name, matched against sprite names by
				// SearchCharacterExistingLayer, from "ALL", or from a 1-based layer number.
				List<int> layerLikeCharaClear = new List<int>();
				if (action.ChangeCharacter != null)
				{
					layerLikeCharaClear = this.SearchCharacterExistingLayer(action.ChangeCharacter);
				}
				else if (action.Layer == "ALL")
				{
					for (var i = 0; i < CharaImageObjects.Length; i++)
					{
						layerLikeCharaClear.Add(i);
					}
				}
				else
				{
					layerLikeCharaClear.Add(int.Parse(action.Layer) - 1);
				}

				switch (action.FadeType)
				{
					case "NO":
						for (var i = 0; i < layerLikeCharaClear.Count; i++)
						{
							SetImage(this.CharaImages[layerLikeCharaClear[i]], null, ImageType.None, 0, 1f);
						}
						break;

					case "OUT":
					default:
						// For a fade-out each layer's sprite is copied to its fade layer at full
						// alpha and faded there, while the real layer is cleared at once; "NO"
						// clears with no fade.
						float fadeTimeA = GetProductionTime(CharacterFadeAnimationTime);
						for (var i = 0; i < layerLikeCharaClear.Count; i++)
						{
							int index = layerLikeCharaClear[i];

							this.CharaFadeImages[index].sprite = this.CharaImages[index].sprite;
							this.CharaFadeImages[index].transform.localPosition = this.CharaImages[index].transform.localPosition;

							CharaFadeImages[index].SetAlpha(1.0f);
							iTween.ValueTo(this.CharaFadeImageObjects[index], iTween.Hash("from", 1f, "to", 0f, "time", fadeTimeA, "onupdate", "SetAlpha"));
							SetImage(this.CharaImages[index], null, ImageType.None, 0, 1f);
						}
						StartCoroutine(this.CommandWait(fadeTimeA));
						break;
				}
				break;

			case ScriptCommandConst.ImageType.IMG_CH_FACE:
				// With a character name, the first layer showing that character is used; with no
				// match, layer 0 is used after a warning. Otherwise Layer gives the 1-based index.
				// Both the bust-up and the face icon take the new face with the base name stored
				// by IMG_CH_SHOW.
				int face_i = -1;

				if (action.ChangeCharacter != null)
				{
					List<int> layerLikeCharaChangeFace = this.SearchCharacterExistingLayer(action.ChangeCharacter);
					if (0 < layerLikeCharaChangeFace.Count)
					{
						face_i = layerLikeCharaChangeFace[0];
					}
					else
					{
						Debug.LogWarning("立ち絵と会話ウィンドウ両方に存在していないキャラを表示しようとしています。");
						face_i = 0;
					}
				}
				else
				{
					face_i = int.Parse(action.Layer) - 1;
				}
				
				if (0 <= face_i && 0 < this.CharaImages.Length)
				{
					ScriptLayerImage targetChara = this.CharaImages[face_i];
					SetImage(targetChara, targetChara.BaseName, ImageType.Bustup, action.FaceType, 1.0f);
					SetImage(this.FaceImage, targetChara.BaseName, ImageType.FaceIcon, action.FaceType, 1.0f);
				}
				break;

			case ScriptCommandConst.ImageType.IMG_CH_LIGHT:
				Debug.Log("IMG_CH_LIGHT 未実装");
				break;

			case ScriptCommandConst.ImageType.IMG_SHAKE:
				if (this.IsFastForward)
                {
                    break;
                }

				// Same seconds conversion and default as MES_SHAKE, here 0.5 seconds. The layer
				// strings "1", "2", "chara" and "ALL" expect at least two portrait layers, and an
				// unknown Layer shakes nothing but still waits.
				float shakeTime = action.ShakeTime / 1000;
				// 秒数を指定しなかった場合は、デフォルト値を使用する
				if (shakeTime <= 0)
				{
					shakeTime = BaseScriptController.CharacterShakeAnimationTime;
				}

				switch (action.Layer)
				{
					case "ALL":
						iTween.ShakePosition(this.CharaImageObjects[0], iTween.Hash("x", 10, "time", shakeTime));
						iTween.ShakePosition(this.CharaImageObjects[1], iTween.Hash("x", 10, "time", shakeTime));
						iTween.ShakePosition(this.BackImageObject, iTween.Hash("x", 10, "time", shakeTime));
						break;

					case "1":
						iTween.ShakePosition(this.CharaImageObjects[0], iTween.Hash("x", 10, "time", shakeTime));
						break;

					case "2":
						iTween.ShakePosition(CharaImageObjects[1], iTween.Hash("x", 10, "time", shakeTime));
						break;

					case "chara":
						iTween.ShakePosition(this.CharaImageObjects[0], iTween.Hash("x", 10, "time", shakeTime));
						iTween.ShakePosition(this.CharaImageObjects[1], iTween.Hash("x", 10, "time", shakeTime));
						break;

					case "bg":
						iTween.ShakePosition(this.BackImageObject, iTween.Hash("x", 10, "time", shakeTime));
						break;
				}

				// The extra 0.1 seconds keeps the script paused a little past the end of the
				// shake.
				StartCoroutine(this.CommandWait(shakeTime + 0.1f));
				break;

			case ScriptCommandConst.ImageType.IMG_HIDE:
				// IMG_HIDE and IMG_SHOW only toggle the Image components, so sprites, colors and
				// positions survive a hide.
				this.BackImage.enabled = false;
				for (var i = 0; i < this.CharaImages.Length; i++)
				{
					this.CharaImages[i].enabled = false;
				}
				break;

			case ScriptCommandConst.ImageType.IMG_SHOW:
				this.BackImage.enabled = true;
				for (var i = 0; i < this.CharaImages.Length; i++)
				{
					this.CharaImages[i].enabled = true;
				}
				break;

			case ScriptCommandConst.ImageType.SHOW_GEOLABEL:
				ScriptCommandImageAction imgAction = action as ScriptCommandImageAction;
				this.GeolabelText.text = imgAction.ShowName;
				// The geolabel coroutine is not waited on; the script continues while the label
				// shows.
				StartCoroutine(DisplayGeolabel(imgAction.HoldTime));
				break;

			case ScriptCommandConst.ImageType.HIDE_GEOLABEL:
				this.GeolabelObject.SetActive(false);
				break;

			case ScriptCommandConst.ImageType.SHOW_SKIP:
				if (this.SkipButton != null)
				{
					this.SkipButton.gameObject.SetActive(true);
				}
				break;

			case ScriptCommandConst.ImageType.HIDE_SKIP:
				if (this.SkipButton != null)
				{
					this.SkipButton.gameObject.SetActive(false);
				}

				break;
		}
	}

	/// <summary>
	/// A hold time of 0 or less leaves the label up until HIDE_GEOLABEL.
	/// </summary>
	private IEnumerator DisplayGeolabel(float holdTime)
	{
		this.GeolabelObject.SetActive(true);
		if (0 < holdTime)
		{
			yield return new WaitForSeconds(holdTime);
			this.GeolabelObject.SetActive(false);
		}
	}

	/// <summary>
	/// 待機処理を挿入するコルーチン
	/// </summary>
	/// <param name="time">入力処理を無効となる時間.</param>
	/// <returns>コルーチン</returns>
	protected IEnumerator CommandWait(float time)
	{
		IsCommandWait = true;
		yield return new WaitForSeconds(time);
		IsCommandWait = false;
	}

	/// <summary>
	/// Polls the condition once per frame and keeps the script paused until it returns true; a
	/// condition that never turns true keeps it paused.
	/// </summary>
	protected IEnumerator CommandWait(Func<bool> waitCallback)
	{
		IsCommandWait = true;
		while (!waitCallback.Invoke())
        {
			yield return null;
        }
		IsCommandWait = false;
	}

	/// <summary>
	/// Pauses until the current serif window reports its message finished, which ties the window
	/// commands to the window's own input.
	/// </summary>
	protected IEnumerator CommandWaitSerifEnd()
	{
		IsCommandWait = true;
		while (!CurrentSerifWindowController.IsEndMessage())
		{
			yield return null;
		}
		IsCommandWait = false;
	}

	/// <summary>
	/// キャラクタが表示されている立ち絵レイヤー番号を返すメソッド
	/// </summary>
	/// <returns>int型配列.キャラクタが表示されている立ち絵レイヤー番号.</returns>
	/// <param name="characterTag">Character tag.キャラクタ固有のタグ</param>
	private List<int> SearchCharacterExistingLayer(string characterTag)
	{
		var layers = new List<int>();
		for (var i = 0; i < CharaImages.Length; i++)
		{
			// 除外条件１：クリア状態である
			if (CharaImages[i].sprite == null || CharaImages[i].color == SetClearWhiteColor)
			{
				continue;
			}

			// 除外条件２：指定しているキャラクタとは違う
			if (CharaImages[i].sprite.name.IndexOf(characterTag) == -1)
			{
				continue;
			}

			// 除外条件にかからなかった場合は、入れ替えたいキャラとして扱う
			layers.Add(i);
		}

		return layers;
	}

	/// <summary>
	/// 制御命令のコマンドによって、適切な処理を行うメソッド
	/// </summary>
	/// <param name="action"></param>
	/// <returns>TH_JUMPとTH_GOSUBはラベルの最初のコマンドを返す</returns>
	protected ScriptCommandAction PlayControlAction(ScriptCommandControlAction action)
	{
		Debug.Log("PlayControlAction => " + action.Type);

		switch (action.Type)
		{
			case ScriptCommandConst.ControllType.JUMP:
			case ScriptCommandConst.ControllType.GOSUB:
				break;

			case ScriptCommandConst.ControllType.ENDSUB:
				return null;

			// 条件分岐はスクリプトの記述段階で削除するため、ここには流れない

			case ScriptCommandConst.ControllType.WAIT:
				StartCoroutine(CommandWait(this.GetProductionTime(action.Time)));
				return null;
		}

		return this.ParsedScript.LabelActions[action.Label][0];
	}

	/// <summary>
	/// Only GENVAL_A and GENVAL_B can be written. RESULT_COPY with any other target does nothing,
	/// while SET_VAL, ADD_VAL and SUB_VAL log an error. ADD_VAL with 3 on a GenvalA of 5 gives 8.
	/// Unlisted types go to PlayFunctionActionEx for subclasses.
	/// </summary>
	protected void PlayFunctionAction(ScriptCommandFunctionAction action)
	{
		Debug.Log("PlayFunctionAction => " + action.Type);

		switch (action.Type)
		{
			case ScriptCommandConst.FunctionType.RESULT_COPY:
				if (action.CopyTo == "GENVAL_A")
				{
					this.GenvalA = this.ResultA;
				}
				else if (action.CopyTo == "GENVAL_B")
				{
					this.GenvalB = this.ResultA;
				}
				break;

			case ScriptCommandConst.FunctionType.GET_LOVE_LV:
				break;

			case ScriptCommandConst.FunctionType.GET_EVENT_STAT:
                break;

			case ScriptCommandConst.FunctionType.SET_VAL:
				if (action.VarName == "GENVAL_A")
				{
					this.GenvalA = action.Value;
				}
				else if (action.VarName == "GENVAL_B")
				{
					this.GenvalB = action.Value;
				}
				else
				{
                    Debug.LogError("存在しない変数名 : " + action.VarName);
				}
				break;

			case ScriptCommandConst.FunctionType.ADD_VAL:
				if (action.VarName == "GENVAL_A")
				{
					this.GenvalA += action.Value;
					Mathf.Clamp(this.GenvalA, int.MinValue, int.MaxValue);
				}
				else if (action.VarName == "GENVAL_B")
				{
					this.GenvalB += action.Value;
					Mathf.Clamp(this.GenvalB, int.MinValue, int.MaxValue);
				}
				else
				{
                    Debug.LogError("存在しない変数名 : " + action.VarName);
				}
				break;

			case ScriptCommandConst.FunctionType.SUB_VAL:
				if (action.VarName == "GENVAL_A")
				{
					this.GenvalA -= action.Value;
					Mathf.Clamp(this.GenvalA, int.MinValue, int.MaxValue);
				}
				else if (action.VarName == "GENVAL_B")
				{
					this.GenvalB -= action.Value;
					Mathf.Clamp(this.GenvalB, int.MinValue, int.MaxValue);
				}
				else
				{
					Debug.LogError("存在しない変数名 : " + action.VarName);
				}
				break;

			default:
				PlayFunctionActionEx(action);
				break;
		}
	}

	protected virtual void PlayFunctionActionEx(ScriptCommandFunctionAction action)
	{
	
	}

	/// <summary>
	/// Both operands go through GetVariable, and "&lt;eq" and "&gt;eq" mean at most and at least.
	/// For example, GENVAL_A = 3 against "5" under "&lt;" is true. An unknown rule gives false.
	/// </summary>
	protected bool PlayBranchAction(ScriptCommandBranchAction action)
	{
		int valueLeft = GetVariable(action.ValueLeft, action.ValueLeftTag);
		int valueRight = GetVariable(action.ValueRight, action.ValueRightTag);

		switch (action.Rule)
		{
			case "eq":
				if (valueLeft == valueRight) {
					return true;
				}
				break;
			case "not":
				if (valueLeft != valueRight) {
					return true;
				}
				break;
			case "<eq":
				if (valueLeft <= valueRight) {
					return true;
				}
				break;
			case "<":
				if (valueLeft < valueRight) {
					return true;
				}
				break;
			case ">eq":
				if (valueLeft >= valueRight) {
					return true;
				}
				break;
			case ">":
				if (valueLeft > valueRight) {
					return true;
				}
				break;
		}

		return false;
	}

	/// <summary>
	/// 変数名と単位種別から該当する変数の値を返す
	/// </summary>
	private int GetVariable(string value, string unitTag)
	{
		switch (value)
		{
			case "RESULT_A":
				return ResultA;

			case "GENVAL_A":
				return GenvalA;

			case "GENVAL_B":
				return GenvalB;

			default:
				int intValue = 0;
				if (int.TryParse(value, out intValue))
				{
					return intValue;
				}
				return GetVariableEx(value, unitTag);
		}
	}

	protected virtual int GetVariableEx(string value, string unitTag)
	{
		return 0;
	}

	protected void PlaySoundAction(ScriptCommandSoundAction action)
	{
		Debug.Log("PlaySoundAction => " + action.Type);
    }
    private IEnumerator WaitSE()
    {
        yield break;
    }

	protected void PlaySoundActionShowtime(ScriptCommandShowtimeAction action)
	{
		Debug.Log("PlaySoundActionShowtime => " + action.Type);
    }

	private IEnumerator PlayTutorialAction(ScriptCommandTutorialAction action)
	{
		yield break;
	}

	/// <summary>
	/// テキストシナリオからタップによるイベントを実行する対象のCanvasを登録する
	/// LiveSceneなどではMainCanvasを探すことができないため、事前に登録を行う
	/// </summary>
	/// <param name="canvas">タップ処理を登録するCanvas.</param>
	public void SetTutorialMainCanvas(Canvas canvas)
	{
		this.MainCanvas = canvas;
	}

	/// <summary>
	/// Retries every 0.1 seconds until the target appears and returns at once if one is already
	/// set; InitFocus clears the field so the next search starts over.
	/// </summary>
	private IEnumerator SetFilterTargetObjectAsync(ScriptCommandTutorialAction action)
	{
		while (this.FilterMaskTargetObject == null)
		{
			this.FilterMaskTargetObject = FindGameObject(action);
			if (this.FilterMaskTargetObject != null)
			{
				break;
			}
			yield return new WaitForSeconds(BaseScriptController.ReSearchTutorialTargetObjectIntervalTime);
		}
	}

	private IEnumerator SetPointerTargetObjectAsync(ScriptCommandTutorialAction action)
	{
		while (this.FingerPointTargetObject == null)
		{
			this.FingerPointTargetObject = FindGameObject(action);
			if (this.FingerPointTargetObject != null)
			{
				break;
			}
			yield return new WaitForSeconds(BaseScriptController.ReSearchTutorialTargetObjectIntervalTime);
		}
	}

	private GameObject FindGameObject(ScriptCommandTutorialAction action)
	{
		GameObject targetObject = FindGameObject(action.TargetName, action.SubTargetName);
		return targetObject;
	}

	/// <summary>
	/// The parent is found once with GameObject.Find and cached; only active objects are found, and
	/// a null parentName makes the dictionary lookup throw. A child replaces the result only when
	/// an entry exists under parentName + childName, and a missing parent gives null whatever
	/// childName is.
	/// </summary>
	private GameObject FindGameObject(string parentName, string childName = null)
	{
		GameObject targetObject = null;
		if (!this.TutorialTargetObjectDictionary.TryGetValue(parentName, out targetObject))
		{
			targetObject = GameObject.Find(parentName);
			if (targetObject != null)
			{
				this.TutorialTargetObjectDictionary.Add(parentName, targetObject);
			}
		}
		if (targetObject != null)
		{
			if (childName != null)
			{
				string childKey = parentName + childName;
				if (this.TutorialTargetObjectDictionary.ContainsKey(childKey))
				{
					targetObject = this.TutorialTargetObjectDictionary[childKey];
				}
			}
		}
		return targetObject;
	}

	/// <summary>
	/// フィルタマスクのレイヤーを設定し、ボタンに登録しているイベントをすべて無効にするメソッド
	/// </summary>
	public void OnClickReleaseWait()
	{
		InitFocus();
	}

	private void OnClickReleaseWait(BaseEventData arg0)
	{
		InitFocus();
	}

	protected void SetActiveFilterMasks(bool isActive)
    {
    }

	/// <summary>
	/// Clearing IsClickWaiting releases NeedWaitAction, and clearing the targets and rects makes
	/// the next focus search and rect settling start fresh.
	/// </summary>
	private void InitFocus()
	{
		SetActiveFilterMasks(false);
		IsClickWaiting = false;

		FilterMaskTargetObject = null;
		FingerPointTargetObject = null;

		FilterMaskSetRect = new Rect();
		FingerPointTargetRect = new Rect();
	}

	/// <summary>
	/// Each frame reads the target's center and sizeDelta, or the fixed position and size from
	/// FilterMaskAction, and compares them with the stored rect. A match counts one frame and any
	/// change stores the new values and resets the count, so it ends after five identical frames in
	/// a row. With no target and a zero position the values stay zero, which match the initial
	/// rect, so it ends after five frames. FilterMaskAction must be set.
	/// </summary>
	private IEnumerator AsyncFixFilterMaskRect(int layerId = 0)
    {
		int fixCount = 0;
		while (fixCount < FixedObjectRectDecidedValue)
		{
			Vector2 setPosition = Vector2.zero;
			Vector2 setSize = Vector2.zero;

			if (FilterMaskAction.TargetName != null)
			{
				StartCoroutine(SetFilterTargetObjectAsync(FilterMaskAction));
				while (this.FilterMaskTargetObject == null)
				{
					yield return null;
				}

				RectTransform rectTransform = this.FilterMaskTargetObject.GetComponent<RectTransform>();
				setPosition = GetCenterPositionByRectTransform(rectTransform);
				setSize = rectTransform .sizeDelta;
			}
			else if (FilterMaskAction.Position != Vector2.zero)
			{
				setPosition = FilterMaskAction.Position;
				setSize = FilterMaskAction.Size;
			}

			if (FilterMaskSetRect.position == setPosition && FilterMaskSetRect.size == setSize)
			{
				fixCount++;
			}
			else
			{
				fixCount = 0;
				FilterMaskSetRect.position = setPosition;
				FilterMaskSetRect.size = setSize;
			}

			yield return null;
		}
	}

	private IEnumerator AsyncFixFingerPointerRect()
	{
		yield break;
	}

	/// <summary>
	/// Converts the pivot to MainCanvas local space, subtracts size times pivot to reach the
	/// bottom-left corner, then adds half the size. For size 100 by 50, pivot (0, 1) at (10, 20):
	/// corner (10, -30), center (60, -5). sizeDelta equals the rect size only when the anchors meet
	/// at a point.
	/// </summary>
	private Vector2 GetCenterPositionByRectTransform(RectTransform rectTransform)
	{
		Vector3 world = MainCanvas.transform.InverseTransformPoint(rectTransform.position);
		world -= new Vector3(rectTransform.sizeDelta.x * rectTransform.pivot.x, rectTransform.sizeDelta.y * rectTransform.pivot.y, 0f);
		world += new Vector3(rectTransform.sizeDelta.x * 0.5f, rectTransform.sizeDelta.y * 0.5f, 0.0f);
		return world;
	}

	/// <summary>
	/// CanvasObject must carry a Canvas component or GetComponent returns null here.
	/// </summary>
	public void SetCanvasAndFilterMasksSortingOrder(int sortingOrder)
	{
		CanvasObject.GetComponent<Canvas>().sortingOrder = sortingOrder;
		sortingOrder -= 10;
	}

    /// <summary>
    /// テキストの表示表示
    /// </summary>
    /// <param name="isViewAll">Is view all.</param>
    protected void UpdateViewText(bool isViewAll)
    {
        // スキップ状態の場合は全文表示にする
        isViewAll = (IsFastForward) ? true : isViewAll;

		if (!isViewAll)
        {
            // テキスト途中の経過時間計測
            if (1 < this.CurrentTextIndex)
            {
                if (0 < DispTextInterval)
                {
                    ElapsedTime += Time.deltaTime * 1000;
                    if (ElapsedTime < DispTextInterval)
                    {
                        return;
                    }
                    else {
                        ElapsedTime -= DispTextInterval;
                    }
                }
            }
        }

        // At -2 with isViewAll false nothing changes, so a finished message stays on screen until
        // a tap confirms it.
        if (0 <= CurrentTextIndex || isViewAll)
        { 
			if (MessageLogs.Count == 0)
			{
				Debug.Log("何も表示する文言が設定されていません");
				MessageText.text = string.Empty;
				CurrentTextIndex = (int)CurrentTextIndexState.None;
				return;
			}
			ScriptCommandMessageAction latestselectCommand = MessageLogs.Last();
			string viewText = string.Empty;
			int textIndexMax = 0;
			bool isViewAllText = true;
			for (var i = 0; i < latestselectCommand.TextList.Count; ++i)
            {
				ScriptCommandMessageAction.SubText subText = latestselectCommand.TextList[i];

                // ほんとは格納しているメッセージによって文字サイズが切り替わるがこの部分の記述を行なっていないため、行わない。

                string subString = string.Empty;
				// Whole segments are added while their cumulative length fits under
				// CurrentTextIndex, the straddling segment is cut, and the loop stops. With
				// "Hello" and "World" at index 7 the text is "Hello" plus "Wo" and the index
				// becomes 8; at index 0 nothing is shown yet.
				if (textIndexMax + subText.Text.Length <= CurrentTextIndex || isViewAll)
				{
					subString = subText.Text;
					textIndexMax += subText.Text.Length;
				}
				else
				{
					// 該当箇所は表示を行わない
					int remainLength = CurrentTextIndex - textIndexMax;
					if (0 < remainLength)
					{
						subString = subText.Text.Substring(0, remainLength);
					}
					isViewAllText = false;
				}

				if (!String.IsNullOrEmpty(subText.Color))
                {
                    // Each segment with a color is wrapped in a rich-text color tag holding its
                    // hex value, so MessageText must render rich text.
                    subString = "<color=#" + subText.Color + ">" + subString + "</color>";
                }
                viewText += subString;

				// インデックスのカウントをいじるので、途中で抜ける
				if (!isViewAllText)
				{
					break;
				}
			}
            
			// 全文表示する、タップで次のテキストに進む。
			if (isViewAllText)
            {
                if (this.IsFastForward)
                {
                    // スキップ状態のときは、CurrentTextIndexを初期化

                    CurrentTextIndex = (int)CurrentTextIndexState.None;
                }
                else
                {
					CurrentTextIndex = (int)CurrentTextIndexState.WaitingConfirm;
				}
				this.ShowTextCompletedIcon.SetActive(true);
            }
            else {
                ++CurrentTextIndex;
            }

            MessageText.text = viewText;
        }
    }

    /// <summary>
    /// スキップボタンを押された時に呼ばれる
    /// </summary>
    public void OnClickSkipButton()
	{
		Debug.LogWarning("押されたよSkipButton");
		IsFastForward = !IsFastForward;
        if (this.CurrentTextIndex == (int)CurrentTextIndexState.WaitingConfirm)
        {
            CurrentTextIndex = (int)CurrentTextIndexState.None;
        }
	}

	public void OnClickCharacterProfileInformationButton()
	{
	}

	/// <summary>
	/// Destruction is deferred: the coroutine first waits for SaveLipsResults, then one more
	/// second, then hides the filter masks and destroys PrefabObject.
	/// </summary>
	protected void Close()
	{
		Debug.Log("ScriptControllerを破棄します。");
		StartCoroutine(this.CloseScriptCotroller());
	}

	private IEnumerator CloseScriptCotroller()
	{
		yield return StartCoroutine(this.SaveLipsResults());

		yield return new WaitForSeconds(1.0f);

		this.SetActiveFilterMasks(false);
		Destroy(this.PrefabObject);
	}

	/// <summary>
	/// シナリオのコマンドの種類に応じて、処理を分けて実行する
	/// </summary>
	/// <param name="action">Play scenario action.</param>
	protected void PlayScenarioAction(ScriptCommandScenarioAction action)
	{
		Debug.Log("PlayScenarioAction => " + action.Type);
        this.SetActiveCanvas(true);

		if (!string.IsNullOrEmpty(action.SerifText))
		{
			action.RepalceUserNickName();
		}

        switch (action.Type)
        {
			case ScriptCommandConst.ScenarioType.SN_BG_MASK_SHOW:
				this.BackMaskImage.gameObject.SetActive(true);
				iTween.ValueTo(this.BackMaskImage.gameObject, iTween.Hash("from", 0.0f, "to", 0.5f, "time", action.FadeTime, "onupdate", "SetAlpha"));
				StartCoroutine(this.CommandWait(action.FadeTime));
				break;

			case ScriptCommandConst.ScenarioType.SN_BG_MASK_HIDE:
				iTween.ValueTo(this.BackMaskImage.gameObject, iTween.Hash("from", 0.5f, "to", 0.0f, "time", action.FadeTime, "onupdate", "SetAlpha"));
				StartCoroutine(this.CommandWait(action.FadeTime));
				break;

			case ScriptCommandConst.ScenarioType.SN_BG_SPACE_MASK_SHOW:
				for (var i = 0; i < this.BackMaskSpaceImages.Length; i++)
				{
					this.BackMaskSpaceImages[i].gameObject.SetActive(true);
					iTween.ValueTo(this.BackMaskSpaceImages[i].gameObject, iTween.Hash("from", 0.0f, "to", 1.0f, "time", action.FadeTime, "onupdate", "SetAlpha"));
				}
				StartCoroutine(this.CommandWait(action.FadeTime));
				break;

			case ScriptCommandConst.ScenarioType.SN_BG_SPACE_MASK_HIDE:
				for (var i = 0; i < this.BackMaskSpaceImages.Length; i++)
				{
					iTween.ValueTo(this.BackMaskSpaceImages[i].gameObject, iTween.Hash("from", 1.0f, "to", 0.0f, "time", action.FadeTime, "onupdate", "SetAlpha"));
				}
				StartCoroutine(this.CommandWait(action.FadeTime));
				break;

			case ScriptCommandConst.ScenarioType.SN_IMG_BG_SET:
				this.BgImage.gameObject.SetActive(true);
				this.BgImage.sprite = BgImageSprite;
				break;

			case ScriptCommandConst.ScenarioType.SN_IMG_BG_SHOW:
				this.BgImage.gameObject.SetActive(true);
				iTween.ValueTo(this.BgImage.gameObject, iTween.Hash("from", 0.0f, "to", 1.0f, "time", action.FadeTime, "onupdate", "SetAlpha"));
				StartCoroutine(this.CommandWait(action.FadeTime));
				break;

			case ScriptCommandConst.ScenarioType.SN_IMG_BG_HIDE:
				iTween.ValueTo(this.BgImage.gameObject, iTween.Hash("from", 1.0f, "to", 0.0f, "time", action.FadeTime, "onupdate", "SetAlpha"));
				StartCoroutine(this.CommandWait(action.FadeTime));
				break;

			case ScriptCommandConst.ScenarioType.SN_IMG_CH_SET:
				// Two names place the portraits at x = -300 and +300; otherwise slot 0 is centered
				// alone.
				if (!string.IsNullOrEmpty(action.SerifCharaNames[(int)SerifCharaNumber.Chara1_1]) && !string.IsNullOrEmpty(action.SerifCharaNames[(int)SerifCharaNumber.Chara1_2]))
				{
					this.SetPosCharaBoth(SerifCharaNumber.Chara1_1, SerifCharaNumber.Chara1_2);
				}
				else
				{
					this.SetPosCharaSingle(SerifCharaNumber.Chara1_1);
				}
				break;

			case ScriptCommandConst.ScenarioType.SN_IMG_CH_SHOW:
				for (var i = 0; i < (int)SerifCharaNumber.Max; i++)
                {
                    if (!string.IsNullOrEmpty(action.SerifCharaNames[i]))
					{
						// The names here are the paths the caching walk wrote back, so a slot it
						// did not rewrite makes the table lookup throw KeyNotFoundException.
						this.SetSpriteChara(i, this.SerifCharaSpriteTable[action.SerifCharaNames[i]], action.FadeTime);
					}
                }
				break;

			case ScriptCommandConst.ScenarioType.SN_IMG_ITEM_SHOW:
				this.SetSpriteItem(action.ItemId, action.FadeTime);
				break;

			case ScriptCommandConst.ScenarioType.SN_ITEM_GET:
				this.ShowGetItemWindow(action.SerifText, action.ScenarioId, action.ItemId);
				break;

			case ScriptCommandConst.ScenarioType.SN_IMG_CH_HIDE:
				this.SetCharaAlphaOut(action.FadeTime);
				StartCoroutine(this.CommandWait(action.FadeTime));
				break;

			case ScriptCommandConst.ScenarioType.SN_IMG_SET:
				// The sprite is cleared first so the wait below lasts until the asynchronous load
				// assigns the new one; a load that never calls back keeps the script paused.
				this.TutorialImage.sprite = null;
				Singleton<ImageDataManager>.Instance.Load(ImageDataManager.Category.Tutorial, action.ImageDescriptionImagePath, (Sprite sprite) => {
					this.TutorialImage.sprite = sprite;
					this.TutorialImage.SetNativeSize();
				});
				StartCoroutine(this.CommandWait(() => { return this.TutorialImage.sprite != null; }));
				break;

			case ScriptCommandConst.ScenarioType.SN_IMG_SHOW:
				this.SetImageFadeIn(action.FadeTime);
				StartCoroutine(this.CommandWait(action.FadeTime));
				break;

			case ScriptCommandConst.ScenarioType.SN_IMG_HIDE:
				this.SetImageFadeOut(action.FadeTime);
				StartCoroutine(this.CommandWait(action.FadeTime));
				break;

			case ScriptCommandConst.ScenarioType.SN_IMG_ITEM_HIDE:
				this.SetCharaAlphaOut(action.FadeTime);
				break;

			// Each window command makes one of the six windows current and waits until it reports
			// its message finished. The two delegates store 0 or 1 in ResultA for later branch
			// commands.
			case ScriptCommandConst.ScenarioType.SN_WD_OPEN:
				this.SetCurrentSerifWindow(this.SerifWindowNormalController);
                CurrentSerifWindowController.OpenWindow(action.SerifText, action.YoukaiName, false);
				StartCoroutine(this.CommandWaitSerifEnd());
				break;

			case ScriptCommandConst.ScenarioType.SN_WD_OPEN_YESNO:
				this.SetCurrentSerifWindow(this.SerifWindowConfirmController);
				CurrentSerifWindowController.OpenWindow(SerifWindowController.WindowType.Normal, action.SerifText, action.YoukaiName, delegate()
				{
					this.CloseYesNoWindow(0);
				}
				, delegate()
				{
					this.CloseYesNoWindow(1);
				}
				, true, false, false);
				StartCoroutine(this.CommandWaitSerifEnd());
				break;

			case ScriptCommandConst.ScenarioType.SN_WD_OPEN_YES:
				this.SetCurrentSerifWindow(this.SerifWindowNoticeController);
				CurrentSerifWindowController.OpenWindow(SerifWindowController.WindowType.Normal, action.SerifText, action.YoukaiName, delegate()
				{
					this.CloseYesNoWindow(0);
				
				}
				, null, true, false, false);
				StartCoroutine(this.CommandWaitSerifEnd());
				break;

            case ScriptCommandConst.ScenarioType.SN_WD_OPEN_REVIEW:
                this.SetCurrentSerifWindow(this.SerifWindowConfirmController);
                CurrentSerifWindowController.OpenWindow(SerifWindowController.WindowType.Tutorial, action.SerifText, action.YoukaiName, delegate()
                {
					this.CloseYesNoWindow(0);
                }
                , delegate()
                {
					this.CloseYesNoWindow(1);
                }
                , true, false, false);
                StartCoroutine(this.CommandWaitSerifEnd());
                break;
            case ScriptCommandConst.ScenarioType.SN_WD_OPEN_TIMING:
                this.SetCurrentSerifWindow(this.SerifWindowConfirmController);
                CurrentSerifWindowController.OpenWindow(SerifWindowController.WindowType.Timing, action.SerifText, action.YoukaiName, delegate()
                {
					this.CloseYesNoWindow(0);
                }
                , delegate()
                {
					this.CloseYesNoWindow(1);
                }
                , true, false, false);
                StartCoroutine(this.CommandWaitSerifEnd());
                break;

			case ScriptCommandConst.ScenarioType.SN_SYSMES_WD_OPEN:
				this.SetCurrentSerifWindow(this.SystemMessageWindowNormalController);
				CurrentSerifWindowController.OpenWindow(action.SerifText, action.YoukaiName, true);
				StartCoroutine(this.CommandWaitSerifEnd());
				break;

			case ScriptCommandConst.ScenarioType.SN_SYSMES_WD_OPEN_YESNO:
				this.SetCurrentSerifWindow(this.SystemMessageWindowConfirmController);
				CurrentSerifWindowController.OpenWindow(SerifWindowController.WindowType.Normal, action.SerifText, action.YoukaiName, delegate()
				{
					this.CloseYesNoWindow(0);
				}
				, delegate()
				{
					this.CloseYesNoWindow(1);
				}
				, false, false, true);
				StartCoroutine(this.CommandWaitSerifEnd());
				break;

			case ScriptCommandConst.ScenarioType.SN_SYSMES_WD_OPEN_YES:
				this.SetCurrentSerifWindow(this.SystemMessageWindowNoticeController);
				CurrentSerifWindowController.OpenWindow(SerifWindowController.WindowType.Normal, action.SerifText, action.YoukaiName, delegate()
				{
					this.CloseYesNoWindow(0);
				}
				, null, false, true, false);
				StartCoroutine(this.CommandWaitSerifEnd());
				break;

			case ScriptCommandConst.ScenarioType.SN_SYSMES_WD_OPEN_REVIEW:
				this.SetCurrentSerifWindow(this.SystemMessageWindowConfirmController);
				CurrentSerifWindowController.OpenWindow(SerifWindowController.WindowType.Tutorial, action.SerifText, action.YoukaiName, delegate()
				{
					this.CloseYesNoWindow(0);
				}
				, delegate()
				{
					this.CloseYesNoWindow(1);
				}
				, false, true, false);
				StartCoroutine(this.CommandWaitSerifEnd());
				break;

			case ScriptCommandConst.ScenarioType.SN_WD_MSG:
                if (!string.IsNullOrEmpty(action.YoukaiName))
                {
                    this.CurrentSerifWindowController.SetTextName(action.YoukaiName);
                }
				this.CurrentSerifWindowController.ChangeMessage(action.SerifText, 0f, false, true, false);
				StartCoroutine(this.CommandWaitSerifEnd());
				break;

			case ScriptCommandConst.ScenarioType.SN_WD_CLOSE:
				// The flag is set before CloseWindow, so a close callback that fires at once still
				// clears it.
				IsCommandWait = true;
				CurrentSerifWindowController.CloseWindow(() => { IsCommandWait = false; });
				break;

			case ScriptCommandConst.ScenarioType.SN_SYSMES_WD_CLOSE:
				IsCommandWait = true;
				CurrentSerifWindowController.CloseWindow(() => { IsCommandWait = false; });
				break;

			case ScriptCommandConst.ScenarioType.SN_WD_OFFSET:
                WindowRootTransform.localPosition = action.WindowOffset;
                break;

            case ScriptCommandConst.ScenarioType.SN_CH_OFFSET:
                CharaRootTransform.localPosition = action.CharaOffset;
                break;

            case ScriptCommandConst.ScenarioType.SN_IMG_OFFSET:
                ImageRootTransform.localPosition = action.ImageOffset;
                break;

            case ScriptCommandConst.ScenarioType.SN_TUT_CHARACTERS_GET_SHOW:
                ShowGetArtistsWindow();
                break;
            case ScriptCommandConst.ScenarioType.SN_TUT_CHARACTERS_SELECT_SHOW:
                ShowSelectArtistsWindow();
                break;

			// 共通

			case ScriptCommandConst.ScenarioType.SN_WAIT:
				StartCoroutine(CommandWait(action.WaitTime));
				break;

			case ScriptCommandConst.ScenarioType.SN_TUTORIAL_MASK:
				this.TutorialRoot.SetActive(true);
				this.CurrentTutorialMask.SetActive(true);
				break;

			case ScriptCommandConst.ScenarioType.SN_SCENE_CHANGE:
				// Unknown or null scene names are ignored. Shop first shows the purchase consent
				// dialog and changes scene only from its accept callback; Mission passes Home as
				// the previous scene.
				GameSceneName sceneName = GameSceneName.Max;
				try {
					sceneName = (GameSceneName)Enum.Parse(typeof(GameSceneName), action.SceneName, true);
				}
				catch
				{

				}
				if (sceneName != GameSceneName.Max)
				{
					Singleton<HeaderManager>.Instance.SetMask(false);

					if (sceneName == GameSceneName.Shop)
					{
						GameObject inst = Resources.Load(PurchaseConsentDialogPrefabPath) as GameObject;
						GameObject obj = UnityEngine.Object.Instantiate(inst) as GameObject;
						PurchaseConsentDialogController shopDialog = obj.GetComponent<PurchaseConsentDialogController>();
						shopDialog.StartCoroutine(shopDialog.Dialog.Open(false));
						shopDialog.Init(TextDatabase.Get("PURCHASE_DIALOG_CONCENT"), () =>
						{
                            ShopDelivery delivery = new ShopDelivery();
                            delivery.DeliveryType = ShopDelivery.Type.DLC;
                            delivery.PrevSceneNameForMenu = Singleton<GameSceneManager>.Instance.CurrentSceneName;
                            delivery.IsMenuSceneChange = false;
                            Singleton<GameSceneManager>.Instance.ChangeScene(GameSceneName.Shop, delivery, false);
						});
					}
                    else if (sceneName == GameSceneName.Mission)
                    {
						MissionDelivery delivery = new MissionDelivery();
						delivery.DeliveryMissionCategory = MissionCategory.Other;
                        delivery.PrevSceneNameForMenu = GameSceneName.Home;
                        delivery.IsMenuSceneChange = true;
                        Singleton<GameSceneManager>.Instance.ChangeScene(GameSceneName.Mission, delivery, false);
                    }
                    else
                    {
						Singleton<GameSceneManager>.Instance.ChangeScene(sceneName);
                    }
				}
				break;

			case ScriptCommandConst.ScenarioType.SN_SE_PLAY:
				// A name matching SeNumber plays that entry; otherwise any non-empty name is
				// passed as a raw sound name.
				SoundDefine.SeNumber seNumber = SoundDefine.SeNumber.Max;
				try
				{
					seNumber = (SoundDefine.SeNumber)Enum.Parse(typeof(SoundDefine.SeNumber), action.SeName, true);
				}
				catch
				{
				}
				if (seNumber != SoundDefine.SeNumber.Max)
				{
					Singleton<SoundManager>.Instance.PlaySe(seNumber);
				}
				else if (!string.IsNullOrEmpty(action.SeName))
				{
					Singleton<SoundManager>.Instance.PlaySe(action.SeName);
				}
				break;

			case ScriptCommandConst.ScenarioType.SN_SE_STOP:
				Singleton<SoundManager>.Instance.StopSe();
				break;

			case ScriptCommandConst.ScenarioType.SN_BGM_PLAY:
				if (!string.IsNullOrEmpty(action.BgmCueName)) {
					Singleton<SoundManager>.Instance.StartBgm(action.BgmCueName);
				}
				break;

			case ScriptCommandConst.ScenarioType.SN_BGM_STOP:
				Singleton<SoundManager>.Instance.StopBgm();
				break;


			case ScriptCommandConst.ScenarioType.SN_DESCRIPTION_INIT:
				Singleton<TutorialImageDescriptionManager>.Instance.Init(TutorialImageDescriptionPanel);
				this.ImageDescriptionLoadImageCounter = 0;
				this.ImageDescriptionLoadEndImageCounter = 0;
				break;

			case ScriptCommandConst.ScenarioType.SN_DESCRIPTION_DATA_ADD:
				// The count is raised before the load request, so ShowImageDescriptionWindow waits
				// for this image even when the load calls back later. ImageDescriptionFacial must
				// hold an integer string, or int.Parse throws inside the callback.
				this.ImageDescriptionLoadImageCounter++;
				Singleton<ImageDataManager>.Instance.Load (ImageDataManager.Category.Tutorial, action.ImageDescriptionImagePath, (Sprite sprite) => {
					string emitter = action.ImageDescriptionString;
					ScriptCommandConst.CharacterFace characterId = (ScriptCommandConst.CharacterFace)int.Parse(action.ImageDescriptionFacial);
					string se = action.ImageDescriptionSe;
					TutorialImageDescription.PageData pageData = new TutorialImageDescription.PageData(sprite, emitter, characterId, se);
					Singleton<TutorialImageDescriptionManager>.Instance.AddPageData(pageData);
					this.ImageDescriptionLoadEndImageCounter++;
				});
                break;

			case ScriptCommandConst.ScenarioType.SN_IMAGE_DESCRIPTION_SHOW:
				// The flag is set here and cleared only by the description window's close
				// callback.
				this.IsCommandWait = true;
                this.StartCoroutine(this.ShowImageDescriptionWindow());
                break;

			case ScriptCommandConst.ScenarioType.SN_INPUT_USER_NAME:
				this.InputNameDialog();
				break;

			case ScriptCommandConst.ScenarioType.SN_INPUT_USER_SEX:
				this.SelectSexDialog();
				break;

			case ScriptCommandConst.ScenarioType.SN_MASK_SHOW:
				this.IsCommandWait = true;
				this.ShowTutorialMask(action);
				break;

			case ScriptCommandConst.ScenarioType.SN_OPEN_LASTBOSS_INFO:
				this.OpenLastBossInfo();
				break;

			case ScriptCommandConst.ScenarioType.SN_SET_LASTBOSS_EFFECT:
				// カメラ調整
				this.SetCamera();
				// SetCamera retargets the canvases first, then the effect prefab is parented to
				// MainCanvas.
				this.TempPrefabObj = this.SetPrefab(LastBossDefine.LastBossBodyChangeEffectPreafbPath, LastBossDefine.ChangeBodyEffectPos, true);
				break;

			case ScriptCommandConst.ScenarioType.SN_SET_LASTBOSS_CLEAR:
				this.TempPrefabObj = this.SetPrefab(LastBossDefine.LastBossClearPreafbPath, Vector3.zero);
                //Pad4:3に合わせて小さくしている。
                if (Singleton<GameManager>.Instance.GetScreenRate() == GameManager.ScreenRate.Sc2048x1536)
                {
                    float scale = 0.75f;
                    this.TempPrefabObj.transform.localScale = new Vector3(scale, scale, 1f);
                }
				break;

			case ScriptCommandConst.ScenarioType.SN_HIDE_LASTBOSS_TEMPOBJ:
				if (this.TempPrefabObj != null)
				{
					UnityEngine.GameObject.Destroy(this.TempPrefabObj);
					this.TempPrefabObj = null;
				}
				break;

			case ScriptCommandConst.ScenarioType.SN_TUTORIAL_RHYTHM_TAP:
				// These commands need SetLiveTutorial to have been called; each one runs through
				// SetLiveTutorialCommand and pauses until it finishes.
				SetLiveTutorialCommand(this.LiveTutorial.GetRhythmTapCommand(action.LiveTutorialMode));
				break;
			case ScriptCommandConst.ScenarioType.SN_TUTORIAL_RHYTHM_FLICK:
				SetLiveTutorialCommand(this.LiveTutorial.GetRhythmFlickCommand(action.LiveTutorialMode));
				break;
			case ScriptCommandConst.ScenarioType.SN_TUTORIAL_RHYTHM_LONGTAP:
				SetLiveTutorialCommand(this.LiveTutorial.GetRhythmLongTapCommand(action.LiveTutorialMode));
				break;
			case ScriptCommandConst.ScenarioType.SN_TUTORIAL_RHYTHM_SAMETIMETAP:
				SetLiveTutorialCommand(this.LiveTutorial.GetRhythmSameTimeTapCommand(action.LiveTutorialMode));
				break;
                
			case ScriptCommandConst.ScenarioType.SN_TUTORIAL_RHYTHM_ANIME_START:
				this.LiveTutorial.GetRhythmAnimationStartCommand(action.LiveTutorialMode).Start();
				break;
			case ScriptCommandConst.ScenarioType.SN_TUTORIAL_RHYTHM_ANIME_END:
				this.LiveTutorial.GetRhythmAnimationEndCommand().Start();
				break;
			case ScriptCommandConst.ScenarioType.SN_TUTORIAL_RHYTHM_GAUGE:
				this.LiveTutorial.GetRhythmGaugeCommand().Start();
				break;

			case ScriptCommandConst.ScenarioType.SN_TUTORIAL_BATTLE_TAP:
				SetLiveTutorialCommand(this.LiveTutorial.GetBattleTapCommand(action.LiveTutorialMode));
				break;
			case ScriptCommandConst.ScenarioType.SN_TUTORIAL_BATTLE_FLICK:
				SetLiveTutorialCommand(this.LiveTutorial.GetBattleFlickCommand(action.LiveTutorialMode));
				break;
			case ScriptCommandConst.ScenarioType.SN_TUTORIAL_BATTLE_REPLACE:
				SetLiveTutorialCommand(this.LiveTutorial.GetBattleReplaceCommand(action.LiveTutorialMode));
				break;
			case ScriptCommandConst.ScenarioType.SN_TUTORIAL_BATTLE_APEAL:
				SetLiveTutorialCommand(this.LiveTutorial.GetBattleApealCommand(action.LiveTutorialMode));
				break;
			case ScriptCommandConst.ScenarioType.SN_TUTORIAL_BATTLE_ANIMATION:
				SetLiveTutorialCommand(this.LiveTutorial.GetBattleAnimationCommand(action.LiveTutorialMode));
				break;
			case ScriptCommandConst.ScenarioType.SN_TUTORIAL_RHYTHM_START:
                // Uses the first unit in the user's list, so the list must not be empty; each of
                // its member ids is resolved to a UserYoukai and passed along with fixed tutorial
                // stage settings.
                UserUnit[] unitList = Singleton<UserDataManager>.Instance.GetUserUnitList().ToArray();
                List<UserYoukai> youkaiListRhythmTutorial = new List<UserYoukai>();
                for (int i = 0; i < unitList[0].user_youkai_ids.Length; i++) {
                    UserYoukai youkai = Singleton<UserDataManager>.Instance.GetUserYoukai(unitList[0].user_youkai_ids[i]);
                    youkaiListRhythmTutorial.Add(youkai);
                }

                LiveDelivery deliveryRhythm = new LiveDelivery();
                deliveryRhythm.IsTutorial = true;
                deliveryRhythm.IsAttackMode = false;
                deliveryRhythm.UserYoukaiIds = unitList[0].user_youkai_ids;
                deliveryRhythm.BgmNumber = 2;
                deliveryRhythm.StageID = 9999;
                deliveryRhythm.UserYoukais = youkaiListRhythmTutorial.ToArray();
                deliveryRhythm.difficulty = 1;
            
                Singleton<GameSceneManager>.Instance.ChangeScene(GameSceneName.LiveRhythm, deliveryRhythm);
				break;
            
			case ScriptCommandConst.ScenarioType.SN_TUTORIAL_BATTLE_START:
                UserUnit[] unitList2 = Singleton<UserDataManager>.Instance.GetUserUnitList().ToArray();
                List<UserYoukai> youkaiListBattleTutorial = new List<UserYoukai>();
                for (int i = 0; i < unitList2[0].user_youkai_ids.Length; i++) {
                    UserYoukai youkai = Singleton<UserDataManager>.Instance.GetUserYoukai(unitList2[0].user_youkai_ids[i]);
                    youkaiListBattleTutorial.Add(youkai);
                }

                LiveDelivery deliveryBattle = new LiveDelivery();
                deliveryBattle.IsTutorial = true;
                deliveryBattle.IsAttackMode = true;
                deliveryBattle.UserYoukaiIds = unitList2[0].user_youkai_ids;
                deliveryBattle.BgmNumber = 2;
                deliveryBattle.StageID = 9999;
                deliveryBattle.UserYoukais = youkaiListBattleTutorial.ToArray();
                deliveryBattle.difficulty = 1;
                deliveryBattle.AudienceYoukaiIds = new int[] {4, 4, 4};
				deliveryBattle.AudienceYoukaiLevels = new int[] {1, 1, 1};

                Singleton<GameSceneManager>.Instance.ChangeScene(GameSceneName.LiveBattle, deliveryBattle);
				break;

			case ScriptCommandConst.ScenarioType.SN_ARROW_SHOW:
				// The offset's y is scaled by TutorialArrowAdjustPosY. The rotation is built from
				// raw quaternion components with ArrowRotate as z, not converted from Euler
				// angles.
				this.TutorialArrowObject = UnityEngine.Object.Instantiate(this.TutorialArrow) as GameObject;

				if (this.TutorialArrowObject != null)
				{
					this.TutorialArrowObject.transform.SetParent(this.MainCanvas.transform, false);
					this.TutorialArrowObject.transform.localPosition = action.ArrowOffset;
					Vector3 arrowOffset = this.TutorialArrowObject.transform.localPosition;
					arrowOffset.y *= this.TutorialArrowAdjustPosY;
                    this.TutorialArrowObject.transform.localPosition = arrowOffset;
					Quaternion rotation = new Quaternion(0.0f, 0.0f, action.ArrowRotate, 0.0f);
					this.TutorialArrowObject.transform.localRotation = rotation;
				}
				break;

			case ScriptCommandConst.ScenarioType.SN_ARROW_HIDE:
				if (this.TutorialArrowObject != null)
				{
					UnityEngine.Object.Destroy(this.TutorialArrowObject);
					this.TutorialArrowObject = null;
				}
				break;

            case ScriptCommandConst.ScenarioType.SN_SHOW_GAMECLEAR_DIALOG:
                Singleton<GameManager>.Instance.ShowGameClaerDialog();
                break;

			default:
				Debug.LogWarning("存在しないコマンド値 = " + action.Type);
				break;
		}
	}

	/// <summary>
	/// Starts the command and pauses the script until IsFinished returns true, then stores 0 in
	/// ResultA.
	/// </summary>
	private void SetLiveTutorialCommand(ILiveTutorialCommand command)
    {
		command.Start();
		StartCoroutine(this.CommandWait(() =>
		{
			if (command.IsFinished())
			{
				this.CloseYesNoWindow(0);
				return true;
			}
			return false;
		})
		);
    }

	/// <summary>
	/// 立ち絵(吹き出し)の表示位置を決めるメソッドSerifCharaImage[0]が表示対象
	/// </summary>
	/// <param name="charaNumber"></param>
	private void SetPosCharaSingle(SerifCharaNumber charaNumber)
	{
		this.SerifCharaImages[(int)charaNumber].gameObject.transform.localPosition = new Vector3(0.0f, this.CharaPosY, 0.0f);
	}

	/// <summary>
	/// 立ち絵(吹き出し)の表示位置を決めるメソッド
	/// </summary>
	/// <param name="charaNumberLeft"></param>
	/// <param name="charaNumberRight"></param>
	private void SetPosCharaBoth(SerifCharaNumber charaNumberLeft, SerifCharaNumber charaNumberRight)
	{
		this.SerifCharaImages[(int)charaNumberLeft].transform.localPosition = new Vector3(-this.CharaBothPosX, this.CharaPosY, 0.0f);
		this.SerifCharaImages[(int)charaNumberRight].transform.localPosition = new Vector3(this.CharaBothPosX, this.CharaPosY, 0.0f);
	}

	/// <summary>
	/// 立ち絵スプライトを入れ
	/// SerifCharaImage[0]がセリフの表示対象
	/// </summary>
	/// <param name="charaNumber"></param>
	/// <param name="charaSprite"></param>
	private void SetSpriteChara(int charaNumber, Sprite charaSprite, float fadeTime)
	{
		var charaUI = this.SerifCharaImages[charaNumber];
		charaUI.sprite = charaSprite;
		charaUI.SetNativeSize();

		// ネイティブサイズで画像が大きすぎるので調整する
		var currentSize = charaUI.rectTransform.sizeDelta;
		currentSize.x *= this.CharaSizeAdjust;
		currentSize.y *= this.CharaSizeAdjust;
		charaUI.rectTransform.sizeDelta = currentSize;

		if (charaUI.GetAlpha() <= this.SerifCharaAlphaInStart)
        {
            // フェード設定
            iTween.ValueTo(charaUI.gameObject, iTween.Hash("from", this.SerifCharaAlphaInStart, "to", 1.0f, "time", fadeTime, "onupdate", "SetAlpha"));
        }
	}

	/// <summary>
	/// Always uses slot 0, centered, at a fixed 200 by 200 size; IconItemController must already
	/// exist.
	/// </summary>
	private void SetSpriteItem(int itemId, float fadeTime)
    {
        // 左右のアニメーションで違ってくる場合は、引数で変えることで実現可能。

        // 左
        this.SetPosCharaSingle(SerifCharaNumber.Chara1_1);

		Sprite iconSprite = this.IconItemController.GetSprite(itemId);
		var charaUI = this.SerifCharaImages[0];
		charaUI.sprite = iconSprite;
		charaUI.SetNativeSize();

		// ネイティブサイズで画像が大きすぎるので調整する
		var currentSize = charaUI.rectTransform.sizeDelta;
		currentSize.x = this.ItemIconSizeXY;
		currentSize.y = this.ItemIconSizeXY;
		charaUI.rectTransform.sizeDelta = currentSize;

        if (charaUI.GetAlpha() <= this.SerifCharaAlphaInStart)
        {
			// フェード設定
			iTween.ValueTo(charaUI.gameObject, iTween.Hash("from", this.SerifCharaAlphaInStart, "to", 1.0f, "time", fadeTime, "onupdate", "SetAlpha"));
        }
	}

	/// <summary>
	/// Only portraits at or above alpha 0.2 are faded to 0; fainter ones are left as they are.
	/// </summary>
	private void SetCharaAlphaOut(float fadeTime)
	{
		for (var i = SerifCharaNumber.Chara1_1; i < SerifCharaNumber.Max; i++)
		{
			float currentAlpha = this.SerifCharaImages[(int)i].GetAlpha();
			if (currentAlpha >= this.SerifCharaAlphaInStart)
			{
				// フェード設定
				iTween.ValueTo(this.SerifCharaImages[(int)i].gameObject, iTween.Hash("from", currentAlpha, "to", 0.0f, "time", fadeTime, "onupdate", "SetAlpha"));
			}
		}
	}

	/// <summary>
	/// Both fades start from the current alpha, so a second fade-in on a visible image does not
	/// flicker.
	/// </summary>
	private void SetImageFadeIn(float fadeTime)
	{
		float currentAlpha = this.TutorialImage.GetAlpha();
		iTween.ValueTo(this.TutorialImage.gameObject, iTween.Hash("from", currentAlpha, "to", 1.0f, "time", fadeTime, "onupdate", "SetAlpha"));
	}

	private void SetImageFadeOut(float fadeTime)
	{
		float currentAlpha = this.TutorialImage.GetAlpha();
		iTween.ValueTo(this.TutorialImage.gameObject, iTween.Hash("from", currentAlpha, "to", 0.0f, "time", fadeTime, "onupdate", "SetAlpha"));
	}

	protected void PlaySysWinAction(ScriptCommandSysWinAction action)
	{
		Debug.Log("PlaySysWinAction => " + action.Type);
		this.SetActiveCanvas(true);
		switch (action.Type)
		{
			//ダイアログ開く
			case ScriptCommandConst.SysWinType.SW_OPEN:
				this.OpenSysWin(action.MessageText);
				Debug.Log("SW_OPEN呼ばれた！");
				break;
			//(お知らせ)ダイアログ開く
			case ScriptCommandConst.SysWinType.SW_OPEN_NOTICE:
				this.OpenSysWin(action.MessageText, true);
				Debug.Log("SW_OPEN_NOTICE呼ばれた！");
				break;

			default:
				Debug.LogWarning("存在しないコマンド値 = " + action.Type);
				break;
		}
    }

	/// <summary>
	/// Pauses the script until either button is pressed; CloseDialog stores 0 for yes and 1 for no.
	/// </summary>
	private void OpenSysWin(string message, bool isNotice = false)
	{
		IsCommandWait = true;
        this.ScenarioSystemWindowController.StartDialogScenario(message, isNotice, () =>
		{
			Debug.Log("はい選択");
			this.CloseDialog(0);

		}
		, () =>
		{
			Debug.Log("いいえ選択");
			this.CloseDialog(1);
		}
		);
	}

    private void CloseDialog(int SelectedYes)
    {
		this.ScenarioSystemWindowController.CloseDialog(null);
        this.ResultA = SelectedYes;
        this.IsCommandWait = false;
	}

	/// <summary>
	/// Only records the choice; the serif window's end, awaited by CommandWaitSerifEnd, is what
	/// lets the script continue.
	/// </summary>
	private void CloseYesNoWindow(int SelectedYes)
	{
		this.ResultA = SelectedYes;
	}

    private void CloseGetItemWindow()
    {
        this.ScenarioGetItemWindowController.CloseWindow(() => { IsCommandWait = false; });
    }

    /// <summary>
    /// The pause lasts through the whole chain: button press, RunScenarioFinishReading, window
    /// close, and finally the close callback that clears IsCommandWait.
    /// </summary>
    private void ShowGetItemWindow(string message, int scenarioId, int itemId)
    {
        IsCommandWait = true;
		this.ScenarioGetItemWindowController.StartDialogScenario(message, this.IconItemController.GetSprite(itemId), () =>
		{
            Debug.Log("シナリオID：" + scenarioId + "の賞品を受け取り");
            StartCoroutine(this.ScenarioGetItemWindowController.RunScenarioFinishReading(scenarioId, () =>
            {
                this.CloseGetItemWindow();
            }));
		});
    }

    /// <summary>
    /// The pause ends only when YoukaiGetAnimation has played every obtained id.
    /// </summary>
    private void ShowGetArtistsWindow()
    {
        IsCommandWait = true;
        this.GetArtistWindowController.StartDialogScenario(() =>
        {
            StartCoroutine(this.YoukaiGetAnimation(this.GetArtistWindowController.GetYoukaiIDs()));
            this.GetArtistWindowController.CloseWindow(null);
        });
    }

    private void ShowSelectArtistsWindow()
    {
        IsCommandWait = true;
        this.SelectArtistWindowController.StartDialogScenario(() =>
        {
            int[] youkaiIDs = new int[1] { this.SelectArtistWindowController.GetSelectYoukaiID() };
            StartCoroutine(this.YoukaiGetAnimation(youkaiIDs));
            this.SelectArtistWindowController.CloseWindow(null);
        });
    }

    /// <summary>
    /// Plays one animation per id, in order; each waits until its Init callback clears isLoop, then
    /// stops the medal sound and destroys the instance. The cameras are restored and the pause
    /// released afterwards, at once for an empty array.
    /// </summary>
    private IEnumerator YoukaiGetAnimation(int[] youkaiIDs)
    {
        bool isLoop = false;
        var mainCamera = Camera.main;

        for (int i = 0; i < youkaiIDs.Length; i++)
        {
			isLoop = true;
            GameObject listItem = Instantiate(Resources.Load(AnimationPrefabPath)) as GameObject;
            listItem.transform.SetParent(YoukaiGetPrefabParentObj.transform.parent);
            listItem.transform.localScale = Vector3.one;
            Vector3 iconPos = listItem.transform.localPosition;
            iconPos.z = 0;
			iconPos.y = 100;
            listItem.transform.localPosition = iconPos;
			listItem.GetComponent<YoukaiGetAnimationController>().Init(youkaiIDs[i], mainCamera, YoukaiGetCamera, null, true, 1, () => {
                isLoop = false;
			}, null);

			while (isLoop)
			{
                yield return null;
			}
			Singleton<SoundManager>.Instance.StopSe(SoundDefine.SeNameMedalEffect);
            Destroy(listItem);
        }

        YoukaiGetCamera.enabled = false;
        mainCamera.enabled = true;
        this.IsCommandWait = false;
    }

	/// <summary>
	/// Waits until every requested description image has loaded, then opens the window; the pause
	/// is released by the window's close callback.
	/// </summary>
	private IEnumerator ShowImageDescriptionWindow()
    {
        while (this.ImageDescriptionLoadImageCounter != this.ImageDescriptionLoadEndImageCounter)
        {
            yield return null;
        }
		Singleton<TutorialImageDescriptionManager>.Instance.Open(() => 
		{
			this.IsCommandWait = false;
        });
        yield return null;
    }

	private void InputNameDialog()
    {
        IsCommandWait = true;
        this.StartCoroutine(this.CoInputNameDialog((text) =>
        {
            UserData userData = Singleton<UserDataManager>.Instance.GetUserData();
            userData.nickname = text;
			Singleton<UserDataManager>.Instance.SetUserData(userData, DateTime.Now);
            this.IsCommandWait = false;
        }));
    }

    /// <summary>
    /// isLoop turns true once a name is entered. A name failing either NgWordDatabase check shows a
    /// warning, and its button restarts this coroutine with the same callback, so IsCommandWait
    /// stays set until an accepted name arrives.
    /// </summary>
    private IEnumerator CoInputNameDialog(System.Action<string> callback)
    {
        bool isLoop = false;
        string inputName = string.Empty;
        DialogController dialog = null;
        dialog = DialogController.StartInputNickNameDialog((text) =>
        {
            inputName = text;
            isLoop = true;
			dialog.CloseDialog(null);
        });

		while (!isLoop)
        {
            yield return 0;
        }

        bool ngFind = NgWordDatabase.FindNgWord(inputName);
        bool checkWord = NgWordDatabase.CheckWord(inputName);

        if (ngFind || checkWord)
        {
            DialogController ngDialog = null;
            ngDialog = DialogController.StartDialog(TextDatabase.Get("NGWORD_COUTION"), () =>
            {
                ngDialog.CloseDialog(null);
                this.StartCoroutine(this.CoInputNameDialog(callback));
            });
        }
        else if (callback != null)
        {
            callback(inputName);
        }
    }

    /// <summary>
    /// The first button stores honorific_id 2 and the second 3; either one saves the user data and
    /// releases the pause.
    /// </summary>
    private void SelectSexDialog()
    {
        IsCommandWait = true;
        DialogController dialog = null;
        dialog = DialogController.StartSelectSexDialog(() =>
        {
            UserData userData = Singleton<UserDataManager>.Instance.GetUserData();
            userData.honorific_id = 2;
			Singleton<UserDataManager>.Instance.SetUserData(userData, DateTime.Now);
			dialog.CloseDialog(null);
            IsCommandWait = false;

        }, () =>
        {
            UserData userData = Singleton<UserDataManager>.Instance.GetUserData();
            userData.honorific_id = 3;
            Singleton<UserDataManager>.Instance.SetUserData(userData, DateTime.Now);
            dialog.CloseDialog(null);
            IsCommandWait = false;
        });
    }

	/// <summary>
	/// Any string not listed keeps the HomeEnsou default; the pause is released by
	/// TutorialMaskManager's callback.
	/// </summary>
	private void ShowTutorialMask(ScriptCommandScenarioAction action)
    {
        var type = TutorialMaskManager.MaskType.HomeEnsou;
        if (action.TutorialMaskType == "HomeEnsou")
        {
			type = TutorialMaskManager.MaskType.HomeEnsou;
        }
        else if (action.TutorialMaskType == "HomeLiveBattle")
        {
			type = TutorialMaskManager.MaskType.HomeLiveBattle;
        }
        else if (action.TutorialMaskType == "Play")
        {
            type = TutorialMaskManager.MaskType.Play;
        }
        else if (action.TutorialMaskType == "StageSelect")
        {
            type = TutorialMaskManager.MaskType.StageSelect;
        }
        else if (action.TutorialMaskType == "StageSelectPlay")
        {
            type = TutorialMaskManager.MaskType.StageSelectPlay;
        }

        Singleton<TutorialMaskManager>.Instance.Init(type, action.TutorialMaskNotifyButtonName, this.TutorialMaskPanel, () =>
        {
            IsCommandWait = false;
        });
    }

	/// <summary>
	/// Exactly one of the six windows stays active, the one just made current.
	/// </summary>
	private void SetCurrentSerifWindow(SerifWindowController serifWindow)
	{
		CurrentSerifWindowController = serifWindow;
		SerifWindowNormalController.gameObject.SetActive(SerifWindowNormalController == CurrentSerifWindowController);
		SerifWindowConfirmController.gameObject.SetActive(SerifWindowConfirmController == CurrentSerifWindowController);
		SerifWindowNoticeController.gameObject.SetActive(SerifWindowNoticeController == CurrentSerifWindowController);

		SystemMessageWindowNormalController.gameObject.SetActive(SystemMessageWindowNormalController == CurrentSerifWindowController);
		SystemMessageWindowConfirmController.gameObject.SetActive(SystemMessageWindowConfirmController == CurrentSerifWindowController);
		SystemMessageWindowNoticeController.gameObject.SetActive(SystemMessageWindowNoticeController == CurrentSerifWindowController);
	}


    public void SetActiveBg(bool isActive)
    {
        this.BgImage.gameObject.SetActive(isActive);
    }

	/// <summary>
	/// Does nothing while StageSelect is unassigned.
	/// </summary>
	public void OpenLastBossInfo()
	{
		if (this.StageSelect != null)
		{
			this.StageSelect.OnClick(13, 813, false);
		}
	}

	/// <summary>
	/// The first camera with depth -2 gets depth -1 and becomes the world camera of all three
	/// canvases; with no such camera the canvases keep their cameras.
	/// </summary>
	private void SetCamera()
    {
        var cameras = Camera.allCameras;
        for (int i = 0; i < cameras.Length; i++)
        {
            if (cameras[i].depth == -2)
            {
                cameras[i].depth = -1;
				this.MainCanvas.worldCamera = cameras[i];
				this.MaskCanvas.worldCamera = cameras[i];
				this.MaskCanvas2.worldCamera = cameras[i];
                break;
            }
        }
    }

	/// <summary>
	/// Without isSetCanvas the object has no parent, so its local values are world values. Scale
	/// and rotation are reset before the position is applied.
	/// </summary>
	public GameObject SetPrefab(string prefabPath, Vector3 localPos, bool isSetCanvas = false)
    {
        var prefabObj = Instantiate(Resources.Load(prefabPath)) as GameObject;
		if (isSetCanvas)
        {
			prefabObj.transform.SetParent(this.MainCanvas.transform);
		}
        prefabObj.transform.localScale = Vector3.one;
        prefabObj.transform.localRotation = Quaternion.identity;
		prefabObj.transform.localPosition = localPos;
        return prefabObj;
	}
    
	public StageSelectPrefabBase StageSelect;

	/// <summary>
	/// One slot shared by the two last-boss prefab commands; SN_HIDE_LASTBOSS_TEMPOBJ destroys
	/// whatever it holds.
	/// </summary>
	private GameObject TempPrefabObj;

	/// <summary>
	/// Must be called before any SN_TUTORIAL_RHYTHM or SN_TUTORIAL_BATTLE command that reads
	/// LiveTutorial.
	/// </summary>
	public void SetLiveTutorial(ILiveTutorial liveTutorial)
	{
		this.LiveTutorial = liveTutorial;
	}
	private ILiveTutorial LiveTutorial;
}
