/*
 * Restore-result dialog with two text lines. Init stores the texts and callback, and
 * OnClickRestoreDialog runs the callback and destroys the dialog once the close coroutine
 * completes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PurchaseRestoreDialogController : MonoBehaviour
{
	[SerializeField]
	public DialogBase Dialog;

	[SerializeField]
	private Text TextDescription1;

	[SerializeField]
	private Text TextDescription2;

	[SerializeField]
	private Button BackButton;

	private Action ClickDialogCallBack = delegate()
	{
	};

	public void Init(string message1, string message2, Action callbackOnClick)
	{
		this.TextDescription1.text = message1;
		this.TextDescription2.text = message2;
		this.ClickDialogCallBack = callbackOnClick;
	}

	public void OnClickRestoreDialog()
	{
		base.StartCoroutine(this.Dialog.Close(delegate
		{
			this.ClickDialogCallBack();
			UnityEngine.Object.Destroy(base.gameObject);
		}));
	}

	private void Update()
	{
		// The back key is turned into a BackButton tap only while the dialog blocks raycasts.
		if (cTouchUtil.IsBackKeyDown() && this.Dialog.IsBlocksRaycasts())
		{
			cTouchUtil.EmulateTapButton(this.BackButton);
		}
	}
}
