/*
 * Shows where to obtain a rarity-up material. Init writes the title, the item's name and
 * description, how to obtain it, and the needed counts. It also loads the item's icon from the
 * item-icon atlas using its master record, and stores the Yes callback.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// レアリティアップ素材入手方法ダイアログ
/// </summary>
public class DialogRarityUpMaterialLocationView : DialogViewBase
{
	/// <summary>
	/// ダイアログ初期化
	/// </summary>
	/// <param name="callbackOnClickYes">OKボタンを押下した際に呼び出されるコールバック</param>
	public void Init(
        string title,
        string itemName,
        string itemDescription,
        string locationDescription,
        string needTitle,
        string needNumberNow,
        string needNumberMax,
        int itemID,
        System.Action callbackOnClickYes)
	{
		this.SetTitle(title);

        this.ItemName.text = itemName;
        this.ItemDescription.text = itemDescription;
        // アイテムIcon
        this.ItemIcon.sprite = Singleton<AtlasDataManager>.Instance.GetSprite(AtlasDataManager.Category.ItemIcon, Database<MasterData.Item>.Get(itemID).ItemIcon());

        
        // 入手方法
        this.LocationDescription.text = locationDescription;

        // 必要数
        this.NeedTitle.text = needTitle;
        // The current and required counts arrive as ready-made strings and are shown exactly as
        // given; nothing here compares them.
        this.NeedNumberNow.text = needNumberNow;
        this.NeedNumberMax.text = needNumberMax;

        // Only the Yes callback is set; no No callback is assigned here.
        this.PressYesCallback = callbackOnClickYes;
	}

    // アイテム名
    [SerializeField]
    private Text ItemName;
    // アイテム説明
    [SerializeField]
    private Text ItemDescription;

    // 入手方法
    [SerializeField]
    private Text LocationDescription;

     // 必要
        [SerializeField]
        private Text NeedTitle;
        /// <summary>
        /// Text for the current count.
        /// </summary>
        [SerializeField]
        private Text NeedNumberNow;
        /// <summary>
        /// Text for the required count.
        /// </summary>
        [SerializeField]
        private Text NeedNumberMax;
        // アイテムIcon
        [SerializeField]
    private Image ItemIcon;
}
