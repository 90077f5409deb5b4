using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// セーブデータ削除
/// </summary>
[Serializable]
sealed class ApiAccountDeleteSaveData : LocalApiBase
{
	public ApiAccountDeleteSaveData()
	{
	}

	/// <summary>
	/// Deletes the requested slot from the device save, then answers the account as
	/// MessageAccountGetAccountData does, so the deleted slot is no longer listed.
	/// </summary>
	public override void InitLocalServer()
	{
		Debug.Log("MessageAccountDeleteSaveData:ローカル実行");

		int saveNo = Convert.ToInt32(Request["save_no"]);
		Singleton<UserDataManager>.Instance.DeleteSaveData((GameDataManager.SaveType)saveNo);

		var accountData = new ApiGetAccountData();
		accountData.Receive = new Dictionary<string, object>();
		accountData.InitLocalServer();
		Receive.Add("account_data", accountData.Receive["account_data"]);
	}
}
