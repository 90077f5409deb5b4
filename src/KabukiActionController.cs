/*
 * Drives a boss that throws umbrellas: five umbrellas spawn above the stage, glide down to waiting
 * spots, and are fired one by one in a fixed cycle. Each umbrella has a slot in parallel arrays
 * sized in UmbrellaInit. UmbrellaUpdate advances every slot's UmbrellaStatus each frame: Appear
 * slides it in, Attack waits for the thrown umbrella to vanish, and Out slides it back up.
 * DoSetActionChangePanel refills the slots, DoSetTapScore fires the next one, and DoEndAlert sends
 * unused ones away. UmbrellaInit must run, from Start, before any of these.
 */
using UnityEngine;
using static MusicGameBase;

public sealed class KabukiActionController : AudienceBossBase
{
    /// <summary>
    /// Per-umbrella state. None means the slot is free to be summoned. Appear and Out are the
    /// one-second slides run by UpdateUmbrellaPosition. Wait means parked at the waiting spot.
    /// Attack means the umbrella is riding an attack object.
    /// </summary>
    private enum UmbrellaStatus
    {
        None,
        Appear,
        Wait,
        Attack,
        Out,
    }

    /// <summary>
    /// Makes DoAttack fire the boss's 'Attack' trigger only once per panel change;
    /// DoSetActionChangePanel clears it.
    /// </summary>
    private bool IsPlayAttackMotion = false;

    [SerializeField]
    private GameObject UmbrellaPrefab = null;

    [SerializeField]
    private GameObject UmbrellaBombPrefab = null;

    /// <summary>
    /// Every per-umbrella array shares the slot index 0 to UmbrellaGeneratedCnt - 1, and all are
    /// allocated together in UmbrellaInit.
    /// </summary>
    private GameObject[] Umbrellas = null;
    /// <summary>
    /// Local Euler angles captured right after the umbrella is aimed at its target.
    /// UpdateUmbrellaRotation adds the curve values to these.
    /// </summary>
    private Vector3[] UmbrellasShotStartAngles = null;
    private ChildAnimatorController[] UmbrellaAnimatorControllers = null;

    private UmbrellaStatus[] UmbrellaStatuses = null;
    private float[] CurrentUmbrellaPositionUpdateTimes = null;
    private float[] CurrentUmbrellaRotationUpdateTimes = null;

    /// <summary>
    /// Slot of the next umbrella to fire; it wraps from 4 back to 0.
    /// </summary>
    private int CurrentAttackUmbrellaIndex = 0;
    private Vector3[] UmbrellaTargetPositions = null;
    /// <summary>
    /// Row and column of the alert panel a row attack targets, stored as a Vector2.
    /// </summary>
    private Vector2[] UmbrellaTargetPanelPosIndexes = null;

    private Vector3[] UmbrellaOutStartPositions = null;

    /// <summary>
    /// Offsets in degrees, evaluated over a shot's progress rate from 0 to 1. The defaults are flat
    /// at zero, so the umbrella keeps its aimed rotation unless the curves are set in the
    /// inspector.
    /// </summary>
    [SerializeField]
    private AnimationCurve UmbrellaRotXCurve = AnimationCurve.Linear(0f, 0f, 1f, 0f);

    [SerializeField]
    private AnimationCurve UmbrellaRotYCurve = AnimationCurve.Linear(0f, 0f, 1f, 0f);

    [SerializeField]
    private AnimationCurve UmbrellaRotZCurve = AnimationCurve.Linear(0f, 0f, 1f, 0f);

    /// <summary>
    /// Index 0 plays on appearance, 1 on going down, and 2 with every shot.
    /// </summary>
    private readonly string[] SeNames = new string[]
    {
        "x461000_kabukiroid_01",
        "x461000_kabukiroid_02",
        "x461000_kabukiroid_03"
    };

    private readonly string SeFileName = "external_InGame_Voice_MEM_x461000";

    private readonly float BossAttackPrecedenceTime = 1.0f;
    private readonly string SummonUmbrellaSeName = "x461000_kabukiroid_102";
    /// <summary>
    /// Length of every per-umbrella array and of the two position tables below; changing it needs
    /// matching entries there.
    /// </summary>
    private readonly int UmbrellaGeneratedCnt = 5;
    /// <summary>
    /// Slide duration in seconds. UpdateUmbrellaPosition also uses the elapsed time directly as the
    /// Lerp factor, which equals the 0 to 1 fraction only while this stays 1.
    /// </summary>
    private readonly float UmbrellaPositionUpdateTime = 1f;

    /// <summary>
    /// Spawn and exit points high above the stage, one per slot; slot 2 sits slightly higher.
    /// </summary>
    private readonly Vector3[] UmbrellaStartPositions =
    {
        new Vector3(2.5f, 10f, -2.5f),
        new Vector3(1.25f, 10f, -2.5f),
        new Vector3(0f, 10.5f, -2.5f),
        new Vector3(-1.25f, 10f, -2.5f),
        new Vector3(-2.5f, 10f, -2.5f),
    };

    /// <summary>
    /// Parking spots after the slide-in, alternating low and high across the five slots.
    /// </summary>
    private readonly Vector3[] UmbrellaWaitingPositions =
    {
        new Vector3(2.5f, 2f, -2.5f),
        new Vector3(1.25f, 3f, -2.5f),
        new Vector3(0f, 2f, -2.5f),
        new Vector3(-1.25f, 3f, -2.5f),
        new Vector3(-2.5f, 2f, -2.5f),
    };

    /// <summary>
    /// Triggers sent to an umbrella's child animators: Move when a slide starts, Appear when it
    /// ends, Attack when it is fired.
    /// </summary>
    private readonly string MoveTriggerName = "Move";
    private readonly string AppearTriggerName = "Appear";
    private readonly string AttackTriggerName = "Attack";

    private void Start()
    {
        UmbrellaInit();
    }

    protected override void DoUpdate()
    {
        UmbrellaUpdate();
    }

    protected override void DoInit()
    {
        DamageScoreAddPosY = 2.5f;
        DamageScoreAddPosZ = 3.5f;
    }

    protected override void DoAppear()
    {
        // 出没アニメーション
        SetApperAnimation(SeNames[0], SeFileName);
    }

    /// <summary>
    /// Plays the summoning voice; the umbrellas themselves are created later, in
    /// DoSetActionChangePanel.
    /// </summary>
    protected override void DoAlert()
    {
        Singleton<SoundManager>.Instance.PlayVoiceFromSeName(SummonUmbrellaSeName, SeFileName);
    }

    protected override void DoEndAlert()
    {
        // Only parked or still-arriving umbrellas leave; umbrellas already in flight keep going.
        for (int i = 0; i < UmbrellaGeneratedCnt; i++)
        {
            SetUmbrellaOutStatus(i);
        }
    }

    protected override void DoSetActionChangePanel()
    {
        // 傘オブジェクトアニメーション再生
        for (int i = 0; i < UmbrellaGeneratedCnt; i++)
        {
            // Creates or restarts slot i. An umbrella that is still sliding out is left alone this
            // time.
            CreateUmbrella(i);
        }

        // 攻撃アニメーション初期化
        IsPlayAttackMotion = false;
    }

    protected override void DoBossObjectCall()
    {
    }

    protected override void DoAttack(AttackModeController attackController)
    {
        // 攻撃アニメーション
        if (!IsPlayAttackMotion)
        {
            // Boss body animation only; the umbrellas are fired per tap in DoSetTapScore.
            SetTriggerAnim("Attack");
            IsPlayAttackMotion = true;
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
        // An alertAreaValue of 0 selects a row attack that lands on that row's alert panel. Any
        // other value throws at the controller's move target instead.
        bool isTargetAreaAttack = alertAreaValue == 0 ? false : true;

        Vector3 targetPos = Vector3.zero;
        if (!isTargetAreaAttack)
        {
            int col = GetAlertColumnIndexFromRow(attackController.GetPositionIndex());
            // -1 means the row has no alert panel. The tap is then dropped before anything spawns,
            // so neither the umbrella slot nor WaitingAttackCount changes.
            if (col == -1)
            {
                Debug.LogWarning("ターゲットに赤マスがない");
                return;
            } 

            targetPos = GetAlertPanelPosFromRow(attackController.GetPositionIndex());

            // The row is the attacker's position index, and the column is the alert column found
            // above.
            UmbrellaTargetPanelPosIndexes[CurrentAttackUmbrellaIndex] = new Vector2(attackController.GetPositionIndex(), col);
        }
        else
        {
            targetPos = attackController.GetMoveTargetPos();
        }


        // Taken before reparenting, while the umbrella still sits at its own position.
        Vector3 shootStartPos = Umbrellas[CurrentAttackUmbrellaIndex].transform.localPosition;

        // Shared counter; the incremented value is passed to BossFiring as this shot's number.
        AudienceYoukaiManager.AttackNumber++;
        // A fresh copy of StageAudienceAttack is placed where the umbrella is. The umbrella is
        // then made its child at zero offset so it travels with the shot, and it is aimed at the
        // target.
        GameObject attackObj = GameObject.Instantiate<GameObject>(StageAudienceAttack.gameObject);
        attackObj.transform.localPosition = Umbrellas[CurrentAttackUmbrellaIndex].transform.localPosition;
        Umbrellas[CurrentAttackUmbrellaIndex].transform.SetParent(attackObj.transform);
        Umbrellas[CurrentAttackUmbrellaIndex].transform.localPosition = Vector3.zero;
        Umbrellas[CurrentAttackUmbrellaIndex].transform.LookAt(targetPos);
        // Read after LookAt, so the rotation curves add on top of the aimed direction.
        UmbrellasShotStartAngles[CurrentAttackUmbrellaIndex] = Umbrellas[CurrentAttackUmbrellaIndex].transform.localEulerAngles;
        attackObj.SetActive(true);

        var atk = attackObj.GetComponent<StageAudienceYoukaiAttack>();

        // The attack reports its progress through UpdateUmbrellaRotation, using this slot index.
        atk.AngleRateCallBack(CurrentAttackUmbrellaIndex, UpdateUmbrellaRotation);

        if (!isTargetAreaAttack)
        {
            // A row attack carries a hidden bomb object, registered with the target panel. Its
            // collider is switched off, and ChangeUmbrellaObject receives the bomb to place when
            // the shot ends without a hit.
            GameObject changeObj = GameObject.Instantiate<GameObject>(UmbrellaBombPrefab);
            changeObj.SetActive(false);
            SetObjInfoToAlertPanel(changeObj.GetComponent<UmbrellaObjectController>(), UmbrellaTargetPanelPosIndexes[CurrentAttackUmbrellaIndex]);
            atk.GetComponent<CapsuleCollider>().enabled = false;
            atk.SetNotHitCallBack(CurrentAttackUmbrellaIndex, ChangeUmbrellaObject, targetPos, changeObj);
        }

        // Fires from the umbrella's former position toward targetPos, with low impact power.
        atk.BossFiring(shootStartPos, AttackModeDefine.MusicInpactPower.Low, AudienceYoukaiManager.AttackNumber, score, this.ArrayIndex, targetPos, charaNum, alertAreaValue);
        
        Singleton<SoundManager>.Instance.PlayVoiceFromSeName(SeNames[2], SeFileName);

        CreateAttackMazle(shootStartPos);

        UmbrellaTargetPositions[CurrentAttackUmbrellaIndex] = targetPos;

        // From here on, UmbrellaUpdate runs CheckUmbrellaHit for this slot every frame.
        SetUmbrellaAttackStatus(CurrentAttackUmbrellaIndex);

        // Example: after slot 4 fires, the next tap uses slot 0.
        CurrentAttackUmbrellaIndex = CurrentAttackUmbrellaIndex >= UmbrellaGeneratedCnt - 1 ? 0 : CurrentAttackUmbrellaIndex + 1;

        // Each shot fired uses up one pending attack.
        WaitingAttackCount--;
    }

    protected override void DoSetTapScores(ScoreResult[] scores, int[] charaNums, int[] alertAreaValues)
    {
        // Area attacks go through the base helper and do not use the umbrellas.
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

    private void UmbrellaInit()
    {
        // Called from Start. DoUpdate and every umbrella method index these arrays, so they must
        // exist first.
        Umbrellas = new GameObject[UmbrellaGeneratedCnt];
        UmbrellasShotStartAngles = new Vector3[UmbrellaGeneratedCnt];
        UmbrellaAnimatorControllers = new ChildAnimatorController[UmbrellaGeneratedCnt];

        UmbrellaStatuses = new UmbrellaStatus[UmbrellaGeneratedCnt];
        CurrentUmbrellaPositionUpdateTimes = new float[UmbrellaGeneratedCnt];
        CurrentUmbrellaRotationUpdateTimes = new float[UmbrellaGeneratedCnt];

        UmbrellaTargetPositions = new Vector3[UmbrellaGeneratedCnt];
        UmbrellaTargetPanelPosIndexes = new Vector2[UmbrellaGeneratedCnt];

        UmbrellaOutStartPositions = new Vector3[UmbrellaGeneratedCnt];
    }

    private void UmbrellaUpdate()
    {
        // Slots in Wait or None need no per-frame work.
        for (int i = 0; i < UmbrellaStatuses.Length; i++)
        {
            switch (UmbrellaStatuses[i])
            {
                case UmbrellaStatus.Appear:
                    UpdateUmbrellaPosition(i);
                    break;

                case UmbrellaStatus.Attack:
                    CheckUmbrellaHit(i);
                    break;

                case UmbrellaStatus.Out:
                    UpdateUmbrellaPosition(i, true);
                    break;
            }
        }
    }

    private void CreateUmbrella(int index)
    {
        // A slot gets a new umbrella when it is empty or its umbrella is still marked Attack,
        // meaning it now rides an attack object; that old object is not reused.
        if (Umbrellas[index] == null || UmbrellaStatuses[index] == UmbrellaStatus.Attack)
        {
            GameObject o = GameObject.Instantiate(UmbrellaPrefab);
            UmbrellaAnimatorControllers[index] = o.GetComponent<ChildAnimatorController>();
            Umbrellas[index] = o;

            // The new umbrella is placed at its spawn point and reset to None, so the next check
            // starts its slide.
            Umbrellas[index].transform.localPosition = UmbrellaStartPositions[index];
            Umbrellas[index].SetActive(true);
            UmbrellaStatuses[index] = UmbrellaStatus.None;
        }

        // Umbrellas already in Wait or Appear are left where they are.
        if (UmbrellaStatuses[index] == UmbrellaStatus.None)
        {
            UmbrellaStatuses[index] = UmbrellaStatus.Appear;
            UmbrellaAnimatorControllers[index].SetTriggerChildAnimators(MoveTriggerName);
        }
    }

    private void UpdateUmbrellaPosition(int index, bool isOut = false)
    {
        // Example for slot 2 sliding in: after 0.5 s its y is Lerp(10.5, 2, 0.5) = 6.25.
        CurrentUmbrellaPositionUpdateTimes[index] += Time.deltaTime;

        // Clamped so that the final frame lands exactly on dstPos.
        if (CurrentUmbrellaPositionUpdateTimes[index] >= UmbrellaPositionUpdateTime)
        {
            CurrentUmbrellaPositionUpdateTimes[index] = UmbrellaPositionUpdateTime;
        }

        // Out runs the same path backwards, from the waiting spot to the spawn point.
        Vector3 srcPos = !isOut ? UmbrellaStartPositions[index] : UmbrellaWaitingPositions[index];
        Vector3 dstPos = !isOut ? UmbrellaWaitingPositions[index] : UmbrellaStartPositions[index];

        Umbrellas[index].transform.localPosition = new Vector3(Mathf.Lerp(srcPos.x, dstPos.x, CurrentUmbrellaPositionUpdateTimes[index]),
            Mathf.Lerp(srcPos.y, dstPos.y, CurrentUmbrellaPositionUpdateTimes[index]),
            Mathf.Lerp(srcPos.z, dstPos.z, CurrentUmbrellaPositionUpdateTimes[index]));

        // On arrival the timer is cleared for the next slide, and the animators get the Appear
        // trigger in both directions.
        if (CurrentUmbrellaPositionUpdateTimes[index] >= UmbrellaPositionUpdateTime)
        {
            CurrentUmbrellaPositionUpdateTimes[index] = 0.0f;

            if (!isOut)
            {
                UmbrellaStatuses[index] = UmbrellaStatus.Wait;
            }
            else
            {
                UmbrellaStatuses[index] = UmbrellaStatus.None;
            }

            UmbrellaAnimatorControllers[index].SetTriggerChildAnimators(AppearTriggerName);
        }
    }

    private void UpdateUmbrellaRotation(int index, float rate)
    {
        if (Umbrellas[index] != null)
        {
            // Rates above 1 are held at the curves' end value.
            rate = rate > 1 ? 1 : rate;

            Umbrellas[index].transform.localEulerAngles = new Vector3(
                UmbrellasShotStartAngles[index].x + UmbrellaRotXCurve.Evaluate(rate),
                UmbrellasShotStartAngles[index].y + UmbrellaRotYCurve.Evaluate(rate),
                UmbrellasShotStartAngles[index].z + UmbrellaRotZCurve.Evaluate(rate));
        }
    }

    private void CheckUmbrellaHit(int index)
    {
        // Unity's == null is also true once the object has been destroyed. That is how the end of
        // a thrown umbrella is noticed, which frees the slot for CreateUmbrella.
        if (Umbrellas[index] == null)
        {
            CurrentUmbrellaRotationUpdateTimes[index] = 0.0f;

            // 傘待機状態に戻す
            UmbrellaStatuses[index] = UmbrellaStatus.None;
        }
    }

    private void SetUmbrellaAttackStatus(int index)
    {
        UmbrellaStatuses[index] = UmbrellaStatus.Attack;
        UmbrellaAnimatorControllers[index].SetTriggerChildAnimators(AttackTriggerName);
    }

    private void SetUmbrellaOutStatus(int index)
    {
        // Records the position the umbrella leaves from and starts the Move animation;
        // UpdateUmbrellaPosition drives the slide itself.
        if (Umbrellas[index] != null && (UmbrellaStatuses[index] == UmbrellaStatus.Wait || UmbrellaStatuses[index] == UmbrellaStatus.Appear))
        {
            UmbrellaOutStartPositions[index] = Umbrellas[index].transform.localPosition;
            UmbrellaStatuses[index] = UmbrellaStatus.Out;
            UmbrellaAnimatorControllers[index].SetTriggerChildAnimators(MoveTriggerName);
        }
    }

    /// <summary>
    /// Callback for a row attack that ends without a hit. bossObj is shown, started with its
    /// 'Start' trigger, and placed at pos with the umbrella's current rotation; then bulletObj is
    /// destroyed.
    /// </summary>
    private void ChangeUmbrellaObject(int index, Vector3 pos, GameObject bulletObj, GameObject bossObj)
    {
        bossObj.SetActive(true);
        var obj = bossObj.GetComponent<UmbrellaObjectController>();
        obj.GetComponent<Animator>().SetTrigger("Start");
        obj.Init(pos, Umbrellas[index].transform.localEulerAngles, null, null);
        // Destroy is deferred to the end of the frame, so Umbrellas[index] is still alive here and
        // this check changes nothing. UmbrellaUpdate repeats the check every frame while the slot
        // is in Attack.
        CheckUmbrellaHit(index);
        Destroy(bulletObj);
    }
}
