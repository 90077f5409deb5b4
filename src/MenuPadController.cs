/*
 * Runs the menu pad's open and close cycle and the scene jumps that its list offers. ShowMenu sets
 * IsAlive and waits for MenuListController to initialize. It then swaps the footer button for the
 * menu plane and enables the list buttons. Once CheckUserData finishes it sets IsShowing. Closing
 * sets IsAlive false and fires the animators' IsClose trigger, then waits until something outside
 * clears IsShowing. The animation helper components do this in OnDisable, and only then does the
 * plane swap back. Each scene coroutine first saves MusicSelect return data if needed, then builds
 * delivery data and passes it to ChangeScene. ChangeScene does nothing while a load is in
 * progress.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MenuPadController : MonoBehaviour {
    /// <summary>
    /// メニュー全体が表示されているか
    /// ※個別のアニメーションが再生が終わっているか、はIsShowingで判定
    /// </summary>
    public bool IsAlive = false;
    /// <summary>
    /// メニュー表示用ボタン
    /// </summary>
    private GameObject MenuButtomObj;
    /// <summary>
    /// メニュー表示親オブジェクト（ボタン押下または閉じるボタン押下後の表示を制御）
    /// 親オブジェクトがアクティブかどうかでメニューの表示状態を制御
    /// </summary>
    [SerializeField]
    private GameObject MenuPlaneObj;
    [SerializeField]
    private MenuPadListController MenuListController;
    [SerializeField]
    private Animator[] MenuAnimators;        // メニューの表示状態を遷移させるアニメーター

    [SerializeField]
    private TextNumberObject PadGeraPointCounters;
    /// <summary>
    /// 自分が持っているゲラポイント数
    /// </summary>
    private int GeraPoint;

    /// <summary>
    /// Defaults to Home and changes only through SetBackScene.
    /// </summary>
    private GameSceneName BackSceneName = GameSceneName.Home;

    /// <summary>
    /// 各シーン遷移時に渡すデータ
    /// デフォルトデータには最低限必要な項目を設定する
    /// </summary>
    private SceneDeliveryData DefaultSceneDeliveryData = new SceneDeliveryData();

    /// <summary>
    /// アニメーション制御
    /// Isready以外：メニューを操作させずに待たせて場合にメニュー処理を再操作されないように、アニメーション再生中かどうかで制御する
    /// ※本来はアニメション再生中はアイドル状態じゃないかを.IsNameで判定したかったけど無理だったので、メニューを有効にするまでの間はこのフラグで代用する
    /// </summary>
    public bool IsShowing = false;

    /// <summary>
    /// 購入同意画面のプレハブのおいてあるパス
    /// </summary>
    private readonly string PurchaseConsentDialogPrefabPath = "Prefabs/Shop/PurchaseConsentDialog";

    /// <summary>
    /// シーン遷移処理
    /// </summary>
    /// <param name="sceneName"></param>
    /// <param name="sendDeliveryData"></param>
    /// <returns></returns>
    IEnumerator ChangeScene(GameSceneName sceneName, SceneDeliveryData sendDeliveryData, bool isPlaySe = true) {
        if (isPlaySe) {
            Singleton<SoundManager>.Instance.PlaySe(SoundDefine.SeNumber.Ok);
        }

        // The IsLoading guard means repeated taps during a transition start at most one scene
        // change. The previous scene name is written here, so it overwrites whatever the caller
        // set on the data.
        if (!Singleton<GameSceneManager>.Instance.IsLoading()) {
            sendDeliveryData.PrevSceneNameForMenu = Singleton<GameSceneManager>.Instance.CurrentSceneName;
            sendDeliveryData.IsMenuSceneChange = true;
            Singleton<GameSceneManager>.Instance.ChangeScene(sceneName, sendDeliveryData, false, true, true, false, false);
        }
        // There is no yield before this, so all the work happens on the coroutine's first step,
        // which runs inside StartCoroutine.
        yield break;
    }

    #region メニューシーン遷移処理
    public IEnumerator OnAreaSelectScene() {
        // Saving first stores MusicSelect state while CurrentSceneName still names the scene being
        // left.
        SaveDelivery();
        AreaSelectDelivery sendDeliveryData = new AreaSelectDelivery();
        sendDeliveryData.DeliveryType = AreaSelectDelivery.Type.UnspecifiedScene;
        yield return StartCoroutine(ChangeScene(GameSceneName.AreaSelect, sendDeliveryData, true));
    }

    /// <summary>
    /// 各シーンのデリバリーが特になく、ホームシーンに戻したい時はこの処理を呼ぶ
    /// </summary>
    /// <returns></returns>
    public IEnumerator OnToHomeScene() {
        SaveDelivery();
        // 戻った先の処理では戻る画面がHomeで問題ない可能性もあるが、
        // 「元いた場所」で判定したいので、一応戻る画面をそのまま渡しておく
        DefaultSceneDeliveryData.PrevSceneNameForMenu = Singleton<GameSceneManager>.Instance.CurrentSceneName;
        yield return StartCoroutine(ChangeScene(GameSceneName.Home, DefaultSceneDeliveryData, true));
    }

    public IEnumerator OnUnitSelectScene() {
        SaveDelivery();
        UnitSelectDelivery sendDeliveryData = new UnitSelectDelivery();
        sendDeliveryData.DeliveryType = UnitSelectDelivery.Type.UnspecifiedScene;
        sendDeliveryData.Code = 0;
        sendDeliveryData.StageCode = 0;
        sendDeliveryData.StageID = 0;
        sendDeliveryData.DefaultSelectUnitNumber = -1;
        sendDeliveryData.PrevSceneNameForMenu = Singleton<GameSceneManager>.Instance.CurrentSceneName;
        yield return StartCoroutine(ChangeScene(GameSceneName.UnitSelect, sendDeliveryData, true));
    }

    public IEnumerator OnMusicCollectionScene() {
        SaveDelivery();
        DefaultSceneDeliveryData.PrevSceneNameForMenu = Singleton<GameSceneManager>.Instance.CurrentSceneName;
        yield return StartCoroutine(ChangeScene(GameSceneName.MusicCollection, DefaultSceneDeliveryData, true));
    }

    public IEnumerator OnMedalCatalogScene() {
        SaveDelivery();
        DefaultSceneDeliveryData.PrevSceneNameForMenu = Singleton<GameSceneManager>.Instance.CurrentSceneName;
        yield return StartCoroutine(ChangeScene(GameSceneName.MedalYoukaiCatalog, DefaultSceneDeliveryData, true));
    }

    public IEnumerator OnMissionScene() {
        SaveDelivery();
        DefaultSceneDeliveryData.PrevSceneNameForMenu = Singleton<GameSceneManager>.Instance.CurrentSceneName;
        yield return StartCoroutine(ChangeScene(GameSceneName.Mission, DefaultSceneDeliveryData, true));
    }

    public IEnumerator OnOptionScene() {
        SaveDelivery();
        DefaultSceneDeliveryData.PrevSceneNameForMenu = Singleton<GameSceneManager>.Instance.CurrentSceneName;
        yield return StartCoroutine(ChangeScene(GameSceneName.Option, DefaultSceneDeliveryData, true));
    }

    /// <summary>
    /// アーティスト図鑑
    /// </summary>
    /// <returns></returns>
    public IEnumerator OnArtistYoukaiCatalogScene() {
        SaveDelivery();
        ArtistYoukaiCatalogDelivery sendDeliveryData = new ArtistYoukaiCatalogDelivery();
        // The artist catalog and the item catalog below load the same ArtistYoukaiCatalog scene
        // and differ only in DeliverySceneType.
        sendDeliveryData.DeliverySceneType = ArtistYoukaiCatalogDelivery.SceneType.ArtistYoukaiCatalog;
        sendDeliveryData.PrevSceneNameForMenu = Singleton<GameSceneManager>.Instance.CurrentSceneName;
        yield return StartCoroutine(ChangeScene(GameSceneName.ArtistYoukaiCatalog, sendDeliveryData, true));
    }

    public IEnumerator OnItemCollectionScene() {
        SaveDelivery();
        ArtistYoukaiCatalogDelivery sendDeliveryData = new ArtistYoukaiCatalogDelivery();
        sendDeliveryData.DeliverySceneType = ArtistYoukaiCatalogDelivery.SceneType.ItemCatalog;
        sendDeliveryData.PrevSceneNameForMenu = Singleton<GameSceneManager>.Instance.CurrentSceneName;
        yield return StartCoroutine(ChangeScene(GameSceneName.ArtistYoukaiCatalog, sendDeliveryData, true));
    }

    /// <summary>
    /// ゲラポイント取引所
    /// </summary>
    /// <returns></returns>
    public IEnumerator OnGpShopScene() {
        SaveDelivery();
        ShopDelivery sendDeliveryData = new ShopDelivery();
        sendDeliveryData.DeliveryType = ShopDelivery.Type.GP;
        DefaultSceneDeliveryData.PrevSceneNameForMenu = Singleton<GameSceneManager>.Instance.CurrentSceneName;
        yield return StartCoroutine(ChangeScene(GameSceneName.Shop, sendDeliveryData, true));
    }

    /// <summary>
    /// DLC
    /// </summary>
    /// <returns></returns>
    public IEnumerator OnDLCScene() {
        // The transition waits for the purchase consent dialog. The callback passed to Init clears
        // isLoop, and the loop below polls once per frame until that happens. The Shop scene is
        // then loaded with the sound effect turned off.
        bool isLoop = true;
        // 購入同意ダイアログ
        GameObject prefabResources = (GameObject)Resources.Load(PurchaseConsentDialogPrefabPath);
        GameObject dialogRootObject = Instantiate(prefabResources);
        PurchaseConsentDialogController controller = dialogRootObject.GetComponent<PurchaseConsentDialogController>();
        controller.StartCoroutine(controller.Dialog.Open());
        controller.Init(
            TextDatabase.Get("PURCHASE_DIALOG_CONCENT"),
            () => 
            {
                isLoop = false;
            });
        while (isLoop)
        {
            yield return null;
        }

        SaveDelivery();
        ShopDelivery sendDeliveryData = new ShopDelivery();
        sendDeliveryData.DeliveryType = ShopDelivery.Type.DLC;
        DefaultSceneDeliveryData.PrevSceneNameForMenu = Singleton<GameSceneManager>.Instance.CurrentSceneName;
        yield return StartCoroutine(ChangeScene(GameSceneName.Shop, sendDeliveryData, false));
    }

    #endregion

    /// <summary>
    /// ボタンが押された時
    /// メニュー表記を表示する
    /// </summary>
    public void OnClickShowMenu() {

        // Opening is refused while the menu is already alive or a scene is loading.
        if (IsTapBan()) {
            return;
        }

        StartCoroutine(ShowMenu());
    }

    /// <summary>
    /// メニューを表示する
    /// </summary>
    /// <returns></returns>
    internal IEnumerator ShowMenu(bool isOpen = false) {
        // IsAlive is set before the list initializes, so taps that arrive during the wait are
        // already banned by IsTapBan.
        IsAlive = true;
        //　スクロールメニュー初期化
        StartCoroutine(MenuListController.Init());
        // Polls once per frame until MenuListController reports that it is initialized.
        while (!MenuListController.IsInitialized()) {
            yield return 0;
        }

        UpdateGeraPoint();
        // IsAlive is true here, so the footer button is hidden and the menu plane is shown.
        MenuButtomObj.SetActive(!IsAlive);
        MenuPlaneObj.SetActive(IsAlive);

        StartCoroutine(MenuListController.ButtonEnabled(true));

        // メニューを開いた状態で表示させておきたい場合
        if (isOpen) {
            // アニメーションの再生時間を0にしてすぐに再生を終了させる
            // メニューボタンのフリックでメニューを開くと、クリズムのダンス画像がメニューからはみ出すため対策
            foreach (Animator animator in MenuAnimators) {
                Debug.Log("fullPathHash" + animator.GetCurrentAnimatorStateInfo(0).fullPathHash);
                Debug.Log("normalizedTime" + animator.GetCurrentAnimatorStateInfo(0).normalizedTime);
                // The cross-fade goes to the current state on layer 0 with zero duration at
                // normalized time 1. The open animation therefore jumps straight to its last
                // frame.
                animator.CrossFade(animator.GetCurrentAnimatorStateInfo(0).fullPathHash, 0f, 0, 1f);
            }
        }

        // IsShowing is set only after the user data check completes, so it marks a fully opened
        // menu.
        yield return StartCoroutine(MenuListController.CheckUserData());

        IsShowing = true;

        yield break;
    }

    /// <summary>
    /// 表示を閉じる
    /// </summary>
    public void OnClickMenuClose() {
        // マルチ操作リストコレクションを防ぐ
        bool isMultiTouch = Input.touchCount > 1;
        if (isMultiTouch) {
            return;
        }

        // Closing disables the list buttons and starts the close wait without awaiting either
        // coroutine. It also clears the menu flags on the current delivery data, if there is any.
        Singleton<SoundManager>.Instance.PlaySeBySimple(SoundDefine.GetSeName(SoundDefine.SeNumber.MenuClose));
        StartCoroutine(MenuListController.ButtonEnabled(false));
        StartCoroutine(WaitWindowClose());

        if (Singleton<GameSceneManager>.Instance.DeliveryData != null) {
            Singleton<GameSceneManager>.Instance.DeliveryData.IsMenuSceneChange = false;
            Singleton<GameSceneManager>.Instance.DeliveryData.IsOpenMenu = false;
        }
    }

    /// <summary>
    /// ウインドウが閉じるまで待つ
    /// </summary>
    /// <returns></returns>
    IEnumerator WaitWindowClose() {
        // IsAlive is cleared before the animation finishes, so IsTapBan stops blocking opens from
        // this point.
        IsAlive = false;
        foreach (Animator animator in MenuAnimators) {
            animator.SetTrigger("IsClose");
        }
        // アニメーション終了待ち
        while (IsShowing) {
            yield return 0;
        }

        // With IsAlive false, this reverses ShowMenu's swap: the button is shown and the plane is
        // hidden.
        MenuButtomObj.SetActive(!IsAlive);
        MenuPlaneObj.SetActive(IsAlive);

        yield break;
    }

    /// <summary>
    /// メニューが開いていたらタップを禁止する
    /// </summary>
    /// <returns></returns>
    internal bool IsTapBan()
    {
        return IsAlive || Singleton<GameSceneManager>.Instance.IsLoading();
    }

    /// <summary>
    /// 戻るボタンを押した時のシーンを記録する
    /// </summary>
    /// <param name="SceneName"></param>
    internal void SetBackScene(GameSceneName SceneName) {
        BackSceneName = SceneName;
    }

    /// <summary>
    /// 戻るボタンを押した時のシーンを取得する
    /// </summary>
    /// <returns></returns>
    internal GameSceneName GetBackScene() {
        return BackSceneName;
    }

    /// <summary>
    /// メニューボタンオブジェクト設定
    /// </summary>
    /// <param name="buttonObj"></param>
    internal void SetMenuButtonObj(GameObject buttonObj) {
        MenuButtomObj = buttonObj;
    }

    /// <summary>
    /// ゲラポイント数を更新
    /// </summary>
    public void UpdateGeraPoint() {
        // Reads the current point total from UserDataManager and writes it into the
        // PadGeraPointCounters digits with the Rowdy sprite category.
        GeraPoint = Singleton<UserDataManager>.Instance.GetGeraPoint();
        Singleton<GameManager>.Instance.SetNumber(PadGeraPointCounters.GetNumbers(), GeraPoint, SpriteTextCategory.Rowdy);
    }

    /// <summary>
    /// 現在のメニュー表示状態を設定する
    /// </summary>
    /// <param name="isShow"></param>
    public void ChangeShowStatus(bool isShow) {
        IsShowing = isShow;
    }

    private void SaveDelivery() {
        // Only MusicSelect stores return state; leaving any other scene saves nothing.
        switch (Singleton<GameSceneManager>.Instance.CurrentSceneName) {
            case GameSceneName.MusicSelect:
                SaveMusicSelectDelivery();
                break;
            default:
                // 何もしない
                break;
        }
    }

    /// <summary>
    /// 戻ってきた時に元の状態に戻る情報
    /// </summary>
    private void SaveMusicSelectDelivery() {
        var data = new MusicSelectDelivery();
        // Rhythm mode stores StageId 0 and the current difficulty. Live battle stores the current
        // stage ID with Difficulty fixed at 1.
        if (Singleton<GameManager>.Instance.IsRhythmMode()) {
            data.DeliveryType = MusicSelectDelivery.Type.Rhythm;
            data.StageId = 0;
            data.Difficulty = Singleton<UserDataManager>.Instance.GetCurrentDifficulty();
        } else {
            data.DeliveryType = MusicSelectDelivery.Type.LiveBattle;
            data.StageId = Singleton<UserDataManager>.Instance.GetCurrentStageID();
            data.Difficulty = 1;
        }

        data.MusicId = Singleton<UserDataManager>.Instance.GetCurrentMusicNo();
        data.SortNumber = Singleton<UserDataManager>.Instance.GetCurrentMusicSort();
        data.YoukaiAppealActivations = null;  // 表示時はnull
        // This is stored on GameSceneManager apart from the delivery data that ChangeScene sends.
        Singleton<GameSceneManager>.Instance.MusicSelectDeliveryData = data;
    }

    /// <summary>
    /// メニューを開いた状態で表示する
    /// </summary>
    public void StartShowOpenedMenu() {
        // Opens the menu with ShowMenu(true), so the open animation jumps to its end.
        StartCoroutine(ShowMenu(true));
    }

    internal bool IsAliveMenu() {
        // This stays true through the close animation. After OnClickMenuClose, IsAlive is false
        // but IsShowing remains true until an animation helper clears it.
        return IsAlive || IsShowing;
    }
}
