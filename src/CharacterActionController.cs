/*
 * Drives one on-screen character, and an optional instrument model that copies its transform,
 * through a first-in-first-out queue of moves and attacks, one action at a time. Callers queue an
 * action with AddMoveStatus and may upgrade the newest entry with AddAttackStatus. Update takes
 * the head entry, sets it up through SetTargetPosition or SetAttack, advances it each frame and
 * dequeues it when its status reaches End. Escape and knockback offsets and turning toward or away
 * from the camera run every frame alongside the queue. SetObject must run before any of this, and
 * LoadAttackEffect must run before any attack spawns a clone.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class CharacterActionController : MonoBehaviour {
	//行動ステータス
	public enum Status:int{
		None = 0,
		Move,
		Attack,
		SwapAttack,
		End
	}
	/// <summary>
	/// None means no action is running, so the next queued entry may start.
	/// </summary>
	private Status CurrentStatus;

	//ディスプレイ表示のキャラクター本体
	private GameObject Youkai;

	private GameObject Instrument;

	//移動用のアニメーター
	private Animator YoukaiAnim;
	private Animator InstrumentAnim;

	//キャラクターの移動開始時間
	private float CurrentPositionMoveTime;
	//キャラクターの移動にかかる時間
	private float PositionMoveTime;

	//キャラクターの移動開始位置
	private Vector3 StartPos;
	//キャラクターの移動終点位置
	private Vector3 TargetPos;

	//移動の際の減速に使用するカーブ
	private readonly AnimationCurve PositionCurve = AnimationCurve.EaseInOut(0,0,1,1);
	/// <summary>
	/// Starts at 0, and with the keys added in Awake it rises to 1 at t=0.5 and falls back to 0. A
	/// swap move therefore bows out along z and returns, scaled by the entry's SwapDistance.
	/// </summary>
	private AnimationCurve SwapCurve = AnimationCurve.EaseInOut(0,0,1,0);

	//音撃エフェクト
	private GameObject AttackEffect;
	//音撃生成時間
	private readonly float EffectCreateTime = 0.198f;

	//危機状態での移動にかかる時間（危機状態では早く移動する）
	private readonly float FastPositionMoveTime = 0.1f;
	/// <summary>
	/// Used for every move and attack except plain non-swap, non-attack moves of a damaged
	/// character, which use the 0.1 s fast time.
	/// </summary>
	private readonly float NormalPositionMoveTime = 0.5f;

	//音撃クローン生成後に音撃があたる際のエフェクト
	internal List<GameObject> AttackEffectList = new List<GameObject>();
	//楽器のカテゴリ
	internal InstrumentCategory InstrumentModelCategory = InstrumentCategory.Acc;
	//妖怪の属性
	internal YoukaiAttribute Attribute = YoukaiAttribute.Lovery;
	//音撃種別
	private AttackModeDefine.MusicImpactType MusicImpactType = AttackModeDefine.MusicImpactType.Through;

	//攻撃実施フラグ
	private bool IsAttackMove;
	//音撃の対象が正面か背面か
	private bool IsFrontTarget;

	//アタックのエフェクトを生成したかどうか
	private bool IsCreateEffect;
	//アタックエフェクトのスクリプト
	private MusicImpactController ImpactController;

	//スワップ移動の際のZ座標補正値
	private readonly float SwapZPosCorrectionValue = 0.5f;

	//攻撃などの順番処理待ちリスト
	private List<CharacterActionListData> WaitingProcessedDataList = new List<CharacterActionListData>();
	//待ちリストと同じ順番の移動時間
	private List<float> WaitingMoveTimeList = new List<float>();

	//攻撃の対象リスト
	private List<GameObject> WaitingTargetObjList = new List<GameObject>();

	//前回の攻撃の攻撃種別
	private static AttackModeDefine.MusicInpactPower PowerDummy;

	//回避時の前回のステータス
	private Status EscapePrevStatus;
	//回避動作実施フラグ
	private bool IsEscape;
	//回避の時間
	private float CurrentEscapeTime;
	/// <summary>
	/// With Awake's keys it runs from 0 to 1 by t=0.2, holds 1 until t=0.6 and returns to 0 at t=1.
	/// An escape therefore steps out by EscapeMoveValue and comes back to where it started.
	/// </summary>
	private readonly AnimationCurve EscapeCurve = AnimationCurve.EaseInOut(0,0,1,0);
	//回避にかかる時間
	private readonly float EscapeMoveTime = 0.6f;
	//回避時の移動量
	private readonly float EscapeMoveValue = 0.7f;
	//前回移動した量
	private float PrevEscapeMoveValue;
	//回避方向
	private AttackModeDefine.CharacterMoveDirection EscapeDirection;

	//ノックバック実施フラグ
	private bool IsKnockBack;

	//回復/ステータスアップ表示エフェクト
	public enum AdditionEffectType :int {
		Recovery = 0,
		StatusUp,
		Max
	};

	/// <summary>
	/// Indexed by AdditionEffectType. Max is a count, not a valid slot.
	/// </summary>
	private GameObject[] AdditionEffects = new GameObject[2];
	/// <summary>
	/// Seconds that each addition effect stays visible, using the same indexing.
	/// </summary>
	private readonly float[] AdditionEffectDisableTimes = new float[]{2,2};

	private readonly Vector3 AdditionEffectPos = new Vector3(0,0.07f,-0.1f);

	/// <summary>
	/// Indexed by the absolute panel x (0 to 2). The sign of the panel x mirrors the offset.
	/// </summary>
	private readonly float[] AdditionEffectPosXList = new float[]{0, 1.2f, 2.33f};
	private readonly float[] AdditionEffectPosZList = new float[]{0.7f,0.8f,0.95f};
	private float AdditionEffectPosY;
	private float AdditionEffectScale;

	//キャラから音撃に対するヒットエフェクト
	private Vector3 ArtistHitEffectPos = Vector3.zero;
	//キャラから音撃に対するヒットエフェクト
	private Vector3 ArtistHitEffectAngle = Vector3.zero;

	//ヒットエフェクト生成座標（親か独立か）
	private bool IsParentArtistHitEffect = true;

	/// <summary>
	/// The hit effect instance is replaced by each SetArtistHitEffect call and triggered by
	/// HitAudienceAttack, which needs it to be set first.
	/// </summary>
	private GameObject ArtistHitEffect;

	//ボスの攻撃目標UIタブレットコントローラー
	private BossAttackHitUIController BossAttackHitUIController;
	//ボスの攻撃目標UIタブレットを更新時間かどうか
	private bool IsUpdateBossAttackUI;
	//ボスの攻撃目標UIタブレットを更新した時間
	private float CurrentUpdateBossAttackUITime;
	//ボスの攻撃目標UIタブレットを更新する時間周期
	private readonly float UpdateBossAttackUITime = 1.0f;
	//ボスの攻撃目標UIタブレットの位置
	private readonly float BossAttackHitBoardPosZ = -0.1f;
	//ボスの攻撃目標UIタブレットのX座標微調整
	private float[] BossAttackHitBoardAjustXs = new float[]{-0.035f,-0.025f,0,0.025f,0.035f};
	//ボスの攻撃目標UIタブレットのY座標微調整
	private float[] BossAttackHitBoardAjustYs = new float[]{0.19f,0.16f,0.19f,0.21f,0.21f};
	//ボスの攻撃目標UIタブレットが位置する妖怪の腰部分
	private GameObject YoukaiWaist;
	//ボスの攻撃目標UIタブレットが位置する妖怪の大きさ
	private int YoukaiSize;
	//妖怪のID
	internal int ArrayYoukaiIndex = -1;

	//カメラの方向へ回転させるステータス
	private enum TurnStatus :int {
		None = 0,
		CameraFront,
		CameraBack
	};
	//カメラ方向へ転回処理中
	private TurnStatus CurrentTurnStatus;
	//カメラの方向へ回転させる際の開始終了処理用数値
	private float CurrentTurnTime;
	//カメラの方向へ向く時のY軸目標値
	private float TargetTurnAngleY;
	//カメラの方向へ向く時のY軸開始値
	private float StartTurnAngleY;

	//音撃を生成したときのIDを紐づけておくためのダミー
	private static int AttackNumber = 100;
	//移動・攻撃・回避などの統合
	void Awake () {
		// Adds interior keys so PositionCurve stays 0 until t=0.2 and reaches 1 by t=0.8. The
		// position therefore holds briefly at both ends of the travel.
		PositionCurve.AddKey(new Keyframe(0.2f,0));
		PositionCurve.AddKey(new Keyframe(0.8f,1));

		SwapCurve.AddKey(new Keyframe(0.2f,0));
		SwapCurve.AddKey(new Keyframe(0.5f,1));
		SwapCurve.AddKey(new Keyframe(0.8f,0));

		EscapeCurve.AddKey(new Keyframe(0.2f,1));
		EscapeCurve.AddKey(new Keyframe(0.6f,1));

	}
	
	// Update is called once per frame
	void Update () {
		switch(CurrentStatus){
			case Status.None:
				// Starts the head entry. Its status and travel time come from the two parallel
				// lists, which must stay the same length.
				if(WaitingProcessedDataList.Count > 0){
					//進め方設定
					//移動
					//攻撃
					CurrentStatus = WaitingProcessedDataList[0].Processed;
					PositionMoveTime = WaitingMoveTimeList[0];
					//最初の処理を設定
					if(CurrentStatus == Status.Move){
						SetTargetPosition();
					}else if(CurrentStatus == Status.Attack || CurrentStatus == Status.SwapAttack){
						SetAttack();
					}
				}
				break;
			case Status.Move:
				PositionUpdate();
				break;
			case Status.Attack:
			case Status.SwapAttack:
				AttackUpdate();
				break;
			default:
				break;
		}
		// End is set by PositionUpdate or AttackUpdate. The head is dequeued from both lists here,
		// so the next entry starts on the following frame.
		if(CurrentStatus == Status.End){
			WaitingProcessedDataList.RemoveAt(0);
			WaitingMoveTimeList.RemoveAt(0);
			CurrentStatus = Status.None;
		}

		// Escape, knockback and turning run after the queued action, so their offsets and angles
		// apply on top of the position the action wrote this frame.
		if(IsEscape || IsKnockBack){EscapeMoveUpdate();}
		if(CurrentTurnStatus != TurnStatus.None){TurnUpdate();}
	}

	/// <summary>
	/// 移動ステータス時の処理
	/// </summary>
	private void PositionUpdate(){
		// Elapsed time is clamped to PositionMoveTime so the last frame lands exactly on TargetPos
		// and the completion test below fires.
		CurrentPositionMoveTime += Time.deltaTime;
		if(CurrentPositionMoveTime >= PositionMoveTime){
			CurrentPositionMoveTime = PositionMoveTime;
		}
		Vector3 pos = Youkai.transform.localPosition;
		// The position is computed fresh from StartPos each frame, not added to. For example, with
		// 0.5 s travel at 0.25 s, t=0.5 hits the SwapCurve peak of 1 and adds the full
		// SwapDistance on z.
		pos = Vector3.Lerp(StartPos,TargetPos,PositionCurve.Evaluate(CurrentPositionMoveTime / PositionMoveTime));
		pos.z += SwapCurve.Evaluate(CurrentPositionMoveTime / PositionMoveTime) * WaitingProcessedDataList[0].SwapDistance;
		Youkai.transform.localPosition = pos;
		if(Instrument != null){
			Instrument.transform.localPosition = Youkai.transform.localPosition;
		}
		if(CurrentPositionMoveTime >= PositionMoveTime){
			// Resets the timer so the next action starts from zero.
			CurrentPositionMoveTime = 0.0f;
			CurrentStatus = Status.End;
		}
	}

	/// <summary>
	/// 攻撃ステータス時の処理
	/// </summary>
	private void AttackUpdate(){
		CurrentPositionMoveTime += Time.deltaTime;

		if(CurrentPositionMoveTime >= PositionMoveTime){
			CurrentPositionMoveTime = PositionMoveTime;
		}
		// IsAttackMove is only ever set to true in this class, so every attack interpolates from
		// StartPos to the entry's MovePos just like a move.
		if(IsAttackMove){
			//移動時の補間
			Vector3 pos = Youkai.transform.localPosition;
			pos = Vector3.Lerp(StartPos,TargetPos,PositionCurve.Evaluate(CurrentPositionMoveTime / PositionMoveTime));
			pos.z += SwapCurve.Evaluate(CurrentPositionMoveTime / PositionMoveTime) * WaitingProcessedDataList[0].SwapDistance;
			Youkai.transform.localPosition = pos;
			if(Instrument != null){
				//楽器を使うやつであれば楽器の方も同じように移動させる
				Instrument.transform.localPosition = Youkai.transform.localPosition;
			}
		}
		
		//移動中にエフェクト生成
		if(!IsCreateEffect && CurrentPositionMoveTime >= EffectCreateTime){
			if(CurrentStatus == Status.SwapAttack || CurrentStatus == Status.Attack){
				CreateMusicImpactClone();
				IsCreateEffect = true;
			}
		}

		//移動完了
		if(CurrentPositionMoveTime >= PositionMoveTime){
			// Stops the position updates of the most recently spawned clone.
			if(ImpactController != null){
				ImpactController.SetIsStartPositionUpdate(false);
			}
			CurrentStatus = Status.End;
			CurrentPositionMoveTime = 0;
			IsCreateEffect = false;
		}
	}

	/// <summary>
	/// 回避時の時のUpdate
	/// </summary>
	private void EscapeMoveUpdate(){
		Vector3 pos = Youkai.transform.localPosition;
		float value = 0;

		CurrentEscapeTime += Time.deltaTime;
		// Clamped so the equality test at the end matches exactly.
		CurrentEscapeTime =	CurrentEscapeTime >= EscapeMoveTime ? EscapeMoveTime : CurrentEscapeTime;

		//力試し中で回避してきた場合
		//若干移動の値にずれがでるため、位置をリセット
		if(CurrentStatus == Status.None && EscapePrevStatus == Status.None){
			if(!IsKnockBack){
				pos.x -= PrevEscapeMoveValue;
			}else{
				pos.z -= PrevEscapeMoveValue;
			}
		}
		
		//回避が始まって最初に力試しの処理を入れると
		//Zで移動する必要がありXで移動してしまう
		//対策としてZで移動する時にX軸にも移動量を与える
		value = EscapeMoveValue * EscapeCurve.Evaluate(CurrentEscapeTime / EscapeMoveTime);
		if(!IsKnockBack){
			value = EscapeDirection == AttackModeDefine.CharacterMoveDirection.Left ? -value : value;
			pos.x += value;
		}else{
			pos.z += value;
		}
		Youkai.transform.localPosition = pos;

		if(Instrument != null){
			//楽器を使うやつであれば楽器の方も同じように移動
			Instrument.transform.localPosition = Youkai.transform.localPosition;
		}
		// Remembered so the next idle frame, or SetEscape, can undo this offset.
		PrevEscapeMoveValue = value;

		// On completion the curve is back at 0, so the character rests where it started. Escape
		// and knockback end together here.
		if(CurrentEscapeTime == EscapeMoveTime){
			CurrentEscapeTime = 0;
			PrevEscapeMoveValue = 0;
			IsEscape = false;
			IsKnockBack = false;
		}
		EscapePrevStatus = CurrentStatus;
	}

	/// <summary>
	/// Applies a turn requested by SetTurn. Facing the camera snaps in one frame. Turning away
	/// plays the Jump trigger on the first frame, then rotates over 0.5 s (deltaTime*2), and
	/// Mathf.LerpAngle takes the shortest way round.
	/// </summary>
	private void TurnUpdate(){
		Vector3 angle = Youkai.transform.localEulerAngles;

		if(CurrentTurnStatus == TurnStatus.CameraFront){
			//カメラの方へ直接向くだけ
			//補間はつけない
			angle.y = TargetTurnAngleY;
			Youkai.transform.localEulerAngles = angle;
			if(Instrument != null){
				Instrument.transform.localEulerAngles = angle;
			}
			CurrentTurnStatus = TurnStatus.None;
			return;
		}
		if(CurrentTurnTime <= 0){
			YoukaiAnim.SetTrigger(MoveTriggerName);
			if(Instrument != null){
				InstrumentAnim.SetTrigger(MoveTriggerName);
			}
		}
		// Once the value is at or past 1 it is pinned to 1, and Mathf.LerpAngle clamps any
		// overshoot.
		CurrentTurnTime = CurrentTurnTime >= 1f ? 1 : CurrentTurnTime + ( Time.deltaTime * 2 );

		angle.y = Mathf.LerpAngle(StartTurnAngleY,TargetTurnAngleY,CurrentTurnTime);
		Youkai.transform.localEulerAngles = angle;
		if(Instrument != null){
			Instrument.transform.localEulerAngles = angle;
		}
		if(CurrentTurnTime >= 1f){ 
			CurrentTurnTime = 0;
			CurrentTurnStatus = TurnStatus.None;
		}
	}
	
	/// <summary>
	/// 時間差実行する移動（待ちリストに追加する）
	/// </summary>
	internal void AddMoveStatus(Vector3 targetPos, bool isSwap, bool isAttack, bool isDamage, float panelPosYDistance){
		// Every call appends one entry and one time, so the parallel lists stay aligned.
		CharacterActionListData data = new CharacterActionListData();
		float moveTime;
		// Non-swap attack entries leave Processed unset here. AddAttackStatus is expected right
		// after to mark them Attack.
		if(!isSwap){
			if(!isAttack){
				//通常の移動
				data.Processed = Status.Move;
				data.SwapDistance = 0;
				//危機状態の妖怪は移動時間速くする
				//アニメーションも合わせたいぐらいあるためこれぐらいで。
				if(isDamage){
					moveTime = FastPositionMoveTime;
				}else{
					moveTime = NormalPositionMoveTime;
				}
			}else{
				//攻撃行動移動
				moveTime = NormalPositionMoveTime;
			}
		}else{
			if(isAttack){
				//攻撃ステータスによるスワップ移動
				data.Processed = Status.SwapAttack;
				// The swap distance is half the absolute panel y distance, negated for a swap
				// attack so its z arc bows the other way. For example, panelPosYDistance -2 gives
				// 1.0 for a swap move and -1.0 for a swap attack.
				data.SwapDistance = -( Mathf.Abs(panelPosYDistance) * SwapZPosCorrectionValue);
			}else{
				//移動ステータスによるスワップ移動
				data.Processed = Status.Move;
				data.SwapDistance = Mathf.Abs(panelPosYDistance) * SwapZPosCorrectionValue;
			}
			moveTime = NormalPositionMoveTime;
		}
		data.MovePos = targetPos;
		WaitingProcessedDataList.Add(data);
		WaitingMoveTimeList.Add(moveTime);
	}

	/// <summary>
	/// 攻撃の時間差（待ちリストに追加する）
	/// </summary>
	/// <param name="target">攻撃対象</param>
	internal void AddAttackStatus(GameObject target = null) {
		// Targets are queued separately and consumed one per spawned clone, in the same order the
		// attacks run.
		WaitingTargetObjList.Add(target);
		// Acts on the most recently added entry, so it must follow AddMoveStatus; on an empty
		// queue the index -1 throws. A SwapAttack entry keeps its status.
		if(WaitingProcessedDataList[WaitingProcessedDataList.Count - 1].Processed != Status.SwapAttack){
			//移動を伴わない攻撃ではない場合
			//攻撃アニメーションを実施する
			WaitingProcessedDataList[WaitingProcessedDataList.Count - 1].Processed = Status.Attack;
		}
	}

	/// <summary>
	/// 移動の初期化
	/// </summary>
	private void SetTargetPosition(){
		StartPos = Youkai.transform.localPosition;
		TargetPos = WaitingProcessedDataList[0].MovePos;

		//パネル移動は移動アニメーションをすぐにつける
		if(PositionMoveTime != FastPositionMoveTime){
			YoukaiAnim.SetTrigger(MoveTriggerName);
			if(InstrumentAnim != null){
				InstrumentAnim.SetTrigger(MoveTriggerName);
			}
		}
	}

	/// <summary>
	/// 音撃を与えるための初期化
	/// </summary>
	private void SetAttack(){
		StartPos = Youkai.transform.localPosition;
		TargetPos = WaitingProcessedDataList[0].MovePos;
		IsAttackMove = true;
		// Attack plays the Attack trigger, and SwapAttack plays Attack2.
		if(CurrentStatus == Status.Attack){
			YoukaiAnim.SetTrigger(AttackTriggerName);
			if(InstrumentAnim != null){
				InstrumentAnim.SetTrigger(AttackTriggerName);
			}
		}else{
			YoukaiAnim.SetTrigger(SwapAttackTriggername);
			if(InstrumentAnim != null){
				InstrumentAnim.SetTrigger(SwapAttackTriggername);
			}
		}
	}
	internal void SetObject(GameObject youkai,Animator youkaiAnim, GameObject instrument = null,Animator instrumentAnim = null){
		//オブジェクトのセット
		Youkai = youkai;
		YoukaiAnim = youkaiAnim;
		Instrument = instrument;
		InstrumentAnim = instrumentAnim;
		// Seeds TargetPos so HitAudienceAttack and clone placement have a position before any move
		// has run.
		TargetPos = youkai.transform.localPosition;
	}

	private void SetObjectPosition(Vector3 pos){
		Youkai.transform.localPosition = pos;
		if(Instrument != null){
			Instrument.transform.localPosition = pos;
		}
	}

	/// <summary>
	/// 数値によるキャラのスライド処理
	/// </summary>
	/// <param name="direction"></param>
	internal void SetEscape(AttackModeDefine.CharacterMoveDirection direction){
		//　高評価から攻撃などで下がった際に回避が重なった場合同じキャラで回避し戻るor戻るの途中であったら
		if(IsEscape || IsKnockBack){
			Vector3 pos = Youkai.transform.localPosition;
			if(!IsKnockBack){
				pos.x -= PrevEscapeMoveValue;
			}else{
				pos.z -= PrevEscapeMoveValue;
			}
			Youkai.transform.localPosition = pos;

			if(Instrument != null){
				Instrument.transform.localPosition = Youkai.transform.localPosition;
			}
			PrevEscapeMoveValue = 0;
			CurrentEscapeTime = 0;
			IsKnockBack = false;
			IsEscape = true;
		}else{
			IsEscape = true;
		}
		EscapeDirection = direction;
	}//end SetEscape()

	/// <summary>
	/// カメラの方へ向く
	/// </summary>
	internal void SetTurn(bool isGoCameraFront){
		StartTurnAngleY = Youkai.transform.localEulerAngles.y;
		// Targets are absolute local y angles: 0 faces the camera and 180 faces away. The start
		// angle is captured now for the interpolation.
		TargetTurnAngleY = isGoCameraFront ? 0 : 180;
		CurrentTurnStatus = isGoCameraFront ? TurnStatus.CameraFront : TurnStatus.CameraBack;
	}//end SetTurn()

	/// <summary>
	/// 音撃の値により読み込みを分けるエフェクト
	/// </summary>
	/// <param name="musicimpact">Ikkan or Hyoshi or Gou.</param>
	internal void LoadAttackEffect(AttackModeDefine.MusicImpactType musicImpact,float addPosY,float addPosZ){
		// The previous template is destroyed first, even when the new type is rejected below.
		if(AttackEffect != null){
			Destroy(AttackEffect);
		}
		if(musicImpact == AttackModeDefine.MusicImpactType.Through){
			Debug.LogError("音撃生成時に種別が指定されませんでした。");
			return;
		}
		MusicImpactType = musicImpact;
		// Loads the prefab named by the impact type's index under EffectFolderPath. The instance
		// is kept inactive as a template that CreateMusicImpactClone copies.
		AttackEffect = Instantiate(Resources.Load<GameObject>(EffectFolderPath + AttackModeDefine.MusicImpactPrefabNames[(int)musicImpact])) as GameObject;
		ImpactController = AttackEffect.GetComponent<MusicImpactController>();
		ImpactController.SetAddStartPos(addPosY,addPosZ);
		AttackEffect.SetActive(false);
	}//end LoadAttackEffect()

	private readonly string AttackTriggerName = "Attack";
	private readonly string SwapAttackTriggername = "Attack2";
	private readonly string MoveTriggerName = "Jump";
	private readonly string EffectFolderPath = "3D/Effect/AttackMode/MusicImpact/";

	/// <summary>
	/// 音撃クローンの生成
	/// </summary>
	private void CreateMusicImpactClone(){
		// Requires LoadAttackEffect to have run and a target to have been queued by
		// AddAttackStatus.
		GameObject effect = Instantiate(AttackEffect) as GameObject;
		AttackEffectList.Add(effect);
		
		// A front target is one whose local x lies within TargetPosXThreshold of this attack's
		// destination x.
		IsFrontTarget = AttackModeDefine.IsInclusive(WaitingTargetObjList[0].transform.localPosition.x,
		 	TargetPos.x - AttackModeDefine.TargetPosXThreshold,TargetPos.x + AttackModeDefine.TargetPosXThreshold);

		ImpactController = effect.GetComponent<MusicImpactController>();
		// AttackNumber is static, so ids count up from 100 and are unique across all characters.
		ImpactController.Init (Youkai,WaitingTargetObjList[0],PowerDummy,MusicImpactType,AttackNumber++,ArrayYoukaiIndex);
		// PowerDummy is static too. Each clone from any character advances it by one, wrapping to
		// Low once its integer value reaches 3.
		int power = (int)PowerDummy;
		power++;
		PowerDummy = (AttackModeDefine.MusicInpactPower)(power);
		if(power >= 3){
			PowerDummy = AttackModeDefine.MusicInpactPower.Low;
		}
		ImpactController.SetIsStartPositionUpdate(true);
		effect.SetActive (true);
		// Consumes the target so the next attack uses the next queued one.
		WaitingTargetObjList.RemoveAt(0);
	}//end CreateMusicImpactClone()

	internal Vector3 GetCurrentYoukaiPosition(){
		return Youkai.transform.localPosition;
	}

	internal void SetAuraAnimator(Animator anim){

	}//end SetAuraAnimator()

	internal void ChangeAuraAnimatorState(AttackModeDefine.AppealZoneStatus status){
		
	}

	/// <summary>
	/// 音撃に対するヒットエフェクトの情報設定、生成
	/// </summary>
	internal void SetArtistHitEffect(GameObject hitEffect){
		if(ArtistHitEffect != null){
			Destroy(ArtistHitEffect);
		}
		// Parented to this object with a fixed local offset, zero rotation and unit scale.
		GameObject effect = Instantiate(hitEffect,gameObject.transform) as GameObject;
		effect.transform.localPosition = new Vector3(0,0.1f,0.05f);
		effect.transform.localEulerAngles = Vector3.zero;
		effect.transform.localScale = Vector3.one;
		ArtistHitEffect = effect;
	}//end SetArtistHitEffect()

	/// <summary>
	/// 音撃に対するヒットエフェクトの情報設定、生成
	/// </summary>
	internal void SetArtistHitEffect(GameObject hitEffect,Vector3 pos,Vector3 angle,Vector3 scale,bool isParent){
		if(ArtistHitEffect != null){
			Destroy(ArtistHitEffect);
		}
		GameObject effect = null;
		// A parented effect is placed now. An unparented one only records the offset, and
		// HitAudienceAttack positions it relative to TargetPos at hit time.
		if(isParent){
			effect = Instantiate(hitEffect,gameObject.transform) as GameObject;
			effect.transform.localPosition = pos;
		}else{
			effect = Instantiate(hitEffect) as GameObject;
			ArtistHitEffectPos = pos;
		}
		effect.transform.localScale = scale;
		effect.transform.localEulerAngles = angle;
		ArtistHitEffectAngle = angle;
		IsParentArtistHitEffect = isParent;
		ArtistHitEffect = effect;
	}//end SetArtistHitEffect()

	/// <summary>
	/// ヒットエフェクトの発動
	/// </summary>
	internal void HitAudienceAttack(bool isMoveBack){
		//独立している際の場所再設定
		if(!IsParentArtistHitEffect){
			// For example, TargetPos (1,0,2) with a stored offset of (0,0.3,0.5) places the effect
			// at (1,0.3,2.5). The x value always follows TargetPos.
			Vector3 pos = TargetPos;
			pos.y = ArtistHitEffectPos.y;
			pos.z = pos.z + ArtistHitEffectPos.z;
			ArtistHitEffect.transform.localPosition = pos;
		}
		ArtistHitEffect.transform.localEulerAngles = ArtistHitEffectAngle;

		// Effects with several animators use ChildAnimatorController; otherwise an Animator on the
		// root must exist.
		if(ArtistHitEffect.GetComponent<ChildAnimatorController>() != null){
			ArtistHitEffect.GetComponent<ChildAnimatorController>().SetTriggerChildAnimators("Start");
		}else{
			ArtistHitEffect.GetComponent<Animator>().SetTrigger("Start");
		}
		//ノックバックの場合　正しい場所に戻す。
		if(IsKnockBack){
			Vector3 pos = TargetPos;
			Youkai.transform.localPosition = pos;
			if(Instrument != null){
				Instrument.transform.localPosition = Youkai.transform.localPosition;
			}
			PrevEscapeMoveValue = 0;
			CurrentEscapeTime = 0;
		}
		//カウンター崇徳の場合は後方に下がることから逆の処理を通す
		IsKnockBack = !isMoveBack;
	}//end HitAudienceAttack()

	/// <summary>
	/// 音撃クローンの除去
	/// </summary>
	internal void DestoryAttackEffectList(){
		//音撃クローンの除去
		for(int i=0; i<AttackEffectList.Count; i++){
			// Clones already destroyed elsewhere compare equal to null and are skipped.
			if(AttackEffectList[i] != null){
				Destroy(AttackEffectList[i]);
			}
		}
		AttackEffectList.Clear();
	}//end DestoryAttackEffectList()

	/// <summary>
	/// 回復/フィールドステータスアップの生成
	/// 最初から生成するとは限らないので先に読んでおく
	/// </summary>
	internal void CreateAdditionEffect(AdditionEffectType type,GameObject effect){
		GameObject obj = null;
		// StatusUp is unparented and placed per panel when shown. Recovery is parented to the
		// character at a fixed offset.
		if(type == AdditionEffectType.StatusUp){
			//フィールド範囲での妖怪に合わせるエフェクト
			obj = Instantiate(effect) as GameObject;
		}else{
			//妖怪本体に引っ付く回復エフェクト
			obj = Instantiate(effect,gameObject.transform) as GameObject;
			obj.transform.localPosition = AdditionEffectPos;
			obj.transform.localEulerAngles = Vector3.zero;
		}
		AdditionEffects[(int)type] = obj;
		// Starts hidden. SetActiveAdditionEffect shows it, so this must run first for that type.
		AdditionEffects[(int)type].SetActive(false);
	}//end CreateAdditionEffect()

	/// <summary>
	/// 表示&自クラス非表示コルーチン起動
	/// </summary>
	internal void SetActiveAdditionEffect(AdditionEffectType type,Vector2 currentPanelPos){
		if(type == AdditionEffectType.StatusUp){
			AdditionEffects[(int)type].transform.localEulerAngles = Vector3.zero;
			Vector3 pos = gameObject.transform.localPosition;
			// x comes from the table at |panel x|, with the panel's sign applied. z adds the
			// matching offset to this object's z, and y is the fixed value plus the landing
			// offset. For example, panel x -2 gives x -2.33 and z + 0.95.
			pos.x = AdditionEffectPosXList[(int)Mathf.Abs(currentPanelPos.x)] * Mathf.Sign(currentPanelPos.x);
			pos.y = AdditionEffectPosY;
			pos.z += AdditionEffectPosZList[(int)Mathf.Abs(currentPanelPos.x)];
			pos.y += AppealWazaAttack.LandingEffectAddPosY;
			AdditionEffects[(int)type].transform.localPosition = pos;
			AdditionEffects[(int)type].transform.localScale = Vector3.one * AdditionEffectScale;
		}
		AdditionEffects[(int)type].SetActive(true);
		// Each call starts its own 2 s hide timer.
		StartCoroutine(CoSetActiveFlaseAdditionEffect(type));
	}//end SetActiveAdditionEffect()

	/// <summary>
	/// 回復/フィールドステータスアップ表示OFF
	/// </summary>
	private IEnumerator CoSetActiveFlaseAdditionEffect(AdditionEffectType type){
		yield return new WaitForSeconds(AdditionEffectDisableTimes[(int)type]);
		AdditionEffects[(int)type].SetActive(false);
	}//end CoSetActiveFlaseAdditionEffect()
	internal void SetYoukaiPosition(Vector3 pos){
		Youkai.transform.localPosition = pos;
		if(Instrument != null){
			Instrument.transform.localPosition = pos;
		}
	}//end SetYoukaiPosition()

	internal bool GetIsFrontTarget(){
		return IsFrontTarget;
	}

	/// <summary>
	/// 処理を全て一気に終了させ、フェーズ終了時に用いる
	/// </summary>
	internal void ClearAllProcessed(){
		if(CurrentStatus != Status.None){
			// Forces the running action to its last frame by setting elapsed time to the full time
			// and running one update. This snaps the character to the target, and an attack
			// without a clone spawns it here. The update must run before the lists are cleared
			// because it reads the head entries.
			CurrentPositionMoveTime = PositionMoveTime;
			if(CurrentStatus == Status.Move){
				PositionUpdate();
			}else{
				AttackUpdate();
			}
			// Set directly to None, skipping the End dequeue, since all lists are cleared next.
			CurrentStatus = Status.None;
		}
		WaitingProcessedDataList.Clear();
		WaitingTargetObjList.Clear();
		WaitingMoveTimeList.Clear();
	}//end ClearAllProcessed()

	/// <summary>
	/// ボスの攻撃目標UIタブレットのセット
	/// </summary>
	internal void SetBossAttackHitUIController(BossAttackHitUIController bossAttackHitUIcontroller,GameObject waist){
		BossAttackHitUIController = bossAttackHitUIcontroller;
		// Passes ArrayYoukaiIndex, so that index should be set before this call.
		BossAttackHitUIController.Init(ArrayYoukaiIndex,Youkai);
		YoukaiWaist = waist;
	}

	/// <summary>
	/// ボスの攻撃目標UIタブレットの表示とボスの攻撃目標UIタブレットを更新するコルーチンの起動
	/// </summary>
	/// <param name="youkaiPanelIndex">妖怪パネルインデックス(0~4)</param>
	internal void SetBossAttackHitBoard(int youkaiPanelIndex,int alertAreaValue){
		BossAttackHitUIController.SetEnableUI(ArrayYoukaiIndex,alertAreaValue);
		// Resetting the timer extends a running updater by another full second instead of starting
		// a second coroutine.
		CurrentUpdateBossAttackUITime = 0;
		if(!IsUpdateBossAttackUI){
			IsUpdateBossAttackUI = true;
			StartCoroutine(CoUpdateBossAttackHitBoard(youkaiPanelIndex));
		}
	}

	/// <summary>
	/// ボスの攻撃目標UIタブレットの情報を一定時間継続して移動することで更新している
	/// 攻撃動作には妖怪の腰を向くような動作の為、上手くスクリーンの座標に変換できないためだと思われる。
	/// スクリーンの貼り付けできないため
	/// 見るアングルの影響をもろに受ける
	/// </summary>
	/// <param name="youkaiPanelIndex">妖怪のパネルインデックス(0~4)</param>
	private IEnumerator CoUpdateBossAttackHitBoard(int youkaiPanelIndex){
		while(true){
			CurrentUpdateBossAttackUITime += Time.deltaTime;
			// Stops once a full second passes without a new SetBossAttackHitBoard call.
			if(CurrentUpdateBossAttackUITime >= UpdateBossAttackUITime){	
				break;
			}
			Vector3 pos = Vector3.zero;
			pos.z = BossAttackHitBoardPosZ;//描画上奥にしたい
			//位置は妖怪の真ん中の座標=interval/2+Y軸		
			Vector3 basePos = Youkai.transform.localPosition;
			//positionに設定
			pos.x = BossAttackHitBoardAjustXs[youkaiPanelIndex];
			//基準となるY座標はワスト部分のY軸
			if(YoukaiWaist != null){
				Vector3 wastPos = YoukaiWaist.transform.localPosition;
				// y is the waist's local y plus a tweak chosen by YoukaiSize, which must be 0 to
				// 4. Without a waist, y stays 0.
				pos.y += wastPos.y + BossAttackHitBoardAjustYs[YoukaiSize];
			}
			BossAttackHitUIController.SetTrans(ArrayYoukaiIndex,pos,Vector3.zero);
			yield return null;
		}
		// Cleared so the next SetBossAttackHitBoard starts a new updater.
		IsUpdateBossAttackUI = false;
	}

	internal void SetYoukaiSize(int size){
		YoukaiSize = size;
	}

	internal void SetAdditionEffectFixValue(float posY,float scale){
		AdditionEffectPosY = posY;
		AdditionEffectScale = scale;
	}

	/// <summary>
	/// デバック用
	/// </summary>
	internal void DebugDestroyObj(){
		Destroy(AttackEffect);
	}

}//end CharacterActionController{}
