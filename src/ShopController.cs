/*
 * Runs the shop scene. On wake it waits for the sprite atlases, then reads the delivery object to
 * choose between an in-game currency catalog (GP) and a real-money catalog (DLC). It builds
 * ShopListData entries from master data and instantiates one list prefab per entry under the
 * scroll content. Tabs only toggle the entries' active state; tapping an entry opens a music,
 * youkai or item detail and hands the entry to the purchase controller. Preview audio state is
 * shared between the detail handlers, tap playback and Update, which cycles previews on a timer
 * and routes the back key to the back button.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scene controller built on UseSceneBase. The loading work runs in the Init coroutine started from
/// Awake, while OnStart and RestartScene flag the scene ready at once without waiting for Init to
/// finish.
/// </summary>
public class ShopController : UseSceneBase
{
    [SerializeField]
    ShopMainView MainView;

    [SerializeField]
    ShopMusicView MusicView;

    [SerializeField]
    ShopYoukaiView YoukaiView;

    [SerializeField]
    ShopYoukaiPackageView YoukaiPackageView;

    [SerializeField]
    ShopPurchaseController PurchaseController;

    /// <summary>
    /// Parent of every main-list entry created by CreateItem. Each tab handler resets the
    /// ScrollRect found above it to the top.
    /// </summary>
    [SerializeField]
    RectTransform ShopScrollContent;

    /// <summary>
    /// Container for listen rows when a music detail has at most OnePageItemListLimit scores;
    /// larger details use PackageListenContentSub instead.
    /// </summary>
    [SerializeField]
    RectTransform ListenContentSub;

    [SerializeField]
    RectTransform PackageListenContentSub;

    /// <summary>
    /// Container for the youkai rows shown inside a youkai package detail; YoukaiItemsSub tracks
    /// its children.
    /// </summary>
    [SerializeField]
    RectTransform PackageYoukaiContentSub;

    /// <summary>
    /// Second camera handed to YoukaiGetAnimationController together with Camera.main by both
    /// get-animation methods.
    /// </summary>
    [SerializeField]
    Camera AnimationCamera;

    /// <summary>
    /// Update presses this button through cTouchUtil.EmulateTapButton when the back key is allowed,
    /// so the back key and a tap take the same path.
    /// </summary>
    [SerializeField]
    Button BackButton;

    /// <summary>
    /// Init is started here rather than from OnStart, so loading begins as soon as the object
    /// wakes; OnStart does not wait for it.
    /// </summary>
    private void Awake()
    {
        StartCoroutine(Init());
    }

    /// <summary>
    /// Marks the scene ready without rebuilding any list or reloading data.
    /// </summary>
    public override IEnumerator RestartScene()
    {
        IsReadyScene = true;
        yield break;
    }

    protected override IEnumerator OnStart()
    {
        IsReadyScene = true;
        yield break;
    }

    /// <summary>
    /// Threshold compared with a detail's MusicScoreList count, not its song count. For example, 9
    /// scores exceed 6 and put the listen rows in the scrolling container, while 6 scores use the
    /// fixed one.
    /// </summary>
    public static readonly int OnePageItemListLimit = 6;

    /// <summary>
    /// Resources paths for the main-list prefabs. CreateItem picks one of them by the entry's
    /// ShopType.
    /// </summary>
    string MusicPrefabPath = "Prefabs/Shop/MusicShopListItem";

    string MusicPackagePrefabPath = "Prefabs/Shop/MusicPackageShopListItem";

    string YoukaiPrefabPath = "Prefabs/Shop/YoukaiShopListItem";

    string YoukaiPackagePrefabPath = "Prefabs/Shop/YoukaiPackageShopListItem";

    string ListenPrefabPath = "Prefabs/Shop/MusicListenListItem";

    string YoukaiViewPrefabPath = "Prefabs/Shop/PackageYoukaiViewListItem";

    string ItemPrefabPath = "Prefabs/Shop/ItemShopListItem";

    string ItemPurchasePrefabPath = "Prefabs/Shop/ItemPurchaseDialog";

    /// <summary>
    /// Get-item animation prefab, shared by YoukaiGetAnimation and YoukaiGetAnimationForMelmeZo.
    /// </summary>
    readonly string AnimationPrefabPath = "Prefabs/Mission/Canvas_GetItem";

    /// <summary>
    /// Each object built by CreateItem is appended here.
    /// </summary>
    List<GameObject> ListItems = new List<GameObject>();

    /// <summary>
    /// Listen rows of the open music detail, in the same order as that detail's MusicDataList.
    /// SetMusicItemBgmPlayingIcon relies on that order when it compares a row index with
    /// CurrentBgmIndex.
    /// </summary>
    List<GameObject> ListItemsSub = new List<GameObject>();

    /// <summary>
    /// Youkai rows of the open youkai package detail. They are destroyed and the list is cleared
    /// each time a package detail opens.
    /// </summary>
    List<GameObject> YoukaiItemsSub = new List<GameObject>();

    /// <summary>
    /// Catalog entries filled by LoadList for the current scene type. CreateItemList sorts the list
    /// in place and sets each entry's GameObject, which ChangeListItems and UpdateScrollList then
    /// read.
    /// </summary>
    List<ShopListData> PackageDataList = new List<ShopListData>();

    /// <summary>
    /// Package whose MusicDataList Update walks through in Multi play mode. It is set by
    /// OnTapDetailMusic.
    /// </summary>
    ShopListData CurrentPackageData;

    /// <summary>
    /// Stays GP unless the delivery data read in Init selects another type.
    /// </summary>
    SceneType CurrentSceneType = SceneType.GP;

    ShopType CurrentShopType = ShopType.Music;

    /// <summary>
    /// Pointer x position from the previous swipe event. Each move event turns it into a delta.
    /// </summary>
    float TouchPos = 0f;

    ShopListData CurrentShopListData;

    /// <summary>
    /// Music score requested through the delivery data. A value above zero makes Init open the
    /// matching detail. OnTapDetailMusic resets it to 0, so later detail openings start from the
    /// first song.
    /// </summary>
    int CurrentSelectedMusicScoreId;

    /// <summary>
    /// Youkai detail state: None on the main list, Youkai for a standalone youkai, Package for a
    /// package detail, and PackageList for a youkai opened from inside a package.
    /// </summary>
    YoukaiViewStatus CurrentYoukaiViewStatus = YoukaiViewStatus.None;

    /// <summary>
    /// Set true at the start of OnTapDetailMusic and cleared after that method's StartBgm call, so
    /// each newly opened detail resets the icons of all its listen rows.
    /// </summary>
    bool IsPlayBgmInit = true;

    /// <summary>
    /// Set while the MELMEZO status flow or its reward animation runs; Update refuses the back key
    /// while it is true.
    /// </summary>
    bool IsMelmeZoDialog;

    bool IsPurchaseRestoreDialog;

    readonly string PurchaseRestoreDialogPrefabPath = "Prefabs/Shop/PurchaseRestoreDialog";

    /// <summary>
    /// Cleared when the item purchase dialog opens and set again by the dialog's close callback;
    /// Update ignores the back key in between.
    /// </summary>
    bool EnableBackKey = true;

    /// <summary>
    /// Index of the preview currently playing, into both CurrentPackageData.MusicDataList and
    /// ListItemsSub.
    /// </summary>
    int CurrentBgmIndex;

    BgmPlayType CurrentBgmPlayType;

    /// <summary>
    /// Startup sequence: load atlases, read the delivery data, prepare purchasing for DLC, build
    /// the catalog and list, then open the starting tab and, where requested, a music detail.
    /// </summary>
    private IEnumerator Init()
    {
        // Switches to the shop BGM and resets its timer. ListItemsSub is still empty at this
        // point, so no row icons change.
        StopPreviewBgm();
        // Starts loading five atlas categories; the loop below polls all five and yields one frame
        // per check until every category reports done.
        Singleton<AtlasDataManager>.Instance.Init(AtlasDataManager.Category.CDJaket);
        Singleton<AtlasDataManager>.Instance.Init(AtlasDataManager.Category.ArtistCardS);
        Singleton<AtlasDataManager>.Instance.Init(AtlasDataManager.Category.MusicTitle);
        Singleton<AtlasDataManager>.Instance.Init(AtlasDataManager.Category.ItemIcon);
        Singleton<AtlasDataManager>.Instance.Init(AtlasDataManager.Category.MELMEZOStatus);
        while (!(Singleton<AtlasDataManager>.Instance.IsInitEnd(AtlasDataManager.Category.CDJaket)
            && Singleton<AtlasDataManager>.Instance.IsInitEnd(AtlasDataManager.Category.ArtistCardS)
            && Singleton<AtlasDataManager>.Instance.IsInitEnd(AtlasDataManager.Category.MusicTitle)
            && Singleton<AtlasDataManager>.Instance.IsInitEnd(AtlasDataManager.Category.ItemIcon)
            && Singleton<AtlasDataManager>.Instance.IsInitEnd(AtlasDataManager.Category.MELMEZOStatus)))
        {
            yield return 0;
        }
        // When the delivery data is missing or of another type, the scene stays GP with no
        // selected score, which leads to the Item tab below.
        ShopDelivery ReceiveDeliveryData = Singleton<GameSceneManager>.Instance.DeliveryData as ShopDelivery;
        if (ReceiveDeliveryData != null)
        {
            // Any delivery type other than GP selects DLC.
            if (ReceiveDeliveryData.DeliveryType == ShopDelivery.Type.GP)
            {
                CurrentSceneType = SceneType.GP;
            }
            else
            {
                CurrentSceneType = SceneType.DLC;
            }
            CurrentSelectedMusicScoreId = ReceiveDeliveryData.MusicScoreId;
        }
        // DLC only: the purchaser manager is initialised behind the loading overlay before
        // LoadList runs, because LoadDlcShopData asks it for store prices; the purchased-content
        // check and asset bundle downloads are then awaited.
        if (CurrentSceneType == SceneType.DLC)
        {
            Singleton<Loading>.Instance.Begin();
            yield return StartCoroutine(Singleton<GameManager>.Instance.InitializePurchaserManager());
            Singleton<Loading>.Instance.End();
            yield return StartCoroutine(Singleton<GameManager>.Instance.CoCheckPurchasedBgmAndChara(true));
            while (Singleton<GameManager>.Instance.IsUpdateAssetBundleDownLoad)
            {
                yield return null;
            }
            // When CheckScriptStart returns false the coroutine waits one extra frame before
            // building; when it returns true it goes on in the same frame.
            bool isPlayed = Singleton<ScriptManager>.Instance.CheckScriptStart(GameSceneName.Shop);
            if (!isPlayed)
            {
                yield return null;
            }
        }
        // LoadList must run before CreateItemList, since it fills PackageDataList, which
        // CreateItemList turns into objects.
        LoadList();
        // SetShopType runs before each tab handler below, which can return early when IsTapBan is
        // true, for example while two fingers touch the screen.
        MainView.SetViewType(CurrentSceneType, ShopController.ViewType.Main, ShopType.Music, null);
        if (CurrentSceneType == SceneType.GP)
        {
            // In GP, a delivered score id opens the Music tab and its detail; a score id of 0
            // opens the Item tab instead.
            if (CurrentSelectedMusicScoreId > 0)
            {
                MainView.SetShopType(ShopType.Music);
                CreateItemList(CurrentSceneType);
                OnTapMusicTab();
                OpenSelectedMusicItem(CurrentSelectedMusicScoreId);
            }
            else
            {
                MainView.SetShopType(ShopType.Item);
                CreateItemList(CurrentSceneType);
                OnTapItemTab();
            }
        }
        else
        {
            // DLC always starts on the Music tab. OpenSelectedMusicItem does nothing when the
            // delivered score id is 0.
            MainView.SetShopType(ShopType.Music);
            CreateItemList(CurrentSceneType);
            OnTapMusicTab();
            OpenSelectedMusicItem(CurrentSelectedMusicScoreId);
        }
    }

    /// <summary>
    /// Ignored while IsTapBan holds. A normalized position of 1 scrolls the list to the top.
    /// CurrentShopType is later passed to PurchaseController.Init.
    /// </summary>
    public void OnTapItemTab()
    {
        if (IsTapBan())
        {
            return;
        }
        ShopScrollContent.GetComponentInParent<ScrollRect>().verticalNormalizedPosition = 1f;
        CurrentShopType = ShopType.Item;
        MainView.SetShopType(ShopType.Item);
        ChangeListItems(ShopType.Item);
    }

    public void OnTapMusicTab()
    {
        if (IsTapBan())
        {
            return;
        }
        ShopScrollContent.GetComponentInParent<ScrollRect>().verticalNormalizedPosition = 1f;
        CurrentShopType = ShopType.Music;
        MainView.SetShopType(ShopType.Music);
        ChangeListItems(ShopType.Music);
    }

    public void OnTapYoukaiTab()
    {
        if (IsTapBan())
        {
            return;
        }
        ShopScrollContent.GetComponentInParent<ScrollRect>().verticalNormalizedPosition = 1f;
        CurrentShopType = ShopType.Youkai;
        MainView.SetShopType(ShopType.Youkai);
        ChangeListItems(ShopType.Youkai);
    }

    /// <summary>
    /// Shows or hides existing entries without rebuilding them. It requires that every entry in
    /// PackageDataList already has its GameObject set by CreateItemList.
    /// </summary>
    public void ChangeListItems(ShopType shopType)
    {
        for (int i = 0; i < PackageDataList.Count; i++)
        {
            // On the Music tab, single songs are always shown. A music package is shown only when
            // none of its songs was bought on its own, or when the package itself was bought. For
            // example, a package whose song X was bought singly and which is not owned itself
            // stays hidden.
            if (shopType == ShopType.Music)
            {
                var shopTypeP = PackageDataList[i].ShopType;
                var isBase = shopTypeP == ShopType.Music || shopTypeP == ShopType.MusicPackage;
                var isView = isBase;
                if (shopTypeP == ShopType.MusicPackage)
                {
                    // The entry ID is looked up as a RealMoneyShop row, so this check depends on
                    // the entry coming from the DLC catalog.
                    var shopData = Database<MasterData.RealMoneyShop>.Get(PackageDataList[i].ID);
                    isView = isView && (!IsPurchasedSomeOneMusic(shopData) || IsPurchased(shopData));
                }
                PackageDataList[i].GameObject.SetActive(isView);
            }
            else if (shopType == ShopType.Youkai)
            {
                var shopTypeP = PackageDataList[i].ShopType;
                // The Youkai tab shows standalone youkai and youkai packages without any purchase
                // check; package filtering happens in LoadDlcShopData and UpdateScrollList.
                var isView = shopTypeP == ShopType.Youkai || shopTypeP == ShopType.YoukaiPackage;
                PackageDataList[i].GameObject.SetActive(isView);
            }
            else
            {
                // Any other tab needs an exact type match, so the Item tab shows only Item
                // entries.
                PackageDataList[i].GameObject.SetActive((shopType == PackageDataList[i].ShopType));
            }
        }
    }

    public void CreateItemList(SceneType sceneType)
    {
        // Sorts by ShopType descending, then by ID ascending. For example, YoukaiPackage (5) comes
        // before MusicPackage (4), then Youkai (3), Music (2) and Item (1), and within one type ID
        // 12 precedes ID 15.
        PackageDataList.Sort((ShopListData x, ShopListData y) =>
        {
            return SortManager.CompositeSort((int)x.ShopType, (int)y.ShopType, x.ID, y.ID,
                SortManager.SortedBy.Descending,
                SortManager.SortedBy.Ascending);
        });
        for (int i = 0; i < PackageDataList.Count; i++)
        {
            // Entries of another scene type get no object, so their GameObject stays unset.
            if (PackageDataList[i].SceneType != sceneType)
            {
                continue;
            }
            CreateItem(PackageDataList[i]);
        }
        // Moves each purchased entry to the end in list order, which keeps both the purchased and
        // the unpurchased groups in sorted order. For example, with siblings [A,B,C] where A and B
        // are purchased, A goes last to give [B,C,A], then B goes last to give [C,A,B].
        for (int i = 0; i < PackageDataList.Count; i++)
        {
            ShopListData data = PackageDataList[i];
            int purchaseStatus = Singleton<UserDataManager>.Instance.GetUserPurchase(data.ID, (int)data.SceneType).purchaseState;
            if (purchaseStatus != (int)ShopState.NotPurchased)
            {
                data.GameObject.transform.SetAsLastSibling();
            }
        }
    }

    /// <summary>
    /// Instantiates the prefab for the entry's ShopType under ShopScrollContent, wires its tap
    /// callback and links the object back to the entry.
    /// </summary>
    private GameObject CreateItem(ShopListData data)
    {
        string path = null;
        if (data.ShopType == ShopType.Music)
        {
            path = MusicPrefabPath;
        }
        else if (data.ShopType == ShopType.MusicPackage)
        {
            path = MusicPackagePrefabPath;
        }
        else if (data.ShopType == ShopType.Youkai)
        {
            path = YoukaiPrefabPath;
        }
        else if (data.ShopType == ShopType.YoukaiPackage)
        {
            path = YoukaiPackagePrefabPath;
        }
        else if (data.ShopType == ShopType.Item)
        {
            path = ItemPrefabPath;
        }

        // SetParent keeps the world transform by default, so the scale is set to one and local z
        // to zero afterwards to seat the item in the canvas layout.
        GameObject original = Instantiate(Resources.Load(path)) as GameObject;
        original.transform.SetParent(ShopScrollContent);
        original.transform.localScale = Vector3.one;

        Vector3 pos = original.transform.localPosition;
        pos.z = 0f;
        original.transform.localPosition = pos;

        // Music and music package entries share OnTapDetailMusic; youkai and youkai package
        // entries share OnTapDetailYoukai, which branches on the entry type.
        if (data.ShopType == ShopType.Music || data.ShopType == ShopType.MusicPackage)
        {
            original.GetComponent<ShopListItemUIController>().Init(data, OnTapDetailMusic);
        }
        else if (data.ShopType == ShopType.Youkai || data.ShopType == ShopType.YoukaiPackage)
        {
            original.GetComponent<ShopListItemUIController>().Init(data, OnTapDetailYoukai);
        }
        else if (data.ShopType == ShopType.Item)
        {
            original.GetComponent<ShopListItemUIController>().Init(data, OnTapDetailItem);
        }
        // This back-reference is what the tab filter, the refresh and the sibling reordering work
        // through.
        data.GameObject = original;
        ListItems.Add(original);
        return original;
    }

    /// <summary>
    /// Opens a music detail: it rebuilds the listen rows, picks the first preview, starts it in
    /// Multi mode so Update cycles through the package, and initialises the purchase panel for this
    /// entry.
    /// </summary>
    public void OnTapDetailMusic(ShopListData data)
    {
        CurrentShopListData = data;
        IsPlayBgmInit = true;
        MainView.SetViewType(CurrentSceneType, ShopController.ViewType.Detail, ShopType.Music, data);
        MusicView.SetMusicDetailView(data);
        // Destroy takes effect at the end of the frame, but Clear drops the references at once, so
        // the rows built below are the only ones tracked.
        foreach (GameObject musicItem in ListItemsSub)
        {
            Destroy(musicItem.gameObject);
        }
        ListItemsSub.Clear();
        bool isFindSelectedMusic = false;
        // Rows go into the scrolling container when the score count is above OnePageItemListLimit.
        bool isScrollList = data.MusicScoreList.Count > OnePageItemListLimit;
        for (int i = 0; i < data.MusicDataList.Count; i++)
        {
            CreateItemListen(data.MusicDataList[i], isScrollList);

            if (CurrentSelectedMusicScoreId > 0)
            {
                // Maps the requested score to its music id so the row loop can compare it with
                // each row's ID.
                int musicId = Database<MasterData.MusicScore>.Get(CurrentSelectedMusicScoreId).MusicId();
                isFindSelectedMusic = (i > 0 && data.MusicDataList[i].ID == musicId);
            }
        }
        // The preview starts at row 1 when isFindSelectedMusic ended true, and at row 0 otherwise;
        // StartBgm below needs that row to exist in MusicDataList.
        CurrentBgmIndex = isFindSelectedMusic ? 1 : 0;
        // Resets the BGM timer so Update's BgmPlayTime check counts from the start of this
        // preview.
        Singleton<SoundManager>.Instance.SetBgmTime(0);
        CurrentBgmPlayType = BgmPlayType.Multi;
        CurrentPackageData = data;
        StartBgm(data.MusicDataList[CurrentBgmIndex].PreviewBgmCueName, IsPlayBgmInit, false, false);
        // Cleared after use, so reopening any detail later starts from row 0.
        CurrentSelectedMusicScoreId = 0;
        if (IsPlayBgmInit)
        {
            IsPlayBgmInit = false;
        }
        SetMusicItemBgmPlayingIcon();
        // The purchase panel receives this entry and OnBackScene as its back callback.
        PurchaseController.Init(this, CurrentSceneType, CurrentShopType, CurrentShopListData, OnBackScene);
    }

    /// <summary>
    /// Builds one listen row under the container chosen by isScrollList; taps on the row reach
    /// OnTapPlayBack.
    /// </summary>
    private GameObject CreateItemListen(MusicSelectListData data, bool isScrollList)
    {
        string path = ListenPrefabPath;

        GameObject original = Instantiate(Resources.Load(path)) as GameObject;
        if (isScrollList)
        {
            original.transform.SetParent(PackageListenContentSub);
        }
        else
        {
            original.transform.SetParent(ListenContentSub);
        }
        original.transform.localScale = Vector3.one;

        Vector3 pos = original.transform.localPosition;
        pos.z = 0f;
        original.transform.localPosition = pos;

        original.GetComponent<ShopListItemUIController>().Init(data, OnTapPlayBack);

        ListItemsSub.Add(original);
        return original;
    }

    /// <summary>
    /// Opens a youkai detail. A standalone youkai tapped from the main list gives state Youkai, one
    /// tapped from a package's row list gives PackageList, and a package gives Package.
    /// </summary>
    public void OnTapDetailYoukai(ShopListData data)
    {
        CurrentShopListData = data;
        if (data.ShopType == ShopType.Youkai)
        {
            // For example, with state Package (a package detail is open), tapping one of its rows
            // gives PackageList; with state None, tapping a main-list youkai gives Youkai.
            CurrentYoukaiViewStatus = (CurrentYoukaiViewStatus == YoukaiViewStatus.Package)
                ? YoukaiViewStatus.PackageList : YoukaiViewStatus.Youkai;
            MainView.SetViewType(CurrentSceneType, ShopController.ViewType.Detail, ShopType.Youkai, data);
            YoukaiView.SetYoukaiDetailView(data, CurrentYoukaiViewStatus == YoukaiViewStatus.PackageList);
            if (CurrentYoukaiViewStatus == YoukaiViewStatus.PackageList)
            {
                MainView.SetYoukaiTips(false);
            }
        }
        else
        {
            CurrentYoukaiViewStatus = YoukaiViewStatus.Package;
            // Clears the previous package's rows before the new package view is set up and
            // rebuilt.
            foreach (GameObject musicItem in YoukaiItemsSub)
            {
                Destroy(musicItem.gameObject);
            }
            MainView.SetViewType(CurrentSceneType, ShopController.ViewType.Detail, ShopType.YoukaiPackage, data);
            YoukaiPackageView.SetYoukaiPackageDetailView(data);
            YoukaiItemsSub.Clear();

            for (int i = 0; i < data.YoukaiDataList.Count; i++)
            {
                var youkaiData = data.YoukaiDataList[i];
                // For each youkai in the package, searches for the standalone Youkai entry whose
                // first youkai matches and builds a row from it. The break keeps only the first
                // match, and a youkai with no standalone entry gets no row.
                for (int j = 0; j < PackageDataList.Count; j++)
                {
                    ShopListData tempData = PackageDataList[j];
                    if (tempData.ShopType == ShopType.Youkai && tempData.YoukaiDataList[0] == youkaiData)
                    {
                        CreatePackageYoukaiItem(youkaiData, tempData);
                        break;
                    }
                }
            }
        }
        // In PackageList state the purchase panel is hidden; OnBackScene shows it again when going
        // back to the package. The other states initialise the panel for the tapped entry.
        if (CurrentYoukaiViewStatus != YoukaiViewStatus.PackageList)
        {
            PurchaseController.gameObject.SetActive(true);
            PurchaseController.Init(this, CurrentSceneType, CurrentShopType, CurrentShopListData, OnBackScene);
        }
        else
        {
            PurchaseController.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Builds one package row from the standalone youkai entry, using that entry's first level.
    /// Tapping the row reaches OnTapDetailYoukai while the state is Package, which produces
    /// PackageList.
    /// </summary>
    private GameObject CreatePackageYoukaiItem(MasterData.Youkai youkai, ShopListData data)
    {
        string path = YoukaiViewPrefabPath;

        GameObject original = Instantiate(Resources.Load(path)) as GameObject;
        original.transform.SetParent(PackageYoukaiContentSub);
        original.transform.localScale = Vector3.one;

        Vector3 pos = original.transform.localPosition;
        pos.z = 0f;
        original.transform.localPosition = pos;

        original.GetComponent<ShopYoukaiListItemUIController>().Init(youkai, data.YoukaiLevelList[0], data, OnTapDetailYoukai, false);

        YoukaiItemsSub.Add(original);
        return original;
    }

    /// <summary>
    /// Items have no detail view. A purchase dialog is instantiated directly, and the back key
    /// stays disabled until the dialog's Init callback runs.
    /// </summary>
    public void OnTapDetailItem(ShopListData data)
    {
        CurrentShopListData = data;
        string path = ItemPurchasePrefabPath;
        var tmp = Resources.Load(path);
        GameObject window = Instantiate(tmp) as GameObject;
        EnableBackKey = false;
        ItemPurchaseDialogController dialogController = window.GetComponent<ItemPurchaseDialogController>();
        // The Open coroutine runs on the dialog's own MonoBehaviour, so it is tied to the dialog's
        // lifetime rather than to this controller.
        dialogController.StartCoroutine(dialogController.Dialog.Open());
        dialogController.Init(data, () =>
        {
            EnableBackKey = true;
        });
    }

    /// <summary>
    /// Back handling. From the main view it leaves the scene; from a detail it stops the preview
    /// and returns either to the package detail or to the main list. It does nothing while a tap
    /// ban or scene load is active.
    /// </summary>
    public void OnBackScene()
    {
        if (IsTapBan())
        {
            return;
        }

        if (!Singleton<GameSceneManager>.Instance.IsLoading())
        {
            if (MainView.GetViewType() == ShopController.ViewType.Main)
            {
                if (!Singleton<GameSceneManager>.Instance.IsLoading())
                {
                    // From the main view it sets the main theme, then returns to MusicSelect with
                    // its stored delivery data when that was the previous scene, or otherwise goes
                    // to the previous scene with the menu open.
                    CreateSoundSourceBgmName(SoundDefine.BgmNameMainTheme);
                    if (Singleton<GameSceneManager>.Instance.GetPrevSceneName(true) == GameSceneName.MusicSelect)
                    {
                        Singleton<GameSceneManager>.Instance.ChangeScene(GameSceneName.MusicSelect, Singleton<GameSceneManager>.Instance.MusicSelectDeliveryData, false, true);
                    }
                    else
                    {
                        Singleton<GameSceneManager>.Instance.ChangePreSceneAndOpenMenu();
                    }
                }
            }
            else if (MainView.GetViewType() == ShopController.ViewType.Detail)
            {
                CurrentBgmPlayType = BgmPlayType.None;
                // The preview is stopped and the shop BGM restored only when the shop BGM is not
                // already playing; Multi cycling ends because the play type is set to None first.
                if (!Singleton<SoundManager>.Instance.IsPlayingBgmName(SoundDefine.BgmNameShop))
                {
                    StopPreviewBgm();
                }
                YoukaiView.DestroyChara();

                // Leaving a youkai opened from a package returns to that package detail and exits
                // early, so the main list is not refreshed on this path.
                if (CurrentYoukaiViewStatus == YoukaiViewStatus.PackageList)
                {
                    MainView.SetViewType(CurrentSceneType, ShopController.ViewType.Detail, ShopType.YoukaiPackage);
                    CurrentYoukaiViewStatus = YoukaiViewStatus.Package;
                    PurchaseController.gameObject.SetActive(true);
                    MainView.SetYoukaiTips(true);
                    return;
                }
                else
                {
                    MainView.SetViewType(CurrentSceneType, ShopController.ViewType.Main, ShopType.Music);
                    CurrentYoukaiViewStatus = YoukaiViewStatus.None;
                }

            }
            // Runs after leaving a detail for the main list, so purchase state changed in the
            // detail is reflected in the entries and their order.
            UpdateScrollList();
        }
    }

    /// <summary>
    /// Re-initialises every visible entry and re-applies the package visibility and purchased-last
    /// ordering. Inactive entries are skipped, so entries hidden by the current tab stay hidden.
    /// </summary>
    void UpdateScrollList()
    {
        for (int i = 0; i < PackageDataList.Count; i++)
        {
            ShopListData data = PackageDataList[i];
            if (!data.GameObject.activeSelf)
            {
                continue;
            }
            if (data.ShopType == ShopType.Music || data.ShopType == ShopType.MusicPackage)
            {
                data.GameObject.GetComponent<ShopListItemUIController>().Init(data, OnTapDetailMusic);
                // A music package can become hidden here after one of its songs is bought singly.
                if (data.ShopType == ShopType.MusicPackage)
                {
                    var shopData = Database<MasterData.RealMoneyShop>.Get(data.ID);
                    data.GameObject.gameObject.SetActive(!IsPurchasedSomeOneMusic(shopData) || IsPurchased(shopData));
                }
            }
            else if (data.ShopType == ShopType.Youkai || data.ShopType == ShopType.YoukaiPackage)
            {
                data.GameObject.GetComponent<ShopListItemUIController>().Init(data, OnTapDetailYoukai);
                if (data.ShopType == ShopType.YoukaiPackage)
                {
                    // Same rule for youkai packages: hidden once a member youkai is bought while
                    // the package is not.
                    var shopData = Database<MasterData.RealMoneyShop>.Get(data.ID);
                    data.GameObject.gameObject.SetActive(!IsPurchasedSomeOneYoukai(shopData) || IsPurchased(shopData));
                }
            }
            else if (data.ShopType == ShopType.Item)
            {
                data.GameObject.GetComponent<ShopListItemUIController>().Init(data, OnTapDetailItem);
            }
            // Purchased entries visible at this point move to the end in list order, as in
            // CreateItemList.
            int purchaseStatus = Singleton<UserDataManager>.Instance.GetUserPurchase(data.ID, (int)data.SceneType).purchaseState;
            if (purchaseStatus != (int)ShopState.NotPurchased)
            {
                data.GameObject.transform.SetAsLastSibling();
            }
        }
    }

    /// <summary>
    /// Handles a listen row's play toggle. Play starts that single preview from time zero in Single
    /// mode, which Update stops after BgmPlayTime; stop returns to the shop BGM at once.
    /// </summary>
    public void OnTapPlayBack(MusicSelectListData data, bool play)
    {
        if (play)
        {
            Singleton<SoundManager>.Instance.SetBgmTime(0);
            CurrentBgmPlayType = BgmPlayType.Single;
            StartBgm(data.PreviewBgmCueName, false, false, false);
        }
        else
        {
            CurrentBgmPlayType = BgmPlayType.None;
            StopPreviewBgm();
        }
    }


    public void OnTapYoukaiModel()
    {
        YoukaiView.ChangeYoukaiAnimation();
    }

    /// <summary>
    /// Records the pointer x at the start of a swipe so the first move has a reference point.
    /// </summary>
    public void OnSwipeBeginYoukaiModel()
    {
        YoukaiView.SetIsSwipe(true);
        TouchPos = Input.mousePosition.x;
    }

    public void OnSwipeYoukaiModel()
    {
        // Passes the previous x minus the current x. For example, dragging from 300 to 320 passes
        // -20, and TouchPos then becomes 320.
        YoukaiView.ChangeYoukaiAngle(TouchPos - Input.mousePosition.x);
        TouchPos = Input.mousePosition.x;
    }

    public void OnSwipeEndYoukaiModel()
    {
        YoukaiView.SetIsSwipe(false);
    }

    /// <summary>
    /// Updates every listen row's icons, then plays the cue through the two-argument StartBgm. With
    /// isInit only the first row is set active and playing; with isLoop each row's icon toggles
    /// unless the same song repeats; otherwise all rows are reset.
    /// </summary>
    internal void StartBgm(string cueName, bool isInit, bool isLoop, bool isSameBgm)
    {
        // Only the first row reached in the isInit branch receives true; after that every row gets
        // false.
        bool firstFlag = true;
        foreach (GameObject obj in ListItemsSub)
        {
            obj.GetComponent<MusicListenListItemUIView>().SetActiveIcon(false);
            ShopListItemUIController sliu = obj.GetComponent<ShopListItemUIController>();
            if (isInit)
            {
                sliu.InitActiveButtonIcon(firstFlag);
                sliu.SetPlayFlag(firstFlag);
                firstFlag = false;
            }
            else if (isLoop)
            {
                if (!isSameBgm)
                {
                    sliu.ChangeButtonIcon();
                }
            }
            else
            {
                sliu.InitActiveButtonIcon(false);
            }
        }
        StartBgm(cueName, 0);
    }

    /// <summary>
    /// Resets every listen row's icons, switches to the shop BGM and sets its timer back to zero.
    /// </summary>
    internal void StopPreviewBgm()
    {
        foreach (GameObject obj in ListItemsSub)
        {
            obj.GetComponent<MusicListenListItemUIView>().SetActiveIcon(false);
            obj.GetComponent<ShopListItemUIController>().InitActiveButtonIcon(false);
        }
        StartBgm(SoundDefine.BgmNameShop, 0);
        Singleton<SoundManager>.Instance.SetBgmTime(0);
    }

    /// <summary>
    /// Advances the shared BGM timer each frame and, once it passes BgmPlayTime, either moves a
    /// Multi preview to the next song or ends a Single preview; it then checks the back key.
    /// </summary>
    void Update()
    {
        Singleton<SoundManager>.Instance.UpdateBgmTime();
        if (GetBgmTime() > BgmPlayTime)
        {
            Singleton<SoundManager>.Instance.SetBgmTime(0);
            if (CurrentBgmPlayType == BgmPlayType.Multi)
            {
                // The index wraps at the song count. With three songs, index 2 becomes 3 and wraps
                // to 0. With one song, 0 becomes 1 and wraps to 0, so isSameBgm is true and the
                // row icon is not toggled.
                int prevCount = CurrentBgmIndex;
                CurrentBgmIndex++;
                if (CurrentPackageData.MusicDataList.Count <= CurrentBgmIndex)
                {
                    CurrentBgmIndex = 0;
                }
                bool isSameBgm = prevCount == CurrentBgmIndex;
                StartBgm(CurrentPackageData.MusicDataList[CurrentBgmIndex].PreviewBgmCueName, false, true, isSameBgm);
                SetMusicItemBgmPlayingIcon();
            }
            else if (CurrentBgmPlayType == BgmPlayType.Single)
            {
                // A single tapped preview plays once for the BgmPlayTime span, then the shop BGM
                // resumes.
                CurrentBgmPlayType = BgmPlayType.None;
                StopPreviewBgm();
            }
        }

        // back key enable
        if (cTouchUtil.IsBackKeyDown()
            && !Singleton<GameSceneManager>.Instance.IsChangingScene
            && Singleton<ScriptManager>.Instance.IsFinished()
            && !PurchaseController.IsPurchaseProcessing()
            && !PurchaseController.IsOpenDialog()
            && EnableBackKey
            && !MainView.IsOpenMELMEZORewardDialog()
            && !IsPurchaseRestoreDialog
            && !IsMelmeZoDialog
            && !Singleton<Loading>.Instance.IsLoading)
        {
            // Only reached when no scene change, script, purchase, dialog, MELMEZO flow or loading
            // overlay is active and EnableBackKey is set.
            cTouchUtil.EmulateTapButton(BackButton);
        }
    }

    /// <summary>
    /// One entry per music in database order. The catalog loaders index it by MusicId - 1 after
    /// checking 0 &lt; id &lt;= Count; for example, id 4 reads element 3.
    /// </summary>
    List<MusicSelectListData> MusicDataList = new List<MusicSelectListData>();

    /// <summary>
    /// Value that GetBgmTime must exceed before Update ends or advances the current preview.
    /// </summary>
    readonly int BgmPlayTime = 15000;

    /// <summary>
    /// Fills MusicDataList from the music master data, then loads the catalog for the current scene
    /// type into PackageDataList.
    /// </summary>
    private void LoadList()
    {
        var allMusicData = MusicDatabase.GetAllMusicData();
        // Each music row is paired with its detail row through DetailId for singer, lyricist,
        // composer, jacket and title sprites, and with the Easy, Normal and Hard levels.
        for (int i = 0; i < MusicDatabase.GetAllMusicData().Count; i++)
        {
            MasterData.Music music = Database<MasterData.Music>.Get(allMusicData[i].Id());
            MasterData.MusicDetail detail = Database<MasterData.MusicDetail>.Get(music.DetailId());

            MusicSelectListData data = new MusicSelectListData();
            data.Init(
                music.Id(),
                music.HowToRead(),
                0,
                music.MusicDataFolderName(),
                MusicScoreDatabase.GetLevel(music.Id(), Difficulty.Easy),
                MusicScoreDatabase.GetLevel(music.Id(), Difficulty.Normal),
                MusicScoreDatabase.GetLevel(music.Id(), Difficulty.Hard),
                detail.SingerName(),
                detail.LyristName(),
                detail.ComposerName(),
                detail.JacketSpriteName(),
                detail.TitleSpriteName(),
                music.PreviewBgmCueName(),
                1,
                1,
                false,
                null,
                false,
                0,
                false
            );

            MusicDataList.Add(data);
        }

        List<MusicSelectListData> musicSelectList = new List<MusicSelectListData>();
        List<MasterData.MusicScore> musicScoreList = new List<MasterData.MusicScore>();
        string packageName = string.Empty;
        List<MasterData.Youkai> youkaiDataList = null;
        List<int> youkaiLevelList = new List<int>();
        MasterData.Item itemData = null;

        // The locals are passed by value; the loaders assign new lists and values to their own
        // parameters, so these locals are not changed by them.
        if (CurrentSceneType == SceneType.GP)
        {
            LoadGPShopData(musicSelectList, musicScoreList, packageName, youkaiDataList, youkaiLevelList, itemData);
        }
        else if (CurrentSceneType == SceneType.DLC)
        {
            LoadDlcShopData(musicSelectList, musicScoreList, packageName, youkaiDataList, youkaiLevelList, itemData);
        }
    }

    /// <summary>
    /// Starts CoMELMEZOPurchaseLog for the purchased entry on this controller.
    /// </summary>
    public void SetPurchaseItemData(ShopListData data)
    {
        StartCoroutine(CoMELMEZOPurchaseLog(data));
    }

    IEnumerator CoMELMEZOPurchaseLog(ShopListData data)
    {
        yield return null;
    }

    /// <summary>
    /// Plays the get animation for itemId under this object's parent; the optional callback runs
    /// when the animation closes.
    /// </summary>
    public void YoukaiGetAnimation(int itemId, Action afterCloseCallback)
    {
        string path = AnimationPrefabPath;

        GameObject original = Instantiate(Resources.Load(path)) as GameObject;
        original.transform.SetParent(gameObject.transform.parent.transform);
        original.transform.localScale = Vector3.one;

        Vector3 pos = original.transform.localPosition;
        pos.z = 0;
        original.transform.localPosition = pos;

        original.GetComponent<YoukaiGetAnimationController>().Init(
            itemId, Camera.main, AnimationCamera, null, false, 1, () =>
            {
                if (afterCloseCallback != null)
                {
                    afterCloseCallback();
                }
            });
    }

    /// <summary>
    /// When the animation is skipped, the callback runs at once. With a null callback and skip set,
    /// the animation still plays. IsMelmeZoDialog is cleared on every path so the back key comes back.
    /// </summary>
    void YoukaiGetAnimationForMelmeZo(int itemId, Action afterCloseCallback, bool isSkip)
    {
        if (isSkip && afterCloseCallback != null)
        {
            afterCloseCallback();
            IsMelmeZoDialog = false;
            return;
        }

        // Unlike YoukaiGetAnimation, the animation is given the item's YoukaiId rather than the
        // item id, and it is not parented to the canvas.
        MasterData.Item itemData = Database<MasterData.Item>.Get(itemId);
        int youkaiId = Database<MasterData.Item>.Get(itemId).YoukaiId();
        // The header is hidden while the animation plays and shown again in the close callback.
        Singleton<HeaderManager>.Instance.SetIsActiveHeader(false);
        string path = AnimationPrefabPath;

        GameObject original = Instantiate(Resources.Load(path)) as GameObject;
        original.transform.localScale = Vector3.one;

        Vector3 pos = original.transform.localPosition;
        pos.z = 0;
        original.transform.localPosition = pos;

        original.GetComponent<YoukaiGetAnimationController>().Init(
            youkaiId, Camera.main, AnimationCamera, null, false, 1, () =>
            {
                if (afterCloseCallback != null)
                {
                    afterCloseCallback();
                }
                IsMelmeZoDialog = false;
                Singleton<HeaderManager>.Instance.SetIsActiveHeader(true);
            });
    }

    /// <summary>
    /// Blocks taps during multi-touch or while the youkai model is loading. Tab handlers and
    /// OnBackScene return early when it is true.
    /// </summary>
    public bool IsTapBan()
    {
        if (Input.touchCount > 1)
        {
            return true;
        }
        else if (YoukaiView.IsLoadingModel())
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// MELMEZO status flow: it waits for any running purchase, requests the status and polls until
    /// the request ends. On status code 0 it hands the reward check a callback that plays the get
    /// animation. IsMelmeZoDialog is cleared on the failure path or by the check's callbacks.
    /// </summary>
    public IEnumerator RunUpdateLevel5Button()
    {
        IsMelmeZoDialog = true;
        while (PurchaseController.IsPurchaseProcessing())
        {
            yield return null;
        }
        MelmeZo.MelmeZoStatus();
        while (!MelmeZo.IsEndRequest())
        {
            yield return null;
        }
        int status_code = 0;
        if (MelmeZo.GetLastStatusCode() == 0)
        {
            status_code = MelmeZo.GetMelmeZoStatusCode();
            Singleton<GameManager>.Instance.MELMEZOCheckRewardStatus(status_code, YoukaiGetAnimationForMelmeZo, () =>
            {
                IsMelmeZoDialog = false;
            });
        }
        else
        {
            IsMelmeZoDialog = false;
        }
    }

    /// <summary>
    /// Looks up the score once, then opens the detail of every single-music entry (not packages)
    /// whose score list contains it.
    /// </summary>
    private void OpenSelectedMusicItem(int musicScoreId)
    {
        if (CurrentSelectedMusicScoreId > 0)
        {
            var scoreData = Database<MasterData.MusicScore>.Get(CurrentSelectedMusicScoreId);
            for (int i = 0; i < PackageDataList.Count; i++)
            {
                if (PackageDataList[i].MusicScoreList.Contains(scoreData) && PackageDataList[i].ShopType == ShopType.Music)
                {
                    OnTapDetailMusic(PackageDataList[i]);
                }
            }
        }
    }

    /// <summary>
    /// Marks only the row at CurrentBgmIndex as playing and hides its play button; every other row
    /// shows the button.
    /// </summary>
    private void SetMusicItemBgmPlayingIcon()
    {
        for (int i = 0; i < ListItemsSub.Count; i++)
        {
            MusicListenListItemUIView view = ListItemsSub[i].GetComponent<MusicListenListItemUIView>();
            bool isPlaying = i == CurrentBgmIndex;
            view.SetActiveIcon(isPlaying);
            view.SetActiveButtonIcon(!isPlaying);
        }
    }

    #region データベース
    /// <summary>
    /// None means no preview cycling, Single ends one tapped preview after BgmPlayTime, and Multi
    /// cycles through CurrentPackageData's songs.
    /// </summary>
    enum BgmPlayType
    {
        None,
        Single,
        Multi
    }

    /// <summary>
    /// Builds GP entries by category. Item rows set the item. Music rows load three scores by item
    /// id, take the name of the first score's music, and keep songs while dropping a repeat of the
    /// previous music id. Youkai rows take the youkai from ItemId1 and the level from ItemId2.
    /// Other categories are skipped.
    /// </summary>
    private void LoadGPShopData(List<MusicSelectListData> musicSelectList, List<MasterData.MusicScore> musicScoreList, string packageName, List<MasterData.Youkai> youkaiDataList, List<int> youkaiLevelList, MasterData.Item itemData)
    {
        var gpShopList = GpShopDatabase.GetAllGpShopData();
        foreach (var shopData in gpShopList)
        {
            if (shopData.Category() == ((int)ShopType.Item))
            {
                itemData = ItemDatabase.GetDataFromID(shopData.ItemId1());
            }
            else if (shopData.Category() == ((int)ShopType.Music))
            {
                musicSelectList = new List<MusicSelectListData>();
                musicScoreList = new List<MasterData.MusicScore>();

                musicScoreList.Add(MusicScoreDatabase.GetDataFromItemId(shopData.ItemId1()));
                musicScoreList.Add(MusicScoreDatabase.GetDataFromItemId(shopData.ItemId2()));
                musicScoreList.Add(MusicScoreDatabase.GetDataFromItemId(shopData.ItemId3()));

                packageName = MusicDatabase.GetDataFromID(musicScoreList[0].MusicId()).Name();
                foreach (var mus in musicScoreList)
                {
                    if (0 < mus.MusicId() && mus.MusicId() <= MusicDataList.Count)
                    {
                        // Only consecutive repeats are dropped. For example, scores for music 5, 5
                        // and 7 give select rows [5, 7], while 5, 7, 5 give [5, 7, 5].
                        if (musicSelectList.Count <= 0 || musicSelectList[musicSelectList.Count - 1].ID != mus.MusicId())
                        {
                            musicSelectList.Add(MusicDataList[mus.MusicId() - 1]);
                        }
                    }
                }
            }
            else if (shopData.Category() == ((int)ShopType.Youkai))
            {
                youkaiDataList = new List<MasterData.Youkai>();

                youkaiDataList.Add(YoukaiDatabase.GetDataFromID(shopData.ItemId1()));

                youkaiLevelList = new List<int>();

                youkaiLevelList.Add(shopData.ItemId2());
            }
            else
            {
                continue;
            }
            // Variables are not reset per row, so each entry carries the lists, name and item last
            // assigned. For example, an Item row read after a Music row keeps that Music row's
            // lists and package name.
            PackageDataList.Add(new ShopListData(
                  shopData.Id()
                , packageName
                , shopData.Description()
                , shopData.Price()
                , SceneType.GP
                , (ShopType)shopData.Category()
                , musicSelectList
                , musicScoreList
                , youkaiDataList
                , itemData
                , youkaiLevelList
                , string.Empty
                ));
        }
    }

    /// <summary>
    /// Builds DLC entries from real-money rows with platform id 2, priced through the purchaser
    /// manager. Purchased music and package rows become Free, and packages that overlap a separate
    /// purchase without being owned are skipped. Music and music package rows are collected for the
    /// download-state check afterwards.
    /// </summary>
    private void LoadDlcShopData(List<MusicSelectListData> musicSelectList, List<MasterData.MusicScore> musicScoreList, string packageName, List<MasterData.Youkai> youkaiDataList, List<int> youkaiLevelList, MasterData.Item itemData)
    {
        var realMoneyShopList = RealMoneyShopDatabase.GetAllRealMoneyShopDataList();
        List<MasterData.RealMoneyShop> musicPackList = new List<MasterData.RealMoneyShop>();
        foreach (var shopData in realMoneyShopList)
        {
            if (shopData.PlatformId() != 2)
            {
                continue;
            }

            int price = Singleton<PurchaserManager>.Instance.GetStorePrice(shopData.ProductId(), shopData.Price());

            // Youkai lists are fresh for every row, so only youkai rows and youkai packages fill
            // them; the music lists and item still carry over from earlier rows.
            youkaiDataList = new List<MasterData.Youkai>();
            youkaiLevelList = new List<int>();

            string iconName = shopData.PackageIconName();
            switch (shopData.Category())
            {
                case ((int)ShopType.Item):
                    itemData = ItemDatabase.GetDataFromID(shopData.ItemId1());
                    break;
                case ((int)ShopType.Music):
                    packageName = shopData.PackageName();
                    musicSelectList = new List<MusicSelectListData>();
                    musicScoreList = LoadMusicScoreDataList(shopData);
                    foreach (var mus in musicScoreList)
                    {
                        if (0 < mus.MusicId() && mus.MusicId() <= MusicDataList.Count)
                        {
                            if (musicSelectList.Count <= 0 || musicSelectList[musicSelectList.Count - 1].ID != mus.MusicId())
                            {
                                musicSelectList.Add(MusicDataList[mus.MusicId() - 1]);
                            }
                        }
                    }
                    // An owned single-music row is priced Free. It joins musicPackList whether or
                    // not it is owned.
                    if (IsPurchased(shopData))
                    {
                        price = ((int)PriceType0.Free);
                    }
                    musicPackList.Add(shopData);
                    break;
                case ((int)ShopType.Youkai):
                    youkaiDataList.Add(YoukaiDatabase.GetDataFromID(shopData.ItemId1()));
                    youkaiLevelList.Add(shopData.ItemId2());
                    break;
                case ((int)ShopType.MusicPackage):
                    packageName = shopData.PackageName();
                    LoadMusicPackageData(shopData, ref price, ref musicSelectList, ref musicScoreList);
                    // A package with a separately bought song that is not owned itself is skipped
                    // here and never gets an entry.
                    if (IsPurchasedSomeOneMusic(shopData) && !IsPurchased(shopData))
                    {
                        continue;
                    }
                    musicPackList.Add(shopData);
                    break;
                case ((int)ShopType.YoukaiPackage):
                    packageName = shopData.PackageName();
                    bool isPurchasedSomeOneYoukai = false;
                    LoadYoukaiPackageData(shopData, ref price, ref youkaiDataList, ref youkaiLevelList, ref isPurchasedSomeOneYoukai);
                    if (isPurchasedSomeOneYoukai && !IsPurchased(shopData))
                    {
                        continue;
                    }
                    break;
                default:
                    continue;
            }
            PackageDataList.Add(new ShopListData(
                  shopData.Id()
                , packageName
                , shopData.Description()
                , price
                , SceneType.DLC
                , (ShopType)shopData.Category()
                , musicSelectList
                , musicScoreList
                , youkaiDataList
                , itemData
                , youkaiLevelList
                , iconName
                ));
        }
        // Runs after all entries are built, so the stored purchase states that UpdateScrollList
        // and the sort read reflect installed music.
        CheckMusicDataStatus(musicPackList);
    }

    #region 未購入音楽楽曲データ制御
    /// <summary>
    /// Loads a package's scores and de-duplicated songs. When the package is owned, its price
    /// becomes Free, and each Music row on the same platform whose first score is in the package
    /// has a NotPurchased record raised to Downloaded and saved.
    /// </summary>
    void LoadMusicPackageData(MasterData.RealMoneyShop shopData, ref int price, ref List<MusicSelectListData> musicSelectList, ref List<MasterData.MusicScore> musicScoreList)
    {
        musicSelectList = new List<MusicSelectListData>();
        musicScoreList = new List<MasterData.MusicScore>();

        // 音楽-音符を読み込む
        musicScoreList = LoadMusicScoreDataList(shopData);
        foreach (var mus in musicScoreList)
        {
            if (0 < mus.MusicId() && mus.MusicId() <= MusicDataList.Count)
            {
                if (musicSelectList.Count <= 0 || musicSelectList[musicSelectList.Count - 1].ID != mus.MusicId())
                {
                    musicSelectList.Add(MusicDataList[mus.MusicId() - 1]);
                }
            }
        }
        if (IsPurchased(shopData))
        {
            price = ((int)PriceType0.Free);
            var shopDataList = RealMoneyShopDatabase.GetAllRealMoneyShopDataList();
            foreach (var packShopData in shopDataList)
            {
                if (packShopData.PlatformId() != shopData.PlatformId())
                {
                    continue;
                }
                if (packShopData.Category() != ((int)ShopType.Music))
                {
                    continue;
                }
                var startId = packShopData.StartId();
                var endId = packShopData.EndId();
                List<MasterData.MusicScore> musicScoreList2 = null;
                for (int i = startId; i <= endId; i++)
                {
                    var data2 = RealMoneyShopDatabase.GetDataFromSortNum(shopData.PlatformId(), i, ((int)ShopType.MusicScore));
                    musicScoreList2 = LoadMusicScoreDataList(packShopData, musicScoreList2);
                }
                if (musicScoreList.Contains(musicScoreList2[0]))
                {
                    // The second argument 2 is the value of SceneType.DLC, the same scene type
                    // argument used elsewhere with (int)data.SceneType.
                    var packShopUserPurchaseData = Singleton<UserDataManager>.Instance.GetUserPurchase(packShopData.Id(), 2);
                    if (packShopUserPurchaseData != null && packShopUserPurchaseData.purchaseState == ((int)ShopState.NotPurchased))
                    {
                        packShopUserPurchaseData.purchaseState = ((int)ShopState.Downloaded);
                    }
                    Singleton<UserDataManager>.Instance.UpdateUserPurchaseList(packShopUserPurchaseData);
                }
            }
        }
    }

    /// <summary>
    /// Runs CheckMusicDownload for each collected music and music package row.
    /// </summary>
    void CheckMusicDataStatus(List<MasterData.RealMoneyShop> musicPackList)
    {
        for (int i = 0; i < musicPackList.Count; i++)
        {
            MasterData.RealMoneyShop shopData = musicPackList[i];
            CheckMusicDownload(shopData);
        }
    }

    /// <summary>
    /// Brings a stored purchase state in line with installed music. For example, a Purchased row
    /// whose songs are all installed becomes Downloaded, and a Downloaded row with a missing song
    /// goes back to Purchased. An empty score list counts as downloaded.
    /// </summary>
    void CheckMusicDownload(MasterData.RealMoneyShop musicPackShopData)
    {
        List<MasterData.MusicScore> musicScoreList = LoadMusicScoreDataList(musicPackShopData);
        bool downloaded = true;
        for (int i = 0; i < musicScoreList.Count; i++)
        {
            var score = musicScoreList[i];
            downloaded &= Singleton<SoundManager>.Instance.IsInstalled(score.MusicId());
        }
        // A single-music row covered by an owned package that contains its first score is left
        // unchanged.
        if (musicPackShopData.Category() == ((int)ShopType.Music))
        {
            var shopDataList = RealMoneyShopDatabase.GetAllRealMoneyShopDataList();
            foreach (var shopData in shopDataList)
            {
                if (shopData.PlatformId() != musicPackShopData.PlatformId())
                {
                    continue;
                }
                if (shopData.Category() != ((int)ShopType.MusicPackage))
                {
                    continue;
                }
                var musicScoreList2 = LoadMusicScoreDataList(shopData);
                if (musicScoreList2.Contains(musicScoreList[0]) && IsPurchased(shopData))
                {
                    return;
                }
            }
        }
        var packShopUserPurchaseData = Singleton<UserDataManager>.Instance.GetUserPurchase(musicPackShopData.Id(), 2);
        if (packShopUserPurchaseData != null)
        {
            if (packShopUserPurchaseData.purchaseState == ((int)ShopState.Purchased) && downloaded)
            {
                packShopUserPurchaseData.purchaseState = ((int)ShopState.Downloaded);
            }
            else if (packShopUserPurchaseData.purchaseState == ((int)ShopState.Downloaded) && !downloaded)
            {
                packShopUserPurchaseData.purchaseState = ((int)ShopState.Purchased);
            }
            Singleton<UserDataManager>.Instance.UpdateUserPurchaseList(packShopUserPurchaseData);
        }
    }

    /// <summary>
    /// Appends three scores (ItemId1 to ItemId3) for each MusicScore row from StartId to EndId
    /// inclusive, using the shop row's platform. For example, start 3 and end 4 give six scores. A
    /// list passed in is extended rather than replaced; start greater than end returns it
    /// unchanged.
    /// </summary>
    List<MasterData.MusicScore> LoadMusicScoreDataList(MasterData.RealMoneyShop shopData, List<MasterData.MusicScore> scoreList = null)
    {
        scoreList = scoreList != null ? scoreList : new List<MasterData.MusicScore>();
        var startId = shopData.StartId();
        var endId = shopData.EndId();
        Debug.Log("shopDataId:" + shopData.Id() + ",Start:" + startId + ",End:" + endId);
        for (int i = startId; i <= endId; i++)
        {
            MasterData.RealMoneyShop data2 = RealMoneyShopDatabase.GetDataFromSortNum(shopData.PlatformId(), i, ((int)ShopType.MusicScore));
            Debug.Log("PackageSortNum:" + data2.PackageSortNum());
            scoreList.Add(MusicScoreDatabase.GetDataFromID(data2.ItemId1()));
            scoreList.Add(MusicScoreDatabase.GetDataFromID(data2.ItemId2()));
            scoreList.Add(MusicScoreDatabase.GetDataFromID(data2.ItemId3()));
        }
        return scoreList;
    }

    /// <summary>
    /// Any stored state other than NotPurchased counts, so Downloaded is owned too. With no record
    /// it returns false.
    /// </summary>
    bool IsPurchased(MasterData.RealMoneyShop shopData)
    {
        UserPurchase userPurchaseData = Singleton<UserDataManager>.Instance.GetUserPurchase(shopData.Id(), 2);
        if (userPurchaseData != null && userPurchaseData.purchaseState != ((int)ShopState.NotPurchased))
        {
            return true;
        }
        return false;
    }
    #endregion

    #region 妖怪楽曲データ制御
    /// <summary>
    /// Appends one youkai from ItemId1 and its level from ItemId2 to the caller's lists.
    /// </summary>
    void LoadYoukaiDataList(MasterData.RealMoneyShop shopData, ref List<MasterData.Youkai> youkaiDataList, ref List<int> youkaiLevelList)
    {
        youkaiDataList.Add(YoukaiDatabase.GetDataFromID(shopData.ItemId1()));

        youkaiLevelList.Add(shopData.ItemId2());
    }

    /// <summary>
    /// Appends every youkai row from StartId to EndId to the lists. When any of them is owned, the
    /// price becomes Free and the flag is set; the caller then skips the package unless it is owned
    /// itself.
    /// </summary>
    void LoadYoukaiPackageData(MasterData.RealMoneyShop shopData, ref int price, ref List<MasterData.Youkai> youkaiDataList, ref List<int> youkaiLevelList, ref bool isPurchasedSomeOneYoukai)
    {
        int startId = shopData.StartId();
        int endId = shopData.EndId();
        for (int i = startId; i <= endId; i++)
        {
            MasterData.RealMoneyShop data2 = RealMoneyShopDatabase.GetDataFromSortNum(shopData.PlatformId(), i, ((int)ShopType.Youkai));
            if (IsPurchased(data2))
            {
                price = ((int)PriceType0.Free);
                isPurchasedSomeOneYoukai = true;
            }
            LoadYoukaiDataList(data2, ref youkaiDataList, ref youkaiLevelList);
        }
    }
    #endregion

    /// <summary>
    /// Only music packages can return true: true when a purchased Music row on the same platform
    /// has its first score inside this package.
    /// </summary>
    bool IsPurchasedSomeOneMusic(MasterData.RealMoneyShop shopData)
    {
        var musicScoreList = LoadMusicScoreDataList(shopData);
        if (shopData.Category() == ((int)ShopType.MusicPackage))
        {
            var shopDataList = RealMoneyShopDatabase.GetAllRealMoneyShopDataList();
            foreach (var packShopData in shopDataList)
            {
                if (packShopData.PlatformId() != shopData.PlatformId())
                {
                    continue;
                }
                if (packShopData.Category() != ((int)ShopType.Music))
                {
                    continue;
                }
                var startId = packShopData.StartId();
                var endId = packShopData.EndId();
                List<MasterData.MusicScore> musicScoreList2 = null;
                musicScoreList2 = LoadMusicScoreDataList(packShopData);
                if (musicScoreList.Contains(musicScoreList2[0]) && IsPurchased(packShopData))
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Returns true at the first owned youkai row in the range; the rows are looked up with
    /// platform id 2.
    /// </summary>
    bool IsPurchasedSomeOneYoukai(MasterData.RealMoneyShop shopData)
    {
        bool isPurchasedSomeOneYoukai = false;
        int startId = shopData.StartId();
        int endId = shopData.EndId();
        for (int i = startId; i <= endId; i++)
        {
            MasterData.RealMoneyShop data2 = RealMoneyShopDatabase.GetDataFromSortNum(2, i, ((int)ShopType.Youkai));
            isPurchasedSomeOneYoukai = IsPurchased(data2);
            if (isPurchasedSomeOneYoukai)
            {
                return true;
            }
        }
        return false;
    }

    #endregion

    /// <summary>
    /// The numeric values are passed as the scene type argument of GetUserPurchase, so 2 selects
    /// DLC records.
    /// </summary>
    public enum SceneType
    {
        GP = 1,
        DLC = 2
    }

    /// <summary>
    /// Values match the Category() numbers in master data and drive the descending sort in
    /// CreateItemList. MusicScore is the category used for the per-sort-number score rows.
    /// </summary>
    public enum ShopType
    {
        Item = 1,
        Music = 2,
        Youkai = 3,
        MusicPackage = 4,
        YoukaiPackage = 5,
        MusicScore = 6
    }

    public enum ViewType
    {
        Main,
        Detail
    }

    /// <summary>
    /// OnTapDetailYoukai moves between these states and OnBackScene moves back: PackageList returns
    /// to Package, and any other detail returns to None.
    /// </summary>
    private enum YoukaiViewStatus
    {
        None,
        Youkai,
        Package,
        PackageList
    }
}
