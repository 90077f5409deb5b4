/*
 * Wraps LiveResultScoreBase for experience values: Init fixes the Exp sprite category with no
 * finish callback, and StartCountUp fixes 50 and 2 as the count-up arguments.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 経験値を増加させるスクリプト
/// </summary>
public class LiveResultYoukaiExpController : LiveResultScoreBase
{
    /// <summary>
    /// 経験値の数。
    /// </summary>
    [SerializeField]
    TextNumberObject NumberObject;

    readonly int CountMax = 50;

    readonly int AddNumberMin = 2;

    public void Init(LiveResultController controller , int nowExp, int oldExp, int nowExpMax)
    {
        Init(controller,SpriteTextCategory.Exp, nowExp, oldExp, nowExpMax, null);
    }

    public void StartCountUp(System.Action callback)
    {
        StartCountUp(CountMax, AddNumberMin, callback);
    }
}
