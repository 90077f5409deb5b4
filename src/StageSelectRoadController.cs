/*
 * Reveals the stage-select road one segment at a time: Init sets the background and segments to
 * the given visibility, Play shows the first segment and plays the road sound, and each segment's
 * completion callback shows the next until none remain, then sets IsPlayEnd. Init must come before
 * Play.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ステージ選択の道可動物管理クラス
/// </summary>
public class StageSelectRoadController : MonoBehaviour
{
	private StageSelectPrefabBase PrefabBase;

	[SerializeField] private UnityEngine.UI.Image RoadBase;
	[SerializeField] private List<ScalingObject> RoadScalings;
	private int CurrentIndex;
	private bool IsPlay;
	private bool IsInit;
	public bool IsPlayEnd { get; private set; }

	internal void Init (StageSelectPrefabBase stageSelectPrefabBase, bool isActive)
	{
		PrefabBase = stageSelectPrefabBase;

		if (RoadBase != null)
		{
			RoadBase.gameObject.SetActive(isActive);
		}
		
		for (int i = 0; i < RoadScalings.Count; ++i)
		{
			RoadScalings[i].gameObject.SetActive(isActive);
		}

		IsInit = true;
		IsPlayEnd = false;
	}

	public void Play ()
	{
		// Play starts at most once, because IsPlay is never cleared afterwards.
		if (IsPlay || IsInit == false)
		{
			return;
		}

		if (RoadBase != null)
		{
			RoadBase.gameObject.SetActive(true); //道の背景はここで表示
		}

		RoadScalings[CurrentIndex].gameObject.SetActive(true);
		RoadScalings[CurrentIndex].Init(ThisCallback);

		PrefabBase.PlaySe(SoundDefine.SeNumber.StageRoad);

		IsPlay = true;
	}

	public bool IsPlayEnable ()
	{
		return (RoadScalings != null && RoadScalings.Count > 0 && IsPlay == false && IsInit == true);
	}

	/// <summary>
	/// Passed to each segment's Init as its completion callback. With three segments it fires three
	/// times, and the third call sets IsPlayEnd.
	/// </summary>
	void ThisCallback ()
	{
		++CurrentIndex;

		if (CurrentIndex < RoadScalings.Count)
		{
			if (RoadBase != null)
			{
				RoadBase.gameObject.SetActive(true); //道の背景はここで表示
			}

			RoadScalings[CurrentIndex].gameObject.SetActive(true);
			RoadScalings[CurrentIndex].Init(ThisCallback);
			PrefabBase.PlaySe(SoundDefine.SeNumber.StageRoad);
		}
		else
		{
			IsPlayEnd = true;
		}
	}
}
