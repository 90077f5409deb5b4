/*
 * Holds the scene's shared constants, its nested enums and small data holders, and the methods
 * that drive the clear, hit-point and audience gauges. Init methods prepare a controller,
 * StartAppearance methods show it, and Update methods then push the current score, HitPoint or
 * AudiencePoint into it once its opening display has finished. Many branches split on IsLiveNormal
 * or IsLiveAttackMode, so normal and attack-mode lives use different controllers and objects.
 * Game-over and clear checks read HitPoint, a GameManager flag and IsGameClearAttackMode, and
 * force-clear and force-lose helpers change that state. Icons and reward items load through
 * callbacks and coroutines, so their results arrive after the call returns.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using MasterData;
using UnityEngine;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;

public abstract partial class MusicGameBase : UseSceneBase
{
	internal static int MusicGameStageIDDefault = 101;

	private static bool IsChangeAnim = false;

	internal static readonly int RewardItemsMax = 8;

	internal static readonly int MaxMedalYoukaiCount = 5;

	internal static readonly int ArtistYoukaiCountMax = 5;

	private static readonly float StartWaitTimeInit = 3f;

	public static readonly string BossDeadEffectPath = "3D/Effect/AttackMode/Boss/bt0201_01a0_hit_death/";

	/// <summary>
	/// The four tap judge bounds sit symmetrically around zero, 180 and -180 outside and 70 and -70
	/// inside. Unlike the A, AtkObj and long-tap sets below, they are not readonly and can be
	/// reassigned at runtime.
	/// </summary>
	public static int JudgeTimeTapGood = 180;

	public static int JudgeTimeTapGreat = 70;

	public static int JudgeTimeTapPerfect = -70;

	public static int JudgeTimeTapGreat2 = -180;

	/// <summary>
	/// This set is wider than the plain tap set, with ±270 outer and ±180 inner bounds.
	/// </summary>
	public static readonly int JudgeTimeTapAGood = 270;

	public static readonly int JudgeTimeTapAGreat = 180;

	public static readonly int JudgeTimeTapAPerfect = -180;

	public static readonly int JudgeTimeTapAGreat2 = -270;

	/// <summary>
	/// The attack-object bounds are the widest tap set, at ±350 and ±200.
	/// </summary>
	public static readonly int JudgeTimeTapAtkObjGood = 350;

	public static readonly int JudgeTimeTapAtkObjGreat = 200;

	public static readonly int JudgeTimeTapAtkObjPerfect = -200;

	public static readonly int JudgeTimeTapAtkObjGreat2 = -350;

	private static readonly int LongTapBaseCount = 10;

	private static readonly int FlickTapBaseCount = 10;

	/// <summary>
	/// The long-tap start bounds are ±250 and ±100.
	/// </summary>
	public static readonly int JudgeTimeLongTapStartAGood = 250;

	public static readonly int JudgeTimeLongTapStartAGreat = 100;

	public static readonly int JudgeTimeLongTapStartAPerfect = -100;

	public static readonly int JudgeTimeLongTapStartAGreat2 = -250;

	private static int ManyTapMax = 10;

	protected static readonly float PlayingCameraFov = 42f;

	protected static readonly float AttackModeCameraFov = 35f;

	protected static readonly float NormalCameraFovAudience = 30f;

	protected static readonly float GetMedalMoveCameraTime = 6f;

	/// <summary>
	/// These counts match the tag ranges in MusicDataTag: 20 tap tags (0–19), 10 each for long,
	/// many, flick and waza, 20 attack tags (65–84) and 10 attack-object tags (85–94).
	/// </summary>
	private static readonly int TapMax = 20;

	private static readonly int LongMax = 10;

	private static readonly int ManyMax = 10;

	private static readonly int FlickMax = 10;

	private static readonly int WazaMax = 10;

	private static readonly int AtkMax = 20;

	private static readonly int AtkObjMax = 10;

	internal static readonly int WazaBeforeJudgeTime = 2000;

	internal static readonly int AppealWazaCountMax = 5;

	private static Live.TutorialLiveBattleID CurrentTutorialLiveBattleID = Live.TutorialLiveBattleID.None;

	protected static readonly int AudienceDispCountMax = 3;

	/// <summary>
	/// These three layouts place one, two or three audience members, matching AudienceDispCountMax.
	/// The three-member layout lists the centre first, then left and right.
	/// </summary>
	private static readonly Vector3[] AudiencePositionOne = new Vector3[] { new Vector3(0f, 0f, 2f) };

	private static readonly Vector3[] AudiencePositionTwo = new Vector3[]
	{
		new Vector3(-0.7f, 0f, 2f),
		new Vector3(0.7f, 0f, 2f)
	};

	private static readonly Vector3[] AudiencePositionThree = new Vector3[]
	{
		new Vector3(0f, 0f, 2f),
		new Vector3(-1.3f, 0f, 2f),
		new Vector3(1.3f, 0f, 2f)
	};

	internal static int DebugStageIDAddValue = 10000;

	public static readonly string LivePrefabsPath = "Prefabs/Live/";

	public enum BossObjectType
	{
		Barrel,
		Food,
		HpItem,
		AppealItem,
		Junk,
		Dynamaite,
		DynamaiteGoGoGo,
		Pyramid,
		Max
	}

	public enum BossPlayPart
	{
		Normal,
		WarningPlayNear,
		WarningPlay,
		Max
	}

	public enum CameraKind
	{
		Main,
		Max
	}

	/// <summary>
	/// These numbers have gaps (2 and 3 are unused) and do not line up with SkillType. For example
	/// HpRecovery is 5 here but 3 in SkillType, so a plain cast between the two enums does not map
	/// by name.
	/// </summary>
	public enum DatabaseSkillType
	{
		None = 0,
		TapPerfect = 1,
		ComboNotReset = 4,
		HpRecovery = 5,
		ScoreUp = 6,
		HpNotSub = 7,
		Max = 8
	}

	private enum DebugCameraStatus
	{
		Pos,
		Rot
	}

	public enum DebugWindowText
	{
		FPS,
		Mem,
		UserID,
		Max
	}

	protected enum EffectsForCloneNum
	{
		TapScore,
		TapScoreAppeal,
		MedalGetEffect_01,
		ring_green_bak,
		tap_appeal,
		Max
	}

	private enum ModeChangeStateType
	{
		None,
		ModeChange,
		WipeStart,
		WipeEnd
	}

	/// <summary>
	/// Each note kind has a base alias equal to its first slot, so subtracting the base gives the
	/// slot. For example TagLong_3 (23) minus TagLong (20) is 3. Values 50–54 are filler,
	/// TagButtonMax (95) bounds the note tags, and values from 100 up are control events rather
	/// than notes.
	/// </summary>
	public enum MusicDataTag
	{
		TagNone = -1,
		TagTap = 0,
		TagTap_0 = 0,
		TagTap_1 = 1,
		TagTap_2 = 2,
		TagTap_3 = 3,
		TagTap_4 = 4,
		TagTap_5 = 5,
		TagTap_6 = 6,
		TagTap_7 = 7,
		TagTap_8 = 8,
		TagTap_9 = 9,
		TagTap_10 = 10,
		TagTap_11 = 11,
		TagTap_12 = 12,
		TagTap_13 = 13,
		TagTap_14 = 14,
		TagTap_15 = 15,
		TagTap_16 = 16,
		TagTap_17 = 17,
		TagTap_18 = 18,
		TagTap_19 = 19,
		TagLong = 20,
		TagLong_0 = 20,
		TagLong_1 = 21,
		TagLong_2 = 22,
		TagLong_3 = 23,
		TagLong_4 = 24,
		TagLong_5 = 25,
		TagLong_6 = 26,
		TagLong_7 = 27,
		TagLong_8 = 28,
		TagLong_9 = 29,
		TagMany = 30,
		TagMany_0 = 30,
		TagMany_1 = 31,
		TagMany_2 = 32,
		TagMany_3 = 33,
		TagMany_4 = 34,
		TagMany_5 = 35,
		TagMany_6 = 36,
		TagMany_7 = 37,
		TagMany_8 = 38,
		TagMany_9 = 39,
		TagFlick = 40,
		TagFlick_0 = 40,
		TagFlick_1 = 41,
		TagFlick_2 = 42,
		TagFlick_3 = 43,
		TagFlick_4 = 44,
		TagFlick_5 = 45,
		TagFlick_6 = 46,
		TagFlick_7 = 47,
		TagFlick_8 = 48,
		TagFlick_9 = 49,
		DummyFirst = 50,
		Dummy2 = 51,
		Dummy3 = 52,
		Dummy4 = 53,
		DummyLast = 54,
		TagWaza = 55,
		TagWaza_0 = 55,
		TagWaza_1 = 56,
		TagWaza_2 = 57,
		TagWaza_3 = 58,
		TagWaza_4 = 59,
		TagWaza_5 = 60,
		TagWaza_6 = 61,
		TagWaza_7 = 62,
		TagWaza_8 = 63,
		TagWaza_9 = 64,
		TagAtk = 65,
		TagAtk_0 = 65,
		TagAtk_1 = 66,
		TagAtk_2 = 67,
		TagAtk_3 = 68,
		TagAtk_4 = 69,
		TagAtk_5 = 70,
		TagAtk_6 = 71,
		TagAtk_7 = 72,
		TagAtk_8 = 73,
		TagAtk_9 = 74,
		TagAtk_10 = 75,
		TagAtk_11 = 76,
		TagAtk_12 = 77,
		TagAtk_13 = 78,
		TagAtk_14 = 79,
		TagAtk_15 = 80,
		TagAtk_16 = 81,
		TagAtk_17 = 82,
		TagAtk_18 = 83,
		TagAtk_19 = 84,
		TagAtkObj = 85,
		TagAtkObj_0 = 85,
		TagAtkObj_1 = 86,
		TagAtkObj_2 = 87,
		TagAtkObj_3 = 88,
		TagAtkObj_4 = 89,
		TagAtkObj_5 = 90,
		TagAtkObj_6 = 91,
		TagAtkObj_7 = 92,
		TagAtkObj_8 = 93,
		TagAtkObj_9 = 94,
		TagButtonMax = 95,
		TagSeRequest = 100,
		TagNumberReset = 101,
		TagGimmickPrep = 110,
		TagGimmickStart = 111,
		TagGimmickEnd = 112,
		TagSpecificPlayStart = 120,
		TagSpecificPlayEnd = 121,
		TagWarningPlayStart = 122,
		TagWarningPlayEnd = 123,
		TagAreaChange = 130
	}

	/// <summary>
	/// Normal is -1, so AppealWaza starts at 0 and Max is 2.
	/// </summary>
	public enum MusicMode
	{
		Normal = -1,
		AppealWaza,
		AppealResult,
		Max
	}

	private enum PanelArrayType
	{
		Down,
		Middle,
		Up,
		Max
	}

	protected enum PrefabsForCloneNum
	{
		Tap,
		TapRing,
		LongTap,
		ManyTap,
		Flick,
		TapScore,
		MessageClear,
		MessageFullCombo,
		BossName,
		MessageYoui,
		MessageStart,
		ScorePointOnce,
		ButtonBarBase,
		AtkButtonArrow,
		AtkButtonArrowRed,
		Max
	}

	public enum ResultMsgType
	{
		Success,
		Satisfaction,
		Failure,
		Max
	}

	private enum SameTimeIndex
	{
		Normal,
		SameTime,
		Max
	}

	protected enum SceneState
	{
		WaitYoukaiAudience,
		WaitStart1,
		WaitStart2,
		PlayStart,
		Play,
		PlayEnd,
		PlayEnd_2,
		PlayEndGetMedal,
		Result,
		SceneChange,
		End
	}

	public enum ScoreCountResult
	{
		None,
		Ng,
		Normal,
		Ok,
		Max
	}

	/// <summary>
	/// None is -1, so the four grades Bad to Perfect run 0–3 and Max is 4.
	/// </summary>
	public enum ScoreResult
	{
		None = -1,
		Bad,
		Good,
		Great,
		Perfect,
		Max
	}

	private enum SkillTriggerType
	{
		Time,
		TapCount,
		Max
	}

	public enum SkillType
	{
		None,
		TapPerfect,
		ComboNotReset,
		HpRecovery,
		ScoreUp,
		ArtistStatusUp,
		AudienceParamDown,
		HpNotSub,
		Max
	}

	private enum StageGimmickType
	{
		ScoreResultBefore,
		ScoreResult,
		Ending,
		EndingAfter
	}

	protected enum TargetPanelPattern
	{
		Side,
		Middle,
		Center
	}

	public enum VerifyButton
	{
		AddModel,
		SubModel,
		ReqSe,
		Max
	}

	public enum VerifyText
	{
		FPS,
		Mem,
		ModelCount,
		Max
	}

	private enum WarningPlayType
	{
		Random,
		Right,
		Left,
		Max
	}

	protected enum eCameraMode
	{
		None,
		Normal,
		MoveTarget,
		Max
	}

	private enum ePerformer
	{
		Chara1,
		Chara1_Gakki,
		Chara2,
		Chara2_Gakki,
		Chara3,
		Chara3_Gakki,
		Chara4,
		Chara4_Gakki,
		Chara5,
		Chara5_Gakki,
		Max
	}

	/// <summary>
	/// Holds one appeal technique's character, instrument, target and raw input amount.
	/// </summary>
	public class AppealWazaInfo
	{
		public int CharaNum;

		public InstrumentCategory InstrumentCategory;

		private float InputCount;

		public int TargetAudienceYoukaiNum;

		/// <summary>
		/// Starts at 10000 and grows by one on each Init, so the first Init gives 10001 and every
		/// later Init gives a new value.
		/// </summary>
		public int AttackNumber = 10000;

		public AppealWazaInfo()
		{
			CharaNum = 0;
			InstrumentCategory = InstrumentCategory.Gt;
			InputCount = 0f;
		}

		public void Init(int charaNum, InstrumentCategory instrumentCategory, int youkaiModelsID, int targetAudienceYoukaiNum)
		{
			AttackNumber++;
			CharaNum = charaNum;
			InstrumentCategory = instrumentCategory;
			InputCount = 0f;
			TargetAudienceYoukaiNum = targetAudienceYoukaiNum;
		}

		public void SetCount(float inputCount)
		{
			InputCount = inputCount;
		}

		public float GetInputCount()
		{
			// The clamp keeps the result between 1 and 100, so a raw 0 reads as 1 and 150 reads as
			// 100.
			return Mathf.Clamp(InputCount, 1f, 100f);
		}

		/// <summary>
		/// Grades the raw, unclamped InputCount: below 33.3 is Low, below 66.6 is Middle, anything
		/// else is High. For example 50 gives Middle and 0 gives Low.
		/// </summary>
		public AttackModeDefine.MusicInpactPower GetMusicInpactPower()
		{
			AttackModeDefine.MusicInpactPower result = AttackModeDefine.MusicInpactPower.High;
			if (InputCount < 33.3f)
			{
				result = AttackModeDefine.MusicInpactPower.Low;
			}
			else if (InputCount < 66.6f)
			{
				result = AttackModeDefine.MusicInpactPower.Middle;
			}
			return result;
		}
	}

	private struct LongFlickTapEvent
	{
		public string CueName;

		public int Score;

		public int ScoreStart;

		public int EventTime;

		public int EventEnd;

		public long TimeStart;

		public Vector3 BasePosStart;

		public float Distance;

		/// <summary>
		/// ScoreStart takes the same value as Score, so a later change to Score can be compared
		/// with where it began.
		/// </summary>
		public LongFlickTapEvent(int score = -1, int time = 0, long timeStart = 0L)
		{
			CueName = string.Empty;
			Score = score;
			ScoreStart = score;
			EventTime = time;
			EventEnd = 0;
			TimeStart = timeStart;
			BasePosStart = Vector3.zero;
			Distance = 0f;
		}

		/// <summary>
		/// Resets the scores to -1 and the times, position and distance to zero. CueName is left
		/// unchanged.
		/// </summary>
		public void Init(int score = -1, int time = 0, long timeStart = 0L)
		{
			Score = -1;
			ScoreStart = -1;
			EventTime = 0;
			EventEnd = 0;
			TimeStart = 0L;
			BasePosStart = Vector3.zero;
			Distance = 0f;
		}
	}

	private class CameraMoveWork
	{
		public float moveTime;

		public float targetMoveTime;

		public Vector3 startPos = default(Vector3);

		public Vector3 targetPos = default(Vector3);

		public Vector3 startAngle = default(Vector3);

		public Vector3 targetAngle = default(Vector3);

		/// <summary>
		/// Zeroes only the two timers. The start and target poses stay as they were.
		/// </summary>
		public void Stop()
		{
			moveTime = 0f;
			targetMoveTime = 0f;
		}
	}

	protected struct MoveCameraData
	{
		internal Vector3 StartPos;

		internal Vector3 StartAngle;

		internal float Fov;

		internal Vector3 TargetPos;

		internal Vector3 TargetAngle;

		internal float MoveTime;

		/// <summary>
		/// Each vector is rebuilt from its components, so the stored fields come only from the x, y
		/// and z values passed in.
		/// </summary>
		internal MoveCameraData(Vector3 startPos, Vector3 startAngle, float fov, Vector3 targetPos, Vector3 targetAngle, float moveTime)
		{
			StartPos = new Vector3(startPos.x, startPos.y, startPos.z);
			StartAngle = new Vector3(startAngle.x, startAngle.y, startAngle.z);
			Fov = fov;
			TargetPos = new Vector3(targetPos.x, targetPos.y, targetPos.z);
			TargetAngle = new Vector3(targetAngle.x, targetAngle.y, targetAngle.z);
			MoveTime = moveTime;
		}
	}

	protected class MusicScore
	{
		public int EventTime;

		public int EventEnd;

		public int Xpos;

		public int Ypos;

		public int Angle;

		public int nTag;

		public GameObject Ring;

		public float ScoreRate;

		public string SeRequestName;

		public bool IsSameTime;

		public Vector2 AtkObjPos;

		/// <summary>
		/// Copies position, timing, tag, ring reference and sound name from another score. It does
		/// not copy ScoreRate or AtkObjPos, and it always clears IsSameTime. Ring is a GameObject
		/// reference, so both scores point at the same object.
		/// </summary>
		public void Init(MusicScore score)
		{
			EventTime = score.EventTime;
			EventEnd = score.EventEnd;
			Xpos = score.Xpos;
			Ypos = score.Ypos;
			Angle = score.Angle;
			nTag = score.nTag;
			Ring = score.Ring;
			SeRequestName = score.SeRequestName;
			IsSameTime = false;
		}

		public void SetTag(MusicDataTag tag)
		{
			nTag = (int)tag;
		}
	}

	private class AttakcButtonCharaInfo
	{
		internal int CharaNum = -1;

		internal float CmpValue = 10000f;

		internal float CmpValueAdd = 10000f;

		/// <summary>
		/// Raises CmpValue by CmpValueAdd times effect and returns CharaNum unchanged. With the
		/// defaults and an effect of 0.5, CmpValue goes from 10000 to 15000.
		/// </summary>
		internal int GetNextCharaNumber(float effect)
		{
			CmpValue += CmpValueAdd * effect;
			return CharaNum;
		}
	}

	private class SkillContent
	{
		public int CharaNum;

		public SkillType Type;

		public float Time;

		public float EffectValue;

		public bool IsFlashing;

		public SkillContent(int charaNum, SkillType type, float time, float effectValue)
		{
			CharaNum = charaNum;
			Type = type;
			Time = time;
			EffectValue = effectValue;
			IsFlashing = false;
		}
	}

	private class SkillData
	{
		public SkillTriggerType Trigger;

		public int Function;

		public int TriggerParameter;

		public int Probability;

		public int FunctionParameter;

		public int FunctionTime;

		public float TriggerTime;

		public float TriggerTapCount;

		public bool IsTrigger;

		/// <summary>
		/// TriggerTime is overwritten with TriggerParameter, but TriggerTapCount adds it on. With a
		/// parameter of 30 and a starting count of 0, two calls leave TriggerTime at 30 and
		/// TriggerTapCount at 60.
		/// </summary>
		public void SetTrigger()
		{
			TriggerTime = TriggerParameter;
			TriggerTapCount += (float)TriggerParameter;
		}
	}

	private enum AtkButtonState
	{
		None,
		TapOn,
		TapResult,
		FlickResult
	}

	protected enum AttackModeCameraNum
	{
		AfterAppealWaza = -2,
		None = -1,
		Far = 0,
		Near = 1,
		Max = 2
	}

	internal enum AttackModeStateType
	{
		None,
		LiveNormal,
		LiveAttackMode
	}

	/// <summary>
	/// Min and Sword are both 0, and Max (3) is an exclusive bound over the three patterns.
	/// </summary>
	private enum AttackPatternKusoyumemigachino
	{
		Min = 0,
		Sword = 0,
		BigBang = 1,
		DreamCapture = 2,
		Max = 3
	}

	/// <summary>
	/// Loads the rank thresholds before the controller's Init. It does nothing when no controller
	/// is present.
	/// </summary>
	private void InitClearGauge()
	{
		if (ClearGaugeController == null)
		{
			return;
		}
		GetClearRankValue();
		ClearGaugeController.Init();
	}

	/// <summary>
	/// Fills slots 4 down to 1 with the S, A, B and C score conditions of the current song and
	/// difficulty. Slot 0 is not written here. GetClearGaugePercent expects these slots to rise
	/// from C to S.
	/// </summary>
	private void GetClearRankValue()
	{
		MasterData.MusicScore musicIDAndDifficulty = MusicScoreDatabase.GetMusicIDAndDifficulty(CurrentBgmNumber, CurrentDifficulty);
		MusicAchieve musicAchieve = Database<MusicAchieve>.Get(musicIDAndDifficulty.MusicAchieveId());
		ClearRankValues[4] = musicAchieve.ConditionS1();
		ClearRankValues[3] = musicAchieve.ConditionA1();
		ClearRankValues[2] = musicAchieve.ConditionB1();
		ClearRankValues[1] = musicAchieve.ConditionC1();
	}

	/// <summary>
	/// Returns 0 only when there is no controller and the score is not positive.
	/// </summary>
	private float GetClearGaugePercent(int score)
	{
		if (ClearGaugeController == null && score <= 0)
		{
			return 0f;
		}
		float result = 100f;
		int num = 5;
		// Finds the first threshold above the score and uses the band just below it, so num ends
		// between 0 and 3. If the score reaches slot 4, num stays 5 and the result stays 100.
		for (int i = 1; i < 5; i++)
		{
			if (score < ClearRankValues[i])
			{
				num = i - 1;
				break;
			}
		}
		if (num < 4)
		{
			// Interpolates inside the band. With thresholds 1000, 2000, 3000, 4000 in slots 1–4
			// and a score of 1500, num is 1, num2 is 1000, and the result is RankPercent[1] + 50 ×
			// RankPercentArea[1]. Equal neighbouring thresholds give num2 of 0, so the band's
			// starting percent is used instead of dividing by zero.
			int num2 = ClearRankValues[num + 1] - ClearRankValues[num];
			if (num2 > 0)
			{
				result = ClearGaugeController.RankPercent[num] + (float)(score - ClearRankValues[num]) / (float)num2 * 100f * ClearGaugeController.RankPercentArea[num];
			}
			else
			{
				result = ClearGaugeController.RankPercent[num];
			}
		}
		return result;
	}

	/// <summary>
	/// In attack mode this shows the attack gauges, the combo display and the pause button.
	/// Otherwise it starts the clear gauge's own appearance animation.
	/// </summary>
	private void StartClearGaugeAppearance()
	{
		if (IsLiveAttackMode())
		{
			AttackModeGauges.SetActive(true);
			ComboControllerAttackMode.gameObject.SetActive(true);
			SetActivePauseButton(true);
		}
		else
		{
			ClearGaugeController.StartAppearance();
		}
	}

	internal void StartTutorialGauge()
	{
		if (IsLiveAttackMode())
		{
			AttackModeGauges.SetActive(true);
		}
	}

	/// <summary>
	/// The bar is moved only after the controller reports that its opening display has ended, so
	/// earlier calls do nothing.
	/// </summary>
	protected void UpdateClearGauge()
	{
		if (ClearGaugeController != null && ClearGaugeController.IsInitDispEnd())
		{
			ClearGaugeController.MovePosXBar(GetClearGaugePercent(ScorePoint), ClearGaugeMovePosXBarTime);
		}
	}

	/// <summary>
	/// Picks the normal or the attack-mode hit-point controller from IsLiveNormal. A missing
	/// controller only logs a warning.
	/// </summary>
	private void InitHitPointGauge()
	{
		if (IsLiveNormal())
		{
			if (HitPointGaugeController == null)
			{
				Debug.LogWarning("HitPointGaugeController is Null");
			}
			else
			{
				HitPointGaugeController.Init();
			}
		}
		else if (HitPointGaugeAttackModeController == null)
		{
			Debug.LogWarning("HitPointGaugeAttackModeController is Null");
		}
		else
		{
			HitPointGaugeAttackModeController.Init();
		}
	}

	/// <summary>
	/// Chooses its controller by the same IsLiveNormal split as InitHitPointGauge.
	/// </summary>
	private void StartHitPointGaugeAppearance()
	{
		if (IsLiveNormal())
		{
			HitPointGaugeController.StartAppearance();
		}
		else
		{
			HitPointGaugeAttackModeController.StartAppearance();
		}
	}

	/// <summary>
	/// As with the clear gauge, HitPoint is pushed only after the chosen controller's opening
	/// display has ended.
	/// </summary>
	protected void UpdateHitPointGauge()
	{
		if (IsLiveNormal())
		{
			if (HitPointGaugeController != null && HitPointGaugeController.IsInitDispEnd())
			{
				HitPointGaugeController.MovePosXBar(HitPoint, HitPointGaugeMovePosXBarTime, IsLiveAttackMode());
			}
		}
		else if (HitPointGaugeAttackModeController != null && HitPointGaugeAttackModeController.IsInitDispEnd())
		{
			HitPointGaugeAttackModeController.MovePosXBar(HitPoint, HitPointGaugeMovePosXBarTime, IsLiveAttackMode());
		}
	}

	/// <summary>
	/// Normal lives skip this. Attack mode reads three gauge constants by key, then initialises the
	/// controller and starts loading its audience data.
	/// </summary>
	private void InitAudienceGauge()
	{
		if (IsLiveNormal())
		{
			return;
		}
		AppealGaugePointAdjustA = GameConstantDatabase.ToFloat("ATTACK_APPEAL_GAUGE_POINT_ADJUST_A");
		AppealGaugePointAdjustB = GameConstantDatabase.ToFloat("ATTACK_APPEAL_GAUGE_POINT_ADJUST_B");
		AppealGaugeCapacityOne = GameConstantDatabase.ToFloat("ATTACK_APPEAL_GAUGE_CAPACITY_ONE");
		if (AudienceGaugeController != null)
		{
			AudienceGaugeController.Init();
			StartCoroutine(CoAudienceGaugeControllerLoad());
		}
	}

	/// <summary>
	/// Yields every frame for as long as DeliveryAudienceYoukaiIds stays null. It calls Load once,
	/// when the ids first appear, and then ends.
	/// </summary>
	private IEnumerator CoAudienceGaugeControllerLoad()
	{
		if (AudienceGaugeController != null)
		{
			while (true)
			{
				if (DeliveryAudienceYoukaiIds != null)
				{
					AudienceGaugeController.Load(DeliveryAudienceYoukaiIds, false);
					break;
				}
				yield return null;
			}
		}
	}

	private void StartAudienceGaugeAppearance()
	{
		if (AudienceGaugeController != null)
		{
			AudienceGaugeController.StartAppearance();
		}
	}

	/// <summary>
	/// Runs only in attack mode. The HP gauges manager gets AudiencePoint on every call, while the
	/// audience gauge waits for its opening display to end.
	/// </summary>
	protected void UpdateAudienceGauge()
	{
		if (IsLiveAttackMode())
		{
			if (AudienceGaugeController != null && AudienceGaugeController.IsInitDispEnd())
			{
				AudienceGaugeController.UpdateAudienceGauge(AudiencePoint, AudienceGaugeMovePosXBarTime);
			}
			if (AudienceYoukaiHpGaugesManager != null)
			{
				AudienceYoukaiHpGaugesManager.SetHp(AudiencePoint);
			}
		}
	}

	/// <summary>
	/// Shrinks the audience gauge to 0.8 and sets its x to 550, keeping y and z. SetWindowPos is
	/// called after the move. The attack gauges stay hidden until StartClearGaugeAppearance turns
	/// them on.
	/// </summary>
	private void InitUiAttackMode()
	{
		if (AudienceGaugeController != null)
		{
			AudienceGaugeController.gameObject.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
			Vector3 localPosition = AudienceGaugeController.gameObject.transform.localPosition;
			localPosition.x = 550f;
			AudienceGaugeController.gameObject.transform.localPosition = localPosition;
			AudienceGaugeController.SetWindowPos();
		}
		GoBgGauge.SetActive(false);
		AttackModeGauges.SetActive(false);
		if (AppealWazaAttack != null)
		{
			AppealWazaAttack.SetActiveAppealWazaFireableBoard(false);
			AppealWazaAttack.SetActiveOffAppealWazaOkMarkAll();
		}
		AppealWazaTapGaugeController.SetInputEnd();
	}

	/// <summary>
	/// Both conditions are needed: HitPoint at or below zero alone does not end the game unless
	/// GameManager's GameOver flag is also set.
	/// </summary>
	protected bool IsGameOver()
	{
		return HitPoint <= 0f && Singleton<GameManager>.Instance.GameOver;
	}

	/// <summary>
	/// Does nothing in auto-perfect-check mode or once the clear flag is set, so only the first
	/// call records lastZeroIndex. That call also zeroes all audience points and stops the
	/// long-down loop sound.
	/// </summary>
	private void SetGameClearForce(int lastZeroIndex)
	{
		if (!Singleton<GameManager>.Instance.AutoPerfectCheckDataMode && !IsGameClearAttackMode)
		{
			SetAudiencePointAll(0f);
			LastZeroIndex = lastZeroIndex;
			IsGameClearAttackMode = true;
			StopLoopSeLongDown();
		}
	}

	/// <summary>
	/// Takes 100 from the hit-point gauge through AddHitPointGaugePoint and stops the loop sound.
	/// After a forced clear it has no effect.
	/// </summary>
	private void SetGameLoseForce()
	{
		if (!Singleton<GameManager>.Instance.AutoPerfectCheckDataMode && !IsGameClearAttackMode)
		{
			AddHitPointGaugePoint(-100f);
			StopLoopSeLongDown();
		}
	}

	protected bool GetIsGameClearAttackMode()
	{
		return IsGameClearAttackMode;
	}

	/// <summary>
	/// A normal live counts as cleared while HitPoint is above zero. Attack mode uses the
	/// forced-clear flag instead.
	/// </summary>
	protected bool IsGameClear()
	{
		bool result = false;
		if (!IsLiveAttackMode())
		{
			result = HitPoint > 0f;
		}
		else
		{
			result = GetIsGameClearAttackMode();
		}
		return result;
	}

	/// <summary>
	/// The count check runs first, so an empty list returns false without reading index 0.
	/// </summary>
	protected bool IsGetMedal()
	{
		return MedalItems.Count > 0 && MedalItems[0].no > 0;
	}

	/// <summary>
	/// Loads icons only while slot 0 is empty. DeliveryUserYoukais needs at least as many entries
	/// as CharaFaceSprites. The coroutine ends at once, and the sprites arrive later through
	/// callbacks.
	/// </summary>
	private IEnumerator LoadArtistYoukaiIcons()
	{
		if (CharaFaceSprites[0] == null)
		{
			for (int i = 0; i < CharaFaceSprites.Length; i++)
			{
				LoadArtistYoukaiIcon(i, DeliveryUserYoukais[i].youkai_id);
			}
		}
		yield break;
	}

	/// <summary>
	/// Builds the image path from the model path with "/" replaced by "_", so "a/b" becomes "a_b".
	/// Small cards add SmallCardPathCommonName in front and "SSR" or "N" at the end, depending on
	/// whether the level-1 instrument type is Fourth.
	/// </summary>
	private void LoadArtistYoukaiIcon(int charaNum, int youkaiID, bool isSmallCard = true)
	{
		Youkai dataFromID = YoukaiDatabase.GetDataFromID(youkaiID);
		YoukaiModel youkaiModel = Database<YoukaiModel>.Get(dataFromID.YoukaiModelId());
		string path = youkaiModel.Path().Replace("/", "_");
		if (isSmallCard)
		{
			path = SmallCardPathCommonName + path;
			InstrumentType instrumentTypeFromLevel = Singleton<GameManager>.Instance.GetInstrumentTypeFromLevel(1);
			if (instrumentTypeFromLevel == InstrumentType.Fourth)
			{
				path += "SSR";
			}
			else
			{
				path += "N";
			}
		}
		// The callback writes into the captured charaNum slot whenever the image arrives.
		Singleton<ImageDataManager>.Instance.Load(ImageDataManager.Category.ArtistIconS, path, delegate(Sprite sprite)
		{
			CharaFaceSprites[charaNum] = sprite;
		});
	}

	/// <summary>
	/// deathOrder selects the drop item. An index past the end, or an item with no gauge slot,
	/// shows nothing.
	/// </summary>
	private void StartAudienceYoukaiItemDisp(int index = 0, int deathOrder = 0)
	{
		if (DeliveryDropItemIds != null)
		{
			if (DeliveryDropItemIds.Length > deathOrder)
			{
				int itemIdIndex = GetItemIdIndex((ItemId)DeliveryDropItemIds[deathOrder]);
				if (itemIdIndex != InvalidItemIndex)
				{
					StartCoroutine(CoStartAudienceYoukaiItemDisp(index, itemIdIndex));
				}
			}
		}
	}

	private IEnumerator CoStartAudienceYoukaiItemDisp(int index, int itemIndex)
	{
		// A guest boss uses the boss's position, and index then only names the reward slot.
		Vector3 pos = (!IsGuestBoss) ? StageAudienceYoukais[index].gameObject.transform.localPosition : BossController.gameObject.transform.localPosition;
		AudienceYoukaiItemsManager.StartItemDisp(itemIndex, index, pos);
		// The gauge's reward slot is filled only after the display has run for
		// SetRewardItemWaitTime.
		yield return new WaitForSeconds(SetRewardItemWaitTime);
		AudienceGaugeController.SetRewardItem(itemIndex, index);
		yield break;
	}

	protected void SetActiveOffRewardItems()
	{
		AudienceGaugeController.SetActiveOffRewardItems();
	}

	/// <summary>
	/// Maps the six drop item ids to gauge slots 0–5, in the order ExpBallS, M, L, RhythmSkillUp,
	/// AppealSkillUp, ExpBallEX. Any other id returns InvalidItemIndex.
	/// </summary>
	private int GetItemIdIndex(ItemId itemId)
	{
		int result = InvalidItemIndex;
		if (itemId == ItemId.ExpBallS)
		{
			result = 0;
		}
		else if (itemId == ItemId.ExpBallM)
		{
			result = 1;
		}
		else if (itemId == ItemId.ExpBallL)
		{
			result = 2;
		}
		else if (itemId == ItemId.RhythmSkillUp)
		{
			result = 3;
		}
		else if (itemId == ItemId.AppealSkillUp)
		{
			result = 4;
		}
		else if (itemId == ItemId.ExpBallEX)
		{
			result = 5;
		}
		return result;
	}

	/// <summary>
	/// Each call starts its own five-second hide. If it is called twice, the first timer hides the
	/// image early.
	/// </summary>
	private void DrawAppealChanceBouns()
	{
		AppealChanceBonusImage.gameObject.SetActive(true);
		StartCoroutine(CoHideAppealChanceBouns(5f));
	}

	private IEnumerator CoHideAppealChanceBouns(float waitSeconds)
	{
		yield return new WaitForSeconds(waitSeconds);
		AppealChanceBonusImage.gameObject.SetActive(false);
	}

	/// <summary>
	/// Counts only for a guest boss outside warning play, and only for an artist marked as
	/// favourite.
	/// </summary>
	private void UpdateBossAttackOrderCnt(int artistIndex, bool isFailed = false)
	{
		if (!IsBossWarningPlay() && IsGuestBoss && FavoriteBalloon.GetIsFavorite(artistIndex))
		{
			FavoriteBalloon.UpdateAttackOrderCnt(artistIndex, isFailed);
		}
	}

	protected void SetActivevFadePanelEnd(bool isActive)
	{
		if (FadePanelEnd != null)
		{
			// Moving the panel last among its siblings makes it draw over them in the UI before it
			// is shown or hidden.
			FadePanelEnd.transform.SetAsLastSibling();
			FadePanelEnd.SetActive(isActive);
		}
	}
}
