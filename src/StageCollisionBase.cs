/*
 * Base class for stage objects that react to attacks. It offers readers over the
 * StageCollisionAttackInfo component on the colliding object, each returning a default when that
 * component is absent. It also has tag checks, a push-away response to moving rigidbodies, and a
 * list of spawned effects. Damage and score values come from static callbacks that all instances
 * share and that are assigned from outside. Without a callback, the damage readers return 0 and
 * score creation is skipped.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StageCollisionBase : MonoBehaviour {

	public enum HitEffectType {
		Dammy = 0,
		Usapyon = 0,
		Fubukihime = 1,
		Bullytaichou = 2,
		Jibanyan = 3,
		Yeahi = 4,
		Kyuubi = 5,
		Max = 6
	}

	public delegate void CreateScoreOnceEvent(int scoreOnce, bool isAppealWaza, bool isAudienceYoukai, int arrayAudienceIndex, int arrayYoukaiIndex);
	public delegate int GetHpDamageEvent(bool isAppealWaza, bool isAudienceYoukai, int arrayAudienceIndex, int arrayYoukaiIndex);
	public delegate float GetHpDamagePercentEvent(int hpDamage, int arrayAudienceIndex);

	/// <summary>
	/// These are static, so one assignment serves every instance. Each is null until assigned.
	/// </summary>
	internal static CreateScoreOnceEvent CreateScoreOnceCallback = null;
	internal static GetHpDamageEvent GetHpDamageCallback = null;
	internal static GetHpDamagePercentEvent GetHpDamagePercentCallback = null;



	/// <summary>
	/// Holds effects spawned for this object; DestoryEffectList removes them.
	/// </summary>
	internal List<GameObject> EffectList = new List<GameObject>();
	internal Vector3 StartPos;
	bool IsCollisionStay;

	internal string StageMobTag = "StageMob";
	internal string StageWallTag = "StageWall";

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// Reset every frame so that MovePressed, which runs per physics contact, can push again in
		// the next frame.
		IsCollisionStay = false;
	}

	internal float GetDistance(Vector3 targetPos){
		 return Vector3.Distance(this.gameObject.transform.localPosition, targetPos);
	}

	internal float GetDistance(Vector3 startPos, Vector3 endPos){
		return Vector3.Distance(startPos, endPos);
	}


	/// <summary>
	/// The result always has length distance, however far away targetPos is. Callers must check the
	/// remaining distance first, or the object overshoots.
	/// </summary>
	internal Vector3 GetMovePosAdd(Vector3 targetPos, float distance){
		// 移動方向を算出
		Vector3 targetVec = targetPos - this.gameObject.transform.localPosition;
		
		// 移動ベクトル初期化
		Vector3 moveVector = targetVec.normalized;
		
		// 現在のターゲットまでの距離に応じて、ちょうど移動できる距離だけ移動ベクトルを変更
		return moveVector * distance;
	}

	// 通常移動
	internal void MovePressed(Collision other, float speed){
		
		// Only the first contact since the last Update pushes. Several contacts in one frame would
		// otherwise add up their velocity.
		if(!IsCollisionStay){
			// 衝突相手Rigidbodyの進行方向ベクトル取得
			Vector3 targetVelocity = other.gameObject.GetComponent<Rigidbody>().velocity;
			// A colliding body that is standing still produces no push.
			if(Vector3.zero != targetVelocity){
				targetVelocity.y = 0;
				// 正規化して進行方向ベクトルのみを変数に残す
				Vector3 vNormalizedVelocity = targetVelocity.normalized;
				
				// 衝突で、自身の弾かれる方向ベクトル取得
				Vector3 otherLocalPos = this.gameObject.transform.localPosition - other.gameObject.transform.localPosition;
				// Example: the other body moves along +x and this object sits at +z from it.
				// Pressed (0,0,1) minus (1,0,0) normalizes to about (-0.71,0,0.71), a push to the
				// side and back. If this object sits straight ahead, the difference is zero and
				// nothing is pushed.
				otherLocalPos.y = 0;
				// それを正規化
				Vector3 vNormalizedPressed = otherLocalPos.normalized;
				
				// vNormalizedPressedからvNormalizedVelocityの方向ベクトルを引く
				Vector3 disSlide = vNormalizedPressed - vNormalizedVelocity;
				
				// disSlideを正規化
				Vector3 normalizedRigidbody = disSlide.normalized;

				// 観客妖怪以外に当たった場合は力を弱くする
				float rigidPow = (other.gameObject.tag == AttackModeDefine.AudienceYoukaiTagName ? speed : speed/2);
				
				// 自身のRigidbodyに力を加える
				this.GetComponent<Rigidbody>().velocity += normalizedRigidbody * rigidPow;
				
				// Set only when a push was actually applied.
				IsCollisionStay = true;
			}
		}
	}

	/// <summary>
	/// Returns 0 with a warning when the object has no StageCollisionAttackInfo. StageMob compares
	/// this number with the previous one to skip repeated hits.
	/// </summary>
	internal int GetAttackNumber(GameObject go){

		int attackNumber = 0;
		StageCollisionAttackInfo attackInfo = go.GetComponent<StageCollisionAttackInfo>();
		if(attackInfo != null){
			attackNumber = attackInfo.Number;
		} else {
			Debug.LogWarning("AttackInfo = null!!");
		}

		return attackNumber;
	}

	internal MusicGameBase.ScoreResult GetScoreResult(GameObject go){
		
		MusicGameBase.ScoreResult scoreResult = MusicGameBase.ScoreResult.None;
		StageCollisionAttackInfo attackInfo = go.GetComponent<StageCollisionAttackInfo>();
		if(attackInfo != null){
			scoreResult = attackInfo.ScoreResult;
		} else {
			Debug.LogWarning("AttackInfo = null!!");
		}
		
		return scoreResult;
	}

	internal int GetHitEffectNumberMusicImpactType(GameObject go){

		AttackModeDefine.MusicImpactType musicImpactType = AttackModeDefine.MusicImpactType.Through;
		StageCollisionAttackInfo attackInfo = go.GetComponent<StageCollisionAttackInfo>();
		if(attackInfo != null){
			musicImpactType = attackInfo.MusicImpactType;
		} else {
			Debug.LogWarning("AttackInfo = null!!");
		}

		// This is the integer of MusicImpactType; Through is used when there is no info.
		return (int)musicImpactType;
	}

	internal bool GetIsAppealWaza(GameObject go){

		bool isAppealWaza = false;
		StageCollisionAttackInfo attackInfo = go.GetComponent<StageCollisionAttackInfo>();
		if(attackInfo != null){
			isAppealWaza = attackInfo.IsAppealWaza;
		} else {
			Debug.LogWarning("AttackInfo = null!!");
		}
		
		return isAppealWaza;
	}

	// アーティスト妖怪
	internal bool GetIsArtistYoukai(GameObject go){
		return (go.tag == AttackModeDefine.ArtistYoukaiTagName);
	}

	// アイテム入手可能状態
	internal bool GetIsEnableItem(GameObject go){
		// Objects without ArtistYoukaiCollision never count as offering an item.
		ArtistYoukaiCollision component = go.GetComponent<ArtistYoukaiCollision>();
		if(component != null){
			return component.IsEnableGetItem;
		}
		return false;
	}

	internal bool GetIsAudienceYoukai(GameObject go){

		bool isAudienceYoukai = false;
		StageCollisionAttackInfo attackInfo = go.GetComponent<StageCollisionAttackInfo>();
		if(attackInfo != null){
			// Any type other than None counts as an audience attack, including Boss, BossArea and
			// Obj.
			isAudienceYoukai = (attackInfo.AudienceAttackType == AttackModeDefine.AudienceAttackType.None) ? false : true;
		}
		
		return isAudienceYoukai;
	}

	// Attackタグかどうか
	internal bool GetIsAttack(GameObject go){
		return (go.tag == AttackModeDefine.BulletTagName);
	}

	// 壁かどうか
	internal bool GetIsWall(GameObject go){
		return (go.tag == StageWallTag);
	}

	// 妖怪の親方
	internal bool GetIsBoss(GameObject go){
		StageCollisionAttackInfo attackInfo = go.GetComponent<StageCollisionAttackInfo>();
		if(attackInfo != null){
			return (attackInfo.AudienceAttackType == AttackModeDefine.AudienceAttackType.Boss);
		}
		return false;
	}

	internal bool GetIsAreaAttack(GameObject go){
		StageCollisionAttackInfo attackInfo = go.GetComponent<StageCollisionAttackInfo>();
		if(attackInfo != null){
			return (attackInfo.AudienceAttackType == AttackModeDefine.AudienceAttackType.BossArea);
		}
		return false;
	}

	// 妖怪の親方のエリア攻撃はオブジェクトも倒せるか
	internal bool GetIsEnableAreaAttackObjHit(GameObject go){
		StageCollisionAttackInfo attackInfo = go.GetComponent<StageCollisionAttackInfo>();
		if(attackInfo != null){
			return attackInfo.IsEnableHitObj;
		}
		return false;
	}

	// オブジェクト
	internal bool GetIsObjAttack(GameObject go){
		StageCollisionAttackInfo attackInfo = go.GetComponent<StageCollisionAttackInfo>();
		if(attackInfo != null){
			return attackInfo.AudienceAttackType == AttackModeDefine.AudienceAttackType.Obj;
		}
		return false;
	}
	/// <summary>
	/// Returns None, without a warning, when the info is absent.
	/// </summary>
	internal AttackModeDefine.AudienceAttackType GetAudienceAttackType(GameObject go){
		StageCollisionAttackInfo attackInfo = go.GetComponent<StageCollisionAttackInfo>();
		if(attackInfo != null){
			return attackInfo.AudienceAttackType;
		}
		return AttackModeDefine.AudienceAttackType.None;
	}

	internal int GetArrayYoukaiIndex(GameObject go){

		int index = 0;
		StageCollisionAttackInfo attackInfo = go.GetComponent<StageCollisionAttackInfo>();
		if(attackInfo != null){
			index = attackInfo.ArrayYoukaiIndex;
		}
		
		return index;
	}
	/// <summary>
	/// Returns where targetIndex sits in ArrayYoukaiIndexes. It gives -1 when the value is not
	/// listed or there is no info, whereas the one-argument overload gives 0.
	/// </summary>
	internal int GetArrayYoukaiIndex(GameObject go, int targetIndex){
		StageCollisionAttackInfo attackInfo = go.GetComponent<StageCollisionAttackInfo>();
		if(attackInfo != null){
			return System.Array.IndexOf(attackInfo.ArrayYoukaiIndexes, targetIndex);
		}
		return -1;
	}

	internal int GetArrayAudienceIndex(GameObject go){
		
		int index = 0;
		StageCollisionAttackInfo attackInfo = go.GetComponent<StageCollisionAttackInfo>();
		if(attackInfo != null){
			index = attackInfo.ArrayAudienceIndex;
		}
		
		return index;
	}

	internal int GetAlertAreaValue(GameObject go){

		int index = 0;
		StageCollisionAttackInfo attackInfo = go.GetComponent<StageCollisionAttackInfo>();
		if(attackInfo != null){
			index = attackInfo.AlertAreaValue;
		}
		
		return index;
	}
	/// <summary>
	/// index must lie within AlertAreaValues. Missing info gives -1 here, while the one-argument
	/// overload gives 0.
	/// </summary>
	internal int GetAlertAreaValue(GameObject go, int index){
		
		StageCollisionAttackInfo attackInfo = go.GetComponent<StageCollisionAttackInfo>();
		if(attackInfo != null){
			return attackInfo.AlertAreaValues[index];
		}
		return -1;
	}

	/// <summary>
	/// Does nothing when no score callback is set. Otherwise the call runs waitTime seconds later
	/// in a coroutine on this object, so deactivating the object before then cancels it.
	/// </summary>
	internal void SetScoreOnceCallback(int hpDamage, float waitTime, bool isAppealWaza, bool isAudienceYoukai, int arrayIndex, int userYoukaiID){
		if(CreateScoreOnceCallback != null){
			StartCoroutine(CoCallCreateScoreOnce(hpDamage, waitTime, isAppealWaza, isAudienceYoukai, arrayIndex, userYoukaiID));
		}
	}

	internal IEnumerator CoCallCreateScoreOnce(int hpDamage, float waitTime, bool isAppealWaza, bool isAudienceYoukai, int arrayIndex, int userYoukaiID){
		yield return new WaitForSeconds(waitTime);
		// arrayIndex and userYoukaiID are passed as the callback's audience index and youkai
		// index.
		CreateScoreOnceCallback(hpDamage, isAppealWaza, isAudienceYoukai, arrayIndex, userYoukaiID);
	}

	/// <summary>
	/// Returns 0 and logs a message when no damage callback has been set.
	/// </summary>
	internal int GetHpDamage(bool isAppealWaza, bool isAudienceYoukai, int arrayIndex, int userYoukaiID){
		int hp = 0;
		if(GetHpDamageCallback != null){
			hp = GetHpDamageCallback(isAppealWaza, isAudienceYoukai, arrayIndex, userYoukaiID);
		} else {
			Debug.Log("GetHpDamageCallback is Null!!");
		}
		return hp;
	}

	/// <summary>
	/// Returns 0, silently, when no percent callback has been set.
	/// </summary>
	internal float GetHpDamagePercent(int hpDamage, int arrayAudienceIndex){
		float hp = 0;
		if(GetHpDamagePercentCallback != null){
			hp = GetHpDamagePercentCallback(hpDamage, arrayAudienceIndex);
		}
		return hp;
	}

	internal void AddEffectList(GameObject go){
		if(go != null)
			EffectList.Add(go);	
	}

	internal void DestoryEffectList(){
		// Unity compares entries already destroyed elsewhere as null, so they are skipped. The
		// list is cleared afterwards in every case.
		for (int i = 0; i < EffectList.Count; i++) {
			if(EffectList[i] != null){
				Destroy(EffectList[i]);
			}
		}
		EffectList.Clear();
	}
}
