/*
 * Fills one reward row. It looks up the item master record by ID, sets its icon from the ItemIcon
 * atlas, and writes the name followed by "X" and the count, so a count of 3 ends in "X3".
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionDialogItemListUIView : MonoBehaviour {
    [SerializeField]
    Image ItemImage;
    [SerializeField]
    Text TextBox;

    public void Init(int itemId, int ItemCount) {
        var item = Database<MasterData.Item>.Get(itemId);
        ItemImage.sprite = Singleton<AtlasDataManager>.Instance.GetSprite(AtlasDataManager.Category.ItemIcon, item.ItemIcon());
        TextBox.text = item.Name() + "X" + ItemCount;
    }
}
