/*
 * Hands the score to the shared result-number base with the result-score sprite font, then
 * StartCountUp passes 60 and 100 with no callback. IsSlideEnd reads the animator's first event
 * flag.
 */
using UnityEngine;

public class LiveResultScoreController : LiveResultScoreBase
{
    [SerializeField]
    AnimatorEventController AnimatorController;

    readonly int CountMax = 60;
    readonly int AddNumberMin = 100;

    public void Init(LiveResultController controller, int score)
    {
        base.Init(
            controller,
            SpriteTextCategory.LiveResultScore,
            score);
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
