using UnityEngine;

/// <summary>
/// Result-screen combo counter. It counts up over at most 30 steps with a minimum step of 5.
/// </summary>
public class LiveResultComboController : LiveResultScoreBase
{
    /// <summary>
    /// The slide controller.
    /// </summary>
    [SerializeField]
    AnimatorEventController AnimatorController = null;

    /// <summary>
    /// The count max.
    /// </summary>
    readonly int CountMax = 30;

    /// <summary>
    /// The add number minimum.
    /// </summary>
    readonly int AddNumberMin = 5;

    public void Init(LiveResultController controller, int combo)
    {
        // The last three arguments are passed as 0, -1 and null. The other result controllers rely
        // on the base defaults instead.
        base.Init(
            controller,
            SpriteTextCategory.LiveResultScore,
            combo,
            0,
            -1,
            null);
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
        // True once the slide animation raises event flag 1. Nothing here resets it.
        return AnimatorController.IsEventFlag1;
    }
}
