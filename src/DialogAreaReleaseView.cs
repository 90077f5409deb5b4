/*
 * Asks the player to confirm releasing an area. Init stores the yes callback, points the header at
 * the area and fills the localized prompt with the area's name. Update makes the back key tap
 * BackButton while Dialog blocks raycasts.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Text = UnityEngine.UI.Text;

using MasterData;

public class DialogAreaReleaseView : DialogViewBase
{
	[SerializeField]
	private Text AreaNameText;

	[SerializeField]
	private StageSelectHeaderStatus HeaderStatus;

	[SerializeField]
	private DialogBase Dialog;

	[SerializeField]
	private Button BackButton;

	#region Public

	public void Init(Action callbackOnClickYes, int areaId) {
		PressYesCallback = callbackOnClickYes;
		// The header gets areaId minus one, so area 3 is passed as 2.
		HeaderStatus.SetAreaUI(areaId - 1);
		var areaName = Database<MasterData.Area>.Get(areaId).Name();

		//エリア解放の確認ダイアログ
		string dialogMessage = string.Format(TextDatabase.Get("AREA_RELEASE_DIALOG"), areaName);
		AreaNameText.text = dialogMessage;
	}

	private void Update()
	{
		if (cTouchUtil.IsBackKeyDown() && Dialog.IsBlocksRaycasts())
		{
			cTouchUtil.EmulateTapButton(BackButton);
		}
	}
	#endregion
}
