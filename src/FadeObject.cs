/*
 * Runs a timed fade on one or more images, stepping each frame in Update through FadeIn, Wait,
 * FadeOut and End and skipping any phase whose time is zero. Alpha falls from 1 to 0 during
 * FadeIn, stays at 0 during Wait and rises to 1 during FadeOut. After End, a hold period passes,
 * then every image is made transparent and its GameObject deactivated. OnEnable picks the first
 * phase and sets the starting alpha; OnDisable clears alpha and the timer.
 */
using UnityEngine;
using UnityEngine.UI;

public class FadeObject : MonoBehaviour
{
	private enum Status
	{
		None,
		FadeIn,
		Wait,
		FadeOut,
		End,
	}

	Status	CurrentStatus;

	[SerializeField]
	public Image[]		FadeImages;

	[SerializeField]
	public float			FadeInTime;

	[SerializeField]
	public float			FadeWaitTime;

	[SerializeField]
	public float			FadeOutTime;

	float EndTime = 0;
	float CurrentTime = 0;
	bool IsActiveImage = false;

	void OnEnable()
	{
		if( FadeInTime > 0 )
		{
			CurrentStatus = Status.FadeIn;
		}
		else if( FadeWaitTime > 0 )
		{
			CurrentStatus = Status.Wait;
		}
		else if( FadeOutTime > 0 )
		{
			CurrentStatus = Status.FadeOut;
		}

		//	カット処理のため 計算に誤差があるので 適当な秒数を追加
		CurrentTime	= 0;
		// Example: times 1, 2 and 1 give EndTime 8. CurrentTime restarts after each phase and is
		// pinned to 1 at the end of FadeOut, so about 7 more seconds pass in End before the images
		// are hidden.
		EndTime		= FadeInTime + FadeWaitTime + FadeOutTime + 4f;

		// With no images assigned, the Image on this GameObject is faded instead.
		if( FadeImages == null || FadeImages.Length == 0 )
		{
			FadeImages = new Image[1];
			FadeImages[0] = GetComponent<Image>();
		}

		if( CurrentStatus == Status.FadeIn )
		{
			for( int i=0; i < FadeImages.Length; ++i )
			{
				Color   col = FadeImages[i].color;
				FadeImages[i].color = new Color( col.r, col.g , col.b , 1f );
			}
		}
		else if( CurrentStatus == Status.FadeOut )
		{
			for( int i=0; i < FadeImages.Length; ++i )
			{
				Color   col = FadeImages[i].color;
				FadeImages[i].color = new Color( col.r, col.g , col.b , 0f );
			}

		}
	}

	void OnDisable()
	{
		for( int i=0; i < FadeImages.Length; ++i )
		{
			Color   col = FadeImages[i].color;
			FadeImages[i].color = new Color( col.r, col.g , col.b , 0f );
		}
		
		// OnDisable しても 終了状態にはならない為
		CurrentTime = 0;
	}
	
	
	void Update()
	{
		if( CurrentStatus == Status.None )
		{
			return;
		}

		CurrentTime += Time.deltaTime;

		switch( CurrentStatus )
		{
			case Status.FadeIn:
			{
				if( CurrentTime >= FadeInTime )
				{
					// Subtracting keeps this frame's overshoot, so the next phase starts partly
					// advanced instead of from zero.
					CurrentTime -= FadeInTime;
					SetAlphaValue();

					if( FadeWaitTime > 0 )
					{
						CurrentStatus = Status.Wait;
					}
					else if( FadeOutTime > 0 )
					{
						CurrentStatus = Status.FadeOut;
					}
					else
					{
						CurrentStatus = Status.End;
					}
				}
			}break;
			case Status.Wait:
			{
				if( CurrentTime >= FadeWaitTime )
				{
					CurrentTime -= FadeWaitTime;
					SetAlphaValue();

					if( FadeOutTime > 0 )
					{
						CurrentStatus = Status.FadeOut;
					}
					else
					{
						CurrentStatus = Status.End;
					}
				}
			}break;
			case Status.FadeOut:
			{
				if( CurrentTime >= FadeOutTime )
				{
					// カットアウト処理のため行き過ぎるので超過時間ピッタリにしておく
					CurrentTime = FadeOutTime;
					// Status is still FadeOut here, so alpha becomes exactly 1; once End is set,
					// SetAlphaValue returns early and the images stay opaque.
					SetAlphaValue();

					CurrentStatus = Status.End;
				}
			}break;
		}
		
		SetAlphaValue();
		
		if( CurrentStatus == Status.End && CurrentTime >= EndTime )
		{
			for( int i=0; i < FadeImages.Length; ++i )
			{
				Color   col = FadeImages[i].color;
				FadeImages[i].color = new Color( col.r, col.g , col.b , 0f );
				FadeImages[i].gameObject.SetActive( false );
			}
			
			CurrentStatus = Status.None;
			CurrentTime = 0;
		}
	}
	
	void SetAlphaValue()
	{
		if( CurrentStatus == Status.None || CurrentStatus == Status.End )
		{
			return;
		}

		float	alpha = 0;
		switch( CurrentStatus )
		{
			case Status.FadeIn:
			{
				alpha = 1f - (CurrentTime / FadeInTime);
			}break;
			case Status.Wait:
			{
				alpha = 0f;
			}break;
			case Status.FadeOut:
			{
				alpha = (CurrentTime / FadeOutTime);
			}break;
		}
		
		for( int i=0; i < FadeImages.Length; ++i )
		{
			FadeImages[i].color = new Color( FadeImages[i].color.r,FadeImages[i].color.g , FadeImages[i].color.b , alpha );
		}
	}
	
	public void	SetResetFlg()
	{
		IsActiveImage = true;
	}
}
