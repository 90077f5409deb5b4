/*
 * Drives a scenario dialog: it opens the dialog with an empty message and hands the click callback
 * to the window view, shows or hides the dialog, closes it with an optional completion callback,
 * and exposes three unit IDs read from the game constant table.
 */
using System;
using UnityEngine;

public class ScenarioGetArtistWindowController : MonoBehaviour
{
	// Window Scenario
	[SerializeField]
	private DialogScenarioSystemWindowView ScenarioSystemWindowView;

	// DialogBase
	[SerializeField]
	private DialogBase CurrentDialogBase;

	/// <summary>
	/// Read when the component is constructed, in the order right, left, left-center.
	/// </summary>
	private readonly int[] YoukaiIDs =
	{
		GameConstantDatabase.Get("TUTORIAL_GET_YOUKAI_ID_UNIT_INDEX_RIGHT").ToInt(),
		GameConstantDatabase.Get("TUTORIAL_GET_YOUKAI_ID_UNIT_INDEX_LEFT").ToInt(),
		GameConstantDatabase.Get("TUTORIAL_GET_YOUKAI_ID_UNIT_INDEX_LEFT_CENTER").ToInt(),
	};

	// シナリオダイアログを開始する
	internal void StartDialogScenario(Action callbackClick)
	{
		StartCoroutine(CurrentDialogBase.Open());
		ScenarioSystemWindowView.gameObject.SetActive(true);
		ScenarioSystemWindowView.Init(string.Empty, true, callbackClick, null);
	}

	// システムウィンドウの表示の可否をセットする
	internal void SetActiveSystemWindow(bool isActive)
	{
		CurrentDialogBase.gameObject.SetActive(isActive);
	}

	internal void CloseWindow(Action callbackOnFinished)
	{
		StartCoroutine(CurrentDialogBase.Close(() =>
		{
			// A null callback is allowed; the close animation still runs.
			if (callbackOnFinished != null)
			{
				callbackOnFinished();
			}
		}));
	}

	internal int[] GetYoukaiIDs()
	{
		// Returns the array itself rather than a copy, so changes made by callers affect this
		// instance.
		return YoukaiIDs;
	}
}
