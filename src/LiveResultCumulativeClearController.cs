/*
 * Wraps the shared result-number base for a clear count: Init hands the value over with the
 * result-score sprite font, and StartCountUp passes 30 and 5 with no callback. IsSlideEnd reads
 * the animator's first event flag.
 */
using UnityEngine;
public class LiveResultCumulativeClearController : LiveResultScoreBase
{
    [SerializeField]
    AnimatorEventController AnimatorController;

    readonly int CountMax = 30;
    readonly int AddNumberMin = 5;

    public void Init(LiveResultController controller, int clear)
    {
        base.Init(
            controller,
            SpriteTextCategory.LiveResultScore
            ,clear);
    }

    public void StartCountUp()
    {
        base.StartCountUp(CountMax, AddNumberMin, null);
    }

    /// <summary>
    /// スライドエフェクトの終了チェック.
    /// </summary>
    public bool IsSlideEnd()
    {
        return AnimatorController.IsEventFlag1;
    }
}
