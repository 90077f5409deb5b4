using System;
using UnityEngine;
using UnityEngine.Purchasing;
using MasterData;

/// <summary>
/// 購入者データ
/// </summary>
public class PurchaserData
{
	/// <summary>
	/// ID
	/// </summary>
	public string ID { get; private set; }

	/// <summary>
	/// プロダクトID
	/// </summary>
	public string ProductID { get; private set; }

	/// <summary>
	/// プラットフォームID
	/// </summary>
	public int PlatformID { get; private set; }

	/// <summary>
	/// 初期化
	/// </summary>
	internal void Init(string id, string productID, int platformID)
	{
		ID = id;
		ProductID = productID;
		PlatformID = platformID;
	}
}

/// <summary>
/// 購入履歴データ
/// </summary>
public class PurchaserLogData
{
	/// <summary>
	/// ID
	/// </summary>
	public string ProductID
    {
		get;

		private set;
	}

	/// <summary>
	/// 購入日
	/// </summary>
	public DateTime PurchaseDateTime
    {
		get;
		
		private set;
	}

	/// <summary>
	/// 初期化
	/// </summary>
	internal void Init(string productID, DateTime purchaseDateTime)
	{
		ProductID = productID;
		PurchaseDateTime = purchaseDateTime;
	}

	/// <summary>
	/// Dates are compared through ToString, so values differing below whole seconds count as the
	/// same; a null ProductID throws.
	/// </summary>
	internal bool IsSame(PurchaserLogData data)
	{
		return ProductID.Equals(data.ProductID) && PurchaseDateTime.ToString() == data.PurchaseDateTime.ToString();
	}
}
