/*
 * Shows the user's youkai as artist cards on snap-scrolled pages of fifteen, and shows details for
 * the selected one; when the scene's delivery data asks for the item catalog, it also drives that
 * catalog. Init waits for two atlas categories, builds every page and card once, and wires the
 * scroll callbacks. It then starts a chain: the sort controller reports to SetSortList, which
 * feeds the filter controller, whose callback SetSortListFilter lays the cards out again through
 * SetYoukaiArtistCard. YoukaiIdTable records which youkai ids sit on each page, and ScrollCount
 * pairs drag begins with drag ends, so a page change can restore a card's highlight and re-enable
 * scrolling at the right moment.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ArtistYoukaiCatalogController : UseSceneBase
{
    [SerializeField]
    private ArtistYoukaiCatalogView View;
    [SerializeField]
    RectTransform ScrollContent;
    [SerializeField]
    PageControlBaseController PageControlBase;
    /// <summary>
    /// Non-null only when the scene opened in item catalog mode; the many null checks on it choose
    /// between item catalog and plain catalog behavior.
    /// </summary>
    internal ItemCatalogController ItemCatalogController;
    [SerializeField]
    private Transform ItemCatalogTransform;
    [SerializeField]
    GameObject ArtistYoukaiPanelObj;
    [SerializeField]
    GameObject RightBaseObj;
    [SerializeField]
    GameObject StatusBaseObj;
    [SerializeField]
    GameObject ParametersBaseObj;
    [SerializeField]
    SceneCommonUIController CommonUIController;
    /// <summary>
    /// Set true only in item catalog mode; it gates forwarding selections to ItemCatalogController
    /// and restoring the highlight on the card it has selected.
    /// </summary>
    private bool IsSelectedItemFlag = false;
    [SerializeField]
    GameObject ArtistIconObj;
    [SerializeField]
    ArtistYoukaiInformationController InformationController;
    UserYoukai CurrentUserYoukai;
    /// <summary>
    /// The card whose highlight was cleared when a page change began; OnPageEndUpdate turns the
    /// highlight back on once that card's page is the current one.
    /// </summary>
    ArtistYoukaiCardController PrevScrollSelectCard;
    [SerializeField]
    private GameObject ArtistYoukaiCatalogTitle;
    [SerializeField]
    GameObject Mask;
    ArtistYoukaiCardController CurrentYoukaiCard;
    /// <summary>
    /// Incremented on each drag begin and decremented on each drag end; a value of 0 or less means
    /// no drag is still in progress.
    /// </summary>
    int ScrollCount = 0;
    ArtistYoukaiCatalogDelivery.SceneType CurrentSceneType;
    [SerializeField]
    Button BackButton;
    public ScenarioScriptController ScriptController;
    [SerializeField]
    GameObject[] SortKeyIconList;
    [SerializeField]
    GameObject[] SortByIconList;
    private ArtistYoukaiFilterController FilterController;
    private ArtistYoukaiSortController SortController;
    private bool IsFilter;
    private int CurrentSortBy;
    /// <summary>
    /// One page object per fifteen cards, created only in Init; pages not needed after sorting or
    /// filtering are deactivated rather than destroyed.
    /// </summary>
    List<GameObject> BaseList = new List<GameObject>();
    /// <summary>
    /// One card per user youkai, created once in Init; SetYoukaiArtistCard re-inits them in display
    /// order, so the card at index i shows the i-th shown youkai, not a fixed one.
    /// </summary>
    List<GameObject> ArtistCardList = new List<GameObject>();
    private List<UserYoukai> SortAndFilterList = new List<UserYoukai>();
    readonly string BaseListPrefabPath = "Prefabs/ArtistYoukaiCatalog/ArtistYoukaiCatalogListItem";
    /// <summary>
    /// Cards per page; it also bounds the slot number passed to
    /// ArtistYoukaiCatalogUIListController.CreateItem (0 to 14).
    /// </summary>
    readonly int BaseItemListMax = 15;
    readonly string ItemCatalogControllerPrefabPath = "Prefabs/ItemCatalog/ItemCatalogController";
    /// <summary>
    /// Captured after the item catalog initializes; SetArtistIconObjPos(Vector3.zero) moves the
    /// icon back here.
    /// </summary>
    Vector3 CurrentArtistIconObjPos = Vector3.zero;
    /// <summary>
    /// Row p lists the ids of the youkai shown on page p; it is rebuilt each time the cards are
    /// laid out or sorted.
    /// </summary>
    private List<List<int>> YoukaiIdTable = new List<List<int>>();
    /// <summary>
    /// Init replaces this default with SortData's key; it indexes SortKeyIconList and, combined
    /// with CurrentSortBy, SortByIconList.
    /// </summary>
    int CurrentSortKey = 6;
    /// <summary>
    /// Replaced in Init by the saved user filter, and by each filter result in SetSortListFilter.
    /// </summary>
    bool[] FilterAttributes = new bool[3];
    bool[] FilterInstruments = new bool[7];

    private void Awake()
    {
        StartCoroutine(Init());
    }

    private void Update()
    {
        // Item catalog mode is skipped here; that catalog was given BackButton in Init.
        if (CurrentSceneType == ArtistYoukaiCatalogDelivery.SceneType.ItemCatalog)
        {
            return;
        }

        if (!cTouchUtil.IsBackKeyDown())
        {
            return;
        }

        if (Singleton<GameSceneManager>.Instance.IsChangingScene)
        {
            return;
        }

        if (IsTapBan())
        {
            return;
        }

        if (IsOpenDialog())
        {
            return;
        }
        // Emulating a tap sends the back key through the same listener as the on-screen back
        // button.
        cTouchUtil.EmulateTapButton(BackButton);
    }

    public override IEnumerator RestartScene()
    {
        yield break;
    }

    protected override IEnumerator OnStart()
    {
        yield break;
    }

    private IEnumerator Init()
    {
        // Both atlas categories must finish loading before any card is built; the loop below
        // checks once per frame.
        Singleton<AtlasDataManager>.Instance.Init(AtlasDataManager.Category.TextNumber);
        Singleton<AtlasDataManager>.Instance.Init(AtlasDataManager.Category.ArtistCardS);
        bool loop = true;
        while (loop)
        {
            if (Singleton<AtlasDataManager>.Instance.IsInitEnd(AtlasDataManager.Category.TextNumber) && Singleton<AtlasDataManager>.Instance.IsInitEnd(AtlasDataManager.Category.ArtistCardS))
            {
                loop = false;
                break;
            }
            yield return 0;
        }

        // If the delivery data is missing or of another type, ItemCatalogController stays null and
        // the scene runs as the plain catalog, without the title or tips text being changed.
        var ReceiveDeliveryData = Singleton<GameSceneManager>.Instance.DeliveryData as ArtistYoukaiCatalogDelivery;
        if (ReceiveDeliveryData != null)
        {
            CurrentSceneType = ReceiveDeliveryData.DeliverySceneType;
            if (CurrentSceneType == ArtistYoukaiCatalogDelivery.SceneType.ItemCatalog)
            {
                ArtistYoukaiCatalogTitle.gameObject.SetActive(false);
                IsSelectedItemFlag = true;
                GameObject item = CreateItemCatalog();
                ItemCatalogController = item.GetComponent<ItemCatalogController>();
                // アイテムカタログ側の初期化と表示をここで担保
                yield return StartCoroutine(ItemCatalogController.Init(this, CommonUIController, BackButton));
                // Read only after the item catalog has finished Init, so the saved position is the
                // one that catalog set.
                CurrentArtistIconObjPos = ArtistIconObj.transform.position;
                View.ChangeItemCategoryTipsText();
            }
            else
            {
                ItemCatalogController = null;
                ArtistYoukaiCatalogTitle.gameObject.SetActive(true);
                View.ChangeArtistYoukaiCategoryTipsText();
            }
        }

        // count is the slot on the current page; a new page is created at the first youkai and
        // whenever 15 slots are filled, so 31 youkai give pages at cards 0, 15 and 30.
        int count = 0;
        GameObject item2 = null;
        GameObject artistCard = null;
        YoukaiIdTable.Clear();
        foreach (var userUnit in Singleton<UserDataManager>.Instance.GetUserYoukaiList())
        {
            if (count == 0 || count >= BaseItemListMax)
            {
                count = 0;
                item2 = CreateItem();
            }
            artistCard = item2.GetComponent<ArtistYoukaiCatalogUIListController>().CreateItem(count);
            // This first Init only creates the card; SetYoukaiArtistCard re-inits each card later
            // in sorted and filtered order.
            artistCard.GetComponent<ArtistYoukaiCardController>().Init(0, true, false, false, false, false, userUnit, false);
            var scrollView = PageControlBase.ScrollRectSnapController;
            artistCard.GetComponent<ArtistYoukaiCardTapEvent>().Init(this, SetYoukaiData, OnTapDetail, () => scrollView.OnNextBannerButtonClick(), () => scrollView.OnPreviousBannerButtonClick());
            ArtistCardList.Add(artistCard);
            count++;
        }
        // The scroll callbacks are hooked up only after the pages are registered with the page
        // control.
        PageControlBase.DoInit(BaseList);
        PageControlBase.ScrollRectSnapController.OnBeginDragCallback = OnBeginDragYoukaiScroll;
        PageControlBase.ScrollRectSnapController.OnEndDragCallback = OnEndDragCallback;
        PageControlBase.ScrollRectSnapController.pageUpdateStartCallBack = OnPageStartUpdate;
        PageControlBase.ScrollRectSnapController.pageUpdateEndCallBack = OnPageEndUpdate;
        View.SetYoukaiTotal(ArtistCardList.Count);
        // Starts from default filter data and copies in the user's saved attributes, instruments
        // and rarities when they exist.
        FilterData filterData = new FilterData();
        FilterData UserFilterData = Singleton<UserDataManager>.Instance.GetFilterData();
        if (UserFilterData != null)
        {
            filterData.SetFilterAttributes(UserFilterData.Attributes);
            filterData.SetFilterInstruments(UserFilterData.Instruments);
            filterData.SetFilterRarities(UserFilterData.Rarities);
        }
        FilterAttributes = filterData.Attributes;
        FilterInstruments = filterData.Instruments;
        var sortData = new SortData();
        // Sorting always starts from a new SortData's defaults, not from a saved choice.
        CurrentSortKey = (int)sortData.SortType;
        CurrentSortBy = (int)sortData.SortBy;
        ChangeSortIcon(true);

        SortController = new ArtistYoukaiSortController();
        FilterController = new ArtistYoukaiFilterController();
        // SetSortList passes its result to FilterController, so FilterController is created on the
        // line above.
        SortController.Init(Singleton<UserDataManager>.Instance.GetUserYoukaiList(), CurrentSortKey, CurrentSortBy, SetSortList);

        if (ItemCatalogController != null)
        {
            // In item catalog mode the youkai panel starts hidden.
            ShowYoukaiPanel(false);
            UserTutorial userTutorial = Singleton<UserDataManager>.Instance.GetUserTutorial();
            // The one-time tutorial script starts once and is marked executed right away; while
            // ScriptController is set, IsOpenDialog returns true.
            if (!userTutorial.GetIsExecuted(TutorialID.OneTimeItemCatalog))
            {
                TextAsset script = Resources.Load<TextAsset>(OneTimeTutorialScriptName);
                // スクリプト実行
                var parsedScript = ScriptParser.ParseScript(script.text);
                var scriptController = ScenarioScriptController.CreateScenarioScriptController();
                ScriptController = scriptController.GetComponent<ScenarioScriptController>();
                ScriptController.SetScript(parsedScript);
                ScriptController.StartScript();

                // チュートリアル実行済みとする
                userTutorial.SetIsExecuted(TutorialID.OneTimeItemCatalog, true);
                Singleton<UserDataManager>.Instance.SetUserTutorial(userTutorial);
            }
        }
        else
        {
            // Only the plain catalog registers OnBack; the item catalog was given BackButton in
            // its own Init.
            CommonUIController.SetBackCallBack(OnBack, false);
        }

        // Set last, after the cards, callbacks, sort chain and tutorial are all in place.
        IsReadyScene = true;
    }

    /// <summary>
    /// Instantiates one page under ScrollContent and adds an empty YoukaiIdTable row, so table rows
    /// stay lined up with pages while Init builds them.
    /// </summary>
    GameObject CreateItem()
    {
        string prefabPath = BaseListPrefabPath;
        var prefab = Instantiate(Resources.Load(prefabPath)) as GameObject;
        prefab.transform.SetParent(ScrollContent.transform);
        prefab.transform.localScale = Vector3.one;
        Vector3 localPosition = prefab.transform.localPosition;
        localPosition.z = 0;
        prefab.transform.localPosition = localPosition;
        BaseList.Add(prefab);
        YoukaiIdTable.Add(new List<int>());
        return prefab;
    }

    /// <summary>
    /// The catalog canvas renders through the main camera; the object is not parented to this
    /// scene's hierarchy.
    /// </summary>
    GameObject CreateItemCatalog()
    {
        string prefabPath = ItemCatalogControllerPrefabPath;
        var prefab = Instantiate(Resources.Load(prefabPath)) as GameObject;
        prefab.GetComponent<Canvas>().worldCamera = Camera.main;
        prefab.transform.localScale = Vector3.one;
        prefab.transform.localPosition = Vector3.zero;
        return prefab;
    }

    /// <summary>
    /// Lays out the given youkai on the existing cards in order, hides unused cards and pages, and
    /// keeps the current page when it still exists.
    /// </summary>
    private void SetYoukaiArtistCard(List<UserYoukai> userYoukaiSortList)
    {
        // All pages are turned on first; pages beyond the needed count are turned off again below.
        foreach (var baseList in BaseList)
        {
            baseList.SetActive(true);
        }
        List<UserYoukai> ExclusionYoukaiList = new List<UserYoukai>();
        // In item catalog mode, youkai the next item screen cannot raise are dropped: those at max
        // level for ExpUI, max rhythm skill for RhythmSkillUpUI, and max appeal for
        // AppealLeveUpUI.
        if (ItemCatalogController != null &&
            ItemCatalogController.CurrentItemCatalogListData != null)
        {
            foreach (var list in userYoukaiSortList)
            {
                if (ItemCatalogController.GetNextUIStatus() == ItemCatalogController.UIStatus.ExpUI && IsLevelMax(list))
                {
                    ExclusionYoukaiList.Add(list);
                }
                else if (ItemCatalogController.GetNextUIStatus() == ItemCatalogController.UIStatus.RhythmSkillUpUI && IsRhythmSkillLevelMax(list))
                {
                    ExclusionYoukaiList.Add(list);
                }
                else if (ItemCatalogController.GetNextUIStatus() == ItemCatalogController.UIStatus.AppealLeveUpUI && IsAppealSkillLevelMax(list))
                {
                    ExclusionYoukaiList.Add(list);
                }
            }

            // Removal happens after the scan so the list is not changed while it is being
            // iterated. RemoveAll changes the list passed in, which is SortAndFilterList in both
            // callers in this file.
            foreach (var exclusionYoukai in ExclusionYoukaiList)
            {
                userYoukaiSortList.RemoveAll(list => { return list.id == exclusionYoukai.id; });
            }
        }

        int index = 0;
        int cardPageNum = 0;
        // Starts with one page row; a new row is added when index reaches 15, 30, and so on, so
        // card 16 (index 15) opens page 1.
        YoukaiIdTable.Clear();
        YoukaiIdTable.Add(new List<int>());
        foreach (var userYoukai in userYoukaiSortList)
        {
            if (index == BaseItemListMax * (cardPageNum + 1))
            {
                cardPageNum++;
                YoukaiIdTable.Add(new List<int>());
            }
            YoukaiIdTable[cardPageNum].Add(userYoukai.id);
            ArtistCardList[index].SetActive(true);
            bool isMakeStatusOld = userYoukai.possession_state == 1;
            List<UserUnit> userUnitList = Singleton<UserDataManager>.Instance.GetUserUnitList();
            // True when any user unit lists this youkai id; every unit is scanned for every card.
            bool isUseComplete = false;
            foreach (UserUnit userUnit in userUnitList)
            {
                foreach (int itemid in userUnit.user_youkai_ids)
                {
                    if (itemid == userYoukai.id)
                    {
                        isUseComplete = true;
                    }
                }
            }
            // The card is reset before being re-initialized because it may have shown a different
            // youkai before this pass.
            ArtistCardList[index].GetComponent<ArtistYoukaiCardController>().ResetView();
            ArtistCardList[index].GetComponent<ArtistYoukaiCardController>().Init(0, true, isUseComplete, false, isMakeStatusOld, false, userYoukai, false);
            var scrollView = PageControlBase.ScrollRectSnapController;
            ArtistCardList[index].GetComponent<ArtistYoukaiCardTapEvent>().Init(this, SetYoukaiData, OnTapDetail, () => scrollView.OnNextBannerButtonClick(), () => scrollView.OnPreviousBannerButtonClick());
            // In item catalog mode, the highlight goes back on the card of the youkai that catalog
            // has selected.
            if (IsSelectedItemFlag &&
                ItemCatalogController.GetCurrentSelectedYoukai() != null &&
               ItemCatalogController.GetCurrentSelectedYoukai().id == ArtistCardList[index].GetComponent<ArtistYoukaiCardController>().GetUserYoukaiData().id)
            {
                ArtistCardList[index].GetComponent<ArtistYoukaiCardController>().SetActiveSelectImage(IsSelectedItemFlag);
            }

            // In the plain catalog the first card is selected by emulating a tap, and it is
            // remembered for highlight restoring after scrolls.
            if (ItemCatalogController == null && index == 0)
            {
                ArtistCardList[index].GetComponent<ArtistYoukaiCardTapEvent>().OnTapYoukaiCard();
                PrevScrollSelectCard = ArtistCardList[index].GetComponent<ArtistYoukaiCardController>();
            }
            index++;
        }

        // Ceiling division: 16 cards need (16 + 14) / 15 = 2 pages, and 0 cards need 0 pages,
        // which hides every page.
        int pageCount = (index + (BaseItemListMax - 1)) / BaseItemListMax;
        for (var bi = 0; bi < BaseList.Count; bi++)
        {
            if (bi >= pageCount)
            {
                BaseList[bi].SetActive(false);
            }
        }

        var currentPageIndex = PageControlBase.ScrollRectSnapController.currentBannerIndex;
        // 16 cards give (15) / 15 = 1; 0 cards give -1 / 15, which C# truncates to 0, so the
        // current page is clamped to page 0.
        int maxPageIndex = (index - 1) / BaseItemListMax;
        if (PageControlBase.ScrollRectSnapController.currentBannerIndex > maxPageIndex)
        {
            currentPageIndex = maxPageIndex;
        }
        // False only when the snap controller's own index is negative.
        if (currentPageIndex >= 0)
        {
            PageControlBase.ResetPageControll(BaseList, currentPageIndex);
            View.SetYoukaiTotal(index);
            // The parameters area is shown only when at least one card is shown.
            ParametersBaseObj.SetActive(index > 0);
        }

        // Cards past the last shown youkai, up to the user's youkai count, are hidden.
        for(; index < Singleton<UserDataManager>.Instance.GetUserYoukaiList().Count; index++)
        {
            ArtistCardList[index].SetActive(false);
        }
    }

    /// <summary>
    /// Clears every highlighted card and remembers the last one found, so OnPageEndUpdate can
    /// restore it after the page change.
    /// </summary>
    internal void ResetSelectedPanel()
    {
        foreach (var card in ArtistCardList)
        {
            if (card.GetComponent<ArtistYoukaiCardController>().GetActiveSelectImage())
            {
                PrevScrollSelectCard = card.GetComponent<ArtistYoukaiCardController>();
                PrevScrollSelectCard.SetActiveSelectImage(false);
            }
        }
    }

    /// <summary>
    /// Given to each card's tap event. Adds the id to the user's selected item list only if it is
    /// not already there, so the list gets no duplicates, and in item catalog mode it also passes
    /// the youkai to that catalog.
    /// </summary>
    internal void SetYoukaiData(UserYoukai userYoukai)
    {
        View.SetSelectYoukai(userYoukai, false);
        if (!Singleton<UserDataManager>.Instance.IsSelectedUserItemId(userYoukai.id))
        {
            List<int> userSelectedItemList = Singleton<UserDataManager>.Instance.GetUserSelectedItemList();
            userSelectedItemList.Add(userYoukai.id);
            Singleton<UserDataManager>.Instance.UpdateSelectedItemList(userSelectedItemList);
        }
        if (IsSelectedItemFlag)
        {
            ItemCatalogController.SetYoukaiData(userYoukai);
        }
        CurrentUserYoukai = userYoukai;
        bool IsSelected = CurrentUserYoukai != null;
        View.SetActiveDetailButton(IsSelected);
        ParametersBaseObj.SetActive(IsSelected);
    }

    /// <summary>
    /// True while more than one finger touches the screen; taps and the back key are ignored then.
    /// </summary>
    public bool IsTapBan()
    {
        var rsBool = (Input.touchCount > 1);
        if (!rsBool)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Goes back to MusicSelect with its saved delivery data when that was the previous scene;
    /// otherwise it returns to the previous scene with the menu open. Nothing happens while a scene
    /// is loading.
    /// </summary>
    void OnBack()
    {
        if (IsTapBan())
        {
            return;
        }

        // コンテンツメニューへ調整
        if (!Singleton<GameSceneManager>.Instance.IsLoading())
        {
            if (Singleton<GameSceneManager>.Instance.GetPrevSceneName(true) == GameSceneName.MusicSelect)
            {
                Singleton<GameSceneManager>.Instance.ChangeScene(GameSceneName.MusicSelect, Singleton<GameSceneManager>.Instance.MusicSelectDeliveryData);
            }
            else
            {
                Singleton<GameSceneManager>.Instance.ChangePreSceneAndOpenMenu();
            }
        }
    }
    
    /// <summary>
    /// Opens the information screen only when a youkai is selected, and hides this object until
    /// CallInfomationCallback shows it again.
    /// </summary>
    public void OnTapDetail()
    {
        if (IsTapBan())
        {
            return;
        }

        if (CurrentUserYoukai != null)
        {
            InformationController.StartDisp(CurrentUserYoukai, CallInfomationCallback, CommonUIController);
            if (ItemCatalogController != null)
            {
                ItemCatalogController.ChangeYoukaiInfoUI(true);
            }
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Runs when the information screen closes: it shows this object again, registers the back
    /// handler for the current mode again, and refreshes the parameters and the card of the youkai
    /// that was viewed.
    /// </summary>
    private void CallInfomationCallback()
    {
        gameObject.SetActive(true);
        if (ItemCatalogController != null)
        {
            ItemCatalogController.ChangeYoukaiInfoUI(false);
            ItemCatalogController.SetBackCallBack();
        }
        else
        {
            CommonUIController.SetBackCallBack(OnBack, true);
        }
        bool isUseComplete = false;
        UpdateSelectYoukaiParam(CurrentUserYoukai, isUseComplete);
        // 更新したカードを取得し更新する
        GameObject updatedCard = ArtistCardList.Find(card => { return CurrentUserYoukai == card.GetComponent<ArtistYoukaiCardController>().GetUserYoukaiData(); });
        CurrentYoukaiCard = updatedCard.GetComponent<ArtistYoukaiCardController>();
        if (CurrentYoukaiCard != null)
        {
            CurrentYoukaiCard.UpdateInstrumentRarity(CurrentUserYoukai);
        }
    }

    /// <summary>
    /// The first drag (ScrollCount 0) leaves scrolling enabled; a drag that begins while another is
    /// still counted disables horizontal scrolling, for example begin, begin gives ScrollCount 2
    /// with scrolling off.
    /// </summary>
    private void OnBeginDragYoukaiScroll()
    {

        Debug.Log("ページドラッグ開始: " + ScrollCount);
        ResetSelectedPanel();
        if (!IsLastScroll())
        {
            PageControlBase.ScrollRectSnapController.DisableHorizontalScroll();
            ScrollCount++;
            return;
        }
        ScrollCount++;
    }

    private void OnEndDragCallback()
    {
        Debug.Log("ページドラッグ終了: " + ScrollCount);
        ScrollCount--;
    }

    /// <summary>
    /// 開始ページ側
    /// </summary>
    private void OnPageStartUpdate()
    {
        // Mask stays active until OnPageEndUpdate hides it after the last counted drag ends.
        Debug.Log("ページ更新(開始ページ側): " + ScrollCount);
        ResetSelectedPanel();
        Singleton<SoundManager>.Instance.PlaySe(SoundDefine.SeNumber.PageMove);
        Mask.SetActive(true);
    }

    /// <summary>
    /// ページングスクロール終了
    /// </summary>
    private void OnPageEndUpdate()
    {
        Debug.Log("ページ更新終了: " + ScrollCount);
        // While drags are still counted, this returns at once and leaves Mask, ScrollCount and the
        // disabled scroll as they are.
        if (!IsLastScroll())
        {
            return;
        }
        ScrollCount = 0;
        PageControlBase.ScrollRectSnapController.EnableHorizontalScroll();

        // In item catalog mode the highlight follows the catalog's selected youkai instead of the
        // card cleared when the scroll began; with none selected it is cleared and the method ends
        // early.
        if (PrevScrollSelectCard != null)
        {
            if (ItemCatalogController != null)
            {
                if (ItemCatalogController.GetCurrentSelectedYoukai() != null)
                {
                    PrevScrollSelectCard = ArtistCardList.Find(card => { return ItemCatalogController.GetCurrentSelectedYoukai().id == card.GetComponent<ArtistYoukaiCardController>().GetUserYoukaiData().id; }).GetComponent<ArtistYoukaiCardController>();
                }
                else
                {
                    PrevScrollSelectCard.SetActiveSelectImage(false);
                    PrevScrollSelectCard = null;
                    Mask.SetActive(false);
                    return;
                }
            }
            var youkaiID = PrevScrollSelectCard.GetUserYoukaiData().id;
            // The highlight is restored only if that youkai is on the current page; otherwise
            // PrevScrollSelectCard is kept, so a later page change can restore it.
            if (YoukaiIdTable[PageControlBase.CurrentPage].Contains(youkaiID))
            {
                PrevScrollSelectCard.SetActiveSelectImage(true);
                PrevScrollSelectCard = null;
            }
            else
            {
                PrevScrollSelectCard.SetActiveSelectImage(false);
            }
        }
        Mask.SetActive(false);
    }

    private bool IsLastScroll()
    {
        return ScrollCount <= 0;
    }

    public bool IsActive { get; private set; }

	//フィルタ
	public void OnFilter()
	{
        if(IsTapBan()){ return; }
        IsFilter = true;
		// IsFilter stays true until the dialog's close callback runs or SetSortListFilter
		// finishes.
		FilterController = ArtistYoukaiFilterController.StartDialog(() => { IsFilter = false; }, CheckSortAndFilterYoukaiList);
        // SortController is normally created in Init; this creates it if it is missing.
        if (SortController == null)
        {
            SortController = new ArtistYoukaiSortController();
        }   
        if (ItemCatalogController == null)
        {
            SortController.Init(Singleton<UserDataManager>.Instance.GetUserYoukaiList(), CurrentSortKey, CurrentSortBy, SetSortList);
        }
        else
        {
            var itemList = Singleton<UserDataManager>.Instance.GetUserYoukaiList();
            List<UserYoukai> ExclusionYoukaiList = new List<UserYoukai>();
            if (ItemCatalogController.CurrentItemCatalogListData != null)
            {
                foreach (var list in itemList)
                {
                    if (ItemCatalogController.GetNextUIStatus() == ItemCatalogController.UIStatus.ExpUI && IsLevelMax(list))
                    {
                        ExclusionYoukaiList.Add(list);
                    }
                    else if (ItemCatalogController.GetNextUIStatus() == ItemCatalogController.UIStatus.RhythmSkillUpUI && IsRhythmSkillLevelMax(list))
                    {
                        ExclusionYoukaiList.Add(list);
                    }
                    else if (ItemCatalogController.GetNextUIStatus() == ItemCatalogController.UIStatus.AppealLeveUpUI && IsAppealSkillLevelMax(list))
                    {
                        ExclusionYoukaiList.Add(list);
                    }
                }

                foreach (var exclusionYouaki in ExclusionYoukaiList)
                {
                    itemList.RemoveAll(list => { return list.id == exclusionYouaki.id; });
                }
            }
            SortController.Init(itemList, CurrentSortKey, CurrentSortBy, SetSortList);
        }
    }

    /// <summary>
    /// Opens the sort dialog and sorts the current sorted-and-filtered list, not the full user
    /// list.
    /// </summary>
    public void OnSort()
    {
        if(IsTapBan()){ return; }
        SortController = ArtistYoukaiSortController.StartDialog(null, CheckSortAndFilterYoukaiList);
        if (FilterController == null)
        {
            FilterController = new ArtistYoukaiFilterController();
        }
        SortController.Init(SortAndFilterList, SetSortList);
    }

    private void SetSortList(List<UserYoukai> userYoukaiSortList, SortData.SortKey sortKey, SortManager.SortedBy sortBy)
    {
        // Hides the icons for the old key and direction before switching, then shows the icons for
        // the new ones.
        ChangeSortIcon(false);
        CurrentSortKey = (int)sortKey;
        CurrentSortBy = (int)sortBy;
        ChangeSortIcon(true);

        // When no filter dialog is open, SetFilter applies the stored filter so that a new sort
        // keeps it.
        FilterController.Init(userYoukaiSortList, null, null, SetSortListFilter, true);
        if (!IsFilter)
        {
            FilterController.SetFilter();
        }
        YoukaiIdTable.Clear();
        YoukaiIdTable.Add(new List<int>());
        int index = 0;
        // Starts at page 0, which exists even when no card is shown.
        int cardPageNum = 0;
        foreach (var userYoukai in SortAndFilterList)
        {
            // index counts slots on the current page; the 16th youkai resets it to 0 and opens
            // page row 1.
            if (index >= BaseItemListMax)
            {
                index = 0;
                cardPageNum++;
                YoukaiIdTable.Add(new List<int>());
            }
            YoukaiIdTable[cardPageNum].Add(userYoukai.id);
            index++;
        }
    }

    /// <summary>
    /// Each key has two direction icons: key 2 with direction 1 uses SortByIconList[2 * 2 + 1] =
    /// [5].
    /// </summary>
    private void ChangeSortIcon(bool isActive)
    {
        SortKeyIconList[CurrentSortKey].SetActive(isActive);
        SortByIconList[(CurrentSortKey * 2) + CurrentSortBy].SetActive(isActive);
    }

    /// <summary>
    /// isActiveList runs parallel to userYoukaiList, and entry i is kept when its flag is true. A
    /// new list is built, so earlier references to SortAndFilterList are left unchanged.
    /// </summary>
    private void SetSortListFilter(List<UserYoukai> userYoukaiList, bool[] isActiveList, bool[] filterAttributes, bool[] filterInstuments, bool[] filterRarities)
    {
        FilterAttributes = filterAttributes;
        FilterInstruments = filterInstuments;
        SortAndFilterList = new List<UserYoukai>();
        for (int index = 0; index < isActiveList.Length; index++)
        {
            if (isActiveList[index])
            {
                SortAndFilterList.Add(userYoukaiList[index]);
            }
        }
        SetYoukaiArtistCard(SortAndFilterList);
        IsFilter = false;
    }

    /// <summary>
    /// Dialog callback after sorting or filtering. With results, it selects the first card if it is
    /// not already selected and gives that youkai to the item catalog; with none, it clears the
    /// selection and hides the hyphen and detail button.
    /// </summary>
    private void CheckSortAndFilterYoukaiList()
    {
        var check = SortAndFilterList.Count > 0;
        if (check)
        {
            if (ArtistCardList[0].GetComponent<ArtistYoukaiCardController>() == null)
            {
                return;
            }

            var cardController = ArtistCardList[0].GetComponent<ArtistYoukaiCardController>();
            if (CurrentUserYoukai != cardController.GetUserYoukaiData())
            {
                SetActiveHyphenObject(true);
                View.SetActiveDetailButton(true);
                ArtistCardList[0].GetComponent<ArtistYoukaiCardTapEvent>().OnTapYoukaiCard();
            }
            if (ItemCatalogController != null)
            {
                ItemCatalogController.SetYoukaiData(SortAndFilterList[0]);
            }
        }
        else
        {
            CurrentUserYoukai = null;
            SetActiveHyphenObject(false);
            View.SetActiveDetailButton(false);
            if (ItemCatalogController != null)
            {
                ItemCatalogController.SetYoukaiData(null);
            }
        }
    }

    internal void ShowYoukaiPanel(bool isActive)
    {
        ArtistYoukaiPanelObj.SetActive(isActive);
    }

    /// <summary>
    /// In item catalog mode, showing the panel sorts the full user list again, lays the cards out
    /// again, and selects the catalog's youkai again from fresh user data.
    /// </summary>
    internal void ShowRightBasePanel(bool isActive, bool isHideParameter = true)
    {
        RightBaseObj.SetActive(isActive);
        if (isHideParameter)
        {
            ParametersBaseObj.SetActive(isActive);
        }

        // アイテムを使用する場合にソートを再表示(判定未成で実行してはいけない処理)
        if (isActive)
        {
            SortController.Init(Singleton<UserDataManager>.Instance.GetUserYoukaiList(), CurrentSortKey, CurrentSortBy, SetSortList);
            SetYoukaiArtistCard(SortAndFilterList);
            if (ItemCatalogController.GetCurrentSelectedYoukai() != null)
            {
                var userYoukai = Singleton<UserDataManager>.Instance.GetUserYoukai(ItemCatalogController.GetCurrentSelectedYoukai().id);
                SetYoukaiData(userYoukai);
            }
        }
        // The detail button shows when parameters were left alone (isHideParameter false) or when
        // the catalog has a youkai selected.
        View.SetActiveDetailButton(isHideParameter == false || ItemCatalogController.GetCurrentSelectedYoukai() != null);
    }

    internal void ShowStatusBasePanel(bool isActive)
    {
        StatusBaseObj.SetActive(isActive);
    }

    /// <summary>
    /// Vector3.zero means restore the saved position, so the icon can never be placed at the exact
    /// origin.
    /// </summary>
    internal void SetArtistIconObjPos(Vector3 pos)
    {
        if (pos != Vector3.zero)
        {
            ArtistIconObj.transform.position = pos;
        }
        else 
        {
            ArtistIconObj.transform.position = CurrentArtistIconObjPos;
        }
    }

    /// <summary>
    /// Compares the youkai's level with the maximum for its youkai_id from the parameter database.
    /// </summary>
    private bool IsLevelMax(UserYoukai userYoukai)
    {
        int levelMax = YoukaiParameterDatabase.GetLevelMax(userYoukai.youkai_id);
        return userYoukai.level >= levelMax;
    }

    /// <summary>
    /// Compares the current skill_level with the game constant USER_YOUKAI_SKILL_LEVEL_MAX.
    /// </summary>
    private bool IsRhythmSkillLevelMax(UserYoukai userYoukai)
    {
        int skillLevelMax = userYoukai.skill_level;
        int userMaxLevel = GameConstantDatabase.Get("USER_YOUKAI_SKILL_LEVEL_MAX").ToInt();
        return skillLevelMax >= userMaxLevel;
    }

    /// <summary>
    /// Compares the current appeal_level with the game constant USER_YOUKAI_APPEAL_LEVEL_MAX.
    /// </summary>
    private bool IsAppealSkillLevelMax(UserYoukai userYoukai)
    {
        int appealLevelMax = userYoukai.appeal_level;
        int userMaxLevel = GameConstantDatabase.Get("USER_YOUKAI_APPEAL_LEVEL_MAX").ToInt();
        return appealLevelMax >= userMaxLevel;
    }

    internal void SetActiveHyphenObject(bool isActive)
    {
        View.SetActiveHyphenObject(isActive);
    }

    internal void UpdateSelectYoukaiParam( UserYoukai userYoukai, bool isUpdateCard)
    {
        View.SetSelectYoukai(userYoukai, isUpdateCard);
    }
    
    internal bool GetIsModelLoading()
    {
        return View.GetIsModelLoading();
    }

    internal void SetArrowBgTransform(bool isExpView)
    {
        View.SetArrowBgTransform(isExpView);
    }

    /// <summary>
    /// FilterController and SortController are tested through their conversion to bool, and
    /// ScriptController by a null check; any of them set makes Update ignore the back key.
    /// </summary>
    internal bool IsOpenDialog()
    {
        return FilterController || SortController || ScriptController != null;
    }

    static readonly string OneTimeTutorialScriptName = "Test/ScriptData/OneTimeTutorialItemCatalog";
}
