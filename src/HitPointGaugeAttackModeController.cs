/*
 * Runs the hit point gauge in attack mode. MovePosXBar sets the green bar to the new point at
 * once, tweens the red bar from the old point, drives the heart and damage reaction animations,
 * then stores CurrentPoint. Init hides the object and StartAppearance shows it, while the base
 * frame and the skill-up overlay are driven by their own triggers.
 */
using UnityEngine;
using UnityEngine.UI;

public class HitPointGaugeAttackModeController : ControllerBase
{
	[SerializeField]
	private Image BarBase;
	[SerializeField]
	private Image RedBar;
	[SerializeField]
	private Image GreenBar;
	
	[SerializeField]
	private Animator BaseAnim;
	[SerializeField]
	private Animator HeartAnim;
	[SerializeField]
	private Animator BarsAnim;
	[SerializeField]
	private Animator SkillStatusUpAnim;
	
	public enum SkillStatusUpAnimType
	{
		Open,
		Flashing,
		Close
	};
	
	private bool IsInitEnd = false;
	
	private float CurrentPoint = 0.0f;
	
	private readonly float PercentMax = 100.0f;
	
	/// <summary>
	/// From 30 up, the heart's PointNormal flag is true.
	/// </summary>
	private readonly float PointLow = 30.0f;
	
	private readonly string BarsAnimTriggerDamageReaction = "DamageReaction";

	private readonly string BaseAnimeFlameIn = "FlameIn";
	private readonly string BaseAnimeFlameOut = "FlameOut";
	
	private readonly string HeartRecoveryAnimName = "Recovery";
	private readonly string HeartDecreaseAnimName = "Decrease";
	private readonly string PointNormalAnimFlagName = "PointNormal";

	void Start()
	{
	}
	
	internal void Init()
	{
		SetActive(false);
		IsInitEnd = true;
	}
	
	internal bool IsInitDispEnd()
	{
		return IsInitEnd;
	}
	
	void Update()
	{
	}
	
	internal void StartAppearance()
	{
		SetActive(true);
	}

	internal void SetActive(bool isActive)
	{
		this.gameObject.SetActive(isActive);
	}
	
	internal void MovePosXBar(float point, float time, bool isAttackMode)
	{
		if(CurrentPoint == point)
		{
			return;
		}
		
		//緑を基準に
		SetBarFillAmountGreen(point);

		//赤を移動
		iTween.ValueTo(this.gameObject, iTween.Hash("from", this.CurrentPoint, "to", point, "time", time, "onUpdate", "SetBarFillAmountRed"));


		//ハートのアニメーション
		if(HeartAnim.gameObject.activeInHierarchy)
		{
			bool isPointNormal = (point >= PointLow)? true: false;
			
			// Recovery fires on any rise unless it is already playing. Decrease needs neither
			// decrease nor recovery to be playing, so recovery is not cut short.
			if(CurrentPoint < point && !IsPlayingAnim(HeartAnim, HeartRecoveryAnimName))
			{
				HeartAnim.SetTrigger(HeartRecoveryAnimName);
			}
			else if(CurrentPoint > point && !IsPlayingAnim(HeartAnim, HeartDecreaseAnimName) && !IsPlayingAnim(HeartAnim, HeartRecoveryAnimName))
			{
				HeartAnim.SetTrigger(HeartDecreaseAnimName);
			}
			HeartAnim.SetBool(PointNormalAnimFlagName, isPointNormal);
		}
		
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

	internal void SetBaseAnimFlameOutIn(bool isOut)
	{
		string animName = isOut? BaseAnimeFlameOut: BaseAnimeFlameIn;
		BaseAnim.SetTrigger(animName);
	}

	internal void SetSkillStatusUpAnim(SkillStatusUpAnimType type)
	{
		// The overlay is activated first so the trigger reaches its animator.
		if(SkillStatusUpAnim.gameObject.activeSelf == false)
		{
			SkillStatusUpAnim.gameObject.SetActive(true);
		}
		
		// The trigger name is the enum name: Open, Flashing or Close.
		SkillStatusUpAnim.SetTrigger(type.ToString());
	}
	
}
