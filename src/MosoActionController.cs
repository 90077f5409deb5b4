/*
 * Drives an audience boss with two attack patterns selected by the base CurrentAttackPatternValue.
 * That value indexes MousouObjcts, MousouObjAnims and AreaAttackTriggerNames, so each array needs
 * an entry per pattern. DoAttack shows and starts the matching mousou object and voice once per
 * action change. DoSetTapScores then spawns the area attack, with Punch marked as food, and plays
 * the attack and end triggers. DoEndAlert hides every mousou object, and SetEatFood plays the eat
 * trigger on the boss and on the inhale effect.
 */
using UnityEngine;

public sealed class MosoActionController : AudienceBossBase
{
    /// <summary>
    /// Values match CurrentAttackPatternValue: 0 plays the dragon voice and 1 the food voice.
    /// </summary>
    private enum AttackType : int
    {
        Dragon,
        Punch
    }

    [SerializeField]
    private GameObject[] MousouObjcts;
    [SerializeField]
    private Animator[] MousouObjAnims;
    [SerializeField]
    private Animator InhaleEffectAnimator;
    /// <summary>
    /// Indexed by SeType; DoSetTapScores reads the entry at AttackEvent01 plus the pattern value.
    /// </summary>
    private readonly string[] SeNames = new string[] { "x621000_mosomonmon_01", "x621000_mosomonmon_02", "x621000_mosomonmon_03", string.Empty };
    private readonly string SeFileName = "external_InGame_Voice_MEM_x621000";
    //暴竜攻撃
    private readonly string MosoDragonSeName = "x621000_mosomonmon_102";
    //もそもん食べるで
    private readonly string MosoFoodSeName = "x621000_mosomonmon_103";
    //攻撃来る先行時間
    private readonly float BossAttackPrecedenceTime = 1f;
    private readonly string MousouAnimStartTriggerName = "Start";
    private readonly string MousouAnimEndTriggerName = "End";
    private readonly string[] AreaAttackTriggerNames = new string[] { "Attack", "Attack_punch" };
    private readonly string MosomonmonEatAnimTrigger = "Eat";
    //攻撃開始中フラグ
    private bool IsPlayWaitingAttackMotion = false;

    //初期化
    protected override void DoInit()
    {
        DamageScoreAddPosY = 2.5f;
        DamageScoreAddPosZ = 3.5f;
        // Area attacks are served by DoSetTapScores; the single-tap DoSetTapScore is left empty.
        IsAreaAttack = true;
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
    }

    //アラート終了
    protected override void DoEndAlert()
    {
        for (int i = 0; i < MousouObjcts.Length; i++)
        {
            MousouObjcts[i].SetActive(false);
        }
    }

    //出現後行動チェンジ時
    protected override void DoSetActionChangePanel()
    {
        //出現後この行動起こしたら攻撃演出再生したい
        IsPlayWaitingAttackMotion = false;
    }

    //ボスオブジェクト出現
    protected override void DoBossObjectCall()
    {
    }

    //待機攻撃モーションの始まり
    protected override void DoAttack(AttackModeController attackController)
    {
        // The body runs once per action change; later calls only keep the base waiting flag set.
        if (!IsPlayWaitingAttackMotion)
        {
            SetWaitingAttackAnimation("Attack_start");
            MousouObjcts[CurrentAttackPatternValue].SetActive(true);
            MousouObjAnims[CurrentAttackPatternValue].SetTrigger(MousouAnimStartTriggerName);
            if (CurrentAttackPatternValue == (int)AttackType.Dragon)
            {
                Singleton<SoundManager>.Instance.PlayVoiceFromSeName(MosoDragonSeName, SeFileName);
            }
            else
            {
                Singleton<SoundManager>.Instance.PlayVoiceFromSeName(MosoFoodSeName, SeFileName);
            }
            IsPlayWaitingAttackMotion = true;
        }
        // Set on every call, including repeat calls that skip the block above.
        IsPlayWaitingAttackAnimation = true;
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
    }

    protected override void DoSetTapScores(MusicGameBase.ScoreResult[] scores, int[] charaNums, int[] alertAreaValues)
    {
        bool isFood = CurrentAttackPatternValue == (int)AttackType.Punch;
        // For example, pattern Punch (1) picks the SeNames entry one past AttackEvent01, the
        // Attack_punch trigger and the second mousou animator's End.
        CreateAreaAttackObj(scores, charaNums, SeNames[(int)SeType.AttackEvent01 + CurrentAttackPatternValue], SeFileName, alertAreaValues, isFood);
        SetAttackAnimation(AreaAttackTriggerNames[CurrentAttackPatternValue]);
        MousouObjAnims[CurrentAttackPatternValue].SetTrigger(MousouAnimEndTriggerName);
    }

    //ボイス
    protected override string DoGetSeFileName()
    {
        return SeFileName;
    }

    //事前にボスが攻撃動作などをして攻撃がくるのを知らせる先行時間
    protected override float DoGetAttackPrecedenceTime()
    {
        return BossAttackPrecedenceTime;
    }
    //モンモンが食べる処理
    internal void SetEatFood()
    {
        SetTriggerAnim(MosomonmonEatAnimTrigger, null);
        InhaleEffectAnimator.SetTrigger(MosomonmonEatAnimTrigger);
    }
}
