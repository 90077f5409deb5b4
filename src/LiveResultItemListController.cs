/*
 * Shows one dropped item as an icon with a count, and opens a detail dialog when clicked. Init
 * stores the item and starts a coroutine that requests the item-icon and number atlases and polls
 * each frame until both report ready. Only then does it look up the item's master record to set
 * the sprite and write the count as number sprites. OnClick passes the item's id, count and
 * achievement fields to a dialog whose callback closes it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ドロップアイテムのスクロールリストを管理するコントローラー
/// </summary>
public class LiveResultItemListController : MonoBehaviour
{
    /// <summary>
    /// ドロップしたアイテムのデータ
    /// </summary>
    UserDropItem DropItemData;

    /// <summary>
    /// ドロップしたアイテムのアイコン
    /// </summary>
    [SerializeField]
    Image DropItemImage;

    /// <summary>
    /// ドロップしたアイテムの数
    /// </summary>
    [SerializeField]
    TextNumberObject ItemCountText;

    /// <summary>
    /// 初期化
    /// </summary>
    internal void Init(UserDropItem dropItemData)
    {
        // OnClick and WaitInit both read this field, so Init must run before either is used.
        DropItemData = dropItemData;

        StartCoroutine(WaitInit());
    }

    /// <summary>
    /// 子の初期化
    /// </summary>
    IEnumerator WaitInit()
    {
        Singleton<AtlasDataManager>.Instance.Init(AtlasDataManager.Category.ItemIcon);
        Singleton<AtlasDataManager>.Instance.Init(AtlasDataManager.Category.TextNumber);

        while (!Singleton<AtlasDataManager>.Instance.IsInitEnd(AtlasDataManager.Category.ItemIcon)
            || !Singleton<AtlasDataManager>.Instance.IsInitEnd(AtlasDataManager.Category.TextNumber))
        {
            // Yielding 0 waits one frame before checking both atlases again; if either never
            // finishes, the icon and count are never set.
            yield return 0;
        }

        var itemData = Database<MasterData.Item>.Get(DropItemData.item_id);
        DropItemImage.sprite = Singleton<AtlasDataManager>.Instance.GetSprite(
            AtlasDataManager.Category.ItemIcon,
            itemData.ItemIcon());
        Singleton<GameManager>.Instance.SetNumber(ItemCountText.GetNumbers(), DropItemData.item_count,
            SpriteTextCategory.Page, null);
    }

    /// <summary>
    /// ダイアログを開く
    /// </summary>
    public void OnClick()
    {
        Debug.Log(DropItemData.item_id);
        DialogController dialog = null;
        // The dialog variable is declared before assignment so the lambda can capture it and close
        // the very dialog this call returns.
        dialog = DialogController.StartLiveResultItemInfoDialog(
            DropItemData.item_id, DropItemData.item_count ,
            DropItemData.music_achieve_id , DropItemData.music_achieve_content ,
            DropItemData.music_achieve_rank, () => {
            dialog.CloseDialog();
        });
    }
}
