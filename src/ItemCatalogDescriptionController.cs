/*
 * Fills the detail panel for the chosen item. Init resets it to a masked placeholder with question
 * marks and no icon or count, and UpdateContent shows the icon, name, description and owned count
 * from an ItemCatalogListData.
 */
using UnityEngine;
using UnityEngine.UI;
public class ItemCatalogDescriptionController : MonoBehaviour
{
    [SerializeField] private Image Icon;
    [SerializeField] private Text ItemName;
    [SerializeField] private Text ItemDescription;
    [SerializeField] private TextNumberObject ItemCount;
    [SerializeField] private GameObject MaskObj;

    public void Init()
    {
        MaskObj.SetActive(true);
        Icon.gameObject.SetActive(false);
        ItemCount.gameObject.SetActive(false);
        ItemName.text = "???";
        ItemDescription.text = "?????";
    }

    public void UpdateContent(ItemCatalogListData data)
    {
        MaskObj.SetActive(false);
        Icon.gameObject.SetActive(true);
        Icon.sprite = Singleton<AtlasDataManager>.Instance.GetSprite(AtlasDataManager.Category.ItemIcon, data.SpriteName);
        // Resizes the image to the new sprite's own pixel size.
        Icon.SetNativeSize();
        ItemName.text = data.ItemName;
        ItemDescription.text = data.Description;
        ItemCount.gameObject.SetActive(true);
        // The count is drawn with number sprites of the Page category rather than as text.
        Singleton<GameManager>.Instance.SetNumber(ItemCount.GetNumbers(), data.Count, SpriteTextCategory.Page);
    }
}
