/*
 * Covers the screen with a full-screen panel for scene transitions, in two styles chosen by the
 * public method called. FadeIn and FadeOut step the panel's alpha, in black or white, at a rate of
 * 1/time per second. The whisper variants instead grow or shrink MaskPanel's scale at 3.5/time per
 * second. Each starter sets CurrentScreenState, the rate and the finish callback; Update then
 * advances the effect every frame until its end condition, invokes the callback once and returns
 * to NONE. A time of zero or less ends the effect at once and calls the callback synchronously.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// 画面フェードクラス
/// </summary>
public class FadeScreen : MonoBehaviour
{
#region SerializeField
	// （聴）のフェードクラス
	[SerializeField]
	private Image ScreenPanel;
	[SerializeField]
	private GameObject MaskPanel;
	[SerializeField]
	private GameObject MaskObject;
#endregion

	/// <summary>
	/// Whisper scale range: a fade-out starts at 4 and a fade-in finishes at 4, while 0.01 is both
	/// the fade-in start and the floor a fade-out shrinks to.
	/// </summary>
	readonly float WhisperFadeOutScaleStart = 4f;
	readonly float WhisperFadeOutScaleEnd = 0.01f;
	/// <summary>
	/// When a whisper fade-out shrinks to scale 1, it snaps to 1.1 and holds for
	/// WhisperFadeOutWaitFrame frames before shrinking on.
	/// </summary>
	readonly float WhisperFadeOutScaleWait = 1f;
	readonly float WhisperFadeOutScaleExpansion = 1.1f;
	readonly int WhisperFadeOutWaitFrame = 8;
	readonly float WhisperFadeOutScaleTime = 3.5f;
	/// <summary>
	/// The alpha in these colours is the running fade value; RGB stays fixed and only .a is stepped
	/// each frame.
	/// </summary>
	private Color SetColor = new Color(0f, 0f, 0f, 0f);
	private Color SetColorWhite = new Color(1f, 1f, 1f, 0f);

	private enum ScreenState
	{
		NONE                  = 0,          // なにもない状態
		FADE_IN               = 1,			// FADE_INの開始待機状態	
		FADE_OUT              = 2,			// FADE_OUTの開始待機状態

		FADE_IN_OF_WHISPER    = 3,			// 聴FADE_INの開始待機状態
		FADE_OUT_OF_WHISPER   = 4,			// 聴FADE_OUTの開始待機状態


	}
	
	public static readonly float FadeTime = 0.5f;
	
	/// <summary>
	/// 画面の状態
	/// </summary>
	private ScreenState CurrentScreenState;

	/// <summary>
	/// 秒間のアルファ値
	/// </summary>
	private float ScreenAlphaToSec;
	/// <summary>
	/// 真っ白にするかどうか（通常のフェードのみ判定あり）
	/// </summary>
	private bool IsWhite;
	
	/// <summary>
	/// 聴演出中の待ち状態かどうか
	/// </summary>
	private bool IsWhisperWait;
	/// <summary>
	/// 聴演出中の待ちフレーム数
	/// </summary>
	private int WhisperWaitFrame;
	
	private Action FinishCallBack;


	/// <summary>
	/// アウェイク
	/// </summary>
	void Awake()
	{
		ScreenPanel.enabled = false;

		MaskPanel.SetActive(false);
		MaskObject.SetActive(false);
	}

	/// <summary>
	/// アップデート
	/// </summary>
	void Update()
	{
		// なにもない
		if(CurrentScreenState == ScreenState.NONE){ return; }
		
		// 通常フェード時の処理
		if(CurrentScreenState == ScreenState.FADE_IN || CurrentScreenState == ScreenState.FADE_OUT)
		{
			// アルファが0以下ならフェードイン終了
			if (CurrentScreenState == ScreenState.FADE_IN)
			{
				// The end check runs before this frame's step, so alpha can pass below 0 and the
				// callback fires on the following frame. FinishCallBack is invoked without a null
				// check, so callers must pass one.
				if(ScreenPanel.color.a <= 0f){ FinishCallBack();
					// 状態をなにもない状態に移す
					CurrentScreenState = ScreenState.NONE;
					ScreenPanel.enabled = false;
					return; }
			}
			else if (CurrentScreenState == ScreenState.FADE_OUT)
            {
				// Unlike fade-in, the panel stays enabled after a fade-out, leaving the screen
				// covered afterwards.
				if(1f <= ScreenPanel.color.a){ FinishCallBack();
					// 状態をなにもない状態に移す
					CurrentScreenState = ScreenState.NONE;
					return; }
			}

			if (!IsWhite)
			{
				// RGBは値を変更しない(設定値のままで)
				SetColor.a += ScreenAlphaToSec * Time.deltaTime;
				ScreenPanel.color = SetColor;
			}
			else
            {
				SetColorWhite.a += ScreenAlphaToSec * Time.deltaTime;
				ScreenPanel.color = SetColorWhite;
			}

		}
		else
		{
			// 聴フェードイン
			if( CurrentScreenState == ScreenState.FADE_IN_OF_WHISPER )
			{
				// スケールが開始値以上の場合
				if(MaskPanel.transform.localScale.x >= WhisperFadeOutScaleStart)
				{
					FinishCallBack();
					// 状態をなにもない状態に移す
					CurrentScreenState = ScreenState.NONE;

					// マスクを非表示にする
					MaskPanel.SetActive(false);
					MaskObject.SetActive(false);
					return;
				}

			}
			// 聴フェードアウト
			else if(CurrentScreenState == ScreenState.FADE_OUT_OF_WHISPER)
			{
				// 更新演出中にフレーム数分待つ
				if(MaskPanel.transform.localScale.x <= WhisperFadeOutScaleWait && !IsWhisperWait)
				{
					// Snaps to 1.1 and uses this frame as the first of the hold; with a wait count
					// of 8, this frame plus 7 more pass before shrinking resumes.
					Vector3 Scale = MaskPanel.transform.localScale;
					Scale.x = WhisperFadeOutScaleExpansion;
					Scale.y = WhisperFadeOutScaleExpansion;
					MaskPanel.transform.localScale = Scale;

					IsWhisperWait = true;
					WhisperWaitFrame--;
					return;
				}
				// フレーム数分フレームを待つ
				else if(WhisperWaitFrame > 0 && IsWhisperWait)
				{
					//デクリメント
					WhisperWaitFrame--;
					return;
				}


				// スケールが終了値以下の場合
				if(MaskPanel.transform.localScale.x <= WhisperFadeOutScaleEnd && IsWhisperWait)
				{
					// Reached only after the hold, because IsWhisperWait must be set; MaskPanel
					// stays active and the loading indicator starts here.
					FinishCallBack();
					// 状態をなにもない状態に移す
					CurrentScreenState = ScreenState.NONE;

					// 聴フェードOUTの場合、この時点でマスクを非表示にする
					MaskObject.SetActive(false);

					// ローディング表示を開始
					Singleton<Loading>.Instance.Begin();
					return;
				}
			}

			// マスクのスケールを更新し続ける
			Vector3 Scale1 = MaskPanel.transform.localScale;
			// Mathf.Max clamps a shrinking scale at 0.01, so the fade-out end check of scale <=
			// 0.01 is met at that floor rather than overshot; growing scales are unaffected.
			float scale = Mathf.Max(WhisperFadeOutScaleEnd, MaskPanel.transform.localScale.x + ScreenAlphaToSec * Time.deltaTime);
			Scale1.x = scale;
			Scale1.y = scale;
			MaskPanel.transform.localScale = Scale1;

		}
	}

	/// <summary>
	/// 通常フェードイン
	/// </summary>
	public void FadeIn(float time, Action onFinishCallback,bool isWhite = false)
	{
		// timeが0以下の場合、即時にフェードインを終了させる
		if(time <= 0f)
		{
			MaskPanel.SetActive(false);
			MaskObject.SetActive(false);

			SetColor.a = 0f;
			ScreenPanel.color = SetColor;
			onFinishCallback();
			return;
		}
		MaskPanel.SetActive(true);
		MaskObject.SetActive(false);

		SetColor.a = 1f;
		SetColorWhite.a = 1f;
		ScreenPanel.color = SetColor;
		CurrentScreenState = ScreenState.FADE_IN;
		// Negative rate: with time 0.5, alpha drops 2 per second, going from 1 to 0 in about 0.5
		// s.
		ScreenAlphaToSec = -1f / time;
		FinishCallBack = onFinishCallback;
		IsWhite = isWhite;
	}

	/// <summary>
	/// 通常フェードアウト
	/// </summary>
	public void FadeOut(float time, Action onFinishCallback, bool isWhite = false)
	{
		// timeが0以下の場合、即時にフェードアウトを終了させる
		if(time <= 0f)
		{
			MaskPanel.SetActive(true);
			MaskObject.SetActive(false);

			SetColor.a = 1f;
			ScreenPanel.enabled = true;
			ScreenPanel.color = SetColor;
			onFinishCallback();
			return;

		}

        MaskPanel.SetActive(true);
        MaskObject.SetActive(false);
        ScreenPanel.enabled = true;
        SetColor.a = 0f;
        ScreenPanel.color = SetColor;
        CurrentScreenState = ScreenState.FADE_OUT;
        ScreenAlphaToSec = 1f / time;
        FinishCallBack = onFinishCallback;
		IsWhite = isWhite;
	}

	/// <summary>
	/// 聴フェードイン
	/// </summary>
	public void FadeInOfWhisper(float time, Action onFinishCallback)
	{
		// timeが0以下の場合、即時にフェードインを終了させる
		if (time <= 0f)
		{
			MaskPanel.SetActive(false);
			MaskObject.SetActive(false);

			SetColor.a = 0f;
			ScreenPanel.color = SetColor;
			onFinishCallback();
			return;

		}
		// アクティブ化しておく（距離を調整するため）
		MaskPanel.SetActive(true);
		MaskObject.SetActive(true);

		Vector3 Scale = MaskPanel.transform.localScale;
		Scale.x = WhisperFadeOutScaleEnd;
		Scale.y = WhisperFadeOutScaleEnd;
		MaskPanel.transform.localScale = Scale;

		SetColor.a = 1f;
		ScreenPanel.color = SetColor;
		CurrentScreenState = ScreenState.FADE_IN_OF_WHISPER;
		// Example: with time 1, the scale grows 3.5 per second, taking about 1.14 s to go from
		// 0.01 to 4.
		ScreenAlphaToSec = WhisperFadeOutScaleTime / time;

		IsWhisperWait = false;
		WhisperWaitFrame = 0;

		FinishCallBack = onFinishCallback;

		// 光が広がる表現を作る前に読み込みUIを非表示にする
		Singleton<Loading>.Instance.End();

		// SE再生
		Singleton<SoundManager>.Instance.PlaySe(SoundDefine.SeNumber.WhisperOpen);
	}

	/// <summary>
	/// 聴フェードアウト
	/// </summary>
	public void FadeOutOfWhisper(float time, Action onFinishCallback)
	{
		// timeが0以下の場合、即時にフェードアウトを終了させる
		if (time <= 0f)
		{
			MaskPanel.SetActive(true);
			MaskObject.SetActive(false);

			SetColor.a = 1f;

			ScreenPanel.color = SetColor;
			onFinishCallback();
			return;

		}

		// 中心点が小さい時からアクティブかする
		MaskPanel.SetActive(true);
		MaskObject.SetActive(true);

		Vector3 Scale = MaskPanel.transform.localScale;
		Scale.x = WhisperFadeOutScaleStart;
		Scale.y = WhisperFadeOutScaleStart;
		MaskPanel.transform.localScale = Scale;

		SetColor.a = 1f;
		ScreenPanel.color = SetColor;
		ScreenPanel.enabled = true;
		CurrentScreenState = ScreenState.FADE_OUT_OF_WHISPER;
		// Example: with time 1, the scale falls 3.5 per second, taking about 0.86 s from 4 to 1,
		// then comes the 8-frame hold, then about 0.31 s from 1.1 to 0.01.
		ScreenAlphaToSec = -WhisperFadeOutScaleTime / time;

		IsWhisperWait = false;
		// Seeds the hold counter; fade-in sets it to 0 because it never holds.
		WhisperWaitFrame = WhisperFadeOutWaitFrame;

		FinishCallBack = onFinishCallback;

		// SE再生
		Singleton<SoundManager>.Instance.PlaySe(SoundDefine.SeNumber.WhisperClose);
	}
}
