/*
 * Present-box receive dialog that shows an item's icon with a message and OK/NG callbacks. The
 * icon sprite comes from an IconItemController that is built and initialised in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// プレゼントボックスの受け取りダイアログ
/// </summary>
public class DialogPresentBoxReceive : DialogViewBase
{
	[SerializeField] private Image ItemImage = null;
	private IconItemController ItemController = null;

    /// <summary>
    /// MonoBehaviorルート処理
    /// </summary>
    private void Awake()
    {
        ItemController = new IconItemController();
        ItemController.Init();
    }

    /// <summary>
    /// ダイアログ初期化
    /// </summary>
    /// <param name="message">メッセージ</param>
    /// <param name="itemID">アイテムID</param>
    /// <param name="callbackOnClickYes">OKボタンを押下した際に呼び出されるコールバック</param>
    /// <param name="callbackOnClickNo">NGボタンを押下した際に呼び出されるコールバック</param>
    public void Init(string message, int itemID, System.Action callbackOnClickYes, System.Action callbackOnClickNo)
	{
		// This depends on Awake having already created ItemController, so Init must run after
		// Awake.
		this.ItemImage.sprite = ItemController.GetSprite(itemID);

        this.SetMessage(message);
        this.PressYesCallback = callbackOnClickYes;
        this.PressNoCallback = callbackOnClickNo;
    }
}
