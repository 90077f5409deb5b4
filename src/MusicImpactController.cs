/*
 * Moves a projectile effect from a youkai toward a target and turns it into a blast. Init places
 * the bullet at the youkai's start offset, wires every bullet collision to OnHitBullet and stamps
 * attack info on bullet and blast collisions; Update does nothing before Init. Each frame, the
 * Type's flags in the shared property table decide which of aiming, straight movement, scaling and
 * per-child collision movement run, until BulletBlast ends the bullet. UpdateLifeTime decides by
 * Type when the whole object is destroyed.
 */
using System;
using UnityEngine;

public class MusicImpactController : MonoBehaviour
{
	[SerializeField]
	private MusicImpactPropertyDefine.MoveType Type = MusicImpactPropertyDefine.MoveType.Curve;
	private GameObject TargetObj;
	[SerializeField]
	private GameObject MusicImpactRootObj;
	[SerializeField]
	private MusicImpactPropertyDefine.Bullet Bullet;
	[SerializeField]
	private MusicImpactPropertyDefine.Blast Blast;
	[SerializeField]
	private GameObject Mazul;
	/// <summary>
	/// Bullet.StartPosition offset by the youkai's local position. It is recomputed every frame
	/// while IsStartPositionUpdate is set.
	/// </summary>
	private Vector3 StartPositionFix;
	[SerializeField]
	private GameObject ScalingObj;
	[SerializeField]
	private float DestroyTime = 2f;
	[SerializeField]
	private float BulletDistanceFromScaleOnce;
	private Vector3 CurrentPosition = Vector3.zero;
	/// <summary>
	/// Counts from Init for the whole object and is not reset by the blast.
	/// </summary>
	private float CurrentLifeTime;
	private readonly float ProgressionRateAdjust = 1.2f;
	private readonly float ProgressSubPosYAdjust = 1.2f;
	private bool IsInit;
	private bool IsBlastActive;
	private bool IsEndBullet;
	private GameObject Youkai;
	private bool IsStartPositionUpdate;
	/// <summary>
	/// Static, so every instance shares one table. The first Init to run fills it.
	/// </summary>
	private static MusicImpactPropertyData PropertyData = new MusicImpactPropertyData();

	internal void Init(GameObject youkai, GameObject targetObj, AttackModeDefine.MusicInpactPower power, AttackModeDefine.MusicImpactType musicImpactType, int attackNumber, int arrayYoukaiIndex)
	{
		if (!PropertyData.IsInit)
		{
			PropertyData.Init();
		}
		this.Youkai = youkai;
		if (this.Blast.Obj != null)
		{
			this.Blast.Obj.SetActive(false);
		}
		// SetAddStartPos must run before this line to shift the initial start point.
		this.StartPositionFix = this.Bullet.StartPosition + this.Youkai.transform.localPosition;
		this.MusicImpactRootObj.transform.localPosition = Vector3.zero;
		this.TargetObj = targetObj;
		if (this.Mazul != null)
		{
			this.Mazul.transform.localPosition = this.StartPositionFix;
		}
		this.CurrentPosition = this.StartPositionFix;
		this.Bullet.Obj.transform.localPosition = this.StartPositionFix;
		for (int i = 0; i < this.Bullet.BulletChildren.Length; i++)
		{
			for (int j = 0; j < this.Bullet.BulletChildren[i].Collisions.Length; j++)
			{
				// Every collision reports hits through OnHitBullet, which blasts only if the Type
				// allows it.
				this.Bullet.BulletChildren[i].Collisions[j].Init(new MusicImpactBulletCollision.OnHitEvent(this.OnHitBullet));
				StageCollisionAttackInfo attackInfo = this.Bullet.BulletChildren[i].Collisions[j].GetComponent<StageCollisionAttackInfo>();
				if (attackInfo != null)
				{
					attackInfo.SetAttackInfo(attackNumber, musicImpactType, power, arrayYoukaiIndex);
				}
				else
				{
					Debug.LogWarning("StageCollisionAttackInfo is Null!!!");
				}
			}
			// Starting effect positions, later used as the per-frame base in MoveCollisions.
			this.Bullet.BulletChildren[i].PrevPos = this.Bullet.BulletChildren[i].Effect.transform.localPosition;
		}
		for (int k = 0; k < this.Blast.BlastChildren.Length; k++)
		{
			for (int l = 0; l < this.Blast.BlastChildren[k].Collisions.Length; l++)
			{
				StageCollisionAttackInfo blastAttackInfo = this.Blast.BlastChildren[k].Collisions[l].GetComponent<StageCollisionAttackInfo>();
				if (blastAttackInfo != null)
				{
					blastAttackInfo.SetAttackInfo(attackNumber, musicImpactType, power, arrayYoukaiIndex);
				}
				else
				{
					Debug.LogWarning("StageCollisionAttackInfo is Null!!!");
				}
			}
		}
		if (MusicImpactController.PropertyData.GetPropertyData(this.Type).IsEnableAimBullet)
		{
			this.AimBullet(true);
		}
		if (MusicImpactController.PropertyData.GetPropertyData(this.Type).IsEnableScalingBullet)
		{
			Vector3 localScale = this.ScalingObj.transform.localScale;
			// A z scale of zero makes a scaling bullet start with no length. ScalingBullet
			// stretches it afterwards.
			localScale.z = 0f;
			this.ScalingObj.transform.localScale = localScale;
		}
		this.IsInit = true;
	}

	private void Update()
	{
		if (!this.IsInit)
		{
			return;
		}
		this.UpdateLifeTime();
		if (!this.IsEndBullet)
		{
			if (this.IsStartPositionUpdate)
			{
				this.StartPositionUpdate();
			}
			if (MusicImpactController.PropertyData.GetPropertyData(this.Type).IsEnableAimBullet)
			{
				this.AimBullet(false);
			}
			if (MusicImpactController.PropertyData.GetPropertyData(this.Type).IsEnableMoveBullet)
			{
				this.MoveBullet();
			}
			if (MusicImpactController.PropertyData.GetPropertyData(this.Type).IsEnableScalingBullet)
			{
				this.ScalingBullet();
			}
			if (MusicImpactController.PropertyData.GetPropertyData(this.Type).IsEnableMoveBulletCollision)
			{
				this.MoveCollisions();
			}
		}
	}

	private void UpdateLifeTime()
	{
		this.CurrentLifeTime += Time.deltaTime;
		switch (this.Type)
		{
			case MusicImpactPropertyDefine.MoveType.Through:
			case MusicImpactPropertyDefine.MoveType.Scaling:
				// Through and Scaling are destroyed at DestroyTime whatever the bullet is doing.
				this.CheckLifeTime();
				break;
			case MusicImpactPropertyDefine.MoveType.Curve:
				// A Curve bullet lives until it blasts. The destroy check then compares the total
				// lifetime, not the time since the blast: with DestroyTime 2, a blast at 1.5 s
				// leaves 0.5 s.
				if (this.IsBlastActive)
				{
					this.CheckLifeTime();
				}
				break;
			case MusicImpactPropertyDefine.MoveType.Cluster:
				// A Cluster blasts on its own at HitTime. Example: HitTime 0.5 and DestroyTime 2
				// give a blast at 0.5 s and removal at 2 s. IsBlastActive prevents a second blast.
				if (this.CurrentLifeTime >= this.Bullet.HitTime && !this.IsBlastActive)
				{
					this.BulletBlast();
				}
				this.CheckLifeTime();
				break;
		}
	}

	private void CheckLifeTime()
	{
		if (this.CurrentLifeTime >= this.DestroyTime)
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}

	private void MoveBullet()
	{
		if (this.TargetObj == null)
		{
			return;
		}
		Vector3 targetPos = this.TargetObj.transform.localPosition;
		float distance = Vector3.Distance(targetPos, this.StartPositionFix);
		Vector3 direction = (targetPos - this.StartPositionFix).normalized;
		// The bullet travels the fraction CurrentLifeTime / HitTime of the start-to-target line.
		// Example: HitTime 0.5 at 0.25 s puts it halfway.
		distance *= this.CurrentLifeTime / this.Bullet.HitTime;
		this.CurrentPosition = this.StartPositionFix + distance * direction;
		this.Bullet.Obj.transform.localPosition = this.CurrentPosition;
		float totalDistance = Vector3.Distance(targetPos, this.StartPositionFix);
		float remainDistance = Vector3.Distance(targetPos, this.CurrentPosition);
		// Up to HitTime this equals the travel fraction. Beyond it the bullet overshoots: at
		// fraction 1.5 it lies 0.5 past the target, so progress reads 0.5 again.
		float progress = 1f - remainDistance / totalDistance;
		// The curves add offsets and rotations on top of the straight path, keyed by progress.
		this.Bullet.Obj.transform.localPosition = new Vector3(this.CurrentPosition.x + this.Bullet.PosXCurve.Evaluate(progress), this.CurrentPosition.y + this.Bullet.PosYCurve.Evaluate(progress), this.CurrentPosition.z + this.Bullet.PosZCurve.Evaluate(progress));
		this.Bullet.Obj.transform.localEulerAngles = new Vector3(this.Bullet.RotXCurve.Evaluate(progress), this.Bullet.RotYCurve.Evaluate(progress), this.Bullet.RotZCurve.Evaluate(progress));
	}

	private void ScalingBullet()
	{
		if (this.TargetObj == null)
		{
			return;
		}
		Vector3 localPosition = this.TargetObj.transform.localPosition;
		float distance = Vector3.Distance(localPosition, this.StartPositionFix);
		// Example: a target 10 units away with BulletDistanceFromScaleOnce 2 gives a z scale of 5.
		float scaleZ = distance / this.BulletDistanceFromScaleOnce;
		this.ScalingObj.transform.localScale = new Vector3(1f, 1f, scaleZ);
	}

	private void MoveCollisions()
	{
		if (this.TargetObj == null)
		{
			return;
		}
		// All children advance from the first child's StartPos at the same time fraction as
		// MoveBullet.
		Vector3 startPos = this.Bullet.BulletChildren[0].StartPos;
		Vector3 targetPos = this.TargetObj.transform.localPosition;
		float distance = Vector3.Distance(targetPos, startPos);
		Vector3 direction = (targetPos - startPos).normalized;
		distance *= this.CurrentLifeTime / this.Bullet.HitTime;
		Vector3 movedPos = startPos + distance * direction;
		for (int i = 0; i < this.Bullet.BulletChildren.Length; i++)
		{
			Vector3 prevPos = this.Bullet.BulletChildren[i].PrevPos;
			prevPos.z = movedPos.z - this.Bullet.Obj.transform.localPosition.z * (this.CurrentLifeTime / this.Bullet.HitTime);
			// Each child spreads sideways along its own MoveAngle, scaled by the distance
			// travelled so far.
			prevPos.x = (distance * this.GetNormalizePos(this.Bullet.BulletChildren[i].MoveAngle)).x - this.Bullet.BulletChildren[i].StartPos.x;
			this.Bullet.BulletChildren[i].Effect.transform.localPosition = prevPos;
			Vector3 targetPosFlat = targetPos;
			targetPosFlat.y = 0f;
			Vector3 startPosFlat = this.StartPositionFix;
			startPosFlat.y = 0f;
			float totalDistance = Vector3.Distance(targetPosFlat, startPosFlat);
			Vector3 effectPos = this.Bullet.BulletChildren[i].Effect.transform.position;
			effectPos.y = 0f;
			float remainDistance = Vector3.Distance(targetPosFlat, effectPos);
			// Progress here is measured on the flattened plane from the target to the effect's
			// world position.
			float progress = 1f - remainDistance / totalDistance;
			// Lowers the child from the start height as it advances. Example: start y 2 at
			// progress 0.5 gives 2 × 0.6 × 1.2 = 1.44.
			float subPosY = this.StartPositionFix.y * (progress * this.ProgressionRateAdjust) * this.ProgressSubPosYAdjust;
			// PrevPos is saved before the curve offsets are added, so the offsets do not pile up
			// from frame to frame.
			this.Bullet.BulletChildren[i].PrevPos = prevPos;
			this.Bullet.BulletChildren[i].Effect.transform.localPosition += new Vector3(this.Bullet.BulletChildren[i].PosXCurve.Evaluate(this.CurrentLifeTime / this.Bullet.HitTime), this.Bullet.BulletChildren[i].PosYCurve.Evaluate(progress) - subPosY, this.Bullet.BulletChildren[i].PosZCurve.Evaluate(this.CurrentLifeTime / this.Bullet.HitTime));
		}
	}

	private Vector3 GetNormalizePos(float angle)
	{
		float x = 0f;
		float y = 0f;
		// Converts degrees to radians. Example: 90 degrees gives about (0, 1, 0), since the vector
		// lies on the XY plane with unit length.
		float radian = angle * 0.017453292f;
		x = Mathf.Cos(radian);
		y = Mathf.Sin(radian);
		return new Vector3(x, y, 0f);
	}

	private void OnHitBullet()
	{
		if (MusicImpactController.PropertyData.GetPropertyData(this.Type).IsEnableOnHitBlast)
		{
			this.BulletBlast();
		}
	}

	private void BulletBlast()
	{
		if (this.Blast.Obj != null)
		{
			if (this.Type != MusicImpactPropertyDefine.MoveType.Scaling)
			{
				// The blast appears where the bullet was, except for Scaling, which puts it 1 unit
				// above the target.
				this.Blast.Obj.transform.localPosition = this.Bullet.Obj.transform.localPosition;
			}
			else
			{
				Vector3 localPosition = this.TargetObj.transform.localPosition;
				localPosition.y += 1f;
				this.Blast.Obj.transform.localPosition = localPosition;
			}
			this.Blast.Obj.SetActive(true);
		}
		for (int i = 0; i < this.Blast.BlastChildren.Length; i++)
		{
			this.Blast.BlastChildren[i].Effect.transform.localPosition = this.Blast.BlastChildren[i].StartPos;
		}
		// Removing the bullet and setting IsEndBullet stops all movement in Update. IsBlastActive
		// starts the Curve countdown.
		UnityEngine.Object.Destroy(this.Bullet.Obj);
		this.IsEndBullet = true;
		this.IsBlastActive = true;
	}

	private void StartPositionUpdate()
	{
		// Follows the youkai as it moves. The bullet object is moved along only when the Type's
		// flag allows it.
		this.StartPositionFix = this.Bullet.StartPosition + this.Youkai.transform.localPosition;
		if (MusicImpactController.PropertyData.GetPropertyData(this.Type).IsUpdateBulletStartPosition)
		{
			this.Bullet.Obj.transform.localPosition = this.StartPositionFix;
		}
		if (this.Mazul != null)
		{
			this.Mazul.transform.localPosition = this.StartPositionFix;
		}
	}

	internal void SetIsStartPositionUpdate(bool isUpdate)
	{
		this.IsStartPositionUpdate = isUpdate;
	}

	private void AimBullet(bool isInit)
	{
		if (this.TargetObj == null)
		{
			return;
		}
		Vector3 localPosition = this.TargetObj.transform.localPosition;
		// The bullet turns to face the target on the horizontal plane only. It then keeps that yaw
		// minus 180 degrees and takes pitch and roll from StartAngle.
		localPosition.y = this.Bullet.Obj.transform.position.y;
		this.Bullet.Obj.transform.LookAt(localPosition);
		this.Bullet.Obj.transform.localEulerAngles = new Vector3(this.Bullet.StartAngle.x, this.Bullet.Obj.transform.localEulerAngles.y - 180f, this.Bullet.StartAngle.z);
		// Only at Init, and only when there is one mirror effect per BulletEffectDirection value,
		// one mirror is hidden by aim angle: above 90 degrees hides index 0, otherwise index 1.
		if (isInit && this.Bullet.MirrorEffects.Length == Enum.GetNames(typeof(MusicImpactPropertyDefine.BulletEffectDirection)).Length)
		{
			float aim = this.GetAim(localPosition, this.Bullet.Obj.transform.localPosition);
			float aimOffset = aim - 90f;
			if (aimOffset > 0f)
			{
				this.Bullet.MirrorEffects[0].SetActive(false);
			}
			else
			{
				this.Bullet.MirrorEffects[1].SetActive(false);
			}
		}
	}

	private float GetAim(Vector3 p1, Vector3 p2)
	{
		float dx = p2.x - p1.x;
		float dz = p2.z - p1.z;
		float radian = Mathf.Atan2(dz, dx);
		// Returns the angle in degrees, measured from p1 toward p2 in the XZ plane. Example: p2
		// straight along +z from p1 gives 90.
		return radian * 57.29578f;
	}

	internal void SetAddStartPos(float addPosY, float addPosZ)
	{
		// Offsets accumulate across calls. They reach StartPositionFix only when Init or
		// StartPositionUpdate next computes it.
		this.Bullet.StartPosition.y = this.Bullet.StartPosition.y + addPosY;
		this.Bullet.StartPosition.z = this.Bullet.StartPosition.z + addPosZ;
	}
}
