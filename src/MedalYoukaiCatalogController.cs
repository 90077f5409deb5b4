/*
 * Runs the medal catalog scene. After three sprite atlases finish loading, it lays out every album
 * section as a medal card on pages of twelve. It groups the cards by tribe, records each page's
 * tribe and then selects the first card. A card tap reaches SetYoukaiData, which shows that medal
 * in the view. The page jump dialog returns a tribe, and PageJump scrolls to that tribe's card and
 * taps it. Update keeps the page counter in step with the snap scroller and routes the back key to
 * the back button.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MedalYoukaiCatalogController : UseSceneBase
{
    private static readonly string BaseListPrefabPath = "Prefabs/MedalYoukaiCatalog/MedalYoukaiCatalogListItem";
    /// <summary>
    /// Cards per page; each base page prefab holds this many slots.
    /// </summary>
    private static readonly int BaseItemListMax = 12;

    [SerializeField]
    private MedalYoukaiCatalogView View;
    [SerializeField]
    private RectTransform ScrollContent;
    [SerializeField]
    private cScrollRectSnapController ScrollRectSnapController;
    [SerializeField]
    private TextNumberObject TextMaxPage;
    [SerializeField]
    private TextNumberObject TextCurrentPage;
    [SerializeField]
    private GameObject Mask;
    [SerializeField]
    private Button BackButton;

    private MedalYoukaiCatalogPageJumpController PageJumpController;

    /// <summary>
    /// Zero-based page index taken from the snap scroller; it is shown to the user plus one.
    /// </summary>
    private int CurrentPage = 0;
    private List<GameObject> BaseList = new List<GameObject>();
    private List<GameObject> MedalList = new List<GameObject>();

    /// <summary>
    /// Links a created card to its page index and to whether the user owns the medal, so a tribe
    /// jump can find both the page and the card.
    /// </summary>
    private class MedalDetail
    {
        public MedalDetail(GameObject medal, int page, bool hasMedal)
        {
            Medal = medal;
            Page = page;
            HasMedal = hasMedal;
        }
        public GameObject Medal { get; set; }
        public int Page { get; set; }
        public bool HasMedal { get; set; }

        public void OnTapYoukaiCard()
        {
            Medal.GetComponent<MedalYoukaiCardTapEvent>().OnTapYoukaiCard();
        }
    }

    private int[] TribePageJumpIndex = new int[9];
    // 属性
    private Dictionary<MedalYoukaiTribe, List<MedalDetail>> Medals = new Dictionary<MedalYoukaiTribe, List<MedalDetail>>();
    /// <summary>
    /// Maps each page index to the tribe of the first card placed on it. The page jump dialog opens
    /// with that tribe selected.
    /// </summary>
    private Dictionary<int, MedalYoukaiTribe> Pages = new Dictionary<int, MedalYoukaiTribe>();

    private void Awake()
    {
        // Layout runs from Awake as a coroutine, apart from OnStart, which only marks the scene
        // ready.
        StartCoroutine(Init());
    }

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

    private IEnumerator Init()
    {

        Singleton<AtlasDataManager>.Instance.Init(AtlasDataManager.Category.TextNumber);
        Singleton<AtlasDataManager>.Instance.Init(AtlasDataManager.Category.GuestMedalFace);
        Singleton<AtlasDataManager>.Instance.Init(AtlasDataManager.Category.GuestMedalFrame);

        bool loop = true;
        // Polls once per frame until all three atlases report done, because card Init reads face
        // and frame sprites from them.
        while (loop)
        {
            if (Singleton<AtlasDataManager>.Instance.IsInitEnd(AtlasDataManager.Category.TextNumber)
                && Singleton<AtlasDataManager>.Instance.IsInitEnd(AtlasDataManager.Category.GuestMedalFace)
                && Singleton<AtlasDataManager>.Instance.IsInitEnd(AtlasDataManager.Category.GuestMedalFrame)
                )
            {
                loop = false;
                break;
            }
            yield return 0;
        }

        // user medal data
        List<UserMedal> medalDataList = Singleton<UserDataManager>.Instance.GetUserMedalList();
        // Indexes owned medals by id for the lookup below. Dictionary.Add throws if two owned
        // medals share an id.
        Dictionary<int, UserMedal> medalDataTable = new Dictionary<int, UserMedal>();
        for (int i = 0; i < medalDataList.Count; i++)
            medalDataTable.Add(medalDataList[i].medal_id, medalDataList[i]);

        int count = 0;
        GameObject itemBase = null;
        GameObject medal = null;
        List<UserMedalAlbumSection> medalAlbumList = Singleton<UserDataManager>.Instance.GetUserMedalAlbumSectionList();
        MedalYoukaiTribe prevTribe = MedalYoukaiTribe.None;
        int pageCnt = -1;
        for (int i = 0; i < medalAlbumList.Count; i++)
        {
            // Starts a new page on the first entry and after every twelfth. With 25 sections,
            // pages begin at i = 0, 12 and 24, so pageCnt ends at 2 and the total shows 3. With no
            // sections, pageCnt stays -1 and the total shows 0.
            if (count == 0 || count >= BaseItemListMax)
            {
                count = 0;
                itemBase = CreateItem();
                pageCnt++;
            }

            // Entries with an id of 0 or less leave the tribe unchanged. They are grouped under
            // the last tribe seen, or under None if no tribe has been seen yet.
            if (medalAlbumList[i].id > 0)
            {
                MasterData.Medal data = Database<MasterData.Medal>.Get(medalAlbumList[i].medal_id);

                if (prevTribe != (MedalYoukaiTribe)data.TribeType())
                {
                    TribePageJumpIndex[(int)prevTribe] = pageCnt;
                    prevTribe = (MedalYoukaiTribe)data.TribeType();
                }
            }

            medal = itemBase.GetComponent<MedalYoukaiCatalogUIListController>().CreateItem(count);
            UserMedal userMedalData = new UserMedal();
            bool hasMedal = false;
            // A medal the user lacks gets a fresh UserMedal with only its id set, and it is marked
            // not owned for tribe jumps.
            if (medalDataTable.ContainsKey(medalAlbumList[i].medal_id))
            {
                userMedalData = medalDataTable[medalAlbumList[i].medal_id];
                hasMedal = true;
            }
            else
            {
                userMedalData.medal_id = medalAlbumList[i].medal_id;
            }
            medal.GetComponent<MedalYoukaiCatalogMedalUIView>().Init(userMedalData, count, medalAlbumList[i]);
            medal.GetComponent<MedalYoukaiCardTapEvent>().Init(this, new MedalYoukaiCardTapEvent.OnTapEvent(SetYoukaiData));
            MedalList.Add(medal);

            MedalDetail medalDetail = new MedalDetail(medal, pageCnt, hasMedal);
            if (Medals.ContainsKey(prevTribe))
            {
                Medals[prevTribe].Add(medalDetail);
            }
            else
            {

                List<MedalDetail> medalDetails = new List<MedalDetail>();
                medalDetails.Add(medalDetail);
                Medals.Add(prevTribe, medalDetails);
            }
            // Only the first card on a page sets the page's tribe, so a page spanning two tribes
            // is labelled with the earlier one.
            if (!Pages.ContainsKey(pageCnt))
            {
                Pages.Add(pageCnt, prevTribe);
            }

            // Taps the very first card so the details open on it. This goes through the normal tap
            // checks, so it does nothing while the view reports it is busy.
            if(pageCnt == 0 && count == 0)
            {
                medal.GetComponent<MedalYoukaiCardTapEvent>().OnTapYoukaiCard();
            }

            count++;
        }

        // The counter starts at page 1; the total is the last zero-based page plus one.
        Singleton<GameManager>.Instance.SetNumber(TextCurrentPage.GetNumbers(), 1, SpriteTextCategory.Page);
        Singleton<GameManager>.Instance.SetNumber(TextMaxPage.GetNumbers(), pageCnt + 1, SpriteTextCategory.Page);

        // Scroll callbacks are hooked only after all cards exist.
        ScrollRectSnapController.OnBeginDragCallback = OnBeginDragYoukaiScroll;
        ScrollRectSnapController.OnEndDragCallback = OnEndDragYoukaiScroll;
        ScrollRectSnapController.pageUpdateStartCallBack = OnPageStartUpdate;
        ScrollRectSnapController.pageUpdateEndCallBack = OnPageEndUpdate;
        yield break;
    }

    private void Update()
    {
        // Android戻るキー
        if (cTouchUtil.IsBackKeyDown() && 
            !Singleton<GameSceneManager>.Instance.IsChangingScene &&
            !IsTapBan() &&
            !View.IsInfoDialogOpen() &&
            !IsFilterDialogOpen())
        {
            // The back key presses the back button, so both paths go through OnBack. It is ignored
            // during scene changes, on multi-touch, and while the info dialog or the page jump
            // dialog is open.
            cTouchUtil.EmulateTapButton(BackButton);
            return;
        }

        // Compares against the scroller every frame, but calls SetNumber only when the page
        // actually changes.
        if (CurrentPage != ScrollRectSnapController.currentBannerIndex)
        {
            CurrentPage = ScrollRectSnapController.currentBannerIndex;
            Singleton<GameManager>.Instance.SetNumber(TextCurrentPage.GetNumbers(), CurrentPage + 1, SpriteTextCategory.Page);
        }
    }

    private GameObject CreateItem()
    {
        // ベースプレハブ作成
        string prefabPath = BaseListPrefabPath;

        GameObject item = Instantiate(Resources.Load(prefabPath)) as GameObject;
        item.transform.SetParent(ScrollContent.transform);
        item.transform.localScale = Vector3.one;

        // z座標だけ調整
        Vector3 pos = item.transform.localPosition;
        pos.z = 0.0f;
        item.transform.localPosition = pos;
        // Every page is kept in BaseList; MedalYoukaiCatalogUIListController parents the cards
        // under its slots.
        BaseList.Add(item);
        return item;
    }

    internal void ResetSelectedPanel()
    {
        // Clears the selection mask on every card, so the tapped card becomes the only selected
        // one.
        foreach (GameObject medal in MedalList)
        {
            if (medal.GetComponent<MedalYoukaiCatalogMedalUIView>().GetActiveSelectImage())
            {
                medal.GetComponent<MedalYoukaiCatalogMedalUIView>().SetActiveSelectImage(false);
            }
        }
    }

    internal void SetYoukaiData(UserMedal userMedal)
    {
        // Every card tap lands here; the view fills in the medal details in a coroutine owned by
        // this controller.
        StartCoroutine(View.CoSetSelectYoukai(userMedal));
    }

    public void OnBack()
    {
        if (IsTapBan())
        {
            return;
        }

        // A press while a scene is loading does nothing.
        if (!Singleton<GameSceneManager>.Instance.IsLoading())
        {
            // メニューを開いた状態にする
            if (Singleton<GameSceneManager>.Instance.GetPrevSceneName(true) == GameSceneName.MusicSelect)
            {
                // Returning to music select passes its saved delivery data back.
                Singleton<GameSceneManager>.Instance.ChangeScene(GameSceneName.MusicSelect, Singleton<GameSceneManager>.Instance.MusicSelectDeliveryData);
            }
            else
            {
                Singleton<GameSceneManager>.Instance.ChangePreSceneAndOpenMenu();
            }

        }
    }

    internal bool GetIsCreatingYoukaiView()
    {
        return View.GetIsCreatingYoukaiView();
    }

    internal bool GetIsOpeingMedalInfo()
    {
        return View.GetIsOpeingMedalInfo();
    }

    // ScrollRectSnapControllerのコールバック

    void OnBeginDragYoukaiScroll()
    {
        
    }

    void OnEndDragYoukaiScroll()
    {

    }

    void OnPageStartUpdate()
    {
        // Page changes that start during multi-touch skip the sound and the mask; OnPageEndUpdate
        // still hides the mask.
        if (IsTapBan())
        {
            return;
        }

        Singleton<SoundManager>.Instance.PlaySe(SoundDefine.SeNumber.PageMove);

        // The mask stays active from the start of a page change until OnPageEndUpdate.
        Mask.SetActive(true);
    }

    void OnPageEndUpdate()
    {
        Mask.SetActive(false);
    }

    public void OnPageJump()
    {
        if(IsTapBan())
        {
            return;
        }

        // The close callback is empty; the chosen tribe comes back through PageJump instead.
        PageJumpController = MedalYoukaiCatalogPageJumpController.StartDialog(
            () => { }
        );

        // Opens with the current page's tribe selected. Pages has keys from 0 to the last page, so
        // CurrentPage must lie in that range.
        PageJumpController.Init(PageJump, Pages[CurrentPage]);
    }

    public bool IsFilterDialogOpen()
    {
        return PageJumpController != null;
    }

    private void PageJump(MedalYoukaiTribe tribe)
    {
        // A tribe with no cards is logged and the page stays where it is.
        MedalDetail medalDetail = GetSelectMedal(tribe);
        if(medalDetail == null)
        {
            Debug.Log("属性が存在しない: tribe: " + tribe);
            return;
        }

        // Scrolls first, then taps the card so it becomes selected and its details are shown.
        MoveRequestPage(medalDetail.Page);

        medalDetail.OnTapYoukaiCard();
    }

    private MedalDetail GetSelectMedal(MedalYoukaiTribe tribe)
    {
        if(!Medals.ContainsKey(tribe))
        {
            return null;
        }

        // Prefers the first owned medal of the tribe in catalog order, and falls back to the
        // tribe's first card. The list is never empty, because it is created together with its
        // first card.
        foreach(var medal in Medals[tribe])
        {
            if(medal.HasMedal)
            {
                return medal;
            }
        }

        return Medals[tribe][0];
    }

    internal void MoveRequestPage(int page)
    {
        ScrollRectSnapController.RequestBannerPage(page);
    }

    internal MedalYoukaiCatalogView GetViewController()
    {
        return View;
    }

    /// <summary>
    /// Two or more touches count as multi-touch, which blocks card taps, page jumps and the back
    /// key.
    /// </summary>
    internal bool IsTapBan()
    {
        // マルチタップ禁止
        return Input.touchCount > 1;
    }
}
