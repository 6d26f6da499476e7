/*
 * Sells the coin packs through Unity IAP. InitializeInapps registers eight product ids, each
 * paired by index with a price. The store then hands back its controller in OnInitialized, and
 * purchases go through Buy. The store's callbacks only log and raise NotifyDelegatesAboutPayment.
 * Crediting coins is a separate call that uses the same pack index.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

public enum PaymentState
{
	Completed,
	Error
}

/// <summary>
/// The coin packs sold through the store: bills (freemium) and gold (premium), their coins and prices.
/// The store's answer to a purchase is announced through NotifyDelegatesAboutPayment; the coins are
/// credited by the screen that asked for them, on a completed payment only.
/// </summary>
public class SingletonInAppManager : Singleton<SingletonInAppManager>, IStoreListener
{
	public delegate void SingletonInAppManagerDelegate(PaymentState status);
	public event SingletonInAppManagerDelegate NotifyDelegatesAboutPayment;

	public string[] freemiumInApps = { "grandfishingtour.bills.1", "grandfishingtour.bills.2", "grandfishingtour.bills.3", "grandfishingtour.bills.4" };
	/// <summary>
	/// These are indexed in parallel with the ids: index 2 gives 8000 bills for the third freemium
	/// id.
	/// </summary>
	public int[] relationFreemiumInapps = { 1000, 3000, 8000, 20000 };
	public string[] freemiumPrices = { "$0.99", "$2.99", "$6.99", "$14.99" };

	public string[] premiumInApps = { "grandfishingtour.gold.1", "grandfishingtour.gold.2", "grandfishingtour.gold.3", "grandfishingtour.gold.4" };
	public int[] relationPremiumInapps = { 10, 30, 80, 200 };
	public string[] premiumPrices = { "$0.99", "$2.99", "$6.99", "$14.99" };

	private IStoreController storeController;

	protected SingletonInAppManager() { }

	public void InitializeInapps()
	{
		// Once the controller is set, repeat calls return here. Until OnInitialized arrives, a
		// second call starts another initialisation.
		if (IsInitialized())
			return;

		// Keys are product ids, so a repeated id keeps the last price. Each price array must be at
		// least as long as its id array.
		Dictionary<string, string> products = new Dictionary<string, string>();
		for (int i = 0; i < freemiumInApps.Length; i++)
			products[freemiumInApps[i]] = freemiumPrices[i];
		for (int i = 0; i < premiumInApps.Length; i++)
			products[premiumInApps[i]] = premiumPrices[i];

		UnityPurchasing.Initialize(this, products);
	}

	public bool IsInitialized()
	{
		return storeController != null;
	}

	public Product getProduct(string productId)
	{
		// Before initialisation this returns null instead of asking the store.
		return IsInitialized() ? storeController.GetProduct(productId) : null;
	}

	public void buyFreemiumProduct(int index)
	{
		// The index must be 0 to 3, or the array access throws.
		Buy(freemiumInApps[index]);
	}

	public void buyPremiumProduct(int index)
	{
		Buy(premiumInApps[index]);
	}

	public void addFreemiumCoinsByInApp(int index)
	{
		// The reason text goes into the bills log line, tagged with the product id.
		Singleton<SingletonUserData>.Instance.addFreeMoney(relationFreemiumInapps[index], "InApp " + freemiumInApps[index]);
	}

	public void addPremiumCoinsByInApp(int index)
	{
		Singleton<SingletonUserData>.Instance.addPremiumMoney(relationPremiumInapps[index], "InApp " + premiumInApps[index]);
	}

	private void Buy(string productId)
	{
		if (!IsInitialized())
		{
			// A purchase before initialisation fails at once, and listeners hear Error
			// synchronously.
			Notify(PaymentState.Error);
			return;
		}
		storeController.InitiatePurchase(productId);
	}

	private void Notify(PaymentState status)
	{
		// The null check covers the case of no subscribers.
		if (NotifyDelegatesAboutPayment != null)
			NotifyDelegatesAboutPayment(status);
	}

	#region IStoreListener

	public void OnInitialized(IStoreController controller)
	{
		storeController = controller;
	}

	public void ProcessPurchase(Product product)
	{
		Debug.Log("Purchase completed: " + product.id);
		// Completed carries no product or index, so a listener must remember which pack it asked
		// for.
		Notify(PaymentState.Completed);
	}

	public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
	{
		Debug.Log("Purchase failed: " + product.id + " " + reason);
		Notify(PaymentState.Error);
	}

	#endregion
}
