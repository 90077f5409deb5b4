/*
 * Drives a three-headed boss whose heads attack independently. Each attacker lane is mapped to one
 * head, and that head plays its own attack animation and fires from its own effect point. DoInit
 * fills the base class's per-part lists and AttackEffectStartObjects in BodyParts order, so
 * BodyParts values double as list indexes. DoAttack counts a pending attack for the head and
 * starts its animation once; DoSetTapScore fires the shot from that head and lowers the count
 * again.
 */
using UnityEngine;
using static MusicGameBase;

public sealed class MitsumataActionController : AudienceBossBase
{
    enum BodyParts
    {
        LowerBody,  //根っこ
        RightHead,  //向かって左の頭(画面右)
        CenterHead,
        LeftHead,
        Max
    };

    /// <summary>
    /// Looked up only among the direct children of this object. If it is missing, DoInit adds
    /// nothing to the lists and DoAttack does nothing.
    /// </summary>
    private readonly string RootObjName = "x100000_Boss(Clone)";

    /// <summary>
    /// Child names under the root, in BodyParts order.
    /// </summary>
    private readonly string[] PartsNameStrs = new string[]
    {
        "x101000_Boss",     //根っこ
        "x102000_Boss_R",   //向かって左の頭(画面右)
        "x103000_Boss_C",
        "x104000_Boss_L"
    };

    /// <summary>
    /// One effect start point per part, filled in DoInit at the BodyParts index.
    /// </summary>
    private GameObject[] AttackEffectStartObjects = new GameObject[4];

    private readonly string[] SeNames = new string[]
    {
        "x100000_mitsumatanozuchi_01",
        "x100000_mitsumatanozuchi_02",
        "x100000_mitsumatanozuchi_03",
        "x100000_mitsumatanozuchi_101",
    };

    private readonly string SeFileName = "external_InGame_Voice_MEM_x101000";

    /// <summary>
    /// Returned by DoGetAttackPrecedenceTime; 0.8 s here.
    /// </summary>
    private readonly float BossAttackPrecedenceTime = 0.8f;

    protected override void DoInit()
    {
        Transform rootTrans = transform.Find(RootObjName);
        GameObject root = rootTrans != null ? rootTrans.gameObject : null;
        if (root != null)
        {
            // Each pass adds one entry to every per-part list, so all lists end up with four
            // entries indexed by BodyParts.
            for (int i = 0; i < (int)BodyParts.Max; i++)
            {
                BossAnimatorList.Add(root.transform.Find(PartsNameStrs[i]).GetComponent<Animator>());
                IsPlayingAttackAnimationList.Add(false);
                WaitingAttackCountList.Add(0);
                AttackEffectStartObjects[i] = FindDeep(BossAnimatorList[i].gameObject, AttackEffectStartPosObjName);
                CurrentBossStatusList.Add(BossStatus.None);
            }
        }

        DamageScoreAddPosY = 2.5f;
        DamageScoreAddPosZ = 3.5f;
    }

    protected override void DoUpdate()
    { }

    protected override void DoAppear()
    {
        // 出没アニメーション
        SetApperAnimation(SeNames[0], SeFileName);
    }

    protected override void DoAlert()
    { }

    protected override void DoEndAlert()
    { }

    protected override void DoSetActionChangePanel()
    { }

    protected override void DoBossObjectCall()
    { }

    protected override void DoAttack(AttackModeController attackController)
    {
        // ダウンしていなければ
        if (!IsDown && BossAnimatorList.Count > 0)
        {
            BodyParts headParts = GetHeadPartsFormAttackController(attackController);
            // Counted before the check, so attacks that arrive while the head is already animating
            // are still recorded. DoSetTapScore takes one off per shot.
            ++WaitingAttackCountList[(int)headParts];

            // 割り当てたリストの番号の攻撃アニメーション
            if (!IsPlayingAttackAnimationList[(int)headParts] && BossAnimatorList[(int)headParts] != null)
            {
                SetTriggerAnim("Attack", BossAnimatorList[(int)headParts]);
                IsPlayingAttackAnimationList[(int)headParts] = true;

                // Started once per head animation, with that head's list index.
                StartCoroutine(CoUpdateAttackAnimationFromParts((int)headParts));
            }
        }
    }

    protected override void DoDown()
    {
        SetDownAnimation(SeNames[1], SeFileName);

        // ヒットアニメーション時間連結
        DownTime = 8.0f;
        HitodamaStartTime = 6f;
    }

    protected override void DoSetTapScore(ScoreResult score, int charaNum, AttackModeController attackController, int alertAreaValue)
    {
        // The shot spawns at the head's effect point in world space. The muzzle helper gets that
        // point's transform and a small forward vector.
        var pos = AttackEffectStartObjects[(int)GetHeadPartsFormAttackController(attackController)].transform.position;
        CreateAttackObj(score, attackController, charaNum, pos, Vector3.zero, SeNames[2], SeFileName, alertAreaValue);
        CreateAttackMazle(Vector3.forward * 0.02f, AttackEffectStartObjects[(int)GetHeadPartsFormAttackController(attackController)].transform);

        // 待ちアニメーション数減らす
            --WaitingAttackCountList[(int)GetHeadPartsFormAttackController(attackController)];
    }

    protected override void DoSetTapScores(ScoreResult[] scores, int[] charaNums, int[] alertAreaValues)
    {
        CreateAreaAttackObj(scores, charaNums, SeNames[2], SeFileName, alertAreaValues, false);
    }

    protected override string DoGetSeFileName()
    {
        return SeFileName;
    }

    protected override float DoGetAttackPrecedenceTime()
    {
        return BossAttackPrecedenceTime;
    }

    /// <summary>
    /// Maps the attacker's lane to a head: Right and RightCenter go to LeftHead, Center to
    /// CenterHead, and LeftCenter and Left to RightHead. Any other index falls back to LowerBody.
    /// Example: two attackers at Right raise LeftHead's pending count to 2 but trigger its
    /// animation once.
    /// </summary>
    BodyParts GetHeadPartsFormAttackController(AttackModeController attackController)
    {
        switch ((MusicGameDefine.AttackYoukaiPositionIndex)attackController.GetPositionIndex())
        {
            case MusicGameDefine.AttackYoukaiPositionIndex.Right:
            case MusicGameDefine.AttackYoukaiPositionIndex.RightCenter:
                return BodyParts.LeftHead;

            case MusicGameDefine.AttackYoukaiPositionIndex.Center:
                return BodyParts.CenterHead;

            case MusicGameDefine.AttackYoukaiPositionIndex.LeftCenter:
            case MusicGameDefine.AttackYoukaiPositionIndex.Left:
                return BodyParts.RightHead;

            default:
                return BodyParts.LowerBody;
        }
    }
}
