/*
 * Drives the home screen and its debug menu. Awake starts Init, which waits for the atlas
 * categories and any asset-bundle update, starts the purchase and owned-character download
 * coroutines, prepares the youkai display, runs whichever tutorial script applies, applies the
 * saved sound settings and only then sets IsReadyScene. Button handlers share the IsChangeScene,
 * IsSceneStagegSelect and IsSceneRhythm flags: IsTapBan reads them to block further input once a
 * transition starts, and RestartScene clears them. Debug handlers send server messages, copy the
 * reply into UserDataManager and save. Stage release runs RunBeginLive and RunSaveLive in turn for
 * each stage, using IsBeginLive, PrevStageID and TransactionID to hand state between them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

public class HomeController : UseSceneBase {
	[SerializeField]
	private HomeYoukaiController YoukaiController;

	[SerializeField]
	private GameObject HomeRootObject;

	[SerializeField]
	private Text TextAutoPerfect;

	[SerializeField]
	private Text TextIsStartAttackMode;

	[SerializeField]
	private GameObject RhythmButtonObject;

	[SerializeField]
	private GameObject QuestButtonObject;

	[SerializeField]
	private GameObject[] DebugButtons;

	// ボス戦モードか判定
	[SerializeField]
	private Text TextIsGuestBoss;

	[SerializeField]
	private Camera AnimationCamera;

	/// <summary>
	/// Set by any handler that starts leaving the screen. Together with the two flags below and a
	/// multi-touch check, it makes IsTapBan reject later taps until RestartScene clears it.
	/// </summary>
	internal bool IsChangeScene = false;
	private bool IsSceneStagegSelect = false;
	private bool IsSceneRhythm = false;

	internal static readonly string PurchaseConsentDialogPrefabPath = "Prefabs/Shop/PurchaseConsentDialog";
	private readonly float NextSceneWaitTime;
	private readonly float GuiterSoundWaitTime;

	// シーン遷移中、一定時間、ユーザーに操作されると行儀が悪いため操作を制限する
	private float WaitTime = 0.0f;

	private bool IsFirstSePlayed = false;

	// アピール技を自動発動するかどうか
	[SerializeField]
	private Text TextAutoAppealWaza;

	// デバッグ用のステージ解放について
	[SerializeField]
	private GameObject DebugStagePanel;

	[SerializeField]
	private Text TextAreaName;

	[SerializeField]
	private Text TextStageName;

	private int DebugAreaNumber = 1;
	private int DebugStageNumber = 101;

	// デバッグ用のレベル設定について
	[SerializeField]
	private GameObject DebugLevelPanel;

	[SerializeField]
	private Text TextLevelDigit2;

	[SerializeField]
	private Text TextLevelDigit1;

	private int DebugLevelDigit2 = 1;
	private int DebugLevelDigit1 = 1;

	// デバッグ用妖怪メダル
	[SerializeField]
	private GameObject DebugYokaiMedalSelectionPanel;

	[SerializeField]
	private Text TextYokaiName;

	[SerializeField]
	private GameObject DebugMusicResultSelectionPanel;

	[SerializeField]
	private List<InputField> ClearTimes;

	[SerializeField]
	private Text MusicName;

	private int DebugMedalListIndex;
	private int DebugSelectedMedalID;
	private Dictionary<int, MasterData.Medal> YokaiMedals;

	// デバッグ用クリア回数

	private List<List<MasterData.MusicScore>> ScoreListForEachMusic;
	/// <summary>
	/// Static, so the music chosen in the clear-count panel is kept when the Home scene is loaded
	/// again. It is an index into ScoreListForEachMusic, which is rebuilt on each open.
	/// </summary>
	private static int DebugMusicListIndex = 0;

	// チュートリアル用ライブ開始
	private bool IsBeginLive;
	/// <summary>
	/// Passes the begin-live reply's transaction id on to RunSaveLive. It is reset to empty before
	/// each stage is run.
	/// </summary>
	private string TransactionID = string.Empty;
	/// <summary>
	/// The stage currently being pushed through begin/save live. RunMessageDebugReleaseStages also
	/// compares it with the target stage to decide when to stop.
	/// </summary>
	private int PrevStageID;

	// シーンを消すためのマスク用盤面
	[SerializeField]
	private GameObject Mask;

    //ステータス画面
    [SerializeField]
	private HomeStatusController StatusController;

	/// <summary>
	/// DLの確認用
	/// </summary>
	bool IsDownLoadPurchasedCharaAllSuccess = false;
	static System.Action amc;

	/// <summary>
	/// Nine flags, one for each debug button in the order given by the trailing labels.
	/// </summary>
	private readonly bool[] IsDebugButtonActives = {
		true,// AutoPerfect
		true,// IsStartAttackMode
		true,// Gift T-shirt
		false,// Gift Artist Youkai
		false,// Gift Task
		false,// RhythmStageSungSong
		true,// debug1
		true,// debug2
		true,// debug3
	};

	// 妖怪アニメーションのプレファブファイルパス
	private readonly string AnimationPrefabPath = "Prefabs/Mission/Canvas_GetItem";

	/// <summary>
	/// Init yields across frames, so it has to run as a coroutine and cannot be called directly.
	/// </summary>
	private void Awake() {
		StartCoroutine(Init());
	}

	public override IEnumerator RestartScene()
	{
		// Clearing these flags lets IsTapBan accept input again when the scene is shown once more.
		// Otherwise the flags set by the handler that left the scene would keep every button
		// blocked.
		IsChangeScene = false;
		IsSceneStagegSelect = false;
		IsSceneRhythm = false;
        IsFirstSePlayed = false;
        // BGM is started again because OnClickLive stops it before leaving.
        CreateSoundSourceBgmName(SoundDefine.BgmNameMainTheme);

		// モード表示を更新する
		SetTextAutoPerfect();
		// The labels are redrawn from GameManager values, which outlive the scene, so the toggles
		// shown match the current settings.
		SetTextIsStartAttackMode();
		SetActiveDebugButtons();
		SetDebugTextModeIsGuestBoss();
		SetDebugTextAutoAppealWaza();

		yield break;
	}

	private IEnumerator Init() {
		Singleton<GameManager>.Instance.SetMusicMode(GameManager.MusicMode.Other);

		// Both atlas categories are requested before the wait, so they load together rather than
		// one after the other.
		Singleton<AtlasDataManager>.Instance.Init(AtlasDataManager.Category.ItemIcon);
		Singleton<AtlasDataManager>.Instance.Init(AtlasDataManager.Category.TextNumber);
		// Polls once per frame and continues only after both categories report that init has
		// finished.
		while (!Singleton<AtlasDataManager>.Instance.IsInitEnd(AtlasDataManager.Category.ItemIcon) ||
		       !Singleton<AtlasDataManager>.Instance.IsInitEnd(AtlasDataManager.Category.TextNumber)) {
			yield return 0;
		}

		// 購入した課金楽曲がなくないかチェック
		StartCoroutine(CoCheckPendingProducts());

		//購入した楽曲がなくないかチェック
		while (Singleton<GameManager>.Instance.IsUpdateAssetBundleDownLoad) {
			// Does not continue until GameManager has finished any asset-bundle update already in
			// progress. The character download started next uses the same flag to tell when it has
			// finished.
			yield return null;
		}

		StartCoroutine(StartDownLoadSaveDataPurchasedChara());
		while (IsDownLoadSaveDataPurchasedChara) {
			yield return null;
		}

		// The tutorial, reward and status steps below run only after the youkai models are placed,
		// because the reward animation hides YoukaiController.
		YoukaiController.Init();
		while (!YoukaiController.IsSetCharaEnd) {
			yield return 0;
		}

		// 妖怪アニメーションチュートリアル
		var currentTutorialData = Singleton<UserDataManager>.Instance.GetUserTutorial ();
		// Once the SelectLiveBattle tutorial step is recorded, every later Init goes straight to
		// the reward check. YoukaiGetAnimation is passed as its callback and plays the gain
		// animation.
		if (currentTutorialData.IsExecuteds [(int)TutorialID.SelectLiveBattle]) {
			Singleton<GameManager>.Instance.MELMEZOCheckRewardStatus (YoukaiGetAnimation);
		}

		// Scripts are tried in priority order and stop at the first one that starts: the Home
		// scene script, then the after-win script (only if the first play is cleared), then the
		// PlayLiveBattle completion script. The last one runs the reward check in its callback.
		bool isPlayed = Singleton<ScriptManager>.Instance.CheckScriptStart (GameSceneName.Home, false, null, null);
		if (!isPlayed) {
			if (Singleton<ScriptManager>.Instance.CheckFirstPlayCleared ()) {
				isPlayed = Singleton<ScriptManager>.Instance.CheckScriptStart (ScriptManager.ScriptTimingID.RythmAfterWin, null);
			}
			if (!isPlayed) {
				isPlayed = Singleton<ScriptManager>.Instance.CheckScriptStart (ScriptManager.ScriptTimingID.TutorialComplete, 
				                                                               TutorialID.PlayLiveBattle, 
				                                                               ()=> {
					Singleton<GameManager>.Instance.MELMEZOCheckRewardStatus (YoukaiGetAnimation);
				});
				// Marking SelectLiveBattle here makes the next Init take the direct reward-check
				// branch above instead of replaying this script.
				if (isPlayed) {
					var tutorial = Singleton<UserDataManager>.Instance.GetUserTutorial ();
					tutorial.SetIsExecuted (TutorialID.SelectLiveBattle, true);
				}
			}
		}

		// Runs on every Init, so a new random DLC song is chosen each time the home screen loads.
		UpdateLiveBattleDlcMusicId ();

		StatusController.Init();

		// Saved volumes are on a 0-100 scale and SoundManager takes a fraction. For example, a
		// saved 80 becomes 0.8.
		Singleton<SoundManager>.Instance.SetBgmVolume (Singleton<UserDataManager>.Instance.GetBgmVolume () / 100f);
		Singleton<SoundManager>.Instance.SetSeVolume (Singleton<UserDataManager>.Instance.GetSeVolume () / 100f);
		Singleton<SoundManager>.Instance.SetTapSeVolume (Singleton<UserDataManager>.Instance.GetTapSeVolume () / 100f);

		// Evaluated left to right: AdjustTimeLimit is divided by TimingMax and then multiplied by
		// the user's timing point. Each step of the point therefore adds one TimingMax-th of the
		// limit.
		Singleton<SoundManager>.Instance.SetAdjustTimeConfig(Singleton<GameManager>.Instance.AdjustTimeLimit / Singleton<GameManager>.Instance.TimingMax * Singleton<UserDataManager>.Instance.GetTimingPoint ());

		// Set last, so the base class sees the scene as ready only after every wait and setting
		// above has completed.
		IsReadyScene = true;
    }

	private bool IsActiveApplicationQuitDialog;

	private void Update () {

		// シーン遷移中処理は無効
		if ( Singleton<GameSceneManager>.Instance.IsChangingScene ) {
			return;
		}

		// 端末のバックキー押下判定
		// ただし、ローディング中、リように表示時、シーン変更中はこの限りではないため判定しない
		if (cTouchUtil.IsBackKeyDown () && !Singleton<GameSceneManager>.Instance.IsChangingScene && !IsTapBan () &&
			Singleton<ScriptManager>.Instance.IsFinished () && !Singleton<GameManager>.Instance.IsShowGameClaerDialog) {
			// The header menu, the quit dialog itself and the reward dialogs each block the quit
			// prompt. Setting IsActiveApplicationQuitDialog below makes IsDialogOpen true, so
			// repeated back presses cannot stack prompts.
			if ( !IsTapBan() && !Singleton<HeaderManager>.Instance.IsAliveMenu() && !IsDialogOpen() && !Singleton<GameManager>.Instance.IsLevel5IDRewardDialog()) {
				PlaySe(SoundDefine.SeNumber.Cancel);
                IsActiveApplicationQuitDialog = true;
				// Declared before StartDialog so the button lambdas can capture it. The lambdas
				// run only on a later button press, after the variable has been assigned.
				DialogController dialog = null;
				dialog = DialogController.StartDialog("ゲームを終了します。\nよろしいですか？",
					() => {
						dialog.CloseDialog(null);
						Application.Quit();
					}, () => {
                        // Cancel clears the flag so that the back key can open the prompt again.
                        dialog.CloseDialog(null);
                        IsActiveApplicationQuitDialog = false;
                    });
			}
		}
	}

	/// <summary>
	/// 購入した課金アイテムの保留中の項目をチェック
	/// </summary>
	private IEnumerator CoCheckPendingProducts()
	{
		// Passes false to GameManager's purchased BGM and character check and waits for it to
		// finish.
		yield return StartCoroutine( Singleton<GameManager>.Instance.CoCheckPurchasedBgmAndChara( false ) );
	}

	/// <summary>
	/// DLしてくるかどうか
	/// </summary>
	private IEnumerator StartDownLoadPurchasedCharaAll()
	{
		//フラグリセット
		IsDownLoadPurchasedCharaAllSuccess = false;
		List<MasterData.RealMoneyShop> realMoneyShopList = RealMoneyShopDatabase.GetAllRealMoneyShopDataList();
		List<int> charaIdList = new List<int>();
		foreach (var item in realMoneyShopList)
		{
			// Only Android-platform shop entries in the youkai category count. ItemId1 of each one
			// is treated as the character id to download.
			if (item.PlatformId() == (int)ClientType.Android)
			{
				if (item.Category() == (int)RealMoneyShopCategory.Youkai)
				{
					charaIdList.Add(item.ItemId1());
				}
			}
		}

		yield return StartCoroutine(Singleton<GameManager>.Instance.DownloadArtistYoukaiModels(charaIdList));
		while (Singleton<GameManager>.Instance.IsUpdateAssetBundleDownLoad)
		{
			yield return null;
		}

		// Success means every requested id is reported present after the download. Any shortfall
		// shows a dialog and leaves the success flag false.
		List<int> CharaIdExistList = Singleton<GameManager>.Instance.GetExistDownloadArtistYoukaiModels(charaIdList);
		if (charaIdList.Count != CharaIdExistList.Count)
		{
			var isLoop = true;
			DialogController dialog = null;
			dialog = DialogController.StartDialog("通信に失敗しました", () => {
				dialog.CloseDialog(null);
				isLoop = false;
			});

			// Keeps the coroutine, and so its caller, suspended until the user closes the failure
			// dialog.
			while (isLoop)
			{
				yield return null;
			}
		}
		else
		{
			IsDownLoadPurchasedCharaAllSuccess = true;
		}
	}

	private bool IsDownLoadSaveDataPurchasedChara = false;
	/// <summary>
	/// セーブデータの課金キャラだけDLしてくる
	/// </summary>
	private IEnumerator StartDownLoadSaveDataPurchasedChara()
	{
		IsDownLoadSaveDataPurchasedChara = false;

		//実際の課金キャラが何かわからないので所持しているキャラの中から実際に課金キャラが所持しているかを探す
		//まずは実際の課金キャラを取得
		List<MasterData.RealMoneyShop> realMoneyShopList = RealMoneyShopDatabase.GetAllRealMoneyShopDataList();
		List<int> realMoneyCharaIdList = new List<int>();
		foreach (var item in realMoneyShopList)
		{
			if (item.PlatformId() == (int)ClientType.Android)
			{
				if (item.Category() == (int)RealMoneyShopCategory.Youkai)
				{
					realMoneyCharaIdList.Add(item.ItemId1());
				}
			}
		}

		List<UserYoukai> userYoukaiList = Singleton<UserDataManager>.Instance.GetUserYoukaiList();
		List<int> charaIdList = new List<int>();
		// Keeps only the owned youkai whose ids appear in the shop list, in the order of the
		// user's list. If that list is empty, the download is started with an empty list.
		for (int ii = 0; ii < userYoukaiList.Count; ++ii)
		{
			int youkaiID = userYoukaiList[ii].youkai_id;
			if (realMoneyCharaIdList.Contains(youkaiID))
			{
				charaIdList.Add(youkaiID);
			}
		}

		yield return StartCoroutine(Singleton<GameManager>.Instance.DownloadArtistYoukaiModels(charaIdList));
		while (Singleton<GameManager>.Instance.IsUpdateAssetBundleDownLoad)
		{
			yield return null;
		}

		// Set only after the download and the asset-bundle wait have both completed.
		IsDownLoadSaveDataPurchasedChara = true;
	}

	// わちゃわちゃしてる時に新たなタップ入力出来ないようにするか
	private bool IsTapBan()
	{
		// More than one finger on screen counts as a ban, so simultaneous taps cannot start two
		// actions.
		bool isMultiTap = Input.touchCount > 1;
		if ( IsChangeScene || IsSceneStagegSelect || IsSceneRhythm || isMultiTap ) {
			return true;
		}
		return false;
	}

	// 全てのアクションの開始に使用される
	private void StartAction() {
		// Shared start of the stage-select and rhythm actions. It sets IsChangeScene, so IsTapBan
		// blocks everything else from this point on.
		PlaySe(SoundDefine.SeNumber.Ok);
		WaitTime = 0.0f;
		IsChangeScene = true;
	}

	// メニュー押下
	public void OnClickMenu() {

		if ( IsTapBan() ) {
			return;
		}

		// ゲームシーン遷移中の場合は処理しない
		if ( !Singleton<GameSceneManager>.Instance.IsLoading() ) {
			IsChangeScene = true;
			// Changing to Home from Home reloads the home screen.
			Singleton<GameSceneManager>.Instance.ChangeScene(GameSceneName.Home, null);
		}
	}

	// ステージ選択押下
	public void OnClickStageSelect() {
		if ( IsTapBan() ) {
			return;
		}
		StartAction();
		IsSceneStagegSelect = true;
		// The mask covers the screen while CoWaitActicon performs the transition that
		// IsSceneStagegSelect selects.
		Mask.gameObject.SetActive(true);
		StartCoroutine(CoWaitActicon());
	}

	// リズム演奏押下
	public void OnClickRhythm() {
		if ( IsTapBan() ) {
			return;
		}
		StartAction();
		IsSceneRhythm = true;
		// The rhythm transition itself is done by CoWaitActicon, which checks IsSceneRhythm.
		Mask.gameObject.SetActive(true);
		StartCoroutine(CoWaitActicon());
	}

    // リアルマネーショップ押下
    public void OnClickRealMoneyShop()
    {
        if (IsTapBan())
        {
            return;
        }
        // Set before the consent dialog opens, which blocks every other home button while it is
        // shown.
        IsChangeScene = true;

        GameObject dialog = (GameObject)Resources.Load(PurchaseConsentDialogPrefabPath);
        GameObject obj = GameObject.Instantiate(dialog);
        PurchaseConsentDialogController dialogController = obj.GetComponent<PurchaseConsentDialogController>();
        //ダイアログ開く
        dialogController.StartCoroutine(dialogController.Dialog.Open(false, null));
        // Init shows the consent text. Its callback moves to the Shop scene only when the user
        // agrees.
        dialogController.Init(TextDatabase.Get("PURCHASE_DIALOG_CONCENT"), () => {
            ShopDelivery data = new ShopDelivery();
            data.DeliveryType = ShopDelivery.Type.DLC;//ShopControllerでBGMのタブを表示させるため
            data.PrevSceneNameForMenu = Singleton<GameSceneManager>.Instance.CurrentSceneName;
            // Records the current scene as the previous scene, so the shop can refer back to it.
            data.IsMenuSceneChange = false;

            Singleton<GameSceneManager>.Instance.ChangeScene(GameSceneName.Shop, data);
        });
    }

	// テストメニュー押下
	public void OnClickTestMenu() {
		if ( IsTapBan() ) {
			return;
		}

		// ゲームシーン遷移中の場合は処理しない
		if ( !Singleton<GameSceneManager>.Instance.IsLoading() ) {
			IsChangeScene = true;
			Singleton<GameSceneManager>.Instance.ChangeScene(GameSceneName.TestMenu, null);
		}
	}

	public void OnClickModelViewerApk() {
		if ( IsTapBan() ) {
			return;
		}

		// ゲームシーン遷移中の場合は処理しない
		if ( !Singleton<GameSceneManager>.Instance.IsLoading() ) {
			IsChangeScene = true;
			Singleton<GameSceneManager>.Instance.ChangeScene(GameSceneName.ModelViewerApk, null);
		}
	}

	public void OnClickMusicImpactViewer() {
		if (IsTapBan()) {
			return;
		}

		// ゲームシーン遷移中の場合は処理しない
		if (!Singleton<GameSceneManager>.Instance.IsLoading()) {
			IsChangeScene = true;
			Singleton<GameSceneManager>.Instance.ChangeScene(GameSceneName.MusicImpactViewer, null);
		}
	}

	public void OnClickScenarioScriptViewer() {
		if ( IsTapBan() ) {
			return;
		}

		// ゲームシーン遷移中の場合は処理しない
		if ( !Singleton<GameSceneManager>.Instance.IsLoading() ) {
			IsChangeScene = true;
			Singleton<GameSceneManager>.Instance.ChangeScene(GameSceneName.ScriptViewer, null);
		}
	}

	// 自動フルコンボ / 手動開放押下
	public void OnClickAutoPerfect(int code) {
		// Flips the global auto-perfect setting, which lives in GameManager and so persists across
		// scenes. The label is then redrawn to match.
		if ( Singleton<GameManager>.Instance.AutoPerfect ) {
			Singleton<GameManager>.Instance.AutoPerfect = false;
		} else {
			Singleton<GameManager>.Instance.AutoPerfect = true;
		}
		SetTextAutoPerfect();
	}

	// 自動フルコンボ表テキストを更新
	private void SetTextAutoPerfect() {
		if (Singleton<GameManager>.Instance.AutoPerfect ) {
			TextAutoPerfect.text = "自動フルコンボ ON";
		} else {
			TextAutoPerfect.text = "自動フルコンボ OFF";
		}
	}

	// アタックモードから開始
	public void OnClickIsStartAttackMode(int code) {
		// Flips whether play starts in attack mode. The setting lives in GameManager, as with
		// auto-perfect.
		if (Singleton<GameManager>.Instance.IsStartAttackMode) {
			Singleton<GameManager>.Instance.IsStartAttackMode = false;
		} else {
			Singleton<GameManager>.Instance.IsStartAttackMode = true;
		}
		SetTextIsStartAttackMode();
	}

	// アタックモードから開始テキストを更新
	private void SetTextIsStartAttackMode() {
		if (Singleton<GameManager>.Instance.IsStartAttackMode) {
			TextIsStartAttackMode.text = "アタックモードから開始 ON";
		} else {
			TextIsStartAttackMode.text = "アタックモードから開始 OFF";
		}
	}

	// シーンをそのものをふっとばす
	public void OnClickLive(int modeNumber) {
		if ( IsTapBan() ) {
			return;
		}

		IsChangeScene = true;

		// One number encodes two choices. The remainder by 3 selects the difficulty and values of
		// 3 or more select attack mode. For example, 4 gives difficulty value 1 in attack mode,
		// and 2 gives difficulty value 2 without attack mode.
		int divide = 3;
		// Fixed BGM 2, with the default stage and boss ids, and the current boss-mode setting.
		UpdateChangeSceneInGame((Difficulty)(modeNumber % divide), modeNumber >= divide, Singleton<GameManager>.Instance.IsGuestBoss, 2);

		// Homeのビートを止める
		StopBgm();
	}

	// オフライン(InGame)＆オンライン(AttackMode)
	internal static void UpdateChangeSceneInGame(Difficulty difficulty, bool isAttackMode, bool isGuestBoss, int bgmCode, int stageID = 3, int bossID = 6) {
		// ゲーム中の設定を初期化する
		Singleton<GameManager>.Instance.ResetIngameSetting();

		// ゲーム画面へ遷移
		LiveDelivery setData = new LiveDelivery();
		// オフライン＆オンライン(AttackMode)共通処理
		// BGMを設定する
		setData.BgmNumber = bgmCode;
		// ボス戦モードかどうかを設定する
		setData.isGuestBoss = isGuestBoss;
		// The attack-mode flag also chooses the target scene at the end of the method: LiveBattle
		// when set, LiveRhythm otherwise.
		setData.IsAttackMode = isAttackMode;
		setData.difficulty = (int)difficulty;
		// ステージIDを設定
		setData.StageID = stageID - MusicGameBase.DebugStageIDAddValue + 1;
		// ステージに持ち込んでる情報を設定する
		int[] youkaiIds = Singleton<UserDataManager>.Instance.GetUserUnitList()[0].user_youkai_ids;
		setData.UserYoukaiIds = youkaiIds;

		UserYoukai user1 = Singleton<UserDataManager>.Instance.GetUserYoukai(youkaiIds[0]);
		UserYoukai user2 = Singleton<UserDataManager>.Instance.GetUserYoukai(youkaiIds[1]);
		UserYoukai user3 = Singleton<UserDataManager>.Instance.GetUserYoukai(youkaiIds[2]);
		UserYoukai user4 = Singleton<UserDataManager>.Instance.GetUserYoukai(youkaiIds[3]);
		UserYoukai user5 = Singleton<UserDataManager>.Instance.GetUserYoukai(youkaiIds[4]);
		UserYoukai[] userYoukais = {
			user1, user2, user3, user4, user5
		};
		setData.UserYoukais = userYoukais;

		// 盛り上がり確認
		if (isGuestBoss) {
			// In boss mode the boss id fills the first audience slot and the other two are 0.
			// Otherwise three fixed audience youkai are used. Each choice has its matching dummy
			// level table.
			setData.AudienceYoukaiIds = new int[] { bossID, 0, 0 };
			setData.AudienceYoukaiLevels = AttackModeDefine.AudienceYoukaiLevelBossDummy;
		}
		else {
			setData.AudienceYoukaiIds = new int[] { 27,42,17 };
			setData.AudienceYoukaiLevels = AttackModeDefine.AudienceYoukaiLevelDummy;
		}
		// アピール技発動テーブルを作成する
		setData.YoukaiAppealActivations = null;
		// Appeal activations are filled only in rhythm mode, from the first three members.
		// Otherwise they stay null.
		if (Singleton<GameManager>.Instance.IsRhythmMode ()) {
			setData.YoukaiAppealActivations = new []{youkaiIds[0], youkaiIds[1], youkaiIds[2]};
		}
		GameSceneName sceneName = setData.IsAttackMode ? GameSceneName.LiveBattle : GameSceneName.LiveRhythm;
		Singleton<GameSceneManager>.Instance.ChangeScene(sceneName, setData);
	}

	// BGM再生と同時にSEを再生
	private void PlayInstrumentSound(int instrumentModelId)
	{
		MasterData.InstrumentModel instrumentModelMaster = Database<MasterData.InstrumentModel>.Get (instrumentModelId);
		// The first SE file is used until IsFirstSePlayed is set and the second file afterwards.
		// This method does not set the flag.
		if (!IsFirstSePlayed) {
			PlaySe(instrumentModelMaster.SeFileName1());
		} else {
			PlaySe(instrumentModelMaster.SeFileName2());
		}
	}

	/// <summary>
	/// 妖怪入手アニメーション再生
	/// </summary>
	/// <param name="itemId">アニメーションを再生する妖怪のID</param>
	/// <param name="afterCloseCallback">アニメーション再生後に呼ばれる</param>
	/// <param name="isSkip">処理全体を飛ばすかどうか</param>
	private void YoukaiGetAnimation(int itemId, System.Action afterCloseCallback, bool isSkip) {

		// 妖怪アニメーション再生をスキップする場合は次に実行する処理を呼んで終了
		if (isSkip && afterCloseCallback != null) {
			// Skipping needs a callback. If isSkip is true but the callback is null, the animation
			// still plays.
			afterCloseCallback();
			return;
		}

		// アイテムから入手した妖怪のIDを取得
		int youkaiId = Database<MasterData.Item>.Get(itemId).YoukaiId();

		// The buttons, header, youkai display and root UI are all hidden so the full-screen
		// animation is not covered. The finish callback restores them.
		RhythmButtonObject.SetActive(false);
		QuestButtonObject.SetActive(false);
		Singleton<HeaderManager>.Instance.SetIsActiveHeader(false);

		// 妖怪アニメーションのプレファブファイルパス
		string prefabPath = AnimationPrefabPath;

		// ホーム画面のUIを非表示にして妖怪アニメーションを再生
		YoukaiController.gameObject.SetActive(false);
		HomeRootObject.SetActive(false);

		var obj = Instantiate (Resources.Load (prefabPath)) as GameObject;	// 妖怪アニメーションのプレファブをインスタンス化
		// Resets scale and the z position after instantiation so the animation sits on the canvas
		// plane at normal size.
		obj.transform.localScale = Vector3.one;
		Vector3 localPos = obj.transform.localPosition;
		localPos.z = 0;
		obj.transform.localPosition = localPos;

		// アニメーション再生
		obj.GetComponent<YoukaiGetAnimationController>().Init(youkaiId, Camera.main, AnimationCamera, null, false, 1, () => {
			// 再生終了すると以下が呼ばれる

			YoukaiController.gameObject.SetActive(true);
			HomeRootObject.SetActive(true);
			if (afterCloseCallback != null) {
				afterCloseCallback();
			}
			RhythmButtonObject.SetActive(true);
			QuestButtonObject.SetActive(true);
			Singleton<HeaderManager>.Instance.SetIsActiveHeader(true);
		});
	}

	// 所持しているDLC楽曲からランダムに1曲選ぶ
	private void UpdateLiveBattleDlcMusicId() {
		var scoreList = Singleton<UserDataManager>.Instance.GetUserMusicScoreList();
		var dlcMusicIdList = new List<int>();
		for (int i = 0; i < scoreList.Count; i++) {
			// Each owned score is mapped to its music, and only music in master category 3 or 4
			// counts.
			MasterData.MusicScore score = Database<MasterData.MusicScore>.Get(scoreList[i].music_score_id);
			int category = Database<MasterData.Music>.Get(score.MusicId()).Category();
			if (category == 4 || category == 3) {
				// Each music id is stored once, so a song with several owned scores is no more
				// likely to be picked.
				if (!dlcMusicIdList.Contains(score.MusicId())) {
					dlcMusicIdList.Add(score.MusicId());
				}
			}
		}

		if (dlcMusicIdList.Count < 1) {
			// -1 marks that the user owns no such music.
			Singleton<GameManager>.Instance.RandomDlcMusicId = -1;
		} else {
			// Unity's integer Random.Range excludes the upper bound, so the index is always from 0
			// to Count - 1.
			int index = Random.Range(0, dlcMusicIdList.Count);
			Singleton<GameManager>.Instance.RandomDlcMusicId = dlcMusicIdList[index];
		}
	}

	/// <summary>
	/// チュートリアルLiveRhythmに遷移する時に使う
	/// </summary>
	public void OnClickTutorialLiveRhythm() {

		if (IsTapBan()) {
			return;
		}

		// 選曲情報初期化
		var delivery = new LiveDelivery();
		// メンバーリスト初期化
		var utList = Singleton<UserDataManager>.Instance.GetUserUnitList();
		// The rhythm tutorial always uses the first unit, while the battle tutorial uses the
		// current unit.
		var ut = utList[0];
		List<UserYoukai> listYoukai = new List<UserYoukai>();
		for (int i = 0; i < ut.user_youkai_ids.Length; i++) {
			var uy = Singleton<UserDataManager>.Instance.GetUserYoukai(ut.user_youkai_ids[i]);
			listYoukai.Add(uy);
		}
		delivery.IsTutorial = true;
		delivery.IsAttackMode = false;
		delivery.UserYoukaiIds = ut.user_youkai_ids;
		delivery.BgmNumber = 2;
		// Both tutorials send stage id 9999 with BGM 2 at Normal difficulty.
		delivery.StageID = 9999;
        delivery.UserYoukais = listYoukai.ToArray ();
		delivery.difficulty = (int)Difficulty.Normal;
		Singleton<GameSceneManager>.Instance.ChangeScene (GameSceneName.LiveRhythm, delivery);
	}

	/// <summary>
	/// チュートリアルLiveBattleに遷移する時に使う
	/// </summary>
	public void OnClickTutorialLiveBattle() {

		if (IsTapBan()) {
			return;
		}

		// 選曲情報初期化
		var delivery = new LiveDelivery();
		// メンバーリスト初期化
		var utList = Singleton<UserDataManager>.Instance.GetUserUnitList();
		// The current unit number is 1-based, and the unit list is 0-based.
		int unitIdx = Singleton<UserDataManager>.Instance.GetCurrentUnitNo() - 1;
		var ut = utList[unitIdx];
		List<UserYoukai> listYoukai = new List<UserYoukai>();
		for (int i = 0; i < ut.user_youkai_ids.Length; i++) {
			var uy = Singleton<UserDataManager>.Instance.GetUserYoukai(ut.user_youkai_ids[i]);
			listYoukai.Add(uy);
		}
		delivery.IsTutorial = true;
		delivery.IsAttackMode = true;
		delivery.UserYoukaiIds = ut.user_youkai_ids;
		delivery.BgmNumber = 2;
		delivery.StageID = 9999;
        delivery.UserYoukais = listYoukai.ToArray ();
		// The battle tutorial uses three copies of audience youkai 4, each at level 1.
		delivery.AudienceYoukaiIds = new int[3]{4,4,4};
		delivery.AudienceYoukaiLevels = new int[3]{1,1,1};
		delivery.difficulty = (int)Difficulty.Normal;
		Singleton<GameSceneManager>.Instance.ChangeScene (GameSceneName.LiveBattle, delivery);
	}

	// デバッグ用スコアをすべて取得押下
	public void OnClickDebugGetAllMusicScore() {
		if ( IsTapBan() ) {
			return;
		}
		StartCoroutine(RunMessageDebugGetAllUserMusicScores());
	}

	// デバッグ用応援婦人全て取得
	public void OnClickDebugGetAllAudienceYoukai()
	{
		if ( IsTapBan() ) {
			return;
		}
		StartCoroutine(RunMessageDebugGetAllAudienceYoukais());
	}

	// デバッグ用ステージ解放
	public void OnClickDebugReleaseStage()
	{
		if ( IsTapBan() ) {
			return;
		}

		// Opens the release panel and shows the names for the area and stage last chosen. The
		// starting values are area 1 and stage 101.
		DebugStagePanel.SetActive(true);
		MasterData.Area areaMaster = Database<MasterData.Area>.Get (DebugAreaNumber);
		TextAreaName.text = areaMaster.Name ();
		MasterData.Stage stageMaster = Database<MasterData.Stage>.Get (DebugStageNumber);
		TextStageName.text = stageMaster.Name ();
	}

	// デバッグ用エリア加減算
	public void OnClickDebugArea(int index) {
		if ( IsTapBan() ) {
			return;
		}

		// エリアIDの最大値と最小値を取得
		var areas = AreaDatabase.GetAllAreaData();
		// Reads the lowest and highest area ids from the master list, which has to be non-empty
		// because element 0 is read first.
		int minId = areas[0].Id();
		int maxId = areas[0].Id();
		foreach (var item in areas) {
			int diffId = item.Id();
			if (minId > diffId) {
				minId = diffId;
			}
			if (maxId < diffId) {
				maxId = diffId;
			}
		}

		// Index 0 steps down and any other value steps up, wrapping at either end. For example,
		// with areas 1 to 8, stepping down from 1 gives 0, which is below 1, so the value wraps to
		// 8.
		if ( index == 0 ) {
			DebugAreaNumber--;
			if ( DebugAreaNumber < minId ) {
				DebugAreaNumber = maxId;
			}
		} else {
			DebugAreaNumber++;
			if ( DebugAreaNumber > maxId ) {
				DebugAreaNumber = minId;
			}
		}

		MasterData.Area areaMaster = Database<MasterData.Area>.Get (DebugAreaNumber);
		TextAreaName.text = areaMaster.Name ();

		// 切り替えたエリアの最小ステージを取得し、ステージIDも切り替える。
		var stageMasterList = StageDatabase.GetListForAreaID (DebugAreaNumber);
		// A new area resets the stage to the first entry in that area's stage list.
		DebugStageNumber = stageMasterList[0].Id ();
		MasterData.Stage stageMaster = Database<MasterData.Stage>.Get (DebugStageNumber);
		TextStageName.text = stageMaster.Name ();
	}

	// デバッグ用ステージ加減算
	public void OnClickDebugStage(int index) {
		if ( IsTapBan() ) {
			return;
		}

		// エリアIDの最大値と最小値を取得
		var stageMasterList = StageDatabase.GetListForAreaID (DebugAreaNumber);
		// Same min/max scan as for areas, but over the stages of the chosen area.
		int minId = stageMasterList[0].Id();
		int maxId = stageMasterList[0].Id();
		foreach (var item in stageMasterList) {
			int diffId = item.Id();
			if (minId > diffId) {
				minId = diffId;
			}
			if (maxId < diffId) {
				maxId = diffId;
			}
		}

		// Wraps like the area selector. For example, with stages 101 to 105, stepping up from 105
		// gives 106, which wraps to 101.
		if ( index == 0 ) {
			DebugStageNumber--;
			if ( DebugStageNumber < minId ) {
				DebugStageNumber = maxId;
			}
		} else {
			DebugStageNumber++;
			if ( DebugStageNumber > maxId ) {
				DebugStageNumber = minId;
			}
		}

		MasterData.Stage stageMaster = Database<MasterData.Stage>.Get (DebugStageNumber);
		TextStageName.text = stageMaster.Name ();
	}

	//デバッグ用妖怪メダル全て取得
	public void OnClickDebugGetAllMedal()
	{
		if ( IsTapBan() ) {
			return;
		}
		StartCoroutine(RunMessageDebugGetAllMedalYoukais());
	}

	//デバッグ用応援婦人全てのレベル設定
	public void OnClickDebugSetAudienceYoukaiLevels() {
		if ( IsTapBan() ) {
			return;
		}

		DebugLevelPanel.SetActive(true);
		// Starts the two level digits from the current level of the first member of the current
		// unit. For example, level 37 gives a tens digit of 3 and a ones digit of 7.
		var userUnit = Singleton<UserDataManager>.Instance.GetUserUnit (Singleton<UserDataManager>.Instance.GetCurrentUnitNo ());
		UserYoukai audienceYoukaiData1 = Singleton<UserDataManager>.Instance.GetUserYoukai(userUnit.user_youkai_ids[0]);
		DebugLevelDigit1 = (int)audienceYoukaiData1.level % 10;
		TextLevelDigit1.text = DebugLevelDigit1.ToString ();
		DebugLevelDigit2 = (int)audienceYoukaiData1.level / 10;
		TextLevelDigit2.text = DebugLevelDigit2.ToString ();
	}

	// デバッグ用1の位のレベル調整
	public void OnClickDebugLevelDigit1(int isUp) {
		if ( IsTapBan() ) {
			return;
		}

		// Any non-zero isUp counts as up. Up wraps from 9 to 0 and down wraps from 0 to 9, so the
		// digit always stays between 0 and 9.
		if (isUp != 0) {
			DebugLevelDigit1++;
			DebugLevelDigit1 = DebugLevelDigit1 % 10;
		} else {
			DebugLevelDigit1--;
			if (DebugLevelDigit1 < 0) {
				DebugLevelDigit1 = 9;
			}
			DebugLevelDigit1 = DebugLevelDigit1 % 10;
		}

		TextLevelDigit1.text = DebugLevelDigit1.ToString ();
	}

	// デバッグ用10の位のレベル調整
	public void OnClickDebugLevelDigit2(int isUp) {
		if ( IsTapBan() ) {
			return;
		}

		// Tens digit, with the same wrapping as the ones digit.
		if (isUp != 0) {
			DebugLevelDigit2++;
			DebugLevelDigit2 = DebugLevelDigit2 % 10;
		} else {
			DebugLevelDigit2--;
			if (DebugLevelDigit2 < 0) {
				DebugLevelDigit2 = 9;
			}
			DebugLevelDigit2 = DebugLevelDigit2 % 10;
		}

		TextLevelDigit2.text = DebugLevelDigit2.ToString ();
	}

	// デバッグ用ゲラポイント
	public void OnClickDebugGetGeraPoint() {
		if ( IsTapBan() ) {
			return;
		}
		// Adds 10000 points on the client and saves. No server message is sent.
		Singleton<UserDataManager>.Instance.AddGeraPoint (10000);
		Singleton<UserDataManager>.Instance.Save ();
	}

	// デバッグ用ステージ開放立ち入れ
	public void OnClickDebugStageEnter() {
		if ( IsTapBan() ) {
			return;
		}

		// 開放リストをつくり、その開放からスコアを作っていくように
		Singleton<Loading>.Instance.Begin();
		StartCoroutine(RunMessageDebugReleaseStages(
		  	DebugStageNumber,
		  	() => {
				DebugStagePanel.SetActive(false);
				Singleton<Loading>.Instance.End ();
			})
		);
	}

	// デバッグ用ステージ開放キャンセル
	public void OnClickDebugStageCancel() {
		if ( IsTapBan() ) {
			return;
		}

		DebugStagePanel.SetActive(false);
	}

	// デバッグ用レベル設定確定
	public void OnClickDebugLevelEnter() {
		if ( IsTapBan() ) {
			return;
		}

		// レベル1から99までしか受け付けない
		int level = DebugLevelDigit2 * 10 + DebugLevelDigit1;
		if (0 < level && level <= 99) {
			StartCoroutine(RunMessageDebugSetAudienceYoukaiLevels(level,
				() => {
					DebugLevelPanel.SetActive(false);
				}));
		} else {
			DialogController dialog = null;
			dialog = DialogController.StartDialog("レベルの設定が正しくありません。",
				() => {
					dialog.CloseDialog(null);
				});
		}
	}

	//　デバッグ用レベル設定キャンセル
	public void OnClickDebugLevelCancel() {
		if ( IsTapBan() ) {
			return;
		}

		DebugLevelPanel.SetActive(false);
	}

	// デバッグ用全楽曲スコア取得用サーバー通信
	private IEnumerator RunMessageDebugGetAllUserMusicScores() {
		var msg = new MessageDebugGetAllUserMusicScores(null);
		msg.IsRetryWithConnectionError = true;
		// Run on GameManager, so the request does not depend on this object's coroutines.
		yield return Singleton<GameManager>.Instance.StartCoroutine(msg.Send());

		if (msg.IsSuccess == false) {
			// メッセージの送信に失敗した場合はリトライする
			// リトライダイアログでリトライorエラー画面へ
			FatalError.ReportBreak(GameErrorCode.LoginGetUserMusicsFailed, "MessageDebugGetAllUserMusicScores失敗");
		} else {
			// 成功した時の処理
			var receiveData = msg.ReceiveData as MessageDebugGetAllUserMusicScores.MessageReceiveData;
			// On success, both the score list and the stage list from the reply are stored and
			// saved. The GameManager flag then records that all scores were fetched.
			Singleton<UserDataManager>.Instance.UpdateUserMusicScores(receiveData.user_music_scores);
			Singleton<UserDataManager>.Instance.UpdateUserStages(receiveData.user_stages);
			Singleton<UserDataManager>.Instance.Save();

			// 全音楽スコア取得済みフラグ作成
			Singleton<GameManager>.Instance.IsDebugAllMusicScores = true;
		}
	}

	// デバッグ用応援婦人全取得用サーバー通信
	private IEnumerator RunMessageDebugGetAllAudienceYoukais() {
		// Loading is ended after either branch below.
		Singleton<Loading>.Instance.Begin();
		var msg = new MessageDebugGetAllAudienceYoukais(null);
		msg.IsRetryWithConnectionError = true;
		yield return Singleton<GameManager>.Instance.StartCoroutine(msg.Send());

		if (msg.IsSuccess == false) {
			// メッセージの送信に失敗した場合はリトライする
			// リトライダイアログでリトライorエラー画面へ
			FatalError.ReportBreak(GameErrorCode.LoginGetUserMusicsFailed, "MessageDebugGetAllAudienceYoukais失敗");
		}
		else {
			// 課金キャラをDLする
			yield return StartCoroutine(StartDownLoadPurchasedCharaAll());
			if (IsDownLoadPurchasedCharaAllSuccess) {

				// 成功した時の処理
				var receiveData = msg.ReceiveData as MessageDebugGetAllAudienceYoukais.MessageReceiveData;
				Singleton<UserDataManager>.Instance.UpdateUserYoukais(receiveData.user_youkais, false);
				Singleton<UserDataManager>.Instance.Save();

				// 全妖怪取得済みフラグ作成
				Singleton<GameManager>.Instance.IsDebugAllArtistYoukais = true;
			}
		}
		Singleton<Loading>.Instance.End();
	}

	
	// デバッグ用ステージ解放用サーバー通信
	private IEnumerator RunMessageDebugReleaseStages(int stageID, System.Action callback) {

		var sendData = new MessageDebugReleaseStages.MessageSendData ();
		sendData.stage_id = stageID;
		var msg = new MessageDebugReleaseStages(sendData, null);
		msg.IsRetryWithConnectionError = true;
		// Stage release runs in two parts: first this release message, then each remaining stage
		// is pushed through begin/save live.
		yield return Singleton<GameManager>.Instance.StartCoroutine(msg.Send());

		if (msg.IsSuccess == false) {
			// メッセージの送信に失敗した場合はリトライする
			// リトライダイアログでリトライorエラー画面へ
			FatalError.ReportBreak(GameErrorCode.LoginGetUserMusicsFailed, "MessageDebugReleaseStages失敗");
		} else {

			var receiveData = msg.ReceiveData as MessageDebugReleaseStages.MessageReceiveData;
			Singleton<UserDataManager>.Instance.UpdateUserMusicScores(receiveData.user_music_scores);
			Singleton<UserDataManager>.Instance.Save();
		}

		var userStageList = Singleton<UserDataManager>.Instance.GetUserStageList ();
		// Stages are visited in the order of the user's stage list. Cleared stages and the rhythm
		// stage are skipped.
		foreach (var userStage in userStageList) {
			if (userStage.state == (int)UserStage.StageState.Clear) {
				continue;
			}

			if (userStage.stage_id == MusicSelectController.RhythmStageID) {
				continue;
			}

			// 一度狼天狗の過ステージを終わらせてから進むので二重にライブ開始を押さないようにする
			PrevStageID = userStage.stage_id;
			TransactionID = string.Empty;
			// RunBeginLive sets IsBeginLive before its first yield, so the wait below starts with
			// the flag set. RunSaveLive clears it when it finishes, or RunBeginLive clears it if
			// the begin message fails.
			StartCoroutine(RunBeginLive());
			while (IsBeginLive) {
				yield return 0;
			}
			// Stops once the target stage has been processed. If the target is already cleared or
			// not in the list, every remaining stage is run.
			if (PrevStageID == stageID) {
				break;
			}
		}

		// The callback runs after the loop on every path, including a failed release message.
		if (callback != null) {
			callback();
		}
	}

	// ゲーム開始メッセージ送信を行います
	public IEnumerator RunBeginLive() {
		// Re-entry guard: while one begin/save pair is in progress, a second call returns
		// immediately.
		if (IsBeginLive) {
			yield break;
		}
		IsBeginLive = true;
		var sendData = new MessageQuestBeginLive.MessageSendData();
		sendData.stage_id = PrevStageID;
		// The begin message always uses the Easy score of music 10 with unit 1.
		MasterData.MusicScore musicScore = MusicScoreDatabase.GetMusicIDAndDifficulty(10, Difficulty.Easy);
		sendData.music_score_id = musicScore.Id();
        sendData.unit_no = 1;

		// ゲーム開始メッセージを送る
		// --------------------------------------------------------------------
		var msg = new MessageQuestBeginLive(sendData, null);
		msg.IsRetryWithConnectionError = true;
		yield return (StartCoroutine(msg.Send()));

		if (msg.IsSuccess == false) {
			// メッセージの送信に失敗した場合はリトライする
			// リトライダイアログでリトライorエラー画面へ
			FatalError.ReportBreak(GameErrorCode.LiveBeginFailed, "ライブ開始失敗");
			// Clearing the flag on failure releases the caller's wait, so the stage loop moves on.
			IsBeginLive = false;
			yield break;
		} else {
			// 成功した時の処理
			var receiveData = msg.ReceiveData as MessageQuestBeginLive.MessageReceiveData;
			// サーバー時間をセット
			Singleton<UserDataManager>.Instance.SetUserData(receiveData.user, msg.ServerTime);

			TransactionID = receiveData.transaction_id;
			// Not yielded, so this coroutine ends here while IsBeginLive stays true until
			// RunSaveLive finishes.
			StartCoroutine(RunSaveLive());
		}
	}

	// ゲーム終了メッセージ送信を行います
	public IEnumerator RunSaveLive() {
		// Reports a fixed win for PrevStageID using the transaction id from RunBeginLive.
		var sendData = new MessageQuestSaveLive.MessageSendData();
        //サーバー側のチュートリアル判定最適化のための情報。ここはどのステージが判定できればOK
        //チュートリアルだけど適当なステージIDを指定しておく。
        sendData.stage_id = PrevStageID;

		sendData.transaction_id = TransactionID;
		// ミュージックモードを設定
		sendData.music_mode = 2;

		MasterData.MusicScore musicScoreData = MusicScoreDatabase.GetMusicIDAndDifficulty(1, Difficulty.Normal);

		sendData.music_score_id = musicScoreData.Id();
		sendData.appeal_count = 0;
		sendData.appeal_power = 0;

		//結果
		sendData.is_full_hp = 0;
		sendData.result = (int)GameResult.Win;

		var scoreList = new int[4];

		sendData.achievements = new Achievement(1, 1, 1, scoreList);

		List<int> idList = new List<int> ();

		var userUnit = Singleton<UserDataManager>.Instance.GetUserUnit (1);
		sendData.user_youkai_ids = userUnit.user_youkai_ids;
		idList.Clear ();
		// The same three values 1, 2 and 3 are sent as the audience ids, levels and remaining HP.
		idList.AddRange (new []{ 1, 2, 3});
		sendData.audience_youkai_ids = idList.ToArray ();

		//スコア関連
		sendData.audience_youkai_levels = idList.ToArray();
		sendData.audience_youkai_after_hps = idList.ToArray();

		// ゲーム終了メッセージを送る
		// --------------------------------------------------------------------
		var msg = new MessageQuestSaveLive(sendData, null);
		msg.IsRetryWithConnectionError = true;
		yield return (StartCoroutine(msg.Send()));

		if (msg.IsSuccess == false) {
			// メッセージの送信に失敗した場合はリトライする
			// リトライダイアログでリトライorエラー画面へ
			FatalError.ReportBreak(GameErrorCode.LiveSaveResultFailed, "ライブ開始失敗");
			// A failed save clears the flag so the stage loop's wait still ends.
			IsBeginLive = false;
			yield break;
		} else {
			// 成功した時の処理
			var receiveData = msg.ReceiveData as MessageQuestSaveLive.MessageReceiveData;
			// サーバー時間をセット
			Singleton<UserDataManager>.Instance.SetUserData(receiveData.user, msg.ServerTime);
			// アイテムの更新
			Singleton<UserDataManager>.Instance.UpdateUserItems(receiveData.user_items);
			// 妖怪の更新
			Singleton<UserDataManager>.Instance.UpdateUserYoukais(receiveData.user_youkais, false);
			// Medals feed both the medal list and the album sections.
			Singleton<UserDataManager>.Instance.UpdateUserMedals(receiveData.user_medals);
			Singleton<UserDataManager>.Instance.UpdateUserMedalAlbumSection(receiveData.user_medals, false);
			// 楽曲の更新
			Singleton<UserDataManager>.Instance.UpdateUserMusics(receiveData.user_musics);
			Singleton<UserDataManager>.Instance.UpdateUserMusicScores(receiveData.user_music_scores);
			Singleton<UserDataManager>.Instance.UpdateUserDeliveryItems(receiveData.user_delivery_items);
			Singleton<UserDataManager>.Instance.UpdateUserAreas(receiveData.user_areas);
			Singleton<UserDataManager>.Instance.UpdateUserStages(receiveData.user_stages);
			Singleton<UserDataManager>.Instance.UpdateUserMusicResult(receiveData.user_music_result);
		}
		// Reached only on success. This clears the flag that RunBeginLive set and releases the
		// stage loop's wait.
		IsBeginLive = false;
	}


	// デバッグ用妖怪メダル入手用サーバー通信
	private IEnumerator RunMessageDebugGetAllMedalYoukais() {
		var msg = new MessageDebugGetAllMedals(null);
		msg.IsRetryWithConnectionError = true;
		yield return Singleton<GameManager>.Instance.StartCoroutine(msg.Send());

		if (msg.IsSuccess == false) {
			// メッセージの送信に失敗した場合はリトライする
			// リトライダイアログでリトライorエラー画面へ
			FatalError.ReportBreak(GameErrorCode.LoginGetUserMusicsFailed, "MessageDebugGetAllMedals失敗");
		} else {
			// 成功した時の処理
			var receiveData = msg.ReceiveData as MessageDebugGetAllMedals.MessageReceiveData;
			Singleton<UserDataManager>.Instance.UpdateUserMedals(receiveData.user_medals);
			Singleton<UserDataManager>.Instance.UpdateUserMedalAlbumSection (receiveData.user_medals, false);
			// The returned medals are stored in both the medal list and the album sections, then
			// saved.
			Singleton<UserDataManager>.Instance.Save();
		}
	}

	// デバッグ用クリア回数
	public void OnClickChangeClearTimes()
	{
		if ( IsTapBan() ) {
			return;
		}
		// Rebuilt on every open: one entry per master music that has at least one owned,
		// non-tutorial score.
		ScoreListForEachMusic = new List<List<MasterData.MusicScore>>();

		var allMusicID = Database<MasterData.Music>.GetAllList().Values;
		foreach (var music in allMusicID) {
			var scoreList = GetMusicScoreList(music.Id());
			if (scoreList.Count <= 0) {
				continue;
			}

			ScoreListForEachMusic.Add(scoreList);
		}

		DebugMusicResultSelectionPanel.SetActive(true);
		// Needs at least one music in the list, and the static index must be within its bounds.
		// The index can still be set from a previous visit.
		SetDebugMusicResultSelectionPanel(ScoreListForEachMusic[DebugMusicListIndex]);
	}

	private void SetDebugMusicResultSelectionPanel(List<MasterData.MusicScore> scoreList) {
		// All fields are first reset to a disabled "0", so difficulties the music lacks stay
		// locked.
		for (int i = 0; i < this.ClearTimes.Count; i++) {
			this.ClearTimes[i].interactable = false;
			this.ClearTimes[i].text = "0";
		}

		string musicName = "楽曲名";
		foreach (var score in scoreList) {
			// Every score in the list belongs to one music, so the last name read is the one
			// shown. If the list is empty, the placeholder stays.
			musicName = MusicDatabase.GetDataFromID(score.MusicId()).Name();
			var result = Singleton<UserDataManager>.Instance.GetUserMusicResult(score.Id());
			// Difficulty is 1-based and the field index is 0-based. For example, difficulty 3 uses
			// ClearTimes[2].
			this.ClearTimes[score.Difficulty() - 1].interactable = true;
            // With no stored result, the field stays enabled and shows "0".
            if (result == null) {
                continue;
            }

            if (this.ClearTimes.Count < score.Difficulty() - 1) {
                Debug.LogError("規格外の難易度です");
                continue;
            }
			this.ClearTimes[score.Difficulty() - 1].text = result.clear_times.ToString();
		}
		this.MusicName.text = musicName;
	}

	public void OnClickSelectMusicResult(int counter) {

		if (ScoreListForEachMusic.Count <= 0) {
			Debug.LogError("楽曲リストが取得出来ませんでした");
		}

		// Moves by counter and wraps at both ends. For example, with 5 musics, stepping +1 from
		// index 4 gives 5, which wraps to 0.
		DebugMusicListIndex += counter;
        if (ScoreListForEachMusic.Count <= DebugMusicListIndex) {
			DebugMusicListIndex = 0;
        } else if (DebugMusicListIndex < 0) {
			DebugMusicListIndex = ScoreListForEachMusic.Count - 1;
		}

		SetDebugMusicResultSelectionPanel(ScoreListForEachMusic[DebugMusicListIndex]);

	}

	public void OnClickChangeClearTimesEnter() {

		// Applies the edited counts for the music currently shown.
		DebugMusicResultSelectionPanel.SetActive(false);

		/// レベルアップ情報を保持しておく
		var scoreList = ScoreListForEachMusic[DebugMusicListIndex];
		for (int i = 0; i < scoreList.Count; i++) {

			var result = Singleton<UserDataManager>.Instance.GetUserMusicResult(scoreList[i].Id());
			int clearTimes = 0;

			if (this.ClearTimes.Count < scoreList[i].Difficulty() - 1) {
				Debug.LogError("規格外の難易度です");
				continue;
            }
			// The field text has to be an integer. int.Parse throws a FormatException otherwise.
			clearTimes = int.Parse(this.ClearTimes[scoreList[i].Difficulty() - 1].text);
			// A count of 0 leaves any stored result unchanged.
			if (clearTimes == 0) {
				continue;
			}

			// A missing result is created with the new count, and an existing one is updated in
			// place. Both paths then rely on the single Save after the loop.
			if (result == null) {
				// 存在しなかった場合にクリア回数を作成
				this.MakeMusicResult(scoreList[i], clearTimes);
				continue;
			}
			// クリア回数更新
			this.UpdateMusicResultClearTime(result, clearTimes);
		}
		Singleton<UserDataManager>.Instance.Save ();
	}

	public void OnClickChangeClearTimesCancel() {
		DebugMusicResultSelectionPanel.SetActive(false);
	}

	private void UpdateMusicResultClearTime(UserMusicResult result, int clearTimes) {
		result.clear_times = clearTimes;
		Singleton<UserDataManager>.Instance.UpdateUserMusicResult(result);
	}

	private void MakeMusicResult(MasterData.MusicScore score, int clearTimes) {
		// Creates a new result for the score's id, holding only the clear count.
		var result = new UserMusicResult(score.Id());
		result.clear_times = clearTimes;            
		Singleton<UserDataManager>.Instance.UpdateUserMusicResult(result);
	}

	/// <summary>
	/// 楽曲IdにヒットするUserMusicScoreリストを返す
	/// </summary>
	/// <returns>デバッグ用クエスト一括開放で使用</returns>
	/// <param name="musicId">Music identifier.</param>
	private List<MasterData.MusicScore> GetMusicScoreList(int musicId) {

		var list = new List<MasterData.MusicScore>();

		var ms_list = Singleton<UserDataManager>.Instance.GetUserMusicScoreList();
		// Scans every owned score once for each call. OnClickChangeClearTimes calls this once per
		// master music.
		for (var i = 0; i < ms_list.Count; ++i) {

			var score = MusicScoreDatabase.GetDataFromID(ms_list[i].music_score_id);
			var music = MusicDatabase.GetDataFromID(score.MusicId());

			// チュートリアル楽曲は弾く
			if (music.Category() == MasterData.Music.CATEGORY.TUTORIAL) {
				continue;
			}
			if (score.MusicId() != musicId) {
				continue;
			}

			list.Add(score);
		}
		return list;
	}

	// デバッグ用妖怪メダル
	public void OnClickDebugGetYokaiMedal() {
		if (IsTapBan()) {
			return;
		}
		
		// 妖怪メダルデバッグパネルオープン・初期化
		SetDebugYokaiMedalSelectionPanel();
	}

	private void SetDebugYokaiMedalSelectionPanel() {
		DebugMedalListIndex = 0;
		DebugYokaiMedalSelectionPanel.SetActive(true);

		// Selection starts at the dictionary's first entry. LINQ First throws if the medal table
		// is empty.
		this.YokaiMedals = Database<MasterData.Medal>.GetAllList();
		var first = this.YokaiMedals.First().Value;
		TextYokaiName.text = first.YoukaiName();
		DebugSelectedMedalID = first.Id();
	}

	public void OnClickSelectYokaiMedal(int counter) {
		var imCount = this.YokaiMedals.Count;
		if (imCount <= 0) {
			Debug.LogError("メダル一覧が取得できませんでした");
			return;
		}

		//メダル情報リスト作成
		var valueList = new List<MasterData.Medal>(this.YokaiMedals.Values);

		//キーリスト作成
		var keyList = new List<int>(this.YokaiMedals.Keys);

		// For steps of ±1, this wraps past either end. For example, with 5 medals, +1 from index 4
		// gives 5, and 5 < 6 resets it to 0. Stepping -1 from 0 gives -1, which becomes 4.
		DebugMedalListIndex += counter;
		if (imCount < DebugMedalListIndex + counter) {
			DebugMedalListIndex = 0;
		} else if (DebugMedalListIndex < 0) {
			DebugMedalListIndex = imCount - 1;
		}

		TextYokaiName.text = valueList[DebugMedalListIndex].YoukaiName();
		DebugSelectedMedalID = keyList[DebugMedalListIndex];
	}

	// OKボタン押下時
	public void OnClickDebugGetYokaiMedalEnter() {
		DebugYokaiMedalSelectionPanel.SetActive(false);

		if (YokaiMedals.Count <= 0) {
			Debug.LogError("妖怪メダル一覧が取得できませんでした");
			return;
		}

		// すでに持っている場合は弾く
		if (Singleton<UserDataManager>.Instance.IsUserMedalFromMedalID(DebugSelectedMedalID)) {
			Debug.LogError("すでに所持しています");
			return;
		}

		// デバッグ用入手情報作成
		var userMedal = new UserMedal();
		// Builds a client-side record: the medal id doubles as the record id, at level 1 with a
		// zero creation time. It is saved locally without a server message.
		userMedal.id = DebugSelectedMedalID;
		userMedal.medal_id = DebugSelectedMedalID;
		userMedal.level = 1;
		userMedal.created_at = 0;

		var userMedalList = new List<UserMedal>();
		userMedalList.Add(userMedal);

		Singleton<UserDataManager>.Instance.UpdateUserMedals(userMedalList);
		Singleton<UserDataManager>.Instance.UpdateUserMedalAlbumSection (userMedalList, false);
		Singleton<UserDataManager>.Instance.Save();
	}

	// キャンセルボタン押下時
	public void OnClickDebugGetYokaiMedalCancel() {
		if ( IsTapBan() ) {
			return;
		}

		DebugYokaiMedalSelectionPanel.SetActive(false);
	}

	// デバッグ用応援婦人レベル設定用サーバー通信
	private IEnumerator RunMessageDebugSetAudienceYoukaiLevels(int level, System.Action callback) {
		var sendData = new MessageDebugSetAudienceYoukaiLevels.MessageSendData();
		sendData.level = level;

		var msg = new MessageDebugSetAudienceYoukaiLevels(sendData, null);
		msg.IsRetryWithConnectionError = true;
		yield return Singleton<GameManager>.Instance.StartCoroutine(msg.Send());

		if (msg.IsSuccess == false) {
			// メッセージの送信に失敗した場合はリトライする
			// リトライダイアログでリトライorエラー画面へ
			FatalError.ReportBreak(GameErrorCode.LoginGetUserMusicsFailed, "MessageDebugSetAudienceYoukaiLevels失敗");
		} else {
			// 成功した時の処理
			var receiveData = msg.ReceiveData as MessageDebugSetAudienceYoukaiLevels.MessageReceiveData;
			Singleton<UserDataManager>.Instance.UpdateUserYoukais(receiveData.user_youkais, false);
			Singleton<UserDataManager>.Instance.Save();
		}

		// The callback runs whether the request succeeded or not, so the level panel always
		// closes.
		if (callback != null) {
			callback();
		}
	}

	// アピール技を自動発動するかどうかを切り替える命令
	public void OnClickAutoAppealWaza() {
		Singleton<GameManager>.Instance.AutoAtackModeAppealWaza = !Singleton<GameManager>.Instance.AutoAtackModeAppealWaza;
		SetDebugTextAutoAppealWaza();

		// レビュー用に
		if (Singleton<GameManager>.Instance.AutoAtackModeAppealWaza) {
			Singleton<GameManager>.Instance.AutoPerfectCheckDataMode = true;
			Singleton<GameManager>.Instance.IsStartAttackMode = true;
			SetTextIsStartAttackMode();
            Singleton<GameManager>.Instance.AutoPerfect = true;
            SetTextAutoPerfect();
		} else {
			Singleton<GameManager>.Instance.AutoPerfectCheckDataMode = false;
			Singleton<GameManager>.Instance.IsStartAttackMode = false;
			SetTextIsStartAttackMode();
		}
	}

	// アピール技を自動発動するかどうかを切り替えるボタンのテキストを切り替える
	private void SetDebugTextAutoAppealWaza() {
		TextAutoAppealWaza.text = Singleton<GameManager>.Instance.AutoAtackModeAppealWaza ? "アピール技\n自動発動 ON" : "アピール技\n自動発動 OFF";
	}

    // ボタンのActive切り替え
    private void SetActiveDebugButtons () {
    }

    // ゲームシーンを読み込み、
    private IEnumerator CoWaitActicon() {

        // If a load is already in progress, nothing changes and the scene flags stay set. IsTapBan
        // then goes on rejecting input until RestartScene clears them.
        if ( !Singleton<GameSceneManager>.Instance.IsLoading() ) {
            if (IsSceneStagegSelect) {
                Singleton<GameManager>.Instance.SetMusicMode(GameManager.MusicMode.LiveBattle);
                Singleton<GameSceneManager>.Instance.ChangeScene(GameSceneName.StageSelect, null);
                // IsChangeScene is cleared once the change is requested, but IsSceneStagegSelect
                // or IsSceneRhythm stays true, so taps stay blocked during the transition.
                IsChangeScene = false;
            } else if (IsSceneRhythm) {
                Singleton<GameManager>.Instance.SetMusicMode(GameManager.MusicMode.Rhythm);
                var data = new MusicSelectDelivery ();
                data.DeliveryType = MusicSelectDelivery.Type.Rhythm;
                data.StageId = 0; //現時点でリズム演奏のステージIDは不在
                // Music select opens on the user's saved music, difficulty and sort. Stage id is
                // 0.
                data.MusicId = Singleton<UserDataManager>.Instance.GetCurrentMusicNo ();
                data.Difficulty = Singleton<UserDataManager>.Instance.GetCurrentDifficulty ();
                data.SortNumber = Singleton<UserDataManager>.Instance.GetCurrentMusicSort ();
                data.YoukaiAppealActivations = null;
                Singleton<GameSceneManager>.Instance.ChangeScene(GameSceneName.MusicSelect, data);

                IsChangeScene = false;
                yield break;
            }

          	yield break;
        }
        yield break;
    }

    // ボスランキングボタン
    public void OnClickDebugModeIsGuestBoss()
    {
        // ボスランキングモードかどうかを切り替える
        Singleton<GameManager>.Instance.IsGuestBoss = !Singleton<GameManager>.Instance.IsGuestBoss;

        // ボスランキングモードかどうかの表示を切り替える
        SetDebugTextModeIsGuestBoss();
    }

    // ボスランキングモードかどうかの表示を切り替える
    private void SetDebugTextModeIsGuestBoss()
    {
        // Redraws the label from the shared GameManager flag, so it stays correct after a scene
        // reload.
        TextIsGuestBoss.text = Singleton<GameManager>.Instance.IsGuestBoss ? "ボス戦モード\nON" : "ボス戦モード\nOFF";
    }

    // テスト用にゲームクリア状態にする
    public void OnClickDebugGameClear()
    {
		if ( IsTapBan() ) {
			return;
		}

		// 開放リストをつくり、その開放からスコアを作っていくように
		Singleton<Loading>.Instance.Begin();
		// Releases stages up to the fixed stage id 823 through the same path as the release panel.
		StartCoroutine(RunMessageDebugReleaseStages(
			823,
			() => {
				DebugStagePanel.SetActive(false);
				Singleton<Loading>.Instance.End ();
			})
		);

		// These run right away, while the release coroutine is still waiting on the server,
		// because StartCoroutine returns at its first yield.
		Singleton<UserDataManager>.Instance.SetGameClear (2);
		Singleton<UserDataManager>.Instance.SetCurrentAreaID (8);
    }
    /// <summary>
    /// アピール内容を見る処理
    /// </summary>
    public void OnClickShowStatus()
    {
        // Uses the same scene flags as IsTapBan but not the multi-touch check.
        if (IsChangeScene || IsSceneStagegSelect || IsSceneRhythm)
        {
            return;
        }

        StatusController.SetStatusPanel();
    }

    private bool IsDialogOpen() {
        // True while the quit prompt or a reward dialog is open, and this keeps the back key from
        // opening another prompt.
        if (IsActiveApplicationQuitDialog || Singleton<GameManager>.Instance.IsLevel5IDRewardDialogOpen()) {
            return true;
        } else {
            return false;
        }
    }
}
