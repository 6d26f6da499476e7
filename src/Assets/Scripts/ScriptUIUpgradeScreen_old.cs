/*
 * Runs an upgrade screen that shows two rotating 3D rods side by side. The player can slide
 * between the rods, pick one of four parts and pay to upgrade it. Saved part levels come from
 * ScriptUIAnimationsSingleton.readCurrentConfig as a grid with one row per rod and one column per
 * part. arrayTempConfigParts is a working copy that previews the selected part at level 1, and
 * only upgradeSelectedPart writes it back. BeginScreen must run before the part and bait methods,
 * because it fills that copy and selects part 0. EndScreen undoes the rod slide, the part
 * selection and the camera move.
 */
using UnityEngine;

public class ScriptUIUpgradeScreen_old : AbstractScreenMenu {

	public GameObject leftBarStadistics;

	public GameObject upgradeButton;

	public GameObject fishingRod1;
	public GameObject fishingRod2;

	public GameObject labelRodName;

	public GameObject leftButton;
	public GameObject rightButton;

	public float speedRotation;

	public float xOffsetForButtons = -320;

	public GameObject[] labelCurrent;
	public GameObject[] labelAdded;
	public GameObject[] buttonObject;
	public GameObject[] lifeIndicatorOjectcs;
	public GameObject[] labelvaluesAdded;

	public GameObject[] baitsFloatArray;
	public GameObject[] baitsLureArray;

	public GameObject labelCurrentCoins;

	public GameObject labelCurrentPrize;

	public GameObject circleSpriteGameObject;

	private Transform mTransform1;

	private Transform mTransform2;

	/// <summary>
	/// Rod 1's world x minus rod 2's world x, taken in Awake; each move press slides both rods by
	/// this gap, with the sign set by direction.
	/// </summary>
	private float _offsetBetweenRods;

	/// <summary>
	/// Offset of the last move press, kept so EndScreen can slide the rods back when rod 1 was left
	/// showing.
	/// </summary>
	private float _lastOffset = 0;

	private UISprite spriteChild;

	/// <summary>
	/// Picks both the rod and the row of the config grid; 0 or 1 while the screen is open, -1 after
	/// EndScreen.
	/// </summary>
	private int selectedRod;

	private GameObject selectedRodGO;

	private Vector3 oldCameraPosition;

	private string[] arrayTagByPart;

	/// <summary>
	/// Camera targets per part index, filled by managePositionsByAspectRatio;
	/// positionForSelectedPart reads them.
	/// </summary>
	private Vector3[] arrayPositionByPart;

	/// <summary>
	/// Working copy of the config grid, rows by rod and columns by part; null until BeginScreen,
	/// which makes the bait step skip its work.
	/// </summary>
	private int[,] arrayTempConfigParts;

	private Transform transformBaitToRotate;

	private Camera camera3d;

	/// <summary>
	/// Index of the raised part button, or -1 when none is raised.
	/// </summary>
	private int selectedPart=-1;

	/// <summary>
	/// Height a selected part button is lifted; the same amount is taken off when it is deselected,
	/// so buttons return to rest.
	/// </summary>
	private float yOffsetForBarButtons = 10;
	

	void Awake () {

		// Must come first, since the camera's position and viewport are read and set below.
		lookForCameraFaked();

		fishingRod1.SetActive(false);
		fishingRod2.SetActive(false);
		// Read while both rods still sit at their scene positions, before any move press shifts
		// them.
		_offsetBetweenRods = fishingRod1.transform.position.x - fishingRod2.transform.position.x;
		leftButton.SetActive (false);
		rightButton.SetActive (true);

		
		mTransform1 = fishingRod1.transform;
		mTransform2 = fishingRod2.transform;

		// Camera position that move presses and EndScreen return to; the 1.5 aspect branch later
		// replaces it.
		oldCameraPosition = camera3d.transform.position;


		// Runs with selectedRod at its default 0; the label step stops at selectedPart -1, and the
		// bait step stops because the working copy is still null.
		manageStatusBySelectedRod ();

		arrayTagByPart = new string[]{"Set_rod", "Set_reel", "Set_line", "Set_lure"};

		


		managePositionsByAspectRatio ();
	}

	private void lookForCameraFaked(){
		Camera[] cameras = Camera.allCameras;
		// When several cameras carry the tag, the last one in Camera.allCameras wins.
		foreach (Camera camera in cameras){
			if(camera.tag == "MainCameraFaked"){
				camera3d = camera;
			}
		}
	}



	void Start () {

	}

	private void positionComponents(){

		selectedRodGO = fishingRod1;


		// Duration 0 hides every added-value label at once.
		foreach (GameObject component in	labelvaluesAdded) {
			TweenAlpha.Begin(component, 0f, 0f);
		}
		// Selects part 0. EndScreen has reset selectedPart to -1, so this call is not skipped as a
		// repeat.
		manageUpdatePartsButton (0);

	}
	
	void Update () {

		// Spins both rods about their vertical axis at speedRotation degrees per second.
		mTransform1.Rotate (Vector3.up, Time.deltaTime * speedRotation);
		mTransform2.Rotate (Vector3.up, Time.deltaTime * speedRotation);
		if(transformBaitToRotate != null) {

		}

	}

	public override void BeginScreen() {
		base.BeginScreen ();
		if (Singleton<ScriptUIAnimationsSingleton>.Instance.selectedRodGameObject == null) {
			
			fishingRod1.SetActive (true);
			fishingRod2.SetActive (true);
			
			leftButton.SetActive (false);
			rightButton.SetActive (true);
			
			
			selectedRod = 0;

			// Clone so that preview edits never touch the saved grid until an upgrade is bought.
			arrayTempConfigParts = (int[,])Singleton<ScriptUIAnimationsSingleton>.Instance.readCurrentConfig().Clone ();
			positionComponents ();
			initializeConfigRod ();
			showCurrentLives ();
			managePositionsByAspectRatio ();
		}
	}
	
	public override void EndScreen() {
		base.EndScreen ();
		if (Singleton<ScriptUIAnimationsSingleton>.Instance.selectedRodGameObject == null) {
			// After a left press the rods are already back at their start, so only rod 1 needs
			// undoing.
			if (selectedRod == 1) {
				moveRods (-1 * _lastOffset, false);
			}
			fishingRod1.SetActive (false);
			fishingRod2.SetActive (false);
			_lastOffset = 0;
			manageUpdatePartsButton(-1);
			selectedRod = -1;
			// Passing -1 matches neither rod, so every bait is hidden.
			enableBaitsByConfigAndRod(selectedRod);

			camera3d.gameObject.transform.position = oldCameraPosition;

		}
	}
	
	public override void BtnPressed(string name) {
		base.BtnPressed (name);

		if (name == "back") {
			Singleton<ScriptUIAnimationsSingleton>.Instance.selectedRodGameObject = null;
		}else if (name.Contains("move")) {
			if(name == "moveleft"){
				manageClickButton("left");
			}else if(name == "moveright"){
				manageClickButton("right");
			}
		}else if (name.Contains("update")) {
			// Button names look like "update-2", giving part index 2; a missing or non-numeric
			// second piece makes int.Parse throw.
			string[] arr = name.Split('-');
			int componentIndex = int.Parse(arr[1]);

			manageUpdatePartsButton(componentIndex);

		}else if(name== "upgradePart"){
			upgradeSelectedPart();
		}
	}
	
	/*
	 * METHODS NEEDED FOR THE COMPONENT TO WORK
	 */



	public void manageClickButton(string move){

		float offset = _offsetBetweenRods;
		if (move == "left") {
			// Left keeps the gap as is and right negates it; the arrow toggle in
			// manageStatusBySelectedRod lets presses only alternate, so the rods swing between two
			// positions.
			offset *= 1;
			selectedRod = 0;
		}else if(move == "right"){
			offset *= -1;
			selectedRod = 1;
		}
		moveRods (offset, true);

		// Camera first eases back to its base position, then moveCameraToFocusCurrentPart starts
		// its own tween toward the part target.
		TweenPosition tp2 = TweenPosition.Begin (camera3d.gameObject, 0.3f, oldCameraPosition);
		tp2.method = UITweener.Method.EaseOut; 

		moveCameraToFocusCurrentPart ();


		_lastOffset = offset;
		manageStatusBySelectedRod ();
		showPartSelected ();
	}

	public void moveRods(float offset, bool animated){
		Vector3 rodPos = fishingRod1.transform.localPosition;
		// Both rods get the same shift, so the gap between them stays constant.
		rodPos.x -= offset;

		 
		// Duration 0 snaps the rods into place, as EndScreen needs; otherwise they ease over one
		// second.
		TweenPosition tp = TweenPosition.Begin (fishingRod1, animated == false ? 0:1f, rodPos);
		tp.method = UITweener.Method.EaseOut; 
		Vector3 rodPos2 = fishingRod2.transform.localPosition;
		rodPos2.x -= offset;
		TweenPosition tp2 = TweenPosition.Begin (fishingRod2, animated == false ? 0:1f, rodPos2);
		tp2.method = UITweener.Method.EaseOut; 


	}

	private void manageStatusBySelectedRod(){
		RodData rod1 = Singleton<ScriptUIAnimationsSingleton>.Instance.rodsArray [selectedRod];

		UILabel textLabelRodName = labelRodName.GetComponent<UILabel> ();

		UILabel textLabelPrecision = labelCurrent [0].GetComponent<UILabel>();

		UILabel textLabelStability = labelCurrent [1].GetComponent<UILabel>();

		UILabel textLabelstrength = labelCurrent [2].GetComponent<UILabel>();

		UILabel textLabelwideness = labelCurrent [3].GetComponent<UILabel>();

		int[,] configuration = Singleton<ScriptUIAnimationsSingleton>.Instance.readCurrentConfig ();

		float[] addOn = Singleton<ScriptUIAnimationsSingleton>.Instance.addonsForMode (selectedRod);

		textLabelRodName.text = rod1.name;
		// Each stat shows the rod's base value plus the mode add-on at the same index (0
		// precision, 1 stability, 2 strength, 3 probability); "R" gives round-trip float text.
		textLabelPrecision.text = (rod1.precision + addOn[0]).ToString ("R");
		textLabelStability.text = (rod1.stability + addOn[1]).ToString ("R");
		textLabelstrength.text = (rod1.strength + addOn[2]).ToString ("R");
		textLabelwideness.text = (rod1.probability + addOn[3]).ToString ("R");

		// Rod 0 shows only the right arrow and rod 1 only the left, which limits moves to one step
		// each way.
		if (selectedRod == 0) {
			leftButton.SetActive (false);
			rightButton.SetActive (true);
			// moveCameraToFocusCurrentPart reads this rod's children.
			selectedRodGO = fishingRod1;

		} else {
			leftButton.SetActive (true);
			rightButton.SetActive (false);
			selectedRodGO = fishingRod2;
		}

		enableLabelAddedAndValue ();
		enableBaitsByConfigAndRod (selectedRod);
	}


	public void manageUpdatePartsButton(int index){
		// Reselecting the current part does nothing, so a button is never lifted twice.
		if (index == selectedPart) {
			return;
		}

		if (selectedPart != -1) {
			GameObject previousButton = buttonObject[selectedPart];
			// Lowers the previous button by the lift it got, keeping each raise paired with one
			// drop.
			moveButtonBarSelected(previousButton, -1*yOffsetForBarButtons);
		}

		selectedPart = index;
		if (selectedPart != -1) {
			GameObject newButton = buttonObject[index];

			moveButtonBarSelected(newButton, yOffsetForBarButtons);
			showPartSelected ();
			enableLabelAddedAndValue ();

			moveCameraToFocusCurrentPart ();

		}
	}

	private void moveCameraToFocusCurrentPart(){
		//tomar child de rodSelectedGO;
		Transform[] allChildrenAux = selectedRodGO.GetComponentsInChildren<Transform>();
		// Part 1 (reel) hides every bait and fades the circle out over 0.2 s; the other parts show
		// the selected rod's bait and fade the circle in over 0.7 s.
		enableBaitsByConfigAndRod (selectedPart != 1 ? selectedRod : -1);

		TweenAlpha.Begin(circleSpriteGameObject, selectedPart != 1 ? 0.7f: 0.2f, selectedPart != 1 ? 1 : 0);

		Vector3 oldpos = camera3d.transform.position;
		// The camera eases over one second to the part's target, or to the origin when no part is
		// selected.
		if (selectedRod == 1 && selectedPart == 1) {
			Vector3 pos = positionForSelectedPart ();
			TweenPosition tp2 = TweenPosition.Begin (camera3d.gameObject, 1f, pos);
			tp2.method = UITweener.Method.EaseOut; 
		} else {
			
			TweenPosition tp2 = TweenPosition.Begin (camera3d.gameObject, 1f, positionForSelectedPart());
			tp2.method = UITweener.Method.EaseOut; 

		}

	}

	private void showPartSelected(){
		
		int indexSelectedRod = selectedRod;

		// Starts from a fresh copy of the saved grid, so a preview from an earlier part or rod is
		// dropped.
		arrayTempConfigParts = (int[,])Singleton<ScriptUIAnimationsSingleton>.Instance.readCurrentConfig ().Clone ();
		// Shows the selected part at least at level 1: a saved 0 is previewed as 1. Requires
		// selectedPart other than -1.
		arrayTempConfigParts [selectedRod, selectedPart] = Mathf.Max (arrayTempConfigParts [indexSelectedRod, selectedPart], 1);
		initializeConfigRod ();
	}
	
	private void enableLabelAddedAndValue(){
		
		foreach(GameObject go in labelvaluesAdded){
			TweenAlpha.Begin(go, 0f, 0f);
		}
		if (selectedPart == -1) {
			return;
		}
		int[,] configuration = Singleton<ScriptUIAnimationsSingleton>.Instance.readCurrentConfig ();
		// A part counts as bought only when its saved value is exactly 1; the preview copy is not
		// consulted.
		bool alreadyUpgraded = configuration[selectedRod,selectedPart] == 1;

		// Rod 0 takes its tool data from the float list and rod 1 from the lure list, each indexed
		// by part.
		ToolData tool = Singleton<ScriptUIAnimationsSingleton>.Instance.toolsArrayForFloat [selectedPart];
		if (selectedRod == 1) {
			tool = Singleton<ScriptUIAnimationsSingleton>.Instance.toolsArrayForLure [selectedPart];
		}
		
		// Part 0 adds to both precision (label 0) and stability (label 1). Parts 1, 2 and 3 each
		// fill the label with their own index: stability, strength and probability.
		if (selectedPart == 0) {
			lookForLabelInGameObject (0, tool.precision, alreadyUpgraded);
			lookForLabelInGameObject (1, tool.stability, alreadyUpgraded);
		} else {
			float value = tool.stability;
			if (selectedPart == 2) {
				value = tool.strength;
			} else if (selectedPart == 3) {
				value = tool.probability;
			}
			lookForLabelInGameObject (selectedPart, value, alreadyUpgraded);
		}
		
		// The upgrade button is shown only while the part is not yet bought; the price label
		// updates either way.
		TweenAlpha.Begin(upgradeButton, 0.2f, alreadyUpgraded == false ? 1: 0);

		UILabel textLabelCurrentPrize = labelCurrentPrize.GetComponent<UILabel>();
		textLabelCurrentPrize.text = tool.prize.ToString ();

	}

	private void lookForLabelInGameObject(int goIndex, float value, bool alreadyUpgraded){
		// Bought parts keep their added labels hidden, since the caller has already hidden them
		// all.
		if (!alreadyUpgraded) {
			UILabel textLabeladded = labelvaluesAdded[goIndex].GetComponent<UILabel>();
			textLabeladded.text = "+" + value.ToString ();
			
			TweenAlpha.Begin(labelvaluesAdded[goIndex], 0f, 1f);
		}
	}


	private void moveButtonBarSelected(GameObject obj, float offset){

		// Starts from the current local position, so each call adds to wherever the button sits at
		// that moment.
		Vector3 rodPos = obj.transform.localPosition;
		rodPos.y += offset;
		
		
		TweenPosition tp = TweenPosition.Begin (obj, 0.3f, rodPos);
		tp.method = UITweener.Method.EaseOut; 

	}

	public void upgradeSelectedPart(){
		//guardar configuracion en uso
		Singleton<ScriptUIAnimationsSingleton>.Instance.writeCurrentConfig (arrayTempConfigParts);

		ToolData tool = Singleton<ScriptUIAnimationsSingleton>.Instance.toolsArrayForFloat [selectedPart];
		if (selectedRod == 1) {
			tool = Singleton<ScriptUIAnimationsSingleton>.Instance.toolsArrayForLure [selectedPart];
		}

		// Charges the price of the same tool whose bonus was previewed.
		Singleton<ScriptUIAnimationsSingleton>.Instance.substractCoints (tool.prize);
		
		// Refreshing now sees the part as bought, so the upgrade button and added labels fade out.
		manageStatusBySelectedRod ();
		initializeConfigRod ();
	}

	private void initializeConfigRod(){
		
		int[,] config = arrayTempConfigParts ;
		
		// true includes inactive children, so hidden part models can be turned back on.
		Object[] transforms = fishingRod1.GetComponentsInChildren<Transform>(true);
		foreach (Component c in transforms) {
			Transform t = (Transform)c;
			string[] arr = t.name.Split('_');
			// Only names with exactly three '_' pieces count. For example, "x_2_reel" gives level
			// 2 and part 1 and is shown only when config[0,1] is 1, so level n appears at grid
			// value n-1. A non-numeric middle piece makes int.Parse throw.
			if (arr[0] != "set" && arr.Length == 3) {
				int level = int.Parse (arr [1]);
				int part = indexInArrayConfig (arr [2]);
				t.gameObject.SetActive (config [0, part] == level - 1);


			}
		}
		
		Object[] transforms2 = fishingRod2.GetComponentsInChildren<Transform>(true);
		foreach (Component c in transforms2) {
			Transform t = (Transform)c;
			string[] arr = t.name.Split('_');
			if (arr[0] != "set" && arr.Length == 3) {
				int level = int.Parse (arr [1]);
				int part = indexInArrayConfig (arr [2]);
				// Same matching as above, but rod 2 reads row 1 of the grid.
				t.gameObject.SetActive (config [1, part] == level-1);

			}
		}

		enableBaitsByConfigAndRod (selectedRod);

		//mostrar cuantas coins tiene el jugador
		showCurrentCoins ();
	}

	private void enableBaitsByConfigAndRod(int enableRod){

		int[,] config = arrayTempConfigParts;
		// Before BeginScreen the working copy is null, so baits are left as they are.
		if (config == null) {
			return;
		}
		int auxIndex = 0;
		foreach(GameObject go in baitsFloatArray) {
			// The bait whose index equals the rod's column 3 value is shown, and only when its rod
			// is the one enabled and the reel is not selected; all others are hidden.
			go.SetActive(config[0, 3] == auxIndex && enableRod == 0 && !(selectedPart ==1));
			if(go.activeSelf) {
				// Keeps the last active bait; when none is active the field keeps its previous
				// transform.
				transformBaitToRotate = go.transform;
			}
			auxIndex++;
		}
		
		auxIndex = 0;
		foreach(GameObject go in baitsLureArray) {
			go.SetActive(config[1, 3] == auxIndex && enableRod == 1 && !(selectedPart ==1));
			if(go.activeSelf) {
				transformBaitToRotate = go.transform;
			}
			auxIndex++;
		}
	}

	private void showCurrentCoins(){
		UILabel textLabelCurrentCoins = labelCurrentCoins.GetComponent<UILabel>();
		textLabelCurrentCoins.text = Singleton<ScriptUIAnimationsSingleton>.Instance.readCurrentCoins().ToString ();
	}

	private int indexInArrayConfig(string name){
		
		int index = 0;
		// Unknown names fall through to index 0, the rod column; "manivela" shares column 1 with
		// "reel".
		if (name == "rod") {
			index = 0;
		}else if(name == "reel"){
			index = 1;
		}else if(name == "cuerda"){
			index = 2;
		}else if(name == "bait"){
			index = 3;
		}else if(name == "manivela"){//only lure
			index = 1;
		}
		
		return index;
	}


	
	//parte de vidas

	
	private void showCurrentLives(){
		//mostrar cuantas vidas tiene el jugador
		
		int currentLifes = Singleton<ScriptUIAnimationsSingleton>.Instance.readCurrentLives ();
		
		// Shows all indicators, then hides the ones past the current count.
		foreach(GameObject go in lifeIndicatorOjectcs) {
			TweenAlpha.Begin (go, 0f, 1f);
		}
		// Counts down from 10: with 7 lives, indicators 9, 8 and 7 are hidden and 0 to 6 stay
		// visible. Needs at least ten indicators.
		for (int i = 10; i > currentLifes; i--) {
			
			GameObject go = lifeIndicatorOjectcs [i - 1];
			TweenAlpha.Begin (go, 0f, 0f);
		}
	}

	private string tagForSelectedPart(){
		string tag = null;

		// Returns null when no part is selected.
		if (selectedPart != -1) {
			tag = arrayTagByPart [selectedPart];
		}
		return tag;
	}

	private Vector3 positionForSelectedPart(){
		Vector3 position=Vector3.zero;

		// Returns Vector3.zero when no part is selected.
		if (selectedPart != -1) {
			position = arrayPositionByPart [selectedPart];
		}
		return position;
	}

	private void managePositionsByAspectRatio(){
		Singleton<ScriptUIAnimationsSingleton>.Instance.lookForCamera2d();
		float camAspect =Singleton<ScriptUIAnimationsSingleton>.Instance.camera2d.aspect;
		// Exact float matches against the 2D camera's aspect; any other value takes the last
		// branch, which sets camera targets only and leaves the viewport as it is.
		if (camAspect == 1.7777778f || camAspect == 1.775f) {
			// Part 1's target differs from the others; parts 0, 2 and 3 share one point.
			arrayPositionByPart = new Vector3[4]{new Vector3(-30,-20,32),new Vector3(-29f,-21.5f,43f),new Vector3(-30,-20,32),new Vector3(-30,-20,32)};
			camera3d.rect = new Rect (0.29f, 0.2f, 0.7f, 0.61f);
		}else if(camAspect == 1.5f){
			arrayPositionByPart = new Vector3[4]{new Vector3(-28,-20,32),new Vector3(-28.4f,-21.3f,44.2f),new Vector3(-28,-20,32),new Vector3(-28,-20,32)};
			camera3d.rect = new Rect (0.33f, 0.2f, 0.67f, 0.61f);

			//fixing the offset with the camera
			camera3d.transform.localPosition = arrayPositionByPart[0];
			// Captured again after moving the camera, so move presses and EndScreen return here
			// instead of to the Awake position.
			oldCameraPosition = camera3d.transform.position;
			circleSpriteGameObject.transform.localPosition = new Vector3(162f,-3.5f,0);

			rightButton.transform.localPosition = new Vector3(216f,0,0);

			int auxIndex = 0;
			// Lays out the four part buttons at x -178, -60, 60 and 178, each 78 wide; extra
			// buttons go to the origin.
			foreach(GameObject go in buttonObject) {
				go.GetComponent<UIWidget>().width = 78;
				Vector3 localPos = Vector3.zero;
				if(auxIndex == 0) {
					localPos = new Vector3(-178f,20,0);
				}  else if(auxIndex == 1) {
					localPos = new Vector3(-60f,20,0);
				}  else if(auxIndex == 2) {
					localPos = new Vector3(60f,20,0);
				}  else if(auxIndex == 3) {
					localPos = new Vector3(178f,20,0);
				}

				go.transform.localPosition = localPos;
				auxIndex++;
			}
		}else if(camAspect == 1.3333334f){
			arrayPositionByPart = new Vector3[4]{new Vector3(-30,-20,32),new Vector3(-29f,-21.5f,43f),new Vector3(-30,-20,32),new Vector3(-30,-20,32)};
			camera3d.rect = new Rect (0.295f, 0.25f, 0.71f, 0.50f);
			// In this layout only the first two baits of each list are moved.
			baitsFloatArray[0].transform.localPosition = new Vector3(-17.8f, -17.8f, 82.27f);
			baitsFloatArray[1].transform.localPosition = new Vector3(-17.0f, -21.6f, 82.27f);

			baitsLureArray[0].transform.localPosition = new Vector3(-15.2f, -17.9f, 82.27f);
			baitsLureArray[1].transform.localPosition = new Vector3(-14.7f, -20.17f, 82.27f);
		}else{
			arrayPositionByPart = new Vector3[4]{new Vector3(-30,-20,32),new Vector3(-29f,-21.5f,43f),new Vector3(-30,-20,32),new Vector3(-30,-20,32)};
		}
	}


}
