/*
 * Drives a boss whose attacks fly from a floating charge effect pinned above a bone of its model.
 * Calling the object plays 'Object_call', and one second later DoUpdate shows both charge effects.
 * Each tap then plays 'Attack', and a coroutine waits until DoUpdate has counted 0.7 s before it
 * spawns the shot at the effect's position. After each shot the effect is hidden, and DoUpdate
 * turns it back on 0.2 s later. The flags and timers are shared by DoUpdate, the tap handler and
 * the coroutine; the coroutine only reads the timer that DoUpdate advances.
 */
using UnityEngine;
using System.Collections;
using static MusicGameBase;

public sealed class GogogoActionController : AudienceBossBase
{
    [SerializeField]
    private GameObject AttackWaitEffect = null;

    [SerializeField]
    private GameObject AttackWaitObjStartEffect = null;

    /// <summary>
    /// Set once in Start. While it is non-null, DoUpdate moves AttackWaitEffect onto this bone
    /// every frame, AttackWaitEffectFixPosY above it.
    /// </summary>
    private Transform AttackWaitEffectChaseTrans = null;
    /// <summary>
    /// Each flag below is paired with a timer that DoUpdate advances by Time.deltaTime while the
    /// flag is set. The matching constant further down is the threshold in seconds.
    /// </summary>
    private float CurrentWaitCreateAttackObjTime = 0f;
    private bool IsWaitCreateAttackObj = false;
    private bool IsWaitActiveAttackWaitEffect = false;
    private float CurrentAttackWaitEffectActiveTime = 0f;
    private bool IsWaitEndCallObjectAnimation = false;
    private float CurrentWaitEndCallObjectAnimationTime = 0f;

    /// <summary>
    /// Index 0 plays on appearance, 1 on going down, and 2 with every single-target and area shot,
    /// all from SeFileName.
    /// </summary>
    private readonly string[] SeNames = new string[]
    {
        "x691000_gogogogodfather_01",
        "x691000_gogogogodfather_02",
        "x691000_gogogogodfather_03",
        "x691000_gogogogodfather_101",
        "x691000_gogogogodfather_102",
        "x691000_gogogogodfather_103",
        "x691000_gogogogodfather_104",
    };

    private readonly string SeFileName = "external_InGame_Voice_MEM_x691000";

    private readonly float BossAttackPrecedenceTime = 1.0f;
    
    private readonly float AttackWaitEffectFixPosY = 0.4f;
    /// <summary>
    /// Delay from the tap that starts 'Attack' until the shot spawns, compared with
    /// CurrentWaitCreateAttackObjTime in CoWaitCreateAttackObj.
    /// </summary>
    private readonly float WaitCreateAttackObjTime = 0.7f;
    private readonly float AttackWaitEffectActiveTime = 0.2f;
    private readonly float WaitEndCallObjectAnimationTime = 1.0f;

    private void Start()
    {
        // Runs once when the component starts. The found transform becomes the anchor the charge
        // effect follows in DoUpdate.
        AttackWaitEffectChaseTrans = FindDeep(YoukaiObj, "r_a4", false).transform;
    }

    protected override void DoInit()
    {
        DamageScoreAddPosY = 2.2f;
        DamageScoreAddPosZ = 3.5f;
    }

    protected override void DoUpdate()
    {
        // First stage of the call sequence started by DoBossObjectCall. After
        // WaitEndCallObjectAnimationTime (1 s), both effects appear and the 0.2 s reactivation
        // timer is armed.
        if (IsWaitEndCallObjectAnimation)
        {
            CurrentWaitEndCallObjectAnimationTime += Time.deltaTime;
            if (CurrentWaitEndCallObjectAnimationTime >= WaitEndCallObjectAnimationTime)
            {
                AttackWaitObjStartEffect.SetActive(true);
                AttackWaitEffect.SetActive(true);
                IsWaitActiveAttackWaitEffect = true;
                CurrentWaitEndCallObjectAnimationTime = 0.0f;
                IsWaitEndCallObjectAnimation = false;
                // Returning here skips the follow step for this one frame, so the effects show at
                // the position set on the previous frame.
                return;
            }
        }


        // 追従
        if (AttackWaitEffectChaseTrans != null)
        {
            // Only the wait effect follows the bone; 0.4 is added to the world y so it floats
            // above it.
            Vector3 pos = AttackWaitEffectChaseTrans.position;
            pos.y += AttackWaitEffectFixPosY;
            AttackWaitEffect.transform.position = pos;
        }

        if (AttackWaitObjStartEffect != null)
        {
            // The start effect copies the wait effect's position rather than the bone's, so the
            // two stay together.
            AttackWaitObjStartEffect.transform.position = AttackWaitEffect.transform.position;
        }

        // エフェクトを再びアクティブにする
        if (IsWaitActiveAttackWaitEffect)
        {
            // Re-shows the wait effect AttackWaitEffectActiveTime (0.2 s) after it was armed by
            // the call sequence, by DoAttack or by a finished shot. DoEndAlert cancels it.
            CurrentAttackWaitEffectActiveTime += Time.deltaTime;
            if (CurrentAttackWaitEffectActiveTime >= AttackWaitEffectActiveTime)
            {
                AttackWaitEffect.SetActive(true);
                IsWaitActiveAttackWaitEffect = false;
                CurrentAttackWaitEffectActiveTime = 0f;
            }
        }

        // 遅延時間後の攻撃オブジェクト生成
        if (IsWaitCreateAttackObj)
        {
            // The timer is only counted here. CoWaitCreateAttackObj polls it and resets it to zero
            // after spawning.
            CurrentWaitCreateAttackObjTime += Time.deltaTime;
        }
    }

    protected override void DoAppear()
    {
        // 出没アニメーション
        SetApperAnimation(SeNames[0], SeFileName);
    }

    protected override void DoAlert()
    { }

    protected override void DoEndAlert()
    {
        // Hides both effects and cancels any pending reactivation, so DoUpdate cannot turn
        // AttackWaitEffect back on after the alert.
        IsWaitActiveAttackWaitEffect = false;
        AttackWaitEffect.SetActive(false);
        CurrentAttackWaitEffectActiveTime = 0.0f;
        AttackWaitObjStartEffect.SetActive(false);
    }

    protected override void DoSetActionChangePanel()
    { }

    protected override void DoBossObjectCall()
    {
        // オブジェクト出現アニメーション再生
        if (!IsPlayObjectCall)
        {
            // IsPlayObjectCall keeps the trigger from firing again; this method sets it but never
            // clears it.
            SetTriggerAnim("Object_call");
            IsPlayObjectCall = true;

            // 攻撃エフェクト関連の初期化
            IsWaitCreateAttackObj = false;
            // Clearing IsWaitCreateAttackObj also ends the wait loop of any coroutine still
            // pending, which then fires at once.
            CurrentWaitCreateAttackObjTime = 0.0f;
            AttackWaitEffect.SetActive(false);
            AttackWaitObjStartEffect.SetActive(false);
            AttackWaitEffect.SetActive(false);

            // DoUpdate picks this up and shows the effects once the call animation has had
            // WaitEndCallObjectAnimationTime to play.
            IsWaitEndCallObjectAnimation = true;
        }
    }

    protected override void DoAttack(AttackModeController attackController)
    {
        // 攻撃エフェクト(規模小)
        if (!IsPlayWaitingAttackAnimation)
        {
            // Only the start effect is shown now; the wait effect comes back through the 0.2 s
            // timer in DoUpdate.
            SetWaitingAttackAnimation("Attack_start");
            AttackWaitObjStartEffect.SetActive(true);
            IsWaitActiveAttackWaitEffect = true;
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
        // Only a tap arriving while no shot is pending starts the 'Attack' animation and the
        // delay. Taps during the delay just add coroutines that share it.
        if (CurrentWaitCreateAttackObjTime <= 0.0f && !IsWaitCreateAttackObj)
        {
            SetAttackAnimation("Attack");
            IsWaitCreateAttackObj = true;
        }

        StartCoroutine(CoWaitCreateAttackObj(score, charaNum, attackController, alertAreaValue));
    }

    /// <summary>
    /// Yields a frame at a time until DoUpdate's timer reaches WaitCreateAttackObjTime or
    /// IsWaitCreateAttackObj is cleared. The first coroutine to finish clears the flag, so others
    /// queued during the same delay leave their loop on their next step and fire without a further
    /// wait.
    /// </summary>
    private IEnumerator CoWaitCreateAttackObj(ScoreResult score, int charaNum, AttackModeController attackController, int alertAreaValue)
    {
        // 待機
        while (CurrentWaitCreateAttackObjTime < WaitCreateAttackObjTime && IsWaitCreateAttackObj) yield return null;

        // 攻撃オブジェクトを生成
        Vector3 startPos = AttackWaitEffect.transform.position;
        // The shot starts from wherever the follow step last placed AttackWaitEffect, with a zero
        // second vector.
        CreateAttackObj(score, attackController, charaNum, startPos, Vector3.zero, SeNames[2], SeFileName, alertAreaValue);
        CreateAttackMazle(startPos);
        IsWaitCreateAttackObj = false;
        CurrentWaitCreateAttackObjTime = 0.0f;
        // Hides the effect and arms the reactivation timer, so it reappears 0.2 s after the shot.
        AttackWaitEffect.SetActive(false);
        IsWaitActiveAttackWaitEffect = true;
    }

    protected override void DoSetTapScores(ScoreResult[] scores, int[] charaNums, int[] alertAreaValues)
    {
        // Area attacks skip the delay and spawn at once through the base helper, with the same
        // voice as single shots.
        CreateAreaAttackObj(scores, charaNums, SeNames[2], SeFileName, alertAreaValues);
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
