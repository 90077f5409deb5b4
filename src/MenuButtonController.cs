/*
 * Puts a slide-out menu behind the footer menu button and holds its state. The first press loads a
 * menu prefab under MenuPlaneTransform and hands this button object to the MenuPadController it
 * carries. Later presses are passed on to that controller. DelectMenu destroys the instance, so
 * the next press builds a new one. The prefab is chosen from the screen rate: Sc2048x1536 gets the
 * pad layout, and every other rate gets the standard one.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MenuButtonController : MonoBehaviour {

    [SerializeField]
    private Transform MenuPlaneTransform;
    private MenuPadController MenuPadController;

    private readonly string MenuPrefabName = "Prefabs/Menu/MenuController";
    private readonly string MenuPrefabNameForPad = "Prefabs/Menu/MenuControllerForPad";

    [SerializeField]
    private Image[] ButtonImageList;
    private readonly Color MenuOffColor = new Color32(178, 178, 178, 255);
    private readonly Color MenuOnColor = new Color32(255, 255, 255, 255);

    /// <summary>
    /// 初期化
    /// </summary>
    /// <param name="isOpened">メニューが開いた状態での表示か</param>
    internal void Init(bool isOpened = false) {
        string prefabName = string.Empty;
        // Only the exact Sc2048x1536 rate selects MenuPrefabNameForPad; every other value falls
        // through to MenuPrefabName.
        if (Singleton<GameManager>.Instance.GetScreenRate() != GameManager.ScreenRate.Sc2048x1536) {
            prefabName = MenuPrefabName;
        } else {
            prefabName = MenuPrefabNameForPad;
        }
        var instance = Instantiate(Resources.Load(prefabName)) as GameObject;
        instance.transform.SetParent(MenuPlaneTransform);
        instance.transform.localScale = Vector3.one;
        instance.transform.localPosition = Vector3.zero;
        instance.transform.localRotation = Quaternion.LookRotation(Vector3.zero);
        // The pad receives this button's GameObject so ShowMenu and WaitWindowClose can hide and
        // re-show it while the menu plane is toggled.
        MenuPadController = instance.GetComponent<MenuPadController>();
        MenuPadController.SetMenuButtonObj(this.gameObject);
        // Coroutine起動
        MenuPadController.StartCoroutine(MenuPadController.ShowMenu(isOpened));
    }

    /// <summary>
    /// メニューボタン（フッターのメニューボタン）が押された
    /// </summary>
    public void OnClickShowMenu() {
        // マルチ操作リストコレクションを防ぐ
        bool isMultiTouch = Input.touchCount > 1;
        if (isMultiTouch) {
            return;
        }

        // Unity's overloaded == makes a destroyed pad compare equal to null, so after DelectMenu
        // the next press calls Init again.
        if (MenuPadController == null) {
            Init();
        } else {
            MenuPadController.OnClickShowMenu();
        }
    }

    /// <summary>
    /// メニューボタンのアクティブ状態を変更する
    /// </summary>
    /// <param name="isActive"></param>
    public void SetButtonActive(bool isActive) {
        GetComponent<Button>().enabled = isActive;
        foreach (Image button in ButtonImageList) {
            if (isActive) {
                button.color = MenuOnColor;
            } else {
                button.color = MenuOffColor;
            }
        }
    }

    /// <summary>
    /// メニュー表示ウインドウを削除する
    /// </summary>
    public void DelectMenu() {
        if (MenuPadController != null) {
            Destroy(MenuPadController.gameObject);
        }
    }

    internal bool IsAliveMenu() {
        if (MenuPadController != null) {
            return MenuPadController.IsAliveMenu();
        }
        return false;
    }
}
