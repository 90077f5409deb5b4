/*
 * Requests two tutorial sprites by name on Awake and stores them in DescriptionSprites slots 0 and
 * 1.
 */
using System.Collections;
using UnityEngine;


public class LiveTutorialResourcesBossMosomonmon : LiveTutorialResources
{
	
	
	private void Awake()
	{
		base.StartCoroutine(this.Init());
	}

	private IEnumerator Init()
	{
		// Init does not wait for the loads, so a slot stays unset until its callback runs.
		Singleton<ImageDataManager>.Instance.Load(ImageDataManager.Category.Tutorial, "img_tutorial_boss_08_01", delegate (Sprite sprite)
		{
			this.DescriptionSprites[0] = sprite;
		});
		Singleton<ImageDataManager>.Instance.Load(ImageDataManager.Category.Tutorial, "img_tutorial_boss_08_02", delegate (Sprite sprite)
		{
			this.DescriptionSprites[1] = sprite;
		});
		yield break;
	}
}
