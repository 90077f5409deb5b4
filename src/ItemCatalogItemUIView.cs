/*
 * Displays one item entry: its icon from the item atlas, the owned count, the selection mark and a
 * NEW badge. It also records in UserDataManager which owned items have been tapped, so their badge
 * stays off later.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections.Generic;
using MasterData;

public class ItemCatalogItemUIView : MonoBehaviour
{
    [SerializeField] private ItemCatalogItemUIController UIController;
    [SerializeField] private GameObject IconSelectedObject;

    [SerializeField] private TextNumberObject Count;
    [SerializeField] private GameObject NewIconObject;
    [SerializeField] private Image ItemImage;

    public void Init(ItemId currentItemId, int itemCount)
    {
        ItemImage.sprite = Singleton<AtlasDataManager>.Instance.GetSprite(AtlasDataManager.Category.ItemIcon, Database<MasterData.Item>.Get((int)currentItemId).ItemIcon());
        IconSelectedObject.SetActive((int)currentItemId == UIController.GetItemCatalogController().CurrentItemCatalogListData.ID);
        // The NEW badge appears for an item that is owned (count above zero) and not yet in the
        // user's selected item list.
        if (!Singleton<UserDataManager>.Instance.IsSelectedUserItemId(UIController.ID) && itemCount > 0)
        {
            NewIconObject.SetActive(true);
        }
        Singleton<GameManager>.Instance.SetNumber(Count.GetNumbers(), itemCount, SpriteTextCategory.Page);
    }

    public void SetSelectedPanel(bool isSelected, bool isTap)
    {
        IconSelectedObject.SetActive(isSelected);
        // A tap hides the badge. An owned item not yet recorded is added to the selected list, and
        // that list is passed to UpdateSelectedItemList, so later loads skip its badge.
        if (isTap)
        {
            NewIconObject.SetActive(false);
            int tapItemId = UIController.ID;
            UserItem userItem = Singleton<UserDataManager>.Instance.GetUserItem(tapItemId);
            if (!Singleton<UserDataManager>.Instance.IsSelectedUserItemId(tapItemId) && userItem != null && userItem.item_count > 0)
            {
                List<int> selectedIdList = Singleton<UserDataManager>.Instance.GetUserSelectedItemList();
                selectedIdList.Add(tapItemId);
                Singleton<UserDataManager>.Instance.UpdateSelectedItemList(selectedIdList);
            }
        }
    }
}
