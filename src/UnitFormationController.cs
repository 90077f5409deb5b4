/*
 * Runs the unit formation screen, where the player edits the line-ups of five units by dragging
 * youkai cards between the unit slots of the current unit and a paged collection panel below them.
 * Init loads the saved units into two parallel lists of user youkai ids: OriginalUnitList stays as
 * loaded and WorkUnitList takes every edit. The decide button stays disabled until the two lists
 * differ. Drags are identified by integer ids: slots use 0 to 9 and collection cards use 100 plus
 * their list index. Enter and exit callbacks preview stat changes, drop callbacks rewrite
 * WorkUnitList and redraw. Sorting, filtering, the detail screen and a one-time tutorial feed the
 * same panel-building path, CreateIconPanel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class UnitFormationController : UseSceneBase {
    public bool IsInit {
        get;
        private set;
    }

    [SerializeField]
    private GameObject DragCanvas;
    [SerializeField]
    private GameObject DragPanel;
    [SerializeField]
    private CanvasScaler DragCanvasScaler;
    [SerializeField]
    private GameObject[] UnitSelectPageIconObjectList;
    [SerializeField]
    private GameObject[] UnitSelectPageNumberObjectList;
    [SerializeField]
    private Text UnitNameText;
    [SerializeField]
    private List<Image> HpNumberImageList;
    [SerializeField]
    private List<Image> PerformanceNumberImageList;
    [SerializeField]
    private List<Image> TechnicNumberImageList;
    [SerializeField]
    private ArtistYoukaiCardController[] UnitYoukaiIconComponentList;
    [SerializeField]
    private GameObject[] UnitDragDropObjectList;
    [SerializeField]
    private Image[] UnitYoukaiNameImageList;
    [SerializeField]
    private GameObject[] UnitYoukaiAttributeBgImageList0;
    [SerializeField]
    private GameObject[] UnitYoukaiAttributeBgImageList1;
    [SerializeField]
    private GameObject[] UnitYoukaiAttributeBgImageList2;
    [SerializeField]
    private GameObject[] UnitYoukaiAttributeBgImageList3;
    [SerializeField]
    private GameObject[] UnitYoukaiAttributeBgImageList4;
    [SerializeField]
    private Text YoukaiHolderInformationText;
    [SerializeField]
    private GameObject YoukaiIconPanelScrollContent;
    [SerializeField]
    private cScrollRectSnapController ScrollRectSnapController;
    [SerializeField]
    private GameObject PageControlRawObject;
    [SerializeField]
    private GameObject PageIconRootObject;
    [SerializeField]
    private Image[] HolderYoukaiNumberImageList;
    [SerializeField]
    private Image[] UpPerformanceNumberImageList;
    [SerializeField]
    private Image[] DownPerformanceNumberImageList;
    [SerializeField]
    private Image[] UpTechnicNumberImageList;
    [SerializeField]
    private Image[] DownTechnicNumberImageList;
    [SerializeField]
    private Image[] UpHpNumberImageList;
    [SerializeField]
    private Image[] DownHpNumberImageList;
    [SerializeField]
    private GameObject UpPerformanceNumberObject;
    [SerializeField]
    private GameObject DownPerformanceNumberObject;
    [SerializeField]
    private GameObject UpTechnicNumberObject;
    [SerializeField]
    private GameObject DownTechnicNumberObject;
    [SerializeField]
    private GameObject UpHpNumberObject;
    [SerializeField]
    private GameObject DownHpNumberObject;
    [SerializeField]
    private Button DecideButton;
    [SerializeField]
    private Image DecideTextImage;
    [SerializeField]
    private SceneCommonUIController CommonUIController;
    [SerializeField]
    private ArtistYoukaiInformationController InformationController;
    [SerializeField]
    private GameObject[] AnchorRootList;
    [SerializeField]
    private GameObject Mask;
    
    private UnitFormationDelivery ReceiveDeliveryData;
    private UnitFormationDelivery.Type CurrentType;
    private int ReceiveMusicId;
    private int ReceiveMusicScoreId;
    private int ReceiveStageCode;
    private int ReceiveStageID;
    private int ReceiveStageIconIndex;
    private int ReceiveDifficulty;
    private int ReceiveSortNumber;
    private int CurrentPageIndex;
    /// <summary>
    /// Base drag/drop id for unit slots, set to 0 in the constructor, so slot index and drag id are
    /// equal (slot 2 has id 2).
    /// </summary>
    private readonly int UnitDragDropBaseIdStart;

    /// <summary>
    /// Prefix joined with the master youkai FileKeyword to form the key of the name image loaded
    /// for each unit slot.
    /// </summary>
    private readonly string YoukaiNamePath = "YoukaiArtistName_";
    private ArtistYoukaiFilterController FilterController;
    private ArtistYoukaiSortController SortController;
    private int CurrentSortKey;
    private int CurrentSortBy;
    [SerializeField]
    private GameObject[] SortKeyIconList;
    [SerializeField]
    private GameObject[] SortByIconList;
    /// <summary>
    /// Card in the collection panel that was last tapped or dragged; it drives the detail button
    /// and the selection highlight, and is null when nothing is selected.
    /// </summary>
    private GameObject LastSelectYoukaiCardObject;

    private readonly string YoukaiIconPanelListItemPrefabPath = "Prefabs/UnitFormation/UnitFormationYoukaiIconPanelListItem";
    /// <summary>
    /// Scale and alpha applied to the ghost copies that follow the finger while dragging.
    /// </summary>
    private readonly Vector3 DragObjectScale = new Vector3(1.5f, 1.5f, 1.5f);
    private readonly float DragObjectAlpha = 0.5f;
    /// <summary>
    /// Id ranges that IsUnitObject and IsHolderObject test: slots take 0..9 and collection cards
    /// take 100..999, so a card at list index 7 gets id 107 and maps back to index 107 - 100 = 7.
    /// </summary>
    private readonly int UnitDragDropBaseIdMax = 9;
    private readonly int HolderDragDropBaseIdStart = 100;
    private readonly int HolderDragDropBaseIdMax = 999;
    /// <summary>
    /// Number of cards placed on one collection page before CreateIconPanel starts a new page.
    /// </summary>
    private readonly int YoukaiIconMax = 15;
    /// <summary>
    /// Every unit slot name image is scaled to this height in pixels, keeping its aspect ratio.
    /// </summary>
    private readonly float YoukaiNameImageHeight = 41f;

    /// <summary>
    /// Indexed by unit (position after sorting by unit_no) and then slot, holding user youkai ids.
    /// OriginalUnitList is the saved state and WorkUnitList is edited in place by drops; comparing
    /// them decides whether there are unsaved changes.
    /// </summary>
    private List<List<int>> OriginalUnitList;
    private List<List<int>> WorkUnitList;

    [SerializeField]
    private Button DetailButton;
    [SerializeField]
    private Image DetailButtonImage;

    /// <summary>
    /// Index of the collection page currently shown, updated from the snap scroll callback;
    /// highlight methods only light cards whose youkai_id is in YoukaiIconPanelIdTable for this
    /// page.
    /// </summary>
    private int CurrentYoukaiCardPanelPage;
    /// <summary>
    /// SameDragCount and IsSameDrag track extra drags that begin on the object already being
    /// dragged. ScrollCount and IsScroll track finger drags on the collection scroll so card drags
    /// and page changes do not overlap.
    /// </summary>
    private int SameDragCount;
    private bool IsSameDrag;
    private int ScrollCount;
    private bool IsScroll;
    [SerializeField]
    private Button BackButton;
    private ScenarioScriptController ScriptController;
    private DialogController ChangeCautionDialog;
    /// <summary>
    /// Set while the sort or filter dialog is open; IsTapBan then rejects taps until the dialog's
    /// close callback clears it.
    /// </summary>
    private bool IsOpenDialog;

    /// <summary>
    /// Sets the readonly slot base id to 0, which makes slot index and slot drag id the same number
    /// throughout.
    /// </summary>
    public UnitFormationController() : base() {
        this.UnitDragDropBaseIdStart = 0;
    }

    /// <summary>
    /// Copies the values handed over by the previous scene so OnBackScene can pass them back to
    /// UnitSelect. When the delivery is missing or of another type, the cast gives null and the
    /// type falls back to UnspecifiedScene with stage, difficulty, sort and music values set to 0.
    /// </summary>
    private void GetDeliveryData() {
        ReceiveDeliveryData = Singleton<GameSceneManager>.Instance.DeliveryData as UnitFormationDelivery;
        if (ReceiveDeliveryData != null) {
            CurrentType = ReceiveDeliveryData.DeliveryType;
            ReceiveMusicId = ReceiveDeliveryData.Code;
            ReceiveStageCode = ReceiveDeliveryData.StageCode;
            ReceiveStageID = ReceiveDeliveryData.StageID;
            ReceiveStageIconIndex = ReceiveDeliveryData.SelectedStageIconIndex;
            ReceiveDifficulty = ReceiveDeliveryData.Difficulty;
            ReceiveSortNumber = ReceiveDeliveryData.SortNumber;
            ReceiveMusicScoreId = ReceiveDeliveryData.MusicScoreId;
        } else {
            CurrentType = UnitFormationDelivery.Type.UnspecifiedScene;
            ReceiveStageCode = 0;
            ReceiveStageID = 0;
            ReceiveDifficulty = 0;
            ReceiveSortNumber = 0;
            ReceiveMusicId = 0;
            ReceiveMusicScoreId = 0;
        }
    }

    public override System.Collections.IEnumerator RestartScene() {
        yield break;
    }

    protected override System.Collections.IEnumerator OnStart() {
        yield break;
    }

    /// <summary>
    /// Init runs as a coroutine from Awake, so IsInit stays false, and IsTapBan blocks input, until
    /// it has finished.
    /// </summary>
    private void Awake() {
        this.IsInit = false;
        this.StartCoroutine(this.Init());
    }

    /// <summary>
    /// Maps the device back key to a tap on BackButton. This happens only when no scene change is
    /// in progress, taps are allowed, any tutorial script has finished and no change caution dialog
    /// has been created.
    /// </summary>
    private void Update() {
        if (cTouchUtil.IsBackKeyDown() && Singleton<GameSceneManager>.Instance.IsChangingScene == false && IsTapBan() == false && IsTutorialFinished() && (ChangeCautionDialog == null)) {
            cTouchUtil.EmulateTapButton(this.BackButton);
        }
    }

    /// <summary>
    /// Waits for the card icon data first, because the unit slots and collection cards built below
    /// depend on it. WorkUnitList and OriginalUnitList each come from a separate
    /// CreateOriginalUnitList call, so editing one never alters the other.
    /// </summary>
    private System.Collections.IEnumerator Init() {
        yield return this.StartCoroutine(Singleton<ArtistYoukaiIconManager>.Instance.InitYoukaiArtistCardS());
        this.OriginalUnitList = this.CreateOriginalUnitList();
        this.DecideButton.interactable = false;
        this.DecideTextImage.color = Color.gray;
        this.WorkUnitList = CreateOriginalUnitList();
        GetDeliveryData();
        // The five attribute background arrays are gathered into one list indexed by slot. This
        // must happen before UpdateUnitYoukaiIconImage below, which reads it by slot index.
        this.WorkUnitYoukaiAttributeBgImageList.Clear();
        this.WorkUnitYoukaiAttributeBgImageList.Add(this.UnitYoukaiAttributeBgImageList0);
        this.WorkUnitYoukaiAttributeBgImageList.Add(this.UnitYoukaiAttributeBgImageList1);
        this.WorkUnitYoukaiAttributeBgImageList.Add(this.UnitYoukaiAttributeBgImageList2);
        this.WorkUnitYoukaiAttributeBgImageList.Add(this.UnitYoukaiAttributeBgImageList3);
        this.WorkUnitYoukaiAttributeBgImageList.Add(this.UnitYoukaiAttributeBgImageList4);
        this.YoukaiHolderInformationText.text = TextDatabase.Get("UNITFORMATION_INFORMATION");
        // The saved current unit number is 1-based and page indexes are 0-based, so unit 1 is page
        // 0.
        int pageNum = Singleton<UserDataManager>.Instance.GetCurrentUnitNo() - 1;
        this.CurrentPageIndex = pageNum;
        UpdatePageIcon(pageNum);
        UpdateUnitName(pageNum);
        UpdateParameterNumberText(pageNum);
        UpdateUnitYoukaiIconImage(pageNum);
        // Passing all zeros hides every up and down stat indicator until a drag hover sets them.
        UpdateUpDownParameter(0, 0, 0);
        SortData sortData = Singleton<UserDataManager>.Instance.GetSortData();
        if (sortData == null) {
            sortData = new SortData();
        }
        // The filter callback SetSortListFilter fills BaseUserYoukaiList from the full user youkai
        // list. That list is then sorted with the saved sort settings, or with a default SortData
        // when none is saved, and used to build the collection panel.
        ArtistYoukaiFilterController.ExecuteFilter(new List<UserYoukai>(Singleton<UserDataManager>.Instance.GetUserYoukaiList()), new ArtistYoukaiFilterController.OnSortAndFilterEvent(this.SetSortListFilter));
        this.BaseUserYoukaiList = ArtistYoukaiSortController.ExecuteSort(this.BaseUserYoukaiList, sortData.SortType, sortData.SortBy);
        UpdatePanel(this.BaseUserYoukaiList, sortData.SortType, sortData.SortBy);
        this.ScrollRectSnapController.DoInit();
        this.ScrollRectSnapController.OnBeginDragCallback = new Action(this.OnBeginDragYoukaiScroll);
        this.ScrollRectSnapController.OnEndDragCallback = new Action(this.OnEndDragYoukaiScroll);
        // The snap scroller reports page changes through these callbacks; OnPageStartUpdate and
        // OnPageEndUpdate consult ScrollCount so that only the final page change of a gesture
        // updates highlights.
        this.ScrollRectSnapController.pageUpdateStartCallBack = new cScrollRectSnapController.OnCallBackEvent(OnPageStartUpdate);
        this.ScrollRectSnapController.pageUpdateEndCallBack = new cScrollRectSnapController.OnCallBackEvent(OnPageEndUpdate);
        this.ScrollRectSnapController.pageUpdateCallBack = new cScrollRectSnapController.PageUpdateCallBackEvent(UpdateCurrentYoukaiCardPage);
        this.ScrollRectSnapController.RequestBannerPage(0);
        this.CommonUIController.SetBackCallBack(new SceneCommonUIController.OnBackCallback(OnBackButton), false);
        UserTutorial tutorialData = Singleton<UserDataManager>.Instance.GetUserTutorial();
        // The one-time tutorial script is loaded from Resources and started only when it has not
        // run before, and it is marked as executed at once. While it runs, IsTutorialFinished
        // keeps the back key emulation off.
        if (!tutorialData.GetIsExecuted(TutorialID.OneTimeUnitFormation)) {
            var textAsset = Resources.Load<TextAsset>(OneTimeTutorialScriptName);
            var script = ScriptParser.ParseScript(textAsset.text);
            GameObject tutorialScript = ScenarioScriptController.CreateScenarioScriptController();
            this.ScriptController = tutorialScript.GetComponent<ScenarioScriptController>();
            this.ScriptController.SetScript(script);
            this.ScriptController.StartScript();
            tutorialData.SetIsExecuted(TutorialID.OneTimeUnitFormation, true);
            Singleton<UserDataManager>.Instance.SetUserTutorial(tutorialData);
        }
        this.IsReadyScene = true;
        this.IsInit = true;
        yield break;
    }

    /// <summary>
    /// Switches off the icons for the old sort key and order, stores the new pair, switches on the
    /// new icons, and then rebuilds all collection cards from the given list.
    /// </summary>
    private void UpdatePanel(List<UserYoukai> userYoukaiList, SortData.SortKey sortKey, SortManager.SortedBy sortBy) {
        ChangeSortIcon(false);
        CurrentSortKey = (int)sortKey;
        CurrentSortBy = (int)sortBy;
        ChangeSortIcon(true);
        CreateIconPanel(userYoukaiList);
    }

    /// <summary>
    /// With unsaved changes, asks for confirmation before leaving. Confirming goes back to
    /// UnitSelect without saving. Cancelling registers OnBackButton with the common UI again and
    /// closes the dialog, which keeps the screen's back handling in place.
    /// </summary>
    private void OnBackButton() {
        if (this.IsFormationChange()) {
            this.ChangeCautionDialog = DialogController.StartDialog(TextDatabase.Get("UNITFORMATION_CHANGE_CAUTION"), () => {
                OnBackScene();
                ChangeCautionDialog.CloseDialog(null);
            }, () => {
                CommonUIController.SetBackCallBack(new SceneCommonUIController.OnBackCallback(OnBackButton), true);
                ChangeCautionDialog.CloseDialog(null);
            });
        } else
            OnBackScene();
    }

    /// <summary>
    /// Builds a UnitSelectDelivery from the values received on entry and changes to UnitSelect. It
    /// does nothing while taps are banned or a scene is loading. A type not matched below keeps the
    /// UnitSelectDelivery default, and DefaultSelectUnitNumber is -1.
    /// </summary>
    public void OnBackScene() {
        if (IsTapBan())
            return;
        if (!Singleton<GameSceneManager>.Instance.IsLoading()) {
            var targetDelivery = new UnitSelectDelivery();
            if (this.CurrentType == UnitFormationDelivery.Type.UnspecifiedScene) {
                targetDelivery.DeliveryType = UnitSelectDelivery.Type.UnspecifiedScene;
            }
            else if (this.CurrentType == UnitFormationDelivery.Type.Rhythm) {
                targetDelivery.DeliveryType = UnitSelectDelivery.Type.Rhythm;
            }
            else if (this.CurrentType == UnitFormationDelivery.Type.LiveBattle) {
                targetDelivery.DeliveryType = UnitSelectDelivery.Type.LiveBattle;
            }
            // Carries the menu scene change flag forward from the delivery that opened this scene,
            // or false when there was none.
            targetDelivery.IsMenuSceneChange = Singleton<GameSceneManager>.Instance.DeliveryData != null && Singleton<GameSceneManager>.Instance.DeliveryData.IsMenuSceneChange;
            targetDelivery.Code = this.ReceiveMusicId;
            targetDelivery.MusicScoreID = this.ReceiveMusicScoreId;
            targetDelivery.StageCode = this.ReceiveStageCode;
            targetDelivery.StageID = this.ReceiveStageID;
            targetDelivery.SelectedStageIconIndex = this.ReceiveStageIconIndex;
            targetDelivery.Difficulty = this.ReceiveDifficulty;
            targetDelivery.SortNumber = this.ReceiveSortNumber;
            targetDelivery.DefaultSelectUnitNumber = -1;
            Singleton<GameSceneManager>.Instance.ChangeScene(GameSceneName.UnitSelect, targetDelivery, false, true, true, false, false);
        }
    }

    /// <summary>
    /// Input is refused before Init completes, while more than one finger touches the screen, and
    /// while the sort or filter dialog is open.
    /// </summary>
    public bool IsTapBan() {
        if (!IsInit)
            return true;
        if (Input.touchCount > 1)
            return true;
        if (this.IsOpenDialog)
            return true;
        return false;
    }

    private IEnumerator RunSaveUserUnit() { 
        yield break;
    }

    /// <summary>
    /// Shows only the page icon and number object at pageNumber and hides every other one. Both
    /// arrays are indexed together, so they need the same length.
    /// </summary>
    private void UpdatePageIcon(int pageNumber) {
        for (int i = 0; i < UnitSelectPageIconObjectList.Length; i++) {
            if (i == pageNumber) {
                UnitSelectPageIconObjectList[i].SetActive(true);
                UnitSelectPageNumberObjectList[i].SetActive(true);
            }
            else {
                UnitSelectPageIconObjectList[i].SetActive(false);
                UnitSelectPageNumberObjectList[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// GetUserUnit takes the 1-based unit number, so page 0 reads unit 1.
    /// </summary>
    private void UpdateUnitName(int pageNumber) {
        UserUnit userUnit = Singleton<UserDataManager>.Instance.GetUserUnit(pageNumber + 1);
        UnitNameText.text = userUnit.name;
    }

    /// <summary>
    /// Steps through the five unit pages with wrap-around: direct 0 goes back (page 0 becomes 4)
    /// and any other value goes forward (page 4 becomes 0). It then redraws the slots and stats for
    /// that unit, clears the collection selection and disables the detail button.
    /// </summary>
    public void OnClickUnitChangeButton(int direct) {
        if (IsTapBan())
            return;
        if (direct == 0) {
            this.CurrentPageIndex--;
            if (this.CurrentPageIndex < 0)
                this.CurrentPageIndex = 4;
        }
        else {
            this.CurrentPageIndex++;
            if (this.CurrentPageIndex > 4)
                this.CurrentPageIndex = 0;
        }
        UpdatePageIcon(this.CurrentPageIndex);
        UpdateUnitName(this.CurrentPageIndex);
        UpdateParameterNumberText(this.CurrentPageIndex);
        UpdateUnitYoukaiIconImage(this.CurrentPageIndex);
        UpdateUnitLabel();
        this.SetUnitSelectEffectActive(true);
        this.SetDetailButtonInteractable(false);
        this.LastSelectYoukaiCardObject = null;
    }

    /// <summary>
    /// Sums hp, performance and technique over every member of the unit. For example, members with
    /// hp 100, 200 and 300 show 600. Each total is drawn as sprite digits.
    /// </summary>
    private void UpdateParameterNumberText(int pageNumber) {
        var unit = this.WorkUnitList[pageNumber];
        int num = 0;
        int num2 = 0;
        int num3 = 0;
        for (int i = 0; i < unit.Count; i++) {
            UserYoukai userYoukai = Singleton<UserDataManager>.Instance.GetUserYoukai(unit[i]);
            num += userYoukai.hp;
            num2 += userYoukai.performance;
            num3 += userYoukai.technique;
        }
        this.StartCoroutine(this.SetNumberImage(this.HpNumberImageList, num));
        this.StartCoroutine(this.SetNumberImage(this.PerformanceNumberImageList, num2));
        this.StartCoroutine(this.SetNumberImage(this.TechnicNumberImageList, num3));
    }

    /// <summary>
    /// Totals longer than five digits are capped for display, so 123456 is drawn as 99999. After
    /// the digit sprites are set, each image takes its sprite's native size so narrow and wide
    /// digits keep their proportions.
    /// </summary>
    private IEnumerator SetNumberImage(List<Image> baseImageList, int number) {
        string text = number.ToString();
        int length = text.Length;
        var digit = 5;
        if (length > digit) {
            yield return this.StartCoroutine(Singleton<GameManager>.Instance.CoSetNumber(baseImageList, 99999, SpriteTextCategory.Page, null));
        }
        else {
            yield return this.StartCoroutine(Singleton<GameManager>.Instance.CoSetNumber(baseImageList, number, SpriteTextCategory.Page, null));
        }
        for (int i = 0; i < baseImageList.Count; i++) {
            baseImageList[i].SetNativeSize();
        }
        yield break;
    }

    /// <summary>
    /// Rebuilds every unit slot from WorkUnitList. For each slot it initialises the card, shows the
    /// attribute background, creates a half-transparent drag ghost, registers drag and drop ids,
    /// and loads the name image. The drag/drop id is UnitDragDropBaseIdStart + i, so slot i answers
    /// to id i.
    /// </summary>
    private void UpdateUnitYoukaiIconImage(int pageNumber) { 
        List<int> unit = this.WorkUnitList[pageNumber];
        var beginId = UnitDragDropBaseIdStart;
        for (int i = 0; i < unit.Count; i++) {
            UserYoukai userYoukai = Singleton<UserDataManager>.Instance.GetUserYoukai(unit[i]);
            this.UnitYoukaiIconComponentList[i].Init(userYoukai.id, true, false, false, false, false, null, false);
            this.UnitYoukaiIconComponentList[i].gameObject.GetComponent<ArtistYoukaiCardTapEvent>().SetCustomLongTapCallback(new Action<ArtistYoukaiCardController>(this.OnIconLongTap));
            this.UnitYoukaiIconComponentList[i].gameObject.GetComponent<ArtistYoukaiCardTapEvent>().SetIsTachCard(false);
            MasterData.Youkai youkai = Database<MasterData.Youkai>.Get(userYoukai.youkai_id);
            // Attribute values are 1-based and background arrays are 0-based, so attribute 3
            // activates element 2 and hides all the others.
            int num = youkai.YoukaiAttribute() - 1;
            for (int j = 0; j < this.WorkUnitYoukaiAttributeBgImageList[i].Length; j++) {
                if (j == num) {
                    this.WorkUnitYoukaiAttributeBgImageList[i][j].SetActive(true);
                }
                else {
                    this.WorkUnitYoukaiAttributeBgImageList[i][j].SetActive(false);
                }
            }
            // The ghost is a fresh copy of the slot card. Its child images are faded to
            // DragObjectAlpha below so the original slot stays visible under the finger.
            GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.UnitYoukaiIconComponentList[i].gameObject);
            this.UnitDragDropObjectList[i].GetComponent<YapUnitFormationDragObject>().Init(gameObject, this.DragPanel, this.DragCanvasScaler, this.DragObjectScale, beginId + i, new Action<int, UserYoukai, GameObject>(this.OnBeginDrag), new Action<int, UserYoukai>(this.OnDrag), new Action<int, UserYoukai>(this.OnEndDrag), userYoukai);
            this.UnitDragDropObjectList[i].GetComponent<YapUnitFormationDropObject>().Init(beginId + i, new Action<int, int, UserYoukai>(this.OnEnterDrag), new Action<int, int, UserYoukai>(this.OnExitDrag), new Action<int, int, UserYoukai>(this.OnDropDrag));
            Image[] componentsInChildren = gameObject.GetComponentsInChildren<Image>();
            for (int k = 0; k < componentsInChildren.Length; k++) {
                Color color = componentsInChildren[k].color;
                color.a = this.DragObjectAlpha;
                componentsInChildren[k].color = color;
            }
            var workImage = this.UnitYoukaiNameImageList[i];
            // The name sprite loads by callback, so workImage is captured per iteration. The image
            // is scaled to a fixed 41 px height with the same aspect ratio: a native 200x82 image
            // gives a factor of 0.5 and becomes 100x41.
            Singleton<ImageDataManager>.Instance.Load(ImageDataManager.Category.ArtistName, this.YoukaiNamePath + youkai.FileKeyword(), new ImageDataManager.OnCallbackEvent(delegate (Sprite sprite) {
                workImage.sprite = sprite;
                workImage.SetNativeSize();
                float x = workImage.gameObject.GetComponent<RectTransform>().rect.width;
                float y = workImage.gameObject.GetComponent<RectTransform>().rect.height;
                float num2 = this.YoukaiNameImageHeight / y;
                workImage.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(x * num2, this.YoukaiNameImageHeight);
            }));
        }
        // Redrawing the slots also clears any slot hover highlight left from a drag.
        this.SetActiveFalseAllUnitCursorEffect();
    }

    /// <summary>
    /// Rebuilds the collection panel from scratch. It scrolls back to page 0, destroys the old
    /// pages and page dots, and clears the card and id tables. It then instantiates one card per
    /// youkai, 15 to a page, with holder drag id 100 plus the list index.
    /// </summary>
    private void CreateIconPanel(List<UserYoukai> userYoukaiList) { 
        this.ScrollRectSnapController.RequestBannerPage(0);
        for (int i = 0; i < this.YoukaiIconPanelObjectList.Count; i++) {
            this.YoukaiIconPanelObjectList[i].GetComponent<UnitFormationHolderYoukaiPanelController>().ClearDragDropObject();
            // Each old object is unparented before Destroy so the layout no longer counts it for
            // the rest of this frame, when new pages are added.
            this.YoukaiIconPanelObjectList[i].transform.SetParent(null);
            UnityEngine.Object.Destroy(this.YoukaiIconPanelObjectList[i]);
        }
        this.YoukaiIconPanelObjectList.Clear();
        this.YoukaiIconPanelIdTable.Clear();
        for (int i = 0; i < this.PageIconObjectList.Count; i++) {
            this.PageIconObjectList[i].transform.SetParent(null);
            UnityEngine.Object.Destroy(this.PageIconObjectList[i]);
        }
        this.PageIconObjectList.Clear();
        this.YoukaiIconObjectList.Clear();
        this.CurrentYoukaiCardPanelPage = 0;
        int num = -1;
        int num2 = 0;
        GameObject gameObject = null;
        var holderDragObject = this.HolderDragDropBaseIdStart;
        for (int i = 0; i < userYoukaiList.Count; i++) {
            // A new page starts on the first card and whenever the current page reaches 15. For
            // example, 31 youkai start pages at indexes 0, 15 and 30, giving three pages and three
            // page dots.
            if (num2 == 0 || num2 >= this.YoukaiIconMax) {
                num2 = 0;
                gameObject = this.CreateIconPanelListItem();
                this.YoukaiIconPanelObjectList.Add(gameObject);
                this.CreatePageIconObject();
                this.YoukaiIconPanelIdTable.Add(new List<int>());
                num++;
            }
            string path = ArtistCardPrefabPath;
            GameObject gameObject2 = UnityEngine.Object.Instantiate(Resources.Load(path)) as GameObject;
            ArtistYoukaiCardController component = gameObject2.GetComponent<ArtistYoukaiCardController>();
            component.Init(0, true, false, false, false, false, userYoukaiList[i], false);
            // Records which master youkai ids sit on each page, so highlight code can tell whether
            // a card is on the visible page.
            this.YoukaiIconPanelIdTable[num].Add(userYoukaiList[i].youkai_id);
            
            // A tap selects only this card, remembers it as the last selection and enables the
            // detail button.
            gameObject2.GetComponent<ArtistYoukaiCardTapEvent>().SetCustomTapCallback(delegate (GameObject obj) {
                this.ResetSelectCard();
                obj.GetComponent<ArtistYoukaiCardController>().SetActiveSelectImage(true);
                this.LastSelectYoukaiCardObject = obj;
                this.SetDetailButtonInteractable(this.LastSelectYoukaiCardObject != null);
            });
            gameObject2.GetComponent<ArtistYoukaiCardTapEvent>().SetCustomLongTapCallback(new Action<ArtistYoukaiCardController>(this.OnIconLongTap));
            gameObject.GetComponent<UnitFormationHolderYoukaiPanelController>().AttachObject(gameObject2, num2, i + holderDragObject, this.DragPanel, this.DragCanvasScaler, this.DragObjectScale, this.DragObjectAlpha, userYoukaiList[i], new Action<int, int, UserYoukai>(this.OnEnterDrag), new Action<int, int, UserYoukai>(this.OnExitDrag), new Action<int, int, UserYoukai>(this.OnDropDrag), new Action<int, UserYoukai, GameObject>(this.OnBeginDrag), new Action<int, UserYoukai>(this.OnDrag), new Action<int, UserYoukai>(this.OnEndDrag));
            this.YoukaiIconObjectList.Add(gameObject2);
            num2++;
        }
        // After a rebuild, the first card becomes the selection target so the detail button has
        // something to show. With no cards, the selection is cleared.
        if (this.YoukaiIconObjectList.Count > 0) {
            this.LastSelectYoukaiCardObject = this.YoukaiIconObjectList[0];
        }
        else {
            this.LastSelectYoukaiCardObject = null;
        }
        this.UpdateYoukaiIconPageIcon();
        this.UpdateUnitLabel();
        this.SetUnitSelectEffectActive(true);
        this.ResetSelectCard();
        // Shows the number of cards built, which is the number of youkai left after filtering.
        this.StartCoroutine(Singleton<GameManager>.Instance.CoSetNumber(new List<Image>(this.HolderYoukaiNumberImageList), this.YoukaiIconObjectList.Count, SpriteTextCategory.Page, null));
    }

    /// <summary>
    /// Removes the selection highlight from every card. The last selected card gets its unit effect
    /// only if its master youkai id matches a member of the current unit. The detail button is
    /// enabled only when a selection exists and the panel is not empty.
    /// </summary>
    private void ResetSelectCard() {
        for (int i = 0; i < this.YoukaiIconObjectList.Count; i++) {
            this.YoukaiIconObjectList[i].GetComponent<ArtistYoukaiCardController>().SetActiveSelectImage(false);
        }
        if (this.LastSelectYoukaiCardObject != null) {
            bool flag = false;
            List<int> unit = this.WorkUnitList[this.CurrentPageIndex];
            for (int j = 0; j < unit.Count; j++) {
                UserYoukai userYoukai = Singleton<UserDataManager>.Instance.GetUserYoukai(unit[j]);
                if (userYoukai.youkai_id == this.LastSelectYoukaiCardObject.GetComponent<ArtistYoukaiCardController>().GetUserYoukaiData().youkai_id) {
                    flag = true;
                    break;
                }
            }
            this.LastSelectYoukaiCardObject.GetComponent<ArtistYoukaiCardController>().SetActiveUnitEffect(flag);
        }
        var isInteractable = this.LastSelectYoukaiCardObject != null && this.YoukaiIconObjectList.Count > 0;
        this.SetDetailButtonInteractable(isInteractable);
    }

    /// <summary>
    /// Restores the selection highlight on the last selected card, but only when that card's youkai
    /// is on the collection page now shown.
    /// </summary>
    private void SetActiveSelectYoukaiSelectEffect() {
        if (this.LastSelectYoukaiCardObject != null) {
            ArtistYoukaiCardController component = this.LastSelectYoukaiCardObject.GetComponent<ArtistYoukaiCardController>();
            if (component != null) {
                component.SetActiveSelectImage(this.YoukaiIconPanelIdTable[this.CurrentYoukaiCardPanelPage].Contains(component.GetUserYoukaiData().youkai_id));
            }
        }
    }

    /// <summary>
    /// Marks every collection card whose youkai belongs to the current unit with the unit icon. The
    /// unit effect is added only to cards on the visible page. It matches by master youkai id and
    /// first clears the icon, selection and effect on all cards.
    /// </summary>
    private void UpdateUnitLabel() {
        var unit = this.WorkUnitList[this.CurrentPageIndex];
        for (int i = 0; i < this.YoukaiIconObjectList.Count; i++) {
            YoukaiIconObjectList[i].GetComponent<ArtistYoukaiCardController>().SetActiveUnitIcon(false);
            YoukaiIconObjectList[i].GetComponent<ArtistYoukaiCardController>().SetActiveSelectImage(false);
            YoukaiIconObjectList[i].GetComponent<ArtistYoukaiCardController>().SetActiveUnitEffect(false);
        }
        for (int i = 0; i < this.YoukaiIconObjectList.Count; i++) {
            var youkai = this.YoukaiIconObjectList[i].GetComponent<ArtistYoukaiCardController>();
            for (int j = 0; j < unit.Count; j++) {
                UserYoukai userYoukai = Singleton<UserDataManager>.Instance.GetUserYoukai(unit[j]);
                if (youkai.GetUserYoukaiData().youkai_id == userYoukai.youkai_id) { 
                    youkai.SetActiveUnitIcon(true);
                    if (this.YoukaiIconPanelIdTable[this.CurrentYoukaiCardPanelPage].Contains(youkai.GetUserYoukaiData().youkai_id)) {
                        youkai.SetActiveUnitEffect(true);
                    }
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Clears the selection and unit effect on all cards. When isActive is true, it then lights the
    /// unit effect on visible-page cards that belong to the current unit. Unlike UpdateUnitLabel,
    /// it leaves the unit icons as they are.
    /// </summary>
    private void SetUnitSelectEffectActive(bool isActive) {
        var unit = this.WorkUnitList[this.CurrentPageIndex];
        for (int i = 0; i < this.YoukaiIconObjectList.Count; i++) {
            YoukaiIconObjectList[i].GetComponent<ArtistYoukaiCardController>().SetActiveSelectImage(false);
            YoukaiIconObjectList[i].GetComponent<ArtistYoukaiCardController>().SetActiveUnitEffect(false);
        }
        if (!isActive) {
            return;
        }
        for (int i = 0; i < this.YoukaiIconObjectList.Count; i++) {
            var youkai = YoukaiIconObjectList[i].GetComponent<ArtistYoukaiCardController>();
            for (int j = 0; j < unit.Count; j++) {
                UserYoukai userYoukai = Singleton<UserDataManager>.Instance.GetUserYoukai(unit[j]);
                if (youkai.GetUserYoukaiData().youkai_id == userYoukai.youkai_id) {
                    if (this.YoukaiIconPanelIdTable[this.CurrentYoukaiCardPanelPage].Contains(youkai.GetUserYoukaiData().youkai_id)) {
                        youkai.SetActiveUnitEffect(true);
                    }
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Loads and instantiates one collection page under the scroll content with unit scale and z 0,
    /// so it lines up with the other pages after parenting.
    /// </summary>
    private GameObject CreateIconPanelListItem() {
        var path = YoukaiIconPanelListItemPrefabPath;
        GameObject gameObject = UnityEngine.Object.Instantiate(Resources.Load(path)) as GameObject;
        gameObject.transform.SetParent(this.YoukaiIconPanelScrollContent.transform);
        gameObject.transform.localScale = Vector3.one;
        Vector3 localPosition = gameObject.transform.localPosition;
        localPosition.z = 0f;
        gameObject.transform.localPosition = localPosition;
        return gameObject;
    }

    /// <summary>
    /// Clones the page dot template under the page dot root and records it so CreateIconPanel can
    /// destroy it on the next rebuild.
    /// </summary>
    private void CreatePageIconObject() {
        GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.PageControlRawObject);
        gameObject.transform.SetParent(this.PageIconRootObject.transform);
        gameObject.transform.localScale = Vector3.one;
        Vector3 localPosition = gameObject.transform.localPosition;
        localPosition.z = 0f;
        gameObject.transform.localPosition = localPosition;
        this.PageIconObjectList.Add(gameObject);
    }

    /// <summary>
    /// Turns off every page dot and then turns on the one for the scroller's current page. The
    /// bounds check keeps an empty panel, with no dots, from being indexed.
    /// </summary>
    private void UpdateYoukaiIconPageIcon() {
        int currentBannerIndex = this.ScrollRectSnapController.currentBannerIndex;
        for (int i = 0; i < this.PageIconObjectList.Count; i++) {
            this.PageIconObjectList[i].GetComponent<PageConrolItemController>().SetActiveImage(false);
        }
        if (currentBannerIndex < this.PageIconObjectList.Count) {
            this.PageIconObjectList[currentBannerIndex].GetComponent<PageConrolItemController>().SetActiveImage(true);
        }
    }

    /// <summary>
    /// ScrollCount counts fingers dragging the collection scroll. If one is already counted when
    /// another begins, horizontal scrolling is turned off so the second finger cannot start a
    /// competing page move. IsScroll also stops new card drags in OnBeginDrag.
    /// </summary>
    private void OnBeginDragYoukaiScroll() {
        Debug.Log("ページドラッグ開始 ScrollCount: " + ScrollCount);
        this.SetUnitSelectEffectActive(false);
        if (this.IsLastScroll() == false) {
            this.ScrollRectSnapController.DisableHorizontalScroll();
        }
        this.IsScroll = true;
        this.ScrollCount++;
    }

    private void OnEndDragYoukaiScroll() {
        Debug.Log("ページドラッグ終了 ScrollCount: " + ScrollCount);
        this.ScrollCount--;
    }

    /// <summary>
    /// Acts only once no scroll drag is still counted. It hides the unit effects, plays the page
    /// move sound and shows Mask, presumably so the page move is not disturbed.
    /// </summary>
    private void OnPageStartUpdate() {
        Debug.Log("ページ更新(開始ページ側) ScrollCount: " + ScrollCount);
        if (IsLastScroll() == false) {
            return;
        }
        this.SetUnitSelectEffectActive(false);
        Singleton<SoundManager>.Instance.PlaySe(SoundDefine.SeNumber.PageMove);
        this.Mask.SetActive(true);
    }

    /// <summary>
    /// Runs when the page move has finished and no finger is dragging. It resets the scroll
    /// counters, turns scrolling back on, moves the page dot, re-lights unit and selection effects
    /// for the new page, and removes Mask.
    /// </summary>
    private void OnPageEndUpdate() {
        Debug.Log("ページ更新(終了ページ側): " + ScrollCount);
        if (IsLastScroll() == false) {
            return;
        }
        this.ScrollCount = 0;
        this.IsScroll = false;
        this.ScrollRectSnapController.EnableHorizontalScroll();
        this.UpdateYoukaiIconPageIcon();
        this.SetUnitSelectEffectActive(true);
        this.SetActiveSelectYoukaiSelectEffect();
        this.Mask.SetActive(false);
    }

    /// <summary>
    /// Opens the detail screen for the last selected collection card; it does nothing while taps
    /// are banned, with no selection, or when the card has no user youkai data.
    /// </summary>
    public void OnTapYoukaiDetailButton() {
        if (IsTapBan())
            return;
        if (this.LastSelectYoukaiCardObject != null) {
            UserYoukai userYoukaiData = this.LastSelectYoukaiCardObject.GetComponent<ArtistYoukaiCardController>().GetUserYoukaiData();
            if (userYoukaiData != null)
                this.ShowInformationController(userYoukaiData);
        }
    }

    /// <summary>
    /// Hands the common UI to the information screen and hides this screen's anchors and its own
    /// GameObject until CallInfomationCallback restores them.
    /// </summary>
    private void ShowInformationController(UserYoukai youkai) {
        this.InformationController.StartDisp(youkai, new ArtistYoukaiInformationController.OnEndCallback(CallInfomationCallback), this.CommonUIController);
        
        for (int i = 0; i < this.AnchorRootList.Length; i++) {
            this.AnchorRootList[i].SetActive(false);
        }
        base.gameObject.SetActive(false);
    }

    /// <summary>
    /// Runs when the detail screen closes. It registers this screen's back handler again and shows
    /// the screen. It then refreshes the selected card's instrument rarity and redraws the unit
    /// slots, so changes made on the detail screen show up here.
    /// </summary>
    private void CallInfomationCallback() {
        this.CommonUIController.SetBackCallBack(new SceneCommonUIController.OnBackCallback(this.OnBackButton), true);
        base.gameObject.SetActive(true);
        for (int i = 0; i < this.AnchorRootList.Length; i++) {
            this.AnchorRootList[i].SetActive(true);
        }
        if (this.LastSelectYoukaiCardObject != null) {
            var arist = this.LastSelectYoukaiCardObject.GetComponent<ArtistYoukaiCardController>();
            this.LastSelectYoukaiCardObject.GetComponent<ArtistYoukaiCardController>().UpdateInstrumentRarity(arist.GetUserYoukaiData());
            UpdateUnitYoukaiIconImage(this.CurrentPageIndex);
        }
    }

    public void OnIconLongTap(ArtistYoukaiCardController ctrl) {
        ShowInformationController(ctrl.GetUserYoukaiData());
    }

    /// <summary>
    /// Does anything only when the formation has changed. It saves WorkUnitList and reloads both
    /// lists from the saved data, so IsFormationChange now returns false. It then disables the
    /// decide button and returns to UnitSelect.
    /// </summary>
    public void OnClickDecideButton() {
        if (IsTapBan())
            return;
        if (IsFormationChange()) {
            this.SaveUnitFormation();
            this.OriginalUnitList = this.CreateOriginalUnitList();
            this.WorkUnitList = this.CreateOriginalUnitList();
            this.DecideButton.interactable = false;
            this.DecideTextImage.color = Color.gray;
            Singleton<SoundManager>.Instance.PlaySe(SoundDefine.SeNumber.Ok);
            this.OnBackScene();
        }
    }

    /// <summary>
    /// For list index i, finds the saved unit with unit_no i + 1, keeps its name and writes a new
    /// UserUnit with the edited member ids. A work unit with no saved unit of that number is left
    /// out of the written list.
    /// </summary>
    private void SaveUnitFormation() {
        List<UserUnit> userUnitList = Singleton<UserDataManager>.Instance.GetUserUnitList();
        var writeList = new List<UserUnit>();
        for (int i = 0; i < this.WorkUnitList.Count; i++) {
            List<int> unit = this.WorkUnitList[i];
            for (int j = 0; j < userUnitList.Count; j++) {
                if (userUnitList[j].unit_no == i + 1) {
                    string name = userUnitList[j].name;
                    UserUnit item = new UserUnit(i + 1, name, unit.ToArray());
                    writeList.Add(item);
                    break;
                }
            }
        }
        Singleton<UserDataManager>.Instance.SetUserUnits(writeList);
    }

    /// <summary>
    /// Opens the sort dialog for the current BaseUserYoukaiList. IsOpenDialog blocks other taps
    /// until the dialog's close callback clears it, and the chosen order comes back through
    /// SetSortList.
    /// </summary>
    public void OnSort() {
        
        if (IsTapBan())
            return;
        this.IsOpenDialog = true;
        this.SortController = ArtistYoukaiSortController.StartDialog(delegate () {
            IsOpenDialog = false;
        }, null);
        this.SortController.Init(this.BaseUserYoukaiList, new ArtistYoukaiSortController.OnSortSelectedEvent(SetSortList));
    }

    /// <summary>
    /// Opens the filter dialog on the full user youkai list, not the current filtered list, so
    /// filters are always applied from the complete collection. The result comes back through
    /// SetSortListFilter.
    /// </summary>
    public void OnFilter() {
        if (IsTapBan())
            return;
        this.IsOpenDialog = true;
        this.FilterController = ArtistYoukaiFilterController.StartDialog(delegate () {
            IsOpenDialog = false;
        }, null);
        this.FilterController.Init(new List<UserYoukai>(Singleton<UserDataManager>.Instance.GetUserYoukaiList()), null, null, new ArtistYoukaiFilterController.OnSortAndFilterEvent(SetSortListFilter), true);
    }

    private void SetSortList(List<UserYoukai> userYoukaiSortList, SortData.SortKey sortKey, SortManager.SortedBy sortBy) {
        UpdatePanel(userYoukaiSortList, sortKey, sortBy);
    }

    /// <summary>
    /// SortKeyIconList has one icon per sort key. SortByIconList has two entries per key, selected
    /// by key * 2 + order, so key 3 with order 1 uses index 7.
    /// </summary>
    private void ChangeSortIcon(bool isActive) {
        this.SortKeyIconList[this.CurrentSortKey].SetActive(isActive);
        this.SortByIconList[this.CurrentSortKey * 2 + this.CurrentSortBy].SetActive(isActive);
    }


    /// <summary>
    /// isActiveList runs parallel to userYoukaiList: entry i keeps youkai i. The kept youkai are
    /// sorted again with the current sort key and order, so filtering keeps the chosen sort, and
    /// the panel is rebuilt.
    /// </summary>
    private void SetSortListFilter(List<UserYoukai> userYoukaiList, bool[] isActiveList, bool[] filterAttributes, bool[] filterInstuments, bool[] filterRarities) {
        this.BaseUserYoukaiList.Clear();
        for (int i = 0; i < isActiveList.Length; i++) {
            if (isActiveList[i]) {
                this.BaseUserYoukaiList.Add(userYoukaiList[i]);
            }
        }
        this.BaseUserYoukaiList = ArtistYoukaiSortController.ExecuteSort(this.BaseUserYoukaiList, (SortData.SortKey)this.CurrentSortKey, (SortManager.SortedBy)this.CurrentSortBy);
        this.UpdatePanel(this.BaseUserYoukaiList, (SortData.SortKey)this.CurrentSortKey, (SortManager.SortedBy)this.CurrentSortBy);
    }

    /// <summary>
    /// The sign of each difference picks the up or down indicator: zero hides both, positive shows
    /// up with the value, and negative shows down with the absolute value. For example, performance
    /// -25 shows 25 on the down indicator. Each shown indicator's animator is set back to its Reset
    /// state.
    /// </summary>
    private void UpdateUpDownParameter(int performance, int technic, int hp) {
        if (performance == 0) {
            this.UpPerformanceNumberObject.SetActive(false);
            this.DownPerformanceNumberObject.SetActive(false);
        }
        else if (performance > 0) {
            this.UpPerformanceNumberObject.SetActive(true);
            this.DownPerformanceNumberObject.SetActive(false);
            this.StartCoroutine(Singleton<GameManager>.Instance.CoSetNumber(new List<Image>(this.UpPerformanceNumberImageList), performance, SpriteTextCategory.Page, null));
            this.UpPerformanceNumberObject.GetComponent<Animator>().Play("Reset");
        }
        else if (performance < 0) {
            this.UpPerformanceNumberObject.SetActive(false);
            this.DownPerformanceNumberObject.SetActive(true);
            this.StartCoroutine(Singleton<GameManager>.Instance.CoSetNumber(new List<Image>(this.DownPerformanceNumberImageList), Math.Abs(performance), SpriteTextCategory.Page, null));
            this.DownPerformanceNumberObject.GetComponent<Animator>().Play("Reset");
        }
        if (technic == 0) {
            this.UpTechnicNumberObject.SetActive(false);
            this.DownTechnicNumberObject.SetActive(false);
        }
        else if (technic > 0) {
            this.UpTechnicNumberObject.SetActive(true);
            this.DownTechnicNumberObject.SetActive(false);
            this.StartCoroutine(Singleton<GameManager>.Instance.CoSetNumber(new List<Image>(this.UpTechnicNumberImageList), technic, SpriteTextCategory.Page, null));
            this.UpTechnicNumberObject.GetComponent<Animator>().Play("Reset");
        }
        else if (technic < 0) {
            this.UpTechnicNumberObject.SetActive(false);
            this.DownTechnicNumberObject.SetActive(true);
            this.StartCoroutine(Singleton<GameManager>.Instance.CoSetNumber(new List<Image>(this.DownTechnicNumberImageList), Math.Abs(technic), SpriteTextCategory.Page, null));
            this.DownTechnicNumberObject.GetComponent<Animator>().Play("Reset");
        }
        if (hp == 0) {
            this.UpHpNumberObject.SetActive(false);
            this.DownHpNumberObject.SetActive(false);
        }
        else if (hp > 0) {
            this.UpHpNumberObject.SetActive(true);
            this.DownHpNumberObject.SetActive(false);
            this.StartCoroutine(Singleton<GameManager>.Instance.CoSetNumber(new List<Image>(this.UpHpNumberImageList), hp, SpriteTextCategory.Page, null));
            this.UpHpNumberObject.GetComponent<Animator>().Play("Reset");
        }
        else if (hp < 0) {
            this.UpHpNumberObject.SetActive(false);
            this.DownHpNumberObject.SetActive(true);
            this.StartCoroutine(Singleton<GameManager>.Instance.CoSetNumber(new List<Image>(this.DownHpNumberImageList), Math.Abs(hp), SpriteTextCategory.Page, null));
            this.DownHpNumberObject.GetComponent<Animator>().Play("Reset");
        }
    }

    /// <summary>
    /// Only starts the Play animations for the indicators matching each sign. The numbers shown are
    /// the ones UpdateUpDownParameter last wrote during the hover.
    /// </summary>
    private void PlayUpDownParameterAnimation(int performance, int technic, int hp) {
        if (performance > 0) {
            this.UpPerformanceNumberObject.GetComponent<Animator>().Play("Play");
        }
        else if (performance < 0) {
            this.DownPerformanceNumberObject.GetComponent<Animator>().Play("Play");
        }
        if (technic > 0) {
            this.UpTechnicNumberObject.GetComponent<Animator>().Play("Play");
        }
        else if (technic < 0) {
            this.DownTechnicNumberObject.GetComponent<Animator>().Play("Play");
        }
        if (hp > 0) {
            this.UpHpNumberObject.GetComponent<Animator>().Play("Play");
        }
        else if (hp < 0) {
            this.DownHpNumberObject.GetComponent<Animator>().Play("Play");
        }
    }

    /// <summary>
    /// Sorts the saved units by unit_no so list index i matches unit_no i + 1. It copies each
    /// member id array into a new list, so every call returns lists that can be edited on their
    /// own.
    /// </summary>
    private List<List<int>> CreateOriginalUnitList() {
        List<List<int>> list = new List<List<int>>();
        List<UserUnit> userUnitList = Singleton<UserDataManager>.Instance.GetUserUnitList();
        userUnitList.Sort((UserUnit a, UserUnit b) => {
            return a.unit_no - b.unit_no;
        });
        for (int i = 0; i < userUnitList.Count; i++) {
            List<int> list2 = new List<int>();
            for (int j = 0; j < userUnitList[i].user_youkai_ids.Length; j++) {
                list2.Add(userUnitList[i].user_youkai_ids[j]);
            }
            list.Add(list2);
        }
        return list;
    }

    /// <summary>
    /// TargetDragId (-1 when free) allows one active drag at a time. A drag from another object
    /// while one is active only hides its ghost. A second drag on the same object hides its ghost,
    /// clears effects and counts in SameDragCount. A new drag during a page scroll is refused.
    /// Otherwise the drag is claimed.
    /// </summary>
    private void OnBeginDrag(int id, UserYoukai youkaiData, GameObject dragObject) {
        Debug.Log("OnBeginDrag id: " + id);
        if (IsTargetDrag(id) == false && this.TargetDragId != -1) {
            Debug.Log("異なるID id: " + id);
            dragObject.SetActive(false);
            return;
        }
        if (IsTargetDrag(id)) {
            Debug.Log("同じID id: " + id);
            this.IsSameDrag = true;
            this.SameDragCount = this.SameDragCount + 1;
            dragObject.SetActive(false);
            this.ClearEffects(id);
            return;
        }
        if (this.IsScroll) {
            Debug.Log("スクロール中");
            dragObject.SetActive(false);
            return;
        }
        this.TargetDragId = id;
        Singleton<SoundManager>.Instance.PlaySe(SoundDefine.SeNumber.Pause);
        this.SetActiveFalseAllUnitCursorEffect();
        // Looks up the collection card of the dragged youkai by user youkai id, so dragging a unit
        // member also selects its card in the collection.
        GameObject gameObject = this.YoukaiIconObjectList.Find((GameObject cur) => {
            return cur.GetComponent<ArtistYoukaiCardController>().UserYoukaiDataId == youkaiData.id;
        });
        if (gameObject != null) {
            this.ResetSelectCard();
            gameObject.GetComponent<ArtistYoukaiCardController>().SetActiveSelectImage(true);
            this.LastSelectYoukaiCardObject = gameObject;
            this.SetDetailButtonInteractable(this.LastSelectYoukaiCardObject != null);
        }
        // The source greys out while dragged: a slot by its id (equal to its index) and a
        // collection card by id - 100. A collection card loses its unit icon, and the ghost gets
        // that icon instead when the youkai is in the current unit.
        if (this.IsUnitObject(id)) {
            int num = id - this.UnitDragDropBaseIdStart;
            this.UnitYoukaiIconComponentList[num].SetGrayOutEnable(true);
        }
        else if (this.IsHolderObject(id)) {
            int num2 = id - this.HolderDragDropBaseIdStart;
            ArtistYoukaiCardController component = this.YoukaiIconObjectList[num2].GetComponent<ArtistYoukaiCardController>();
            component.SetGrayOutEnable(true);
            component.SetActiveUnitIcon(false);
            List<int> unit = this.WorkUnitList[this.CurrentPageIndex];
            for (int i = 0; i < unit.Count; i++) {
                UserYoukai userYoukai = Singleton<UserDataManager>.Instance.GetUserYoukai(unit[i]);
                if (component.GetUserYoukaiData().youkai_id == userYoukai.youkai_id) {
                    dragObject.GetComponent<ArtistYoukaiCardController>().SetActiveUnitIcon(true);
                    break;
                }
            }
        }
    }

    private void OnDrag(int id, UserYoukai youkaiData) {
        if (!IsTargetDrag(id)) {
            return;
        }
    }

    /// <summary>
    /// Only the claimed drag is handled. Each end restores effects and lowers SameDragCount. At
    /// zero or below, the drag target is freed and the counters reset; for a single drag the count
    /// goes from 0 to -1 and is then reset to 0.
    /// </summary>
    private void OnEndDrag(int id, UserYoukai youkaiData) {
        Debug.Log("OnEndDrag id: " + id);
        if (IsTargetDrag(id) == false) {
            return;
        }
        ClearEffects(id);
        this.SameDragCount--;
        if (this.SameDragCount <= 0) {
            this.TargetDragId = -1;
            this.SameDragCount = 0;
            this.IsSameDrag = false;
            // If a page scroll started during the drag, unit effects stay hidden until
            // OnPageEndUpdate lights them for the new page.
            if (this.IsScroll) {
                this.SetUnitSelectEffectActive(false);
            }
        }
    }

    /// <summary>
    /// Undoes what OnBeginDrag and the hover callbacks changed. It removes the grey-out and
    /// restores the unit icon and effect of a collection card whose youkai is in the current unit.
    /// It also clears all slot cursors and hides the stat previews.
    /// </summary>
    private void ClearEffects(int id) {
        if (IsUnitObject(id)) {
            int num = id - this.UnitDragDropBaseIdStart;
            this.UnitYoukaiIconComponentList[num].SetGrayOutEnable(false);
        }
        else if (IsHolderObject(id)) {
            int num2 = id - this.HolderDragDropBaseIdStart;
            ArtistYoukaiCardController component = this.YoukaiIconObjectList[num2].GetComponent<ArtistYoukaiCardController>();
            component.SetGrayOutEnable(false);
            List<int> unit = this.WorkUnitList[this.CurrentPageIndex];
            for (int i = 0; i < unit.Count; i++) {
                UserYoukai userYoukai = Singleton<UserDataManager>.Instance.GetUserYoukai(unit[i]);
                if (component.GetUserYoukaiData().youkai_id == userYoukai.youkai_id) {
                    component.SetActiveUnitIcon(true);
                    component.SetActiveUnitEffect(true);
                    break;
                }
            }
        }
        this.SetActiveFalseAllUnitCursorEffect();
        this.UpdateUpDownParameter(0, 0, 0);
    }

    /// <summary>
    /// The hover preview applies only to the claimed drag, not to a same-object duplicate, and not
    /// when hovering the source itself. Slot over slot, slot over card and card over slot each have
    /// their own handler; card over card does nothing.
    /// </summary>
    private void OnEnterDrag(int dropId, int dragId, UserYoukai youkaiData) {
        Debug.Log("OnEnterDrag id: " + dragId);
        if (IsTargetDrag(dragId) == false) {
            return;
        }
        if (this.IsSameDrag) {
            return;
        }
        if (dropId == dragId) {
            return;
        }
        if (this.IsUnitObject(dragId)) {
            if (this.IsUnitObject(dropId)) {
                this.EnterUnitToUnit(dropId, dragId, youkaiData);
            }
            else if (this.IsHolderObject(dropId)) {
                this.EnterUnitToHolder(dropId, dragId, youkaiData);
            }
        }
        else if (this.IsHolderObject(dragId) && this.IsUnitObject(dropId)) {
            this.EnterHolderToUnit(dropId, dragId, youkaiData);
        }
    }

    /// <summary>
    /// Clears slot cursors on every qualifying exit. After the self-hover check it also hides the
    /// stat previews, then lets the handler for the pair undo the highlight it set.
    /// </summary>
    private void OnExitDrag(int dropId, int dragId, UserYoukai youkaiData) {
        Debug.Log("OnExitDrag id: " + dragId);
        if (IsTargetDrag(dragId) == false) {
            return;
        }
        if (this.IsSameDrag) {
            return;
        }
        this.SetActiveFalseAllUnitCursorEffect();
        if (dropId == dragId) {
            return;
        }
        this.UpdateUpDownParameter(0, 0, 0);
        if (this.IsUnitObject(dragId)) {
            if (this.IsUnitObject(dropId)) {
                this.ExitUnitToUnit(dropId, dragId, youkaiData);
            }
            else if (this.IsHolderObject(dropId)) {
                this.ExitUnitToHolder(dropId, dragId, youkaiData);
            }
        }
        else if (this.IsHolderObject(dragId) && this.IsUnitObject(dropId)) {
            this.ExitHolderToUnit(dropId, dragId, youkaiData);
        }
    }

    /// <summary>
    /// Drops follow the same id rules as hovering. Slot onto slot swaps two members, slot onto card
    /// replaces a member with that card's youkai, and card onto slot places the card in that slot;
    /// card onto card changes nothing.
    /// </summary>
    private void OnDropDrag(int dropId, int dragId, UserYoukai youkaiData) {
        Debug.Log("OnDropDrag id: " + dragId);
        if (IsTargetDrag(dragId) == false) {
            return;
        }
        if (this.IsSameDrag) {
            return;
        }
        if (dropId == dragId) {
            return;
        }
        if (this.IsUnitObject(dragId)) {
            if (this.IsUnitObject(dropId)) {
                this.ChangeIconUnitToUnit(dropId, dragId, youkaiData);
            }
            else if (this.IsHolderObject(dropId)) {
                this.ChangeIconUnitToHolder(dropId, dragId, youkaiData);
            }
        }
        else if (this.IsHolderObject(dragId) && this.IsUnitObject(dropId)) {
            this.ChangeIconHolderToUnit(dropId, dragId, youkaiData);
        }
    }

    private bool IsUnitObject(int id) {
        bool result = false;
        if (this.UnitDragDropBaseIdStart <= id && id <= this.UnitDragDropBaseIdMax) {
            result = true;
        }
        return result;
    }

    private bool IsHolderObject(int id) {
        bool result = false;
        if (this.HolderDragDropBaseIdStart <= id && id <= this.HolderDragDropBaseIdMax) {
            result = true;
        }
        return result;
    }

    /// <summary>
    /// Tests a user youkai id, not a drag id, for membership in the unit on the current page.
    /// </summary>
    private bool IsUnitId(int id) {
        List<int> unit = this.WorkUnitList[this.CurrentPageIndex];
        bool result = false;
        for (int i = 0; i < unit.Count; i++) {
            if (unit[i] == id) {
                result = true;
                break;
            }
        }
        return result;
    }

    /// <summary>
    /// Swaps two slots of the current unit. The dragged youkai goes to the drop slot and the old
    /// occupant takes the drag slot: [11, 22, 33] with slot 2 dropped on slot 0 becomes [33, 22,
    /// 11]. The decide button is then refreshed against the saved formation.
    /// </summary>
    private void ChangeIconUnitToUnit(int dropId, int dragId, UserYoukai youkaiData) {
        int num = dropId - this.UnitDragDropBaseIdStart;
        int num2 = dragId - this.UnitDragDropBaseIdStart;
        List<int> unit = this.WorkUnitList[this.CurrentPageIndex];
        int iD = unit[num];
        unit[num] = youkaiData.id;
        unit[num2] = iD;
        this.UnitYoukaiIconComponentList[num2].SetGrayOutEnable(false);
        this.UnitYoukaiIconComponentList[num2].SetActiveUnitEffect(false);
        this.UpdateUnitYoukaiIconImage(this.CurrentPageIndex);
        this.UpdateDecideInteractable();
        Singleton<SoundManager>.Instance.PlaySe(SoundDefine.SeNumber.Ok);
    }

    /// <summary>
    /// Handles a unit member dropped on a collection card. Dropping onto the same youkai does
    /// nothing, and a card already in the unit turns into a swap of the two slots. Otherwise the
    /// card's youkai replaces the dragged member, the stat change animation plays and the slots,
    /// totals and labels are redrawn.
    /// </summary>
    private void ChangeIconUnitToHolder(int dropId, int dragId, UserYoukai youkaiData) {
        int num = dropId - this.HolderDragDropBaseIdStart;
        int num2 = dragId - this.UnitDragDropBaseIdStart;
        List<int> unit = this.WorkUnitList[this.CurrentPageIndex];
        int num3 = unit[num2];
        if (num3 == this.BaseUserYoukaiList[num].id) {
            return;
        }
        // For example, with unit [11, 22, 33], dragging slot 1 (22) onto the card for 33 finds 33
        // at slot 2 and swaps, giving [11, 33, 22]. This keeps one youkai from filling two slots
        // of the same unit.
        if (this.IsUnitId(this.BaseUserYoukaiList[num].id)) {
            int index = 0;
            for (int i = 0; i < unit.Count; i++) {
                if (unit[i] == this.BaseUserYoukaiList[num].id) {
                    index = i;
                    break;
                }
            }
            this.ChangeIconUnitToUnit(index + this.UnitDragDropBaseIdStart, dragId, youkaiData);
            return;
        }
        this.UnitYoukaiIconComponentList[num2].SetGrayOutEnable(false);
        UserYoukai userYoukai = this.BaseUserYoukaiList[num];
        // The difference is the card's youkai minus the member it replaces, so a card with 30 more
        // performance plays the up animation.
        ParameterContainer parameterContainer = this.CalcParameterDifferent(userYoukai, youkaiData);
        this.PlayUpDownParameterAnimation(parameterContainer.Performance, parameterContainer.Technic, parameterContainer.Hp);
        unit[num2] = userYoukai.id;
        this.UpdateUnitYoukaiIconImage(this.CurrentPageIndex);
        this.LastSelectYoukaiCardObject = null;
        this.SetDetailButtonInteractable(false);
        this.UpdateParameterNumberText(this.CurrentPageIndex);
        this.UpdateUnitLabel();
        this.SetUnitSelectEffectActive(true);
        this.UpdateDecideInteractable();
        Singleton<SoundManager>.Instance.PlaySe(SoundDefine.SeNumber.Ok);
    }

    /// <summary>
    /// Handles a collection card dropped on a slot. A slot already holding that youkai is left as
    /// it is. A youkai already elsewhere in the unit is swapped into the drop slot. Otherwise it
    /// replaces the slot's occupant, playing the stat change animation and redrawing slots, totals
    /// and labels.
    /// </summary>
    private void ChangeIconHolderToUnit(int dropId, int dragId, UserYoukai youkaiData) {
        int num = dropId - this.UnitDragDropBaseIdStart;
        int num2 = dragId - this.HolderDragDropBaseIdStart;
        List<int> unit = this.WorkUnitList[this.CurrentPageIndex];
        int num3 = unit[num];
        if (num3 == youkaiData.id) {
            return;
        }
        if (this.IsUnitId(youkaiData.id)) {
            int index = 0;
            for (int i = 0; i < unit.Count; i++) {
                if (unit[i] == this.BaseUserYoukaiList[num2].id) {
                    index = i;
                    break;
                }
            }
            this.ChangeIconUnitToUnit(dropId, index + this.UnitDragDropBaseIdStart, youkaiData);
            return;
        }
        UserYoukai userYoukai = Singleton<UserDataManager>.Instance.GetUserYoukai(unit[num]);
        // Difference is the incoming card minus the current occupant of the drop slot.
        ParameterContainer parameterContainer = this.CalcParameterDifferent(youkaiData, userYoukai);
        this.PlayUpDownParameterAnimation(parameterContainer.Performance, parameterContainer.Technic, parameterContainer.Hp);
        var userYoukai2 = this.BaseUserYoukaiList[num2];
        unit[num] = userYoukai2.id;
        this.UpdateUnitYoukaiIconImage(this.CurrentPageIndex);
        this.LastSelectYoukaiCardObject = null;
        this.SetDetailButtonInteractable(false);
        this.UpdateParameterNumberText(this.CurrentPageIndex);
        this.UpdateUnitLabel();
        this.SetUnitSelectEffectActive(true);
        this.UpdateDecideInteractable();
        Singleton<SoundManager>.Instance.PlaySe(SoundDefine.SeNumber.Ok);
    }

    /// <summary>
    /// Highlights the slot under a dragged slot unless it holds the same youkai.
    /// </summary>
    private void EnterUnitToUnit(int dropId, int dragId, UserYoukai youkaiData) {
        int num = dropId - this.UnitDragDropBaseIdStart;
        List<int> unit = this.WorkUnitList[this.CurrentPageIndex];
        int iD = unit[num];
        if (youkaiData.id == iD) {
            return;
        }
        this.UnitYoukaiIconComponentList[num].SetActiveUnitEffect(true);
    }

    /// <summary>
    /// Moves the hover highlight between collection cards, using PreHolderYoukaiIndex to clear the
    /// previous one. The stat preview is shown only when the card's youkai is not already in the
    /// unit, because a drop would then swap rather than replace.
    /// </summary>
    private void EnterUnitToHolder(int dropId, int dragId, UserYoukai youkaiData) {
        int num = dropId - this.HolderDragDropBaseIdStart;
        UserYoukai userYoukai = this.BaseUserYoukaiList[num];
        if (youkaiData.id == userYoukai.id) {
            return;
        }
        // Removes the highlight from the previously hovered collection card, if that index is
        // still within the current list.
        if (this.PreHolderYoukaiIndex >= 0 && this.PreHolderYoukaiIndex < this.YoukaiIconObjectList.Count) {
            this.YoukaiIconObjectList[this.PreHolderYoukaiIndex].GetComponent<ArtistYoukaiCardController>().SetActiveUnitEffect(false);
        }
        this.YoukaiIconObjectList[num].GetComponent<ArtistYoukaiCardController>().SetActiveUnitEffect(true);
        this.PreHolderYoukaiIndex = num;
        if (this.IsUnitId(userYoukai.id)) {
            return;
        }
        ParameterContainer parameterContainer = this.CalcParameterDifferent(userYoukai, youkaiData);
        this.UpdateUpDownParameter(parameterContainer.Performance, parameterContainer.Technic, parameterContainer.Hp);
    }

    /// <summary>
    /// Marks the slot under a dragged collection card. It previews the stat change against that
    /// slot's occupant only when the card's youkai is not already in the unit, because that case
    /// becomes a swap with no change to the totals.
    /// </summary>
    private void EnterHolderToUnit(int dropId, int dragId, UserYoukai youkaiData) {
        int num = dropId - this.UnitDragDropBaseIdStart;
        List<int> unit = this.WorkUnitList[this.CurrentPageIndex];
        int iD = unit[num];
        if (youkaiData.id == iD) {
            return;
        } 
        this.UnitYoukaiIconComponentList[num].SetActiveSelectImage(true);
        if (this.IsUnitId(youkaiData.id)) {
            return;
        }
        var userYoukai = Singleton<UserDataManager>.Instance.GetUserYoukai(iD);
        ParameterContainer parameterContainer = this.CalcParameterDifferent(youkaiData, userYoukai);
        this.UpdateUpDownParameter(parameterContainer.Performance, parameterContainer.Technic, parameterContainer.Hp);
    }

    /// <summary>
    /// Removes the cursor from both slots when leaving a slot that holds a different youkai.
    /// </summary>
    private void ExitUnitToUnit(int dropId, int dragId, UserYoukai youkaiData) {
        int dropIndex = dropId - this.UnitDragDropBaseIdStart;
        int dragIndex = dragId - this.UnitDragDropBaseIdStart;
        List<int> unit = this.WorkUnitList[this.CurrentPageIndex];
        int iD = unit[dropIndex];
        if (youkaiData.id == iD) {
            return;
        }
        this.SetUnitCursorEffect(dropIndex, false);
        this.SetUnitCursorEffect(dragIndex, false);
    }

    private void ExitUnitToHolder(int dropId, int dragId, UserYoukai youkaiData) {
        int num = dropId - this.HolderDragDropBaseIdStart;
        if (this.IsUnitId(this.BaseUserYoukaiList[num].id)) {
            return;
        }
        this.YoukaiIconObjectList[num].GetComponent<ArtistYoukaiCardController>().SetActiveUnitEffect(false);
        this.SetUnitCursorEffect(num, false);
    }

    private void ExitHolderToUnit(int dropId, int dragId, UserYoukai youkaiData) {
        int index = dropId - this.UnitDragDropBaseIdStart;
        this.UnitYoukaiIconComponentList[index].SetActiveUnitEffect(false);
        this.SetUnitCursorEffect(index, false);
    }

    /// <summary>
    /// Each value is the dragged youkai's stat minus the target's. For example, performance 120
    /// against 90 gives +30 and technique 50 against 70 gives -20.
    /// </summary>
    private ParameterContainer CalcParameterDifferent(UserYoukai dragYoukai, UserYoukai dropYoukai) {
        int performance = dragYoukai.performance - dropYoukai.performance;
        int technic = dragYoukai.technique - dropYoukai.technique;
        int hp = dragYoukai.hp - dropYoukai.hp;
        ParameterContainer parameterContainer = new ParameterContainer(performance, technic, hp);
        return parameterContainer;
    }

    /// <summary>
    /// Enables the decide button with white text when the work formation differs from the saved
    /// one, and disables it with grey text otherwise.
    /// </summary>
    private void UpdateDecideInteractable() {
        bool flag = this.IsFormationChange();
        this.DecideButton.interactable = flag;
        if (flag) {
            this.DecideTextImage.color = Color.white;
        }
        else {
            this.DecideTextImage.color = Color.gray;
        }
    }

    /// <summary>
    /// Compares the lists slot by slot and reports a change when any member id differs at any
    /// position, so reordering members within a unit also counts as a change. It indexes
    /// OriginalUnitList with the same unit and slot indexes, so both lists need the same shape.
    /// </summary>
    private bool IsFormationChange() {
        bool result = false;
        for (int i = 0; i < this.WorkUnitList.Count; i++) {
            List<int> list = this.WorkUnitList[i];
            List<int> list2 = this.OriginalUnitList[i];
            for (int j = 0; j < list.Count; j++) {
                if (list[j] != list2[j]) {
                    result = true;
                    break;
                }
            }
        }
        return result;
    }

    private void UpdateCurrentYoukaiCardPage(int currentCardPage) {
        this.CurrentYoukaiCardPanelPage = currentCardPage;
    }

    /// <summary>
    /// Ignores indexes past the slot array and empty slot entries, so callers can pass any index.
    /// </summary>
    private void SetUnitCursorEffect(int index, bool isActive) {
        if (this.UnitYoukaiIconComponentList.Length > index && this.UnitYoukaiIconComponentList[index] != null) {
            this.UnitYoukaiIconComponentList[index].SetActiveUnitEffect(isActive);
            this.UnitYoukaiIconComponentList[index].SetActiveSelectImage(isActive);
        }
    }

    private void SetActiveFalseAllUnitCursorEffect() {
        for (int i = 0; i < this.UnitYoukaiIconComponentList.Length; i++) { 
            this.SetUnitCursorEffect(i, false);
        }
    }

    /// <summary>
    /// Also greys out the button image and turns its click sound off while it cannot be used.
    /// </summary>
    private void SetDetailButtonInteractable(bool isInteractable) {
        this.DetailButton.interactable = isInteractable;
        ColorManager.GrayOutImage(this.DetailButtonImage, !isInteractable);
        this.DetailButton.GetComponent<UIButtonClickSound>().enabled = isInteractable;
    }

    private bool IsTargetDrag(int dragId) {
        return dragId == this.TargetDragId;
    }

    /// <summary>
    /// True once every counted scroll drag has ended; page change callbacks wait for this before
    /// updating highlights.
    /// </summary>
    private bool IsLastScroll() {
        return this.ScrollCount <= 0;
    }

    /// <summary>
    /// Counts as finished when no tutorial script was started.
    /// </summary>
    private bool IsTutorialFinished() {
        return ScriptController == null || ScriptController.IsFinished();
    }

    /// <summary>
    /// Per slot, the attribute background objects filled in Init; slot i uses element i.
    /// </summary>
    private List<UnityEngine.GameObject[]> WorkUnitYoukaiAttributeBgImageList = new List<UnityEngine.GameObject[]>();

    /// <summary>
    /// Collection page objects, their per-page master youkai ids, and all cards in list order. Card
    /// list index = holder drag id - 100, and CreateIconPanel rebuilds all of them together.
    /// </summary>
    private List<GameObject> YoukaiIconPanelObjectList = new List<GameObject>();

    private List<List<int>> YoukaiIconPanelIdTable = new List<List<int>>();

    private List<GameObject> YoukaiIconObjectList = new List<GameObject>();

    private List<GameObject> PageIconObjectList = new List<GameObject>();

    /// <summary>
    /// The youkai currently shown after filtering and sorting. Drop and hover handlers look up
    /// collection cards in it by holder index (drag id - 100).
    /// </summary>
    private List<UserYoukai> BaseUserYoukaiList = new List<UserYoukai>();

    /// <summary>
    /// Index of the collection card last highlighted by EnterUnitToHolder, or -1 when none.
    /// </summary>
    private int PreHolderYoukaiIndex = -1;

    /// <summary>
    /// Drag id that currently owns the drag, or -1 when no drag is claimed.
    /// </summary>
    private int TargetDragId = -1;

    private readonly static string ArtistCardPrefabPath = "Prefabs/ArtistYoukaiCatalog/ArtistCardPrefab";

    private static readonly string OneTimeTutorialScriptName = "Test/ScriptData/OneTimeTutorialUnitFormation"; 

    /// <summary>
    /// Carries the three stat differences from CalcParameterDifferent to the preview and animation
    /// methods.
    /// </summary>
    private class ParameterContainer {
        public ParameterContainer(int performance, int technic, int hp) {
            this.Performance = performance;
            this.Technic = technic;
            this.Hp = hp;
        }

        public int Performance {
            get;
            set;
        }

        public int Technic {
            get;
            set;
        }

        public int Hp {
            get;
            set;
        }
    }
}
