/*
 * Specializes LiveResultScoreBase for a youkai level: Init fixes the Page category and registers
 * SetMaxLevelColor as the callback, StartCountUp passes 1 and 1, and SetMaxLevelColor turns every
 * digit red once the current number reaches the maximum.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
///  妖怪のレベルを管理するコントローラー
/// </summary>
public class LiveResultYoukaiLvController : LiveResultScoreBase
{
    /// <summary>
    /// 妖怪の最大レベル
    /// レベルのインクリメント時に最大レベルならレベルを赤にする
    /// </summary>
    public int YoukaiMaxLevel;

    readonly int CountMax = 1;

    readonly int AddNumberMin = 1;

    /// <summary>
    /// 妖怪のレベルを初期化する。
    /// </summary>
    /// <param name="nowLv">現在の妖怪のレベル</param>
    /// <param name="oldLv">妖怪の元々のレベル</param>
    /// <param name="youkaiMaxLevel">妖怪の最大レベル</param>
    public void Init(LiveResultController controller ,int nowLv, int oldLv, int youkaiMaxLevel)
    {
        Init(controller,SpriteTextCategory.Page, nowLv, oldLv, -1, SetMaxLevelColor);
        YoukaiMaxLevel = youkaiMaxLevel;
        // The base Init runs before YoukaiMaxLevel is assigned, so the colour is checked again
        // here against the real maximum.
        SetMaxLevelColor();
    }

    /// <summary>
    /// レベルのカウントUPを開始する
    /// </summary>
    public void StartCountUp()
    {
        StartCountUp(CountMax, AddNumberMin, null);
    }

    /// <summary>
    /// もし今のレベルが妖怪の最大レベルなら
    /// 数字の色を赤にします
    /// </summary>
    void SetMaxLevelColor()
    {
        // The comparison is >=, so a level above the maximum also turns red; nothing here turns
        // the digits back from red.
        if (CurrentNumber >= YoukaiMaxLevel)
        {
            for (int i= 0; i < Numbers.Count; i++)
            {
                Numbers[i].color = Color.red;
            }
            
        }
    }
}
