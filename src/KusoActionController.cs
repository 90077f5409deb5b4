/*
 * Drives a boss that attacks only through area attacks in three patterns, showing a sword prop on
 * its weapon bone while the alert lasts. DoInit marks the boss as an area attacker and hides the
 * sword at zero scale, and DoAlert and DoEndAlert show and hide it. CurrentAttackPatternValue
 * picks the wait trigger in DoAttack and the voice and attack trigger in DoSetTapScores, so it
 * must stay between 0 and 2.
 */
using UnityEngine;
using static MusicGameBase;

public sealed class KusoActionController : AudienceBossBase
{
    [SerializeField]
    private GameObject LegendSwordObj = null;

    private readonly string[] SeNames = new string[]
    {
        "x701000_kusoyumemigachino_01",
        "x701000_kusoyumemigachino_02"
    };

    /// <summary>
    /// Indexed by CurrentAttackPatternValue, in step with the two trigger tables below.
    /// </summary>
    private readonly string[] AttackSeNames = new string[]
    {
        "x701000_kusoyumemigachino_05",
        "x701000_kusoyumemigachino_03",
        "x701000_kusoyumemigachino_103"
    };

    private readonly string SeFileName = "external_InGame_Voice_MEM_x701000";

    private readonly float BossAttackPrecedenceTime = 1.0f;

    private readonly string LegendSwordParentObjName = "r_wpn1";

    private readonly string[] AreaAttackWaitTriggerNames = new string[]
    {
        "Sword_start",
        "Attack_start",
        ""
    };

    private readonly string[] AreaAttackTriggerNames = new string[]
    {
        "Sword",
        "Attack",
        "Dream"
    };

    protected override void DoInit()
    {
        DamageScoreAddPosY = 2.2f;
        DamageScoreAddPosZ = 3.5f;

        IsAreaAttack = true;

        // The sword is re-parented to the weapon bone and zeroed so it moves with the hand. Zero
        // scale keeps it invisible until DoAlert.
        LegendSwordObj.transform.SetParent(FindDeep(YoukaiObj, LegendSwordParentObjName, true).transform);
        LegendSwordObj.transform.localPosition = Vector3.zero;
        LegendSwordObj.transform.localEulerAngles = Vector3.zero;
        LegendSwordObj.transform.localScale = Vector3.zero;

        // On that device, the second area-attack animation object is lowered by 0.6 in local y.
        if (IsiPhoneX)
        {
            Vector3 pos = BossAreaAttackAnims[1].gameObject.transform.localPosition;
            pos.y += -0.6f;
            BossAreaAttackAnims[1].gameObject.transform.localPosition = pos;
        }
    }

    protected override void DoUpdate()
    {
    }

    protected override void DoAppear()
    { 
        // 出没アニメーション
        SetApperAnimation(SeNames[0], SeFileName);
    }

    protected override void DoAlert()
    {
        LegendSwordObj.transform.localScale = Vector3.one;
    }

    protected override void DoEndAlert()
    {
        LegendSwordObj.transform.localScale = Vector3.zero;
    }

    protected override void DoSetActionChangePanel()
    {
    }

    protected override void DoBossObjectCall()
    {
    }

    protected override void DoAttack(AttackModeController attackController)
    {
        // 攻撃エフェクト(規模小)
        SetWaitingAttackAnimation(AreaAttackWaitTriggerNames[CurrentAttackPatternValue]);
        // Marks the wait animation as playing, whatever the helper above set.
        IsPlayWaitingAttackAnimation = true;
    }

    protected override void DoDown()
    {
        SetDownAnimation(SeNames[1], SeFileName);
        // ヒットアニメーション時間連結
        DownTime = 8.0f;
        HitodamaStartTime = 6f;
    }

    /// <summary>
    /// Single-target taps do nothing for this boss; every hit goes through DoSetTapScores.
    /// </summary>
    protected override void DoSetTapScore(ScoreResult score, int charaNum, AttackModeController attackController, int alertAreaValue)
    {
    }

    protected override void DoSetTapScores(ScoreResult[] scores, int[] charaNums, int[] alertAreaValues)
    {
        // Example: pattern 1 plays the _03 voice and the 'Attack' trigger, after DoAttack has
        // played 'Attack_start'.
        CreateAreaAttackObj(scores, charaNums, AttackSeNames[CurrentAttackPatternValue], SeFileName, alertAreaValues, false);
        SetAttackAnimation(AreaAttackTriggerNames[CurrentAttackPatternValue]);
    }

    protected override string DoGetSeFileName()
    {
        return SeFileName;
    }

    protected override float DoGetAttackPrecedenceTime()
    {
        return BossAttackPrecedenceTime;
    }
}
