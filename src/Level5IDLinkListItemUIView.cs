/*
 * Draws one list item's save slots from its Level5IDLinkListItemUIController. For each slot,
 * UpdateContent either shows the "on" panel with the name, the date and time, and the leader card,
 * or shows only the "off" panel.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// セーブデータ連携リストアイテム View
/// </summary>
public class Level5IDLinkListItemUIView : MonoBehaviour {
  private Level5IDLinkListItemUIController UIController;

  // 表示項目
  [SerializeField]
  private List<GameObject> SaveDataOnList = null;
  /// <summary>
  /// These serialized lists are read by slot index alongside SaveDataOnList, so each needs at least
  /// as many entries as that list.
  /// </summary>
  [SerializeField]
  private List<GameObject> SaveDataOffList = null;
  [SerializeField]
  private List<Text> NameList = null;
  [SerializeField]
  private List<Text> TimeTextList = null;
  [SerializeField]
  private ArtistYoukaiCardController[] CardControllers = null;

  /// <summary>
  /// 初期化
  /// </summary>
  /// <param name="controller"></param>
  public void Init(Level5IDLinkListItemUIController controller) {
    // The controller must be stored before UpdateContent runs, because every value is read through
    // it.
    this.UIController = controller;

    this.UpdateContent();
  }

  public void UpdateContent() {
    // SaveDataOnList sets the slot count. Slots past the data's three report IsUse false and show
    // their off panel.
    for (int i = 0; i < this.SaveDataOnList.Count; ++i) {
      if (this.UIController.IsUse(i)) {
        this.SetActiveSaveDataPanel(i, true);
        NameList[i].text = this.UIController.Name(i);
        // Joins the day and time with one space, giving "yyyy/MM/dd HH:mm".
        TimeTextList[i].text = this.UIController.DayText(i) + " " + this.UIController.TimeText(i);
        CardControllers[i].Init(0, true, false, false, false, false, this.UIController.LeaderYoukai(i), false);
      } else {
        this.SetActiveSaveDataPanel(i, false);
      }
    }
  }

  /// <summary>
  /// Toggles the pair in opposite directions, so one of the two panels is visible at a time.
  /// </summary>
  private void SetActiveSaveDataPanel(int index, bool isActive) {
    this.SaveDataOnList[index].SetActive(isActive);
    this.SaveDataOffList[index].SetActive(!isActive);
  }
}
