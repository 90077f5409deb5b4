/// <summary>
/// MELMEZO API URL
/// </summary>
public static class L5iDURL
{
	private const string Https = "https://";
	private const string Prefix = "";

	private const string EndPointPurchaseLogEntry = "api.account-log.example/api/v1/logs/purchase_logs";

	public static string PurchaseLogEntry
	{
		get
		{
			// Joins Https, Prefix and the endpoint path into the full purchase-log address on each
			// read.
			return string.Format("{0}{1}{2}", Https, Prefix, EndPointPurchaseLogEntry);
		}
	}
}
