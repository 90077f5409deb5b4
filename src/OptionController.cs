/*
 * Drives the options screen. On start it puts the stored BGM, SE and tap SE volumes and the
 * visibility mode into the view, then waits for three sprite atlases. After that, button handlers
 * write settings back through UserDataManager and SoundManager, open the help and how-to web
 * views, open option sub-dialogs, or change scene. Every handler goes through IsTapBan, which
 * blocks taps while a web view is open (IsOpenWebView) or more than one finger is down;
 * EnableButtonClickSe clears that flag when a dialog or web view reports back. On destroy the
 * timing and graphic mode settings are pushed to the sound config and saved.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OptionController : UseSceneBase {

    [SerializeField] OptionView View;

    [SerializeField] Camera AnimationCamera;

    [SerializeField] Canvas MainCanvas = null;

    [SerializeField] GameObject Level5IDButton;

    [SerializeField] Button BackButton;

    [SerializeField] OptionVolumeSlider TapVolumeSlider;

    private readonly string AnimationPrefabPath = "Prefabs/Mission/Canvas_GetItem";
    private static readonly int VolumeMax = 100;
    private static readonly int VolumeMin = 0;
    /// <summary>
    /// Lower bound of the tap SE slider, so unlike BGM and SE it cannot reach silence; Init passes
    /// it as the slider minimum.
    /// </summary>
    private static readonly int TapSeVolumeMin = 26;

    /// <summary>
    /// Assigned only by OnClickTutorial and read by Update and YoukaiGetAnimation, so it stays null
    /// until that dialog has been opened.
    /// </summary>
    private OptionDialogController OptionDialogController;

    private OptionDialogController ShopDialogController;

    private OptionDialogController TimingDialogController;

    private DialogController Level5Dialog;

    /// <summary>
    /// Set before the help or how-to web view loads and cleared by EnableButtonClickSe or the
    /// how-to close callback; while it is true, IsTapBan blocks every handler.
    /// </summary>
    private bool IsOpenWebView = false;

    /// <summary>
    /// Also given to the tutorial dialog, so its canvas sits at the same plane distance as
    /// MainCanvas.
    /// </summary>
    public static readonly float CanvasPlaneDistanceValue = 5.0f;

    private void Awake()
    {
        // A coroutine runs synchronously up to its first yield, so the slider values are set
        // during Awake; the atlas waits then span later frames.
        StartCoroutine(Init());
    }

    public override IEnumerator RestartScene()
    {
        // Restarting only marks the scene ready and starts the main theme BGM; the sliders keep
        // their current values.
        IsReadyScene = true;

        CreateSoundSourceBgmName(SoundDefine.BgmNameMainTheme);
        yield break;
    }

    protected override IEnumerator OnStart()
    {
        IsReadyScene = true;
        // The game manager decides the button's visibility first. Only when IsNotJudgeVersion is
        // true is that overridden, so the button shows only while the saved link flag is not 1.
        Singleton<GameManager>.Instance.HideLevel5IDObj(Level5IDButton, true);
        if(Singleton<GameManager>.Instance.IsNotJudgeVersion() == true) {
            var isLink = UserSaveData.GetInt(UserSaveData.SaveNumber.IsMELMEZOLink, 0, GameDataManager.SaveType.Number1) == 1;
            Level5IDButton.SetActive(!isLink);
        }

        yield break;
    }

    private IEnumerator Init()
    {
        // Each volume is an integer from 0 to 100; the view receives the value, the maximum and
        // the minimum, and the tap SE slider uses 26 as its floor.
        View.SetBgmSlider(Singleton<UserDataManager>.Instance.GetBgmVolume(), VolumeMax, VolumeMin);
        View.SetSeSlider(Singleton<UserDataManager>.Instance.GetSeVolume(), VolumeMax, VolumeMin);
        View.SetTapSeSlider(Singleton<UserDataManager>.Instance.GetTapSeVolume(), VolumeMax, TapSeVolumeMin);
        // Mask 0 is passed when visibility mode is on and 1 when it is off, matching
        // OnClickVisibilityMode, where index 0 turns the mode on.
        View.SetVisibilityButtonMask(Singleton<UserDataManager>.Instance.GetIsVisibilityMode() ? 0 : 1);

        MainCanvas.planeDistance = CanvasPlaneDistanceValue;

        // All three atlas loads start before any wait, so they run together; TextNumber is awaited
        // first, then the other two.
        Singleton<AtlasDataManager>.Instance.Init(AtlasDataManager.Category.TextNumber);
        Singleton<AtlasDataManager>.Instance.Init(AtlasDataManager.Category.MELMEZOStatus);
        Singleton<AtlasDataManager>.Instance.Init(AtlasDataManager.Category.ArtistCardS);
        while (!Singleton<AtlasDataManager>.Instance.IsInitEnd(AtlasDataManager.Category.TextNumber))
        {
            yield return null;
        }
        while (
            !Singleton<AtlasDataManager>.Instance.IsInitEnd(AtlasDataManager.Category.MELMEZOStatus) ||
            !Singleton<AtlasDataManager>.Instance.IsInitEnd(AtlasDataManager.Category.ArtistCardS))
        {
            yield return true;
        }

        // These lines run only after every atlas is ready. The hide flag passed is true when the
        // save does not hold the link flag 1.
        TapVolumeSlider.SetSeType(SoundDefine.SeNumber.SetTapVolume);
        Singleton<GameManager>.Instance.HideLevel5IDObj(Level5IDButton, !(UserSaveData.GetInt(UserSaveData.SaveNumber.IsMELMEZOLink, 0, GameDataManager.SaveType.Number1) == 1));
                
        yield break;
    }

    public void OnBackScene()
    {
        if (IsTapBan())
        {
            return;
        }

        // A back press during a scene load is ignored; otherwise Home is loaded with IsOpenMenu
        // set in the delivery data.
        if (!Singleton<GameSceneManager>.Instance.IsLoading())
        {
            //画面遷移
            SceneDeliveryData deliveryData = new SceneDeliveryData();
            deliveryData.IsOpenMenu = true;
            Singleton<GameSceneManager>.Instance.ChangeScene(GameSceneName.Home, deliveryData);
        }
    }

    public void UpdateBgmSlider()
    {
        // The slider value goes to UserDataManager as an int and to SoundManager as a 0 to 1
        // ratio; for example 75 is stored as 75 and applied as 0.75.
        Singleton<UserDataManager>.Instance.SetBgmVolume((int)View.BgmSlider.value);
        Singleton<SoundManager>.Instance.SetBgmVolume(View.BgmSlider.value / 100.0f);
    }

    public void UpdateSeSlider()
    {
        // Same split as the BGM slider: an int for storage and value / 100 for playback.
        Singleton<UserDataManager>.Instance.SetSeVolume((int)View.SeSlider.value);
        Singleton<SoundManager>.Instance.SetSeVolume(View.SeSlider.value / 100.0f);
    }

    public void UpdateTapSeSlider()
    {
        // Same split again; because of the slider floor, the ratio sent here is never below 0.26.
        Singleton<UserDataManager>.Instance.SetTapSeVolume((int)View.TapSeSlider.value);
        Singleton<SoundManager>.Instance.SetTapSeVolume(View.TapSeSlider.value / 100.0f);
    }


    public void OnHelp()
    {
        if (IsTapBan()) {
            return;
        }

        // The flag is raised before loading begins, so taps stay blocked until
        // EnableButtonClickSe, passed as the web view's close callback, clears it.
        IsOpenWebView = true;
        Singleton<Loading>.Instance.Begin();
        string url = string.Empty;
        // The URL is built only once CreateWebViewData calls back. The page is read from Html
        // under persistentDataPath/Android: help.html when IsNotJudgeVersion is true,
        // help_off.html otherwise.
        Singleton<GameManager>.Instance.CreateWebViewData(() => {
            string header = "file://" + Application.persistentDataPath;
            string txt = "";
            if(Singleton<GameManager>.Instance.IsNotJudgeVersion() == true) {
                txt = "Html/help/help.html";
            }
            else {
                txt = "Html/help/help_off.html";
            }
            url = header + "/Android/" + txt;
            WebViewController.StartDialog(url, "ヘルプ", false, EnableButtonClickSe);
            // The loading indicator ends inside the callback, right after the web view starts, so
            // it covers the data preparation.
            Singleton<Loading>.Instance.End();
        });
    }

    public void OnShopLog()
    {
        if (IsTapBan()) {
            return;
        }

        // The back key closes the shop log by emulating a tap on its close button. The predicate
        // allows this unless a Level5IDButton under MelmeZoButtonParent has a reward check
        // controller whose object is active, so the back key is ignored while that check is
        // showing.
        ShopDialogController = OptionDialogController.StartDialog(OptionDialogController.OptionType.ShopLog, EnableButtonClickSe, () => {
            cTouchUtil.EmulateTapButton(ShopDialogController.CloseButton);
        },
        () => {
            OptionDialogView optionDialogView = ShopDialogController.GetComponent<OptionDialogView>();
            Level5IDButton level5IDButton = optionDialogView.MelmeZoButtonParent.GetComponentInChildren<Level5IDButton>();

            if(level5IDButton == null) {
                return true;
            }

            if(level5IDButton.Level5IDRewardCheckController == null) {
                return true;
            }

            return level5IDButton.Level5IDRewardCheckController.gameObject.activeSelf == false;
        });

        // The list and button are filled after StartDialog returns, on the dialog that has already
        // been created.
        ShopDialogController.InitShopLog();
    }

    public void OnTiming()
    {
        if (IsTapBan()) {
            return;
        }

        // As with the shop log, the back key taps the close button, but with no predicate it is
        // always allowed.
        TimingDialogController = OptionDialogController.StartDialog(OptionDialogController.OptionType.Timing, EnableButtonClickSe, () => {
            cTouchUtil.EmulateTapButton(TimingDialogController.CloseButton);
        });
        TimingDialogController.InitTiming();
    }

    public void OnHowToPlay()
    {
        if (IsTapBan()) {
            return;
        }

        IsOpenWebView = true;
        string url = string.Empty;
        Singleton<Loading>.Instance.Begin();
        Singleton<GameManager>.Instance.CreateWebViewData(() => {
            url = "file://" + Application.persistentDataPath + "/Android/" + "Html/howto/howto.html";
            // Unlike help, this close callback clears IsOpenWebView itself before re-enabling
            // click sounds.
            WebViewController.StartDialog(url, "あそびかた", false, () =>
            {
                IsOpenWebView = false;
                EnableButtonClickSe();
            });
            Singleton<Loading>.Instance.End();
        });
    }

    public void OnLevel5iD()
    {
        if (IsTapBan()) {
            return;
        }
        string txt = "VALDERA ID連動を行うため、\nタイトルに戻ります。";
        // The first callback loads the Title scene and closes the dialog; the second only
        // re-enables click sounds and closes it. Level5Dialog is kept so Update can ignore the
        // back key while it is shown.
        Level5Dialog = DialogController.StartDialog(txt, () => {
            Singleton<GameSceneManager>.Instance.ChangeScene(GameSceneName.Title, null, false, true, true, false, false);
            Level5Dialog.CloseDialog(null);
        }, () => {
            EnableButtonClickSe();
            Level5Dialog.CloseDialog(null);
        });
    }

    public void OnTitle()
    {
        if (IsTapBan()) {
            return;
        }

        if (!Singleton<GameSceneManager>.Instance.IsLoading())
        {
            // The BGM is stopped before the Title scene change, which runs only when no load is in
            // progress.
            Singleton<SoundManager>.Instance.StopBgm();

            //画面遷移
            Singleton<GameSceneManager>.Instance.ChangeScene(GameSceneName.Title, null, false, true, true, false, false);
        }
    }

    void OnDestroy()
    {
        // Without a UserDataManager instance, nothing is applied or saved.
        if (!Singleton<UserDataManager>.IsExists) return;

        // The adjust time scales linearly with the stored timing point; for example a limit of
        // 100, a maximum of 10 and a point of 3 give 100 / 10 * 3 = 30.
        Singleton<SoundManager>.Instance.SetAdjustTimeConfig(Singleton<GameManager>.Instance.AdjustTimeLimit / Singleton<GameManager>.Instance.TimingMax * Singleton<UserDataManager>.Instance.GetTimingPoint());

        // 描画モードの設定
        int graphicMode = Singleton<UserDataManager>.Instance.GetIsFullMode() ? 1 : 2;
        // Full mode is stored as 1 and the other mode as 2, under the key for save slot 1, 2 or 3;
        // any other slot number writes nothing, but Save still runs.
        switch (Singleton<UserDataManager>.Instance.GetSaveNo())
        {
            case 1: UserSaveData.Set(UserSaveData.SaveNumber.CurrentGraphicMode1 , graphicMode, GameDataManager.SaveType.Number1); break;
            case 2: UserSaveData.Set(UserSaveData.SaveNumber.CurrentGraphicMode2 , graphicMode, GameDataManager.SaveType.Number1); break;
            case 3: UserSaveData.Set(UserSaveData.SaveNumber.CurrentGraphicMode3 , graphicMode, GameDataManager.SaveType.Number1); break;
        }
        Singleton<UserDataManager>.Instance.Save();
    }

    /// <summary>
    /// Spawns the item-get prefab at unit scale with z reset to 0. It hides the tutorial option
    /// dialog during the animation and shows it again in the completion callback, so
    /// OnClickTutorial must have set OptionDialogController first.
    /// </summary>
    private void YoukaiGetAnimation(int itemId)
    {
        string resource = AnimationPrefabPath;
        GameObject obj = Instantiate(Resources.Load(resource)) as GameObject;
        obj.transform.localScale = Vector3.one;

        var prefabLocalPos = obj.transform.localPosition;
        prefabLocalPos.z = 0f;
        obj.transform.localPosition = prefabLocalPos;

        OptionDialogController.gameObject.SetActive(false);
        obj.GetComponent<YoukaiGetAnimationController>().Init(itemId, Camera.main, AnimationCamera, () =>
        {
            OptionDialogController.gameObject.SetActive(true);
        }
        );
    }

    /// <summary>
    /// Plays the same prefab in medal mode, layered above the caller's dialog. With an orderInLayer
    /// of 5, both canvases go to 15, the shuriken effects are updated from 5, and the get effect
    /// goes one above the order that update returns. closeDialogCallback runs when the animation
    /// finishes, if it is not null.
    /// </summary>
    private void YoukaiMedalGetAnimation(int itemId, int orderInLayer, Action closeDialogCallback)
    {
        string resource = AnimationPrefabPath;
        GameObject obj = Instantiate(Resources.Load(resource)) as GameObject;
        obj.transform.localScale = Vector3.one;

        var prefabLocalPos = obj.transform.localPosition;
        prefabLocalPos.z = 0f;
        obj.transform.localPosition = prefabLocalPos;

        YoukaiGetAnimationController controller = obj.GetComponent<YoukaiGetAnimationController>();

        bool isMedalGetAnimation = true;
        controller.Init(itemId, Camera.main, isMedalGetAnimation, () => {
            if(closeDialogCallback != null) {
                closeDialogCallback();
            }
        }, 1, null);
        controller.SetMedalGetEffectCanvasOrderInLayer(orderInLayer + 10);
        controller.SetMedalGetSceneCanvasOrderInLayer(orderInLayer + 10);
        var orderInLayerPlusOne = controller.UpdateSyurikenEffectObjectsOrderInLayer(orderInLayer);
        controller.SetYokaiGetEffectOrderInLayer(orderInLayerPlusOne + 1);
    }

    public void OnClickTutorial()
    {
        if (IsTapBan()) {
            return;
        }

        OptionDialogController = OptionDialogController.StartDialog(OptionDialogController.OptionType.SelectTutorial, EnableButtonClickSe, () => {
            cTouchUtil.EmulateTapButton(OptionDialogController.CloseButton);
        });
        // The new dialog's canvas gets the same plane distance as this screen's MainCanvas.
        OptionDialogController.SetCanvasPlaneDistanceValue(CanvasPlaneDistanceValue);
    }

    internal bool IsTapBan()
    {
        if (IsOpenWebView)
        {
            return true;
        }

        // More than one touch counts as banned, so pressing two buttons at once does nothing.
        return Input.touchCount > 1;
    }

    public void OnClickVisibilityMode(int index)
    {
        if (IsTapBan()) {
            return;
        }

        // Index 0 turns visibility mode on and any other index turns it off; the same index is
        // passed on as the mask to show.
        var isVisibilityMode = index == 0;
        Singleton<UserDataManager>.Instance.SetIsVisibilityMode(isVisibilityMode);
        View.SetVisibilityButtonMask(index);
    }


    [SerializeField]
    private Slider[] soundSliderList; // サウンドスライダーリスト
    public void OnDownSoundSlider(Slider slider)
    {
        if (IsTapBan()) {
            return;
        }

        // While one sound slider is held, every other slider in soundSliderList is made
        // non-interactable, so two cannot be dragged at once.
        for (int i=0; i<soundSliderList.Length; i++) {
            if(soundSliderList[i] != slider) {
                soundSliderList[i].interactable = false;
            }
        }
    }

    public void OnUpSoundSlider(Slider slider)
    {
        // Releasing a slider that was locked by another held slider returns here, so it cannot
        // unlock the others while the first is still held.
        if(!slider.interactable) {
            return;
        }

        for (int i=0; i<soundSliderList.Length; i++) {
            if(soundSliderList[i] != slider) {
                soundSliderList[i].interactable = true;
            }
        }
    }

    [SerializeField] private UIButtonClickSoundGroup ButtonClickSoundGroup;
    /// <summary>
    /// Passed as the open-finish callback of the option dialogs and as the help web view's close
    /// callback; besides turning click sounds back on, it clears IsOpenWebView and so lifts the tap
    /// ban.
    /// </summary>
    public void EnableButtonClickSe()
    {
        if (ButtonClickSoundGroup != null)
        {
            ButtonClickSoundGroup.SetClickSoundsActive(true);
        }
        IsOpenWebView = false;
    }


    /// <summary>
    /// The Android back key acts like a tap on BackButton, but only when taps are not banned, no
    /// scene is loading and none of the four tracked dialogs is active; an open option sub-dialog
    /// handles the key in its own Update.
    /// </summary>
    private void Update()
    {
        // Android端末の戻るボタン時
        if (cTouchUtil.IsBackKeyDown()) {
            if(IsTapBan() == false) {
                if(Singleton<GameSceneManager>.Instance.IsLoading() == false) {
                    if((OptionDialogController != null) && (OptionDialogController.gameObject.activeSelf == true)) {
                        return;
                    }
                    if((ShopDialogController != null) && (ShopDialogController.gameObject.activeSelf == true)) {
                        return;
                    }
                    if((TimingDialogController != null) && (TimingDialogController.gameObject.activeSelf == true)) {
                        return;
                    }
                    if((Level5Dialog != null) && (Level5Dialog.gameObject.activeSelf == true)) {
                        return;
                    }
                    
                    cTouchUtil.EmulateTapButton(BackButton);
                }
            }
        }
    }
}
