/*
 * Creates and runs the option sub-dialogs from prefabs under Prefabs/Option. StartDialog picks the
 * prefab by OptionType, opens it, and stores the back key callback and predicate that Update
 * checks each frame. After creation, the caller runs the matching initializer (InitGraphicMode,
 * InitShopLog or InitTiming) to fill the view. The timing dialog steps a slider by one per tap, or
 * per frame during a long press, and saves it through UserDataManager; the shop log lists purchase
 * records newest first; other buttons open web views or start tutorial battles. OnCloseDialog runs
 * the close animation and then destroys the dialog's object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class OptionDialogController : MonoBehaviour {

    /// <summary>
    /// Each member's numeric value indexes PrefabResourcesName, so the enum and the array must stay
    /// in the same order.
    /// </summary>
    public enum OptionType {
        Glaphic,
        HowToPlay,
        ShopLog,
        ShopLogListItem,
        Timing,
        SelectTutorial
    }

    /// <summary>
    /// Member order matches the page numbers that OnWebViewButton receives.
    /// </summary>
    private enum WebViewPage
    {
        Level5Id,
        Faq,
        Contact,
        DataLoss,
        TermsOfService,
        PrivacyPolicy,
        SpecifiedCommercial,
        FundSettlement
    }

    private static readonly string PrefabPath = "Prefabs/Option/";

    private static readonly string[] PrefabResourcesName = new string[]
    {
        "3dOptionCanvas", "HowToPlayCanvas", "ShopLogCanvas", "ShopLogListItem", "TimingCanvas", "SelectTutorialCanvas"
    };

    [SerializeField] OptionDialogView View;

    [SerializeField] DialogBase Dialog;

    [SerializeField] RectTransform ScrollContent = null;

    [SerializeField] Canvas CameraCanvas = null;

    [SerializeField] Image BackPanel = null;

    /// <summary>
    /// Holds every shop log item that CreateItem creates.
    /// </summary>
    private readonly List<GameObject> SnapItems = new List<GameObject>();

    private bool IsFullMode = true;

    /// <summary>
    /// Number of frames the plus or minus button must be held before ButtonLongTap starts
    /// repeating.
    /// </summary>
    private static readonly int LongTapTime = 20;

    private Action<int> YoukaiAnimationPlayCallback;

    private Action<int, int, Action> YoukaiMedalAnimationPlayCallback;

    private Action BackKeyCallback;
    private Func<bool> IsEnableBackKey;

    /// <summary>
    /// True while plus or minus is held. Both pointer-down handlers set it and ButtonPointerUp
    /// clears it, which ends the ButtonLongTap loop.
    /// </summary>
    private bool IsPlusTap = false;

    public Button CloseButton;

    private Action CloseCallback = null;

    /// <summary>
    /// Last entry seen by LoadList, used to skip an entry equal to the one just before it.
    /// </summary>
    private PurchaserLogData PurchaserLogDataPrev = null;

    public static OptionDialogController StartDialog(OptionType type, Action openFinishCallBack = null, Action BackKeyCallback = null, Func<bool> isEnableBackKey = null)
    {
        // For example, OptionType.Timing has index 4, which gives Prefabs/Option/TimingCanvas.
        string resource = PrefabPath + PrefabResourcesName[(int)type];
        GameObject prefab = (GameObject)Resources.Load(resource);
        GameObject obj = Instantiate<GameObject>(prefab);
        OptionDialogController controller = obj.GetComponent<OptionDialogController>();
        controller.BackKeyCallback = BackKeyCallback;
        controller.IsEnableBackKey = isEnableBackKey;
        // The open animation runs as a coroutine on the new dialog, and openFinishCallBack fires
        // when it finishes. The controller is returned at once, so callers can fill its content
        // meanwhile.
        controller.StartCoroutine(controller.Dialog.Open(false, () =>
        {
            if (openFinishCallBack != null)
            {
                openFinishCallBack();
            }
        }));
        controller.SetCamera();
        return controller;
    }

    public void OnCloseDialog()
    {
        if (CloseCallback != null)
        {
            if (View.FieldObject != null)
            {
                View.FieldObject.SetActive(false);
            }
            CloseCallback();
        }
        // The object is destroyed only after the close coroutine completes.
        StartCoroutine(Dialog.Close(() => {
            Destroy(gameObject);
        }));
    }


    public void InitGraphicMode()
    {
        IsFullMode = Singleton<UserDataManager>.Instance.GetIsFullMode();
        View.UpdateGraphicMode(IsFullMode);
    }

    public void InitShopLog()
    {
        LoadList();
        View.UpdateLevel5IDButton();
    }

    public void InitTiming()
    {
        View.SetTimingSlider(Singleton<UserDataManager>.Instance.GetTimingPoint() , Singleton<GameManager>.Instance.TimingMax , Singleton<GameManager>.Instance.TimingMin);
    }

    public void TimingPlusCount()
    {
        // Leaving the minimum re-enables minus. The value moves up by one, and plus is disabled on
        // reaching the maximum: with a maximum of 10, a value of 9 becomes 10 and plus turns off,
        // while at 10 nothing changes.
        if (View.TimingSlider.value == View.TimingSlider.minValue) {
            View.MinusButtonEnabled (true);
        }

        if (View.TimingSlider.value < View.TimingSlider.maxValue) {
            View.TimingSlider.value += 1;
            View.PlusButtonEnabled (!(View.TimingSlider.value == View.TimingSlider.maxValue)); 
        }
        else {
            View.PlusButtonEnabled (false); 
        }
    }

    public void TimingMinusCount()
    {
        // Mirror of TimingPlusCount: leaving the maximum re-enables plus, and a value of min + 1
        // steps to min and disables minus.
        if (View.TimingSlider.value == View.TimingSlider.maxValue) {
            View.PlusButtonEnabled (true);
        }

        if (View.TimingSlider.value > View.TimingSlider.minValue) {
            View.TimingSlider.value -= 1;
            View.MinusButtonEnabled(!(View.TimingSlider.value == View.TimingSlider.minValue)); 
        }
        else {
            View.MinusButtonEnabled (false); 
        }
    }

    public void PlusPointerDown()
    {
        // One step is applied at once on press; the coroutine adds repeats while the button is
        // held.
        TimingPlusCount();
        IsPlusTap = true;
        StartCoroutine(ButtonLongTap(true));
    }

    public void MinusPointerDown()
    {
        TimingMinusCount();
        IsPlusTap = true;
        StartCoroutine(ButtonLongTap(false));
    }

    public void ButtonPointerUp()
    {
        IsPlusTap = false;
    }

    private IEnumerator ButtonLongTap(bool type)
    {
        int tapTime = 0;

        while (IsPlusTap) {
            // tapTime counts frames from 0, so steps repeat once per frame from the point where
            // tapTime reaches 21 until the pointer is released.
            if (tapTime > LongTapTime) {
                if (type) {
                    TimingPlusCount();
                }
                else { 
                    TimingMinusCount();
                }
            }

            tapTime += 1;
            yield return true;
        }
    }

    public void OnTimingSave()
    {
        // The slider value is stored as the timing point only here; closing the dialog any other
        // way leaves the stored value unchanged.
        Singleton<UserDataManager>.Instance.SetTimingPoint((int)View.TimingSlider.value);
        OnCloseDialog();
    }

    public void OnTimingSetting()
    {
        // Opens the Timing scene and closes this dialog without storing the slider value.
        Singleton<GameSceneManager>.Instance.ChangeScene(GameSceneName.Timing, null, false, true, true);
        OnCloseDialog();
    }

    public void LoadList()
    {
        // ショップログを表示
        List<PurchaserLogData> purchaseLogList = new List<PurchaserLogData>();
        purchaseLogList = PurchaserUtility.GetPurchaseLogList();

        // Sorted newest first, so an equal entry is skipped only when it lands next to its match.
        purchaseLogList.Sort(SortByPurchaeDateTime);

        PurchaserLogDataPrev = null;
        for (var i=0; i<purchaseLogList.Count; i++) {
            // An entry is shown unless IsSame matches the entry right before it; Prev advances on
            // every iteration, so a run A, A, A yields one item.
            if(PurchaserLogDataPrev == null || purchaseLogList[i].IsSame(PurchaserLogDataPrev) == false) {
                CreateItem(ScrollContent.gameObject, OptionType.ShopLogListItem, purchaseLogList[i]);
            }
            PurchaserLogDataPrev = purchaseLogList[i];
        }
    }

    private int SortByPurchaeDateTime(PurchaserLogData log1, PurchaserLogData log2)
    {
        // Positive when log2 is newer, which puts log2 first; differences under one second
        // truncate to 0 and count as equal.
        return (int)(log2.PurchaseDateTime - log1.PurchaseDateTime).TotalSeconds;
    }

    private GameObject CreateItem(GameObject parentPage, OptionType type , PurchaserLogData logData)
    {
        string resource = PrefabPath + PrefabResourcesName[(int)type];
        GameObject prefab = Instantiate(Resources.Load(resource)) as GameObject;
        prefab.transform.SetParent(parentPage.transform);
        prefab.transform.localScale = Vector3.one;

        // prefab内の座標が少しずれていることがあったが
        // 内容が原因か特定できていないのとVerUpを行う関係から
        // 一応prefab内でずれていることのある r，x，y，z でずれた時に備える
        // localPositionが0でzにしか値がないことが特定できたためコード修正
        var prefabLocalPos = prefab.transform.localPosition;
        prefabLocalPos.z = 0f;
        prefab.transform.localPosition = prefabLocalPos;
        // Each item is recorded in SnapItems and initialized with its log entry.
        SnapItems.Add(prefab);
        prefab.GetComponent<ShopLogListItemController>().Init(logData);
        return prefab;
    }

    public void OnWebViewButton(int page)
    {
        string url = "http://www.game-info.example/app/";
        string title = string.Empty;
        // The page number selects only the title; a number outside WebViewPage leaves the title
        // empty. Every page opens the same url.
        switch (page)
        {
            case (int)WebViewPage.Level5Id: title = "VALDERA IDステイタスについて"; break;
            case (int)WebViewPage.Faq: title = "FAQ"; break;
            case (int)WebViewPage.Contact: title = "お問い合わせ"; break;
            case (int)WebViewPage.DataLoss: title = "データ消失のお問い合わせ"; break;
            case (int)WebViewPage.TermsOfService: title = "利用規約"; break;
            case (int)WebViewPage.PrivacyPolicy: title = "プライバシーポリシー"; break;
            case (int)WebViewPage.SpecifiedCommercial: title = "特定商取引法の表記"; break;
            case (int)WebViewPage.FundSettlement: title = "資金決済法に基づく表示"; break;
        }

        OpenWebView(url, title);
    }

    public void OpenWebView(string url, string title)
    {
        // The back panel is hidden while the web view is open and restored in its close callback,
        // which also saves ShowInfo as 1 when info is shown and 2 otherwise.
        CameraCanvas.worldCamera = Camera.main;
        BackPanel.enabled = false;
        WebViewController.StartDialog(url, title, false, () => {
            BackPanel.enabled = true;
            UserSaveData.Set(UserSaveData.SaveNumber.ShowInfo, Singleton<UserDataManager>.Instance.GetIsShowInfo() ? 1 : 2, GameDataManager.SaveType.Number1);
            UserSaveData.Save();
        });
    }

    public void SetCamera()
    {
        CameraCanvas.worldCamera = Camera.main;
    }

    public void SetCanvasPlaneDistanceValue(float canvasPlaneDistanceValue) 
    {
        CameraCanvas.planeDistance = canvasPlaneDistanceValue;
    }

    public void AddSortingOrder(int num)
    {
        // Adds to the current sorting order rather than setting it, so repeated calls accumulate.
        CameraCanvas.sortingOrder += num;
    }

    // チュートリアルのリズムバトルへ
    public void OnClickTutorialLiveRhythm()
    {
        if(IsTapBan()) {
            return;
        }

        // チュートリアルで行うライブで使う用のユニット
        UserUnit userUnit = Singleton<UserDataManager>.Instance.GetUserUnitList()[0];

        List<UserYoukai> userYoukai = new List<UserYoukai>();

        // Each id is resolved to its UserYoukai, keeping the order of user_youkai_ids.
        for (int i = 0; i < userUnit.user_youkai_ids.Length; i++)
        {
            UserYoukai youkai = Singleton<UserDataManager>.Instance.GetUserYoukai(userUnit.user_youkai_ids[i]);
            userYoukai.Add(youkai);
        }

        //チュートリアル
        LiveDelivery data = new LiveDelivery();
        // Rhythm tutorial: non-attack mode with fixed BGM, stage and difficulty values.
        data.IsTutorial = true;
        data.IsAttackMode = false;
        data.UserYoukaiIds = userUnit.user_youkai_ids;
        data.BgmNumber = 2;
        data.StageID = 9999;
        data.UserYoukais = userYoukai.ToArray();
        data.difficulty = 1;

        Singleton<GameSceneManager>.Instance.ChangeScene(GameSceneName.LiveRhythm, data, false, true, true);
    }

    // チュートリアルのバトルへ
    public void OnClickTutorialLiveBattle()
    {
        if(IsTapBan()) {
            return;
        }

        // チュートリアルで行うライブで使う用のユニット
        UserUnit userUnit = Singleton<UserDataManager>.Instance.GetUserUnitList()[0];

        List<UserYoukai> userYoukai = new List<UserYoukai>();

        for (int i = 0; i < userUnit.user_youkai_ids.Length; i++)
        {
            UserYoukai youkai = Singleton<UserDataManager>.Instance.GetUserYoukai(userUnit.user_youkai_ids[i]);
            userYoukai.Add(youkai);
        }

        // チュートリアル
        LiveDelivery data = new LiveDelivery();
        data.IsTutorial = true;
        // Same setup as the rhythm tutorial, but in attack mode, with audience ids and levels, and
        // leading to the LiveBattle scene.
        data.IsAttackMode = true;
        data.UserYoukaiIds = userUnit.user_youkai_ids;
        data.BgmNumber = 2;
        data.StageID = 9999;
        data.UserYoukais = userYoukai.ToArray();

        // リエゾン観衆キャラID
        data.AudienceYoukaiIds = new int[] {  4 , 0 , 0 };
        // リエゾン観衆レベル
        data.AudienceYoukaiLevels = new int[] { 1, 1, 1 };

        data.difficulty = 1;

        Singleton<GameSceneManager>.Instance.ChangeScene(GameSceneName.LiveBattle, data, false, true, true);
    }

    internal bool IsTapBan()
    {
        // Taps are ignored during a scene load or while more than one touch is down.
        if (Singleton<GameSceneManager>.Instance.IsLoading())
        {
            return true;
        }

        return Input.touchCount > 1;
    }

    private void Update()
    {
        // Android端末の戻るボタン時
        if (cTouchUtil.IsBackKeyDown())
        {
            if(IsTapBan() == false) {
                // A null predicate allows the back key. Because IsEnableBackKey is cleared before
                // the callback runs, later presses skip the predicate.
                if(IsEnableBackKey == null || IsEnableBackKey()) {
                    if(BackKeyCallback != null) {
                        IsEnableBackKey = null;
                        BackKeyCallback();
                    }
                }
            }
        }
    }
}
