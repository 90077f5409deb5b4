/*
 * Drives one music list item's visuals. SetItemImage fills in the jacket, difficulty marks and
 * icon child view, and SetMask dims them. iTween value tweens call SetScaleJacket and
 * SetAlphaJacket by name to pulse the jacket or fade the item. A coroutine flashes the child's new
 * icon until SetFlashNewIcon is called with false.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;


internal class MusicSelectListItemUIView : ControllerBase
{
	
	[SerializeField]
	private Image JacketImage;

	
	[SerializeField]
	private GameObject JacketMask;

	
	[SerializeField]
	private GameObject JacketFrame;

	
	[SerializeField]
	private GameObject Recommended;

	
	[SerializeField]
	private GameObject RecommendedMask;

	
	[SerializeField]
	private Image[] DifficultyIconList;

	
	
	
	[SerializeField]
	private CanvasGroup CanvasAlpha;

	
	
	
	[SerializeField]
	private MusicSelectListItemIconView IconView;

	
	
	
	private bool IsFlashNewIcon;

	
	
	
	private float ScaleInTime = 0.2f;

	
	
	
	private float ScaleOutTime = 0.1f;

	
	
	
	private float AlphaOutTime = 0.1f;

	
	private readonly float JacketMotionScale1 = 1.14f;

	
	private readonly float JacketMotionScale2 = 1.05f;

	
	private readonly float JacketAndFrameScaleDiff = 0.23f;

	
	private readonly float NoteGapWidth = 9.5f;

	
	private float NewIconFlashTime = 0.5f;

	
	
	
	internal void SetItemImage(Sprite sprite, int difficulty, int attribute, int instrument, bool isFullAchieve, bool isLiveRhythm, bool isNew)
	{
		this.JacketImage.sprite = sprite;
		if (isLiveRhythm)
		{
			for (int i = 0; i < this.DifficultyIconList.Length; i++)
			{
				// In live rhythm mode, only even indices up to difficulty - 1 are shown. For
				// example, difficulty 5 lights indices 0, 2 and 4, and odd entries stay hidden.
				if (i <= difficulty - 1)
				{
					this.DifficultyIconList[i].enabled = (i % 2 == 0);
				}
				else
				{
					this.DifficultyIconList[i].enabled = false;
				}
			}
		}
		else
		{
			for (int j = 0; j < this.DifficultyIconList.Length; j++)
			{
				this.DifficultyIconList[j].enabled = false;
			}
		}
		this.IconView.Init(attribute, instrument, isFullAchieve, isNew);
		// The icon view is filled in for either mode but shown only in live rhythm mode.
		this.IconView.gameObject.SetActive(isLiveRhythm);
	}

	
	internal void SetMask(bool isActive)
	{
		this.JacketMask.SetActive(isActive);
		this.RecommendedMask.SetActive(isActive);
		this.IconView.SetMask(isActive);
	}

	
	
	
	internal void ChangeJacketScale()
	{
		base.StartCoroutine(this.StartChangeJacketScale());
	}

	
	
	
	internal void ChangeJacketAlpha()
	{
		// Each update, iTween calls SetAlphaJacket by name with a value moving from 1 to 0 over
		// AlphaOutTime. Renaming that method breaks the fade.
		iTween.ValueTo(base.gameObject, iTween.Hash(new object[]
		{
			"from",
			1f,
			"to",
			0f,
			"time",
			this.AlphaOutTime,
			"onUpdate",
			"SetAlphaJacket"
		}));
	}

	
	private void SetScaleJacket(float value)
	{
		// The frame gets the tweened value and the jacket gets 0.23 less. At the 1.14 peak, the
		// jacket sits at 0.91 and the frame at 1.14.
		base.SetScale(this.JacketImage.gameObject, value - this.JacketAndFrameScaleDiff);
		base.SetScale(this.JacketFrame, value);
	}

	
	private void SetAlphaJacket(float alpha)
	{
		this.CanvasAlpha.alpha = alpha;
	}

	
	internal void SetOffNewIcon()
	{
		this.IconView.OffNewIcon();
	}

	
	/// <summary>
	/// Scales from 1 up to 1.14 over 0.2 s, waits that long, then settles to 1.05 over 0.1 s. The
	/// wait keeps the second tween from starting before the first one ends.
	/// </summary>
	private IEnumerator StartChangeJacketScale()
	{
		iTween.ValueTo(base.gameObject, iTween.Hash(new object[]
		{
			"from",
			1f,
			"to",
			this.JacketMotionScale1,
			"time",
			this.ScaleInTime,
			"onUpdate",
			"SetScaleJacket"
		}));
		yield return new WaitForSeconds(this.ScaleInTime);
		iTween.ValueTo(base.gameObject, iTween.Hash(new object[]
		{
			"from",
			this.JacketMotionScale1,
			"to",
			this.JacketMotionScale2,
			"time",
			this.ScaleOutTime,
			"onUpdate",
			"SetScaleJacket"
		}));
		yield return new WaitForSeconds(this.ScaleOutTime);
		yield break;
	}

	
	public void SetFlashNewIcon(bool isNew, bool isFlash)
	{
		this.IsFlashNewIcon = isFlash;
		if (this.IsFlashNewIcon)
		{
			base.StartCoroutine(this.StartFlashNewIcon(isNew));
		}
	}

	
	/// <summary>
	/// The loop counts frames: the icon shows while count is 1 to 19 and is hidden from 20 to 40.
	/// At 40 the count resets, which gives a 40-frame cycle.
	/// </summary>
	private IEnumerator StartFlashNewIcon(bool isNew)
	{
		int count = 0;
		while (this.IsFlashNewIcon)
		{
			count++;
			if (count < 20)
			{
				this.SetActiveNewIcon(true);
				yield return null;
			}
			else
			{
				this.SetActiveNewIcon(false);
				if (count >= 40)
				{
					count = 0;
				}
				yield return null;
			}
		}
		// When flashing stops, the icon is set from isNew rather than left as it was on the last
		// frame.
		this.IconView.GetNewIcon().gameObject.SetActive(isNew);
		yield break;
	}

	
	private void SetActiveNewIcon(bool isActive)
	{
		this.IconView.GetNewIcon().gameObject.SetActive(isActive);
	}
}
