/*
 * Moves a fired audience shot in one of two modes chosen in Firing. A Normal shot creeps forward
 * along +z by a fixed amount each frame and slides sideways over 0.1 s onto the nearest lane. It
 * then shows ParabolicObject, which rises along PosYCurve and spins. A Boss shot travels in a
 * straight line from its start to TargetPanelPos over 1.5 s, scaled by BossAttackSpeedRate, with
 * curve offsets added. It reports its progress through an optional callback and calls the not-hit
 * callback once on arrival. Firing also copies the attack data into StageCollisionAttackInfo.
 */
using UnityEngine;

public class StageAudienceYoukaiAttack : MonoBehaviour {

    public delegate void NotHitEvent(int index, Vector3 pos, GameObject bulletObj, GameObject bossObj);
    public delegate void AttackObjAngleRateEvent(int index, float rate);

    private float												PosXAdjustmentMoveValue;
    private float												CurrentAdjustmentMoveTime;
    private bool												IsEndAdjustment;
    private int													AdjustmentMoveValue;
    [SerializeField]
    private GameObject											ParabolicObject;
    private float												StartParabolicObjPosY;
    private float												CurrentParabolicTime;
    [SerializeField]
    private CapsuleCollider                                     EnableEscapeCollider;

    private AttackModeDefine.AudienceAttackType					AttackType;
    private float                                               CurrentBossAttackTime;
	private NotHitEvent											NotHitEventCallBack;
    private GameObject                                          BossObj;
	private AttackObjAngleRateEvent                             AttackObjAngleRateCallBack;

    /// <summary>
    /// Multiplied by Vector3.back, this moves the shot +0.3 along z every frame, not scaled by
    /// deltaTime.
    /// </summary>
    private readonly float                                      MoveSpeed = -0.3f;
    private readonly float                                      AdjustmentMoveTime = 0.1f;
    [SerializeField]
    private AnimationCurve                                      PosXCurve = AnimationCurve.Linear(0, 0, 1, 0);
    [SerializeField]
    private AnimationCurve 										PosYCurve = AnimationCurve.Linear(0, 0, 1, 0);
    [SerializeField]
    private AnimationCurve                                      PosZCurve = AnimationCurve.Linear(0, 0, 1, 0);
    /// <summary>
    /// Multiplies elapsed boss time, so 2 makes the boss shot arrive in 0.75 s.
    /// </summary>
    [SerializeField]
    private float                                               BossAttackSpeedRate = 1.0f;
    /// <summary>
    /// Height multiplier for PosYCurve, set from the panel row in SetStartPosYAdjustment.
    /// </summary>
    private float 												PosYCurveAdjustmentValue = 1.0f;
    private readonly float 										ParabolicTime = 1.0f;
    private readonly float 										PosYAdjustmentValue = 0.25f;
    private Vector3                                             BossAttackStartPos = Vector3.zero;
    private Vector3                                             TargetPanelPos = Vector3.zero;
    private readonly float                                      BossAttackHitTime = 1.5f;
	private	int													AttackObjIndex = -1;
    private Vector3                                             ObjSetPos = Vector3.zero;

    // Use this for initialization
    void Start () {
        // The boss path starts from the local position held at Start. If Firing or BossFiring run
        // before the object's first frame, this is the firing position.
        BossAttackStartPos = this.transform.localPosition;
    }
	
	// Update is called once per frame
	void Update () {

        if(!this.gameObject.activeSelf)
        {
            return;
        }

        if (AttackType == AttackModeDefine.AudienceAttackType.Normal)
        {

			// Normal shots freeze when time scale is nearly zero, since their forward step does
			// not use deltaTime. Boss shots are not checked here.
			if (Time.timeScale <= 0.01f) {
				return;
			}

            MovePosition(Vector3.back, this.MoveSpeed);

            if(!IsEndAdjustment)
            {
                AdjustmentPosition();
            }
            ParabolicPosition();

        }
        else if(AttackType == AttackModeDefine.AudienceAttackType.Boss)
        {
            CurrentBossAttackTime += Time.deltaTime * BossAttackSpeedRate;
            MovePositionBoss();
        }
            
    }

    /// <summary>
    /// 発射
    /// </summary>
    internal void Firing(Vector3 startPos, AttackModeDefine.MusicInpactPower power, int attackNumber
        , MusicGameBase.ScoreResult score, AttackModeDefine.AudienceAttackType attackType, int arrayAudienceIndex, 
        int artistYoukaiIndex = -1, int alertAreaValue = -1)
    {
        StageCollisionAttackInfo baseScript = this.gameObject.GetComponent<StageCollisionAttackInfo>();

        if (baseScript != null) {
            baseScript.SetAttackInfo (attackNumber, 
			                          power,
			                          score,
			                          attackType,
			                          arrayAudienceIndex,
			                          artistYoukaiIndex,
			                          alertAreaValue);
        } else {
            Debug.LogWarning("StageCollisionAttackInfo is Null!!!");
        }

        AttackType = attackType;
        // The passed start point replaces the current local position.
        this.gameObject.transform.localPosition = startPos;

        GetAdjustmentMoveValue(startPos);

		// A Bad Normal shot, and a Boss shot with any alert value other than 0 (including the
		// default −1), lose their escape collider.
		if (score == MusicGameBase.ScoreResult.Bad 
			&& attackType == AttackModeDefine.AudienceAttackType.Normal
			&& EnableEscapeCollider != null) {
			EnableEscapeCollider.enabled = false;
		}

		if ((alertAreaValue != 0)
			&& (attackType == AttackModeDefine.AudienceAttackType.Boss)
			&& EnableEscapeCollider != null) {
			EnableEscapeCollider.enabled = false;
		}

        if (AttackType == AttackModeDefine.AudienceAttackType.Normal)
        {
            // Normal shots hide the arcing object until the sideways slide finishes.
            ParabolicObject.SetActive(false);
        }

        this.gameObject.SetActive(true);
    }

    /// <summary>
    /// 位置の移動
    /// </summary>
    private void MovePosition(Vector3 move, float speed)
    {
        Vector3 pos = this.gameObject.transform.localPosition;
        pos += move * speed;
        this.gameObject.transform.localPosition = pos;
    }

    /// <summary>
    /// 左右位置の調整
    /// </summary>
    private void AdjustmentPosition()
    {
        // Elapsed slide time, capped at 0.1 s.
        CurrentAdjustmentMoveTime += Time.deltaTime;
        CurrentAdjustmentMoveTime = CurrentAdjustmentMoveTime >= AdjustmentMoveTime ?
            AdjustmentMoveTime : CurrentAdjustmentMoveTime;

        Vector3 pos = this.gameObject.transform.localPosition;
        // x is set to lane × HorizontalMoveValue × progress. At progress 0.5 it is halfway from 0
        // to the lane position.
        pos.x = (this.AdjustmentMoveValue * AttackModeDefine.HorizontalMoveValue) * (CurrentAdjustmentMoveTime / AdjustmentMoveTime);
        this.gameObject.transform.localPosition = pos;

        if(CurrentAdjustmentMoveTime >= AdjustmentMoveTime)
        {
            this.CurrentAdjustmentMoveTime = 0;
            IsEndAdjustment = true;

            // The slide ends once: the flag stops further calls and the arcing object is shown.
            ParabolicObject.SetActive(true);
        }
    }

    /// <summary>
    /// ParabolicObjectの位置を調整
    /// </summary>
    private void ParabolicPosition()
    {
        CurrentParabolicTime += Time.deltaTime;

        if(CurrentParabolicTime >= ParabolicTime)
        {
            // The arc stops at the end of the curve after 1 s and stays at the final height.
            CurrentParabolicTime = ParabolicTime;
        }

        Vector3 pos = ParabolicObject.transform.localPosition;
        pos = new Vector3(pos.x, StartParabolicObjPosY + (PosYCurve.Evaluate(CurrentParabolicTime / ParabolicTime) * PosYCurveAdjustmentValue), pos.z);
        ParabolicObject.transform.localPosition = pos;
        // Spins 15° around x every frame, not scaled by deltaTime.
        ParabolicObject.transform.Rotate(new Vector3(15f * 1f, 0f, 0f));
    }

    /// <summary>
    /// 左右位置調整値を取得
    /// </summary>
    private void GetAdjustmentMoveValue(Vector3 startPos)
    {
        // Rounds startPos.x to the nearest lane, halves going away from zero. For example, with a
        // step of 2, x = 3.2 gives 2, x = 2.9 gives 1 and x = −3.2 gives −2.
        AdjustmentMoveValue = (int)(startPos.x / AttackModeDefine.AudienceHorizontalMoveValue);
        PosXAdjustmentMoveValue = startPos.x % AttackModeDefine.AudienceHorizontalMoveValue;

        if(PosXAdjustmentMoveValue >= 0)
        {
            if(PosXAdjustmentMoveValue >= AttackModeDefine.AudienceHorizontalMoveValue / 2)
            {
                AdjustmentMoveValue += 1;
            }
        }
        else
        {
            if(PosXAdjustmentMoveValue <= -(AttackModeDefine.AudienceHorizontalMoveValue / 2))
            {
                AdjustmentMoveValue -= 1;
            }
        }
    }

    /// <summary>
    /// パネルの位置により発車位置を調整
    /// </summary>
    internal void SetStartPosYAdjustment(Vector2 panelPos)
    {
        // Raises the arc start by 0.25 × (row + 1): row 0 by 0.25, row 2 by 0.75. The raised
        // height becomes the arc's base.
        ParabolicObject.transform.localPosition += Vector3.up * (PosYAdjustmentValue * (panelPos.y + 1));
        StartParabolicObjPosY = ParabolicObject.transform.localPosition.y;

        // The row is truncated to an int. Rows other than 0, 1 and 2 keep the current height
        // multiplier.
        switch((int)panelPos.y)
        {
            case 0:
                PosYCurveAdjustmentValue = 0.3f;
                break;

            case 1:
                PosYCurveAdjustmentValue = 0.5f;
                break;

            case 2:
                PosYCurveAdjustmentValue = 1.0f;
                break;
        }

    }

    /// <summary>
    /// ボスの攻撃設定
    /// </summary>
	internal void BossFiring(Vector3 startPos, AttackModeDefine.MusicInpactPower power, int attackNumber, MusicGameBase.ScoreResult score,
		int arrayAudienceIndex, Vector3 targetPos, int artistYoukaiIndex, int alertAreaValue)
    {
        // Type and target are set before Firing, which copies the Boss type into the attack info.
        AttackType = AttackModeDefine.AudienceAttackType.Boss;
        TargetPanelPos = targetPos;

		Firing(startPos, power, attackNumber, score, AttackType, arrayAudienceIndex,
			artistYoukaiIndex, alertAreaValue);
    }

    /// <summary>
    /// ボスの攻撃移動
    /// </summary>
    private void MovePositionBoss()
    {
        float distance = 0.0f;
        float posDistance = 0.0f;
        float rate = 0.0f;

        float lastDistance = Vector3.Distance(TargetPanelPos, BossAttackStartPos);
        Vector3 startTargetDirection = (TargetPanelPos - BossAttackStartPos).normalized;

        // Distance along the path grows in proportion to elapsed time / 1.5 s.
        lastDistance *= (CurrentBossAttackTime / this.BossAttackHitTime);

        Vector3 pos = BossAttackStartPos + (lastDistance * startTargetDirection);
        this.transform.localPosition = pos;
        distance = Vector3.Distance(TargetPanelPos, BossAttackStartPos);
        posDistance = Vector3.Distance(TargetPanelPos, pos);
        // rate is the fraction of the path covered. For example, a 4-unit path at 0.75 s leaves 2
        // units, giving rate 0.5.
        rate = 1.0f - (posDistance / distance);

        // The default curves are flat at zero, so the path stays straight unless the inspector
        // sets the curves.
        this.transform.localPosition = new Vector3(
            pos.x + PosXCurve.Evaluate(rate),
            pos.y + PosYCurve.Evaluate(rate),
            pos.z + PosZCurve.Evaluate(rate));

        if(AttackObjAngleRateCallBack != null)
        {
            AttackObjAngleRateCallBack(AttackObjIndex, rate);
        }

        if(CurrentBossAttackTime >= this.BossAttackHitTime)
        {
            if (NotHitEventCallBack != null) {
				NotHitEventCallBack (AttackObjIndex, 
					ObjSetPos,
                    this.gameObject,
                    BossObj);
				// Clearing the callback makes the not-hit report fire only once. The shot itself
				// keeps updating.
				NotHitEventCallBack = null;
                
            }
        }
    }

    /// <summary>
    /// ノットヒットした時に呼ばれる
    /// </summary>
	internal void SetNotHitCallBack(int index, NotHitEvent callback, Vector3 pos, GameObject bossObj)
    {
		// Sets the same index field as AngleRateCallBack, so the last call decides the index both
		// callbacks receive.
		AttackObjIndex = index;
		NotHitEventCallBack = callback;
		ObjSetPos = pos;
		BossObj = bossObj;
    }

	internal void AngleRateCallBack(int index, AttackObjAngleRateEvent callback)
	{
		AttackObjIndex = index;
		AttackObjAngleRateCallBack = callback;
	}
}
