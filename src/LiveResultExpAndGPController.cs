/*
 * Feeds a total into the shared result-number base with the result-score sprite font. StartCountUp
 * forwards the limits 20 and 1 together with the caller's completion callback.
 */
using System;
using UnityEngine;

public class LiveResultExpAndGPController : LiveResultScoreBase
{
    [SerializeField]
    internal SlideObject Slide;

    /// <summary>
    /// The count max.
    /// </summary>
    readonly int CountMax = 20;

    /// <summary>
    /// The add number minimum.
    /// </summary>
    readonly int AddNumberMin = 1;


    public void Init(LiveResultController controller, int total)
    {
        base.Init(
            controller,
            SpriteTextCategory.LiveResultScore,
            total);
    }

    public void StartCountUp(Action callback)
    {
        base.StartCountUp(CountMax, AddNumberMin, callback);
    }
}
