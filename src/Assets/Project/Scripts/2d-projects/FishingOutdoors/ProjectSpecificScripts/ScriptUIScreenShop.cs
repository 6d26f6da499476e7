/*
 * Runs the shop screen, which has two item groups switched by a two-tab control, with tab 0 for
 * bills and tab 1 for gold. BeginScreen shows both groups, selects tab 0 and subscribes
 * PaymentCompleted to the in-app manager's payment notifications; EndScreen unsubscribes and hides
 * the groups. A product button only records its name as the pending purchase. Coins are credited
 * later, when a Completed payment notification arrives. A finished, unskipped ad video credits one
 * premium coin after a short delay.
 */
using UnityEngine;

using System;

public class ScriptUIScreenShop : AbstractScreenMenu
{
	public GameObject[] itemObjects;

	public UISprite[] segmentedController;

	/// <summary>
	/// Product button name waiting for a payment result, such as "freemium-500"; null when nothing
	/// is pending.
	/// </summary>
	private string currentInAppSelected;
	/// <summary>
	/// Index of the visible tab, 0 or 1; -1 means none, so the next tab selection is never skipped.
	/// </summary>
	private int segmentedSelected = -1;


	private bool _campaignsAvailable = true;


	
	private void Start ()
	{
		// Both groups start hidden; BeginScreen turns them on and EndScreen turns them off again.
		itemObjects[0].SetActive(false);
		itemObjects[1].SetActive(false);
	}


	private void Update ()
	{
	}
	
	//
	// Screen Functions
	//

	public override void BeginScreen ()
	{

		Singleton<AnalyticsManager>.Instance.currentScreen = AnalyticsManager.ScreenName.ShopBills;


		itemObjects[0].SetActive(true);
		itemObjects[1].SetActive(true);

		// A zero-length tween sets the second group's alpha to 0 at once, so it starts invisible
		// before the tab fade runs.
		TweenAlpha.Begin(itemObjects[1], 0f, 0f);
		// Without this reset, a return visit with tab 0 still recorded would hit the early return
		// and leave the tabs undrawn.
		segmentedSelected = -1;
		segmentedSelectedByButton(0);


		// EndScreen removes this handler, so payments reach this screen only while it is open.
		Singleton<SingletonInAppManager>.Instance.NotifyDelegatesAboutPayment += PaymentCompleted;


		base.BeginScreen ();
	}

	

	private void PaymentCompleted(PaymentState status) {
		Debug.Log (" PaymentCompleted " + status + " " + currentInAppSelected);
		// Clearing the pending name after crediting means a repeated Completed notification
		// credits nothing more.
		if (currentInAppSelected != null && status == PaymentState.Completed) {
			addCurrentPayment();
			currentInAppSelected = null;
		}
		else if (currentInAppSelected != null && status == PaymentState.Error) {
		}
	}
	
	void addCurrentPayment()
	{
		// Example: "premium-20" splits into "premium" and "20", crediting 20 premium coins; a name
		// with no '-' or no number after it throws.
		string[] linesTypeCoin = currentInAppSelected.Split('-');
		int value = int.Parse(linesTypeCoin [1]);
		
		if (currentInAppSelected.Contains ("freemium"))
		{
			Singleton<SingletonInAppManager>.Instance.addFreemiumCoinsByInApp(value);
		}
		else if (currentInAppSelected.Contains ("premium"))
		{
			Singleton<SingletonInAppManager>.Instance.addPremiumCoinsByInApp(value);
		}
	}


	public override void EndScreen ()
	{
		Singleton<SingletonInAppManager>.Instance.NotifyDelegatesAboutPayment -= PaymentCompleted;
		
		itemObjects[0].SetActive(false);
		itemObjects[1].SetActive(false);

		base.EndScreen ();
	}

	public override void FinishedEndScreen() {
		base.FinishedEndScreen();
	}
	
	public override void BtnPressed (string buttonName)
	{
		if (buttonName.Equals(string.Empty))
		{
			return;
		}
		
		if (buttonName.Equals("leftPressed"))
		{
			segmentedSelectedByButton(0);
			Singleton<AnalyticsManager>.Instance.currentScreen = AnalyticsManager.ScreenName.ShopBills;
		}
		else if (buttonName.Equals("centerPressed"))
		{
			segmentedSelectedByButton(0);
			Singleton<AnalyticsManager>.Instance.currentScreen = AnalyticsManager.ScreenName.ShopBills;
		}
		else if (buttonName.Equals("rightPressed"))
		{
			segmentedSelectedByButton(1);
			Singleton<AnalyticsManager>.Instance.currentScreen = AnalyticsManager.ScreenName.ShopGold;
		}

		// Checked before "free" because "freemium" also contains "free"; a "free-N" button never
		// becomes a pending purchase.
		if (buttonName.Contains ("freemium") || buttonName.Contains ("premium"))
		{
			string[] linesTypeCoin = buttonName.Split('-');
			int value = int.Parse(linesTypeCoin [1]);
			currentInAppSelected = buttonName;
		}
		else if (buttonName.Contains ("free"))
		{
			string[] linesTypeCoin = buttonName.Split('-');
			int value = int.Parse(linesTypeCoin [1]);
			if(value == 0) {
				Application.OpenURL("https://itunes.apple.com/app/idAPP_STORE_ID");
			}
			else if(value == 1) {
				Debug.Log("PlayerPrefs.GetInt(System.DateTime.Now.ToString(),0) " + PlayerPrefs.GetInt(System.DateTime.Now.ToString(),0));
				Debug.Log("Video Watched" + PlayerPrefs.GetInt("VideoWatched",0));
				string today = System.DateTime.Now.ToString("MM-dd-yy");
				string watched = PlayerPrefs.GetString("VideoWatchedDay",string.Empty);
				if(watched.Equals(today) && PlayerPrefs.GetInt("VideoWatched",0) == 5) {
				}
			}

		}
	}

	void segmentedSelectedByButton(int index)
	{
		if (index == segmentedSelected)
		{
			return;
		}
		
		segmentedSelected = index;
		
		// Springs the newly selected group to its resting position.
		SpringPanel.Begin (itemObjects[segmentedSelected], new Vector3 (0f, -30f, 0f), 10f);
		
		// MarkAsChanged below makes NGUI redraw both switch sprites with their new names.
		segmentedController[0].spriteName = segmentedSelected == 0 ? "switch_enabled" : "switch_disabled";
		segmentedController[1].spriteName = segmentedSelected == 1 ? "switch_enabled" : "switch_disabled";
		segmentedController[0].MarkAsChanged();
		segmentedController[1].MarkAsChanged();

		// The selected group fades in and the other fades out over 0.4 seconds.
		TweenAlpha.Begin(itemObjects[0], 0.4f, segmentedSelected == 0 ? 1f : 0f);
		TweenAlpha.Begin(itemObjects[1], 0.4f, segmentedSelected == 1 ? 1f : 0f);
	}


	public void UnityAdsCampaignsAvailable() {
		Debug.Log("ADS: CAMPAIGNS READY!");
		_campaignsAvailable = true;
	}
	
	public void UnityAdsVideoCompleted(string rewardItemKey, bool skipped) {
		Debug.Log("ADS: VIDEO COMPLETE : "+rewardItemKey + " - "+skipped);

		if(!skipped) {
			// Invoke finds the method by its name string, so renaming addPremiumCoin would stop
			// the reward without a compile error.
			Invoke("addPremiumCoin",0.4f);
		}
	}

	void addPremiumCoin () {
		Singleton<SingletonUserData>.Instance.addPremiumMoney(1,"VideoAds",false);
	}

}
