/*
 * Drives the equipment upgrade screen: it shows a slowly turning 3D model of the equipped fishing
 * set, lets the player pick a part by scrolling or by button, previews that part's next level and
 * its price, and buys the upgrade with bills or gold after a confirmation alert. BeginScreen
 * builds the model and selects part 0. After that, Update turns the models, eases the 3D camera
 * toward the selected part and reads the scroll offset each frame to change the selection.
 * manageUpdatePartsButton is the single place where labels, preview model and price buttons are
 * rebuilt. Purchases pass through upgradeSelectedPart, the alert callbacks and upgradeInTwoSteps,
 * which share the _selectedPart, _usingPremium, showingAlert and goToShopNeeded fields.
 */
using UnityEngine;

public class ScriptUIUpgradeScreen : AbstractScreenMenu {

	/// <summary>
	/// Picks the camera target in Update. manageUpdatePartsButton maps the integer part index onto
	/// it: 0 rod, 1 reel, 2 fishing line, 3 rings, 5 sonar. No index maps to _Lure.
	/// </summary>
	public enum SelectedPart{
		_Rod,
		_Reel,
		_Rings,
		_Fishingline,
		_Sonar,
		_Lure
	}
	public UITexture logoSetSprite;
	public Camera camera3DGui;
	public GameObject camera3DGuiGameObject;
	public UIScrollView scrollViewParts;
	public GameObject buttonUpgrade;
	public GameObject buttonUpgradePremium;
	public UILabel buttonUpgradeLabel;
	public UILabel buttonUpgradePremiumLabel;

	public GameObject rodGameObject, reelGameObject, stringGameObject;
	public UISprite spriteBatterLevel;
	public Material[] materialRods;
	public Material[] materialReels;
	public FishingSet fishingSet;
	public float speedRotation = 35.6f;
	/// <summary>
	/// Width of one part in the scroll view, in its local units; Update divides the scroll offset
	/// by it to get the index of the centred part.
	/// </summary>
	public float scrollViewSizeEachElements = 100;

	/// <summary>
	/// Cached transform of fishingSet, set in Awake and turned every frame while the screen is
	/// active.
	/// </summary>
	private Transform mTransform1;
	private Transform mTransform1Lure;
	private Transform mTransform1Sonar;
	public UILabel[] labelParams, labelParams2;


	private int[] upgradeRod = {13,5};
	private int[] upgradeReel = {2,9};
	private int[] upgradeString = {2,6};

	private GameObject lureSet;
	public GameObject sonarObject;
	public UILabel labelSetName;
	public GameObject buttonsGroup;
	private Transform offsetScrollTransform;
	/// <summary>
	/// Index of the in-app product whose payment is pending; -1 means none, and the payment
	/// callbacks reset it to -1.
	/// </summary>
	private int indexCurrentInApp = -1;

	public Transform fishingLineCameraTransform;
	public Transform reelCameraTransform;
	public Transform ringsCameraTransform;
	private Transform camera3dGuiTransform;
	/// <summary>
	/// Enum form of the selection, used only to choose the camera target; _selectedPart holds the
	/// integer index that the rest of the logic uses.
	/// </summary>
	private SelectedPart selectedPart;
	private Vector3 targetPosition;
	/// <summary>
	/// Starts at -1 so that the first manageUpdatePartsButton call never hits its same-index early
	/// return.
	/// </summary>
	private int _selectedPart = -1;
	public GameObject levelGameObject;
	public UILabel labelLevels;
	/// <summary>
	/// Set true by BeginScreen and false by EndScreen; Update does nothing while it is false.
	/// </summary>
	private bool isCurrentScene;
	/// <summary>
	/// True while a confirm alert is on screen; it keeps Update from turning the 3D camera back on
	/// over the alert.
	/// </summary>
	private bool showingAlert;
	private bool _usingPremium;
	/// <summary>
	/// Tells confirmClickAccepted whether the open alert was the not-enough-money prompt (go to the
	/// coin screen) or a real purchase confirmation.
	/// </summary>
	private bool goToShopNeeded;

	/// <summary>
	/// Caches transforms and objects that Update reads every frame. The rod is the default camera
	/// target until a part is chosen.
	/// </summary>
	void Awake(){
		mTransform1 = fishingSet.transform;
		camera3dGuiTransform = camera3DGui.transform;
		// Overwrites any value assigned in the inspector with the camera's own GameObject, so the
		// two always refer to the same object.
		camera3DGuiGameObject = camera3DGui.gameObject;
		selectedPart = SelectedPart._Rod;
		offsetScrollTransform = scrollViewParts.transform;
	}

	void Start(){
		// Keeps the 3D camera hidden until the screen is entered; BeginScreen and Update turn it
		// on later.
		camera3DGuiGameObject.SetActive(false);
	}

	void Update () {
		int indexCurrentPart;
		float offsetScroll;

		// The screen stays loaded while other screens are shown, so all per-frame work is skipped
		// unless BeginScreen has run and EndScreen has not.
		if(!isCurrentScene){
			return;
		}
			
		// Rotate with only an axis and angle works in local space, so the set turns about its own
		// up axis at speedRotation degrees per second.
		mTransform1.Rotate(Vector3.up,Time.deltaTime * speedRotation);

		// The lure is turned by adding to its local Euler z angle instead of calling Rotate, so it
		// spins about its local z axis at the same rate.
		if(lureSet != null){
			if(mTransform1Lure==null){
				mTransform1Lure = lureSet.transform;
			}
			Vector3 newAngle  = mTransform1Lure.localRotation.eulerAngles;
			newAngle.z += Time.deltaTime * speedRotation;
			mTransform1Lure.localRotation = Quaternion.Euler(newAngle);
		}

		if(sonarObject != null){
			if(mTransform1Sonar == null){
				mTransform1Sonar = sonarObject.transform;
			}
			mTransform1Sonar.Rotate(Vector3.up,Time.deltaTime * speedRotation);
		}

		// The 3D camera comes back on by itself once no tutorial is showing and no alert is open;
		// upgradeSelectedPart turns it off for alerts.
		if(!Singleton<SingletonTutorialManager>.Instance.showingTutorial){
			if(!camera3DGuiGameObject.activeSelf && !showingAlert)
			camera3DGuiGameObject.SetActive(true);

		}

		
		// Rod, sonar and lure use the camera's home position (local zero); the reel, rings and
		// line each have a marker transform whose local position is the close-up camera spot.
		switch (selectedPart) {
		case SelectedPart._Rod:
		case SelectedPart._Sonar:
		case SelectedPart._Lure:
			targetPosition = Vector3.zero;
			break;
		case SelectedPart._Reel:
			targetPosition = reelCameraTransform.localPosition;
			break;
		case SelectedPart._Rings:
			targetPosition = ringsCameraTransform.localPosition;
			break;
		case SelectedPart._Fishingline:
			targetPosition = fishingLineCameraTransform.localPosition;
			break;
		default :
			targetPosition = Vector3.zero;
			break;
		}
		// Passing Time.deltaTime as the blend factor moves the camera a fixed fraction of the
		// remaining distance each frame, which gives an ease-out. At 60 fps about 1.7% of the gap
		// closes per frame.
		camera3dGuiTransform.localPosition = Vector3.Lerp (camera3dGuiTransform.localPosition, targetPosition, Time.deltaTime);

		// The offset is made absolute because the list scrolls in the negative x direction. For
		// example, x = -230 with 100 per element gives 2.3, which rounds to index 2, the fishing
		// line.
		offsetScroll = offsetScrollTransform.localPosition.x;
		offsetScroll = Mathf.Abs (offsetScroll);
		indexCurrentPart = (int)Mathf.Round (offsetScroll / scrollViewSizeEachElements);
		// Index 4 has no case in manageUpdatePartsButton. avoidUpgrade hides both buttons for it,
		// and selectedPart keeps its previous value. Because of the same-index guard, this call
		// does real work only when the centred part changes.
		if (indexCurrentPart >= 0 && indexCurrentPart <= 5) {
			manageUpdatePartsButton (indexCurrentPart);
		}
	}
		
	/// <summary>
	/// isCurrentScene is set before base.BeginScreen so that Update is already live while the base
	/// class shows the screen. The 3D camera starts hidden while a tutorial is running.
	/// </summary>
	public override void BeginScreen(){

		isCurrentScene = true;
		base.BeginScreen();
		Singleton<AnalyticsManager>.Instance.currentScreen = AnalyticsManager.ScreenName.Upgrade;
		camera3DGui.gameObject.SetActive(!Singleton<SingletonTutorialManager>.Instance.showingTutorial);

		// LoadSonar looks the sonar up by name if it is unassigned and shows it; UnloadSonar hides
		// it straight away. The net result is a resolved sonarObject that is hidden and a visible
		// fishing set.
		LoadSonar();
		UnloadSonar();
		// AssembleRod takes a 1-based set number, so the 0-based equipped index is shifted by one
		// here.
		AssembleRod(Singleton<SingletonUserData>.Instance.currentSetEquipped+1);
		restoreOldParts();
		showValuesFromUser();
		// Springs the scroll view back to its start. manageUpdatePartsButton(0) then selects the
		// rod directly, because the scroll position only reaches zero over the following frames.
		SpringPanel.Begin(scrollViewParts.gameObject, Vector3.zero, 8.0f);
		manageUpdatePartsButton(0);
		changeLogoSprite();

		// Device-specific positions for the button group and level badge;
		// manageButtonPriceByUpgrades sets the button group position again on each selection.
		if(Singleton<ScriptUIAnimationsSingleton>.Instance.isIPad()){
			buttonsGroup.transform.localPosition = new Vector3(-11.6f, 222f, 0f);
			levelGameObject.transform.localPosition = new Vector3(173.4f, 94f, 0f);
		}else if(Singleton<ScriptUIAnimationsSingleton>.Instance.isObseletIPhone()){
			buttonsGroup.transform.localPosition = new Vector3(-40.4f, 258f, 0f);
			levelGameObject.transform.localPosition = new Vector3(200, 94f, 0f);
		}
	}

	/// <summary>
	/// Writes the equipped set's current stats into labelParams 0 to 3: tension, strength with a
	/// percent sign, attraction with an x suffix, and sonar seconds.
	/// </summary>
	private void showValuesFromUser(){
		labelParams[0].text = Singleton<SetsManager>.Instance.GetCurrentTension().ToString("F1");
		labelParams[1].text = Singleton<SetsManager>.Instance.GetCurrentStrength().ToString("F1") + "%";
		labelParams[2].text = Singleton<SetsManager>.Instance.GetCurrentAttraction().ToString("F0")+"x";	
		labelParams[3].text = Singleton<SingletonUserData>.Instance.SonarRemainingTime.ToString("F0")+"s";
	
		// Fill fraction of the battery sprite, for example 30 s left of a 60 s capacity gives 0.5.
		float percentageBar = Singleton<SingletonUserData>.Instance.SonarRemainingTime/Singleton<SingletonUserData>.Instance.sonarMAXCapacity;
		spriteBatterLevel.fillAmount = percentageBar;

		Sets s = Singleton<SetsManager>.Instance.FishingSets[Singleton<SingletonUserData>.Instance.currentSetEquipped];
		labelSetName.text = s.NameOfSet;
	}

	/// <summary>
	/// Hides the sonar, lure and 3D camera and shows the plain fishing set again before handing
	/// over to the base class, so the shared model is left in its default state.
	/// </summary>
	public override void EndScreen(){
		isCurrentScene = false;
		sonarObject.SetActive(false);
		fishingSet.gameObject.SetActive(true);

		if(lureSet!=null){
			lureSet.SetActive(false);
		}
		camera3DGui.gameObject.SetActive(false);
		base.EndScreen();
	}

	/// <summary>
	/// Button names containing "update" carry the part index after a dash, for example "update-3"
	/// selects the rings; the text after the first '-' must parse as an integer.
	/// </summary>
	public override void BtnPressed(string name){

		base.BtnPressed(name);

		if(name.Contains("update")){
			string[] stringResult;
			int indexSelected;
			stringResult = name.Split('-');
			indexSelected = int.Parse(stringResult[1]);
			manageUpdatePartsButton(indexSelected);
		}else if(name == "upgradePart"){
			upgradeSelectedPart(false);
		}else if(name == "upgradePartPremium"){
			upgradeSelectedPart(true);
		}
	}

	/// <summary>
	/// Undoes the sonar preview colouring from manageUpdatePartsButton and rewrites the labels with
	/// the saved values.
	/// </summary>
	private void restoreLabels(){
		labelParams[0].color = Color.white;
		labelParams[1].color = Color.white;
		labelParams[2].color = Color.white;
		labelParams[3].color = Color.white;
		showValuesFromUser();
	}

	/// <summary>
	/// Rebuilds the screen for part index: it resets labels and the preview model to the saved
	/// state, hides the buttons if the part cannot be upgraded, and otherwise shows next-level
	/// bonuses, prices, a preview of the next level and the level badge. Returns at once when index
	/// is already selected, which keeps the per-frame call from Update cheap.
	/// </summary>
	private void manageUpdatePartsButton(int index){

		if(_selectedPart == index){
			return;
		}
		Debug.Log("manageUpdatePartsButton "+_selectedPart + " "+ index);
		restoreLabels();
		_selectedPart = index;
		switch(_selectedPart)
		{
		case 0 :
			selectedPart = SelectedPart._Rod;
			Singleton<AnalyticsManager>.Instance.TrackGuiInteractor("tienda_upgrade_rod");
			break;
		case 1 :
			selectedPart = SelectedPart._Reel;
			Singleton<AnalyticsManager>.Instance.TrackGuiInteractor("tienda_upgrade_reel");
			break;
		case 2:
			selectedPart = SelectedPart._Fishingline;
			Singleton<AnalyticsManager>.Instance.TrackGuiInteractor("tienda_upgrade_fishing_line");
			break;			
		case 3:
			selectedPart = SelectedPart._Rings;
			Singleton<AnalyticsManager>.Instance.TrackGuiInteractor("tienda_upgrade_rings");
			break;	
		case 5 :
			Singleton<AnalyticsManager>.Instance.TrackGuiInteractor("tienda_upgrade_sonar");
			selectedPart = SelectedPart._Sonar;
			break;
		}
		// Resets every part to its saved level and hides the bonus labels and the lure and sonar
		// models, so only the part chosen below shows its next-level preview.
		restoreOldParts();
		// Maxed parts, a full sonar and index 4 hide both buttons and fade the level badge out.
		// The bonus labels stay at the zero alpha that restoreOldParts gave them.
		if(avoidUpgrade()){
			buttonUpgrade.SetActive(false);
			buttonUpgradePremium.SetActive(false);
			TweenAlpha.Begin(levelGameObject,0.2f,0).delay = 0.1f;
			return;
		}
		buttonUpgrade.SetActive(true);
		string level=null;
		if(_selectedPart == 0){
			selectedPart = SelectedPart._Rod;
			int upgrade = Singleton<SetsManager>.Instance.GetLevelRod(Singleton<SingletonUserData>.Instance.currentSetEquipped);
			// Stat arrays are indexed by level, so [upgrade+1] is the bonus of the next level. For
			// example, a rod at level 2 shows Tension[3] and Strength[3]. avoidUpgrade stops at
			// level 5, so the highest index read here is 5.
			float tension = Singleton<SetsManager>.Instance.FishingSets[Singleton<SingletonUserData>.Instance.currentSetEquipped].rod.Tension[upgrade+1];
			float strength = Singleton<SetsManager>.Instance.FishingSets[Singleton<SingletonUserData>.Instance.currentSetEquipped].rod.Strength[upgrade+1];
			labelParams2[0].text = "+"+tension.ToString();
			labelParams2[1].text = "+"+strength.ToString();
			TweenAlpha.Begin(labelParams2[0].gameObject,0.2f,1.0f);
			TweenAlpha.Begin(labelParams2[1].gameObject,0.2f,1.0f);
			manageButtonPriceByUpgrades(upgrade);
			// Shows the next level on the model only; the saved level changes in
			// upgradeInTwoSteps, and the next restoreOldParts call undoes this preview.
			fishingSet.ChangeRodLevelTo(upgrade+1);
			level = (upgrade+1) + "";
		}else if(_selectedPart == 1){
			selectedPart = SelectedPart._Reel;
			int upgrade = Singleton<SetsManager>.Instance.GetLevelReel(Singleton<SingletonUserData>.Instance.currentSetEquipped);
			float tension = Singleton<SetsManager>.Instance.FishingSets[Singleton<SingletonUserData>.Instance.currentSetEquipped].reel.Tension[upgrade+1];
			float strength = Singleton<SetsManager>.Instance.FishingSets[Singleton<SingletonUserData>.Instance.currentSetEquipped].reel.Strength[upgrade+1];
			labelParams2[0].text = "+"+tension.ToString();
			labelParams2[1].text = "+"+strength.ToString();
			TweenAlpha.Begin(labelParams2[0].gameObject,0.2f,1.0f).delay = 0.1f;
			TweenAlpha.Begin(labelParams2[1].gameObject,0.2f,1.0f).delay = 0.1f;
			manageButtonPriceByUpgrades(upgrade);
			fishingSet.ChangeReelLevelTo(upgrade+1);
			level = (upgrade+1)  + "";
		}else if(_selectedPart == 2){
			selectedPart = SelectedPart._Fishingline;
			int upgrade = Singleton<SetsManager>.Instance.GetLevelFishingLine(Singleton<SingletonUserData>.Instance.currentSetEquipped);
			float tension = Singleton<SetsManager>.Instance.FishingSets[Singleton<SingletonUserData>.Instance.currentSetEquipped].fishingLine.Tension[upgrade+1];
			labelParams2[0].text = "+"+tension.ToString();
			TweenAlpha.Begin(labelParams2[0].gameObject,0.2f,1.0f).delay = 0.1f;
			manageButtonPriceByUpgrades(upgrade);
			fishingSet.ChangeLineLevelTo(upgrade+1);
			level = (upgrade+1)  + "";
		}else if(_selectedPart == 3){
			Debug.Log("_selectedPart == 3");
			selectedPart = SelectedPart._Rings;
			int upgrade = Singleton<SetsManager>.Instance.GetLevelRings(Singleton<SingletonUserData>.Instance.currentSetEquipped);

			float strength = Singleton<SetsManager>.Instance.FishingSets[Singleton<SingletonUserData>.Instance.currentSetEquipped].rings.Strength[upgrade+1];

			labelParams2[1].text = "+"+strength.ToString();
			TweenAlpha.Begin(labelParams2[1].gameObject,0.2f,1.0f).delay = 0.1f;
			manageButtonPriceByUpgrades(upgrade);
			fishingSet.ChangeRingLevelTo(upgrade+1);
			level = (upgrade+1)  + "";

		}else if(_selectedPart == 5){
			selectedPart = SelectedPart._Sonar;
			labelParams[3].text = Singleton<SingletonUserData>.Instance.sonarMAXCapacity.ToString()+"s";
			labelParams[3].color = labelParams2[1].color;
			TweenAlpha.Begin(labelParams[3].gameObject,0.2f,1.0f).delay = 0.1f;
			LoadSonar();
			// The argument is not used by manageButtonPriceByUpgrades; prices are read again from
			// the saved level of the selected part.
			manageButtonPriceByUpgrades(0);
		}

		// level is set only for the four levelled parts; the sonar and other indices fade the
		// level badge out.
		if(level!=null){
			labelLevels.text = Localization.instance.Get("LEVEL")+" "+level;
			// Alpha is set to 0 first so the badge fades in again from nothing, even when it was
			// already visible.
			TweenAlpha.Begin(levelGameObject,0,0);
			TweenAlpha.Begin(levelGameObject,0.2f,1.0f).delay = 0.1f;
		}else{
			TweenAlpha.Begin(levelGameObject,0.2f,0).delay = 0.1f;
		}

	}

	/// <summary>
	/// Fills the bills and gold buttons with the next-level price of the selected part and places
	/// the button group. A price of 0 or -1 hides its button. For example, a reel at level 1 reads
	/// Bills[2] and Golds[2]. The sonar refill is a fixed 10 gold, with no bills button. The labels
	/// written here are later parsed back as the amount to charge.
	/// </summary>
	private void manageButtonPriceByUpgrades(int upgrades){
		int billsPrice = 0;
		int goldPrice=0;
		bool sonarButtonNeeded = false;
		if(_selectedPart == 0){
			int levelRod = Singleton<SetsManager>.Instance.GetLevelRod(Singleton<SingletonUserData>.Instance.currentSetEquipped);
			billsPrice = Singleton<SetsManager>.Instance.FishingSets[Singleton<SingletonUserData>.Instance.currentSetEquipped].rod.Bills[levelRod+1];
			goldPrice = Singleton<SetsManager>.Instance.FishingSets[Singleton<SingletonUserData>.Instance.currentSetEquipped].rod.Golds[levelRod+1];
		}else if(_selectedPart == 1){
			int levelReel = Singleton<SetsManager>.Instance.GetLevelReel(Singleton<SingletonUserData>.Instance.currentSetEquipped);
			billsPrice = Singleton<SetsManager>.Instance.FishingSets[Singleton<SingletonUserData>.Instance.currentSetEquipped].reel.Bills[levelReel+1];
			goldPrice = Singleton<SetsManager>.Instance.FishingSets[Singleton<SingletonUserData>.Instance.currentSetEquipped].reel.Golds[levelReel+1];
		}else if(_selectedPart == 2){
			int levelFishingLine = Singleton<SetsManager>.Instance.GetLevelFishingLine(Singleton<SingletonUserData>.Instance.currentSetEquipped);
			billsPrice = Singleton<SetsManager>.Instance.FishingSets[Singleton<SingletonUserData>.Instance.currentSetEquipped].fishingLine.Bills[levelFishingLine+1];
			goldPrice = Singleton<SetsManager>.Instance.FishingSets[Singleton<SingletonUserData>.Instance.currentSetEquipped].fishingLine.Golds[levelFishingLine+1];
		}else if(_selectedPart == 3){
			int levelRings = Singleton<SetsManager>.Instance.GetLevelRings(Singleton<SingletonUserData>.Instance.currentSetEquipped);
			billsPrice = Singleton<SetsManager>.Instance.FishingSets[Singleton<SingletonUserData>.Instance.currentSetEquipped].rings.Bills[levelRings+1];
			goldPrice = Singleton<SetsManager>.Instance.FishingSets[Singleton<SingletonUserData>.Instance.currentSetEquipped].rings.Golds[levelRings+1];
		}else if(_selectedPart == 5){
			billsPrice = 0;
			sonarButtonNeeded = true;
			goldPrice = 10;
		}

		buttonUpgrade.SetActive(billsPrice!=0 && billsPrice!=-1);
		buttonUpgradePremium.SetActive(goldPrice!=0 && goldPrice!=-1);
		buttonUpgradeLabel.text = billsPrice.ToString();
		buttonUpgradePremiumLabel.text = goldPrice.ToString();

		// The sonar shows only the gold button, so the group is moved to a different spot; the
		// iPad and older iPhone branches below replace these positions.
		if(sonarButtonNeeded){
			buttonsGroup.transform.localPosition = new Vector3(228f,225f,0f);
		}else{
			buttonsGroup.transform.localPosition = new Vector3(112f,225f,0f);
		}
		if(Singleton<ScriptUIAnimationsSingleton>.Instance.isIPad()){
			if(sonarButtonNeeded){
				buttonsGroup.transform.localPosition = new Vector3(95.4f, 222f, 0f);
			}else{
				buttonsGroup.transform.localPosition = new Vector3(-11.6f, 222f, 0f);
			}	
		}else if(Singleton<ScriptUIAnimationsSingleton>.Instance.isObseletIPhone()){
			if(sonarButtonNeeded){
				buttonsGroup.transform.localPosition = new Vector3(144f, 220f, 0f);
			}else{
				buttonsGroup.transform.localPosition = new Vector3(36.6f, 220f, 0f);
			}	
		}
	}

	/// <summary>
	/// Puts the 3D model back to the saved levels of the equipped set, sets every bonus label's
	/// alpha to zero at once, and hides the lure and sonar models so the fishing set is shown.
	/// </summary>
	private void restoreOldParts(){
		int currentSetUsedIndex=Singleton<SingletonUserData>.Instance.currentSetEquipped+1;
		FishingSet.RodType type = currentSetUsedIndex%2==0?FishingSet.RodType.Lure:FishingSet.RodType.Float;
		int indexOfSet = currentSetUsedIndex%2==0?currentSetUsedIndex/2:(currentSetUsedIndex/2)+1;

		fishingSet.ChangeRodLevelTo(Singleton<SetsManager>.Instance.GetLevelRod(Singleton<SingletonUserData>.Instance.currentSetEquipped));

		fishingSet.ChangeReelLevelTo(Singleton<SetsManager>.Instance.GetLevelReel(Singleton<SingletonUserData>.Instance.currentSetEquipped));

		fishingSet.ChangeLineLevelTo(Singleton<SetsManager>.Instance.GetLevelFishingLine(Singleton<SingletonUserData>.Instance.currentSetEquipped));

		fishingSet.ChangeRingLevelTo(Singleton<SetsManager>.Instance.GetLevelRings(Singleton<SingletonUserData>.Instance.currentSetEquipped));




		UILabel[] labels = labelParams2;
		foreach(UILabel label in labels){
			TweenAlpha.Begin(label.gameObject,0f,0f).delay = 0f;
		}
		UnLoadLure();
		UnloadSonar();
	}



	/// <summary>
	/// Returns true when the selected part cannot be bought: a rod, reel, line or rings at level 5
	/// or above, a sonar already at full capacity, or index 4. Any other index returns false.
	/// </summary>
	private bool avoidUpgrade(){
		bool avoidUpgrade = false;
		if(_selectedPart == 0){
			avoidUpgrade = Singleton<SetsManager>.Instance.GetLevelRod(Singleton<SingletonUserData>.Instance.currentSetEquipped)>=5;
		}else if(_selectedPart == 1){
			avoidUpgrade = Singleton<SetsManager>.Instance.GetLevelReel(Singleton<SingletonUserData>.Instance.currentSetEquipped)>=5;
		}else if(_selectedPart == 2){
			avoidUpgrade = Singleton<SetsManager>.Instance.GetLevelFishingLine(Singleton<SingletonUserData>.Instance.currentSetEquipped)>=5;
		}else if(_selectedPart == 3){
			avoidUpgrade = Singleton<SetsManager>.Instance.GetLevelRings(Singleton<SingletonUserData>.Instance.currentSetEquipped)>=5;
		}
		else if(_selectedPart == 5){
			avoidUpgrade = Singleton<SingletonUserData>.Instance.SonarRemainingTime == Singleton<SingletonUserData>.Instance.sonarMAXCapacity;
		}else if(_selectedPart == 4){
			avoidUpgrade = true;
		}
		return avoidUpgrade;
	}

	/// <summary>
	/// Checks the price on the matching button label against the player's balance. If the balance
	/// is short, it opens a confirm alert offering the coin screen. Otherwise it opens the purchase
	/// confirmation. Either way the 3D camera is hidden and showingAlert is set so Update does not
	/// turn it back on, and the choice of currency is kept for the accept handler.
	/// </summary>
	private void upgradeSelectedPart(bool usingPremium){
		_usingPremium = usingPremium;
		ConfirmComponent cC;
		string textToConfirm;
		if(!usingPremium){
			// Compared with the bills label written by manageButtonPriceByUpgrades, so the check
			// uses the price currently shown on screen.
			if(Singleton<SingletonUserData>.Instance.currentFreeMoney < int.Parse(buttonUpgradeLabel.text)){	// NO HAY SUFICIENTES BILLETES- IR A LA TIENDA - PAGAR.
				textToConfirm = Localization.instance.Get("GoToShop");
				goToShopNeeded = true;
				showingAlert = true;
				camera3DGuiGameObject.SetActive(false);
				cC =Singleton<ScriptUIAnimationsSingleton>.Instance.mainWhiteBar.GetComponent<RedBarParentManager>().componentAlert;
				cC.showAlertConfirmComponent(ConfirmComponent.Type.Confirm, textToConfirm, this);
				return ;
			}
		}else{
			if(Singleton<SingletonUserData>.Instance.currentPremiumMoney < int.Parse(buttonUpgradePremiumLabel.text)){
				int needed = Mathf.Abs(int.Parse(buttonUpgradePremiumLabel.text) - Singleton<SingletonUserData>.Instance.currentPremiumMoney);
				textToConfirm = Localization.instance.Get("GoToShopP");
				goToShopNeeded = true;
				showingAlert = true;
				camera3DGuiGameObject.SetActive(false);
				cC =Singleton<ScriptUIAnimationsSingleton>.Instance.mainWhiteBar.GetComponent<RedBarParentManager>().componentAlert;
				cC.showAlertConfirmComponent(ConfirmComponent.Type.Confirm, textToConfirm, this);
				return ;
			}
		}

		string partToUpgrade=null;
		if(_selectedPart == 0){
			partToUpgrade = "Rod";
		}else if(_selectedPart == 1){
			partToUpgrade = "Reel";
		}else if(_selectedPart == 2){
			partToUpgrade = "String";
		}else if(_selectedPart == 3){
			partToUpgrade = "Rings";
		}else if(_selectedPart == 5){
			partToUpgrade = "Sonar";
		}
		// The localized part name is looked up from the key chosen above. Index 4 has no key
		// there, so it gets the multi-part text instead.
		textToConfirm = Localization.instance.Get("UpgradeTextConfirm") + " " + Localization.instance.Get(partToUpgrade).ToLower()+"?";
		if(_selectedPart==4){
			textToConfirm = Localization.instance.Get("UpgradeTextConfirmMulti");
		}
		showingAlert = true;
		camera3DGuiGameObject.SetActive(false);
		cC =Singleton<ScriptUIAnimationsSingleton>.Instance.mainWhiteBar.GetComponent<RedBarParentManager>().componentAlert;
		cC.showAlertConfirmComponent(ConfirmComponent.Type.Confirm, textToConfirm, this);
	}


	/// <summary>
	/// After the go-to-shop prompt it opens the coin screen with this screen as the back target.
	/// After a purchase confirmation it clears the alert, shows the 3D camera again and carries out
	/// the upgrade. goToShopNeeded is cleared in both cases.
	/// </summary>
	private void confirmClickAccepted(){
		if(goToShopNeeded){
			Singleton<ScriptUIAnimationsSingleton>.Instance.backdestiny = "ScreenUpgrade";
			Singleton<ScriptUIAnimationsSingleton>.Instance.SetCurrentScreen("ScreenCoin",false);
		}else{
			showingAlert = false;
			camera3DGuiGameObject.SetActive(true);
			upgradeInTwoSteps(_usingPremium);
		}
		goToShopNeeded = false;
	}

	/// <summary>
	/// Closes either kind of alert without buying, giving the 3D camera back to Update's normal
	/// handling.
	/// </summary>
	private void confirmClickCancelled(){
		showingAlert = false;
		goToShopNeeded = false;
		camera3DGuiGameObject.SetActive(true);
	}


	/// <summary>
	/// Charges the shown price by passing its negative to the money methods, saves the part's new
	/// level (or refills the sonar), and reports the upgrade to analytics with the currency and
	/// cost. The parts are tracked under the "rod" category with their own item names.
	/// </summary>
	void upgradeInTwoSteps(bool usingPremium){
		Debug.Log("upgradeInTwoSteps");
		if(!usingPremium){
			Singleton<SingletonUserData>.Instance.addFreeMoney(-int.Parse(buttonUpgradeLabel.text), "Upgrade Part "+_selectedPart +" by "+buttonUpgradeLabel.text+" bills", false);
		}else{
			Singleton<SingletonUserData>.Instance.addPremiumMoney(-int.Parse(buttonUpgradePremiumLabel.text), "Upgrade Part "+_selectedPart+ " by "+buttonUpgradePremiumLabel.text+ " golds", false);
		}
		// The cost is parsed from the same label that was charged, so the analytics value matches
		// the amount deducted.
		int costUpgrade = !usingPremium?int.Parse(buttonUpgradeLabel.text):int.Parse(buttonUpgradePremiumLabel.text);
		AnalyticsManager.TransactionReceivedProduct transactionType = !usingPremium?AnalyticsManager.TransactionReceivedProduct.Bills:AnalyticsManager.TransactionReceivedProduct.Gold;
		if(_selectedPart == 0){
			int upgrade = Singleton<SetsManager>.Instance.GetLevelRod(Singleton<SingletonUserData>.Instance.currentSetEquipped);

			Singleton<SetsManager>.Instance.SetLevelRod(Singleton<SingletonUserData>.Instance.currentSetEquipped, upgrade + 1);
			Singleton<SetsManager>.Instance.SaveLevelSets();
			Singleton<AnalyticsManager>.Instance.TrackItemUpgrade("rod","rod",upgrade+1,transactionType,costUpgrade);
		}else if(_selectedPart == 1){
			int upgrade = Singleton<SetsManager>.Instance.GetLevelReel(Singleton<SingletonUserData>.Instance.currentSetEquipped);

			Singleton<SetsManager>.Instance.SetLevelReel(Singleton<SingletonUserData>.Instance.currentSetEquipped, upgrade + 1);
			Singleton<SetsManager>.Instance.SaveLevelSets();
			Singleton<AnalyticsManager>.Instance.TrackItemUpgrade("rod","reel",upgrade+1,transactionType,costUpgrade);
		}else if(_selectedPart == 2){
			int upgrade = Singleton<SetsManager>.Instance.GetLevelFishingLine(Singleton<SingletonUserData>.Instance.currentSetEquipped);

			Singleton<SetsManager>.Instance.SetLevelFishingLine(Singleton<SingletonUserData>.Instance.currentSetEquipped, upgrade + 1);
			Singleton<SetsManager>.Instance.SaveLevelSets();
			Singleton<AnalyticsManager>.Instance.TrackItemUpgrade("rod","fishing_line",upgrade+1,transactionType,costUpgrade);
		}else if(_selectedPart == 3){
			int upgrade = Singleton<SetsManager>.Instance.GetLevelRings(Singleton<SingletonUserData>.Instance.currentSetEquipped);

			Singleton<SetsManager>.Instance.SetLevelRings(Singleton<SingletonUserData>.Instance.currentSetEquipped, upgrade + 1);
			Singleton<SetsManager>.Instance.SaveLevelSets();
			Singleton<AnalyticsManager>.Instance.TrackItemUpgrade("rod","rings",upgrade+1,transactionType,costUpgrade);
		}else if(_selectedPart == 5){
			Singleton<SingletonUserData>.Instance.SonarRemainingTime = Singleton<SingletonUserData>.Instance.sonarMAXCapacity;
		}
		// Selecting -1 first clears _selectedPart so that the same-index guard does not block the
		// refresh. Selecting the saved part again then redraws the prices, bonuses and preview for
		// the new level.
		int saveManagePart = _selectedPart;
		manageUpdatePartsButton(-1);
		manageUpdatePartsButton(saveManagePart);

	}



	/// <summary>
	/// Shows the lure model found by the name "Lure Set" and hides the fishing set. Set parity
	/// chooses the rod type: even numbers are Lure, odd numbers are Float. If no such object exists
	/// it returns without changing anything.
	/// </summary>
	private void LoadLure(int set, int level)
	{
		Debug.Log("Load Lure, "+set+" "+level);
		
		if(!lureSet)
		{
			GameObject actualLure = GameObject.Find("Lure Set");
			
			if(!actualLure)
				return;
			
			lureSet = actualLure;
		}
		
		FishingSet.RodType type = FishingSet.RodType.Float;
		int tempIndex=0;

		
		type = (set % 2 == 0)? FishingSet.RodType.Lure : FishingSet.RodType.Float;
		tempIndex = (set % 2 == 0)? set / 2: (set / 2) + 1;

		lureSet.SetActive(true);
		
		fishingSet.LoadLureOnShop(type, level);
		
		fishingSet.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Shows the fishing set again only if a lure object was ever found; if none was, the fishing
	/// set is left as it is.
	/// </summary>
	private void UnLoadLure()
	{
		if(lureSet)
		{
			lureSet.SetActive(false);
			fishingSet.gameObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// Looks the sonar up by the name "Sonar" when no reference is assigned, then shows it in place
	/// of the fishing set. If nothing is found, nothing changes.
	/// </summary>
	private void LoadSonar()
	{
		Debug.Log("Active sonar"+sonarObject);
		if(!sonarObject)
		{
			GameObject actualSonar = GameObject.Find("Sonar");
			
			if(!actualSonar)
				return;
			
			sonarObject = actualSonar;
		}
		sonarObject.SetActive(true);
		fishingSet.gameObject.SetActive(false);
	}
	
	private void UnloadSonar()
	{
		if(sonarObject)
		{
			sonarObject.SetActive(false);
			fishingSet.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Builds the model for a 1-based set number. Odd numbers are Float rods and even numbers are
	/// Lure rods, and the pair number is the index within the type: set 3 loads Float 2 and set 4
	/// loads Lure 2. Each part then gets its saved level, read with the 0-based set-1.
	/// </summary>
	private void AssembleRod(int set)
	{
		
		GameObject actualFishingSet;
		
		// Falls back to a scene lookup by the name "Fishing Set" when no FishingSet is assigned,
		// and returns without building anything if none is found.
		if(!fishingSet)
		{
			actualFishingSet = GameObject.Find("Fishing Set");
			
			if(!actualFishingSet)
				return;
			
			fishingSet = actualFishingSet.GetComponent<FishingSet>();
		}
		FishingSet.RodType type = FishingSet.RodType.Float;
		int tempIndex=0;
		
		type = (set % 2 == 0)? FishingSet.RodType.Lure : FishingSet.RodType.Float;
		tempIndex = (set % 2 == 0)? set / 2: (set / 2) + 1;
		fishingSet.LoadSet(type, tempIndex);
		fishingSet.ChangeRodLevelTo(Singleton<SetsManager>.Instance.GetLevelRod(set-1));
		
		fishingSet.ChangeReelLevelTo(Singleton<SetsManager>.Instance.GetLevelReel(set-1));
		
		fishingSet.ChangeLineLevelTo(Singleton<SetsManager>.Instance.GetLevelFishingLine(set-1));
		
		fishingSet.ChangeRingLevelTo(Singleton<SetsManager>.Instance.GetLevelRings(set-1));
		

	}

	/// <summary>
	/// Loads the logo texture and pixel size for equipped sets 0 to 3 from Resources. Any other
	/// index leaves the current logo untouched. The logo is hidden at once and fades in over 0.4 s
	/// after a 0.3 s delay.
	/// </summary>
	private void changeLogoSprite(){

		string pathSprite = string.Empty;
		int totalWidth = 0;
		int totalHeigth = 0;
		if(Singleton<SingletonUserData>.Instance.currentSetEquipped == 0){
			pathSprite = "radeon";
			totalWidth = 176;
			totalHeigth = 175;
		}else if(Singleton<SingletonUserData>.Instance.currentSetEquipped == 1){
			pathSprite = "whisper";
			totalWidth = 213;
			totalHeigth = 177;
		}else if(Singleton<SingletonUserData>.Instance.currentSetEquipped == 2){
			pathSprite = "alligator";
			totalWidth = 234;
			totalHeigth = 154;
		}else if(Singleton<SingletonUserData>.Instance.currentSetEquipped == 3){
			pathSprite = "spartan";
			totalWidth = 190;
			totalHeigth = 156;
		}
		if(pathSprite != string.Empty){
			TweenAlpha.Begin(logoSetSprite.gameObject,0,0).delay = 0f;
			logoSetSprite.mainTexture = Resources.Load<Texture>("Menu Prefabs/Set Logos/"+pathSprite);
			logoSetSprite.width = totalWidth;
			logoSetSprite.height = totalHeigth;
			// Marks the widget as changed so the new texture and size are redrawn.
			logoSetSprite.MarkAsChanged();
			TweenAlpha.Begin(logoSetSprite.gameObject,0.4f,1.0f).delay = 0.3f;
		}
	}


	/// <summary>
	/// Scans relationPremiumInapps from the start and stops at the first entry that is at least
	/// needed. For example, needed 120 with entries 50, 100, 250 stops at index 2.
	/// </summary>
	void showAlertToBuyPremium(int needed){
		bool foundSuitable = false;
		int index = 0;
		while(!foundSuitable){
			if(needed <= Singleton<SingletonInAppManager>.Instance.relationPremiumInapps[index] ){
				foundSuitable = true;
			}else{
				index ++;
			}
		}
	}
	
	/// <summary>
	/// Removes itself from the payment delegate first, so it runs once per subscription. A
	/// completed payment adds premium coins for the pending product, and the pending index is
	/// cleared whatever the outcome.
	/// </summary>
	void PaymentCompletedPremium(PaymentState status){
		Singleton<SingletonInAppManager>.Instance.NotifyDelegatesAboutPayment -=  PaymentCompletedPremium;
		
		if(status == PaymentState.Completed){
			if(indexCurrentInApp!= -1){
				Singleton<SingletonInAppManager>.Instance.addPremiumCoinsByInApp(indexCurrentInApp);
			}
		}
		indexCurrentInApp = -1;
	}
	

	/// <summary>
	/// Same search as the premium version, over relationFreemiumInapps.
	/// </summary>
	void showAlertToBuyFreemium(int needed){
		bool foundSuitable = false;
		int index = 0;
		while(!foundSuitable){
			if(needed <= Singleton<SingletonInAppManager>.Instance.relationFreemiumInapps[index] ){
				foundSuitable = true;
			}else{
				index ++;
			}
		}
	}
	
	/// <summary>
	/// Same single-use pattern as PaymentCompletedPremium, crediting freemium coins instead.
	/// </summary>
	void PaymentCompletedFreemium(PaymentState status){
		Singleton<SingletonInAppManager>.Instance.NotifyDelegatesAboutPayment -=  PaymentCompletedFreemium;
		if(status == PaymentState.Completed){
			if(indexCurrentInApp!= -1){
				Singleton<SingletonInAppManager>.Instance.addFreemiumCoinsByInApp(indexCurrentInApp);
			}
		}
		indexCurrentInApp = -1;
	}	
}
