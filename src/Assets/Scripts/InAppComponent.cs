/*
 * Shows and sells one coin pack, taken from the freemium or premium catalog by isPremium and
 * picked within it by inAppBundleIdIndex. Start writes the coin amount. Update fills in the
 * localized price once the purchase manager is initialized. ItemClicked subscribes
 * PaymentCompleted and then starts the purchase. PaymentCompleted unsubscribes itself and credits
 * the coins only when the state is Completed.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class InAppComponent : MonoBehaviour {
	public int inAppBundleIdIndex;

	public UILabel inAppLabel;
	public UILabel coinsLabel;

	public bool isPremium;

	/// <summary>
	/// Set after the price label is filled, so Update asks the store for the product a single time.
	/// </summary>
	private bool stablishedPrices;

	// Use this for initialization
	void Start () {
		if (!isPremium)
		{
			coinsLabel.text = Singleton<SingletonInAppManager>.Instance.relationFreemiumInapps[inAppBundleIdIndex].ToString();
		}
		else	
		{
			coinsLabel.text = Singleton<SingletonInAppManager>.Instance.relationPremiumInapps [inAppBundleIdIndex].ToString ();
		}
	}
	
	// Update is called once per frame
	void Update () 
	{	
		if (Singleton<SingletonInAppManager>.Instance.IsInitialized() && !stablishedPrices && inAppLabel != null && Singleton<SingletonInAppManager>.Instance.freemiumInApps.Length > inAppBundleIdIndex)
		{
			stablishedPrices = true;
			Product p = GetProduct();
			inAppLabel.text = p.metadata.localizedPriceString;
		}
	}

	public void ItemClicked()
	{	
        // The handler is attached before the buy call, so a notification raised during that call
        // still reaches it.
        Singleton<SingletonInAppManager>.Instance.NotifyDelegatesAboutPayment += PaymentCompleted;
        if (isPremium)
		{
			Singleton<SingletonInAppManager>.Instance.buyPremiumProduct(inAppBundleIdIndex);
		}
		else
		{
			Singleton<SingletonInAppManager>.Instance.buyFreemiumProduct(inAppBundleIdIndex);
		}
	}

	/// <summary>
	/// Turns the index into the product id from the matching catalog, then asks the manager for
	/// that product.
	/// </summary>
	public Product GetProduct()
	{
		Product p;
		if (isPremium)
		{
			p = Singleton<SingletonInAppManager>.Instance.getProduct(Singleton<SingletonInAppManager>.Instance.premiumInApps[inAppBundleIdIndex]);
		}
		else
		{
			p = Singleton<SingletonInAppManager>.Instance.getProduct(Singleton<SingletonInAppManager>.Instance.freemiumInApps[inAppBundleIdIndex]);
		}
		return p;
	}
	public int GetAmount()
	{
		if (!isPremium)
		{
			return Singleton<SingletonInAppManager>.Instance.relationFreemiumInapps[inAppBundleIdIndex];
		}
		return Singleton<SingletonInAppManager>.Instance.relationPremiumInapps [inAppBundleIdIndex];
	}

    void PaymentCompleted(PaymentState status)
	{
        // Detaching first means one payment notification credits this pack once; failed or
        // cancelled payments also detach the handler.
        Singleton<SingletonInAppManager>.Instance.NotifyDelegatesAboutPayment -= PaymentCompleted;
        if (status == PaymentState.Completed)
        {
            if (isPremium)
            {
                Singleton<SingletonInAppManager>.Instance.addPremiumCoinsByInApp(inAppBundleIdIndex);
            }
            else
            {
                Singleton<SingletonInAppManager>.Instance.addFreemiumCoinsByInApp(inAppBundleIdIndex);
            }
        }
	}
}
