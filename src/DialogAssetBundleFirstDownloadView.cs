/*
 * Fills a download prompt that has two messages. The title and first message go through the base
 * class and the second text is set here. Both callbacks are stored for the base class's yes and no
 * handlers.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class DialogAssetBundleFirstDownloadView : DialogViewBase
{
	[SerializeField]
	private Text Message2;

	#region Public methods

	public void Init(string title, string message1, string message2, Action callbackOnClickYes, Action callbackOnClickNo)
	{
		SetTitle(title);
		SetMessage(message1);
		this.Message2.text = message2;

		PressYesCallback = callbackOnClickYes;
		PressNoCallback = callbackOnClickNo;
	}
	#endregion
}
