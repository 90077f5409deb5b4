/*
 * Boss behaviour with area attacks. Its three voice cues play on appear (0), on down (1) and with
 * each area attack (2). Init sets the damage-score offsets and area-attack mode, down sets the
 * down and hitodama times, and tap results create area attack objects. The alert, panel,
 * object-call and single-tap hooks do nothing.
 */
using UnityEngine;

public sealed class DaikokaiActionController : AudienceBossBase
{
    private readonly string[] SeNames = { "x351000_daikokaisencho_01", "x351000_daikokaisencho_02", "x351000_daikokaisencho_03" };
    
    private readonly string SeFileName = "external_InGame_Voice_MEM_x351000";
    
    private readonly float BossAttackPrecedenceTime = 1.0f;
    
    protected override void DoInit()
    {
        this.DamageScoreAddPosY = 2.5f;
        this.DamageScoreAddPosZ = 3.5f;
        // Area-attack mode pairs with DoSetTapScores, which is the hook that creates attack
        // objects here.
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
    }
    
    protected override void DoAttack(AttackModeController attackController)
    {
    }

    protected override void DoDown()
    {
        this.SetDownAnimation(SeNames[1], SeFileName);
        // The hitodama value, 6, is set below the down time, 8.
        this.DownTime = 8.0f;
        this.HitodamaStartTime = 6.0f;
    }
    
    protected override void DoSetTapScore(MusicGameBase.ScoreResult score, int charaNum, AttackModeController attackController, int alertAreaValue)
    {

    }
    
    protected override void DoSetTapScores(MusicGameBase.ScoreResult[] scores, int[] charaNums, int[] alertAreaValues)
    {
        // A downed boss skips the Attack animation but still creates the area attack objects.
        if (!this.IsDown)
        {
            this.SetTriggerAnim("Attack");
        }
        this.CreateAreaAttackObj(scores, charaNums, SeNames[2], SeFileName, alertAreaValues);
    }
    
    protected override string DoGetSeFileName()
    {
        return SeFileName;
    }
    
    protected override float DoGetAttackPrecedenceTime()
    {
        // This is the value the base class reads through DoGetAttackPrecedenceTime.
        return BossAttackPrecedenceTime;
    }

}
