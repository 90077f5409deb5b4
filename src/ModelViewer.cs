/*
 * Moves a scene camera each frame, by keyboard and by one of three playback modes: random pairs of
 * points during a song, a scripted walk through from/to pairs, or an Animator-driven appeal camera
 * that stops itself after a fixed time. Callers add CameraData entries with SetRamdomPoint or
 * CameraMovePoint, and both append to one shared static list. Appeal UI and 3D objects set by
 * SetAppealUI and SetAppeal3D are shown and hidden against ElapsedTime. Effects named by camera
 * data are spawned, attached to character bones, tracked in EffectWatchList and destroyed when
 * their lifetime runs out. Many fields are static, so every instance shares them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using static MusicGameDefine;

public class ModelViewer : MonoBehaviour {
	/// <summary>
	/// Read in pairs: entry i is the start point of a segment and entry i+1 its end point.
	/// </summary>
	private static List<CameraData> CameraPointList = new List<CameraData>(); //カメラ情報を保持するリスト
	/// <summary>
	/// Set by CameraMovePoint(true) and SetCameraAnimator, and cleared when a scripted or animated
	/// run ends; GetCameraEndCheck returns it.
	/// </summary>
	private static bool MoveStart = false;
	/// <summary>
	/// Update tests this mode first, so while it is set and points exist it runs ahead of scripted
	/// playback.
	/// </summary>
	private static bool RamdomStart = false;
	/// <summary>
	/// Index of the current start entry in scripted mode; it steps 0, 2, 4 and so on.
	/// </summary>
	private static int Length = 0;

	/// <summary>
	/// The 12-slot arrays are indexed by the number given to SetLoop.
	/// </summary>
	private static Animator[] FbxAnims = new Animator[12];
	private static bool[] IsFbxAnimLoops = new bool[12];
	private static bool[] IsFixAnimLoops = new bool[12];
	private static bool[] IsLoop = new bool[12];
	/// <summary>
	/// Per-slot progress in clip lengths, raised each frame by deltaTime / ClipLengthes[i].
	/// </summary>
	private static float[] ClipLengthes = new float[12];
	private static float[] ClipTimes = new float[12];
	/// <summary>
	/// Seconds since a scripted or animated run began, measured across the whole run and not per
	/// segment.
	/// </summary>
	private static float ElapsedTime = 0.0f; // 経過時間
	/// <summary>
	/// Six slots, indexed by the number given to SetObject and by effect_child_number in
	/// CreateEffect.
	/// </summary>
	private static GameObject[] Characters = new GameObject[6];
	/// <summary>
	/// Seconds after which the animated mode ends itself and shows EndMask.
	/// </summary>
	private static float AppealWazaTime = 4.25f;
	private static List<AppealWazaUIObjWatch> AppealUIWatchList = new List<AppealWazaUIObjWatch>(); //外部から送られるアピール技用UIが管理されるリスト
	private static List<AppealWaza3DObjWatch> Appeal3DWatchList = new List<AppealWaza3DObjWatch>(); // 外部から送られるアピール技用3Dが管理されるリスト

	private static bool IsCameraAnimation = false;
	private static Animator AppealYoukaiAnim = null;
	private static Animator AppealInstrumentAnim = null;

	enum PerformerNumber
	{
		Chara1,
		Chara2,
		Chara3,
		Chara4,
		Chara5,
		ApealWazaChara
	}

    /// <summary>
    /// SetTrickClipLength takes the first of these names that the character's controller contains,
    /// so the order sets the priority.
    /// </summary>
    string[] TrickClipNames = { "guitar_trickA", "drum_trickA", "keyboard_trickA", "saxophone_trickA", "djset_trickA", "accordion_trickA", "bass_trickA" };

	/// <summary>
	/// World units added per frame while a movement key is held.
	/// </summary>
	readonly float MoveSpeed = 0.03f;
	private Vector3 Target = Vector3.zero;
	private bool Tracking; // ターゲットを追尾してるかどうか
	/// <summary>
	/// In random mode this is a 0-to-1 fraction of the segment. In scripted mode it is seconds into
	/// the segment.
	/// </summary>
	private float Bunshi; // 分子
	/// <summary>
	/// Start index of the random-mode segment; -1 makes Update draw a new segment on the next
	/// frame.
	/// </summary>
	private int CameraType = -1; // カメラモード
	private int CameraPrevType = -1; // カメラモード
	private float PosCoefficient = 0.0f; // ポジション補完時に使う係数
	private Vector3 ShakeCoefficient = new Vector3(0, 0, 0); // カメラの揺れ係数
	/// <summary>
	/// Indexed like CameraPointList. It must be assigned by SetShakeActive before scripted playback
	/// reaches the shake step, because Update reads its Length without a null check.
	/// </summary>
	private static bool[] IsShakeActiveList;

	[SerializeField] private Camera ViewCamera;

	/// <summary>
	/// Indexed by a CameraData target minus one; a target of 0 adds no offset.
	/// </summary>
	private Vector3[] SizePosFix;
	private bool IsPause; // 一時停止フラグ
	/// <summary>
	/// One flag per entry of the current segment, so each trigger fires once per segment.
	/// </summary>
	private bool[] BorneAnims;
	private int LengthAnim;

	private bool IsInitAppealChara; // アピール技用カメラモーションを流すときのキャラクターの初回設定を行っているかどうか
	private float TrickClipLength; // キャラクターのトリック系アニメーションクリップの長さ
	private string AppealCharaTrickClipName = string.Empty; // キャラクターのトリック系アニメーションのクリップ名

	private bool[] BorneEffects;
	private int LengthEffect;
	/// <summary>
	/// Mirrors the foreach position, so RemoveAt removes the element being visited.
	/// </summary>
	private int EffectCnt;
	private List<EffectWatch> EffectWatchList = new List<EffectWatch>();

	[SerializeField] private GameObject[] AppealCommonObjList; // 共通のアピール技用のオブジェクト
	[SerializeField] private Canvas AppealUICanvas; // アピール技用のCanvas
	private bool[] BorneAppealUI; //アピール技用UIオブジェクトを初回表示したかどうかの判定用配列
	private bool[] BorneAppeal3D; // アピール技用3Dオブジェクトを初回表示したかどうか

	[SerializeField] private GameObject AppealCameraRoot; // アピール技用カメラのオブジェクト
	[SerializeField] private Camera AppealCamera; // アピール技用カメラ
	[SerializeField] private Camera AppealCommonCamera; // UI用のアピール共通カメラ
	[SerializeField] private Animator AppealCameraAnimator; // アピール技用アニメーター
	[SerializeField] private GameObject EndMask; // アピール技用のエンドマスク
	/// <summary>
	/// Counts how long EndMask has been shown; it is hidden once this reaches EndMaskEndTime
	/// seconds.
	/// </summary>
	private float EndMaskCurrentTime = 0.0f;
	private float EndMaskEndTime = 2.0f;
	
	// Update is called once per frame
	void Update ()
	{
		// Up/Down and A/D are skipped here while tracking, because the tracking block below uses
		// the same keys to orbit the target.
		if (Input.GetKey (KeyCode.UpArrow) && !Tracking) {
			ViewCamera.transform.position += ViewCamera.transform.TransformDirection (Vector3.up) * MoveSpeed;
		}
		if (Input.GetKey (KeyCode.DownArrow) && !Tracking) {
			ViewCamera.transform.position += ViewCamera.transform.TransformDirection (Vector3.down) * MoveSpeed;
		}
		// Left/Right and Q/E turn the camera 1 degree per frame. While tracking, LookRotation
		// below overwrites that rotation in the same frame.
		if (Input.GetKey (KeyCode.LeftArrow)) {
			ViewCamera.transform.localEulerAngles += new Vector3 (0f, -1f, 0f);
		}
		if (Input.GetKey (KeyCode.RightArrow)) {
			ViewCamera.transform.localEulerAngles += new Vector3 (0f, 1f, 0f);
		}
		
		// W/S are not blocked while tracking, so they move the camera toward or away from the
		// target.
		if (Input.GetKey (KeyCode.W)) {
			ViewCamera.transform.position += ViewCamera.transform.TransformDirection (Vector3.forward) * MoveSpeed;
		}
		if (Input.GetKey (KeyCode.S)) {
			ViewCamera.transform.position += ViewCamera.transform.TransformDirection (Vector3.back) * MoveSpeed;
		}
		if (Input.GetKey (KeyCode.A) && !Tracking) {
			ViewCamera.transform.position += ViewCamera.transform.TransformDirection (Vector3.left) * MoveSpeed;
		}
		if (Input.GetKey (KeyCode.D) && !Tracking) {
			ViewCamera.transform.position += ViewCamera.transform.TransformDirection (Vector3.right) * MoveSpeed;
		}
		if (Input.GetKey (KeyCode.Q)) {
			ViewCamera.transform.localEulerAngles += new Vector3 (1f, 0f, 0f);
		}
		if (Input.GetKey (KeyCode.E)) {
			ViewCamera.transform.localEulerAngles += new Vector3 (-1f, 0f, 0f);
		}
		
		// The camera is turned to face Target before orbiting. RotateAround turns it at 200
		// degrees per second around its own up or right axis.
		if (Tracking) {
			Quaternion rate = Quaternion.LookRotation (Target - ViewCamera.transform.position);
			ViewCamera.transform.rotation = rate;
			if (Input.GetKey(KeyCode.D)) {
				ViewCamera.transform.RotateAround(Target, ViewCamera.transform.up, 200 * Time.deltaTime);
			}
			if (Input.GetKey(KeyCode.A)) {
				ViewCamera.transform.RotateAround(Target, ViewCamera.transform.up, -200 * Time.deltaTime);
			}
			if (Input.GetKey(KeyCode.UpArrow)) {
				ViewCamera.transform.RotateAround(Target, ViewCamera.transform.right, 200 * Time.deltaTime);
			}
			if (Input.GetKey(KeyCode.DownArrow)) {
				ViewCamera.transform.RotateAround(Target, ViewCamera.transform.right, -200 * Time.deltaTime);
			}
		}

		if (CameraPointList.Count != 0 && RamdomStart && !IsPause && !IsCameraAnimation) {
			if (CameraType == -1) {
				while (true) { // プレイヤーのいる場所が固定配置のため、使わないカメラのモードは抽選から外す
					CameraType = UnityEngine.Random.Range (0, CameraPointList.Count);
					// CameraPrevType blocks the same pick twice in a row, except with fewer than
					// four entries, where index 0 is the only valid pick.
					if ((CameraType != CameraPrevType || CameraPointList.Count < 4) && CameraType % 2 == 0 && CameraType < CameraPointList.Count - 1) { // 条件
						CameraPrevType = CameraType;
						break;
					}
				} 
				// Field of view comes from the start entry, and the flag arrays are sized to this
				// segment's effect and animation lists.
				ViewCamera.GetComponent<Camera> ().fieldOfView = CameraPointList [CameraType].view;
				BorneEffects = new bool[CameraPointList [CameraType].cameffect.Count];
				BorneAnims = new bool[CameraPointList [CameraType].camanim.Count];
			}
			
			LengthEffect = CameraPointList [CameraType].cameffect.Count;
			LengthAnim = CameraPointList [CameraType].camanim.Count;

			for (int i = 0; i < LengthEffect; i++) {
				// effect_borntime is in seconds, so the fraction is turned back into seconds.
				// Example: speed 2 and Bunshi 0.5 give 1 second.
				if (CameraPointList [CameraType].cameffect [i].effect_borntime <= Bunshi * CameraPointList [CameraType].speed && !BorneEffects[i]) {
					CreateEffect (
						CameraPointList [CameraType].cameffect [i].effct_path,
						CameraPointList [CameraType].cameffect [i].effect_pos,
						CameraPointList [CameraType].cameffect [i].effect_angle,
						CameraPointList [CameraType].cameffect [i].effect_scale,
						CameraPointList [CameraType].cameffect [i].effect_lifetime,
						CameraPointList [CameraType].cameffect [i].effect_child_number,
						CameraPointList [CameraType].cameffect [i].effect_child_name
					);
					BorneEffects [i] = true;
				}
			}

			for (int i = 0; i < LengthAnim; i++) {
				if (CameraPointList [CameraType].camanim.Count != 0 && CameraPointList [CameraType].camanim [i].anim_borntime <= Bunshi * CameraPointList [CameraType].speed && !BorneAnims[i]) {
					if (CameraPointList[CameraType].camanim[i].anim_chara != null) {
						CameraPointList[CameraType].camanim[i].anim_chara.SetTrigger(CameraPointList[CameraType].camanim[i].anim_name);
					}
					if (CameraPointList[CameraType].camanim[i].anim_gakki != null) {
						CameraPointList[CameraType].camanim[i].anim_gakki.SetTrigger(CameraPointList[CameraType].camanim[i].anim_name);
					}
					BorneAnims[i] = true;
				}
			}

			// speed is the segment length in seconds. Example: speed 2 at 60 fps adds about 0.0083
			// per frame and reaches 1 after 120 frames.
			Bunshi += Time.deltaTime / CameraPointList [CameraType].speed;
			// At the end, effects not yet spawned are spawned so that none is skipped. Animations
			// are not caught up in the same way.
			if (Bunshi >= 1) {
				for (int i = 0; i < LengthEffect; i++) {
					if (!BorneEffects[i]) {
						CreateEffect (
							CameraPointList [CameraType].cameffect [i].effct_path,
							CameraPointList [CameraType].cameffect [i].effect_pos,
							CameraPointList [CameraType].cameffect [i].effect_angle,
							CameraPointList [CameraType].cameffect [i].effect_scale,
							CameraPointList [CameraType].cameffect [i].effect_lifetime,
							CameraPointList [CameraType].cameffect [i].effect_child_number,
							CameraPointList [CameraType].cameffect [i].effect_child_name
						);
						BorneEffects [i] = true;
					}
				}
				Bunshi = 0;
				CameraType = -1;
			}
			
			// Skipped on the frame the segment ended, since CameraType is -1 then.
			if (CameraType != -1) {
				PosCoefficient = CameraPointList [CameraType].PosCoefficient.Evaluate (Bunshi); // カメラ用ポジション補完カーブから補完率を算出
				Vector3 fromPos = CameraPointList [CameraType].pos;
				Vector3 toPos = CameraPointList [CameraType + 1].pos;
				// The end-point offset is added only when the start point also targets a
				// character. Example: start target 2 and end target 0 add SizePosFix[1].x to
				// fromPos only.
				if (CameraPointList [CameraType].target != 0) { // 移動元がキャラの場合、キャラ間隔調整分も足す
					fromPos.x += SizePosFix [(CameraPointList [CameraType].target) - 1].x;
					if (CameraPointList [CameraType + 1].target != 0) { // 移動先がキャラの場合、キャラ間隔調整分も足す
						toPos.x += SizePosFix [(CameraPointList [CameraType + 1].target) - 1].x;
					}
				}
				// Scaling by a uniform vector is plain multiplication by PosCoefficient. The curve
				// value is not clamped, so values past 1 overshoot the end point.
				ViewCamera.transform.localPosition = fromPos + Vector3.Scale ((toPos) - (fromPos), new Vector3 (PosCoefficient, PosCoefficient, PosCoefficient));
				if (!Tracking) {
					ViewCamera.transform.localRotation = Quaternion.Slerp (Quaternion.Euler (CameraPointList [CameraType].angle), Quaternion.Euler (CameraPointList [CameraType + 1].angle), PosCoefficient);
				}
			}
		} else if (CameraPointList.Count != 0 && MoveStart && !IsPause && !IsCameraAnimation) {
			// Setup runs only at the first entry of a scripted run. Later segments get fresh flag
			// arrays when the index moves on.
			if (Length == 0 && Bunshi == 0) {
				ViewCamera.GetComponent<Camera> ().fieldOfView = CameraPointList [Length].view;
				BorneEffects = new bool[CameraPointList [Length].cameffect.Count];
				BorneAnims = new bool[CameraPointList [Length].camanim.Count];
			}
			
			// Both branches give the same result as assigning Count directly.
			if (CameraPointList [Length].cameffect.Count != 0) {
				LengthEffect = CameraPointList [Length].cameffect.Count;
			} else {
				LengthEffect = 0;
			}

			if (CameraPointList [Length].camanim.Count != 0) {
				LengthAnim = CameraPointList [Length].camanim.Count;
			} else {
				LengthAnim = 0;
			}

			// Here Bunshi counts seconds, and the segment ends once it reaches speed.
			Bunshi += Time.deltaTime;
			if (Bunshi >= CameraPointList [Length].speed) {
				for (int i = 0; i < LengthEffect; i++) {
					if (!BorneEffects[i]) {
						CreateEffect (
							CameraPointList [Length].cameffect [i].effct_path,
							CameraPointList [Length].cameffect [i].effect_pos,
							CameraPointList [Length].cameffect [i].effect_angle,
							CameraPointList [Length].cameffect [i].effect_scale,
							CameraPointList [Length].cameffect [i].effect_lifetime,
							CameraPointList [Length].cameffect [i].effect_child_number,
							CameraPointList [Length].cameffect [i].effect_child_name
						);
						BorneEffects [i] = true;
					}
				}
				// Carries the overshoot into the next segment. Example: speed 1.5 and Bunshi 1.52
				// leave 0.02.
				Bunshi = Bunshi - CameraPointList [Length].speed;
				// Entries come in from/to pairs, so the index moves two at a time and the flag
				// arrays are renewed for each segment.
				Length += 2;
				// New arrays are made only while a full start/end pair remains.
				if (Length < CameraPointList.Count - 1) {
					BorneEffects = new bool[CameraPointList [Length].cameffect.Count];
					BorneAnims = new bool[CameraPointList [Length].camanim.Count];
					LengthEffect = CameraPointList [Length].cameffect.Count;
					LengthAnim = CameraPointList [Length].camanim.Count;
				}
			}
			// Ending clears CameraPointList and zeroes LengthEffect and LengthAnim, so the loops
			// below do not index it.
			if (Length >= CameraPointList.Count - 1) {
				Length = 0;
				MoveStart = false;
				LengthEffect = 0;
				LengthAnim = 0;
				ElapsedTime = 0.0f;
				CameraPointList.Clear ();
				// Called before the lists are cleared, so that it can still reach the watched
				// objects.
				ResetAppealObj ();
				AppealUIWatchList.Clear ();
				Appeal3DWatchList.Clear ();
				SetActiveAppealCommonObject (false);
			}

			for (int i = 0; i < LengthEffect; i++) {
				if (CameraPointList [Length].cameffect [i].effect_borntime <= Bunshi && !BorneEffects[i]) {
					CreateEffect (
						CameraPointList [Length].cameffect [i].effct_path,
						CameraPointList [Length].cameffect [i].effect_pos,
						CameraPointList [Length].cameffect [i].effect_angle,
						CameraPointList [Length].cameffect [i].effect_scale,
						CameraPointList [Length].cameffect [i].effect_lifetime,
						CameraPointList [Length].cameffect [i].effect_child_number,
						CameraPointList [Length].cameffect [i].effect_child_name
					);
					BorneEffects [i] = true;
				}
			}

			for (int i = 0; i < LengthAnim; i++) {
				if (CameraPointList [Length].camanim.Count != 0 && CameraPointList [Length].camanim [i].anim_borntime <= Bunshi && !BorneAnims[i]) {
					// When SetTrickClipLength found no clip, triggers fire by name. Otherwise both
					// animators jump (zero fade, layer -1) into the trick clip at Bunshi /
					// TrickClipLength, to match camera time. Example: Bunshi 0.5 and clip length 2
					// give 0.25.
					if (string.IsNullOrEmpty(this.AppealCharaTrickClipName)) {
						if (CameraPointList [Length].camanim [i].anim_chara != null) {
							CameraPointList [Length].camanim [i].anim_chara.SetTrigger (CameraPointList [Length].camanim [i].anim_name);
						}
						if (CameraPointList [Length].camanim [i].anim_gakki != null) {
							CameraPointList [Length].camanim [i].anim_gakki.SetTrigger (CameraPointList [Length].camanim [i].anim_name);
						}
					} else {
						float normalizedTime = this.GetClipNormalizedTimeFromCurrentCameraTime ();
						if (CameraPointList [Length].camanim [i].anim_chara != null) {
							CameraPointList [Length].camanim [i].anim_chara.CrossFade (AppealCharaTrickClipName, 0.0f, -1, normalizedTime);
						}
						if (CameraPointList [Length].camanim [i].anim_gakki != null) {
							CameraPointList [Length].camanim [i].anim_gakki.CrossFade (AppealCharaTrickClipName, 0.0f, -1, normalizedTime);
						}
					}
					BorneAnims[i] = true;
				}
			}

			// Checked again because the ending block above may have just cleared MoveStart and the
			// point list.
			if (MoveStart) { 
				// Dividing by speed maps the segment seconds into the curve's 0-to-1 input.
				PosCoefficient = CameraPointList [Length].PosCoefficient.Evaluate (Bunshi / CameraPointList [Length].speed); // カメラ用ポジション補完カーブから補完率を算出
				Vector3 fromPos = CameraPointList [Length].pos;
				Vector3 toPos = CameraPointList [Length + 1].pos;
				if (CameraPointList [Length].target != 0) { // 移動元がキャラの場合、キャラ間隔調整分も足す
					fromPos.x += SizePosFix [(CameraPointList [Length].target) - 1].x;
					if (CameraPointList [Length + 1].target != 0) { // 移動先がキャラの場合、キャラ間隔調整分も足す
						toPos.x += SizePosFix [(CameraPointList [Length + 1].target) - 1].x;
					}
				}
				ViewCamera.transform.localPosition = fromPos + Vector3.Scale ((toPos) - (fromPos), new Vector3 (PosCoefficient, PosCoefficient, PosCoefficient));
				if (!Tracking) {
					ViewCamera.transform.localRotation = Quaternion.Slerp (Quaternion.Euler (CameraPointList [Length].angle), Quaternion.Euler (CameraPointList [Length + 1].angle), PosCoefficient);
				}

				// The shake is added after interpolation as offsets along the camera's own right,
				// up and forward axes, each taken from its own curve.
				if (IsShakeActiveList.Length > 0 && IsShakeActiveList[Length]) {
					ShakeCoefficient.x = CameraPointList[Length].CameraShakePosX.Evaluate(Bunshi / CameraPointList[Length].speed);
					ShakeCoefficient.y = CameraPointList[Length].CameraShakePosY.Evaluate(Bunshi / CameraPointList[Length].speed);
					ShakeCoefficient.z = CameraPointList[Length].CameraShakePosZ.Evaluate(Bunshi / CameraPointList[Length].speed);
					Vector3 forward_normal = Vector3.Normalize(ViewCamera.transform.forward);
					Vector3 right_normal = Vector3.Normalize(ViewCamera.transform.right);
					Vector3 up_normal = Vector3.Normalize(ViewCamera.transform.up);
					Vector3 shakePos = right_normal * ShakeCoefficient.x + up_normal * ShakeCoefficient.y + forward_normal * ShakeCoefficient.z;
					ViewCamera.transform.localPosition = ViewCamera.transform.localPosition + shakePos;
				}
			}

			ElapsedTime += Time.deltaTime;
			// Each object is shown once when CreateTime passes and hidden when DeleteTime passes.
			// The else-if keeps showing and hiding from happening in the same frame. BorneAppealUI
			// is sized by SetAppealUI to match this list.
			for (int i = 0; i < AppealUIWatchList.Count; i++) { // アピール技用UIを表示する時間なら
				if (AppealUIWatchList[i].CreateTime <= ElapsedTime && !BorneAppealUI[i]) {
					AppealUIWatchList[i].Obj.SetActive(true);
					BorneAppealUI[i] = true;
				} else if (AppealUIWatchList[i].DeleteTime <= ElapsedTime && BorneAppealUI[i] && AppealUIWatchList[i].Obj.activeSelf) { // アピール技用UIを非表示にする時間なら
					AppealUIWatchList[i].Obj.SetActive(false);
				}
			}
			for (int i = 0; i < Appeal3DWatchList.Count; i++) { // アピール技用3Dを表示する時間なら
				if (Appeal3DWatchList[i].CreateTime <= ElapsedTime && !BorneAppeal3D[i]) {
					Appeal3DWatchList[i].Obj.SetActive(true);
					BorneAppeal3D[i] = true;
				} else if (Appeal3DWatchList[i].DeleteTime <= ElapsedTime && BorneAppeal3D[i] && Appeal3DWatchList[i].Obj.activeSelf) { // アピール技用3Dを非表示にする時間なら
					Appeal3DWatchList[i].Obj.SetActive(false);
				}
			}
		} else if (MoveStart && IsCameraAnimation) {
			ElapsedTime += Time.deltaTime;
			// On the first frame, the character, its instrument and the camera animator jump to
			// ElapsedTime, which SetElapsedTime may have set ahead. Example: ElapsedTime 1 and a
			// camera clip of 4 seconds give 0.25.
			if (!this.IsInitAppealChara) { // 前処理を一度踏んでいなければ
				float normalizedTime = this.GetClipNormalizedTimeFromCurrentCameraTime (true);
				if (AppealYoukaiAnim != null) {
					AppealYoukaiAnim.CrossFade (AppealCharaTrickClipName, 0.0f, -1, normalizedTime);
				}
				if (AppealInstrumentAnim != null) {
					AppealInstrumentAnim.CrossFade (AppealCharaTrickClipName, 0.0f, -1, normalizedTime);
				}

				// Only the first clip of the camera controller gives the length.
				float animationLength = AppealCameraAnimator.runtimeAnimatorController.animationClips [0].length;
				normalizedTime = ElapsedTime / animationLength;
				// A zero-length CrossFade to the current state's own hash on layer 0 jumps to that
				// time within the same state.
				AppealCameraAnimator.CrossFade (AppealCameraAnimator.GetCurrentAnimatorStateInfo (0).fullPathHash, 0.0f, 0, normalizedTime);

				this.IsInitAppealChara = true;
			}

			// Once the lists are cleared here, the loops below run zero times this frame.
			if (ElapsedTime >= AppealWazaTime) {
				MoveStart = false;
				ElapsedTime = 0.0f;
				ResetAppealObj ();
				AppealUIWatchList.Clear ();
				Appeal3DWatchList.Clear ();
				SetActiveAppealCommonObject (false);
				EndMask.SetActive (true);
				this.IsInitAppealChara = false;
			}

			for (int i = 0; i < AppealUIWatchList.Count; i++) { // アピール技用UIを表示する時間なら
				if (AppealUIWatchList[i].CreateTime <= ElapsedTime && !BorneAppealUI[i]) {
					AppealUIWatchList[i].Obj.SetActive(true);
					BorneAppealUI[i] = true;
				} else if (AppealUIWatchList[i].DeleteTime <= ElapsedTime && BorneAppealUI[i] && AppealUIWatchList[i].Obj.activeSelf) { // アピール技用UIを非表示にする時間なら
					AppealUIWatchList[i].Obj.SetActive(false);
				}
			}
			for (int i = 0; i < Appeal3DWatchList.Count; i++) { // アピール技用3Dを表示する時間なら
				if (Appeal3DWatchList[i].CreateTime <= ElapsedTime && !BorneAppeal3D[i]) {
					Appeal3DWatchList[i].Obj.SetActive(true);
					BorneAppeal3D[i] = true;
					// Objects with EffectPlayTimeFix get the current run time when they are shown.
					if (Appeal3DWatchList [i].PlayTimeFixController != null) { // 再生時間補正コンポーネントが取得できていれば
						Appeal3DWatchList [i].PlayTimeFixController.SetClipNormalizedTimeFromCurrentCameraTime (ElapsedTime);
					}
				} else if (Appeal3DWatchList[i].DeleteTime <= ElapsedTime && BorneAppeal3D[i] && Appeal3DWatchList[i].Obj.activeSelf) { // アピール技用3Dを非表示にする時間なら
					Appeal3DWatchList[i].Obj.SetActive(false);
				}
			}
		}

		EffectCnt = 0;
		// Lifetimes are tracked as fractions: elapsed rises by deltaTime / life, so life 2 at 60
		// fps adds 1/120 per frame.
		foreach (EffectWatch EW in EffectWatchList) {
			float life = EW.life_time;
			float elapsed = EW.elapsed_time;
			elapsed += Time.deltaTime / life;
			if (elapsed >= 1f) {
				DestroyImmediate (EW.effect);
				// The break is needed because changing a List during foreach makes the enumerator
				// throw. So at most one effect is removed per frame, and entries after it are not
				// advanced that frame.
				EffectWatchList.RemoveAt (EffectCnt);
				break;
			}
			EW.elapsed_time = elapsed;
			EffectCnt++;
		}

        /* 登場用アニメーション前の演奏ループ */
        for (int i = 0; i < IsFbxAnimLoops.Length; ++i)
        {
            // An Animator converts to false once destroyed. Only slots registered by SetLoop with
            // loop false are driven here.
            if (FbxAnims[i] && IsFbxAnimLoops[i] && !IsLoop[i])
            {
                LoopAnim(i, FbxAnims[i]);
            }
        }

		// EndMask is shown when the animated run ends by time, and hidden again here after
		// EndMaskEndTime seconds.
		if (EndMask.activeSelf) { // エンドマスクが有効化されていれば
			this.EndMaskCurrentTime += Time.deltaTime;
			if (this.EndMaskCurrentTime >= this.EndMaskEndTime) {
				EndMask.SetActive (false);
				this.EndMaskCurrentTime = 0.0f;
			}
		}
	}
	

	/// <summary>
	/// Each call with move true appends one entry and restarts playback from index 0, so pairs are
	/// built one call at a time. ElapsedTime is left as it is. Calling with false clears the list,
	/// the appeal lists and all progress.
	/// </summary>
	public void CameraMovePoint(CameraData point, bool move) { // カメラ移動用
		if (move) {
			CameraPointList.Add(point);
			MoveStart = true;
			Bunshi = 0.0f;
			Length = 0;

			TrickClipLength = 0.0f;
			AppealCharaTrickClipName = string.Empty;
			// カメラアニメーターの情報リセット
			AppealCameraAnimator.runtimeAnimatorController = null;
			AppealCameraAnimator.transform.localPosition = Vector3.zero;
			AppealCameraAnimator.transform.localEulerAngles = Vector3.zero;
			IsCameraAnimation = false;

			// Scripted playback draws the appeal canvas with the view camera;
			// SetAppealCameraActive switches it to AppealCommonCamera.
			AppealUICanvas.worldCamera= ViewCamera;
		} else {
			CameraPointList.Clear ();
			ResetAppealObj ();
			AppealUIWatchList.Clear ();
			Appeal3DWatchList.Clear ();
			MoveStart = false;
			Bunshi = 0.0f;
			Length = 0;
			ElapsedTime = 0f;
			TrickClipLength = 0.0f;
			AppealCharaTrickClipName = string.Empty;
		}
	}
	
	/// <summary>
	/// Appends to the same list as CameraMovePoint. Calling with false clears that list for both
	/// modes.
	/// </summary>
	public void SetRamdomPoint(CameraData point, bool start) { // 曲中はこっち
		if (start) {
			CameraPointList.Add (point);
			RamdomStart = true;
			Bunshi = 0.0f;
			CameraType = -1;
		} else {
			CameraPointList.Clear ();
			RamdomStart = false;
			Bunshi = 0.0f;
			CameraType = -1;
		}
	}
	
	
	/// <summary>
	/// The array is kept as given and indexed by target minus one.
	/// </summary>
	public void SetCameraPosFix(Vector3[] fixPoses) { // カメラ調整値設定用
		SizePosFix = fixPoses;
	}
	
	
	/// <summary>
	/// Each call flips the flag, so a second call resumes. It pauses only the two point-list modes,
	/// not the animated mode, manual control or effect lifetimes.
	/// </summary>
	public void StopCamera() { // カメラを止める
		IsPause = !IsPause;
	}
	
	
	public void SetTarget(Vector3 pos, bool start) { // ターゲット設定用
		Target = pos;
		Tracking = start;
	}
	
	
	public void SetObject(GameObject obj, int number) { // キャラクターオブジェ設定用
		Characters[number] = obj;
	}

	public void SetElapsedTime(float time) {
		ElapsedTime = time;
	}

	/// <summary>
	/// objList must match appealUIList in order and have at least as many items. Calling again
	/// replaces the earlier list and flags.
	/// </summary>
	public void SetAppealUI(List<AppealWazaUIObj> appealUIList, List<GameObject> objList) {
		this.BorneAppealUI = new bool[appealUIList.Count];
		AppealUIWatchList.Clear ();

		for (int i = 0; i < appealUIList.Count; i++) { // UI情報一覧をループし、アピール技用UIの表示時間設定と生成時間監視用リストに格納
			AppealWazaUIObjWatch addObjInfo = new AppealWazaUIObjWatch ();
			addObjInfo.Obj = objList [i];
			addObjInfo.CreateTime = appealUIList [i].CreateTime;
			addObjInfo.DeleteTime = appealUIList [i].DeleteTime;
			addObjInfo.Obj.SetActive (false); // 最初は非表示
			addObjInfo.CurrentTime = 0.0f;
			AppealUIWatchList.Add (addObjInfo);
		}
	}

	public void SetAppeal3D(List<AppealWaza3DObj> appeal3DList, List<GameObject> objList) {
		this.BorneAppeal3D = new bool[appeal3DList.Count];
		Appeal3DWatchList.Clear ();
		for (int i = 0; i < appeal3DList.Count; i++) { // 3DObj情報一覧をループし、アピール技用3Dの表示時間設定と生成時間監視用リストに格納
			AppealWaza3DObjWatch addObjInfo = new AppealWaza3DObjWatch ();
			addObjInfo.Obj = objList [i];
			addObjInfo.CreateTime = appeal3DList [i].CreateTime;
			addObjInfo.DeleteTime = appeal3DList [i].DeleteTime;
			// EffectPlayTimeFix is optional; when present, it receives the create time here and
			// the run time when shown.
			addObjInfo.PlayTimeFixController = addObjInfo.Obj.GetComponent<EffectPlayTimeFix> ();
			if (addObjInfo.PlayTimeFixController != null) { // 再生時間補正コンポーネントが取得できれば生成してから表示するまでの時間を記録する
				addObjInfo.PlayTimeFixController.SetCreateTime (addObjInfo.CreateTime);
			}
			addObjInfo.Obj.SetActive (false); // 最初は非表示
			addObjInfo.CurrentTime = 0.0f;
			Appeal3DWatchList.Add (addObjInfo);
		}
	}

	
	/// <summary>
	/// Loads the prefab from Resources by path. It is attached to the first descendant named
	/// child_name of Characters[child_number], unless the number is -1 or nothing matches.
	/// </summary>
	private void CreateEffect(string path, Vector3 pos, Vector3 angle, Vector3 scale, float life, int child_number, string child_name) { // エフェクトの生成
		EffectWatch EW = new EffectWatch();
		EW.effect = (GameObject)Instantiate(Resources.Load<GameObject>(path));
		if (child_number != -1 && Characters [child_number] != null) {
			GameObject GO = FindDeep(Characters[child_number], child_name, false);
			if (GO != null) {
				// Assigning parent keeps the world pose, but the local values set below then
				// replace it, so pos, angle and scale end up relative to the bone.
				EW.effect.transform.parent = GO.transform;
			}
		}
		EW.effect.SetActive(true);
		EW.effect.transform.localPosition = pos;
		EW.effect.transform.localEulerAngles = angle;
		EW.effect.transform.localScale = scale;
		EW.life_time = life;
		EW.elapsed_time = 0.0f;
		EffectWatchList.Add(EW);
	}
	
    /// <summary>
    /// Registers a slot for the loop in Update and restarts its progress at 0.
    /// </summary>
    public void SetLoop(int number, Animator anim, float len, bool loop)
    {
        FbxAnims[number] = anim;
        IsFbxAnimLoops[number] = true;
        ClipLengthes[number] = len;
        ClipTimes[number] = 0;
        IsLoop[number] = loop;
    }

    /// <summary>
    /// Once progress passes 1.333 clip lengths, "Reset" fires, progress restarts at 0, and a latch
    /// is set that clears once progress lies between 0.1 and 0.5. Example: a 3-second clip fires
    /// after about 4 seconds.
    /// </summary>
    public void LoopAnim(int number, Animator anim)
    {
        ClipTimes[number] += (Time.deltaTime) / ClipLengthes[number];
        if (ClipTimes[number] >= 1.333f && !IsFixAnimLoops[number])
        {
            FbxAnims[number].SetTrigger("Reset");
            IsFixAnimLoops[number] = true;
            ClipTimes[number] = 0;
        }
        if (ClipTimes[number] > 0.1f && ClipTimes[number] < 0.5f && IsFixAnimLoops[number])
        {
            IsFixAnimLoops[number] = false;
        }
    }
	
	/// <summary>
	/// GetComponentsInChildren includes self and lists parents before their children; the first
	/// exact name match wins.
	/// </summary>
	static GameObject FindDeep(GameObject self, string name, bool includeInactive = false) // ゴリ押しエフェクト検索
	{
		Transform[] children = self.GetComponentsInChildren<Transform>(includeInactive);
		
		foreach (var child in children) {
			if (child.name == name) {
				return child.gameObject;
			}
		}
		return null;
	}
	
	/// <summary>
	/// True while a scripted or animated run is in progress.
	/// </summary>
	public bool GetCameraEndCheck() {
		return MoveStart;
	}

	/// <summary>
	/// Turns the watched objects back on; UI objects with a FadeObject component are left as they
	/// are.
	/// </summary>
	public void ResetAppealObj() {
		for (int i = 0; i < AppealUIWatchList.Count; i++) {
			if (!AppealUIWatchList [i].Obj.GetComponent<FadeObject> ()) {
				AppealUIWatchList [i].Obj.SetActive (true);
			}
		}
		for (int i = 0; i < Appeal3DWatchList.Count; i++) {
			Appeal3DWatchList [i].Obj.SetActive (true);
		}
	}

	/// <summary>
	/// Copied element by element; index i matches CameraPointList entry i.
	/// </summary>
	public void SetShakeActive(List<bool> isShakeList) {
		IsShakeActiveList = new bool[isShakeList.Count];
		for (int i = 0; i < IsShakeActiveList.Length; i++) {
			IsShakeActiveList [i] = isShakeList [i];
		}
	}

	public void SetActiveAppealCommonObject(bool isActive) {
		for (int i = 0; i < AppealCommonObjList.Length; i++) {
			AppealCommonObjList [i].SetActive (isActive);
		}
	}

	/// <summary>
	/// Kept statically for the first-frame sync of the animated mode. If the instrument has
	/// EnlargementMeshBounds, it is told to set its bounds.
	/// </summary>
	public void SetAppealAnim(Animator youkaiAnim, Animator instrumentAnim) {
		AppealYoukaiAnim = youkaiAnim;
		AppealInstrumentAnim = instrumentAnim;

		// メッシュの範囲を広げるスクリプトがアタッチされているかどうか
		if (AppealInstrumentAnim != null) {
			var emb = AppealInstrumentAnim.gameObject.GetComponent<EnlargementMeshBounds> ();
			if (emb != null) {
				emb.SetBoundsSize ();
			}
		}
	}

	/// <summary>
	/// The view camera is always set opposite to the two appeal cameras. The canvas camera is set
	/// to AppealCommonCamera whatever isActive is.
	/// </summary>
	public void SetAppealCameraActive(bool isActive) {
		AppealCamera.enabled = isActive;
		AppealCommonCamera.enabled = isActive;
		ViewCamera.enabled = !isActive;

		AppealUICanvas.worldCamera = AppealCommonCamera;
	}

	/// <summary>
	/// Setting both IsCameraAnimation and MoveStart sends Update to the animated branch. The camera
	/// root copies the character's scale, so SetAppealAnim must come first for that copy to happen.
	/// </summary>
	public void SetCameraAnimator(RuntimeAnimatorController animatorController) {
		AppealCameraAnimator.runtimeAnimatorController = animatorController;

		AppealCameraAnimator.transform.localPosition = Vector3.zero;
		AppealCameraAnimator.transform.localEulerAngles = Vector3.zero;
		IsCameraAnimation = true;
		MoveStart = true;

		if (!AppealCamera.enabled) {
			SetAppealCameraActive (true);
		}

		if (AppealYoukaiAnim != null) {
			AppealCameraRoot.transform.localScale = AppealYoukaiAnim.transform.localScale;
		}

		AppealCameraAnimator.SetTrigger ("Reset");
		EndMask.SetActive (false);
		EndMaskCurrentTime = 0.0f;
	}

	/// <summary>
	/// Ends the animated run at once. Unlike the timed end in Update, EndMask is hidden here, and
	/// IsCameraAnimation and the camera switch are left unchanged.
	/// </summary>
	public void EndCameraAnimator() {
		MoveStart = false;
		ElapsedTime = 0.0f;
		ResetAppealObj ();
		AppealUIWatchList.Clear ();
		Appeal3DWatchList.Clear ();
		SetActiveAppealCommonObject (false);
		EndMask.SetActive (false);
		this.IsInitAppealChara = false;
		EndMaskCurrentTime = 0.0f;
	}

	/// <summary>
	/// CameraMovePoint(true) clears the clip name and length, so this must be called after it. If
	/// no name matches, both keep their earlier values.
	/// </summary>
	public void SetTrickClipLength(GameObject chara) {
		var anim = chara.GetComponent<Animator> ();
		var animController = anim.runtimeAnimatorController;
		for (int i = 0; i < TrickClipNames.Length; i++) { // アピール技用のアニメーションクリップ名を回してクリップ長を取得する
			AnimationClip temp = Array.Find (animController.animationClips, AnimationClip => AnimationClip.name.Equals (TrickClipNames[i]));
			if (temp != null) {
				this.AppealCharaTrickClipName = TrickClipNames [i];
				this.TrickClipLength = temp.length;
				break;
			}
		}
	}

	/// <summary>
	/// The animated mode measures time in ElapsedTime seconds; scripted mode uses Bunshi, which
	/// holds seconds in that mode.
	/// </summary>
	private float GetClipNormalizedTimeFromCurrentCameraTime(bool isAnimation = false) {
		if (isAnimation) {
			return ElapsedTime / this.TrickClipLength;
		}
		return this.Bunshi / this.TrickClipLength;
	}
}
