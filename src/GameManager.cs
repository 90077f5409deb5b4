/*
 * Acts as the app-wide hub that starts the shared managers, fetches master data, signs the player
 * in to the game server and the MelmeZo service, and matches store purchases against local unlock
 * state. Startup runs as chained coroutines. Initialize reparents the other singletons and shows
 * the splash, and StartGetMasterData downloads master data and sets up MelmeZo. StartLogin,
 * StartContinueGame or StartAutoLogin then authenticate, pull per-user data through SetupUserData
 * and bring up the store. Progress is shared through flags such as IsDownloadEnd, IsLoginEnd and
 * IsGetMasterDataEnd, which other code polls. CoCheckPurchasedBgmAndChara later reads store
 * purchase logs, downloads missing youkai model bundles and grants or revokes songs and youkai;
 * once it has completed, IsExecPurchasedSaveData and IsPrevTitle make further calls return early
 * until the next login.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

/// <summary>
/// ゲーム全体管理クラス.
/// </summary>
public class GameManager : Singleton<GameManager>
{
	internal static readonly float AnimatorEndTime = 0.95f;
	internal static readonly int CommaEnableNumber = 1000;
	/// <summary>
	/// Stored volumes are kept one above the slider value so that 0 can mean "never set".
	/// InitCommonConfig subtracts one, so the default 51 becomes slider value 50 and a sound volume
	/// of 0.5.
	/// </summary>
	internal static readonly int InitialBgmVolume = 51;
    internal static readonly int InitialSeVolume = 51;
    /// <summary>
    /// The tap SE default maps the same way: stored 64 becomes slider value 63 and volume 0.63.
    /// </summary>
    internal static readonly int InitialTapSeVolume = 64;
    /// <summary>
    /// Both defaults equal (int)OptionStatus.ON, so InitEachConfig turns full mode and visibility
    /// mode on for a save that has never stored a value.
    /// </summary>
    internal static readonly int InitialGraphicMode = 1;
    internal static readonly int InitialVisibilityMode = 1;
    /// <summary>
    /// Has no initializer, so its value is 0. InitCommonConfig writes it back when a stored timing
    /// point reads 0.
    /// </summary>
    internal static readonly int InitialTimingPoint;
    internal static readonly float PurchasesInitTimeOut = 30f;
    internal static readonly int GeragerapoSongMusicID = 2;

	//===============================================================================================================================
	// デバッグ用
	//===============================================================================================================================
	public string BuildNumberForDebug = "proto-1";					// ビルド番号.
	public bool ExitDisp = true;
	public bool SePlay = true;
	public bool BgmPlay = true;
	public bool VoicePlay = true;
	public bool IsStartAttackMode = true;
	public int ButtonOmenTime = 500;
	public bool IsButtonStartScaling = true;
	public int AppealWazaCount = 5;
	public bool GameOver = true;
    public int RandomDlcMusicId = -1;
	internal bool IsSplashShowed;
	public bool Saving;
	public bool IsSavingLightStage;
	public bool IsSavingEffect;

	public bool IsDebugModeHome;				    // ホーム画面デバッグモード.
	public bool IsDebugModeMusicSelect;				// 楽曲選択デバッグモード.
	public bool IsDebugAllArtistYoukais;            // フル解放デバッグ.
    public bool IsDebugAllMusicScores;              // フル解放デバッグ.
	/// <summary>
	/// Set in Login from the server-info reply as the server time converted to local time minus
	/// DateTime.Now. Adding it to DateTime.Now therefore approximates the server clock.
	/// </summary>
	public System.TimeSpan TimeGapForServer;			// サーバーとの時間ズレ.
	/// <summary>
	/// Becomes true once Login has computed TimeGapForServer. It stays false when the server-info
	/// request is switched off or fails.
	/// </summary>
	private bool IsSettledTimeGapForServer;			// サーバーとの時間ズレが確定しているかどうか.
	public bool AutoPerfect;						// ゲーム開発時のデバッグ用（0:OFF 1:ON）ラグアタックモードのタイミング判定が無視されてしまう
	public bool AutoPerfectCheckDataMode;			// 自動Perfect時にスコアを送らないかのフラグ（0:OFF 1:ON）
	public bool AutoAtackModeAppealWaza;       		// デバッグ用 自動アピール技繰返し（0:OFF 1:ON）
	public bool IsDebugAttackModeTapSeFixed = true;	// アタックモードでタップSEを固定で再生するフラグ.

	public bool IsGuestBoss;						// ライブ対戦で主役のスライダーが動かないフラグ（0:OFF 1:ON）
	public bool ButtonOmenNumber;					// ライブ対戦画面のボタン〜技詳細の秒数.
    public bool IngameDebugWindow;					// ゲーム中に数秒毎に現れる測定用ウインドウを表示する
	//===============================================================================================================================

	internal readonly int TimingMax = 50;
	internal readonly int TimingMin = -50;
	/// <summary>
	/// Numerator of the per-step adjust time in InitCommonConfig. With integer division 1000 / 50 =
	/// 20, so a timing point of 5 gives SetAdjustTimeConfig(100).
	/// </summary>
	internal readonly int AdjustTimeLimit = 1000;

	/// <summary>
	/// Written only by DownloadAssetBundleData and exposed through DownloadProgress. Each run of
	/// that method ends by setting it to 1.0.
	/// </summary>
	private float CurrentDownloadProgress;							// 現在のダウンロード進捗.

	/// <summary>
	/// Substring that marks youkai model bundles in AssetBundleVersionAndroid names. The exist
	/// check and the download filter both match on it before matching individual model paths.
	/// </summary>
	private readonly string AssetBundleYoukaiPath = "3d/character/youkai/";
	/// <summary>
	/// Timeout in seconds for InitializePurchaserManager. One elapsed-time counter runs through
	/// both the init wait and the restore wait, so the two waits together stop after about this
	/// long.
	/// </summary>
	private readonly float PurchasesInitRestoreTimeOut = 60f;
	/// <summary>
	/// Filled by LoadMELMEZORewardDataList, which appends entries on each call.
	/// MELMEZOCheckRewardStatus scans it in list order.
	/// </summary>
	private List<Level5IDRewardData> RewardDataList = new List<Level5IDRewardData>();
	/// <summary>
	/// Set at the end of CoCheckPurchasedBgmAndChara so that later calls return early.
	/// InitializeUserPurchaserData clears it on each login.
	/// </summary>
	private bool IsExecPurchasedSaveData;
	/// <summary>
	/// Starts true and is cleared by the first pass of CoCheckPurchasedBgmAndChara. While it is
	/// false, only calls with isShop true get past that guard. InitializeUserPurchaserData sets it
	/// again.
	/// </summary>
	private bool IsPrevTitle = true;
	/// <summary>
	/// CoCheckPurchasedBgmAndChara polls this after starting the model download.
	/// DownloadArtistYoukaiModels sets it true while downloading and false when done, and every
	/// early return of CoCheckPurchasedBgmAndChara also clears it.
	/// </summary>
	public bool IsUpdateAssetBundleDownLoad = true;
	public bool IsDowndloadFileLoadFailed;

	/// <summary>
	/// 音楽・レッスンモード.
	/// </summary>
	public enum MusicMode
	{
		/// <summary>
		/// Default for CurrentMusicMode. In this mode IsLiveBattleMode and IsRhythmMode both return
		/// false.
		/// </summary>
		Other = 0,		// 未設定.
		Rhythm,			// レッスンモード.
		LiveBattle,		// バトルモード.
    }

    /// <summary>
    /// オプション設定.
    /// </summary>
    public enum OptionStatus
    {
        /// <summary>
        /// ON is 1 and OFF is 2. InitEachConfig replaces an unset 0 with the default before
        /// comparing against ON, so a stored OFF reads as off.
        /// </summary>
        None = 0,		// 未設定.
        ON,
        OFF,
    }

	/// <summary>
	/// Changed only through SetMusicMode.
	/// </summary>
	private MusicMode CurrentMusicMode;

	/// <summary>
	/// 画面のアスペクト比.
	/// </summary>
	public enum ScreenRate
	{
		/// <summary>
		/// GetScreenRate picks one of these from the width/height ratio, testing the widest class
		/// first.
		/// </summary>
		Sc1136x648 = 0,
		Sc1280x800 = 1,
		Sc3x2 = 2,
		Sc2048x1536 = 3,
	}

	/// <summary>
	/// メダル図鑑の状態（UserMedalAlbumSection.state）.
	/// </summary>
	public enum MedalAlbumSectionState
	{
		NotOwned = 0,		// 未所持.
		Notification,		// 入手済み・未確認（NEW）.
		Description,		// 確認済み.
	}


	//===============================================================================.
	// デバッグ用変数.
	//===============================================================================.
	public bool IsDebugMelmeZoStatus;
	public int DebugMelmeZoStatusRank;
    public bool DebugIsCheckTapSeReq;
    /// <summary>
    /// Holds the last reward dialog opened by MELMEZOCheckRewardStatus. IsLevel5IDRewardDialogOpen
    /// and IsLevel5IDRewardDialog query it.
    /// </summary>
    private Level5IDRewardGetController Level5IDRewardDialog;
	//===============================================================================.

	/// <summary>
	/// GameManager初期化済みかどうか調べる.
	/// </summary>
	public bool IsInitialized
	{
		// Set by Initialize after the managers are reparented, so a second Initialize call returns
		// at once.
		get;
		private set;
	}
	/// <summary>
	/// ダウンロードURL.
	/// </summary>
	public string ClientUpdateLocation
	{
		// ClientUpdateLocation, HostName, AssetBundleHostName, ResourceHostName and IsMaintenance
		// are written only by Login, from a successful server-info reply.
		get;
		private set;
	}
	/// <summary>
	/// サーバー情報取得するためのホスト名（メンテチェックとURL取得時等に使用）.
	/// </summary>
	public string HostName
	{
		get;
		private set;
	}
	/// <summary>
	/// Asset Bundle配布サイトホスト名.
	/// </summary>
	public string AssetBundleHostName
	{
		get;
		private set;
	}
    /// <summary>
    /// html,css配布サイトホスト名.
    /// </summary>
    public string ResourceHostName {
        get;
        private set;
    }
    /// <summary>
    /// メンテナンス中かどうか.
    /// </summary>
    public bool IsMaintenance
	{
		get;
		private set;
	}

	/// <summary>
	/// アプリ初回起動時かどうかのフラグ.
	/// </summary>
	public bool IsFirstDownload
	{
		// In this class, IsFirstDownload is set to true only by DeleteDownloadData.
		get;
		private set;
	}

	/// <summary>
	/// 全ダウンロードが完了したかどうか（ダウンロードしない場合は最初から全完了状態とみなす）.
	/// </summary>
	public bool IsDownloadEnd
	{
		// Cleared while StartDownload runs and set when it ends. StartGetMasterData also sets it,
		// including on its offline path. DownloadArtistYoukaiModels polls it.
		get;
		private set;
	}

	/// <summary>
	/// ログインが完了しているかどうか（引き継ぎしない場合は最初からログイン完了状態とみなす）.
	/// </summary>
	public bool IsLoginEnd
	{
		// Cleared by Initialize and StartLogin. StartContinueGame and StartAutoLogin set it after
		// the store is initialized, and both return at once when it is already set.
		get;
		private set;
	}

	/// <summary>
	/// マスターデータ取得済みかどうか.
	/// </summary>
	public bool IsGetMasterDataEnd
	{
		// False while StartGetMasterData runs; set again on both its offline and online exits.
		get;
		private set;
	}

	/// <summary>
	/// セッション.
	/// </summary>
	public string SessionID
	{
		// Set only from a successful MessageAccountLogin reply in LoginContinue. IsSession treats
		// any non-null value as logged in.
		get;
		private set;
	}

	/// <summary>
	/// 称号ID.
	/// </summary>
	public string HonorificID
	{
		get;
		private set;
	}

	/// <summary>
	/// 現在のダウンロード進捗（0.0～1.0）
	/// </summary>
	public float DownloadProgress
	{
		// Reads the field written by DownloadAssetBundleData, so the value ranges from 0 to 1.
		get { return CurrentDownloadProgress; }
	}

	/// <summary>
	/// ゲームクリアダイアログを表示中かどうか.
	/// </summary>
	public bool IsShowGameClaerDialog
	{
		// Set when RunGameClaerDialog starts and cleared by the dialog's OK handler.
		get;
		set;
	}

	/// <summary>
	/// 購入同意ダイアログを表示中かどうか.
	/// </summary>
	public bool IsShowPurchaseConsentDialog
	{
		get;
		set;
	}

	/// <summary>
	/// 起動を行いコルーチンの実行.
	/// </summary>
	/// <returns>The initialize.</returns>
	public IEnumerator Initialize ()
	{
		// Prevents the setup from running twice. The flag is set before the splash, so a call made
		// during the splash also returns.
		if (IsInitialized) yield break;

		// With vSyncCount at 0, Unity honours targetFrameRate, so the game is capped at 30 frames
		// per second.
		QualitySettings.vSyncCount = 0;
		Application.targetFrameRate = 30;

		// OBBからAdX2データを抜き出す.
		yield return StartCoroutine (ExtractObbDatasets ());

		// Moves each manager singleton under this object's transform so that they sit in this
		// object's part of the scene hierarchy.
		Singleton<GameSceneManager>.Instance.transform.SetParent(transform);
		Singleton<NetworkManager>.Instance.transform.SetParent(transform);
		Singleton<DatabaseManager>.Instance.transform.SetParent(transform);
		Singleton<LocalServerManager>.Instance.transform.SetParent(transform);
		Singleton<GameDataManager>.Instance.transform.SetParent(transform);
		Singleton<AccountDataManager>.Instance.transform.SetParent(transform);
		Singleton<UserDataManager>.Instance.transform.SetParent(transform);
		Singleton<SoundManager>.Instance.transform.SetParent(transform);
		Singleton<ArtistYoukaiIconManager>.Instance.transform.SetParent(transform);
		Singleton<AtlasDataManager>.Instance.transform.SetParent(transform);
		Singleton<ImageDataManager>.Instance.transform.SetParent(transform);
		Singleton<HeaderManager>.Instance.transform.SetParent(transform);
		Singleton<PurchaserManager>.Instance.transform.SetParent(transform);
		Singleton<ScriptManager>.Instance.transform.SetParent(transform);
		//==========================================================================.
		// 各種update用.
		//==========================================================================.
		IsLoginEnd = false;

		// Set before the splash coroutine starts, so the early-return guard at the top already
		// applies while the splash is running.
		IsInitialized = true;

		// スプラッシュ表示開始.
		yield return StartCoroutine (Singleton<GameSceneManager>.Instance.StartShowSplash ());

		Debug.Log("========== GameManager Initialized ==========");
	}

	/// <summary>
	/// マスターデータなどをサーバーから取得する.
	/// </summary>
	/// <returns>The get master data.</returns>
	public IEnumerator StartGetMasterData()
	{
		// Cleared first, so code polling the flag waits until one of the two exits below sets it
		// again.
		IsGetMasterDataEnd = false;

		// マスターデータのダウンロード.
		yield return StartCoroutine(DownloadAllMasterData());

		// Android OBBに同梱されているAdX2データのインストール
		yield return StartCoroutine(Singleton<SoundManager>.Instance.CoInstall(false));

        // 通信しない場合はここで終了.
        if (!Singleton<GameManager>.Instance.IsNetworkConnection()) {
            // Offline devices skip MelmeZo setup entirely, but download and master data are still
            // reported as finished so that startup can continue.
            IsDownloadEnd = true;
            IsGetMasterDataEnd = true;
            yield break;
        }

        //==============================================================.
        // Level5ID初期化.
        //==============================================================.
        yield return StartCoroutine(MELMEZOInit());

		// Runs after MELMEZOInit, so the MelmeZo udkey, gdkey and status values are already stored
		// when this starts.
		yield return StartCoroutine(Level5IDLinkController.InitializeLevel5ID());

		IsDownloadEnd = true;
		IsGetMasterDataEnd = true;
	}
    /// <summary>
    /// ダウンロードしたデータの削除.
    /// </summary>
    public void DeleteDownloadData()
    {
        // Recursively deletes every subdirectory under persistentDataPath; files placed directly
        // in that folder are kept. The flags and the saved EndDownload value are then reset, so
        // the next start treats data as not downloaded.
        DirectoryInfo di = new DirectoryInfo(Application.persistentDataPath);
        foreach(var directory in di.GetDirectories())
        {
            directory.Delete(true);
        }
        IsFirstDownload = true;
        IsDownloadEnd = false;
        UserSaveData.Set(UserSaveData.SaveNumber.EndDownload, 0, GameDataManager.SaveType.Number1);
    }

    /// <summary>
    /// アーティストの艇員のモデルデータダウンロード開始.
    /// </summary>
    /// <returns></returns>
    public IEnumerator StartDownloadArtistYoukaiModels(List<int> charaIdList, bool isForceFirst)
    {
        // Maps the character IDs to model bundle paths and downloads only those bundles. With
        // isForceFirst true, DownloadAssetBundleData also skips bundles already on disk.
        var modelPathList = GetModelPathList(charaIdList);
        yield return StartCoroutine(StartDownload(modelPathList, isForceFirst));
    }

    /// <summary>
    /// ダウンロード済みの艇員のIDリスト取得.
    /// </summary>
    /// <returns></returns>
    public List<int> GetExistDownloadArtistYoukaiModels(List<int> charaIdList) {
        // GetIsExistDownLoadFileList returns one flag per path, in the same order as charaIdList,
        // so flag i maps back to charaIdList[i]. Example: IDs {7, 9} where only 9's bundle is on
        // disk gives {9}.
        List<string> modelPathList = GetModelPathList(charaIdList);
        List<bool> isDonwloadeds = GetIsExistDownLoadFileList(modelPathList, false);

        List<int> downloadedIds = new List<int>();
        for(int i = 0; i < isDonwloadeds.Count; i++) {
            if (isDonwloadeds[i]) downloadedIds.Add(charaIdList[i]);
        }

        return downloadedIds;
    }

    /// <summary>
    /// 艇員のモデルファイルを削除する.
    /// </summary>
    /// <param name="charaIdList"></param>
    public void DeleteArtistYoukaiModelFiles(List<int> charaIdList) {
        List<string> modelPathList = GetModelPathList(charaIdList);
        // Passing isRemove true deletes each matching bundle file that is found on disk.
        List<bool> isDownLoadeds = GetIsExistDownLoadFileList(modelPathList, true);
    }

    private List<string> GetModelPathList(List<int> charaIdList) {
        List<string> modelPathList = new List<string>();
        for(int i = 0; i < charaIdList.Count; i++) {
            // Each ID is looked up through YoukaiDatabase to get a model ID, then to the
            // YoukaiModel row, whose Path() is the substring later matched against bundle names.
            // The output holds one path per input ID, in the same order.
            int youkaiModelId = YoukaiDatabase.GetYoukaiModelIDFromYoukaiID(charaIdList[i]);
            var yModel = Database<MasterData.YoukaiModel>.Get(youkaiModelId);
            modelPathList.Add(yModel.Path());
        }

        return modelPathList;
    }

    private List<bool> GetIsExistDownLoadFileList(List<string> modelPathList, bool isRemove) {
        List<bool> isDownLoadeds = new List<bool>();
        // Flags start false, so a path with no matching bundle, or whose bundle is not on disk,
        // reports as not downloaded.
        for(int i = 0; i < modelPathList.Count; i++)
            isDownLoadeds.Add(false); // 最初は全部false（ダウンロードされていない前提).

        string temp = Singleton<AssetBundleManager>.Instance.GetPlatformDirectoryPath();
        // Walks every bundle in the version table but considers only names containing the youkai
        // path. Each such bundle is assigned to the first model path that its name contains.
        foreach (var val in Database<MasterData.AssetBundleVersionAndroid>.GetAllList().Values) {
            if (val.AssetBundleName().Contains(AssetBundleYoukaiPath)) {
                for (int k = 0; k < modelPathList.Count; k++) {
                    if (val.AssetBundleName().Contains(modelPathList[k])) {
                        string RemoveFilepath = temp + "/" + val.AssetBundleName();
                        // The file is looked up under the platform directory by bundle name. A
                        // model spread over several bundles gets its flag set when any one of them
                        // exists.
                        if (File.Exists(RemoveFilepath)) {
                            isDownLoadeds[k] = true;
                            if (isRemove)
                                File.Delete(RemoveFilepath);
                        }
                        // Stops at the first model path the bundle name contains, so one bundle
                        // marks at most one entry.
                        break;
                    }
                }
            }
        }
        return isDownLoadeds;
    }
    /// <summary>
    /// インターネットに通信可能かどうか.
    /// </summary>
    /// <returns></returns>
    public bool IsNetworkConnection()
    {
        // Checks only the reachability state reported by Unity, not whether any server answers.
        return (Application.internetReachability != NetworkReachability.NotReachable);
    }

	/// <summary>
	///  コルーチンの起動.
	/// </summary>
	/// <returns>The download.</returns>
	public IEnumerator StartDownload(List<string> modelPathList, bool isForceFirst) {
        // Passes isCheck false, so DownloadAssetBundleData waits for the download flow to finish
        // and updates the progress value while it runs.
        IsDownloadEnd = false;

        // アセットバンドルデータのダウンロード.
        yield return StartCoroutine(DownloadAssetBundleData(false, modelPathList, isForceFirst));

        IsDownloadEnd = true;
    }

	/// <summary>
	///  コルーチンのログイン.
	/// </summary>
	/// <returns>The login.</returns>
	public IEnumerator StartLogin()
	{
		// Wraps the login in the loading indicator. IsLoginEnd stays false here; StartContinueGame
		// or StartAutoLogin set it later.
		IsLoginEnd = false;

		Loading.Instance.Begin();
		// ログイン処理.
		yield return StartCoroutine(Login());
		Loading.Instance.End();
	}

    /// <summary>
    /// サインインの開始.
    /// </summary>
    /// <param name="saveNo"></param>
    /// <returns></returns>
	public IEnumerator StartContinueGame(int saveNo)
	{
		// Returns at once if a previous continue or auto login has already finished.
		if (IsLoginEnd) yield break;

		// ローディング開始.
		Loading.Instance.Begin();

		// セーブデータ読み込み.
		UserDataManager.Instance.Load((GameDataManager.SaveType)saveNo);

		//================================================================================================.
		// サーバーから取得した最新情報にする.
		//================================================================================================.
		if(UserDataManager.Instance.GetUserData() == null) {
			// ログイン処理.
            yield return StartCoroutine(LoginContinue(saveNo));
        }

        // Runs whether the save was loaded locally or fetched by LoginContinue. It adds
        // NotPurchased records for Android store items that have none and resets the
        // purchase-check flags.
        InitializeUserPurchaserData();

        // コロハウス対応のストア購入初期化処理.
        yield return StartCoroutine(InitializePurchaserManager());

		// Set only after the store setup coroutine ends, so pollers see login as complete only
		// once restore handling has run or timed out.
		IsLoginEnd = true;

		// ローディング終了.
		Loading.Instance.End();
	}

    /// <summary>
    /// オートログイン時の処理.
    /// </summary>
    /// <returns></returns>
    public IEnumerator StartAutoLogin() {
        if (IsLoginEnd) yield break;

        // ローディング開始.
        Loading.Instance.Begin();

        // Auto login fetches master data itself, then starts the web view file export without
        // waiting for it to finish.
        yield return StartCoroutine(DownloadAllMasterData());

        StartCoroutine(RunCreateWebViewData(null));

        // ログイン処理.
        yield return StartCoroutine(Login());

        // Auto login always uses save slot 0.
        int saveNo = 0;

        // セーブデータ読み込み.
        UserDataManager.Instance.Load((GameDataManager.SaveType)saveNo);

        //================================================================================================.
        // サーバーから取得した最新情報にする.
        //================================================================================================.
        if (UserDataManager.Instance.GetUserData() == null) {
            // ログイン処理.
            yield return StartCoroutine(LoginContinue(saveNo));
            // Unlike StartContinueGame, this path saves the freshly fetched user data right away.
            UserDataManager.Instance.Save();
        }

        InitializeUserPurchaserData();

        // コロハウス対応のストア購入初期化処理.
        yield return StartCoroutine(InitializePurchaserManager());

        IsLoginEnd = true;

        // ローディング終了.
        Loading.Instance.End();
    }


    /// <summary>
    /// ログイン処理開始.
    /// </summary>
    /// <returns></returns>
    private IEnumerator Login()
	{
		string uuid = null;
		//===========================================================================.
		// UUID取得.
		//===========================================================================.
		uuid = UserSaveData.GetString(UserSaveData.SaveNumber.UUID, string.Empty, GameDataManager.SaveType.Number1);
		// A missing UUID is replaced by a new GUID that is saved at once, so later requests and
		// LoginContinue send the same value.
		if (string.IsNullOrEmpty(uuid))
		{
			// UnityエディタでUUIDが取れなくなるのでそのかわりにGUIDを発行する.
			uuid = Guid.NewGuid().ToString();
			UserSaveData.Set(UserSaveData.SaveNumber.UUID, uuid, GameDataManager.SaveType.Number1);
			UserSaveData.Save();
		}

		//======================================================================================================.
		// サーバー情報取得処理（クライアントバージョン不一致やメンテナンスチェック）.
		//======================================================================================================.
		if (GameConstantDatabase.ToInt("MESSAGE_GET_SERVER_INFO") != 0) {
			// The server-info request runs only when the MESSAGE_GET_SERVER_INFO constant is
			// non-zero. With it off, host names, maintenance state and the time gap stay unset.
			var msg = new MessageGetServerInfo(
				new MessageGetServerInfo.MessageSendData()
				{
					platform_id = ClientType.Android,
					uuid = uuid,
					version = NetworkDefinition.CLIENT_VERSION,
				}
			);
			msg.IsRetryWithConnectionError = true;
			yield return StartCoroutine(msg.Send());

            if (!msg.IsSuccess) {
				FatalError.ReportBreak(GameErrorCode.GetServerInfoFailed, "サーバー情報取得失敗");
			} else {
				var receiveData = (MessageGetServerInfo.MessageReceiveData)msg.ReceiveData;
				ClientUpdateLocation = receiveData.client_update_location;
				HostName = receiveData.hostname;
				AssetBundleHostName = receiveData.asset_bundle_hostname;
	            ResourceHostName = receiveData.resources_hostname;
	            IsMaintenance =
					receiveData.maintenance_state == MessageGetServerInfo.MessageReceiveData.MaintenanceState.Maintenance ? true : false;

				// ServerTime is converted to local time before DateTime.Now is subtracted. For
				// example, a server clock 90 seconds ahead gives a gap of +90 seconds.
				TimeGapForServer = msg.ServerTime.ToLocalTime() - DateTime.Now;
				IsSettledTimeGapForServer = true;

				if (IsSettledTimeGapForServer) {
				}
			}

			// メンテナンスチェック.
			if (IsMaintenance) {
				Debug.Log("メンテナンス中");
				// During maintenance the coroutine ends here, before any account lookup or user
				// creation.
				yield break;
			}
		}
		//===========================================================================.
		// 問題が無ければ会員登録or引き継ぎ処理.
		//===========================================================================.
		int profileHonorific = UserSaveData.GetInt(UserSaveData.SaveNumber.Profile, 0, GameDataManager.SaveType.Number1);
		// A stored 0 means no honorific has been saved yet, so 1 is written as the default; that
		// value is also sent when a user is created.
		if (profileHonorific == 0) {
			profileHonorific = 1;	// デフォルト1.
			UserSaveData.Set(UserSaveData.SaveNumber.Profile, profileHonorific, GameDataManager.SaveType.Number1);
		}

		// The account ID is saved by RunAccountSignUp. A value of 0 means there has been no
		// sign-up yet, and the account lookup below is skipped.
		int accountID = UserSaveData.GetInt(UserSaveData.SaveNumber.AccountID, 0, GameDataManager.SaveType.Number1);

		//========================================================.
		// アカウント情報取得（存在した場合）.
		//========================================================.
		if (accountID > 0)
		{
			var msg = new MessageAccountGetAccountData(
				new MessageAccountGetAccountData.MessageSendData()
				{
					uuid = uuid,
				}
			);
			msg.IsRetryWithConnectionError = true;
			yield return StartCoroutine(msg.Send());

			if (!msg.IsSuccess)
			{
				FatalError.ReportBreak(GameErrorCode.GetAccountDataFailed, "MessageAccountGetAccountData失敗");
			}
			else
			{
				var receiveData = (MessageAccountGetAccountData.MessageReceiveData)msg.ReceiveData;

				// アカウントデータのセット.
				AccountDataManager.Instance.SetAccountData(receiveData.account_data);
				AccountDataManager.Instance.Save();

				if (receiveData.account_data_list != null)
				{
					Debug.Log("GameManager:Login: receiveData.account_data_list.Count" + receiveData.account_data_list.Count);
				}
				else
				{
					Debug.Log("GameManager:Login: receiveData.account_data_list = null");
				}
			}
		}

		//会員情報の無いLevel5IDなしの引き継ぎユーザーを生成.
		if (!AccountDataManager.Instance.IsLevel5IDAccountSelect())
		{
			List<AccountUser> accountUsers = AccountDataManager.Instance.GetAccountUserList();
			// A user is created only when the account user list exists and is empty; a null list
			// skips creation. The nickname sent is a single full-width space.
			if (accountUsers != null && accountUsers.Count <= 0)
			{
				var msg = new MessageAccountCreateUser(
					new MessageAccountCreateUser.MessageSendData()
					{
						uuid = uuid,
						account_id = accountID,
						nickname = "　",
						honorific_id = profileHonorific,
					}
				);
				msg.IsRetryWithConnectionError = true;
				yield return StartCoroutine(msg.Send());

				if (!msg.IsSuccess)
				{
					FatalError.ReportBreak(GameErrorCode.GetAccountDataFailed, "MessageAccountCreateUser失敗");
				}
				else
				{
					var receiveData = (MessageAccountCreateUser.MessageReceiveData)msg.ReceiveData;

					// アカウントデータのセット.
					AccountDataManager.Instance.SetAccountData(receiveData.account_data);
				}
			}
		}
	}
    /// <summary>
    /// ログイン処理開始.
    /// </summary>
    /// <returns></returns>
    private IEnumerator LoginContinue(int saveNo)
    {
        //======================================================================.
        // サーバーから最新データ取得.
        //======================================================================.
        var accountUser = AccountDataManager.Instance.GetAccountUser(saveNo);

        // If this slot has no account user, the login request is skipped, but SetupUserData below
        // still runs.
        if (accountUser != null)
        {
            string uuid = UserSaveData.GetString(UserSaveData.SaveNumber.UUID, string.Empty, GameDataManager.SaveType.Number1);
            if (string.IsNullOrEmpty(uuid))
            {
				// UnityエディタでUUIDが取れなくなるのでそのかわりにGUIDを発行する.
				uuid = Guid.NewGuid().ToString();
				UserSaveData.Set(UserSaveData.SaveNumber.UUID, uuid, GameDataManager.SaveType.Number1);
				UserSaveData.Save();
			}
			int profileHonorific = UserSaveData.GetInt(UserSaveData.SaveNumber.Profile, 0, GameDataManager.SaveType.Number1);
			if (profileHonorific == 0)
			{
				profileHonorific = 1;	// デフォルト1.
				UserSaveData.Set(UserSaveData.SaveNumber.Profile, profileHonorific, GameDataManager.SaveType.Number1);
				UserSaveData.Save();
			}

			var msg = new MessageAccountLogin(
                new MessageAccountLogin.MessageSendData()
                {
                    uuid = uuid,
                    account_id = AccountDataManager.Instance.GetAccountID(),
                    save_no = saveNo,
                    user_id = accountUser.user_id,
                    language = "ja",
                }
            );
			msg.IsRetryWithConnectionError = true;
            yield return StartCoroutine(msg.Send());

            if (!msg.IsSuccess)
			{
				FatalError.ReportBreak(GameErrorCode.LoginMessageFailed, "ログイン失敗");
            }
			else
			{
				//================================================================================================.
				// ユーザーデータ保存処理.
				//================================================================================================.
				var receiveData = (MessageAccountLogin.MessageReceiveData)msg.ReceiveData;
				// The save number is set before InitEachConfig runs, because InitEachConfig reads
				// GetSaveNo to choose the per-slot graphic setting.
				UserDataManager.Instance.SetUserID(accountUser.user_id);
				UserDataManager.Instance.SetSaveNo(saveNo);
				UserDataManager.Instance.SetUserData(receiveData.user, msg.ServerTime);
				UserDataManager.Instance.SetUserHonorificID(profileHonorific);
				UserDataManager.Instance.SetUserPremiumYmoney(receiveData.premium_ymoney);

				// コンフィグ初期化.
				InitEachConfig();

				// IsSession reports a login based on this value.
				SessionID = receiveData.session_id;
			}
		}

		//======================================================================.
		// 初期データ取得.
		//======================================================================.
		yield return StartCoroutine(SetupUserData());
	}

	/// <summary>
	/// データをサーバーから取ってきて保存する.
	/// </summary>
	private IEnumerator SetupUserData()
	{
        //======================================================================.
        // ユーザー情報セットアップ.
        //======================================================================.
        UserDataManager.Instance.SetPlatformInfo(ClientType.Android);

        // GeraPoint is reset to 0 on every setup.
        UserDataManager.Instance.SetGeraPoint(0);

        //======================================================================.
        // ユーザーアイテム取得.
        //======================================================================.
        {
			// Each block below sends one request and waits for it before the next starts, so user
			// data arrives in a fixed order: items, musics, youkai, medals, medal albums, units,
			// areas and stages, music results, then missions.
			var msg = new MessageItemGetUserItems(null);
			msg.IsRetryWithConnectionError = true;
            yield return StartCoroutine(msg.Send());

            if (!msg.IsSuccess)
			{
				FatalError.ReportBreak(GameErrorCode.LoginGetUserItemsFailed, "MessageItemGetUserItems失敗");
            }
			else
			{
				var receiveData = (MessageItemGetUserItems.MessageReceiveData)msg.ReceiveData;
				UserDataManager.Instance.SetUserItems(receiveData.user_items);
			}
		}
        //======================================================================.
        // 楽曲情報取得.
        //======================================================================.
        {
            var msg = new MessageItemGetUserMusics(null);
			msg.IsRetryWithConnectionError = true;
            yield return StartCoroutine(msg.Send());

            if (!msg.IsSuccess)
			{
				FatalError.ReportBreak(GameErrorCode.LoginGetUserMusicsFailed, "MessageItemGetUserMusics失敗");
            }
			else
			{
				var receiveData = (MessageItemGetUserMusics.MessageReceiveData)msg.ReceiveData;

				UserDataManager.Instance.SetUserMusics(receiveData.user_musics);
				UserDataManager.Instance.SetUserMusicScores(receiveData.user_music_scores);

				// 自店舗になっている楽曲取得処理.
				List<UserMusicData> uMusicDataList = new List<UserMusicData>();
				List<UserMusicData> userMusicDataList = UserSaveData.GetUserMusicDataList(UserSaveData.SaveNumber.UserMusicDataList);
				// An empty or absent saved list means this device has never stored a song order,
				// so the order is built from the server's song list instead.
				bool isInitialize = (userMusicDataList == null || userMusicDataList.Count == 0) ? true : false;

				if (isInitialize)
				{
					int[] musicIds = null;
					musicIds = new int[receiveData.user_musics.Count];

					for (int i=0 ; i<receiveData.user_musics.Count; ++i)
					{
						musicIds[i] = receiveData.user_musics[i].music_id;
					}

					// なければ追加.
					for(int i=0; i < musicIds.Length; ++i)
					{
						// 設定されている楽曲が毎回変わらないように制御.
						UserMusicData userMusicData = new UserMusicData();
						userMusicData.music_id = musicIds[i];
						userMusicData.music_status = (int)UserMusicDataStatus.Release;
						// release_index follows the server order: the first song gets 0, the next
						// 1, and so on. Later launches reuse the saved list, which keeps this
						// order stable.
						userMusicData.release_index = i;
						uMusicDataList.Add(userMusicData);
					}

					UserDataManager.Instance.UpdateUserMusicDatas(uMusicDataList);
					UserSaveData.Set(UserSaveData.SaveNumber.UserMusicDataList, uMusicDataList);

					// On the first build the release counter starts at 1 and is saved with the
					// list.
					UserDataManager.Instance.SetCurrentMusicReleaseIndex(1);
					UserSaveData.Set(UserSaveData.SaveNumber.CurrentMusicReleaseIndex, 1, GameDataManager.SaveType.Number1);

					UserSaveData.Save();
				}
				else {
					//ロードした楽曲の並び順のデータを、読み込んでいく.uMusicDataListに格納.
					uMusicDataList = userMusicDataList;
					// The saved order is reused as it is; this branch does not add songs that are
					// newly owned on the server.
					UserDataManager.Instance.SetUserMusicData(uMusicDataList);
					// データベースを更新( この中でローカルデータの書き込みも行います)
					UserDataManager.Instance.UpdateUserMusicDatas(uMusicDataList);

					// セーブデータ取得.
					UserDataManager.Instance.SetCurrentMusicReleaseIndex(UserSaveData.GetInt(UserSaveData.SaveNumber.CurrentMusicReleaseIndex, 0, GameDataManager.SaveType.Number1));
				}
			}
		}
        //======================================================================.
        // 艇員ユーザー情報取得.
        //======================================================================.
        {
			var msg = new MessageYoukaiGetUserYoukais(null);
			msg.IsRetryWithConnectionError = true;
            yield return StartCoroutine(msg.Send());

            if (!msg.IsSuccess)
			{
				FatalError.ReportBreak(GameErrorCode.LoginGetUserYoukaisFailed, "MessageYoukaiGetUserYoukais失敗");
            }
			else
			{
				var receiveData = (MessageYoukaiGetUserYoukais.MessageReceiveData)msg.ReceiveData;
				UserDataManager.Instance.SetUserYoukais(receiveData.user_youkais);
			}
		}
        //======================================================================.
        // 楽器ユーザー情報取得.
        //======================================================================.
        {
			var msg = new MessageItemGetUserMedals(null);
			msg.IsRetryWithConnectionError = true;
            yield return StartCoroutine(msg.Send());

            if (!msg.IsSuccess)
			{
				FatalError.ReportBreak(GameErrorCode.LoginGetUserMedalFailed, "MessageItemGetUserMedals失敗");
            }
			else
			{
				var receiveData = (MessageItemGetUserMedals.MessageReceiveData)msg.ReceiveData;
				UserDataManager.Instance.SetUserMedals(receiveData.user_medals);
			}
		}
        //======================================================================.
        // 楽器アルバム情報取得.
        //======================================================================.
        {
			var msg = new MessageYoukaiGetUserMedalAlbums(null);
			msg.IsRetryWithConnectionError = true;
            yield return StartCoroutine(msg.Send());

            if (!msg.IsSuccess)
			{
				FatalError.ReportBreak(GameErrorCode.LoginGetUserMedalAlbumFailed, "MessageYoukaiGetUserMedalAlbums失敗");
            }
			else
			{
				var receiveData = (MessageYoukaiGetUserMedalAlbums.MessageReceiveData)msg.ReceiveData;
				UserDataManager.Instance.SetUserMedalAlbumSections(receiveData.medal_album_sections);
			}
		}
        //======================================================================.
        // ユニット情報取得.
        //======================================================================.
        {
			var msg = new MessageYoukaiGetUserUnits(null);
			msg.IsRetryWithConnectionError = true;
            yield return StartCoroutine(msg.Send());

            if (!msg.IsSuccess)
			{
				FatalError.ReportBreak(GameErrorCode.LoginGetUserUnitFailed, "MessageYoukaiGetUserUnits失敗");
            }
			else
			{
				var receiveData = (MessageYoukaiGetUserUnits.MessageReceiveData)msg.ReceiveData;
				UserDataManager.Instance.SetUserUnits(receiveData.user_units);
			}
		}
		//======================================================================.
		// マップ、ステージ情報取得.
		//======================================================================.
		{
			// サーバーアクセス(ユーザーステージ情報取得).
			var msg = new MessageQuestGetAreaStageStates(null);
			msg.IsRetryWithConnectionError = true;
			yield return StartCoroutine(msg.Send());

			if(!msg.IsSuccess)
			{
				FatalError.ReportBreak(GameErrorCode.LoginGetUserAreasStagesFailed, "MessageQuestGetAreaStageStates失敗");
            }
			else
			{
				var receiveData = (MessageQuestGetAreaStageStates.MessageReceiveData)msg.ReceiveData;
				UserDataManager.Instance.SetUserAreas(receiveData.user_areas);
				UserDataManager.Instance.SetUserStages(receiveData.user_stages);
			}
		}

		//======================================================================.
		// フィルター情報取得.
		//======================================================================.
		// ローカル初期化.
		if(UserDataManager.Instance.GetFilterData() == null) {
			// Filter and sort settings are created with default values only when none are loaded.
			UserDataManager.Instance.SetFilterData(new FilterData());
		}

		// ソート情報取得.
		// ローカル初期化.
		if(UserDataManager.Instance.GetSortData() == null) {
			UserDataManager.Instance.SetSortData(new SortData());
		}

		//======================================================================.
		// ローカル情報取得.
		//======================================================================.
		// エリア情報.
		{
			int currentListAreaId = UserDataManager.Instance.GetCurrentAreaID();

			int stageNumber = UserDataManager.Instance.GetCurrentStageNumber();

			int currentUnitNo = UserDataManager.Instance.GetCurrentUnitNo();

			// ローカル初期化.
			if (currentListAreaId == 0) {
				// Area 0 means no local position has been stored yet, so area 1, stage 0 and unit
				// 1 are stored and saved.
				currentListAreaId = 1;
				UserDataManager.Instance.SetCurrentAreaID(currentListAreaId);
				stageNumber = 0;
		       	UserDataManager.Instance.SetCurrentStageNumber(stageNumber);

				currentUnitNo = 1;		// 選択中の艇団.
				UserDataManager.Instance.SetCurrentUnitNo(currentUnitNo);

				UserSaveData.Save();
            }

            // The values are written back even when unchanged, so the manager ends with the three
            // values read above or with their defaults.
            UserDataManager.Instance.SetCurrentAreaID(currentListAreaId);

            UserDataManager.Instance.SetCurrentStageNumber(stageNumber);

            UserDataManager.Instance.SetCurrentUnitNo(currentUnitNo);
		}

		// 称号情報.
		{
			List<int> currentHonorifics = UserSaveData.GetIntList(UserSaveData.SaveNumber.CurrentHonorific, GameDataManager.SaveType.Number1);

			UserDataManager.Instance.SetUserSelectedHonorifics(currentHonorifics);
		}
		//======================================================================.
		// 楽曲結果情報取得.
		//======================================================================.
		{
			var msg = new MessageQuestGetMusicResults(null);
			msg.IsRetryWithConnectionError = true;
            yield return StartCoroutine(msg.Send());

            if (!msg.IsSuccess)
			{
				FatalError.ReportBreak(GameErrorCode.LoginGetUserUnitFailed, "MessageQuestGetMusicResults失敗");
            }
			else
			{
				var receiveData = (MessageQuestGetMusicResults.MessageReceiveData)msg.ReceiveData;
				UserDataManager.Instance.SetUserMusicResult(receiveData.user_music_results);
			}
		}

		//======================================================================.
		// 課金ユーザー情報初期化.
		//======================================================================.
		if (UserDataManager.Instance.GetUserPurchaseList().Count <= 0)
		{
			//======================================================================.
			// 課金ユーザー情報初期化（ゲラポイントショップ）.
			//======================================================================.
			List<MasterData.GpShop> gpShopList = GpShopDatabase.GetAllGpShopData();
			// Only when the purchase list is empty, every GP shop item and every real-money shop
			// item gets a NotPurchased record. Unlike InitializeUserPurchaserData, this step does
			// not filter by platform.
			foreach (var gpShop in gpShopList)
			{
				UserPurchase purchase = new UserPurchase(gpShop.Id(), (int)ShopController.SceneType.GP, (int)ShopState.NotPurchased);
				UserDataManager.Instance.UpdateUserPurchaseList(purchase);
			}

			//======================================================================.
			// ユーザー情報初期化（リアルマネーショップ）.
			//======================================================================.
			List<MasterData.RealMoneyShop> realMoneyShopDataList = RealMoneyShopDatabase.GetAllRealMoneyShopDataList();
			foreach (var realMoneyShopData in realMoneyShopDataList)
			{
				UserPurchase purchase = new UserPurchase(realMoneyShopData.Id(), (int)ShopController.SceneType.DLC, (int)ShopState.NotPurchased);
				UserDataManager.Instance.UpdateUserPurchaseList(purchase);
			}
		}

		//======================================================================.
		// ミッション情報取得.
		//======================================================================.
		{
			var msg = new MessageMissionGetUserMissions(null);
			msg.IsRetryWithConnectionError = true;
            yield return StartCoroutine(msg.Send());

            if (!msg.IsSuccess)
			{
				FatalError.ReportBreak(GameErrorCode.GetUserMissionApiFailed, "ミッション情報取得API失敗");
            }
			else
			{
				var receiveData = (MessageMissionGetUserMissions.MessageReceiveData)msg.ReceiveData;
				UserDataManager.Instance.SetUserMissions(receiveData.user_missions);
			}
	    }
	}

    /// <summary>
    /// ストア決済管理クラス初期化.
    /// </summary>
    /// <returns></returns>
    public IEnumerator InitializePurchaserManager()
    {
        //-------------
        // 購入初期化.
        //-------------
        // 購入管理クラスのインスタンスを登録.
        if (!PurchaserManager.Instance.IsInitializeSuccess()) {
            // Store initialization starts only if it has not already succeeded; the loop below
            // waits in either case.
            PurchaserUtility.PurchaserManagerInitialize();
        }

        bool isLoop = true;
        float time = 0;

        // Polls once per frame until initialization ends. time adds Time.deltaTime each frame and
        // stops the wait once it reaches PurchasesInitRestoreTimeOut.
        while (isLoop) {
            // ストア決済管理クラスの初期化が終わったか.
            if (PurchaserManager.Instance.IsInitializeEnd()) {
                isLoop = false;
            }

            yield return 0;

            time += Time.deltaTime;

            // タイムアウト.
            if (time >= PurchasesInitRestoreTimeOut) {
                Debug.Log("PurchaserManagerInitialize Timeout");
                isLoop = false;
            }
        }

        // Waits nine more frames before asking for a restore, because the pre-decrement stops the
        // loop when the counter reaches 0.
        int waitCount = 10;

        while (--waitCount > 0) {
            yield return null;
        }

        //------------------
        // リストア初期化.
        //------------------
        bool isWait = true;
        // 未承認の課金を確認.
        // リストの結果返してリストアした課金品を反映させる必要がある時は、callbackを設定する.
        PurchaserManager.BuyFailureResult result = PurchaserManager.Instance.RestorePurchases(
            (Product[] products) =>
            {
                // Only the first product is passed as the lead item, with the whole array
                // alongside it. isWait is cleared in every case so that the wait below can end.
                if (products != null) {
                    StartCoroutine(PurchaserUtility.RunPurchaseAtAppStore(products[0], products));
                }

                isWait = false;
            });

        // 進捗状況を待つ場合は、callbackの処理終了を待つ.
        if (result == PurchaserManager.BuyFailureResult.None) {
            // The callback wait happens only when RestorePurchases returned None; any other result
            // goes straight to the pending check. The timeout counts on from the time already
            // spent above.
            while (isWait) {
                yield return null;

                time += Time.deltaTime;

                // タイムアウト.
                if (time >= PurchasesInitRestoreTimeOut) {
                    Debug.Log("RestorePurchases Timeout");
                    isWait = false;
                }
            }
        }
        // Pending products go to the Google Play purchase flow only when the restore call reported
        // NonSupport.
        Product[] pendingProducts = PurchaserManager.Instance.GetPendingProducts();

        if (pendingProducts != null && result == PurchaserManager.BuyFailureResult.NonSupport){
            StartCoroutine(PurchaserUtility.RunPurchaseAtGooglePlay(pendingProducts[0], pendingProducts));
        }
    }

    /// <summary>
    /// アセットバンドルデータをダウンロードする.
    /// </summary>
    /// <returns>The asset bundle data.</returns>
    private IEnumerator DownloadAssetBundleData(bool isCheck, List<string> modelPathList, bool isForceFirst)
	{
        Singleton<AssetBundleManager>.Instance.Init();

		//========================================================================================================.
		// アセットバンドル用マスタファイル.
		//========================================================================================================.
		List<AssetBundleDataStructure.AssetBundleVersionData> assetBundleVersionList = new List<AssetBundleDataStructure.AssetBundleVersionData>();

		// ダウンロードオブジェクトをセット（アセットバンドルファイル).
		string temp = Singleton<AssetBundleManager>.Instance.GetPlatformDirectoryPath();
		// Builds the list handed to AssetBundleManager. A bundle is included when no model list is
		// given, when isForceFirst is false, or when it is not a youkai bundle. For a forced model
		// download, a youkai bundle is included only if it matches a requested path and is not
		// already on disk.
		foreach (MasterData.AssetBundleVersionAndroid val in Database<MasterData.AssetBundleVersionAndroid>.GetAllList().Values) {
			bool flg = false;
			if (modelPathList == null || !isForceFirst || !val.AssetBundleName().Contains(AssetBundleYoukaiPath)) {
				flg = true;
			} else {
				// 艇員の場合.
				for (int i = 0; i < modelPathList.Count; i++) {
					if (val.AssetBundleName().Contains(modelPathList[i])) {
						flg = true;
						break;
					}
				}
				if (flg) {
					// 艇員のダウンロード済みファイルは対象外.
					string filePath = temp + "/" + val.AssetBundleName();
					if (File.Exists(filePath)) {
						flg = false;
					}
				}
			}
			if (flg) {
				AssetBundleDataStructure.AssetBundleVersionData assetBundleVersionData =
					new AssetBundleDataStructure.AssetBundleVersionData(
							val.PartitionNumber(),
						val.AssetBundleName(),
						val.AssetBundleHash(),
						val.ResidentCacheNumber(),
						val.PatchNumber()
					);
				assetBundleVersionList.Add(assetBundleVersionData);
			}
		}
		Singleton<AssetBundleManager>.Instance.SetAssetBundleVersionDataList(assetBundleVersionList);

		//========================================================================================================.
		// アセットバンドルのサーバーIP設定
		//========================================================================================================.
		string hashPath = AssetBundleHashDatabase.GetHash();

		// The server URL is a fixed base followed by release/BuildAssetBundles/Android/ and the
		// current bundle hash, so each hash value selects its own folder.
		var builder = new StringBuilder("https://object-storage.example/v1/AUTH_PLACEHOLDER/gerapo_release/");
		builder.Append("release");
		builder.Append("/BuildAssetBundles");
		builder.Append("/Android");
		builder.Append("/");
		builder.Append(hashPath);

		Singleton<AssetBundleManager>.Instance.SetServerURL(builder.ToString());
		// Connection failures during the flow call OnOpenRetryDialog, which shows a dialog and
		// hands control back to the flow when OK is pressed.
		Singleton<AssetBundleManager>.Instance.OpenRetryDialogCallback = OnOpenRetryDialog;

		bool isSuccess = false;

		// ローカルリソースの場合はすぐに終了.
		if (Singleton<AssetBundleManager>.Instance.UseResourceType == AssetBundleManager.ResourceType.LocalAssetBundle)
		{
			// ダウンロード進捗SetActiveの代わりに、ダミー処理.
			if (!isCheck)
			{
				// Local bundles need no download, so progress climbs by a random 0.01 to 0.02 per
				// frame instead. From 0 this takes about 50 to 100 frames; if progress is already
				// at 1.0 the loop does not run.
				while (CurrentDownloadProgress < 1.0f)
				{
					CurrentDownloadProgress += UnityEngine.Random.Range(0.01f, 0.02f);
					yield return null;
				}
			}

			isSuccess = true;
		}
		else
		{
            // アセットバンドルダウンロード開始.
            StartCoroutine (Singleton<AssetBundleManager>.Instance.StartDownloadAssetBundleFlow (isCheck, isForceFirst));

			// With isCheck true, the method does not wait and counts the run as a success.
			if(!isCheck) {
				while (!Singleton<AssetBundleManager>.Instance.ProcessIsDone) {
					int progressMax = Singleton<AssetBundleManager>.Instance.DownloadPartitionCount;
					int progressNow = Singleton<AssetBundleManager>.Instance.DownloadPartitionProgress;
					if (progressMax <= 0) {
						CurrentDownloadProgress = 0;
					} else {
						// Progress is capped at 0.999 so it never shows complete before the flow
						// finishes. For example, 9 of 10 partitions gives 0.9, and 10 of 10 still
						// shows 0.999 until ProcessIsDone is true.
						CurrentDownloadProgress = Mathf.Min((float)progressNow / (float)progressMax, 0.999f);  // 最高progressMax - 1で止める
					}

					yield return null;
				}

				isSuccess = Singleton<AssetBundleManager>.Instance.ProcessIsSuccess;
			}else {
				isSuccess = true;
			}
		}

		// アセットバンドルダウンロード確認.
		if (!isSuccess) {
			Debug.Log("## Error occured => " + Singleton<AssetBundleManager>.Instance.ErrorMessage);
		}

		// Forced to 1.0 on every exit, including failure, so that code waiting on progress
		// finishes.
		CurrentDownloadProgress = 1.0f;
	}

	/// <summary>
	/// アセットバンドル処理がエラーになったときに呼ばれます.ダイアログを開いて、リトライフラグを立ててください.
	/// </summary>
	/// <param name="pushRetryDialogOkButton"></param>
	/// <param name="assetBundlePath"></param>
	/// <param name="assetPath"></param>
	void OnOpenRetryDialog(Action pushRetryDialogOkButton, string assetBundlePath, string assetPath)
	{
		Debug.LogWarning("## AssetBundle process retry : " + assetBundlePath + ", " + assetPath);

		DialogController dialog = null;
		// dialog is assigned before the OK lambda can run, so the handler can close it after
		// resuming the download flow.
		dialog = DialogController.StartDialog(
			"通信できませんでした。\n通信環境の良い場所で\n再度お試しください。",
			() =>
			{
				pushRetryDialogOkButton.Invoke();
				dialog.CloseDialog(null);
			});
	}

	/// <summary>
	/// マスターデータを取得する.
	/// </summary>
	/// <returns>The all master data.</returns>
	private IEnumerator DownloadAllMasterData()
	{
		// サーバーアクセス状態ならばサーバーアクセス.
		if (DatabaseManager.Instance.NowState == DatabaseManager.DatabaseAccessType.ServerAccess)
		{
			// With server access, binary master data is fetched only when the
			// MESSAGE_GET_MASTER_DATA constant is non-zero; otherwise local data is loaded.
			// Database states other than the two tested here do nothing.
			if (GameConstantDatabase.ToInt("MESSAGE_GET_MASTER_DATA") != 0) {
                var msg = new MessageGetMasterData(null);
                msg.IsBinaryReceive = true;
                msg.IsRetryWithConnectionError = true;
                yield return StartCoroutine(msg.Send());
                if (!msg.IsSuccess) {
                    // マスターデータのダウンロード失敗.
                    Debug.Log("Error!!");
                    FatalError.ReportBreak(GameErrorCode.GetMasterDataFailed, "マスターデータ取得失敗");
                }
			}
            else
            {
				DatabaseManager.Instance.LoadMasterDataFromLocal();
			}
		}
		else if (DatabaseManager.Instance.NowState == DatabaseManager.DatabaseAccessType.LocalServerAccess)
		{
			DatabaseManager.Instance.LoadMasterDataFromLocal();
		}
    }

	/// <summary>
	/// アカウント作成プロトコル.
	/// </summary>
	/// <returns></returns>
	public IEnumerator RunAccountSignUp()
	{
		// Sends the saved UUID, so Login must have stored one first; otherwise an empty string is
		// sent.
		string uuid = UserSaveData.GetString(UserSaveData.SaveNumber.UUID, string.Empty, GameDataManager.SaveType.Number1);
		var msg = new MessageAccountSignUp(
			new MessageAccountSignUp.MessageSendData()
			{
				uuid = uuid,
			}
		);
		msg.IsRetryWithConnectionError = true;
		yield return StartCoroutine(msg.Send());

		if (!msg.IsSuccess)
		{
			FatalError.ReportBreak(GameErrorCode.SignUpMessageFailed, "サインアップ失敗");
		}
		else
		{
			var receiveData = (MessageAccountSignUp.MessageReceiveData)msg.ReceiveData;
			// アカウントデータのセット.
			AccountDataManager.Instance.SetAccountData(receiveData.account_data);

			// The new account ID is saved so that the next Login takes the account lookup branch.
			int accountID = receiveData.account_data.account_id;
			UserSaveData.Set(UserSaveData.SaveNumber.AccountID, accountID, GameDataManager.SaveType.Number1);
			UserSaveData.Save();
		}
	}

    /// <summary>
    /// ユーザー停止ダイアログ文言作成.
    /// </summary>
    /// <param name="date"></param>
    /// <returns></returns>
    public static string ToPattern(DateTime date)
    {
        // Uses a fixed year/month/day hour:minute:second pattern with a 24-hour clock and zero
        // padding. In a .NET custom format, '/' and ':' are replaced by the current culture's
        // separators.
        return date.ToString("yyyy/MM/dd HH:mm:ss");
    }

    public IEnumerator BackToTitleScene()
	{
		// Changes scene only when the title screen is not already current; the coroutine itself
		// ends in the same frame.
		if (GameSceneManager.Instance.CurrentSceneName != GameSceneName.Title) {
			// タイトルへ移行.
			GameSceneManager.Instance.ChangeScene (
				GameSceneName.Title,
				null,
				false,
				true,
				true,
				false,
				false
			);
		}

		yield break;
	}
	/// <summary>
	/// セッション確認.
	/// </summary>
	/// <returns><c>true</c>, if session was ised, <c>false</c> otherwise.</returns>
	public bool IsSession()
	{
		// セッション値があるかどうかでログインしているかを判定.
		return SessionID != null;
	}

	/// <summary>
	/// アプリ初回起動チェック.
	/// </summary>
	/// <returns><c>true</c>, if first start was ised, <c>false</c> otherwise.</returns>
	public bool IsFirstStart()
	{
		// FirstStart reads 0 until SetFirstStart writes 1.
		return UserSaveData.GetInt(UserSaveData.SaveNumber.FirstStart, 0, GameDataManager.SaveType.Number1) == 0;
	}

    /// <summary>
    /// ダウンロード完了フラグ設定.
    /// </summary>
    public void SetIsDownloadEnd(bool isDownloadEnd)
	{
		IsDownloadEnd = isDownloadEnd;
	}

	/// <summary>
	/// アプリ初回起動設定.
	/// </summary>
	public void SetFirstStart()
	{
		UserSaveData.Set(UserSaveData.SaveNumber.FirstStart, 1, GameDataManager.SaveType.Number1);
		UserSaveData.Save();
	}

	/// <summary>
	/// 楽曲情報設定.
	/// </summary>
	public void SetMusicMode(MusicMode musicMode)
	{
		CurrentMusicMode = musicMode;
	}

	/// <summary>
	/// バトルモードかどうか.
	/// </summary>
	/// <returns><c>true</c>, if live battle mode was ised, <c>false</c> otherwise.</returns>
	public bool IsLiveBattleMode()
	{
		return CurrentMusicMode == MusicMode.LiveBattle;
	}

	/// <summary>
	/// レッスンモードかどうか.
	/// </summary>
	/// <returns><c>true</c>, if lesson mode was ised, <c>false</c> otherwise.</returns>
	public bool IsRhythmMode()
	{
		return CurrentMusicMode == MusicMode.Rhythm;
	}

	/// <summary>
	/// 規約同意を調べる.
	/// </summary>
	/// <returns><c>true</c>, if agreement version was checked, <c>false</c> otherwise.</returns>
	public bool CheckAgreementVersion()
	{
		// ソーシャルゲーム利用規約に同意を保存するバージョン.
		bool check = false;
		string agreementVersion = string.Empty;

		agreementVersion = UserSaveData.GetString(UserSaveData.SaveNumber.AgreementVersion, string.Empty, GameDataManager.SaveType.Number1);
		string constVersion = GameConstantDatabase.GetString("TITLE_AGREEMENT_VERSION");

		// Agreement counts only when a non-empty saved version exactly equals
		// TITLE_AGREEMENT_VERSION, so changing that constant asks for agreement again.
		if (!string.IsNullOrEmpty(agreementVersion) && agreementVersion == constVersion) {
			check = true;
		}

		return check;
	}

	/// <summary>
	/// 数字データを受け取りイメージ等に変更する.
	/// </summary>
	public IEnumerator CoSetNumber(
		List<Image> imageNumbers,
		int number,
		SpriteTextCategory category,
		List<Image> spriteTexts = null
	)
	{
		// A null or empty image list does nothing.
		if (imageNumbers == null || imageNumbers.Count <= 0) {
			yield break;
		}

		// Clamps the number to the largest value the digit count can show; for example, three
		// images cap 1234 at 999.
		int scoreMax = (int)Math.Pow(10, imageNumbers.Count) - 1;
		number = Math.Min(number, scoreMax);

		// 表示済みの桁があるかどうか.
		bool isFlag = false;

		// Walks from the highest digit down. digit is the place value position (3 means hundreds
		// with three images), and idx = digit - 1, so imageNumbers[0] holds the ones digit.
		for (int i = 0; i < imageNumbers.Count; ++i) {
			// 数字の桁数を調べる.
			int digit = imageNumbers.Count - i;

			// 10のべき乗で計算します.
			int digitNum1 = (int)Math.Pow(10, digit);
			// Example with three images and 42: the hundreds digit is 42 % 1000 / 100 = 0 and is
			// hidden, the tens digit is 42 % 100 / 10 = 4, and the ones digit is 42 % 10 / 1 = 2;
			// both of the last two are shown.
			int digitNum2 = digitNum1 / 10;

            // 各桁の数字を算出.
			int tempNum = number % digitNum1 / digitNum2;
			// 配列の0起動なので-1しておく.
			int idx = digit - 1;

			// 0以外、または最後の一桁目.
			if (isFlag || tempNum > 0 || i == imageNumbers.Count - 1) {
				// 表示.
				imageNumbers[idx].gameObject.SetActive(true);

				// Leading zeros stay hidden. A digit is shown once isFlag is set, when it is
				// non-zero, or when it is the ones digit, so 0 shows as a single 0 and 105 keeps
				// its inner 0. Without spriteTexts, the sprite comes from AtlasDataManager by
				// category and digit.
				if (spriteTexts == null) {
					// 数値に対応した画像の読み込み.
					Sprite loadSprite = null;

					// Retries the atlas lookup every frame until a sprite comes back, so this
					// coroutine keeps waiting while the atlas is not loaded.
					while (!loadSprite) {
						// 数値に対応した画像をAtlasDataManagerから取得.
						loadSprite = Singleton<AtlasDataManager>.Instance.GetSpriteTextNumber (category, tempNum);
						yield return null;
					}
					// 数字を画像に反映させる.
					imageNumbers[idx].sprite = loadSprite;
				} else {
					// With spriteTexts, the digit is used as an index into that list. If the list
					// is shorter than the digit, the image keeps its previous sprite.
					if (spriteTexts.Count > tempNum) {
						imageNumbers[idx].sprite = spriteTexts[tempNum].sprite;
					}
				}
				// フラグ変更.
				isFlag = true;
			} else {
				// 非表示.
				imageNumbers[idx].gameObject.SetActive(false);

			}
		}
	}

	/// <summary>
	/// 数字データを受け取りイメージ等に変更する.
	/// </summary>
	public void SetNumber(
		List<Image> imageNumbers,
		int number,
		SpriteTextCategory category,
		List<Image> spriteTexts = null
	)
	{
		// Uses the same digit layout as CoSetNumber but runs synchronously, so whatever the atlas
		// returns is assigned at once.
		if (imageNumbers == null || imageNumbers.Count <= 0) {
			return;
		}

		int scoreMax = (int)Math.Pow(10, imageNumbers.Count) - 1;
		number = Math.Min(number, scoreMax);

		// 表示済みの桁があるかどうか.
		bool isFlag = false;

		for (int i = 0; i < imageNumbers.Count; ++i) {
			// 数字の桁数を調べる.
			int digit = imageNumbers.Count - i;

			// 10のべき乗で計算します.
			int digitNum1 = (int)Math.Pow(10, digit);
			int digitNum2 = digitNum1 / 10;

            // 各桁の数字を算出.
			int tempNum = number % digitNum1 / digitNum2;
			// 配列の0起動なので-1しておく.
			int idx = digit - 1;

			// 0以外、または最後の一桁目.
			if (isFlag || tempNum > 0 || i == imageNumbers.Count - 1) {
				// 表示.
				imageNumbers[idx].gameObject.SetActive(true);

				if (spriteTexts == null) {
					// 数値に対応した画像をAtlasDataManagerから取得.
					imageNumbers[idx].sprite = Singleton<AtlasDataManager>.Instance.GetSpriteTextNumber (category, tempNum);
				} else {
					if (spriteTexts.Count > tempNum) {
						imageNumbers[idx].sprite = spriteTexts[tempNum].sprite;
					}
				}

				// フラグ変更.
				isFlag = true;
			} else {
				// 非表示.
				imageNumbers[idx].gameObject.SetActive(false);

			}
		}
	}

	/// <summary>
	/// Resets the debug play switches. AppealWazaCount goes back to 2, not to the field's initial
	/// 5.
	/// </summary>
	public void ResetIngameSetting(){
        SePlay = true;
        BgmPlay = true;
        VoicePlay = true;

        ButtonOmenTime = 500;
        IsButtonStartScaling = true;

        AppealWazaCount = 2;

        ButtonOmenNumber = false;
        IngameDebugWindow = false;
    }
    /// <summary>
    /// サウンド設定初期化.
    /// </summary>
    public void InitCommonConfig()
	{
        // BGM
        int currentBgmVolume = UserSaveData.GetInt(UserSaveData.SaveNumber.CurrentBgmVolume, 0, GameDataManager.SaveType.Number1);
		// A stored 0 means the value was never set, so the default is stored through
		// UserSaveData.AllUserSaveData before use.
		if (currentBgmVolume == 0) {
			currentBgmVolume = InitialBgmVolume;
            UserSaveData.AllUserSaveData(UserSaveData.SaveNumber.CurrentBgmVolume, currentBgmVolume);
		}
        // 0～100の値のデータをスライドバーの設定値に変換.
		currentBgmVolume -= 1;
		// Stored values run one above the slider. For example, 51 becomes slider value 50 and
		// volume 0.5, and a stored 1 becomes slider value 0 and silence.
		Singleton<UserDataManager>.Instance.SetBgmVolume(currentBgmVolume);
		Singleton<SoundManager>.Instance.SetBgmVolume(currentBgmVolume / 100f);

        // SE
        int currentSeVolume = UserSaveData.GetInt(UserSaveData.SaveNumber.CurrentSeVolume, 0, GameDataManager.SaveType.Number1);
		if (currentSeVolume == 0) {
			currentSeVolume = InitialSeVolume;
            UserSaveData.AllUserSaveData(UserSaveData.SaveNumber.CurrentSeVolume, currentSeVolume);
        }
        // 0～100の値のデータをスライドバーの設定値に変換.
		currentSeVolume -= 1;
		Singleton<UserDataManager>.Instance.SetSeVolume(currentSeVolume);
		Singleton<SoundManager>.Instance.SetSeVolume(currentSeVolume / 100f);

		// タップSE.
		int currentTapSeVolume = UserSaveData.GetInt(UserSaveData.SaveNumber.CurrentTapSeVolume, 0, GameDataManager.SaveType.Number1);
		if (currentTapSeVolume == 0) {
			currentTapSeVolume = InitialTapSeVolume;
			UserSaveData.AllUserSaveData(UserSaveData.SaveNumber.CurrentTapSeVolume, currentTapSeVolume);
		}
		// 0～100の値のデータをスライドバーの設定値に変換.
		currentTapSeVolume -= 1;
		Singleton<UserDataManager>.Instance.SetTapSeVolume(currentTapSeVolume);
		Singleton<SoundManager>.Instance.SetTapSeVolume(currentTapSeVolume / 100f);

        // Runs for save types 0, 1 and 2. Each pass calls SetTimingPoint and SetAdjustTimeConfig,
        // so the values from the last pass are the ones left in place.
        for (int i = 0; i < 3; ++i) {
			// タイミング.
			int currentTimingPoint =
				UserSaveData.GetInt(UserSaveData.SaveNumber.CurrentTimingPoint, 0, (GameDataManager.SaveType)i);
			// A stored 0 is replaced by InitialTimingPoint, which is itself 0. Any other value is
			// shifted down by the range width of 100, so 120 becomes 20, and SetAdjustTimeConfig
			// then gets 20 * 20 = 400.
			if (currentTimingPoint == 0) {
				// 0ならば初期化する（初起動時・has key以外）
				currentTimingPoint = InitialTimingPoint;
				UserSaveData.Set(UserSaveData.SaveNumber.CurrentTimingPoint, currentTimingPoint, (GameDataManager.SaveType)i);
				Singleton<UserDataManager>.Instance.SetTimingPoint(currentTimingPoint);
			} else
			{
				// 0～特定の値のデータをスライドバーの設定値に変換.
				Singleton<UserDataManager>.Instance.SetTimingPoint(currentTimingPoint - Math.Abs(TimingMax - TimingMin));
			}

			// 楽曲再生調整時間の設定.
			Singleton<SoundManager>.Instance.SetAdjustTimeConfig(AdjustTimeLimit / TimingMax * Singleton<UserDataManager>.Instance.GetTimingPoint());
		}
	}

	/// <summary>
	/// セーブデータごとのコンフィグ初期化.
	/// </summary>
	private void InitEachConfig()
	{
        // 画面モード取得.
        int graphicMode = 0;
        // Save numbers 1 to 3 each have their own stored graphic mode. Any other save number
        // leaves graphicMode at 0, which is not ON, so full mode is turned off.
        switch (Singleton<UserDataManager>.Instance.GetSaveNo()) {
            case 1:
                graphicMode = UserSaveData.GetInt(UserSaveData.SaveNumber.CurrentGraphicMode1, 0, GameDataManager.SaveType.Number1);
                if (graphicMode == 0) {
                    graphicMode = InitialGraphicMode;
                    UserSaveData.Set(UserSaveData.SaveNumber.CurrentGraphicMode1, graphicMode, GameDataManager.SaveType.Number1);
                }
                break;
            case 2:
                graphicMode = UserSaveData.GetInt(UserSaveData.SaveNumber.CurrentGraphicMode2, 0, GameDataManager.SaveType.Number1);
                if (graphicMode == 0) {
                    graphicMode = InitialGraphicMode;
                    UserSaveData.Set(UserSaveData.SaveNumber.CurrentGraphicMode2, graphicMode, GameDataManager.SaveType.Number1);
                }
                break;
            case 3:
                graphicMode = UserSaveData.GetInt(UserSaveData.SaveNumber.CurrentGraphicMode3, 0, GameDataManager.SaveType.Number1);
                if (graphicMode == 0) {
                    graphicMode = InitialGraphicMode;
                    UserSaveData.Set(UserSaveData.SaveNumber.CurrentGraphicMode3, graphicMode, GameDataManager.SaveType.Number1);
                }
                break;
        }
        
        // Full mode is on only when the stored value equals ON (1); OFF (2) turns it off.
        Singleton<UserDataManager>.Instance.SetIsFullMode(graphicMode == (int)OptionStatus.ON);


        // 視認効果取得.
        int visibilityMode = 0;
		// The visibility mode is keyed by casting the save number to a save type, and it defaults
		// to ON when unset.
		visibilityMode = UserSaveData.GetInt(UserSaveData.SaveNumber.CurrentVisibilityMode, 0, (GameDataManager.SaveType)Singleton<UserDataManager>.Instance.GetSaveNo());
		if (visibilityMode == 0) {
			visibilityMode = InitialVisibilityMode;
			UserSaveData.Set(UserSaveData.SaveNumber.CurrentVisibilityMode, visibilityMode, (GameDataManager.SaveType)Singleton<UserDataManager>.Instance.GetSaveNo());
		}
		Singleton<UserDataManager>.Instance.SetIsVisibilityMode(visibilityMode == (int)OptionStatus.ON);
    }

    /// <summary>
    ///  Streamingassetsからストレージにデータ移動する.
    /// </summary>
    public static void CreateAndroidTermsData()
    {
        // The first three calls create directories; the rest copy single files to
        // persistentDataPath/Android followed by the same relative path.
        TakeOutStreamingAssetFile("/Android/Html/css", true);
        TakeOutStreamingAssetFile("/Android/Html/help", true);
        TakeOutStreamingAssetFile("/Android/Html/png", true);

        TakeOutStreamingAssetFile("/Html/css/common.css", false);
        TakeOutStreamingAssetFile("/Html/css/help.css", false);
        TakeOutStreamingAssetFile("/Html/help/terms_of_service_first.html", false);
        TakeOutStreamingAssetFile("/Html/png/Web_Bg_Pattern.png", false);
    }

    /// <summary>
    /// StreamingAssetのファイルをPersistentDataPathにストレージにもっていくパス
    /// </summary>
    /// <param name="localPath"></param>
    private static void TakeOutStreamingAssetFile(string localPath, bool isCreateDirectory = false) {
        if (isCreateDirectory) {
            // Directory mode creates the path directly under persistentDataPath; the caller passes
            // paths that already begin with /Android.
            string getPath = Application.persistentDataPath + localPath;
            if (!Directory.Exists(getPath)) {
                Directory.CreateDirectory(getPath);
            }
        } else {
            // File mode adds /Android to the output path only, reads the source from
            // streamingAssetsPath, and skips files that already exist.
            string getPath = Application.persistentDataPath + "/Android" + localPath;
            if (!File.Exists(getPath)) {
                string fileNamaPath = Application.streamingAssetsPath + localPath;
                var wwwF = new WWW(fileNamaPath);
                // Busy-waits until the WWW read finishes, since this method is not a coroutine and
                // cannot yield. On Android, streaming assets sit inside the package and must be
                // read through WWW rather than File.
                while (!wwwF.isDone) { }
                File.WriteAllBytes(getPath, wwwF.bytes);
                wwwF.Dispose();
            }
        }
    }

    /// <summary>
    /// WebViewに渡すデータ作成処理.
    /// </summary>
    public void CreateWebViewData(Action createEndCallback)
    {
        StartCoroutine(RunCreateWebViewData(createEndCallback));
    }

    /// <summary>
    /// WebViewに渡すデータ作成処理.
    /// </summary>
    public static IEnumerator RunCreateWebViewData(Action createEndCallback) {
        bool isError = false;
        string errorMessage = string.Empty;

        //バージョンが異なるかどうか
        bool isVerUp = false;
        string versionFilePath = "html/version/HtmlVersion";
        string localVersionStr = UserSaveData.GetString(UserSaveData.SaveNumber.LocalHtmlVersion, string.Empty, GameDataManager.SaveType.Number1);
        string assetVersionStr = string.Empty;
       
        // The version string comes from a bundled text resource and is compared with the version
        // saved after the last export. Any difference forces every file to be written again.
        TextAsset txAssetVer = Resources.Load<TextAsset>(versionFilePath);
        if (txAssetVer.bytes != null) {
            assetVersionStr = txAssetVer.text;
        } else {
            Debug.Log("バージョン読み込み失敗、ローカルのアセットダウンロード保存先の[html/HtmlVersion]ファイルをチェックしてください");
        }

        // An unset local version is empty, so the first run always exports.
        isVerUp = (localVersionStr != assetVersionStr);

        // Android用の特別なフォルダ.
        string osVerStr = string.Empty;
        osVerStr = "/Android/Html";

        // ディレクトリ情報取得、同名のディレクトリが存在しなければ作成.
        List<string> htmlDirectoryList = HtmlInfoDatabase.GetDirectioryList(HtmlCategory.Directoy);
        // Creates each directory listed in the HTML info table under
        // persistentDataPath/Android/Html before any file is written into it.
        for (int i = 0; i < htmlDirectoryList.Count; i++) {
            string savePath = Application.persistentDataPath + osVerStr + htmlDirectoryList[i];
            if (!Directory.Exists(savePath)) {
                Directory.CreateDirectory(savePath);
            }
        }

        // 書き出しが終わったかどうかのフラグリスト.
        List<string> htmlFileNameList = HtmlInfoDatabase.GetDirectioryList(HtmlCategory.FileName);
        List<bool> writeEndFlagList = new List<bool>();
        for (int i = 0; i < htmlFileNameList.Count; i++) {
            writeEndFlagList.Add(false);
        }



        // Htmlファイル、pngなどのファイルをファイル書き出し.
        for (int i = 0; i < htmlFileNameList.Count; i++) {
            // Resource names drop the extension and are prefixed with html. For example, the entry
            // /help/index.html loads Resources path html/help/index and writes to
            // persistentDataPath/Android/Html/help/index.html.
            Debug.Log("読み込み中ファイル:" + htmlFileNameList[i]);

            // 拡張子をとった、資源読み込み用の名前: Htmlの下のディレクトリからファイル名で特定する(ディレクトリ込み).
            string resName = "html" + Path.GetDirectoryName (htmlFileNameList[i]) + "/" + Path.GetFileNameWithoutExtension(htmlFileNameList[i]);

            // 書き出し先のファイル名.
            string writeFileName = Application.persistentDataPath + osVerStr + htmlFileNameList[i];
            Debug.Log("出力ファイル" + writeFileName);

            //バージョン確認、同じで既にファイルを持っていればファイル書き出し処理スキップ
            bool hasFile = File.Exists (writeFileName);
            // A file is written when it is missing or when the version changed; otherwise the
            // existing file is kept.
            if (!hasFile || isVerUp) {
                
                if (Path.GetExtension(htmlFileNameList[i]) == ".png") {

                    //書き出す.
                    Texture2D textureData = Resources.Load<Texture2D>(resName);
                    // PNG entries are loaded as textures and re-encoded, so the texture must be
                    // readable for EncodeToPNG. Text entries are written as their raw bytes.
                    byte[] pngData = textureData.EncodeToPNG();
                    if (pngData != null) {
                        File.WriteAllBytes(writeFileName, pngData);
                    } else {
                        isError = true;
                        errorMessage = writeFileName;
                    }
                    writeEndFlagList[i] = true;
                } else {

                    //Textアセットファイルのロード、書き出し
                    TextAsset txAsset = Resources.Load<TextAsset> (resName);
                    if (txAsset.bytes != null) {
                        File.WriteAllBytes(writeFileName, txAsset.bytes);
                    } else {
                        isError = true;
                        errorMessage = writeFileName;
                    }
                    writeEndFlagList[i] = true;
                }

            } else {
                writeEndFlagList[i] = true;
            }
        }

        //全ファイル書き出し終了待ち
        bool isLoadEnd = false;
        // Every flag is set during the synchronous loop above, so this wait ends after one frame.
        while (!isLoadEnd) {
            yield return 0;

            for (int i = 0; i < writeEndFlagList.Count; i++) {
                if (!writeEndFlagList[i]) {
                    break;
                }
            }
            isLoadEnd = true;
        }

        // The new version is saved only after writing, so a run cut short before this point
        // exports everything again next time.
        if (isVerUp) {
            UserSaveData.Set(UserSaveData.SaveNumber.LocalHtmlVersion, assetVersionStr, GameDataManager.SaveType.Number1);
            UserSaveData.Save();
        }

        if (isError) {
            Debug.LogError("読み込み失敗ファイル:" + errorMessage);
        }

        if (createEndCallback != null) {
            createEndCallback();
        }
    }

	/// <summary>
	/// 現在の照合ステータスを十ランクを返す.
	/// </summary>
	/// <param name="callback">報酬ダイアログ終了時のコールバック.</param>
	public void MELMEZOCheckRewardStatus(Action<int, Action, bool> callback)
	{
		// Uses the status code MelmeZo holds at the time of the call.
		int statusCode = MelmeZo.GetMelmeZoStatusCode();
		MELMEZOCheckRewardStatus(statusCode, callback);
	}

	/// <summary>
	/// 特定の照合ステータスが来た時に十ランクを返す.
	/// </summary>
	/// <param name="statusCode">調べたいL5IDのステータスコード</param>
	/// <param name="callback">報酬ダイアログ終了時のコールバック.</param>
	/// <param name="callback2"></param>
	public void MELMEZOCheckRewardStatus(int statusCode, Action<int, Action, bool> callback, Action callback2 = null)
	{
		// 報酬が存在しているかどうかで分岐する.
		if (statusCode > UserDataManager.Instance.GetCurrentL5RewardStatus()) {
			// Runs only when the status is above the last rewarded rank. RewardDataList is scanned
			// in table order, and the first reward with current < Rank <= statusCode is opened.
			LoadMELMEZORewardDataList();
			foreach (var rewardData in RewardDataList) {
				if (statusCode >= rewardData.Rank && rewardData.Rank > UserDataManager.Instance.GetCurrentL5RewardStatus()) {
					// 報酬を受けていないので、報酬処理を実行する.
					Level5IDRewardDialog = Level5IDRewardGetController.OpenDialog(rewardData, callback);

					// 照合ステータスを最新にしておく.
					UserDataManager.Instance.SetCurrentL5RewardStatus(rewardData.Rank);
					UserDataManager.Instance.Save();

					return;
				}
			}

			// 報酬データがないが照合ステータスは未確認なので受け取ったことにしておく.
			UserDataManager.Instance.SetCurrentL5RewardStatus(statusCode);
			UserDataManager.Instance.Save();

		} else if (callback2 != null) {	// 報酬がなくて呼び出し側がcallback2を指定してたらそれを呼ぶ.
			// callback2 runs only when there is nothing new to reward; the reward and
			// no-reward-data paths do not call it.
			callback2();
		}
	}

	/// <summary>
	/// ゲーム起動レベルにある艇員を選ぶ.
	/// </summary>
	internal int[] GetYoukaiAppealActivations(
		bool isLiveBattle,
		int musicID,
		List<UserYoukai> userYoukais
		)
	{

		// The three result slots hold user youkai IDs, with 0 meaning empty. Live battle returns
		// all zeros.
		int[] results = new int[3];
		//=================================================================================.
		// アピールフィールド発動.
		//=================================================================================.
		int[] randomNumbers = new int[]{ 2, 1, 3, 0, 4 };

		//==============================================.
        // リズムゲームの場合.
        //==============================================.
        if (!isLiveBattle)
        {
			var music = Database<MasterData.Music>.Get(musicID);
			var musicDetail = Database<MasterData.MusicDetail>.Get(music.DetailId());

			// The rush and high arrays are indexed by position in userYoukais, so that list must
			// hold at most five entries. Positions that fall into neither tier stay 0.
			int[] rushYoukaiIds = new int[5];
			int[] highYoukaiIds = new int[5];

			var rushCount = 0;
			var highCount = 0;

			for (int n = 0; n < userYoukais.Count; ++n){
				var youkai = Database<MasterData.Youkai>.Get(userYoukais[n].youkai_id);
				var instrumentModel = Database<MasterData.InstrumentModel>.Get(youkai.InstrumentModelId());

				int matchCount = 0;

				// A youkai matching both the song attribute and the first recommended instrument
				// category goes to rush; one that matches only one of them goes to high.
				if (youkai.YoukaiAttribute() == musicDetail.SongAttribute()) {
					matchCount++;
				}

				if (instrumentModel.Category() == musicDetail.RecommendationInstId1()) {
					matchCount++;
				}

				if (matchCount == 2) {
					rushYoukaiIds[n] = userYoukais[n].id;
					rushCount++;
				} else if(matchCount == 1){
					highYoukaiIds[n] = userYoukais[n].id;
					highCount++;
				}
			}

			int rushLimit = 0;
			int rushSucceess = 0;
			// Fills results from rush youkai by visiting positions in the fixed order 2, 1, 3, 0,
			// 4. rushLimit carries on from where the previous search stopped, so each position is
			// taken at most once.
			for (int i = 0; i < results.Length; ++i) {
				int res = 0;
				for (int j = rushLimit; j < randomNumbers.Length; ++j) {
					res = rushYoukaiIds[randomNumbers[j]];
					rushLimit++;
					if (res > 0) {
						break;
					}
				}

				// Filling stops as soon as no further rush youkai is found.
				if (res <= 0) {
					break;
				}

				results[i] = res;
				rushSucceess++;
			}

			// Remaining slots are filled from high youkai in the same visiting order. Example:
			// rush youkai at positions 1 and 4 and a high youkai at position 0 give results {id1,
			// id4, id0}.
			if (results.Length - rushSucceess > 0) {
				int highLimit = 0;
				for (int i = rushSucceess; i < results.Length; ++i) {
					int res = 0;
					for (int j = highLimit; j < randomNumbers.Length; ++j) {
						res = highYoukaiIds[randomNumbers[j]];
						highLimit++;
						if (res > 0) {
							break;
						}
					}

					if (res <= 0) {
						break;
					}

					results[i] = res;
				}
			}
		}

		return results;
	}

	/// <summary>
	/// レベルからゲット可能な新しい楽器を返す.
	/// </summary>
	internal InstrumentType GetInstrumentTypeFromLevel(int level)
	{
		InstrumentType result = InstrumentType.First;

		// Thresholds come from game constants and are tested from highest down. For example,
		// thresholds 10, 20 and 30 give First for level 9, Second for 10 to 19, Third for 20 to 29
		// and Fourth from 30 up.
		int secondLv = GameConstantDatabase.ToInt ("NEW_INSTRUMENT_SECOND_GET_LEVEL");
		int thirdLv = GameConstantDatabase.ToInt ("NEW_INSTRUMENT_THIRD_GET_LEVEL");
		int fourthLv = GameConstantDatabase.ToInt ("NEW_INSTRUMENT_FOURTH_GET_LEVEL");

		if (level >= fourthLv) {
			result = InstrumentType.Fourth;
		} else if(level >= thirdLv){
			result = InstrumentType.Third;
		} else if(level >= secondLv){
			result = InstrumentType.Second;
		} else {
			result = InstrumentType.First;
		}

		return result;
	}

	/// <summary>
	/// ゲームの解像度を取得.
	/// </summary>
	/// <returns></returns>
	internal ScreenRate GetScreenRate()
	{
		ScreenRate result = ScreenRate.Sc1136x648;

		// 解像度.
		int width = Screen.width;
		int height = Screen.height;

		// アスペクト比.
		float rate = (float)width / (float)height;

		// Example ratios: 16:9 (1.78) gives Sc1136x648, 16:10 (1.6) gives Sc1280x800, 3:2 (1.5)
		// gives Sc3x2 and 4:3 (1.33) gives Sc2048x1536. Portrait sizes fall below 1.4 and land in
		// the last case.
		if (rate >= 1.69f) {
			result = ScreenRate.Sc1136x648;
		} else if (rate >= 1.55f) {
			result = ScreenRate.Sc1280x800;
		} else if (rate >= 1.4f) {
			result = ScreenRate.Sc3x2;
		} else {
			result = ScreenRate.Sc2048x1536;
		}

		return result;
	}

	//**************************************************************.
	// L5ID関数実装.
    // トランザクションに失敗しても復帰できるようにする.
	//**************************************************************.
	private IEnumerator MELMEZOInit()
	{
		//===========================================.
		// Level5ID初期化.
		//===========================================.
		MelmeZo.Init("https://auth.id-service.example", "https://api.id-service.example", "https://save.id-service.example", Level5IDConfig.APKey, Level5IDConfig.GameVersion);
		MelmeZo.NeedSignature(true);
		MelmeZo.NeedMultiResponse(true);

		// The udkey saved from an earlier session is read before login. The steps below run in
		// this order because CreateGdkey and ResendPurchaseLog depend on the login. Login and
		// status failures are treated as errors only when this saved udkey is non-empty.
		string udkey = UserSaveData.GetMelmezoUdkey();

		yield return MELMEZOLogin(udkey);

		yield return CreateGdkey();

		yield return ResendPurchaseLog();

		yield return SetupMelmezoStatus(udkey);
	}

	//**************************************************************.
	// L5ID情報取得処理.
	//**************************************************************.
	public IEnumerator SetupMelmezoStatus(string udkey)
	{
		//==========================================.
		// ステータス取得.
		//==========================================.
		var result = MelmeZo.MelmeZoStatus();
		// MelmeZoStatus starts a request and returns a result object, which is checked only after
		// WaitMELMEZOEndRequest reports the request done.
		yield return WaitMELMEZOEndRequest();

		// A failure with a previously saved udkey sends the player through the error dialog to the
		// title; without a saved udkey, the status values are stored anyway.
		if (result.IsFailure && !string.IsNullOrEmpty(udkey)) {
			yield return StartCoroutine (Singleton<GameDataManager>.Instance.MELMEZOErrorDialogGoTitle(MelmeZo.GetLastStatusCode ()));
			yield break;
		}

		// The Android request version saved here is the value IsNotJudgeVersion compares with
		// Application.version.
		UserSaveData.Set(UserSaveData.SaveNumber.CurrentMELMEZOStatus, MelmeZo.GetMelmeZoStatusCode(), GameDataManager.SaveType.Number1);
		UserSaveData.Set(UserSaveData.SaveNumber.CurrentAndroidRcClientVersion, MelmeZo.GetAndroidRequestVersion(), GameDataManager.SaveType.Number1);
		UserSaveData.Set(UserSaveData.SaveNumber.CurrentIOSRcClientVersion, MelmeZo.GetiOSRequestVersion(), GameDataManager.SaveType.Number1);

		UserSaveData.Save();
	}

	//**************************************************************.
	// L5ID通信待ち.
	//**************************************************************.
	private IEnumerator WaitMELMEZOEndRequest()
	{
		// 通信終了まで待機
		while (!MelmeZo.IsEndRequest()) {
			yield return null;
		}
	}

	//**************************************************************.
	// L5ID認証処理.
	//**************************************************************.
	private IEnumerator MELMEZOLogin(string udkey)
	{
		//==========================================.
		// セットされた前にログインをしていれば取得.
		//==========================================.
		if (!string.IsNullOrEmpty(udkey)) MelmeZo.SetUdkey(udkey);

		//==========================================.
		// ログイン処理（トランザクションキー取得、udkey取得）.
		//==========================================.
		var result = MelmeZo.Login();
		yield return WaitMELMEZOEndRequest();
		if (result.IsFailure && !string.IsNullOrEmpty(udkey)) {	// 過去ログイン履歴があるのにfailureはありえない
			yield return StartCoroutine (MELMEZOErrorDialog (MelmeZo.GetLastStatusCode ()));
			yield break;
		}

		//==========================================.
		// ログインして取得できたudkeyを保存しておく.
		//==========================================.
		string loginUdkey = MelmeZo.GetUdkey(-1);

		// 保存する.
		UserSaveData.SetMelmezoUdkey(loginUdkey);
	}

	//**************************************************************.
	// L5ID認証処理.
	//**************************************************************.
	public IEnumerator CreateGdkey()
	{
		//==========================================.
		// 課金者Level5IDのためのgdkey発行処理.
		//==========================================.
		string gdkey = MelmeZo.GetGdkey(0, -1);
		// An existing gdkey at index 0 means nothing needs to be created.
		if (!string.IsNullOrEmpty(gdkey)) {
			// 作成済みのgdkeyがある場合は再発行しない
			yield break;
		}

		//==========================================.
		// 再発行をチェックする.
		//==========================================.
		var result = MelmeZo.CreateGdkey(false); // 決済の都度チェックしない
		if (result.IsFailure) {
			yield break;
		}
	}

	//**************************************************************.
	// gdkey取得.
	//**************************************************************.
	public string GetGdkey()
	{
		int udkeyCount = MelmeZo.GetUdkeyCount();
		// Returns the first non-empty gdkey, scanning udkeys in order and each udkey's gdkeys in
		// order; if none is found, returns an empty string.
		for (int i = 0; i < udkeyCount; i++)
		{
			int gdkeyCount = MelmeZo.GetGdkeyCount(i);
			if (0 < gdkeyCount) {
				for (int j = 0; j < gdkeyCount; j++)
				{
					string gdkey = MelmeZo.GetGdkey(j, i);
					if (!string.IsNullOrEmpty(gdkey)) {
						return gdkey;
					}
				}
			}
		}

		return string.Empty;
	}

	//**************************************************************.
	// udkey取得.
	//**************************************************************.
	public string GetUdkey()
	{
		// Gerapoにどの方法でもログインしてないユーザーはudkeyもなにもない.
		int udkeyCount = MelmeZo.GetUdkeyCount();
		Debug.Log("GetUdkey() : GetUdkeyCount=" +  udkeyCount);
		// Returns the first udkey that has at least one gdkey. Udkeys without one are skipped, and
		// an empty string comes back if none qualifies.
		for (int i = 0; i < udkeyCount; i++) {
			int gdkeyCount = MelmeZo.GetGdkeyCount(i);
			Debug.Log("GetUdkey() : i=" + i + ", MelmeZo.GetGdkeyCount(i)" + gdkeyCount);
			if (0 < gdkeyCount) {
				// gdkeyを持っていればこのgdkeyはLevel5ログイン成功状態
				return MelmeZo.GetUdkey(i);
			}
		}

		return string.Empty;
	}

	/// <summary>
	/// 継続課金時に行うgdkeyをアタッチするための処理.
	/// </summary>
	/// <returns></returns>
	private IEnumerator ResendPurchaseLog()
	{
		// Without a gdkey, no logs are sent.
		string gdkey = GetGdkey(); // 紐付けされてるか
		if (string.IsNullOrEmpty(gdkey)) {
			// gameUserDataが取れない時点でlevel5IDへの接続ができていない
			yield break;
		}

		// 送信していない課金履歴を送信するためにループ完了まで待機
		var logList = UserDataManager.Instance.GetUserPurchaseLogList();
		for (int i = 0; i < logList.Count; i++) {
			var log = logList[i];
			// 登録済みのログはスルー
			if (log.registered) continue;

			// Logs are sent one at a time, each waiting for its callback. registered is set only
			// when the callback reports success, and logs already registered are skipped.
			bool isFinished = false;
			var api = new MelmeZoPurchaseLogEntryAPI(log.transaction_id, log.id);
			api.CallAPI(r => {
				isFinished = true;
				if (r.result) {
					log.registered = true;
				}
			});
			while (!isFinished) {
				// 未送信分の課金履歴がある場合はそれを送信しきるまで待機
				yield return null;
			}
		}
    }

	/// <summary>
	/// エラー情報に応じたダイアログを表示する.
	/// </summary>
	/// <param name="errorCode">処理失敗時の値を取得する.違いはエラーが発生したAPI処理が違う.</param>
	/// <returns></returns>
	public IEnumerator MELMEZOErrorDialog(int errorCode = 0)
	{
		bool isLoop = true;
		DialogController dialog = null;

		// A code of 0 shows the message without the bracketed code prefix.
		string errorCodeString = errorCode == 0 ? string.Empty : "[エラーコード：" + errorCode + "]\n";

		// Hides the loading indicator so the dialog can be seen, then blocks the caller until OK
		// is pressed.
		Loading.Instance.End();
		dialog = DialogController.StartDialog(
			errorCodeString + "通信エラーが発生しました。\n通信環境をご確認の上、\nもう一度お試しください。",
			() =>
			{
				isLoop = false;
				dialog.CloseDialog(null);
			});

		// ダイアログOKボタンを押された時だけブロック解除する.
		while (isLoop)		{
			yield return null;
		}
	}

	/// <summary>
	/// IPhoneX世代かどうか.
	/// </summary>
	/// <returns></returns>
	public bool IsDeviceGenerationIPhoneX() {
        bool result = false;
        // 解像度.
        int width = Screen.width;
        int height = Screen.height;

        // アスペクト比.
        float rate = (float)width / (float)height;

        // Flags screens whose width/height ratio is at least 2.1; for example, 2436x1125 is about
        // 2.17. A portrait size never reaches this value.
        if (rate >= 2.1f) {
            result = true;
        }

        return result;
    }

    /// <summary>
    /// Level5IDの報酬データを読み込む.
    /// </summary>
    private void LoadMELMEZORewardDataList()
    {
        var melmezoRewardDataList = MELMEZORewardDatabase.GetAllMELMEZORewardListData();
        foreach (var reward in melmezoRewardDataList) {
            //各データを入れる.
            var rewardData = new Level5IDRewardData();
            rewardData.Init(
                reward.Id(),
                reward.Rank(),
                reward.Item1Id(),
                reward.Item1Count(),
                reward.Youkai1Level(),
                reward.Item2Id(),
                reward.Item2Count(),
                reward.Youkai2Level(),
                reward.TextImageFileName()
            );
            //報酬データリストに追加.
            RewardDataList.Add(rewardData);
        }
    }

	//子として登録する.
	public void SetThisTransform(MonoBehaviour instance)
	{
		instance.transform.SetParent(transform);
	}

	/// <summary>
	/// Streamingassetのデータをデータ保存先に移動.
	/// </summary>
	/// <returns></returns>
	private IEnumerator ExtractObbDatasets() {
		// These six files are copied from streaming assets to the same relative paths under
		// persistentDataPath, creating the WorkUnit_common folder when it is missing.
		string[] filesInOBB = new string[] {
			"yap_adxTest.acf",
			"yap_configTest.acf",
			"YapProject.acf",
			"WorkUnit_common/internal_OutGame_BGM_STR.acb",
			"WorkUnit_common/internal_OutGame_BGM_STR.awb",
			"WorkUnit_common/internal_OutGame_SE_MEM.acb",
		};


        foreach (var filename in filesInOBB) {
            string URI = Application.streamingAssetsPath + "/" + filename;
            //Create the file path where the file will be extraced.
            string outputFilePath = Application.persistentDataPath + "/" + filename;

            // 格納フォルダがなければ作る.
            if (!Directory.Exists(Path.GetDirectoryName(outputFilePath))) {
                Directory.CreateDirectory(Path.GetDirectoryName(outputFilePath));
            }

            // Android OBBからAwbデータを抜き出し.
            WWW www = new WWW(URI);
            // Yielding the WWW waits for the read to finish. Each file then waits for the end of
            // the frame before the next one starts.
            yield return www;

            // AdX2Dbファイルを保存.
            SaveAdx2Data(www, outputFilePath);
            www.Dispose();
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// AdX2データを出力.
    /// </summary>
    private void SaveAdx2Data(WWW www, string outputPath)
    {
        File.WriteAllBytes(outputPath, www.bytes);

        if (File.Exists(outputPath)) {
            Debug.Log("File successfully saved at: " + outputPath);
        } else {
            Debug.Log("Failure!! - File does not exist at: " + outputPath);
        }
    }

    /// <summary>
    /// ダウンロード前処理.
    /// </summary>
    /// <returns></returns>
    public bool IsNotJudgeVersion()
    {
        // バージョンが同じかどうか.
        bool isJudge = false;

        string downloadVersionStr = UserSaveData.GetString(UserSaveData.SaveNumber.CurrentAndroidRcClientVersion, string.Empty, GameDataManager.SaveType.Number1);
        string nowVersionStr = Application.version;
        // Returns true when the running app version differs from the Android version saved by
        // SetupMelmezoStatus. An unset value is empty and therefore counts as different.
        isJudge = nowVersionStr.Equals(downloadVersionStr);
        return (!isJudge);
    }

    /// <summary>
    /// ゲーム内のLevel5ID関係の非表示対象オブジェクトを非表示にする.
    /// </summary>
    /// <param name="obj">対象のオブジェクト.</param>
    public void HideLevel5IDObj(GameObject obj, bool isAnotherActiveFlag = true)
    {
        // The object is active only when the versions differ and the extra flag is true.
        obj.SetActive (IsNotJudgeVersion () && isAnotherActiveFlag);
    }

	/// <summary>
	/// Level5ID特別処理増えてきたので関数にしておく.
	/// </summary>
	/// <param name="l5VersionNotPairCallback"></param>
	/// <param name="beforeCallback"></param>
	public void SkipLevel5IDProcessing(Action l5VersionNotPairCallback, Action beforeCallback)
	{
		// Matching versions call l5VersionNotPairCallback; differing versions call beforeCallback.
		if (!Singleton<GameManager>.Instance.IsNotJudgeVersion())
		{
			l5VersionNotPairCallback.Invoke();
		}
		else
		{
			beforeCallback.Invoke();
		}
	}

	/// <summary>
	/// Level5IDの報酬ダイアログ開いているかどうか.
	/// </summary>
	/// <returns></returns>
	public bool IsLevel5IDRewardDialogOpen()
	{
		// Uses Unity's object truth test, so a destroyed dialog counts as not open.
		return Level5IDRewardDialog && !Level5IDRewardDialog.Dialog.IsClosed;
	}

    /// <summary>
    /// Level5IDの報酬ダイアログを所持してるかどうか.
    /// </summary>
    /// <returns></returns>
    public bool IsLevel5IDRewardDialog() {
        return Level5IDRewardDialog != null;
    }

	// ショップ画面のHOMEボタンが押された時に行う処理
	public IEnumerator CoCheckPurchasedBgmAndChara(bool isShop)
	{
		// 既にダウンロードを受け入れている場合は、終了.
		if (IsExecPurchasedSaveData)
		{
			// Every early exit clears IsUpdateAssetBundleDownLoad so that a caller waiting on it
			// is not left blocked.
			IsUpdateAssetBundleDownLoad = false;
			Debug.Log("IsExecPurchasedSaveData = " + IsExecPurchasedSaveData);
			yield break;
		}

		// タイトルからの購入情報チェック完了後（処理中も完了扱い）、
		// もしくはショップ側からの呼び出しの場合は、行わない.
		if (!Singleton<GameManager>.Instance.IsPrevTitle && !isShop)
		{
			IsUpdateAssetBundleDownLoad = false;
			Debug.Log("CoCheckPurchasedBgmAndChara end. GameManager.Instance.IsPrevTitle = " + Singleton<GameManager>.Instance.IsPrevTitle);
			yield break;
		}
		// Cleared before the remaining guards, so a run that stops at the store checks still
		// counts as the title pass.
		Singleton<GameManager>.Instance.IsPrevTitle = false;

		// ストア決済管理クラスの初期化が終わってなかったら、終了.
		if (!PurchaserManager.Instance.IsInitializeSuccess())
		{
			IsUpdateAssetBundleDownLoad = false;
			Debug.Log("PurchaserManager.Instance.IsInitializeSuccess() == false");
			yield break;
		}

		// ストア決済情報解凍が失敗してたら、終了.
		if (!PurchaserUtility.GetAnalysisReceiptResultSuccess())
		{
			IsUpdateAssetBundleDownLoad = false;
			Debug.Log("!PurchaserUtility.GetAnalysisReceiptResultSuccess()");
			yield break;
		}

		// 決済情報チェック.
		var realMoneyShopList = RealMoneyShopDatabase.GetAllRealMoneyShopDataList();

		// When the save came from another platform, every non-Android song, youkai and package
		// entry is reset to NotPurchased. Single songs and single youkai also lose the scores or
		// characters they granted.
		bool isChangePlatform = UserDataManager.Instance.IsChangePlatform();
		Debug.Log("MyPlatform = " + UserDataManager.Instance.MyPlatform + ", NowPlatform = " + (int)ClientType.Android
			+ ",isChangePlatform = " + isChangePlatform);
		if (isChangePlatform)
		{
			foreach (var realMoneyShopData in realMoneyShopList)
			{
				// Androidのプラットフォーム→AndroidならOK.
				if (realMoneyShopData.PlatformId() == (int)ClientType.Android)
				{
					continue;
				}

				// 楽曲の場合.
				if (realMoneyShopData.Category() == (int)RealMoneyShopCategory.Music ||
					realMoneyShopData.Category() == (int)RealMoneyShopCategory.Youkai ||
					realMoneyShopData.Category() == (int)RealMoneyShopCategory.MusicPackage ||
					realMoneyShopData.Category() == (int)RealMoneyShopCategory.YoukaiPackage)
				{
					int realMoneyShopId = realMoneyShopData.Id();

					// 楽曲楽曲の場合.
					if (realMoneyShopData.Category() == (int)RealMoneyShopCategory.Music)
					{
						RemoveMusicScores(realMoneyShopData);
						SetUserPurchaseStateNotBuy(realMoneyShopId);
					}
					else if (realMoneyShopData.Category() == (int)RealMoneyShopCategory.Youkai)
					{
						RemoveYoukaiId(realMoneyShopData);
						SetUserPurchaseStateNotBuy(realMoneyShopId);
					}
					else if (realMoneyShopData.Category() == (int)RealMoneyShopCategory.MusicPackage)
					{
						SetUserPurchaseStateNotBuy(realMoneyShopId);
					}
					else if (realMoneyShopData.Category() == (int)RealMoneyShopCategory.YoukaiPackage)
					{
						SetUserPurchaseStateNotBuy(realMoneyShopId);
					}
				}
			}
		}

		// The first pass over Android entries collects character IDs to download. It takes a
		// single youkai when its product ID is in the purchase log, and every youkai in the
		// sort-number range StartId to EndId of a purchased youkai package, without duplicates.
		var purchaseLogList = PurchaserUtility.GetPurchaseLogList();
		List<int> charaIdList = new List<int> ();

		foreach (var val in realMoneyShopList)
		{
            // Androidのプラットフォーム→AndroidならOK.
			if (val.PlatformId() != (int)ClientType.Android)
			{
				continue;
			}

			// 艇員の場合.
			if (val.Category() == (int)RealMoneyShopCategory.Youkai)
			{
				bool isBuy = false;
				for (int n = 0; n < purchaseLogList.Count; n++)
				{
					if (purchaseLogList[n].ProductID == val.ProductId())
					{
						isBuy = true;
						break;
					}
				}

				if (isBuy) {
					charaIdList.Add(val.ItemId1());
				}
			}
			else if (val.Category() == (int)RealMoneyShopCategory.YoukaiPackage)
			{
				for (int n = 0; n < purchaseLogList.Count; n++)
				{
					if (purchaseLogList[n].ProductID == val.ProductId())
					{
						int start = val.StartId();
						int end = val.EndId();

						// 艇員の期間設定.
						for (int i = start; i <= end; i++)
						{
							var shopData = RealMoneyShopDatabase.GetDataFromSortNum(val.PlatformId(), i, (int)RealMoneyShopCategory.Youkai);
							// 存在しなければ、処理を行う.
							if (!charaIdList.Contains(shopData.ItemId1())) {
								charaIdList.Add(shopData.ItemId1());
							}
						}
						break;
					}
				}
			}
		}

		// ダウンロードをしにいく.
		yield return StartCoroutine(DownloadArtistYoukaiModels(charaIdList));

		// Waits for the model download flag to clear before checking which bundles now exist.
		while (IsUpdateAssetBundleDownLoad) {
			yield return null;
		}

		// 購入している艇員が、アセッバンの中にいるか探す.
		List<int> CharaIdExistList = GetExistDownloadArtistYoukaiModels(charaIdList);

		//================================================================================================.
		// 購入情報から処理を行う.
		//================================================================================================.
		List<int> purchasedMusicScoreIdForParkList = new List<int>();	// 入っているか毎回ループさせて見つけるのは処理負荷.
		List<int> purchasedCharaIdForParkList = new List<int>();		// 入っているか毎回ループさせて見つけるのは処理負荷.

		// The second pass handles packages. A purchased song package grants its scores when the
		// first one is missing, updates its own record, and marks as Downloaded each single song
		// whose first score is in the package. A purchased youkai package grants or removes each
		// youkai based on whether its model is present, and marks every youkai entry and the
		// package as Purchased.
		foreach (var val in realMoneyShopList)
		{
            // Androidのプラットフォーム→AndroidならOK.
			if (val.PlatformId() != (int)ClientType.Android)
			{
				continue;
			}

			// パック購入の場合.
			if (val.Category() == (int)RealMoneyShopCategory.MusicPackage ||
				val.Category() == (int)RealMoneyShopCategory.YoukaiPackage)
			{
				bool isBuy = false;
				for (int n = 0; n < purchaseLogList.Count; n++)
				{
					if (purchaseLogList[n].ProductID == val.ProductId())
					{
						isBuy = true;
						break;
					}
				}

				// 購入しているパック.
				if (isBuy)
				{
					// 楽曲パック.
					if (val.Category() == (int)RealMoneyShopCategory.MusicPackage)
					{
						// musicScoreList[0] stands for the whole package: if the user already owns
						// that score, the package's scores are not granted again.
						List<MasterData.MusicScore> musicScoreList = LoadMusicScoreDataList(val);

						// パック前半の最初のIDが最初から手に入れているかどうか.
						if (UserDataManager.Instance.GetUserMusicScore(musicScoreList[0].Id()) == null)
						{
							// 未所持のスコアのみ更新をする.
							UpdatePackageMusicScore(musicScoreList);
						}

						// 楽曲購入済み情報設定処理.
						SetUserDataPurchasedForMusicPackage(musicScoreList, val);

						// 個別楽曲の購入情報更新処理.
						foreach (var musicSingle in realMoneyShopList)
						{
							if (musicSingle.Category() != (int)RealMoneyShopCategory.Music)
							{
								continue;
							}

							if (musicSingle.PlatformId() != val.PlatformId())
							{
								continue;
							}

							// 購入している扱いにする.
							List<MasterData.MusicScore> musicSingleScoreList = LoadMusicScoreDataList(musicSingle);
							// Checks whether the single song's first score row is in the package
							// list.
							if (musicScoreList.Contains(musicSingleScoreList[0]))
							{
								var purchase =
									new UserPurchase(
										musicSingle.Id(),
										(int)ShopController.SceneType.DLC,
										(int)ShopState.Downloaded

									);
								UserDataManager.Instance.UpdateUserPurchaseList(purchase);
							}
						}

						// 楽曲情報.
						foreach (var l in musicScoreList) {
							purchasedMusicScoreIdForParkList.Add(l.Id());
						}
					}
					else if (val.Category() == (int)RealMoneyShopCategory.YoukaiPackage)	// 艇員パック.
					{
						// 指定された艇員の期間設定.
						int start = val.StartId();
						int end = val.EndId();
						for (int i = start; i <= end; i++)
						{
							var shopData = RealMoneyShopDatabase.GetDataFromSortNum(val.PlatformId(), i, (int)RealMoneyShopCategory.Youkai);
							CheackPurchasedUserYoukai(CharaIdExistList, shopData);
							SetUserDataPurchased(shopData);
							purchasedCharaIdForParkList.Add(shopData.ItemId1());
						}

						// 艇員ID情報をセットする.
						SetUserDataPurchased(val);
					}
				}
				else
				{
					// Packages that were not bought are reset to NotPurchased unless the matching
					// debug unlock flag is set.
					int realMoneyShopId = val.Id();

					if (val.Category() == (int)RealMoneyShopCategory.MusicPackage)
					{
						// 楽曲関連情報削除 デバッグ時はそのまま残す
						if (!IsDebugAllMusicScores) {
							SetUserPurchaseStateNotBuy(realMoneyShopId);
						}
					}
                    else if (val.Category() == (int)RealMoneyShopCategory.YoukaiPackage)
                    {
						// 艇員関連情報削除
						if (!IsDebugAllArtistYoukais) {
							SetUserPurchaseStateNotBuy(realMoneyShopId);
						}
					}
				}
			}
		}

		// 個別購入のチェックをする.
		foreach (var val in realMoneyShopList) {
			// Androidのプラットフォーム以外はチェックしない.
			if (val.PlatformId() != (int)ClientType.Android) {
				continue;
			}

			// 楽曲・艇員の場合.
			if (val.Category() == (int)RealMoneyShopCategory.Music ||
				val.Category() == (int)RealMoneyShopCategory.Youkai) {
				// The third pass handles single songs and youkai. Bought items are granted and
				// marked. Unbought items are removed unless a purchased package already covers
				// them or a debug unlock flag is set.
				bool isBuy = false;

				for (int n = 0; n < purchaseLogList.Count; n++) {
					if (purchaseLogList[n].ProductID == val.ProductId()) {
                        isBuy = true;
                        break;
                    }
                }

                var isPurchasedFlag = false;

                // 購入してある.
                if (isBuy) {
					// 楽曲の場合.
					if (val.Category() == (int)RealMoneyShopCategory.Music) {
						// A song bought both singly and in a package is marked Downloaded
						// regardless of install state, through isPurchasedFlag.
						List<MasterData.MusicScore> musicScoreList = LoadMusicScoreDataList(val);

						// 最初のIDが最初から手に入れているかどうか.
						if(UserDataManager.Instance.GetUserMusicScore(musicScoreList[0].Id()) == null) {
							// 未所持のスコアのみ更新をする.
							UpdatePackageMusicScore(musicScoreList);
							Debug.Log("Update Music ItemId1 = " + musicScoreList[0].Id());
						}

						// 楽曲パックで購入済みかどうか.
						isPurchasedFlag = purchasedMusicScoreIdForParkList.Contains(musicScoreList[0].Id());

						// 楽曲購入済み情報設定処理.
						SetUserDataPurchasedMusic(val, isPurchasedFlag);
					}
					else if (val.Category() == (int)RealMoneyShopCategory.Youkai) {	// 艇員の場合.
						CheackPurchasedUserYoukai(CharaIdExistList, val);
						SetUserDataPurchased(val);
					}
				} else {
					int realMoneyShopId = val.Id();

                    // アイテム削除処理.
					// ユーザーアイテム情報を初期化し新しくインスタンス生成しているので、消しておきます.
					if (val.Category() == (int)RealMoneyShopCategory.Music) {
						if (!IsDebugAllMusicScores) {
	                        List<MasterData.MusicScore> musicScoreList = LoadMusicScoreDataList(val);

							isPurchasedFlag = purchasedMusicScoreIdForParkList.Contains(musicScoreList[0].Id());

							// 楽曲を購入してなければ、情報を削除する.
							if (!isPurchasedFlag)
							{
								// 楽曲情報削除.
								RemoveMusicScores(val);
								SetUserPurchaseStateNotBuy(realMoneyShopId);
							}
	                    }
	                } else if (val.Category() == (int)RealMoneyShopCategory.Youkai) {
						if (!IsDebugAllArtistYoukais) {
							// 艇員を購入してないならば、情報を削除する.
							isPurchasedFlag = purchasedCharaIdForParkList.Contains(val.ItemId1());
							// Youkai owned through a package are kept; the check uses the
							// character IDs gathered in the second pass.
							if (!isPurchasedFlag) {
								RemoveYoukaiId(val);
								SetUserPurchaseStateNotBuy(realMoneyShopId);
							}
						}
					}
				}
			}
		}

		// プラットフォーム情報更新.
		UserDataManager.Instance.SetPlatformInfo(ClientType.Android);

		// Saves once after all passes, then sets IsExecPurchasedSaveData so further calls return
		// early until the next login.
		UserDataManager.Instance.Save();
		IsExecPurchasedSaveData = true;
	}

	/// <summary>
	/// 楽曲購入情報リセット.
	/// </summary>
	/// <param name="data"></param>
	private void RemoveMusicScores(MasterData.RealMoneyShop data)
	{
		List<int> musicScoreListID = new List<int>();

		// パック内の楽曲を決められた楽曲のIDを取得しておく.
		int start = data.StartId();
		int end = data.EndId();
		// Collects three score IDs per sort number from StartId to EndId; for example, StartId 4
		// and EndId 5 give six IDs.
		for (int i = start; i <= end; i++) {
			var shopData = RealMoneyShopDatabase.GetDataFromSortNum(data.PlatformId(), i, (int)RealMoneyShopCategory.MusicScore);

			musicScoreListID.Add(shopData.ItemId1());
			musicScoreListID.Add(shopData.ItemId2());
			musicScoreListID.Add(shopData.ItemId3());
		}

		// Only the first ID is checked: if the user lacks it, nothing is removed, and if the user
		// has it, all of the IDs are removed.
		if (UserDataManager.Instance.GetUserMusicScore(musicScoreListID[0]) != null) {
			for (int i = 0; i < musicScoreListID.Count; i++) {
				RemoveMusicScore(musicScoreListID[i]);
				Debug.Log("Remove Music ScoreId1 = " + musicScoreListID[i]);
			}
		}
	}

	/// <summary>
	/// ユーザー購入情報リセット.
	/// </summary>
	/// <param name="data"></param>
	private void RemoveYoukaiId(MasterData.RealMoneyShop data)
	{
		var uYouai = UserDataManager.Instance.GetUserYoukaiForYoukaiID(data.ItemId1());

		if (uYouai != null) {
			// Unit slots are repointed before the youkai is removed, so no unit keeps the ID of a
			// deleted youkai.
			RemoveUserDataUnitYoukaiId(uYouai.id);
			RemoveUserDataPurchasedYoukai(uYouai);
			Debug.Log("Remove Youkai ItemId1 = " + data.ItemId1());
		}
	}

	private void RemoveUserDataUnitYoukaiId(int userYoukaiId)
	{
		List<UserUnit> uUnitList = UserDataManager.Instance.GetUserUnitList();
		// Null units and units without an ID array are skipped.
		for (int i = 0; i < uUnitList.Count; ++i) {
			if(uUnitList[i] == null || uUnitList[i].user_youkai_ids == null) continue;

			UserUnit uUnit = uUnitList[i];
			for (int i2 = 0; i2 < uUnit.user_youkai_ids.Length; ++i2) {
				int[] ids = uUnit.user_youkai_ids;
				if (ids[i2] == userYoukaiId) {
					// 未購入の艇員IDがあるので、変更する.
					List<UserYoukai> userYoukaiList = UserDataManager.Instance.GetUserYoukaiList();
					// Replaces the removed ID with the first owned youkai whose ID is not already
					// in this unit. The removed ID is itself in the unit, so it is never chosen.
					// If every owned youkai is already in the unit, the slot keeps the old ID.
					for (int i3 = 0; i3 < userYoukaiList.Count; ++i3) {
						int tempId = userYoukaiList[i3].id;
						bool flag = false;
						// 同じIDがあるのでfalse.
						for (int i4 = 0; i4 < ids.Length; ++i4) {
							if (ids[i4] == tempId) {
								flag = true;
							}
						}
						// 艇員アーティストのIDで設定されていないので、変更する.
						if (!flag) {
							uUnitList[i].user_youkai_ids[i2] = tempId;
							break;
						}
					}
				}
			}
		}

		// The edited unit list is written back with SetUserUnits.
		UserDataManager.Instance.SetUserUnits(uUnitList);
	}

    /// <summary>
    /// 艇員モデルデータダウンロード開始.
    /// </summary>
    /// <returns></returns>
    public IEnumerator DownloadArtistYoukaiModels(List<int> charaIdList)
    {
        IsUpdateAssetBundleDownLoad = true;
        Loading.Instance.Begin();
        // isForceFirst is true, so only model bundles that are missing on disk are fetched.
        yield return StartCoroutine(GameManager.Instance.StartDownloadArtistYoukaiModels(charaIdList, true));
        // StartDownload sets IsDownloadEnd when it ends, so after the yield above this loop
        // usually exits at once.
        while (!GameManager.Instance.IsDownloadEnd) {
            yield return 0;
        }
        Loading.Instance.End();
        IsUpdateAssetBundleDownLoad = false;
    }

	/// <summary>
	/// 購入情報設定（楽曲以外はここでセットする）.
	/// </summary>
	/// <param name="data"></param>
	private void SetUserDataPurchased(MasterData.RealMoneyShop data)
	{
        // Single songs are handled by SetUserDataPurchasedMusic instead, so they are ignored here.
        if (data.Category() == (int)RealMoneyShopCategory.Music) {
			return;
		}

		int purchaseState = (int)ShopState.Purchased;

		UserPurchase purchase = new UserPurchase(data.Id(), (int)ShopController.SceneType.DLC, purchaseState);
		UserDataManager.Instance.UpdateUserPurchaseList(purchase);
	}

	private void SetUserPurchaseStateNotBuy(int id)
	{
		UserPurchase purchase = new UserPurchase(id, (int)ShopController.SceneType.DLC, (int)ShopState.NotPurchased);
		UserDataManager.Instance.SetUserPurchaseState(purchase);
	}

    /// <summary>
    /// 購入艇員情報設定.
    /// </summary>
    /// <param name="data"></param>
    private void SetUserDataPurchasedYoukai(MasterData.RealMoneyShop data)
	{
		int charaId = data.ItemId1();

		// Adds the character at level 1 with the first instrument, then reads the new record back.
		Singleton<UserDataManager>.Instance.UpdateUserYoukaiAndInstrument(charaId, 1, (int)InstrumentType.First);

		// 購入したきゃらを取得.
		UserYoukai uYoukai = Singleton<UserDataManager>.Instance.GetUserYoukaiForYoukaiID(charaId);

		int youkaiLevel = data.ItemId2();
		// 購入アイテムのレべるを取得する.
		MasterData.YoukaiParameter yParamter = YoukaiParameterDatabase.GetYoukaiIdAndLevel(charaId, youkaiLevel);
		if(yParamter != null){
			int youkaiExp = uYoukai.exp;
			// Adds the difference between the experience needed for the bought level (ItemId2) and
			// the current experience, floored at 0. For example, 500 needed with 120 held adds
			// 380.
			int afterExp = yParamter.Exp() - youkaiExp;
			// 経験値を購入レベルの段階に上げておく
			if (afterExp < 0) { afterExp = 0; }
			UserYoukai additionYoukai = Singleton<UserDataManager>.Instance.AddExpUserYoukai(uYoukai, afterExp);
			Singleton<UserDataManager>.Instance.UpdateUserYoukai(additionYoukai, false);
		} else {
			Debug.LogError("youkaiParameter is null. charaId = " + charaId + ", youkaiLevel = " + youkaiLevel);
		}
    }

	private void RemoveUserDataPurchasedYoukai(UserYoukai userYoukai)
	{
		if (userYoukai != null) {
			Singleton<UserDataManager>.Instance.RemoveUserYoukais(userYoukai);
		}
	}

    /// <summary>
    /// 楽曲購入済み処理.
    /// </summary>
    /// <param name="data"></param>
    private void SetUserDataPurchasedMusic(MasterData.RealMoneyShop data, bool isPurchasedMusicPackage)
	{
		List<MasterData.MusicScore> musicScoreList = LoadMusicScoreDataList(data);

		// 楽曲のダウンロード状態調べる.
		bool isDownloaded = true;
		// Counts as downloaded only when every score's song is installed; an empty list stays
		// true. A purchased package also counts as downloaded.
		for (int i = 0; i < musicScoreList.Count; ++i) {
			// 楽曲スコアからついている楽曲IDを取得する.
			MasterData.MusicScore tempMusicScore = musicScoreList[i];
			isDownloaded &= Singleton<SoundManager>.Instance.IsInstalled(tempMusicScore.MusicId());
		}

        // 楽曲パックが購入済みならば、アセットバンドルダウンロード済みの扱いにする.
        // 楽曲の1つを購入して、さらに楽曲パックを購入すると、アセットバンドルをダウンロードできない問題を修正.

		isDownloaded = isDownloaded || isPurchasedMusicPackage;

		// データ更新処理.
		UpdateMusicUserPurchase(data, isDownloaded);
	}

    /// <summary>
    /// 楽曲パック購入済み処理.
    /// </summary>
    /// <param name="data"></param>
    private void SetUserDataPurchasedForMusicPackage(List<MasterData.MusicScore> musicScoreList, MasterData.RealMoneyShop data)
	{
		// 楽曲のダウンロード状態調べる.
		bool isDownloaded = true;
		for (int i = 0; i < musicScoreList.Count; ++i) {
			// 楽曲スコアからついている楽曲IDを取得する.
			MasterData.MusicScore tempMusicScore = musicScoreList[i];

			isDownloaded &= Singleton<SoundManager>.Instance.IsInstalled(tempMusicScore.MusicId());
		}

		// データ更新処理.
		UpdateMusicUserPurchase(data, isDownloaded);
	}

    /// <summary>
    /// 楽曲購入情報更新処理.
    /// </summary>
    /// <param name="data"></param>
    /// <param name="isDownloaded"></param>
    private void UpdateMusicUserPurchase(MasterData.RealMoneyShop data, bool isDownloaded)
	{
		// State changes: a missing or NotPurchased record starts as Downloaded, then Purchased
		// with the songs installed becomes Downloaded, and Downloaded without them becomes
		// Purchased. A new record therefore ends as Downloaded if installed and Purchased if not.
		UserPurchase purchase = UserDataManager.Instance.GetUserPurchase(data.Id(), (int)ShopController.SceneType.DLC);

		if (purchase == null) {
			purchase = new UserPurchase(data.Id(), (int)ShopController.SceneType.DLC, (int)ShopState.Downloaded);
		}

		if (purchase.purchaseState == (int)ShopState.NotPurchased) {
			purchase.purchaseState = (int)ShopState.Downloaded;
		}

		if (purchase.purchaseState == (int)ShopState.Purchased && isDownloaded) {
			purchase.purchaseState = (int)ShopState.Downloaded;
		} else if (purchase.purchaseState == (int)ShopState.Downloaded && !isDownloaded) {
			purchase.purchaseState = (int)ShopState.Purchased;
		}

		UserDataManager.Instance.UpdateUserPurchaseList(purchase);
	}

	/// <summary>
	/// MusicScore情報のロード.
	/// </summary>
	/// <param name="shopData"></param>
	/// <param name="scoreList"></param>
	/// <returns></returns>
	private List<MasterData.MusicScore> LoadMusicScoreDataList(MasterData.RealMoneyShop shopData, List<MasterData.MusicScore> scoreList = null)
	{
		// Appends to the given list, or to a new one if none is given. It adds three scores per
		// sort number from StartId to EndId, in ItemId1, ItemId2, ItemId3 order, so element 0 is
		// the first score of StartId.
		if (scoreList == null) {
			scoreList = new List<MasterData.MusicScore>();
		}

		int start = shopData.StartId();
		int end = shopData.EndId();
		for (int i = start; i <= end; i++) {
			var data = RealMoneyShopDatabase.GetDataFromSortNum(shopData.PlatformId(), i, (int)RealMoneyShopCategory.MusicScore);
			scoreList.Add(Database<MasterData.MusicScore>.Get(data.ItemId1()));
			scoreList.Add(Database<MasterData.MusicScore>.Get(data.ItemId2()));
			scoreList.Add(Database<MasterData.MusicScore>.Get(data.ItemId3()));
		}
		return scoreList;
	}

    /// <summary>
    /// 楽曲スコア更新処理.
    /// </summary>
    /// <param name="musicScoreId"></param>
    private void UpdateMusicScore(int musicScoreId)
	{
		UserMusicScore uMusicScore = new UserMusicScore(musicScoreId, 0);
		UserDataManager.Instance.UpdateUserMusicScore(uMusicScore);
	}

    /// <summary>
    /// パック楽曲更新処理.
    /// </summary>
    private void UpdatePackageMusicScore(List<MasterData.MusicScore> musicScoreList)
	{
		for (int i = 0; i < musicScoreList.Count; i++) {
			UpdateMusicScore(musicScoreList[i].Id());
		}
	}

    /// <summary>
    /// 購入済みかどうか.
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    private bool IsPurchased(MasterData.RealMoneyShop data)
	{
		bool isPurchased = false;

		// Expects a record to exist for the item; any state other than NotPurchased counts as
		// bought.
		UserPurchase purchase = UserDataManager.Instance.GetUserPurchase(data.Id(), (int)ShopController.SceneType.DLC);

		if (purchase.purchaseState != (int)ShopState.NotPurchased) {
			isPurchased = true;
		}

		return isPurchased;
	}

	/// <summary>
	/// アセットバンドルの有無に応じて購入艇員情報を更新する.
	/// </summary>
	/// <param name="charaIdExistList"></param>
	/// <param name="data"></param>
	private void CheackPurchasedUserYoukai(List<int> charaIdExistList, MasterData.RealMoneyShop data)
	{
		// A youkai is granted only when its model bundle is on disk and the user does not already
		// own it. Without the model it is removed, even if owned.
		if (charaIdExistList.Contains(data.ItemId1())) {
			UserYoukai uYoukiai = Singleton<UserDataManager>.Instance.GetUserYoukaiForYoukaiID(data.ItemId1());
			if (uYoukiai == null) {
				SetUserDataPurchasedYoukai(data);
				Debug.Log("Update Youkai ItemId1 = " + data.ItemId1());
			}
		}

		else
		{
			RemoveYoukaiId(data);
			Debug.Log("Remove Youkai No Model Exists ItemId1 = " + data.ItemId1());
		}
	}

    /// <summary>
    /// 楽曲購入情報削除.
    /// </summary>
    /// <param name="musicScoreId"></param>
    private void RemoveMusicScore(int musicScoreId)
	{
		Singleton<UserDataManager>.Instance.RemoveUserMusicScore(musicScoreId);
	}

    /// <summary>
    /// 課金ユーザー情報初期化処理.
    /// </summary>
    private void InitializeUserPurchaserData()
    {
        var realMoneyShopDataList = RealMoneyShopDatabase.GetAllRealMoneyShopDataList();
        foreach (var realMoneyShopData in realMoneyShopDataList) {
            // Androidプラットフォーム以外スキップ.
            if (realMoneyShopData.PlatformId() != (int)ClientType.Android) {
                continue;
            }

            // Adds a NotPurchased DLC record for each Android store item that lacks one, then
            // resets both purchase-check flags so that CoCheckPurchasedBgmAndChara runs again
            // after login.
            if (UserDataManager.Instance.GetUserPurchase(realMoneyShopData.Id(), (int)ShopController.SceneType.DLC) == null) {
                UserPurchase purchase = new UserPurchase(realMoneyShopData.Id(), (int)ShopController.SceneType.DLC, (int)ShopState.NotPurchased);
                UserDataManager.Instance.UpdateUserPurchaseList(purchase);
				Debug.Log("購入履歴がない追加コンテンツ発見：realMoneyId:" + realMoneyShopData.Id());
            }
        }

        IsExecPurchasedSaveData = false;
        IsPrevTitle = true;
    }

    /// <summary>
    /// ゲームクリアダイアログを出すための処理.
    /// </summary>
    public void ShowGameClaerDialog() {
        StartCoroutine(RunGameClaerDialog());
    }

    /// <summary>
    /// ゲームクリアダイアログを出すための処理.
    /// </summary>
    public IEnumerator RunGameClaerDialog() {
        IsShowGameClaerDialog = true;

        DialogController dialog = null;
        string message = TextDatabase.Get("HOME_GAMECLEAR_DIALOG");

        // Waits until the Home scene is current and no scene change is in progress before showing
        // the dialog.
        while (GameSceneManager.Instance.CurrentSceneName != GameSceneName.Home) {
            yield return null;
        }

        while (GameSceneManager.Instance.IsChangingScene) {
            yield return null;
        }

        dialog = DialogController.StartDialog(message,
            () =>
            {
                dialog.CloseDialog(null);
                IsShowGameClaerDialog = false;
            }, 
            true,
            false,
            () =>
            {
                // This callback plays the fanfare sound; the OK handler closes the dialog and
                // clears IsShowGameClaerDialog.
                SoundManager.Instance.PlaySe(SoundDefine.SeNumber.FanfareNewRecode);
            });
    }
}
