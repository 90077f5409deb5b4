/*
 * Tweens an object's scale from StartScale to EndScale over MoveTime with iTween, either when
 * Start runs with IsAutoScaling set or when Init is called. IsInit blocks a second Init until the
 * tween completes or Clear is called.
 */
using UnityEngine;
using System;

public class ScalingObject : MonoBehaviour
{
	public bool IsMoveEnd { get; private set; }

	[SerializeField]float StartScale;
	[SerializeField]float EndScale = 1;
	[SerializeField]float MoveTime = 0.3f;
	[SerializeField]bool IsAutoScaling;//自動的に拡大する時用のフラグ

	private bool IsInit;
	RectTransform RectTransform;
	System.Action ActionCallback;
	void Start ()
	{
		if (IsAutoScaling)
		{
			Init();
		}
	}

	/// <summary>
	/// With a RectTransform only x and y are tweened, and iTween calls OnCompleteHandler by name at
	/// the end to set IsMoveEnd, allow Init again and run the callback. The plain transform branch
	/// registers no completion, so IsMoveEnd stays false and Init stays blocked until Clear.
	/// </summary>
	public void Init (System.Action callback = null)
	{
		if(!IsInit)
		{
			IsMoveEnd = false;
			IsInit = true;
			ActionCallback = callback;
			RectTransform = GetComponent<RectTransform>();
			
			if (RectTransform != null)
			{
				RectTransform.localScale = new Vector3(StartScale, StartScale, 1f);
				iTween.ScaleTo(this.gameObject,iTween.Hash("x",EndScale,"y",EndScale,"time",MoveTime,
				                            "oncomplete","OnCompleteHandler","oncompletetarget",this.gameObject));
			}
			else
			{
				transform.localScale = new Vector3(StartScale, StartScale, StartScale);
				iTween.ScaleTo(this.gameObject,iTween.Hash("scale", new Vector3(EndScale,EndScale,EndScale),"time",MoveTime));
			}

		}
	}

	private void OnCompleteHandler()
	{
		IsMoveEnd = true;
		IsInit = false;

		if (ActionCallback != null)
		{
			ActionCallback();
		}
	}

	public void Clear()
	{
		IsMoveEnd = false;
		IsInit = false;
	}
}
