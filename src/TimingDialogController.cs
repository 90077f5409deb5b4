/*
 * Result dialog for the timing adjustment. StartDialog instantiates the prefab from Resources and
 * opens it, then the caller runs one of the two Init methods, which chooses the panel shown and
 * stores the callbacks. Each button handler uses the slider value or the stored result, calls back
 * into the scene controller and closes the dialog, which destroys itself once the close animation
 * ends.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Title:タイミング調整結果ダイアログ（管理）
/// </summary>
public class TimingDialogController : MonoBehaviour {
	#region -Public Delegates-
	/// <summary>
	/// Receives the slider value when the player starts a test play.
	/// </summary>
	public delegate void TestPlayCallBackEvent( int timingValue );
	#endregion

	#region -Public Values-
	/// <summary>
	/// Title: タイミング調整結果ダイアログのタイプ
	/// </summary>
	public enum DialogType {
		TimingAdjustResult,
		TestPlayResult
	};
	#endregion

	#region -Private Values-
	[SerializeField]
	private DialogBase Dialog = null;

	[SerializeField]
	private GameObject TimingAdjustDialog = null;

	[SerializeField]
	private GameObject TestPlayDialog = null;

	[SerializeField]
	private Image TapTotalPerfect = null;

	[SerializeField]
	private Image TapTotalGreat = null;

	[SerializeField]
	private Image TapTotalGood = null;

	[SerializeField]
	private Image TapTotalMiss = null;

	[SerializeField]
	private Sprite[] CounterSprites = null;

	[SerializeField]
	private Button CloseButton = null;

	/// <summary>
	/// Result passed in for a test play; OnBackScene commits it as the timing point.
	/// </summary>
	private int TimingResult = 0;

	private System.Action RetryAdjustCallBack;

	private System.Action SaveCallBack;

	private System.Action BackSceneCallBack;

	private TestPlayCallBackEvent TestPlayCallBack;

	private static readonly string PrefabPath = "Prefabs/Option/TimingResultCanvas";
	#endregion

	#region -Public Methods-
	/// <summary>
	/// 指定ダイアログの起動
	/// </summary>
	public static TimingDialogController StartDialog() {
		GameObject temp = ( GameObject )Resources.Load( PrefabPath );
		GameObject objDialog = Instantiate( temp );
		TimingDialogController controller = objDialog.GetComponent<TimingDialogController>();

		// Open runs as a coroutine on the new dialog, so the caller gets the controller at once
		// and sets it up while it opens.
		controller.StartCoroutine( controller.Dialog.Open() );

		return controller;
	}

	/// <summary>
	/// ダイアログを閉じる
	/// </summary>
	private void OnCloseDialog() {
		this.StartCoroutine( this.Dialog.Close(
			() => {
				// The dialog destroys itself only after the close animation finishes.
				GameObject.Destroy( this.gameObject );
			} ) );
	}

	/// <summary>
	/// UI初期化(タイミング調整結果)
	/// </summary>
	public void InitTimingAdjustResult( int setTiming, TestPlayCallBackEvent testPlayCallBack, System.Action retryAdjustCallBack,
									   	System.Action saveCallBack, System.Action backSceneCallBack ) {
		this.TimingAdjustDialog.SetActive( true );
		this.TestPlayDialog.SetActive( false );
		this.TestPlayCallBack = testPlayCallBack;

		this.RetryAdjustCallBack = retryAdjustCallBack;
		this.SaveCallBack = saveCallBack;
		this.BackSceneCallBack = backSceneCallBack;

		// The slider starts at the computed result, within GameManager's TimingMin to TimingMax
		// range.
		this.GetComponent<OptionDialogView>().SetTimingSlider( setTiming,
			Singleton<GameManager>.Instance.TimingMax,
			Singleton<GameManager>.Instance.TimingMin );
	}

	/// <summary>
	/// UI初期化(テストプレイ結果)
	/// </summary>
	public void InitTestPlayResult( int perfect, int great, int good, int miss, int timingResut,
									System.Action retryAdjustCallBack,
									System.Action saveCallBack, System.Action backSceneCallBack ) {
		this.TimingAdjustDialog.SetActive( false );
		this.TestPlayDialog.SetActive( true );

		// Each count picks the sprite at that index, so CounterSprites needs an entry for every
		// count that can occur, starting at 0.
		this.TapTotalPerfect.sprite = this.CounterSprites[ perfect ];
		// Great is shown with the great count and Good with the good count.
		this.TapTotalGreat.sprite = this.CounterSprites[ great ];
		this.TapTotalGood.sprite = this.CounterSprites[ good ];
		this.TapTotalMiss.sprite = this.CounterSprites[ miss ];
		this.TimingResult = timingResut;

		this.RetryAdjustCallBack = retryAdjustCallBack;
		this.SaveCallBack = saveCallBack;
		this.BackSceneCallBack = backSceneCallBack;
	}

	/// <summary>
	/// もう一度調整するを押された際のコールバック
	/// </summary>
	public void OnRetryAdjust() {
		// The scene's retry starts before this dialog begins closing.
		this.RetryAdjustCallBack();
		this.OnCloseDialog();
	}

	/// <summary>
	/// テストプレイを押された際のコールバック
	/// </summary>
	public void OnTestPlay() {
		// Applies the slider value with the same AdjustTimeLimit / TimingMax scaling as
		// TimingController.OnSave, then hands it to the scene, which runs the test play against
		// it.
		Singleton<SoundManager>.Instance.SetAdjustTimeConfig(
			Singleton<GameManager>.Instance.AdjustTimeLimit /
			Singleton<GameManager>.Instance.TimingMax *
			( int )this.GetComponent<OptionDialogView>().TimingSlider.value
		);

		this.TestPlayCallBack( ( int )this.GetComponent<OptionDialogView>().TimingSlider.value );
		this.OnCloseDialog();
	}

	/// <summary>
	/// シーン戻るボタンが押された際のコールバック
	/// </summary>
	public void OnBackScene() {
		// Leaving from the test-play panel also commits the tested value and runs the save
		// callback.
		if( this.TestPlayDialog.activeSelf ) {
			Singleton<UserDataManager>.Instance.SetTimingPoint( this.TimingResult );
			this.SaveCallBack();
		}

		this.BackSceneCallBack();
		this.OnCloseDialog();
	}

	/// <summary>
	/// このタイミング調整を保存するを押された際のコールバック
	/// </summary>
	public void OnSave() {
		// The point must be set before SaveCallBack, because TimingController.OnSave reads it back
		// through GetTimingPoint.
		Singleton<UserDataManager>.Instance
				.SetTimingPoint( ( int )this.GetComponent<OptionDialogView>().TimingSlider.value );
		this.SaveCallBack();
		this.OnCloseDialog();
	}

	/// <summary>
	/// 若干気持悪いが仕様の為…Androidの戻るボタン用
	/// </summary>
	void Update() {
		// The back key taps the close button, running whatever handler that button has; nothing
		// happens when none is assigned.
		if( cTouchUtil.IsBackKeyDown() && this.CloseButton != null ) {
			cTouchUtil.EmulateTapButton( this.CloseButton );
		}
	}
	#endregion
}
