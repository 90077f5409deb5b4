/*
 * Calls the callback given to Init when this trigger collider touches an object tagged as an
 * audience youkai. Other tags, or a missing callback, do nothing.
 */
using UnityEngine;

/// <summary>
/// 妖怪達のコライダーと衝突時のイベント
/// </summary>
public class MusicImpactBulletCollision : MonoBehaviour {
	//衝突時のイベント
	public delegate void OnHitEvent();
	private OnHitEvent HitEvent;

	internal void Init(OnHitEvent hitEvnet){
		HitEvent = hitEvnet;
	}//end Init()

	void OnTriggerEnter (Collider col)
	{
		if(col.gameObject.tag == AttackModeDefine.AudienceYoukaiTagName){	
			if(HitEvent != null){
				HitEvent();
			}
		}
	}
}
