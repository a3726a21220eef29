// Stand-in for Unity IAP (UnityEngine.Purchasing): initializes the listener with the configured products; the
// store answers unpaid (every purchase fails) and never calls ProcessPurchase; Apple restore restores nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, NonConsumable }

	public enum PurchaseProcessingResult { Complete, Pending }

	public enum PurchaseFailureReason { PaymentDeclined }

	public enum InitializationFailureReason { PurchasingUnavailable }

	public interface IStoreListener
	{
		void OnInitializeFailed(InitializationFailureReason error);
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
	}

	public interface IExtensionProvider
	{
		T GetExtension<T>();
	}

	public interface IAppleExtensions
	{
		void RestoreTransactions(Action<bool> callback);
	}

	public interface IGooglePlayConfiguration
	{
		void SetPublicKey(string key);
	}

	public interface IPurchasingModule { }

	public class StandardPurchasingModule : IPurchasingModule
	{
		public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
	}

	public class ProductDefinition
	{
		public string id { get; private set; }
		public string storeSpecificId { get; private set; }
		public bool enabled { get { return true; } }

		internal ProductDefinition(string strId, ProductType type)
		{
			id = strId;
			storeSpecificId = strId;
		}
	}

	public class Product
	{
		public ProductDefinition definition { get; private set; }
		/// <summary>
		/// Fixed to true. In Unity IAP it reflects what the store reported for the product.
		/// </summary>
		public bool availableToPurchase { get { return true; } }

		internal Product(ProductDefinition definition) { this.definition = definition; }
	}

	public class ProductCollection
	{
		public Product[] all { get; private set; }

		internal ProductCollection(Product[] all) { this.all = all; }

		public Product WithID(string id) { return Array.Find(all, p => p.definition.id == id); }
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; private set; }

		/// <summary>Only a test makes the store say paid: the stand-in store never does.</summary>
		public PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
	}

	public class ConfigurationBuilder : IGooglePlayConfiguration
	{
		internal readonly List<ProductDefinition> mProducts = new List<ProductDefinition>();
		internal string mGooglePublicKey;

		public static ConfigurationBuilder Instance(IPurchasingModule module) { return new ConfigurationBuilder(); }

		public T Configure<T>() { return this is T config ? config : default(T); }

		public void SetPublicKey(string key) { mGooglePublicKey = key; }

		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			mProducts.Add(new ProductDefinition(id, type));
			return this;
		}
	}

	public static class UnityPurchasing
	{
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			// Unity IAP initializes asynchronously and may report OnInitializeFailed. This stub
			// calls OnInitialized before Initialize returns and never fails.
			Store store = new Store(listener, new ProductCollection(builder.mProducts.ConvertAll(d => new Product(d)).ToArray()));
			listener.OnInitialized(store, store);
		}
	}

	/// <summary>The store: every purchase is declined (unpaid); restoring finds nothing.</summary>
	internal class Store : IStoreController, IExtensionProvider, IAppleExtensions
	{
		private readonly IStoreListener mListener;

		public ProductCollection products { get; private set; }

		internal Store(IStoreListener listener, ProductCollection products)
		{
			mListener = listener;
			this.products = products;
		}

		public void InitiatePurchase(Product product)
		{
			Debug.Log("Store: no payment for " + product.definition.id + ", the purchase is declined");
			// OnPurchaseFailed runs before InitiatePurchase returns, whereas Unity IAP answers
			// later, once the store has replied.
			mListener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
		}

		public T GetExtension<T>() { return this is T extension ? extension : default(T); }

		public void RestoreTransactions(Action<bool> callback)
		{
			Debug.Log("Store: nothing to restore");
			callback(false);
		}
	}
}

namespace UnityEngine.Purchasing.Security
{
	// Keeps the namespace that src/IAPManager.cs names by `using`; no type of it is used.
	internal static class SecurityNamespace { }
}
