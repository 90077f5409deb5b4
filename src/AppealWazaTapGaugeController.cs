/*
 * Drives a tap-to-fill gauge for an appeal move. SetInputStart sizes each tap from a level table,
 * then resets and shows the gauge; SetInputEnd resets and hides it. Each AddTapPoint raises a
 * 0–100 point value, tweens the red bar toward it and maps it to an effect percent between 50 and
 * the given maximum. Percent-step animator triggers are held back for a short entry delay and stop
 * once the maximum step has fired.
 */
using UnityEngine;
using UnityEngine.UI;

public class AppealWazaTapGaugeController : ControllerBase
{
	[SerializeField]
	private Image BarBase = null;
	[SerializeField]
	private Image RedBar = null;
	[SerializeField]
	private Image AppealWazaTapMessage = null;
	[SerializeField]
	private AppealWazaPercentController AppealWazaPercentController = null;
	[SerializeField]
	private AppealWazaTapTimeController AppealWazaTapTimeController = null;
	private float CurrentPoint = 0f;
	private readonly float PercentMax = 100f;
	private float PointOnce = 5f;
	private readonly float DrawBarTime = 0.05f;
	private readonly float EffectPercentMin = 50f;
	private float EffectPercentMax = 100f;
	/// <summary>
	/// Taps needed to fill the gauge at each level. Level must be 0 to 9.
	/// </summary>
	private readonly int[] TapMaxCounts = new int[] { 20, 20, 23, 26, 29, 32, 35, 38, 41, 44 };
    [SerializeField]
    private Animator Animator = null;
    private bool IsPercentMax;
    /// <summary>
    /// Counts down in Update from AnimEntryWaitTime. Taps made while it is above zero still fill
    /// the bar but fire no animator trigger.
    /// </summary>
    private float AnimWaitTime;
    private readonly float AnimEntryWaitTime = 0.5f;

	private void Update()
	{
        if (this.AnimWaitTime > 0)
        {
            this.AnimWaitTime -= Time.deltaTime;
        }
	}

	internal void SetInputStart(int level, float effectPercentMax)
	{
		// Level 0 gives 100 / 20 = 5 points per tap. Level 9 gives 100 / 44, about 2.27, so 44
		// taps reach 100.
		this.PointOnce = 100f / (float)this.TapMaxCounts[level];
		this.EffectPercentMax = effectPercentMax;
        InitSetting(true);
        this.IsPercentMax = false;
	}

	internal void SetInputEnd()
	{
		this.InitSetting(false);
	}

    private void InitSetting(bool isActive)
    {
        this.CurrentPoint = 0f;
        this.SetBarFillAmountRed(0f);
        gameObject.SetActive(isActive);
        this.AppealWazaTapMessage.gameObject.SetActive(isActive);
		this.AppealWazaPercentController.SetActive(isActive, this.EffectPercentMin, this.EffectPercentMax);
        this.AppealWazaTapTimeController.SetActive(isActive);
        if (isActive)
        {
            Singleton<SoundManager>.Instance.PlaySe(SoundDefine.SeNameAppealWazaClap);
            this.AnimWaitTime = AnimEntryWaitTime;
        }
        else
        {
            // Halts a running bar tween so it does not keep writing the fill after the gauge is
            // hidden.
            iTween.Stop(gameObject);
        }
    }

    internal void SetAppealWazaAfter()
    {
        // Once the maximum step has played, the message is already hidden and no after trigger is
        // fired.
        if (!this.IsPercentMax)
        {
            Animator.SetTrigger("AppealWazaAfter");
            this.AppealWazaTapMessage.gameObject.SetActive(false);
            this.AppealWazaTapTimeController.SetActive(false);
        }
    }

	internal bool GetActive()
	{
		return gameObject.activeSelf;
	}

	internal void AddTapPoint()
	{
		if (this.GetActive() && this.CurrentPoint < this.PercentMax)
		{
			// MovePosXBar stores the new point at once. The next tap and the GetEffectPercent call
			// below therefore start from the target value, not from the bar that is still
			// tweening.
			this.MovePosXBar(this.CurrentPoint + this.PointOnce, this.DrawBarTime);
			string percentType = this.AppealWazaPercentController.ChangeParcentNumber(GetEffectPercent(), this.EffectPercentMax);

            // A null or empty result means there is no new step to animate.
            if (!string.IsNullOrEmpty(percentType) && AnimWaitTime <= 0 && !this.IsPercentMax)
            {
                Animator.SetTrigger(percentType);
                if (this.AppealWazaPercentController.PercentMax == percentType)
                {
                    this.AppealWazaTapMessage.gameObject.SetActive(false);
                    this.IsPercentMax = true;
                }
            }
		}
	}

	internal float GetEffectPercent()
	{
		// Example: a maximum of 100 and 40 points give 50 + 50 × 0.4 = 70. While the gauge is
		// inactive the point reads as 0, which gives 50.
		return this.EffectPercentMin + (this.EffectPercentMax - this.EffectPercentMin) * (this.GetTapPoint() * 0.01f);
	}

	internal float GetTapPoint()
	{
		float result = 0f;
		if (this.GetActive())
		{
			result = this.CurrentPoint;
		}
		return result;
	}

	internal void MovePosXBar(float point, float time)
	{
		if (this.CurrentPoint != point)
		{
			// Example: 98 points plus a 5-point tap aims at 103, which is cut to 100. At 100,
			// AddTapPoint stops calling here.
			if (point > this.PercentMax)
			{
				point = this.PercentMax;
			}
			// iTween calls SetBarFillAmountRed by name with each interpolated value, so that
			// private method must keep its name and its float parameter.
			iTween.ValueTo(base.gameObject, iTween.Hash(new object[]
			{
				"from",
				this.CurrentPoint,
				"to",
				point,
				"time",
				time,
				"onUpdate",
				"SetBarFillAmountRed"
			}));
			this.CurrentPoint = point;
		}
	}

	private void SetBarFillAmountRed(float point)
	{
		// Maps the 0–100 point to a 0–1 fill fraction.
		this.SetImageFillAmount(this.RedBar, point / this.PercentMax);
	}
}
