/*
 * Shows a catalog message dialog built from a prefab under Resources, with one message panel
 * chosen by type, and routes the back key to its back button. StartDialog instantiates the prefab,
 * starts the open animation, enables the matching panel, and hands the text and yes-callback to
 * the view. CloseWindow runs the close animation before calling back.
 */
using UnityEngine;

public class DialogItemCatalogWindowController : MonoBehaviour
{
    internal enum MessageType
    {
        LevelMax = 0,
        ItemCut,
        ChangeInstrument,//楽器変更
        Max
    }
    [SerializeField]
    private GameObject[] MessagePanelList;
    [SerializeField]
    private DialogItemCatalogWindowView ItemCatalogWindowView;
    [SerializeField]
    private DialogBase CurrentDialogBase;
    [SerializeField]
    private UnityEngine.UI.Button BackButton;
    private static readonly string ItemDialogMessagePrefabPath = "Prefabs/ItemCatalog/ItemCatalogMessageDialog";

    internal static DialogItemCatalogWindowController StartDialog(string message, int messageType, System.Action callbackClick)
    {
        GameObject dialogTemplate = (GameObject)Resources.Load(ItemDialogMessagePrefabPath);
        GameObject WindowObject = Instantiate(dialogTemplate);
        DialogItemCatalogWindowController viewController = WindowObject.GetComponent<DialogItemCatalogWindowController>();
        viewController.StartCoroutine(viewController.CurrentDialogBase.Open(false, null));

        // MessageType.Max is 3, so MessagePanelList needs at least three entries. A messageType
        // outside 0–2 leaves every panel inactive, while the view's Init still indexes its text
        // list with it.
        for (int i = 0; i < (int)MessageType.Max; ++i)
        {
            viewController.MessagePanelList[i].SetActive(i == messageType);
        }
        viewController.ItemCatalogWindowView.Init(message, messageType, callbackClick);
        return viewController;
    }

    internal void SetActiveSystemWindow(bool isActive)
    {
        CurrentDialogBase.gameObject.SetActive(isActive);
    }

    internal void CloseWindow(System.Action callbackOnFinished)
    {
        StartCoroutine(CurrentDialogBase.Close(
            () => {
                // The wrapper lets callers pass null when they need no notice after closing.
                if (callbackOnFinished != null)
                {
                    callbackOnFinished();
                }
            }));
    }

    public bool IsTapBan()
    {
        // More than one finger on screen counts as banned, so Update ignores a back press during
        // multi-touch.
        bool doubleTouch = Input.touchCount > 1;
        if (doubleTouch == false)
        {
            return false;
        }
        return true;
    }

    void Update()
    {
        // Androidの戻るボタンが押されたら.
        if (cTouchUtil.IsBackKeyDown()
         && CurrentDialogBase.IsBlocksRaycasts()
         && GameSceneManager.Instance.IsChangingScene == false
         && IsTapBan() == false)
        {
            cTouchUtil.EmulateTapButton(BackButton);
        }
    }
}
