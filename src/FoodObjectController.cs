/*
 * Shows one randomly chosen food and reacts only to its first collision. An artist youkai hit
 * reports success and, when a target object is given, makes a follow effect track that target
 * every frame. A boss attack hit fires the inhale trigger. Whenever the object's animator is
 * disabled, Update slides the food toward a fixed boss position and destroys it after one second.
 * IsHitCollision is shared by DoOnCollision and DoEnd, so whichever runs first wins and later
 * calls do nothing.
 */
using System;
using UnityEngine;

public sealed class FoodObjectController : BossObjectBase
{
    [SerializeField]
    private GameObject[] FoodObjects = null;
    [SerializeField]
    private SphereCollider Collision = null;
    [SerializeField]
    private GameObject TargetFollowEffect = null;
    private GameObject FollowObj;
    [SerializeField]
    private AnimationSeContoroller SeController = null;
    private readonly string InhaleTriggerName = "Inhale";
    /// <summary>
    /// Fixed local target for the inhale; only x and z are used, so the food keeps its own height.
    /// </summary>
    private readonly Vector3 BossPosition = new Vector3(0, 0.01f, -4.5f);
    private float CurrentInhaleTime = 0f;
    private readonly float InhaleTime = 1f;
    private float InhaleMoveSpeed = 2f;
    private bool IsHitCollision = false;
    private Vector3 FollowEffectStartPos = Vector3.zero;
    private float AdditionEffectScale = 0f;
    private float XVelocity = 0f;
    private float ZVelocity = 0f;
    //-------------------------------初期化、行動イベント-------------------------------
    //初期化
    protected override void DoInit(Vector3 pos, Vector3 angle, string seFileName)
    {
        this.transform.localPosition = pos;
        IsFailedDestroy = false;
        //食べ物生成
        var turnFoodNum = UnityEngine.Random.Range(0, FoodObjects.Length);
        for (int i = 0; i < FoodObjects.Length; i++)
        {
            if (i != turnFoodNum)
            {
                FoodObjects[i].SetActive(false);
            }
        }
        if (!string.IsNullOrEmpty(seFileName) && SeController != null)
        {
            SeController.SetSeFileName(seFileName);
        }
    }
    private void Update()
    {
        if (!ObjectAnimator.enabled)
        {
            UpdateFoodInhale();
        }
        if (FollowObj != null)
        {
            UpdateAdditionEffectTransform();
        }
    }

    protected override void DoSuccess()
    {
    }

    protected override void DoFailed()
    {
    }

    protected override void DoOnCollision(HitCollsionType colType, GameObject targetObj = null)
    {
        if (!IsHitCollision)
        {
            if (colType == HitCollsionType.ArtistYoukai)
            {
                if (ArtistCollisionHitEvent != null)
                {
                    ArtistCollisionHitEvent();
                }
                Success(0);
                // Turning the collider off stops further hits once this one is handled.
                Collision.enabled = false;
                //取り巻きに当たっていたら、取り巻きに追従する
                if (targetObj != null && TargetFollowEffect != null)
                {
                    FollowObj = targetObj;
                    FollowEffectStartPos = TargetFollowEffect.transform.localPosition;
                    var col = targetObj.GetComponent<ArtistYoukaiCollision>();
                    // The follow effect's scale is read from the target's collision component at
                    // hit time and reapplied every frame.
                    AdditionEffectScale = col.AdditionEffectScale;
                }
            }
            else if (colType == HitCollsionType.BossAttack)
            {
                if (BossAreaAttackCollisionHitEvent != null)
                {
                    BossAreaAttackCollisionHitEvent(0);
                }
                ObjectAnimator.SetTrigger(InhaleTriggerName);
                Collision.enabled = false;
            }
            else
            {
                // Any other collision type ends the food the way DoEnd does; the flag is still
                // false here, so DoEnd's trigger fires.
                DoEnd();
            }
            // Set after every branch, so each food handles only its first collision.
            IsHitCollision = true;
        }
    }

    protected override void DoEnd()
    {
        // Skipped once a collision was handled, so an end request never overrides an inhale or
        // success already started.
        if (!IsHitCollision)
        {
            ObjectAnimator.SetTrigger(EndTriggerName);
            Collision.enabled = false;
            IsHitCollision = true;
        }
    }

    //-------------------------------食べ物吸い込み更新-------------------------------
    private void UpdateFoodInhale()
    {
        //一定時間で初期化更新
        CurrentInhaleTime = Mathf.Clamp01(CurrentInhaleTime += Time.deltaTime);
        Vector3 localPos = this.transform.localPosition;
        // XVelocity and ZVelocity carry the damping state between frames; speed is capped at
        // InhaleMoveSpeed.
        localPos.x = Mathf.SmoothDamp(localPos.x, BossPosition.x, ref XVelocity, InhaleTime, this.InhaleMoveSpeed, CurrentInhaleTime);
        localPos.z = Mathf.SmoothDamp(localPos.z, BossPosition.z, ref ZVelocity, InhaleTime, this.InhaleMoveSpeed, CurrentInhaleTime);
        this.transform.localPosition = localPos;
        if (CurrentInhaleTime >= 1f)
        {
            if (BossAreaAttackCollisionHitEvent != null)
            {
                // Reports 1 on completion, where the boss-attack hit reported 0, then destroys the
                // food.
                BossAreaAttackCollisionHitEvent(1);
            }
            Destroy(this.gameObject);
        }
    }

    //-------------------------------追加で生成するエフェクト更新-------------------------------
    private void UpdateAdditionEffectTransform()
    {
        // Places the effect in world space at the target plus the offset stored at hit time, then
        // raises its local y by a shared landing offset and applies a uniform scale.
        TargetFollowEffect.transform.position = FollowObj.transform.position + FollowEffectStartPos;
        var followEffectPos = TargetFollowEffect.transform.localPosition;
        followEffectPos.y += AppealWazaAttack.LandingEffectAddPosY;
        TargetFollowEffect.transform.localScale = Vector3.one * AdditionEffectScale;
        TargetFollowEffect.transform.localPosition = followEffectPos;
    }
}
