/*
 * Fades an Image panel's alpha along a curve for EffectTime seconds after StartDamageEffect, then
 * hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ダメージの演出
/// 劇中でかかる演出はあまり良いものではないため、
/// 一往線として。
/// </summary>
public class DamageBaseController : ControllerBase {

	[SerializeField]
	private Image FadePanel;

	[SerializeField]
	private AnimationCurve ColorAlphaCurve;
	
	private float CurrentTime = TimerStop;
	[SerializeField]
	private float EffectTime = 0.2f;
	private float TimeAdjust = 0.5f;

	void Update () {
		// Runs only while the timer is inside this window. StartDamageEffect opens it, and
		// reaching EffectTime closes it by setting TimerStop.
		if(TimerStart <= CurrentTime && CurrentTime <= EffectTime){
			CurrentTime += Time.deltaTime;
			Color color = FadePanel.color;
			float alpha = ColorAlphaCurve.Evaluate(CurrentTime * TimeAdjust);
			color.a = alpha;
			FadePanel.color = color;
			if(CurrentTime >= EffectTime){
				CurrentTime = TimerStop;
				FadePanel.gameObject.SetActive(false);
			}
		}
	}

	internal void StartDamageEffect(){
		// Scales time so that a CurrentTime equal to EffectTime samples the curve at 1. For
		// example, EffectTime 0.2 gives 5, so 0.1 samples 0.5.
		TimeAdjust = 1.0f / EffectTime;
		CurrentTime = TimerStart;
		FadePanel.gameObject.SetActive(true);
	}
}
