/*
 * Holds plain data for one catalog entry, copied from a UserItem and from the item master record
 * with the same ID.
 */
using UnityEngine;
using MasterData;
public class ItemCatalogListData
{
    public int Size { get; set; }
    public int ID { get; set; }
    public int Count { get; set; }
    public string ItemName {get;set;}
    public string Description {get;set;}
    public string SpriteName { get; set; }
    public int Function {get;set;}

    private UserItem UserItemData;
    /// <summary>
    /// Count comes from the user's item, while name, description, icon name and Function come from
    /// the master record looked up by item_id.
    /// </summary>
    internal void Init(UserItem userItem)
    {
        UserItemData = userItem;
        ID = userItem.item_id;
        Count = userItem.item_count;
        MasterData.Item m_item = Database<MasterData.Item>.Get(userItem.item_id);
        ItemName = m_item.Name();
        Description = m_item.Description();
        SpriteName = m_item.ItemIcon();
        Function = m_item.Function();
    }
}
