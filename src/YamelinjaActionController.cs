/*
 * Drives an audience boss that fires notes. For a normal tap, it finds the alert panel in the
 * attacker's row, records the row and column, and fires a bullet carrying a hidden note bomb. That
 * bomb is revealed by ChangeNoteBombObject, which is registered as the bullet's not-hit callback.
 * Area-alert taps aim at the controller's move target and carry no bomb. DoAlert and DoEndAlert
 * set IsEndAlert, which decides whether a revealed bomb gets its Start or End trigger.
 */
using System.Collections.Generic;
using UnityEngine;

public sealed class YamelinjaActionController : AudienceBossBase
{
    [SerializeField]
    private GameObject NoteBombPrefab;
    private readonly string[] SeNames = new string[] { "x671000_yamelinjasensei_01", "x671000_yamelinjasensei_02", "x671000_yamelinjasensei_03", "x671000_yamelinjasensei_101", "x671000_yamelinjasensei_102", "x671000_yamelinjasensei_103", "x671000_yamelinjasensei_104" };
    private readonly string SeFileName = "external_InGame_Voice_MEM_x671000";
    //攻撃来る先行時間
    private readonly float BossAttackPrecedenceTime = 1f;
    /// <summary>
    /// The list and CurrentNoteBombCnt grow together only on non-area taps, so the count always
    /// indexes the entry just added and doubles as the bomb's callback index.
    /// </summary>
    private List<Vector2> NoteTargetPanelPosIndexList = new List<Vector2>();
    private int CurrentNoteBombCnt = 0;
    private bool IsEndAlert = false;

    //初期化
    protected override void DoInit()
    {
        DamageScoreAddPosY = 2.5f;
        DamageScoreAddPosZ = 3.5f;
    }

    protected override void DoUpdate()
    {
    }

    //出現アニメーション
    protected override void DoAppear()
    {
        SetApperAnimation(SeNames[(int)SeType.Appear], SeFileName);
    }

    //アラート開始
    protected override void DoAlert()
    {
        IsEndAlert = false;
    }

    //アラート終了
    protected override void DoEndAlert()
    {
        IsEndAlert = true;
    }

    //出現後行動チェンジ時
    protected override void DoSetActionChangePanel()
    {
    }

    //ボスオブジェクト出現
    protected override void DoBossObjectCall()
    {
    }

    //待機攻撃モーションの始まり
    protected override void DoAttack(AttackModeController attackController)
    {
        SetAttackAnimation("Attack");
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
        // A nonzero alertAreaValue marks an area-alert shot, which targets the controller's move
        // position and gets no bomb.
        bool isAlertAreaAttack = alertAreaValue != 0;
        Vector3 moveTargetPos = Vector3.zero;
        if (!isAlertAreaAttack)
        {
            int columIndex = GetAlertColumnIndexFromRow(attackController.GetPositionIndex());
            // -1 means the row has no alert panel. The tap is dropped before any counter changes,
            // so nothing is spawned and WaitingAttackCount is not decremented.
            if (columIndex == -1)
            {
                Debug.LogWarning("ターゲットに赤マスがない");
                return;
            }
            moveTargetPos = GetAlertPanelPosFromRow(attackController.GetPositionIndex());
            NoteTargetPanelPosIndexList.Add(new Vector2(attackController.GetPositionIndex(), columIndex));
        }
        else
        {
            moveTargetPos = attackController.GetMoveTargetPos();
        }
        var startPos = this.transform.localPosition + AttackEffectFixPostions[charaNum];
        // The shared counter is bumped before firing so this bullet gets the next number.
        AudienceYoukaiManager.AttackNumber++;
        var obj = Instantiate(StageAudienceAttack.gameObject);
        obj.SetActive(true);
        StageAudienceYoukaiAttack attackObj = obj.GetComponent<StageAudienceYoukaiAttack>();
        if (!isAlertAreaAttack)
        {
            var noteBombObj = Instantiate(NoteBombPrefab);
            // The bomb stays inactive until ChangeNoteBombObject activates it at the landing
            // point.
            noteBombObj.SetActive(false);
            SetObjInfoToAlertPanel(noteBombObj.GetComponent<BombObjectController>(), NoteTargetPanelPosIndexList[CurrentNoteBombCnt]);
            attackObj.GetComponent<CapsuleCollider>().enabled = false;
            attackObj.SetNotHitCallBack(CurrentNoteBombCnt, ChangeNoteBombObject, moveTargetPos, noteBombObj);
            CurrentNoteBombCnt++;
        }
        attackObj.BossFiring(startPos, AttackModeDefine.MusicInpactPower.Low, AudienceYoukaiManager.AttackNumber, score, ArrayIndex, moveTargetPos, charaNum, alertAreaValue);
        Singleton<SoundManager>.Instance.PlayVoiceFromSeName(SeNames[(int)SeType.AttackEvent01], SeFileName);
        CreateAttackMazle(startPos, null);
        // Decremented once for each shot actually fired.
        WaitingAttackCount--;
    }

    protected override void DoSetTapScores(MusicGameBase.ScoreResult[] scores, int[] charaNums, int[] alertAreaValues)
    {
        CreateAreaAttackObj(scores, charaNums, SeNames[(int)SeType.AttackEvent01],SeFileName, alertAreaValues, false);
    }

    //フリック不成立時のオブジェクト
    private void ChangeNoteBombObject(int index, Vector3 pos, GameObject bulletObj, GameObject bossObj)
    {
        bossObj.SetActive(true);
        var controller = bossObj.GetComponent<BombObjectController>();
        // Bombs revealed after DoEndAlert get the End trigger; those revealed before it get Start.
        if (IsEndAlert)
        {
            controller.GetComponent<Animator>().SetTrigger("End");
        }
        else
        {
            controller.GetComponent<Animator>().SetTrigger("Start");
        }
        controller.Init(pos, Vector3.zero, null, null, (string.Empty));
        // The bullet is switched to destroying itself, and its particles stop emitting.
        bulletObj.GetComponent<DestroySelfBullet>().enabled = true;
        var particleCon = bulletObj.GetComponent<ParticleController>();
        particleCon.SetEnableEmission(false);
        particleCon.DestroyTargetParticle();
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
