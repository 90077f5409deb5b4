/*
 * Shows an area item's on or off sprite from the area-select atlas. Init must come first, since
 * UpdateContent reads the sprite names through the stored controller.
 */
using UnityEngine;

using UnityEngine.UI;

public class AreaSelectListItemUIView : MonoBehaviour
{
    [SerializeField]
    Image Image;

    AreaSelectListItemUIController UIController;
    /// <summary>
    /// 初期化
    /// </summary>
    public void Init(AreaSelectListItemUIController controller, bool on)
    {
        UIController = controller;
        UpdateContent(on);
    }

    /// <summary>
    /// 表示更新
    /// </summary>
    public void UpdateContent(bool on)
    {
        //各画像ファイル貼り付け

        if (on)
        {
            // The on name is the area icon name plus on, as the list builds it.
            Image.sprite = Singleton<AtlasDataManager>.Instance.GetSprite(AtlasDataManager.Category.AreaSelect, UIController.SpriteOnName);
        }
        else
        {
            Image.sprite = Singleton<AtlasDataManager>.Instance.GetSprite(AtlasDataManager.Category.AreaSelect, UIController.SpriteOffName);
        }
    }
}
