/*
 * Base for server request messages. Send runs as a coroutine: it builds the URL from the
 * subclass's static URL format, serialises SendData to JSON, and hands both to LocalServerManager
 * or NetworkManager depending on the access point. Either reply callback funnels into Receive,
 * which clears IsWaiting and checks the reply in order: result code, known enum value, server
 * time, then the nested MessageReceiveData type. Send polls IsWaiting once per frame, may loop to
 * retry after a connection error, and calls the finished callback once after the loop ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using UnityEngine;

/// <summary>
/// サーバー通信メッセージの基底
/// </summary>
/// <remarks>
/// 派生クラスは URL（"//{0}/{1}/…"）と入れ子の MessageSendData / MessageReceiveData を持つ。
/// SendData をJsonにして送り、受け取ったJsonを MessageReceiveData にして ReceiveData に入れる。
/// 送り先は NetworkDefinition のアクセスポイント（Local ならゲーム内のローカルサーバー）。
/// </remarks>
[Serializable]
internal abstract class Message
{
	/// <summary>
	/// 通信終了時のコールバック
	/// </summary>
	internal delegate void FinishedCallback(Message message);

	/// <summary>受信データの入れ子クラス名</summary>
	private static readonly string ReceiveDataTypeName = "MessageReceiveData";
	/// <summary>URL定義のフィールド名</summary>
	private static readonly string UrlFieldName = "URL";
	/// <summary>送信データの種類</summary>
	private static readonly string ContentType = "application/json";

	/// <summary>終了コールバック</summary>
	private readonly FinishedCallback OnFinished;

	/// <summary>受信待ち</summary>
	private bool IsWaiting;
	/// <summary>通信自体が失敗したか（接続エラー）</summary>
	private bool IsConnectionError;

	/// <summary>
	/// ResultCode starts at Non so Receive can tell whether OnReceiveServer has already recorded a
	/// parse problem; a null onFinished is allowed and is skipped at the end of Send.
	/// </summary>
	protected Message(FinishedCallback onFinished)
	{
		OnFinished = onFinished;
		ResultCode = MessageResultCode.Non;
	}

	/// <summary>送信データ</summary>
	internal DataBasis SendData { get; set; }

	/// <summary>受信データ（派生クラスの MessageReceiveData）</summary>
	internal DataBasis ReceiveData { get; private set; }

	/// <summary>接続エラー時に再試行を尋ねるか</summary>
	internal bool IsRetryWithConnectionError { get; set; }

	/// <summary>応答をバイナリ（マスターデータ）で受け取るか</summary>
	internal bool IsBinaryReceive { get; set; }

	/// <summary>成功したか</summary>
	internal bool IsSuccess { get; private set; }

	/// <summary>結果コード</summary>
	internal MessageResultCode ResultCode { get; private set; }

	/// <summary>サーバー時刻（UTC）</summary>
	internal DateTime ServerTime { get; private set; }

	/// <summary>
	/// 接続先のサーバー名
	/// </summary>
	internal static string GetServerName()
	{
		return NetworkDefinition.CurrentServer().GetHostName(GameRegion.ja);
	}

	/// <summary>
	/// 送信して結果を待つ（コルーチン）
	/// </summary>
	internal IEnumerator Send()
	{
		// URL and body are built once, before the retry loop, so every attempt sends the same
		// bytes even if SendData changes afterwards.
		string url = MakeUrl();
		byte[] postData = MakePostData();

		while (true)
		{
			// Per-attempt state is cleared so that a retry does not keep the previous attempt's
			// success, error flag or received data.
			IsSuccess = false;
			IsConnectionError = false;
			ReceiveData = null;
			IsWaiting = true;

			// The local path answers through OnReceiveLocal with an already parsed dictionary,
			// while NetworkManager answers through OnReceiveServer with the raw response text.
			if (NetworkDefinition.DEFAULT_ACCESS_POINT == NetworkDefinition.ACCESS_POINT.Local)
			{
				LocalServerManager.StartSend(this, OnReceiveLocal, url, null, postData, ContentType, IsBinaryReceive);
			}
			else
			{
				NetworkManager.StartSend(this, OnReceiveServer, url, null, postData, ContentType, IsBinaryReceive);
			}

			// 応答は早くても次のフレーム（ローカルサーバーでも通信と同じく待つ）
			do
			{
				yield return null;
			}
			while (IsWaiting);

			// The loop ends on any reply that is not a connection error, and also on a connection
			// error when this message does not ask for a retry; only both together reach the
			// dialog.
			if (!IsConnectionError || !IsRetryWithConnectionError)
			{
				break;
			}

			// 接続エラーなら再試行を尋ねる
			bool isRetry = false;
			bool isLoop = true;
			DialogController dialog = null;
			// dialog is declared before the call so the lambdas can close it; they run later,
			// after StartDialog has returned and assigned it. The first callback retries and the
			// second gives up.
			dialog = DialogController.StartDialog("通信できませんでした。\n再試行しますか？", () =>
			{
				isRetry = true;
				isLoop = false;
				dialog.CloseDialog();
			}, () =>
			{
				isLoop = false;
				dialog.CloseDialog();
			});
			// Waits a frame at a time until either dialog callback has run.
			while (isLoop)
			{
				yield return null;
			}
			// Declining ends the loop with IsConnectionError still set and IsSuccess false.
			if (!isRetry)
			{
				break;
			}
		}

		// Reached on every path out of the loop, so the callback has to check IsSuccess and
		// ResultCode itself.
		if (OnFinished != null)
		{
			OnFinished(this);
		}
	}

	/// <summary>
	/// 派生クラスの URL 定義からURLを作る
	/// </summary>
	private string MakeUrl()
	{
		// The format is found by reflection as a static field named URL on the concrete subclass,
		// public or not; without it MakeUrl throws, which stops Send before anything is sent.
		FieldInfo field = GetType().GetField(UrlFieldName, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
		string format = (field != null) ? field.GetValue(null) as string : null;
		if (format == null)
		{
			throw new Exception("Message URL not defined type=" + GetType());
		}
		// Example: a format of "//{0}/{1}/x" with server name h and API version v gives
		// DEFAULT_URL_SCHEME + "//h/v/x".
		return NetworkDefinition.DEFAULT_URL_SCHEME + string.Format(format, GetServerName(), NetworkDefinition.API_VERSION_URL);
	}

	/// <summary>
	/// 送信データをJsonのバイト列にする（送信データが無ければ空のJson）
	/// </summary>
	private byte[] MakePostData()
	{
		// With no SendData the body is an empty dictionary, which MiniJSON serialises as {};
		// otherwise the result of JsonUtility.ObjectToJson is serialised, and the text is sent as
		// UTF-8 bytes.
		object json = (SendData != null) ? JsonUtility.ObjectToJson(SendData, true) : new Dictionary<string, object>();
		return Encoding.UTF8.GetBytes(MiniJSON.Json.Serialize(json));
	}

	/// <summary>
	/// ローカルサーバーからの受信
	/// </summary>
	private bool OnReceiveLocal(object idnt, bool success, IDictionary receiveData)
	{
		// The local server hands over a parsed dictionary, so the NothingHtml and WrongJson checks
		// of the server path do not apply here.
		return Receive(success, receiveData);
	}

	/// <summary>
	/// サーバーからの受信
	/// </summary>
	private bool OnReceiveServer(object idnt, bool success, string html)
	{
		IDictionary receiveData = null;
		if (success)
		{
			// These codes are set before Receive runs and survive there, because Receive fills in
			// NothingResultCode only while ResultCode is still Non.
			if (string.IsNullOrEmpty(html))
			{
				ResultCode = MessageResultCode.NothingHtml;
			}
			else
			{
				// A reply that parses to something other than a JSON object, such as an array,
				// fails the cast and also counts as WrongJson.
				receiveData = MiniJSON.Json.Deserialize(html) as IDictionary;
				if (receiveData == null)
				{
					ResultCode = MessageResultCode.WrongJson;
				}
			}
		}
		return Receive(success, receiveData);
	}

	/// <summary>
	/// 受信結果の処理。戻り値がtrueなら通信側のエラー表示は行わない
	/// </summary>
	private bool Receive(bool success, IDictionary receiveData)
	{
		// Cleared first so the waiting loop in Send resumes on its next frame, whichever path
		// below is taken.
		IsWaiting = false;

		if (!success)
		{
			// A connection error is shown by the sender's own dialog unless this message asks for
			// a retry itself.
			IsConnectionError = true;
			return IsRetryWithConnectionError;
		}
		if (receiveData == null)
		{
			// This keeps NothingHtml or WrongJson if OnReceiveServer has already set one.
			if (ResultCode == MessageResultCode.Non)
			{
				ResultCode = MessageResultCode.NothingResultCode;
			}
			return false;
		}

		// 結果コード
		object resultCode = receiveData.Contains("result_code") ? receiveData["result_code"] : null;
		if (resultCode == null)
		{
			ResultCode = MessageResultCode.NothingResultCode;
			return false;
		}
		// MiniJSON hands numbers over as long or double, hence Convert.ToInt32 rather than a cast.
		ResultCode = (MessageResultCode)Convert.ToInt32(resultCode);
		// A number outside the enum, say a code the client does not know, is reported as
		// UndefinedResultCode instead of being kept as an unnamed value.
		if (!Enum.IsDefined(typeof(MessageResultCode), ResultCode))
		{
			ResultCode = MessageResultCode.UndefinedResultCode;
			return false;
		}

		// サーバー時刻
		object time = receiveData.Contains("time") ? receiveData["time"] : null;
		if (time == null)
		{
			ResultCode = MessageResultCode.NothingServerTime;
			return false;
		}
		// ServerTime is set for every known result code, failures included, as long as time is
		// present.
		ServerTime = Utility.UnixTimeToDateTime(Convert.ToInt64(time));

		// Only Success goes on to parse the body; other known codes return false with ResultCode
		// set and ReceiveData left null.
		if (ResultCode != MessageResultCode.Success)
		{
			return false;
		}

		// 受信データ
		Type receiveType = GetType().GetNestedType(ReceiveDataTypeName, BindingFlags.Public | BindingFlags.NonPublic);
		if (receiveType != null)
		{
			object receive;
			// A failed conversion turns a Success reply into FailureApiResponse, and IsSuccess
			// stays false.
			if (!JsonUtility.JsonToObject(receiveType, out receive, true, receiveData))
			{
				ResultCode = MessageResultCode.FailureApiResponse;
				return false;
			}
			ReceiveData = receive as DataBasis;
		}

		IsSuccess = true;
		return true;
	}
}
