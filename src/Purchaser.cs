/*
 * Registers every Enums.BuyProduct with the store when the component starts: the three money packs
 * as consumable, the rest as non-consumable. Once the store is ready, it tells Buyer which part
 * upgrades and the ad removal already hold a receipt. If initialisation fails, Buyer.InitAd gets
 * false plus a second true flag. Purchases and restores both pass through handOn, which maps a
 * store id back to a product and calls Buyer.
 */
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// The in-app store: the products of Enums.BuyProduct, their id being the name in lower case.
/// What is paid for is handed on to Buyer.
/// </summary>
public class Purchaser : MonoBehaviour, IStoreListener {

	private IStoreController controller;

	void Start () {
		ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

		foreach (Enums.BuyProduct product in System.Enum.GetValues(typeof(Enums.BuyProduct)))
		{
			// Ids are lower-cased names: Money50K becomes "money50k".
			builder.AddProduct(productId(product), isConsumable(product) ? ProductType.Consumable : ProductType.NonConsumable);
		}

		UnityPurchasing.Initialize(this, builder);
	}

	static string productId(Enums.BuyProduct product)
	{
		return product.ToString().ToLower();
	}

	static bool isConsumable(Enums.BuyProduct product)
	{
		return product == Enums.BuyProduct.Money50K || product == Enums.BuyProduct.Money250K || product == Enums.BuyProduct.Money1000K;
	}

	public void OnInitialized(IStoreController controller)
	{
		this.controller = controller;

		Buyer buyer = GetComponent<Buyer>();
		buyer.InitPrefs(Enums.BuyProduct.TrainEngine, controller.products.WithID(productId(Enums.BuyProduct.TrainEngine)).hasReceipt);
		buyer.InitPrefs(Enums.BuyProduct.TrainStop, controller.products.WithID(productId(Enums.BuyProduct.TrainStop)).hasReceipt);
		buyer.InitPrefs(Enums.BuyProduct.TrainBrake, controller.products.WithID(productId(Enums.BuyProduct.TrainBrake)).hasReceipt);
		buyer.InitPrefs(Enums.BuyProduct.TrainWagon, controller.products.WithID(productId(Enums.BuyProduct.TrainWagon)).hasReceipt);
		buyer.InitAd(controller.products.WithID(productId(Enums.BuyProduct.NoAds)).hasReceipt);
	}

	public void OnInitializeFailed(InitializationFailureReason error)
	{
		Debug.Log("Store initialisation failed: " + error);
		GetComponent<Buyer>().InitAd(false, true);
	}

	public void BuyProduct(Enums.BuyProduct product)
	{
		// controller stays null until OnInitialized runs, and stays null after a failed start; the
		// purchase is then only logged.
		if (controller == null)
		{
			Debug.Log("Store not initialised: " + product + " not bought");
			return;
		}

		controller.InitiatePurchase(productId(product));
	}

	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
	{
		// Buyer is updated before Complete is returned, so the store treats the purchase as
		// delivered.
		handOn(args.purchasedProduct.definition.id);
		return PurchaseProcessingResult.Complete;
	}

	public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
	{
		Debug.Log("Purchase of " + product.definition.id + " failed: " + reason);
	}

	/// <summary>
	/// Hands on the store parts and the ad removal that the store still knows as paid.
	/// </summary>
	public void RestorePurchases()
	{
		if (controller == null)
		{
			Debug.Log("Store not initialised: nothing restored");
			return;
		}

		int restored = 0;
		foreach (Product product in controller.products.all)
		{
			// Only non-consumables with a receipt are handed on, so money packs are never
			// restored.
			if (product.hasReceipt && product.definition.type == ProductType.NonConsumable)
			{
				handOn(product.definition.id);
				restored++;
			}
		}
		Debug.Log("Restored purchases: " + restored);
	}

	void handOn(string id)
	{
		// Every product is compared with the id; an id that matches none changes nothing.
		foreach (Enums.BuyProduct product in System.Enum.GetValues(typeof(Enums.BuyProduct)))
		{
			if (productId(product) != id)
				continue;

			if (product == Enums.BuyProduct.NoAds)
				GetComponent<Buyer>().InitAd(true);
			else
				GetComponent<Buyer>().BuyPurchase(product);
		}
	}
}
