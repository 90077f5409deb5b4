/*
 * Shows one medal slot in the catalog. Init fills it from an album section in one of three ways:
 * an unobtained slot with a number sprite, a hidden empty slot, or an obtained medal with face,
 * frame and new badge. It also holds the selection mask and the new flag that
 * MedalYoukaiCardTapEvent reads and changes. IsInit tells the tap handler when the card can take
 * taps.
 */
using UnityEngine;
using UnityEngine.UI;

public class MedalYoukaiCatalogMedalUIView : MonoBehaviour
{
    [SerializeField]
    private GameObject MedalObj;

    [SerializeField]
    private Image MedalImage;
    [SerializeField]
    private Image MedalFrameImage;
    [SerializeField]
    private GameObject SelectMask;
    [SerializeField]
    private Image MedalNoImage;
    [SerializeField]
    private Sprite[] MedalNoSprites;

    [SerializeField]
    private GameObject NewObj;
    //　自身
    private UserMedal UserMedalData;
    private bool IsNew = false;
    private bool IsInit = false;

    internal void Init(UserMedal userMedalData, int No, UserMedalAlbumSection userMedalAlbum)
    {
        this.UserMedalData = userMedalData;

        // 取得していなかったらグレーアウトして表示
        if (userMedalAlbum.state == 0 || userMedalAlbum.medal_id <= 0)
        {
            if (userMedalAlbum.medal_id > 0)
            {
                // No is the slot index on the page, 0 to 11, so MedalNoSprites needs one sprite
                // per slot.
                MedalNoImage.sprite = MedalNoSprites[No];
            }
            else
            {
                MedalNoImage.gameObject.SetActive(false);
            }
        }
        else
        {
            MedalNoImage.gameObject.SetActive(false);
            MasterData.Medal data = Database<MasterData.Medal>.Get(userMedalAlbum.medal_id);

            // アイコン
            MedalImage.sprite = Singleton<AtlasDataManager>.Instance.GetSprite(
                AtlasDataManager.Category.GuestMedalFace,
                data.MedalIcon()
            );

            // アイコンフレーム
            string iconFrameSpriteName = "";
            // Frame types 4 and 7 use the frame name alone; all others append a tribe. For
            // example, frame type 2 with tribe 3 gives the common name, then MedalFrameNames[2],
            // then "_", then MedalTribeNames[3].
            if (data.FrameType() != 4 && data.FrameType() != 7)
            {
                iconFrameSpriteName = YoukaiMedalDefine.YoukaiMedalFrameCommonName + YoukaiMedalDefine.MedalFrameNames[data.FrameType()] + "_" + YoukaiMedalDefine.MedalTribeNames[data.TribeType()];
            }
            else
            {
                iconFrameSpriteName = YoukaiMedalDefine.YoukaiMedalFrameCommonName + YoukaiMedalDefine.MedalFrameNames[data.FrameType()];
            }
            MedalFrameImage.sprite = Singleton<AtlasDataManager>.Instance.GetSprite(
                AtlasDataManager.Category.GuestMedalFrame,
                iconFrameSpriteName
            );

            // Only state 1 shows the new badge.
            IsNew = userMedalAlbum.state == 1;
            SetActiveNewIcon(IsNew);

            MedalObj.SetActive(true);
        }
        // Set in both branches, so unobtained slots can be tapped too.
        IsInit = true;
    }

    internal void SetActiveSelectImage(bool isActive)
    {
        SelectMask.SetActive(isActive);
    }

    internal bool GetActiveSelectImage()
    {
        // The mask's own active flag is the selection state; no separate field is kept.
        return SelectMask.activeSelf;
    }

    internal void SetActiveNewIcon(bool isActive)
    {
        NewObj.SetActive(isActive);
        // Keeps the flag in step with the badge, so GetIsNewMedal reflects what is shown.
        IsNew = isActive;
    }

    internal bool GetIsNewMedal()
    {
        return IsNew;
    }

    internal UserMedal GetUserMedalData()
    {
        return UserMedalData;
    }

    internal bool GetIsInit()
    {
        return IsInit;
    }
}
