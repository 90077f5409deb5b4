/*
 * Controls the Level5ID link button. SetButtonState shows the button, the status child matching
 * the user's current reward status and optionally its background, then passes the object to
 * GameManager.HideLevel5IDObj. OnLevel5IDLink loads the reward check dialog prefab from Resources,
 * instantiates it, starts its open coroutine and initializes it.
 */
using UnityEngine;

public class Level5IDButton : MonoBehaviour
{
	[SerializeField] GameObject MelmeZoButton;
	[SerializeField] GameObject[] MelmeZoStatuses;
	[SerializeField] GameObject ButtonBgObj;

	public Level5IDRewardCheckController Level5IDRewardCheckController;
	
	string L5DialogPrefabPath = "Prefabs/CommonUI/Level5IDRewardController";

	/// <summary>
	/// Level5id連携のボタンの表示パターンをセットする
	/// </summary>
	public void SetButtonState (bool isShowBg)
	{
		// The status index picks the only MelmeZoStatuses child that is shown; an index outside the
		// array shows none of them.
		int rewardStatusIndex = Singleton<UserDataManager>.Instance.GetCurrentL5RewardStatus();

		gameObject.SetActive(true);
		MelmeZoButton.SetActive(true);

		for (int i = 0; i<MelmeZoStatuses.Length; i++)
		{
			MelmeZoStatuses[i].SetActive(i == rewardStatusIndex);
		}

		ButtonBgObj.SetActive(isShowBg);

		// level5idが非表示の場合のフラグセット
		Singleton<GameManager>.Instance.HideLevel5IDObj(gameObject, true);
	}

	/// <summary>
	/// 報酬付き、または未連携のlevel5idボタン選択時のダイアログを表示
	/// </summary>
	public void OnLevel5IDLink()
	{
		Level5IDRewardCheckController aaa = null;
		aaa = OpenDialog();
	}

	/// <summary>
	/// Each call creates a new dialog and overwrites the Level5IDRewardCheckController field with
	/// it; the open coroutine runs on the dialog's own component, so it stops if that object is
	/// destroyed.
	/// </summary>
	public Level5IDRewardCheckController OpenDialog()
	{
		string prefab = L5DialogPrefabPath;
		GameObject wrapPrefab = (GameObject)Resources.Load(prefab);
		GameObject prefabObj = Instantiate(wrapPrefab) as GameObject;
		this.Level5IDRewardCheckController = prefabObj.GetComponent<Level5IDRewardCheckController>();
		this.Level5IDRewardCheckController.StartCoroutine(this.Level5IDRewardCheckController.Dialog.Open()); 
		this.Level5IDRewardCheckController.InitDialog();
		return Level5IDRewardCheckController;
	}
}
