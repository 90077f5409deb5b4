/*
 * Tints UI images plain white or a mid gray to show normal versus grayed-out state; the list
 * version skips null entries, the single-image version does not.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ColorDefine
{
    public static readonly Color32 WhiteColor = new Color32(255, 255, 255, 255);
    /// <summary>
    /// Each RGB channel is 166 of 255, about 65% brightness, and fully opaque.
    /// </summary>
    public static readonly Color32 GrayOutColor = new Color32(166, 166, 166, 255);
}

public class ColorManager : MonoBehaviour
{
	public static void GrayOutImages(List<Image> imageList, bool isGrayOut)
	{
		for (int i = 0; i < imageList.Count; i++)
		{
			if (!(imageList[i] == null))
			{
				imageList[i].color = ((!isGrayOut) ? ColorDefine.WhiteColor : ColorDefine.GrayOutColor);
			}
		}
	}

	public static void GrayOutImage(Image image, bool isGrayOut)
	{
		image.color = ((!isGrayOut) ? ColorDefine.WhiteColor : ColorDefine.GrayOutColor);
	}
}
