/*
 * Runs the filter dialog for the youkai selection scene and applies attribute, instrument and
 * rarity filters to a youkai list. StartDialog loads the prefab, loads the stored FilterData or
 * creates a new one, and opens the dialog; Start then copies that data into FilterDataPre and
 * syncs the mask icons. The caller passes in the list, optional item objects and callbacks through
 * one of the Init overloads, which write static fields shared by every instance. SetAttribute and
 * SetInstrument edit FilterData; SetFilter saves it, marks each entry, reports through a callback
 * and closes, while OnCloseDialog closes and writes the copy back.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using MasterData;

//--------------------------------------------------------------------
//  妖怪選択シーン専用のフィルター
//--------------------------------------------------------------------
public class ArtistYoukaiFilterController : MonoBehaviour
{
    /// <summary>
    /// The working filter that the toggle buttons edit; FilterDataPre is the copy taken in Start
    /// that OnCloseDialog writes back.
    /// </summary>
    FilterData FilterData;
    FilterData FilterDataPre;

    /// <summary>
    /// These are static, so the list, items, sort flag and click callbacks set by one dialog stay
    /// in place for the next dialog and for ExecuteFilter.
    /// </summary>
    static List<UserYoukai> UserYoukaiListData = new List<UserYoukai>();
    static List<GameObject> ItemList;

    //----------------------------------------
    //  about Inspector
    //----------------------------------------
    [SerializeField]
    private Canvas CameraCanvas;

    [SerializeField]
    private DialogBase Dialog;

    /// <summary>
    /// Each bool array is indexed by the value minus one, and a true entry lets matching youkai
    /// through.
    /// </summary>
    public delegate void OnFilterSelectedEvent(bool[] isActiveList, bool[] filterAttributes, bool[] filterInstuments, bool[] filterRarities);

    private static bool IsSortedList = false;
    internal delegate void OnSortAndFilterEvent(List<UserYoukai> userYoukaiListData, bool[] isActiveList, bool[] filterAttributes, bool[] filterInstuments, bool[] filterRarities);

    static readonly string PrefabResourcesName = "Prefabs/ArtistYoukaiSelect/Canvas_Filter";
    private OnFilterSelectedEvent OnFilterCallbackEvent;
    private OnSortAndFilterEvent OnSortAndFilterCallbackEvent;

    /// <summary>
    /// StartDialog overwrites these only when given a non-null action, so a null argument keeps the
    /// callback from an earlier dialog.
    /// </summary>
    static Action OnClickCloseCallBack = null;
    static Action OnClickFilterCallBack = null;

    [SerializeField]
    private UnityEngine.UI.Button CloseButton;

    /// <summary>
    ///  フィルタボタンのマスクアイコン
    /// </summary>
    [SerializeField]
    GameObject[] FilterAttributeIconMasks = new GameObject[3];

    [SerializeField]
    GameObject[] FilterInstrumentIconMasks = new GameObject[7];

    /// <summary>
    /// 属性値および楽器フィルターなし判定の基準
    /// </summary>
    int NotAttributeFilterNumber = 3;
    /// <summary>
    /// A button index one past the last entry means select all: for instruments, 7 turns all seven
    /// on instead of toggling one.
    /// </summary>
    int NotInstrumentFilterNumber = 7;
    int NotRaritysFilterNumber = 4;

    public static ArtistYoukaiFilterController StartDialog(Action callbackOnClickClose, Action callbackOnClickFilter = null)
    {
        if (null != callbackOnClickClose) { OnClickCloseCallBack = callbackOnClickClose; }
        if (null != callbackOnClickFilter) { OnClickFilterCallBack = callbackOnClickFilter; }

        // The prefab must carry an ArtistYoukaiFilterController component, since the controller is
        // taken from the new instance.
        GameObject resource = (GameObject)Resources.Load(PrefabResourcesName);
        GameObject obj = UnityEngine.Object.Instantiate(resource) as GameObject;
        ArtistYoukaiFilterController controller = obj.GetComponent<ArtistYoukaiFilterController>();
        controller.SetCanvasCamera();
        // FilterData is set here, before Start runs, so Start and the second Init overload can
        // read and write it.
        controller.SetFilterData();
        controller.StartCoroutine(controller.Dialog.Open(false));

        return controller;
    }


    private void SetCanvasCamera()
    {
        if (null == CameraCanvas.worldCamera)
        {
            CameraCanvas.worldCamera = Camera.main;
        }
    }

    private void SetFilterData()
    {
        if (Singleton<UserDataManager>.Instance.GetFilterData() != null)
        {
            this.FilterData = Singleton<UserDataManager>.Instance.GetFilterData();
        }
        else
        {
            this.FilterData = new FilterData();
        }
    }

    public void OnCloseDialog()
    {
        // Only two or more fingers on the screen block closing; a single touch or a mouse click
        // goes through.
        var isTouching = 1 < Input.touchCount;
        if (isTouching)
        {
            return;
        }

        // The callback and the restore run only after the close animation ends, and the restore
        // happens only when a close callback is set; the object is destroyed in either case.
        StartCoroutine(Dialog.Close(() =>
        {
            if (null != OnClickCloseCallBack)
            {
                OnClickCloseCallBack();

                // フィルターウインドウで何も押さずに閉じた場合、ソート・フィルター内容を戻す
                if (FilterDataPre != null)
                {
                    Singleton<UserDataManager>.Instance.SetFilterData(FilterDataPre);
                }
            }
            Destroy(gameObject);
        }));
    }

    void Start()
    {
        // This checks for stored sort data, not filter data: with sort data the current filter is
        // kept and copied, otherwise the copy is a new default FilterData.
        if (Singleton<UserDataManager>.Instance.GetSortData() != null)
        {
            this.FilterData = Singleton<UserDataManager>.Instance.GetFilterData() ?? this.FilterData;

            // フィルターデータのディープコピーをPreデータに保持しておく
            FilterDataPre = new FilterData(FilterData);
        }
        else
        {
            FilterDataPre = new FilterData();
        }

        // アイコンの状態を再現する
        for (int ii = 0; ii < this.FilterData.Attributes.Length; ii++)
        {
            // A mask is shown over each deselected entry, so each mask array needs at least as
            // many entries as its filter array.
            this.FilterAttributeIconMasks[ii].SetActive(!this.FilterData.Attributes[ii]);
        }

        for (int ii = 0; ii < this.FilterData.Instruments.Length; ii++)
        {
            this.FilterInstrumentIconMasks[ii].SetActive(!this.FilterData.Instruments[ii]);
        }
    }

    /// <summary>
    /// With item objects present, filtering switches those objects directly instead of filling the
    /// bool array.
    /// </summary>
    internal void Init(List<UserYoukai> userYoukaiListData, List<GameObject> itemList = null, OnFilterSelectedEvent callback = null, OnSortAndFilterEvent sortCallback = null, bool isSortedList = false)
    {
        UserYoukaiListData = userYoukaiListData;
        ItemList = itemList;
        IsSortedList = isSortedList;
        OnFilterCallbackEvent = callback;
        OnSortAndFilterCallbackEvent = sortCallback;
    }

    /// <summary>
    /// Writes the caller's arrays into the FilterData that is already loaded, so StartDialog must
    /// have run first; this overload always sends SetFilter down the sort-and-filter path.
    /// </summary>
    internal void Init(bool[] attributes, bool[] instruments, bool[] raritys, List<UserYoukai> userYoukaiListData, OnSortAndFilterEvent callback = null)
    {
        this.FilterData.Attributes = attributes;
        this.FilterData.Instruments = instruments;
        this.FilterData.Rarities = raritys;
        UserYoukaiListData = userYoukaiListData;
        OnSortAndFilterCallbackEvent = callback;
        IsSortedList = true;
    }

    public void SetFilter()
    {
        var isTouching = 1 < Input.touchCount;
        if (isTouching)
        {
            return;
        }

        // フィルター実行

        // ソートデータがある場合は保存済みのフィルターデータを使う
        if (Singleton<UserDataManager>.Instance.GetSortData() != null)
        {
            // When sort data exists, the working filter is replaced by the stored one; if storage
            // returns null, a new FilterData is made just below.
            this.FilterData = Singleton<UserDataManager>.Instance.GetFilterData();
        }
        if (FilterData == null)
        {
            this.FilterData = new FilterData();
        }

        // 画面再生成時にフィルター情報引き継ぎを行う
        Singleton<UserDataManager>.Instance.SetFilterData(FilterData);

        bool[] isActiveList;
        // With items, the array gets one slot per item, but only the items are switched, so its
        // entries stay false; UserYoukaiListData[ii] must line up with ItemList[ii].
        if (null != ItemList)
        {
            isActiveList = new bool[ItemList.Count];
        }
        else
        {
            isActiveList = new bool[UserYoukaiListData.Count];
        }

        for (int ii = 0; ii < isActiveList.Length; ii++)
        {
            UserYoukai user = Singleton<UserDataManager>.Instance.GetUserYoukai(UserYoukaiListData[ii].id);

            Youkai master = YoukaiDatabase.GetDataFromID(user.youkai_id);
            InstrumentModel instrument = Database<InstrumentModel>.Get(master.InstrumentModelId());

            // Attribute values start at 1, so attribute 2 reads Attributes[1]. The checks run in
            // order: attribute, instrument category, rarity. The first one switched off hides the
            // entry and skips the rest.
            if (!this.FilterData.Attributes[master.YoukaiAttribute() - 1])
            {
                if (null != ItemList)
                {
                    ItemList[ii].SetActive(false);
                }
                else
                {
                    isActiveList[ii] = false;
                }
                continue;
            }
            if (!this.FilterData.Instruments[instrument.Category() - 1])
            {
                if (null != ItemList)
                {
                    ItemList[ii].SetActive(false);
                }
                else
                {
                    isActiveList[ii] = false;
                }
                continue;
            }

            if (!this.FilterData.Rarities[master.Rarity() - 1])
            {
                if (null != ItemList)
                {
                    ItemList[ii].SetActive(false);
                }
                else
                {
                    isActiveList[ii] = false;
                }
                continue;
            }

            if (null != ItemList)
            {
                ItemList[ii].SetActive(true);
            }
            else
            {
                isActiveList[ii] = true;
            }
        }

        // The sorted path closes only when Dialog is set, while the other path always closes. Both
        // run the close callback and then the filter callback after the animation, then destroy
        // the dialog.
        if (IsSortedList)
        {
            if (null != OnSortAndFilterCallbackEvent)
            {
                OnSortAndFilterCallbackEvent(UserYoukaiListData, isActiveList, FilterData.Attributes, FilterData.Instruments, this.FilterData.Rarities);
            }
            if (Dialog != null)
            {
                StartCoroutine(Dialog.Close(() =>
                {
                    if (null != OnClickCloseCallBack)
                    {
                        OnClickCloseCallBack();
                    }
                    if (null != OnClickFilterCallBack)
                    {
                        OnClickFilterCallBack();
                    }
                    Destroy(gameObject);
                }));
            }
        }
        else
        {
            if (null != OnFilterCallbackEvent)
            {
                OnFilterCallbackEvent(isActiveList, FilterData.Attributes, FilterData.Instruments, this.FilterData.Rarities);
            }
            StartCoroutine(Dialog.Close(() =>
            {
                if (null != OnClickCloseCallBack)
                {
                    OnClickCloseCallBack();
                }
                if (null != OnClickFilterCallBack)
                {
                    OnClickFilterCallBack();
                }
                Destroy(gameObject);
            }));
        }
    }

    /// <summary>
    /// Applies the stored filter without opening a dialog, using the same three checks as
    /// SetFilter; sortCallback is always invoked, so it must not be null.
    /// </summary>
    internal static void ExecuteFilter(List<UserYoukai> userYoukaiList, OnSortAndFilterEvent sortCallback)
    {
        FilterData filterData = Singleton<UserDataManager>.Instance.GetFilterData();

        if (filterData == null)
        {
            filterData = new FilterData();
        }

        bool[] isActiveList;
        // Uses the static ItemList from the last Init only while it still matches the given list.
        if (null != ItemList && (ItemList.Count != userYoukaiList.Count || ItemList.Exists(item => item == null)))
        {
            ItemList = null;
        }
        if (null != ItemList)
        {
            isActiveList = new bool[ItemList.Count];
        }
        else
        {
            isActiveList = new bool[userYoukaiList.Count];
        }

        for (int ii = 0; ii < isActiveList.Length; ii++)
        {
            UserYoukai user = Singleton<UserDataManager>.Instance.GetUserYoukai(userYoukaiList[ii].id);

            Youkai master = YoukaiDatabase.GetDataFromID(user.youkai_id);
            InstrumentModel instrument = Database<InstrumentModel>.Get(master.InstrumentModelId());

            if (!filterData.Attributes[master.YoukaiAttribute() - 1])
            {
                if (null != ItemList)
                {
                    ItemList[ii].SetActive(false);
                }
                else
                {
                    isActiveList[ii] = false;
                }
                continue;
            }
            if (!filterData.Instruments[instrument.Category() - 1])
            {
                if (null != ItemList)
                {
                    ItemList[ii].SetActive(false);
                }
                else
                {
                    isActiveList[ii] = false;
                }
                continue;
            }

            if (!filterData.Rarities[master.Rarity() - 1])
            {
                if (null != ItemList)
                {
                    ItemList[ii].SetActive(false);
                }
                else
                {
                    isActiveList[ii] = false;
                }
                continue;
            }

            if (null != ItemList)
            {
                ItemList[ii].SetActive(true);
            }
            else
            {
                isActiveList[ii] = true;
            }
        }
        sortCallback(userYoukaiList, isActiveList, filterData.Attributes, filterData.Instruments, filterData.Rarities);
    }

    /// <summary>
    /// Toggles one attribute and shows its mask when it ends up off; index 3 instead turns every
    /// attribute on and hides all masks. For example, pressing index 1 twice returns Attributes[1]
    /// to its first value.
    /// </summary>
    public void SetAttribute(int index)
    {
        if (index == NotAttributeFilterNumber)
        {
            for (int i = 0; i < FilterData.Attributes.Length; i++)
            {
                FilterData.Attributes[i] = true;
                FilterAttributeIconMasks[i].SetActive(false);
            }
        }
        else
        {
            FilterData.Attributes[index] = !FilterData.Attributes[index];
            FilterAttributeIconMasks[index].SetActive(!FilterData.Attributes[index]);
        }
    }

    public void SetInstrument(int index)
    {
        if (index == NotInstrumentFilterNumber)
        {
            for (int i = 0; i < this.FilterData.Instruments.Length; i++)
            {
                this.FilterData.Instruments[i] = true;
                FilterInstrumentIconMasks[i].SetActive(false);
            }
        }
        else
        {
            this.FilterData.Instruments[index] = !this.FilterData.Instruments[index];
            FilterInstrumentIconMasks[index].SetActive(!this.FilterData.Instruments[index]);
        }
    }

    void Update()
    {
        // The hardware back key acts like the close button, but only while the dialog blocks
        // raycasts.
        if (cTouchUtil.IsBackKeyDown()
            && Dialog.IsBlocksRaycasts()
            )
        {
            cTouchUtil.EmulateTapButton(CloseButton);
        }
    }
}
