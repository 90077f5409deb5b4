/*
 * Runs a dialog that lists every MELMEZO reward rank. InitDialog marks the user's current status,
 * reads all reward rows from the master database into RewardDataList, then instantiates one list
 * item per row under ScrollContent and initializes it with that row. OnCloseDialog plays the
 * dialog's close animation and then destroys this object. Update maps the back key to a tap on the
 * close button.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Level5ID報酬ダイアログ確認
/// </summary>
public class Level5IDRewardCheckController : MonoBehaviour {
  private string PrefabPath = "Prefabs/CommonUI/Level5IdRewardListItem";
  /// <summary>
  /// Every instantiated row, kept in creation order.
  /// </summary>
  private List<GameObject> SnapItems = new List<GameObject>();
  private List<Level5IDRewardData> RewardDataList = new List<Level5IDRewardData>();
  private readonly string MasterDataFileName = "melmezo_rewards";
  [SerializeField]
  public DialogBase Dialog;
  [SerializeField]
  private GameObject[] MelmeZoStatusList;
  [SerializeField]
  private GameObject ScrollContent;
  [SerializeField]
  private Button CloseButton;

  /// <summary>
  /// RewardDataList and SnapItems are never cleared here, so each call adds another full set of
  /// rows.
  /// </summary>
  public void InitDialog() {
    this.SetMelmeZoStatus();

    this.LoadList();
    foreach (Level5IDRewardData rewardData in RewardDataList) {
      GameObject scrollObject = this.CreateItem(this.ScrollContent);
      Level5IDRewardListItemController scrollItem
       = scrollObject.GetComponent<Level5IDRewardListItemController>();
      scrollItem.Init(rewardData);
    }
  }

  public void OnCloseDialog() {
    StartCoroutine(Dialog.Close(() => {
      Destroy(this.gameObject);
    }));
  }

  /// <summary>
  /// Activates only the entry whose index equals the current status. If the status is outside the
  /// array's range, every entry is hidden.
  /// </summary>
  private void SetMelmeZoStatus() {
    int currentStatus = Singleton<UserDataManager>.Instance.GetCurrentL5RewardStatus();

    for (int i = 0; i < this.MelmeZoStatusList.Length; ++i) {
      this.MelmeZoStatusList[i].SetActive(currentStatus == i);
    }
  }

  private GameObject CreateItem(GameObject parentPage) {
    // One prefab is used for every row, loaded from Resources on each call. Scale is reset to 1
    // and local z to 0 as in the other list builders.
    string path = this.PrefabPath;
    var item = Instantiate(Resources.Load(path)) as GameObject;
    item.transform.SetParent(parentPage.transform);
    item.transform.localScale = Vector3.one;
    Vector3 pos = item.transform.localPosition;
    pos.z = 0;
    item.transform.localPosition = pos;
    this.SnapItems.Add(item);
    return item;
  }

  /// <summary>
  /// リストの読み込み
  /// </summary>
  private void LoadList() {
    // Rows appear in the order the database returns them.
    foreach (MasterData.MELMEZOReward melmezoReward in MELMEZORewardDatabase.GetAllMELMEZORewardListData()) {
      var reward = new Level5IDRewardData();
      reward.Init(
        melmezoReward.Id(),
        melmezoReward.Rank(),
        melmezoReward.Item1Id(),
        melmezoReward.Item1Count(),
        melmezoReward.Youkai1Level(),
        melmezoReward.Item2Id(),
        melmezoReward.Item2Count(),
        melmezoReward.Youkai2Level(),
        melmezoReward.TextImageFileName());
      this.RewardDataList.Add(reward);
    }
  }

  private void Update() {
    // Back acts as a tap on the close button, but only while that button reference is set.
    if (cTouchUtil.IsBackKeyDown() && this.CloseButton != null) {
      cTouchUtil.EmulateTapButton(this.CloseButton);
    }
  }
}
