/*
 * Runs cloud save traffic through MelmeZo calls as coroutines. Upload and download each start a
 * request, yield until MelmeZo reports it finished, then branch on the last status code. Status 0
 * is success and reaches the callback. Status 3002 triggers a login, then reruns the same
 * coroutine from the start. A failed result or any other code shows a connection-error dialog
 * whose button sends the player to the Title scene. The class also reads account users out of
 * saved JSON.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class GameDataManager : Singleton<GameDataManager>
{
	public delegate void LoadCallBackEvent(int error);

	public delegate void SaveCallBackEvent(string json, bool isSuccess);

	public enum SaveType
	{
		Number1,
		Number2,
		Number3,
		Max
	}

	/// <summary>
	/// セーブデータの置き場所（端末／クラウド）
	/// </summary>
	public enum SAVE_TYPE
	{
		LOCAL,
		CLOUD,
	}

	public List<AccountUser> GetAccountUserListFromJson(string json)
	{
		string saveKey = UserSaveData.GetSaveKey(UserSaveData.SaveNumber.AccountData);
		// Appending the enum value adds its name, so the key ends in "Number1".
		saveKey += SaveType.Number1;
		AccountData classFromJson = SaveData.GetClassFromJson<AccountData>(json, saveKey);
		if (classFromJson != null)
		{
			return classFromJson.account_users;
		}
		// Returns null when the JSON does not yield an AccountData.
		return null;
	}

	public IEnumerator UploadMELMEZOCloud(string udkey, string cloudUploadData, LoadCallBackEvent callBack)
	{
		MelmeZoResult result = MelmeZo.UploadCloudSaveUdkey(udkey, cloudUploadData);
		while (!MelmeZo.IsEndRequest())
		{
			// A non-zero status while the request is pending cancels it; the loop keeps yielding
			// until MelmeZo reports it ended.
			if (MelmeZo.GetLastStatusCode() != 0)
			{
				MelmeZo.Cancel();
			}
			yield return null;
		}
		if (result.IsFailure)
		{
			yield return StartCoroutine(MELMEZOErrorDialogGoTitle(MelmeZo.GetLastStatusCode()));
			yield break;
		}
		int error = 0;
		if (MelmeZo.GetLastStatusCode() == 0)
		{
			Debug.Log("クラウドデータアップロード完了 : 更新日時 = " + MelmeZo.GetCloudSaveLastModified());
		}
		else
		{
			if (MelmeZo.GetLastStatusCode() == 3002)
			{
				MelmeZoResult res = MelmeZo.Login();
				if (res.IsFailure)
				{
					yield return StartCoroutine(MELMEZOErrorDialogGoTitle(MelmeZo.GetLastStatusCode()));
					yield break;
				}
				while (!MelmeZo.IsEndRequest())
				{
					yield return null;
				}
				// Nested restart: this coroutine waits for the fresh upload, which owns the
				// callback from here on.
				yield return StartCoroutine(UploadMELMEZOCloud(udkey, cloudUploadData, callBack));
				yield break;
			}
			yield return StartCoroutine(MELMEZOErrorDialogGoTitle(MelmeZo.GetLastStatusCode()));
			error = MelmeZo.GetLastStatusCode();
			// On this path the callback is never invoked.
			yield break;
		}
		if (callBack != null)
		{
			callBack(error);
		}
	}

	public IEnumerator DownloadMELMEZOCloud(string udkey, SaveCallBackEvent callBack)
	{
		bool isSuccess = false;
		MelmeZoResult result = MelmeZo.DownloadCloudSaveUdkey(udkey);
		while (!MelmeZo.IsEndRequest())
		{
			yield return null;
		}
		if (result.IsFailure)
		{
			yield return StartCoroutine(MELMEZOErrorDialogGoTitle(MelmeZo.GetLastStatusCode()));
			isSuccess = false;
			yield break;
		}
		string CloudDownloadData = string.Empty;
		if (MelmeZo.GetLastStatusCode() == 0)
		{
			CloudDownloadData = MelmeZo.GetCloudSaveData();
			Debug.Log("クラウドデータダウンロード完了 : Data = " + CloudDownloadData);
			byte[] bytes = Encoding.UTF8.GetBytes(CloudDownloadData);
			// Turns spaces into '+', so "ab c" becomes "ab+c".
			CloudDownloadData = Encoding.UTF8.GetString(bytes).Replace(' ', '+');
		}
		else
		{
			if (MelmeZo.GetLastStatusCode() == 3002)
			{
				MelmeZoResult res = MelmeZo.Login();
				if (res.IsFailure)
				{
					yield return StartCoroutine(MELMEZOErrorDialogGoTitle(MelmeZo.GetLastStatusCode()));
					yield break;
				}
				while (!MelmeZo.IsEndRequest())
				{
					yield return null;
				}
				yield return StartCoroutine(DownloadMELMEZOCloud(udkey, callBack));
				yield break;
			}
			yield return StartCoroutine(MELMEZOErrorDialogGoTitle(MelmeZo.GetLastStatusCode()));
			isSuccess = false;
			yield break;
		}
		isSuccess = true;
		// Reached only when the status was 0, so the callback only ever receives isSuccess true.
		if (callBack != null)
		{
			callBack(CloudDownloadData, isSuccess);
		}
	}

	public IEnumerator MELMEZOErrodrDialog(int errorCode)
	{
		bool isLoop = true;
		DialogController dialog = null;
		string errorMessage = string.Empty;
		if (errorCode != 0)
		{
			errorMessage = "[エラーコード：" + errorCode + "]\n";
		}
		string Message = errorMessage + "通信エラーが発生しました。\n通信環境をご確認の上、\nもう一度お試しください。";
		dialog = DialogController.StartDialog(Message, delegate
		{
			isLoop = false;
			dialog.CloseDialog();
		}, true);
		// Keeps the caller's yield pending until the dialog button is pressed.
		while (isLoop)
		{
			yield return null;
		}
	}

  public IEnumerator MELMEZOErrorDialogGoTitle(int errorCode)
  {
    DialogController dialog = null;
    bool isLoop = true;
    Singleton<Loading>.Instance.End();

    string str = string.Empty;
    if (errorCode != 0)
      str = "[エラーコード：" + errorCode + "]\n";
    string strMessage = str + "通信エラーが発生しました。\n通信環境をご確認の上、\nもう一度お試しください。";
    dialog = DialogController.StartDialog(strMessage, () =>
    {
      isLoop = false;
      // Starts a faded, async change to Title with no delivery data, then closes the dialog; the
      // loading display was already ended before the dialog opened.
      Singleton<GameSceneManager>.Instance.ChangeScene(GameSceneName.Title, null, true, true, true, false, false);
      dialog.CloseDialog(null);
    }, true, false, null);
    while (isLoop)
      yield return null;
  }
}
