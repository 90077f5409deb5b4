/*
 * Creates a medal card from a prefab inside the slot at the given index on one page, with unit
 * scale at the slot's local origin.
 */
using UnityEngine;
using UnityEngine.UI;

public class MedalYoukaiCatalogUIListController : MonoBehaviour
{
    private static readonly string ArtistCardPrefabPath = "Prefabs/MedalYoukaiCatalog/MedalPrefab";
    [SerializeField]
    private GameObject[] IconList;

    public GameObject CreateItem(int number)
    {
        GameObject item = Instantiate(Resources.Load(ArtistCardPrefabPath)) as GameObject;
        // number must be a valid IconList index; the catalog passes 0 to 11.
        item.transform.SetParent(IconList[number].transform);
        item.transform.localScale = Vector3.one;
        // z座標だけ調整
        var pos = item.transform.localPosition;
        pos.z = 0.0f;
        item.transform.localPosition = Vector3.zero;
        return item;
    }
}
