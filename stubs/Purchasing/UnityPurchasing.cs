// Stand-in for Unity IAP (UnityEngine.Purchasing): a billing stand-in with no store behind it.
// UnityPurchasing.Initialize hands the listener a controller holding exactly the configured
// products (available, price 0, no receipts). Every purchase fails with PurchasingUnavailable,
// except one that a test has marked paid with UnityPurchasing.MarkPaidForTest (only tests call
// it): that purchase gets a receipt, which carries no valid signature, and goes to ProcessPurchase.
// Restoring finds nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
	public enum AndroidStore
	{
		NotSpecified,
		GooglePlay,
	}

	public enum ProductType
	{
		Consumable,
		NonConsumable,
		Subscription,
	}

	public enum InitializationFailureReason
	{
		PurchasingUnavailable,
		NoProductsAvailable,
		AppNotKnown,
	}

	public enum PurchaseFailureReason
	{
		PurchasingUnavailable,
		ExistingPurchasePending,
		ProductUnavailable,
		SignatureInvalid,
		UserCancelled,
		PaymentDeclined,
		DuplicateTransaction,
		Unknown,
	}

	public enum PurchaseProcessingResult
	{
		Complete,
		Pending,
	}

	public static class GooglePlay
	{
		public const string Name = "GooglePlay";
	}

	public static class AppleAppStore
	{
		public const string Name = "AppleAppStore";
	}

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product, string payload);
		void ConfirmPendingPurchase(Product product);
	}

	public interface IStoreExtension
	{
	}

	public interface IExtensionProvider
	{
		T GetExtension<T>() where T : IStoreExtension;
	}

	public interface IAppleExtensions : IStoreExtension
	{
		void RestoreTransactions(Action<bool> callback);
		void RegisterPurchaseDeferredListener(Action<Product> callback);
	}

	public interface IStoreConfiguration
	{
	}

	public interface IGooglePlayConfiguration : IStoreConfiguration
	{
		void SetPublicKey(string key);
	}

	public class StandardPurchasingModule
	{
		static StandardPurchasingModule instance;

		public AndroidStore androidStore { get; private set; }
		public bool useMockBillingSystem { get; set; }
		/// <summary>
		/// The stub never reads this flag or useMockBillingSystem, whereas in Unity
		/// useFakeStoreAlways switches purchasing to its built-in fake store.
		/// </summary>
		public bool useFakeStoreAlways { get; set; }

		public static StandardPurchasingModule Instance()
		{
			return Instance(AndroidStore.GooglePlay);
		}

		public static StandardPurchasingModule Instance(AndroidStore store)
		{
			if (instance == null)
			{
				instance = new StandardPurchasingModule();
			}
			instance.androidStore = store;
			return instance;
		}
	}

	/// <summary>Store-specific product ids: store name to id.</summary>
	public class IDs : IEnumerable<KeyValuePair<string, string>>
	{
		readonly Dictionary<string, string> ids = new Dictionary<string, string>();

		public void Add(string id, params string[] stores)
		{
			foreach (string store in stores)
			{
				ids[store] = id;
			}
		}

		internal string For(string store)
		{
			string id;
			return ids.TryGetValue(store, out id) ? id : null;
		}

		public IEnumerator<KeyValuePair<string, string>> GetEnumerator()
		{
			return ids.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}

	public class ConfigurationBuilder
	{
		sealed class GooglePlayConfiguration : IGooglePlayConfiguration
		{
			public string publicKey;

			public void SetPublicKey(string key)
			{
				publicKey = key;
			}
		}

		readonly List<ProductDefinition> definitions = new List<ProductDefinition>();
		readonly GooglePlayConfiguration googlePlay = new GooglePlayConfiguration();

		public StandardPurchasingModule module { get; private set; }
		public IEnumerable<ProductDefinition> products { get { return definitions; } }

		public static ConfigurationBuilder Instance(StandardPurchasingModule module)
		{
			var builder = new ConfigurationBuilder();
			builder.module = module;
			return builder;
		}

		/// <summary>Adds a product; its store-specific id is the one given for the module's store, else the id.</summary>
		public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
		{
			string store = module != null && module.androidStore == AndroidStore.GooglePlay ? GooglePlay.Name : AppleAppStore.Name;
			string storeSpecificId = storeIDs != null ? storeIDs.For(store) : null;
			definitions.RemoveAll(d => d.id == id);
			definitions.Add(new ProductDefinition(id, storeSpecificId ?? id, type));
			return this;
		}

		public T Configure<T>() where T : IStoreConfiguration
		{
			if (googlePlay is T)
			{
				return (T)(object)googlePlay;
			}
			throw new ArgumentException("No configuration of type " + typeof(T).Name);
		}
	}

	public class ProductDefinition
	{
		public string id { get; private set; }
		public string storeSpecificId { get; private set; }
		public ProductType type { get; private set; }
		public bool enabled { get; private set; }

		public ProductDefinition(string id, string storeSpecificId, ProductType type)
		{
			this.id = id;
			this.storeSpecificId = storeSpecificId;
			this.type = type;
			enabled = true;
		}
	}

	public class ProductMetadata
	{
		public decimal localizedPrice { get; private set; }
		public string localizedPriceString { get; private set; }
		public string isoCurrencyCode { get; private set; }

		public ProductMetadata(decimal price, string priceString, string currency)
		{
			localizedPrice = price;
			localizedPriceString = priceString;
			isoCurrencyCode = currency;
		}

		public override string ToString()
		{
			return localizedPriceString + " " + isoCurrencyCode;
		}
	}

	public class Product
	{
		public ProductDefinition definition { get; private set; }
		public ProductMetadata metadata { get; private set; }
		public bool availableToPurchase { get; internal set; }
		public string receipt { get; internal set; }
		public string transactionID { get; internal set; }
		public bool hasReceipt { get { return !string.IsNullOrEmpty(receipt); } }

		internal Product(ProductDefinition definition)
		{
			this.definition = definition;
			metadata = new ProductMetadata(0m, string.Empty, string.Empty);
			availableToPurchase = true;
		}
	}

	public class ProductCollection
	{
		readonly Product[] products;

		internal ProductCollection(Product[] products)
		{
			this.products = products;
		}

		public Product[] all { get { return products; } }

		/// <summary>The product with that id (or store-specific id), or null.</summary>
		public Product WithID(string id)
		{
			return products.FirstOrDefault(p => p.definition.id == id)
				?? products.FirstOrDefault(p => p.definition.storeSpecificId == id);
		}
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; private set; }

		internal PurchaseEventArgs(Product product)
		{
			purchasedProduct = product;
		}
	}

	public static class UnityPurchasing
	{
		sealed class Controller : IStoreController, IExtensionProvider, IAppleExtensions
		{
			readonly IStoreListener listener;
			readonly ProductCollection collection;

			public Controller(IStoreListener listener, ProductCollection collection)
			{
				this.listener = listener;
				this.collection = collection;
			}

			public ProductCollection products { get { return collection; } }

			public void InitiatePurchase(Product product, string payload)
			{
				if (product == null || !product.availableToPurchase)
				{
					listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
					return;
				}
				if (!TakePaidMark(product))
				{
					Debug.Log("[UnityPurchasing] no store billing here: purchase of " + product.definition.id + " fails");
					listener.OnPurchaseFailed(product, PurchaseFailureReason.PurchasingUnavailable);
					return;
				}
				// A test marked this purchase paid: it gets a receipt (its signature is empty, so no
				// receipt check accepts it).
				product.transactionID = "TEST." + Guid.NewGuid().ToString("N");
				string json = JsonObject("orderId", product.transactionID, "productId", product.definition.storeSpecificId);
				product.receipt = JsonObject(
					"Store", GooglePlay.Name,
					"TransactionID", product.transactionID,
					"Payload", JsonObject("json", json, "signature", string.Empty));
				// The returned PurchaseProcessingResult is ignored and nothing is kept either way,
				// whereas in Unity a Pending result leaves the transaction pending until
				// ConfirmPendingPurchase is called.
				listener.ProcessPurchase(new PurchaseEventArgs(product));
			}

			/// <summary>
			/// Empty, since no purchase is ever held pending here, whereas in Unity this completes
			/// a purchase that ProcessPurchase answered with Pending.
			/// </summary>
			public void ConfirmPendingPurchase(Product product)
			{
			}

			public T GetExtension<T>() where T : IStoreExtension
			{
				if (this is T)
				{
					return (T)(object)this;
				}
				throw new ArgumentException("No extension of type " + typeof(T).Name);
			}

			public void RestoreTransactions(Action<bool> callback)
			{
				// Nothing was ever bought from a store here, so there is nothing to restore.
				if (callback != null)
				{
					callback(true);
				}
			}

			/// <summary>
			/// The callback is dropped and never invoked, whereas on Apple devices Unity calls it
			/// when a purchase is deferred, for example while it waits for a parent's approval.
			/// </summary>
			public void RegisterPurchaseDeferredListener(Action<Product> callback)
			{
			}
		}

		static readonly List<string> paidMarks = new List<string>();

		/// <summary>A JSON object of string values from key/value pairs.</summary>
		static string JsonObject(params string[] pairs)
		{
			var values = new Dictionary<string, string>();
			for (int i = 0; i + 1 < pairs.Length; i += 2)
			{
				values[pairs[i]] = pairs[i + 1];
			}
			var options = new System.Text.Json.JsonSerializerOptions { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
			return System.Text.Json.JsonSerializer.Serialize(values, options);
		}

		/// <summary>Initializes with the configured products and reports them to the listener.</summary>
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			Product[] products = builder.products.Select(d => new Product(d)).ToArray();
			var controller = new Controller(listener, new ProductCollection(products));
			// The listener is called before Initialize returns, and always with success, whereas
			// Unity reports initialization later, once the store has answered, and may call
			// OnInitializeFailed instead, which this stub never does.
			listener.OnInitialized(controller, controller);
		}

		/// <summary>
		/// For tests only (nothing in the game calls it): marks the next purchase of the product
		/// (id or store-specific id) as paid.
		/// </summary>
		public static void MarkPaidForTest(string productId)
		{
			paidMarks.Add(productId);
		}

		/// <summary>For tests only: drops every mark left by MarkPaidForTest.</summary>
		public static void ClearPaidForTest()
		{
			paidMarks.Clear();
		}

		static bool TakePaidMark(Product product)
		{
			int index = paidMarks.FindIndex(id => id == product.definition.id || id == product.definition.storeSpecificId);
			if (index < 0)
			{
				return false;
			}
			paidMarks.RemoveAt(index);
			return true;
		}
	}
}
