/*
 * Echoes a unit save request locally: unit_no, name and user_youkai_ids are read from the request
 * into a UserUnit and returned as a user_unit dictionary, with no stored user data read or
 * written.
 */
using System;
using System.Collections.Generic;
using MasterData;

[Serializable]
internal sealed class ApiYoukaiSaveUserUnit : LocalApiBase
{

	public ApiYoukaiSaveUserUnit()
	{

	}

	public override void InitLocalServer()
	{
		UnityEngine.Debug.Log(" MessageApiYoukaiSaveUserUnit:ローカル実行");

		//情報更新
		Receive.Add("user_unit", GetUserUnit());
	}

	private System.Object GetUserUnit()
	{
		UserUnit userUnit = GetRequestUserUnit();
		System.Collections.IDictionary userUnitData = new System.Collections.Generic.Dictionary<string, object>();
		userUnitData.Add("unit_no", userUnit.unit_no);
		userUnitData.Add("name", userUnit.name);
		userUnitData.Add("user_youkai_ids", userUnit.user_youkai_ids);
		return userUnitData;
	}

	private UserUnit GetRequestUserUnit()
	{
		UserUnit userUnit = new UserUnit();
		userUnit.unit_no = Convert.ToInt32(Request["unit_no"]);
		// name is taken through ToString, so a value of any type is accepted.
		userUnit.name = Request["name"].ToString();
		List<object> youkaiIds = (List<object>)Request["user_youkai_ids"];
		// The ids are copied, in order, into an int array of the request list's length.
		userUnit.user_youkai_ids = new int[youkaiIds.Count];
		for (int i = 0; i < youkaiIds.Count; i++)
		{
			userUnit.user_youkai_ids[i] = Convert.ToInt32(youkaiIds[i]);
		}
		return userUnit;
	}
}
