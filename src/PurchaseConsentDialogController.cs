/*
 * Purchase confirmation dialog: Init raises GameManager's IsShowPurchaseConsentDialog flag, and it
 * is cleared only after the close coroutine has run the Yes callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PurchaseConsentDialogController : MonoBehaviour
{
	[SerializeField]
	public DialogBase Dialog;

	[SerializeField]
	private Text TextDescription;

	[SerializeField]
	private Button YesButton;

	private Action CloseDialogCallBack = delegate()
	{
	};

	public void Init(string message, Action callbackOnClickYes)
	{
		this.TextDescription.text = message;
		Singleton<GameManager>.Instance.IsShowPurchaseConsentDialog = true;
		this.CloseDialogCallBack = callbackOnClickYes;
	}

	public void OnCloseDialog()
	{
		base.StartCoroutine(this.Dialog.Close(delegate
		{
			this.CloseDialogCallBack();
			Singleton<GameManager>.Instance.IsShowPurchaseConsentDialog = false;
		}));
	}

	private void Update()
	{
		// The back key also waits until no scene change is in progress before emulating the Yes
		// tap.
		if (cTouchUtil.IsBackKeyDown() && this.Dialog.IsBlocksRaycasts() && !Singleton<GameSceneManager>.Instance.IsChangingScene)
		{
			cTouchUtil.EmulateTapButton(this.YesButton);
		}
	}
}
