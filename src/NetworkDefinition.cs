/*
 * Holds the networking constants and helpers that NetworkManager reads: request timeouts, download
 * result and error-category enums, and the mapping from a WebException to a result plus a short
 * code string. It also builds the home page URL from the server name, chooses which server applies
 * depending on debug or release build, and wraps Unity logging in a teal colour tag.
 */
using System;

using HttpWR			= System.Net.HttpWebResponse;
using HttpStatus		= System.Net.HttpStatusCode;

using static Server;



internal static class NetworkDefinition {


	// ------------------------------------------------
	// Define

	internal static readonly bool	IS_TEST					= false;
	internal static readonly string	TEST_USERNAME			= null;
	internal static readonly string	TEST_PASSWORD			= null;
	/// <summary>
	/// Per-request client timeout in seconds, compared against a Stopwatch in NetworkManager's wait
	/// loop.
	/// </summary>
	internal static readonly int	REQUEST_TIMEOUT_SEC					= 60;
	
	internal static readonly string KEY_STORE_PATH      = "ywapp2.keystore";
	internal static readonly string KEY_ALIAS_NAME      = "ywapp2";
	internal static readonly string KEY_STORE_PASSWORD	= "YOUR_KEYSTORE_PASSWORD";
	
	internal static readonly string ANDROID_VERSION			= "1.0.1";	
	internal static readonly int ANDROID_VERSION_CODE		= 64;
	internal static readonly string IOS_VERSION				= "1.0.1";
	internal static readonly int IOS_BUILD_NUMBER			= 24;
	
	
	// --------------------------------
	//	ダウンロード
	//
	internal enum DOWNLOAD_RESULT {
		DR_SUCCESS = 0,		// 成功
		DR_ERROR_FAIL,		// エラーゲット失敗
		DR_ERROR_CONNECT,	// 接続不良
		DR_ERROR_TIMEOUT,	// タイムアウト
		DR_ERROR_DISKFULL,	// ディスク足らず
		DR_ERROR_CRC,		// CRCエラー
		DR_ERROR_CANCELLED,	// キャンセル
		/// <summary>
		/// Acts as the "not yet set" value; SetWebExceptionErrorInfo only writes a result while
		/// dlResult is still DR_NONE.
		/// </summary>
		DR_NONE,			// 指定なし
	}

	internal enum ERROR_CATEGORY {
		DR_GENERAL,					// 0
		DR_WEB_EXCEPTION_STATUS,	// 1
		DR_RESPONCE_STATUS_CODE,	// 2
	}

	internal static readonly int DOWNLOAD_BUFFER_SIZE					= 1024 * 1024;
	internal static readonly int DOWNLOAD_ASYNC_REQUEST_TIMEOUT_SEC		= 30;
	internal static readonly int DOWNLOAD_ASYNC_READ_WRITE_TIMEOUT_SEC  = 30;
	internal static readonly int DOWNLOAD_ASYNC_TOTAL_TIMEOUT_SEC		= -1;

	
	internal enum ACCESS_POINT {
		Server,
		Local,
	}
	internal static readonly ACCESS_POINT DEFAULT_ACCESS_POINT = ACCESS_POINT.Local;

	/// <summary>
	/// A status's position in this table is its internal code, e.g. NotFound is at 26 and
	/// InternalServerError at 40. Several names share one numeric value (MultipleChoices and
	/// Ambiguous are both 300). The lookup loop does not stop at the first match, so the later
	/// index wins and 300 becomes 10.
	/// </summary>
	public static HttpStatus[] httpStatusCodeInternalConversion = new HttpStatus[] {
		HttpStatus.Continue,
		HttpStatus.SwitchingProtocols,
		HttpStatus.OK,
		HttpStatus.Created,
		HttpStatus.Accepted,
		HttpStatus.NonAuthoritativeInformation,
		HttpStatus.NoContent,
		HttpStatus.ResetContent,
		HttpStatus.PartialContent,
		HttpStatus.MultipleChoices,
		HttpStatus.Ambiguous,
		HttpStatus.MovedPermanently,
		HttpStatus.Moved,
		HttpStatus.Found,
		HttpStatus.Redirect,
		HttpStatus.SeeOther,
		HttpStatus.RedirectMethod,
		HttpStatus.NotModified,
		HttpStatus.UseProxy,
		HttpStatus.Unused,
		HttpStatus.TemporaryRedirect,
		HttpStatus.RedirectKeepVerb,
		HttpStatus.BadRequest,
		HttpStatus.Unauthorized,
		HttpStatus.PaymentRequired,
		HttpStatus.Forbidden,
		HttpStatus.NotFound,
		HttpStatus.MethodNotAllowed,
		HttpStatus.NotAcceptable,
		HttpStatus.ProxyAuthenticationRequired,
		HttpStatus.RequestTimeout,
		HttpStatus.Conflict,
		HttpStatus.Gone,
		HttpStatus.LengthRequired,
		HttpStatus.PreconditionFailed,
		HttpStatus.RequestEntityTooLarge,
		HttpStatus.RequestUriTooLong,
		HttpStatus.UnsupportedMediaType,
		HttpStatus.RequestedRangeNotSatisfiable,
		HttpStatus.ExpectationFailed,
		HttpStatus.InternalServerError,
		HttpStatus.NotImplemented,
		HttpStatus.BadGateway,
		HttpStatus.ServiceUnavailable,
		HttpStatus.GatewayTimeout,
		HttpStatus.HttpVersionNotSupported,
	};

	/// <summary>
	/// Joins a three-letter category prefix with the code padded to at least three digits:
	/// (DR_RESPONCE_STATUS_CODE, 26) gives "DRC026", and 1234 keeps all four digits.
	/// </summary>
	internal static string GetDlErrorCodeString(ERROR_CATEGORY category, int errorCode) {
		string errorCodeStr = string.Empty;
		switch( category ) {	
		case ERROR_CATEGORY.DR_GENERAL				: errorCodeStr =  "DGN"; break;
		case ERROR_CATEGORY.DR_WEB_EXCEPTION_STATUS	: errorCodeStr =  "DWS"; break;
		case ERROR_CATEGORY.DR_RESPONCE_STATUS_CODE	: errorCodeStr =  "DRC"; break;
		}

		return errorCodeStr + errorCode.ToString("D3");
	}

	/// <summary>
	/// Always logs the exception status. Only the first error is recorded, because an already-set
	/// dlResult is left untouched together with dlErrorCodeStr.
	/// </summary>
	internal static void SetWebExceptionErrorInfo(System.Net.WebException e, string logHeader, ref DOWNLOAD_RESULT dlResult, ref string dlErrorCodeStr) {
		Log( logHeader + "WebException Raised. The following error occured : " + e.Status);
		if ( dlResult == DOWNLOAD_RESULT.DR_NONE ) {
			
			switch( e.Status ) {
			case System.Net.WebExceptionStatus.RequestCanceled:	
			// A cancelled request is reported the same way as a timeout, with the raw
			// WebExceptionStatus number under the DWS prefix.
			case System.Net.WebExceptionStatus.Timeout:				dlResult = DOWNLOAD_RESULT.DR_ERROR_TIMEOUT; dlErrorCodeStr = GetDlErrorCodeString(ERROR_CATEGORY.DR_WEB_EXCEPTION_STATUS, (int) e.Status); break;
			case System.Net.WebExceptionStatus.ProtocolError:		
				System.Net.HttpWebResponse webResponce = e.Response as System.Net.HttpWebResponse;

				// Any status code not found in the conversion table keeps 999, giving "DRC999".
				int conversionCode = 999;
				for(int i = 0; i < httpStatusCodeInternalConversion.Length; i ++ ) {
					if ( httpStatusCodeInternalConversion[i] == webResponce.StatusCode ) {
						conversionCode = i;
					}
				}
				// HTTP error responses count as connection errors, and the code string carries the
				// table index rather than the HTTP number; 404 becomes "DRC026".
				dlResult = DOWNLOAD_RESULT.DR_ERROR_CONNECT;	dlErrorCodeStr = GetDlErrorCodeString(ERROR_CATEGORY.DR_RESPONCE_STATUS_CODE, conversionCode);
				Log( logHeader + "Status Code : " + webResponce.StatusCode + "(" + (int) webResponce.StatusCode + ") " + "conversionCode(" + conversionCode + ")"); 
				Log( logHeader + "Status Description : " + webResponce.StatusDescription);
				break;
			default:
				// Every other WebExceptionStatus is also a connection error, coded by its raw enum
				// number.
				dlResult = DOWNLOAD_RESULT.DR_ERROR_CONNECT;	dlErrorCodeStr = GetDlErrorCodeString(ERROR_CATEGORY.DR_WEB_EXCEPTION_STATUS, (int) e.Status);
				break;
			}
		}
	}


	// -----------------------------------------------
	//	Get URL
	//

	// URLのスキーム部を省略する
	//
	internal static readonly string DEFAULT_URL_SCHEME = "https:";
	internal static readonly string API_VERSION_URL    = "api";

	private static readonly string[] ABSOLUTE_URL_PREFIX = new string[]{
		"http:",
		"https:",
	};	
	internal static bool IsAbsoluteUrl(string add) {
		if ( string.IsNullOrEmpty(add) ) {
			return false; // 一応 URL とは判定しない
		}
		foreach(string prefix in ABSOLUTE_URL_PREFIX) {
			if ( add.IndexOf(prefix) == 0 ) {
				return true;
			}
		}
		return false; // 絶対 URL ではないと判定
	}

	/// <summary>
	/// Rows are unspecified, test and release; MakeHomePageUrl reads only row 2, column 1.
	/// </summary>
	private static readonly string[,] HOMEPAGE_URL = new string[3, 3] {
		{ null, 	null,									null	},	// 指定なし
		{ null, 	"http://{0}-webview.{1}/webview/{2}",	"未定"	},	// テスト
		{ null, 	"http://{0}-webview.{1}/webview/{2}",	"未定"	}, // リリース
	};
	

	internal static string MakeHomePageUrl(string add) {
		if ( IsAbsoluteUrl(add) ) {
			return add; // すでに絶対パスが指定されたので何もしない
		}
		try{
			string HOME_URL  = HOMEPAGE_URL[2, 1];
			string hostName  = Message.GetServerName();
			int idx = hostName.IndexOf('.');
			if ( idx < 0 ) {
				throw new Exception("MakeHomePageUrl wrong host=[" + hostName + "]");
			}
			string host = hostName.Substring(0, idx);
			string file = hostName.Substring(idx+1);
		
			// A null path becomes empty, so MakeHomePageUrl(null) yields the bare webview root.
			add = add ?? string.Empty;
			string url  = string.Format(HOME_URL, host, file, add);

			return url;
		} catch(Exception e) {
			// Any failure, including a name without a dot, is rethrown as one Exception whose
			// message embeds the original.
			throw new Exception("MakeHomePageUrl fail e=" + e);
		}
	}


	// -----------------------------------------------
	//	Select Server
	//

	internal static readonly Server			DEFAULT_SERVER			= Server.Release;
	/// <summary>
	/// Stays Non until ChangeServer is called; it is only consulted in debug builds.
	/// </summary>
	private static Server SelectedServer = Server.Non;
	internal static void ChangeServer(Server server) {
		SelectedServer = server;
	}
	/// <summary>
	/// Debug builds return whatever ChangeServer last set, and every other build always returns
	/// DEFAULT_SERVER.
	/// </summary>
	internal static Server CurrentServer() {
		if ( UnityEngine.Debug.isDebugBuild ) {
			return SelectedServer;
		}
		return DEFAULT_SERVER;
	}

	
	
	// ------------------------------------------------
	// Config (Server)
	//
	internal static readonly ClientType CLIENT_TYPE   = ClientType.Android;
	
	internal static readonly string		CLIENT_VERSION		= "1.0.0";
	internal static readonly int		CLIENT_VERSION_CODE = 1;
	
	
	// --------------------------------
	// Config (Time)
	//
	// サーバ時刻とクライアント時刻が離れていたら切断する。
	//	Server.Release の場合、誤りとして１日ずれることがあったため、それを検出する
	//
	internal static readonly TimeSpan LIMIT_SERVER_TIME_GAP_MAX = new TimeSpan(0, 1, 0); // 一分
	internal static readonly TimeSpan LIMIT_SERVER_TIME_GAP_MIN = new TimeSpan(0, 0, -10); // 10秒手前
	
	// フレーム間差は開始時刻からの差であり、フレーム開始時刻が厳密ではない
	// 開始時刻が数秒跳ぶ可能性がある（ＯＳ休止から復帰時）
	// 前後のフレームとの時間が極端に大きく離れたら参考データとしない
	internal static readonly TimeSpan LIMIT_PREV_FRAME_TIME_GAP = new TimeSpan(0, 0, 10); // 10秒
	
	
	// ------------------------------------------------
	// Log Controll
	private static readonly string LOG_DECORATION_TOP = "<color=teal>";
	private static readonly string LOG_DECORATION_END = "</color>";
	/// <summary>
	/// The surrounding tags are Unity console rich text, so network messages show in teal. The
	/// message is concatenated, so a null message prints only the tags.
	/// </summary>
	internal static void Log(object message) {
		UnityEngine.Debug.Log( LOG_DECORATION_TOP + message + LOG_DECORATION_END );
	}
	internal static void LogWarning(object message) {
		UnityEngine.Debug.LogWarning( LOG_DECORATION_TOP + message + LOG_DECORATION_END );
	}
	internal static void LogError(object message) {
		UnityEngine.Debug.LogError( LOG_DECORATION_TOP + message + LOG_DECORATION_END );
	}
}
