/*
 * Builds the scrollable list of areas and tracks the selected one. Init waits until the
 * area-select atlas is ready, takes the user's current area as the selection and calls LoadList.
 * LoadList destroys any earlier items and pages and creates one item per master-data area that the
 * user's area state does not hide. It also fills the description, image and frame sprites. Each
 * item reports taps to OnClick, which moves the selection and switches every item's on or off
 * sprite.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using UnityEngine.UI;

public class AreaSelectListController : MonoBehaviour
{
    [SerializeField]
    RectTransform ScrollContent = null;

    [SerializeField]
    private Text DescriptionText = null;

    [SerializeField]
    private Image AreaImage = null;

    [SerializeField]
    private Image UngaikyoFram = null;

    [SerializeField]
    private Image UngaikyoShine = null;

    [SerializeField]
    private Image AreaDescription = null;


    readonly string PrefabPath = "Prefabs/AreaSelect/";

    readonly int InitCurrentId = 1;

    [SerializeField]
    List<GameObject> SnapPages = new List<GameObject>();

    List<GameObject> SnapItems = new List<GameObject>();

    public int CurrentId { get; private set; }

    IDictionary<string, Sprite> ButtonSpriteTable = new Dictionary<string, Sprite>();

	internal IEnumerator Init()
    {
        Singleton<AtlasDataManager>.Instance.Init(AtlasDataManager.Category.AreaSelect);
        // Polls once per frame; LoadList reads sprites from this atlas, so it must not run before
        // loading ends.
        while (true)
        {
            if (Singleton<AtlasDataManager>.Instance.IsInitEnd(AtlasDataManager.Category.AreaSelect) == true)
            {
                break;
            }
            yield return 0;
        }
        this.CurrentId = Singleton<UserDataManager>.Instance.GetCurrentAreaID();
        LoadList();
    }

    internal void Change()
    {
        //リストの再読み込み
        LoadList();
    }

    private void IconEnabled(int index, bool enable)
    {
        // An out-of-range index is clamped to the last page, so index 5 with three pages uses
        // index 2.
        if (index >= SnapPages.Count)
        {
            index = SnapPages.Count - 1;
        }

        Button[] tmpButtonList = SnapPages[index].GetComponentsInChildren<Button>();
        foreach (Button button in tmpButtonList)
        {
            button.interactable = enable;
        }
    }

    private GameObject CreateItem(AreaSelectListData listData, GameObject parentPage)
    {
        GameObject prefab = Resources.Load(this.PrefabPath + "AreaSelectListItem") as GameObject;
        GameObject goRoot = Instantiate(prefab) as GameObject;
        goRoot.transform.SetParent(parentPage.transform);
        goRoot .transform.localScale = Vector3.one;

        Vector3 pos = goRoot.transform.localPosition;
        pos.z = 0;
        goRoot.transform.localPosition = pos;

        goRoot.GetComponent<AreaSelectListItemUIController>().Init(this, listData, OnClick);
        SnapItems.Add(goRoot);

        return goRoot;
    }

    private void LoadList()
    {
        foreach (GameObject goCtr in SnapItems)
        {
            Destroy(goCtr);
        }
        SnapItems.Clear();

        foreach (GameObject goPage in SnapPages)
        {
            Destroy(goPage);
        }
        SnapPages.Clear();

        // 地域選択一覧を全て取得
        List<MasterData.Area> areaList = new List<MasterData.Area>();
        areaList.AddRange(Database<MasterData.Area>.GetAllList().Values);

        // Walks the master list from the end, so items are created in reverse of the order of its
        // Values.
        for (int i = areaList.Count - 1; i >= 0; i--)
        {
            AreaSelectListData insertData = new AreaSelectListData();

            // 地域ID
            int addId = areaList[i].Id();
            // アイコン名を取得
            string iconName = areaList[i].Icon();

            // 背景画像名を取得
            string bgName = "AreaSelect0" + addId + "_ungai";

            // The on and off sprite names append on and off to the icon name. The stage image name
            // for ID 3 is AreaSelect03_ungai, and because the 0 is fixed, ID 12 gives
            // AreaSelect012_ungai.
            insertData.Init(addId, areaList[i].Name(), areaList[i].Description(), iconName + "on", iconName + "off", bgName);

            // The current area fills the description and image even if the check below then hides
            // its item.
            if (insertData.ID == CurrentId)
            {
                this.DescriptionText.text = insertData.AreaDescription;
                this.AreaImage.sprite = Singleton<AtlasDataManager>.Instance.GetSprite(AtlasDataManager.Category.AreaSelect, insertData.SpriteStageImage);
            }

            // 表示条件チェック
            if (insertData.ID == Singleton<UserDataManager>.Instance.MyAreaTable[insertData.ID].area_id && Singleton<UserDataManager>.Instance.MyAreaTable[insertData.ID].state == 2)
            {
                // An area whose user table entry, looked up by area ID, matches that ID and has
                // state 2 gets no item.
                continue;
            }

            // Items go straight under the scroll content, not under a page, and are tracked in
            // SnapItems so the next reload can destroy them.
            CreateItem(insertData, this.ScrollContent.gameObject);
        }

        this.UngaikyoFram.sprite = Singleton<AtlasDataManager>.Instance.GetSprite(AtlasDataManager.Category.AreaSelect, "ungai_frame");
        this.UngaikyoShine.sprite = Singleton<AtlasDataManager>.Instance.GetSprite(AtlasDataManager.Category.AreaSelect, "StageTitle_Shine_ungai");
        this.AreaDescription.sprite = Singleton<AtlasDataManager>.Instance.GetSprite(AtlasDataManager.Category.AreaSelect, "areadescription");
    }

    /// <summary>
    /// Returns null for any name not stored in ButtonSpriteTable.
    /// </summary>
    public Sprite GetAtlasSprite(string spriteName)
    {
        if (ButtonSpriteTable.ContainsKey(spriteName))
        {
            Sprite sprite = ButtonSpriteTable[spriteName];

            return sprite;
        }
        return null;
    }

    /// <summary>
    /// ボタン押下
    /// </summary>
    /// <param name="id">地域ID</param>
    private void OnClick(int id)
    {
        CurrentId = id;

        // Each item's ID is compared to the new selection. The match gets its on sprite and fills
        // the description and image, and every other item gets its off sprite.
        for (int i = 0; i < SnapItems.Count; ++i)
        {
            AreaSelectListItemUIController itemController = SnapItems[i].GetComponent<AreaSelectListItemUIController>();
            if (itemController.ID == CurrentId)
            {
                itemController.SetOnButton();
                this.DescriptionText.text = itemController.AreaDescription;
                this.AreaImage.sprite = Singleton<AtlasDataManager>.Instance.GetSprite(AtlasDataManager.Category.AreaSelect, itemController.SpriteStageImage);
            }
            else
            {
                itemController.SetOffButton();
            }
        }
    }
}
