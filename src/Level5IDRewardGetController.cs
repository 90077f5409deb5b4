/*
 * Shows a single reward-received dialog and applies that reward to the user's data at once.
 * OpenDialog instantiates the prefab, starts its open animation, fills it through Init and stores
 * the caller's callback in a static field. Init picks a youkai or a consumable reward and updates
 * the user's youkai or item count. Closing runs the callback with the item ID, a continuation and
 * a skip-animation flag. The continuation asks GameManager to check reward status again with the
 * same callback, which lets rewards chain one dialog after another, and then destroys this dialog.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

public class Level5IDRewardGetController : MonoBehaviour {
  private static readonly string PrefabPath = "Prefabs/CommonUI/Level5IdRewardGetDialog";
  private static List<Level5IDRewardData> RewardDataList = new List<Level5IDRewardData>();
  /// <summary>
  /// Static callback shared across dialogs; OnCloseDialog passes it back to MELMEZOCheckRewardStatus,
  /// so each following reward dialog reuses it.
  /// </summary>
  private static System.Action<int, Action, bool> YoukaiGetAnimationCallback = null;

  [SerializeField]
  public DialogBase Dialog;
  [SerializeField]
  public Text StatusText;
  [SerializeField]
  public Text ItemGetText;
  [SerializeField]
  public Text DescriptionText;
  [SerializeField]
  public Text InstGetText;
  [SerializeField]
  private ArtistYoukaiCardController ArtistCard;

  private Level5IDRewardData RewardData;
  private bool IsSkipGetYoukaiAnimation = false;
  [SerializeField]
  private GameObject ItemIconBaseObj;
  [SerializeField]
  private Image ItemIcon;
  [SerializeField]
  private Canvas CurrentCanvas;
  [SerializeField]
  private Button YesButton;

  /// <summary>
  /// Indexed by Rank, so Rank must be 0 through 19. Indexes 0 and 1 carry the same label.
  /// </summary>
  private readonly string[] L5StatusTextList = new string[] {
    "エコノミー",
    "エコノミー",
    "シルバーⅠ",
    "シルバーⅡ",
    "シルバーⅢ",
    "ゴールドⅠ",
    "ゴールドⅡ",
    "ゴールドⅢ",
    "プラチナⅠ",
    "プラチナⅡ",
    "プラチナⅢ",
    "ブラックⅠ",
    "ブラックⅡ",
    "ブラックⅢ",
    "ダイヤモンドⅠ",
    "ダイヤモンドⅡ",
    "ダイヤモンドⅢ",
    "ワンダーⅠ",
    "ワンダーⅡ",
    "ワンダーⅢ",
  };

  /// <summary>
  /// The open animation starts before Init fills the fields. The callback is stored afterwards, and
  /// because it is static each call replaces it for every open dialog.
  /// </summary>
  public static Level5IDRewardGetController OpenDialog(Level5IDRewardData rewardData, System.Action<int, Action, bool> callback) {
    GameObject prefab = (GameObject)Resources.Load(Level5IDRewardGetController.PrefabPath);
    GameObject obj = (GameObject)Instantiate(prefab);
    Level5IDRewardGetController dialog = obj.GetComponent<Level5IDRewardGetController>();
    dialog.StartCoroutine(dialog.Dialog.Open(false, null));
    dialog.Init(rewardData);
    YoukaiGetAnimationCallback = callback;
    return dialog;
  }

  /// <summary>
  /// Item 1 has priority. If Item1Id &gt; 0, item 2 is ignored, and nothing is granted unless item
  /// 1 is a youkai. Item 2 is used only when Item1Id is 0 or less and must be a consumable.
  /// </summary>
  public void Init(Level5IDRewardData rewardData) {
    this.CurrentCanvas.worldCamera = Camera.main;
    this.RewardData = rewardData;
    // Fills the text template with the rank label. Example: Rank 5 inserts the label at index 5 of
    // L5StatusTextList.
    var statusTextData = string.Format(TextDatabase.Get("MELMEZO_GET_REWARD_RANK"), this.L5StatusTextList[rewardData.Rank]);
    this.StatusText.text = statusTextData;
    if (rewardData.Item1Id > 0) {
      var rewardItem = Database<MasterData.Item>.Get(rewardData.Item1Id);
      if (rewardItem.Category() == (int)ItemCategory.Youkai) {
        this.GetYoukai(rewardData);
      }
    } else if (rewardData.Item2Id > 0) {
      var rewardItem = Database<MasterData.Item>.Get(rewardData.Item2Id);
      if (rewardItem.Category() == (int)ItemCategory.Consumable) {
        this.GetConsumableItem(rewardData);
      }
    }
  }

  private void GetYoukai(Level5IDRewardData rewardData) {
    var youkaiId = Database<MasterData.Item>.Get(rewardData.Item1Id).YoukaiId();
    var itemText = string.Format(TextDatabase.Get("MELMEZO_GET_YOUKAI_REWARD"), YoukaiDatabase.GetDataFromID(youkaiId).Name());
    this.ItemGetText.text = itemText;
    bool hasYoukai = false;
    // Ownership is checked before UpdateUserYoukaiAndInstrument adds the youkai, so it reflects
    // the state before this reward.
    foreach (var userYoukai in Singleton<UserDataManager>.Instance.GetUserYoukaiList()) {
      if (userYoukai.youkai_id == youkaiId) {
        hasYoukai = true;
      }
    }
    // 妖怪満タンは提供しないため、チェックは無し
    this.DescriptionText.gameObject.SetActive(!hasYoukai);
    this.DescriptionText.text = TextDatabase.Get("MELMEZO_GET_YOUKAI_REWARD_DESCIPTION");
    this.InstGetText.gameObject.SetActive(hasYoukai);
    this.ArtistCard.gameObject.SetActive(true);
    this.ArtistCard.Init(youkaiId, rewardData.Item1YoukaiLevel, false, true);
    // 報酬として獲得した場合はdepotに追加（獲得時にアニメーション再生直前で行う）
    Singleton<UserDataManager>.Instance.UpdateUserYoukaiAndInstrument(youkaiId, rewardData.Item1YoukaiLevel, 0);
    // False means the close callback is asked to play the get animation.
    this.IsSkipGetYoukaiAnimation = false;
  }

  private void GetConsumableItem(Level5IDRewardData rewardData) {
    var rewardItem = Database<MasterData.Item>.Get(rewardData.Item2Id);

    this.ItemIconBaseObj.gameObject.SetActive(true);
    this.ItemIcon.gameObject.SetActive(true);
    this.ItemIcon.sprite = Singleton<AtlasDataManager>.Instance.GetSprite(AtlasDataManager.Category.ItemIcon, rewardItem.ItemIcon());
    // Example: a count of 3 gives the item name followed by "X3", with no spaces.
    var itemGetText = string.Format(TextDatabase.Get("MELMEZO_GET_CONSUMABLE_REWARD"), rewardItem.Name() + "X" + rewardData.Item2Count.ToString());
    this.ItemGetText.text = itemGetText;
    this.InstGetText.gameObject.SetActive(false);
    this.DescriptionText.gameObject.SetActive(true);
    this.DescriptionText.text = TextDatabase.Get("MELMEZO_GET_CONSUMABLE_REWARD_DESCIPTION");

    UserItem item = Singleton<UserDataManager>.Instance.GetUserItem(rewardData.Item2Id);
    if (item != null) {
      // 求石と進化の石以外は存在
      item.item_count += rewardData.Item2Count;
    } else {
      // 求石、進化の石はない
      item = new UserItem();
      item.item_id = rewardData.Item2Id;
      item.item_count = rewardData.Item2Count;
    }
    // No youkai is granted here, so the close callback is told to skip the get animation.
    this.IsSkipGetYoukaiAnimation = true;
    Singleton<UserDataManager>.Instance.UpdateUserItem(item);
  }

  public void OnCloseDialog() {
    // With no stored callback, this does nothing, so the dialog neither closes nor is destroyed.
    if (YoukaiGetAnimationCallback != null) {
      StartCoroutine(Dialog.Close(() => {
        YoukaiGetAnimationCallback(this.RewardData.Item1Id,
                                   () => {
                                     // Passes the same static callback on, so the next reward
                                     // dialog uses it too. Destroy runs only after the callback
                                     // calls this continuation.
                                     Singleton<GameManager>.Instance.MELMEZOCheckRewardStatus(Level5IDRewardGetController.YoukaiGetAnimationCallback);
                                     Destroy(this.gameObject);
                                   },
                                   this.IsSkipGetYoukaiAnimation);
      }));
    }
  }

  public void Update() {
    // Back counts only while the dialog accepts input, and then also only if GameManager reports
    // one of the two states checked below.
    if (cTouchUtil.IsBackKeyDown() && this.Dialog.IsBlocksRaycasts()) {
      if (Singleton<GameManager>.Instance.IsLevel5IDRewardDialogOpen() ||
       !Singleton<GameManager>.Instance.IsLevel5IDRewardDialog()) {
        cTouchUtil.EmulateTapButton(this.YesButton);
      }
    }
  }
}
