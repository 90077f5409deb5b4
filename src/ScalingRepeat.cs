/*
 * Pulses an object's x and y scale forever: first to ExpansionScale over ExpansionTime, then to
 * ShrinkingScale over ShrinkingTime, and so on. Update starts a SetScale coroutine only while
 * IsWait is set, and that coroutine flips the direction and sets IsWait again after waiting the
 * tween's duration, so one tween runs at a time.
 */
using UnityEngine;
using System.Collections;

public class ScalingRepeat : MonoBehaviour {

	/// 最終倍率
	[SerializeField]float ExpansionScale = 1f;
	
	/// 縮小倍率
	[SerializeField]float ShrinkingScale = 0f;
	
	/// 拡大するスピード
	[SerializeField]float ExpansionTime = 0.3f;
	
	/// 縮小するスピード
	[SerializeField]float ShrinkingTime = 0.3f;
	
	private bool IsWait = true;
	private bool IsRepeat = false;
	
	void Update ()
	{
		//最初に、必ず大きくなります。
		if(IsWait)
		{
			if(IsRepeat)
			{
				StartCoroutine(SetScale(ShrinkingScale,ShrinkingTime));
			}
			else{
				StartCoroutine(SetScale(ExpansionScale,ExpansionTime));
			}
			IsWait = false;
		}
	}
	
	private IEnumerator SetScale(float targetScale, float scalingTime)
	{
		iTween.ScaleTo(this.gameObject,iTween.Hash("x",targetScale,"y",targetScale,"time",scalingTime));
		yield return new WaitForSeconds(scalingTime);
		IsRepeat = !IsRepeat;
		IsWait = true;
	}
	
}
