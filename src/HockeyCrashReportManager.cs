/*
 * Sends error logs through the HockeyAppAndroid component, either automatically from Start or
 * manually from SendErrorLog, with the loading indicator shown meanwhile. Both paths pass
 * OpenSendDialog as the callback, which ends the loading and, if logs came back, lists them in a
 * dialog. IsAutoSend decides whether the text mentions the previous run.
 */
using System.Collections.Generic;
using System.Text;

/// <summary>
/// HockeyApp CrashReport送信管理クラス
/// </summary>
public class HockeyCrashReportManager : Singleton<HockeyCrashReportManager>
{
	private HockeyAppAndroid Android;
	private HockeyAppIOS IOS;
	private bool IsAutoSend = true;

	/// <summary>
	/// 自動送信を開始する
	/// </summary>
	public void Start()
	{
		IsAutoSend = true;
		Android = GetComponent<HockeyAppAndroid>();
		Android.enabled = true;
		Singleton<Loading>.Instance.Begin();
		Android.Init( OpenSendDialog, true );
	}

	/// <summary>
	/// アプリから手動でエラーログを送信する
	/// </summary>
	public void SendErrorLog()
	{
		if ( gameObject.activeSelf == false )
		{
			return;
		}

		IsAutoSend = false;
		Android = GetComponent<HockeyAppAndroid>();
		Singleton<Loading>.Instance.Begin();
		Android.Init(OpenSendDialog, false);
	}

	/// <summary>
	/// 送信完了後のダイアログ表示
	/// </summary>
	public void OpenSendDialog( List<string> logs )
	{
		Singleton<Loading>.Instance.End();

		// Loading has already ended, so a null result closes the indicator without showing any
		// dialog.
		if(logs == null)
		{
			return;
		}

		Encoding enc = Encoding.GetEncoding("UTF-8");

		string text = string.Empty;
		string SEND_PREFIX1 = string.Empty;
		if (IsAutoSend)
		{
			SEND_PREFIX1 = "前回のゲーム起動中に";
		}

		text = SEND_PREFIX1 + logs.Count + "件のエラーログが発生したため、HockeyAppにエラーログを送信しました。\n" +
			"発生したエラーログの詳細はHockeyAppの「Crashes」から確認することができます。\n" +
			"発生したエラーログは以下の通りです。\n" +
			"--------------------------------------------------------\n";

		// 送られたエラーログを表示する
		foreach(string log in logs)
		{
			text += log;
		}

		DialogController dialog = null;
		// dialog is declared before the call so the close callback can reach the instance that
		// StartDialog returns.
		dialog = DialogController.StartDialog(text, () =>
		{
			dialog.CloseDialog();
		});
	}
}
