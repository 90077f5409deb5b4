/*
 * Reports a completed purchase. The constructor fills a request from the transaction ID and the
 * shop lineup entry, and CallAPI posts it as form text to the purchase-log URL, turning a
 * successful body into the typed response before calling back.
 */
using System;
using UnityEngine;

/// <summary>
/// MELMEZO 課金ログ記録API
/// </summary>
public class MelmeZoPurchaseLogEntryAPI : MelmeZoBaseAPI
{
	//	==============================
	// 変数
	//	==============================

	private MelmeZoPurchaseLogEntryRequestParameter RequestParameter;

	//	==============================
	// コンストラクタ
	//	==============================

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public MelmeZoPurchaseLogEntryAPI(string transactionID, int lineupID)
	{
		RequestParameter = new MelmeZoPurchaseLogEntryRequestParameter();

		RequestParameter.payment_id = transactionID;

		MasterData.RealMoneyShop realMoneyShopData = RealMoneyShopDatabase.GetDataFromID(lineupID);
		// An unknown lineupID leaves both product codes unset and unit_price at zero.
		if (realMoneyShopData != null)
		{
			RequestParameter.product_type_cd = realMoneyShopData.ProductId();
            RequestParameter.product_cd = realMoneyShopData.ProductId();
            RequestParameter.unit_price = Singleton<PurchaserManager>.Instance.GetStorePrice(realMoneyShopData.ProductId(), realMoneyShopData.Price());
        }
	}

	/// <summary>
	/// API呼び出し
	/// </summary>
	/// <param name="callbackResponse"></param>
	public void CallAPI(Action<MelmeZoBaseResponseParameter> callbackResponse)
	{
		// Dictionaryに変換
		string param = MelmeZoPurchaseLogEntryRequestParameter.ToText(RequestParameter.ToDictionary());
		// Post is a coroutine, so it is run on the GameManager singleton.
		Singleton<GameManager>.Instance.StartCoroutine(Post(L5iDURL.PurchaseLogEntry, param, (response) =>
		{
			if(response.result)
			{
				if (!string.IsNullOrEmpty(response.message))
				{
					// Reparses the raw body kept in message so the status block is filled; the
					// callback receives it as the base type.
					MelmeZoPurchaseLogEntryResponseParameter responseParam = UnityEngine.JsonUtility.FromJson<MelmeZoPurchaseLogEntryResponseParameter>(response.message);
					callbackResponse(responseParam);
				}
				else 
				{
					// 本来ここに通ることはない
					callbackResponse(response);
				}
			}
			else
			{
				callbackResponse(response);
			}
		}));
	}
}
