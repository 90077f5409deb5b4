/*
 * Fills in the dialog text for the chosen message type and stores the yes callback in the
 * inherited PressYesCallback; the other texts in the list keep their prefab contents.
 */
using UnityEngine;
using UnityEngine.UI;

// ダイアログ(System)VIEW.
public class DialogItemCatalogWindowView : DialogViewBase {
    [SerializeField]
    private Text[] DialogMessageTextList;
    [SerializeField]
    private Image InstrumentImage;//楽器読み替え時入れ替え用

    public void Init(string message, int messageType, System.Action callbackOnClickYes)
    {
        DialogMessageTextList[messageType].text = message;
        // はいボタン.
        PressYesCallback = callbackOnClickYes;
    }
}
