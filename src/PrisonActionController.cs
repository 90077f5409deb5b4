/*
 * Drives an audience boss that throws knives. A tap score starts the attack animation once, then a
 * coroutine waits until DoUpdate has accumulated WaitCreateAttackObjTime seconds before spawning
 * the attack object and muzzle. DoSetTapScore, DoUpdate and every pending coroutine share
 * IsWaitCreateAttackObj and the wait timer, and the first coroutine to finish clears both. The
 * knife angle comes from the attack controller's position index, and area attacks go straight to
 * the base helper.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public sealed class PrisonActionController : AudienceBossBase
{
    private readonly string[] SeNames = new string[] { "x471000_prisonbreaker_01", "x471000_prisonbreaker_02", "x471000_prisonbreaker_03", "x471000_prisonbreaker_101", "x471000_prisonbreaker_102", "x471000_prisonbreaker_103" };
    private readonly string SeFileName = "external_InGame_Voice_MEM_x471000";
    //攻撃来る先行時間
    private readonly float BossAttackPrecedenceTime = 1f;
    //攻撃生成までの時間
    private readonly float WaitCreateAttackObjTime = 0.5f;
    //攻撃モーション中フラグ、攻撃生成モーション中の生成チェック
    private bool IsWaitCreateAttackObj = false;
    //攻撃生成までの時間計測用
    private float CurrentWaitCreateAttackObjTime = 0f;
    //攻撃モーションに連動して撃ち出しナイフが曲がる方向設定
    private readonly Vector3[] KnifeTargetAngles = new Vector3[]
    {
        new Vector3(0,-20f,0),
        new Vector3(0,-10f,0),
        new Vector3(0,-5f,0),
        new Vector3(0,10f,0),
        new Vector3(0,20f,0),
    };

    //初期化
    protected override void DoInit()
    {
        DamageScoreAddPosY = 2.2f;
        DamageScoreAddPosZ = 3.5f;
    }

    protected override void DoUpdate()
    {
        //攻撃した時のモーションを行ってから
        //敵の攻撃オブジェクトを生成するまでの時間計測用
        if (IsWaitCreateAttackObj)
        {
            // The timer only advances while a wait is pending; the coroutine resets it to zero
            // after spawning.
            CurrentWaitCreateAttackObjTime += Time.deltaTime;
        }
    }

    //出現アニメーション
    protected override void DoAppear()
    {
        SetApperAnimation(SeNames[(int)SeType.Appear], SeFileName);
    }

    //アラート開始
    protected override void DoAlert()
    {
    }

    //アラート終了
    protected override void DoEndAlert()
    {
    }

    //出現後行動チェンジ時
    protected override void DoSetActionChangePanel()
    {
    }

    //ボスオブジェクト出現
    protected override void DoBossObjectCall()
    {
        // The base flag lets the object call trigger fire only while it is false.
        if (!IsPlayObjectCall)
        {
            SetTriggerAnim("Object_call", null);
            IsPlayObjectCall = true;
        }
    }

    //待機攻撃モーションの始まり
    protected override void DoAttack(AttackModeController attackController)
    {
        // Starts the waiting motion only when the base flag shows it is not already playing.
        if (!IsPlayWaitingAttackAnimation)
        {
            SetWaitingAttackAnimation("Attack_start");
        }
    }

    //撤退時
    protected override void DoDown()
    {
        SetDownAnimation(SeNames[(int)SeType.Down], SeFileName);
        DownTime = 8f;
        HitodamaStartTime = 6f;
    }

    protected override void DoSetTapScore(MusicGameBase.ScoreResult score, int charaNum, AttackModeController attackController, int alertAreaValue)
    {
        // Only the first tap of a burst starts the animation, but each tap still starts its own
        // coroutine.
        if (CurrentWaitCreateAttackObjTime <= 0f && !IsWaitCreateAttackObj)
        {
            //アニメーション再生
            SetAttackAnimation("Attack");
            IsWaitCreateAttackObj = true;
        }
        StartCoroutine(CoWaitCreateAttackObj(score, charaNum, attackController, alertAreaValue));
    }

    private IEnumerator CoWaitCreateAttackObj(MusicGameBase.ScoreResult score, int charaNum, AttackModeController attackController, int alertAreaValue)
    {
        // Every pending coroutine waits on the same timer. Once it passes 0.5 s, the first one to
        // resume spawns and clears the flag, so the others leave the loop on their next check and
        // also spawn.
        while (CurrentWaitCreateAttackObjTime<this.WaitCreateAttackObjTime&&IsWaitCreateAttackObj)
        {
            yield return null;
        }
        // The start point is this boss's position plus the per-character offset for charaNum.
        var startPos = this.transform.localPosition + AttackEffectFixPostions[charaNum];
        CreateAttackObj(score, attackController, charaNum, startPos, KnifeTargetAngles[attackController.GetPositionIndex()], SeNames[(int)SeType.AttackEvent01], SeFileName, alertAreaValue);
        CreateAttackMazle(startPos, null);
        IsWaitCreateAttackObj = false;
        CurrentWaitCreateAttackObjTime = 0f;
        yield break;
    }

    protected override void DoSetTapScores(MusicGameBase.ScoreResult[] scores, int[] charaNums, int[] alertAreaValues)
    {
        CreateAreaAttackObj(scores, charaNums, SeNames[(int)SeType.AttackEvent01], SeFileName, alertAreaValues, false);
    }

    //ボイスファイル名
    protected override string DoGetSeFileName()
    {
        return SeFileName;
    }

    protected override float DoGetAttackPrecedenceTime()
    {
        return BossAttackPrecedenceTime;
    }
}
