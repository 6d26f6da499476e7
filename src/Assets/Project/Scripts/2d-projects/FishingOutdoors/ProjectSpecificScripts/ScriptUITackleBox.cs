/*
 * Runs the tackle box screen. The player browses lure families (selectedLure) and the variants
 * inside a family (selectedLureInFamily, 0 to 4), previews a 3D model, and buys or equips the
 * variant. All display data comes from MissionManager.contrastedBaitsPerSelectedMission. If that
 * list is empty on entry, checkForInfo builds it from the first zone-1 Great Lakes mission and
 * turns on menuMode, which hides the affinity badges and changes how the list is rebuilt after a
 * purchase. enableArrows is the common refresh after any variant change: it redraws the arrows,
 * the model, the info labels and the buy/equip buttons.
 */
using UnityEngine;

public class ScriptUITackleBox : AbstractScreenMenu
{
	/// <summary>
	/// The box tackle.
	/// </summary>
	public GameObject boxObject;
	
	public GameObject boxInfoObject;

	/// <summary>
	/// The image of the lure.
	/// </summary>
	public UITexture[] lureInfoComponentImage;
	/// <summary>
	/// Parallel to lureInfoComponentImage; entry i shows the i-th contrasted bait, so both arrays
	/// need at least as many entries as that list.
	/// </summary>
	public TackleBoxLureInfoComponent[] lureInfoComponent;

	public UILabel lureInfoLabel;

	public UILabel lureAttractionLabel;

	// Buying texture
	public GameObject buyObjectGameObject;
	public UILabel labelPrice;

	// Equipping texture
	public GameObject equipObjectGameObject;
	public UILabel labelEquip;

	public GameObject leftArrow;
	public GameObject rightArrow;

	/// <summary>
	/// -1 means no family is selected yet; BeginScreen then selects the equipped one.
	/// </summary>
	private int selectedLure;
	private int selectedLureInFamily;


	/// <summary>
	/// True when this screen built the bait list itself, with no mission chosen, rather than
	/// reusing a mission's list.
	/// </summary>
	public bool menuMode;


	private GameObject cameraLureGo;
	private Transform lureTransformPosition;
	private ForceApplyToFish forceApplyToLure;

	/// <summary>
	/// Current preview model; every show3DModelLure call destroys it before creating the next one.
	/// </summary>
	GameObject lureGo;

void Awake()
	{

		// Found by name at load; the preview camera stays off until a model is shown.
		cameraLureGo = GameObject.Find("3DGuiCameraLure");
		lureTransformPosition = GameObject.Find("LurePosition").transform;
		forceApplyToLure = cameraLureGo.transform.Find("RotationLureEdge").GetComponent<ForceApplyToFish>();
		forceApplyToLure.startDragging = false;

		cameraLureGo.SetActive(false);
	}

	private void Start ()
	{
		selectedLure = -1;


	}


	
	private void Update ()
	{
	}





	//
	// Screen Functions
	//

	public override void BeginScreen ()
	{

		Singleton<AnalyticsManager>.Instance.currentScreen = AnalyticsManager.ScreenName.TackleBox;
		Singleton<AnalyticsManager>.Instance.TrackFtueStep(72, null);

		animateBoxIn();

		checkForInfo();
		fillAllDataAboutLures();
		Debug.Log("LuresManager.Instance.GetEquip()[0]" + Singleton<LuresManager>.Instance.GetEquip()[0]);
		// Only the first entry jumps to the equipped family; later visits keep the last selection.
		if(selectedLure == -1) {
			selectLure(Singleton<LuresManager>.Instance.GetEquip()[0]);
		}
		showInfoAboutCurrentLure();


		// Called directly because selectLure returns early when the selected family has not
		// changed, so no model would be drawn.
		show3DModelLure(selectedLure,selectedLureInFamily);

		manageButtons();
		
		base.BeginScreen ();
	}

	void checkForInfo () {
		// A null list means no mission has been chosen. The first zone-1 Great Lakes mission then
		// supplies the target fish, the weight and the required attraction used to rate the lures.
		if(Singleton<MissionManager>.Instance.contrastedBaitsPerSelectedMission == null) {

			Singleton<MissionManager>.Instance.LoadMissions();
			string idFish = Singleton<MissionManager>.Instance.GetMissionsbyZone(1,StageType.GreatLakes)[0].Target[0];
			
			
			float weightFish = Singleton<MissionManager>.Instance.GetMissionsbyZone(1,StageType.GreatLakes)[0].TargetWeight;
			
			BasicFish basicFish = FishController.Instance.LoadFish(idFish).GetComponent<BasicFish>();
			basicFish.LoadLuresXFish();
			int[] idsFish =  basicFish.getAffinity(weightFish);
			
			Singleton<MissionManager>.Instance.contrastedBaitsPerSelectedMission = Singleton<LuresManager>.Instance.ContrastLures(idsFish, (int)Singleton<MissionManager>.Instance.GetMissionsbyZone(1,StageType.GreatLakes)[0].AttractionRequired);
			
			
			menuMode = true;
		}
		else {
			menuMode = false;
		}
	}

	void animateBoxIn() {
		// The box starts lower, at -200, and eases up to -80 after a 0.1 second delay while the
		// info panel fades in from 0.
		boxObject.transform.localPosition = new Vector3(0,-200,0);
		TweenPosition tP = TweenPosition.Begin(boxObject,0.4f,new Vector3(0,-80f,0f));
		tP.delay = 0.1f;
		tP.method = UITweener.Method.EaseOut;
		
		TweenAlpha tA = TweenAlpha.Begin(boxInfoObject, 0f, 0f);
		tA = TweenAlpha.Begin(boxInfoObject, 0.5f, 1f);
		tA.method = UITweener.Method.EaseOut;
	}


	public override void EndScreen ()
	{

		Singleton<AnalyticsManager>.Instance.TrackFtueStep(74, null);
		Destroy(lureGo);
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
		
		// The click sound is loaded and played for every non-empty button name, including ones
		// that match no action.
		AudioClip  fxButton = Resources.Load("Menu Prefabs/Sounds/fx_button") as AudioClip;
		NGUITools.PlaySound(fxButton);
		
		if (buttonName.Contains("SelectedLure-"))
		{
			// Example: "SelectedLure-3" selects family 3; a name with no number after the '-'
			// throws.
			string[] lines = buttonName.Split('-');
			int lure = int.Parse(lines[1]);
			selectLure(lure);
		}
		else if (buttonName.Equals("arrowLeft"))
		{
			moveLeft();
		}
		else if (buttonName.Equals("arrowRight"))
		{
			moveRight();
		}
		else if (buttonName.Equals("equipLure"))
		{
			equipCurrentLure();
		}
		else if (buttonName.Equals("buyLure"))
		{
			buyCurrentLure();
		}
	}
	
	private void moveLeft() {
		selectedLureInFamily--;
		// Clamped at variant 0; the right side is clamped at 4 in moveRight, and enableArrows
		// hides the arrow earlier if a variant has no price.
		selectedLureInFamily = Mathf.Max(selectedLureInFamily,0);
		enableArrows();
	}

	void confirmClickAccepted () {
		
		if(menuMode) {
			Singleton<MissionManager>.Instance.contrastedBaitsPerSelectedMission = null;
		}
		
		// Records this screen as the back destination before switching to the coin screen.
		Singleton<ScriptUIAnimationsSingleton>.Instance.backdestiny = "ScreenTackle";
		Singleton<ScriptUIAnimationsSingleton>.Instance.SetCurrentScreen("ScreenCoin",false);
	}

	private void moveRight() {
		selectedLureInFamily++;
		selectedLureInFamily = Mathf.Min(selectedLureInFamily,4);
		enableArrows();
	}
	
	private void selectLure(int lure) {
		if(lure == selectedLure) {
			return;
		}
		
		TweenAlpha tA;
		// Resets the previous family's icon to full alpha with a single tween, which ends its
		// pulsing.
		if(selectedLure != -1) {
			
			tA = TweenAlpha.Begin(lureInfoComponentImage[selectedLure].gameObject,0.2f,1f);
			tA.style = UITweener.Style.Once;
		}

		selectedLure = lure;
		Singleton<AnalyticsManager>.Instance.TrackGuiInteractor("tienda_lure_"+Singleton<LuresManager>.Instance.LureSets[selectedLure].Name.Replace(" ", string.Empty));
		
		// Starts on the last variant bought in the family. Example: LastBuy -1, nothing bought,
		// gives variant 0; LastBuy 2 gives variant 2. This indexes the bait list, so the list must
		// not be null here.
		selectedLureInFamily = Mathf.Max(0,Singleton<MissionManager>.Instance.contrastedBaitsPerSelectedMission[selectedLure].LastBuy);

		enableArrows();
		showInfoAboutCurrentLure();

		// The newly selected icon pulses between its current alpha and 0.5 until another family is
		// chosen.
		tA = TweenAlpha.Begin(lureInfoComponentImage[selectedLure].gameObject,0.5f,0.5f);
		tA.method = UITweener.Method.EaseInOut;
		tA.style = UITweener.Style.PingPong;


	}


	
	private void enableArrows() {

		leftArrow.SetActive(selectedLureInFamily > 0);
		
		int maxElements = UserLures.LuresPerFamily;
		
		// Leaves maxElements at the lowest index from 1 up whose price is 0 or less. Example:
		// prices 100, 200, 0, 300, 0 give 2, so only variants 0 and 1 can be reached.
		for(int i = 4; i >= 0; i--) {
			int bills = Singleton<LuresManager>.Instance.LureSets[selectedLure].GetBills(i);
			
			if(bills <= 0 && i != 0) {
				maxElements = i;
			}
		}
       
		rightArrow.SetActive(selectedLureInFamily < maxElements-1);
		
		show3DModelLure(selectedLure,selectedLureInFamily);
		showInfoAboutCurrentLure();
		manageButtons();
	}

	void show3DModelLure(int lureId, int lureNumber) {
		Destroy(lureGo);

		cameraLureGo.SetActive(true);
		forceApplyToLure.startDragging = true;

		// Prefab and texture paths are built from the LureIds enum name, and the texture path adds
		// the variant number; a missing resource leaves Instantiate or the texture without a valid
		// object.
		lureGo = Instantiate(Resources.Load<GameObject>(string.Format("Game Lures Prefabs/{0}_HD",((LuresManager.LureIds) lureId).ToString())));

		// Renderer.material gives this instance its own material, so swapping the texture changes
		// only the preview.
		Material aux = lureGo.transform.GetChild(0).Find("Model").GetComponent<Renderer>().material;

		aux.mainTexture = Resources.Load<Texture2D>(string.Format("Game Textures/Lures/{0}_{1}",((LuresManager.LureIds) lureId).ToString(),lureNumber));

		lureGo.transform.parent = lureTransformPosition;
		lureGo.transform.localPosition = Vector3.zero;

		// The scale follows the size word in the enum name (Small 6.3, Medium 8.3, Big 10.3);
		// names without one keep the prefab's scale.
		if(((LuresManager.LureIds) lureId).ToString().Contains("Small")) {
		lureGo.transform.localScale = Utils.getVector3XYZ(6.3f);
		}
		else if(((LuresManager.LureIds) lureId).ToString().Contains("Medium")) {
			lureGo.transform.localScale = Utils.getVector3XYZ(8.3f);
		}
		else if(((LuresManager.LureIds) lureId).ToString().Contains("Big")) {
			lureGo.transform.localScale = Utils.getVector3XYZ(10.3f);
		}

		lureGo.transform.localRotation = Quaternion.identity;
		Animator lureGoAnimator = lureGo.transform.GetChild(0).GetComponent<Animator>();
		lureGoAnimator.speed = 0.3f;
		lureGoAnimator.SetTrigger("start");
	}


	
	
	private void showInfoAboutCurrentLure() {
		// Checks for a missing list first, then for no selected family, and shows a placeholder
		// text for each.
		if(Singleton<MissionManager>.Instance.contrastedBaitsPerSelectedMission == null) {
			lureInfoLabel.text = "Please select a mission";
			lureAttractionLabel.text = "-";
			return;
		}
		if(selectedLure == -1) {
			lureInfoLabel.text = "Please select a lure";
			lureAttractionLabel.text = "-";
			return;
		}
		
		
		ContrastedBait contrastedBait = Singleton<MissionManager>.Instance.contrastedBaitsPerSelectedMission[selectedLure];

		lureInfoLabel.text = contrastedBait.Name;
		// The attraction value depends on both the family and the variant, so it changes while
		// browsing with the arrows.
		lureAttractionLabel.text = Singleton<LuresManager>.Instance.getAttractionLure(selectedLure,selectedLureInFamily)+" "+Localization.instance.Get("Attraction");
	}
	
	void fillAllDataAboutLures () {
		int auxCount = 0;
		// Throws if the bait list is null, so it must run after checkForInfo.
		foreach(ContrastedBait contrastedBait in Singleton<MissionManager>.Instance.contrastedBaitsPerSelectedMission) {
			
			TackleBoxLureInfoComponent auxSegmentedController = lureInfoComponent[auxCount];
			auxSegmentedController.familyLureId = contrastedBait.Id;
			auxSegmentedController.familyLureName = contrastedBait.Name.Replace(" ", string.Empty);
			auxSegmentedController.CleanObjects();
			//inGameMode only , else !
			if(menuMode == false) {
				
				if(contrastedBait.Affinity == LuresManager.Affinities.Green) {
					auxSegmentedController.AddObject(TackleBoxLureInfoComponent.ObjectsInfo.GreenLight);
				}
				else if(contrastedBait.Affinity == LuresManager.Affinities.Yellow) {
					auxSegmentedController.AddObject(TackleBoxLureInfoComponent.ObjectsInfo.YellowLight);
				}
				
				if(contrastedBait.IsNeedUpdate) {
					auxSegmentedController.AddObject(TackleBoxLureInfoComponent.ObjectsInfo.GreenArrow);
				}

				if(contrastedBait.BestChoice) {
					auxSegmentedController.AddObject(TackleBoxLureInfoComponent.ObjectsInfo.Star);
				}
			}
			
			bool isEquip = false;
			if(contrastedBait.Id == Singleton<LuresManager>.Instance.GetEquip()[0]) {
				auxSegmentedController.AddObject(TackleBoxLureInfoComponent.ObjectsInfo.Tick);
				isEquip = true;
			}

			auxSegmentedController.lastBuy = contrastedBait.LastBuy;
			
			// A family with nothing bought shows variant 0 tinted black. An equipped family shows
			// the equipped variant, and any other family shows its last bought variant.
			if(contrastedBait.LastBuy == -1) {
				lureInfoComponentImage[auxCount].mainTexture = Resources.Load("Menu Prefabs/LureTextureBox/"+auxSegmentedController.familyLureName+"_0") as Texture;
				lureInfoComponentImage[auxCount].color = new Color32(0,0,0,255);
			}
			else {
				if(!isEquip) {
					lureInfoComponentImage[auxCount].mainTexture = Resources.Load("Menu Prefabs/LureTextureBox/"+auxSegmentedController.familyLureName+"_"+ contrastedBait.LastBuy) as Texture;
					lureInfoComponentImage[auxCount].color = new Color32(255,255,255,255);
				}
				else {
					lureInfoComponentImage[auxCount].mainTexture = Resources.Load("Menu Prefabs/LureTextureBox/"+auxSegmentedController.familyLureName+"_"+ Singleton<LuresManager>.Instance.GetEquip()[1]) as Texture;
					lureInfoComponentImage[auxCount].color = new Color32(255,255,255,255);
				}
			}
			
			
			lureInfoComponentImage[auxCount].MarkAsChanged();
			auxCount++;
		}
	}

	void equipCurrentLure() {
		
		// No-op when this exact variant is already equipped; the equip button is active only for
		// bought variants, per manageButtons.
		if(selectedLure == Singleton<LuresManager>.Instance.GetEquip()[0] && selectedLureInFamily == Singleton<LuresManager>.Instance.GetEquip()[1]) {
			return;
		}
		
		Singleton<LuresManager>.Instance.SetLureEquip(selectedLure,selectedLureInFamily);
		
		// Redraws the family icons so the tick moves, then the buttons so the label reads
		// Equipped.
		fillAllDataAboutLures();
		manageButtons();
	}
	
	void buyCurrentLure() {
		// The price is read back from labelPrice, which manageButtons fills with the selected
		// variant's bill cost.
		if(Singleton<SingletonUserData>.Instance.currentFreeMoney < int.Parse(labelPrice.text)) {
			string alertText = Localization.instance.Get("GoToShop2");
			
			Singleton<ScriptUIAnimationsSingleton>.Instance.mainWhiteBar.GetComponent<RedBarParentManager>().componentAlert.showAlertConfirmComponent(ConfirmComponent.Type.Confirm, alertText ,this);
		}
		else {
			int price = int.Parse(labelPrice.text);
			string lureName = Singleton<LuresManager>.Instance.getLureNameByID(selectedLure).Replace(" ", string.Empty);

			Singleton<AnalyticsManager>.Instance.TrackItemBuy("lure",lureName,selectedLureInFamily,AnalyticsManager.TransactionReceivedProduct.VirtualFreemiumCurrency,price);

			Singleton<SingletonUserData>.Instance.addFreeMoney(-price,"Buy Lure "+lureName+" by "+price+" bills",false);
			Singleton<LuresManager>.Instance.SetNewUserLure(selectedLure,selectedLureInFamily);
			// After a purchase the affinity list is rebuilt, so the new ownership shows. A real
			// mission rebuilds from SelectedMission; in menu mode the list is nulled so
			// checkForInfo builds it again.
			if(menuMode == false) {
				
				
				string idFish = Singleton<MissionManager>.Instance.SelectedMission.Target[0];
				float weightFish = Singleton<MissionManager>.Instance.SelectedMission.TargetWeight;
				BasicFish basicFish = FishController.Instance.LoadFish(idFish).GetComponent<BasicFish>();
				basicFish.LoadLuresXFish();
				int[] idsFish = basicFish.getAffinity(weightFish);
				
				Singleton<MissionManager>.Instance.contrastedBaitsPerSelectedMission = Singleton<LuresManager>.Instance.ContrastLures(idsFish, (int)Singleton<MissionManager>.Instance.SelectedMission.AttractionRequired);
			}
			else {

				Singleton<MissionManager>.Instance.contrastedBaitsPerSelectedMission = null;
				checkForInfo();
			}
			fillAllDataAboutLures();
			manageButtons();
		}
	}

	private void manageButtons()
	{
		// Without a bait list the buttons keep their previous state.
		if(Singleton<MissionManager>.Instance.contrastedBaitsPerSelectedMission == null) {
			return;
		}
		Debug.Log("selectedLure "+selectedLure + " "+selectedLureInFamily);
		if(selectedLure != -1) {
			
			ContrastedBait contrastedBait = Singleton<MissionManager>.Instance.contrastedBaitsPerSelectedMission[selectedLure];
			
			bool[] isBuyedItmes = Singleton<LuresManager>.Instance.GetUserLuresfromFamily(selectedLure);
			// The buy panel fades in only for unbought variants, and the equip panel is active and
			// visible only for bought ones.
			TweenAlpha.Begin(buyObjectGameObject, 0.2f, isBuyedItmes[selectedLureInFamily]? 0f : 1f);

			equipObjectGameObject.SetActive((isBuyedItmes[selectedLureInFamily]));
			
			TweenAlpha.Begin(equipObjectGameObject, 0.2f, !isBuyedItmes[selectedLureInFamily]? 0f : 1f);
			
			
			if(!isBuyedItmes[selectedLureInFamily]) {
				labelPrice.text = Singleton<LuresManager>.Instance.LureSets[selectedLure].GetBills(selectedLureInFamily).ToString();
			}
			else {
				labelEquip.text = Localization.instance.Get((Singleton<LuresManager>.Instance.GetEquip()[0] != selectedLure || Singleton<LuresManager>.Instance.GetEquip()[1] != selectedLureInFamily)? "Equip" : "Equipped");
			}
		}
	}
	
}
