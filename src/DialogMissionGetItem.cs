/*
 * Shows an item-obtained dialog. Init stores the given callback as the No callback and reads the
 * item's master record. It uses that record to set the icon sprite from the item-icon atlas and to
 * write a two-line message with the item's name and count. Update lets the device back key tap
 * YesButton, but only while Dialog is blocking raycasts.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// アイテム入手ダイアログ
/// </summary>
public class DialogMissionGetItem : DialogViewBase
{

    // =========================================
    // public メソッド

    #region ■■■■■■ public メソッド ■■■■■■

    // ■ 初期化
    public void Init(int itemID, int itemNum, System.Action callbackOnClickNo)
    {
        // コールバック
        this.PressNoCallback = callbackOnClickNo;

        // アイテムマスタ取得
        MasterData.Item masterItemData = Database<MasterData.Item>.Get(itemID);

        // アイテム表示追加
        this.ItemImage.sprite = Singleton<AtlasDataManager>.Instance.GetSprite(
            AtlasDataManager.Category.ItemIcon,
            Database<MasterData.Item>.Get(itemID).ItemIcon());

        // For an item named Potion and an itemNum of 3, this gives "Potion×3", then a line break,
        // then the obtained message.
        this.TextBox.text =
            masterItemData.Name()
            + "×" + itemNum.ToString()
            + '\n' + "を手に入れました！";
    }


    #endregion ■■■■■■ public メソッド ■■■■■■


    // =========================================
    // private メソッド

    #region ■■■■■■ private メソッド ■■■■■■

    // =========================================
    // MonoBehaviour

    #region ■■■■■ MonoBehaviour ■■■■■

    /// <summary>
    /// ■ 更新
    /// </summary>
    private void Update()
    {
        // ■ 端末の BACK キーを使用可能にする
        if (cTouchUtil.IsBackKeyDown() && this.Dialog.IsBlocksRaycasts())
        {
            // ■ ボタンに割り当てられた処理を呼び出す
            cTouchUtil.EmulateTapButton(this.YesButton);
        }
    }

    #endregion ■■■■■ MonoBehaviour ■■■■■


    #endregion ■■■■■■ private メソッド ■■■■■■


    // =========================================
    // serialize

    #region ■■■■■■ serialize ■■■■■■

    [SerializeField] private DialogBase Dialog = null;
    /// <summary>
    /// Update emulates a tap on this button when the back key is pressed, so whatever the button is
    /// wired to also runs on back.
    /// </summary>
    [SerializeField] private Button YesButton = null;

    /// <summary>
    /// アイテム画像
    /// </summary>
    [SerializeField] private Image ItemImage;
    /// <summary>
    /// テキストボックス
    /// </summary>
    [SerializeField] private Text TextBox;

    #endregion ■■■■■■ serialize ■■■■■■
}
