/*
 * Works like the first-download prompt but takes only a yes callback, so the base class's no
 * handler finds no callback and does nothing.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class DialogAssetBundleUpdateDownloadView : DialogViewBase
{
	[SerializeField]
	private Text Message2;

	#region Public methods

	public void Init(string title, string message1, string message2, Action callbackOnClickYes)
	{
		SetTitle(title);
		SetMessage(message1);
		this.Message2.text = message2;

		PressYesCallback = callbackOnClickYes;
	}
	#endregion
}
