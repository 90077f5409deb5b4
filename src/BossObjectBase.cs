/*
 * Abstract base for boss-stage objects that are resolved by a success, optionally with a flick
 * direction, or by a failure. Subclasses fill in the Do* hooks, and this class fires the matching
 * Success or Failed trigger on the shared Animator. Init must run first, because it stores the
 * collision callbacks that OnTriggerEnter checks before routing a hit to DoOnCollision. When an
 * animation event disables the Animator, FlickUpdate takes over and moves a target along two
 * curves for one second in the stored direction.
 */
using UnityEngine;

public abstract class BossObjectBase : StageCollisionBase
{
    //  OnCollisonのタグ判定?
    protected enum HitCollsionType
    {
        ArtistYoukai = 0,
        BossAttack,
        Obj,
    }

    public enum FlickDirection
    {
        /// <summary>
        /// None is -1 so Right to Down map to the ints 0 to 3 passed to Success. Max equals the
        /// number of real directions.
        /// </summary>
        None = -1,
        Right,
        Up,
        Left,
        Down,
        Max,
    }

    //  コールバック
    public delegate void OnCollisionEvent();
    public delegate void OnCollisionEventAreaAttack(int callType);

    [SerializeField] protected Animator ObjectAnimator;

    protected bool IsFailedDestroy = false;

    private string SuccessTriggerName = "Success";
    private string FailedTriggerName = "Failed";
    protected string EndTriggerName = "End";

    protected float CurrentFlickTime;
    protected FlickDirection FlickDirectionValue = FlickDirection.None;
    /// <summary>
    /// Both default curves run linearly from 0 to 10 over one second, so a full flick moves 10
    /// units up and 10 units sideways.
    /// </summary>
    protected AnimationCurve FlickPosXZCurve = AnimationCurve.Linear(0.0f, 0.0f, 1.0f, 10.0f);
    protected AnimationCurve FlickPosYCurve = AnimationCurve.Linear(0.0f, 0.0f, 1.0f, 10.0f);

    protected OnCollisionEvent ArtistCollisionHitEvent;
    protected OnCollisionEventAreaAttack BossAreaAttackCollisionHitEvent;

    /// <summary>
    /// Bounds on x and z, in world space, for the explosions SetActiveExplosions leaves on. y is
    /// ignored.
    /// </summary>
    private readonly Vector3 ExplosionMaxPosition = new Vector3(3.0f, 0.0f, 2.2f);
    private readonly Vector3 ExplosionMinPosition = new Vector3(-3.0f, 0.0f, -1.0f);

    protected abstract void DoInit(Vector3 pos, Vector3 angle, string seFileName);
    protected abstract void DoSuccess();
    protected abstract void DoFailed();
    protected abstract void DoOnCollision(HitCollsionType colType, GameObject targetObj = null);
    protected abstract void DoEnd();

    internal void Init(Vector3 pos, Vector3 angle, OnCollisionEvent artistCollisionEvent, OnCollisionEventAreaAttack bossAreaAttackCollisionEvent, string seFileName = "")
    {
        // Callbacks are stored before DoInit so the subclass setup can already use them.
        ArtistCollisionHitEvent = artistCollisionEvent;
        BossAreaAttackCollisionHitEvent = bossAreaAttackCollisionEvent;
        DoInit(pos, angle, seFileName);
    }

    internal void Success(int flickDirection = 0)
    {
        // Passing -1 keeps the earlier direction. The default 0 means Right.
        if (flickDirection != (int)FlickDirection.None)
        {
            FlickDirectionValue = (FlickDirection)flickDirection;
        }
        DoSuccess();
        ObjectAnimator.SetTrigger(SuccessTriggerName);
    }

    //  そのオブジェクトを完全にDestroyしたい場合はtrueを返す
    internal bool Failed()
    {
        DoFailed();
        ObjectAnimator.SetTrigger(FailedTriggerName);
        // Read after DoFailed, so a subclass can decide there whether the object is destroyed.
        return IsFailedDestroy;
    }

    void OnTriggerEnter(Collider col)
    {
        // The checks are an else-if chain, so one contact produces at most one collision type. An
        // artist hit is only checked when an artist callback was given.
        if (ArtistCollisionHitEvent != null && GetIsEnableItem(col.gameObject))
        {
            //  アーティストのオブジェクトに当たった時
            DoOnCollision(HitCollsionType.ArtistYoukai, col.gameObject);
        }
        else if (GetIsAreaAttack(col.gameObject) && GetIsEnableAreaAttackObjHit(col.gameObject))
        {
            //  範囲攻撃にあたった時
            DoOnCollision(HitCollsionType.BossAttack);
        }
        else if (GetIsObjAttack(col.gameObject))
        {
            //  地面にあたった時
            DoOnCollision(HitCollsionType.Obj);
        }
    }

    //  ジャンル:その他の際にデータベースから再生時間が削らされるので、再生時間を終端に再生するためのメソッド
    internal void End()
    {
        DoEnd();
    }

    protected void SetAttackInfo(StageCollisionAttackInfo[] attackInfos)
    {
        // The shared counter goes up once per call, so every info in the array gets the same new
        // attack number.
        ++AudienceYoukaiManager.AttackNumber;
        for (int i = 0; i < attackInfos.Length; ++i)
        {
            attackInfos[i].SetObjAttackInfo(AudienceYoukaiManager.AttackNumber);
        }
    }

    //  爆発用
    protected void SetActiveExplosions(GameObject[] explosions)
    {
        // Example: an explosion at x 3.5 is turned off, while one at x 3.0, z 2.2 stays on, since
        // the bounds are inclusive.
        for (int i = 0; i < explosions.Length; ++i)
        {
            if (GetInRange(explosions[i].transform.position.x, ExplosionMinPosition.x, ExplosionMaxPosition.x) &&
                GetInRange(explosions[i].transform.position.z, ExplosionMinPosition.z, ExplosionMaxPosition.z))
            {
                continue;
            }

            explosions[i].SetActive(false);
        }
    }

    protected bool GetInRange(float value, float min, float max)
    {
        float clamp = Mathf.Clamp(value, min, max);
        // True when clamping leaves the value unchanged, that is, min ≤ value ≤ max.
        return value == clamp;
    }

    protected void FlickUpdate(GameObject targetObj)
    {
        // Nothing moves while the Animator is still enabled. Movement starts only after
        // DisableAnimatorFromAnimationEvent.
        if (ObjectAnimator.enabled) return;

        CurrentFlickTime += Time.deltaTime;
        // Time is clamped at 1, so after one second the target stays at the curves' end values.
        CurrentFlickTime = Mathf.Clamp01(CurrentFlickTime);

        Vector3 pos = targetObj.transform.localPosition;
        pos.y = FlickPosYCurve.Evaluate(CurrentFlickTime);
        float flickPosXZValue = FlickPosXZCurve.Evaluate(CurrentFlickTime);
        // Right moves toward -x, Left toward +x, Up toward -z, Down toward +z, all in local space.
        // None leaves x and z alone, but y still follows its curve.
        switch (FlickDirectionValue)
        {
            case FlickDirection.Right:
                pos.x = -flickPosXZValue;
                break;

            case FlickDirection.Up:
                pos.z = -flickPosXZValue;
                break;

            case FlickDirection.Left:
                pos.x = flickPosXZValue;
                break;

            case FlickDirection.Down:
                pos.z = flickPosXZValue;
                break;
        }
        targetObj.transform.localPosition = pos;
    }

    /// <summary>
    /// Meant to be called by name from an animation event. Switching the Animator off hands
    /// movement over to FlickUpdate.
    /// </summary>
    internal void DisableAnimatorFromAnimationEvent()
    {
        ObjectAnimator.enabled = false;
    }
}
