/*
 * Confirms an exchange of hitodama for ymoney. Title, message and callbacks go through the base
 * class, and both amounts are drawn as digit images by GameManager.SetNumber. The ymoney comma
 * object is shown only for amounts at or above GameManager.CommaEnableNumber.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DialogHitodamaExchangeCheckView : DialogViewBase{
	[SerializeField]
	private List<Image> HitodamaNumbers;

	[SerializeField]
	private List<Image> YMoneyNumbers;

	[SerializeField]
	private GameObject YMoneyComma;

	#region Public methods

	public void Init(string title, string message, int hitodama, int ymoney, Action callbackOnClickYes, Action callbackOnClickNo){
		SetTitle (title);
		SetMessage (message);

		PressYesCallback = callbackOnClickYes;
		PressNoCallback = callbackOnClickNo;

		Singleton<GameManager>.Instance.SetNumber(HitodamaNumbers, hitodama, SpriteTextCategory.YMoney);
		Singleton<GameManager>.Instance.SetNumber(YMoneyNumbers, ymoney, SpriteTextCategory.Rowdy);

		if (ymoney >= GameManager.CommaEnableNumber) {
			YMoneyComma.gameObject.SetActive (true);
		} else {
			YMoneyComma.gameObject.SetActive (false);
		}
	}
		#endregion
}
