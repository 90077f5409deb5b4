/*
 * A crowd mob on the stage that reacts to attacks and to being jostled. Contacts push it away
 * through OnCollisionStay. When contact with an audience character or another mob ends, it drifts
 * back to StartPos after a random delay. An attack trigger picks a low, middle or high reaction
 * from the damage percent, spawns the matching effect, plays an animation trigger and flashes
 * orange for a second. The rebirth branch sinks the mob and raises it again, and collisions and
 * triggers are ignored meanwhile.
 */
using UnityEngine;

public class StageMob : StageCollisionBase {

    [SerializeField]
    CharaHitEffects MobHitEffects;
    [SerializeField]
    Animator Animator;
    [SerializeField]
    AnimationCurve MoveSpeedCurve;

    //-------------------------------------
    MaterialColorController MaterialColorController;


    float MaterialColorReturnTimer = -1;
    readonly float MaterialColorSetTime = 1.0f;

    readonly float SlideSpeed = 3.0f;

    int PreAttackNumber = -1;

    readonly float MoveDistance = 0.05f;
    readonly float MoveWaitTimeMin = 0.3f;
    readonly float MoveWaitTimeMax = 0.8f;
    bool IsMoveStartPos;
    float MoveTimer;
    float MoveStartTime;


    bool IsReborn;
    bool IsRebornStart;
    float RebornTimer;
    float RebornStartTimeInit = 1.0f;
    float RebornStartTime;
    readonly Vector3 RebornPosInit = new Vector3(0, -1, 0);
    readonly Vector3 RebornPosAdd = new Vector3(0, 0.1f, 0);
    /// <summary>
    /// Damage percents below 3 are Low, below 5 are Middle, and anything else is High.
    /// </summary>
    readonly float MusicInpactPowerJudgeLow = 3.0f;
    readonly float MusicInpactPowerJudgeMiddle = 5.0f;

    static readonly Color HitReactionColor = new Color(1.0f, (90.0f / 255.0f), 0);

    readonly float FowardWallPosZ = -0.7f;

    static readonly string[] AnimeTriggerNameDamage = new string[] { "damage_s", "damage_m", "damage_l" };
    static readonly string[] AnimeTriggerNameJump = new string[] { "jump_low", "jump_mid", "jump_high" };
    static readonly string AnimeTriggerAppear = "appear";
    static bool IsOverKill = true;

    [SerializeField]
    float HitEffectAddPosY;

    Transform Trans;


    // Use this for initialization
    void Start () {
        // Random animation speeds keep the mobs out of step with each other.
        Animator.speed = Random.Range(0.7f, 1.1f);
        // The spawn position becomes the home point the mob returns to after being pushed.
        StartPos = this.gameObject.transform.localPosition;
        MaterialColorController = this.gameObject.GetComponent<MaterialColorController>();
        if(MaterialColorController == null){
			Debug.LogWarning(gameObject.name + "  MaterialColorController is null");
        }

        Trans = transform;
	}

	// Update is called once per frame
	void Update () {
        if(IsMoveStartPos){
            MoveTimer += Time.deltaTime;
            if(MoveTimer >= MoveStartTime){
                
    
                float currentMoveTime = MoveTimer - MoveStartTime;
                // Curve time is capped at 1 s, so after that the speed stays at the curve's value
                // at 1.
                float time = (currentMoveTime < 1) ? currentMoveTime : 1.0f;
                float distance = MoveDistance * MoveSpeedCurve.Evaluate(time);
                
                // For example, a curve value of 0.5 gives a step of 0.05 × 0.5 = 0.025. Once the
                // mob is within one step of StartPos, the move stops instead of overshooting.
                if(GetDistance(StartPos) > distance){
                    Vector3 moveAdd = GetMovePosAdd(StartPos, distance);
                    this.GetComponent<Rigidbody>().MovePosition(transform.position + moveAdd);
                } else {
                    IsMoveStartPos = false;
                }
            }
        }

        if(IsReborn){
            RebornTimer += Time.deltaTime;
            // After a 1 s delay the mob starts at y -1, and each Update requests a rise of 0.1.
            // Once the y read at the start of an Update is at or above 0, it is pinned to 0 and
            // rebirth ends.
            if(RebornTimer >= RebornStartTime){
                Vector3 pos = transform.position;
                if(!IsRebornStart){
                    Animator.SetTrigger(AnimeTriggerAppear);
                    pos.y = RebornPosInit.y;
                    this.GetComponent<Rigidbody>().MovePosition(pos);
                    IsRebornStart = true;
                }
                this.GetComponent<Rigidbody>().MovePosition(transform.position + RebornPosAdd);

                if(pos.y >= 0){
                    pos.y = 0;
                    this.GetComponent<Rigidbody>().MovePosition(pos);
                    IsReborn = false;
                }
            }
        }
        // A positive timer means the hit colour is showing. The base colour returns when the timer
        // runs out.
        if(MaterialColorReturnTimer > 0){
            MaterialColorReturnTimer -= Time.deltaTime;
            if(MaterialColorReturnTimer <= 0){
                if(MaterialColorController != null){
                    MaterialColorController.SetMaterialColorBase();
				}
            }
        }

        // Moving past local z -0.7 hides the mob; nothing in this class turns it back on.
        if (Trans.localPosition.z > FowardWallPosZ) {
            gameObject.SetActive(false);
        }

    }

    void SetMoveStartPos(){
        // Ignored during rebirth, so the return move cannot fight the rise.
        if(!IsReborn){
            IsMoveStartPos = true;
            MoveTimer = 0;
            MoveStartTime = Random.Range(MoveWaitTimeMin, MoveWaitTimeMax);
        }
    }

    void SetReborn(){
        IsReborn = true;
        IsRebornStart = false;
        RebornTimer = 0;
        RebornStartTime = RebornStartTimeInit;
        // Cancels any pending return move so that it cannot pull the mob during the rise.
        IsMoveStartPos = false;
    }

    // 衝突
    void OnCollisionEnter(Collision other){

        if(IsReborn){
            return;
        }

        if(other.gameObject.tag == AttackModeDefine.AudienceYoukaiTagName){
            // Contact with an audience character cancels the return, so the mob does not push back
            // against it.
            IsMoveStartPos = false;
        }
    }
    
    void OnCollisionStay(Collision other){

        if(IsReborn){
            return;
        }

        MovePressed(other, SlideSpeed);
    }
    
    void OnCollisionExit(Collision other){
        
        if(IsReborn){
            return;
        }

		bool isMoveStartPos = false;
		// Only contact with audience characters or other mobs restarts the drift home. Walls and
		// other objects do not.
		if(other.gameObject.tag == AttackModeDefine.AudienceYoukaiTagName){
			isMoveStartPos = true;
		} else if (other.gameObject.tag == StageMobTag) {
			isMoveStartPos = true;
		}
		if(isMoveStartPos){
			SetMoveStartPos();
		}
    }

    void OnTriggerEnter(Collider other) {
        // リロード中は判定しない
        if (IsReborn) {
            return;
        }

        int attackNumber = GetAttackNumber(other.gameObject);
        // The same attack number twice in a row counts once, so a single attack that triggers
        // repeatedly hits only once. Attacks from audience characters are ignored here.
        if (attackNumber != PreAttackNumber && !GetIsAudienceYoukai(other.gameObject)) {
            
            PreAttackNumber = attackNumber;

            AttackModeDefine.MusicInpactPower musicInpactPower = AttackModeDefine.MusicInpactPower.High;
            // The mob is scored as audience index 0, using the attacker's youkai index.
            int hp = GetHpDamage(GetIsAppealWaza(other.gameObject), true, 0, GetArrayYoukaiIndex(other.gameObject));
            float per = GetHpDamagePercent(hp, 0);
            // For example, a percent of 4 falls to Middle.
            if (per < MusicInpactPowerJudgeLow) {
                musicInpactPower = AttackModeDefine.MusicInpactPower.Low;
            } else if (per < MusicInpactPowerJudgeMiddle) {
                musicInpactPower = AttackModeDefine.MusicInpactPower.Middle;
            }


            // The enum's integer value indexes both HitEffects and the three-entry trigger arrays.
            int damageIndex = (int)musicInpactPower;
            CreateHitEffect(MobHitEffects.HitEffects[(int)musicInpactPower]);
     

            string[] aniName = AnimeTriggerNameJump;
            // The damage triggers leave the mob in place. The jump branch also starts rebirth.
            if (IsOverKill) {
                aniName = AnimeTriggerNameDamage;
            } else {
                SetReborn();
            }
            Animator.SetTrigger(aniName[damageIndex]);

            if (MaterialColorController != null) {
                MaterialColorController.SetMaterialColor(HitReactionColor);
                MaterialColorReturnTimer = MaterialColorSetTime;
            }
        }
    }

    void CreateHitEffect(GameObject go){
		if (go != null) {
            GameObject effect = Instantiate(go);
            effect.transform.SetParent(this.gameObject.transform);
			// The effect is parented to the mob so that it follows it, raised by HitEffectAddPosY.
			effect.transform.localPosition = new Vector3(0, HitEffectAddPosY, 0);
            effect.SetActive(true);
		} else {
			Debug.LogWarning("HitEffect GameObject = null");
		}
	}
}
