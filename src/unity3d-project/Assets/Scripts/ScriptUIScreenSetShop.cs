/*
 * Shows four fishing sets in a horizontally scrolled list and lets the player buy or equip the
 * selected one. Update turns the scroll offset into an index, and chooseElement then drives
 * ApplyDataToSelected, which refreshes labels, price, buttons and logo and has AssembleRod load a
 * matching 3D rod into the "Fishing Set" object that Update keeps turning. A purchase uses the
 * set's Bills price with free money or, when Bills is 0, its Golds price with premium money; it
 * stores "boughtset-<index>" in PlayerPrefs and raises bestSetBought, while a player who can't pay
 * gets a confirm alert handled by confirmClickAccepted or confirmClickCancelled. selectedElement,
 * oldselectedElement and clickedOnElement together decide when the buttons are rebuilt.
 */
using UnityEngine;

public class ScriptUIScreenSetShop : AbstractScreenMenu
{
    public UIScrollView scrollViewElements;

    private Transform offsetScrollTransform;
    /// <summary>
    /// Index 0..3 of the set shown; -1 until the first chooseElement, and Update does nothing while
    /// it is -1.
    /// </summary>
    private int selectedElement = -1;
    /// <summary>
    /// Set whose buttons were last built; setting it to -1 lets manageButtonsBySelectedSet rebuild
    /// them.
    /// </summary>
    private int oldselectedElement = -1;
    /// <summary>
    /// Scroll distance per set; Update divides the panel offset by it to get the index.
    /// </summary>
    public float scrollViewSizeEachElements = 100f;

    public GameObject[] elementsButton;
    public UILabel labelTension;
    public UILabel labelStrength;
    public UILabel labelAttraction;
    public UILabel labelGrip;
    public UILabel labelRodName;
    /// <summary>
    /// Labels for the tension and strength difference between the selected set and the equipped
    /// one.
    /// </summary>
    public UILabel[] labelParams2;

    public GameObject buttonsGroup;
    public GameObject equipButton, equipedButton, buyButton, buyButtonPremium;

    public Camera camera3DGui;
    FishingSet fishingSet;
    /// <summary>
    /// Degrees per second that the assembled set turns about its up axis.
    /// </summary>
    public float speedRotation = 35.6f;

    public UITexture logoSetSprite;

    /// <summary>
    /// Set by a "buy-&lt;n&gt;" press and cleared by chooseElement; while true, Update doesn't
    /// follow the scroll.
    /// </summary>
    public bool clickedOnElement;
    /// <summary>
    /// True between BeginScreen and EndScreen.
    /// </summary>
    bool isCurrentScene = false;

    /// <summary>
    /// Transform of the "Fishing Set" object, cached by AssembleRod.
    /// </summary>
    Transform mTransform1;
    private bool showingAlert;
    /// <summary>
    /// In-app product index waiting for a payment result; -1 when none is pending.
    /// </summary>
    int indexCurrentInApp = -1;

    // Use this for initialization
    void Awake()
    {
        offsetScrollTransform = scrollViewElements.panel.transform;
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (!isCurrentScene)
        {
            return;
        }
        // Nothing follows the scroll while a press is being handled or before the first selection.
        if (clickedOnElement || selectedElement == -1)
            return;

        // Only the distance counts, e.g. offset -230 with 100 per element gives round(2.3) = 2;
        // chooseElement ignores results above 3.
        float Xpos = offsetScrollTransform.localPosition.x;

        Xpos = Mathf.Abs(Xpos);

        // provides value to which icon are we in now
        int sizeCategories = (int)Mathf.Round(Xpos / scrollViewSizeEachElements);

        chooseElement(sizeCategories);

        // Turns only after AssembleRod has found the set object.
        if (mTransform1 != null)
            mTransform1.Rotate(Vector3.up, Time.deltaTime * speedRotation);
    }

    public override void BeginScreen()
    {
        isCurrentScene = true;

        base.BeginScreen();

        // The 3D camera is reset and shown; chooseElement(0) then applies the first set unless it
        // is already selected.
        camera3DGui.transform.localPosition = Vector3.zero;
        camera3DGui.gameObject.SetActive(true);
        chooseElement(0);

        // Button group position per device type; other devices keep the position from the scene.
        if (Singleton<ScriptUIAnimationsSingleton>.Instance.isIPad())
        {
            buttonsGroup.transform.localPosition = new Vector3(-50, 111, 0);
        }
        else if (Singleton<ScriptUIAnimationsSingleton>.Instance.isObseletIPhone())
        {
            buttonsGroup.transform.localPosition = new Vector3(-27, 119, 0);
        }
    }

    /// <summary>
    /// Maps the set number to rod type and model: even gives Lure set/2, odd gives Float set/2 + 1,
    /// so elements 0..3 (passed as 1..4) give Float 1, Lure 1, Float 2 and Lure 2.
    /// </summary>
    void AssembleRod(int set)
    {
        // The scene object is looked up lazily; if it is missing nothing is built, and the next
        // call looks again.
        if (fishingSet == null)
        {
            GameObject go = GameObject.Find("Fishing Set");
            if (go == null)
            {
                return;
            }
            fishingSet = go.GetComponent<FishingSet>();
            mTransform1 = fishingSet.gameObject.transform;
        }

        FishingSet.RodType rodType;
        int n;

        if (set % 2 == 0)
        {
            rodType = FishingSet.RodType.Lure;
            n = set / 2;
        }
        else
        {
            rodType = FishingSet.RodType.Float;
            n = set / 2 + 1;
        }

        fishingSet.LoadSet(rodType, n);

        // All four parts are reset to level 0.
        int lvl = 0;

        fishingSet.ChangeRodLevelTo(lvl);
        fishingSet.ChangeReelLevelTo(lvl);
        fishingSet.ChangeLineLevelTo(lvl);
        fishingSet.ChangeRingLevelTo(lvl);
        Debug.Log("FOUND!!!! " + fishingSet);
    }

    public override void EndScreen()
    {
        isCurrentScene = false;
        camera3DGui.gameObject.SetActive(false);
        base.EndScreen();
    }

    public override void FinishedEndScreen()
    {
        base.FinishedEndScreen();
    }

    public override void BtnPressed(string buttonName)
    {
        if (buttonName == string.Empty)
        {
            return;
        }
        else if (buttonName.Contains("buy"))
        {
            string[] stringsOfBox = buttonName.Split('-');

            int i = int.Parse(stringsOfBox[1]);

            clickedOnElement = true;
            oldselectedElement = -1;
            chooseElement(i);
        }
        else if (buttonName == "makePaymentSet")
        {
            int price = 200;

            price = Singleton<SetsManager>.Instance.FishingSets[selectedElement].Bills;

            Debug.Log("price " + price + " " + selectedElement);

            // Bills above 0 with enough free money buys; Bills above 0 without enough opens the
            // alert; Bills of 0 moves on to the Golds price.
            if (price != 0 && Singleton<SingletonUserData>.Instance.currentFreeMoney >= price)
            {
                Singleton<AnalyticsManager>.Instance.TrackItemBuy(
                        "rod",
                        Singleton<SetsManager>.Instance.FishingSets[selectedElement].NameOfSet.Replace(" ", "_"),
                        0,
                AnalyticsManager.TransactionReceivedProduct.VirtualFreemiumCurrency,
                        price
                    );

                Singleton<SingletonUserData>.Instance.addFreeMoney(-price, "Buy set " +
                    selectedElement + " by " + price + " bills", false);

                // bestSetBought keeps the highest NumberOfSet bought so far.
                Singleton<SingletonUserData>.Instance.bestSetBought = System.Math.Max(
                                                                              Singleton<SingletonUserData>.Instance.bestSetBought,
                                                                              Singleton<SetsManager>.Instance.FishingSets[selectedElement].NumberOfSet
                                                                          );

                // The bought flag is stored encrypted; manageButtonsBySelectedSet reads it back
                // with DecryptInt.
                PlayerPrefs.SetString("boughtset-" + selectedElement, Utils.Encrypt("1"));
                PlayerPrefs.Save();

                // Clearing both lets manageButtonsBySelectedSet rebuild the buttons, which now
                // show Equip.
                oldselectedElement = -1;
                clickedOnElement = false;

                manageButtonsBySelectedSet();
            }
            else if (price != 0)
            {
                string alert = Localization.instance.Get("GoToShop2");
                showingAlert = true;
                // The 3D camera is hidden while the alert is up; cancelling shows it again, and
                // accepting moves to the coin screen.
                camera3DGui.gameObject.SetActive(false);
                ScriptUIAnimationsSingleton.Instance.mainWhiteBar.GetComponent<RedBarParentManager>().componentAlert.showAlertConfirmComponent(ConfirmComponent.Type.Confirm, alert, this);
            }
            else if (price == 0)
            {

                // Golds of 0, or too little premium money, opens the premium alert instead.
                price = Singleton<SetsManager>.Instance.FishingSets[selectedElement].Golds;

                if (price != 0 && Singleton<SingletonUserData>.Instance.currentPremiumMoney >= price)
                {
                    Singleton<AnalyticsManager>.Instance.TrackItemBuy(
                        "rod",
                        Singleton<SetsManager>.Instance.FishingSets[selectedElement].NameOfSet.Replace(" ","_"),
                        0,
                        AnalyticsManager.TransactionReceivedProduct.VirtualPremiumCurrency,
                        price
                        );

                    Singleton<SingletonUserData>.Instance.addPremiumMoney(-price, "Buy set " +
                        selectedElement + " by " + price + " golds", false);
                    Singleton<SingletonUserData>.Instance.bestSetBought = System.Math.Max(
                                                                                  Singleton<SingletonUserData>.Instance.bestSetBought,
                                                                                  Singleton<SetsManager>.Instance.FishingSets[selectedElement].NumberOfSet
                                                                              );
                    PlayerPrefs.SetString("boughtset-" + selectedElement, Utils.Encrypt("1"));
                    PlayerPrefs.Save();

                    oldselectedElement = -1;
                    clickedOnElement = false;

                    manageButtonsBySelectedSet();
                }
                else
                {
                    string alert = Localization.instance.Get("GoToShop2P");
                    showingAlert = true;
                    camera3DGui.gameObject.SetActive(false);
                    ScriptUIAnimationsSingleton.Instance.mainWhiteBar.GetComponent<RedBarParentManager>().componentAlert.showAlertConfirmComponent(ConfirmComponent.Type.Confirm, alert, this);
                }
            }
        }
        else if (buttonName == "equipSet")
        {
            // Equipping only stores the index; the rebuild that follows shows the equipped state.
            Singleton<SingletonUserData>.Instance.currentSetEquipped = selectedElement;

            Singleton<AnalyticsManager>.Instance.TrackEvent("accesoryEquip", null);

            manageButtonsBySelectedSet();
        }
    }

    void confirmClickAccepted()
    {
        // Opens the coin screen with "ScreenShop" as the back destination and clears showingAlert.
        ScriptUIAnimationsSingleton.Instance.backdestiny = "ScreenShop";
        ScriptUIAnimationsSingleton.Instance.SetCurrentScreen("ScreenCoin", false);
        showingAlert = false;
    }

    void confirmClickCancelled()
    {
        // Clears showingAlert and shows the 3D camera that was hidden when the alert opened.
        showingAlert = false;
        camera3DGui.gameObject.SetActive(true);
    }

    void chooseElement(int element)
    {
        // Only indices 0..3 are accepted, matching the four logos in changeLogoSprite.
        if (element < 0 || element > 3)
        {
            return;
        }

        // Choosing the current set again only clears clickedOnElement, so Update's per-frame calls
        // with an unchanged index do no further work.
        if (element == selectedElement)
        {
            clickedOnElement = false;
            return;
        }

        selectedElement = element;

        Debug.Log("chooseElement " + selectedElement);

        ApplyDataToSelected();
        clickedOnElement = false;
    }

    void ApplyDataToSelected()
    {
        // Stat labels become transparent at once, get new text, then fade in over 0.3 s after 0.2
        // s.
        TweenAlpha tweenAlp = TweenAlpha.Begin(labelTension.gameObject, 0f, 0f);
        tweenAlp.delay = 0f;
        tweenAlp = TweenAlpha.Begin(labelStrength.gameObject, 0f, 0f);
        tweenAlp.delay = 0f;
        tweenAlp = TweenAlpha.Begin(labelAttraction.gameObject, 0f, 0f);
        tweenAlp.delay = 0f;
        tweenAlp = TweenAlpha.Begin(labelGrip.gameObject, 0f, 0f);
        tweenAlp.delay = 0f;

        Sets set = Singleton<SetsManager>.Instance.FishingSets[selectedElement];
        labelTension.text = "" + set.GetInitialTension();
        labelStrength.text = "" + set.GetInitialStrength() + "%";
        labelGrip.text = "" + set.GetInitialGrip();

        labelRodName.text = set.NameOfSet;

        tweenAlp = TweenAlpha.Begin(labelTension.gameObject, 0.3f, 1f);
        tweenAlp.delay = 0.2f;
        tweenAlp = TweenAlpha.Begin(labelStrength.gameObject, 0.3f, 1f);
        tweenAlp.delay = 0.2f;
        tweenAlp = TweenAlpha.Begin(labelAttraction.gameObject, 0.3f, 1f);
        tweenAlp.delay = 0.2f;
        tweenAlp = TweenAlpha.Begin(labelGrip.gameObject, 0.3f, 1f);
        tweenAlp.delay = 0.2f;

        // The price shown is Bills, or Golds when Bills is 0; both buy buttons get this number,
        // and manageButtonsBySelectedSet shows only the matching one.
        int price = Singleton<SetsManager>.Instance.FishingSets[selectedElement].Bills;
        if (price == 0)
        {
            price = Singleton<SetsManager>.Instance.FishingSets[selectedElement].Golds;
        }
        buyButton.transform.Find("Label").GetComponent<UILabel>().text = "" + price;
        buyButtonPremium.transform.Find("Label").GetComponent<UILabel>().text = "" + price;


        manageButtonsBySelectedSet();

        // Element k builds set k + 1.
        AssembleRod(selectedElement + 1);
        changeLogoSprite();
    }

    private void changeLogoSprite()
    {
        string nameSprite = string.Empty;

        int width = 0;
        int height = 0;

        // Each index has its own logo texture and pixel size; any other index leaves the logo
        // unchanged.
        if (selectedElement == 0)
        {
            nameSprite = "radeon";
            width = 176;
            height = 175;
        }
        else if (selectedElement == 1)
        {
            nameSprite = "whisper";
            width = 213;
            height = 177;
        }
        else if (selectedElement == 2)
        {
            nameSprite = "alligator";
            width = 234;
            height = 154;
        }
        else if (selectedElement == 3)
        {
            nameSprite = "spartan";
            width = 190;
            height = 156;
        }

        if (nameSprite != string.Empty)
        {
            TweenAlpha tweenAlp = TweenAlpha.Begin(logoSetSprite.gameObject, 0f, 0f);
            tweenAlp.delay = 0f;

            // Loaded from Resources by name, then resized and marked changed before the fade-in.
            logoSetSprite.mainTexture = Resources.Load<Texture>("Menu Prefabs/Set Logos/" + nameSprite);

            logoSetSprite.width = width;
            logoSetSprite.height = height;

            logoSetSprite.MarkAsChanged();

            tweenAlp = TweenAlpha.Begin(logoSetSprite.gameObject, 0.4f, 1f);
            tweenAlp.delay = 0.3f;
        }
    }

    private void manageButtonsBySelectedSet()
    {
        // Skips the rebuild, analytics event included, when a click reselects the set whose
        // buttons are already shown.
        if (clickedOnElement && oldselectedElement == selectedElement)
        {
            Debug.Log("manageButtonsBySelectedSet avoided " + selectedElement);
            return;
        }
        Debug.Log("manageButtonsBySelectedSet " + selectedElement);
        oldselectedElement = selectedElement;

        // Event name is "tienda_set_" plus the set name with spaces removed.
        Singleton<AnalyticsManager>.Instance.TrackGuiInteractor("tienda_set_" + Singleton<SetsManager>.Instance.FishingSets[selectedElement].NameOfSet.Replace(" ", string.Empty ));

        // Three states: equipped shows only the equipped marker and blanks the difference labels;
        // bought shows Equip and the differences; not bought shows the buy button for its currency
        // and the differences. Any other decrypted value changes nothing.
        if (selectedElement == Singleton<SingletonUserData>.Instance.currentSetEquipped)
        {
            equipedButton.SetActive(true);
            equipButton.SetActive(false);
            buyButton.SetActive(false);
            buyButtonPremium.SetActive(false);
            labelParams2[0].text = string.Empty;
            labelParams2[1].text = string.Empty;
        }
        else if (Utils.DecryptInt(PlayerPrefs.GetString("boughtset-" + selectedElement, Utils.Encrypt("0"))) == 1)
        {
            equipButton.SetActive(true);
            equipedButton.SetActive(false);
            buyButton.SetActive(false);
            buyButtonPremium.SetActive(false);
            manageValueIncrease();
        }
        else if (Utils.DecryptInt(PlayerPrefs.GetString("boughtset-" + selectedElement, Utils.Encrypt("0"))) == 0)
        {
            equipButton.SetActive(false);
            equipedButton.SetActive(false);
            buyButton.SetActive(true);
            buyButtonPremium.SetActive(true);

            int price = Singleton<SetsManager>.Instance.FishingSets[selectedElement].Bills;

            // A Bills price above 0 shows the free-money button; a Bills price of 0 shows the
            // premium one.
            buyButton.SetActive(!(price == 0));
            buyButtonPremium.SetActive(price == 0);


            manageValueIncrease();
        }
    }

    /// <summary>
    /// Differences in initial tension and strength against the equipped set; e.g. equipped tension
    /// 10 and selected 14 gives "+4" in the fixed RGB colour, while zero or less shows in red with
    /// the number's own sign.
    /// </summary>
    void manageValueIncrease()
    {
        float currentSetTension = Singleton<SetsManager>.Instance.FishingSets[Singleton<SingletonUserData>.Instance.currentSetEquipped].GetInitialTension();
        float currentSetStrength = Singleton<SetsManager>.Instance.FishingSets[Singleton<SingletonUserData>.Instance.currentSetEquipped].GetInitialStrength();



        float futureSetTension = Singleton<SetsManager>.Instance.FishingSets[selectedElement].GetInitialTension() - currentSetTension;
        float futureSetStrength = Singleton<SetsManager>.Instance.FishingSets[selectedElement].GetInitialStrength() - currentSetStrength;

        if (futureSetTension > 0)
        {
            labelParams2[0].color = new Color(0.39607844f, 0.61960787f, 0.3254902f);
            labelParams2[0].text = "+" + futureSetTension + "";
        }
        else
        {
            labelParams2[0].color = Color.red;
            labelParams2[0].text = "" + futureSetTension + "";
        }

        if (futureSetStrength > 0)
        {
            labelParams2[1].color = new Color(0.39607844f, 0.61960787f, 0.3254902f);
            labelParams2[1].text = "+" + futureSetStrength + "";
        }
        else
        {
            labelParams2[1].color = Color.red;
            labelParams2[1].text = "" + futureSetStrength + "";
        }
    }

    /// <summary>
    /// Scans relationPremiumInapps from index 0 for the first entry that is at least needed.
    /// </summary>
    void showAlertToBuyPremium(int needed)
    {
        bool founded = false;
        int i = 0;

        while (!founded)
        {
            if (needed <= Singleton<SingletonInAppManager>.Instance.relationPremiumInapps[i])
            {
                founded = true;
            }
            else
            {
                i++;
            }
        }
    }



    /// <summary>
    /// Unsubscribes itself, and on a completed payment with a pending product credits premium coins
    /// and retries the set purchase; the pending index is cleared in every case.
    /// </summary>
    void PaymentCompletedPremium(PaymentState status)
    {
        Singleton<SingletonInAppManager>.Instance.NotifyDelegatesAboutPayment -= new SingletonInAppManager.SingletonInAppManagerDelegate(PaymentCompletedPremium);
        if (status == PaymentState.Completed && indexCurrentInApp != -1)
        {
            Singleton<SingletonInAppManager>.Instance.addPremiumCoinsByInApp(indexCurrentInApp);
            BtnPressed("makePaymentSet");
        }
        indexCurrentInApp = -1;
    }

    /// <summary>
    /// Scans relationFreemiumInapps from index 0 for the first entry that is at least needed.
    /// </summary>
    void showAlertToBuyFreemium(int needed)
    {
        bool founded = false;
        int i = 0;

        while (!founded)
        {
            if (needed <= Singleton<SingletonInAppManager>.Instance.relationFreemiumInapps[i])
            {
                founded = true;
            }
            else
            {
                i++;
            }
        }
    }

    /// <summary>
    /// On a completed payment with a pending product, credits freemium coins and retries the set
    /// purchase; the pending index is cleared in every case.
    /// </summary>
    void PaymentCompletedFreemium(PaymentState status)
    {
        Singleton<SingletonInAppManager>.Instance.NotifyDelegatesAboutPayment -= new SingletonInAppManager.SingletonInAppManagerDelegate(PaymentCompletedPremium);
        if (status == PaymentState.Completed && indexCurrentInApp != -1)
        {
            Singleton<SingletonInAppManager>.Instance.addFreemiumCoinsByInApp(indexCurrentInApp);
            BtnPressed("makePaymentSet");
        }
        indexCurrentInApp = -1;
    }
}
