/*
 * Menu button view that caches its Image on Init and immediately sets its sprite from the menu
 * atlas, using the controller's SpriteName.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuPadItemUIView : MonoBehaviour {
    private MenuPadItemUIController UIController;
    Image ItemImage;

    public void Init(MenuPadItemUIController controller)
    {
        this.ItemImage = this.GetComponent<Image>();
        this.UIController = controller;

        this.UpdateContent();
    }

    /// <summary>
    /// コンテンツ更新.
    /// </summary>
    private void UpdateContent()
    {
        this.ItemImage.sprite = Singleton<AtlasDataManager>.Instance.GetSprite(AtlasDataManager.Category.Menu, this.UIController.SpriteName);
    }
}
