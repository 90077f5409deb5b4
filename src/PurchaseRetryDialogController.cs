/*
 * Retry dialog offering two exits, each with its own callback set in Init. Either click handler
 * closes the dialog through the coroutine, then runs that button's callback and destroys the
 * dialog object.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PurchaseRetryDialogController : MonoBehaviour
{
	[SerializeField]
	public DialogBase Dialog;

	[SerializeField]
	private Text TextDescription1;

	[SerializeField]
	private Text TextDescription2;

	[SerializeField]
	private Button BackButton;

	/// <summary>
	/// Both callbacks default to no-ops, so a click before Init only closes and destroys the
	/// dialog.
	/// </summary>
	private Action RetryDialogCallBack = delegate()
	{
	};

	private Action TitleDialogCallBack = delegate()
	{
	};

	public void Init(string message1, string message2, Action callbackOnClickRetry, Action callbackOnClickTitle)
	{
		this.TextDescription1.text = message1;
		this.TextDescription2.text = message2;
		this.RetryDialogCallBack = callbackOnClickRetry;
		this.TitleDialogCallBack = callbackOnClickTitle;
	}

	public void OnClickRetryDialog()
	{
		base.StartCoroutine(this.Dialog.Close(delegate
		{
			this.RetryDialogCallBack();
			UnityEngine.Object.Destroy(base.gameObject);
		}));
	}

	public void OnClickTitleDialog()
	{
		base.StartCoroutine(this.Dialog.Close(delegate
		{
			this.TitleDialogCallBack();
			UnityEngine.Object.Destroy(base.gameObject);
		}));
	}

	private void Update()
	{
		// The back key emulates a BackButton tap while the dialog blocks raycasts.
		if (cTouchUtil.IsBackKeyDown() && this.Dialog.IsBlocksRaycasts())
		{
			cTouchUtil.EmulateTapButton(this.BackButton);
		}
	}
}
