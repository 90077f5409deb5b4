/*
 * Shows an item-acquisition scenario dialog with a message and an optional sprite, and can show,
 * hide or close it. RunScenarioFinishReading is a coroutine that reports to the server that a
 * scenario has been read. On success it copies the returned user, item, youkai, medal, music and
 * delivery-item data into UserDataManager; on failure it reports a fatal error. Either way it then
 * invokes the finish callback.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ScenarioGetItemWindowController : MonoBehaviour
{
	// Window Scenario
	[SerializeField]
	private DialogScenarioSystemWindowView ScenarioSystemWindowView;

	// Item Image
	[SerializeField]
	private Image ItemImage;

	// HONEBAKO DialogBase
	[SerializeField]
	private DialogBase CurrentDialogBase;

	// シナリオダイアログを開始する
	internal void StartDialogScenario(string message, Sprite image, Action callbackClick)
	{
		// A null sprite leaves whatever image was shown before.
		if (image != null)
		{
			ItemImage.sprite = image;
		}

		StartCoroutine(CurrentDialogBase.Open());
		ScenarioSystemWindowView.gameObject.SetActive(true);
		ScenarioSystemWindowView.Init(message, true, callbackClick, null, true);
	}

	// システムウィンドウの表示の可否をセットする
	internal void SetActiveSystemWindow(bool isActive)
	{
		CurrentDialogBase.gameObject.SetActive(isActive);
	}

	// シナリオを読んだAPIを呼ぶ
	internal IEnumerator RunScenarioFinishReading(int scenarioId, Action callbackOnFinished)
	{
		var messageData = new MessageScenarioFinishReading.MessageSendData
		{
			scenario_id = scenarioId,
		};
		var sendMessage = new MessageScenarioFinishReading(messageData);
		// Connection errors are retried by the message itself before success is judged below.
		sendMessage.IsRetryWithConnectionError = true;
		yield return StartCoroutine(sendMessage.Send());

		// On failure a fatal error is reported, but execution still reaches the callback at the
		// end.
		if (!sendMessage.IsSuccess)
		{
			// 通信エラー
			FatalError.ReportBreak(GameErrorCode.ScenarioFinishReadingApiFailed, "シナリオAPI連携失敗");
		}
		else
		{
			var receiveData = sendMessage.ReceiveData as MessageScenarioFinishReading.MessageReceiveData;
			// The server time from the response is stored with the user data.
			UserDataManager.Instance.SetUserData(receiveData.user, sendMessage.ServerTime);
			UserDataManager.Instance.UpdateUserItems(receiveData.user_items);
			UserDataManager.Instance.UpdateUserYoukais(receiveData.user_youkais);
			UserDataManager.Instance.UpdateUserMedals(receiveData.user_medals);
			// The same medal list updates both the medal data and the album sections.
			UserDataManager.Instance.UpdateUserMedalAlbumSection(receiveData.user_medals);
			UserDataManager.Instance.SetUserMusics(receiveData.user_musics);
			UserDataManager.Instance.SetUserDeliveryItems(receiveData.user_delivery_items);

			Debug.Log("シナリオ取得API連携成功！");
		}

		// Runs after both outcomes and has no null check, so callers must pass a callback.
		callbackOnFinished();
	}

	internal void CloseWindow(Action callbackOnFinished)
	{
		StartCoroutine(CurrentDialogBase.Close(() =>
		{
			if (callbackOnFinished != null)
			{
				callbackOnFinished();
			}
		}));
	}
}
