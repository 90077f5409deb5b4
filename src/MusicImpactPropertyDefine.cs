/*
 * Describes 音撃 settings in two parts. The first is eight read-only switches, fixed once by the
 * constructor, that turn bullet and blast behaviours on or off. The second is the serializable
 * Bullet and Blast classes, whose objects, start positions and per-axis animation curves are
 * filled in the Unity inspector. Bullet and Blast each hold an array of child parts, and each
 * child pairs an effect object with its colliders.
 */
using System;
using UnityEngine;

/// <summary>
/// 音撃の移動タイプごとの動作フラグと、音撃プレハブの弾・爆発の設定
/// </summary>
public class MusicImpactPropertyDefine
{
	/// <summary>
	/// 移動タイプ。MusicImpactPropertyData holds one property set per value, in this order.
	/// </summary>
	public enum MoveType
	{
		/// <summary>
		/// Values are implicit, 0 to 3; inserting or reordering a member shifts which property set
		/// each type reads.
		/// </summary>
		Curve,
		Scaling,
		Through,
		Cluster,
	}

	/// <summary>
	/// 弾エフェクトの向き（左右反転の2種）
	/// </summary>
	public enum BulletEffectDirection
	{
		Left,
		Right,
	}

	/// <summary>
	/// 弾の子（当たり判定とエフェクト）
	/// </summary>
	[Serializable]
	public class BulletChild
	{
		public GameObject Effect;
		public MusicImpactBulletCollision[] Collisions;
		public Vector3 StartPos;
		public float MoveAngle;
		public AnimationCurve PosXCurve;
		public AnimationCurve PosYCurve;
		public AnimationCurve PosZCurve;
		/// <summary>
		/// Not saved with the prefab, so PrevPos holds only what code sets while running and is
		/// never given a value in the inspector.
		/// </summary>
		[NonSerialized]
		public Vector3 PrevPos;
	}

	/// <summary>
	/// 弾
	/// </summary>
	[Serializable]
	public class Bullet
	{
		public GameObject Obj;
		public Vector3 StartPosition;
		public Vector3 StartAngle;
		/// <summary>
		/// A new Bullet starts with 1; a value saved in the prefab replaces it when loaded.
		/// </summary>
		public float HitTime = 1f;
		public BulletChild[] BulletChildren;
		public GameObject[] MirrorEffects;
		public AnimationCurve PosXCurve;
		public AnimationCurve PosYCurve;
		public AnimationCurve PosZCurve;
		public AnimationCurve RotXCurve;
		public AnimationCurve RotYCurve;
		public AnimationCurve RotZCurve;
	}

	/// <summary>
	/// 爆発の子（当たり判定とエフェクト）
	/// </summary>
	[Serializable]
	public class BlastChild
	{
		public GameObject Effect;
		public Collider[] Collisions;
		public Vector3 StartPos;
	}

	/// <summary>
	/// 爆発
	/// </summary>
	[Serializable]
	public class Blast
	{
		public GameObject Obj;
		public BlastChild[] BlastChildren;
	}

	/// <summary>
	/// Readonly and assigned only in the constructor, so a define's flags cannot change after it is
	/// made.
	/// </summary>
	internal readonly bool IsEnableAimBullet;
	internal readonly bool IsEnableMoveBullet;
	internal readonly bool IsEnableScalingBullet;
	internal readonly bool IsEnableMoveBulletCollision;
	internal readonly bool IsEnableOnHitBlast;
	internal readonly bool IsUpdateBulletStartPosition;
	internal readonly bool IsEnableMazul;
	internal readonly bool IsEnableBlast;

	/// <summary>
	/// Eight bool arguments in the same order as the fields; because all share one type, a swapped
	/// pair still compiles, so keep call sites in this order.
	/// </summary>
	public MusicImpactPropertyDefine(bool isEnableAimBullet, bool isEnableMoveBullet, bool isEnableScalingBullet, bool isEnableMoveBulletCollision,
		bool isEnableOnHitBlast, bool isUpdateBulletStartPosition, bool isEnableMazul, bool isEnableBlast)
	{
		IsEnableAimBullet = isEnableAimBullet;
		IsEnableMoveBullet = isEnableMoveBullet;
		IsEnableScalingBullet = isEnableScalingBullet;
		IsEnableMoveBulletCollision = isEnableMoveBulletCollision;
		IsEnableOnHitBlast = isEnableOnHitBlast;
		IsUpdateBulletStartPosition = isUpdateBulletStartPosition;
		IsEnableMazul = isEnableMazul;
		IsEnableBlast = isEnableBlast;
	}
}
