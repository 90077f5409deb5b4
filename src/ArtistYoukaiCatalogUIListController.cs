/*
 * Creates artist cards from a resource prefab and puts each one in a page's icon slot.
 */
using UnityEngine;

public class ArtistYoukaiCatalogUIListController : MonoBehaviour {
    [SerializeField]
    GameObject[] IconList;

    static readonly string ArtistCardPrefabPath = "Prefabs/ArtistYoukaiCatalog/ArtistCardPrefab";

    /// <summary>
    /// number picks the IconList slot (0 to 14 from Init); the card sits at that slot's origin.
    /// </summary>
    public GameObject CreateItem(int number)
    {
        string prefabPath = ArtistCardPrefabPath;
        var prefab = Instantiate(Resources.Load(prefabPath)) as GameObject;
        prefab.transform.SetParent(IconList[number].transform);
        prefab.transform.localScale = Vector3.one;
        Vector3 localPosition = prefab.transform.localPosition;
        localPosition.z = 0;
        prefab.transform.localPosition = Vector3.zero;
        return prefab;
    }
}
