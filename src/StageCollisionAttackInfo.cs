/*
 * Holds the data attached to one attack object for collision code to read. Each setter fills the
 * fields for one kind of attack: music impact, audience shot, boss area attack, object attack, or
 * appeal-waza flag. Fields a setter does not touch keep their earlier or default values.
 */
using UnityEngine;

public class StageCollisionAttackInfo : MonoBehaviour
{
    internal int												Number;
    internal AttackModeDefine.MusicInpactPower					Power;
	internal bool												IsAppealWaza;

    internal MusicGameBase.ScoreResult							ScoreResult;
	internal MusicGameBase.ScoreResult[]						ScoreResults;
    
    /// <summary>
    /// Defaults to Through and None until a setter runs.
    /// </summary>
    internal AttackModeDefine.MusicImpactType					MusicImpactType = AttackModeDefine.MusicImpactType.Through;
    internal AttackModeDefine.AudienceAttackType				AudienceAttackType = AttackModeDefine.AudienceAttackType.None;

    internal int												ArrayYoukaiIndex;
	internal int[]												ArrayYoukaiIndexes;
    internal int												ArrayAudienceIndex;

    /// <summary>
    /// −1 is the default; StageAudienceYoukaiAttack checks the value against 0 when deciding on the
    /// escape collider.
    /// </summary>
    internal int												AlertAreaValue = -1;
	internal int[]												AlertAreaValues;
    internal bool												IsEnableHitObj;

    internal void SetAttackInfo(int number, AttackModeDefine.MusicImpactType musicImpactType, AttackModeDefine.MusicInpactPower power, int arrayYoukaiIndex = 0)
    {
        Number = number;
        MusicImpactType = musicImpactType;
        Power = power;
        ArrayYoukaiIndex = arrayYoukaiIndex;
        // A music-impact attack sets the audience index to −1 instead of keeping an earlier value.
        ArrayAudienceIndex = -1;
    }

    internal void SetAttackInfo(int number, AttackModeDefine.MusicInpactPower power, MusicGameBase.ScoreResult score, 
		AttackModeDefine.AudienceAttackType attackType, int arrayAudienceIndex = 0, int targetYoukaiIndex = -1, int alertAreaValue = -1)
    {
        Number = number;
        Power = power;
        ScoreResult = score;
        AudienceAttackType = attackType;
        ArrayAudienceIndex = arrayAudienceIndex;
        // The target youkai index is stored in ArrayYoukaiIndex, overwriting any value an earlier
        // setter left there.
        ArrayYoukaiIndex = targetYoukaiIndex;
        AlertAreaValue = alertAreaValue;
    }

    internal void SetAreaAttackInfo(int number, MusicGameBase.ScoreResult[] scores, 
		int[] targetYoukaiIndexes, int[] alertAreaValues, bool isEnableObjHit)
    {
        Number = number;
		// The arrays are stored as references, so later changes by the caller show through here.
		ScoreResults = scores;
		ArrayYoukaiIndexes = targetYoukaiIndexes;
        AlertAreaValues = alertAreaValues;
        // Marks the attack as a boss area attack; the single-value fields are left unchanged.
        AudienceAttackType = AttackModeDefine.AudienceAttackType.BossArea;
        IsEnableHitObj = isEnableObjHit;
    }

    internal void SetObjAttackInfo(int number)
    {
        Number = number;
        // An object attack sets only its number and type.
        AudienceAttackType = AttackModeDefine.AudienceAttackType.Obj;
    }

	internal void SetAppealWaza()
	{
		// Nothing here clears this flag once it is set.
		IsAppealWaza = true;
	}
}
