/*
 * Builds the purchase-log request. The base class reads apkey, udkey, gdkey and game_version from
 * config, save data and GameManager, the derived class adds product and price fields, and ToText
 * joins the resulting dictionary into key=value pairs separated by '&'.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;


[Serializable]
public class MelmeZoBaseRequestParameter
{
	public string apkey;
	public string udkey;
	public string gdkey;
	public string game_version;

	/// <summary>
	/// Values are read once at construction, so an instance created before UserSaveData holds the
	/// udkey keeps the earlier value.
	/// </summary>
	public MelmeZoBaseRequestParameter()
	{
		apkey = Level5IDConfig.APKey;
		udkey = UserSaveData.GetMelmezoUdkey();
        gdkey = Singleton<GameManager>.Instance.GetGdkey();
		game_version = Level5IDConfig.GameVersion;
	}

	public Dictionary<string, string> ToDictionary()
	{
		Dictionary<string, string> dic = new Dictionary<string, string>();
		dic.Add("apkey", apkey);
		dic.Add("udkey", udkey);
		dic.Add("gdkey", gdkey);
		dic.Add("game_version", game_version);
		return dic;
	}
}

/// <summary>
/// MELMEZO 課金ログ記録API リクエストパラメータ
/// </summary>
[Serializable]
public class MelmeZoPurchaseLogEntryRequestParameter : MelmeZoBaseRequestParameter
{
	public string product_cd;
	public string product_type_cd;
	public int unit_price;
	public string payment_id;
	public int coin;
	public int amount;
	public int response_status;

	public MelmeZoPurchaseLogEntryRequestParameter()
	{
		coin = 0;
		amount = 1;
		response_status = 1;
	}

	public Dictionary<string, string> ToDictionary()
	{
		// Keys added here must differ from the base keys, since Dictionary.Add throws on a
		// duplicate.
		Dictionary<string, string> dic = base.ToDictionary();
		dic.Add("product_cd", product_cd);
		dic.Add("product_type_cd", product_type_cd);
		dic.Add("unit_price", unit_price.ToString());
		dic.Add("payment_id", payment_id);
		dic.Add("coin", coin.ToString());
		dic.Add("amount", amount.ToString());
		dic.Add("response_status", "1");
		return dic;
	}

	/// <summary>
	/// For apkey=k and udkey=u the output starts "apkey=k&amp;udkey=u"; an '&amp;' is written
	/// before every pair except the first.
	/// </summary>
	public static string ToText(Dictionary<string, string> dic)
	{
		var sb = new StringBuilder();

		var comma = false;
		foreach(var kv in dic)
		{
			if (comma) sb.Append("&");
			comma = true;
			sb.Append(kv.Key.ToString() + "=" + kv.Value.ToString());
		}

		return sb.ToString();
	}
}
