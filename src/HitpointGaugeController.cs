/*
 * Runs a hit point gauge with a slide-in: after Init, StartAppearance moves it along
 * AppearanceCurvePosX for one second. MovePosXBar sets the green bar at once and tweens the red
 * bar from the old point through SetBarFillAmountRed. It also fires the heart recovery or decrease
 * triggers, sets PointNormal from the 30 threshold, and plays a damage reaction on drops in attack
 * mode.
 */
using UnityEngine;
using UnityEngine.UI;

public class HitPointGaugeController : ControllerBase
{
	[SerializeField]
	private Image BarBase;
	[SerializeField]
	private Image RedBar;
	[SerializeField]
	private Image GreenBar;
	[SerializeField]
	private AnimationCurve AppearanceCurvePosX;
	[SerializeField]
	private Animator HeartAnim;
	[SerializeField]
	private Animator BarsAnim;
	
	private bool IsInitEnd = false;
	
	private float CurrentPoint = 0.0f;
	
	private readonly float PercentMax = 100.0f;
	
	private readonly float PointLow = 30.0f;
	
	private readonly string BarsAnimTriggerDamageReaction = "DamageReaction";
	
	private float AppearanceTime = ControllerBase.TimerStop;
	private readonly float AppearanceTimeMax = 1.0f;
	
	private readonly string HeartRecoveryAnimName = "Recovery";
	private readonly string HeartDecreaseAnimName = "Decrease";
	private readonly string PointNormalAnimFlagName = "PointNormal";

	void Start()
	{
	}

	internal void Init()
	{
		IsInitEnd = true;
	}

	internal bool IsInitDispEnd()
	{
		return IsInitEnd;
	}

	void Update()
	{
		// Before Init the slide is not updated, even if StartAppearance was called.
		if(IsInitEnd)
		{
			UpdateAppearance();
		}
	}

	internal void StartAppearance()
	{
		AppearanceTime = TimerStart;
	}
	
	private void UpdateAppearance()
	{
		if(TimerStart <= AppearanceTime && AppearanceTime <= AppearanceTimeMax )
		{
			AppearanceTime += Time.deltaTime;
			Vector3 pos = this.transform.localPosition;
			pos.x = this.AppearanceCurvePosX.Evaluate(AppearanceTime);
			this.transform.localPosition = pos;
			
			if(AppearanceTime >= AppearanceTimeMax)
			{
				AppearanceTime = ControllerBase.TimerStop;
			}
		}
	}

	internal void MovePosXBar(float point, float time, bool isAttackMode)
	{
		// When the point is unchanged the method returns early, so no tween or trigger fires.
		if(CurrentPoint == point)
		{
			return;
		}
		
		//緑を基準に
		SetBarFillAmountGreen(point);

		//赤を移動
		iTween.ValueTo(this.gameObject, iTween.Hash("from", this.CurrentPoint, "to", point, "time", time, "onUpdate", "SetBarFillAmountRed"));
		
		//ハートのアニメーション
		bool isPointNormal = (point >= PointLow)? true: false;
		
		// Recovery fires on any rise unless it is already playing; decrease is held back while
		// either heart animation plays.
		if(CurrentPoint < point && !IsPlayingAnim(HeartAnim, HeartRecoveryAnimName))
		{
			HeartAnim.SetTrigger(HeartRecoveryAnimName);
		}
		else if(CurrentPoint > point && !IsPlayingAnim(HeartAnim, HeartDecreaseAnimName) && !IsPlayingAnim(HeartAnim, HeartRecoveryAnimName))
		{
			HeartAnim.SetTrigger(HeartDecreaseAnimName);
		}
		// Set on every change: true from 30 up.
		HeartAnim.SetBool(PointNormalAnimFlagName, isPointNormal);
		
		//減った分屋だけ反応する
		if(CurrentPoint > point && isAttackMode)
		{
			BarsAnim.SetTrigger(BarsAnimTriggerDamageReaction);
		}
		
		this.CurrentPoint = point;
	}
	
	private void SetBarFillAmountGreen(float point)
	{
		SetImageFillAmount(GreenBar, point / PercentMax);
	}
	
	private void SetBarFillAmountRed(float point)
	{
		SetImageFillAmount(RedBar, point  / PercentMax);
	}
}
