/*
 * Boss behaviour with area attacks. DoBossObjectCall plays the object-call animation once, and
 * DoAttack starts a waiting attack animation. Tap results create the area attack objects first and
 * then play the Attack animation. Of its eight voice names, this class uses indexes 0 to 2:
 * appear, down and the area attack.
 */
using UnityEngine;

public sealed class GalactaActionController : AudienceBossBase
{
    private readonly string[] SeNames = { "x601000_galactalian_01", "x601000_galactalian_02", "x601000_galactalian_03",
                                          "x601000_galactalian_101", "x601000_galactalian_102", "x601000_galactalian_103", 
                                          "x601000_galactalian_104", "x601000_galactalian_105"};

    private readonly string SeFileName = "external_InGame_Voice_MEM_x601000";
    
    private readonly float BossAttackPrecedenceTime = 1.0f;
    
    protected override void DoInit()
    {
        this.DamageScoreAddPosY = 2.5f;
        this.DamageScoreAddPosZ = 3.5f;
        // Same damage-score offsets and area-attack mode as the other area-attack bosses.
        this.IsAreaAttack = true;
    }
    
    protected override void DoUpdate()
    {

    }

    protected override void DoAppear()
    {
        this.SetApperAnimation(SeNames[0], SeFileName);
    }
    
    protected override void DoAlert()
    {

    }
    
    protected override void DoEndAlert()
    {

    }
    
    protected override void DoSetActionChangePanel()
    {

    }

    protected override void DoBossObjectCall()
    {
        // The flag keeps repeated calls from restarting the object-call animation while it is
        // already under way.
        if (!this.IsPlayObjectCall)
        {
            // このあとフックとかビュビュとかが出たりする
            this.SetTriggerAnim("Object_call");
            // 上記アニメーションに処理停止中があるので（出動前）
            // 他を確定仕切らせてから攻撃開始を指示する
            this.IsPlayObjectCall = true;
        }
    }
    
    protected override void DoAttack(AttackModeController attackController)
    {
        // This trigger starts the attack sequence, and the hit itself comes later through
        // DoSetTapScores.
        this.SetWaitingAttackAnimation("Attack_start");
    }

    protected override void DoDown()
    {
        this.SetDownAnimation(SeNames[1], SeFileName);
        this.DownTime = 8.0f;
        // The hitodama value, 6, is set below the down time, 8.
        this.HitodamaStartTime = 6.0f;
    }
    
    protected override void DoSetTapScore(MusicGameBase.ScoreResult score, int charaNum, AttackModeController attackController, int alertAreaValue)
    {

    }
    
    protected override void DoSetTapScores(MusicGameBase.ScoreResult[] scores, int[] charaNums, int[] alertAreaValues)
    {
        // Attack objects are created before the animation trigger. Here the animation plays even
        // while the boss is down.
        this.CreateAreaAttackObj(scores, charaNums, SeNames[2], SeFileName, alertAreaValues);
        this.SetAttackAnimation("Attack");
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
