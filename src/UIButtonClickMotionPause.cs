/*
 * Plays TapCurve on Button: StartTapCurve restarts a normalized timer, and each Update advances it
 * and passes the curve value to SetScale. TapTimer starts at 100, so nothing plays before
 * StartTapCurve.
 */
using UnityEngine;

public class UIButtonClickMotionPause : ControllerBase
{
	[SerializeField]
	GameObject Button = null;

	[SerializeField]
	AnimationCurve TapCurve = null;
	[SerializeField]
	float Time = 0.2f;


	float TapTimer = 100f;
	float AdjustTime = 5f;
	float OneFrameValue = 1f / 30f;


	void Update()
	{
		UpdateTapCurve();
	}


	internal void StartTapCurve()
	{
		TapTimer = 0f;

		AdjustTime = 1f / Time;

		UpdateTapCurve();
	}

	void UpdateTapCurve()
	{
		if (TapTimer < 1f)
		{
			// A fixed 1/30 per call, not elapsed time: with Time 0.2 each step adds 1/6.
			TapTimer += OneFrameValue * AdjustTime;

			if (1f <= TapTimer)
			{
				TapTimer = 1f;
			}

			float rate = TapCurve.Evaluate(TapTimer);

			// ターゲットのスケールになるようにする
			SetScale(Button, rate);
		}
	}
}
