/*
 * Fills one row of the reward list. Init uses the reward's Rank to pick the status badge's base
 * color and sprite, and shows the obtained icon when the user's current status is at least that
 * rank. It then starts RunLoadList, which picks a reward the same way the reward dialog does: item
 * 1 as a youkai card with a name image, or otherwise item 2 as a consumable icon with a name and
 * count.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Level5ID報酬ダイアログ リスト
/// </summary>
public class Level5IDRewardListItemController : MonoBehaviour {
  [SerializeField]
  private GameObject GetIcon;
  [SerializeField]
  private ArtistYoukaiCardController YoukaiCard;
  [SerializeField]
  private Image YoukaiNameImage;
  [SerializeField]
  private Image MELMEZOStatusImageBase;
  [SerializeField]
  private Image MELMEZOStatusImage;
  [SerializeField]
  private Image ConsumableItemIconImg;
  [SerializeField]
  private Text ItemDescripitionText;
  /// <summary>
  /// Indexed by Rank, 0 through 19. Indexes 0 and 1 use the same image.
  /// </summary>
  private readonly string[] MELMEZOStatusImageName = new string[] {
    "melmezo_eco",
    "melmezo_eco",
    "melmezo_silver1",
    "melmezo_silver2",
    "melmezo_silver3",
    "melmezo_gold1",
    "melmezo_gold2",
    "melmezo_gold3",
    "melmezo_platinum1",
    "melmezo_platinum2",
    "melmezo_platinum3",
    "melmezo_black1",
    "melmezo_black2",
    "melmezo_black3",
    "melmezo_diamond1",
    "melmezo_diamond2",
    "melmezo_diamond3",
    "melmezo_wonder1",
    "melmezo_wonder2",
    "melmezo_wonder3",
  };
  /// <summary>
  /// Indexed by Rank like the image names. The black, diamond and wonder entries reuse the platinum
  /// color values.
  /// </summary>
  private readonly Color32[] MELMEZOStausImageBaseColor = new Color32[] {
    new Color32(255, 255, 255, 255),
    new Color32(255, 255, 255, 255),
    new Color32(205, 204, 204, 255),//シルバー
    new Color32(205, 204, 204, 255),
    new Color32(205, 204, 204, 255),
    new Color32(196, 180, 125, 255),//ゴールド
    new Color32(196, 180, 125, 255),
    new Color32(196, 180, 125, 255),
    new Color32(201, 227, 240, 255),//プラチナ
    new Color32(201, 227, 240, 255),
    new Color32(201, 227, 240, 255),
    new Color32(201, 227, 240, 255),//ブラック
    new Color32(201, 227, 240, 255),
    new Color32(201, 227, 240, 255),
    new Color32(201, 227, 240, 255),//ダイヤモンド
    new Color32(201, 227, 240, 255),
    new Color32(201, 227, 240, 255),
    new Color32(201, 227, 240, 255),//ワンダー
    new Color32(201, 227, 240, 255),
    new Color32(201, 227, 240, 255)
  };
  /// <summary>
  /// Prefix for the Resources path of the name image. TextImageFlieName is appended as is.
  /// </summary>
  private readonly string RewardImagePathRoot = "2D/UI/MelmezoReward/Image/";

  /// <summary>
  /// 初期化
  /// </summary>
  public void Init(Level5IDRewardData reward) {
    this.MELMEZOStatusImageBase.color = this.MELMEZOStausImageBaseColor[reward.Rank];
    this.MELMEZOStatusImage.sprite = Singleton<AtlasDataManager>.Instance.GetSprite(AtlasDataManager.Category.MELMEZOStatus, this.MELMEZOStatusImageName[reward.Rank]);
    StartCoroutine(RunLoadList(reward));
    // Example: with a current status of 5, a rank 3 row shows the icon and a rank 7 row does not.
    this.GetIcon.SetActive((Singleton<UserDataManager>.Instance.GetCurrentL5RewardStatus() >= reward.Rank));
  }

  private IEnumerator RunLoadList(Level5IDRewardData reward) {
    // An item 1 that is not a youkai shows nothing. The item 2 branch does not check the category.
    if (reward.Item1Id > 0) {
      var youkaiItem = Database<MasterData.Item>.Get(reward.Item1Id);

      if (youkaiItem.Category() == (int)ItemCategory.Youkai) {
        yield return RunSetYoukaiReward(reward, youkaiItem);
      }
    } else if (reward.Item2Id > 0) {
      var consumableItem = Database<MasterData.Item>.Get(reward.Item2Id);
      yield return RunSetConsumableItemReward(reward, consumableItem);
    }
    yield break;
  }

  private IEnumerator RunSetYoukaiReward(Level5IDRewardData reward, MasterData.Item item) {
    this.YoukaiCard.gameObject.SetActive(true);
    this.ItemDescripitionText.gameObject.SetActive(true);

    var youkai = Database<MasterData.Youkai>.Get(item.YoukaiId());
    this.YoukaiCard.Init(youkai.Id(), reward.Item1YoukaiLevel, true, false);
    this.YoukaiCard.SetActiveSelectImage(false);
    this.ItemDescripitionText.text = youkai.Name();
    // Resources.Load returns null when no asset is found. The prefab's sprite is then kept and
    // only a log line is written.
    Sprite loadedImage = Resources.Load<Sprite>(this.RewardImagePathRoot + reward.TextImageFlieName);
    if (loadedImage != null) {
      YoukaiNameImage.sprite = loadedImage;
      // Resizes the image to the loaded sprite's own pixel size.
      YoukaiNameImage.SetNativeSize();
    } else {
      Debug.Log("アセット取得失敗。" + this.RewardImagePathRoot + reward.TextImageFlieName + "に内容をチェックしてください。");
    }
    yield break;
  }

  private IEnumerator RunSetConsumableItemReward(Level5IDRewardData reward, MasterData.Item item) {
    this.ConsumableItemIconImg.gameObject.SetActive(true);
    this.ItemDescripitionText.gameObject.SetActive(true);

    Singleton<AtlasDataManager>.Instance.Init(AtlasDataManager.Category.ItemIcon);
    // Waits one frame at a time for the ItemIcon atlas, so GetSprite is called only after it has
    // loaded.
    while (!Singleton<AtlasDataManager>.Instance.IsInitEnd(AtlasDataManager.Category.ItemIcon)) {
      yield return null;
    }
    ConsumableItemIconImg.sprite = Singleton<AtlasDataManager>.Instance.GetSprite(AtlasDataManager.Category.ItemIcon, item.ItemIcon());
    // Example: a count of 3 gives the name followed by " X 3", with spaces, unlike the reward
    // dialog's format.
    ItemDescripitionText.text = item.Name() + " X " + reward.Item2Count;

    yield break;
  }
}
