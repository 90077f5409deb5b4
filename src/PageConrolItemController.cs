using UnityEngine;

/// <summary>
/// ページコントロールの個々のアイテムへのスクリプト.
/// </summary>
public class PageConrolItemController : MonoBehaviour {
    [SerializeField]
    private GameObject SelectImage;

    /// <summary>
    /// 選択中の表示を有効化する指示.
    /// </summary>
    /// <param name="active">true==有効化、false==無効化.</param>
    public void SetActiveImage(bool active)
    {
        // SelectImage must be assigned in the Inspector. Only this child is toggled, and
        // activeSelf ignores the state of the parents.
        SelectImage.SetActive(active);
    }

    /// <summary>
    /// 現在の選択状態を取得.
    /// </summary>
    public bool GetActiveImage()
    {
        return SelectImage.activeSelf;
    }
}
