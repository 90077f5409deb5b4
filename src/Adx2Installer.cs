/*
 * Downloads external sound files from a remote sound server into a local install folder, using one
 * CriFsWebInstaller whose module is set up in Awake, pumped every frame in Update and shut down in
 * OnDestroy. CheckInstallFiles reads a bundled text list of relative paths and hashes and compares
 * each against a ".hash" sidecar file stored beside the installed file. It builds the list of
 * files to download and the full list. CoExecute and CoExecuteTest feed the download list to
 * InstallAll, which retries each failure until Retry is called. A per-music path queues files with
 * InstallFile and runs them through StartInstall and CoInstallOneFile, which give up after a
 * timeout and report through flags; CoInstallOneFile accepts only paths already in the full list,
 * so a check must run first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using System;

public class Adx2Installer : MonoBehaviour
{
	/// <summary>
	/// Pairs a path, relative to both the remote base URL and the local install folder, with the
	/// hash expected for that file.
	/// </summary>
	private class InstallFileInfo
	{
		public string RelativePath{ get; set; }
		public string Hash{ get; set; }
	}

	/// <summary>
	/// Non-null only while a download attempt is in progress; GetProgress uses this to decide
	/// whether to add the current file's partial progress.
	/// </summary>
	private CriFsWebInstaller m_CriFsWebInstaller = null;
	/// <summary>
	/// Seconds allowed without any rise in received progress; the timer restarts each time progress
	/// grows.
	/// </summary>
	private const float TimeOutSeconds = 30.0f;
	private string m_BaseRemoteURL = null;
	private string m_BaseLocalPath = null;
	/// <summary>
	/// Holds only entries whose local file is missing or whose stored hash is empty or different.
	/// </summary>
	private List<InstallFileInfo> m_InstallList = new List<InstallFileInfo>();
	/// <summary>
	/// Holds every valid entry of the list, whether or not it needs downloading; used to validate
	/// and look up hashes for single-file installs.
	/// </summary>
	private List<InstallFileInfo> m_TotalFileList = new List<InstallFileInfo>();
	private Action m_CallbackOnError = null;
	private Action m_CallbackOnFinished = null;
	/// <summary>
	/// Set when an install step fails; the wait loops in InstallAll and InstallInternal spin one
	/// frame at a time until Retry clears it.
	/// </summary>
	private bool m_WaitRetry = false;
	/// <summary>
	/// Starts at 1 against a maximum of list count + 1, so with 3 files to install progress reads
	/// 1/4 at first and 4/4 after all three succeed.
	/// </summary>
	private int m_CurrentInstallCount = 0;
	private int m_MaxInstallCount = 0;
	private string m_ErrorDetail = null;
	private bool IsDialog = false;
	/// <summary>
	/// Only the first instance initializes and later finalizes the shared installer module; any
	/// other instance skips both.
	/// </summary>
	private static Adx2Installer Adx2InstallerInstance = null;

	private bool IsInstallStart = false;
	private bool IsInstallFinish = false;
	private bool IsInstallSuccess = false;
	/// <summary>
	/// Records whether the hash sidecar was written; memory or local file system download errors
	/// also clear it.
	/// </summary>
	private bool IsInstallSuccessWrite = false;

	/// <summary>
	/// Relative paths queued by InstallFile, consumed in order and then cleared by StartInstall.
	/// </summary>
	private List<string> m_InstallRequestList = new List<string>();

	void Awake()
	{
		if (Adx2InstallerInstance == null)
		{
			//Adx2Installerのアップデートインストール処理モジュールの初期化
			var config = CriFsWebInstaller.defaultModuleConfig;
			// Only one installer is ever created at a time here, because downloads run strictly
			// one after another.
			config.numInstallers = 1;
			config.inactiveTimeoutSec = (uint)60;

			CriFsWebInstaller.InitializeModule(config);
			Adx2InstallerInstance = this;
		}
	}

	void OnDestroy()
	{
		// The in-flight installer is disposed before the module it belongs to is finalized.
		if (Adx2InstallerInstance == this)
		{
			if (m_CriFsWebInstaller != null)
			{
				m_CriFsWebInstaller.Dispose();
				m_CriFsWebInstaller = null;
			}
			CriFsWebInstaller.FinalizeModule();
			Adx2InstallerInstance = null;
		}
	}

	void Update()
	{
		// ExecuteMain advances the module's downloads, so the polling loops below only see status
		// changes while this runs each frame.
		if (!CriFsWebInstaller.isInitialized)
		{
			return;
		}
		//Adx2Installerのアップデートインストール処理モジュールの実行
		CriFsWebInstaller.ExecuteMain();
	}

	public int GetInstallListCount()
	{
		return m_InstallList.Count;
	}

	private string GetBaseRemoteUrl()
	{
		string baseRemoteURL = SoundDefine.SoundServerPath;

		// Guarantees exactly one slash before the folder name, so "a/b" and "a/b/" both become
		// "a/b/" + folder + "/".
		if (!baseRemoteURL.EndsWith("/"))
		{
			baseRemoteURL += "/";
		}
		baseRemoteURL += Adx2Const.EXTERNAL_SOUND_FOLDER_NAME + "/";

		return baseRemoteURL;
	}

	//! チェック機能
	public IEnumerator CoCheckFiles(Action callbackOnError, Action callbackFinished)
	{
		// With non-server resources there is nothing to download, so the lists are left untouched
		// and the caller continues at once.
		if (Singleton<AssetBundleManager>.Instance.UseResourceType != AssetBundleManager.ResourceType.ServerAssetBundle)
		{
			callbackFinished();
			yield break;
		}

		m_CallbackOnError = callbackOnError;

		m_BaseRemoteURL = GetBaseRemoteUrl();
		m_BaseLocalPath = Adx2Const.GetLocalInstallPath();
		yield return StartCoroutine(CheckInstallFiles());
		if (callbackFinished != null)
		{
			callbackFinished();
		}
	}

	//! ダウンロード実行
	public IEnumerator CoExecute(Action callbackOnError, Action callbackOnFinished,bool isCheck)
	{
		// These counters are overwritten with the same formula by CheckInstallFiles once the list
		// is rebuilt.
		m_MaxInstallCount = m_InstallList.Count + 1;
		m_CurrentInstallCount = 1;

		m_BaseRemoteURL = GetBaseRemoteUrl();
		m_BaseLocalPath = Adx2Const.GetLocalInstallPath();
		m_CallbackOnError = callbackOnError;
		m_CallbackOnFinished = callbackOnFinished;
		m_WaitRetry = false;

		Debug.LogFormat("<Adx2Installer> " + "インストールを開始します(リモート：{0})", m_BaseRemoteURL);

		Debug.Log("<Adx2Installer> " + "check install files");
		yield return StartCoroutine(CheckInstallFiles());

		// Check-only mode refreshes the lists and counters without downloading; an empty list
		// forces progress to read 1/1.
		if (isCheck)
		{
			if (m_InstallList.Count <= 0)
			{
				m_MaxInstallCount = 1;
				m_CurrentInstallCount = 1;
			}
			m_CallbackOnFinished();
			yield break;
		}

		if (m_InstallList.Count > 0)
		{
			Debug.LogFormat("<Adx2Installer> " + "install {0} files", m_InstallList.Count);
			yield return StartCoroutine(InstallAll(m_InstallList));
		}
		else
		{
			Debug.Log("<Adx2Installer> " + "all files already installed");
		}

		m_CallbackOnFinished();
		Debug.LogFormat("<Adx2Installer> " + "install finished");
	}

	/// <summary>
	/// Linear search of the full list; it is empty until a check has run, so every path is rejected
	/// before that.
	/// </summary>
	private bool IsExistInList(string relativePath)
	{
		for (int i = 0; i < m_TotalFileList.Count; i++)
		{
			if (m_TotalFileList[i].RelativePath.CompareTo(relativePath) == 0)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Unlike InstallInternal, this never waits for Retry: a failed attempt is retried on the next
	/// frame until TimeOutSeconds pass without progress. The outcome is left in IsInstallSuccess
	/// for StartInstall to read.
	/// </summary>
	public IEnumerator CoInstallOneFile(string relativePath)
	{
		if (!IsExistInList(relativePath))
		{
			Debug.LogWarningFormat("<Adx2Installer> " + "ダウンロードリストに存在しません。Path={0}", relativePath);
			yield break;
		}
		m_BaseRemoteURL = GetBaseRemoteUrl();
		m_BaseLocalPath = Adx2Const.GetLocalInstallPath();

		var fileRemoteURL = m_BaseRemoteURL + relativePath;
		var fileLocalPath = CombinePath(m_BaseLocalPath, relativePath);

		bool installSuccess = false;
		m_ErrorDetail = null;

		// Set once outside the retry loop, so the timeout spans all attempts and is pushed back
		// only when progress grows.
		float startTime = Time.realtimeSinceStartup;
		while (!installSuccess)
		{
			bool installFailed = false;

			var directoryPath = Path.GetDirectoryName(fileLocalPath);
			try
			{
				if (!Directory.Exists(directoryPath))
				{
					Directory.CreateDirectory(directoryPath);
				}
			}
			catch (Exception ex)
			{
				Debug.LogWarningFormat("<Adx2Installer> " + "[{0}]のフォルダ作成に失敗しました({1})", directoryPath, ex);
				m_ErrorDetail = string.Format("{0}のフォルダ作成に失敗", directoryPath);
				installFailed = true;
			}

			if (!installFailed)
			{
				// Any old copy is removed first so Copy writes a fresh file.
				if (File.Exists(fileLocalPath))
				{
					File.Delete(fileLocalPath);
				}
				int prevProgress = 0;
				m_CriFsWebInstaller = new CriFsWebInstaller();
				m_CriFsWebInstaller.Copy(fileRemoteURL, fileLocalPath);
				Debug.LogFormat("<Adx2Installer> " + "[{0}]からダウンロードします", fileRemoteURL);

				while (true)
				{
					var statusInfo = m_CriFsWebInstaller.GetStatusInfo();
					if (statusInfo.status != CriFsWebInstaller.Status.Busy)
					{
						break;
					}

					// When contentsSize is -1 the divisor becomes 1, so the value is the raw
					// received size and still rises with every byte.
					float progress = (float)statusInfo.receivedSize / (statusInfo.contentsSize == -1 ? 1 : statusInfo.contentsSize);
					// Scaling by 100000 makes tiny gains count: 5000 of 1,000,000 bytes gives 500,
					// and the next received chunk raises it again.
					int curProgress = Mathf.FloorToInt(progress * 100000);
					if (curProgress - prevProgress > 0)
					{
						startTime = Time.realtimeSinceStartup;
						prevProgress = curProgress;
					}

					if (Time.realtimeSinceStartup - startTime >= TimeOutSeconds)
					{
						installFailed = true;
						break;
					}

					yield return true;
				}

				// After the loop the status is either finished, errored, or still busy after a
				// timeout; only the Error case is logged here.
				if (m_CriFsWebInstaller.GetStatusInfo().status == CriFsWebInstaller.Status.Error)
				{
					var statusInfo = m_CriFsWebInstaller.GetStatusInfo();
					var error = statusInfo.error.ToString();
					Debug.LogWarningFormat("<Adx2Installer> " + "[{0}]のインストールに失敗しました({1})", relativePath, error);
					m_ErrorDetail = string.Format("{0}のインストール中にエラー({1})", relativePath, error);
					installFailed = true;

					// Errors are compared by name; a memory or local file system error marks the
					// write as failed.
					if(error == CriFsWebInstaller.Error.Memory.ToString() || error == CriFsWebInstaller.Error.LocalFs.ToString())
					{
						IsInstallSuccessWrite = false;
					}
				}
			}

			if (!installFailed)
			{
				installSuccess = true;
			}

			if (m_CriFsWebInstaller != null)
			{
				m_CriFsWebInstaller.Dispose();
				m_CriFsWebInstaller = null;
			}

			// Leaves once the shared timer has run out, even after a failed attempt; a success
			// also ends the loop through its condition.
			if (Time.realtimeSinceStartup - startTime >= TimeOutSeconds)
			{
				break;
			}

			if (!installSuccess)
			{
				// Waits one frame before the next attempt.
				yield return null;
			}
		}

		if (installSuccess)
		{
			var hashFileLocalPath = fileLocalPath + HASHFILE_EXTESION;
			// The loop body runs at most once: a successful write sets the flag and ends the loop,
			// and a failure breaks out.
			IsInstallSuccessWrite = false;
			while (!IsInstallSuccessWrite)
			{
				try
				{
					// IsExistInList passed at the start, so the entry is present and its expected
					// hash is written as the sidecar.
					for (int i = 0; i < m_TotalFileList.Count; i++)
					{
						if(m_TotalFileList[i].RelativePath.CompareTo(relativePath) == 0)
						{
							File.WriteAllText(hashFileLocalPath, m_TotalFileList[i].Hash);
							break;
						}
					}
					IsInstallSuccessWrite = true;
				}
				catch (Exception ex)
				{
					Debug.LogWarningFormat("<Adx2Installer> " + "[{0}]のHash書き込み時にエラーが発生しました({1})", hashFileLocalPath, ex);
					m_ErrorDetail = string.Format("{0}の書き込みに失敗", hashFileLocalPath);
					IsInstallSuccessWrite = false;
				}

				if (!IsInstallSuccessWrite)
				{
					break;
				}
			}
			Debug.LogFormat("<Adx2Installer> " + "[{0}]のインストールに成功しました", relativePath);
		}

		// Success needs both the download and the sidecar write, so StartInstall stops at a file
		// that downloaded but could not record its hash.
		IsInstallSuccess = (installSuccess && IsInstallSuccessWrite);
	}

	private void ShowErrorDialog(string errorDetail)
	{
	}

	//! チェック機能
	public IEnumerator CoCheckFilesTest(string remoteUrl, Action callbackFinished)
	{
		if (!remoteUrl.EndsWith("/"))
		{
			remoteUrl += "/";
		}

		if (Singleton<AssetBundleManager>.Instance.UseResourceType != AssetBundleManager.ResourceType.ServerAssetBundle)
		{
			callbackFinished();
			yield break;
		}

		// The test variants use the given URL with a fixed "/Android/" subfolder instead of the
		// SoundDefine server path.
		m_BaseRemoteURL = remoteUrl + Adx2Const.EXTERNAL_SOUND_FOLDER_NAME + "/Android/";
		m_BaseLocalPath = Adx2Const.GetLocalInstallPath();
		yield return StartCoroutine(CheckInstallFiles());
		if (callbackFinished != null)
		{
			callbackFinished();
		}
	}

	//! ダウンロード実行 テストモード強制実行
	public IEnumerator CoExecuteTest(string remoteUrl, Action callbackOnError, Action callbackOnFinished)
	{
		if (!remoteUrl.EndsWith("/"))
		{
			remoteUrl += "/";
		}

		// No check runs here, so whatever download list an earlier check, such as
		// CoCheckFilesTest, left behind is installed.
		m_MaxInstallCount = m_InstallList.Count + 1;
		m_CurrentInstallCount = 1;

		m_BaseRemoteURL = remoteUrl + Adx2Const.EXTERNAL_SOUND_FOLDER_NAME + "/Android/";
		m_BaseLocalPath = Adx2Const.GetLocalInstallPath();
		m_CallbackOnError = callbackOnError;
		m_CallbackOnFinished = callbackOnFinished;
		m_WaitRetry = false;

		Debug.LogFormat("<Adx2Installer> " + "インストールを開始します(リモート：{0})", remoteUrl);

		if (Singleton<AssetBundleManager>.Instance.UseResourceType != AssetBundleManager.ResourceType.ServerAssetBundle)
		{
			//ローカルバンドルの場合は何もしない
			Debug.Log("<Adx2Installer> " + "インストール機能をスキップします");

			m_CurrentInstallCount = 1;
			m_MaxInstallCount = 1;
			m_CallbackOnFinished();
			yield break;
		}

		if (m_InstallList.Count > 0)
		{
			Debug.LogFormat("<Adx2Installer> " + "install {0} files", m_InstallList.Count);
			yield return StartCoroutine(InstallAll(m_InstallList));
		}
		else
		{
			Debug.Log("<Adx2Installer> " + "all files already installed");
		}

		m_CallbackOnFinished();
		Debug.LogFormat("<Adx2Installer> " + "install finished");
	}

	/// <summary>インストール進捗率を取得する</summary>
	public float GetProgress()
	{
		// Returns 0 before any counters have been set.
		if (m_MaxInstallCount <= 0)
		{
			return 0f;
		}

		if (m_CriFsWebInstaller == null)
		{
			// Between downloads only completed-file counts are known.
			return Mathf.Clamp((float)m_CurrentInstallCount / m_MaxInstallCount, 0, 1);
		}

		var ps = 100f;
		var statusInfo = m_CriFsWebInstaller.GetStatusInfo();
		var currentProg = (float)statusInfo.receivedSize / (statusInfo.contentsSize == -1 ? 1 : statusInfo.contentsSize);

		// The current file's fraction is added to the count: current 2, max 4, half done gives
		// (200 + 50) / 400 = 0.625; ps cancels out.
		var progress = (m_CurrentInstallCount * ps + currentProg * ps) / (m_MaxInstallCount * ps);

		return Mathf.Clamp(progress, 0, 1);
	}

	/// <summary>インストールの現在のカウント数を取得する</summary>
	public int GetCurrentInstallCount()
	{
		return m_CurrentInstallCount;
	}

	/// <summary>インストールの最大のカウント数を取得する</summary>
	public int GetMaxInstallCount()
	{
		return m_MaxInstallCount;
	}

	//! リトライ
	public void Retry()
	{
		// Releases the wait loop, which then repeats the failed download or hash write.
		m_WaitRetry = false;
	}

	//　これ以下非公開メソッド群
	private IEnumerator CheckInstallFiles()
	{
		m_InstallList.Clear();
		m_TotalFileList.Clear();

		//tsvの取得
		TextAsset txtAsset = Resources.Load(Adx2Const.EXTERNAL_SOUND_LIST_PATH) as TextAsset;
		if (txtAsset == null)
		{
			Debug.LogErrorFormat("<Adx2Installer> " + "ファイル[{0}]が読み込めませんでした", Adx2Const.EXTERNAL_SOUND_LIST_PATH);
			yield break;
		}

		string txt = txtAsset.ToString();
		string line;

		var readFile = new System.IO.StringReader(txt);

		while ((line = readFile.ReadLine()) != null)
		{
			// Lines with fewer than two fields are skipped; extra fields after the hash are
			// ignored.
			var splitList = line.Split(new string[] { Adx2Const.EXTERNAL_SOUND_LIST_SEPARATOR }, StringSplitOptions.None);
			if (splitList.Length < 2)
			{
				continue;
			}

			var relativePath = splitList[0];
			var hash = splitList[1];

			if (CheckUpdateFile(relativePath, hash))
			{
				m_InstallList.Add(new InstallFileInfo()
				{
					RelativePath = relativePath,
					Hash = hash
				});
			}

			m_TotalFileList.Add(new InstallFileInfo()
			{
				RelativePath = relativePath,
				Hash = hash
			});
		}

		//アップデート対象はこの段階では不明なので、欠けるのが怖いので最大数+1しておいて、アップデートしなければロード終了で100%に表示
		m_MaxInstallCount = m_InstallList.Count + 1;
		m_CurrentInstallCount = 1;
	}

	/// <summary>
	/// Returns true when a download is needed. A missing file needs one unless IsExceptDownload
	/// excludes it, and isTargetDLC bypasses that exclusion. A present file needs one when its
	/// sidecar is missing or empty, or holds a different hash.
	/// </summary>
	private bool CheckUpdateFile(string relativeFilePath, string hash, bool isTargetDLC = false)
	{
		var localPath = CombinePath(m_BaseLocalPath, relativeFilePath);

		if (!File.Exists(localPath))
		{
			if (!isTargetDLC && IsExceptDownload(relativeFilePath))
			{
				return false;
			}
			return true;
		}

		var hashFilePath = localPath + HASHFILE_EXTESION;

		if (!File.Exists(hashFilePath))
		{
			return true;
		}

		var localHash = File.ReadAllText(hashFilePath);

		if (localHash.Length <= 0)
		{
			return true;
		}

		if (hash != localHash)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Files install one at a time, and the hash is written only after InstallInternal returns.
	/// That happens only after a successful download, so a sidecar never marks a failed file as
	/// current.
	/// </summary>
	private IEnumerator InstallAll(List<InstallFileInfo> list)
	{
		for (int i = 0; i < list.Count; i++)
		{
			var fileInfo = list[i];

			var fileRemoteURL = m_BaseRemoteURL + fileInfo.RelativePath;
			var fileLocalPath = CombinePath(m_BaseLocalPath, fileInfo.RelativePath);

			yield return StartCoroutine(InstallInternal(fileRemoteURL, fileLocalPath));

			var hashFileLocalPath = fileLocalPath + HASHFILE_EXTESION;

			bool writeSuccess = false;
			while (!writeSuccess)
			{
				try
				{
					File.WriteAllText(hashFileLocalPath, fileInfo.Hash);
					writeSuccess = true;
				}
				catch (Exception ex)
				{
					Debug.LogWarningFormat("<Adx2Installer> " + "[{0}]の書き込み時にエラーが発生しました({1})", hashFileLocalPath, ex);
					writeSuccess = false;
				}

				if (!writeSuccess)
				{
					// A failed hash write blocks on Retry like a failed download, then writes
					// again.
					m_WaitRetry = true;
					m_CallbackOnError();

					while (m_WaitRetry)
					{
						yield return null;
					}
				}
			}
		}
	}

	/// <summary>
	/// Loops until the download succeeds. A folder error, a timeout or an Error status each call
	/// the error callback and block until Retry. The timer here restarts with every attempt, and
	/// the count grows only on success.
	/// </summary>
	private IEnumerator InstallInternal(string remoteURL, string localPath)
	{
		bool installSuccess = false;
		while (!installSuccess)
		{
			bool installFailed = false;

			//ローカルのフォルダ作成
			var directoryPath = Path.GetDirectoryName(localPath);
			try
			{
				if (!Directory.Exists(directoryPath))
				{
					Directory.CreateDirectory(directoryPath);
				}
			}
			catch (Exception ex)
			{
				Debug.LogWarningFormat("<Adx2Installer> " + "[{0}]のフォルダ作成に失敗しました({1})", directoryPath, ex);
				installFailed = true;
			}

			//本体データの上書き保存インストール
			if (!installFailed)
			{
				//保存先に同名ファイルがあったら削除
				if (File.Exists(localPath))
				{
					File.Delete(localPath);
				}

				float startTime = Time.realtimeSinceStartup;
				int prevProgress = 0;
				m_CriFsWebInstaller = new CriFsWebInstaller();
				m_CriFsWebInstaller.Copy(remoteURL, localPath);
				Debug.LogFormat("<Adx2Installer> " + "[{0}]からダウンロードします", remoteURL);

				while (true)
				{
					var statusInfo = m_CriFsWebInstaller.GetStatusInfo();
					if (statusInfo.status != CriFsWebInstaller.Status.Busy)
					{
						break;
					}

					float progress = (float)statusInfo.receivedSize / (statusInfo.contentsSize == -1 ? 1 : statusInfo.contentsSize);
					int curProgress = Mathf.FloorToInt(progress * 100000);
					if (curProgress - prevProgress > 0)
					{
						startTime = Time.realtimeSinceStartup;
						prevProgress = curProgress;
					}

					if (Time.realtimeSinceStartup - startTime >= TimeOutSeconds)
					{
						installFailed = true;
						break;
					}

					yield return true;
				}

				if (m_CriFsWebInstaller.GetStatusInfo().status == CriFsWebInstaller.Status.Error)
				{
					var statusInfo = m_CriFsWebInstaller.GetStatusInfo();
					var error = statusInfo.error.ToString();
					Debug.LogWarningFormat("<Adx2Installer> " + "[{0}]のインストールに失敗しました({1})", remoteURL, error);
					m_ErrorDetail = string.Format("{0}のインストール中にエラー({1})", remoteURL, error);
					installFailed = true;
				}
			}

			if (installFailed)
			{
				m_WaitRetry = true;
				m_CallbackOnError();

				while (m_WaitRetry)
				{
					yield return null;
				}
				installSuccess = false;
			}
			else
			{
				installSuccess = true;
				m_CurrentInstallCount++;
			}

			// Disposed after every attempt so GetProgress falls back to the plain counters between
			// files.
			if (m_CriFsWebInstaller != null)
			{
				m_CriFsWebInstaller.Dispose();
				m_CriFsWebInstaller = null;
			}
		}
	}

	private string CombinePath(string a, string b)
	{
		var path = Path.Combine(a, b);
		// Normalizes separators to forward slashes, so a backslash inserted by Path.Combine
		// becomes "/".
		return path.Replace(@"\", "/");
	}

	/// <summary>
	/// Finds the music whose BGM or tap SE file name matches this file's name without extension.
	/// The file is excluded when any gacha ticket exchange shop in the range lists that music's
	/// score among its three items. Returns false when no music matches.
	/// </summary>
	private bool IsExceptDownload(string filePath)
	{
		string fileName = Path.GetFileNameWithoutExtension(filePath);
		MasterData.Music targetMusic = null;

		//対象の楽曲データを取得
		var musicList = MusicDatabase.GetAllMusicData();
		for (int i = 0; i < musicList.Count; i++)
		{
			if (musicList[i].BgmFileName() == fileName || musicList[i].TapSeFileName() == fileName)
			{
				targetMusic = musicList[i];
				break;
			}
		}

		if (targetMusic != null)
		{
			//ガチャチケット交換ショップから楽曲idを取得してその楽曲idが対象なら除外対象
			//基本的に楽曲idに対するオノマトペのファイル格納場所は決まっている
			//その中で楽曲idが特定できるのはガチャチケット交換ショップのみのため、特定のショップ一覧で除外対象を取得する
			//ヘッダー名はPlatformIDだが、取得時はプレテープIDで取得
			var shopList = RealMoneyShopDatabase.GetAllRealMoneyShopDataList();
			for (int i = 0; i < shopList.Count; i++)
			{
				//現状取得できるのはガチャチケット交換ショップのみ
				if (shopList[i].Category() != (int)MasterData.RealMoneyShop.CategoryID.GACHA_TICKET_EXCHANGE)
				{
					continue;
				}

				int start = shopList[i].StartId();
				int end = shopList[i].EndId();

				var musicScoreList = new List<MasterData.MusicScore>();
				// Walks every sort number from start to end inclusive and collects the scores of
				// all three items of each shop entry.
				for (int j = start; j <= end; j++)
				{
					var shopData = RealMoneyShopDatabase.GetDataFromSortNum(shopList[i].PlatformId(), j, (int)MasterData.RealMoneyShop.PlatformID.PREMIUMTAPE);
					musicScoreList.Add(MusicScoreDatabase.GetDataFromID(shopData.ItemId1()));
					musicScoreList.Add(MusicScoreDatabase.GetDataFromID(shopData.ItemId2()));
					musicScoreList.Add(MusicScoreDatabase.GetDataFromID(shopData.ItemId3()));
				}

				bool isExcept = false;
				for (int j = 0; j < musicScoreList.Count; j++)
				{
					// Accumulates over all collected scores, so one match anywhere is enough to
					// exclude.
					isExcept |= (musicScoreList[j].MusicId() == targetMusic.Id());
				}

				if (isExcept)
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Suffix for the sidecar that stores a file's installed hash next to it.
	/// </summary>
	private static readonly string HASHFILE_EXTESION = ".hash";

	/// <summary>
	/// 楽曲IDを指定してインストールされているか確認する
	/// </summary>
	public bool IsInstalled(int musicID)
	{
		// Set lazily because this can be called before any check has stored the local path.
		if (m_BaseLocalPath == null)
		{
			m_BaseLocalPath = Adx2Const.GetLocalInstallPath();
		}

		var result = true;

		//tsvの取得
		TextAsset txtAsset = Resources.Load(Adx2Const.EXTERNAL_SOUND_LIST_PATH) as TextAsset;
		if (txtAsset == null)
		{
			Debug.LogErrorFormat("<Adx2Installer> " + "ファイル[{0}]が読み込めませんでした", Adx2Const.EXTERNAL_SOUND_LIST_PATH);
			return false;
		}

		string txt = txtAsset.ToString();
		string line;

		var readFile = new System.IO.StringReader(txt);
		MasterData.Music musicData;
		musicData = MusicDatabase.GetDataFromID(musicID);
		if (musicData == null)
		{
			return false;
		}

		while ((line = readFile.ReadLine()) != null)
		{
			var splitList = line.Split(new string[] { Adx2Const.EXTERNAL_SOUND_LIST_SEPARATOR }, StringSplitOptions.None);
			if (splitList.Length < 2)
			{
				continue;
			}

			var relativePath = splitList[0];
			var hash = splitList[1];

			if (relativePath.Contains(musicData.BgmFileName()))
			{
				result &= !CheckUpdateFile(relativePath, hash, true);
			}
		}

		return result;
	}

	/// <summary>
	/// 楽曲IDを指定して、アドホックから楽曲データをインストールする
	/// </summary>
	public void InstallFile(int musicID)
	{
		var musicData = MusicDatabase.GetDataFromID(musicID);

		string pathwithoutExt = musicData.BgmFolderName() + musicData.BgmFileName();
		string acbPath = pathwithoutExt + ".acb";
		string awbPath = pathwithoutExt + ".awb";

		pathwithoutExt = musicData.TapSeFolderName() + musicData.TapSeFileName();
		string tapPath = pathwithoutExt + ".acb";

		m_InstallRequestList.Add(acbPath);
		m_InstallRequestList.Add(awbPath);
		m_InstallRequestList.Add(tapPath);

		IsInstallStart = false;
		IsInstallFinish = false;
	}

	/// <summary>
	/// Adxインストール開始
	/// </summary>
	public IEnumerator StartInstall()
	{
		IsInstallStart = true;
		IsInstallFinish = false;
		IsInstallSuccess = false;
		IsInstallSuccessWrite = true;// 書き込み成功=trueで初期化

		for (int i = 0; i < m_InstallRequestList.Count; i++)
		{
			// Runs each queued file as a nested coroutine and stops at the first failure; the
			// remaining queue is dropped by the Clear below.
			yield return CoInstallOneFile(m_InstallRequestList[i]);

			if (!IsInstallSuccess)
			{
				break;
			}
		}

		IsInstallFinish = true;
		m_InstallRequestList.Clear();
	}

	/// <summary>
	/// Adxインストール完了確認
	/// </summary>
	public bool IsInstallFinished()
	{
		// Also requires a started run, so a queue just filled by InstallFile reads as unfinished.
		return IsInstallStart && IsInstallFinish;
	}

	/// <summary>
	/// Adxインストール成功確認
	/// </summary>
	public bool IsInstallSucceeded()
	{
		return IsInstallSuccess;
	}

	/// <summary>
	/// Hash書き込み成功確認
	/// </summary>
	public bool IsInstallSucceededWrite()
	{
		return IsInstallSuccessWrite;
	}
}
