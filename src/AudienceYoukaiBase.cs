/*
 * Base behaviour for an audience youkai on the stage. It reacts to attack hits by spawning a hit
 * effect, scoring damage, adding to an accumulated damage total and switching to the Damage
 * animation and status. It also positions itself on a panel grid and exposes getters and setters
 * to its owner. The Stop status is sticky: SetStatus while stopped only records the next status in
 * StopPrevYoukaiStatus, and SetStopYoukai(false) restores it. Animator triggers go either to a
 * list of boss animators, skipping those flagged as playing an attack, or to a single animator.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using static AttackModeDefine;

public class AudienceYoukaiBase : StageCollisionBase
{
    protected GameObject YoukaiObj;
    protected GameObject WaistObj;
    protected Animator AudienceYoukaiAnimator;
    protected int WaitingAttackCount;
    protected MaterialColorController YoukaiMaterialColorController;
    internal int ArrayIndex;
    protected AudienceYoukaiData YoukaiData;
    /// <summary>
    /// Read in parallel with IsPlayingAttackAnimationList by index in SetTriggerAnim, so that list
    /// must be at least as long.
    /// </summary>
    protected List<Animator> BossAnimatorList = new List<Animator>();                       //  ボスの場合のアニメータリスト
    protected List<bool> IsPlayingAttackAnimationList = new List<bool>();                   //  攻撃アニメーション再生中かどうかのリスト
    protected List<int> WaitingAttackCountList = new List<int>();                           //  ボスの場合の溜め攻撃用カウント
    protected AudienceYoukaiStatus YoukaiStatus;
    /// <summary>
    /// Receives statuses set while stopped and is restored by SetStopYoukai(false).
    /// </summary>
    protected AudienceYoukaiStatus StopPrevYoukaiStatus;            //  オーディエンスポーズの前のステータス保存用
    protected AudienceYoukaiLifeStatus LifeStatus;
    protected YoukaiAttribute Attribute = YoukaiAttribute.Cool;
    protected float PrevMoveAccumulationDamage = 0.0f;                                      //  移動距離計算用
    /// <summary>
    /// x is the horizontal panel index and y the depth index, as turned into a position by
    /// SetYoukaiPosition.
    /// </summary>
    [SerializeField] protected Vector2 MoveTargetPanel = Vector2.zero;                      //  自分の移動先のパネル位置
    [SerializeField] protected GameObject DownSmoke;
    [SerializeField] protected GameObject DownEffect;
    /// <summary>
    /// Set only by SetDown and never cleared in this class. While true, OnTriggerEnter ignores all
    /// hits.
    /// </summary>
    protected bool IsDown = false;
    protected float CurrentDownTIme;
    /// <summary>
    /// Lets SetTarget act only when the targeted state actually changes.
    /// </summary>
    private bool IsTarget = false;
    protected Vector3 StartYoukaiScale = new Vector3();
    protected Vector3 PrevMovePos = Vector3.zero;           //  移動距離計算用
    protected Vector3 CurrentTotalAddPos = Vector3.zero;    //  移動距離計算用現在の合計移動量
    protected readonly float MoveStopWallAngle = 30.0f; //  壁に向いて自分の向いている方向にMoveStopWallAngle度以上向いている場合は(壁を横切ろうとしているとき)移動を止める
    protected float CurrentMoveTime = 0.0f;
    protected float CurrentDamageMoveTime = 0.0f;
    protected float PrevMoveDistance = 0.0f;                    //  移動距離計算用

    [SerializeField] protected StageAudienceYoukaiAttack StageAudienceAttack;
    [SerializeField] protected GameObject StageAudienceAttackMazle;          //  迷路攻撃用アタックオブジェクト
    [SerializeField] protected DamageScoreController DamageScore;
    protected GameObject HitEffectCopied;

    /// <summary>
    /// Indexed by hit effect number. Numbers of 6 or more fall back to entry 0.
    /// </summary>
    protected float[] HitEffectAddPosYs = new float[6];  //  エフェクト再生位置用
    protected float[] HitEffectAddPosZs = new float[6];  //  エフェクト再生位置用

    [SerializeField] protected CharaHitEffects CharaHitEffects;

    protected float DamageScoreAddPosY;                  //  ダメージスコア表示の位置
    /// <summary>
    /// Scales the waist height in DrawDamageScore. Hit effect placement adds the waist height
    /// unscaled.
    /// </summary>
    protected float Scale = 15.0f;                     //  sdの1頭身 は大体15.0f くらい
    protected float DamageScoreAddPosZ = 0.5f;                  //  ダメージスコア表示の奥行き
    protected float ColliderRadius;                         //  通常時説明UI表示用コライダー

    /// <summary>
    /// Levels 0 and 1 leave the damage number at its base height.
    /// </summary>
    private readonly float[] AffinityPositionYOffsets = 
        { 
            0, 
            0, 
            0.4f, 
            0.7f 
        };

    /// <summary>
    /// Starts at -1 so the first hit is not taken as a repeat, as long as no attack uses number -1.
    /// </summary>
    protected int PreAttackNumber = -1;

    /// <summary>
    /// A hit counts only if the youkai is not down, the collider is an attack that is not another
    /// audience youkai, and its attack number differs from the last one seen.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (IsDown)
        {
            return;
        }

        if (GetIsAttack(other.gameObject) && !GetIsAudienceYoukai(other.gameObject))
        {
            // 同じ攻撃とは毎フレームこちらに来るので返す.
            int attackNumber = GetAttackNumber(other.gameObject);
            // Only the last number is kept, so two attacks that alternate are both counted each
            // time.
            if (attackNumber == PreAttackNumber) return;

            PreAttackNumber = attackNumber;
            
            int effectNum = GetHitEffectNumberMusicImpactType(other.gameObject);
            // Damage and the damage reaction are applied only inside this branch. An out-of-range
            // or empty effect slot logs a warning and the hit deals no damage.
            if (effectNum < CharaHitEffects.HitEffects.Length && CharaHitEffects.HitEffects[effectNum] != null)
            {
                // An appeal waza always uses AppealWazaHitEffect, but effectNum must still name a
                // valid, non-null slot to reach here.
                GameObject hitEffect = (!GetIsAppealWaza(other.gameObject)) ? CharaHitEffects.HitEffects[effectNum] : CharaHitEffects.AppealWazaHitEffect;
                GameObject effectCopyObj = Instantiate(hitEffect);
                AddEffectList(effectCopyObj);
                effectCopyObj.transform.SetParent(this.gameObject.transform);
                float addPosY = (effectNum < HitEffectAddPosYs.Length) ? HitEffectAddPosYs[effectNum] : HitEffectAddPosYs[0];
                if (WaistObj != null)
                {
                    Vector3 waistPos = WaistObj.transform.localPosition;
                    addPosY += waistPos.y;
                }
                float addPosZ = (effectNum < HitEffectAddPosZs.Length) ? HitEffectAddPosZs[effectNum] : HitEffectAddPosZs[0];
                if (GetIsAppealWaza(other.gameObject))
                {
                    // アピール技は着弾時にひとつのエフェクトで表示しているので、シンプルにハードコーディングで再生位置を決めてしまっている
                    addPosY = 1.5f;
                    addPosZ = 1.0f;
                }
                // For an appeal waza the waist offset added above is discarded: y becomes 1.5 plus
                // LandingEffectAddPosY and z becomes 1.0, whatever the waist height.
                if (GetIsAppealWaza(other.gameObject))
                {
                    addPosY += AppealWazaAttack.LandingEffectAddPosY;
                }
                // x is always 0, so the effect is centred on the youkai horizontally.
                effectCopyObj.transform.localPosition = new Vector3(0.0f, addPosY, addPosZ);
                effectCopyObj.SetActive(true);
                if(effectCopyObj.GetComponent<DestroySelf>()) effectCopyObj.GetComponent<DestroySelf>().enabled = true;
                if(effectCopyObj.GetComponent<ChildAnimatorController>()) effectCopyObj.GetComponent<ChildAnimatorController>().SetTriggerChildAnimators("Start");
                HitEffectCopied = effectCopyObj;
                int damage = GetHpDamage(GetIsAppealWaza(other.gameObject), true, ArrayIndex, GetArrayYoukaiIndex(other.gameObject));
                SetScoreOnceCallback(damage, 0.1f, GetIsAppealWaza(other.gameObject), true, ArrayIndex, GetArrayYoukaiIndex(other.gameObject));
                // Raw damage builds up here with no cap.
                PrevMoveAccumulationDamage += damage;     //  移動距離計算用
                // A youkai in Attack status takes damage but gets no Damage animation or status. A
                // stopped youkai plays the Damage trigger but stays Stop, so the status saved
                // before stopping comes back later.
                if (!IsDown && YoukaiStatus != AudienceYoukaiStatus.Attack)
                {
                    if (AudienceYoukaiAnimator != null || BossAnimatorList.Count > 0)
                    {
                        SetTriggerAnim("Damage");
                    }
                    if (YoukaiStatus != AudienceYoukaiStatus.Stop)
                    {
                        YoukaiStatus = AudienceYoukaiStatus.Damage;
                    }
                }
            }
            else
            {
                Debug.LogWarning(this.gameObject.name + ": Invalid EffectNumber = " + effectNum);
            }
        }
    }

    /// <summary>
    /// Does nothing if no DamageScore prefab is set. Example: DamageScoreAddPosY 2, affinity 3,
    /// waist y 0.1, Scale 15, no adjust and no appeal waza gives 2 - 0.7 + 1.5 = 2.8.
    /// </summary>
    internal void DrawDamageScore(int damageScore, DamageScoreType type, bool isAppealWaza, int affinityLevel, float adjustPosY = 0.0f, float adjustPosX = 0.0f)
    {
        if(DamageScore == null) return;
        DamageScoreController damageScoreCopy = Instantiate(DamageScore);
        damageScoreCopy.SetDamageScore(damageScore, type, isAppealWaza, affinityLevel);
        damageScoreCopy.transform.SetParent(this.gameObject.transform);
        // affinityLevel is clamped to the 4-entry table, as SetDamageScore does. Levels 2 and 3
        // draw the number 0.4 and 0.7 lower.
        float addPosY = DamageScoreAddPosY - AffinityPositionYOffsets[Mathf.Clamp(affinityLevel, 0, AffinityPositionYOffsets.Length - 1)] + adjustPosY;
        if (WaistObj != null)
        {
            Vector3 waistPos = WaistObj.transform.localPosition;
            addPosY += waistPos.y * Scale;
        }
        if (isAppealWaza)
        {
            addPosY += AppealWazaAttack.LandingEffectAddPosY;
        }
        damageScoreCopy.transform.localPosition = new Vector3(adjustPosX, addPosY, DamageScoreAddPosZ);
        damageScoreCopy.gameObject.SetActive(true);
    }

    internal void SetYoukaiPosition(Vector2 panelPos)
    {
        MoveTargetPanel = panelPos;
        // Larger panel indices move the youkai toward negative x and z from AudienceReferencePos.
        // Example: panel (2, 1) sits 2 × AudienceHorizontalMoveValue left and 1 ×
        // AudienceVerticalMoveValue back.
        this.transform.localPosition = AudienceReferencePos - new Vector3(panelPos.x * AudienceHorizontalMoveValue, 0.0f, panelPos.y * AudienceVerticalMoveValue);
    }

    internal void SetAttribute(int attribute)
    {
        // The int is cast straight to YoukaiAttribute, so its values must match the enum's.
        Attribute = (YoukaiAttribute)attribute;
    }

    internal void SetLifeStatus(AudienceYoukaiLifeStatus status)
    {
        LifeStatus = status;
    }

    internal AudienceYoukaiData GetYoukaiData()
    {
        return YoukaiData;
    }

    internal YoukaiAttribute GetAttribute()
    {
        return Attribute;
    }

    internal AudienceYoukaiStatus GetCurrentStatus()
    {
        return YoukaiStatus;
    }

    internal AudienceYoukaiLifeStatus GetLifeStatus()
    {
        return LifeStatus;
    }

    internal Vector2 GetTargetPanel()
    {
        return MoveTargetPanel;
    }

    internal bool GetIsDown()
    {
        return IsDown;
    }

    internal void SetYoukaiData(AudienceYoukaiData data)
    {
        YoukaiData = data;
    }

    /// <summary>
    /// While stopped, the new status is held for later so a stop cannot be broken by an ordinary
    /// status change.
    /// </summary>
    internal void SetStatus(AudienceYoukaiStatus status)
    {
        if (YoukaiStatus != AudienceYoukaiStatus.Stop)
        {
            YoukaiStatus = status;
        }
        else
        {
            StopPrevYoukaiStatus = status;
        }
    }

    /// <summary>
    /// Targeted youkai are tinted yellow and restored to their base colour when untargeted.
    /// Repeating the same value does nothing.
    /// </summary>
    internal void SetTarget(bool isActive)
    {
        if (!IsTarget && isActive)
        {
            if (YoukaiMaterialColorController != null)
            {
                YoukaiMaterialColorController.SetMaterialColor(Color.yellow);
            }
            IsTarget = true;
        }
        else if (IsTarget && !isActive)
        {
            if (YoukaiMaterialColorController != null)
            {
                YoukaiMaterialColorController.SetMaterialColorBase();
            }
            IsTarget = false;
        }
    }

    /// <summary>
    /// Calls are expected in true/false pairs. A second true in a row saves Stop as the previous
    /// status, and the following false would leave the youkai stopped.
    /// </summary>
    internal void SetStopYoukai(bool isStop)
    {
        if (isStop)
        {
            StopPrevYoukaiStatus = YoukaiStatus;
            YoukaiStatus = AudienceYoukaiStatus.Stop;
            // YoukaiObj must be set whenever AudienceYoukaiAnimator is, because it is read here
            // without a null check.
            if(AudienceYoukaiAnimator != null && YoukaiObj.activeSelf)
            {
                SetTriggerAnim("Stand");
            }
        }
        else
        {
            YoukaiStatus = StopPrevYoukaiStatus;
            // Walking restarts only if the restored status is Move, and CurrentMoveTime is reset
            // so the move timing starts again.
            if (AudienceYoukaiAnimator != null && YoukaiObj.activeSelf && YoukaiStatus == AudienceYoukaiStatus.Move)
            {
                SetTriggerAnim("Walk");
                CurrentMoveTime = 0.0f;
            }
        }
    }

    /// <summary>
    /// Runs once. Disabling the collider stops further triggers, and Death goes through
    /// SetTriggerAnim, so boss animators mid-attack do not get it.
    /// </summary>
    internal void SetDown()
    {
        if (!IsDown)
        {
            IsDown = true;
            this.GetComponent<Collider>().enabled = false;
            SetTriggerAnim("Death");
        }
    }

    internal Vector3 GetPos()
    {
        Vector3 pos = new Vector3();
        pos = this.transform.localPosition;
        return pos;
    }

    internal void AddPos(Vector3 addPos)
    {
        Vector3 transformPos = this.transform.localPosition;
        transformPos += addPos;
        this.transform.localPosition = transformPos;
    }

    internal void SetRot(float x, float y, float z)
    {
        this.gameObject.transform.localRotation = Quaternion.Euler(x, y, z);
    }

    internal void SetScale(float x, float y, float z)
    {
        this.gameObject.transform.localScale = new Vector3(x, y, z);
    }

    //  アニメターセット
    internal void SetTriggerAnim(string triggerName, Animator anim = null)
    {
        // With no animator passed, boss animators take priority over the single animator. Any
        // animator flagged as playing an attack is skipped, so the trigger is not queued behind
        // that attack.
        if (anim == null)
        {
            if (BossAnimatorList.Count > 0)
            {
                for (int i = 0; i < BossAnimatorList.Count; ++i)
                {
                    if (!IsPlayingAttackAnimationList[i]) BossAnimatorList[i].SetTrigger(triggerName);
                }
            }
            else if (AudienceYoukaiAnimator != null)
            {
                AudienceYoukaiAnimator.SetTrigger(triggerName);
            }
        }
        else
        {
            anim.SetTrigger(triggerName);
        }
    }

    //  Y軸回転(正面補正用)
    internal void SetRotYAnimGameObject(float rotY)
    {
        if (AudienceYoukaiAnimator != null)
        {
            Quaternion quaternion = AudienceYoukaiAnimator.gameObject.transform.localRotation;
            // rotY replaces the y component of the quaternion, so it is a quaternion component,
            // not an angle in degrees.
            quaternion.y = rotY;
            AudienceYoukaiAnimator.gameObject.transform.localRotation = quaternion;
        }
    }

    internal void SetBool(string boolName, bool isSet, Animator anim = null)
    {
        if(anim == null)
        {
            // With no animator passed, only AudienceYoukaiAnimator is used, never the boss list.
            AudienceYoukaiAnimator.SetBool(boolName, isSet);
        }
        else
        {
            anim.SetBool(boolName, isSet);
        }
    }

    internal void SetActive(bool isActive)
    {
        this.gameObject.SetActive(isActive);
    }

    internal float GetColliderRadius()
    {
        return ColliderRadius;
    }
}
