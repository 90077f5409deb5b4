/*
 * Requests three tutorial sprites by name when the component wakes. Each load callback writes its
 * sprite into a fixed slot, 0 to 2, of the inherited DescriptionSprites array.
 */
using System.Collections;
using UnityEngine;


public class LiveTutorialResourcesBossMitsumatanozuchi : LiveTutorialResources
{
	
	
	private void Awake()
	{
		base.StartCoroutine(this.Init());
	}

	private IEnumerator Init()
	{
		// Init ends without waiting for these callbacks, so each slot is filled only when its own
		// callback runs.
		Singleton<ImageDataManager>.Instance.Load(ImageDataManager.Category.Tutorial, "img_tutorial_boss_05_01", delegate (Sprite sprite)
		{
			this.DescriptionSprites[0] = sprite;
		});
		Singleton<ImageDataManager>.Instance.Load(ImageDataManager.Category.Tutorial, "img_tutorial_boss_05_02", delegate (Sprite sprite)
		{
			this.DescriptionSprites[1] = sprite;
		});
		Singleton<ImageDataManager>.Instance.Load(ImageDataManager.Category.Tutorial, "img_tutorial_boss_05_03", delegate (Sprite sprite)
		{
			this.DescriptionSprites[2] = sprite;
		});
		yield break;
	}
}
