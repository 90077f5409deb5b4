/*
 * Fills a retry-download dialog with a title, three description lines and yes/no callbacks.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class DialogDownloadAgain : DialogViewBase{
	[SerializeField]
	private Text Description1;
	[SerializeField]
	private Text Description2;
	[SerializeField]
	private Text Description3;
	[SerializeField]
	private DialogBase Dialog;
	[SerializeField]
	private Button BackButton;

	#region Public methods

	public void Init(string title, string description1, string description2, string description3,  Action callbackOnClickYes , Action callbackOnClickNo) {
		SetTitle (title);
		PressYesCallback = callbackOnClickYes;
		PressNoCallback = callbackOnClickNo;

		Description1.text = description1;
		Description2.text = description2;
		Description3.text = description3;
	}


	/// <summary>
	/// Polled every frame; the back key acts as a tap on BackButton only while Dialog reports that
	/// it blocks raycasts.
	/// </summary>
	private void Update()
	{
		if (cTouchUtil.IsBackKeyDown() && Dialog.IsBlocksRaycasts())
		{
			cTouchUtil.EmulateTapButton(BackButton);
		}
	}
		#endregion
}
