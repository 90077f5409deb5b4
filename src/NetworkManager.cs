/*
 * Sends HTTP GET and POST requests through Unity's WWW, each as a coroutine on the NetworkManager
 * singleton. StartSend copies the arguments into a ReqWork. Process then adds default headers,
 * creates the WWW, polls it every frame against a client timeout, and decodes the body or hands
 * binary data to DatabaseManager. It then records LastError, tracks in-flight count in
 * ProcessCount, and invokes the caller's callback. If the callback is absent, throws or returns
 * false, an error dialog is shown. LoadFile is a separate plain download coroutine.
 */
using System;
using Stopwatch = System.Diagnostics.Stopwatch;
using System.Collections;
using System.Collections.Generic;
using System.Text;

using UnityEngine;

using static Server;
using LitJson;

internal sealed class NetworkManager : Singleton<NetworkManager> {
	
	/// <summary>
	/// Debug switches: forced connect and timeout errors apply only to requests whose Idnt text
	/// contains DebugForceErrorLimitIdnt.
	/// </summary>
	[SerializeField] internal bool DebugForceErrorConnect					= false;
	[SerializeField] internal bool DebugForceErrorTimeout					= false;
	[SerializeField] internal MessageResultCode DebugForceErrorServer		= MessageResultCode.Non;
	[SerializeField] internal string DebugForceErrorLimitIdnt				= string.Empty;
	
	/// <summary>
	/// Returning true tells Process the result was handled; false makes Process show an error
	/// dialog even on success.
	/// </summary>
	internal delegate bool FinishCallback(object idnt, bool success, string html );

	// 1回のみとし、複数回とはしない
	//
	private static int ProcessCount = 0;


	// ------------------------------------------------
	// Life Cycle
	//
	internal NetworkManager()
	{
	}
	void Start() {
		// Clears the in-flight count when the component starts, before any request is counted.
		ProcessCount = 0;
		
		NetworkDefinition.Log("NetworkManager IS_TEST=[" + NetworkDefinition.IS_TEST + "]");
		NetworkDefinition.Log("NetworkManager SERVER_TYPE=[" + NetworkDefinition.DEFAULT_SERVER + "]");
		NetworkDefinition.Log("NetworkManager SERVER_NAME=[" + NetworkDefinition.DEFAULT_SERVER.GetHostName(GameRegion.ja) + "]");
		NetworkDefinition.Log("NetworkManager API_VERSION_URL=[" + NetworkDefinition.API_VERSION_URL + "]");
		NetworkDefinition.Log("NetworkManager CLIENT_TYPE=[" + NetworkDefinition.CLIENT_TYPE + "]");
		NetworkDefinition.Log("NetworkManager CLIENT_VERSION=[" + NetworkDefinition.CLIENT_VERSION + "]");
		NetworkDefinition.Log("NetworkManager HOMEPAGE_URL=[" + NetworkDefinition.MakeHomePageUrl(null) + "]");
	}
	
	// ------------------------------------------------
	// Send

	private class ReqWork {
		/// <summary>
		/// Per-request state passed through Process: the caller's inputs, the live WWW and timer,
		/// then the error or decoded body.
		/// </summary>
		internal object					Idnt;
		internal FinishCallback			OnFinish;
		internal string					Url;
		internal Dictionary<string, string> Headers;
		internal byte[]					PostData;
		internal string					ContentType;
		internal bool					IsBinaryReceive;


		// 通信中
		internal WWW					Www = null;

		internal Stopwatch				Timer = null;


		// 結果
		internal string					Error		= null;
		internal string					Html		= null;

		internal ReqWork(object idnt, NetworkManager.FinishCallback onFinish, string url, Dictionary<string, string> headers, byte[] postData, string contentType, bool isBinaryReceive)
		{
			this.Idnt		= idnt;
			this.OnFinish	= onFinish;
			this.Url		= url;
			// Headers and body are copied, so the caller's later changes have no effect. Process's
			// default headers go into this copy, not the caller's dictionary.
			if ( headers != null ) {
				this.Headers	= new Dictionary<string, string>(headers);
			}
			if ( postData != null ) {
				this.PostData	= postData.Clone() as byte[];
			}
			this.ContentType  = contentType;
			this.IsBinaryReceive = isBinaryReceive;
		}
	}



	/// <summary>
	/// True while any request is between its increment and decrement in Process. The decrement
	/// comes before the callback, so the callback of the last request sees false.
	/// </summary>
	internal static bool IsProcess {
		get { return ProcessCount > 0; }
	}

	// 通信成功ならnull, 失敗なら理由文字列
	//
	internal static string	LastError		{ get; private set; }
	
	
	/// <summary>
	/// Plain GET with no headers, no body and text decoding.
	/// </summary>
	internal static void StartSend(object idnt, FinishCallback onFinish, string url)
	{
		StartSend(idnt, onFinish, url, null, null, null, false);
	}

	internal static void StartSend(object idnt, FinishCallback onFinish, string url, 
			Dictionary<string, string> headers,
			byte[] postData, string contentType, bool binaryReceive) {
		ReqWork reqWork = new ReqWork(idnt, onFinish, url, headers, postData, contentType, binaryReceive);
		
		// Returns at once; the coroutine runs over later frames and reports through onFinish.
		Singleton<NetworkManager>.Instance.StartCoroutine( Singleton<NetworkManager>.Instance.Process(reqWork) );
	}
	
	
	private IEnumerator Process(ReqWork reqWork) {
		// 要求作成ログ
		NetworkDefinition.Log("NetworkManager request idnt=" + reqWork.Idnt + " url=[" + reqWork.Url + "] time=[" + System.DateTime.Now + "]");
		
		// Counts this request as in flight until the decrement just before the callback.
		ProcessCount ++;
		
		
		// In test mode no network access happens; after one second the request counts as a success
		// with an empty body.
		if ( NetworkDefinition.IS_TEST ) {
			// OS処理をもっともらしくするため、少し待つ
			//
			yield return new WaitForSeconds(1f);
			reqWork.Html = string.Empty;
			
		} else {
			
			// ---------------------------------------
			//	Send request
			
			// WWW内部で通信終了待ちをしている。
			//
			try {		
				// 接続ミス
				if ( DebugForceErrorConnect && reqWork.Idnt.ToString().IndexOf(DebugForceErrorLimitIdnt) >= 0 ) {
					// Thrown into the catch below, so a forced failure takes the same path as a
					// real WWW construction failure.
					throw new Exception("DEBUG FORCE ERROR - CONNECT");
				}
				
				// Started before the WWW is built, so the timeout covers creation as well as
				// transfer.
				reqWork.Timer = new Stopwatch();
				reqWork.Timer.Reset();
				reqWork.Timer.Start();
				
				// GET/POST（ヘッダー情報もリクエストと一緒に送信できる）
				//
				Dictionary<string, string> headers = reqWork.Headers ?? new Dictionary<string, string>();
				// 認証系に必須
				if ( !headers.ContainsKey("User-Agent") ) {
					// Added only when the caller supplied no User-Agent of its own; the same rule
					// holds for Connection and Cache-Control.
					string name = GetDeviceInfo.Name();
					headers.Add("User-Agent",	name);
				}
				if ( !headers.ContainsKey("Connection") ) {
					headers.Add("Connection",	"Keep-Alive");
				}
				if ( !headers.ContainsKey("Cache-Control") ) {
					headers.Add("Cache-Control",	"no-cache");
				}
				
				// Post内容
				//
				string		url = reqWork.Url;
				WWW 		www	= null;
				// A null body selects GET, which is created from the URL alone, so the prepared
				// headers are not sent.
				if (reqWork.PostData == null) {

					// GET
					//
					if ( headers == null ) {
						www	= new WWW( url );			// GET作成
					} else {
						NetworkDefinition.LogWarning("WWW's GET-Request does not support additional header"); // WWWのGET要求は追加ヘッダーをサポートしない
						www	= new WWW( url );			// GET作成
					}

				} else {

					// POST
					//

					// Content-Type や Content-Lengthが設定されないため、独自で付けくわえる。
					if ( !headers.ContainsKey("Content-Type") ) {
						// Without a caller-given type, the body is labelled as form-urlencoded.
						string contentType = reqWork.ContentType ?? "application/x-www-form-urlencoded";		// 標準を付加する（標準使っていない場合は ContentType が引き渡されていない）
						headers.Add("Content-Type",	contentType);
					}
					if ( !headers.ContainsKey("Content-Length") ) {
						// The length is the byte count of the copied body, e.g. 12 for a 12-byte
						// array.
						headers.Add("Content-Length",	reqWork.PostData.Length.ToString() );
					}
					
					if ( headers == null ) {
						www = new WWW(url, reqWork.PostData);	// POST作成
					} else {
						www	= new WWW(url, reqWork.PostData, headers); // POST作成＋ヘッダー付加
					}
				}

				// 結果
				reqWork.Www = www;
			} catch(Exception e) {
				NetworkDefinition.LogWarning("NetworkManager request fail url=[" + reqWork.Url + "] time=[" + System.DateTime.Now + "] e=" + e);
				reqWork.Error = e.ToString();
			}
			
			// ---------------------------------------
			// WWW待機
			//
			if (reqWork.Error == null && reqWork.Www != null) {
				WWW www = reqWork.Www;
				Stopwatch timer = reqWork.Timer;
				// Polls once per frame via the yield below, checking the timeout before each wait.
				while ( !www.isDone ) {
					// クライアントタイムアウト
					int limitTime = NetworkDefinition.REQUEST_TIMEOUT_SEC;
					if ( DebugForceErrorTimeout && reqWork.Idnt.ToString().IndexOf(DebugForceErrorLimitIdnt) >= 0 ) {
						NetworkDefinition.Log("DEBUG FORCE ERROR - TIMEOUT. time=[" + System.DateTime.Now + "]");
						limitTime = 0; // 即 timeout
					}
					// With the limit at 60, the loop exits on the first frame where 60 or more
					// seconds have elapsed. A forced timeout sets the limit to 0, so the first
					// check fails.
					if ( timer.Elapsed.TotalSeconds >= limitTime ) {
						NetworkDefinition.LogWarning("NetworkManager client request timeout. time=[" + System.DateTime.Now + "]");
						reqWork.Error = "CLIENT REQUEST TIMEOUT"; // クライアントタイムアウト
						// The WWW is disposed and nulled, so the error check and the receive step
						// below are skipped.
						reqWork.Www.Dispose(); // フリーズするケースがあるので、これ以上待たない
						reqWork.Www = null;
						www = null;
						break;
					}

					yield return 0;
				}
				timer.Stop();
				
				if ( www != null && www.error != null ) {
					NetworkDefinition.LogWarning("NetworkManager request fail url=[" + reqWork.Url + "] error=[" + www.error + "] time=[" + System.DateTime.Now + "]");
					reqWork.Error = www.error;
				}
			}
			
			
			// ---------------------------------------
			// Get // Receive response
			try{	
				if ( reqWork.Error == null && reqWork.Www != null ) {
					// Binary mode gives the raw bytes to DatabaseManager and replaces the body
					// with a generated success JSON. Text mode decodes the bytes as UTF-8.
					if ( reqWork.Www.bytes != null ) {
						if (reqWork.IsBinaryReceive) {
							Debug.Log("Receive Binary Data Size = " + reqWork.Www.bytes.Length);

							// 取得したマスターデータを公開
							Singleton<DatabaseManager>.Instance.LoadMasterDataFromBinary(reqWork.Www.bytes);

							// Seconds since the Unix epoch in UTC, truncated to int for the
							// generated JSON's time field.
							TimeSpan elapsed = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
							reqWork.Html = "{\"result_code\":0,\"time\":" + (int) elapsed.TotalSeconds + ",\"master_data_hash\":\"dummy\"}";
							Debug.Log("yap : binary=[" + reqWork.Html + "]");
						} else {
							reqWork.Html = Encoding.UTF8.GetString(reqWork.Www.bytes);
						}
					} else {
						// A finished request that produced no byte array is treated as a failure.
						reqWork.Error = "NON RESPONSE";
					}
				}
			} catch(Exception e) {
				NetworkDefinition.LogWarning("NetworkManager request fail url=[" + reqWork.Url + "] time=[" + System.DateTime.Now + "] e=" + e);
				reqWork.Error = e.ToString();
			}
			
		}
		
		// デバッグ表示
		bool success = reqWork.Error == null;
		// Shared by all requests, so each finished request overwrites the previous value.
		NetworkManager.LastError	= reqWork.Error;
		
		if ( success ) {
			// 受信成功
			NetworkDefinition.Log("NetworkManager request success url=[" + reqWork.Url + "] response=" + reqWork.Www.bytes.Length + "bytes" + " time=[" + System.DateTime.Now + "]");
		}
		
		// Webアクセスの開放は、非同期で速やかに行う
		//	メモリリソース削減のため
		//
		if ( reqWork.Www != null ) {
			// Disposed before the callback so the connection's memory is freed regardless of what
			// the callback does.
			reqWork.Www.Dispose();
			reqWork.Www = null;
		}
		
		ProcessCount --;

		// コールバック処理が終了したら抜ける
		//
		if( reqWork.OnFinish != null ) {
			try {
				// A true return ends the coroutine with no dialog.
				if ( reqWork.OnFinish(reqWork.Idnt, success, reqWork.Html) ) {
					yield break;
				}		
			} catch(Exception e) {
				// A throwing callback is reported, then falls through to the error dialog.
				FatalError.Report(GameErrorCode.NetworkManager_Callback, "idnt=" + reqWork.Idnt, e);
			}
		}
		
		// エラー通知
		string errmsg = null ;
		if ( success ) {
			// Without a callback, a success ends quietly; a failure still reaches the dialog.
			if ( reqWork.OnFinish == null ) {
				yield break;
			}
			// A success whose callback returned false or threw is shown as a NetworkManagerError
			// message.
			errmsg = MessageResultCodeUtility.MakeEtcErrorMessage(MessageResultCode.NetworkManagerError, null, reqWork.Idnt);
				
		} else {
			// Failures show a generic retry message. Debug builds append the request Idnt and the
			// error text.
			errmsg = ("通信できませんでした。通信状態の良い場所でもう一度おこなってください。");
			
			if ( UnityEngine.Debug.isDebugBuild ) {
				errmsg += "\n";
				errmsg += "\n" + "request=" + reqWork.Idnt;
				errmsg += "\n" + "error="   + LastError;
				
			}
		}
		
		NetworkDefinition.LogError(errmsg);
		DialogController	dialog = null;
		// The lambda reads dialog only when the dialog calls it back, by which time StartDialog
		// has assigned it.
		dialog = DialogController.StartDialog(errmsg, delegate() {
			dialog.CloseDialog();		
		});
		
		yield break;
	}

	/// <summary>
	/// Must be run by the caller as a coroutine. onFisnish is called only on success; on a WWW
	/// error it is never invoked.
	/// </summary>
	public IEnumerator LoadFile(string name, string path, Action<byte[]> onFisnish)
	{
		string url = null;
		
		// Ensures exactly one slash between path and name: "a/" or "a" with "b" both give "a/b".
		if ( path.EndsWith("/")) {
			url = path + name;
		} else {
			url = path + "/" + name;
		}
		Debug.Log("LoadFile URL = " + url);
		
		byte[] readedBytes = null;
		// The using block disposes the WWW on every exit, including the early yield break on
		// error.
		using (WWW www = new WWW(url)) {
			yield return www;
			
			if (www.error != null) {
				Debug.LogError("WWWダウンロードにエラーがありました : " + www.error);
				yield break;
			}
			
			readedBytes = www.bytes;

			if( onFisnish != null ) {
				onFisnish( readedBytes );
			}
		}
		// Logged after both success and a null callback, but not after an error, which exits
		// earlier.
		Debug.Log("# LoadFile finished : " + path);

		yield break;
	}
}
