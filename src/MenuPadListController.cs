/*
 * Builds and runs the menu pad. Init waits for the menu atlas, builds the entries from priority
 * constants, sorts them, skins the icons and binds the entries to the item controllers.
 * CheckUserData sets each hint mark from user data and fetches missions from the server. OnClick
 * routes a category to the matching scene transition on MenuPadController and disables the menu's
 * buttons and animators. Update maps the back key to the close button while the menu is idle.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MenuPadListController : MonoBehaviour {

    [SerializeField]
    MenuPadController MenuPadController;
    [SerializeField]
    private List<Image> BaseIcons = new List<Image>();
    [SerializeField]
    private List<MenuPadItemUIController> MenuPadItemUIControllerList = new List<MenuPadItemUIController>();

    [SerializeField]
    UnityEngine.UI.Button CloseButton;

    [SerializeField]
    private GameObject[] HintMarks;
    [SerializeField]
    private Image[] HintMarkIcons;

    bool IsInit = false;
    List<UnityEngine.Animator> MenuItemAnimatorList = new List<UnityEngine.Animator>();
    List<MenuListData> MenuListDatas = new List<MenuListData>();
    /// <summary>
    /// Seconds to wait before buttons become active again after opening; closing disables them
    /// without waiting.
    /// </summary>
    readonly float WaitOpenTime = 1.5f;
    readonly float WaitCloseTime = 0.0f;
    // メニュー優先度のキー.
    readonly string[] MenuPriorityKeys =
    {
        "NEW_MENU_UNIT_PRIORITY",
        "NEW_MENU_ARTIST_YOUKAI_COLLECTION_PRIORITY",
        "NEW_MENU_MISSON_PRIORITY",
        "NEW_MENU_ITEM_COLLECTION_PRIORITY",
        "NEW_MENU_MUSIC_COLLECTION_PRIORITY",
        "NEW_MENU_GPSHOP_PRIORITY",
        "NEW_YOUKAI_MEDAL_PRIORITY",
        "NEW_MENU_OPTION_PRIORITY",
        "NEW_MENU_TO_HOME_PRIORITY",
    };
    readonly string[] MenuIconTexts =
    {
        "Menu_Button_Formation",
        "Menu_Button_ArtistYoukai",
        "Menu_Button_Mission",
        "Menu_Button_Item",
        "Menu_Button_Music",
        "Menu_Button_GPshop",
        "Menu_Button_YoukaiMedal",
        "Menu_Button_Option",
        "Menu_Button_Home",
    };
    readonly string BaseIconName = "MenuIcon_Shadow";
    readonly string HintMarkIconBgName = "icon_bg";
    readonly string HintMarkIconName = "icon_exclamation";

    /// <summary>
    /// クリック中判定.
    /// </summary>
    public bool IsOnClick { get; private set; }

    private readonly int YoukaiIdStartIndex = 9999;
    private readonly int YoukaiIdEndIndex = 20000;
    private readonly int MiuscIdStartIndex = 29999;
    private readonly int MiusciIdEndIndex = 40000;
    /// <summary>
    /// Selected ids strictly between these bounds count as items, i.e. 1000 to 9999.
    /// </summary>
    private readonly int ItemIdStartIndex = 999;
    private readonly int ItemIdEndIndex = 10000;
    private readonly int MetalIdStartIndex = 19999;
    private readonly int MetalIdEndIndex = 30000;
    List<UserMission> UserMissions = new List<UserMission>();

    /// <summary>
    /// Values index HintMarks, so the array order must be Youkai, Mission, Music, Item,
    /// YoukaiMedal.
    /// </summary>
    private enum HintMarkType
    {
        Youkai,
        Mission,
        Music,
        Item,
        YoukaiMedal,
    }

    #region Public Function

    // Public Function
    //============================================================
    internal IEnumerator Init()
    {
        // アトラス初期化.
        Singleton<AtlasDataManager>.Instance.Init(AtlasDataManager.Category.Menu);
        bool loop = true;
        // Polls once per frame until the menu atlas is ready; the sprite lookups below depend on
        // it.
        while (loop)
        {
            if (Singleton<AtlasDataManager>.Instance.IsInitEnd(AtlasDataManager.Category.Menu))
            {
                loop = false;
                break;
            }
            else
            {
                yield return 0;
            }
        }
        MenuListDatas.Clear();

        for (int i = 0; i < MenuPriorityKeys.Length; i++)
        {
            MenuListData data = new MenuListData();
            int priority = GameConstantDatabase.ToInt(MenuPriorityKeys[i]);
            // Entries with a priority of 0 or less are left out of the menu.
            if (priority > 0)
            {
                data.Init((MenuCategory)i, priority, MenuIconTexts[i]);
                MenuListDatas.Add(data);
            }
        }

        // Ascending priority: constants of 3, 1 and 2 produce the order 1, 2, 3, which is the
        // order entries are bound to controllers.
        MenuListDatas.Sort((data1, data2) =>
        {
            // 昇順.
            return data1.Priority - data2.Priority;
        }
        );

        // ベースアイコン設定.
        for (int i = 0; i < this.BaseIcons.Count; i++)
        {
            this.BaseIcons[i].gameObject.SetActive(true);
            this.BaseIcons[i].sprite = Singleton<AtlasDataManager>.Instance.GetSprite(AtlasDataManager.Category.Menu, this.BaseIconName);
        }

        // ヒントマーク.
        for (int i = 0; i < this.HintMarks.Length; i++)
        {
            this.HintMarks[i].GetComponent<Image>().sprite = Singleton<AtlasDataManager>.Instance.GetSprite(AtlasDataManager.Category.Menu, this.HintMarkIconBgName);
            // HintMarkIcons is indexed alongside HintMarks, so it must be at least as long.
            this.HintMarkIcons[i].sprite = Singleton<AtlasDataManager>.Instance.GetSprite(AtlasDataManager.Category.Menu, this.HintMarkIconName);
        }

        LoadUserEntryList();
        this.IsInit = true;
    }

    /// <summary>
    /// ボタンの有効化.
    /// </summary>
    /// <param name="enable">有効にするか</param>
    /// <returns></returns>
    internal IEnumerator ButtonEnabled(bool enable)
    {
        // ボタンの有効化待ち時間.
        float wiatTime = (enable) ? this.WaitOpenTime : this.WaitCloseTime;
        List<UnityEngine.UI.Button> buttons = new List<Button>();

        for (int i = 0; i < this.MenuPadItemUIControllerList.Count; i++)
        {
            var btn = this.MenuPadItemUIControllerList[i].GetButton();
            buttons.Add(btn);
        }

        // 無効にする場合は先に無効にする.
        if (!enable)
        {
            for (int i = 0; i < this.MenuPadItemUIControllerList.Count; i++)
            {
                buttons[i].enabled = enable;
            }

            this.CloseButton.enabled = enable;

            for (int i = 0; i < this.MenuPadItemUIControllerList.Count; i++)
            {
                var uibutMotion = buttons[i].gameObject.GetComponent<UIButtonClickMotion>();
                uibutMotion.enabled = enable;
            }
            
            var closeuibutMotion = this.CloseButton.gameObject.GetComponent<UIButtonClickMotion>();
            closeuibutMotion.enabled = enable;
        }

        if (enable)
        {
            // When enabling, the wait comes first, so taps made during the opening animation are
            // not accepted.
            yield return new WaitForSeconds(wiatTime);

            for (int i = 0; i < this.MenuPadItemUIControllerList.Count; i++)
            {
                buttons[i].enabled = enable;
            }

            this.CloseButton.enabled = enable;
        }
    }

    void AnimeEnabled(bool enable)
    {
        foreach (UnityEngine.Animator anim in this.MenuItemAnimatorList)
        {
            anim.enabled = false;
        }
    }
    #endregion Public Function

    #region Private Function

    /// <summary>
    /// メニューリストの項目実データ読み込み.
    /// </summary>
    /// <returns>読み込み成功ならtrue</returns>
    public bool LoadUserEntryList()
    {
        IList<MenuListData> user_entry_list = this.MenuListDatas.AsReadOnly();
        if (user_entry_list.Count <= 0)
        {
            return false; // リストがない.
        }

        // initialize.
        MenuItemAnimatorList.Clear();
        // The i-th controller receives the i-th entry of the sorted list. Both the item's animator
        // and its parent's animator are collected, so AnimeEnabled can stop them all.
        for (int i = 0; i < MenuPadItemUIControllerList.Count; ++i)
        {
            MenuPadItemUIControllerList[i].Init(this, user_entry_list[i], this.OnClick);
            MenuItemAnimatorList.Add(this.MenuPadItemUIControllerList[i].gameObject.GetComponent<UnityEngine.Animator>());
            MenuItemAnimatorList.Add(this.MenuPadItemUIControllerList[i].transform.parent.GetComponent<UnityEngine.Animator>());
        }

        return true;
    }

    /// <summary>
    /// ユーザーデータをチェックして、判定を行う.
    /// </summary>
    /// <returns></returns>
    internal IEnumerator CheckUserData()
    {
        // youkai.
        bool isNew = false;
        foreach (var youkai in Singleton<UserDataManager>.Instance.GetUserYoukaiList())
        {
            // The Youkai mark appears if any owned youkai is still in the New state.
            if (youkai.possession_state == (int)PossessionState.New)
            {
                isNew = true;
                break;
            }
        }

        this.HintMarks[(int)HintMarkType.Youkai].SetActive(isNew);

        // mission.
        isNew = false;
        // Missions must be fetched before they are scanned; if the fetch fails, the previously
        // held list is scanned instead.
        yield return this.StartCoroutine(this.RunGetUserMissions()); // ミッション取得.
        foreach (var ms in this.UserMissions)
        {
            if (ms.state == (int)MissionState.Complete) // 未受注.
            {
                isNew = true;
                break;
            }
        }

        this.HintMarks[(int)HintMarkType.Mission].SetActive(isNew);

        // music.
        isNew = false;
        foreach (var music in Singleton<UserDataManager>.Instance.GetUserMusicScoreList())
        {
            if (music.possession_state == (int)PossessionState.New)
            {
                isNew = true;
                break;
            }
        }

        this.HintMarks[(int)HintMarkType.Music].SetActive(isNew);

        // item.
        int selectedItemCount = 0;
        foreach (var itemId in Singleton<UserDataManager>.Instance.GetUserSelectedItemList())
        {
            if (itemId > this.ItemIdStartIndex && itemId < this.ItemIdEndIndex)
            {
                selectedItemCount++;
            }
        }
        // The Item mark appears when the player owns more items than are selected, e.g. 5 owned
        // and selected ids {1200, 3400, 15000} give 2 counted, so it shows.
        bool isContiansNewItem = (Singleton<UserDataManager>.Instance.GetUserItemList().Count > selectedItemCount);
        this.HintMarks[(int)HintMarkType.Item].SetActive(isContiansNewItem);


        isNew = false;
        foreach (var medalAlbum in Singleton<UserDataManager>.Instance.GetUserMedalAlbumSectionList())
        {
            // A section state of 1 lights the medal mark.
            if (medalAlbum.state == 1)
            {
                isNew = true;
                break;
            }
        }

        this.HintMarks[(int)HintMarkType.YoukaiMedal].SetActive(isNew);
    }

    /// <summary>
    /// 各メニュー選択時の共通処理
    /// </summary>
    private void OnClick(MenuCategory category)
    {
        Debug.Log("MenuListController.OnClick : category=" + category);

        // Ignores clicks while a click is already being handled.
        if (this.IsOnClick)
        {
            return;
        }

        string dialogMessage = String.Empty;
        Boolean enableSelect = false;

        switch (category)
        {
            case MenuCategory.Unit:
                this.StartCoroutine(this.MenuPadController.OnUnitSelectScene());
                break;
            case MenuCategory.ArtistYoukaiCatalog:
                this.StartCoroutine(this.MenuPadController.OnArtistYoukaiCatalogScene());
                break;
            case MenuCategory.MusicCollection:
                this.StartCoroutine(this.MenuPadController.OnMusicCollectionScene());
                break;
            case MenuCategory.ItemCollection:
                this.StartCoroutine(this.MenuPadController.OnItemCollectionScene());
                break;
            case MenuCategory.MedalCollection:
                this.StartCoroutine(this.MenuPadController.OnMedalCatalogScene());
                break;
            case MenuCategory.Misson:
                this.StartCoroutine(this.MenuPadController.OnMissionScene());
                break;
            case MenuCategory.Option:
                this.StartCoroutine(this.MenuPadController.OnOptionScene());
                break;
            case MenuCategory.Home:
                this.StartCoroutine(this.MenuPadController.OnToHomeScene());
                break;
            case MenuCategory.GpShop:
                this.StartCoroutine(this.MenuPadController.OnGpShopScene());
                break;
            default:
                break;
        }

        if (enableSelect)
        {
            this.IsOnClick = true;
            DialogController dialog = null;
            dialog = DialogController.StartDialog(dialogMessage,
                () =>
                {
                    Singleton<SoundManager>.Instance.PlaySeBySimple(SoundDefine.GetSeName(SoundDefine.SeNumber.Ok));
                    dialog.CloseDialog(null);
                    this.IsOnClick = false;
                });
            return;
        }

        // After a scene is requested, the menu's animators and buttons are shut off and the
        // current scene is stored as the one to return to.
        AnimeEnabled(false);
        this.StartCoroutine(ButtonEnabled(false));
        Singleton<GameSceneManager>.Instance.SetPrevSceneNameForMenu(Singleton<GameSceneManager>.Instance.CurrentSceneName);
    }

    #endregion Private Function

    #region Public Function

    // Public Function
    //============================================================
    /// <summary>
    /// 初期化済みかの判定.
    /// </summary>
    /// <returns>初期化されていたらならtrue</returns>
    internal bool IsInitialized()
    {
        return this.IsInit;
    }

    #endregion Public Function

    #region Private Function

    /// <summary>
    /// ユーザーミッションを取得する
    /// </summary>
    /// <returns></returns>
    internal IEnumerator RunGetUserMissions()
    {
        while (true)
        {
            // Waits until the local server manager is idle before sending the request.
            if (LocalServerManager.IsProcess == false)
                break;

            yield return 0;
        }

        var msg = new MessageMissionGetUserMissions();
        // Connection errors are retried inside Send; any remaining failure is reported as a fatal
        // error, and UserMissions stays unchanged.
        msg.IsRetryWithConnectionError = true;
        yield return StartCoroutine(msg.Send());

        if (!msg.IsSuccess)
        {
            // mission取得エラー
            FatalError.ReportBreak(GameErrorCode.GetUserMissionApiFailed, "ミッション情報取得API失敗");
            yield break;
        }

        var receiveData = msg.ReceiveData as MessageMissionGetUserMissions.MessageReceiveData;
        this.UserMissions = receiveData.user_missions;
    }

    #endregion Private Function

    private void Update()
    {
        // The back key is ignored during a click, a scene change, or when the menu is not alive.
        if (!cTouchUtil.IsBackKeyDown()
            || this.IsOnClick
            || Singleton<GameSceneManager>.Instance.IsChangingScene
            || this.MenuPadController.IsAliveMenu() == false
            || this.MenuPadController.IsAlive == false)
        {
            return;
        }

        // 戻る.
        cTouchUtil.EmulateTapButton(this.CloseButton);
    }
}
