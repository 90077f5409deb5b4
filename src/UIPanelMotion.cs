/*
 * Plays a one-shot pop on a UI panel. SetStart and SetEnd do the same thing: they arm the motion.
 * Update then grows the scale to UpScale, shrinks it back to the default with accelerating speed,
 * and snaps. Callers poll IsMotionEnd, and calling a setter mid-motion restarts from the current
 * scale.
 */
using UnityEngine;

// *************************************************
//
// UIPanelMotion.cs
// UIパネルのモーション管理スクリプト
//
// *************************************************
public class UIPanelMotion : MonoBehaviour
{
	enum State
	{
		None,
		ScaleUp,
		ScaleDown,
		Default
	}

	// エフェクト八割の時のスケール（Inspecter）
	[SerializeField]
	Vector3 UpScale = new Vector3(1.15f, 1.15f, 1f);

	// エフェクト八割の時のスケール変化のスピード（Inspecter）
	[SerializeField]
	float UpBeginScaleSpeed = 0.04f;

	// エフェクト八割の時のスケール変化のスピード（Inspecter）
	[SerializeField]
	float UpEndScaleSpeed = 0.03f;

	// エフェクト八割の時のスケール変化のスピード（Inspecter）
	[SerializeField]
	float UpScaleAddSpeed = 0.01f;

	// 離した時のスケールの変化のスピード
	float UpScaleSpeed = 0f;

	// 自身のRectTransform
	RectTransform RectTransform = null;

	// デフォルトのスケール
	Vector3 DefaultScale = new Vector3(1f, 1f, 1f);

	// 現在のスケール
	Vector3 TargetScale = new Vector3(1f, 1f, 1f);

	// モーションの判定
	bool IsMotion = false;

	// ステータス
	State CurrentState = State.None;

	// 初期化
	void Awake()
	{
		RectTransform = GetComponent<RectTransform>();
		// y is taken from x, so x and y stay equal throughout the motion.
		DefaultScale = new Vector3(RectTransform.localScale.x, RectTransform.localScale.x, RectTransform.localScale.z);
		TargetScale = DefaultScale;
	}

	// 更新
	void Update()
	{
		if (IsMotion)
		{
			if (CurrentState == State.ScaleUp)
			{
				RectTransform.localScale = new Vector3(RectTransform.localScale.x + UpScaleSpeed, RectTransform.localScale.x + UpScaleSpeed, RectTransform.localScale.z);
				// With defaults from 1.0 the scale goes 1.04, 1.08, 1.12, 1.16, and is snapped to
				// 1.15 on the fourth frame.
				if (RectTransform.localScale.x >= TargetScale.x || RectTransform.localScale.y >= TargetScale.y)
				{
					// ターゲットのスケールになるようにする
					RectTransform.localScale = TargetScale;
					TargetScale = DefaultScale;
					CurrentState = State.ScaleDown;
					UpScaleSpeed = UpEndScaleSpeed;
				}
			}
			else if (CurrentState == State.ScaleDown)
			{
				RectTransform.localScale = new Vector3(RectTransform.localScale.x - UpScaleSpeed, RectTransform.localScale.x - UpScaleSpeed, RectTransform.localScale.z);
				// It then goes 1.12, 1.08, 1.03, 0.97 and is snapped to 1.0; the Default phase
				// snaps once more on the next frame and ends the motion.
				UpScaleSpeed += UpScaleAddSpeed;
				if (RectTransform.localScale.x <= TargetScale.x || RectTransform.localScale.y <= TargetScale.y)
				{
					// ターゲットのスケールになるようにする
					RectTransform.localScale = TargetScale;
					TargetScale = DefaultScale;
					CurrentState = State.Default;
					UpScaleSpeed = UpEndScaleSpeed;
				}
			}
			else
			{
				// ターゲットのスケールになるようにする
				RectTransform.localScale = TargetScale;
				TargetScale = DefaultScale;
				CurrentState = State.None;
				IsMotion = false;
			}
		}
	}
	
	// 紹介の開始
	public void SetStart()
	{
		TargetScale = UpScale;
		IsMotion = true;
		CurrentState = State.ScaleUp;
		UpScaleSpeed = UpBeginScaleSpeed;
	}

	// 紹介の終了
	public void SetEnd()
	{
		TargetScale = UpScale;
		IsMotion = true;
		CurrentState = State.ScaleUp;
		UpScaleSpeed = UpBeginScaleSpeed;
	}

	public bool IsMotionEnd()
	{
		return (IsMotion == false && CurrentState == State.None);
	}
}
