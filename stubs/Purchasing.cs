// Stand-in for the store's in-app billing (UnityEngine.Purchasing): a store that answers unpaid.
// Nothing is owned, a purchase is refused and a restore finds nothing; only a test's own call to
// StoreStandIn.MarkPaid makes a product paid.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, NonConsumable }

	public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

	public enum PurchaseFailureReason { PurchasingUnavailable, PaymentDeclined, ProductUnavailable, Unknown }

	public enum PurchaseProcessingResult { Complete, Pending }

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args);
		void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(string productId);
	}

	public class ProductDefinition
	{
		public string id;
		public ProductType type;
	}

	public class Product
	{
		public ProductDefinition definition = new ProductDefinition();
		public bool hasReceipt { get { return StoreStandIn.paid.Contains(definition.id); } }
	}

	public class ProductCollection
	{
		public Product[] all;

		public Product WithID(string id)
		{
			foreach (Product p in all)
				if (p.definition.id == id) return p;
			return null;
		}
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct;
	}

	public class StandardPurchasingModule
	{
		public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
	}

	public class ConfigurationBuilder
	{
		internal List<Product> products = new List<Product>();

		public static ConfigurationBuilder Instance(StandardPurchasingModule module) { return new ConfigurationBuilder(); }

		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			Product p = new Product();
			p.definition.id = id;
			p.definition.type = type;
			products.Add(p);
			return this;
		}
	}

	public static class UnityPurchasing
	{
		/// <summary>
		/// Calls OnInitialized at once, before returning; Unity IAP initialises asynchronously and
		/// calls back later.
		/// </summary>
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			listener.OnInitialized(new StoreStandIn(listener, builder.products.ToArray()));
		}
	}

	/// <summary>The store: a purchase goes through only for a product a test marked paid.</summary>
	public class StoreStandIn : IStoreController
	{
		internal static HashSet<string> paid = new HashSet<string>();

		static StoreStandIn() { Engine.Cleared += () => paid.Clear(); }

		/// <summary>For tests only: the store now answers paid for this product.</summary>
		public static void MarkPaid(string productId) { paid.Add(productId); }

		IStoreListener listener;
		ProductCollection collection = new ProductCollection();

		internal StoreStandIn(IStoreListener listener, Product[] products)
		{
			this.listener = listener;
			collection.all = products;
		}

		public ProductCollection products { get { return collection; } }

		/// <summary>
		/// Goes through only for a product already marked paid, and ignores what ProcessPurchase
		/// returns; in Unity IAP a Pending result leaves the purchase to be delivered again.
		/// </summary>
		public void InitiatePurchase(string productId)
		{
			Product p = collection.WithID(productId);
			Debug.Log("Store: purchase of " + productId);
			if (p == null)
				listener.OnPurchaseFailed(new Product(), PurchaseFailureReason.ProductUnavailable);
			else if (p.hasReceipt)
				listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = p });
			else
				listener.OnPurchaseFailed(p, PurchaseFailureReason.PaymentDeclined);
		}
	}
}
