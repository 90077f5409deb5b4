/*
 * Drives the shop screen by switching its panels on and off: the GP or DLC header, the main list
 * or the purchase detail, the music, youkai or youkai-package panel, and the highlighted tab. It
 * also sets the tips text from the text database, choosing it by currency, by whether the player
 * has enough points and by shop type. Awake creates one hidden ID button, and SetViewType shows
 * that button's parent only on the detail view. GetViewType reads the current view back from the
 * detail panel's active flag, so it reflects the last SetViewType call.
 */
using UnityEngine;
using UnityEngine.UI;
public class ShopMainView : MonoBehaviour
{
    /// <summary>
    /// GPショップヘッダー
    /// </summary>
    [SerializeField]
    GameObject HeaderGP;

    /// <summary>
    /// DLCショップヘッダー
    /// </summary>
    [SerializeField]
    GameObject HeaderDLC;

    /// <summary>
    /// ショップ
    /// </summary>
    [SerializeField]
    GameObject MainBase;

    /// <summary>
    /// 購入内容確認
    /// </summary>
    [SerializeField]
    GameObject DetailBase;

    /// <summary>
    /// 楽曲画面空
    /// </summary>
    [SerializeField]
    GameObject MusicBase;

    /// <summary>
    /// ようかい親
    /// </summary>
    [SerializeField]
    GameObject YoukaiBase;

    /// <summary>
    /// ようかいパック
    /// </summary>
    [SerializeField]
    GameObject YoukaiPackageBase;

    /// <summary>
    /// リストのスクロールバー
    /// </summary>
    [SerializeField]
    Scrollbar ScrollBar;

    /// <summary>
    /// アイテムタブ
    /// </summary>
    [SerializeField]
    GameObject ItemTab;

    /// <summary>
    /// きょく　タブ
    /// </summary>
    [SerializeField]
    GameObject MusicTab;

    /// <summary>
    /// ようかい　タブ
    /// </summary>
    [SerializeField]
    GameObject YoukaiTab;

    /// <summary>
    /// タブ土台
    /// </summary>
    [SerializeField]
    GameObject ItemTabBase;

    /// <summary>
    /// 説明Text
    /// </summary>
    [SerializeField]
    Text TipsText;

    /// <summary>
    /// IDボタン
    /// </summary>
    [SerializeField]
    private Transform MelmeZoButtonParent;

    /// <summary>
    /// IDボタンプレファブ
    /// </summary>
    [SerializeField]
    private Level5IDButton Level5IDButtonPrefab;


    /// <summary>
    /// 生成したIDボタン
    /// </summary>
    Level5IDButton MelmeZoButton;

    /// <summary>
    /// スクロールバーの最小値
    /// </summary>
    private readonly float ScrollBarSizeMin = 0.33f;

    /// <summary>
    /// Runs before any caller can reach SetViewType or IsOpenMELMEZORewardDialog, both of which use
    /// MelmeZoButton, so the button must exist by then.
    /// </summary>
    private void Awake()
    {
        
        // IDボタンを生成して非表示にする
        MelmeZoButton = Instantiate(Level5IDButtonPrefab);
        // Passing false keeps the prefab's local position, rotation and scale under the new parent
        // instead of preserving its world placement.
        MelmeZoButton.transform.SetParent(MelmeZoButtonParent, false);
        // The button itself starts hidden; SetViewType controls the visibility of its parent by
        // view type.
        MelmeZoButton.gameObject.SetActive(false);
    }

    #region 表示関係
    /// <summary>
    /// リスト動かしたときに呼ぶ
    /// </summary>
    public void OnMoveScrollBar()
    {
        //縮まらないようにする
        if (ScrollBar.size < this.ScrollBarSizeMin)
        {
            // The size is raised only, never lowered. If a long list shrinks the handle to 0.2, it
            // is set back to 0.33, so the handle always covers at least a third of the track.
            ScrollBar.size = this.ScrollBarSizeMin;
        }
    }

    /// <summary>
    /// 表示の切り替え
    /// </summary>
    /// <param name="sceneType">２GO</param>
    /// <param name="viewType">メイン、詳細</param>
    /// <param name="shopType">アイテム、きょく、ようかい</param>
    /// <param name="shopListData">金額とGPの表示への判断</param>
    public void SetViewType(ShopController.SceneType sceneType,ShopController.ViewType viewType,ShopController.ShopType shopType = ShopController.ShopType.Music, ShopListData shopListData = null)
    {
        // ゲラポイント、DLCの表示を切り替える
        this.HeaderGP.SetActive(sceneType == ShopController.SceneType.GP);
        this.HeaderDLC.SetActive(sceneType == ShopController.SceneType.DLC);

        //表示切り替え
        this.MainBase.SetActive(viewType == ShopController.ViewType.Main);
        this.DetailBase.SetActive(viewType == ShopController.ViewType.Detail);
        // On the main view the ID button's parent is hidden together with the detail panel.
        this.MelmeZoButtonParent.gameObject.SetActive(viewType == ShopController.ViewType.Detail);

        //楽曲、妖怪の表示を切り替える
        this.MusicBase.SetActive(shopType == ShopController.ShopType.Music);
        this.YoukaiBase.SetActive(shopType == ShopController.ShopType.Youkai);

        // 妖怪パック表示切り替え
        var isPackage = shopType == ShopController.ShopType.YoukaiPackage;
        // For YoukaiPackage, the music and youkai panels are both off and only this panel shows.
        // For Item, all three panels are off.
        this.YoukaiPackageBase.SetActive(isPackage);

        // アイテムタブが表示されているときの処理
        this.ItemTabBase.SetActive(sceneType == ShopController.SceneType.GP);

        // Detail画面で
        if (viewType == ShopController.ViewType.Detail)
        {
            // DLCのお金なら
            if (sceneType == ShopController.SceneType.DLC)
            {
                // 鍵ボタンを表示
                MelmeZoButton.SetButtonState(true);
            }
            // GPのお金なら
            if (sceneType == ShopController.SceneType.GP)
            {
                // 持っている金額が足りなかったら
                if (shopListData.Price > Singleton<UserDataManager>.Instance.GetGeraPoint())
                {
                    // けっせんメッセージを表示
                    TipsText.text = TextDatabase.Get("GPSHOP_TIPS_NOT_ENOUGH");
                }
                // 足りていたら
                else
                {
                    // 楽曲なら
                    if (shopType == ShopController.ShopType.Music)
                    {
                        // The comparison is strict, so a price equal to the held points counts as
                        // affordable. For example, a price of 500 with 600 points reaches this
                        // tip, while a price of 700 shows the not-enough tip.
                        TipsText.text = TextDatabase.Get("GPSHOP_TIPS_MUSIC");
                    }
                    // 妖怪なら
                    else
                    {
                        // Every non-Music type lands here, YoukaiPackage included.
                        TipsText.text = TextDatabase.Get("GPSHOP_TIPS_YOUKAI");
                    }
                }
            }
            else
            {
                // 楽曲なら
                if (shopType == ShopController.ShopType.Music)
                {
                    // Reached on the detail view whenever the scene is not GP. Here the text
                    // ignores price and shopListData.
                    TipsText.text = TextDatabase.Get("DLC_TIPS_MUSIC");
                }
                // 妖怪なら
                else
                {
                    TipsText.text = TextDatabase.Get("DLC_TIPS_YOUKAI");
                }
            }
        }
    }

    /// <summary>
    /// 現在画面表示を取得する
    /// </summary>
    /// <returns></returns>
    public ShopController.ViewType GetViewType()
    {
        var isViewType = ShopController.ViewType.Main;


        // This checks the panel's own active flag, not its hierarchy state. Main is the result
        // whenever the detail panel is off, including before any SetViewType call.
        if (this.DetailBase.activeSelf)
        {
            isViewType = ShopController.ViewType.Detail;
        }

        return isViewType;
    }

    /// <summary>
    /// タブ切り替え
    /// </summary>
    /// <param name="type"></param>
    public void SetShopType(ShopController.ShopType type)
    {
        // Only the tab matching the type stays on. Package types match none of the three, so all
        // three tabs turn off.
        this.ItemTab.SetActive(type == ShopController.ShopType.Item);
        this.MusicTab.SetActive(type == ShopController.ShopType.Music);
        this.YoukaiTab.SetActive(type == ShopController.ShopType.Youkai);
    }

    public bool IsOpenMELMEZORewardDialog()
    {
        // The reward dialog counts as open exactly while the ID button holds a reward check
        // controller.
        return (MelmeZoButton.Level5IDRewardCheckController != null);
    }

    public void SetYoukaiTips(bool isPurchaseText)
    {
        // True gives the same youkai tip that SetViewType shows on the DLC detail view.
        if (isPurchaseText)
        {
            TipsText.text = TextDatabase.Get("DLC_TIPS_YOUKAI");
        }
        else
        {
            TipsText.text = TextDatabase.Get("DLC_TIPS_CHEACK_YOUKAI");
        }
    }
    #endregion
}
