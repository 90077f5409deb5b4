/*
 * Drives a scene for editing and previewing rhythm-game note data: notes are TapDataInfo
 * components found under one parent object per difficulty, and while the BGM plays, UpdateButton
 * compares each note's time with the span between the previous and the current BGM time to pop its
 * button in early, light it on its beat, play tap sounds and hide it again. CoStart must finish
 * first, since it caches the parent objects, note lists and TapButtonInfo sprite tables used each
 * frame; MdEditorButtonBgmStartAction then loads BPM values, lead-in lag and sound names before
 * CoStartBgm starts the music. Static helpers share the same lists and BPM fields to check data,
 * snap times to the beat grid, convert notes to attack mode and total the expected score.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// 音楽ゲーム用ゲームデータエディタ用シーンスクリプト
/// </summary>
public class SceneMusicDataEditor : UseSceneBase
{
    //BGM ID
    public LiveDefine.BgmNumber m_bgmNumber;
    /// <summary>
    /// Position in milliseconds where a fresh playback starts and where RestartBgm seeks to; also
    /// shown as the time while no BGM is enabled.
    /// </summary>
    public long m_startBgmTime;
    /// <summary>
    /// Time at which playback was paused; 0 means there is no paused position, so the next start
    /// begins at m_startBgmTime and Update may reset the scene when the track ends.
    /// </summary>
    private long m_bgmStopTime = 0;

    //BPM 
    public bool m_isActiveBpmSe;
    /// <summary>
    /// Static so the static beat-snapping helpers can read it; SetBpmValues sets it to 0 and the
    /// beat grid is measured from it.
    /// </summary>
    public static float m_fBpmStart;
    /// <summary>
    /// Milliseconds per beat, read from the music master data by SetBpmValues; every snap and shift
    /// step is this value times a fraction from BPM_PER_VALUE.
    /// </summary>
    public static float m_fBpmInterval;
    /// <summary>
    /// Smallest non-negative time that lies on the beat grid, computed by SetBpmMngValue and used
    /// as the origin by GetBpmTime.
    /// </summary>
    public static float m_fBpmStartCalc = 0.0f;
    /// <summary>
    /// BGM time at which UpdateBpm plays the next metronome sound; advanced by one interval each
    /// time it fires.
    /// </summary>
    private float m_fBpmNext;
    /// <summary>
    /// True from a start request until RestartBgm; CoroutinePlaySeRotAndMany ends once it is false
    /// while the BGM is not running.
    /// </summary>
    public bool m_isPlayBgm = false;
    /// <summary>
    /// True while CoStartBgm is still preparing the music, which keeps Update from treating the
    /// not-yet-started track as ended.
    /// </summary>
    bool m_isPrepBgm = false;

    //難易度
    public Difficulty m_difficulty = Difficulty.Normal;
    /// <summary>
    /// Number of difficulty slots walked by SetActiveTapDataAll, matching the three-element
    /// per-difficulty arrays.
    /// </summary>
    private const int DifficultyMax = 3;

    //HUD
    [SerializeField] Text textButtonBgmStart;
    [SerializeField] Text textButtonBgmStop;
    [SerializeField] Text textBgmTime;
    [SerializeField] Text textModeName;
    [SerializeField] Text textAppealTime;
    [SerializeField] Text textAppealOmen;
    [SerializeField] Text textStageGimmick;
    [SerializeField] GameObject AtkButtonLines;
    [SerializeField] GameObject LiveRhythmEtc;
    [SerializeField] GameObject LiveBattleEtc;

    /// <summary>
    /// The numeric values matter: range checks such as IsTagButton (below 32), IsNormalButton,
    /// IsTagEventEndUsed (12 to 28) and IsTagGimmick (110 to 112) compare raw numbers, and for
    /// notes with an end time the tag value itself indexes the tapOn and tapOff sprite arrays, so
    /// renumbering changes which notes match and which sprites are shown.
    /// </summary>
    public enum MusicDataTag
    {
        // 共通
        TagTap = 0,                     // 基本タップ
        // HOLD
        TagLong = 12,                   // HOLDタップ
        // MANY
        TagMany = 16,                   // MANYタップ
        // FLICK
        TagFlick = 20,                  // FLICKタップ
        // 回転
        TagRoundS = 24,
        TagRotSwipe = 25,               // 回転スワイプ
        TagTrcSwipeZ = 26,              // 軌跡スワイプ
        TagTrcSwipeO = 27,              // 軌跡スワイプ
        TagTrcSwipeS = 28,              // 軌跡スワイプ
        // 技
        TagWaza = 29,                   // 技コール
        // ライブ専用
        TagAtk = 30,                    //攻撃ボタン
        TagAtkObj = 31,                 //攻撃ボタン(Obj判定)
        // BGM固有
        TagSeRequest = 100,             // SE_REQUEST
        TagNumberReset = 101,           // ボタン番号初期化
        TagGimmickPrep = 110,           // ステージギミック-演出開始前
        TagGimmickStart = 111,          // ステージギミック-演出開始
        TagGimmickEnd = 112,            // ステージギミック-演出終了
        TagSpecificPlayStart = 120,     // 固有プレイ-開始
        TagSpecificPlayEnd = 121,       // 固有プレイ-終了
        TagWarningPlayStart = 122,      // 警告プレイ-開始
        TagWarningPlayEnd = 123,        // 警告プレイ-終了
        TagAreaChange = 130,            // エリア切り替え
    }

    public const int	MusicDataTagNone = -1;

    /// <summary>
    /// Values index BPM_PER_VALUE, so the order of both must stay aligned; PER_MAG is a whole beat.
    /// </summary>
    public enum eBpmPerValue
    {
        PER_MAG = 0,
        PER_1_2,
        PER_1_3,
        PER_1_4,
    }

    /// <summary>
    /// Tags from 0 up to but not including this value count as buttons in IsTagButton.
    /// </summary>
    public const int MusicDataTagButtonMax = 32;  // 表示ボタンの番号上限

    /// <summary>
    /// Fraction of a beat for each eBpmPerValue; with a 600 ms beat the steps are 600, 300, about
    /// 199.98 and 150 ms.
    /// </summary>
    private static readonly float[] BPM_PER_VALUE = {
		1f,
		0.5f,
		0.3333f,
		0.25f,
    };

	public enum eTagType
	{
		Tap = 0,
		Long,
		Many,
		Flick,
		Max
	}

	public enum eMusicMode
    {
        Normal = 0, // 通常
        AppealTime, // アピールタイム開始
        AppealResult, // アピールタイム終了
        FinalAppeal, // アピールタイム中の最後のアピール
    }

    private eMusicMode m_modeNum = eMusicMode.Normal;    //モード
    public const int eMusicModeMax = 4;     //モード最大

	// モードファイル
	static GameObject[] m_modeParents = new GameObject[3];
	
    // SE 用
    private AudioClip audioClip;
    AudioSource audioSource;		//SEソース
    public bool m_isWaveFile = false;
    /// <summary>
    /// BGM time reached at the end of the previous UpdateButton pass; every event check uses the
    /// window from this value (exclusive) to the current time (inclusive), so each event fires once
    /// as time moves past it.
    /// </summary>
    long m_bgmTimePre;
	/// <summary>
	/// Number of hold notes currently sounding; the long-down sound is stopped only when it drops
	/// to 0, so overlapping holds keep it playing.
	/// </summary>
	int m_longTapPlayCount;			// HOLD SE用

    /// <summary>
    /// Number of tap sprites that successive tap notes cycle through.
    /// </summary>
    public static readonly int TapMax = 12;
    int TapSpriteIndex = 0;

    // タップ
    static GameObject[] m_modeParentGObj = new GameObject[3];
    /// <summary>
    /// Note components per difficulty, filled by GetTapDataInfoList and walked every frame by
    /// UpdateButton.
    /// </summary>
    static List<TapDataInfo>[] m_infoList = new List<TapDataInfo>[3];
    /// <summary>
    /// Adjusted time of the last tap note activated, used to let notes within ButtonSameTimeLag
    /// share one sprite index.
    /// </summary>
    long PreTapTime;

    // 攻撃
    int TagAtkCount;

    // 番号
    int AppearNumber;
    /// <summary>
    /// Adjusted time of the preceding tap-like note in list order; SetActiveTrueButton compares
    /// against it to decide whether the on-screen appearance number advances.
    /// </summary>
    long PreAppearNumberEventTime;

    //ステータス情報表示位置
    static readonly int[] AtkButtonFixPosXs = {
         800, 400, 0, -400, -800, // 5音楽RD攻撃
    };
    /// <summary>
    /// Half-width of the catch zone used when snapping an X position to one of AtkButtonFixPosXs.
    /// </summary>
    static readonly int AtkButtonPosXCompareAdjust = 200;

    //スコア
    public static int[] m_scoreTotal = new int[3];
    /// <summary>
    /// Combo count per difficulty, built alongside m_scoreTotal by UpdateScoreTotal.
    /// </summary>
    public static int[] m_comboTotal = new int[3];
    /// <summary>
    /// Number of score steps for a round swipe; the trace swipe counts below play the same role,
    /// dividing a note's length into that many sound and score steps.
    /// </summary>
    const int ROUND_SWIPE_MAX = 5;
    const int TRC_SWIPE_Z_MAX = 3;
    const int TRC_SWIPE_O_MAX = 8;
    const int TRC_SWIPE_S_MAX = 6;
    /// <summary>
    /// Positions at or beyond plus or minus these values are reported as off screen by
    /// CheckParameter.
    /// </summary>
    const int OFF_SCREEN_X = 1300;
    const int OFF_SCREEN_Y = 800;

    /// <summary>
    /// Sound name played by the metronome in UpdateBpm and by the SE request button.
    /// </summary>
    public string RequestSeName = "DummySeName";

    /// <summary>
    /// Sprite tables found below the Canvas by GetTapButtonInfo during CoStart; tapOff, tapOn and
    /// tapImage are indexed by sprite index or tag.
    /// </summary>
    private static TapButtonInfo m_tapButtonInfo;
    /// <summary>
    /// Tap sound names indexed by the integer value of LiveDefine.TapSeCategory, filled by
    /// SetTapSeSetNumber for the selected music.
    /// </summary>
    private string[] TapSeNames = new string[5];

    /// <summary>
    /// Milliseconds ahead of its time that a note's button is activated; replaced from the music
    /// database on every start request.
    /// </summary>
    long m_tapButtonActiveOnLag = 1000;
    /// <summary>
    /// Extra lead-in in seconds for tap-like notes: added to the activation lag and used as the
    /// length of their pop-in animation.
    /// </summary>
    public float OmenActiveOnLag = 0.5f;

    // JudgeTiming
    const int JUDGE_LONG_END = 300;
    const int JUDGE_FLICK_END = 300;
    /// <summary>
    /// Milliseconds after its time, or after its end for notes with an end, at which a button is
    /// removed.
    /// </summary>
    readonly int JUDGE_TIMING_TAP_ALL = 300;
    const int JudgeRoundSwipeEnd = 3000;
    const int JudgeRotSwipeEnd = 3000;
    const int JUDGE_TRC_SWIPE_END = 2000;
    /// <summary>
    /// Extra delay in milliseconds before trace and round swipe buttons are removed.
    /// </summary>
    readonly int ADJUST_REMOVE_TRC_SWIPE = 200;

    // Many
    const int MANY_TAP_COUNT_DEF = 5;
    // RotSwipe
    const int ROT_SWIPE_COUNT_DEF = 3;

    // Score
    const int SCORE_GOOD = 1;
    const int SCORE_GREAT = 2;
    const int SCORE_PERFECT = 3;
    const float SCORE_RATE_DEF = 1;

    //Anim
    readonly int ButtonSameTimeLag = 10;
    readonly float SCALE_IN_OUT_TIME = 0.1f;

    //Screen
    readonly float SCREEN_WIDTH_BASE = 794;
    readonly float SCREEN_WIDTH_BASE_HALF = 397;
    readonly float SCREEN_HEIGHT_BASE = 529;
    readonly float SCREEN_HEIGHT_BASE_HALF = 264.5f;
    readonly float UI_WIDTH_BASE = 1020;
    readonly float UI_HEIGHT_BASE = 685;
    /// <summary>
    /// Ratio of reference size to actual screen size, set by GetScreenMule.
    /// </summary>
    private float m_fMuleWidth = 1;
    private float m_fMuleHeight = 1;

	/// <summary>
	/// Exactly one of the two HUD groups is shown; GetIsAttackMode reads the mode back from
	/// LiveBattleEtc, so this call also switches the editor's mode.
	/// </summary>
	public void SetActiveModeEtc(bool isLiveRhythmEtc)
	{
		if (LiveRhythmEtc != null & LiveBattleEtc != null) {
			LiveRhythmEtc.SetActive(isLiveRhythmEtc);
			LiveBattleEtc.SetActive(!isLiveRhythmEtc);
		}
	}

    /// <summary>
    /// Attack mode is whichever of the two groups is active, so LiveBattleEtc must be assigned.
    /// </summary>
    public bool GetIsAttackMode()
    {
		return LiveBattleEtc.activeSelf;
    }
    
    void OnEnable()
    {
        Debug.Log("OnEnable()");
    }

    // Use this for initialization
    void Start()
    {
		StartCoroutine (CoStart ());
	}

	/// <summary>
	/// Setup runs as a coroutine because sound installation must complete before the sound source
	/// is created.
	/// </summary>
	IEnumerator CoStart()
	{
		// マスターデータのDBに登録
		DatabaseManager.Instance.LoadMasterDataFromLocal();
		// サウンド
		SoundManager.Instance.transform.SetParent(this.transform);
		SoundManager.Instance.CreateCriPrefabs();
		yield return StartCoroutine(SoundManager.Instance.CoInstall(false));
		CreateSoundSource();

		// ツール関連初期化
		m_modeParentGObj = GetTapDataParentGObj();
		// Needs the parent objects cached on the line above, since it reads m_modeParentGObj for
		// each difficulty.
		GetTapDataInfoList();
		GetTapButtonInfo(ref m_tapButtonInfo);

		// HUD初期化
		SetBgmButtonText("BGM再生", "BGM停止中");

		// 座標取得
		GetScreenMule();

        yield break;
	}

    // Update is called once per frame
    void Update()
    {
        UpdateButton();
        UpdateDisp();

        // BGM終了チェック
        if (CheckBgmEnd() == true && m_isPrepBgm == false)
        {
            // A nonzero stop time means the user paused, so the end check must not seek back to
            // m_startBgmTime.
            if (m_bgmStopTime == 0)
            {
                RestartBgm();
            }
        }
    }

    void FixedUpdate()
    {
        //bgm time
        SoundManager.Instance.UpdateBgmTime();
    }
    
    /// <summary>
    /// Walks every note of the current difficulty once per frame; all decisions are window tests
    /// against m_bgmTimePre and the current time, so a frame that jumps far fires every event in
    /// between, and m_bgmTimePre is updated only after the loop.
    /// </summary>
    void UpdateButton()
    {
        bool isAppealDelay = false;

        if (IsBgmEnable() == true && IsStartBgm() == true && (int)m_modeNum < eMusicModeMax)
        {
            long TimeNow = GetBgmTime();

            // Reset each frame so the first tap-like note in the list is compared against 0.
            PreAppearNumberEventTime = 0;

            foreach (TapDataInfo info in m_infoList[(int)m_difficulty])
            {
                // Note times are shifted by a global adjustment before the comparisons here; end
                // times and RequestSeScoreMany use unshifted values.
                int eventTime = info.EventTime - LiveDefine.BgmEventTimeAdjust;

                // アピール技の表示
                if (isAppealDelay == true)
                {
                    // isAppealDelay was set by a skill note lit earlier in this pass; the appeal
                    // text starts on the next entry only when that entry is not a skill note too,
                    // and the flag is cleared either way.
                    if (IsTagWazaButton((MusicDataTag)info.nTag) == false)
                    {
                        StartCoroutine(CoDrawTextAppealTime());
                    }
                    isAppealDelay = false;
                }

                // アピール技がくる5秒くらい前に警告
                if (IsTagWazaButton((MusicDataTag)info.nTag) == true)
                {
                    // The warning fires when the point WazaBeforeJudgeTime before the skill note
                    // falls inside this frame's window.
                    int Omen = eventTime - MusicGameBase.WazaBeforeJudgeTime;
                    if (m_bgmTimePre < Omen && Omen < TimeNow)
                    {
                        textAppealOmen.gameObject.SetActive(true);
                    }
                }

                // ラグの判定
                long Lag = m_tapButtonActiveOnLag;
                if (IsTagTapButton((MusicDataTag)info.nTag) ||
					IsTagWazaButton((MusicDataTag)info.nTag) ||
                    IsTagAtkButton((MusicDataTag)info.nTag) ||
                    IsTagFlick((MusicDataTag)info.nTag) ||
                    IsTagNumberReset((MusicDataTag)info.nTag))
                {
                    Lag = Lag + Mathf.RoundToInt(OmenActiveOnLag * 1000);
                }

                // ノーツの処理
                if (IsTagButton((MusicDataTag)info.nTag) == true || info.nTag == (int)MusicDataTag.TagSeRequest || IsTagGimmick((MusicDataTag)info.nTag) == true)
                {
                    // ロングノーツ以外の場合 ---------
                    if (info.EventEnd == 0)
                    {
                        // Notes without an end time: tap, skill and attack buttons go through
                        // activate, light and remove stages; gimmick tags show a message; a sound
                        // request plays its named sound.
                        if (IsTagTapButton((MusicDataTag)info.nTag) ||
							IsTagWazaButton((MusicDataTag)info.nTag) ||
                            IsTagAtkButton((MusicDataTag)info.nTag))
                        {
                            //活性
                            if ((m_bgmTimePre + Lag) < eventTime && eventTime <= (TimeNow + Lag))
                            {
                                // The activation window is the ordinary window moved forward by
                                // Lag: with m_bgmTimePre 1000, current time 1016 and Lag 1500,
                                // notes with adjusted times from 2501 to 2516 activate this frame.
                                StartCoroutine(SetActiveTrueButton(info));
                                if (IsTagTapButton((MusicDataTag)info.nTag))
                                {
                                    // タイミングがSammeTimeか
                                    if (PreTapTime > 0 && PreTapTime + ButtonSameTimeLag >= eventTime)
                                    { }
                                    else
                                    {
                                        // Taps within ButtonSameTimeLag of the previous tap reuse
                                        // its sprite index; otherwise the index advances and wraps
                                        // at TapMax. Taps at 1000, 1005 and 1100 after a restart
                                        // get indexes 1, 1 and 2.
                                        if (++TapSpriteIndex >= TapMax)
                                        {
                                            TapSpriteIndex = 0;
                                        }
                                    }
                                    info.nIndex = TapSpriteIndex;
                                    PreTapTime = eventTime;
                                }
								else if (IsTagWazaButton((MusicDataTag)info.nTag) ||
									IsTagAtkButton((MusicDataTag)info.nTag))
								{
									// Skill and attack buttons use their tag value as sprite
									// index.
									info.nIndex = info.nTag;
								}
                                info.SetSprite(m_tapButtonInfo.tapOff[info.nIndex]);

								if (IsTagAtkButton((MusicDataTag)info.nTag))
								{
									// Attack buttons are placed round-robin across the five fixed
									// slots: 800, 400, 0, -400, -800, then 800 again.
									int posX = AtkButtonFixPosXs[TagAtkCount++ % AtkButtonFixPosXs.Length];
									info.SetPosX(posX);
								}
                            }
                            //通常化
                            if (m_bgmTimePre < eventTime && eventTime <= TimeNow)
                            {
                                // On its exact time the button switches to its on sprite and the
                                // tap sound plays.
                                info.SetSprite(m_tapButtonInfo.tapOn[info.nIndex]);

                                //SE
                                PlayTapSeNameCategory(info.nTag);

                                if (IsTagWazaButton((MusicDataTag)info.nTag) == true)
                                {
                                    isAppealDelay = true;
                                }
                            }
                            //消去
                            if (m_bgmTimePre < (eventTime + JUDGE_TIMING_TAP_ALL) && (eventTime + JUDGE_TIMING_TAP_ALL) <= TimeNow)
                            {
                                // Removal happens JUDGE_TIMING_TAP_ALL ms after the note's time;
                                // the off sprite is written at once because the shrink finishes
                                // later.
                                StartCoroutine(SetTapActiveFalse(info.gameObject));
                                // 非同期処理でオフ時Spriteを確認するため、明示的に書き込む
                                info.SetSprite(m_tapButtonInfo.tapOff[info.nIndex]);
                            }
                        }
                        else if (IsTagGimmick((MusicDataTag)info.nTag))
                        {
                            // Gimmick tags trigger on their own time, without lead-in.
                            if (m_bgmTimePre < eventTime && eventTime <= TimeNow)
                            {
                                switch ((MusicDataTag)info.nTag)
                                {
                                    case MusicDataTag.TagGimmickPrep:
                                        StartCoroutine(CoDrawTextStageGimmick("ステージ演出 準備"));
										break;
									case MusicDataTag.TagGimmickStart:
										StartCoroutine(CoDrawTextStageGimmick("ステージ演出 開始"));
                                        break;
                                    case MusicDataTag.TagGimmickEnd:
                                        StartCoroutine(CoDrawTextStageGimmick("ステージ演出 終了"));
                                        break;
                                    case MusicDataTag.TagSpecificPlayStart:
                                        StartCoroutine(CoDrawTextStageGimmick("ボス固有プレイ 開始"));
                                        break;
                                    case MusicDataTag.TagSpecificPlayEnd:
                                        StartCoroutine(CoDrawTextStageGimmick("ボス固有プレイ 終了"));
                                        break;
                                    case MusicDataTag.TagWarningPlayStart:
                                        StartCoroutine(CoDrawTextStageGimmick("ボス警告プレイ 開始"));
                                        break;
                                    case MusicDataTag.TagWarningPlayEnd:
                                        StartCoroutine(CoDrawTextStageGimmick("ボス警告プレイ 終了"));
                                        break;
                                    case MusicDataTag.TagAreaChange:
                                        break;
                                    default:
                                        break;
                                }
							}
                        }
                        else
                        {
                            // Other end-less notes, such as a flick or hold with end 0, do nothing
                            // here; only a sound request plays its named sound.
                            if (m_bgmTimePre < eventTime && eventTime <= TimeNow)
                            {
                                if (info.nTag == (int)MusicDataTag.TagSeRequest)
                                {
                                    PlaySeWhere(info.SeRequestName);
                                }
                            }
                        }
                    }
                    // ロングノーツ等の終了時刻がある場合 ---------
                    else
                    {
                        //活性
                        if ((m_bgmTimePre + Lag) < eventTime && eventTime <= (TimeNow + Lag))
                        {
                            StartCoroutine(SetActiveTrueButton(info));
                            // Notes with an end time use their tag value as sprite index in both
                            // states.
                            info.SetSprite(m_tapButtonInfo.tapOff[info.nTag]);

							// In attack mode these notes are also moved round-robin into the fixed
							// attack slots, sharing TagAtkCount with attack buttons.
							if (GetIsAttackMode())
							{
								int posX = AtkButtonFixPosXs[TagAtkCount++ % AtkButtonFixPosXs.Length];
								info.SetPosX(posX);
							}
                        }
                        //通常化
                        if (m_bgmTimePre < eventTime && eventTime <= TimeNow && IsNormalButton((MusicDataTag)info.nTag) == true)
                        {
                            // SE
                            if ( ! IsFlick((MusicDataTag)info.nTag))
                            {
                                // At the start time, for notes IsNormalButton accepts (not trace
                                // or round swipes), the start sound plays; for holds this is the
                                // long-down sound.
                                PlayTapSeNameCategory(info.nTag);

                                if (IsMany((MusicDataTag)info.nTag))
                                {
                                    // Many notes and rotation swipes keep repeating the tap sound
                                    // until their end time, at half a beat for many and at a
                                    // tempo-dependent interval for rotation swipes.
                                    StartCoroutine(CoroutinePlaySeRotAndMany(GetBpmIntervalTimeForMany(), info.EventEnd));
                                }
                                else if (info.nTag == (int)MusicDataTag.TagRotSwipe)
                                {
                                    StartCoroutine(CoroutinePlaySeRotAndMany(GetBpmIntervalTimeForRotSwipe(), info.EventEnd));
                                }
                            }
                            else
                            {
                                PlayTapSeNameCategory(info.nTag);
                            }

                            info.SetSprite(m_tapButtonInfo.tapOn[info.nTag]);
							if (IsTagLong((MusicDataTag)info.nTag))
							{
								// Counts the hold as sounding so an overlapping hold's end does
								// not cut this one's sound.
								m_longTapPlayCount++;
							}
                        }
                        //終了直前化
                        if (m_bgmTimePre < info.EventEnd && info.EventEnd <= TimeNow)
                        {
                            // At the end time the button returns to its off sprite; the end sound
                            // plays for tags below flick and for skill and attack tags, but not
                            // for rotation swipes, whose repeating sound ends by itself.
                            info.SetSprite(m_tapButtonInfo.tapOff[info.nTag]);
                            // SE
                            if (IsNormalButton((MusicDataTag)info.nTag, true) == true && info.nTag != (int)MusicDataTag.TagRotSwipe)
                            {
                                PlayTapSeNameCategory(info.nTag, false);

								if (IsTagLong((MusicDataTag)info.nTag))
								{
									// Clamped at 0 so an end without a matching start, such as
									// after a stop reset the count, cannot leave the count
									// negative and block the stop.
									m_longTapPlayCount--;
									if (m_longTapPlayCount < 0) {
										m_longTapPlayCount = 0;
									}
									if (m_longTapPlayCount == 0) {
										StopTapSeSpecified(LiveDefine.TapSeCategory.LongDown);
									}
								}
                            }
                        }
                        //消去
                        int JudgeDispOff = info.EventEnd + JUDGE_TIMING_TAP_ALL;
                        // Removal time is the end plus 300 ms, plus 200 more for trace and round
                        // swipes: an end of 5000 removes a hold at 5300 and a trace swipe at 5500.
                        if(IsTagTrcButton((MusicDataTag)info.nTag))
                        {
                            JudgeDispOff += ADJUST_REMOVE_TRC_SWIPE;
                        }
                        if (m_bgmTimePre < JudgeDispOff && JudgeDispOff <= TimeNow)
                        {
                            StartCoroutine(SetTapActiveFalse(info.gameObject));
                        }

                        // スコア加算
                        int max = 0;
                        // Trace and round swipes score several times over their length;
                        // RequestSeScoreMany plays a sound at each step.
                        if (info.nTag == ((int)MusicDataTag.TagRoundS))
                        {
                            max = ROUND_SWIPE_MAX;
                        }
                        else if (info.nTag == ((int)MusicDataTag.TagTrcSwipeZ))
                        {
                            max = TRC_SWIPE_Z_MAX;
                        }
                        else if (info.nTag == ((int)MusicDataTag.TagTrcSwipeO))
                        {
                            max = TRC_SWIPE_O_MAX;
                        }
                        else if (info.nTag == ((int)MusicDataTag.TagTrcSwipeS))
                        {
                            max = TRC_SWIPE_S_MAX;
                        }
                        if (max > 0)
                        {
                            RequestSeScoreMany(TimeNow, info, max);
                        }
                    }
                }
                // BGM固有タグ
                else if (info.nTag == ((int)MusicDataTag.TagNumberReset))
                {
                    // The reset uses the same enlarged lead-in as tap buttons, so it clears
                    // AppearNumber as the buttons at its time are being activated, in list order.
                    if ((m_bgmTimePre + Lag) < eventTime && eventTime <= (TimeNow + Lag))
                    {
                        AppearNumber = 0;
                    }
                }

                //アピールタイム技カウント用
                if (IsTagTapButton((MusicDataTag)info.nTag) ||
                    IsTagWazaButton((MusicDataTag)info.nTag) || 
                    IsTagAtkButton((MusicDataTag)info.nTag) || 
                    IsTagFlick((MusicDataTag)info.nTag))
                {
                    // Recorded for every tap-like note whether or not it activated, so
                    // SetActiveTrueButton sees the time of the preceding such note in list order.
                    PreAppearNumberEventTime = eventTime;
                }
            }
            // Stored only after all notes are checked so every note in this pass uses the same
            // window.
            m_bgmTimePre = TimeNow;

            // The metronome advances only while the BGM is enabled and started, together with the
            // notes.
            UpdateBpm();
        }
    }

    /// <summary>
    /// Replaces the warning with the appeal-time text for 5 seconds.
    /// </summary>
    IEnumerator CoDrawTextAppealTime()
    {
        textAppealOmen.gameObject.SetActive(false);
        textAppealTime.gameObject.SetActive(true);

        yield return new WaitForSeconds(5.0f);
        textAppealTime.gameObject.SetActive(false);
    }

	/// <summary>
	/// Shows the message for 1.5 seconds; a later call replaces the text, and an earlier
	/// coroutine's timer can hide it sooner.
	/// </summary>
	IEnumerator CoDrawTextStageGimmick(string message)
	{
		textStageGimmick.text = message;
		textStageGimmick.gameObject.SetActive(true);
		yield return new WaitForSeconds(1.5f);
		textStageGimmick.gameObject.SetActive(false);
	}

	public void SetActiveAtkButtonLines(bool isActive)
	{
		AtkButtonLines.SetActive(isActive);
	}

	bool IsFlick(MusicDataTag tag)
	{
		return (MusicDataTag.TagFlick == tag);
	}

	bool IsMany(MusicDataTag tag)
	{
		return (MusicDataTag.TagMany == tag);
	}

    /// <summary>
    /// Returns the editor to its ready state: seeks to m_startBgmTime, hides every note of all
    /// difficulties through SetActiveTapDataAll, and resets counters so sprite indexes and
    /// appearance numbers start again from 0.
    /// </summary>
    void RestartBgm()
    {
        m_modeNum = eMusicMode.Normal;

        //再生位置リセット
        SoundManager.Instance.SetBgmTime(m_startBgmTime);

        //SetFalse All
        SetActiveTapDataAll(m_modeParentGObj, false, false, this.GetIsAttackMode());

        SetBgmButtonText("BGM再生", "BGM停止中");

        textAppealTime.gameObject.SetActive(false);

        m_isPlayBgm = false;

        TapSpriteIndex = 0;
        PreTapTime = 0;
        AppearNumber = 0;
    }

    /// <summary>
    /// Runs entirely before its only yield, so StartCoroutine applies it at once and the caller can
    /// set the sprite right after.
    /// </summary>
    IEnumerator SetActiveTrueButton(TapDataInfo info)
    {
        info.gameObject.SetActive(true);

        info.TextOrder.text = info.Number.ToString();

        if (IsTagTapButton((MusicDataTag)info.nTag) ||
			IsTagWazaButton((MusicDataTag)info.nTag) || IsTagAtkButton((MusicDataTag)info.nTag) || IsTagFlick((MusicDataTag)info.nTag) ||
			IsTagLong((MusicDataTag)info.nTag) || IsTagMany((MusicDataTag)info.nTag))
        {
            int eventTime = info.EventTime - LiveDefine.BgmEventTimeAdjust;
            // The appearance number advances only when this note is at least ButtonSameTimeLag
            // after the preceding tap-like note, and wraps from 99 to 0: notes at 2000 and 2005
            // share a number, one at 2100 gets the next.
            if ((PreAppearNumberEventTime + ButtonSameTimeLag) <= eventTime)
            {
                if (++AppearNumber >= 100)
                {
                    AppearNumber = 0;
                }
            }
            PreAppearNumberEventTime = eventTime;

            info.TextAppearNumber.text = AppearNumber.ToString();
            info.ImageAppearNumber.gameObject.SetActive(true);
        }

        // Starts from zero scale and grows to full size, over OmenActiveOnLag seconds for tap-like
        // buttons and SCALE_IN_OUT_TIME otherwise.
        SetImageScale(info.gameObject, 0f);
        float time = SCALE_IN_OUT_TIME;
        if (IsTagTapButton((MusicDataTag)info.nTag) ||
			IsTagWazaButton((MusicDataTag)info.nTag) || IsTagAtkButton((MusicDataTag)info.nTag) || IsTagFlick((MusicDataTag)info.nTag))
        {
            time = OmenActiveOnLag;
        }
        SetImageScaleTo(info.gameObject, 1f, time);

        yield break;
    }

    /// <summary>
    /// Shrinks the object and deactivates it after the same time the shrink takes.
    /// </summary>
    IEnumerator SetTapActiveFalse(GameObject go)
    {
        SetImageScaleTo(go, 0f, SCALE_IN_OUT_TIME);
        yield return new WaitForSeconds(SCALE_IN_OUT_TIME);
        go.SetActive(false);

        yield break;
    }

    /// <summary>
    /// 画像のスケールを変える
    /// </summary>
    protected void SetImageScale(GameObject go, float scale)
    {
        go.transform.localScale = Vector3.one * scale;
    }

    /// <summary>
    /// 画像のスケールを変える
    /// </summary>
    protected void SetImageScaleTo(GameObject go, float scale, float time)
    {
        iTween.ScaleTo(go,
            iTween.Hash(
                "scale", new Vector3(scale, scale, scale),
                "time", time
                ));
    }

    //BGM終了時の判定
    bool CheckBgmEnd()
    {
        // Reports an end only while the BGM is enabled, so Update does not reset the scene before
        // any music is loaded.
        bool ret = false;

        if (IsBgmEnable() == true)
        {
            ret = IsBgmEnd();
        }
        return ret;
    }

    //表示データの更新
    void UpdateDisp()
    {
        if (textBgmTime != null)
        {
            string bgmTimeStr = "BGM TIME=";
            long bgmTime = (long)GetBgmTimePlaying();
            textBgmTime.text = bgmTimeStr + bgmTime;
        }

        if (textModeName != null)
        {
            string modeNameStr = "難易度=" + m_difficulty;
            textModeName.text = modeNameStr;
        }
    }

    /// <summary>
    /// Prefers the live time, then a paused position, then m_startBgmTime: with the live time 0 and
    /// a pause at 42000, 42000 is shown.
    /// </summary>
    public long GetBgmTimePlaying()
    {
        long bgmTime = 0;

        if (IsBgmEnable() == true)
        {
            // 停止時間が存在しないなら開始時間を代入する
            bgmTime = GetBgmTime() > 0 ? GetBgmTime() : m_bgmStopTime;
            if (bgmTime == 0)
            {
                bgmTime = (long)m_startBgmTime;
            }
        }
        else
        {
            bgmTime = m_startBgmTime;
        }

        return bgmTime;
    }

    /// <summary>
    /// 通常時のボタンか？
    /// </summary>
    /// <param name="tag">通常時のボタンか？</param>
    /// <returns>判定</returns>
    bool IsNormalButton(MusicDataTag tag, bool isExceptFlick = false)
    {
        // Without the flag, tags 0 to 23 (tap, hold, many, flick) plus rotation swipe, skill and
        // both attack tags qualify; with it, flick (20 to 23) is left out. Trace and round swipes
        // never qualify.
        bool ret = false;

        if (isExceptFlick == false)
        {
            if ((((int)MusicDataTag.TagTap <= (int)tag) && ((int)tag < (int)MusicDataTag.TagRoundS))
                || (tag == MusicDataTag.TagRotSwipe
                || tag == MusicDataTag.TagWaza
                || tag == MusicDataTag.TagAtk)
                || (tag == MusicDataTag.TagAtkObj))
            {
                ret = true;
            }
        }
        else
        {
            if ((((int)MusicDataTag.TagTap <= (int)tag) && ((int)tag < (int)MusicDataTag.TagFlick))
                || (tag == MusicDataTag.TagRotSwipe
                || tag == MusicDataTag.TagWaza
                || tag == MusicDataTag.TagAtk)
                || (tag == MusicDataTag.TagAtkObj))
            {
                ret = true;
            }
        }

        return ret;
    }

    /// <summary>
    /// スコア分のリクエストを投げる
    /// </summary>
    /// <param name="bgmTime"></param>
    /// <param name="info"></param>
    /// <param name="max"></param>
    void RequestSeScoreMany(long bgmTime, TapDataInfo info, int max)
    {
        // ボタンの活性化
        if (m_bgmTimePre< info.EventTime && info.EventTime <= bgmTime)
        {
            info.SetSprite(m_tapButtonInfo.tapOn[info.nTag]);
        }

        double NowTime = info.EventTime;
        // The length is split into max equal steps with integer division before the conversion:
        // start 1000, end 2000 and three steps sound at 1333, 1666 and 1999.
        double addTime = (info.EventEnd - info.EventTime) / max;
        for (int i = 0; i < max; ++i)
        {
            NowTime += addTime;
            if (m_bgmTimePre < NowTime && NowTime <= bgmTime)
            {
                PlayTapSeNameCategory(info.nTag);
            }
        }
    }

    float GetBpmIntervalTimeForMany()
    {
        // Half a beat, rounded: a 500 ms beat gives 250 ms.
        return Mathf.RoundToInt(MusicDatabase.GetBpmIntervalFromID((int)m_bgmNumber) * 0.5f);
    }

    float GetBpmIntervalTimeForRotSwipe()
    {
        float time = MusicDatabase.GetBpmIntervalFromID((int)m_bgmNumber);
        // Beats of 400 ms or more repeat at half a beat, shorter ones at a full beat: 500 gives
        // 250, 300 gives 300.
        float value = (time >= 400.0f) ? 0.5f : 1.0f;
        return time * value;
    }

    /// <summary>
    /// Counts frame time rather than BGM time, in seconds converted from the millisecond interval;
    /// the first repeat comes one interval after the start sound the caller already played. While
    /// the BGM is not running it waits, and it ends when m_isPlayBgm is false or the BGM time
    /// reaches endTime.
    /// </summary>
    IEnumerator CoroutinePlaySeRotAndMany(float interval, int endTime)
    {
        float timeBase = interval * 0.001f;
        float time = timeBase;

        while (true)
        {
            // A stop holds the sound until the BGM goes on again; going back to the start ends it.
            if (IsStartBgm() == false)
            {
                if (m_isPlayBgm == false)
                {
                    break;
                }
                yield return null;
                continue;
            }

            time -= Time.deltaTime;
            if (time <= 0)
            {
                // Uses the many tag, so the sound is always the normal category.
                PlayTapSeNameCategory((int)MusicDataTag.TagMany);
                time = timeBase;
            }

            // Startした瞬間に再生されるのを防ぐために、条件の最後に入れる
            if (GetBgmTime() >= endTime)
            {
                break;
            }

            yield return null;
        }

        yield break;
    }

    void UpdateBpm()
    {
        if (m_isActiveBpmSe == true)
        {
            long TimeNow = GetBgmTime();

            // At most one tick per frame; if the BGM time jumps ahead, the ticks catch up one per
            // frame.
            if (m_fBpmNext <= TimeNow)
            {
                //BPM SE再生リクエスト
                PlaySeWhere(RequestSeName);
                m_fBpmNext += m_fBpmInterval;
            }
        }
    }

    /// <summary>
    /// m_isWaveFile chooses between PlaySeDetermine and a wave file loaded from Resources.
    /// </summary>
    void PlaySeWhere(string name)
    {
        if (m_isWaveFile == false)
        {
            PlaySeDetermine(name);
        }
        else
        {
            PlaySeWaveFile(name);
        }
    }

    /// <summary>
    /// isStart distinguishes a hold's down and up sounds.
    /// </summary>
    void PlayTapSeNameCategory(int _tag, bool isStart = true)
    {
        LiveDefine.TapSeCategory seCategory = GetTapSeCategory(_tag, isStart);
        string seName = GetTapSeSpecified(seCategory);
        PlaySeWhere(seName);
    }

    public void SetTapSeSetNumber()
    {
		// Music data is read only for BGM numbers 1 to 65, the range the start button accepts;
		// otherwise the previous names stay.
		if (0 < (int)m_bgmNumber && (int)m_bgmNumber < 66)
        {
            MasterData.Music music = MusicDatabase.GetDataFromID((int)m_bgmNumber);
            if (music != null)
            {
                TapSeNames[0] = music.TapSeNormal();
                TapSeNames[1] = music.TapSeLongDown();
                TapSeNames[2] = music.TapSeLongUp();
                TapSeNames[3] = music.TapSeFlick();
			    TapSeNames[4] = music.TapSeMiss();
            }
        }
    }

    /// <summary>
    /// Holds map to long-down on start and long-up on end, flicks to flick, everything else to
    /// normal. A hold start also stops any long-down sound already playing, so the new hold's sound
    /// starts fresh.
    /// </summary>
    LiveDefine.TapSeCategory GetTapSeCategory(int _tag, bool isStart)
    {
        MusicDataTag tag = (MusicDataTag)_tag;
        LiveDefine.TapSeCategory out_category = LiveDefine.TapSeCategory.Normal;
		if (IsTagLong(tag))
		{
			if (isStart) {
				out_category = LiveDefine.TapSeCategory.LongDown;
				StopTapSeSpecified(out_category);
			} else {
				out_category = LiveDefine.TapSeCategory.LongUp;
			}
		} else if (IsTagFlick(tag))
        {
            out_category = LiveDefine.TapSeCategory.Flick;
        }

        return out_category;
    }

    string GetTapSeSpecified(LiveDefine.TapSeCategory category)
    {
        // The category's integer value must lie within the five slots.
        return TapSeNames[(int) category];
    }

	/// <summary>
	/// Only the long-down category is stopped; other categories are ignored.
	/// </summary>
	void StopTapSeSpecified(LiveDefine.TapSeCategory category)
	{
		if (category == LiveDefine.TapSeCategory.LongDown)
		{
			string se = GetTapSeSpecified(category);
			if (SoundManager.Instance.IsPlayingSoundName(Adx2Const.CATEGORY.TAPSE, se)) {
				StopTapSe(se);
			}
		}
	}

    /// <summary>
    /// Loads the clip under Test/Wave/ from Resources on each call and plays it as a one-shot; a
    /// missing clip plays nothing. The AudioSource is fetched from this object on first use.
    /// </summary>
    void PlaySeWaveFile(string name)
    {
        if (audioSource == null)
        {
            audioSource = gameObject.GetComponent<AudioSource>();
        }

        //Path
        string dir = "Test/Wave/";

        audioClip = Resources.Load<AudioClip>(dir + name);

        //Play
        if (audioClip != null)
        {
            audioSource.PlayOneShot(audioClip);
        }
    }

    // ----------------------------------------------
    // static functions
    // ----------------------------------------------
    // マスターのデータをすべてDBに登録している状態にしてください
    static void GetTapDataInfoList()
	{
        // clear
        foreach (List<TapDataInfo> l in m_infoList)
        {
            // Existing lists are cleared before being replaced with new ones built from the cached
            // parent objects.
            if (l != null)
            {
                l.Clear();
            }
        }

        for (int i = 0; i < m_infoList.Length; ++i)
        {
            m_infoList[i] = GetInfoList(m_modeParentGObj[i]);
        }
    }

    public static GameObject[] GetTapDataParentGObj()
    {
        // The lookup runs only when the first slot is empty, and slots already filled are kept;
        // GameObject.Find finds only active objects with that name.
        if (m_modeParents[0] == null)
        {
		    // 音楽データ親設定
		    for (int i = 0; i < LiveDefine.MusicModeDataFileNames.Length; ++i)
		    {
			    if (m_modeParents[i] == null)
			    {
					m_modeParents[i] = GameObject.Find(LiveDefine.MusicModeDataFileNames[i]);
			    }
            }
		}

		return m_modeParents;
    }

    /// <summary>
    /// Collects TapDataInfo from the parent and all its descendants, including inactive ones, in
    /// hierarchy order, refreshing each one's score first.
    /// </summary>
    public static List<TapDataInfo> GetInfoList(GameObject parentGObj)
    {
        List<TapDataInfo> ret = new List<TapDataInfo>();

        if (parentGObj != null)
        {
            // 親を含む全ての子を取得し、TapDataInfoコンポーネントが付属しているものだけ返す
            Transform[] children = parentGObj.GetComponentsInChildren<Transform>(true);
            foreach (Transform child in children)
            {
				TapDataInfo com = child.gameObject.GetComponent("TapDataInfo") as TapDataInfo;
				if (com != null)
				{
					com.UpdateScore();
					ret.Add(com);
				}
            }
        }

        return ret;
    }

    /// <summary>
    /// Refreshes the cached parents when this difficulty's slot is empty.
    /// </summary>
    public static List<TapDataInfo> GetInfoList(Difficulty difficulty)
    {
        if (m_modeParentGObj[(int)difficulty] == null)
        {
            m_modeParentGObj = GetTapDataParentGObj();
        }

        return GetInfoList(m_modeParentGObj[(int)difficulty]);
    }

    /// <summary>
    /// Shows or hides every note of all difficulties and rebuilds the bars that link notes played
    /// together.
    /// </summary>
    public static void SetActiveTapDataAll(GameObject[] modeParentGObj, bool isActive, bool isSelection, bool isAttackMode)
    {
        // 全て非表示にする
        for (int i = 0; i < DifficultyMax; ++i)
        {
            if (modeParentGObj[i] != null)
            {
                List<TapDataInfo> tapInfoList = GetInfoList(modeParentGObj[i]);

                for (int j = 0; j < tapInfoList.Count; ++j)
                {
                    TapDataInfo info = tapInfoList[j];
                    info.gameObject.SetActive(isActive);

                    if (isSelection == true)
                    {
                        SetSelection(info.gameObject, isActive);
                    }

					bool isButtonBarParent = false;
                    // Each note is compared only with the next in hierarchy order, so linked notes
                    // must be adjacent in the hierarchy.
                    if (j < (tapInfoList.Count - 1))
                    {
                        TapDataInfo infoNext = tapInfoList[j + 1];

                        // When the next note is at most 10 ms later, two holds or two tap-like
                        // notes get a bar from this note to the next one's bar position; a hold
                        // next to a tap is not linked.
                        if (infoNext.EventTime <= (info.EventTime + 10))
                        {
							if (IsTagLong((MusicDataTag)info.nTag) && IsTagLong((MusicDataTag)infoNext.nTag))
							{
								isButtonBarParent = true;
							}
							if (IsTagTapSameTimeGroup(info.nTag) && IsTagTapSameTimeGroup(infoNext.nTag))
							{
								isButtonBarParent = true;
							}

							if (isButtonBarParent == true) {
								Vector3 pos = infoNext.GetButtonBarPos();
								info.SetButtonBar(pos, true);
							}
                        }
                    }
					// In attack mode every bar is turned off, even one just set.
					if (isButtonBarParent == false || isAttackMode) {
						info.SetButtonBar(Vector3.zero, false);
					}

					if (IsTagFlick((MusicDataTag)info.nTag)) {
						info.SetActiveFlickStartTap(true);
					}
                }
            }
        }
    }

    public static void SetSelection(GameObject gObj, bool isAdd)
    {
    }

    /// <summary>
    /// 不正なパラメータチェック
    /// </summary>
    /// <returns>不正パラメータの文字列</returns>
    public static string CheckParameter(List<TapDataInfo> infoList, bool isAttack)
    {
        // Each problem appends one line naming the tag and time; the result reads as the
        // no-problems message only when nothing was found.
        string msg = string.Empty;
        bool isTagWaza = false;
        int wazaCount = 0;

        foreach (TapDataInfo info in infoList)
        {
            MusicDataTag label = (MusicDataTag)info.nTag;

            // TagCommon
            // InvalidEventTime
            if (info.EventTime < 0)
            {//0以下
                msg += string.Empty + label + ", 開始=" + info.EventTime + " < 小さいです >\n";
            }
            // Times are in milliseconds: 300000 is five minutes.
            if (info.EventTime >= 300000)
            {//5分以上
                msg += string.Empty + label + ", 開始=" + info.EventTime + " < 大きいです >\n";
            }

            // TagButton
            if (IsTagButton(label))
            {
                // InvalidEventEnd
                if (IsTagTapButton(label) ||
					IsTagWazaButton(label) ||
                    IsTagAtkButton(label))
                {
                    // Tap, skill and attack buttons must have end 0; other button tags need an end
                    // after their start.
                    if (info.EventEnd != 0)
                    {
                        msg += string.Empty + label + " 開始:" + info.EventTime + ", 終了=" + info.EventEnd + " < ０を指定して下さい >\n";
                    }
                }
                else
                {
                    if (info.EventEnd <= info.EventTime)
                    {
                        msg += string.Empty + label + " 開始:" + info.EventTime + ", 終了=" + info.EventEnd + " < 開始より大きい値を指定して下さい >\n";
                    }
                }
                // InvalidXpos
                if (OFF_SCREEN_X <= info.Xpos || info.Xpos <= -OFF_SCREEN_X)
                {
                    msg += string.Empty + label + " 開始:" + info.EventTime + ", X位置=" + info.Xpos +  " < 画面外です >\n";
                }
                // InvalidYpos
                if (OFF_SCREEN_Y <= info.Ypos || info.Ypos <= -OFF_SCREEN_Y)
                {
                    msg += string.Empty + label + " 開始:" + info.EventTime + ", Y位置=" + info.Ypos + " < 画面外です >\n";
                }
                // InvalidAngle
                if (360 < info.Angle || info.Angle < 0)
                {//0以下,360以上
                    msg += string.Empty + label + " 開始:" + info.EventTime + ", 角度=" + info.Angle + " < ０から３６０の間で指定して下さい >\n";
                }
                else if(IsTagTapButton(label) ||
						IsTagWazaButton(label) ||
                        IsTagAtkButton(label) ||
                        IsTagLong(label) ||
                        IsTagMany(label) ||
                        label == MusicDataTag.TagRotSwipe
                )
                {
                    // Checked only when the angle is in range; then tags that do not rotate must
                    // have 0.
                    if (info.Angle != 0)
                    {
                        msg += string.Empty + label + " 開始:" + info.EventTime + ", 角度=" + info.Angle + " < ０を指定して下さい >\n";
                    }
                }
            }
            // TagBgm
            else if (info.nTag == (int)MusicDataTag.TagSeRequest && string.IsNullOrEmpty(info.SeRequestName))
            {
                msg += string.Empty + label + " 開始:" + info.EventTime + ", < リクエストSEを指定して下さい >\n";
            }

            // wazaCount counts runs of consecutive skill notes, each closed by the next non-skill
            // note: tap, skill, skill, tap, skill, tap counts 2. A run at the very end of the list
            // is not closed and not counted.
            if (info.nTag == ((int)MusicDataTag.TagWaza))
            {
                isTagWaza = true;
            }
            else
            {
                if (isTagWaza == true)
                {
                    wazaCount++;
                }
                isTagWaza = false;
            }
        }

        // Outside attack mode the run count must equal AppealWazaCountMax.
        if (wazaCount != MusicGameBase.AppealWazaCountMax && isAttack == false)
        {
            msg += "技指定数不正: " + wazaCount + " 回, < ５回分 技を指定して下さい。 >\n";
        }

        if (msg == string.Empty)
        {
            msg = "不正パラメータはありません";
        }

        return msg;
    }

    /// <summary>
    /// Turns tap, flick and skill notes into attack buttons; every TagAtk note then gets no end, Y
    /// and angle 0, and X snapped to a fixed slot. TagAtkObj notes are left unchanged.
    /// </summary>
    public static void EditParametersAsAttackMode(ref List<TapDataInfo> infoList)
    {
        foreach (TapDataInfo info in infoList)
        {
            MusicDataTag label = (MusicDataTag)info.nTag;

            if (IsTagTapButton(label) ||
				IsTagFlick(label) ||
				IsTagWazaButton(label))
            {
                label = MusicDataTag.TagAtk;
                info.nTag = (int)label;
            }

            if (label == MusicDataTag.TagAtk)
            {
                info.EventEnd = 0;
                info.SetPosY(0);
                info.SetAngleZ(0);

                info.SetPosX(GetAtkButtonFixPosX(info.Xpos));
            }
        }
    }

    /// <summary>
    /// Scans slots from 800 downward and takes the first whose left edge (slot minus 200) is at or
    /// below posX: 650 gives 800, 250 gives 400, -50 gives 0, and anything below -1000 falls back
    /// to -800.
    /// </summary>
    public static int GetAtkButtonFixPosX(int posX)
    {
        int ret = -800;

        for (int i = 0; i < AtkButtonFixPosXs.Length; ++i)
        {
            if (posX >= (AtkButtonFixPosXs[i] - AtkButtonPosXCompareAdjust))
            {
                ret = AtkButtonFixPosXs[i];
                break;
            }
        }

        return ret;
    }

    public static int GetAtkButtonPosX(int charaNum)
    {
        // Returns 0 for indexes outside the five slots after logging.
        if ((0 > charaNum) || (charaNum >= AtkButtonFixPosXs.Length))
        {
            Debug.LogWarning("キャラクタ番号が不正です。 CharaNum=" + charaNum);
            return 0;
        }

        return AtkButtonFixPosXs[charaNum];
    }

    /// <summary>
    /// Same scan as GetAtkButtonFixPosX but returns the slot index; 4, the -800 slot, is the
    /// fallback.
    /// </summary>
    public static int GetAtkButtonCharaNumber(int posX)
    {
        int ret = 4;

        for (int i = 0; i < AtkButtonFixPosXs.Length; ++i)
        {
            if (posX >= (AtkButtonFixPosXs[i] - AtkButtonPosXCompareAdjust))
            {
                ret = i;
                break;
            }
        }

        return ret;
    }

    /// <summary>
    /// タップデータ追加
    /// </summary>
    /// <param name="isSelectionAdd">選択状態にするか</param>
    /// <returns>生成したタップデータ</returns>
    public static TapDataInfo CreateTapData(GameObject parentGObj, bool isSelectionAdd = false)
    {
        // Instantiates the TapData prefab from Resources under the given parent and initializes
        // it; the caller sets time, image and position.
        TapDataInfo stageMusicUnit = MonoBehaviour.Instantiate(
                Resources.Load<TapDataInfo>("Prefabs/Tools/TapData"));
        stageMusicUnit.gameObject.transform.SetParent(parentGObj.transform);
        stageMusicUnit.Init();

        if (isSelectionAdd == true)
        {
            SetSelection(stageMusicUnit.gameObject, true);
        }

        return stageMusicUnit;
    }

    /// <summary>
    /// タップボタンプレハブのコンポーネントを取得する
    /// </summary>
    /// <param name="tapButtonInfo">タップ情報</param>
    public static void GetTapButtonInfo(ref TapButtonInfo tapButtonInfo)
    {
		// Requires an object named Canvas; the sprite tables come from the first TapButtonInfo
		// below it.
		GameObject canvas = GameObject.Find ("Canvas");		// TapButtonInfoがぶら下がっているCanvasを取得
        tapButtonInfo = canvas.GetComponentInChildren<TapButtonInfo>();
        if (tapButtonInfo == null)
        {
        }
    }

    /// <summary>
    /// Default end length per tag in milliseconds; tags without an end get 0.
    /// </summary>
    public static int GetAddTimeForEventEnd(MusicDataTag tag)
    {
        int addTime = 0;

        switch (tag)
        {
            case MusicDataTag.TagLong:
                addTime = JUDGE_LONG_END;
                break;
			case MusicDataTag.TagMany:
				addTime = JUDGE_LONG_END;
				break;
			case MusicDataTag.TagFlick:
                addTime = JUDGE_FLICK_END;
                break;
            case MusicDataTag.TagRoundS:
                addTime = JudgeRoundSwipeEnd;
                break;
            case MusicDataTag.TagRotSwipe:
                addTime = JudgeRotSwipeEnd;
                break;
            case MusicDataTag.TagTrcSwipeZ:
			case MusicDataTag.TagTrcSwipeO:
			case MusicDataTag.TagTrcSwipeS:
                addTime = JUDGE_TRC_SWIPE_END;
                break;
        }

        return addTime;
    }

    /// <summary>
    /// タグがボタンか？
    /// </summary>
    /// <param name="tag">タグ</param>
    /// <returns>判定</returns>
    public static bool IsTagButton(MusicDataTag tag)
    {
        // Covers tags 0 to 31: every tap, swipe, skill and attack tag and none of the BGM-specific
        // ones.
        return (0 <= (int)tag && (int)tag < MusicDataTagButtonMax);
    }

    public static bool IsTagTapButton(MusicDataTag tag)
    {
        return (MusicDataTag.TagTap == tag);
    }

    public static bool IsTagWazaButton(MusicDataTag tag)
    {
		return (MusicDataTag.TagWaza == tag);
    }

	public static bool IsTagAtkButton(MusicDataTag tag)
	{
		return (MusicDataTag.TagAtk == tag) || IsTagAtkObjButton(tag);
	}

	public static bool IsTagAtkObjButton(MusicDataTag tag)
	{
		return (MusicDataTag.TagAtkObj == tag);
	}

	public static bool IsTagLong(MusicDataTag tag)
	{
		return (MusicDataTag.TagLong == tag);
	}

	public static bool IsTagMany(MusicDataTag tag)
	{
		return (MusicDataTag.TagMany == tag);
	}

	public static bool IsTagFlick(MusicDataTag tag)
	{
		return (MusicDataTag.TagFlick == tag);
	}

	public static bool IsTagTrcButton(MusicDataTag tag)
    { 
        return (tag == MusicDataTag.TagRoundS || tag == MusicDataTag.TagTrcSwipeZ || tag == MusicDataTag.TagTrcSwipeO || tag == MusicDataTag.TagTrcSwipeS);
    }

    /// <summary>
    /// Tags that form one simultaneous group for bars: tap, skill, both attack tags and flick.
    /// </summary>
    public static bool IsTagTapSameTimeGroup(int tag)
    {
        return (IsTagTapButton((MusicDataTag)tag) || IsTagWazaButton((MusicDataTag)tag) || IsTagAtkButton((MusicDataTag)tag) || IsTagFlick((MusicDataTag)tag) );
    }

    public static bool IsTagSeRequest(MusicDataTag tag)
    {
        return (MusicDataTag.TagSeRequest == tag);
    }

    public static bool IsTagNumberReset(MusicDataTag tag)
    {
        return (MusicDataTag.TagNumberReset == tag);
    }

    /// <summary>
    /// Tags 12 to 28, hold through trace swipe S, the ones that use an end time.
    /// </summary>
    public static bool IsTagEventEndUsed(MusicDataTag tag)
    {
        return ((int)MusicDataTag.TagLong <= (int)tag && (int)tag <= (int)MusicDataTag.TagTrcSwipeS);
    }

    /// <summary>
    /// Only the three stage-gimmick tags, 110 to 112.
    /// </summary>
    public static bool IsTagGimmick(MusicDataTag tag)
    {
        return ((int)MusicDataTag.TagGimmickPrep <= (int)tag && (int)tag <= (int)MusicDataTag.TagGimmickEnd);
    }

    /// <summary>
    /// Steps back from m_fBpmStart by whole intervals until below 0, then adds one back, giving the
    /// smallest non-negative time on the grid: start 1200 with interval 500 gives 200. The interval
    /// must be positive for the loop to end.
    /// </summary>
    private static void SetBpmMngValue()
    {
        float calcValue = m_fBpmStart;

        do
        {
            calcValue -= m_fBpmInterval;
        } while (0.0f <= calcValue);
        m_fBpmStartCalc = calcValue + m_fBpmInterval;
    }

    /// <summary>
    /// Snaps a time to the nearest multiple of the step measured from m_fBpmStartCalc: with origin
    /// 0, a 500 ms beat and PER_1_2 (250 ms steps), 1130 is 4.52 steps, rounds to 5 and returns
    /// 1250.
    /// </summary>
    public static int GetBpmTime(int time, int bpmPerNum)
    {
        // 発生の時間をBPMに対応した値に変換する
        float calcValue = time;

        calcValue -= m_fBpmStartCalc;
        float setbpmValue = GetBpmPerValue(BPM_PER_VALUE[bpmPerNum]);
        calcValue /= setbpmValue;
        calcValue = Mathf.RoundToInt(calcValue);
        calcValue *= setbpmValue;

        calcValue += m_fBpmStartCalc;
        time = Mathf.RoundToInt(calcValue);

        return time;
    }

    private static float GetBpmPerValue(float bpmPer)
    {
        return m_fBpmInterval * bpmPer;
    }

    /// <summary>
    /// Only active notes are changed, so hidden notes keep their times.
    /// </summary>
    public static void SetBpmTime(List<TapDataInfo> infoList, int bpmPerNum)
    {
        foreach (TapDataInfo info in infoList)
        {
            if (info.gameObject.activeSelf)
            {
                SetBpmTimeOne(info, bpmPerNum);
            }
        }
    }

    public static void SetBpmTimeOne(TapDataInfo info, int bpmPerNum)
    {
        int max = 0;

        switch ((MusicDataTag)info.nTag)
        {
            case MusicDataTag.TagWaza:
			case MusicDataTag.TagAtk:
            case MusicDataTag.TagAtkObj:
            case MusicDataTag.TagTap:
            case MusicDataTag.TagFlick:
                info.EventTime = GetBpmTime(info.EventTime, bpmPerNum);
                info.isBpm = true;
                break;

			case MusicDataTag.TagRotSwipe:
            case MusicDataTag.TagLong:
            case MusicDataTag.TagMany:
                {
                    // Notes with an end snap the end and keep their length: start 1000, end 1780
                    // and a 500 ms beat give end 2000 and start 1220.
                    if(info.EventEnd > info.EventTime)
                    {
                        // 終了が存在する場合はお尻が揃うようにして終了も修正を行う事
                        int sa = info.EventEnd - info.EventTime;
                        info.EventEnd = GetBpmTime(info.EventEnd, bpmPerNum);
                        info.EventTime = info.EventEnd - sa;
                    }
                    else
                    {
                        info.EventTime = GetBpmTime(info.EventTime, bpmPerNum);
                    }

                    info.isBpm = true;
                }
                break;

            case MusicDataTag.TagRoundS:
                max = ROUND_SWIPE_MAX;
                break;
            case MusicDataTag.TagTrcSwipeZ:
                max = TRC_SWIPE_Z_MAX;
                break;
            case MusicDataTag.TagTrcSwipeO:
                max = TRC_SWIPE_O_MAX;
                break;
            case MusicDataTag.TagTrcSwipeS:
                max = TRC_SWIPE_S_MAX;
                break;
        }

        // スコア系
        if (max > 0)
        {
            // Round and trace swipes get a fixed length instead, set by SetBpmTimeScoreMany.
            SetBpmTimeScoreMany(info, max);
            info.isBpm = true;
        }
    }

    // info.EventTimeにm_fBpmInterval * bpmPerNa を加算する
    public static void AddBpmTime(List<TapDataInfo> infoList, int bpmPerNum, bool isAdd)
    {
        // Shift step rounded to whole milliseconds: a 500 ms beat at PER_1_3 gives 167.
        int value = Mathf.RoundToInt(GetBpmPerValue(BPM_PER_VALUE[bpmPerNum]));
        int addValue = isAdd ? value : -value;

        foreach (TapDataInfo info in infoList)
        {
            if (info.gameObject.activeSelf)
            {
                // Ends move only when set after the start, keeping durations.
                if (info.EventEnd > info.EventTime && info.EventEnd != 0)
                {
                    info.EventEnd += addValue;
                }

                info.EventTime += addValue;
                // isBpm is rechecked against whole beats, so a half-beat shift can clear it.
                info.isBpm = IsBpmTime(info);
            }
        }
    }

    public static void SetBpmTimeScoreMany(TapDataInfo info, int max)
    {
        if (info.EventEnd > info.EventTime)
        {
            info.EventEnd = GetBpmTime(info.EventEnd, (int)eBpmPerValue.PER_MAG);

            // The end snaps to a whole beat and the start is placed max beats earlier: a 500 ms
            // beat, a round swipe (5) and end 4100 give end 4000 and start 1500.
            int sa = Mathf.RoundToInt(m_fBpmInterval * max);
            info.EventTime = info.EventEnd - sa;
        }
    }


    // info.EventTimeがBPMの値に対して有効な値かを判定する
    public static bool IsBpmTime(TapDataInfo info)
    {
        // A time is on the grid when it equals its own whole-beat snap. Notes with an end are
        // judged by the end only, and are never on the grid without an end after the start.
        bool ret = false;
        int max = 0;

        switch ((MusicDataTag)info.nTag)
        {
            case MusicDataTag.TagWaza:
			case MusicDataTag.TagAtk:
            case MusicDataTag.TagAtkObj:
            case MusicDataTag.TagTap:
            case MusicDataTag.TagFlick:
                if(info.EventTime == GetBpmTime(info.EventTime, (int)eBpmPerValue.PER_MAG))
                {
                    ret = true;
                }
                break;

            // ロング系
            case MusicDataTag.TagRotSwipe:
            case MusicDataTag.TagLong:
            case MusicDataTag.TagMany:
                if (info.EventEnd > info.EventTime)
                {
                    if (info.EventEnd == GetBpmTime(info.EventEnd, (int)eBpmPerValue.PER_MAG))
                    {
                        ret = true;
                    }
                }
                else
                {
                }
                break;

            case MusicDataTag.TagRoundS:
                max = ROUND_SWIPE_MAX;
                break;
            case MusicDataTag.TagTrcSwipeZ:
                max = TRC_SWIPE_Z_MAX;
                break;
            case MusicDataTag.TagTrcSwipeO:
                max = TRC_SWIPE_O_MAX;
                break;
            case MusicDataTag.TagTrcSwipeS:
                max = TRC_SWIPE_S_MAX;
                break;
        }

        // スコア系
        if (max > 0)
        {
            ret = IsBpmTimeScoreMany(info, max);
        }

        return ret;
    }

    public static bool IsBpmTimeScoreMany(TapDataInfo info, int max)
    {
        bool ret = false;

        if (info.EventEnd > info.EventTime)
        {
            if (info.EventEnd == GetBpmTime(info.EventEnd, (int)eBpmPerValue.PER_MAG))
            {
                ret = true;
            }
        }

        return ret;
    }

    public void SetBpmValues()
    {
        if (0 < (int)m_bgmNumber && (int)m_bgmNumber < 66)
        {
            MasterData.Music music = MusicDatabase.GetDataFromID((int)m_bgmNumber);
            if (music != null)
            {
                // The grid origin is reset to 0 on each call.
                m_fBpmStart = 0;
                m_fBpmInterval = music.BpmInterval();

                SetBpmMngValue();
            }
        }
    }

    /// <summary>
    /// Rebuilds the lists from the scene and recomputes score and combo totals for all three
    /// difficulties from zero.
    /// </summary>
    public static void UpdateScoreTotal()
    {
        m_modeParentGObj = GetTapDataParentGObj();
        GetTapDataInfoList();

        for (int difficulty = 0; difficulty < 3; ++difficulty)
        {
            m_scoreTotal[difficulty] = 0;
            m_comboTotal[difficulty] = 0;
            foreach (TapDataInfo info in m_infoList[difficulty])
            {
                AddScoreValue(info, difficulty);
            }
        }
    }

    // タグからスコアになるノーツ数を取得し加算する ノーツごとの判定はLiveBattleJudge.cs 一部を合わせる事
    // ロングを含む場合はアピールの判定時間が全て作られていない事に注意
    private static void AddScoreValue(TapDataInfo info, int nDif)
    {
        // Single-hit tags score one perfect, rotation swipes ROT_SWIPE_COUNT_DEF, round and trace
        // swipes their step counts; each perfect raises the combo first, so from combo 0 a tap
        // adds 505. A many note adds five good scores at the current combo and then raises it
        // once: from combo 0 that is 500.
        int addCount = 0;
        switch ((MusicDataTag)info.nTag)
        {
            case MusicDataTag.TagWaza:
			case MusicDataTag.TagAtk:
            case MusicDataTag.TagAtkObj:
            case MusicDataTag.TagTap:
            case MusicDataTag.TagLong:
			case MusicDataTag.TagFlick:
                addCount = 1;
                break;
            // タップ系
            // マニュアル：「MANYも判定時間毎にRで処理される」
            case MusicDataTag.TagMany:
                {
                    float rate = SCORE_RATE_DEF;
                    for (int j = 0; j < MANY_TAP_COUNT_DEF; j++)
                    {
                        m_scoreTotal[nDif] += GetScoreValue(SCORE_GOOD, m_comboTotal[nDif], rate);
                    }

                    m_comboTotal[nDif] += 1;
                }
                break;

            // ロング系
            case MusicDataTag.TagRotSwipe:
                addCount = ROT_SWIPE_COUNT_DEF;
                break;

            case MusicDataTag.TagRoundS:
                addCount = ROUND_SWIPE_MAX;
                break;
            case MusicDataTag.TagTrcSwipeZ:
                addCount = TRC_SWIPE_Z_MAX;
                break;
            case MusicDataTag.TagTrcSwipeO:
                addCount = TRC_SWIPE_O_MAX;
                break;
            case MusicDataTag.TagTrcSwipeS:
                addCount = TRC_SWIPE_S_MAX;
                break;
        }

        if (addCount > 0)
        {
            for (int j = 0; j < addCount; ++j)
            {
                m_comboTotal[nDif] += 1;
                float rate = SCORE_RATE_DEF;
                m_scoreTotal[nDif] += GetScoreValue(SCORE_PERFECT, m_comboTotal[nDif], rate);
            }
        }
    }

    /// <summary>
    /// Integer arithmetic: good is 100 plus combo, great 200 plus combo, perfect 500 plus 5 per
    /// combo (combo 3 gives 515); rate then scales the result and the fraction is dropped.
    /// </summary>
    private static int GetScoreValue(int score, int combo, float rate)
    {
        int iScore = 0;

        if (score <= SCORE_GOOD)
        {//GOOD

            iScore = 100 + combo;
        }
        else if (score == SCORE_GREAT)
        {//GREAT

            iScore = 200 * (200 + combo) / 200;
        }
        else
        {//Perfect

            iScore = 500 * (100 + combo) / 100;
        }

        iScore = (int)((float)iScore * rate);

        return iScore;
    }

    /// <summary>
    /// Starts or resumes playback; does nothing while music is already running, and needs the
    /// database in local server access mode and a BGM number from 1 to 65.
    /// </summary>
    public void MdEditorButtonBgmStartAction(int TapPos)
    {
        if (DatabaseManager.Instance.NowState != DatabaseManager.DatabaseAccessType.LocalServerAccess)
        {
            Debug.LogWarning("エディタを使用する時は、DatabaseManager.NowState を LocalServerAccess に設定して下さい。");
            return;
        }

        if (0 < (int)m_bgmNumber && (int)m_bgmNumber < 66)
        {
            if (IsBgmEnable() == false || IsStartBgm() == false)
            {
                bool isContinue = false;

                // A paused position means resuming; only a fresh start reloads BPM values and
                // restarts the metronome at the grid start.
                if (m_bgmStopTime == 0)
                {
					// 初めから再生を始めるとき
                    SetBpmValues();
                    m_fBpmNext = m_fBpmStart;
                }
                else
                {
					// 続きから再生するとき
                    isContinue = true;
                }

                //判定情報取得
                GetTapDataInfoList();

                // The pause position wins over m_startBgmTime; clearing it here lets Update's end
                // check reset the scene again later.
                long bgmTime = m_bgmStopTime == 0 ? m_startBgmTime : m_bgmStopTime;
                m_bgmStopTime = 0;

                m_bgmTimePre = bgmTime;

                m_tapButtonActiveOnLag = MusicDatabase.GetTapActiveIntervalFromID((int)m_bgmNumber);
                // Near the start of the track the previous time is moved back by the lag so notes
                // inside the first lead-in still pass through their activation window: start 0
                // with a 1000 ms lag gives -1000.
                if (m_bgmTimePre < m_tapButtonActiveOnLag)
                {
                    m_bgmTimePre -= m_tapButtonActiveOnLag;
                }

                SetTapSeSetNumber();

                //BGM
                m_isPlayBgm = true;
                // Blocks Update's end check until CoStartBgm finishes.
                m_isPrepBgm = true;

                StartCoroutine(CoStartBgm(bgmTime, isContinue));
            }
        }
        else
        {
            Debug.LogWarning("Invalid BgmNumber = " + m_bgmNumber);
        }
    }

    IEnumerator CoStartBgm(long startBgmTime, bool isContinue)
    {
        CreateSoundSource((int)m_bgmNumber, null, true);
        // Waits until IsBgmEnable reports true, then two more frames before seeking.
        while (!IsBgmEnable())
        {
            yield return null;
        }
        yield return null;
        yield return null;

        // 再生される前に再生位置を調整した方が再生位置への負荷が軽い。 「290」は再開する時や調整幅がある時に足されるマジックナンバー。
        long startBgmTimeAdjust = isContinue ? 290 : startBgmTime > 0 ? 10 : 0;
        // Resuming seeks 290 ms past the pause point, a fresh start after 0 seeks 10 ms past it,
        // and a start at 0 seeks exactly there.
        SoundManager.Instance.SetBgmTime(startBgmTime + startBgmTimeAdjust);

        StartBgm(MusicDatabase.GetBgmCueNameFromID((int)m_bgmNumber), (int)startBgmTime);

        SetBgmButtonText("BGM再生中", "BGM中断");

        // From here Update's end check applies again.
        m_isPrepBgm = false;
        yield break;
    }

    public void MdEditorButtonBgmStopAction(int TapPos)
    {
        // The pause position is read before stopping.
        m_bgmStopTime = GetBgmTime();
        StopBgm();
		m_longTapPlayCount = 0;
		StopTapSeSpecified (LiveDefine.TapSeCategory.LongDown);

        //再生位置を0に戻す
        SoundManager.Instance.SetBgmTime(0);

        // A read time of 0 is treated as a stop from the start and resets everything; otherwise
        // the pause is kept and the buttons offer resume or restart.
        if (m_bgmStopTime == 0)
        {
            RestartBgm();
        }
        else
        {
            SetBgmButtonText("BGM再開", "BGM初めから");
        }
    }

    public void MdEditorButtonSeReqAction(int TapPos)
    {
        PlaySeWhere(RequestSeName);
    }

    /// <summary>
    /// While the BGM runs, a background click records a new note for the current difficulty at the
    /// current BGM time and the clicked position, selected and drawn with the sprites for its
    /// initial tag.
    /// </summary>
    public void MdEditorButtonTapBg(int TapPos)
    {
        if (IsBgmEnable() == true && IsStartBgm() == true)
        {
            // タブ生成 
            int nDif = (int)m_difficulty;

            if (m_modeParentGObj[nDif] != null)
            {
                // Tapインスタンス
                TapDataInfo info = CreateTapData(m_modeParentGObj[nDif], true);
                info.SetImage(m_tapButtonInfo.tapImage[info.nTag]);
                info.SetSprite(m_tapButtonInfo.tapOn[info.nTag], IsTagFlick((MusicDataTag) info.nTag));
                info.EventTime = (int)GetBgmTime();
                // 座標計算
                Vector3 pos = GetTouchScreenPosBase();
                // Mouse pixels go to the reference space first, then to centered UI coordinates.
                Vector3 posInter = ConvScreenPosBase(pos);
                info.SetPosXY(posInter);
            }
        }
    }

    private void GetScreenMule()
    {
        // On a 1588 by 1058 screen both ratios are 0.5.
        m_fMuleWidth = SCREEN_WIDTH_BASE / Screen.width;
        m_fMuleHeight = SCREEN_HEIGHT_BASE / Screen.height;
    }

    private Vector3 GetTouchScreenPosBase()
    {
        Vector3 ret = Vector3.zero;
        ret = Input.mousePosition;
        ret.x *= m_fMuleWidth;
        ret.y *= m_fMuleHeight;
        return ret;
    }

    private Vector3 ConvScreenPosBase(Vector3 pos)
    {
        Vector3 ret = Vector3.zero;
        ret.x = pos.x - SCREEN_WIDTH_BASE_HALF;
        ret.y = pos.y - SCREEN_HEIGHT_BASE_HALF;
        // X is centered, then scaled by 1020/397, so the right edge of the reference space maps to
        // 1020. Y is scaled by 685/264.5 and an extra factor of 2 minus the height ratio, which is
        // 1.5 on a 1588 by 1058 screen.
        ret.x *= UI_WIDTH_BASE / SCREEN_WIDTH_BASE_HALF;
        ret.y *= UI_HEIGHT_BASE / SCREEN_HEIGHT_BASE_HALF * (1.0f + (1.0f - m_fMuleHeight));
        return ret;
    }

    //BGMボタン文字
    void SetBgmButtonText(string strStart, string strStop)
    {
        textButtonBgmStart.text = strStart;
        textButtonBgmStop.text = strStop;
    }
}
