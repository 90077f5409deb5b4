/*
 * Drives an item catalog screen as a small state machine over UIStatus: the player picks an item,
 * then a youkai, then reaches an experience or skill-up panel run by other controllers. Init waits
 * for two sprite atlases, builds the item list through LoadItemData and registers
 * OnClickBackButton with the common UI. OnClickDecision runs TransitionNextUI to step forward, and
 * OnClickBackButton steps back one state. Both read and write the shared CurrentUIStatus,
 * NextUIStatus and CurrentSelectYoukai. IsTapBan gates input, including item clicks from
 * ItemCatalogItemUIController and the back key handled in Update.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using MasterData;
public class ItemCatalogController : MonoBehaviour
{
    /// <summary>
    /// Set only at the end of Init; until then IsTapBan reports true, so taps are ignored.
    /// </summary>
    public bool IsInit { get; private set; }
    /// <summary>
    /// Cleared while a back step or forward transition runs, so repeated taps cannot start a second
    /// one.
    /// </summary>
    public bool IsCanTap { get; private set; }

    [SerializeField] private GameObject RootPanel;
    [SerializeField] private GameObject ExpPanel;
    [SerializeField] private GameObject DecisionButton;
    [SerializeField] private GameObject DecisionButtonMask;

    internal ArtistYoukaiCatalogController YoukaiCatalogController;

    /// <summary>
    /// Holds one controller per list entry; LoadItemData destroys and rebuilds all of them on each
    /// call, and an entry's index here matches its slot in ItemListPosList.
    /// </summary>
    private List<ItemCatalogItemUIController> ListControllerList;

    /// <summary>
    /// Holds the item currently chosen in the list. It is null when the list ends up empty, and its
    /// Count decides whether DecisionButtonMask covers the decision button.
    /// </summary>
    internal ItemCatalogListData CurrentItemCatalogListData;
    [SerializeField] private ItemCatalogDescriptionController DescriptionController;
    [SerializeField] private ItemCatalogExpController ExpController;
    [SerializeField] private ItemCatalogSkillUpUIController SkillUpUIControlle;
    private DialogItemCatalogWindowController ItemDialogController;

    internal enum UIStatus
    {
        ItemUISelectUI,
        YoukaiSelectUI,
        ExpUI,
        RhythmSkillUpUI,
        AppealLeveUpUI,
    }
    /// <summary>
    /// Starts at ItemUISelectUI, the enum's first member and so the field's default value.
    /// </summary>
    private UIStatus CurrentUIStatus;
    private static readonly string ItemListPrefabPath = "Prefabs/ItemCatalog/ItemList";
    /// <summary>
    /// Chosen from the item's Function when leaving item select, and applied on the next decision
    /// made in youkai select.
    /// </summary>
    private UIStatus NextUIStatus = UIStatus.YoukaiSelectUI;
    private UserYoukai CurrentSelectYoukai;
    private bool IsFirstSelectYoukai = true;

    [SerializeField] private GameObject MainTitleObj;
    [SerializeField] private GameObject SubTitleObj;
    [SerializeField] private Transform[] ItemListPosList;
    [SerializeField] private Canvas ItemCatalogCanvas;

    private SceneCommonUIController CommonUIController = null;
    /// <summary>
    /// True while a dialog opened by ShowLevelMaxDialog or ShowItemCutDialog is showing; Update
    /// ignores the back key meanwhile.
    /// </summary>
    private bool IsOpenItemDiaog = false;
    private Button BackButton = null;

    // Use this for initialization
    internal IEnumerator Init(ArtistYoukaiCatalogController artistYoukaiCatalogController, SceneCommonUIController commonUIController, Button backButton)
    {
        // Loading starts for both the item icon and number text atlases. The loop then yields one
        // frame at a time until both report finished, because LoadItemData and the description
        // panel fetch sprites from them.
        ItemCatalogCanvas.worldCamera = Camera.main;
        BackButton = backButton;

        YoukaiCatalogController = artistYoukaiCatalogController;

        Singleton<AtlasDataManager>.Instance.Init(AtlasDataManager.Category.ItemIcon);
        Singleton<AtlasDataManager>.Instance.Init(AtlasDataManager.Category.TextNumber);

        while (true)
        {
            if (Singleton<AtlasDataManager>.Instance.IsInitEnd(AtlasDataManager.Category.ItemIcon)
                && Singleton<AtlasDataManager>.Instance.IsInitEnd(AtlasDataManager.Category.TextNumber))
            {
                break;
            }
            yield return 0;
        }

        LoadItemData();
        CommonUIController = commonUIController;
        CommonUIController.SetBackCallBack(OnClickBackButton, false);

        // Both flags become true only here, so item clicks triggered inside LoadItemData above are
        // ignored by IsTapBan.
        IsInit = true;
        IsCanTap = true;
        yield break;
    }

    /// <summary>
    /// With isInit true, the first item of the sorted list becomes selected. With false, the
    /// current selection is kept by ID and replaced with freshly loaded data, so counts changed by
    /// using an item show up.
    /// </summary>
    private void LoadItemData(bool isInit = true)
    {
        if (ListControllerList == null)
        {
            ListControllerList = new List<ItemCatalogItemUIController>();
        }

        foreach (ItemCatalogItemUIController ctrl in ListControllerList)
        {
            Destroy(ctrl.gameObject);
        }
        ListControllerList.Clear();
        // The description panel is reset to its placeholder first, so an empty list leaves it
        // showing question marks.
        DescriptionController.Init();

        List<UserItem> AllItemList = new List<UserItem>();

        // Each fixed ID is added with a count of zero only when the user list has no entry for it,
        // so these items appear even when none are owned.
        AllItemList.Add(new UserItem(3002, 0));
        AllItemList.Add(new UserItem(3003, 0));
        AllItemList.Add(new UserItem(3004, 0));
        AllItemList.Add(new UserItem(3005, 0));
        AllItemList.Add(new UserItem(4001, 0));
        AllItemList.Add(new UserItem(5001, 0));

        List<UserItem> UserItemList = Singleton<UserDataManager>.Instance.GetUserItemList();
        for (int i = 0; i < AllItemList.Count; i++)
        {
            bool IsNothingItem = false;
            for (int j = 0; j < UserItemList.Count; j++)
            {
                // ユーザーアイテムIDリストがアイテム数０の場合も表示させる
                if (UserItemList[j].item_id == AllItemList[i].item_id)
                {
                    IsNothingItem = true;
                    break;
                }
            }
            if (!IsNothingItem)
            {
                UserItemList.Add(AllItemList[i]);
            }
        }

        // ID順に昇順で並び替え
        UserItemList.Sort((x, y) => x.item_id - y.item_id);

        if (UserItemList.Count > 0)
        {
            for (int i = 0; i < UserItemList.Count; ++i)
            {
                DecisionButton.SetActive(true);

                ItemCatalogListData ListData = new ItemCatalogListData();
                ListData.Init(UserItemList[i]);

                if (isInit)
                {
                    // On an initial load only the first sorted item becomes current, and the mask
                    // covers the decision button when that item's count is zero.
                    if (i == 0)
                    {
                        ListData.Init(UserItemList[0]);
                        CurrentItemCatalogListData = ListData;
                        DecisionButtonMask.SetActive(CurrentItemCatalogListData.Count == 0);
                    }
                }
                else
                {
                    // On a reload the previously selected ID is matched, so
                    // CurrentItemCatalogListData points at the fresh data with the new count.
                    if (ListData.ID == CurrentItemCatalogListData.ID)
                    {
                        CurrentItemCatalogListData = ListData;
                    }
                }

                // Entry i is placed on slot i of ItemListPosList, so that array needs a slot for
                // every listed item.
                GameObject NewItemList = CreateItemList(i);
                ListControllerList.Add(NewItemList.GetComponent<ItemCatalogItemUIController>());
                ListControllerList[i].Init(this, ListData, SetSelectedPanel);

                // OnClick is ignored while IsTapBan is true, which holds during Init and during
                // OnClickBackButton; in those cases the selection mark comes from the entry's own
                // Init.
                if (ListControllerList[i].ID == CurrentItemCatalogListData.ID)
                {
                    ListControllerList[i].OnClick();
                }
            }
            // The description shows the current item after the loop, whether or not the OnClick
            // above went through.
            DescriptionController.UpdateContent(CurrentItemCatalogListData);
        }
        else
        {
            // With no items there is nothing to confirm, so the decision button is hidden and the
            // selection cleared.
            DecisionButton.SetActive(false);
            CurrentItemCatalogListData = null;
        }
    }

    /// <summary>
    /// Loads the list prefab from Resources on each call and parents it to RootPanel. It then
    /// copies local scale and position from the slot at index, so the values are relative to
    /// RootPanel.
    /// </summary>
    private GameObject CreateItemList(int index)
    {
        GameObject ItemListPrefab = Instantiate(Resources.Load(ItemListPrefabPath)) as GameObject;
        ItemListPrefab.transform.SetParent(RootPanel.transform);
        ItemListPrefab.transform.localScale = ItemListPosList[index].transform.localScale;
        ItemListPrefab.transform.localPosition = ItemListPosList[index].localPosition;

        return ItemListPrefab;
    }

    /// <summary>
    /// This is the callback handed to each list entry. It clears the highlight on every entry
    /// without touching NEW badges, stores the choice and updates the description; the tapped entry
    /// re-marks itself afterwards in its own OnClick.
    /// </summary>
    public void SetSelectedPanel(ItemCatalogListData itemCatalogListData)
    {
        for (int i = 0; i < ListControllerList.Count; i++)
        {
            ListControllerList[i].SetSelectedPanel(false);
        }

        SetItemCollectionListData(itemCatalogListData);
        DescriptionController.UpdateContent(itemCatalogListData);
    }

    public void SetItemCollectionListData(ItemCatalogListData itemCatalogListData)
    {
        CurrentItemCatalogListData = itemCatalogListData;
        // A count below one masks the decision button, so an item with none owned cannot be
        // confirmed.
        DecisionButtonMask.SetActive(CurrentItemCatalogListData.Count < 1);
    }

    /// <summary>
    /// The net effect is that the mask is shown exactly when no youkai is selected.
    /// </summary>
    internal void SetYoukaiData(UserYoukai userYoukai)
    {
        CurrentSelectYoukai = userYoukai;

        if (DecisionButtonMask.activeSelf)
        {
            DecisionButtonMask.SetActive(false);
        }

        if (CurrentSelectYoukai == null)
        {
            DecisionButtonMask.SetActive(true);
        }
    }

    /// <summary>
    /// Steps back one UIStatus. Item select leaves the scene, youkai select returns to the item
    /// list, and the exp or skill-up panels return to youkai select.
    /// </summary>
    public void OnClickBackButton()
    {
        if (IsTapBan())
        {
            return;
        }

        IsCanTap = false;
        // Every branch except leaving item select clears the decision mask once it has run.
        bool IsDecisionButtonMask = true;
        switch (CurrentUIStatus)
        {
            ////アイテムカタログから戻る処理
            case UIStatus.ItemUISelectUI:
                IsDecisionButtonMask = false;
                // No scene change starts while another is loading. The previous scene name decides
                // between returning to music select with its stored delivery data and the
                // previous-scene path that opens the menu.
                if (!Singleton<GameSceneManager>.Instance.IsLoading())
                {
                    if (GameSceneName.MusicSelect == Singleton<GameSceneManager>.Instance.GetPrevSceneName())
                    {
                        Singleton<GameSceneManager>.Instance.ChangeScene(GameSceneName.MusicSelect, Singleton<GameSceneManager>.Instance.MusicSelectDeliveryData, false, true, true, false);
                    }
                    else
                    {
                        Singleton<GameSceneManager>.Instance.ChangePreSceneAndOpenMenu();
                    }
                }
                break;

            ////妖怪アーティスト育成画面からアイテム選択に戻る処理
            case UIStatus.YoukaiSelectUI:
                // The list is reloaded with isInit false, so the same item stays selected with
                // up-to-date counts.
                LoadItemData(false);
                YoukaiCatalogController.ShowYoukaiPanel(false);
                RootPanel.SetActive(true);
                SubTitleObj.SetActive(false);
                MainTitleObj.SetActive(true);
                CurrentUIStatus = UIStatus.ItemUISelectUI;
                break;

            ////アイテムによる妖怪アーティスト育成から妖怪アーティスト育成画面へ戻る処理
            case UIStatus.ExpUI:
                CurrentUIStatus = UIStatus.YoukaiSelectUI;
                YoukaiCatalogController.ShowYoukaiPanel(true);
                YoukaiCatalogController.ShowStatusBasePanel(true);
                YoukaiCatalogController.ShowRightBasePanel(true, true);
                YoukaiCatalogController.SetArrowBgTransform(false);
                ExpController.gameObject.SetActive(false);
                DecisionButton.SetActive(true);
                break;

            ////アイテムによる妖怪スキル画面から妖怪アーティスト育成画面へ戻る処理
            default:
                // Reached from RhythmSkillUpUI and AppealLeveUpUI.
                CurrentUIStatus = UIStatus.YoukaiSelectUI;
                YoukaiCatalogController.ShowYoukaiPanel(true);
                YoukaiCatalogController.ShowRightBasePanel(true, true);
                SkillUpUIControlle.gameObject.SetActive(false);
                DecisionButton.SetActive(true);
                break;
        }
        if (IsDecisionButtonMask)
        {
            DecisionButtonMask.SetActive(false);
        }
        CommonUIController.SetBackCallBack(OnClickBackButton,true);
        IsCanTap = true;
    }

    public void OnClickDecision()
    {
        if (IsTapBan())
        {
            return;
        }

        StartCoroutine(TransitionNextUI());
    }

    /// <summary>
    /// Steps forward one UIStatus once the decision button's click motion has ended and no youkai
    /// model is loading; the header mask is on during that wait.
    /// </summary>
    private IEnumerator TransitionNextUI()
    {
        UIButtonClickMotion clickMotion = DecisionButton.GetComponent<UIButtonClickMotion>();
        IsCanTap = false;

        Singleton<HeaderManager>.Instance.SetMask(true);
        while (!clickMotion.IsMotionEnd() || YoukaiCatalogController.GetIsModelLoading())
        {
            yield return 0;
        }
        Singleton<HeaderManager>.Instance.SetMask(false);

        switch (CurrentUIStatus)
        {
            //// アイテムカタログからアイテム選択→妖怪選択に行く処理
            case UIStatus.ItemUISelectUI:
                if (IsFirstSelectYoukai) IsFirstSelectYoukai = false;
                // If the current item has no count left, the screen stays on item select and taps
                // are re-enabled without changing state.
                if (!IsHaveMoreItem(CurrentItemCatalogListData.ID))
                {
                    IsShowItemCutDialog(CurrentItemCatalogListData.ID);
                    IsCanTap = true;
                    yield break;
                }

                CurrentUIStatus = UIStatus.YoukaiSelectUI;
                // The item's Function picks the panel reached after choosing a youkai: 3 gives
                // ExpUI, 4 gives RhythmSkillUpUI and 5 gives AppealLeveUpUI. Any other value
                // leaves NextUIStatus as it was.
                switch (CurrentItemCatalogListData.Function)
                {
                    //レベルアップ
                    case 3:
                        NextUIStatus = UIStatus.ExpUI;
                        break;

                    //知名度アップ
                    case 5:
                        NextUIStatus = UIStatus.AppealLeveUpUI;
                        break;

                    //リズムスキルアップ
                    case 4:
                        NextUIStatus = UIStatus.RhythmSkillUpUI;
                        break;
                }

                // Clearing the selected youkai makes the check after the switch mask the decision
                // button until SetYoukaiData supplies one.
                CurrentSelectYoukai = null;

                SubTitleObj.SetActive(true);
                MainTitleObj.SetActive(false);
                RootPanel.SetActive(false);
                YoukaiCatalogController.ShowYoukaiPanel(true);
                YoukaiCatalogController.ShowStatusBasePanel(true);
                YoukaiCatalogController.ShowRightBasePanel(true, true);
                YoukaiCatalogController.ResetSelectedPanel();
                YoukaiCatalogController.SetActiveHyphenObject(false);
                break;

            ////妖怪アーティストの次画面へ遷移していく処理
            case UIStatus.YoukaiSelectUI:
                // Without a selected youkai, a dialog asks the player to choose one and the state
                // does not change.
                if (CurrentSelectYoukai == null)
                {
                    IsCanTap = true;
                    DialogController errDialog = null;
                    errDialog = DialogController.StartDialog("アイテムを使用する妖怪を選択してください。"
                    , () =>
                    {
                        errDialog.CloseDialog();

                    });
                    yield break;
                }

                DecisionButton.SetActive(false);
                // NextUIStatus, set when the item was confirmed, decides which panel opens.
                CurrentUIStatus = NextUIStatus;
                switch (CurrentUIStatus)
                {
                    ////アイテムによる妖怪アーティスト育成処理
                    case UIStatus.ExpUI:
                        YoukaiCatalogController.ShowRightBasePanel(false, false);
                        CurrentUIStatus = UIStatus.ExpUI;
                        YoukaiCatalogController.ShowStatusBasePanel(false);
                        YoukaiCatalogController.SetArrowBgTransform(true);
                        ExpController.gameObject.SetActive(true);
                        // The callback given to ExpController fetches the selected youkai again
                        // from UserDataManager by its id and passes it to the youkai catalog, so
                        // the shown data is current.
                        ExpController.Init(this, () =>
                        {
                            UserYoukai youkai = Singleton<UserDataManager>.Instance.GetUserYoukai(GetCurrentSelectedYoukai().id);
                            YoukaiCatalogController.SetYoukaiData(youkai);
                        });
                        break;

                    ////アイテムによるスキル強化画面へ遷移する処理（リズムスキル）
                    case UIStatus.RhythmSkillUpUI:
                        YoukaiCatalogController.ShowRightBasePanel(false, false);
                        CurrentUIStatus = UIStatus.RhythmSkillUpUI;
                        SkillUpUIControlle.gameObject.SetActive(true);
                        SkillUpUIControlle.Init(this, ItemId.RhythmSkillUp);
                        break;

                    ////アイテムによるスキル強化画面へ遷移する処理（トークスキル）
                    case UIStatus.AppealLeveUpUI:
                        YoukaiCatalogController.ShowRightBasePanel(false, false);
                        CurrentUIStatus = UIStatus.AppealLeveUpUI;
                        SkillUpUIControlle.gameObject.SetActive(true);
                        SkillUpUIControlle.Init(this, ItemId.AppealSkillUp);
                        break;
                }
                break;
        }

        // Only the item select path gets here with no youkai, since the youkai select path returns
        // early without one.
        if (CurrentSelectYoukai == null)
        {
            YoukaiCatalogController.SetActiveHyphenObject(false);
            DecisionButtonMask.SetActive(true);
        }
        CommonUIController.SetBackCallBack(OnClickBackButton,true);
        IsCanTap = true;

        yield break;
    }

    /// <summary>
    /// Input is blocked before Init ends, while a transition runs, while a youkai model loads, and
    /// whenever more than one finger touches the screen.
    /// </summary>
    public bool IsTapBan()
    {
        if (!IsInit || !IsCanTap || YoukaiCatalogController.GetIsModelLoading())
        {
            return true;
        }
        if (Input.touchCount > 1)
        {
            return true;
        }
        return false;
    }

    internal UserYoukai GetCurrentSelectedYoukai()
    {
        return CurrentSelectYoukai;
    }

    /// <summary>
    /// CurrentSelectYoukai must be set. ExpUI compares level with the master level cap, while the
    /// skill panels compare skill_level or appeal_level with game constants; e.g. appeal_level 5
    /// against a cap of 5 returns true. Any other status leaves both at 0 and returns true.
    /// </summary>
    internal bool IsShowLevelMaxDialog(UIStatus uiStatus)
    {
        UserYoukai youkai = Singleton<UserDataManager>.Instance.GetUserYoukai(CurrentSelectYoukai.id);
        MasterData.Youkai m_youkai = Database<MasterData.Youkai>.Get(CurrentSelectYoukai.youkai_id);
        int level = 0;
        int maxLevel = 0;
        if (uiStatus == UIStatus.ExpUI)
        {
            level = youkai.level;
            maxLevel = YoukaiParameterDatabase.GetLevelMax(CurrentSelectYoukai.youkai_id);
        }
        if (uiStatus == UIStatus.RhythmSkillUpUI)
        {
            level = youkai.skill_level;
            maxLevel = GameConstantDatabase.Get("USER_YOUKAI_SKILL_LEVEL_MAX").ToInt();
        }
        if (uiStatus == UIStatus.AppealLeveUpUI)
        {
            level = youkai.appeal_level;
            maxLevel = GameConstantDatabase.Get("USER_YOUKAI_APPEAL_LEVEL_MAX").ToInt();
        }
        return level >= maxLevel;
    }

    /// <summary>
    /// The close handler returns to youkai select with no youkai chosen, hides the exp and skill-up
    /// panels and masks the decision button; closeCallback is passed to CloseWindow.
    /// </summary>
    internal void ShowLevelMaxDialog(UIStatus uiStatus, System.Action closeCallback = null)
    {
        string name = CurrentItemCatalogListData.ItemName;
        UserYoukai youkai = Singleton<UserDataManager>.Instance.GetUserYoukai(CurrentSelectYoukai.id);
        MasterData.Youkai m_youkai = Database<MasterData.Youkai>.Get(CurrentSelectYoukai.youkai_id);
        if (uiStatus == UIStatus.ExpUI)
        {
            // On the exp panel a fixed item name replaces the current item's name.
            name = "けいけんちだま";
        }
        IsOpenItemDiaog = true;
        ItemDialogController = DialogItemCatalogWindowController.StartDialog("妖怪アーティストのレベルがMAXになりました。\n「" + name + "」を使用できません。\n\nべつの妖怪アーティストを選択してください。"
        , 0
        , () =>
        {
            CurrentUIStatus = UIStatus.YoukaiSelectUI;
            IsOpenItemDiaog = false;
            ItemDialogController.CloseWindow(()=>
            {
                if (closeCallback != null)
                {
                    closeCallback();
                }
            });
            CurrentSelectYoukai = null;
            YoukaiCatalogController.SetArrowBgTransform(false);
            ExpController.gameObject.SetActive(false);
            SkillUpUIControlle.gameObject.SetActive(false);
            YoukaiCatalogController.ShowStatusBasePanel(true);
            YoukaiCatalogController.SetActiveHyphenObject(false);
            YoukaiCatalogController.ShowRightBasePanel(true, true);
            DecisionButton.SetActive(true);
            DecisionButtonMask.SetActive(true);
        });
    }

    /// <summary>
    /// Does nothing while items remain. Otherwise its dialog's close handler goes back to item
    /// select through BackItemSelect and passes closeCallback to CloseWindow; exp items all share
    /// one fixed display name.
    /// </summary>
    internal void ShowItemCutDialog(int itemId, System.Action closeCallback = null)
    {
        if (!IsHaveMoreItem(itemId))
        {
            string  name = Database<MasterData.Item>.Get(itemId).Name();
            if(ItemDatabase.IsExpItem(itemId)) 
            {
                name = "けいけんちだま";
            }
            IsOpenItemDiaog = true;
            ItemDialogController = DialogItemCatalogWindowController.StartDialog("「" + name + "」の\n所持数がゼロになりました。\n\nもちもの画面で\n使用したいアイテムをもう一度選択してください。"
            , 1
            , () =>
            {
                IsOpenItemDiaog = false;
                ItemDialogController.CloseWindow(()=>
                {
                    if (closeCallback != null)
                    {
                        closeCallback();
                    }
                });
                BackItemSelect();
            });
        }
    }

    /// <summary>
    /// Returns true when no count remains, without showing any dialog.
    /// </summary>
    internal bool IsShowItemCutDialog(int itemId)
    {
        return !IsHaveMoreItem(itemId);
    }

    /// <summary>
    /// Searches the user item list for CurrentItemCatalogListData.ID and returns true only if that
    /// entry's count is above zero; no entry, or a zero count, gives false.
    /// </summary>
    private bool IsHaveMoreItem(int itemId)
    {
        IList<UserItem> list = Singleton<UserDataManager>.Instance.GetUserItemList();
        foreach (var item in list)
        {
            if (item.item_id == CurrentItemCatalogListData.ID)
            {
                if (item.item_count > 0)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Returns to the item list, reloading it with the current item kept selected, and clears the
    /// chosen youkai.
    /// </summary>
    private void BackItemSelect()
    {
        YoukaiCatalogController.SetArrowBgTransform(false);
        ExpController.gameObject.SetActive(false);
        SkillUpUIControlle.gameObject.SetActive(false);
        YoukaiCatalogController.ShowYoukaiPanel(false);
        LoadItemData(false);
        SubTitleObj.SetActive(false);
        MainTitleObj.SetActive(true);
        RootPanel.SetActive(true);
        CurrentSelectYoukai = null;
        CurrentUIStatus = UIStatus.ItemUISelectUI;
    }

    /// <summary>
    /// While youkai info is open, the decision button and subtitle are hidden; closing shows both
    /// again.
    /// </summary>
    internal void ChangeYoukaiInfoUI(bool isOpen)
    {
        if (isOpen)
        {
            DecisionButton.SetActive(false);
            SubTitleObj.SetActive(false);
        }
        else
        {
            DecisionButton.SetActive(true);
            SubTitleObj.SetActive(true);
        }
    }

    internal void SetBackCallBack()
    {
        CommonUIController.SetBackCallBack(OnClickBackButton,true);
    }

    internal UIStatus GetCurrentUIStatus()
    {
        return CurrentUIStatus;
    }

    internal UIStatus GetNextUIStatus()
    {
        return NextUIStatus; 
    }
    /// <summary>
    /// Disabling also grays out the button and its text image and turns off its click motion and
    /// sound.
    /// </summary>
    internal void SetActiveCommonBackButton(bool isActive)
    {
        CommonUIController.CommonBackButton.interactable = isActive;
        ColorManager.GrayOutImage(CommonUIController.CommonBackButton.image, !isActive);
        ColorManager.GrayOutImage(CommonUIController.CommonBackButtonTextImage, !isActive);
        CommonUIController.CommonBackButton.GetComponent<UIButtonClickMotion>().enabled = isActive;
        CommonUIController.CommonBackButton.GetComponent<UIButtonClickSound>().enabled = isActive;
    }

    /// <summary>
    /// When cTouchUtil.IsBackKeyDown reports true, the back key becomes a tap on BackButton, so it
    /// takes the same path as the on-screen button. This happens only when no scene change, tap
    /// ban, dialog, instrument change dialog, exp count-up or skill-up tap ban is in effect.
    /// </summary>
    private void Update()
    {
        if (cTouchUtil.IsBackKeyDown())
        {
            if (!Singleton<GameSceneManager>.Instance.IsChangingScene
            && !IsTapBan()
            && !YoukaiCatalogController.IsOpenDialog())
            {
                if (null == ItemDialogController || !ItemDialogController.isActiveAndEnabled)
                {
                    if (!ExpController.IsOpenInstrumentChangeDialog
                    && !IsOpenItemDiaog
                    && !ExpController.IsExpCountUp()
                    && !SkillUpUIControlle.IsTapBan())
                    {
                        cTouchUtil.EmulateTapButton(BackButton);
                    }
                }
            }
        }
    }
}
