/*
 * Drives one audience youkai through its whole cycle. It walks to an assigned panel, fires shots
 * when a tap is scored, gets knocked back by damage, and shrinks into a down effect when down.
 * Init must run before anything else: it wires the model, renderers, callbacks and height offsets,
 * then sets IsInit, which gates Update. Each frame Update picks one branch from YoukaiStatus,
 * IsKnockBack and IsDown, all shared with the base class. Other code starts actions through
 * SetMoveTargetPanel, SetDamageMovePosition and SetTapScore, and SetInitSetting resets the visuals
 * for reuse.
 */
using UnityEngine;
using System.Collections.Generic;

public class AudienceYoukaiOne : AudienceYoukaiBase
{
    /// <summary>
    /// Seconds spent in Attack status. UpdateAttack switches back to Move once this reaches
    /// AttackTime.
    /// </summary>
    internal float								CurrentAttackTime;

    private Vector3 								MoveStartPos = Vector3.zero;
    private Vector3 								MoveTargetPos = Vector3.zero;
    private Vector3                             DamageMoveTargetPos = Vector3.zero;
    /// <summary>
    /// Shapes the walk speed over normalized move time. Init adds a key at 0.3 with value 1, so
    /// speed reaches full by 0.3 and stays near full after that.
    /// </summary>
    private readonly AnimationCurve				SpeedCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
    /// <summary>
    /// Outward half of the knockback in seconds. UpdateDamageMove multiplies elapsed time by 5,
    /// which matches these 0.2 s halves.
    /// </summary>
    private readonly float						DamageMoveTime = 0.2f;
    private readonly float						DamageMoveReturnTime = 0.2f;
    /// <summary>
    /// Degrees per second that UpdateMoveAngle may turn the model.
    /// </summary>
    private readonly float						RotateSpped = 360.0f;
    /// <summary>
    /// Target yaw is clamped to ±50°, and any yaw of 110° or more is replaced with 0 (see
    /// GetTargetAngleY).
    /// </summary>
    private readonly float						RotateLimit = 50.0f;
    private readonly float						RotateResetValue = 110.0f;
    /// <summary>
    /// At the end of the shrink the scale is 1 - 1/2.5 = 0.6 of the starting scale.
    /// </summary>
    private readonly float						ScaleDownValue = 2.5f;
    private readonly float						ScaleDownStartTime = 0.8f;
    private readonly float						ScaleDownTime = 0.2f;
    private readonly float						HitodamaStartTime = 1.4f;
    private readonly float						DownTime = 1.5f;
    private readonly float						AttackTime = 2.0f;
    private readonly float						StanderdEffectPosY = 0.8f;
    private readonly float						StanderdDamageScorePosY = 1.0f;
    /// <summary>
    /// While true, UpdateMove is skipped and UpdateDamageMove drives the position.
    /// </summary>
    private bool                                IsKnockBack;
    private bool                                IsInit;
    /// <summary>
    /// Set after the first move finishes, so the move sound plays only on later moves.
    /// </summary>
    private bool                                IsEndInitMove;

    /// <summary>
    /// 初期化
    /// </summary>
    internal void Init (
        StageCollisionBase.CreateScoreOnceEvent scoreCallback,
        StageCollisionBase.GetHpDamageEvent hpCallback,
        StageCollisionBase.GetHpDamagePercentEvent hpDamagePercentCallback,
        GameObject youkaiObj,
        GameObject waistObj,
        float heightAdjust,
        float scale)
    {
        if (YoukaiObj != null) {
            StartYoukaiScale = YoukaiObj.transform.localScale;
        }

        // Adds full speed at 0.3 to the ease-in-out curve, so a move accelerates over its first
        // 0.3 of curve time.
        SpeedCurve.AddKey(new Keyframe(0.3f, 1.0f));

        YoukaiMaterialColorController = gameObject.GetComponent<MaterialColorController>();
        if(YoukaiMaterialColorController == null)
        {
            Debug.LogWarning(this.gameObject.name + "  MaterialColorController is null");
        }

        CapsuleCollider collider = gameObject.GetComponent<CapsuleCollider>();
        // The collider radius is kept in the base-class field ColliderRadius.
        ColliderRadius = collider.radius;

        DownEffect.SetActive(false);

		if(DownSmoke != null)
		{
        	DownSmoke.SetActive(false);
		}

        StageCollisionBase.CreateScoreOnceCallback = scoreCallback;
        StageCollisionBase.GetHpDamageCallback = hpCallback;
        StageCollisionBase.GetHpDamagePercentCallback = hpDamagePercentCallback;

        YoukaiObj = youkaiObj;
        StartYoukaiScale = YoukaiObj.transform.localScale;
        AudienceYoukaiAnimator = YoukaiObj.GetComponent<Animator>();

        // Only direct children of the model's "output" child whose names contain "skin" are
        // collected. Their colors become the base colors that SetInitSetting later restores.
        GameObject youkaiMesh = YoukaiObj.transform.Find("output").gameObject;
        List<SkinnedMeshRenderer> skins = new List<SkinnedMeshRenderer>();

        foreach(Transform mesh in youkaiMesh.transform)
        {
            if(mesh.name.Contains("skin"))
            {
                skins.Add(mesh.GetComponent<SkinnedMeshRenderer>());
            }
        }

        // Hands the collected renderers to the color controller, which records their current
        // colors as the base. This uses the controller found above.
        YoukaiMaterialColorController.SetSkinnedMeshRenderers(skins.ToArray());

        for(int i = 0; i < HitEffectAddPosYs.Length; i++)
        {
            // Every hit-effect Y offset gets the same height-scaled value. For example,
            // heightAdjust 1.5 gives 0.8 × 1.5 = 1.2.
            HitEffectAddPosYs[i] = StanderdEffectPosY * heightAdjust;
        }

        WaistObj = waistObj;
        DamageScoreAddPosY = StanderdDamageScorePosY * heightAdjust;
        Scale = scale;

        // Update returns early until this is set, so no movement or animation runs before Init.
        IsInit = true;
    }



    /// <summary>
    /// 更新
    /// </summary>
    private void Update()
    {
        if(!IsInit)
        {
            return;
        }


        // While down, only the down animation runs; movement, attack timing and turning all stop.
        if(!IsDown)
        {
            switch (YoukaiStatus)
            {
                case AttackModeDefine.AudienceYoukaiStatus.Move:
                    // A knockback pauses the walk but leaves the move timer as it is, so the walk
                    // continues after the knockback ends.
                    if (!IsKnockBack)
                    {
                        UpdateMove();
                    }
                    break;

                case AttackModeDefine.AudienceYoukaiStatus.Attack:
                    UpdateAttack();
                    break;
            }

            if (IsKnockBack)
            {
                UpdateDamageMove();
            }

            // Runs every frame while not down. It turns toward the move target while moving and
            // back to yaw 0 otherwise.
            UpdateMoveAngle();
        }
        else
        {
            UpdateDown();
        }
    }



    /// <summary>
    /// 当たり判定
    /// </summary>
    private void OnCollisionStay(Collision other)
    {
        // Pushes apart from another audience youkai through the base MovePressed.
        if (GetIsAudienceYoukai(other.gameObject))
        {
            MovePressed(other, 1.0f);
        }

        // Only a wall touched during an active move can stop the youkai.
        if (YoukaiStatus == AttackModeDefine.AudienceYoukaiStatus.Move && CurrentMoveTime > 0.0f && GetIsWall(other.gameObject))
        {
			float moveTargetAngle = GetAim (MoveTargetPos, PrevMovePos);
			float collideObjAngle = GetAim (other.transform.localPosition, PrevMovePos);

			// Stops only when the wall lies within ±MoveStopWallAngle of the move direction, both
			// angles taken from the move start point. A wall off to the side leaves the walk
			// going.
			if (collideObjAngle > moveTargetAngle - MoveStopWallAngle && collideObjAngle < moveTargetAngle + MoveStopWallAngle) {
				YoukaiStatus = AttackModeDefine.AudienceYoukaiStatus.None;
				SetTriggerAnim ("Stand");

                CurrentMoveTime = 0.0f;
            }
        }
    }



    /// <summary>
    /// タップ時の得点を設定
    /// </summary>
    internal void SetTapScore (MusicGameBase.ScoreResult score)
    {
        // AttackNumber is read through the manager's type name, so every audience youkai shares
        // and increments the same counter. Each shot gets the next number.
        AudienceYoukaiManager.AttackNumber++;

        // Each tap spawns a new copy of the shot object, fired from this youkai's local position
        // with Low power and the Normal type.
        GameObject attackCopy = Instantiate<GameObject> (StageAudienceAttack.gameObject);
        StageAudienceYoukaiAttack attack = attackCopy.GetComponent<StageAudienceYoukaiAttack>();

		attack.Firing (transform.localPosition,
			AttackModeDefine.MusicInpactPower.Low, 
			AudienceYoukaiManager.AttackNumber,
			score,
			AttackModeDefine.AudienceAttackType.Normal,
			ArrayIndex);
		// Raises the shot's arc according to the row of the panel this youkai is heading to.
		attack.SetStartPosYAdjustment (MoveTargetPanel);

		attackCopy.SetActive (true);

        // A muzzle flash is parented to this youkai at local (0, 1.5, 0.8), so it follows the
        // body.
        GameObject attackMazle = Instantiate<GameObject>(StageAudienceAttackMazle);

        attackMazle.transform.SetParent(gameObject.transform);
        attackMazle.transform.localPosition = new Vector3(0, 1.5f, 0.8f);
        attackMazle.transform.localEulerAngles = Vector3.zero;
        attackMazle.SetActive(true);

        // The attack animation is skipped while down or stopped, but the shot is still fired.
        if (!IsDown && YoukaiStatus != AttackModeDefine.AudienceYoukaiStatus.Stop) {
            SetTriggerAnim ("Attack");
        }
    }

    /// <summary>
    /// 動いていく
    /// </summary>
    private void UpdateMove ()
    {
        // A move timer of zero or less marks the start of a new leg. It records the distance to
        // the target and the start point, and clears the offset accumulated so far.
        if (CurrentMoveTime <= 0.0f) {
            PrevMoveDistance = GetDistance (MoveTargetPos);
            PrevMovePos = transform.localPosition;
            CurrentTotalAddPos = Vector3.zero;

            if(IsEndInitMove)
            {
                Singleton<SoundManager>.Instance.PlaySe(SoundDefine.SeNameAtkMoveAudience);
            }
        }

        // The timer is held at 1 after reaching it, though one frame can push it slightly past 1
        // before the hold applies.
        CurrentMoveTime = CurrentMoveTime >= 1 ? 1 : CurrentMoveTime + Time.deltaTime;
        // Update calls this only in Move status, so AudienceMoveSpeed is the speed used there. It
        // is scaled per second and then by the curve value.
        float moveSpeed = YoukaiStatus == AttackModeDefine.AudienceYoukaiStatus.Move ? AttackModeDefine.AudienceMoveSpeed : DamageMoveTime;
        moveSpeed *= Time.deltaTime;

        Vector3 moveAdd = GetMovePosAdd(MoveTargetPos, moveSpeed * SpeedCurve.Evaluate(CurrentMoveTime));
        CurrentTotalAddPos += moveAdd;

        var rig = gameObject.GetComponent<Rigidbody>();
        // The step is applied through the Rigidbody, starting from the current world position.
        rig.MovePosition(this.transform.position + moveAdd);

        float moveTargetDistance = GetDistance (MoveTargetPos);
		float prevMoveDistanceBuff = GetDistance (PrevMovePos + CurrentTotalAddPos, PrevMovePos);

		// The leg ends when within 0.1 of the target or when the summed steps exceed the starting
		// distance. For example, a start 3 units away ends once the summed offset measures more
		// than 3.
		if (moveTargetDistance <= 0.1f || prevMoveDistanceBuff > PrevMoveDistance) {
			YoukaiStatus = AttackModeDefine.AudienceYoukaiStatus.None;
			SetTriggerAnim ("Stand");
            CurrentMoveTime = 0.0f;
			IsEndInitMove = true;
        }
    }

    /// <summary>
    /// 移動している時の角度を更新
    /// </summary>
    private void UpdateMoveAngle ()
    {
        // Any status other than Move turns the model back toward yaw 0.
        float angle = 0.0f;

        if (YoukaiStatus == AttackModeDefine.AudienceYoukaiStatus.Move) {
            angle = GetTargetAngleY ();
        }

        // MoveTowardsAngle takes the shortest way round. At 60 fps and 360°/s the turn is at most
        // 6° per frame.
        YoukaiObj.transform.localEulerAngles = new Vector3 (0.0f, Mathf.MoveTowardsAngle (YoukaiObj.transform.localEulerAngles.y, angle, RotateSpped * Time.deltaTime), 0.0f);
    }

    /// <summary>
    /// ダメージを受けた時に後退
    /// </summary>
    private void UpdateDamageMove ()
    {
        CurrentDamageMoveTime += Time.deltaTime;

        Vector3 pos = Vector3.zero;

        // The timer is clamped to the full 0.4 s, so the last frame lands exactly on the start
        // point.
        if (CurrentDamageMoveTime >= DamageMoveTime + DamageMoveReturnTime) {
            CurrentDamageMoveTime = DamageMoveTime + DamageMoveReturnTime;
        }

        // For 0 to 0.2 s, position moves from the start to the knockback target, with t × 5
        // reaching 1 at 0.2 s. Z is never allowed below -8.8.
        if (CurrentDamageMoveTime <= DamageMoveTime) {

            pos = Vector3.Lerp(MoveStartPos, DamageMoveTargetPos, CurrentDamageMoveTime * 5.0f);

            //ついたて戻れないように
            if(pos.z <= -8.8f)
            {
                pos.z = -8.8f;
            }
        }
        else {
            // For 0.2 to 0.4 s it moves back from the knockback target to the start. For example,
            // at 0.3 s the lerp factor is 0.5.
            pos = Vector3.Lerp (DamageMoveTargetPos, MoveStartPos, (CurrentDamageMoveTime - DamageMoveTime) * 5.0f);
        }

        var rig = gameObject.GetComponent<Rigidbody>();
        rig.MovePosition(pos);

        // Ending the knockback clears IsKnockBack, so UpdateMove resumes on the next frame.
        if (CurrentDamageMoveTime >= DamageMoveTime + DamageMoveReturnTime) {
            CurrentDamageMoveTime = 0.0f;
            IsKnockBack = false;
        }
    }

    /// <summary>
    /// 攻撃モード
    /// </summary>
    private void UpdateAttack()
    {
        CurrentAttackTime += Time.deltaTime;

        // After AttackTime (2 s) in Attack status, the youkai goes back to moving.
        if(CurrentAttackTime >= AttackTime)
        {
            CurrentAttackTime = 0.0f;
            YoukaiStatus = AttackModeDefine.AudienceYoukaiStatus.Move;
        }
    }

    /// <summary>
    /// ダウン時
    /// </summary>
    private void  UpdateDown()
    {
        // Once the timer reaches DownTime (1.5 s) it is held there and nothing more happens.
        if(CurrentDownTIme >= DownTime)
        {
            return;
        }

        CurrentDownTIme += Time.deltaTime;

        if(CurrentDownTIme >= DownTime)
        {
            CurrentDownTIme = DownTime;
        }

        // Shrinking runs from 0.8 s. At 1.4 s the model is hidden and the down effect is shown.
        if(CurrentDownTIme >= ScaleDownStartTime)
        {
            CheckYoukaiScaleDown();
        }

        if (CurrentDownTIme >= HitodamaStartTime) {
            DownEffect.SetActive(true);
            YoukaiObj.SetActive(false);
        }
    }

    /// <summary>
    /// 足元をチェックして拡縮
    /// </summary>
    private void CheckYoukaiScaleDown()
    {
        // Time since the shrink began, capped at ScaleDownTime (0.2 s).
        float scaleDownTime = CurrentDownTIme - ScaleDownStartTime;

        if(scaleDownTime >= ScaleDownTime)
        {
            scaleDownTime = ScaleDownTime;
            // This branch runs on every frame after the shrink ends, so smoke activation and the
            // sound happen only on the first of those frames.
            if(!DownSmoke.activeSelf)
            {
                DownSmoke.SetActive(true);

                SoundManager sound = Singleton<SoundManager>.Instance;
                sound.PlaySe(SoundDefine.SeNumber.NewStageSmoke);
            }
        }

        // Scale is start × (1 − t / 0.2 / 2.5). For example, t = 0.1 gives 0.8 of the start and t
        // = 0.2 gives 0.6.
        YoukaiObj.transform.localScale = StartYoukaiScale * (1 - scaleDownTime / ScaleDownTime / ScaleDownValue);
    }

    /// <summary>
    /// 初期化時の設定
    /// </summary>
    internal void SetInitSetting()
    {
        // Puts the visuals back to their pre-down state: effects off, base colors, original scale,
        // copied hit effect removed, model shown.
        DownEffect.SetActive(false);
        DownSmoke.SetActive(false);

        if(YoukaiMaterialColorController != null)
        {
            YoukaiMaterialColorController.SetMaterialColorBase();
        }

        YoukaiObj.transform.localScale = StartYoukaiScale;

        if (HitEffectCopied != null) {
            Destroy (HitEffectCopied);
        }

        YoukaiObj.SetActive(true);
    }

    /// <summary>
    /// 移動に必要なターゲットを設定
    /// </summary>
    internal void SetMoveTargetPanel(Vector2 targetPanel)
    {
        MoveTargetPanel = targetPanel;

        // Target = reference + (x × horizontal step, 0, −y × vertical step). For example, panel
        // (1, 2) moves one horizontal step along +x and two vertical steps along −z.
        MoveTargetPos = AttackModeDefine.AudienceReferencePos;
        MoveTargetPos -= new Vector3(-targetPanel.x * AttackModeDefine.AudienceHorizontalMoveValue, 0,
                                      targetPanel.y * AttackModeDefine.AudienceVerticalMoveValue);

        MoveStartPos = transform.localPosition;
        // A zero timer makes the next UpdateMove start a fresh leg toward this target.
        CurrentMoveTime = 0;
    }

    /// <summary>
    /// ダメージ移動
    /// </summary>
    internal void SetDamageMovePosition()
    {
        MoveStartPos = transform.localPosition;
        // The knockback target is 0.25 units along −z from the current local position.
        DamageMoveTargetPos = MoveStartPos + Vector3.back / 4.0f;
        CurrentDamageMoveTime = 0.0f;
        // Setting this hands the position over to UpdateDamageMove for the next 0.4 s.
        IsKnockBack = true;
    }

	/// <summary>
	/// 角度を設定
	/// </summary>
    private float GetTargetAngleY()
    {
        // The model is turned with LookAt only to read the yaw, then its original angles are
        // restored. Only the return value changes the rotation.
        Vector3 angle = YoukaiObj.transform.localEulerAngles;
        Vector3 pos = MoveTargetPos;
        // The target is taken at this object's own height, so the look direction stays flat.
        pos.y = transform.position.y;
        YoukaiObj.transform.LookAt(pos);

        Vector3 lookAtAngle = YoukaiObj.transform.localEulerAngles;
        YoukaiObj.transform.localEulerAngles = angle;

        // Converts 0..360 to −180..180. For example, 200 becomes −160, which is at least 110 in
        // size and so resets to 0. A yaw of 70 is clamped to 50.
        float rotateAngleY = lookAtAngle.y > 180 ? lookAtAngle.y - 360 : lookAtAngle.y;

        if (System.Math.Abs(rotateAngleY) >= RotateResetValue)
        {
            rotateAngleY = 0;
        }

        lookAtAngle.y = Mathf.Clamp(rotateAngleY, -RotateLimit, RotateLimit);

        return lookAtAngle.y;
    }

    /// <summary>
    /// ノックバックしているか
    /// </summary>
    internal bool GetIsKnockBack()
    {
        return IsKnockBack;
    }

    /// <summary>
    /// ダメージ移動するか
    /// </summary>
    internal bool GetIsDamageMove()
    {
        // True once damage summed since the last reset reaches the given percent of max HP. For
        // example, MaxHp 200 and threshold 25 give 50.
        return PrevMoveAccumulationDamage >= YoukaiData.MaxHp * (YoukaiData.DamageMoveHpThreshold / 100.0f);
    }

    /// <summary>
    /// ダメージの累計をリセット
    /// </summary>
    internal void ResetMoveAccumulationDamage()
    {
        PrevMoveAccumulationDamage = 0f;
    }

	/// <summary>
	/// 角度を取得
	/// </summary>
	private float GetAim(Vector3 p1, Vector3 p2) {
		// dy holds the x difference and dx the z difference, each taken as p2 minus p1. The result
		// is Atan2(z, x) of that offset in degrees, from −180 to 180.
		float dy = p2.x - p1.x;
		float dx = p2.z - p1.z;
		float rad = Mathf.Atan2(dx, dy);
		float degree = rad * Mathf.Rad2Deg;

		return degree;
	}
}
