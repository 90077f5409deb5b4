/*
 * Sizes a fill bar's width as a fraction of a background's width every frame, in the editor as
 * well as in play mode.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class UIProgressBar : MonoBehaviour
{
	// 背景の参照
	[SerializeField]
	RectTransform BaseTransform;

	// ゲージのRectTransform
	[SerializeField]
	RectTransform FillTransform;

	// 最大値、最小値
	[Range(0, 1)]
	[SerializeField]
	float CurrentFillAmount;

    public float FillAmount
    {
        get
        {
            return CurrentFillAmount;
        }

        set
        {
            // The setter allows values up to 100 although the inspector range is 0 to 1; anything
            // above 1 still draws a full bar because of the width clamp below.
            CurrentFillAmount = Mathf.Clamp(value, 0f, 100f);
        }
    }

	void Update()
	{
		UpdateFillBar();
	}

	// ゲージの更新
	void UpdateFillBar()
	{
		Vector2 size = FillTransform.sizeDelta;
		// Only the width changes: with a 200-wide base, 0.25 gives 50, and 3 gives 600, which is
		// clamped to 200.
		size.x = Mathf.Clamp(	CurrentFillAmount * BaseTransform.sizeDelta.x, 
								0,
								BaseTransform.sizeDelta.x);
		FillTransform.sizeDelta = size;
	}
}
