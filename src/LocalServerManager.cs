/*
 * Answers game API requests locally, one handler class per request identifier. StartSend runs
 * Process as a coroutine on the singleton. Process adds default headers, then starts MainProcess,
 * which picks a handler by the identifier's string and runs its Send coroutine. MainProcess passes
 * the handler's Receive and Error back through the instance fields ErrorInfo, ReceiveBytes and
 * IsDone, which Process polls. Process then calls the caller's callback and, unless that callback
 * reports showing its own dialog, logs an error and opens a dialog. The handler classes below
 * build their responses from fixed values, local save slots and master data.
 */
using MasterData;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO.Compression;
using UnityEngine;
using Debug = UnityEngine.Debug;

/// <summary>
/// サーバー通信関連
/// </summary>
public class LocalServerManager : Singleton<LocalServerManager>
{
	/// <summary>
	/// Counts requests that Process has started and not yet finished. It is raised before any work
	/// and lowered just before the callback, so IsProcess is already false while the callback runs.
	/// </summary>
	private static int ProcessCount = 0;

	/// <summary>最終リクエストのエラー</summary>
	internal static string LastError { get; private set; }
	/// <summary>エラー情報</summary>
	string ErrorInfo;
	/// <summary>受信したデータ</summary>
	IDictionary ReceiveBytes;
	/// <summary>終了フラグ</summary>
	bool IsDone;

	/// <summary>
	/// 通信処理中か
	/// </summary>
	internal static bool IsProcess { get { return ProcessCount > 0; } }

	/// <summary>
	/// 送信を開始
	/// </summary>
	/// <param name="idnt">識別子</param>
	/// <param name="callBack">結果を受け取るコールバック</param>
	/// <param name="url">サーバーURL</param>
	/// <param name="headers">リクエストヘッダー</param>
	/// <param name="postData">送信データ</param>
	internal static void StartSend(object idnt, OnReceiveEvent callBack
		, string url, Dictionary<string, string> headers, byte[] postData, string contentType
		, bool binaryReceive)
	{
		// Returns at once; the result reaches the caller only through callBack, after Process
		// finishes on the singleton's coroutine.
		Instance.StartCoroutine(Instance.Process(idnt, callBack, url
			, headers, postData, contentType, binaryReceive));
	}

	/// <summary>
	/// ローカル送信処理
	/// </summary>
	IEnumerator Process(object idnt, OnReceiveEvent receiveEvent, string url, Dictionary<string, string> dictionaryHeaders, byte[] postData, string contentTypeName, bool binaryReceive)
	{
		// A second request while one is in flight is reported but not refused; both then share the
		// ErrorInfo, ReceiveBytes and IsDone fields.
		if (ProcessCount > 0)
		{
			FatalError.Report(GameErrorCode.NetworkManager_Busy, "idnt=" + idnt);
		}
		ProcessCount++;

		// Test mode waits one second and hands back an empty dictionary with ErrorInfo untouched,
		// so the callback normally gets success true.
		if (NetworkDefinition.IS_TEST)
		{
			// 終わったフリ
			yield return new WaitForSeconds(1f);
			ReceiveBytes = new Dictionary<string, string>();
		}
		else
		{
			Dictionary<string, string> headers = null;
			try
			{
				// When the caller passes headers, the defaults are added to that same dictionary
				// object; keys the caller already set are kept.
				headers = dictionaryHeaders ?? new Dictionary<string, string>();
				if (!headers.ContainsKey("User-Agent"))
				{
					var userAgent = GetDeviceInfo.Name();
					headers.Add("User-Agent", userAgent);
				}
				if (!headers.ContainsKey("Connection"))
				{
					headers.Add("Connection", "Keep-Alive");
				}
				if (!headers.ContainsKey("Cache-Control"))
				{
					headers.Add("Cache-Control", "no-cache");
				}
			}
			catch (Exception ex)
			{
				NetworkDefinition.LogWarning("NetworkManager request fail url=[" + url + "] time=[" + DateTime.Now + "] e=" + ex);
				// A non-empty ErrorInfo here skips MainProcess below and later makes success
				// false.
				ErrorInfo = ex.ToString();
			}

			// ErrorInfo is cleared once each request's result is taken, so only an error set since
			// then, such as one from building the headers, skips the handler.
			if (string.IsNullOrEmpty(ErrorInfo))
			{
				// Resetting IsDone and ReceiveBytes before MainProcess starts keeps the wait loop
				// from seeing the previous request's completion or data.
				IsDone = false;
				ReceiveBytes = null;
				StartCoroutine(MainProcess(idnt, url, postData, headers));

				// Polls once per frame with no timeout; a handler that never finishes keeps this
				// request, and ProcessCount, open.
				while (!IsDone) { yield return 0; }
				if (!string.IsNullOrEmpty(ErrorInfo))
				{
					NetworkDefinition.LogWarning("NetworkManager request fail url=[" + url + "] error=[" + ErrorInfo + "] time=[" + DateTime.Now + "]");
				}
			}
		}

		bool success = string.IsNullOrEmpty(ErrorInfo);
		// LastError keeps this request's error text after ErrorInfo is emptied on the next line,
		// so callers can read it after the callback.
		LastError = ErrorInfo;
		ErrorInfo = string.Empty;
		// Lowered before the callback so a callback that starts the next request does not trip the
		// busy report.
		ProcessCount--;
		if (receiveEvent != null)
		{
			try
			{ 
				// A true return means the callback showed its own dialog, so the coroutine ends
				// here without the generic one.
				if (receiveEvent.Invoke(idnt, success, ReceiveBytes))
					yield break;
			}
			catch (Exception ex)
			{
				// After a callback exception is reported, control falls through, so the generic
				// dialog below is still shown.
				FatalError.Report(GameErrorCode.NetworkManager_Callback, "idnt=" + idnt, ex);
			}
		}
		// Three outcomes: failure shows the connection message; success with a callback that
		// returned false or threw shows the generic error message; success with no callback shows
		// nothing.
		if (!success || receiveEvent != null)
		{
			string errmsg;
			if (!success)
			{
				errmsg = "通信できませんでした。通信状態の良い場所でもう一度おこなってください。";
				// Debug builds append the request identifier and error text under a blank line.
				if (Debug.isDebugBuild)
				{
					errmsg += "\n";
					errmsg += "\nrequest=" + idnt;
					errmsg += "\nerror=" + NetworkManager.LastError;
				}
			}
			else
			{
				errmsg = MessageResultCodeUtility.MakeEtcErrorMessage(MessageResultCode.NetworkManagerError, null, idnt);
			}
			NetworkDefinition.LogError(errmsg);
			// Assigned null first because a lambda may only capture a definitely assigned local;
			// the lambda runs when the dialog closes, after the assignment, so it closes this
			// dialog.
			DialogController dialog = null;
			dialog = DialogController.StartDialog(errmsg, () =>
			{
				dialog.CloseDialog();
			}, true);
		}
	}

	/// <summary>
	/// Runs the handler for one identifier and publishes its result to the instance fields that
	/// Process is waiting on.
	/// </summary>
	private IEnumerator MainProcess(object idnt, string url, byte[] postData, Dictionary<string, string> headers)
	{
		IDictionary receive = null;
		string error = string.Empty;

		// Matching is by the identifier's string, so any object whose ToString equals a label
		// selects that handler. An unmatched identifier leaves receive null and error empty, so
		// Process reports success with null data.
		switch (idnt.ToString())
		{
			case MasterDataDefineLabel.MessageAccountCreateUser :
				{
					var proc = new ApiCreateUser();
					// Waits for the handler's Send to finish before reading Receive and Error;
					// every case follows this pattern.
					yield return StartCoroutine(proc.Send(postData, headers));
					receive = proc.Receive;
					error = proc.Error;
					break;
				}
			case MasterDataDefineLabel.MessageAccountGetAccountData :
				{
					var proc = new ApiGetAccountData();
					yield return StartCoroutine(proc.Send(postData, headers));
					receive = proc.Receive;
					error = proc.Error;
					break;
				}
			case MasterDataDefineLabel.MessageAccountSignUp :
				{
					var proc = new ApiAccountSignUp();
					yield return StartCoroutine(proc.Send(postData, headers));
					receive = proc.Receive;
					error = proc.Error;
					break;
				}
			case MasterDataDefineLabel.MessageAccountDeleteSaveData :
				{
					var proc = new ApiAccountDeleteSaveData();
					yield return StartCoroutine(proc.Send(postData, headers));
					receive = proc.Receive;
					error = proc.Error;
					break;
				}
			case MasterDataDefineLabel.MessageAccountSelectAccountData :
				{
					var proc = new ApiAccountSelectAccountData();
					yield return StartCoroutine(proc.Send(postData, headers));
					receive = proc.Receive;
					error = proc.Error;
					break;
				}
			case MasterDataDefineLabel.MessageShopPurchaseAtGooglePlay :
				{
					var proc = new ApiShopPurchaseAtGooglePlay();
					yield return StartCoroutine(proc.Send(postData, headers));
					receive = proc.Receive;
					error = proc.Error;
					break;
				}
			case MasterDataDefineLabel.MessageShopPurchaseAtAppStore :
				{
					var proc = new ApiShopPurchaseAtAppStore();
					yield return StartCoroutine(proc.Send(postData, headers));
					receive = proc.Receive;
					error = proc.Error;
					break;
				}
			case MasterDataDefineLabel.MessageGetServerInfo :
				{
					var proc = new LocalServerGetServerInfo();
					yield return StartCoroutine(proc.Send(postData, headers));
					receive = proc.Receive;
					error = proc.Error;
					break;
				}

			case MasterDataDefineLabel.MessageItemGetUserItems :
				{
					var proc = new ApiItemGetUserItems();
					yield return StartCoroutine(proc.Send(postData, headers));
					receive = proc.Receive;
					error = proc.Error;
					break;
				}
			case MasterDataDefineLabel.MessageItemGetUserMedals :
				{
					var proc = new ApiItemGetUserMedals();
					yield return StartCoroutine(proc.Send(postData, headers));
					receive = proc.Receive;
					error = proc.Error;
					break;
				}
			case MasterDataDefineLabel.MessageItemGetUserMusics :
				{
					var proc = new ApiItemGetUserMusics();
					yield return StartCoroutine(proc.Send(postData, headers));
					receive = proc.Receive;
					error = proc.Error;
					break;
				}
			case MasterDataDefineLabel.MessageMissionGetUserMissions :
				{
					var proc = new ApiMissionGetUserMissions();
					yield return StartCoroutine(proc.Send(postData, headers));
					receive = proc.Receive;
					error = proc.Error;
					break;
				}
			case MasterDataDefineLabel.MessageMissionReceiveMissionRewards :
				{
					var proc = new ApiMissionReceiveMissionRewards();
					yield return StartCoroutine(proc.Send(postData, headers));
					receive = proc.Receive;
					error = proc.Error;
					break;
				}
			case MasterDataDefineLabel.MessageQuestBeginLive :
				{
					var proc = new ApiQuestBeginLive();
					yield return StartCoroutine(proc.Send(postData, headers));
					receive = proc.Receive;
					error = proc.Error;
					break;
				}
			case MasterDataDefineLabel.MessageQuestGetAreaStageStates :
				{
					var proc = new ApiQuestGetAreaStageStates();
					yield return StartCoroutine(proc.Send(postData, headers));
					receive = proc.Receive;
					error = proc.Error;
					break;
				}
			case MasterDataDefineLabel.MessageQuestGetMusicResults :
				{
					var proc = new ApiQuestGetMusicResults();
					yield return StartCoroutine(proc.Send(postData, headers));
					receive = proc.Receive;
					error = proc.Error;
					break;
				}
			case MasterDataDefineLabel.MessageQuestSetStageStates :
				{
					var proc = new ApiQuestSetStageStates();
					yield return StartCoroutine(proc.Send(postData, headers));
					receive = proc.Receive;
					error = proc.Error;
					break;
				}
			case MasterDataDefineLabel.MessageQuestSaveLive :
				{
					var proc = new ApiQuestSaveLive();
					yield return StartCoroutine(proc.Send(postData, headers));
					receive = proc.Receive;
					error = proc.Error;
					break;
				}
			case MasterDataDefineLabel.MessageReinforceCalculateReinforceYoukai :
				{
					var proc = new ApiCalculateReinforceYoukai();
					yield return StartCoroutine(proc.Send(postData, headers));
					receive = proc.Receive;
					error = proc.Error;
					break;
				}
			case MasterDataDefineLabel.MessageReinforceReinforceUserYoukai :
				{
					var proc = new ApiReinforceYoukai();
					yield return StartCoroutine(proc.Send(postData, headers));
					receive = proc.Receive;
					error = proc.Error;
					break;
				}
			case MasterDataDefineLabel.MessageScenarioFinishReading :
				{
					var proc = new ApiScenarioFinishReading();
					yield return StartCoroutine(proc.Send(postData, headers));
					receive = proc.Receive;
					error = proc.Error;
					break;
				}
			case MasterDataDefineLabel.MessageAccountLogin :
				{
					var proc = new ApiAccountLogin();
					yield return StartCoroutine(proc.Send(postData, headers));
					receive = proc.Receive;
					error = proc.Error;
					break;
				}
			case MasterDataDefineLabel.MessageYoukaiGetUserUnits :
				{
					var proc = new ApiYoukaiGetUserUnits();
					yield return StartCoroutine(proc.Send(postData, headers));
					receive = proc.Receive;
					error = proc.Error;
					break;
				}
			case MasterDataDefineLabel.MessageYoukaiGetUserYoukais :
				{
					var proc = new ApiYoukaiGetUserYoukais();
					yield return StartCoroutine(proc.Send(postData, headers));
					receive = proc.Receive;
					error = proc.Error;
					break;
				}
			case MasterDataDefineLabel.MessageYoukaiSaveUserUnit :
				{
					var proc = new ApiYoukaiSaveUserUnit();
					yield return StartCoroutine(proc.Send(postData, headers));
					receive = proc.Receive;
					error = proc.Error;
					break;
				}
			case MasterDataDefineLabel.MessageYoukaiGetUserMedalAlbums :
				{
					var proc = new ApiYoukaiGetUserMedalAlbum();
					yield return StartCoroutine(proc.Send(postData, headers));
					receive = proc.Receive;
					error = proc.Error;
					break;
				}
			case MasterDataDefineLabel.MessageYoukaiLoadUserMedalAlbumSection :
				{
					var proc = new ApiYoukaiLoadUserMedalAlbumSection();
					yield return StartCoroutine(proc.Send(postData, headers));
					receive = proc.Receive;
					error = proc.Error;
					break;
				}

			case MasterDataDefineLabel.MessageDebugGetAllUserMusicScores :
				{
					var proc = new ApiDebugGetAllUserMusicScores();
					yield return StartCoroutine(proc.Send(postData, headers));
					receive = proc.Receive;
					error = proc.Error;
					break;
				}
			case MasterDataDefineLabel.MessageDebugGetAllAudienceYoukais :
				{
					var proc = new ApiDebugGetAllAudienceYoukais();
					yield return StartCoroutine(proc.Send(postData, headers));
					receive = proc.Receive;
					error = proc.Error;
					break;
				}
			case MasterDataDefineLabel.MessageDebugReleaseStages :
				{
					var proc = new ApiDebugReleaseStage();
					yield return StartCoroutine(proc.Send(postData, headers));
					receive = proc.Receive;
					error = proc.Error;
					break;
				}
			case MasterDataDefineLabel.MessageDebugGetAllMedals :
				{
					var proc = new ApiDebugGetAllMedals();
					yield return StartCoroutine(proc.Send(postData, headers));
					receive = proc.Receive;
					error = proc.Error;
					break;
				}
			case MasterDataDefineLabel.MessageDebugSetAudienceYoukaiLevels :
				{
					var proc = new ApiDebugSetAudienceYoukaiLevels();
					yield return StartCoroutine(proc.Send(postData, headers));
					receive = proc.Receive;
					error = proc.Error;
					break;
				}
		}


		// The data fields are written before IsDone, so when Process leaves its wait loop it reads
		// this request's results.
		ErrorInfo = error;
		ReceiveBytes = receive;
		IsDone = true;
	}

	/// <summary>通信結果受け取るイベント</summary>
	/// <param name="idnt">識別子</param>
	/// <param name="success">成功フラグ</param>
	/// <param name="receiveData">受信データ</param>
	/// <returns>静的ダイアログ表示を行ったか(Process用)</returns>
	public delegate bool OnReceiveEvent(object idnt, bool success, IDictionary receiveData);
}


/// <summary>
/// ゲーム開始時の情報取得
/// </summary>
[Serializable]
sealed class ApiAccountLogin : LocalApiBase
{
	// ローカル処理
	public override void InitLocalServer()
	{
		Debug.Log("MessageAccountLogin:ローカル実行");

		// The login reply uses fixed values: an empty session and key, the default user record
		// below and zero premium currency.
		Receive.Add("session_id", string.Empty);
		Receive.Add("identification_key", string.Empty);
		Receive.Add("user", GetInitialUserData());
		Receive.Add("premium_ymoney", 0);
	}

	public object GetInitialUserData()
	{
		// Defaults for a newly started user, such as 3000 free currency, unit 1 as the main unit,
		// limits of 5 units, 200 youkai and 100 medals, and the tutorial marked Unfinished.
		var savedata = new Dictionary<string, object>();
		savedata.Add("nickname", "　");
		savedata.Add("honorific_id", 1);
		savedata.Add("free_ymoney",3000);
		savedata.Add("bingo_point",0);
		savedata.Add("hitodama", 0);
		savedata.Add("hitodama_recovered_at", 0);
		savedata.Add("main_unit_no", 1);
		savedata.Add("max_unit", 5);
		savedata.Add("max_youkai", 200);
		savedata.Add("max_medal", 100);
		savedata.Add("appeal_clear_count", 0);
		savedata.Add("login_days", 0);
		savedata.Add("tutorial_state", (int)UserData.TutorialState.Unfinished);
		savedata.Add("tutorial_sequence", 0);
		savedata.Add("unique_youkai",0);

		return savedata;
	}
}

/// <summary>
/// ゲーム初回起動時の処理を行うAPI
/// </summary>
[Serializable]
sealed class ApiAccountSignUp : LocalApiBase
{
	public override void InitLocalServer()
	{
		Debug.Log("MessageAccountLogin:ローカル実行");

		// Builds the account from whichever local save slots hold data, then turns each slot into
		// a user entry carrying that slot's nickname.
		var accountData = GetAccountSaveData();

		List<object> userList = new List<object>();
		for (int i = 0; i < accountData.account_users.Count;i++ )
		{
			var saveNo = accountData.account_users[i].save_no;
			userList.Add(GetAccountUser(saveNo));
		}
		
		var dupc = new Dictionary<string, object>();
		dupc.Add("account_id", 1);
		dupc.Add("gdkey", string.Empty);
		dupc.Add("account_users", userList);
		Receive.Add("account_data", dupc);
	}

	private AccountData GetAccountSaveData()
	{
		List<AccountUser> list = new List<AccountUser>();

		// A slot counts as used when its SaveNo value is not the -1 default; for example, with
		// only slots 1 and 3 used the list gets two entries, "test1" and "test3".
		if (UserSaveData.GetInt(UserSaveData.SaveNumber.SaveNo, -1, GameDataManager.SaveType.Number1) != -1)
		{
			list.Add(new AccountUser(1, 0, "test1", 1, string.Empty, null, 1L));
		}
		if (UserSaveData.GetInt(UserSaveData.SaveNumber.SaveNo, -1, GameDataManager.SaveType.Number2) != -1)
		{
			list.Add(new AccountUser(1, 1, "test2", 1, string.Empty, null, 1L));
		}
		if (UserSaveData.GetInt(UserSaveData.SaveNumber.SaveNo, -1, GameDataManager.SaveType.Number3) != -1)
		{
			list.Add(new AccountUser(1, 2, "test3", 1, string.Empty, null, 1L));
		}

		var accountSaveData = new AccountData(1, string.Empty, list);
		return accountSaveData;
	}

	private object GetAccountUser(int saveNo)
	{
		//名前だけは入れないと何かと不便なので.
		var da = UserSaveData.GetUserData(UserSaveData.SaveNumber.UserData, (GameDataManager.SaveType)saveNo);
		// The nickname is the only value taken from the save; every other field below is fixed.
		var naem = da.nickname;

		var dupc = new Dictionary<string, object>();
		dupc.Add("user_id", 1);
		dupc.Add("save_no", (int)saveNo);
		dupc.Add("nickname", naem);
		dupc.Add("honorific_id", 1);
		dupc.Add("identification_key", "1500543845752");
		dupc.Add("user_youkai", null);
		dupc.Add("last_played_at", 1500904012);

		return dupc;
	}
}

/// <summary>
/// 妖怪強化確認
/// </summary>
[Serializable]
sealed class ApiCalculateReinforceYoukai : LocalApiBase
{
	public override void InitLocalServer()
	{
		Debug.Log("MessageReinforceCalculateReinforceYoukai:ローカル実行");

		// The reinforce preview returns the youkai from GetReinforceYoukai with zero cost and
		// probability and the Limit value.
		var youkai = GetReinforceYoukai();
		Receive.Add("user_youkai", GetObjectUserYoukai(youkai));
		Receive.Add("cost", 0);
		Receive.Add("limit", Limit);
		Receive.Add("probability", 0);
	}
}

// 新規ユーザー作成
[Serializable]
sealed class ApiCreateUser : LocalApiBase
{
	static readonly int InitialYoukaiLevel = 1;
	int RequestSaveNo;
	static readonly int InitialYoukaiExp = 0;
	static readonly int[] InitialSetYoukaiMedals = new int[3] { 0, 0, 0 };
	static readonly int UnitMemberMax = 5;
	static readonly string InitialUnitName = "初期ユニット";
	static readonly int InitialUnitNum = 1;

	public override void InitLocalServer()
	{
		Debug.Log("MessageAccountCreateUser:ローカル実行");

		// The save number the caller asked for; GetLocalAccountData may choose another slot when
		// this one is taken.
		RequestSaveNo = Convert.ToInt32(Request["save_no"]);
		Receive = new Dictionary<string, object>();

		Receive.Add("account_data", GetLocalAccountData());
	}

	private object GetLocalAccountData()
	{
		List<object> userList = new List<object>();
		int firstSaveNo = RequestSaveNo;
		// The requested slot is used if its SaveNo is -1. Otherwise the choice falls to 0, then to
		// 1 if Number1 is taken, then to 2 if Number2 is also taken. Example: requested slot
		// taken, Number1 taken, Number2 free gives save_no 1.
		if (UserSaveData.GetInt(UserSaveData.SaveNumber.SaveNo, -1, (GameDataManager.SaveType)firstSaveNo) != -1)
		{
			firstSaveNo = 0;
			if (UserSaveData.GetInt(UserSaveData.SaveNumber.SaveNo, -1, GameDataManager.SaveType.Number1) != -1)
			{
				firstSaveNo = 1;
				if (UserSaveData.GetInt(UserSaveData.SaveNumber.SaveNo, -1, GameDataManager.SaveType.Number2) != -1)
				{
					firstSaveNo = 2;
				}
			}
		}
		userList.Add(GetLocalAccountUser(firstSaveNo));

		var dupc = new Dictionary<string, object>();
		dupc.Add("account_id", 1);
		dupc.Add("gdkey", "g-GDKEY_PLACEHOLDER");
		dupc.Add("account_users", userList);
		return dupc;
	}

	private object GetLocalAccountUser(int saveNo)
	{
		var dupc = new Dictionary<string, object>();
		dupc.Add("user_id", 1);
		dupc.Add("save_no", saveNo);
		// The nickname comes from the request, and last_played_at from the current local time
		// passed through GetServerTime.
		dupc.Add("nickname", Request["nickname"].ToString());
		dupc.Add("honorific_id", 1);
		dupc.Add("identification_key", "0");
		dupc.Add("user_youkai", null);
		dupc.Add("last_played_at", GetServerTime(DateTime.Now));

		return dupc;
	}
}

/// <summary>
/// ローカル処理で妖怪情報取得
/// </summary>
[Serializable]
sealed class ApiDebugGetAllAudienceYoukais : LocalApiBase
{
	// ローカル処理
	public override void InitLocalServer()
	{
		Debug.Log("ApiDebugGetAllAudienceYoukais:ローカル実行");

		Receive.Add("user_youkais", GetUserYoukais());
	}

	private List<object> GetUserYoukais()
	{
		// New entries are numbered after the highest existing user youkai id; with owned ids 3 and
		// 7, numbering starts at 8, and with none it starts at 1.
		int idNumber = 1;
		List<object> youkaiList = new List<object>();
		List<int> statusYoukaiIdList = new List<int>();
		List<UserYoukai> saveDataList = UserDataManager.Instance.GetUserYoukaiList();
		foreach( UserYoukai saveData in saveDataList)
		{
			if( idNumber <= saveData.id )
			{
				idNumber = saveData.id + 1;
			}
			// Collects the youkai ids the user already owns, so those are not added again below.
			statusYoukaiIdList.Add(saveData.youkai_id);
		}

		int level = 1;
		// Candidates are the youkai that have a level 1 parameter entry in the master data.
		List<MasterData.YoukaiParameter> parameterList = YoukaiParameterDatabase.GetListForLevel(level);
		foreach (MasterData.YoukaiParameter ypara in parameterList)
		{
			int youkaiId = ypara.YoukaiId();
			bool isSet = true;
			// Linear search over owned and already added ids; a match skips this youkai.
			foreach (int statusYoukaiId in statusYoukaiIdList )
			{
				if (statusYoukaiId == youkaiId)
				{
					isSet = false;
					break;
				}
			}
			if (isSet == false)
			{
				continue;
			}
			// Recording the id here also drops repeats within the parameter list itself, so each
			// youkai is added at most once.
			statusYoukaiIdList.Add(youkaiId);

			MasterData.Youkai data = Database<MasterData.Youkai>.Get(youkaiId);
			// Each new youkai gets the next running id; with a start of 8 and three new youkai,
			// they get 8, 9 and 10.
			youkaiList.Add(GetObjectYoukaiData(idNumber, data));
			idNumber++;
		}
		return youkaiList;
	}
}

/// <summary>
/// ローカル処理でEx>メダル情報取得
/// </summary>
[Serializable]
sealed class ApiDebugGetAllMedals : LocalApiBase
{
	// ローカル処理
	public override void InitLocalServer()
	{
		Debug.Log("ApiDebugGetAllAudienceMedals:ローカル実行");

		Receive.Add("user_medals", GetUserMedals());
	}

	private List<object> GetUserMedals()
	{
		int idNumber = 1;
		List<object> medalList = new List<object>();
		// Every medal in the master data is copied into a list and gets a running id from 1, in
		// the dictionary's enumeration order.
		Dictionary<int, MasterData.Medal> saveMedalList = Database<MasterData.Medal>.GetAllList();
		List<MasterData.Medal> searchMedalList = new List<MasterData.Medal>();
		foreach( KeyValuePair<int, MasterData.Medal> saveMedal in saveMedalList )
		{
			searchMedalList.Add(saveMedal.Value);
		}
		foreach ( MasterData.Medal mdata in searchMedalList )
		{
			bool isSet = true;
			if (isSet == true)
			{
				// idNumber rises with each medal added, so ids are 1 to N for N medals.
				medalList.Add(GetObjectMedalData(idNumber, mdata));
				idNumber++;
			}
		}
		return medalList;
	}
}

/// <summary>
/// ローカル処理で楽曲情報取得
/// </summary>
[Serializable]
sealed class ApiDebugGetAllUserMusicScores : LocalApiBase
{
	// ローカル処理
	public override void InitLocalServer()
	{
		Debug.Log("MessageDebugGetAllUserMusicScores:ローカル実行");

		var list = GetMusicScores();

		Receive.Add("user_music_scores", list);
		Receive.Add("user_stages", GetStages(list));
	}

	private List<object> GetMusicScores()
	{
		var musicList = MusicDatabase.GetAllMusicData();
		List<object> list = new List<object>();

		foreach (Music music in musicList)
		{
			// Tutorial and adventure songs are left out; every other song gets one score entry per
			// difficulty.
			if (music.Category() == MasterData.Music.CATEGORY.TUTORIAL || music.Category() == MasterData.Music.CATEGORY.ADVENTURE)
			{
				continue;
			}
			// Difficulties 0 to 2 are cast to Difficulty, so 4 remaining songs yield 12 entries.
			for (int difIndex = 0; difIndex < 3; difIndex++)
			{
				MusicScore musicScore = MusicScoreDatabase.GetMusicIDAndDifficulty(music.Id(), (Difficulty)difIndex);

				var dupc = new Dictionary<string, object>();
				dupc.Add("music_score_id", musicScore.Id());
				dupc.Add("is_rhythm_clear", 0);
				dupc.Add("is_rhythm_full_combo", 0);
				dupc.Add("is_rhythm_full_hp", 0);
				dupc.Add("is_rhythm_in_artist_youkai", 0);
				dupc.Add("created_at", 0);
				// Each entry starts uncleared, with every flag 0 and the possession state New.
				dupc.Add("possession_state", (int)PossessionState.New);
				list.Add(dupc);
			}
		}

		return list;
	}

	private List<object> GetStages(List<object> musicScoreList)
	{
		List<object> listData = new List<object>();

		List<UserStage> userStageList = UserDataManager.Instance.GetUserStageList();

		for (int i = 0; i < userStageList.Count; i++)
		{
			MasterData.Stage stage = StageDatabase.GetDataFromID(userStageList[i].stage_id);

			// Only user stages in state 5 are returned, each with state set to 6; stages in other
			// states are left out of the list.
			if (userStageList[i].state == 5)
			{
				foreach (IDictionary<string, object> scoreData in musicScoreList)
				{
					int musicNum = System.Convert.ToInt32(scoreData["music_score_id"]);
					MusicScore scoreList = MusicScoreDatabase.Get(musicNum);
					// The stage is included only when its music score id appears among the entries
					// built above. A state 5 stage whose song is a tutorial or adventure song has
					// no match, so it is dropped.
					if (scoreList.Id() == stage.MusicScoreId())
					{
						var dupc = new Dictionary<string, object>();
						dupc.Add("stage_id" ,userStageList[i].stage_id);
						// All other fields are copied unchanged from the user's stage record; only
						// state is replaced.
						dupc.Add("state", 6);
						dupc.Add("audience_youkai_ids", userStageList[i].audience_youkai_ids);
						dupc.Add("audience_youkai_levels", userStageList[i].audience_youkai_levels);
						dupc.Add("is_achieved_1", userStageList[i].is_achieved_1);
						dupc.Add("is_achieved_2", userStageList[i].is_achieved_2);
						dupc.Add("is_achieved_3", userStageList[i].is_achieved_3);
						dupc.Add("is_full_combo", userStageList[i].is_full_combo);
						dupc.Add("is_full_hp", userStageList[i].is_full_hp);
						dupc.Add("is_in_artist_youkai", userStageList[i].is_in_artist_youkai);
						dupc.Add("is_secret_unlock_1", userStageList[i].is_secret_unlock_1);
						dupc.Add("is_secret_unlock_2", userStageList[i].is_secret_unlock_2);
						dupc.Add("is_secret_unlock_3", userStageList[i].is_secret_unlock_3);
						listData.Add(dupc);
					}
				}
			}
		}
		return listData;
	}
}
