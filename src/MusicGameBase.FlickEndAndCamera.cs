/*
 * Judges flick notes and handles several touch inputs for the live music game, and drives the
 * scene's camera motions. Flick scoring runs in stages. Timing windows measured against
 * GetBgmTimeThis pick a base grade, then distance, start-grade and angle checks can lower it, and
 * skills, auto-perfect and attack mode can override it. The scripted camera sequences read
 * keyframe pairs from ncamTransform or AudienceCameraTransform, advance the shared Bunshi progress
 * and CameraType index each frame, and fire effects and animator triggers at timed points.
 * Point-to-point moves are stored in CameraMove by SetMoveCameraTarget and stepped by
 * UpdatePlay_MoveCameraTarget, and SetCamera stops them.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static LiveDefine;
using MasterData;

public abstract partial class MusicGameBase : UseSceneBase
{
	#region シーンからのイベント

	/// <summary>
	/// Scores the release of a flick and shows its feedback. FlickEvent is passed by ref so that
	/// the Distance measured in attack mode is written back to the caller's event.
	/// </summary>
	private MusicGameBase.ScoreResult FlickActionPointerUpCmn(ref MusicGameBase.LongFlickTapEvent FlickEvent, MusicGameBase.MusicScore mscore)
	{
		MusicGameBase.ScoreResult scoreResult = MusicGameBase.ScoreResult.Perfect;
		// In attack mode the note tag is mapped through GetTagAtkObjFlickIndex to an index into
		// ImageTapBases. In normal mode the tag is used as the index directly.
		int num = (!this.IsLiveAttackMode()) ? mscore.nTag : this.GetTagAtkObjFlickIndex(mscore.nTag);
		if (!this.IsLiveAttackMode())
		{
			scoreResult = this.GetFlickEndActionScore(FlickEvent, mscore, num);
		}
		else
		{
			Vector3 touchPosNearImage = this.GetTouchPosNearImage(this.ImageTapBases[num]);
			// Attack mode measures how far the touch has moved from the flick start. A release
			// shorter than JudgeFlickDistance stays at Good with no timing check at all, and only
			// a long enough drag gets the full judgement.
			float num2 = Vector3.Distance(FlickEvent.BasePosStart, touchPosNearImage);
			FlickEvent.Distance = num2;
			scoreResult = MusicGameBase.ScoreResult.Good;
			if ((double)num2 >= this.JudgeFlickDistance)
			{
				scoreResult = this.GetFlickEndActionScore(FlickEvent, mscore, num);
			}
		}
		// Auto-perfect and a playing tutorial animation force Perfect after judging, so the effect
		// below shows the final grade.
		if (Singleton<GameManager>.Instance.AutoPerfect || this.IsTutorialAnimationPlaying)
		{
			scoreResult = MusicGameBase.ScoreResult.Perfect;
		}
		// Only normal mode plays the button tap sound; attack mode passes None.
		TapSeCategory se_category = (!this.IsLiveAttackMode()) ? TapSeCategory.Normal : TapSeCategory.None;
		this.CreateTapScoreEffect(this.ImageTapBases[num], scoreResult, se_category, false, 0f, false);
		// Clears the note's ring only after the feedback effect has been spawned for the same
		// image.
		this.SetActiveFalseOrDestroyRing(mscore);
		return scoreResult;
	}

	/// <summary>
	/// Converts a flick slot index to a tag by adding a base that depends on the mode. Index 2
	/// gives 42 in normal mode and 87 in attack mode.
	/// </summary>
	private int GetFlickTagFromIndex(int index)
	{
		int num = 0;
		if (!this.IsLiveAttackMode())
		{
			num = 40 + index;
		}
		else
		{
			num = 85 + index;
		}
		return num;
	}

	/// <summary>
	/// Grades the press of a flick by timing. The note's EventTime is compared with the current BGM
	/// time plus each threshold, so every band can only come out when the thresholds descend in the
	/// order Good, Great, Perfect, Great2. With sample thresholds 100, 50, -50, -100 and a BGM time
	/// of 1000, EventTime 1120 gives Good, 1080 Great, 1000 Perfect, 920 Great and 850 Good.
	/// </summary>
	private MusicGameBase.ScoreResult GetFlickStartActionScore(MusicGameBase.MusicScore mscore)
	{
		MusicGameBase.ScoreResult scoreResult = MusicGameBase.ScoreResult.None;
		long num = this.GetBgmTimeThis();
		if (mscore.EventTime > num + this.JudgeTimeFlickStartGood)
		{
			scoreResult = MusicGameBase.ScoreResult.Good;
		}
		else if (mscore.EventTime > num + this.JudgeTimeFlickStartGreat)
		{
			scoreResult = MusicGameBase.ScoreResult.Great;
		}
		else if (mscore.EventTime >= num + this.JudgeTimeFlickStartPerfect)
		{
			scoreResult = MusicGameBase.ScoreResult.Perfect;
		}
		else if (mscore.EventTime >= num + this.JudgeTimeFlickStartGreat2)
		{
			scoreResult = MusicGameBase.ScoreResult.Great;
		}
		else
		{
			// A press outside every window still scores Good. The initial None is always
			// overwritten by this chain.
			scoreResult = MusicGameBase.ScoreResult.Good;
		}
		// The TapPerfect skill and the auto-perfect setting both override the timing result.
		if (this.IsSkill(MusicGameBase.SkillType.TapPerfect))
		{
			scoreResult = MusicGameBase.ScoreResult.Perfect;
		}
		if (Singleton<GameManager>.Instance.AutoPerfect)
		{
			scoreResult = MusicGameBase.ScoreResult.Perfect;
		}
		return scoreResult;
	}

	/// <summary>
	/// Grades the release of a flick. It uses the same timing chain as the press judgement, with
	/// the FlickEnd thresholds. Up to three penalties can then lower the grade before the overrides
	/// apply. tag indexes ImageTapBases for the angle check.
	/// </summary>
	private MusicGameBase.ScoreResult GetFlickEndActionScore(MusicGameBase.LongFlickTapEvent flickEvent, MusicGameBase.MusicScore mscore, int tag)
	{
		MusicGameBase.ScoreResult scoreResult = MusicGameBase.ScoreResult.None;
		long num = this.GetBgmTimeThis();
		if (mscore.EventTime > num + this.JudgeTimeFlickEndGood)
		{
			scoreResult = MusicGameBase.ScoreResult.Good;
		}
		else if (mscore.EventTime > num + this.JudgeTimeFlickEndGreat)
		{
			scoreResult = MusicGameBase.ScoreResult.Great;
		}
		else if (mscore.EventTime >= num + this.JudgeTimeFlickEndPerfect)
		{
			scoreResult = MusicGameBase.ScoreResult.Perfect;
		}
		else if (mscore.EventTime >= num + this.JudgeTimeFlickEndGreat2)
		{
			scoreResult = MusicGameBase.ScoreResult.Great;
		}
		else
		{
			scoreResult = MusicGameBase.ScoreResult.Good;
		}
		// Only grades whose enum value is above 1 can be penalised. A drag shorter than
		// JudgeFlickDistanceTapUp caps the result at Good whatever the timing.
		if ((int)scoreResult > 1 && (double)flickEvent.Distance < this.JudgeFlickDistanceTapUp)
		{
			scoreResult = MusicGameBase.ScoreResult.Good;
		}
		// When the press grade stored in ScoreStart is lower than the release grade, the release
		// drops by one step. It is not clamped to ScoreStart, so with a gap of two or more it
		// still ends above it.
		if ((int)scoreResult > 1 && flickEvent.ScoreStart < (int)scoreResult)
		{
			scoreResult -= 1;
		}
		// The angle check compares the drag direction, from BasePosStart to the current touch,
		// with the image's z rotation. The window is the drag angle plus or minus JudgeFlickAngle.
		// A z outside it costs one more step, and this stacks with the step lost above.
		if ((int)scoreResult > 1)
		{
			Vector3 touchPosNearImage = this.GetTouchPosNearImage(this.ImageTapBases[tag]);
			float aim = this.GetAim(flickEvent.BasePosStart, touchPosNearImage);
			float degree360 = this.GetDegree360(aim);
			float degree3602 = this.GetDegree360(degree360 + this.JudgeFlickAngle);
			float degree3603 = this.GetDegree360(degree360 - this.JudgeFlickAngle);
			float z = this.ImageTapBases[tag].gameObject.transform.localEulerAngles.z;
			// This branch handles bounds that straddle 0/360, where the upper bound is numerically
			// smaller. With bounds 40 and 340, a z of 200 lies between them and is penalised,
			// while 350 or 20 fall inside the window.
			if ((double)degree3602 < (double)this.JudgeFlickAngle || (double)degree3603 > 360.0 - (double)this.JudgeFlickAngle)
			{
				if ((double)degree3602 <= (double)z && (double)z <= (double)degree3603)
				{
					scoreResult -= 1;
				}
			}
			else if ((double)degree3603 >= (double)z || (double)z >= (double)degree3602)
			{
				// Ordinary window: with bounds 60 and 120, a z of 100 passes, while 200 or 50
				// costs a step. A z exactly on either bound is also penalised, in both branches.
				scoreResult -= 1;
			}
		}
		// The skill and auto-perfect overrides run after all penalties, so they restore Perfect
		// even for a short or misaimed drag.
		if (this.IsSkill(MusicGameBase.SkillType.TapPerfect))
		{
			scoreResult = MusicGameBase.ScoreResult.Perfect;
		}
		if (Singleton<GameManager>.Instance.AutoPerfect)
		{
			scoreResult = MusicGameBase.ScoreResult.Perfect;
		}
		// In attack mode this method never returns Good or None: both are lifted to Great, even
		// after the overrides.
		if (this.IsLiveAttackMode() && (scoreResult == MusicGameBase.ScoreResult.Good || scoreResult == MusicGameBase.ScoreResult.None))
		{
			scoreResult = MusicGameBase.ScoreResult.Great;
		}
		return scoreResult;
	}

	/// <summary>
	/// Handles a press on the catch area, and does nothing while IsAppealResultAttackMode is set.
	/// Normally it plays the generic tap sound and ring effect. While the appeal-waza tap gauge is
	/// active, each press also adds a gauge point, copies the new total into CurrentAppealWazaInfo,
	/// and swaps in the appeal effect and clap sound.
	/// </summary>
	private void TapCatchActionDown(int index)
	{
		if (this.IsAppealResultAttackMode)
		{
			return;
		}
		this.SetTapStart();
		MusicGameBase.EffectsForCloneNum nameCloneObject = MusicGameBase.EffectsForCloneNum.ring_green_bak;
		string se = SoundDefine.TapSeExceptButton;
		if (this.AppealWazaTapGaugeController != null && this.AppealWazaTapGaugeController.GetActive())
		{
			this.AppealWazaTapGaugeController.AddTapPoint();
			this.CurrentAppealWazaInfo.SetCount(this.AppealWazaTapGaugeController.GetTapPoint());
			nameCloneObject = MusicGameBase.EffectsForCloneNum.tap_appeal;
			se = SoundDefine.SeNameAppealWazaClapTap;
		}
		this.PlaySe(se);
		this.SetSeReqEnd();
		// One effect is spawned for each current touch, with its position converted from base
		// screen space into MainDrawCanvas coordinates. A multi-finger press therefore shows
		// several effects.
		List<Vector3> touchScreenPosBaseList = this.GetTouchScreenPosBaseList(true);
		foreach (Vector3 vector in touchScreenPosBaseList)
		{
			Vector3 position = this.ConvScreenPosBase(vector);
			GameObject effectForCloneGameObject = this.GetInstantiateGoEffect(nameCloneObject);
			GameObject gameObject = this.CreateEffectClone(effectForCloneGameObject, this.MainDrawCanvas, position, true, 0f);
			gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Latches the medal skip request on the first press. Later presses neither reset the flag nor
	/// retrigger the skip button animation.
	/// </summary>
	public void GetMedalSkipActionDown(int index)
	{
		if (!this.IsGetMedalSkip)
		{
			this.IsGetMedalSkip = true;
			if (this.SkipButton != null)
			{
				this.SkipButton.GetComponent<Animator>().SetTrigger(this.SkipPointerDownAnim);
			}
		}
	}

	protected void SetActivePauseButton(bool isActive)
	{
		// In tutorials, preview mode and the live tutorial the request is ignored and the pause
		// button keeps its current state.
		if (!this.IsTutorial() && !this.IsPreviewMode && !this.IsLiveTutorial)
		{
			this.PauseButton.SetActive(isActive);
		}
	}

	protected void SetIsChangeVisilbilityAnim(bool isChange)
	{
		this.IsChangeVisilbilityAnim = isChange;
	}

	/// <summary>
	/// Records the user's visibility setting as the baseline that CheckIsVisibilityModePrev
	/// compares against.
	/// </summary>
	private void SetIsVisibilityModePrev()
	{
		this.IsVisibilityModePrev = Singleton<UserDataManager>.Instance.GetIsVisibilityMode();
	}

	/// <summary>
	/// When the visibility setting differs from the baseline and IsChangeVisilbilityAnim allows it,
	/// plays the matching fade: enabling the mode fades out and disabling it fades in. The baseline
	/// is not updated here, so calling this again without SetIsVisibilityModePrev fires the same
	/// trigger again.
	/// </summary>
	private void CheckIsVisibilityModePrev()
	{
		bool isVisibilityMode = Singleton<UserDataManager>.Instance.GetIsVisibilityMode();
		if (this.IsVisibilityModePrev != isVisibilityMode && this.IsChangeVisilbilityAnim)
		{
			if (isVisibilityMode)
			{
				this.VisilbilityAnim.SetTrigger("AlphaOutFirst");
			}
			else
			{
				this.VisilbilityAnim.SetTrigger("AlphaIn");
			}
		}
	}

	#endregion

	#region Tutorial用

	/// <summary>
	/// The tutorial entry points forward straight to the normal input handlers, so tutorial input
	/// is judged by the same code.
	/// </summary>
	protected void TutorialTapAction(int index)
	{
		this.TapAction(index);
	}

	protected void TutorialFlickActionPointerDown(int index)
	{
		this.FlickActionPointerDown(index);
	}

	protected void TutorialFlickActionDrag(int index)
	{
		this.FlickActionDrag(index);
	}

	protected void TutorialFlickActionPointerUp(int index)
	{
		this.FlickActionPointerUp(index);
	}

	protected void TutorialLongTapActionPointerDown(int index)
	{
		this.LongTapActionPointerDown(index);
	}

	protected void TutorialLongTapActionPointerUp(int index)
	{
		this.LongTapActionPointerUp(index);
	}
	#endregion

	#region カメラ動かす処理
	/// <summary>
	/// Waits one frame at a time until a stage ID is set. It then loads the camera data only if
	/// ncamTransform is still empty, so a restart that already has data does not reload it.
	/// </summary>
	private IEnumerator CoPlayRestartLoadCamera()
	{
		while (this.CurrentStageID == 0)
		{
			yield return null;
		}
		if (this.ncamTransform.Count == 0)
		{
			this.SetCameraData();
			this.LoadStageCamera();
			yield break;
		}
		yield break;
	}

	/// <summary>
	/// Loads four assets from Resources. Two are the play and audience camera keyframe texts,
	/// parsed by CameraDataLoader. The other two are prefabs whose PosCoefficientController
	/// supplies an easing curve for each camera entry. Each path is root plus file name, so both
	/// parts must be set before this runs.
	/// </summary>
	private void LoadStageCamera()
	{
		TextAsset textAsset = Resources.Load(this.CameraPathRoot + this.PlayCameraPath) as TextAsset;
		this.ncamTransform = CameraDataLoader.CreateCamera(textAsset, 0f);
		textAsset = Resources.Load(this.CameraPathRoot + this.AudienceCameraPath) as TextAsset;
		this.AudienceCameraTransform = CameraDataLoader.CreateCamera(textAsset, 0f);
		GameObject gameObject = (GameObject)Resources.Load(this.CameraCoefficientPathRoot + this.CameraCoefficientPath);
		this.CoefficientList = gameObject.GetComponent<PosCoefficientController>().GetAllCoefficientList();
		gameObject = (GameObject)Resources.Load(this.CameraCoefficientPathRoot + this.AudienceCoefficientPath);
		this.AudienceCoefficientList = gameObject.GetComponent<PosCoefficientController>().GetAllCoefficientList();
	}

	/// <summary>
	/// Adds the offsets to the main camera's current local transform rather than replacing it.
	/// </summary>
	protected void AddCameraTrans(Vector3 pos, Vector3 angles)
	{
		this.MainCameraTransform.localPosition += pos;
		this.MainCameraTransform.localEulerAngles += angles;
	}

	protected void SetCameraTrans(Vector3 pos, Vector3 angles, ref Transform transform)
	{
		transform.localPosition = pos;
		transform.localEulerAngles = angles;
	}

	/// <summary>
	/// The requested field of view is scaled by CameraAdjustFov, so a fov of 40 with an adjustment
	/// of 1.2 sets 48. A null camera is skipped.
	/// </summary>
	protected void SetCameraFov(float fov, ref Camera camera)
	{
		if (camera != null)
		{
			camera.fieldOfView = fov * this.CameraAdjustFov;
		}
	}

	/// <summary>
	/// Plays the audience camera sequence once, advancing one frame per call.
	/// AudienceCameraTransform holds keyframe pairs: entry CameraType is a segment's start and
	/// CameraType + 1 its end, so CameraType steps by 2 and the list must hold an even number of
	/// entries. Bunshi is the segment's progress from 0 to 1. When the last pair finishes,
	/// IsEndAudience is set and later calls return at once.
	/// </summary>
	protected void UpdateAudience_MoveCamera()
	{
		if (this.IsEndAudience)
		{
			return;
		}
		// Bunshi is 0 only on a segment's first frame. FOV and the fired-flag arrays are therefore
		// reset once per segment, sized to that segment's effect and animation lists.
		if (this.Bunshi == 0f)
		{
			this.MainCamera.fieldOfView = this.AudienceCameraTransform[this.CameraType].view * this.CameraAdjustFov;
			this.borneffect = new bool[this.AudienceCameraTransform[this.CameraType].cameffect.Count];
			this.borneanim = new bool[this.AudienceCameraTransform[this.CameraType].camanim.Count];
			// For a guest boss, the segment's end keyframe is pulled back by 1.5 on z. The stored
			// keyframe entry itself is changed.
			if (this.IsGuestBoss)
			{
				Vector3 pos = this.AudienceCameraTransform[this.CameraType + 1].pos;
				pos.z -= 1.5f;
				this.AudienceCameraTransform[this.CameraType + 1].pos = pos;
			}
		}
		this.lengtheffect = this.AudienceCameraTransform[this.CameraType].cameffect.Count;
		this.lengthanim = this.AudienceCameraTransform[this.CameraType].camanim.Count;
		for (int i = 0; i < this.lengtheffect; i++)
		{
			// Bunshi times speed is the time elapsed in the segment, since Bunshi grows by
			// deltaTime / speed. With speed 4 and an effect_borntime of 1, the effect spawns once
			// Bunshi reaches 0.25. borneffect keeps it from spawning twice.
			if (this.AudienceCameraTransform[this.CameraType].cameffect[i].effect_borntime <= this.Bunshi * this.AudienceCameraTransform[this.CameraType].speed && !this.borneffect[i])
			{
				this.CreateEffect(this.AudienceCameraTransform[this.CameraType].cameffect[i].effct_path, this.AudienceCameraTransform[this.CameraType].cameffect[i].effect_pos, this.AudienceCameraTransform[this.CameraType].cameffect[i].effect_angle, this.AudienceCameraTransform[this.CameraType].cameffect[i].effect_scale, this.AudienceCameraTransform[this.CameraType].cameffect[i].effect_lifetime, this.AudienceCameraTransform[this.CameraType].cameffect[i].effect_child_number, this.AudienceCameraTransform[this.CameraType].cameffect[i].effect_child_name, 0f);
				this.borneffect[i] = true;
			}
		}
		for (int j = 0; j < this.lengthanim; j++)
		{
			if (this.AudienceCameraTransform[this.CameraType].camanim.Count != 0 && this.AudienceCameraTransform[this.CameraType].camanim[j].anim_borntime <= this.Bunshi * this.AudienceCameraTransform[this.CameraType].speed && !this.borneanim[j])
			{
				// The same anim_number indexes both the character and the instrument animator
				// lists. A null entry in either is skipped, but the index must be within both
				// lists.
				if (this.YoukaiAnimList[this.AudienceCameraTransform[this.CameraType].camanim[j].anim_number] != null)
				{
					this.YoukaiAnimList[this.AudienceCameraTransform[this.CameraType].camanim[j].anim_number].SetTrigger(this.AudienceCameraTransform[this.CameraType].camanim[j].anim_name);
				}
				if (this.InstrumentAnimList[this.AudienceCameraTransform[this.CameraType].camanim[j].anim_number] != null)
				{
					this.InstrumentAnimList[this.AudienceCameraTransform[this.CameraType].camanim[j].anim_number].SetTrigger(this.AudienceCameraTransform[this.CameraType].camanim[j].anim_name);
				}
				this.borneanim[j] = true;
			}
		}
		this.Bunshi += Time.deltaTime / this.AudienceCameraTransform[this.CameraType].speed;
		// When the segment completes, any effects whose born time was not reached are spawned now
		// so none is lost. Animation triggers get no such catch-up.
		if (this.Bunshi >= 1f)
		{
			for (int k = 0; k < this.lengtheffect; k++)
			{
				if (!this.borneffect[k])
				{
					this.CreateEffect(this.AudienceCameraTransform[this.CameraType].cameffect[k].effct_path, this.AudienceCameraTransform[this.CameraType].cameffect[k].effect_pos, this.AudienceCameraTransform[this.CameraType].cameffect[k].effect_angle, this.AudienceCameraTransform[this.CameraType].cameffect[k].effect_scale, this.AudienceCameraTransform[this.CameraType].cameffect[k].effect_lifetime, this.AudienceCameraTransform[this.CameraType].cameffect[k].effect_child_number, this.AudienceCameraTransform[this.CameraType].cameffect[k].effect_child_name, 0f);
					this.borneffect[k] = true;
				}
			}
			this.Bunshi = 0f;
			// Moves to the next pair when its start index is in range. Otherwise the sequence
			// ends, with CameraType reset to 0 and no camera update this frame. With 6 entries the
			// pairs start at 0, 2 and 4, and finishing the pair at 4 ends the sequence.
			if (this.CameraType + 2 < this.AudienceCameraTransform.Count)
			{
				this.CameraType += 2;
			}
			else
			{
				this.CameraType = 0;
				this.IsEndAudience = true;
				return;
			}
		}
		if (this.CameraType != -1)
		{
			// The entry's coefficient curve, when present, eases the progress. Without one the
			// motion is linear in Bunshi.
			if (this.CameraType < this.AudienceCoefficientList.Count && this.AudienceCoefficientList.Count != 0)
			{
				this.CameraCoefficientPos = this.AudienceCoefficientList[this.CameraType].PosCoefficientCurve.Evaluate(this.Bunshi);
			}
			else
			{
				this.CameraCoefficientPos = this.Bunshi;
			}
			// A target of -1 leaves the camera where it is for this segment. A non-zero target
			// adds CameraPosFix[target - 1].x to the start x. The end x gets its own fix only when
			// the start was also fixed.
			if (this.AudienceCameraTransform[this.CameraType].target != -1)
			{
				Vector3 vector = this.AudienceCameraTransform[this.CameraType].pos;
				Vector3 a = this.AudienceCameraTransform[this.CameraType + 1].pos;
				if (this.AudienceCameraTransform[this.CameraType].target != 0)
				{
					vector.x += this.CameraPosFix[this.AudienceCameraTransform[this.CameraType].target - 1].x;
					if (this.AudienceCameraTransform[this.CameraType + 1].target != 0)
					{
						a.x += this.CameraPosFix[this.AudienceCameraTransform[this.CameraType + 1].target - 1].x;
					}
				}
				// Scaling the difference by the same coefficient on all axes gives a linear
				// interpolation between the two keyframe positions. The rotation uses Slerp
				// between the two Euler keyframes with the same coefficient.
				this.MainCamera.transform.localPosition = vector + Vector3.Scale(a - vector, new Vector3(this.CameraCoefficientPos, this.CameraCoefficientPos, this.CameraCoefficientPos));
				this.MainCamera.transform.localRotation = Quaternion.Slerp(Quaternion.Euler(this.AudienceCameraTransform[this.CameraType].angle), Quaternion.Euler(this.AudienceCameraTransform[this.CameraType + 1].angle), this.CameraCoefficientPos);
			}
		}
	}

	/// <summary>
	/// Runs the looping gameplay camera. Like the audience sequence, it interpolates keyframe
	/// pairs, here from ncamTransform. When a segment ends, CameraType becomes -1 and the next call
	/// picks a new random pair instead of advancing.
	/// </summary>
	protected void UpdatePlay_MoveCamera()
	{
		this.SetCharaOffScreenPos(false);
		if (this.CameraType == -1)
		{
			for (;;)
			{
				// Random.Range with ints excludes its upper bound, so candidates run from
				// CameraTypeMin to Count - 2. The loop keeps drawing until it gets an even start
				// index that differs from the previous one. With 10 entries and a minimum of 2, it
				// picks among 2, 4, 6 and 8, leaving out the previous choice. At least two such
				// even indices must exist or the loop never ends.
				this.CameraType = UnityEngine.Random.Range(this.CameraTypeMin, this.ncamTransform.Count - 1);
				if (this.CameraType != this.CameraPrevType && this.CameraType % 2 == 0 && this.CameraType < this.ncamTransform.Count - 1)
				{
					break;
				}
			}
			this.CameraPrevType = this.CameraType;
			this.MainCamera.fieldOfView = this.ncamTransform[this.CameraType].view * this.CameraAdjustFov;
			this.borneffect = new bool[this.ncamTransform[this.CameraType].cameffect.Count];
			this.borneanim = new bool[this.ncamTransform[this.CameraType].camanim.Count];
		}
		// Covers a sequence that starts at pair 0 without the random pick: FOV and the fired flags
		// are still set on its first frame.
		if (this.CameraType == 0 && this.Bunshi == 0f)
		{
			this.MainCamera.fieldOfView = this.ncamTransform[this.CameraType].view * this.CameraAdjustFov;
			this.borneffect = new bool[this.ncamTransform[this.CameraType].cameffect.Count];
			this.borneanim = new bool[this.ncamTransform[this.CameraType].camanim.Count];
		}
		this.lengtheffect = this.ncamTransform[this.CameraType].cameffect.Count;
		this.lengthanim = this.ncamTransform[this.CameraType].camanim.Count;
		for (int i = 0; i < this.lengtheffect; i++)
		{
			if (this.ncamTransform[this.CameraType].cameffect[i].effect_borntime <= this.Bunshi * this.ncamTransform[this.CameraType].speed && !this.borneffect[i])
			{
				this.CreateEffect(this.ncamTransform[this.CameraType].cameffect[i].effct_path, this.ncamTransform[this.CameraType].cameffect[i].effect_pos, this.ncamTransform[this.CameraType].cameffect[i].effect_angle, this.ncamTransform[this.CameraType].cameffect[i].effect_scale, this.ncamTransform[this.CameraType].cameffect[i].effect_lifetime, this.ncamTransform[this.CameraType].cameffect[i].effect_child_number, this.ncamTransform[this.CameraType].cameffect[i].effect_child_name, 0f);
				this.borneffect[i] = true;
			}
		}
		for (int j = 0; j < this.lengthanim; j++)
		{
			if (this.ncamTransform[this.CameraType].camanim.Count != 0 && this.ncamTransform[this.CameraType].camanim[j].anim_borntime <= this.Bunshi * this.ncamTransform[this.CameraType].speed && !this.borneanim[j])
			{
				if (this.YoukaiAnimList[this.ncamTransform[this.CameraType].camanim[j].anim_number] != null)
				{
					this.YoukaiAnimList[this.ncamTransform[this.CameraType].camanim[j].anim_number].SetTrigger(this.ncamTransform[this.CameraType].camanim[j].anim_name);
				}
				if (this.InstrumentAnimList[this.ncamTransform[this.CameraType].camanim[j].anim_number] != null)
				{
					this.InstrumentAnimList[this.ncamTransform[this.CameraType].camanim[j].anim_number].SetTrigger(this.ncamTransform[this.CameraType].camanim[j].anim_name);
				}
				this.borneanim[j] = true;
			}
		}
		this.Bunshi += Time.deltaTime / this.ncamTransform[this.CameraType].speed;
		if (this.Bunshi >= 1f)
		{
			for (int k = 0; k < this.lengtheffect; k++)
			{
				if (!this.borneffect[k])
				{
					this.CreateEffect(this.ncamTransform[this.CameraType].cameffect[k].effct_path, this.ncamTransform[this.CameraType].cameffect[k].effect_pos, this.ncamTransform[this.CameraType].cameffect[k].effect_angle, this.ncamTransform[this.CameraType].cameffect[k].effect_scale, this.ncamTransform[this.CameraType].cameffect[k].effect_lifetime, this.ncamTransform[this.CameraType].cameffect[k].effect_child_number, this.ncamTransform[this.CameraType].cameffect[k].effect_child_name, 0f);
					this.borneffect[k] = true;
				}
			}
			this.Bunshi = 0f;
			// Ending a segment sets CameraType to -1. The positioning below is then skipped for
			// this frame, and the next call chooses a new pair.
			this.CameraType = -1;
		}
		if (this.CameraType != -1)
		{
			if (this.CameraType < this.CoefficientList.Count && this.CoefficientList.Count > 0)
			{
				this.CameraCoefficientPos = this.CoefficientList[this.CameraType].PosCoefficientCurve.Evaluate(this.Bunshi);
			}
			else
			{
				this.CameraCoefficientPos = this.Bunshi;
			}
			if (this.ncamTransform[this.CameraType].target != -1)
			{
				Vector3 vector = this.ncamTransform[this.CameraType].pos;
				Vector3 a = this.ncamTransform[this.CameraType + 1].pos;
				if (this.ncamTransform[this.CameraType].target != 0)
				{
					vector.x += this.CameraPosFix[this.ncamTransform[this.CameraType].target - 1].x;
					if (this.ncamTransform[this.CameraType + 1].target != 0)
					{
						a.x += this.CameraPosFix[this.ncamTransform[this.CameraType + 1].target - 1].x;
					}
				}
				this.MainCamera.transform.localPosition = vector + Vector3.Scale(a - vector, new Vector3(this.CameraCoefficientPos, this.CameraCoefficientPos, this.CameraCoefficientPos));
				this.MainCamera.transform.localRotation = Quaternion.Slerp(Quaternion.Euler(this.ncamTransform[this.CameraType].angle), Quaternion.Euler(this.ncamTransform[this.CameraType + 1].angle), this.CameraCoefficientPos);
			}
		}
	}

	/// <summary>
	/// Spawns an effect prefab from Resources and registers it in effectwatch with its lifetime and
	/// zero elapsed time. When child_number is not -1 and the selected appeal character exists, the
	/// effect is parented to the named descendant that FindDeep finds, and pos is then local to
	/// that child. If no such parenting happens, addPosY raises the effect instead.
	/// </summary>
	private void CreateEffect(string path, Vector3 pos, Vector3 angle, Vector3 scale, float life, int child_number, string child_name, float addPosY = 0f)
	{
		MusicGameDefine.EffectWatch effectWatch = new MusicGameDefine.EffectWatch();
		effectWatch.effect = UnityEngine.Object.Instantiate<GameObject>(Resources.Load<GameObject>(path));
		bool flag = true;
		int selectWhellNumber = this.SelectWhellNumber;
		if (child_number != -1 && this.AppealChara[selectWhellNumber] != null)
		{
			GameObject gameObject = MusicGameBase.FindDeep(this.AppealChara[selectWhellNumber], child_name, false);
			if (gameObject != null)
			{
				// The parent is set before localPosition below, so the given position is applied
				// in the child's space.
				effectWatch.effect.transform.parent = gameObject.transform;
				flag = false;
			}
		}
		effectWatch.effect.SetActive(true);
		effectWatch.effect.transform.localPosition = pos;
		if (flag)
		{
			MusicGameBase.AddGameObjectPosY(ref effectWatch.effect, addPosY);
		}
		effectWatch.effect.transform.localEulerAngles = angle;
		effectWatch.effect.transform.localScale = scale;
		effectWatch.life_time = life;
		effectWatch.elapsed_time = 0f;
		this.effectwatch.Add(effectWatch);
	}

	/// <summary>
	/// In normal live mode, sets both camera and music mode to Normal. Otherwise it clears
	/// CurrentAttackModeCameraNum to None, so the next camera change in UpdateAttackModeCamera
	/// jumps instead of animating.
	/// </summary>
	private void SetCameraModeChange()
	{
		if (this.IsLiveNormal())
		{
			this.CameraMode = MusicGameBase.eCameraMode.Normal;
			this.CurrentMusicMode = MusicGameBase.MusicMode.Normal;
		}
		else
		{
			this.CurrentAttackModeCameraNum = MusicGameBase.AttackModeCameraNum.None;
		}
	}

	/// <summary>
	/// Switches the attack-mode camera when GetPanelZSmallest returns a value different from the
	/// stored one, and does nothing during an appeal move. A value of 0 chooses the far framing and
	/// 1 or more the near framing, each with its iPhoneX variant.
	/// </summary>
	protected void UpdateAttackModeCamera()
	{
		if (this.IsLiveAttackMode() && !this.IsAppealWaza)
		{
			int panelZSmallest = this.GetPanelZSmallest();
			if (panelZSmallest != (int)this.CurrentAttackModeCameraNum)
			{
				MusicGameBase.MoveCameraData data = (!this.IsiPhoneX) ? this.MoveCameraDataAttackModeFar : this.MoveCameraDataAttackModeFariPhoneX;
				if (panelZSmallest >= 1)
				{
					data = ((!this.IsiPhoneX) ? this.MoveCameraDataAttackModeNear : this.MoveCameraDataAttackModeNeariPhoneX);
				}
				// When an attack camera is already in use, the change animates from the current
				// transform over AttackModeCameraChangeTime. On the first selection the camera
				// jumps straight to the target pose and FOV.
				if (this.CurrentAttackModeCameraNum != MusicGameBase.AttackModeCameraNum.None)
				{
					data.MoveTime = this.AttackModeCameraChangeTime;
					this.SetMoveCamera(data, false);
				}
				else
				{
					this.SetCamera(data.TargetPos, data.TargetAngle, data.Fov);
				}
				// The mode is set to MoveTarget on both paths, even after the jump, whose
				// SetCamera call had set it to None.
				this.CameraMode = MusicGameBase.eCameraMode.MoveTarget;
				this.CurrentAttackModeCameraNum = (MusicGameBase.AttackModeCameraNum)panelZSmallest;
			}
		}
	}

	protected void SetMoveCameraAttackModeAllZero(Vector3 pos)
	{
		Vector3 targetAngle = Vector3.zero;
		// The zero vector is passed as the second vector argument of the position-taking
		// SetMoveCamera overload, which CoSetBeforeAppeal also uses.
		this.SetMoveCamera(this.MoveCameraDataAttackModeAllZero, pos, targetAngle, false);
	}

	protected void SetMoveCameraAttackModeAllZeroBoss(MusicGameBase.MoveCameraData cameraData)
	{
		this.SetMoveCamera(cameraData, false);
	}

	protected void SetIsUpdateAfterAppeal(bool isSet)
	{
		this.IsUpdateAfterAppeal = isSet;
	}

	/// <summary>
	/// Copies the main camera's parent, local transform and FOV onto the effect camera, then raises
	/// it by LandingEffectAddPosY. The effect camera is active only while the main camera object is
	/// active.
	/// </summary>
	private void UpdateCameraAfterAppealLandingEffect()
	{
		bool active = false;
		if (this.MainCameraTransform.gameObject.activeSelf)
		{
			this.EffectCameraTransform.SetParent(this.MainCameraTransform.parent);
			this.EffectCameraTransform.localPosition = this.MainCameraTransform.localPosition;
			this.EffectCameraTransform.localEulerAngles = this.MainCameraTransform.localEulerAngles;
			this.EffectCameraTransform.localScale = this.MainCameraTransform.localScale;
			Vector3 localPosition = this.EffectCameraTransform.localPosition;
			localPosition.y += AppealWazaAttack.LandingEffectAddPosY;
			this.EffectCameraTransform.localPosition = localPosition;
			this.EffectCamera.fieldOfView = this.MainCamera.fieldOfView;
			active = true;
		}
		this.EffectCamera.gameObject.SetActive(active);
	}

	/// <summary>
	/// Camera lead-in to an appeal move. It aims at the character that AppealWazaCharaNumTable
	/// gives for the current call count, waits 0.5 seconds, turns on the before-appeal effect, then
	/// starts a second move. That second move is offset by BeforeAppeal_2CameraAdjustMax scaled by
	/// the model's adjustment as a percentage: 50 gives half the maximum, and 0, which is also the
	/// result of a failed lookup, gives none.
	/// </summary>
	private IEnumerator CoSetBeforeAppeal()
	{
		this.SetCharaOffScreenPos(false);
		Vector3 addPos = Vector3.zero;
		int charaIndex = this.AppealWazaCharaNumTable[this.AppealWazaCallCount];
		this.SetMoveCamera(this.MoveCameraDataBeforeAppeal_1, this.YoukaiList[charaIndex].transform.localPosition, addPos, false);
		yield return new WaitForSeconds(0.5f);
		this.AppealController.SetBeforeAppealEffect(this.IntensivelineIndex, true);
		addPos = this.BeforeAppeal_2CameraAdjustMax * ((float)this.GetUserYoukaiCameraAdjustment(charaIndex) * 0.01f);
		this.SetMoveCamera(this.MoveCameraDataBeforeAppeal_2, this.YoukaiList[charaIndex].transform.localPosition, addPos, false);
		yield break;
	}

	/// <summary>
	/// Reads the camera adjustment from the youkai model linked to the user's youkai. Only the user
	/// youkai lookup is checked; when it is missing, a warning is logged and 0 is returned.
	/// </summary>
	private int GetUserYoukaiCameraAdjustment(int charaIndex)
	{
		int result = 0;
		UserYoukai userYoukai = Singleton<UserDataManager>.Instance.GetUserYoukai(this.UserYoukaiIds[charaIndex]);
		if (userYoukai != null)
		{
			Youkai youkai = Database<Youkai>.Get(userYoukai.youkai_id);
			YoukaiModel youkaiModel = Database<YoukaiModel>.Get(youkai.YoukaiModelId());
			result = youkaiModel.CameraAdjustment();
		}
		else
		{
			Debug.LogWarning("Invalid UserYoukaiIds = " + this.UserYoukaiIds[charaIndex]);
		}
		return result;
	}

	/// <summary>
	/// Audience version of the adjustment lookup. Both the audience youkai and its model are
	/// checked, and if either is missing a warning is logged and 0 is returned.
	/// </summary>
	private int GetAudienceYoukaiCameraAdjustment(int youkaiID)
	{
		int result = 0;
		AudienceYoukai audienceYoukai = Database<AudienceYoukai>.Get(youkaiID);
		if (audienceYoukai != null)
		{
			AudienceYoukaiModel audienceYoukaiModel = Database<AudienceYoukaiModel>.Get(audienceYoukai.AudienceYoukaiModelId());
			if (audienceYoukaiModel != null)
			{
				result = audienceYoukaiModel.CameraAdjustment();
			}
			else
			{
				Debug.LogWarning("Failure AudienceYoukaiModelDatabase Get = " + youkaiID);
			}
		}
		else
		{
			Debug.LogWarning("Invalid audienceYoukaiId = " + youkaiID);
		}
		return result;
	}

	/// <summary>
	/// Builds the camera move for the medal reward. When choosing the data, outdoor stages take
	/// precedence over a guest boss. A guest boss shifts both start and target back by 1 on z
	/// instead of using the adjustment.
	/// </summary>
	protected void SetMoveCameraGetMedal(int audienceYoukaiId, bool isSkip)
	{
		MusicGameBase.MoveCameraData data = new MusicGameBase.MoveCameraData();
		if (this.IsOutdoorStage)
		{
			data = this.MoveCameraDataGetMedalOutDoor;
		}
		else if (this.IsGuestBoss)
		{
			data = this.MoveCameraDataGetMedalBoss;
		}
		else
		{
			data = this.MoveCameraDataGetMedalInDoor;
		}
		if (this.IsGuestBoss)
		{
			data.StartPos.z += -1f;
			data.TargetPos.z += -1f;
		}
		else
		{
			// The adjustment percentage scales GetMedalCameraAdjustMax, and only z is capped. With
			// a max of (0, 0.5, 2) and an adjustment of 150, the offset becomes (0, 0.75, 3), z is
			// capped to 2, and an outdoor stage flips it to -2.
			Vector3 a = this.GetMedalCameraAdjustMax * ((float)this.GetAudienceYoukaiCameraAdjustment(audienceYoukaiId) * 0.01f);
			if (a.z > this.GetMedalCameraAdjustMax.z)
			{
				a.z = this.GetMedalCameraAdjustMax.z;
			}
			if (this.IsOutdoorStage)
			{
				a.z = -a.z;
			}
			data.TargetPos += a;
		}
		// When skipping, the move uses GetMedalSkipCameraTime and starts from the current camera
		// pose instead of jumping to StartPos.
		if (isSkip)
		{
			data.MoveTime = this.GetMedalSkipCameraTime;
		}
		this.SetMoveCamera(data, !isSkip);
	}

	/// <summary>
	/// Stops the pending move for that camera slot, if one was ever created.
	/// </summary>
	protected void MoveCameraStop(MusicGameBase.CameraKind type)
	{
		if (this.CameraMove[(int)type] != null)
		{
			this.CameraMove[(int)type].Stop();
		}
	}

	/// <summary>
	/// Steps a move set by SetMoveCameraTarget. moveTime is clamped to targetMoveTime so the last
	/// frame lands exactly on the target: in a 2 second move, 1.9 plus a 0.15 step clamps to 2 and
	/// the curve is evaluated at 1. Once moveTime reaches targetMoveTime nothing runs, so a move
	/// with time 0 leaves the transform untouched.
	/// </summary>
	protected void UpdatePlay_MoveCameraTarget(MusicGameBase.CameraKind type, ref Transform transform)
	{
		if (this.CameraMove[(int)type] != null && this.CameraMove[(int)type].moveTime < this.CameraMove[(int)type].targetMoveTime)
		{
			this.CameraMove[(int)type].moveTime += Time.deltaTime;
			if (this.CameraMove[(int)type].moveTime > this.CameraMove[(int)type].targetMoveTime)
			{
				this.CameraMove[(int)type].moveTime = this.CameraMove[(int)type].targetMoveTime;
			}
			// TargetMoveSpeedCurve maps normalized time to progress. Position and Euler angles are
			// then interpolated linearly, component by component.
			float t = this.TargetMoveSpeedCurve.Evaluate(this.CameraMove[(int)type].moveTime / this.CameraMove[(int)type].targetMoveTime);
			Vector3 b = this.CameraMove[(int)type].targetPos - this.CameraMove[(int)type].startPos;
			b *= t;
			transform.localPosition = this.CameraMove[(int)type].startPos + b;
			Vector3 b2 = this.CameraMove[(int)type].targetAngle - this.CameraMove[(int)type].startAngle;
			b2 *= t;
			transform.localEulerAngles = this.CameraMove[(int)type].startAngle + b2;
		}
	}

	/// <summary>
	/// Starts a move from the transform's current pose, creating the work entry for this camera
	/// kind on first use. Each start angle component is passed through SetNearAngle against its
	/// target. The interpolation in UpdatePlay_MoveCameraTarget follows raw Euler values, so
	/// otherwise 350 to 10 would turn through 340 degrees.
	/// </summary>
	protected void SetMoveCameraTarget(MusicGameBase.CameraKind type, ref Transform transform, Vector3 targetPos, Vector3 targetAngle, float moveTime)
	{
		if (this.CameraMove[(int)type] == null)
		{
			this.CameraMove[(int)type] = new MusicGameBase.CameraMoveWork();
		}
		this.CameraMove[(int)type].moveTime = 0f;
		this.CameraMove[(int)type].targetMoveTime = moveTime;
		this.CameraMove[(int)type].startPos = transform.localPosition;
		this.CameraMove[(int)type].targetPos = targetPos;
		this.CameraMove[(int)type].startAngle = transform.localEulerAngles;
		MusicGameBase.SetNearAngle(ref this.CameraMove[(int)type].startAngle.x, targetAngle.x);
		MusicGameBase.SetNearAngle(ref this.CameraMove[(int)type].startAngle.y, targetAngle.y);
		MusicGameBase.SetNearAngle(ref this.CameraMove[(int)type].startAngle.z, targetAngle.z);
		this.CameraMove[(int)type].targetAngle = targetAngle;
	}

	/// <summary>
	/// Places a camera immediately. Any running move for that kind is stopped first so
	/// UpdatePlay_MoveCameraTarget cannot pull the camera away. Then the pose and scaled FOV are
	/// set and the mode is cleared to None.
	/// </summary>
	protected void SetCamera(MusicGameBase.CameraKind cameraType, ref Camera camera, ref Transform cameraTransform, Vector3 pos, Vector3 angle, float fov)
	{
		this.MoveCameraStop(cameraType);
		this.SetCameraTrans(pos, angle, ref cameraTransform);
		this.SetCameraFov(fov, ref camera);
		this.CameraMode = MusicGameBase.eCameraMode.None;
	}

	protected void SetCamera(MusicGameBase.MoveCameraData data)
	{
		// Uses the data's start pose and FOV, not its target.
		this.SetCamera(MusicGameBase.CameraKind.Main, ref this.MainCamera, ref this.MainCameraTransform, data.StartPos, data.StartAngle, data.Fov);
	}

	protected void SetCamera(Vector3 startPos, Vector3 startAngle, float fov)
	{
		this.SetCamera(MusicGameBase.CameraKind.Main, ref this.MainCamera, ref this.MainCameraTransform, startPos, startAngle, fov);
	}

	/// <summary>
	/// Begins a move to the target pose. With isSetStartPos the camera first jumps to the start
	/// pose. Without it, only the FOV changes at once and the move begins from wherever the camera
	/// is. The FOV itself is never animated.
	/// </summary>
	protected void SetMoveCamera(MusicGameBase.CameraKind cameraType, ref Camera camera, ref Transform cameraTransform, Vector3 startPos, Vector3 startAngle, float fov, Vector3 targetPos, Vector3 targetAngle, float moveTime, bool isSetStartPos = true)
	{
		if (isSetStartPos)
		{
			this.SetCamera(cameraType, ref camera, ref cameraTransform, startPos, startAngle, fov);
		}
		else
		{
			this.SetCameraFov(fov, ref camera);
		}
		this.SetMoveCameraTarget(cameraType, ref cameraTransform, targetPos, targetAngle, moveTime);
		this.CameraMode = MusicGameBase.eCameraMode.MoveTarget;
	}

	protected void SetMoveCamera(MusicGameBase.MoveCameraData data, bool isSetStartPos = true)
	{
		// Main-camera shortcut, where the data's MoveTime becomes the duration of the move.
		this.SetMoveCamera(MusicGameBase.CameraKind.Main, ref this.MainCamera, ref this.MainCameraTransform, data.StartPos, data.StartAngle, data.Fov, data.TargetPos, data.TargetAngle, data.MoveTime, isSetStartPos);
	}
	#endregion
}
