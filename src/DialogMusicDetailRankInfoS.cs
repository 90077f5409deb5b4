/*
 * Shows a music ranking reward that is a plain item. Init fills the detail row for the rank type,
 * then sets the item's icon and a name-and-count text the same way the item-obtained dialog does.
 * Update makes the device back key tap CloseButton while the dialog blocks raycasts.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 楽曲ランキング情報ダイアログ
/// </summary>
public class DialogMusicDetailRankInfoS : DialogViewBase
{
    #region ■■■■■■ Serialize


    /// <summary>
    /// ダイアログ
    /// </summary>
    [SerializeField]
    private DialogBase Dialog;
    /// <summary>
    /// コールバック用
    /// </summary>
    [SerializeField]
    private Button CloseButton;

    /// <summary>
    /// アイテム画像
    /// </summary>
    [SerializeField]
    private Image ItemImage;

    /// <summary>
    /// 詳細表示
    /// </summary>
    [SerializeField]
    private GameObject[] DetailList;

    /// <summary>
    /// 値
    /// </summary>
    [SerializeField]
    private Text[] ValueTextBox;

    /// <summary>
    /// アイテム名
    /// </summary>
    [SerializeField]
    private Text ItemNameTextBox;


    #endregion ■■■■■■ Serialize

    // =========================================
    // public メソッド

    #region ■■■■■■ public メソッド

    // ■ 初期化
    public void Init(int rankType, int value,int itemID,int itemNum, System.Action callbackOnClickNo)
    {
        this.PressNoCallback = callbackOnClickNo;

        // 報酬タイプを設定
        this.DetailList[rankType].SetActive(true);

        // rankType indexes DetailList and ValueTextBox directly, so both must be ordered by the
        // rank type's integer value.
        if (rankType == (int)MasterDataDefineLabel.MusicDetailRankType.TYPE_LIVE_CURERACY) // ライブ回数勤続
        {
            // The live-count type shows the suffix 回, so a value of 25 becomes "25回".
            this.ValueTextBox[rankType].text = value.ToString() + "回";
        }
        else
        {
            this.ValueTextBox[rankType].text = value.ToString();
        }

        // アイテムマスタ取得
        MasterData.Item masterItemData = Database<MasterData.Item>.Get(itemID);

        // アイテム表示追加
        this.ItemImage.sprite = Singleton<AtlasDataManager>.Instance.GetSprite(
            AtlasDataManager.Category.ItemIcon,
            Database<MasterData.Item>.Get(itemID).ItemIcon());

       // For example, an item named Coin with an itemNum of 100 gives "Coin×100", then a new line
       // with the obtained message.
       ItemNameTextBox.text =
           masterItemData.Name()
           +"×" + itemNum.ToString()
           + '\n' + "を手に入れました！";
    }

    #endregion ■■■■■■ public メソッド


    #region ■■■■■■ MonoBehaviour メソッド

    #region ■■■■■ 更新 ■■■■■

    /// <summary>
    /// ■ 更新
    /// </summary>
    private void Update()
    {
        // ■ 端末の BACK キーを使用可能にする
        if (cTouchUtil.IsBackKeyDown() && this.Dialog.IsBlocksRaycasts())
        {
            // ■ ボタンに割り当てられた処理を呼び出す
            cTouchUtil.EmulateTapButton(this.CloseButton);
        }
    }

    #endregion ■■■■■ 更新 ■■■■■

    #endregion ■■■■■■ MonoBehaviour メソッド
}
