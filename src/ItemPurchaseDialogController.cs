/*
 * Runs a dialog that trades gera points for a chosen number of one item. Init reads the owned
 * count and the price, then calls SetItemGetCount(0) to draw the counters and button states. Plus
 * and minus taps step PurchaseCount through SetItemGetCount, and ButtonLongTap keeps stepping
 * while the shared IsLongTap flag stays set. GetPurchaseMax limits the count by both the
 * affordable points and the 999 ownership cap. OnTapPurchase deducts the points, writes the new
 * item total, closes this dialog and opens a completion dialog whose dismissal fires the finished
 * callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ItemPurchaseDialogController : MonoBehaviour
{
    /// <summary>
    /// Its Close coroutine runs the closing before destruction, and Update checks whether it blocks
    /// raycasts before it acts on the back key.
    /// </summary>
    [SerializeField]
    public DialogBase Dialog;

    [SerializeField]
    private Text ItemNameText;
    [SerializeField]
    private Image ItemImage;

    [SerializeField]
    private TextNumberObject MyGPCounter;
    [SerializeField]
    private TextNumberObject PriceCounter;
    [SerializeField]
    private TextNumberObject MyItemCounter;
    [SerializeField]
    private TextNumberObject ItemGetCounter;

    [SerializeField]
    private GameObject PlusButtonEvent;
    [SerializeField]
    private GameObject MinusButtonEvent;
    [SerializeField]
    private GameObject PlusButtonOffImage;
    [SerializeField]
    private GameObject MinusButtonOffImage;
    [SerializeField]
    private GameObject PurchaseButtonOffImage;

    [SerializeField]
    private Text WaringText;

    [SerializeField]
    private Button CancelButton = null; //!< 左上のキャンセルボタン

    /// <summary>
    /// Called when the flow ends: from CloseDialog when asked to, or after the completion dialog
    /// opened by OnTapPurchase is dismissed.
    /// </summary>
    private Action CallbackOnFinished;

    /// <summary>
    /// Shared by every running ButtonLongTap coroutine, so clearing it stops all of them. Both
    /// pointer-up and reaching either count bound clear it.
    /// </summary>
    private bool IsLongTap = false;

    /// <summary>
    /// Seconds a button must be held before repeat stepping begins.
    /// </summary>
    private readonly float LongTapTime = 1f;
    /// <summary>
    /// Cap on the total owned after purchase, so at most 999 minus MyItemCount can be added.
    /// </summary>
    private readonly int MaxGetItems = 999;

    private int ItemPrice;
    /// <summary>
    /// Count chosen in the dialog, starting at 0. The minus button is swapped for its off image
    /// once the count reaches 0.
    /// </summary>
    private int PurchaseCount;

    private ShopListData ListData;
    /// <summary>
    /// Stays 0 when the user has no record for the item.
    /// </summary>
    private int MyItemCount = 0;


    public void Init(ShopListData data, Action callbackOnFinished)
    {
        this.ListData = data;
        CallbackOnFinished = callbackOnFinished;

        if (Singleton<UserDataManager>.Instance.GetUserItem(data.ItemData.Id()) != null)
        {
            MyItemCount = Singleton<UserDataManager>.Instance.GetUserItem(data.ItemData.Id()).item_count;
        }

        ItemNameText.text  = data.ItemData.Name();
        ItemImage.sprite   = Singleton<AtlasDataManager>.Instance.GetSprite(AtlasDataManager.Category.ItemIcon, data.ItemData.ItemIcon());
        ItemPrice          = data.Price;

        // A delta of 0 only refreshes the counters, button states and warning for the starting
        // count.
        SetItemGetCount(0);

        Singleton<GameManager>.Instance.SetNumber(MyGPCounter.GetNumbers(), Singleton<UserDataManager>.Instance.GetGeraPoint(), SpriteTextCategory.Rowdy);
        Singleton<GameManager>.Instance.SetNumber(PriceCounter.GetNumbers(), PurchaseCount * ItemPrice, SpriteTextCategory.Rowdy);
        Singleton<GameManager>.Instance.SetNumber(MyItemCounter.GetNumbers(), MyItemCount, SpriteTextCategory.Page);
        Singleton<GameManager>.Instance.SetNumber(ItemGetCounter.GetNumbers(), PurchaseCount, SpriteTextCategory.Page);

        // GP足りない
        if (ItemPrice > Singleton<UserDataManager>.Instance.GetGeraPoint())
        {
            // This must run after SetItemGetCount(0), because that call overwrites the warning
            // text, its visibility and the price digit colors. A price above the current points
            // therefore ends with this warning shown and red digits.
            WaringText.enabled = true;
            WaringText.text = TextDatabase.Get("GPSHOP_DIALOG_EXCHANGE_MOREGP");

            for (int i = 0; i < PriceCounter.GetNumbers().Count; ++i)
            {
                PriceCounter.GetNumbers()[i].color = Color.red;
            }
        }
    }

    /// <summary>
    /// 購入ボタンが押されたときの処理
    /// </summary>
    public void OnTapPurchase()
    {
        PurchaseButtonOffImage.SetActive(true);

        // 支払い
        Singleton<UserDataManager>.Instance.AddGeraPoint(-(PurchaseCount * ItemPrice));

        // 増やす
        UserItem item = new UserItem(ListData.ItemData.Id(), MyItemCount + PurchaseCount);
        // The stored count is the new absolute total. For example, owning 10 and choosing 3 writes
        // 13.
        Singleton<UserDataManager>.Instance.UpdateUserItem(item);

        // ダイアログの再設定
        string windowMessage = TextDatabase.Get("GPSHOP_DIALOG_EXCHANGE_COMPLETE");
        // Closes without the finished callback, because the completion dialog below fires it when
        // dismissed. Passing true here would fire it twice.
        CloseDialog(false);
        // Declared before assignment so the lambda can capture it and close the same dialog that
        // StartDialog returns.
        DialogController dialog = null;
        dialog = DialogController.StartDialog(windowMessage, () =>
        {
            dialog.CloseDialog(() =>
            {
                if (CallbackOnFinished != null)
                {
                    CallbackOnFinished();
                }
            });
        }, true);
    }

    /// <summary>
    /// ダイアログを閉じる
    /// </summary>
    public void OnCloseDialog()
    {
        CloseDialog(true);
    }

    /// <summary>
    /// ダイアログを閉じる
    /// </summary>
    public void CloseDialog(bool doFinishedCallback)
    {
        // The object is destroyed only after the Close coroutine completes, and then the callback
        // runs if it was requested.
        StartCoroutine(Dialog.Close(() =>
        {
            Destroy(this.gameObject);
            if (doFinishedCallback && CallbackOnFinished != null)
            {
                CallbackOnFinished();
            }
        }));
    }

    /// <summary>
    /// 個数ボタンプラス
    /// </summary>
    public void OnTapPlusButton()
    {
        // Set before the first step so SetItemGetCount can clear it if that step already hits a
        // bound. The coroutine started next then exits at once.
        IsLongTap = true;

        int value = 1;
        SetItemGetCount(value);
        StartCoroutine(ButtonLongTap(value));
    }

    /// <summary>
    /// 個数ボタンマイナス
    /// </summary>
    public void OnTapMinusButton()
    {
        IsLongTap = true;

        int value = -1;
        SetItemGetCount(value);
        StartCoroutine(ButtonLongTap(value));
    }

    /// <summary>
    /// 離されたとき
    /// </summary>
    public void OnPointerUp()
    {
        IsLongTap = false;
    }

    /// <summary>
    /// ボタン長押しの処理
    /// </summary>
    /// <param name="value">値</param>
    /// <returns>コルーチン</returns>
    private IEnumerator ButtonLongTap(int value)
    {
        float time = 0f;
        // After the button is held longer than LongTapTime, this steps once per frame. At 60
        // frames per second that is about 60 steps per second.
        while (IsLongTap)
        {
            if (time > LongTapTime)
            {
                SetItemGetCount(value);
            }

            time += Time.deltaTime;
            yield return null;
        }
    }

    /// <summary>
    /// 数の最大を取得
    /// </summary>
    /// <returns></returns>
    private int GetPurchaseMax()
    {
        // Number of items the points can buy, as a float. For example, 1000 points at a price of
        // 300 gives 3.33.
        float val = ((float)1 / (float)ItemPrice) * Singleton<UserDataManager>.Instance.GetGeraPoint();
        int canGet = MaxGetItems - MyItemCount;
        // Takes the smaller of the affordable and addable counts and truncates it. With 3.33
        // affordable and 989 addable, max is 3. If PurchaseCount is already 3, the method returns
        // 0, which turns plus off.
        int max = (int)((val > canGet) ? canGet : val);
        max -= PurchaseCount;
        return max;
    }

    /// <summary>
    /// アイテムの数を増減させる
    /// </summary>
    /// <param name="value">値</param>
    private void SetItemGetCount(int value)
    {
        // value is a delta: +1 or -1 from the buttons, 0 for a refresh.
        PurchaseCount += value;
        Singleton<GameManager>.Instance.SetNumber(ItemGetCounter.GetNumbers(), PurchaseCount, SpriteTextCategory.Page);
        Singleton<GameManager>.Instance.SetNumber(PriceCounter.GetNumbers(), PurchaseCount * ItemPrice, SpriteTextCategory.Rowdy);

        // 事前に計算
        bool isFlgOnMinus = PurchaseCount <= 0;
        // Plus turns off when no further item fits the points or the cap. Minus and purchase turn
        // off at a count of 0 or less.
        bool isFlgOnPlus = GetPurchaseMax() <= 0;

        // イベント用UIの切り替え
        MinusButtonOffImage.SetActive(isFlgOnMinus);
        PlusButtonOffImage.SetActive(isFlgOnPlus);
        MinusButtonEvent.SetActive(!isFlgOnMinus);
        PlusButtonEvent.SetActive(!isFlgOnPlus);

        // Reaching either bound ends any long-press repeat.
        if (isFlgOnMinus || isFlgOnPlus)
        {
            IsLongTap = false;
        }

        PurchaseButtonOffImage.SetActive(isFlgOnMinus);

        // フラグに合わせて文字の色や有効無効の変更
        if (isFlgOnPlus)
        {
            WaringText.text = TextDatabase.Get("GPSHOP_DIALOG_EXCHANGE_COUNTMAX");
        }
        WaringText.enabled = isFlgOnPlus;

        // Yellow digits mark that the maximum is reached; otherwise the digits are white.
        for (int i = 0; i < PriceCounter.GetNumbers().Count; ++i)
        {
            if (isFlgOnPlus)
            {
                PriceCounter.GetNumbers()[i].color = Color.yellow;
            }
            else
            {
                PriceCounter.GetNumbers()[i].color = Color.white;
            }
        }

        // 増減したときの効果音
        Singleton<SoundManager>.Instance.PlaySe(SoundDefine.SeNumber.Ok);
    }

    void Update()
    {
        // Backキーでダイアログを閉じる
        if (cTouchUtil.IsBackKeyDown() && Dialog.IsBlocksRaycasts())
        {
            // The back key acts only while the dialog blocks raycasts, and it does so by emulating
            // a tap on the cancel button.
            cTouchUtil.EmulateTapButton(CancelButton);
        }
    }
}
