/*
 * Fills one row of the item shop list from a ShopListData: price digits, item name, description
 * and the item icon from the item-icon atlas.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemShopListItemUIView : MonoBehaviour
{
    [SerializeField]
    private Text ItemNameText;
    [SerializeField]
    private Text ItemDetailText;
    [SerializeField]
    private TextNumberObject PriceCounter;

    [SerializeField]
    private Image ItemImage;

    public void Init(ShopListData data)
    {
        Singleton<GameManager>.Instance.SetNumber(PriceCounter.GetNumbers(), data.Price, SpriteTextCategory.Rowdy);
        ItemNameText.text = data.ItemData.Name();
        ItemDetailText.text = data.ItemData.Description();

        ItemImage.sprite = Singleton<AtlasDataManager>.Instance.GetSprite(AtlasDataManager.Category.ItemIcon, data.ItemData.ItemIcon());
    }
}
