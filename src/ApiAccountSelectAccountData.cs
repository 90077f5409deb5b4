using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 連携IDに紐付いたアカウントの選択
/// </summary>
[Serializable]
sealed class ApiAccountSelectAccountData : LocalApiBase
{
	public ApiAccountSelectAccountData()
	{
	}

	/// <summary>
	/// The only account locally is this device's own, so it answers that account as
	/// MessageAccountGetAccountData does, carrying the requested gdkey.
	/// </summary>
	public override void InitLocalServer()
	{
		Debug.Log("MessageAccountSelectAccountData:ローカル実行");

		var accountData = new ApiGetAccountData();
		accountData.Receive = new Dictionary<string, object>();
		accountData.InitLocalServer();
		IDictionary data = (IDictionary)accountData.Receive["account_data"];
		data["gdkey"] = Request["gdkey"];
		Receive.Add("account_data", data);
	}
}
