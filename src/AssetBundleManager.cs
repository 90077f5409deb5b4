/*
 * Downloads asset bundles from a server into persistentDataPath/Android, patch by patch and
 * partition by partition, and serves asset loads from those files through three in-memory bundle
 * caches. Before StartDownloadAssetBundleFlow, callers must provide SetServerURL and
 * SetAssetBundleVersionDataList. That flow groups the version list into PatchDataDictionary,
 * resumes from the position stored in a six-line text state file, and rewrites that file after
 * each finished partition and patch. CreateResidentCache then loads the bundles marked for
 * residence. Loads go through LoadAssetMain or LoadAllAssetMain, which check the resident, primary
 * and secondary caches, read the file on a miss, and open a retry dialog after a timeout. Queued
 * loads run one per frame from Update, gated by IsReady, and UI code polls progress and error
 * state through the read-only properties.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;

// ---------------------------------
// 使用前に必ず Init する
// ---------------------------------

public class AssetBundleManager : Singleton<AssetBundleManager> {

    // エラー
    public enum ProcessErrorType : int {
        None = 0, // エラーがない　完了OKでない場合はエラー処理を忘れないこと
        WWWError, // WWWでエラー
        WWWTimeout, // WWWでタイムアウト
        IOException, // System.IO でエラー
        Other, // その他エラー
    }

    // 内部処理状態
    public enum ProcessStateType : int {
        None = 0, // 何もしていない状態
        ProgressCheck, // 進捗チェック 細かいProgress計算のためまめに呼んで使う
        DownloadAssetBundle, // アセットダウンロード中
        CreateResidentCacheStart, // CreateResidentCacheの呼び出し開始を示す状態
        CreateResidentCache, // CreateResidentCache中
        CreateDownloadStateFile, // CreateDownloadStateFile中
        LoadLocalDownloadStateFile, // LoadLocalDownloadStateFile中
        CreateDirectory, // CreateDirectory中
        SaveDownloadStateFile, // UpdateDownloadStateFile中
    }

    // ダウンロードしたAssetBundleをLoadしたデータ
    private class WWWAssetBundleData {
        /// <summary>
        /// The bundle and the raw bytes travel together: SaveAsseBundleLocalStorage writes the
        /// bytes to disk, and it treats a null AssetBundle here as a failed download.
        /// </summary>
        public AssetBundle AssetBundle;
        public byte[] Binary;

        public WWWAssetBundleData(AssetBundle assetBundle, byte[] binary) {
            this.AssetBundle = assetBundle;
            this.Binary = binary;
        }
    }

    // 内部使用 保留中のデータロード要求データクラス
    private class LoadAssetData<T> where T : UnityEngine.Object {
        /// <summary>
        /// CheckCallbackTarget and LoadAssetAsync(object) read these four fields back through
        /// reflection with Type.GetField(name), which finds only public fields, so the fields must
        /// stay public and keep these exact names.
        /// </summary>
        public string AssetBundleName = null;
        public string AssetPath = null;
        public Action<T> CallbackOnFinished = null;
        public bool RegisterCache = false; // キャッシュ登録はプライマリにキャッシュ登録する事（通常ロードのLoadAssetAsync（CreateResidentCache、uncacheの呼び出し時はfalse）

        public LoadAssetData(string assetBundleName, string assetPath, Action<T> callbackOnFinished, bool registerCache) {
            this.AssetBundleName = assetBundleName;
            this.AssetPath = assetPath;
            this.CallbackOnFinished = callbackOnFinished;
            this.RegisterCache = registerCache;
        }
    }

    /// <summary>
    /// In LocalRawData mode the download flow and every load body return without doing work or
    /// calling callbacks. LocalAssetBundle reads from streamingAssetsPath. ServerAssetBundle reads
    /// the copies that the download flow saved under persistentDataPath.
    /// </summary>
    public enum ResourceType {
        LocalRawData, // ローカルのストリーミング領域にあるRawデータを参照する
        LocalAssetBundle, // 擬似ダウンロード AssetBundleを作成、ビルドして、ローカルのストリーミング領域にコピーし、それを参照する
        ServerAssetBundle, // サーバからダウンロードするファイルを参照する
    }

    // 開発中に変更して使用してください
    private static readonly int ThisPlatformResidentCacheJudgeNumber = 3; // プラットフォームのダウンロードデータにあるResidentCacheNumberがこの値以下なら常駐キャッシュに設定する

    [SerializeField]
    private float LoadDelayTime = 0.0f;
    /// <summary>
    /// This holds only the most recent bundle read from disk with registerCache true. A newer one
    /// replaces the pair without unloading the old bundle, which stays reachable because it was
    /// also stored in SecondaryTemporaryCache.
    /// </summary>
    private KeyValuePair<string, AssetBundle> PrimaryTemporaryCache = new KeyValuePair<string, AssetBundle>(); // 最後に読み込んだデータを一時保存
    /// <summary>
    /// Every read from disk with registerCache true adds an entry here. Only FlushCache empties it,
    /// unloading each entry with Unload(false).
    /// </summary>
    private Dictionary<string, AssetBundle> SecondaryTemporaryCache = new Dictionary<string, AssetBundle>(); // AssetBundleをディクショナリで一時保存　LoadAssetで読み込んだものをここに一時保存
    /// <summary>
    /// Only CreateResidentCache fills this and only FlushResidentCache empties it. LoadAssetMain
    /// checks it before the other caches and never unloads what it finds here.
    /// </summary>
    private Dictionary<string, AssetBundle> ResidentCache = new Dictionary<string, AssetBundle>(); // AssetBundleを常に Unload せずにキャッシュをしておく
    public ResourceType UseResourceType = ResourceType.ServerAssetBundle;

    public const string AssetBundleBuildPath = "AssetBundles/";

    // ---------------------------------
    // 以下、ダウンロード処理用変数
    // ---------------------------------
    private static readonly string IsFirstDownloadDoneKey = "IsFirstDownloadDone";
    private static readonly string FirstDownloadLoadedPartitionNumberKey = "FirstDownloadLoadedPartitionNumber";
    private static readonly string CurrentPatchNumberKey = "CurrentPatchNumber";
    private static readonly string NextPatchHashKey = "NextPatchHashString";
    private static readonly string NextPatchLoadedPartitionNumberKey = "NextPatchLoadedPartitionNumber";
    /// <summary>
    /// The leading slash is needed because PlatformDirectoryPath has no trailing slash, which puts
    /// the state file directly inside persistentDataPath/Android.
    /// </summary>
    private static readonly string DownLoadStateFileNmae = "/DownloadStateFile01";
    private string ServerURL = string.Empty; // サーバURL
    private string PlatformDirectoryPath = string.Empty; // プラットフォームごとに分けているディレクトリの path

    /// <summary>
    /// This is set for the whole run of LoadAssetMain or LoadAllAssetMain. The public coroutine
    /// entry points wait on it one frame at a time, so only one load body runs at any moment.
    /// </summary>
    private bool IsLoadAssetMainProccessingNow; // LoadAssetAsync
    private List<string> ResidentCacheAssetBundleNameList = new List<string>(); // 常駐キャッシュ対象アセットバンドルリスト

    // LoadAssetが並列で動かないように並列で動かないように
    // このフラグがTrueの場合のみ極速のロードを開始（LoadAssetAsyncはキューに登録するだけ）
    private bool IsReady = true;

    // LoadAssetAsync用キュー
    private List<object> LoadAssetDataQueue = new List<object>();

    // エラー
    private string InnerErrorMessage = string.Empty; // エラー内容
    private bool InnerProcessIsDone = false; // フロー内部ロジック終了したかどうか
    private bool InnerProcessIsSuccess = false; // ロジック的には正常に終了したかどうか
    /// <summary>
    /// Only a check run that finds no state file, or that was given isForceFirst, sets this to
    /// true.
    /// </summary>
    private bool InnerProcessIsFirstDownload = false;
    private bool InnerProcessIsNeedDownload = false;
    private ProcessErrorType InnerErrorType = ProcessErrorType.None;
    private ProcessStateType InnerProcessState = ProcessStateType.None;
    private ProcessStateType InnerErrorProcessState = ProcessStateType.None;
    
    // インジケータのプログレスバー
    private static readonly float TimeoutCount = 30.0f; // タイムアウトチェック
    private float InnerCurrentProgress = 0.0f; // 現 Asset の DL プログレス 0.0f ～ 1.0f
    private int InnerPartitionCount = 0; // DL 対象 Partition 数
    private int InnerPartitionCountProgress = 0; // DL 対象 Partition 数 Progress
    private int InnerAssetBundleFileCount = 0; // 現 Partition に DL 対象 AssetBundle は何個あるか
    private int InnerAssetBundleFileProgress = 0; // 現 Partition の DL 対象 AssetBundle Progress
    private int InnerPatchCount = 0; // 現 Patch に DL 対象 Patch Data は何個あるか
    private int InnerPatchCountProgress = 0; // 現 Patch で DL 対象 PatchData は何個終了したか（PatchNumber 0 を含む）
    private int InnerCreateResidentCacheCount = 0; // CreateResidentCache に掛かる 総回数
    private int InnerCreateResidentCacheProgress = 0; // CreateResidentCache 進捗回数
    /// <summary>
    /// It starts at 1 so that a UI ratio of progress to count is defined before
    /// CalcDownloadProgressWork runs.
    /// </summary>
    private int InnerDownloadPartitionCount = 1; // 作業対象のダウンロード対象 Partition のデータ数（FirstDownload から今回まで）
    private int InnerDownloadPartitionProgress = 0; // 今回作業対象の Partition が作業終了すれば加算

    /// <summary>
    /// A check run that stops early leaves this false, and ProcessIsNeedDownload then keeps
    /// reporting true.
    /// </summary>
    private bool InnerStartDownloadAssetBundleFlowDone = false; // ダウンロード処理の1回分終了すれば true
    private bool InnerCreateResidentCacheDone = false; // ダウンロード処理の1回分終了すれば true
    private Action<Action, string, string> InnerOpenRetryDialogCallback = null; // AssetBundle Load 時にタイムアウトした場合にダイアログを開くためのコールバックセット

    /// <summary>
    /// This is cleared just before the retry dialog opens, and only PushRetryDialogOkButton sets it
    /// back. The load loops wait on it before trying again.
    /// </summary>
    private bool RetryFlag = false;
    private bool IsFirstDownloadDone = false; // 初回ダウンロードができているかどうかのフラグ
    private int FirstDownloadLoadedPartitionNumber = 0; // 初回ダウンロード パーティションロード済み番号
    private int NextPatchLoadedPartitionNumber = 0; // 次回パッチダウンロード パーティションロード済み番号　
   
    // ダウンロードしてきたマスタデータをディクショナリに格納した物
    private List<AssetBundleDataStructure.AssetBundleVersionData> AssetBundleVersionDataList = new List<AssetBundleDataStructure.AssetBundleVersionData>();

    // バンドルの宣言されている構成要素すべて
    // パッチナンバーとパッチデータを分ける
    // ハッシュ値は（初回ダウンロードデータ、とパッチデータを使って世代ごとに管理する）
    private Dictionary<int, PatchData> PatchDataDictionary = new Dictionary<int, PatchData>();
    private string FirstDownloadHashString = string.Empty; // 初回ダウンロードデータ側で使用するハッシュ値の文字列

    /// <summary>
    /// It is kept as text because it round-trips through the state file. It is compared with
    /// int.Parse, so the state file line must hold an integer.
    /// </summary>
    private string CurrentPatchNumber = string.Empty; // 現在 適応しているパッチナンバー
    private string NextPatchHashString = string.Empty; // 適応しようとしているパッチのハッシュ

    /// <summary>
    /// Represents one patch generation: its number, the hash that identifies it, and its bundles
    /// grouped by partition number. CreateDownloadPatchDataDict builds these from the version list.
    /// </summary>
    private class PatchData {
        public PatchData() {
            this.PatchNumber = 0; // 最初のバージョンはパッチとしては適応していないと言う事でパッチナンバーは０として判定する
            this.PatchDataHashString = string.Empty;
            this.PartitionDataDict = new Dictionary<int, AssetBundleDataStructure.PartitionData>();
        }

        public int PatchNumber { get; set; }
        public string PatchDataHashString{ get; set; } // ここのみ取得してくるダウンロードデータのハッシュ値のデータを利用する
        public Dictionary<int, AssetBundleDataStructure.PartitionData> PartitionDataDict { get; set; }
    }

    // ERROR_STEPを見るとエラー箇所が特定できます
    private void AssetBundleErrorProcess(string errorStep, string path, string errorContent, ProcessErrorType errorType) {
        // Step, path and content are appended with no separator. Messages from repeated failures
        // pile up in ErrorMessage until InitErrorProcess clears them, while the type reflects only
        // the latest call.
        this.InnerErrorMessage += errorStep;
        this.InnerErrorMessage += path;
        this.InnerErrorMessage += errorContent;

        this.InnerErrorType = errorType;
    }

    /// <summary>
    /// This clears only the message and the error fields. InnerProcessState and the done and
    /// success flags are reset by each flow itself.
    /// </summary>
    private void InitErrorProcess() {
        this.InnerErrorMessage = string.Empty;
        this.InnerErrorType = ProcessErrorType.None;
        this.InnerErrorProcessState = ProcessStateType.None;
    }

    // ProcessIsDown true and ErrorType == Nonf true が完了状態
    // ErrorType != None || ProcessIsDown false が未完了状態
    //------------------------------------------------------------------
    public string ErrorMessage {
        get { return this.InnerErrorMessage; }
    }
    public bool ProcessIsDone {
        get { return this.InnerProcessIsDone; }
    }
    public bool ProcessIsSuccess {
        get { return this.InnerProcessIsSuccess; }
    }
    public bool ProcessIsFirstDownload {
        get { return this.InnerProcessIsFirstDownload; }
    }
    public bool ProcessIsNeedDownload {
        // This reports true until a StartDownloadAssetBundleFlow run has reached an end state,
        // success or error. A check run that stops early never reaches one, so the property stays
        // true after it.
        get { return this.InnerProcessIsNeedDownload || !this.InnerStartDownloadAssetBundleFlowDone; }
    }
    public ProcessErrorType ErrorType {
        get { return this.InnerErrorType; }
    }
    public ProcessStateType ProcessState {
        get { return this.InnerProcessState; }
    }
    public ProcessStateType ErrorProcessState { // エラーが発生したとき直前にどのフローを実行していたか　エラーは細かくフローを実行するときに発生することが多いという前提の情報
        get { return this.InnerErrorProcessState; }
    }
 // UI評価用Getter
    public float CurrentProgress {
        get { return this.InnerCurrentProgress; }
    }
    public int PartitionCount {
        get { return this.InnerPartitionCount; }
    }
    public int PartitionCountProgress {
        get { return this.InnerPartitionCountProgress; }
    }
    public int AssetBundleFileCount {
        get { return this.InnerAssetBundleFileCount; }
    }
    public int AssetBundleFileProgress {
        get { return this.InnerAssetBundleFileProgress; }
    }
    public int PatchCount {
        get { return this.InnerPatchCount; }
    }
    public int PatchCountProgress {
        get { return this.InnerPatchCountProgress; }
    }
    public int CreateResidentCacheCount {
        get { return this.InnerCreateResidentCacheCount; }
    }
    public int CreateResidentCacheProgress {
        get { return this.InnerCreateResidentCacheProgress; }
    }
    public int DownloadPartitionCount {
        get { return this.InnerDownloadPartitionCount; }
    }
    public int DownloadPartitionProgress {
        get { return this.InnerDownloadPartitionProgress; }
    }
    /// <summary>
    /// Only waiting requests are counted. A request that Update has already taken and is loading
    /// does not count.
    /// </summary>
    public bool HasLoadRequest() {
        return this.LoadAssetDataQueue.Count > 0;
    }
    public bool StartDownloadAssetBundleFlowDone {
        get { return this.InnerStartDownloadAssetBundleFlowDone; }
    }
    public bool CreateResidentCacheDone {
        get { return this.InnerCreateResidentCacheDone; }
    }
    /// <summary>
    /// The dialog receives an action to call when the user chooses to retry, plus the bundle name
    /// and asset path for display. A timed-out load keeps waiting until that action is called.
    /// </summary>
    public Action<Action, string, string> OpenRetryDialogCallback {
        set {
            this.InnerOpenRetryDialogCallback = value;
        }
    }

    /// <summary>
    /// This overwrites any earlier UseResourceType value, so server mode is in force afterwards
    /// however the field was set before.
    /// </summary>
    public void Init() {
        this.UseResourceType = ResourceType.ServerAssetBundle;
    }

    // ダウンロードフローを必要とするかどうかをチェック
    public IEnumerator IsDownloadAssetBundleFlow() {

        if (this.UseResourceType == ResourceType.LocalRawData) {
            // 使用しない
            yield break;
        }
    }

    // StartDownloadAssetBundleFlowの呼び出しは一回のみにしてください。
    public IEnumerator StartDownloadAssetBundleFlow(bool isCheck, bool isForceFirst) { // isCheck trueならば初回ダウンロード　かつ　ダウンロードをしない 挙動

        if (this.UseResourceType == ResourceType.LocalRawData) { // 使用不可
            yield break;
        }

        // Prevents overlap with CreateResidentCache or a second run. Both methods return
        // InnerProcessState to None when they end, on error through SetErrorProcessState.
        if (this.InnerProcessState != ProcessStateType.None) {
            Debug.LogWarning("AssetBundleManager.cs/StartDownloadAssetBundleFlow : InnerProcessStateがNoneでない状態で呼び出されました。CreateResidentCacheかStartDownloadAssetBundleFlowがすでに呼び出されています。呼び出し元を確認して修正してください");
            yield break;
        }

        // The dictionary is rebuilt from AssetBundleVersionDataList on every run, so
        // SetAssetBundleVersionDataList must be called first.
        this.PatchDataDictionary.Clear();
        this.CreateDownloadPatchDataDict();
        this.ResidentCacheAssetBundleNameList.Clear(); // 常駐キャッシュ対象アセットバンドルリスト初期化

        foreach (KeyValuePair<int, PatchData> patchData in this.PatchDataDictionary) {
            foreach(KeyValuePair<int, AssetBundleDataStructure.PartitionData> partitionData in patchData.Value.PartitionDataDict) { // Partition
                foreach(AssetBundleDataStructure.AssetBundleData assetData in partitionData.Value.AssetBundleDataList) { // AssetBundle
                    // Selects bundles whose ResidentCacheNumber lies from 1 up to
                    // ThisPlatformResidentCacheJudgeNumber inclusive. With the limit of 3, numbers
                    // 1, 2 and 3 qualify and 0 and 4 do not. CreateResidentCache later loads
                    // exactly this list, so it must run after this method in the same session.
                    if(assetData.ResidentCacheNumber >= 1 && assetData.ResidentCacheNumber <= AssetBundleManager.ThisPlatformResidentCacheJudgeNumber) {
                        this.ResidentCacheAssetBundleNameList.Add(assetData.AssetBundleName);
                    }
                }
            }
        }
        // 個数をプログレスへセット
        this.InnerCreateResidentCacheCount = this.ResidentCacheAssetBundleNameList.Count;

        this.InitErrorProcess(); // エラー状態を初期化
        this.InnerProcessIsNeedDownload = false;
        this.InnerStartDownloadAssetBundleFlowDone  = false;
        this.InnerProcessIsDone = false;
        this.InnerProcessIsSuccess = false;

        // ディレクトリパスをセットしておく
        // プラットフォーム依存はここだけ
        this.PlatformDirectoryPath = string.Empty;
        this.SetPlatformDirectoryPath();

        bool result = false;

        // ディレクトリを作成しておく
        this.InnerProcessState = ProcessStateType.CreateDirectory;
        // The folder is created first so that both the state file and the downloaded bundles can
        // be written under it. On failure the flow ends with the error state set.
        result = this.CreateDirectory(this.PlatformDirectoryPath);
        if (!result) {
            this.SetErrorProcessState();
            this.InnerStartDownloadAssetBundleFlowDone = true;
            yield break;
        }
        yield return null;

        string downloadStateFilePathAndName = this.PlatformDirectoryPath + AssetBundleManager.DownLoadStateFileNmae;

        // A missing state file means no progress has been recorded. isForceFirst takes the same
        // route and overwrites an existing file with defaults, so the load below reads
        // IsFirstDownloadDone false and patch 0, and everything is fetched again.
        if (!File.Exists(downloadStateFilePathAndName) || isForceFirst){ // ダウンロードステートファイルができていないというのは、アセットバンドルがダウンロードできていないことを示します。
            // A check run stops here with both need-download flags set, without creating the file,
            // and with InnerStartDownloadAssetBundleFlowDone left false.
            if (isCheck) { // check の場合は、ダウンロードフラグを立て、すぐフローを終了する
                this.InnerProcessState = ProcessStateType.None;
                this.InnerProcessIsFirstDownload = true;
                this.InnerProcessIsNeedDownload = true;
                yield break;
            }
            this.InnerProcessState = ProcessStateType.CreateDownloadStateFile;
            // CreateDownloadStateFile writes only while InnerProcessIsDone is false, and the reset
            // above guarantees that.
            result = this.CreateDownloadStateFile(downloadStateFilePathAndName);
            if (!result) {
                this.SetErrorProcessState();
                this.InnerStartDownloadAssetBundleFlowDone = true;
                yield break;
            }
        }

        // Coroutineで動いているためfalseになってしまうため要素代理
        IEnumerator coroutine = null;
        {
            // The nested coroutine is kept in a variable because its result is read from Current
            // after it finishes. Current holds the file text, or null when the read failed.
            this.InnerProcessState = ProcessStateType.LoadLocalDownloadStateFile;
            coroutine = this.LoadLocalDownloadStateFile(downloadStateFilePathAndName);
            yield return StartCoroutine(coroutine);
            string downloadStateString = (string)coroutine.Current;
            if (downloadStateString == null) {
                this.SetErrorProcessState();
                this.InnerStartDownloadAssetBundleFlowDone = true;
                yield break;
            }
        }

        // ダウンロードの作業対象 Partition データ数を求める
        this.CalcDownloadProgressWork();


        // The state file load has just set IsFirstDownloadDone and FirstDownloadHashString, so
        // this test reflects the stored progress.
        if (!this.IsFirstDownloadDone) {// 初回ダウンロードができていない
            result = false;

            // PatchNumber 0 のデータが初回ダウンロードのデータ
            PatchData patchData = null;
            // Patch number 0 holds the first-download set. Its hash is read directly afterwards,
            // so the version list must contain patch 0 entries.
            this.PatchDataDictionary.TryGetValue(0, out patchData);

            string masterDataFirstDownloadHash = patchData.PatchDataHashString;
            string localFirstDownloadHash = this.FirstDownloadHashString;

            // Equal hashes mean an earlier first download of this same set stopped part way, and
            // downloading resumes after FirstDownloadLoadedPartitionNumber. Different hashes mean
            // a new set: the hash is recorded, the loaded partition is reset to 0 and the state is
            // saved before downloading, so a later interruption resumes against the new set.
            if (masterDataFirstDownloadHash == localFirstDownloadHash) { // 初回ダウンロードを途中止めした場合は、途中からダウンロードする
                if (isCheck) {// check の場合は、ダウンロードフラグを立て、すぐフローを終了する
                    this.InnerProcessState = ProcessStateType.None;
                    this.InnerProcessIsNeedDownload = true;
                    yield break;
                }
                coroutine = this.DownloadAssetBundleFromPatchData(patchData);
                yield return StartCoroutine(coroutine);
                result = (bool)coroutine.Current;
                if (!result) {
                    // DownloadAssetBundleFromPatchData has already recorded the error state and
                    // set the flow-done flag, so this only stops.
                    yield break;
                }
            } else { // ダウンロードが完了している
                this.FirstDownloadHashString = masterDataFirstDownloadHash;
                this.FirstDownloadLoadedPartitionNumber = 0;

                this.InnerProcessState = ProcessStateType.SaveDownloadStateFile;
                // isForceFirst skips every save made in this method.
                // DownloadAssetBundleFromPatchData still saves the state file after each partition
                // it finishes.
                if (!isForceFirst) {
                    result = this.SaveDownloadStateFile(downloadStateFilePathAndName);
                    if (!result) {
                        this.SetErrorProcessState();
                        this.InnerStartDownloadAssetBundleFlowDone = true;
                        yield break;
                    }
                }
                // When a check run stops in this branch, the new first-download hash has already
                // been written to the state file.
                if (isCheck) {// check の場合は、ダウンロードフラグを立て、すぐフローを終了する
                    this.InnerProcessState = ProcessStateType.None;
                    this.InnerProcessIsNeedDownload = true;
                    yield break;
                }
                coroutine = this.DownloadAssetBundleFromPatchData(patchData);
                yield return StartCoroutine(coroutine);
                result = (bool)coroutine.Current;
                if (!result) {
                    yield break;
                }
            }

            // The first download is marked done and saved only after every partition succeeded. A
            // stop before this point leaves it resumable from the last saved partition.
            this.IsFirstDownloadDone = true;
            this.InnerProcessState = ProcessStateType.SaveDownloadStateFile;
            if (!isForceFirst) {
                result = this.SaveDownloadStateFile(downloadStateFilePathAndName);
                if (!result) {
                    this.SetErrorProcessState();
                    this.InnerStartDownloadAssetBundleFlowDone = true;
                    yield break;
                }
            }
        }

        {// パッチは初回ダウンロードを含めた形での計算になります
            // Patch 0 is included in the count, so the loop below adds progress for it even though
            // nothing is fetched.
            this.InnerPatchCount = this.PatchDataDictionary.Count;
            this.InnerPatchCountProgress = 0;
        }


        // 一番下のバージョンから順に見ていく

        foreach(KeyValuePair<int, PatchData> patchData in this.PatchDataDictionary) {
            if(patchData.Value.PatchNumber == 0) { // 初回ダウンロードデータのため何もしない
                this.InnerPatchCountProgress += 1;
                this.InnerProcessState = ProcessStateType.ProgressCheck;
                yield return null;
                continue; // 次の Patch へ
            }
            // Patches at or below the applied number are already on disk. With CurrentPatchNumber
            // "2" and patches 0 to 3, only patch 3 reaches the download below.
            if(patchData.Value.PatchNumber <= int.Parse(this.CurrentPatchNumber)) { // 現状適応しているパッチナンバー
                this.InnerPatchCountProgress += 1;
                this.InnerProcessState = ProcessStateType.ProgressCheck;
                yield return null;
                continue; // 次の Patch へ
            }

            // NextPatchHashString still holds the hash of the last patch that was started. A match
            // means that patch was interrupted, and it resumes after
            // NextPatchLoadedPartitionNumber. After a patch completes the hash stays, but the
            // following patch has its own hash, so it takes the else branch, which resets the
            // partition counter to 0.
            if (patchData.Value.PatchDataHashString == this.NextPatchHashString) { // パッチを途中止めした場合は、途中からダウンロードする
                if (isCheck) {// check の場合は、ダウンロードフラグを立て、すぐフローを終了する
                    this.InnerProcessState = ProcessStateType.None;
                    this.InnerProcessIsNeedDownload = true;
                    yield break;
                }
                coroutine = this.DownloadAssetBundleFromPatchData(patchData.Value);
                yield return StartCoroutine(coroutine);
                result = (bool)coroutine.Current;
                if (!result) {
                    yield break;
                }
            }else{
                this.NextPatchHashString = patchData.Value.PatchDataHashString;
                this.NextPatchLoadedPartitionNumber = 0;

                this.InnerProcessState = ProcessStateType.SaveDownloadStateFile;
                if (!isForceFirst) {
                    result = this.SaveDownloadStateFile(downloadStateFilePathAndName);
                    if (!result) {
                        this.SetErrorProcessState();
                        this.InnerStartDownloadAssetBundleFlowDone = true;
                        yield break;
                    }
                }

                if (isCheck) {// check の場合は、ダウンロードフラグを立て、すぐフローを終了する
                    this.InnerProcessState = ProcessStateType.None;
                    this.InnerProcessIsNeedDownload = true;
                    yield break;
                }
                coroutine = this.DownloadAssetBundleFromPatchData(patchData.Value);
                yield return StartCoroutine(coroutine);
                result = (bool)coroutine.Current;
                if (!result) {
                    yield break;
                }
            }
            // The applied patch number advances only after all of the patch's partitions
            // succeeded. It is then saved, so the next run skips this patch.
            this.CurrentPatchNumber = patchData.Value.PatchNumber.ToString();

            this.InnerProcessState = ProcessStateType.SaveDownloadStateFile;
            if (!isForceFirst) {
                result = this.SaveDownloadStateFile(downloadStateFilePathAndName);
                if (!result) {
                    this.SetErrorProcessState();
                    this.InnerStartDownloadAssetBundleFlowDone = true;
                    yield break;
                }
            }
            this.InnerPatchCountProgress++; // すべてのPartitionのAssetBundleを読み込んで次の PatchNumber へ
            this.InnerProcessState = ProcessStateType.ProgressCheck;
            yield return null;
        }
        this.InnerProcessState = ProcessStateType.None;
        this.InnerProcessIsDone = true;
        this.InnerProcessIsSuccess = true; // 成功.
        this.InnerStartDownloadAssetBundleFlowDone = true;
        yield break;
    }

    /// <summary>
    /// Sums bundle counts over the work still pending: the first-download set if it is not done,
    /// plus each patch above CurrentPatchNumber. Example: first download done, CurrentPatchNumber
    /// 1, and patches 2 and 3 holding 4 and 5 bundles gives 9. DownloadAssetBundleFromPatchData
    /// adds 1 to the progress for each bundle it saves.
    /// </summary>
    private void CalcDownloadProgressWork() {

        // int.Parse throws on text that is not an integer, so this depends on the state file's
        // patch line having been loaded first.
        int currentPatchNumber = int.Parse(this.CurrentPatchNumber);

        this.InnerDownloadPartitionCount = 0;
        this.InnerDownloadPartitionProgress = 0;

        foreach (KeyValuePair<int, PatchData> data in this.PatchDataDictionary) {

            if (data.Value.PatchNumber == 0) { // 初回ダウンロード
                if (!this.IsFirstDownloadDone) { // 初回ダウンロードが完了している場合は、DL対象パーティション数には初回ダウンロードデータは含まない

                    // 計算開始
                    // Partition の宣言
                    foreach (KeyValuePair<int, AssetBundleDataStructure.PartitionData> partitionData in data.Value.PartitionDataDict) {
                        this.InnerDownloadPartitionCount += partitionData.Value.AssetBundleDataList.Count;
                    }
                }
            } else { // 初回ダウンロード以降のパッチ
                if (data.Value.PatchNumber <= currentPatchNumber) { // 最後に作業したパッチ分はすでに DL 済み
                    continue;
                }
                // 計算開始
                // Partition の宣言
                foreach (KeyValuePair<int, AssetBundleDataStructure.PartitionData> partitionData in data.Value.PartitionDataDict) {
                    this.InnerDownloadPartitionCount += partitionData.Value.AssetBundleDataList.Count;
                }
            }
        }

        // エラー回避 0除算エラー回避
        if (this.InnerDownloadPartitionCount == 0) {
            // A count of 0 becomes 1 so that a UI dividing progress by it never divides by zero.
            // Progress stays 0 in that case.
            this.InnerDownloadPartitionCount = 1;
        }
    }



//------------------------------------------------------------------

    // LoadAssetAsync の Uncache バージョン
    // 常に Unload せずにキャッシュしておきたいものなどに利用（常駐キャッシュ）
    // 戻り値は キャッシュか LoadAsset の戻り値
    public void LoadAssetAsyncUncache<T>(string assetBundleName, string assetPath, Action<T> callbackOnFinished) where T : UnityEngine.Object {
        // This only queues the request, and Update starts it later. With registerCache false, a
        // bundle read from disk is unloaded right after the asset is taken and is not kept in
        // either temporary cache.
        string assetBundleNameToLower = assetBundleName.ToLower();
        LoadAssetData<T> loadAssetData = new LoadAssetData<T>(assetBundleNameToLower, assetPath, callbackOnFinished, false);
        this.LoadAssetDataQueue.Add(loadAssetData);
    }

    // LoadAsset の Uncache達 ここから
//------------------------------------------------------------------

    public void LoadAssetAsync<T>(string assetBundleName, string assetPath, Action<T> callbackOnFinished) where T : UnityEngine.Object {
        // The request is queued with registerCache true, so a bundle read from disk stays in both
        // temporary caches. Update discards requests whose callback has no live target, such as a
        // static method, so queued callbacks must belong to a live object.
        string assetBundleNameToLower = assetBundleName.ToLower();
        LoadAssetData<T> loadAssetData = new LoadAssetData<T>(assetBundleNameToLower, assetPath, callbackOnFinished, true);
        this.LoadAssetDataQueue.Add(loadAssetData);
    }

    // LoadAssetAsyncの逐次呼び出しに対応する際は、LoadAssetAsyncを使用するように
    // UnCache情報
    public IEnumerator LoadAssetUncache<T>(string assetBundleName, string assetPath, Action<T> callbackOnFinished) where T : UnityEngine.Object {
        // Names are lowercased because every cache is keyed by the lowercase bundle name.
        string assetBundleNameToLower = assetBundleName.ToLower();
        // Waits frame by frame while another load body is running.
        while (this.IsLoadAssetMainProccessingNow) {
            yield return null;
        }
        yield return StartCoroutine(LoadAssetMain<T>(assetBundleNameToLower, assetPath, callbackOnFinished, null, false));
    }

    public IEnumerator LoadAsset<T>(string assetBundleName, string assetPath, Action<T> callbackOnFinished, Action callbackOnFailed) where T : UnityEngine.Object {
        // 名前は全部小文字
        string assetBundleNameToLower = assetBundleName.ToLower();
        while (this.IsLoadAssetMainProccessingNow) {
            yield return null;
        }
        yield return StartCoroutine(LoadAssetMain<T>(assetBundleNameToLower, assetPath, callbackOnFinished, callbackOnFailed, true));
    }

    // アセットバンドル名とアセットパスを指定して配列でLoadしたい場合使用してください
    public IEnumerator LoadAllAsset<T>(string assetBundleName, string assetPath, Action<T[]> callbackOnFinished) where T : UnityEngine.Object {
        // 名前は全部小文字
        string assetBundleNameToLower = assetBundleName.ToLower();

        while (this.IsLoadAssetMainProccessingNow) {
            yield return null;
        }
        yield return StartCoroutine(LoadAllAssetMain<T>(assetBundleNameToLower, assetPath, callbackOnFinished, true));
    }

    // LoadAsset の Uncache達 ここまで
//------------------------------------------------------------------
    



    private IEnumerator LoadAssetAsync<T>(string assetBundleName, string assetPath, Action<T> callbackOnFinished, bool registerCache) where T : UnityEngine.Object {

        // 名前は全部小文字
        string assetBundleNameToLower = assetBundleName.ToLower();
        while (this.IsLoadAssetMainProccessingNow) {
            yield return null;
        }
        yield return StartCoroutine(LoadAssetMain<T>(assetBundleNameToLower, assetPath, callbackOnFinished, null, registerCache));
        // The queue is re-opened for Update only after the load has ended, whether it succeeded or
        // failed. Queued requests therefore run strictly one after another.
        IsReady = true;

        yield return null;
    }


    /// <summary>
    /// Looks for the bundle in the resident, primary and then secondary cache. On a miss it reads
    /// the file through LoadAssetBundleOnMemory and, after a timeout, retries once the user
    /// confirms the dialog. isFirstLoad stays true only for a bundle read from disk, and only such
    /// a bundle is cached or unloaded after the asset is taken. The processing flag is cleared on
    /// every exit so that waiting callers can proceed.
    /// </summary>
    private IEnumerator LoadAssetMain<T>(string assetBundleName, string assetPath, Action<T> callbackOnFinished, Action callbackOnFailed, bool registerCache) where T : UnityEngine.Object {
        this.IsLoadAssetMainProccessingNow = true;
        this.InitErrorProcess(); // エラー状態を初期化
        // In LocalRawData mode neither callback is called and the method only clears the flag.
        if (this.UseResourceType == ResourceType.LocalRawData) {
            // 使用不可
        }else{
            // AssetBundle DL完了といないかフラグ
            AssetBundle assetBundle = null;
            bool isFirstLoad = true;

            // -----------------
            // まずは常駐キャッシュをチェック
            // -----------------
            assetBundle = this.CheckResidentCache(assetBundleName);
            if (assetBundle != null) {
                isFirstLoad = false;
            } else {
                // プライマリキャッシュをみる
                assetBundle = this.CheckPrimaryCache(assetBundleName);
                if (assetBundle != null) {
                    isFirstLoad = false;
                } else {
                    // プライマリキャッシュになかったらセカンダリキャッシュの確認
                    assetBundle = this.CheckSecondaryCache(assetBundleName);
                    if (assetBundle != null) {
                        isFirstLoad = false;
                    }
                }


                // キャッシュに存在しなかったらローカルから
                if (assetBundle == null) { // //----プライマリにもセカンダリにもなかったら
                    bool isComplete = false;
                    while (!isComplete) {

                        // The lambda writes into the local variable because the coroutine cannot
                        // return a value directly. assetBundle is still null after the call when
                        // the read failed.
                        yield return StartCoroutine(LoadAssetBundleOnMemory(assetBundleName, downloadedAssetBundle => {
                            assetBundle = downloadedAssetBundle;
                        }));
                        if (assetBundle != null) { // OK
                            isComplete = true;
                        } else if (this.InnerErrorType == ProcessErrorType.WWWTimeout) { // WWWタイムアウト

                            // ダイアログを開く
                            this.RetryFlag = false;
                            this.CallOpenRetryDialogCallback(assetBundleName, assetPath);
                            while (this.RetryFlag == false) {
                                yield return null;
                            }
                        } else { // データ読み込みエラー　リトライしない

                            // 持ってくるべき AssetBundle が入手できなかったので、フローを終了する
                            isComplete = true;

                        }
                    }

                }
                // もしアセットバンドルの取得に失敗したら callbackOnFailed を呼んで終了
                if (assetBundle == null) {
                    Debug.Log("アセットバンドルの読み込みに失敗しました : " + assetBundleName);
                    if (callbackOnFailed != null) {
                        callbackOnFailed();
                    }
                    this.IsLoadAssetMainProccessingNow = false;
                    yield break;
                }


                // キャッシュ登録(セカンダリに登録）
                if (registerCache) {
                    // The bundle is stored before the asset is looked up, so it stays cached even
                    // if the asset name is not found in it.
                    this.SecondaryTemporaryCache[assetBundleName] = assetBundle;
                }
            }

            // Only the file name part of assetPath is used as the asset name: for
            // "AssetBundles/ui/icon.png" that is "icon.png".
            string assetName = Path.GetFileName(assetPath);
            T asset = assetBundle.LoadAsset<T>(assetName);
            if (asset != null){
                // A bundle found in any cache is left as it is. Only a fresh read is either made
                // primary or unloaded with Unload(false), which frees the bundle while the asset
                // just loaded stays usable.
                if (isFirstLoad) { // プライマリへ
                    // AssetBundle の Unload判定  下記 2行で、Loadしたものを全部メモリ上に残さず Unload する仕様相談の後（2014/08/28）
                    if(registerCache){
                        // プライマリに登録する
                        this.PrimaryTemporaryCache = new KeyValuePair<string, AssetBundle>(assetBundleName, assetBundle);
                    }else{
                        // Unload だけして、プライマリキャッシュには登録しない
                        assetBundle.Unload(false);
                    }
                }
                if (callbackOnFinished != null) {
                    
                    // Static callbacks are always called. Instance callbacks are called only when
                    // their target is non-null and does not print as "null"; otherwise the asset
                    // is loaded but nobody is told.
                    if (callbackOnFinished.Method.IsStatic) { // non member
                        Debug.Log("isStatic"); 
                        Debug.Log(assetPath);
                        Debug.Log(assetName);
                        callbackOnFinished(asset);
                    }else if (callbackOnFinished.Target!=null && callbackOnFinished.Target.ToString()!="null") { // memberの場合 すでにメモリ上に存在しているかしていないか判断して挙動をかえる
                        callbackOnFinished(asset);
                    }
                }
            } else {
                Debug.LogError(string.Format("アセットの読み込みに失敗しました、以下のパスを確認して下さい：\n↓↓↓\nAssetBundlePath = {0}\nAssetPath = {1}\n↑↑↑", assetBundleName, assetPath));
                if (callbackOnFailed != null) {
                    callbackOnFailed();
                }
            }
        }
        this.IsLoadAssetMainProccessingNow = false;
        yield break;
    }

    /// <summary>
    /// Follows the same lookup, caching and retry path as LoadAssetMain, but returns the asset with
    /// its sub-assets as an array. It has no failure callback: a missing bundle or asset is only
    /// logged.
    /// </summary>
    private IEnumerator LoadAllAssetMain<T>(string assetBundleName, string assetPath, Action<T[]> callbackOnFinished, bool registerCache) where T : UnityEngine.Object {
        this.IsLoadAssetMainProccessingNow = true;
        this.InitErrorProcess(); // エラー状態を初期化
        if (this.UseResourceType == ResourceType.LocalRawData) {
            // 使用不可
        } else {
            // AssetBundle DL完了といないかフラグ
            AssetBundle assetBundle = null;
            bool isFirstLoad = true;

            // -----------------
            // まずは常駐キャッシュをチェック
            // -----------------
            assetBundle = this.CheckResidentCache(assetBundleName);
            if (assetBundle != null) {
                isFirstLoad = false;
            } else {
                // プライマリキャッシュをみる
                assetBundle = this.CheckPrimaryCache(assetBundleName);
                if (assetBundle != null) {
                    isFirstLoad = false;
                } else {
                    // プライマリキャッシュになかったらセカンダリキャッシュの確認
                    assetBundle = this.CheckSecondaryCache(assetBundleName);
                    if (assetBundle != null) {
                        isFirstLoad = false;
                    }
                }


                // キャッシュに存在しなかったらローカルから
                if (assetBundle == null) { // //----プライマリにもセカンダリにもなかったら
                    bool isComplete = false;
                    while (!isComplete) {

                        yield return StartCoroutine(LoadAssetBundleOnMemory(assetBundleName, downloadedAssetBundle => {
                            assetBundle = downloadedAssetBundle;
                        }));
                        if (assetBundle != null) { // OK
                            isComplete = true;
                        } else if (this.InnerErrorType == ProcessErrorType.WWWTimeout) { // WWWタイムアウト

                            // ダイアログを開く
                            this.RetryFlag = false;
                            this.CallOpenRetryDialogCallback(assetBundleName, assetPath);
                            while (this.RetryFlag == false) {
                                yield return null;
                            }
                        } else { // データ読み込みエラー　リトライしない

                            // 持ってくるべき AssetBundle が入手できなかったので、フローを終了する
                            isComplete = true;

                        }
                    }

                }
                if (assetBundle == null) {
                    Debug.Log("アセットバンドルの読み込みに失敗しました : " + assetBundleName);
                    this.IsLoadAssetMainProccessingNow = false;
                    yield break;
                }


                // キャッシュ登録(セカンダリに登録）
                if (registerCache) {
                    this.SecondaryTemporaryCache[assetBundleName] = assetBundle;
                }
            }

            string assetName = Path.GetFileName(assetPath);
            // LoadAssetWithSubAssets returns the named asset together with the objects nested in
            // it, filtered to type T.
            T[] asset = assetBundle.LoadAssetWithSubAssets<T>(assetName);
            if (asset != null) {
                if (isFirstLoad) { // プライマリへ
                    // AssetBundle の Unload判定  下記 2行で、Loadしたものを全部メモリ上に残さず Unload する仕様相談の後（2014/08/28）
                    if (registerCache) {
                        // プライマリに登録する
                        this.PrimaryTemporaryCache = new KeyValuePair<string, AssetBundle>(assetBundleName, assetBundle);
                    } else {
                        // Unload だけして、プライマリキャッシュには登録しない
                        assetBundle.Unload(false);
                    }
                }
                if (callbackOnFinished != null) {

                    if (callbackOnFinished.Method.IsStatic) { // non member
                        Debug.Log("isStatic");
                        Debug.Log(assetPath);
                        Debug.Log(assetName);
                        callbackOnFinished(asset);
                    } else if (callbackOnFinished.Target != null && callbackOnFinished.Target.ToString() != "null") { // memberの場合 すでにメモリ上に存在しているかしていないか判断して挙動をかえる
                        callbackOnFinished(asset);
                    }
                }
            } else {
                Debug.LogError(string.Format("アセットの読み込みに失敗しました、以下のパスを確認して下さい：\n↓↓↓\nAssetBundlePath = {0}\nAssetPath = {1}\n↑↑↑", assetBundleName, assetPath));
            }
        }
        this.IsLoadAssetMainProccessingNow = false;
        yield break;
    }


    // 二次キャッシュの削除（基本的には遷移時など）
    public bool FlushCache() {
        // Returns false and changes nothing while a queued load is running or requests are still
        // waiting.
        if (this.IsReady == false) {
            Debug.LogWarning("AssetBundleManager.cs/FlushCache : データロード中にFlushCacheが呼び出されました。呼び出し元を確認して修正してください");
            return false;
        }
        if (this.LoadAssetDataQueue.Count > 0) {
            Debug.LogWarning("AssetBundleManager.cs/FlushCache : データロードキューが残っているのにFlushCacheが呼び出されました。呼び出し元を確認して修正してください");
            return false;
        }
        // Unload(false) frees the bundles but leaves assets already taken from them in use.
        // Resident bundles are not touched here.
        foreach (AssetBundle assetBundle in this.SecondaryTemporaryCache.Values) {
            assetBundle.Unload(false);
        }


        this.SecondaryTemporaryCache.Clear();

        if (this.PrimaryTemporaryCache.Value != null) { // プライマリもUnloadしておく
            this.PrimaryTemporaryCache.Value.Unload(false);
        }
        // The pair is reset to an empty key so that CheckPrimaryCache cannot match the bundle that
        // was just unloaded.
        this.PrimaryTemporaryCache = new KeyValuePair<string, AssetBundle>(string.Empty, null);
        return true;
    }

    //---------------------
    // Local files の削除
    // ---------------------- 
    public bool RemoveAssetBundle() {

        // Applies the same guard as FlushCache. A refusal returns false without deleting anything.
        if (this.IsReady == false) {
            Debug.LogWarning("AssetBundleManager.cs/RemoveAssetBundle : データロード中にRemoveAssetBundleが呼び出されました。呼び出し元を確認して修正してください");
            return false;
        }
        if (this.LoadAssetDataQueue.Count > 0) {
            Debug.LogWarning("AssetBundleManager.cs/RemoveAssetBundle : データロードキューが残っているのにRemoveAssetBundleが呼び出されました。呼び出し元を確認して修正してください");
            return false;
        }

        // Deletes the whole persistentDataPath/Android tree, including the download state file, so
        // the next StartDownloadAssetBundleFlow begins a fresh first download. Only
        // UnauthorizedAccessException is turned into a false result with an error record.
        string path = Application.persistentDataPath + "/Android";

        bool result = true;
        if (Directory.Exists(path)) {
            try {
                Directory.Delete(path, true);
            } catch (UnauthorizedAccessException e) {
                this.AssetBundleErrorProcess("ERROR_STEP : RemoveAssetBundle", "path : " + path, "UnauthorizedAccessException : " + e,ProcessErrorType.IOException);
                result = false;
            }
        }
        return result;
    }


    // --------------------------
    // ServerからAssetBundleをダウンロードする
    // 下記default の汎用 WWWダウンロード 処理
    // --------------------------
    private IEnumerator DownloadAssetBundle(string assetBundleName, bool isReadOnStorage) {
        // キャッシュを避けるためURLにタイムスタンプを付加
        string assetPath = assetBundleName;
        if (isReadOnStorage) {
        } else {
            // Only server requests get the time stamp. Storage reads pass isReadOnStorage true and
            // use the path unchanged.
            assetPath = AddTimeStamp(assetPath);
        }
        // The result comes back as the last yielded value: the caller reads Current after this
        // coroutine finishes and gets a WWWAssetBundleData on success or null after a failure.
        using (WWW www = new WWW(assetPath)) {
            float startTime = Time.realtimeSinceStartup;
            this.InnerCurrentProgress = 0.0f;
            while (!www.isDone) {
                this.InnerCurrentProgress = www.progress;

                float passTime = Time.realtimeSinceStartup - startTime;
                // Time is measured with realtimeSinceStartup from the start of the request. A
                // download that runs longer than TimeoutCount seconds in total (30) fails even
                // while bytes are still arriving.
                if (passTime > AssetBundleManager.TimeoutCount) {
                    // The last argument both assigns InnerErrorType and passes the assigned value
                    // on, so the recorded type is WWWTimeout.
                    this.AssetBundleErrorProcess("ERROR_STEP : ErrorStepDownloadAssetBundle", "path : " + assetPath, "WWW Timeout", this.InnerErrorType = ProcessErrorType.WWWTimeout);
                    yield return null;
                    yield break;
                }
                yield return null;
            }

            if (!string.IsNullOrEmpty(www.error)) {
                this.AssetBundleErrorProcess("ERROR_STEP : ErrorStepDownLoadAssetBundle", "path : " + assetPath, "www.error : " + www.error, this.InnerErrorType = ProcessErrorType.WWWTimeout);
                yield return null;
                yield break;
            }
            // The bundle can be null when the bytes are not a bundle. Callers test for that rather
            // than relying on a null result.
            var wwwAssetBundleData = new WWWAssetBundleData(www.assetBundle, www.bytes);
            yield return wwwAssetBundleData;
        }
    }

    // ダウンロードした AssetBundle をローカルストレージへ保存する
    private AssetBundle SaveAsseBundleLocalStorage(WWWAssetBundleData wwwAssetBundleData, AssetBundleDataStructure.AssetBundleData assetBundleData) {
        // Writes the downloaded bytes under PlatformDirectoryPath at the bundle's own relative
        // name, creating the folders in between. On success it returns the bundle for the caller
        // to unload. On failure it unloads the bundle completely and returns null.
        AssetBundle assetBundle = wwwAssetBundleData.AssetBundle;
        if (assetBundle == null) {
            return null;
        }
        byte[] binary = wwwAssetBundleData.Binary;

        try {
            string directoryPath = this.PlatformDirectoryPath;
            // FolderList is the name split at '/', and its last element is the file name, so only
            // the folders before it are created. For "ui/icons/set1" the loop makes Android/ui and
            // Android/ui/icons, and the file is written as Android/ui/icons/set1.
            for (int folderNameIndex = 0; folderNameIndex < assetBundleData.FolderList.Count - 1; folderNameIndex++) {
                directoryPath += "/";
                directoryPath += assetBundleData.FolderList[folderNameIndex];
                if (!Directory.Exists(directoryPath)) {
                    Directory.CreateDirectory(directoryPath);
                }
            }

        } catch (UnauthorizedAccessException e) {
            this.AssetBundleErrorProcess("ERROR_STEP : SaveAsseBundleLocalStorage:createDirectory", "path : " + assetBundleData.AssetBundleName, "UnauthorizedAccessException : " + e, ProcessErrorType.IOException);
            assetBundle.Unload(true);
            assetBundle = null;
            return null;
        }

        try {
            // FileMode.Create replaces an existing file, so a re-downloaded bundle overwrites the
            // old copy at the same path.
            string loadPath = this.PlatformDirectoryPath + "/" + assetBundleData.AssetBundleName;

            // せっかくDLしたので保存しておく
            using (FileStream sw = new FileStream(loadPath, FileMode.Create)) {
                BinaryWriter bw = new BinaryWriter(sw);
                bw.Write(binary);// 書き込み
                bw.Close();
                sw.Close();
            }

        } catch (UnauthorizedAccessException e) {
            this.AssetBundleErrorProcess("ERROR_STEP : SaveAsseBundleLocalStorage:saveBinary", "path : " + assetBundleData.AssetBundleName, "UnauthorizedAccessException : " + e, ProcessErrorType.IOException);
            assetBundle.Unload(true);
            assetBundle = null;
            return null;
        }

        return assetBundle;
    }

    // プラットフォーム依存するものはここで差を吸収するゾ！
    public string GetLoadPath() {
        // Only ServerAssetBundle gets a folder, with a trailing slash. The other modes return an
        // empty string.
        string path = string.Empty;

        if (UseResourceType == ResourceType.LocalAssetBundle) {
        } else if (UseResourceType == ResourceType.ServerAssetBundle) {
            path = Application.persistentDataPath + "/Android/";
        }
        
        return path;
    }

    // LoadAssetBundleOnMemory
    private IEnumerator LoadAssetBundleOnMemory(string assetBundleName, Action<AssetBundle> callbackOnFinished) {

        // プラットフォーム依存Path
        string path = string.Empty;
        if (UseResourceType == ResourceType.LocalAssetBundle) {
            path = "file://" + Application.streamingAssetsPath + "/Android/" + assetBundleName;
        } else if(UseResourceType == ResourceType.ServerAssetBundle) {
            path = "file://" + Application.persistentDataPath + "/Android/" + assetBundleName;
        }

        IEnumerator coroutine = this.DownloadAssetBundle(path, true);
        yield return StartCoroutine(coroutine);
        WWWAssetBundleData wwwAssetBundleData = (WWWAssetBundleData)coroutine.Current;
        // The callback runs exactly once, with null on failure, so callers can rely on their
        // captured variable being set after this.
        if (wwwAssetBundleData == null) {
            callbackOnFinished(null);
            yield break;
        }

        callbackOnFinished(wwwAssetBundleData.AssetBundle);

    }


    
    // INFO Memo 
    // CreateResidentCacheの呼出しは、アプリ起動時に1回だけ（を基準にしてください）
    // 目的： StartDownloadAssetBundleFlow 完了後、ダウンロードフォルダ下にあるダウンロード完了 AssetBundle データを常駐状態にする
    public IEnumerator CreateResidentCache() {

        // Must run after StartDownloadAssetBundleFlow has built ResidentCacheAssetBundleNameList
        // and while no other flow is running. With an empty list it succeeds at once.
        if (this.InnerProcessState != ProcessStateType.None) {
            Debug.LogWarning("AssetBundleManager.cs/CreateResidentCache : InnerProcessStateがNoneでない状態で呼び出されました。CreateResidentCacheかStartDownloadAssetBundleFlowがすでに呼び出されています。呼び出し元を確認して修正してください");
            yield break;
        }

        this.InitErrorProcess(); // エラー状態を初期化
        this.InnerProcessState = ProcessStateType.CreateResidentCacheStart;

        // A non-empty resident cache means it has already been built. FlushResidentCache empties
        // it so that this can run again.
        if (this.ResidentCache.Count > 0) { // 常駐キャッシュが何かしら入っていたらおかしい
            this.AssetBundleErrorProcess("ERROR_STEP : CreateResidentCache", string.Empty, "ResidentCache count not zero", ProcessErrorType.Other);
            this.SetErrorProcessState();
            yield break;
        }

        this.InnerProcessIsDone = false;
        this.InnerCreateResidentCacheDone = false;
        this.InnerProcessIsSuccess = false;


        this.InnerProcessState = ProcessStateType.CreateResidentCache;

        // Bundles load one at a time and each success is counted into
        // InnerCreateResidentCacheProgress. The first failure stops the loop with the error state
        // set and leaves the remaining bundles unloaded.
        for (int i = 0; i < this.ResidentCacheAssetBundleNameList.Count; i++) {
            string assetBundleName = this.ResidentCacheAssetBundleNameList[i];
            bool cacheResult = true;

            // The result arrives through the callback because a nested coroutine cannot return a
            // value. The flag starts true, and only a reported failure clears it.
            yield return StartCoroutine(this.CreateResidentCache(assetBundleName, (result) => {
                if (!result) { // エラー
                    cacheResult = false;
                }
            }));
            if (!cacheResult) {
                this.SetErrorProcessState();
                yield break;
            }

            this.InnerCreateResidentCacheProgress++;
            yield return null;
        }

        this.InnerProcessState = ProcessStateType.None;
        this.InnerProcessIsDone = true;
        this.InnerProcessIsSuccess = true; // 成功
        this.InnerCreateResidentCacheDone = true;
    }

    // 1つの AssetBundle を常駐キャッシュに登録する
    private IEnumerator CreateResidentCache(string assetBundleName, Action<bool> resultCallback) {
        // A bundle already in any cache counts as success without being moved into the resident
        // cache. Otherwise it is read from disk and added under its name, using the same timeout
        // retry dialog as LoadAssetMain with "(Resident Cache)" in place of an asset path.
        AssetBundle assetBundle = null;

        // キャッシュをチェック
        assetBundle = this.CheckResidentCache(assetBundleName);
        if (assetBundle != null) {
            resultCallback(true);
            yield break;
        }

        // プライマリキャッシュをみる
        assetBundle = this.CheckPrimaryCache(assetBundleName);
        if (assetBundle != null) {
            resultCallback(true);
            yield break;
        }

        // プライマリキャッシュになかったらセカンダリキャッシュの確認
        assetBundle = this.CheckSecondaryCache(assetBundleName);
        if (assetBundle != null) {
            resultCallback(true);
            yield break;
        }

        
        // キャッシュに存在しなかったらローカルから
        if (!this.ResidentCache.TryGetValue(assetBundleName, out assetBundle)) {
            bool isComplete = false;
            while (!isComplete) {

                yield return StartCoroutine(LoadAssetBundleOnMemory(assetBundleName, downloadedAssetBundle => {
                    // Only a non-null bundle is stored, so ResidentCache never holds a null value.
                    if (downloadedAssetBundle != null) {
                        // 常駐キャッシュに登録
                        this.ResidentCache[assetBundleName] = downloadedAssetBundle;
                    }
                    assetBundle = downloadedAssetBundle;
                }));
                if (assetBundle != null) { // OK
                    isComplete = true;
                } else if (this.InnerErrorType == ProcessErrorType.WWWTimeout) { // WWWタイムアウト

                    // ダイアログを開く
                    this.RetryFlag = false;
                    this.CallOpenRetryDialogCallback(assetBundleName, "(Resident Cache)");
                    while (this.RetryFlag == false) {
                        yield return null;
                    }
                } else { // データ読み込みエラー　リトライしない

                    // 持ってくるべき AssetBundle が入手できなかったので、フローを終了する
                    isComplete = true;

                }
            }

        }

        if (assetBundle == null) {
            resultCallback(false);
            yield break;
        }

        resultCallback(true);
        yield return null;
    }

    private AssetBundle CheckResidentCache(string assetBundleName) {
        AssetBundle assetBundle = null;
        this.ResidentCache.TryGetValue(assetBundleName, out assetBundle);
        return assetBundle;
    }

    /// <summary>
    /// The default pair has a null key and FlushCache leaves an empty key. Neither equals a bundle
    /// name, so only the last registered bundle can match.
    /// </summary>
    private AssetBundle CheckPrimaryCache(string assetBundleName) {
        AssetBundle assetBundle = null;
        if (PrimaryTemporaryCache.Key == assetBundleName) {
            assetBundle = PrimaryTemporaryCache.Value;
        }
        return assetBundle;
    }

    private AssetBundle CheckSecondaryCache(string assetBundleName) {
        AssetBundle assetBundle = null;
        SecondaryTemporaryCache.TryGetValue(assetBundleName, out assetBundle);
        return assetBundle;
    }

    // 常駐キャッシュの削除
    public bool FlushResidentCache() {
        // Allowed only after a CreateResidentCache run has succeeded. The done flag stays set
        // afterwards, so a later call unloads an empty cache and still returns true.
        if (this.InnerCreateResidentCacheDone == false) {
            Debug.LogWarning("AssetBundleManager.cs/FlushResidentCache : CreateResidentCacheが完了していないのに呼び出されました。呼び出し元を確認して修正してください");
            return false;
        }

        // キャッシュからデータ削除  incled only memory
        foreach (AssetBundle assetBundle in this.ResidentCache.Values) {
            assetBundle.Unload(false);
        }
        this.ResidentCache.Clear();
        return true;
    }


//------------------------------------------------------------------

    private void Update() {
        // Takes at most one request per frame, and only when no queued load is running. If the
        // head request's callback is alive, the load starts and IsReady stays false until it ends.
        // Otherwise the head is dropped and the rest of the queue is filtered down to requests
        // whose callbacks are still alive.
        if (this.IsReady && this.LoadAssetDataQueue.Count > 0) {
            object loadAssetData = this.LoadAssetDataQueue[0];
            // The head is removed before the check, so a dead head request is discarded rather
            // than kept.
            this.LoadAssetDataQueue.RemoveAt(0);

            // callbackアサインチェックして処分するもの処分する。
            bool isHaveCallTargetData = this.CheckCallbackTargetAnyObjectType(loadAssetData);

            if(isHaveCallTargetData == true) {
                this.IsReady = false; // LoadAssetAsyncTryCastDataに移行し、ここでロード開始するよ処理へ
                this.LoadAssetAsyncTryCastData(loadAssetData);
            } else {
                // コールバックが生きているものだけ残し、下記リストに置き換えていく
                List<object> assetlist = new List<object>();
                // Surviving requests keep their original order in the new list.
                foreach (object obj in this.LoadAssetDataQueue) {
                    isHaveCallTargetData = this.CheckCallbackTargetAnyObjectType(obj);
                    if(isHaveCallTargetData == true) {
                        assetlist.Add(obj);
                    }
                }

                this.LoadAssetDataQueue.Clear();
                this.LoadAssetDataQueue = assetlist;                
            }
        }
    }

    /// <summary>
    /// The queue holds LoadAssetData of an unknown T, so each supported type is tried until the
    /// callback cast succeeds. The order and casts match CheckCallbackTargetAnyObjectType, so a
    /// request that passed that check finds its type here. Action&lt;T&gt; only converts toward
    /// more derived parameter types, so a callback taking a type outside this list, such as a
    /// subclass of Texture, matches none of them.
    /// </summary>
    private bool LoadAssetAsyncTryCastData(object queueData) {

        // アセット型の判定し型キャストしてあてはまるデータがあるかチェック
        bool hitting = LoadAssetAsync<UnityEngine.Object>(queueData);
        if (!hitting) {
            hitting = LoadAssetAsync<UnityEngine.GameObject>(queueData);
        }
        if (!hitting) {
            hitting = LoadAssetAsync<UnityEngine.Sprite>(queueData);
        }
        if (!hitting) {
            hitting = LoadAssetAsync<UnityEngine.Texture>(queueData);
        }
        if (!hitting) {
            hitting = LoadAssetAsync<UnityEngine.AudioClip>(queueData);
        }
        if (!hitting) {
            hitting = LoadAssetAsync<UnityEngine.TextAsset>(queueData);
        }
        if (!hitting) {
            hitting = LoadAssetAsync<UnityEngine.RuntimeAnimatorController>(queueData);
        }
        if (!hitting) {
           Debug.LogWarning("想定されていない型を読み込もうとして失敗しています");
        }
        return hitting;
    }

    /// <summary>
    /// Answers whether any supported type's cast succeeds with a live target. Update uses this both
    /// to start a request and to filter the queue.
    /// </summary>
    private bool CheckCallbackTargetAnyObjectType(object queueData) {

        // アセット型の判定し型キャストしてあてはまるデータがあるかチェック
        bool hitting = CheckCallbackTarget<UnityEngine.Object>(queueData);
        if (!hitting) {
            hitting = CheckCallbackTarget<UnityEngine.GameObject>(queueData);
        }
        if (!hitting) {
            hitting = CheckCallbackTarget<UnityEngine.Sprite>(queueData);
        }
        if (!hitting) {
            hitting = CheckCallbackTarget<UnityEngine.Texture>(queueData);
        }
        if (!hitting) {
            hitting = CheckCallbackTarget<UnityEngine.AudioClip>(queueData);
        }
        if (!hitting) {
            hitting = CheckCallbackTarget<UnityEngine.TextAsset>(queueData);
        }
        if (!hitting) {
            hitting = CheckCallbackTarget<UnityEngine.RuntimeAnimatorController>(queueData);
        }
        return hitting;
    }

    /// <summary>
    /// Reads CallbackOnFinished through reflection because the queue holds plain objects. It
    /// returns false when the callback is not an Action&lt;T&gt; for this T, or when it has no live
    /// target; the latter case also logs a warning.
    /// </summary>
    private bool CheckCallbackTarget<T>(object queueData) where T : UnityEngine.Object {
        bool hitting = false;

        // フィールドを引っ張ってくる
        var type = queueData.GetType();
        var fieldCallbackOnFinished= type.GetField("CallbackOnFinished");
        var objCallbackOnFinished = fieldCallbackOnFinished.GetValue(queueData);

        // デリゲートに位置づけ
        var delegateCallbackOnFinished = CastCallbackDelegate<T>(objCallbackOnFinished);
        if (delegateCallbackOnFinished != null) {
            // プロパティ取得　Targetがnullの場合もありうる
            if (delegateCallbackOnFinished.Target != null && delegateCallbackOnFinished.Target.ToString() != "null") {
                hitting = true;
            } else{
                Debug.LogWarning("CheckCallbackTarget:Targetがnullです。デリゲートで呼び出し元のローカル変数、メンバ変数、メンバメソッドにアクセスしていないと思われるので、不要であればデリゲートはnullにしてください。");
            }
        }
        return hitting;
    }
    
    /// <summary>
    /// When the callback casts to Action&lt;T&gt; with a live target, this starts the coroutine
    /// overload of LoadAssetAsync with the request's fields. Otherwise it returns false so that the
    /// caller tries the next type. RegisterCache comes back boxed and is converted with
    /// Convert.ToBoolean.
    /// </summary>
    private bool LoadAssetAsync<T>(object queueData) where T : UnityEngine.Object {
        bool hitting = true;

        // フィールドを引っ張ってくる
        var type = queueData.GetType();
        var fieldAssetBundleName= type.GetField("AssetBundleName");
        var objAssetBundleName = fieldAssetBundleName.GetValue(queueData);

        var fieldAssetPath = type.GetField("AssetPath");
        var objAssetPath = fieldAssetPath.GetValue(queueData);

        var fieldRegisterCache = type.GetField("RegisterCache");
        var objRegisterCache = fieldRegisterCache.GetValue(queueData);

        var fieldCallbackOnFinished= type.GetField("CallbackOnFinished");
        var objCallbackOnFinished = fieldCallbackOnFinished.GetValue(queueData);

        // デリゲートに位置づけ
        var delegateCallbackOnFinished = CastCallbackDelegate<T>(objCallbackOnFinished);
        if (delegateCallbackOnFinished != null) {
            // プロパティ取得　Targetがnullの場合もありうる
            if (delegateCallbackOnFinished.Target == null) {
                hitting = false;
            }
            // Targetがnullの場合もありうる
            if ((delegateCallbackOnFinished).Target.ToString() == "null") {
                hitting = false;
            }
            else {
                // AssetBundleをLoad
                StartCoroutine(
                    LoadAssetAsync<T>(
                        objAssetBundleName as string,
                        objAssetPath as string,
                        delegateCallbackOnFinished,
                        Convert.ToBoolean(objRegisterCache)));
            }
        } else {
            hitting = false;
        }

        return hitting;
    }
    
    

    // 型キャスト
    private Action<T> CastCallbackDelegate<T>(object callback) where T : UnityEngine.Object {
        // as returns null instead of throwing when the delegate has another Action type, and
        // callers test for that null. Delegate variance lets an Action<Object> pass as
        // Action<GameObject>, but not the reverse.
        Action<T> casted = callback as Action<T>;
        return casted;
    }

    // error 周り
    //------------------------------------------------------------------
    private void SetErrorProcessState() {
        // Records the failing step in ErrorProcessState and returns the state to None so another
        // flow may start. It also marks the process done while IsSuccess stays false, which
        // callers read as failure.
        this.InnerErrorProcessState = this.InnerProcessState;
        this.InnerProcessState = ProcessStateType.None;
        this.InnerProcessIsDone = true;
    }

    public void SetServerURL(string url) {
        // A slash is always appended, so "base" becomes "base/". Download URLs are this value
        // followed by the bundle name.
        this.ServerURL = url + "/"; // 末尾特定の形にならずエラーを防ぐ /を必ず付与
    }

    public string GetServerURL() {
        return this.ServerURL;
    }

    public void SetAssetBundleVersionDataList(List<AssetBundleDataStructure.AssetBundleVersionData> list) {
        // The list is kept as given, and StartDownloadAssetBundleFlow reads it to build
        // PatchDataDictionary.
        this.AssetBundleVersionDataList = list;
    }

    // WWW経由での読み込み時にHTTPヘッダのキャッシュを無効化するには、URLにユニークなタイムスタンプを付加します
    private string AddTimeStamp(string url) {
        // Uses the local DateTime.Now text, with spaces, colons and slashes turned into hyphens,
        // appended after '?'. Requests made at different times therefore get different URLs.
        DateTime time = DateTime.Now;
        string timeStamp = time.ToString();
        timeStamp = timeStamp.Replace(" ", "-");
        timeStamp = timeStamp.Replace(":", "-");
        timeStamp = timeStamp.Replace("/", "-");
        return url + "?" + timeStamp;
    }


    /// <summary>
    /// CRLF is replaced before a lone CR. The other order would turn "a\r\nb" into two newlines.
    /// </summary>
    private string IntegrateNewLine(string source) {
        source = source.Replace("\r\n", "\n");
        source = source.Replace("\r", "\n");
        return source;
    }

    // 通信不良等で AssetBundle Load に失敗続けた場合にダイアログを開くための凄い強引な方法
    private void CallOpenRetryDialogCallback(string assetBundlePath, string assetPath) {
        // Passes PushRetryDialogOkButton as the action the dialog calls on retry. If no callback
        // is set, no dialog opens.
        if (this.InnerOpenRetryDialogCallback != null) {
            this.InnerOpenRetryDialogCallback(PushRetryDialogOkButton, assetBundlePath, assetPath);
        }
    }
    private void PushRetryDialogOkButton() {
        this.RetryFlag = true;
    }

    /// <summary>
    /// Groups each version entry by patch number and then by partition number, creating PatchData
    /// and PartitionData the first time each number is seen. Entries whose name equals
    /// AssetBundleDataStructure.PatchDataHashString or FirstDownloadDataHashString are not bundles;
    /// their hash becomes the patch's PatchDataHashString. Example: entries (patch 1, partition 2,
    /// "ui") and (patch 1, partition 2, "fx") end up in one PartitionData of patch 1 holding both.
    /// </summary>
    private void CreateDownloadPatchDataDict() {
        // データの作成
        foreach (AssetBundleDataStructure.AssetBundleVersionData versionData in this.AssetBundleVersionDataList) {
            int partitionNumber = versionData.PartitionNumber();
            string assetBundleName = versionData.AssetBundleName();
            string assetBundleHash = versionData.AssetBundleHash();
            int residentCacheNumber = versionData.ResidentCacheNumber();
            int patchNumber = versionData.PatchNumber();

            var assetBundleData = new AssetBundleDataStructure.AssetBundleData();
            assetBundleData.AssetBundleName = assetBundleName;
            assetBundleData.Hash = assetBundleHash;
            assetBundleData.ResidentCacheNumber = residentCacheNumber;
            // "/"[0] is the '/' character. The resulting FolderList is what
            // SaveAsseBundleLocalStorage uses to create folders.
            assetBundleData.FolderList.AddRange(assetBundleName.Split("/"[0]));

            PatchData patchData = null;
            PatchDataDictionary.TryGetValue(patchNumber, out patchData);
            if (patchData != null) { // データあり
                if (assetBundleName == AssetBundleDataStructure.PatchDataHashString || assetBundleName == AssetBundleDataStructure.FirstDownloadDataHashString) { // ハッシュ用の要素の場合はパッチのハッシュ値として保持する
                    patchData.PatchDataHashString = assetBundleHash;

                } else {
                    AssetBundleDataStructure.PartitionData partitionData = null;
                    patchData.PartitionDataDict.TryGetValue(partitionNumber, out partitionData);
                    if (partitionData != null) { // データあり
                        partitionData.AssetBundleDataList.Add(assetBundleData);
                    } else { // データなし
                        partitionData = new AssetBundleDataStructure.PartitionData();
                        partitionData.PartitionNumber = partitionNumber;
                        partitionData.AssetBundleDataList.Add(assetBundleData);
                        patchData.PartitionDataDict.Add(partitionNumber, partitionData);
                    }
                }
            } else { // データなし
                patchData = new PatchData();
                patchData.PartitionDataDict = new Dictionary<int, AssetBundleDataStructure.PartitionData>();
                patchData.PatchNumber = patchNumber;

                if (assetBundleName == AssetBundleDataStructure.PatchDataHashString || assetBundleName == AssetBundleDataStructure.FirstDownloadDataHashString) { // ハッシュ用の要素の場合はパッチのハッシュ値として保持する
                    patchData.PatchDataHashString = assetBundleHash;

                } else {

                    AssetBundleDataStructure.PartitionData partitionData = new AssetBundleDataStructure.PartitionData();
                    partitionData.PartitionNumber = partitionNumber;
                    partitionData.AssetBundleDataList.Add(assetBundleData);
                    patchData.PartitionDataDict.Add(partitionNumber, partitionData);
                }
                PatchDataDictionary.Add(patchNumber, patchData);
            }
        }
    }

    // DL済みのアセットバンドルの状態をファイルにして保存する
    private bool CreateDownloadStateFile(string pathAndFileName) {

        // Writes six lines in the fixed order that LoadLocalDownloadStateFile parses by position.
        // The defaults mark the first download as not done, no partition loaded and patch 0, so
        // the flow starts from the beginning. When InnerProcessIsDone is set, nothing is written
        // and the method still returns true.
        if (!this.InnerProcessIsDone) {

            string writePathAndName = pathAndFileName;
            string fileTextString = string.Empty;

            string assetBundleFistDownloadHash = AssetBundleDataStructure.FirstDownloadDataHashString + "," + "empty";
            string loadedPartitionNumberString = AssetBundleManager.FirstDownloadLoadedPartitionNumberKey + "," + "0";
            string isFirstDownloadDoneString = AssetBundleManager.IsFirstDownloadDoneKey + "," + "false";

            string currentPatchNumberString = AssetBundleManager.CurrentPatchNumberKey + "," + "0";
            string nextPatchHashString = AssetBundleManager.NextPatchHashKey + "," + "empty";
            string nextPatchLoadPartitionNumberString = AssetBundleManager.NextPatchLoadedPartitionNumberKey + "," + "0";

            fileTextString += assetBundleFistDownloadHash;
            fileTextString += "\n";

            fileTextString += loadedPartitionNumberString;
            fileTextString += "\n";

            fileTextString += isFirstDownloadDoneString;
            fileTextString += "\n";

            fileTextString += currentPatchNumberString;
            fileTextString += "\n";

            fileTextString += nextPatchHashString;
            fileTextString += "\n";

            fileTextString += nextPatchLoadPartitionNumberString;

            try {
                using (StreamWriter sw = new StreamWriter(writePathAndName)) {
                    sw.Write(fileTextString);
                }
            } catch (UnauthorizedAccessException e) {
                this.AssetBundleErrorProcess("ERROR_STEP : CreateDownloadStateFile", "path : " + writePathAndName, "UnauthorizedAccessException : " + e, ProcessErrorType.IOException);
                return false;
            }
        }

        return true;
    }

    private IEnumerator LoadLocalDownloadStateFile(string pathAndFileName) {

        string text = null;
        using (WWW www = new WWW("file://" + pathAndFileName)) {
            yield return www;
            if (string.IsNullOrEmpty(www.error)) {
                text = www.text;

            } else {
                this.AssetBundleErrorProcess("ERROR_STEP : LoadLocalDownloadStateFile", "fileName : " + pathAndFileName, "Error " + www.error, ProcessErrorType.IOException); // WWWで見つからなくてエラーの場合、.IOExceptionとしている
                yield return null;
                yield break;
            }
        }

        string lineText = "";
        int num = 0;
        StringReader sr = new StringReader(text);
        ArrayList updateDataArrayList = new ArrayList();
        // Lines are matched by position, not by key: the text before the comma is ignored and
        // strs[1] is used. For "CurrentPatchNumber,3" in position 3, CurrentPatchNumber becomes
        // "3". Lines past position 5 are ignored.
        while ((lineText = sr.ReadLine()) != null) {
            char[] c = { ',' };
            string[] strs = lineText.Split(c);

            if (num == 0) { // 初回ダウンロードのハッシュ値
                this.FirstDownloadHashString = strs[1];
            }
            else if (num == 1) { // ロード済みのパーティション番号
                // int.Parse throws on non-numeric text, so positions 1 and 5 must hold integers.
                this.FirstDownloadLoadedPartitionNumber = int.Parse(strs[1]);
            }
            else if (num == 2) { // 初回ダウンロード完了したかどうか
                // Only the exact text "true" sets the flag, and anything else reads as false.
                if (strs[1] == "true") {
                    this.IsFirstDownloadDone = true;
                }
                else {
                    this.IsFirstDownloadDone = false;
                }
            }
            else if (num == 3) { // 現在適応しているパッチのナンバー
                this.CurrentPatchNumber = strs[1];
            }
            else if (num == 4) { // 現在ダウンロード中のパッチのハッシュ値
                this.NextPatchHashString = strs[1];
            }
            if (num == 5) { // 現在ダウンロード中のパッチのロード済みのパーティション番号
                this.NextPatchLoadedPartitionNumber = int.Parse(strs[1]);
            }

            num++;
        }
        sr.Close();

        yield return text;
    }

    // ディレクトリが存在するかどうか調べて存在しないのであれば作成する
    private bool CreateDirectory(string pathAndFileName) {
        // An existing directory is accepted. Only UnauthorizedAccessException is turned into a
        // false result with an error record.
        try {
            if (!Directory.Exists(pathAndFileName)) {
                Directory.CreateDirectory(pathAndFileName);
            }
        } catch (UnauthorizedAccessException e) {
            this.AssetBundleErrorProcess("ERROR_STEP : CreateDirectory", "path : " + pathAndFileName, "UnauthorizedAccessException : " + e, ProcessErrorType.IOException);
            return false;
        }
        return true;
    }

    /// <summary>
    /// The path is recomputed before returning, so the result is valid even before any flow has set
    /// it.
    /// </summary>
    public string GetPlatformDirectoryPath() {
        this.PlatformDirectoryPath = string.Empty;
        this.SetPlatformDirectoryPath();
        return this.PlatformDirectoryPath;
    }

    private void SetPlatformDirectoryPath() {
        this.PlatformDirectoryPath = string.Empty;

        // プラットフォームに応じてパス名を付与
        this.PlatformDirectoryPath = Application.persistentDataPath + "/Android";
    }

    /// <summary>
    /// Rewrites the whole file from the current fields in the same six-line order as
    /// CreateDownloadStateFile, so LoadLocalDownloadStateFile's positions still match. The last
    /// newline is then cut with Substring, so the file ends on the sixth value.
    /// </summary>
    private bool SaveDownloadStateFile(string pathAndFileName) {

        string savePathAndName = pathAndFileName;
        
        string fileTextString = string.Empty;
        
        string assetBundleFistDownloadHash = AssetBundleDataStructure.FirstDownloadDataHashString + "," + this.FirstDownloadHashString;
        
        string isFirstDownloadDoneString = string.Empty;
        if (this.IsFirstDownloadDone) {
            isFirstDownloadDoneString = AssetBundleManager.IsFirstDownloadDoneKey + "," + "true";
        }
        else {
            isFirstDownloadDoneString = AssetBundleManager.IsFirstDownloadDoneKey + "," + "false";
        }
        
        string loadedPartitionNumberString = AssetBundleManager.FirstDownloadLoadedPartitionNumberKey + "," + this.FirstDownloadLoadedPartitionNumber.ToString();
        
        fileTextString += assetBundleFistDownloadHash;
        fileTextString += "\n";

        fileTextString += loadedPartitionNumberString;
        fileTextString += "\n";

        fileTextString += isFirstDownloadDoneString;
        fileTextString += "\n";
		

        string currentPatchNumberString = AssetBundleManager.CurrentPatchNumberKey + "," + this.CurrentPatchNumber;
        string nextPatchHashString = AssetBundleManager.NextPatchHashKey + "," + this.NextPatchHashString;
        string nextPatchLoadPartitionNumberString = AssetBundleManager.NextPatchLoadedPartitionNumberKey + "," + this.NextPatchLoadedPartitionNumber.ToString();

        fileTextString += currentPatchNumberString;
        fileTextString += "\n";

        fileTextString += nextPatchHashString;
        fileTextString += "\n";
        
        fileTextString += nextPatchLoadPartitionNumberString;
        fileTextString += "\n";

        // 末尾の改行は除く
        fileTextString = fileTextString.Substring(0, fileTextString.Length - 1);
        try {
            using (StreamWriter sw = new StreamWriter(savePathAndName)) {
                sw.Write(fileTextString);
            }
        } catch (UnauthorizedAccessException e) {
            this.AssetBundleErrorProcess("ERROR_STEP : SaveDownloadStateFile", "path : " + savePathAndName, "UnauthorizedAccessException : " + e, ProcessErrorType.IOException);
            return false;
        }
        return true;
    }

    // Dictionaryの要素ごとにダウンロードをするメソッド
    // 最後に yield した値（true / false）でダウンロードが成功したかどうかを判定する
    private IEnumerator DownloadAssetBundleFromPatchData(PatchData patchData) {
        
        // For each partition whose number exceeds this patch's recorded loaded partition,
        // downloads every bundle from ServerURL, saves it and unloads it, then records that
        // partition and saves the state file. Resume works per partition: an interruption in the
        // middle of a partition fetches that whole partition again. The last yielded value is true
        // on success, or false after the error state was set.
        this.InnerPartitionCount = patchData.PartitionDataDict.Count;
        this.InnerPartitionCountProgress = 0;

        int criteriaPartitionNumber = 0; // 基準となるパーティション番号
        if (patchData.PatchNumber == 0) {
            criteriaPartitionNumber = this.FirstDownloadLoadedPartitionNumber;
        } else {
            criteriaPartitionNumber = this.NextPatchLoadedPartitionNumber;
        }

        foreach (KeyValuePair<int, AssetBundleDataStructure.PartitionData> data in patchData.PartitionDataDict) {

            int partitionNumber = data.Value.PartitionNumber;

            this.InnerAssetBundleFileCount = 0;
            this.InnerAssetBundleFileProgress = 0;

            // With a criterion of 0, partitions numbered above 0 are downloaded. If partition 2
            // was the last one saved, a resumed run skips partitions 1 and 2.
            if (partitionNumber > criteriaPartitionNumber) { // 現状のロード済み数字を越えたらダウンロード開始

                this.InnerAssetBundleFileCount = data.Value.AssetBundleDataList.Count;
                foreach (AssetBundleDataStructure.AssetBundleData assetBundleData in data.Value.AssetBundleDataList) {
                    Debug.Log("アセットバンドルダウンロード = " + assetBundleData.AssetBundleName);

                    this.InnerProcessState = ProcessStateType.DownloadAssetBundle;
                    bool isComplete = false;
                    WWWAssetBundleData wwwAssetBundleData = null;
                    // Every branch ends the loop after one attempt, so server downloads are not
                    // retried. Any failure ends the patch with false.
                    while (!isComplete) {
                       
                        IEnumerator coroutine = this.DownloadAssetBundle(this.ServerURL + assetBundleData.AssetBundleName, false);
                        yield return StartCoroutine(coroutine);
                        wwwAssetBundleData = (WWWAssetBundleData)coroutine.Current;
                        if (wwwAssetBundleData != null) { // OK
                            isComplete = true;
                        }else if (this.InnerErrorType == ProcessErrorType.WWWTimeout) { // タイムアウトの場合
                            isComplete = true;

                            if (wwwAssetBundleData == null) {
                                this.SetErrorProcessState();
                                this.InnerStartDownloadAssetBundleFlowDone = true;
                                yield return false;
                                yield break;
                            }
                        }else { // それ以外（I/Oエラー、URLがないなど）

                            isComplete = true;

                            if (wwwAssetBundleData == null) {
                                this.SetErrorProcessState();
                                this.InnerStartDownloadAssetBundleFlowDone = true;
                                yield return false;
                                yield break;
                            }
                        }
                    }
                    // Only the saved file is needed afterwards, because loads read the bundle back
                    // from disk. The bundle is therefore unloaded with Unload(true), which also
                    // destroys anything loaded from it.
                    AssetBundle assetBundle = this.SaveAsseBundleLocalStorage(wwwAssetBundleData, assetBundleData);
                    if (assetBundle == null) {

                        this.SetErrorProcessState();
                        this.InnerStartDownloadAssetBundleFlowDone = true;
                        yield return false;
                        yield break;
                    }

                    // 完全 Unload 
                    assetBundle.Unload(true);
                    assetBundle = null;

                    // Each saved bundle adds one to both the overall counter from
                    // CalcDownloadProgressWork and the current partition's counter.
                    this.InnerDownloadPartitionProgress++;
                    this.InnerAssetBundleFileProgress++;
                    this.InnerProcessState = ProcessStateType.ProgressCheck;
                    yield return null;
                }

                if (patchData.PatchNumber == 0) {
                    // The loaded partition is recorded only after all of its bundles were saved,
                    // and the save below makes it the resume point.
                    this.FirstDownloadLoadedPartitionNumber = partitionNumber;
                } else {
                    this.NextPatchLoadedPartitionNumber = partitionNumber;
                }

                // ダウンロード状態ファイルを作成しておく
                this.InnerProcessState = ProcessStateType.SaveDownloadStateFile;
                string downloadStateFilePathAndName = this.PlatformDirectoryPath + AssetBundleManager.DownLoadStateFileNmae;
                bool result = this.SaveDownloadStateFile(downloadStateFilePathAndName);
                if (!result) {
                    this.SetErrorProcessState();
                    this.InnerStartDownloadAssetBundleFlowDone = true;
                    yield return false;
                    yield break;
                }
                yield return null;
            }

            // Skipped partitions also count here, so PartitionCountProgress reaches PartitionCount
            // when the patch finishes.
            this.InnerPartitionCountProgress++;
            this.InnerProcessState = ProcessStateType.ProgressCheck;
            yield return null;
        }
        yield return true;
    }

    // -------------------------------------
    // Local files & ServerAsset on memory
    // -------------------------------------
    public IEnumerator LoadAsset<T>(string basePath, Action<T> callbackOnFinished, Action callbackOnFailed = null) where T : UnityEngine.Object {
        // Splits basePath with GeneratePathes, then defers to the four-argument LoadAsset, which
        // lowercases the bundle name.
        string assetBundlePath, assetPath;
        this.GeneratePathes(basePath, out assetBundlePath, out assetPath);
        yield return StartCoroutine(this.LoadAsset<T>(assetBundlePath, assetPath, callbackOnFinished, callbackOnFailed));
    }

    // 指定したアセットとそのサブアセットをすべて配列で取得する
    public IEnumerator LoadAllAsset<T>(string basePath, Action<T[]> callbackOnFinished) where T : UnityEngine.Object {
        string assetBundlePath, assetPath;
        this.GeneratePathes(basePath, out assetBundlePath, out assetPath);
        yield return StartCoroutine(this.LoadAllAsset<T>(assetBundlePath, assetPath, callbackOnFinished));
    }

    public void LoadAssetAsync<T>(string basePath, Action<T> callbackOnFinished) where T : UnityEngine.Object {
        // 出力パスを生成
        string assetBundlePath, assetPath;
        this.GeneratePathes(basePath, out assetBundlePath, out assetPath);

        /* リストに追加するだけのAPI */
        this.LoadAssetAsync<T>(assetBundlePath, assetPath, callbackOnFinished);
    }

    // file.binary.manifest が存在するかどうかのチェックメソッド
    public bool FileExists(string basePath) {
        string assetBundlePath, assetPath;

        this.GeneratePathes(basePath, out assetBundlePath, out assetPath); // ファイル名を与えてファイル名とアセット名を吐いてもらう
        
        string loadPath = this.GetLoadPath();
        // Checks for the .manifest file next to the bundle, with the bundle path lowercased like
        // the cache keys.
        loadPath = loadPath + assetBundlePath.ToLower() + ".manifest";

        return File.Exists(loadPath);
    }

    // アセットバンドル名とアセットパスに分ける
    // basePath
    private void GeneratePathes(string basePath, out string assetBundlePath, out string assetPath) {

        // The bundle path is basePath with its extension text removed, and the asset path is
        // basePath under AssetBundleBuildPath. "ui/icon.png" gives "ui/icon" and
        // "AssetBundles/ui/icon.png". A path without an extension is used unchanged as the bundle
        // path.
        string suffix = Path.GetExtension(basePath); // 拡張子
        
        if (!string.IsNullOrEmpty(suffix)) {
            assetBundlePath = basePath.Replace(suffix, string.Empty);
        } else {
            assetBundlePath = basePath;
        }
        
        assetPath = AssetBundleManager.AssetBundleBuildPath + basePath;
    }

    // インジケータを表示しアセットバシンドルをローカルからリロードし強制アップデートしたいというユーザの動きの判定時に利用
    public void ClearAllAssetBundles() {
        // Both calls apply the same IsReady and queue guards, and FlushCache does not change
        // either, so the two calls either both run or both refuse. Their results are ignored.
        this.FlushCache();
        this.RemoveAssetBundle();
    }

}
