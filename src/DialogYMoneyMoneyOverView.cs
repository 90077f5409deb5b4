/*
 * Sets up a money-over dialog by filling the message, title and price labels and registering the
 * callback run when yes is pressed.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogYMoneyMoneyOverView : DialogViewBase
{
	#region SerializeField
	[SerializeField]
	Text MoneyOverTitle;
	[SerializeField]
	Text MoneyOverPrice;
	#endregion

	public void Init(string message, string moneyOverTitle, string moneyOverPrice, System.Action callbackOnClickYes)
	{
		// メッセージの設定
		SetMessage(message);
		
		MoneyOverTitle.text = moneyOverTitle;
		MoneyOverPrice.text = moneyOverPrice;
	 	PressYesCallback = callbackOnClickYes;
	}
}
