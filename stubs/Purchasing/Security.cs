// Stand-in for Unity IAP's receipt checks (UnityEngine.Purchasing.Security): CrossPlatformValidator
// accepts only a Google Play receipt whose signature verifies (SHA1withRSA) against the public key
// it was given and whose package is the app's; anything it cannot verify - no key, a bad
// signature, another package, an Apple receipt, malformed data - throws IAPSecurityException.
// GooglePlayTangle/AppleTangle hold no key.
using System;
using System.Collections;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine.Purchasing.Security
{
	/// <summary>
	/// The stub throws this base type for every failure, whereas Unity's validator throws more
	/// specific subclasses of it, such as InvalidSignatureException, which are not declared here.
	/// </summary>
	public class IAPSecurityException : Exception
	{
		public IAPSecurityException(string message) : base(message) { }
	}

	public enum GooglePurchaseState
	{
		Purchased = 0,
		Cancelled = 1,
		Refunded = 2,
	}

	public interface IPurchaseReceipt
	{
		string transactionID { get; }
		string productID { get; }
		DateTime purchaseDate { get; }
	}

	public class GooglePlayReceipt : IPurchaseReceipt
	{
		public string productID { get; private set; }
		public string transactionID { get; private set; }
		public string packageName { get; private set; }
		public string purchaseToken { get; private set; }
		public DateTime purchaseDate { get; private set; }
		public GooglePurchaseState purchaseState { get; private set; }

		public GooglePlayReceipt(string productID, string transactionID, string packageName, string purchaseToken, DateTime purchaseDate, GooglePurchaseState purchaseState)
		{
			this.productID = productID;
			this.transactionID = transactionID;
			this.packageName = packageName;
			this.purchaseToken = purchaseToken;
			this.purchaseDate = purchaseDate;
			this.purchaseState = purchaseState;
		}
	}

	public class CrossPlatformValidator
	{
		readonly byte[] googlePublicKey;
		/// <summary>
		/// Stored but never read: Validate refuses every receipt whose Store is not GooglePlay,
		/// Apple ones included, whereas Unity's validator checks App Store receipts against this
		/// root certificate.
		/// </summary>
		readonly byte[] appleRootCert;
		readonly string appId;

		public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId)
		{
			this.googlePublicKey = googlePublicKey;
			this.appleRootCert = appleRootCert;
			appId = appBundleId;
		}

		/// <summary>The receipts in a Unity IAP receipt ({"Store","TransactionID","Payload"}) once verified.</summary>
		public IPurchaseReceipt[] Validate(string unityIAPReceipt)
		{
			IDictionary receipt = MiniJSON.Json.Deserialize(unityIAPReceipt) as IDictionary;
			if (receipt == null)
			{
				throw new IAPSecurityException("Malformed receipt");
			}
			string store = receipt["Store"] as string;
			string payload = receipt["Payload"] as string;
			if (store != GooglePlay.Name)
			{
				throw new IAPSecurityException("Cannot verify a receipt of store " + store);
			}
			IDictionary google = MiniJSON.Json.Deserialize(payload ?? string.Empty) as IDictionary;
			string json = google != null ? google["json"] as string : null;
			string signature = google != null ? google["signature"] as string : null;
			if (json == null || string.IsNullOrEmpty(signature))
			{
				throw new IAPSecurityException("Receipt has no signed purchase data");
			}
			if (googlePublicKey == null || googlePublicKey.Length == 0)
			{
				throw new IAPSecurityException("No Google Play public key to verify with");
			}
			bool verified;
			try
			{
				using (RSA rsa = RSA.Create())
				{
					rsa.ImportSubjectPublicKeyInfo(googlePublicKey, out _);
					verified = rsa.VerifyData(Encoding.UTF8.GetBytes(json), Convert.FromBase64String(signature), HashAlgorithmName.SHA1, RSASignaturePadding.Pkcs1);
				}
			}
			catch (Exception e) when (e is CryptographicException || e is FormatException)
			{
				throw new IAPSecurityException("Signature cannot be checked: " + e.Message);
			}
			if (!verified)
			{
				throw new IAPSecurityException("Invalid signature");
			}
			IDictionary purchase = MiniJSON.Json.Deserialize(json) as IDictionary;
			if (purchase == null)
			{
				throw new IAPSecurityException("Malformed purchase data");
			}
			string packageName = purchase["packageName"] as string;
			if (packageName != appId)
			{
				throw new IAPSecurityException("Receipt is for package " + packageName + ", not " + appId);
			}
			long purchaseTime = purchase["purchaseTime"] is long ? (long)purchase["purchaseTime"] : 0;
			long state = purchase["purchaseState"] is long ? (long)purchase["purchaseState"] : 0;
			return new IPurchaseReceipt[]
			{
				new GooglePlayReceipt(
					purchase["productId"] as string,
					purchase["orderId"] as string,
					packageName,
					(purchase["purchaseToken"] ?? purchase["token"]) as string,
					DateTimeOffset.FromUnixTimeMilliseconds(purchaseTime).UtcDateTime,
					(GooglePurchaseState)state),
			};
		}
	}

	public static class GooglePlayTangle
	{
		/// <summary>No Google Play licence key is shipped: an empty key, so nothing verifies.</summary>
		public static byte[] Data()
		{
			return new byte[0];
		}
	}

	public static class AppleTangle
	{
		/// <summary>No Apple root certificate is shipped: empty.</summary>
		public static byte[] Data()
		{
			return new byte[0];
		}
	}
}
