/// <summary>
/// 通信結果コードのメッセージ作成
/// </summary>
internal static class MessageResultCodeUtility
{
	/// <summary>
	/// その他エラー時にプレイヤーへ見せる文言を作る
	/// </summary>
	/// <param name="code">結果コード</param>
	/// <param name="detail">詳細（デバッグ表示用、null可）</param>
	/// <param name="idnt">リクエスト識別子（デバッグ表示用、null可）</param>
	internal static string MakeEtcErrorMessage(MessageResultCode code, object detail, object idnt)
	{
		string message = "通信エラーが発生しました。\nもう一度おこなってください。";
		message += "\n[エラーコード：" + (int)code + "]";
		// As with the connection error text, only debug builds add the request and detail.
		if (UnityEngine.Debug.isDebugBuild)
		{
			message += "\n";
			message += "\nrequest=" + idnt;
			if (detail != null)
			{
				message += "\ndetail=" + detail;
			}
		}
		return message;
	}
}
