/*
 * Opens a scenario system window with a message and optional yes and no callbacks, closes it with
 * an optional completion callback, and can show or hide the dialog object.
 */
using System;
using UnityEngine;

public class ScenarioSystemWindowController : MonoBehaviour
{
	// Window Scenario
	[SerializeField]
	private DialogScenarioSystemWindowView ScenarioSystemWindowView;

	// HONEBAKO DialogBase
	[SerializeField]
	private DialogBase DialogBase;

	// DialogBase開始
	internal void StartDialogScenario(string message, bool isNotice, Action callbackOnClickYes, Action callbackOnClickNo)
	{
		// The view is filled in before the open animation starts, so the message is set when the
		// dialog appears.
		InitTypeScenarioSystemWindow(message, isNotice, callbackOnClickYes, callbackOnClickNo);
		StartCoroutine(DialogBase.Open());
	}

	private void InitTypeScenarioSystemWindow(string message, bool isNotice, Action callbackOnClickYes, Action callbackOnClickNo)
	{
		ScenarioSystemWindowView.gameObject.SetActive(true);
		ScenarioSystemWindowView.Init(message, isNotice, callbackOnClickYes, callbackOnClickNo);
	}

	// DialogBase閉じる
	internal void CloseDialog(Action callbackOnFinished = null)
	{
		StartCoroutine(DialogBase.Close(() =>
		{
			// A null callback is allowed; the close still completes.
			if (callbackOnFinished != null)
			{
				callbackOnFinished();
			}
		}));
	}

	// システムウィンドウの表示の可否をセットする
	internal void SetActiveSystemWindow(bool isActive)
	{
		// Toggles the whole dialog object, not just the view.
		DialogBase.gameObject.SetActive(isActive);
	}
}
