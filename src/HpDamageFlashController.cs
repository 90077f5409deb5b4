/*
 * Pulses a panel's alpha along a repeating one-second curve while the HP percentage passed in is
 * above 0 and at most 20. The panel is hidden otherwise, or when StopHpDamageFlash is called.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 一定値までキャラのHPが下がったら
/// キャラの方にエフェクトを流す
/// </summary>
public class HpDamageFlashController : ControllerBase {

	[SerializeField]
	private Image Panel;

	[SerializeField]
	private AnimationCurve ColorAlphaCurve;

	private	float TotalTime;
	private float FlashTime = 1;
	private readonly float HpGaugeFlashPercent = 20;

	void Update () {
		if(Panel.gameObject.activeSelf){
			TotalTime += Time.deltaTime;
			// Wraps elapsed time into one period. For example, 2.3 s with a 1 s period samples the
			// curve at 0.3.
			float flashTime = TotalTime % FlashTime;
			flashTime = flashTime / FlashTime;
			Color color = Panel.color;
			float alpha = ColorAlphaCurve.Evaluate(flashTime);
			color.a = alpha;
			Panel.color = color;
		}
	}

	internal void SetHpDamageFlash(float percent){
		bool enabled = false;
		if(percent <= HpGaugeFlashPercent && percent > 0){
			// Restarts the pulse only when the panel is newly shown, so repeated updates within
			// range keep the same phase.
			if(!Panel.gameObject.activeSelf){
				TotalTime = 0;
			}
			enabled = true;
		}
		Panel.gameObject.SetActive(enabled);
	}

	internal void StopHpDamageFlash(){
		Panel.gameObject.SetActive(false);
	}
}
