/*
 * Runs the tutorial window where the player picks one of three youkai. OnSelectYoukai moves the
 * selection marker, and the decision button opens a confirmation dialog. On confirmation, the
 * controller stores a five-unit tutorial team containing the chosen youkai, stores the matching
 * unique youkai, creates its starting missions and saves. It then calls the callback given to
 * StartDialogScenario. IsDecisionButtonDown blocks selection changes while the confirmation dialog
 * is open.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScenarioSelectYoukaiWindowController : MonoBehaviour
{
	/// <summary>
	/// ミッションの条件（Mission.Condition。値は MissionData.MissionCondition のもの）
	/// </summary>
	private enum eMissionCondition
	{
		/// <summary>
		/// The value mirrors the MissionData condition, so it can be compared with
		/// mission.Condition().
		/// </summary>
		UNIQUE_YOUKAI = (int)MissionData.MissionCondition.AppointYoukaiMedalCollection,	// 選んだ妖怪のミッション（勲章コレクション）
	}

	// Window Scenario
	[SerializeField]
	private DialogScenarioSystemWindowView ScenarioSystemWindowView;

	// DialogBase
	[SerializeField]
	private DialogBase CurrentDialogBase;

	[SerializeField]
	private GameObject[] SelectUIList;

	// 妖怪を決定ボタンを押した後の処理
	private Action DecisionYoukaiCallBack;

	[SerializeField]
	private Button DecisionButton;

	[SerializeField]
	private Image DecisionButtonTextImage;

	// 決定ボタンを押しているか
	private bool IsDecisionButtonDown;

	// 選択している妖怪
	private int SelectYoukaiIndex = 1;

	// 選択した妖怪のID
	private readonly int[] SelectYoukaiIDs =
	{
		GameConstantDatabase.Get("TUTORIAL_SELECT_YOUKAI_ID_1").ToInt(),
		GameConstantDatabase.Get("TUTORIAL_SELECT_YOUKAI_ID_2").ToInt(),
		GameConstantDatabase.Get("TUTORIAL_SELECT_YOUKAI_ID_3").ToInt(),
	};

	private readonly string[] YoukaiNames = { "コマさん", "ジバニャン", "USAピョン" };

	// シナリオダイアログを開始する
	internal void StartDialogScenario(Action callbackClick)
	{
		StartCoroutine(CurrentDialogBase.Open());
		ScenarioSystemWindowView.gameObject.SetActive(true);
		// The click callback is not handed to the view; it is kept and only invoked after the
		// youkai is confirmed.
		ScenarioSystemWindowView.Init(string.Empty, true, null, null);
		DecisionYoukaiCallBack = callbackClick;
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
			if (callbackOnFinished != null)
			{
				callbackOnFinished();
			}
		}));
	}

	// 妖怪の選択情報を切り替える
	public void OnSelectYoukai(int index)
	{
		// 決定ボタン押下時は妖怪の選択情報を切り替えられない
		if (IsDecisionButtonDown)
		{
			return;
		}

		// The old marker is hidden before the index changes and the new one shown after, so only
		// one marker is visible.
		ReleaseOkButton();
		SetIsActiveSelectUI(false);
		SelectYoukaiIndex = index;
		SetIsActiveSelectUI(true);
	}

	// 妖怪決定ボタンを押した時に確認ダイアログを表示する
	public void OnConfirmationSelectYoukai()
	{
		// Set before the dialog opens, and cleared by both the confirm and the cancel handler.
		IsDecisionButtonDown = true;
		DialogController dialog = null;
		// The lambdas capture dialog, which is assigned by the time either button can be pressed.
		dialog = DialogController.StartDialog(
			"妖怪確認",
			YoukaiNames[SelectYoukaiIndex] + "をメンバーに入れますか？",
			() =>
			{
				// User data is saved here before the selection callback runs.
				SetUserTutorialGetYoukai();

				// 妖怪の選択し終わった時のイベント
				DecisionYoukaiCallBack();

				dialog.CloseDialog();
				IsDecisionButtonDown = false;
			},
			() =>
			{
				dialog.CloseDialog();
				IsDecisionButtonDown = false;
			});
	}

	// 選択した妖怪のIDを返す
	internal int GetSelectYoukaiID()
	{
		return SelectYoukaiIDs[SelectYoukaiIndex];
	}

	// UIの表示状態を設定する
	private void SetIsActiveSelectUI(bool isActive)
	{
		// Null slots in SelectUIList are skipped.
		if (SelectUIList[SelectYoukaiIndex] != null)
		{
			SelectUIList[SelectYoukaiIndex].SetActive(isActive);
		}
	}

	// TUTORIAL_GET_YOUKAI_ID_UNIT_INDEX_RIGHTを設定する
	private void SetUserTutorialGetYoukai()
	{
		// The team order is left, left-center, chosen youkai, right-center, right.
		var youkaiUnits = new List<int>();
		youkaiUnits.Add(GameConstantDatabase.Get("TUTORIAL_GET_YOUKAI_ID_UNIT_INDEX_LEFT").ToInt());
		youkaiUnits.Add(GameConstantDatabase.Get("TUTORIAL_GET_YOUKAI_ID_UNIT_INDEX_LEFT_CENTER").ToInt());
		youkaiUnits.Add(SelectYoukaiIDs[SelectYoukaiIndex]);
		youkaiUnits.Add(GameConstantDatabase.Get("TUTORIAL_GET_YOUKAI_ID_UNIT_INDEX_RIGHT_CENTER").ToInt());
		youkaiUnits.Add(GameConstantDatabase.Get("TUTORIAL_GET_YOUKAI_ID_UNIT_INDEX_RIGHT").ToInt());

		UserDataManager.Instance.SetTutorialGetYoukais(youkaiUnits.ToArray());

		UserData.UniqueYoukai uniqueYoukai = GetUniqueYoukai();
		UserDataManager.Instance.SetUniqueYoukai(uniqueYoukai);
		CreateMissions(uniqueYoukai);

		// 一気にセーブしておきます。
		UserDataManager.Instance.Save();
	}

	private void CreateMissions(UserData.UniqueYoukai uniqueYoukai)
	{
		var missions = MissionDatabase.GetAllMissionData();
		for (int i = 0; i < missions.Count; i++)
		{
			var mission = missions[i];
			// Only missions with the unique-youkai condition, no prerequisite mission (0) and a
			// unique value equal to the chosen youkai are added.
			if (mission.Condition() ==  (int)eMissionCondition.UNIQUE_YOUKAI &&
				missions[i].RequireMissionId() == 0 &&
				mission.ConditionUnique() == (int)uniqueYoukai)
			{
				var newData = new UserMission();
				newData.mission_id = missions[i].Id();
				// Every new mission starts in progress with all counters at zero.
				newData.state = (int)MissionState.Progress;
				newData.achieved_times = 0;
				newData.conditional_max = 0;
				newData.conditional_count = 0;
				UserDataManager.Instance.UpdateUserMission(newData);
			}
		}
	}

	private UserData.UniqueYoukai GetUniqueYoukai()
	{
		// Index 1 maps to Jibanyan, 0 to Komasan and 2 to Usapyon; any other index gives Nono.
		if (SelectYoukaiIndex == 1)
		{
			return UserData.UniqueYoukai.Jibanyan;
		}
		else if (SelectYoukaiIndex == 0)
		{
			return UserData.UniqueYoukai.Komasan;
		}
		else if (SelectYoukaiIndex == 2)
		{
			return UserData.UniqueYoukai.Usapyon;
		}

		return UserData.UniqueYoukai.Nono;
	}

	// 強制的にOKボタンを押せるようにする
	private void ReleaseOkButton()
	{
		// Turns the button's click motion and sound back on and restores the label to white.
		DecisionButton.interactable = true;
		DecisionButton.GetComponent<UIButtonClickMotion>().enabled = true;
		DecisionButton.GetComponent<UIButtonClickSound>().enabled = true;
		DecisionButtonTextImage.color = Color.white;
	}
}
