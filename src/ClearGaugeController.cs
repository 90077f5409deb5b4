/*
 * Shows the clear gauge. MovePosXBar tweens the bar fill from the last point to the new one,
 * toggles the full-gauge marker, picks a rank animation from the RankPercent thresholds, then
 * stores the point in CurrentPoint. Start must run before the bar math because it captures the
 * green bar's width and zero position. Update does nothing until Init; after that it slides the
 * gauge in along AppearanceCurvePosX and replays the note success animation if an earlier request
 * was deferred.
 */
using UnityEngine;
using UnityEngine.UI;

public class ClearGaugeController : ControllerBase
{
	[SerializeField]
	private Image BarBase;
	[SerializeField]
	private Image RedBar;
	[SerializeField]
	private Image GreenBar;
	[SerializeField]
	private Image ClearLine;
	[SerializeField]
	private GameObject GaugeFull;
	[SerializeField]
	private AnimationCurve AppearanceCurvePosX;
	[SerializeField]
	private Animator OnpuAnim;
	/// <summary>
	/// Set when a success trigger was requested while that animation was still playing; Update
	/// consumes it once the animation ends.
	/// </summary>
	private bool IsOnpuSucceseAnimStock;
	[SerializeField]
	private Animator[] RankAnim;
	/// <summary>
	/// The values index RankAnim, so its order must match; C through FullGaugeS need five
	/// animators.
	/// </summary>
	private enum RankType : int
	{
		None = -1,
		C = 0,
		B,
		A,
		S,
		FullGaugeS,
		Max,
	};

	private bool IsInitEnd;

	private RankType Rank = RankType.None;

	private float BarStartPosX;
	private float BarWidth;

	private float CurrentPoint = 0.0f;

	private readonly float ClearPoint = 60.0f;

	/// <summary>
	/// RankPercent[r+1] is the lower bound for rank r: C starts at 60, B at 70, A at 80 and S at
	/// 100.
	/// </summary>
	public static float[] RankPercent = {0.0f, 60.0f, 70.0f, 80.0f, 100.0f};
	public static float[] RankPercentArea = {0.6f, 0.1f, 0.1f, 0.2f, 0.0f};

	private readonly float PercentMax = 100.0f;

	private readonly Color ColorNormal = new Color(1.0f,1.0f,1.0f,1.0f);
	private readonly Color ColorPointZero = new Color(1.0f,0.0f,0.0f,1.0f);

	private float AppearanceTime = ControllerBase.TimerStop;
	private readonly float AppearanceTimeMax = 1.0f;
	private readonly string OnpuSucceseAnimName = "Succese";

	void Start()
	{
		//後の計算用にサイズを先に求める
		BarWidth = GreenBar.rectTransform.sizeDelta.x;
		// Centre x minus half the width, used as the bar's zero point by GetPosXFromPoint and
		// GetPointFromPosX.
		BarStartPosX = GreenBar.transform.localPosition.x - BarWidth / 2.0f;

		GaugeFull.gameObject.SetActive(false);
	}

	internal void Init()
	{
		IsInitEnd = true;
	}

	internal bool IsInitDispEnd()
	{
		return IsInitEnd;
	}

	void Update()
	{
		if(IsInitEnd)
		{
			UpdateAppearance();
			UpdateIsOnpuSucceseAnimStock();
		}
	}

	internal void StartAppearance()
	{
		AppearanceTime = TimerStart;
	}

	private void UpdateAppearance()
	{
		// The slide runs only while AppearanceTime is between TimerStart and AppearanceTimeMax,
		// and StartAppearance rewinds it to TimerStart.
		if(TimerStart <= AppearanceTime && AppearanceTime <= AppearanceTimeMax )
		{
			AppearanceTime += Time.deltaTime;
			Vector3 pos = this.transform.localPosition;
			pos.x = this.AppearanceCurvePosX.Evaluate(AppearanceTime);
			this.transform.localPosition = pos;

			if(AppearanceTime >= AppearanceTimeMax)
			{
				AppearanceTime = ControllerBase.TimerStop;
			}
		}
	}

	internal void MovePosXBar(float point, float time)
	{
		if(CurrentPoint == point)
		{
			return;
		}
		
		//赤を移動
		iTween.ValueTo(this.gameObject, iTween.Hash("from", this.CurrentPoint, "to", point, "time", time, "onUpdate", "SetBarFillAmount"));
		
		// A rise triggers the note animation immediately, or defers it through the stock flag if
		// it is already playing.
		if(CurrentPoint < point)
		{
			if( !IsPlayingAnim( OnpuAnim, OnpuSucceseAnimName ))
			{
				OnpuAnim.SetTrigger(OnpuSucceseAnimName);
			}
			else
			{
				//「NOW_LOADING」中などにスキルでアニメーションが再生されなかった時等用
				IsOnpuSucceseAnimStock = true;
			}
		}

		// At 100 or more, FullGaugeS is directed here. The S branch below then also fires because
		// Rank is no longer S, so Rank ends as S.
		if( (point >= PercentMax) && !GaugeFull.gameObject.activeSelf )
		{
			GaugeFull.gameObject.SetActive(true);

			//ランクがかわる
			ChangeRankDirecting(RankType.FullGaugeS);
		}
		else if( (point < PercentMax) && GaugeFull.gameObject.activeSelf )
		{
			GaugeFull.gameObject.SetActive(false);
		}

		//ランクをめんどくさい判定
		if( ClearGaugeController.RankPercent[(int)RankType.C + 1] <= point && point < ClearGaugeController.RankPercent[(int)RankType.B + 1] && Rank != RankType.C)
		{
			ChangeRankDirecting(RankType.C);
		}
		else if( ClearGaugeController.RankPercent[(int)RankType.B + 1] <= point && point < ClearGaugeController.RankPercent[(int)RankType.A + 1] && Rank != RankType.B)
		{
			ChangeRankDirecting(RankType.B);
		}
		else if( ClearGaugeController.RankPercent[(int)RankType.A + 1] <= point && point < ClearGaugeController.RankPercent[(int)RankType.S + 1] && Rank != RankType.A)
		{
			ChangeRankDirecting(RankType.A);
		}
		else if( ClearGaugeController.RankPercent[(int)RankType.S + 1] <= point && Rank != RankType.S)
		{
			ChangeRankDirecting(RankType.S);
		}
		
		this.CurrentPoint = point;
	}

	/// <summary>
	/// Stops the neighbouring ranks' animators before directing the new one. C has no lower
	/// neighbour and FullGaugeS no upper one, which keeps both indexes inside RankAnim.
	/// </summary>
	private void ChangeRankDirecting(RankType rank)
	{
		this.Rank = rank;

		//ランクアニメーションをとめる
		if(rank != RankType.C){
			RankAnim[(int)this.Rank-1].SetTrigger("Stop");
		}
		if(rank != RankType.FullGaugeS){
			RankAnim[(int)this.Rank+1].SetTrigger("Stop");
		}

		//演出
		RankAnim[(int)this.Rank].SetTrigger("Directing");
	}

	private void UpdateIsOnpuSucceseAnimStock()
	{
		if(IsOnpuSucceseAnimStock && !IsPlayingAnim( OnpuAnim, OnpuSucceseAnimName ))
		{
			OnpuAnim.SetTrigger(OnpuSucceseAnimName);
			IsOnpuSucceseAnimStock = false;
		}
	}

	internal bool IsClearPoint(){
		return CurrentPoint >= this.ClearPoint;
	}
	
	/// <summary>
	/// redPoint is capped at ClearPoint while green follows the full value: at 75 red fills 0.6 and
	/// green 0.75, and at 40 both fill 0.4.
	/// </summary>
	private void SetBarFillAmount(float point)
	{
		float redPoint = point;
		float greenPoint = point;
		if(point <= ClearPoint)
		{
			redPoint = point;
		}
		else
		{
			redPoint = ClearPoint;
			greenPoint = point;
		}

		SetImageFillAmount(RedBar, redPoint / PercentMax);
		SetImageFillAmount(GreenBar, greenPoint / PercentMax);
	}
	
	private void UpdateColorBarBase()
	{
		Color color = this.ColorNormal;
		// Anything at or below 0.0001 is treated as empty and tints the base red.
		if(CurrentPoint <= 0.0001f)
		{
			color = this.ColorPointZero;
		}
		
		BarBase.color = color;
	}

	private float GetPosXFromPoint(float point)
	{
		// Point 50 maps to BarStartPosX plus half of BarWidth; GetPointFromPosX is its inverse.
		return BarStartPosX + BarWidth * (point / PercentMax);
	}
	
	private float GetPointFromPosX(float posX)
	{
		return (posX - BarStartPosX) / BarWidth * PercentMax;
	}
}
