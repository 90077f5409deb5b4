/*
 * Drives a boss audience youkai through appearing, alerting, attacking and going down. Init stores
 * the callbacks, attack controllers and alert area, then calls the subclass hook DoInit, so Init
 * must run before any other entry point. Each frame, Update uses CurrentBossStatus to run the
 * attack-end timer (Attack) or the down timer (Down), then calls DoUpdate. The internal entry
 * points (Appear, StartAlert, Attack, Down, SetTapScore and so on) forward to abstract Do* hooks,
 * and subclasses call the protected helpers to fire animator triggers, spawn attack objects and
 * look up alert panels. The single-animator status path runs Appear, AttackWait, Attack, back to
 * AttackWait, and ends with Down then End.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class AudienceBossBase : AudienceYoukaiBase
{
    /// <summary>
    /// Invoked by SetObjInfoToAlertPanel with the row and column of the panel an object was just
    /// deployed on.
    /// </summary>
    public delegate void SetAttackObjPosInfoEvent(int row, int column);

    /// <summary>
    /// Update acts only on Attack and Down; AttackWait is a gate that SetAttackAnimation must see
    /// before it moves the boss to Attack.
    /// </summary>
    protected enum BossStatus
    {
        None,
        Appear,
        AttackWait,
        Attack,
        Down,
        End,
    }

    protected enum SeActionCommon
    {
        Appear,
        Death,
        AttackAlert,
    };

    /// <summary>
    /// Set in Init and indexed by charaNum in Attack and SetTapScore, so charaNum must be within
    /// its length or the lookup throws.
    /// </summary>
    private AttackModeController[] AttackModeControllers;
    [SerializeField]
    private GameObject BossAttackHitObj = null;
    [SerializeField]
    private bool IsParentAttackHitObj = true;
    [SerializeField]
    private Vector3 BossAttackHitObjPos = Vector3.zero;
    [SerializeField]
    private Vector3 BossAttackHitObjAngle = Vector3.zero;
    [SerializeField]
    private Vector3 BossAttackHitObjScale = Vector3.one;
    [SerializeField]
    private GameObject BossDownCollision = null;
    [SerializeField]
    protected Animator[] BossAreaAttackAnims = null;
    [SerializeField]
    private StageCollisionAttackInfo[] BossAreaAttackCollsionInfos = null;
    [SerializeField]
    protected Vector3[] AttackEffectFixPostions = null;

    /// <summary>
    /// Written by index in SetApperAnimation, so it must hold at least as many entries as
    /// BossAnimatorList before that runs, or the write throws.
    /// </summary>
    protected List<BossStatus> CurrentBossStatusList = new List<BossStatus>();
    /// <summary>
    /// Set by SetWaitingAttackAnimation and cleared by EndAlertPlay or by an area attack; it
    /// switches SetAttackAnimation and EndAlertPlay between their two paths.
    /// </summary>
    protected bool IsPlayWaitingAttackAnimation = false;
    /// <summary>
    /// Both values are in seconds, measured by DownUpdate from the moment of Down; with 3.6 below
    /// 5.5, the boss reaches End before the clamp at DownTime matters.
    /// </summary>
    protected float DownTime = 5.5f;
    protected float HitodamaStartTime = 3.6f;

    protected BossStatus CurrentBossStatus = BossStatus.None;

    protected readonly string AttackEffectStartPosObjName = "effatc01";
    /// <summary>
    /// Counts seconds with no attacks pending while in Attack; any frame with attacks pending
    /// resets it to 0.
    /// </summary>
    float AttackEndWaitTime = 0;

    protected AlertAreaManager AlertArea;
    protected int CurrentAttackPatternValue;
    protected bool IsAreaAttack;
    protected bool IsPlayObjectCall;
    private SetAttackObjPosInfoEvent SetAttackObjPosInfoCallBack;
    protected bool IsiPhoneX;

    protected abstract void DoInit();
    protected abstract void DoUpdate();
    protected abstract void DoAppear();
    protected abstract void DoAlert();
    protected abstract void DoEndAlert();
    protected abstract void DoSetActionChangePanel();
    protected abstract void DoBossObjectCall();
    protected abstract void DoAttack(AttackModeController attackController);
    protected abstract void DoDown();
    protected abstract void DoSetTapScore(MusicGameBase.ScoreResult score, int charaNum, AttackModeController attackController, int alertAreaValue);
    protected abstract void DoSetTapScores(MusicGameBase.ScoreResult[] scores, int[] charaNums, int[] alertAreaValues);
    protected abstract string DoGetSeFileName();
    protected abstract float DoGetAttackPrecedenceTime();

    internal void Init(GameObject youkaiObj, CreateScoreOnceEvent scoreCallback, GetHpDamageEvent hpCallback, GetHpDamagePercentEvent hpDamagePercentCallback, AttackModeController[] attackControllers, AlertAreaManager alertArea, SetAttackObjPosInfoEvent setObjPosInfoCallback, bool isiPhoneX)
    {
        CreateScoreOnceCallback = scoreCallback;
        GetHpDamageCallback = hpCallback;
        GetHpDamagePercentCallback = hpDamagePercentCallback;
        AttackModeControllers = attackControllers;
        SetAttackObjPosInfoCallBack = setObjPosInfoCallback;
        YoukaiObj = youkaiObj;
        StartYoukaiScale = youkaiObj.transform.localScale;
        AudienceYoukaiAnimator = YoukaiObj.GetComponent<Animator>();
        AlertArea = alertArea;
        IsiPhoneX = isiPhoneX;
        // Called after every field is assigned so the subclass setup can use the controllers, the
        // alert area and the animator.
        DoInit();
        if (BossAttackHitObj != null)
        {
            for (int count = 0; count < AttackModeControllers.Length; count++)
            {
                AttackModeControllers[count].ActionController.SetArtistHitEffect(BossAttackHitObj, BossAttackHitObjPos, BossAttackHitObjAngle, BossAttackHitObjScale, IsParentAttackHitObj);
            }
        }
    }

    private void Update()
    {
        switch (CurrentBossStatus)
        {
            case BossStatus.Attack:
                UpdateAttackAnimation();
                break;
            case BossStatus.Down:
                DownUpdate();
                break;
        }
        DoUpdate();
    }

    internal void Appear()
    {
        DoAppear();
    }

    /// <summary>
    /// Fires Appear on each non-null part animator and marks that part Appear, or fires it on the
    /// single animator when there is no part list, then plays the voice.
    /// </summary>
    protected void SetApperAnimation(string seName, string seFile)
    {
        if (BossAnimatorList.Count > 0)
        {
            for (int i = 0; i < BossAnimatorList.Count; i++)
            {
                if (BossAnimatorList[i] != null)
                {
                    SetTriggerAnim("Appear", BossAnimatorList[i]);
                    CurrentBossStatusList[i] = BossStatus.Appear;
                }
            }
        }
        else
        {
            SetTriggerAnim("Appear");
        }
        Singleton<SoundManager>.Instance.PlayVoiceFromSeName(seName, seFile);
    }

    /// <summary>
    /// Only the single-animator path moves CurrentBossStatus to AttackWait; with parts the status
    /// stays as it was, and the per-part flow is left to the subclass.
    /// </summary>
    internal void StartAlert()
    {
        if (BossAnimatorList.Count > 0)
        {
            for (int i = 0; i < BossAnimatorList.Count; i++)
            {
                if (BossAnimatorList[i] != null)
                {
                    SetTriggerAnim("Warning", BossAnimatorList[i]);
                }
            }
        }
        else
        {
            SetTriggerAnim("Warning");
            CurrentBossStatus = BossStatus.AttackWait;
        }
        DoAlert();
    }

    internal void SetActionChangePanel()
    {
        DoSetActionChangePanel();
        // Cleared after the hook runs, so the hook still sees the value from before this call.
        IsPlayObjectCall = false;
    }

    internal void BossObjectCall()
    {
        DoBossObjectCall();
    }

    internal void Attack(int charaNum = 0)
    {
        DoAttack(AttackModeControllers[charaNum]);
    }

    /// <summary>
    /// Increments the shared AttackNumber before spawning, so each projectile is fired with a new
    /// number along with its score, panel target, character index and alert value.
    /// </summary>
    protected void CreateAttackObj(MusicGameBase.ScoreResult score, AttackModeController attackController, int charaNum, Vector3 startPos,
        Vector3 startAngle, string seName, string seFile, int alertAreaValue)
    {
        var panel = attackController.GetMoveTargetPos();
        AudienceYoukaiManager.AttackNumber++;
        var attackObj = (GameObject)GameObject.Instantiate(StageAudienceAttack.gameObject);
        StageAudienceYoukaiAttack attack = attackObj.GetComponent<StageAudienceYoukaiAttack>();
        attack.BossFiring(startPos, AttackModeDefine.MusicInpactPower.Low, AudienceYoukaiManager.AttackNumber, score, ArrayIndex, panel, charaNum, alertAreaValue);
        attackObj.transform.localEulerAngles = startAngle;
        attackObj.SetActive(true);
        Singleton<SoundManager>.Instance.PlayVoiceFromSeName(seName, seFile);
    }

    /// <summary>
    /// Plays a pre-placed area attack for the current pattern instead of spawning a projectile; the
    /// collision info receives the new attack number together with all scores, characters and alert
    /// values.
    /// </summary>
    protected void CreateAreaAttackObj(MusicGameBase.ScoreResult[] scores, int[] charaNums, string seName, string seFile, int[] alertAreaValues, bool isEnableHitObj = false)
    {
        AudienceYoukaiManager.AttackNumber++;
        if (BossAreaAttackCollsionInfos[CurrentAttackPatternValue] != null)
        {
            BossAreaAttackCollsionInfos[CurrentAttackPatternValue].SetAreaAttackInfo(AudienceYoukaiManager.AttackNumber, scores, charaNums, alertAreaValues, isEnableHitObj);
        }
        else
        {
            Debug.LogWarning("StageCollisionAttackInfo is Null!!!");
        }
        // The trigger fires even when the collision info is missing, so the animator entry for the
        // pattern must not be null.
        BossAreaAttackAnims[CurrentAttackPatternValue].SetTrigger("Start");
        // The voice plays only when both the name and the file are non-empty, so passing an empty
        // name gives a silent area attack.
        if (string.IsNullOrEmpty(seName) == false && string.IsNullOrEmpty(seFile) == false)
        {
            Singleton<SoundManager>.Instance.PlayVoiceFromSeName(seName, seFile);
        }
    }

    /// <summary>
    /// Spawns the muzzle effect only when a prefab exists; startPos is applied as a local position,
    /// so it is relative to parentTrans when one is given.
    /// </summary>
    protected void CreateAttackMazle(Vector3 startPos, Transform parentTrans = null)
    {
        if (StageAudienceAttackMazle != null)
        {
            GameObject attackObj = null;
            if (parentTrans != null)
            {
                attackObj = (GameObject)GameObject.Instantiate(StageAudienceAttackMazle, parentTrans);
            }
            else
            {
                attackObj = (GameObject)GameObject.Instantiate(StageAudienceAttackMazle);
            }
            attackObj.transform.localPosition = startPos;
            attackObj.transform.localEulerAngles = Vector3.zero;
            attackObj.SetActive(true);
        }
    }

    /// <summary>
    /// On the normal path, each call adds a pending attack, even while down; the trigger fires only
    /// on the first call from AttackWait, which moves the boss to Attack. Once a waiting animation
    /// is playing, every call fires the trigger, and an area attack also clears the waiting flag.
    /// </summary>
    protected void SetAttackAnimation(string triggerName = "Attack")
    {
        if (IsPlayWaitingAttackAnimation == false)
        {
            WaitingAttackCount++;
            if (IsDown == false)
            {
                if (CurrentBossStatus == BossStatus.AttackWait)
                {
                    SetTriggerAnim(triggerName);
                    CurrentBossStatus = BossStatus.Attack;
                }
            }
        }
        else
        {
            if (IsDown == false)
            {
                SetTriggerAnim(triggerName);
                if (IsAreaAttack == true)
                {
                    IsPlayWaitingAttackAnimation = false;
                }
            }
        }
    }

    /// <summary>
    /// Fires the windup trigger once per waiting phase; the flag blocks repeats until EndAlertPlay
    /// or an area attack clears it, and a null or empty trigger name does nothing.
    /// </summary>
    protected void SetWaitingAttackAnimation(string triggerName = "Attack_start")
    {
        if (IsDown == false)
        {
            if (IsPlayWaitingAttackAnimation == false)
            {
                if (string.IsNullOrEmpty(triggerName) == false)
                {
                    SetTriggerAnim(triggerName);
                    IsPlayWaitingAttackAnimation = true;
                }
            }
        }
    }

    /// <summary>
    /// When no attacks are pending, this waits about one second before returning to AttackWait and
    /// firing Attack_end. For example, at 60 fps that takes 60 frames, and a new pending attack at
    /// frame 30 resets the wait to 0.
    /// </summary>
    void UpdateAttackAnimation()
    {
        if (WaitingAttackCount <= 0 && CurrentBossStatus == BossStatus.Attack)
        {
            if (AttackEndWaitTime >= 1f)
            {
                CurrentBossStatus = BossStatus.AttackWait;
                SetTriggerAnim("Attack_end");
            }
            else
            {
                AttackEndWaitTime += Time.deltaTime;
            }
        }
        else
        {
            AttackEndWaitTime = 0;
        }
    }

    /// <summary>
    /// Per-part version of the attack-end wait: polls each frame until that part's pending count
    /// reaches 0, then clears its playing flag and fires Attack_end on that part's animator only.
    /// </summary>
    protected IEnumerator CoUpdateAttackAnimationFromParts(int partsIndex)
    {
        while (WaitingAttackCountList[partsIndex] > 0)
        {
            yield return null;
        }
        IsPlayingAttackAnimationList[partsIndex] = false;
        BossAnimatorList[partsIndex].SetTrigger("Attack_end");
        yield break;
    }

    /// <summary>
    /// Guarded by IsDown, so repeated calls do nothing; setting the status to Down makes Update
    /// start DownUpdate on the next frame.
    /// </summary>
    internal void Down()
    {
        if (IsDown == false)
        {
            IsDown = true;
            CurrentBossStatus = BossStatus.Down;
            if (BossDownCollision != null)
            {
                BossDownCollision.SetActive(true);
            }
            DoDown();
        }
    }

    /// <summary>
    /// Fires Death on each non-null part animator, or on the single animator when there is no part
    /// list, then plays the voice.
    /// </summary>
    protected void SetDownAnimation(string seName, string seFile)
    {
        if (BossAnimatorList.Count > 0)
        {
            for (int i = 0; i < BossAnimatorList.Count; i++)
            {
                if (BossAnimatorList[i] != null)
                {
                    SetTriggerAnim("Death", BossAnimatorList[i]);
                }
            }
        }
        else
        {
            SetTriggerAnim("Death");
        }
        Singleton<SoundManager>.Instance.PlayVoiceFromSeName(seName, seFile);
    }

    /// <summary>
    /// At 60 fps the timer passes 3.6 s after about 216 frames; the effects then appear, the youkai
    /// hides and the status becomes End.
    /// </summary>
    void DownUpdate()
    {
        CurrentDownTIme += Time.deltaTime;
        if (CurrentDownTIme >= DownTime)
        {
            CurrentDownTIme = DownTime;
        }
        if (CurrentDownTIme >= HitodamaStartTime)
        {
            DownSmoke.SetActive(true);
            DownEffect.SetActive(true);
            YoukaiObj.SetActive(false);
            if (BossDownCollision != null)
            {
                BossDownCollision.gameObject.SetActive(false);
            }
            Singleton<SoundManager>.Instance.PlaySe(SoundDefine.SeNameBossDownSmoke);
            // Moving to End stops Update from calling DownUpdate, so the smoke sound and the
            // activations happen only once.
            CurrentBossStatus = BossStatus.End;
        }
    }

    /// <summary>
    /// Without a waiting animation, this zeroes the pending counts, either per part or the single
    /// counter, so UpdateAttackAnimation or the part coroutines can finish. With a waiting
    /// animation, it clears the flag and fires Attack_end directly.
    /// </summary>
    internal void EndAlertPlay()
    {
        if (IsPlayWaitingAttackAnimation == false)
        {
            if (WaitingAttackCountList.Count > 0)
            {
                for (int i = 0; i < WaitingAttackCountList.Count; i++)
                {
                    WaitingAttackCountList[i] = 0;
                }
            }
            else
            {
                WaitingAttackCount = 0;
            }
        }
        else
        {
            IsPlayWaitingAttackAnimation = false;
            SetTriggerAnim("Attack_end");
        }
        DoEndAlert();
    }

    internal void SetTapScore(MusicGameBase.ScoreResult score, int charaNum, int alertAreaValue)
    {
        DoSetTapScore(score, charaNum, AttackModeControllers[charaNum], alertAreaValue);
    }

    internal void SetTapScores(MusicGameBase.ScoreResult[] scores, int[] charaNums, int[] alertAreaValues)
    {
        DoSetTapScores(scores, charaNums, alertAreaValues);
    }

    internal string GetSeFileName()
    {
        return DoGetSeFileName();
    }

    internal float GetAttackPrecedenceTime()
    {
        return DoGetAttackPrecedenceTime();
    }

    /// <summary>
    /// Returns the position of the first panel in the row whose area value is 2, or Vector3.zero
    /// when the row has none.
    /// </summary>
    protected Vector3 GetAlertPanelPosFromRow(int row)
    {
        Vector3 ret = Vector3.zero;
        int[] alertRaw = AlertArea.GetColumnAreaValues(row);
        for (int i = 0; i < alertRaw.Length; i++)
        {
            if (alertRaw[i] == 2)
            {
                ret = AlertArea.GetPanelPos(row, i);
                break;
            }
        }

        return ret;
    }

    /// <summary>
    /// Same scan as GetAlertPanelPosFromRow, but returns the column index, or -1 when the row has
    /// no value of 2.
    /// </summary>
    protected int GetAlertColumnIndexFromRow(int row)
    {
        int ret = -1;
        int[] alertRaw = AlertArea.GetColumnAreaValues(row);
        for (int i = 0; i < alertRaw.Length; i++)
        {
            if (alertRaw[i] == 2)
            {
                ret = i;
                break;
            }
        }

        return ret;
    }

    /// <summary>
    /// GetComponentsInChildren includes self itself, so self can match; the first match in
    /// traversal order wins, and null is returned when nothing matches.
    /// </summary>
    protected static GameObject FindDeep(GameObject self, string name, bool includeInactive = false)
    {
        var children = self.GetComponentsInChildren<Transform>(includeInactive);
        foreach (var c in children)
        {
            if (c.name == name) return c.gameObject;
        }
        return null;
    }

    /// <summary>
    /// panelPosIndex.x is used as the row and y as the column, truncated to int; the callback, when
    /// set, receives the same pair.
    /// </summary>
    protected void SetObjInfoToAlertPanel(BossObjectBase objBase, Vector2 panelPosIndex)
    {
        AlertArea.SetDeployObj(objBase, (int)panelPosIndex.x, (int)panelPosIndex.y, true, BossObjectBase.FlickDirection.None);
        if (SetAttackObjPosInfoCallBack != null)
        {
            SetAttackObjPosInfoCallBack((int)panelPosIndex.x, (int)panelPosIndex.y);
        }
    }

    /// <summary>
    /// Chooses the index into the area-attack animator and collision arrays used by
    /// CreateAreaAttackObj.
    /// </summary>
    internal void SetAttackPattern(int value)
    {
        CurrentAttackPatternValue = value;
    }
}
