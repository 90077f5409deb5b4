/*
 * Scrolls a tiled background by moving its transform away from the Awake position. The offset
 * advances by a fixed 1/30-second step every frame instead of Time.deltaTime, so it keeps moving
 * when Time.timeScale is zero.
 */
using UnityEngine;

public class UIBgAnimationTimeScaleZero : MonoBehaviour
{
    // 背景画像チップの大きさ
    [SerializeField]
    private float BgChipSize = 128;

    // 背景画像チップの横スライド速度
    [SerializeField]
    private float ScrollSpeedX = 15;
    
    // 背景画像チップの縦スライド速度
    [SerializeField]
    private float ScrollSpeedY = -15;

    // 背景画像チップのRectTransformの初期位置
    private Vector3 StartScrollPosition = Vector3.zero;

    // 背景画像チップの現在のスクロールオフセット
    private Vector3 ScrollOffset = Vector3.zero;

    // TimeScaleがゼロの際のDeltaTime
    private readonly float TimeScaleZeroDeltaTime = 1f / 30f;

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
        // スクロール
        float xoffs = ScrollOffset.x + TimeScaleZeroDeltaTime * ScrollSpeedX;
        // With ScrollSpeedY -15 each frame adds -0.5. The scroll speed therefore follows the frame
        // rate, e.g. 15 units per second at 30 fps and 30 at 60 fps.
        float yoffs = ScrollOffset.y + TimeScaleZeroDeltaTime * ScrollSpeedY;
        // The modulo keeps each offset within ±BgChipSize, so the tile pattern loops without
        // drifting.
        ScrollOffset.x = xoffs % BgChipSize;
        ScrollOffset.y = yoffs % BgChipSize;
        gameObject.transform.localPosition = new Vector3(StartScrollPosition.x + ScrollOffset.x,
                                                         StartScrollPosition.y + ScrollOffset.y,
                                                         StartScrollPosition.z);
    }
}
