/*
 * Scales a UI element in response to pointer events, so a button reacts to press, drag-out,
 * drag-back-in and release. The pointer handlers only set flags, TargetScale and UpState. Update
 * then steps localScale toward TargetScale each frame, and on reaching it snaps there and moves to
 * the next phase. With ActiveUpScale on, a release plays a bounce up to UpBeginScale, down to
 * UpEndScale and back to the default. With it off, a release grows to DownScale and returns. A
 * second touch cancels the release motion.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UIButtonClickMotion : MonoBehaviour,
                                   IPointerClickHandler, IPointerDownHandler, IPointerUpHandler,
                                   IPointerExitHandler, IPointerEnterHandler
{
	public delegate void OnEndMotionEvent();

	/// <summary>
	/// Phases of the release motion; None means no release motion is running, and Default is a
	/// one-frame phase that snaps back to DefaultScale.
	/// </summary>
	private enum State
	{
		None,
		ScaleUp,
		ScaleDown,
		Default
	}

	// エフェクトが八割の時のスケール（Inspecter）
	[SerializeField]
	Vector3 DownScale = new Vector3(1.03f, 1.03f, 1f);

	// エフェクト八割の時のスケール変化のスピード（Inspecter）
	[SerializeField]
	float DownScaleSpeed = 0.005f;

	// 離したときのモーションをつけるかどうか（Inspecter）
	[SerializeField]
	bool ActiveUpScale = true;

	// 離したときのスケール開始のスケール（Inspecter）
	[SerializeField]
	Vector3 UpBeginScale = new Vector3(1.05f, 1.05f, 1f);

	// 離したときのスケール終了のスケール（Inspecter）
	[SerializeField]
	Vector3 UpEndScale = new Vector3(0.8f, 0.8f, 1f);

	// 離したときのスケール開始のスピード（Inspecter）
	[SerializeField]
	float UpBeginScaleSpeed = 0.01f;

	// 離したときのスケール終了のスピード（Inspecter）
	[SerializeField]
	float UpEndScaleSpeed = 0.06f;

	// 離したときのスケールの加算（Inspecter）
	[SerializeField]
	float UpScaleAddSpeed = 0.01f;

	// マルチタップ禁止（Inspecter）
	[SerializeField]
	bool IsBanMultiTap = true;

	// 離した時のスケールの変化のスピード
	float UpScaleSpeed = 0f;

	// 自身のRectTransform
	RectTransform RectTransform = null;

	// デフォルトのスケール
	Vector3 DefaultScale = new Vector3(1f, 1f, 1f);

	// 現在のスケール
	Vector3 TargetScale = new Vector3(1f, 1f, 1f);

	// 押下判定
	bool TapOn = false;

	// 離したときのモーションの判定
	bool IsUp = false;

	// 離したときのステータス
	State UpState = State.None;

	// 押しているときのモーションの判定
	bool IsDown = false;

	// ボタンから外れた時のモーションの判定
	bool IsExit = false;

	// ボタンの範囲内に入った時のモーションの判定
	bool IsEnter = false;

	// ボタンの範囲から外れているかの判定
	bool IsOutArea = false;

	/// <summary>
	/// Static, so one callback is shared by every instance. Whichever instance first finishes an
	/// ActiveUpScale release fires it and then clears it, so it runs at most once per
	/// SetCallBackEvent.
	/// </summary>
	static OnEndMotionEvent EndMotionEvent = null;

	// ボタンコンポーネント
	Button AttachButton = null;

	// 初期化
	void Awake()
	{
		RectTransform = GetComponent<RectTransform>();
		// The y component is copied from x, so any differing y scale set in the editor is replaced
		// once a motion snaps to DefaultScale.
		DefaultScale = new Vector3(RectTransform.localScale.x, RectTransform.localScale.x, RectTransform.localScale.z);
		TargetScale = DefaultScale;
		AttachButton = base.gameObject.GetComponent<Button>();
	}

	// 更新
	void Update()
	{
		// Only one branch runs per frame, in priority order release, press, exit, enter, so a
		// release motion overrides a press motion still in progress.
		if (IsUp)
		{
			if (ActiveUpScale)
			{
				if (UpState == State.ScaleUp)
				{
					RectTransform.localScale = new Vector3(RectTransform.localScale.x + UpScaleSpeed, RectTransform.localScale.x + UpScaleSpeed, RectTransform.localScale.z);

					// Either axis reaching the target ends the phase; with defaults, a release
					// after a full press grows 1.03, 1.04, 1.05 in two frames.
					if (RectTransform.localScale.x >= TargetScale.x || RectTransform.localScale.y >= TargetScale.y)
					{
						// ターゲットのスケールになるようにする
						RectTransform.localScale = TargetScale;
						TargetScale = UpEndScale;
						UpState = State.ScaleDown;
						UpScaleSpeed = UpEndScaleSpeed;
					}
				}
				else if (UpState == State.ScaleDown)
				{
					RectTransform.localScale = new Vector3(RectTransform.localScale.x - UpScaleSpeed, RectTransform.localScale.x - UpScaleSpeed, RectTransform.localScale.z);
					// The speed grows every frame, so the shrink accelerates: with defaults 1.05,
					// 0.99, 0.92, 0.84, 0.75, which is snapped to 0.8 on the fourth frame.
					UpScaleSpeed += UpScaleAddSpeed;
					if (RectTransform.localScale.x <= TargetScale.x || RectTransform.localScale.y <= TargetScale.y)
					{
						// ターゲットのスケールになるようにする
						RectTransform.localScale = TargetScale;
						TargetScale = DefaultScale;
						UpState = State.Default;
						UpScaleSpeed = UpEndScaleSpeed;
					}
				}
				else
				{
					// ターゲットのスケールになるようにする
					RectTransform.localScale = TargetScale;
					TargetScale = DefaultScale;
					UpState = State.None;
					IsUp = false;

					// The end callback is reached only on this ActiveUpScale path.
					if (EndMotionEvent != null)
					{
						EndMotionEvent();
						EndMotionEvent = null;
					}
				}
			}
			else
			{
				if (UpState == State.ScaleUp)
				{
					// Without the bounce the release reuses DownScaleSpeed: it grows to DownScale,
					// shrinks to DefaultScale, then snaps.
					RectTransform.localScale = new Vector3(RectTransform.localScale.x + DownScaleSpeed, RectTransform.localScale.x + DownScaleSpeed, RectTransform.localScale.z);

					if (RectTransform.localScale.x >= TargetScale.x || RectTransform.localScale.y >= TargetScale.y)
					{
						// ターゲットのスケールになるようにする
						RectTransform.localScale = TargetScale;
						TargetScale = DefaultScale;
						UpState = State.ScaleDown;
					}
				}
				else if (UpState == State.ScaleDown)
				{
					RectTransform.localScale = new Vector3(RectTransform.localScale.x - DownScaleSpeed, RectTransform.localScale.x - DownScaleSpeed, RectTransform.localScale.z);
					if (RectTransform.localScale.x <= TargetScale.x || RectTransform.localScale.y <= TargetScale.y)
					{
						// ターゲットのスケールになるようにする
						RectTransform.localScale = TargetScale;
						TargetScale = DefaultScale;
						UpState = State.Default;
					}
				}
				else
				{
					// ターゲットのスケールになるようにする
					RectTransform.localScale = TargetScale;
					TargetScale = DefaultScale;
					UpState = State.None;
					IsUp = false;
				}
			}
		}
		else if (IsDown)
		{
			RectTransform.localScale = new Vector3(RectTransform.localScale.x + DownScaleSpeed, RectTransform.localScale.x + DownScaleSpeed, RectTransform.localScale.z);
			// If the pointer leaves while this is still running, TargetScale is already
			// DefaultScale, so this check passes at once and snaps to the default.
			if (RectTransform.localScale.x >= TargetScale.x || RectTransform.localScale.y >= TargetScale.y)
			{
				// ターゲットのスケールになるようにする
				RectTransform.localScale = TargetScale;
				TargetScale = DefaultScale;
				IsDown = false;
			}
		}
		else if (IsExit)
		{
			RectTransform.localScale = new Vector3(RectTransform.localScale.x - DownScaleSpeed, RectTransform.localScale.x - DownScaleSpeed, RectTransform.localScale.z);
			if (RectTransform.localScale.x <= TargetScale.x || RectTransform.localScale.y <= TargetScale.y)
			{
				// ターゲットのスケールになるようにする
				RectTransform.localScale = TargetScale;
				TargetScale = DefaultScale;
				IsExit = false;
			}
		}
		else if (IsEnter)
		{
			RectTransform.localScale = new Vector3(RectTransform.localScale.x + DownScaleSpeed, RectTransform.localScale.x + DownScaleSpeed, RectTransform.localScale.z);
			if (RectTransform.localScale.x >= TargetScale.x || RectTransform.localScale.y >= TargetScale.y)
			{
				// ターゲットのスケールになるようにする
				RectTransform.localScale = TargetScale;
				TargetScale = DefaultScale;
				IsEnter = false;
			}
		}
	}

	// クリックした時
	public void OnPointerClick(PointerEventData eventData)
	{

	}

	// 押下した時
	public void OnPointerDown(PointerEventData eventData)
	{
		if(AttachButton != null && !AttachButton.interactable)
		{
			return;
		}

		// A second finger on screen cancels any release motion and ignores the press.
		if (IsBanClickMotion())
		{
			Reset();
			return;
		}

		// A press during a release motion is ignored, so the bounce is not cut short, and its
		// later release finds TapOn false and plays nothing.
		if (!IsUp)
		{
			TargetScale = DownScale;
			TapOn = true;
			IsDown = true;
			IsOutArea = false;
		}
	}

	// 離した時
	public void OnPointerUp(PointerEventData eventData)
	{
		if (AttachButton != null && !AttachButton.interactable)
		{
			return;
		}

		if (IsBanClickMotion())
		{
			Reset();
			return;
		}

		if (ActiveUpScale)
		{
			// Releasing after dragging out plays no release motion, because the exit motion
			// already returns the scale to default.
			if (TapOn && IsOutArea)
			{
				TapOn = false;
				IsOutArea = false;
			}
			else if (ActiveUpScale && TapOn)
			{
				TargetScale = UpBeginScale;
				IsUp = true;
				UpState = State.ScaleUp;
				UpScaleSpeed = UpBeginScaleSpeed;
				// Clearing these flags keeps the press, exit and enter motions from resuming after
				// the release motion ends.
				IsDown = false;
				IsExit = false;
				IsEnter = false;

				TapOn = false;
			}
		}
		else
		{
			if(TapOn && IsOutArea)
			{
				TapOn = false;
				IsOutArea = false;
			}
			else if (TapOn)
			{
				TargetScale = DownScale;
				UpState = State.ScaleUp;
				IsUp = true;
				IsDown = false;
				IsExit = false;
				IsEnter = false;

				TapOn = false;
			}
		}
	}
	
	// マウスが範囲から出た時
	public void OnPointerExit(PointerEventData eventData)
	{
		if (AttachButton != null && !AttachButton.interactable)
		{
			return;
		}

		if (TapOn)
		{
			TargetScale = DefaultScale;
			IsExit = true;
			IsOutArea = true;
		}
	}

	// マウスが範囲内に入った時
	public void OnPointerEnter(PointerEventData eventData)
	{
		if (AttachButton != null && !AttachButton.interactable)
		{
			return;
		}

		if (TapOn && IsOutArea)
		{
			TargetScale = DownScale;
			IsEnter = true;
			IsOutArea = false;
		}
	}

	/// <summary>
	/// UpState stays None during press, exit and enter motions, so this reports only whether a
	/// release motion is running.
	/// </summary>
	public bool IsMotionEnd()
	{
		return (UpState == State.None);
	}

	// コールバックイベントを設定する
	public void SetCallBackEvent(OnEndMotionEvent callback)
	{
		EndMotionEvent = callback;
	}

	// 現状をリセットする
	public void Reset()
	{
		// Does nothing before Awake has run. Only release-motion state is cleared; TapOn and the
		// press, exit and enter flags keep their values.
		if (RectTransform != null)
		{
			RectTransform.localScale = DefaultScale;
			TargetScale = DefaultScale;
			UpState = State.None;
			IsUp = false;
		}
	}

	bool IsBanClickMotion()
	{
		return (IsBanMultiTap && Input.touchCount > 1);
	}
}
