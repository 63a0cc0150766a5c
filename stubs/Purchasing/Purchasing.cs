// Stand-in for Unity IAP (UnityEngine.Purchasing): a local store that lists every configured product
// and answers unpaid. A purchase is declined unless a test has approved the next one with
// UnityPurchasing.ApproveNextPurchaseForTest(). Nothing is charged and nothing is contacted.
// Written from the game's calls.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public enum FakeStoreUIMode
	{
		Default,
		StandardUser,
	}

	public enum AndroidStore
	{
		GooglePlay,
		NotSpecified,
	}

	public enum ProductType
	{
		NonConsumable,
	}

	public enum PurchaseProcessingResult
	{
		Complete,
	}

	public enum PurchaseFailureReason
	{
		ProductUnavailable,
		PaymentDeclined,
		Unknown,
	}

	public enum InitializationFailureReason
	{
		PurchasingUnavailable,
		NoProductsAvailable,
		AppNotKnown,
	}

	public class MacAppStore { public const string Name = "MacAppStore"; }

	public class StandardPurchasingModule
	{
		static StandardPurchasingModule instance;

		static StandardPurchasingModule()
		{
			EngineLoop.OnReset += () => { instance = null; };
		}

		StandardPurchasingModule()
		{
			useFakeStoreUIMode = FakeStoreUIMode.Default;
			androidStore = AndroidStore.NotSpecified;
		}

		public static StandardPurchasingModule Instance()
		{
			if (instance == null)
				instance = new StandardPurchasingModule();
			return instance;
		}

		public FakeStoreUIMode useFakeStoreUIMode { get; set; }
		public AndroidStore androidStore { get; set; }
	}

	/// <summary>Store-specific ids of one product: store name -> id in that store.</summary>
	public class IDs : IEnumerable<KeyValuePair<string, string>>
	{
		readonly Dictionary<string, string> idByStore = new Dictionary<string, string>();

		public void Add(string id, params string[] stores)
		{
			foreach (string store in stores)
				idByStore[store] = id;
		}

		public IEnumerator<KeyValuePair<string, string>> GetEnumerator()
		{
			return idByStore.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}

	public class ConfigurationBuilder
	{
		internal readonly List<ProductDefinition> products = new List<ProductDefinition>();
		public StandardPurchasingModule module { get; private set; }

		ConfigurationBuilder(StandardPurchasingModule module)
		{
			this.module = module;
		}

		public static ConfigurationBuilder Instance(StandardPurchasingModule module)
		{
			return new ConfigurationBuilder(module);
		}

		/// <summary>
		/// The stand-in store is none of the named stores, so a product's store-specific id is its
		/// general id.
		/// </summary>
		public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
		{
			products.RemoveAll(p => p.id == id);
			products.Add(new ProductDefinition(id, id, type));
			return this;
		}
	}

	public class ProductDefinition
	{
		public string id { get; private set; }
		public string storeSpecificId { get; private set; }
		public ProductType type { get; private set; }

		public ProductDefinition(string id, string storeSpecificId, ProductType type)
		{
			this.id = id;
			this.storeSpecificId = storeSpecificId;
			this.type = type;
		}
	}

	public class ProductMetadata
	{
		public decimal localizedPrice { get; private set; }
		public string localizedPriceString { get; private set; }
		public string isoCurrencyCode { get; private set; }

		public ProductMetadata(string localizedPriceString, string isoCurrencyCode, decimal localizedPrice)
		{
			this.localizedPriceString = localizedPriceString;
			this.isoCurrencyCode = isoCurrencyCode;
			this.localizedPrice = localizedPrice;
		}
	}

	public class Product
	{
		public ProductDefinition definition { get; private set; }
		public ProductMetadata metadata { get; private set; }
		public bool availableToPurchase { get; internal set; }
		public bool hasReceipt { get { return receipt != null; } }
		public string receipt { get; internal set; }
		public string transactionID { get; internal set; }

		internal Product(ProductDefinition definition, ProductMetadata metadata, bool availableToPurchase)
		{
			this.definition = definition;
			this.metadata = metadata;
			this.availableToPurchase = availableToPurchase;
		}
	}

	public class ProductCollection
	{
		public Product[] all { get; private set; }

		internal ProductCollection(Product[] products)
		{
			all = products;
		}

		/// <summary>The product with this general or store-specific id, or null.</summary>
		public Product WithID(string id)
		{
			foreach (Product p in all)
				if (p.definition.id == id)
					return p;
			foreach (Product p in all)
				if (p.definition.storeSpecificId == id)
					return p;
			return null;
		}
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; private set; }

		public PurchaseEventArgs(Product purchasedProduct)
		{
			this.purchasedProduct = purchasedProduct;
		}
	}

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product i, PurchaseFailureReason p);
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(string productId);
	}

	public interface IStoreExtension
	{
	}

	public interface IAppleExtensions : IStoreExtension
	{
		void RegisterPurchaseDeferredListener(System.Action<Product> callback);
		void RestoreTransactions(System.Action<bool> callback);
	}

	public interface IExtensionProvider
	{
		T GetExtension<T>() where T : IStoreExtension;
	}

	public static class UnityPurchasing
	{
		public const string PriceString = "$0.99";
		public const decimal Price = 0.99m;
		public const string CurrencyCode = "USD";

		static bool approveNextPurchase;
		static int transactionCounter;

		static UnityPurchasing()
		{
			EngineLoop.OnReset += () =>
			{
				approveNextPurchase = false;
				transactionCounter = 0;
			};
		}

		/// <summary>
		/// Test hook: the next InitiatePurchase succeeds (the product gets a receipt and the listener's
		/// ProcessPurchase is called) instead of being declined. Applies to one purchase only.
		/// </summary>
		public static void ApproveNextPurchaseForTest()
		{
			approveNextPurchase = true;
		}

		/// <summary>
		/// Unity IAP answers Initialize later, after contacting the store. Here OnInitializeFailed
		/// or OnInitialized runs before Initialize returns, and the builder's module settings are
		/// never read.
		/// </summary>
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			if (builder.products.Count == 0)
			{
				listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
				return;
			}

			var products = new Product[builder.products.Count];
			for (int i = 0; i < products.Length; i++)
				products[i] = new Product(builder.products[i], new ProductMetadata(PriceString, CurrencyCode, Price), true);

			var controller = new StoreController(listener, new ProductCollection(products));
			listener.OnInitialized(controller, new ExtensionProvider());
		}

		// Consumed by the controller: true once per approval.
		internal static bool TakeApproval()
		{
			bool approved = approveNextPurchase;
			approveNextPurchase = false;
			return approved;
		}

		internal static string NextTransactionID()
		{
			transactionCounter++;
			return "standin-" + transactionCounter.ToString(System.Globalization.CultureInfo.InvariantCulture);
		}
	}

	class StoreController : IStoreController
	{
		readonly IStoreListener listener;

		public StoreController(IStoreListener listener, ProductCollection products)
		{
			this.listener = listener;
			this.products = products;
		}

		public ProductCollection products { get; private set; }

		/// <summary>
		/// The listener hears the outcome before InitiatePurchase returns, whereas Unity IAP
		/// reports a purchase later, from the store's callback.
		/// </summary>
		public void InitiatePurchase(string productId)
		{
			Product product = products.WithID(productId);
			if (product == null)
			{
				var unknown = new Product(new ProductDefinition(productId, productId, ProductType.NonConsumable),
					new ProductMetadata(string.Empty, UnityPurchasing.CurrencyCode, 0m), false);
				listener.OnPurchaseFailed(unknown, PurchaseFailureReason.ProductUnavailable);
				return;
			}
			if (!product.availableToPurchase)
			{
				listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
				return;
			}
			if (!UnityPurchasing.TakeApproval())
			{
				listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
				return;
			}

			product.transactionID = UnityPurchasing.NextTransactionID();
			product.receipt = "{\"Store\":\"StandIn\",\"TransactionID\":\"" + product.transactionID
				+ "\",\"ProductID\":\"" + product.definition.storeSpecificId + "\",\"Payload\":\"\"}";
			// The value ProcessPurchase returns is not read. Unity IAP keeps a purchase pending
			// until ConfirmPendingPurchase when Pending is returned, but this stub has neither a
			// Pending value nor a pending state.
			listener.ProcessPurchase(new PurchaseEventArgs(product));
		}
	}

	class ExtensionProvider : IExtensionProvider
	{
		readonly AppleExtensions apple = new AppleExtensions();

		public T GetExtension<T>() where T : IStoreExtension
		{
			if (apple is T extension)
				return extension;
			return default(T);
		}
	}

	class AppleExtensions : IAppleExtensions
	{
		System.Action<Product> deferredListener;

		public void RegisterPurchaseDeferredListener(System.Action<Product> callback)
		{
			// The callback is kept, but nothing here ever calls it. On Apple stores Unity IAP
			// calls it when a purchase is deferred, for example while it awaits parental approval.
			deferredListener = callback;
		}

		/// <summary>Nothing was ever bought from this store, so a restore finds nothing.</summary>
		public void RestoreTransactions(System.Action<bool> callback)
		{
			// Unity IAP asks the App Store and passes each restored purchase to ProcessPurchase
			// before it reports. Here the callback gets true at once and ProcessPurchase is never
			// called.
			if (callback != null)
				callback(true);
		}
	}
}

namespace UnityEngine.Purchasing.Security
{
	public interface IPurchaseReceipt
	{
		string productID { get; }
		System.DateTime purchaseDate { get; }
		string transactionID { get; }
	}

	public enum GooglePurchaseState
	{
	}

	public class GooglePlayReceipt : IPurchaseReceipt
	{
		public string productID { get; private set; }
		public string transactionID { get; private set; }
		public System.DateTime purchaseDate { get; private set; }
		public GooglePurchaseState purchaseState { get; private set; }
		public string purchaseToken { get; private set; }
	}

	public class AppleInAppPurchaseReceipt : IPurchaseReceipt
	{
		public string productID { get; private set; }
		public string transactionID { get; private set; }
		public System.DateTime purchaseDate { get; private set; }
		public string originalTransactionIdentifier { get; private set; }
		public System.DateTime cancellationDate { get; private set; }
		public int quantity { get; private set; }
	}

	public class IAPSecurityException : System.Exception
	{
		public IAPSecurityException(string message) : base(message)
		{
		}
	}

	/// <summary>
	/// Checks store receipts against the given keys. This stand-in holds no store keys (the tangle
	/// data is empty), so it cannot confirm any receipt and rejects every one.
	/// </summary>
	public class CrossPlatformValidator
	{
		readonly byte[] googlePublicKey;
		readonly byte[] appleRootCert;
		readonly string bundleId;

		public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string bundleId)
		{
			this.googlePublicKey = googlePublicKey;
			this.appleRootCert = appleRootCert;
			this.bundleId = bundleId;
		}

		public IPurchaseReceipt[] Validate(string receipt)
		{
			// Even a receipt written by this stub's own InitiatePurchase is rejected, and the keys
			// and bundle id given to the constructor are never read.
			throw new IAPSecurityException("Receipt cannot be validated: no store keys are available");
		}
	}

	/// <summary>Generated obfuscated store key data in a real project; here there is none.</summary>
	public static class GooglePlayTangle
	{
		public static byte[] Data()
		{
			return new byte[0];
		}
	}

	/// <summary>Generated obfuscated store certificate data in a real project; here there is none.</summary>
	public static class AppleTangle
	{
		public static byte[] Data()
		{
			return new byte[0];
		}
	}
}
