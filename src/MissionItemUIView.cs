/*
 * Draws one mission row from its MissionItemUIController. Init keeps the controller and calls
 * UpdateContent. That method shows the panel matching the mission state and writes the title,
 * reward count and count/num progress. It shows one reward visual chosen by item category and
 * sizes the progress gauge. The achievement icon appears only for the AppointYoukaiLevel and
 * MusicClear condition types.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionItemUIView : MonoBehaviour {

    MissionItemUIController UIController;

    [SerializeField]
    GameObject ProgressPanel;
    [SerializeField]
    GameObject CompletePanel;
    [SerializeField]
    GameObject ReceivedPanel;
    [SerializeField]
    Text Title;
    [SerializeField]
    Text ProgressNum;
    [SerializeField]
    Image ItemIcon;
    [SerializeField]
    Text ItemCount;
    [SerializeField]
    ArtistYoukaiCardController YoukaiCardController;
    [SerializeField]
    YoukaiMedalIconController MedalController;

    [SerializeField]
    RectTransform Gauge;
    /// <summary>
    /// GaugeLengthMin has no initializer and is readonly, so it keeps the default 0. The gauge
    /// therefore spans widths from 0 to 212.
    /// </summary>
    readonly float GaugeLengthMax = 212f;
    readonly float GaugeLengthMin;

    [SerializeField]
    GameObject AchievementIcon;

    readonly string SmallCardPathCommonName = "YAListIcon_";

    public void Init(MissionItemUIController controller) {
        UIController = controller;

        UpdateContent();
    }

    /// <summary>
    /// 状態による表示変更処理
    /// </summary>
    public void UpdateContent() {
        // A state that is none of Progress, Complete or Received leaves the three panels as they
        // were.
        if (UIController.State == (int)MissionState.Progress) {
            SetActivePanel(true, false, false);
        } else if (UIController.State == (int)MissionState.Complete) {
            SetActivePanel(false, true, false);
        } else if (UIController.State == (int)MissionState.Received) {
            SetActivePanel(false, false, true);
        }

        Title.text = UIController.Title;

        ItemCount.text = "×" + UIController.RewardItemNum;

        ProgressNum.text = UIController.ConditionalCount + "/" + UIController.ConditionalNum;

        var item = Database<MasterData.Item>.Get(UIController.RewardItemID);
        var mission = Database<MasterData.Mission>.Get(UIController.ID);
        int missionConditionType = mission.Condition();
        bool isAchievement = missionConditionType == (int)MissionData.MissionCondition.AppointYoukaiLevel ||
                            missionConditionType == (int)MissionData.MissionCondition.MusicClear;
        AchievementIcon.SetActive(isAchievement);

        var category = (ItemCategory)item.Category();
        switch (category) {
            case ItemCategory.Consumable:
                ItemIcon.gameObject.SetActive(true);
                ItemIcon.sprite = Singleton<AtlasDataManager>.Instance.GetSprite(
                    AtlasDataManager.Category.ItemIcon, item.ItemIcon());
                break;
            case ItemCategory.Youkai:
                LoadYoukaiIcon(item);
                break;
            case ItemCategory.YoukaiMedal:
                MedalController.gameObject.SetActive(true);
                // The medal icon loads in a coroutine started on this view.
                StartCoroutine(MedalController.Init(item.Id(), true));
                break;
            case ItemCategory.MusicScore:
                ItemIcon.gameObject.SetActive(true);
                ItemIcon.sprite = Singleton<AtlasDataManager>.Instance.GetSprite(
                    AtlasDataManager.Category.ItemIcon, item.ItemIcon());
                break;
        }
        ItemIcon.gameObject.SetActive(category == ItemCategory.Consumable || category == ItemCategory.MusicScore);
        YoukaiCardController.gameObject.SetActive(category == ItemCategory.Youkai);
        MedalController.gameObject.SetActive(category == ItemCategory.YoukaiMedal);

        // The width is GaugeLengthMin plus the range scaled by count/num. For example, a count of
        // 3 out of 4 gives a rate of 0.75, a length of 212 × 0.75 = 159, and a width of 159. A
        // count of 0 or less leaves the width at GaugeLengthMin.
        float length = 0f;
        if (UIController.ConditionalCount > 0) {
            float rate = (float)UIController.ConditionalCount / (float)UIController.ConditionalNum;
            length = (GaugeLengthMax - GaugeLengthMin) * rate;
        }

        Vector2 dist = Gauge.sizeDelta;
        dist.x = GaugeLengthMin + length;
        Gauge.sizeDelta = dist;
    }

    public void SetActivePanel(bool isProgress, bool isComplete, bool isReceived) {
        ProgressPanel.SetActive(isProgress);
        CompletePanel.SetActive(isComplete);
        ReceivedPanel.SetActive(isReceived);
    }

    /// <summary>
    /// 妖怪アイコンを読み込む
    /// </summary>
    /// <param name="item"></param>
    private void LoadYoukaiIcon(MasterData.Item item) {
        // Shows the card and initializes it with the item's YoukaiId and a second argument of 0.
        YoukaiCardController.gameObject.SetActive(true);
        YoukaiCardController.Init(item.YoukaiId(), 0);
    }
}
