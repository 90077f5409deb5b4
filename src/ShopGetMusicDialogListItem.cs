/*
 * Shows a song's title image from the MusicTitle atlas and resizes the image to that sprite's
 * native size.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopGetMusicDialogListItem : MonoBehaviour
{
    [SerializeField]
    private Image MusicNameImage;

    public void Init(MusicSelectListData shopListData)
    {
        MusicNameImage.sprite = Singleton<AtlasDataManager>.Instance.GetSprite(AtlasDataManager.Category.MusicTitle, shopListData.TitleSpriteName);
        MusicNameImage.SetNativeSize();
    }
}
