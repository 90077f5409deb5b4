/*
 * Runs the timing adjustment scene as a chain of coroutines that hand off through the IsNextAction
 * flag: a start scenario with a demo tutorial, a countdown on the BGM, a measurement loop that
 * issues a cue every 2000 of BGM time and expects a tap 1000 after it, then a result dialog.
 * OnStartAdjust drives the chain; each step clears IsNextAction, starts a coroutine and polls
 * until that coroutine or WaitScenarioEnd sets it. Taps arrive through OnTapIcon and are judged in
 * CreateTapScoreEffect; dialog buttons re-enter through OnRetryAdjust, OnTestPlay, OnSave and
 * OnBackScene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Title:タイミング調整シーンの制御
/// </summary>
public class TimingController : UseSceneBase {

	#region-Public Values-
	/// <summary>
	/// Title: タイミング調整時に必要なPrefabカテゴリー
	/// </summary>
	protected enum PrefabsForCloneNum {
		/// <summary>
		/// These values index InstantiatedPrefabs, so the inspector list must hold the Tap, TapRing
		/// and TapScore prefabs in this order.
		/// </summary>
		Tap,
		TapRing,
		TapScore,
		Max
	};

	[SerializeField]
	public GameObject MainDrawCanvas;

	[SerializeField]
	public GameObject BackGroundCanvas;
	#endregion

	#region -Private Values-
	/// <summary>
	/// Target gap between a cue and its tap; the judging bands are offsets from it, and the
	/// countdown advances one step per this much BGM time.
	/// </summary>
	private readonly int JudgeTimeTapBase = 1000;

	/// <summary>
	/// Gap between cues in both the measurement and the tutorial loops.
	/// </summary>
	private readonly int JudgeTimeTapReset = 2000;

	/// <summary>
	/// BGM time at which cues begin; the countdown ends at 4 × 1000 = 4000, so the first cue comes
	/// at least 500 after it.
	/// </summary>
	private readonly int StartMeasureTime = 4500;

	/// <summary>
	/// Taps needed to finish a measurement; the tutorial demo also stops after this many effects.
	/// </summary>
	private readonly int MeasureCount = 5;

	/// <summary>
	/// With no tap at all, the 11th cue interrupts the run and plays the retry scenario instead.
	/// </summary>
	private readonly int MeasureCountInterruption = 10;

	/// <summary>
	/// Hard cap: at most 14 cues are shown, and the 15th interrupts the run even when taps were
	/// made.
	/// </summary>
	private readonly int MeasureCountMax = 14;

	/// <summary>
	/// Number of countdown images, one shown per 1000 of BGM time.
	/// </summary>
	private readonly int CountDownMax = 4;

	private readonly Vector3 TapIconScale = new Vector3( 1.5f, 1.5f, 1.0f );

	private readonly float TapButtonFadeOutTime = 0.2f;

	/// <summary>
	/// Applied when a test-play cue is older than 1000, taking the icon from TapIconScale 1.5 to
	/// 1.875.
	/// </summary>
	private float TapIconScaleUp = 1.25f;

	/// <summary>
	/// Pause after stopping the BGM before the next one starts, and before result handling.
	/// </summary>
	private float ChangeWaitTime = 1.0f;

	private readonly string[] NormalRedRingNames = new string[] { "normal_ring_red_03_1" };

	[SerializeField]
	private Sprite[] SpriteRedRings = null;

	[SerializeField]
	private TapEffectController TapEffect = null;

	[SerializeField]
	private DrawButtonOmenController TapButton = null;

	[SerializeField]
	private Image TapButtonImage = null;

	[SerializeField]
	private Sprite[] SpriteScores = null;

	[SerializeField]
	private Sprite[] SpriteTapButton = null;

	[SerializeField]
	private Text TestTimeText = null;

	[SerializeField]
	private Text TimingTimeText = null;

	[SerializeField]
	private Text TapTimingTimeText = null;

	[SerializeField]
	private Text TapScoreText = null;

	[SerializeField]
	private GameObject TapEvent = null;

	[SerializeField]
	private GameObject[] CountDowns = null;

	[SerializeField]
	private GameObject InstantiatedEffects = null;

	[SerializeField]
	private List<GameObject> InstantiatedPrefabs = new List<GameObject>();

	/// <summary>
	/// Cue-to-tap gap of each judged tap, averaged into the timing result.
	/// </summary>
	private List<long> TimeScoreList = new List<long>();

	private bool IsEffectScore = false;

	/// <summary>
	/// BGM time of the most recent cue; every tap gap is measured from it.
	/// </summary>
	private long TapTime = 0;

	private int TapTotal = 0;

	private int TapTotalGood = 0;

	private int TapTotalGreat = 0;

	private int TapTotalPerfect = 0;

	private int TapTotalMiss = 0;

	/// <summary>
	/// Cues issued in the current loop; zero forces an immediate cue.
	/// </summary>
	private int TapEffectCount = 0;

	/// <summary>
	/// Handshake flag: OnStartAdjust clears it and waits while a started coroutine or
	/// WaitScenarioEnd sets it to continue.
	/// </summary>
	private bool IsNextAction = false;

	/// <summary>
	/// Set on the interruption path so the waiting OnStartAdjust stops instead of opening a result
	/// dialog.
	/// </summary>
	private bool IsInterruption = false;

	private readonly string FilePathStart = "Test/ScriptData/TimingSettingStart";

	private readonly string FilePathRetry = "Test/ScriptData/TimingSettingRetry";

	/// <summary>
	/// Value under test: reset to 0 for every run except a test play, which keeps the slider value
	/// from OnTestPlay; a normal measurement overwrites it with the computed result.
	/// </summary>
	private int TimingResult = 0;

	/// <summary>
	/// Latest miss-check coroutine, kept so InitTapButton can stop it.
	/// </summary>
	private Coroutine TapEffectCoroutine = null;

	private ScenarioScriptController ScriptController;

	private bool isPlayScenario = false;

	private string ScriptFileData = null;
	#endregion

	public enum PlayType {
		TapAdjust,
		TestPlay,
		Tutorial,
		Interruption
	};

	#region -MonoBehaviour Methods-
	/// <summary>
	/// シーン単位の初期化
	/// </summary>
	private void Awake() {
		this.StartCoroutine( this.Init() );
	}
	#endregion

	#region -Public Methods-
	/// <summary>
	/// 再初期化
	/// </summary>
	public override System.Collections.IEnumerator RestartScene() {
		// The scene is ready at once, because Awake has already started all the work.
		IsReadyScene = true;
		yield break;
	}

	/// <summary>
	/// シーン開始(演出前)
	/// </summary>
	protected override System.Collections.IEnumerator OnStart() {
		IsReadyScene = true;
		yield break;
	}
	#endregion

	#region -Private Methods-
	/// <summary>
	/// タイミングゲームの初期化
	/// </summary>
	private System.Collections.IEnumerator Init() {

		// Adjustment starts at once while the red ring sprites load in parallel; those sprites are
		// only used by test-play cues, which come after a result dialog.
		this.StartCoroutine( this.OnStartAdjust( PlayType.TapAdjust ) );

		this.StartCoroutine( MusicGameBase.CoLoadAtlasRings( AtlasDataManager.Category.IngameNormalRedRings,
				this.SpriteRedRings, this.NormalRedRingNames ) );

		yield break;
	}

	/// <summary>
	/// やり直すボタンが押された際のコールバック
	/// </summary>
	public void OnRetryAdjust() {
		this.StartCoroutine( this.OnStartAdjust( PlayType.TapAdjust ) );
	}

	/// <summary>
	/// テストプレイのタイミング調整をおこなうボタンが押された際のコールバック
	/// </summary>
	public void OnTestPlay( int timingValue ) {
		// Called from the dialog with the slider value; OnStartAdjust keeps it for the test play,
		// and the test-play dialog receives it back.
		this.TimingResult = timingValue;

		this.StartCoroutine( this.OnStartAdjust( PlayType.TestPlay ) );
	}

	/// <summary>
	/// シーン戻るボタンが押された際のコールバック
	/// </summary>
	public void OnBackScene() {
		// iTween calls SetTapButtonAlpha by name on each update, fading the button to transparent
		// over 0.2 seconds, so that method's name and signature must stay as they are.
		iTween.ValueTo( this.gameObject, iTween.Hash(
			"from", 1.0f,
			"to", 0.0f,
			"time", TapButtonFadeOutTime,
			"onupdate", "SetTapButtonAlpha"
			) );

		// Skipped while a scene load is running, so repeated back presses start only one change.
		if( !Singleton<GameSceneManager>.Instance.IsLoading() ) {
			Singleton<GameSceneManager>.Instance.ChangeScene( GameSceneName.Option );
		}
	}

	/// <summary>
	/// タイミング調整を保存するボタンが押された際のコールバック
	/// </summary>
	public void OnSave() {
		// Saves the timing point shifted up by the width of the timing range, e.g. with TimingMin
		// -10 and TimingMax 10 a point of -3 is stored as 17; the dialog sets the point before
		// calling this.
		UserSaveData.Set( UserSaveData.SaveNumber.CurrentTimingPoint,
			( Singleton<UserDataManager>.Instance.GetTimingPoint() +
				System.Math.Abs( Singleton<GameManager>.Instance.TimingMax - Singleton<GameManager>.Instance.TimingMin ) )
			, GameDataManager.SaveType.Number1 );

		// Converts the point into adjust time with the same AdjustTimeLimit / TimingMax ratio that
		// MusicFinishBuffer divides by when it computes the result.
		Singleton<SoundManager>.Instance.SetAdjustTimeConfig(
			Singleton<GameManager>.Instance.AdjustTimeLimit /
			Singleton<GameManager>.Instance.TimingMax *
			Singleton<UserDataManager>.Instance.GetTimingPoint() );

		OnBackScene();
	}

	/// <summary>
	/// テストプレイ時に中央のタップボタンが押された際のコールバック
	/// </summary>
	public void OnTapIcon() {
		// Every tap goes through the default TapAdjust type, so taps are judged and counted in
		// both normal and test play.
		this.CreateTapScoreEffect();
	}

	/// <summary>
	/// タイミングの調整が始まる演出や処理をおこなう
	/// </summary>
	private System.Collections.IEnumerator OnStartAdjust( PlayType type ) {
		// A test play keeps the value set by OnTestPlay; every other run starts from zero.
		if( type != PlayType.TestPlay ) {
			this.TimingResult = 0;
		}

		//チュートリアルを再生
		if( type == PlayType.TapAdjust ) {
			this.IsNextAction = false;
			// The start script also launches the Tutorial demo loop; WaitScenarioEnd sets
			// IsNextAction when the script ends.
			this.StartScenarioScript( this.FilePathStart );
			while( !this.IsNextAction ) {
				yield return null;
			}
		}

		//BGM再生開始で10秒足されてしまうのでそれを防止
		if( type == PlayType.TapAdjust ) {
			Singleton<SoundManager>.Instance.SetAdjustTimeConfig( 0 );
		}

		//カウントダウンを始める
		this.IsNextAction = false;
		this.StartCoroutine( this.StartCountDown() );
		while( !this.IsNextAction ) {
			yield return null;
		}

		//計算を調整中の値を仮状態にする
		this.IsNextAction = false;
		this.IsInterruption = false;

		//テストプレイ中はスコア画像を呼ぶ
		this.IsEffectScore = type == PlayType.TestPlay;

		//タイミング調整開始
		this.StartCoroutine( this.CoExecTimingAdjust( type ) );
		while( !this.IsNextAction ) {
			yield return null;
		}

		// Set by MusicFinishBuffer's interruption path, which starts a fresh run itself, so this
		// run stops instead of showing a second result.
		if( this.IsInterruption ) {
			yield break;
		}

		this.IsNextAction = false;

		// The chain ends here; the dialog's callbacks start any next run.
		this.StartCoroutine( this.MusicFinishBuffer( type ) );
	}

	/// <summary>
	/// タイミング調整用の演出を生成する
	/// </summary>
	protected void CreateTapEffect( PlayType type ) {
		//テストプレイ時はタップのエフェクトが出るように
		if( type == PlayType.TestPlay ) {
			// A test play clones a tap effect and a ring for each cue and starts TapEffectAfter to
			// count a miss; a normal measurement only shows the tap event.
			TapEffectController tapEffect = this.GetInstantiatedGoPrefabClass<TapEffectController>( PrefabsForCloneNum.Tap );
			TapRingController tapRing = this.GetInstantiatedGoPrefabClass<TapRingController>( PrefabsForCloneNum.TapRing );
			this.TapButton.StartUntilButtonOn( 1.0f, this.TapButton.GetComponent<Image>(), null, null );
			tapEffect.transform.SetParent( this.MainDrawCanvas.transform );
			tapEffect.Create( this.TapEffect.GetComponent<Image>(), this.SpriteRedRings, this.SpriteRedRings, this.SpriteRedRings,
				tapRing, false, 700L, 1.0f, Singleton<GameManager>.Instance.IsButtonStartScaling, false
			);
			this.TapEffectCoroutine = this.StartCoroutine( this.TapEffectAfter() );
		}
		// An active TapEvent marks a pending cue; a tap or the miss check hides it again.
		this.TapEvent.SetActive( true );
		this.TapButton.GetComponent<Image>().sprite = SpriteTapButton[0];
		this.TapButton.transform.localScale = TapIconScale;
	}

	/// <summary>
	/// タップのエフェクトが終わった際の表示物を初期化
	/// </summary>
	private System.Collections.IEnumerator TapEffectAfter() {
		// Polls each frame: once the cue is older than 1000, the icon switches to the second
		// sprite and grows, then the inner loop ends either on a tap, which hides TapEvent, or
		// after the late bound, where it counts a miss and shows a Bad score.
		while( true ) {
			//タイミング調整OKの画像(星)がでる
			if( this.GetBgmTime() - TapTime > JudgeTimeTapBase ) {
				this.TapButton.GetComponent<Image>().sprite = SpriteTapButton[1];
				this.TapButton.transform.localScale = new Vector3(
						this.TapButton.transform.localScale.x * this.TapIconScaleUp,
						this.TapButton.transform.localScale.y * this.TapIconScaleUp, 1 );

				while( true ) {
					if( !this.TapEvent.activeSelf ) {
						yield break;
					}

					//見逃したしたらスコア画像を呼ぶ
					if( this.GetBgmTime() - TapTime > JudgeTimeTapBase - MusicGameBase.JudgeTimeTapGreat2 ) {
						this.TapEvent.SetActive( false );
						this.TapButton.GetComponent<Image>().sprite = SpriteTapButton[0];
						this.TapButton.transform.localScale = TapIconScale;
						TapScoreController tapScore = this.GetInstantiatedGoPrefabClass<TapScoreController>( PrefabsForCloneNum.TapScore );
						tapScore.transform.SetParent( this.MainDrawCanvas.transform );
						tapScore.Create( this.TapEffect.gameObject, MusicGameBase.ScoreResult.Bad, null,
							this.SpriteScores, false, false, 0.0f, false, false );

						// A miss counts toward TapTotal but adds nothing to TimeScoreList.
						this.TapTotal++;
						this.TapTotalMiss++;
						this.TapScoreText.text =
							"合計:" + this.TapTotal +
							"\nかんぺき:" + this.TapTotalPerfect +
							"\nうまい:" + this.TapTotalGreat +
							"\nオッケー:" + this.TapTotalGood +
							"\n×:" + this.TapTotalMiss;
						yield break;
					}
					yield return null;
				}
			}
			yield return null;
		}
	}

	/// <summary>
	/// タップボタンの状態を初期化
	/// </summary>
	private void InitTapButton() {
		//エフェクトが生きている場合は止める(バグ対策)
		if( this.TapEffectCoroutine != null ) {
			// Stopping the latest miss check keeps it from counting a miss or resetting the icon
			// after the run has ended.
			this.StopCoroutine( this.TapEffectCoroutine );
			this.TapEffectCoroutine = null;
		}

		this.TapEvent.SetActive( false );
		this.TapButton.GetComponent<Image>().sprite = SpriteTapButton[0];
		this.TapButton.transform.localScale = TapIconScale;
	}

	/// <summary>
	/// タイミングをこの時間に合わせる
	/// </summary>
	public System.Collections.IEnumerator StartCountDown() {
		// The BGM restarts from time 0, so the countdown and the following measurement share one
		// clock.
		this.StopBgm();
		yield return new WaitForSeconds( this.ChangeWaitTime );

		this.CreateSoundSource( 49 );
		this.StartBgm( MusicDatabase.GetBgmCueNameFromID( 49 ) );
		Singleton<SoundManager>.Instance.SetBgmTime( 0 );
		// For i = 0 to 4 it waits until BGM time reaches i × 1000, hides the previous image and
		// shows CountDowns[i]; images 0 to 3 appear at 0, 1000, 2000 and 3000 and the last is
		// hidden at 4000, so CountDowns needs four entries.
		for( int i = 0; i <= this.CountDownMax; ++i ) {
			while( this.GetBgmTime() < i * JudgeTimeTapBase ) {
				Singleton<SoundManager>.Instance.UpdateBgmTime();
				this.TestTimeText.text = "BgmTime=" + this.GetBgmTime();
				yield return null;
			}

			if( i != 0 ) {
				this.CountDowns[ i - 1 ].SetActive( false );
			}
			if( i >= this.CountDownMax ) {
				break;
			}
			this.CountDowns[ i ].SetActive( true );
		}

		this.IsNextAction = true;
	}

	/// <summary>
	/// タイミング調整用アルゴリズム
	/// </summary>
	private System.Collections.IEnumerator CoExecTimingAdjust( PlayType type ) {
		// A Tutorial run switches to BGM 48 and plays Perfect effects without counting them;
		// TapEffectCount starts at 1 and the run ends once it passes 5, which gives five demo
		// effects at about 5500, 7500, 9500, 11500 and 13500.
		if( type == PlayType.Tutorial ) {
			this.StopBgm();
			yield return new WaitForSeconds( this.ChangeWaitTime );

			this.CreateSoundSource( 48 );
			this.StartBgm( MusicDatabase.GetBgmCueNameFromID( 48 ) );
			Singleton<SoundManager>.Instance.SetBgmTime( 0 );
			this.TapEffectCount = 1;
			this.TapTime = 0;
			this.IsEffectScore = false;
		}

		// This loop only ends through yield break, so a Tutorial run never reaches the measurement
		// loop below; it also ends as soon as IsStartBgm reports false.
		while( type == PlayType.Tutorial ) {
			while( this.GetBgmTime() < this.StartMeasureTime + JudgeTimeTapBase ) {
				Singleton<SoundManager>.Instance.UpdateBgmTime();
				this.TestTimeText.text = "BgmTime=" + this.GetBgmTime();
				if( !this.IsStartBgm() ) {
					yield break;
				}
				yield return null;
			}

			Singleton<SoundManager>.Instance.UpdateBgmTime();
			this.TestTimeText.text = "BgmTime=" + this.GetBgmTime();
			if( this.GetBgmTime() - this.TapTime >= this.JudgeTimeTapReset ) {
				this.TapTime = this.GetBgmTime();
				this.TapEffectCount++;

				this.CreateTapScoreEffect( PlayType.Tutorial );
			}

			if( this.TapEffectCount > this.MeasureCount || !this.IsStartBgm() ) {
				//値の初期化
				this.TapEffectCount = 0;
				this.TapTime = 0;
				yield break;
			}
			yield return null;
		}

		// Measurement waits for 4500, then each frame it either finishes once TapTotal reaches 5
		// or issues a cue every 2000, at once when no cue has been issued yet.
		while( true ) {
			while( this.GetBgmTime() < this.StartMeasureTime ) {
				Singleton<SoundManager>.Instance.UpdateBgmTime();
				this.TestTimeText.text = "BgmTime=" + this.GetBgmTime();
				yield return null;
			}

			if( this.TapTotal >= this.MeasureCount ) {
				this.StopBgm();
				this.IsNextAction = true;
				yield break;
			}

			Singleton<SoundManager>.Instance.UpdateBgmTime();
			this.TestTimeText.text = "BgmTime=" + this.GetBgmTime();
			this.TimingTimeText.text = "Timing=" + ( this.GetBgmTime() - this.TapTime );
			if( this.GetBgmTime() - this.TapTime >= this.JudgeTimeTapReset || this.TapEffectCount == 0 ) {
				this.TapTime = this.GetBgmTime();
				this.TapEffectCount++;

				//10回テストプレイしてもついていけてないと見受けられるのでそれを止める
				if( ( this.TapEffectCount > this.MeasureCountInterruption && this.TapTotal == 0 ) ||
					this.TapEffectCount > this.MeasureCountMax ) {
					// Control goes to the retry scenario instead of setting IsNextAction.
					this.StartCoroutine( this.MusicFinishBuffer( PlayType.Interruption ) );
					yield break;
				}

				this.CreateTapEffect( type );
			}

			yield return null;
		}
	}

	/// <summary>
	/// タイミングゲームを終了する描写を作る
	/// </summary>
	public System.Collections.IEnumerator MusicFinishBuffer( PlayType type ) {
		// Waits ChangeWaitTime before resetting the button and handling the result.
		yield return new WaitForSeconds( this.ChangeWaitTime );

		this.InitTapButton();
		// The body runs once and leaves at break; the yield inside only waits for the retry
		// scenario.
		while( true ) {
			this.CreateSoundSource();
			TimingDialogController controller = null;
			if( type == PlayType.TapAdjust ) {
				float addTime = 0.0f;
				foreach( long timeScore in this.TimeScoreList ) {
					// Each tap adds 1000 minus its gap, so early taps add positive and late taps
					// negative amounts; e.g. gaps 900, 950, 1000, 900, 1000 sum to 250 and average
					// 50, which divided by an AdjustTimeLimit / TimingMax ratio of 10 rounds to 5.
					addTime += ( ( int )timeScore - JudgeTimeTapBase ) * -1;
				}

				addTime = addTime / this.TimeScoreList.Count /
					( ( float )Singleton<GameManager>.Instance.AdjustTimeLimit /
					( float )Singleton<GameManager>.Instance.TimingMax );

				this.TimingResult = ( int )System.Math.Round( addTime );

				controller = TimingDialogController.StartDialog();
				controller.InitTimingAdjustResult( this.TimingResult, this.OnTestPlay, this.OnRetryAdjust, this.OnSave, this.OnBackScene );
			} else if( type == PlayType.Interruption ) {
				this.IsInterruption = true;
				this.TapButton.gameObject.SetActive( false );
				// WaitScenarioEnd sets IsNextAction when the retry script ends, which ends the
				// wait below.
				this.StartScenarioScript( this.FilePathRetry );

				while( !this.IsNextAction ) {
					yield return null;
				}

				// If a scene change has begun it returns without restarting, and the counters
				// below are left as they are.
				if( Singleton<GameSceneManager>.Instance.IsChangingScene ) {
					yield break;
				}

				this.TapButton.gameObject.SetActive( true );
				this.StartCoroutine( this.OnStartAdjust( PlayType.TapAdjust ) );
			} else {
				controller = TimingDialogController.StartDialog();
				controller.InitTestPlayResult(
					this.TapTotalPerfect, this.TapTotalGreat, this.TapTotalGood, this.TapTotalMiss,
					this.TimingResult, this.OnRetryAdjust, this.OnSave, this.OnBackScene );
			}
			// Counters are cleared after the dialog has received them, so the next run starts from
			// zero.
			this.TimeScoreList.Clear();
			this.TapTotal = 0;
			this.TapTotalGood = 0;
			this.TapTotalGreat = 0;
			this.TapTotalPerfect = 0;
			this.TapTotalMiss = 0;
			this.TapEffectCount = 0;

			this.TapButton.GetComponent<Image>().sprite = SpriteTapButton[0];
			this.TapButton.transform.localScale = TapIconScale;
			break;
		}
	}

	/// <summary>
	/// タイミング調整用のスコアエフェクトを生成する
	/// </summary>
	private void CreateTapScoreEffect( PlayType type = PlayType.TapAdjust ) {
		// Tutorial calls leave the result at Perfect and change no counters; other calls play the
		// tap sound, record the gap since the last cue and pick a band.
		TapScoreController tapScore = this.GetInstantiatedGoPrefabClass<TapScoreController>( PrefabsForCloneNum.TapScore );
		tapScore.transform.SetParent( this.MainDrawCanvas.transform );
		GameObject instantiateObject = GameObject.Instantiate( this.InstantiatedEffects );
		MusicGameBase.ScoreResult result = MusicGameBase.ScoreResult.Perfect;

		if( type != PlayType.Tutorial ) {
			MasterData.Music data = MusicDatabase.GetDataFromID( 49 );
			this.PlayTapSe( data.TapSeNormal() );
			long tapTime = this.GetBgmTime() - this.TapTime;
			this.TapTimingTimeText.text = "TapTime=" + tapTime;
			this.TimeScoreList.Add( tapTime );
			this.TapTotal++;

			// Bands are checked in order, each starting at the previous bound: before 1000 - Good
			// is Good, then Great, Perfect, Great, and anything after 1000 - Great2 is Good; no
			// tap counts as a miss here, since only TapEffectAfter counts misses.
			if( tapTime < ( this.JudgeTimeTapBase - MusicGameBase.JudgeTimeTapGood ) ) {
				result = MusicGameBase.ScoreResult.Good;

				this.TapTotalGood++;
			} else if( tapTime < ( this.JudgeTimeTapBase - MusicGameBase.JudgeTimeTapGreat ) ) {
				result = MusicGameBase.ScoreResult.Great;

				this.TapTotalGreat++;
			} else if( tapTime < ( this.JudgeTimeTapBase - MusicGameBase.JudgeTimeTapPerfect ) ) {
				result = MusicGameBase.ScoreResult.Perfect;

				this.TapTotalPerfect++;
			} else if( tapTime < ( this.JudgeTimeTapBase - MusicGameBase.JudgeTimeTapGreat2 ) ) {
				result = MusicGameBase.ScoreResult.Great;

				this.TapTotalGreat++;
			} else {
				result = MusicGameBase.ScoreResult.Good;

				this.TapTotalGood++;
			}
		}

		this.TapScoreText.text =
			"合計:" + this.TapTotal +
			"\nかんぺき:" + this.TapTotalPerfect +
			"\nうまい:" + this.TapTotalGreat +
			"\nオッケー:" + this.TapTotalGood +
			"\n×:" + this.TapTotalMiss;

		// Hiding TapEvent marks the cue as answered, which ends the TapEffectAfter miss check.
		this.TapEvent.SetActive( false );

		// The score image is visible only in test play.
		tapScore.SetScoreActive( this.IsEffectScore );

		tapScore.Create( this.TapEffect.gameObject, result, instantiateObject, SpriteScores, false, false, 0.0f, false, false );
	}

	/// <summary>
	/// GameObjectをクローンして、クラス毎に取得
	/// </summary>
	/// <returns>instantiatedPrefabClass</returns>
	protected T GetInstantiatedGoPrefabClass<T>( PrefabsForCloneNum number, bool isClone = true ) {
		// Returns default(T) when the slot is empty; with isClone false it returns the prefab's
		// own component instead of a copy.
		T instantiatedPrefabClass = default( T );
		if( this.InstantiatedPrefabs[ ( int )number ] != null ) {
			GameObject instantiateTapPrefab;

			if( isClone ) {
				instantiateTapPrefab = Instantiate( this.InstantiatedPrefabs[ ( int )number ] );
			} else {
				instantiateTapPrefab = this.InstantiatedPrefabs[ ( int )number ];
			}

			instantiatedPrefabClass = instantiateTapPrefab.GetComponent<T>();
		}

		return instantiatedPrefabClass;
	}

	public void StartScenarioScript( string path ) {
		// The script is loaded as a TextAsset from Resources, parsed, played on a new controller
		// under BackGroundCanvas and then watched by WaitScenarioEnd.
		UnityEngine.Object prefab = Resources.Load( path, typeof( TextAsset ) );

		this.ScriptFileData = prefab.ToString();

		if( this.ScriptFileData == null ) {
			return;
		}

		ParsedScript script = ScriptParser.ParseScript( this.ScriptFileData );

		GameObject controllerObject = ScenarioScriptController.CreateScenarioScriptController();

		controllerObject.transform.SetParent( this.BackGroundCanvas.transform );

		this.ScriptController = controllerObject.GetComponent<ScenarioScriptController>();

		this.ScriptController.SetScript( script );

		this.ScriptController.StartScript();

		this.isPlayScenario = true;

		this.StartCoroutine( this.WaitScenarioEnd() );

		// Only the start script also runs the Tutorial demo loop.
		if( path == FilePathStart ) {
			this.StartCoroutine( this.CoExecTimingAdjust( TimingController.PlayType.Tutorial ) );
		}
	}

	private System.Collections.IEnumerator WaitScenarioEnd() {
		while( true ) {
			// isPlayScenario makes this fire once per script; clearing it before setting
			// IsNextAction lets the next StartScenarioScript set it again.
			if( this.isPlayScenario && this.ScriptController.IsEnd ) {

				this.isPlayScenario = false;

				IsNextAction = true;

				yield break;
			}

			yield return null;
		}
	}

	/// <summary>
	/// Called by name from the iTween fade in OnBackScene, and changes only the alpha.
	/// </summary>
	private void SetTapButtonAlpha( float alpha ) {
		Color temp = TapButtonImage.color;
		TapButtonImage.color = new Color( temp.r, temp.g, temp.b, alpha );
	}
	#endregion

}
