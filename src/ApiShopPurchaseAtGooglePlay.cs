using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Google Play の購入確認
/// </summary>
[Serializable]
sealed class ApiShopPurchaseAtGooglePlay : LocalApiBase
{
	public ApiShopPurchaseAtGooglePlay()
	{
	}

	/// <summary>
	/// The local server cannot verify a receipt, so no purchase is found in it: nothing is
	/// granted, and the user and balance come back unchanged with no purchase states.
	/// </summary>
	public override void InitLocalServer()
	{
		Debug.Log("MessageShopPurchaseAtGooglePlay:ローカル実行");

		Receive.Add("user", GetUserData());
		Receive.Add("premium_ymoney", Singleton<UserDataManager>.Instance.GetPayYMoney());
		Receive.Add("purchase_states", new List<object>());
		Receive.Add("user_delivery_items", new List<object>());
	}
}
