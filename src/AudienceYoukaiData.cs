/*
 * Holds one audience character's movement priority, HP thresholds and movement area, all set by
 * the constructor. MaxHp and CurrentArea stay writable; CurrentArea is not set here, so it starts
 * at the enum's zero value.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 観客妖怪用の妖怪データクラス
/// </summary>
public class AudienceYoukaiData
{
    /// <summary>妖怪順番(「誰の妖怪であるか」は見ていない)</summary>
    internal readonly int Index;

    /// <summary>移動優先度</summary>
    internal readonly int MovePriority;
    /// <summary>最大HP</summary>
    internal float MaxHp;
    /// <summary>HP割合がこの値以下の時に被ダメージで移動</summary>
    internal readonly float DamageMoveHpThreshold;
    /// <summary>HP割合がこの値以下の時に被ダメージ&リアクションで逃げる</summary>
    internal readonly float EscapeHpThreshold;

    /// <summary>移動マスのエリア(エリア1～4)</summary>
    internal readonly AttackModeDefine.AudienceArea Area;

    /// <summary>妖怪が今いるエリア(エリア0～3)</summary>
    internal AttackModeDefine.AudienceArea CurrentArea;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="index">妖怪順番(「誰の妖怪であるか」は見ていない)</param>
    /// <param name="movePriority">移動優先度</param>
    /// <param name="maxHp">最大HP</param>
    /// <param name="damageMoveHpThreshold">HP割合がこの値以下の時に被ダメージで移動</param>
    /// <param name="escapeHpThreshold">HP割合がこの値以下の時に被ダメージ&リアクションで逃げる</param>
    /// <param name="startArea">移動マスのエリア(エリア1～4)</param>
    internal AudienceYoukaiData(int index, int movePriority, float maxHp, float damageMoveHpThreshold, float escapeHpThreshold, int startArea)
    {
        Index = index;
        MovePriority = movePriority;
        MaxHp = maxHp;
        DamageMoveHpThreshold = damageMoveHpThreshold;
        EscapeHpThreshold = escapeHpThreshold;
        // The caller's 1-based area number is shifted to the 0-based enum: startArea 1 maps to
        // value 0 and 4 to value 3.
        Area = (AttackModeDefine.AudienceArea)(startArea - 1);
    }
}
