/*
 * Scrolls a tiled background by moving its transform away from the Awake position. The offset
 * grows with scaled time and wraps every BgChipSize units.
 */
using UnityEngine;

public class UIBgAnimation : MonoBehaviour
{
    [SerializeField]
    private float BgChipSize = 128;     // 背景画像チップの大きさ

    [SerializeField]
    private float ScrollSpeedX = 15;    // 背景画像チップの横スライド速度
    [SerializeField]
    private float ScrollSpeedY = -15;   // 背景画像チップの縦スライド速度

    private Vector3 StartScrollPosition = Vector3.zero; // 背景画像チップのRectTransformの初期位置

    private Vector3 ScrollOffset = Vector3.zero;        // 背景画像チップの現在のスクロールオフセット

    void Awake()
    {
        // 初期ポジション取得
        StartScrollPosition = gameObject.transform.localPosition;
    }

    void Update()
    {
        UpdateScrollBackground();
    }

    /// <summary>
    /// 背景のスクロール
    /// </summary>
    private void UpdateScrollBackground()
    {
        float xoffs = ScrollOffset.x + Time.deltaTime * ScrollSpeedX;
        float yoffs = ScrollOffset.y + Time.deltaTime * ScrollSpeedY;
        // C# % keeps the sign of the left operand, so each offset stays within ±BgChipSize. For
        // example, x at 127.9 plus 0.5 becomes 0.4, and y with negative speed runs from 0 toward
        // -128 and then wraps back near 0.
        ScrollOffset.x = xoffs % BgChipSize;
        ScrollOffset.y = yoffs % BgChipSize;

        gameObject.transform.localPosition = new Vector3(StartScrollPosition.x + ScrollOffset.x, StartScrollPosition.y + ScrollOffset.y, StartScrollPosition.z);
    }
}
