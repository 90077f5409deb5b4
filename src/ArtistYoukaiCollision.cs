/*
 * Trigger collider on an artist character that sorts entering attack objects by type, drops
 * repeats by attack number, and reports accepted hits through the callback given to Init. Normal
 * and Boss hits share one static last-number record across all instances, so a number handled by
 * one artist is ignored by the others. Area and object hits are tracked per instance. It also
 * holds item pickup state and effect data set by AttackModeController.
 */
using UnityEngine;

public class ArtistYoukaiCollision : StageCollisionBase
{
    public delegate Vector2 GetPanelPosEvent();
    public delegate void OnHitEvent(MusicGameBase.ScoreResult score, AttackModeDefine.CharacterMoveDirection direction, int arrayAudienceIndex, bool isBoss, bool isObject, int alertAreaValue);

    internal float AdditionEffectScale{ get; private set; }
    internal GetPanelPosEvent GetPanelPosCallback{ get; private set; }

    /// <summary>
    /// AttackModeController sets this true on Forward and Back moves, and false on boss hits and at
    /// alert start.
    /// </summary>
    internal bool IsEnableGetItem = false;

    private GameObject YoukaiObj;
    private OnHitEvent HitEvent;
    /// <summary>
    /// Stays -1 until SetarrayYoukaiIndex is called. Boss hits count only when the collider reports
    /// this same index.
    /// </summary>
    private int ArrayYoukaiIndex = -1;
    private int PreAreaAttackNumber = -1;
    /// <summary>
    /// Object hits pass only with a strictly greater number, so each new hit needs a higher number.
    /// </summary>
    private int PreObjAttackNumber = -1;

    //予備動作中の振動の重複対策。rhythmDanceで使っていたものを流用してる
    //特に入れ替えした時の声番号が入ってしまうので、ここに退避しておきdestroyさせる
    private static int PreAttackNumber = -1;


    /// <summary>
    /// Must run before any trigger, because OnTriggerEnter calls HitEvent without a check and
    /// GetEscapeMoveDirection reads YoukaiObj.
    /// </summary>
    internal void Init(OnHitEvent hitEvnet, GameObject youkaiObj)
    {
        HitEvent = hitEvnet;
        YoukaiObj = youkaiObj;
        YoukaiObj.tag = AttackModeDefine.ArtistYoukaiTagName;
    }

    private void OnTriggerEnter(Collider col)
    {
        AttackModeDefine.AudienceAttackType attackType = GetAudienceAttackType(col.gameObject);
        if (attackType == AttackModeDefine.AudienceAttackType.None)
        {
            return;
        }

        int enterAttackNumber = GetAttackNumber(col.gameObject);

        switch (attackType)
        {
            case AttackModeDefine.AudienceAttackType.Normal:
                if (enterAttackNumber != PreAttackNumber)
                {
                    PreAttackNumber = enterAttackNumber;
                    AttackModeDefine.CharacterMoveDirection escapeDirection = GetEscapeMoveDirection(col.gameObject.transform.localPosition);
                    HitEvent(GetScoreResult(col.gameObject), escapeDirection, GetArrayAudienceIndex(col.gameObject), false, false, 0);
                    
                    // Only a Bad result removes the attacking object; other results leave it in
                    // place after the callback.
                    if (GetScoreResult(col.gameObject) == MusicGameBase.ScoreResult.Bad)
                    {
                        Destroy(col.gameObject);
                    }
                }
                break;

            case AttackModeDefine.AudienceAttackType.Boss:
                if (enterAttackNumber != PreAttackNumber && ArrayYoukaiIndex == GetArrayYoukaiIndex(col.gameObject))
                {
                    PreAttackNumber = enterAttackNumber;
                    AttackModeDefine.CharacterMoveDirection escapeDirection = GetEscapeMoveDirection(col.gameObject.transform.localPosition);
                    HitEvent(GetScoreResult(col.gameObject), escapeDirection, GetArrayAudienceIndex(col.gameObject), true, false, GetAlertAreaValue(col.gameObject));

                    // A boss attack object is destroyed unless the alert area it reports is Safe.
                    if (GetAlertAreaValue(col.gameObject) != (int)AttackModeDefine.PanelStatus.Safe)
                    {
                        Destroy(col.gameObject);
                    }
                }
                break;

            case AttackModeDefine.AudienceAttackType.BossArea:
                int arrayYoukaiIndex = GetArrayYoukaiIndex(col.gameObject, ArrayYoukaiIndex);

                // A negative index means the area does not concern this artist. Safe or negative
                // alert values produce no callback but still use up the attack number.
                if (arrayYoukaiIndex >= 0 && enterAttackNumber != PreAreaAttackNumber)
                {
                    PreAreaAttackNumber = enterAttackNumber;
                
                    int alertAreaValue = GetAlertAreaValue(col.gameObject, arrayYoukaiIndex);

                    if (alertAreaValue >= 0 && alertAreaValue != (int)AttackModeDefine.PanelStatus.Safe)
                    {
                        // AttackModeController ignores this direction for non-Safe boss hits and
                        // recomputes it for Safe ones.
                        HitEvent(GetScoreResult(col.gameObject), AttackModeDefine.CharacterMoveDirection.Left, GetArrayAudienceIndex(col.gameObject), true, false, alertAreaValue);
                    }
                }
                break;

            //声番号で被ダメ処理を制限してるので、onTriggerEnterが触られた時は全被ダメでもいい
            //当たり判定を通り抜けないように複数ブロックの大きさのコリジョンがあるので
            case AttackModeDefine.AudienceAttackType.Obj:
                if (enterAttackNumber > PreObjAttackNumber)
                {
                    PreObjAttackNumber = enterAttackNumber;
                    HitEvent(GetScoreResult(col.gameObject), AttackModeDefine.CharacterMoveDirection.Left, GetArrayAudienceIndex(col.gameObject), true, true, (int)AttackModeDefine.PanelStatus.Middle);
                }
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Returns Left when the character's local x is at or to the right of the collider's. Example:
    /// a character at 1.0 against a collider at 0.5 gives Left.
    /// </summary>
    private AttackModeDefine.CharacterMoveDirection GetEscapeMoveDirection(Vector3 colPos)
    {
        if (YoukaiObj.transform.localPosition.x >= colPos.x)
        {
            return AttackModeDefine.CharacterMoveDirection.Left;
        }
        else
        {
            return AttackModeDefine.CharacterMoveDirection.Right;
        }
    }

    internal void SetarrayYoukaiIndex(int arrayYoukaiIndex)
    {
        ArrayYoukaiIndex = arrayYoukaiIndex;
    }

    internal bool GetIsEnableGetItem()
    {
        return IsEnableGetItem;
    }

    internal void SetAdditionEffecFixtInfo(float additionEffectScale, GetPanelPosEvent callback)
    {
        AdditionEffectScale = additionEffectScale;
        GetPanelPosCallback = callback;
    }
}
