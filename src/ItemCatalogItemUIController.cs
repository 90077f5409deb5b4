/*
 * Controls one entry in the item list: it holds that entry's ItemCatalogListData, forwards taps to
 * the callback from ItemCatalogController and tells its ItemCatalogItemUIView whether to show the
 * selection mark.
 */
using UnityEngine;

using MasterData;

public class ItemCatalogItemUIController : MonoBehaviour
{
    [SerializeField] private ItemCatalogController ItemCatalogController;

    [SerializeField] private ItemCatalogItemUIView View;
    private OnItemSelectedEvent CallbackEvent;
    private ItemCatalogListData ListData;

    public delegate void OnItemSelectedEvent( ItemCatalogListData itemCatalogListData );

    public int ID
    {
        get
        {
            return ListData.ID;
        }
    }
    public string SpriteName
    {
        get
        {
            return ListData.SpriteName;
        }
    }

    /// <summary>
    /// An entry starts highlighted only if its count is above zero and its ID matches the catalog's
    /// current item; entries with none owned start unmarked.
    /// </summary>
    public void Init(ItemCatalogController Controller, ItemCatalogListData listData, OnItemSelectedEvent callback )
    {
        ItemCatalogController = Controller;
        ListData = listData;
        CallbackEvent = callback;
        View.Init((ItemId)ListData.ID, ListData.Count);

        if (ListData.Count > 0)
        {
            View.SetSelectedPanel(ItemCatalogController.CurrentItemCatalogListData.ID == ListData.ID, false);
        }
        else
        {
            View.SetSelectedPanel(false, false);
        }
    }

    /// <summary>
    /// The callback runs first, so the catalog updates its current item. The entry then marks
    /// itself only if it became current, and passing true lets the view hide and record the NEW
    /// badge.
    /// </summary>
    public void OnClick()
    {
        if ( ItemCatalogController.IsTapBan() )
        {
            return;
        }

        if ( CallbackEvent != null )
        {
            CallbackEvent(ListData);
        }
        View.SetSelectedPanel(ItemCatalogController.CurrentItemCatalogListData.ID == ListData.ID, true);
    }

    /// <summary>
    /// Always clears the mark; isTap is passed on to the view.
    /// </summary>
    public void SetSelectedPanel(bool isTap)
    {
        View.SetSelectedPanel(false, isTap);
    }
    public ItemCatalogController GetItemCatalogController()
    {
        return ItemCatalogController;
    }
}
