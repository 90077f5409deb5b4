/*
 * Holds the row of per-audience gauges and forwards calls to them by index. In boss mode only the
 * first gauge is loaded and used, and the rest are hidden. StartAppearance plays a short slide of
 * the window along a curve, starting from the position captured at Start. The parameter-down
 * message is shown only while a gauge still has points, and reward item icons can be placed on
 * chosen gauges.
 */
using UnityEngine;

public class AudienceGaugeController : ControllerBase
{
	[SerializeField]
	private AudienceGaugeOneController[] OneController = null;
	private bool IsInitEnd;
	private bool IsBoss;
	[SerializeField]
	private AnimationCurve WindowCurveAddPosY = null;
	private Vector3 InitWindowPos = Vector3.zero;
	private float MoveTime = ControllerBase.TimerStop;
	private readonly float AppearanceMoveTime = 0.5f;
	[SerializeField]
	private Animator ParaDownMessage = null;
	[SerializeField]
	private Sprite[] SpriteRewardItems = null;

	private void Start()
	{
		this.SetWindowPos();
	}

	internal void SetWindowPos()
	{
		this.InitWindowPos = base.transform.localPosition;
	}

	internal void Load(int[] audienceIds, bool isBoss)
	{
		if (!isBoss)
		{
			for (int i = 0; i < this.OneController.Length; i++)
			{
				// audienceIds needs an entry for each gauge. A gauge whose load fails is hidden.
				if (!this.OneController[i].Load(audienceIds[i]))
				{
					this.OneController[i].SetActive(false);
				}
			}
		}
		else
		{
			this.OneController[0].LoadBoss(audienceIds[0]);
			for (int j = 1; j < this.OneController.Length; j++)
			{
				this.OneController[j].SetActive(false);
			}
		}
		this.IsBoss = isBoss;
	}

	internal void Init()
	{
		this.IsInitEnd = true;
	}

	internal bool IsInitDispEnd()
	{
		return this.IsInitEnd;
	}

	internal bool IsPointZero(int audienceIndex)
	{
		return this.OneController[audienceIndex].IsPointZero();
	}

	internal float GetCurrentPoint(int audienceIndex)
	{
		return this.OneController[audienceIndex].GetCurrentPoint();
	}

	private void Update()
	{
		// Runs only from StartAppearance until the 0.5 s slide ends. Each frame the curve value at
		// the elapsed time is added to the captured y, and at the end MoveTime is parked at
		// TimerStop.
		if (this.TimerStart <= this.MoveTime && this.MoveTime <= this.AppearanceMoveTime)
		{
			this.MoveTime += Time.deltaTime;
			Vector3 localPosition = this.InitWindowPos;
			localPosition.y += this.WindowCurveAddPosY.Evaluate(this.MoveTime);
			base.transform.localPosition = localPosition;
			if (this.MoveTime >= this.AppearanceMoveTime)
			{
				this.MoveTime = ControllerBase.TimerStop;
			}
		}
	}

	internal void StartAppearance()
	{
		this.MoveTime = this.TimerStart;
	}

	internal void UpdateAudienceGauge(float[] point, float time)
	{
		for (int i = 0; i < point.Length; i++)
		{
			this.OneController[i].UpdateBarFillAmount(point[i], time);
			if (this.IsBoss)
			{
				// In boss mode only gauge 0 receives points, whatever the point array holds.
				break;
			}
		}
	}

	internal void SetActiveParaDown(bool isActive)
	{
		bool hasPoint = false;
		for (int i = 0; i < this.OneController.Length; i++)
		{
			// Unity's bool check skips gauges that are missing or destroyed.
			if (this.OneController[i])
			{
				this.OneController[i].SetActiveParaDown(isActive);
				if (!hasPoint)
				{
					hasPoint = !this.OneController[i].IsPointZero();
				}
			}
			if (this.IsBoss)
			{
				break;
			}
		}
	}

	internal void SetAnimParaDownMessage(string animName)
	{
		bool hasPoint = false;
		for (int i = 0; i < this.OneController.Length; i++)
		{
			if (this.OneController[i])
			{
				// Stops at the first gauge that has points. In boss mode only gauge 0 is checked.
				hasPoint = !this.OneController[i].IsPointZero();
				if (hasPoint)
				{
					break;
				}
			}
			if (this.IsBoss)
			{
				break;
			}
		}
		// With no points left anywhere, the message is hidden instead of animated.
		if (hasPoint)
		{
			this.SetActiveParaDownMessage(true);
			this.ParaDownMessage.SetTrigger(animName);
		}
		else
		{
			this.SetActiveParaDownMessage(false);
		}
	}

	internal void SetActiveParaDownMessage(bool isActive)
	{
		this.ParaDownMessage.gameObject.SetActive(isActive);
	}

	internal void SetRewardItem(int type, int index)
	{
		// type selects the sprite and index selects the gauge.
		this.OneController[index].SetRewardItem(this.SpriteRewardItems[type]);
	}

	internal void SetActiveOffRewardItems()
	{
		for (int i = 0; i < this.OneController.Length; i++)
		{
			if (this.OneController[i] != null)
			{
				this.OneController[i].SetActiveOffRewardItem();
			}
		}
	}
}
