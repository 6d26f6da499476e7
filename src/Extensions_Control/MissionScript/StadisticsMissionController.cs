/*
 * Drives the mission selection panel for one map zone. It builds a fixed pool of scroll rows once,
 * fills them with the zone's missions each time the panel opens, and on a row pick shows that
 * mission's details, fish thumbnail and tackle warnings. A pick writes
 * MissionManager.SelectedMission; manageLureManager then stores the lure contrast for its fish,
 * and manageWarningParams reads that contrast and the current set's tension and strength to flag
 * shortfalls and choose which buttons appear. indexSelected tracks the highlighted pooled row, and
 * _stopMode, set while warnings are computed, changes the attraction bubble text. Fades that end
 * the bubble, the locked prompt and the whole view call back into this object by method name.
 */
using UnityEngine;
using System.Collections.Generic;

public class StadisticsMissionController : MonoBehaviour {
	
	public GameObject backgroundSprite, stadisticsSprite, listSprite;
	public GameObject listSpriteIPad;
	
	public UILabel dataLabelMap, dataLabelSpot, dataLabelTypeFishing, dataLabelTarget, dataLabelReward, dataLabelZone;
	
	public GameObject warningObject;
	/// <summary>
	/// Three icons in the order tension, strength, attraction; the same indexes drive
	/// configureWarningText and the bubble pointer position.
	/// </summary>
	public GameObject[] warningObjectParams;
	public GameObject scrollGameObject, scrollGameObjectIpad;
	
	public GameObject lockedMissionPrompt;
	public UILabel lockedMissionLabel;

	/// <summary>
	/// Parallel pools: entry i of both lists is the same instantiated row, created in Awake and
	/// reused on every load.
	/// </summary>
	public List<GameObject> objectsLoaded;
	public List<MissionScrollComponent> objectsMissionsLoaded;

	/// <summary>
	/// Pool position of the highlighted row, or -1 when none; it is a row position, not a
	/// MissionIndex.
	/// </summary>
	public int indexSelected;

	public GameObject warningBubbles;
	public UILabel warningText;
	public GameObject warningTick;
	
	public GameObject warningButton;
	public GameObject tackleButton, goFishingButton, goFishing2Button;

	/// <summary>
	/// _lockedMission stops the download prompt from replacing the locked prompt; _stopMode is set
	/// by manageWarningParams when the equipped lure is blocked.
	/// </summary>
	private bool _lockedMission, _stopMode;

	public int idZone = -1;
	public ContrastedBait[] contrastedBaits;
	public StageType currentStage;
	/// <summary>
	/// True when the last manageWarningParams call found at least one shortfall.
	/// </summary>
	public bool itWillBeAChallengue;
	public UITexture textureCurrentFish;

	/// <summary>
	/// The device layout swap runs before the pool is built, so the rows are parented under the
	/// scroll object actually in use. The fish thumbnail starts fully transparent.
	/// </summary>
	void Awake() {
		itWillBeAChallengue = false;
		indexSelected = -1;
		objectsLoaded = new List<GameObject>();
		objectsMissionsLoaded = new List<MissionScrollComponent>();
		
		TweenAlpha.Begin(textureCurrentFish.gameObject, 0, 0);
		
		// On iPad or an older iPhone, the iPad list replaces listSprite and scrollGameObject, and
		// the zone label becomes that list's child named LabelName.
		if( ScriptUIAnimationsSingleton.Instance.isIPad() == true || ScriptUIAnimationsSingleton.Instance.isObseletIPhone() == true) {
			listSprite.SetActive(false);
			listSprite = listSpriteIPad;
			listSprite.SetActive(true);
			stadisticsSprite.transform.localScale = new Vector3(0.9f, 0.9f, 1f);
			stadisticsSprite.transform.localPosition = new Vector3(96f, -10f, 0f);
			dataLabelZone = listSprite.transform.Find("LabelName").GetComponent<UILabel>();
			scrollGameObject = scrollGameObjectIpad;
		}else {
			listSpriteIPad.SetActive(false);	
		}
		
		loadScrollEmptyObjects();
	}
	
	/// <summary>
	/// Names only zones 1 to 3 of Amazon and GreatLakes; any other stage or zone leaves the label
	/// empty.
	/// </summary>
	private void SetZoneText(){
		string sZone = string.Empty;
		if( currentStage == StageType.Amazon ) {
			if(idZone == 1) {
				sZone = "Titicaca";
			}else if(idZone == 2) {
				sZone = "Apurimac";
			}else if(idZone == 3) {
				sZone = "Solimoes";
			}
		}else if(currentStage == StageType.GreatLakes) {
			if(idZone == 1) {
				sZone = "Ontario";
			}else if(idZone == 2) {
				sZone = "Huron";
			}else if(idZone == 3) {
				sZone = "Superior";
			}
		}
		dataLabelZone.text = sZone;
	}
	
	/// <summary>
	/// Stage and zone must be set before loadScrollObjects, which queries missions by them. Each
	/// panel snaps to alpha 0 and then fades in over 0.3 s, the background only to 0.7.
	/// </summary>
	public void loadZoneData(int id, StageType stage) {
		Debug.Log("loadMissionData " + id);
		gameObject.SetActive(true);
		currentStage = stage;
		idZone = id;
		Debug.Log("loadMissionData " + idZone + stage);
		loadScrollObjects();
		SetZoneText();
		
		TweenAlpha.Begin(backgroundSprite, 0f, 0f);
		TweenAlpha.Begin(stadisticsSprite, 0f, 0f);
		TweenAlpha.Begin(listSprite, 0f, 0f);
		
		TweenAlpha.Begin(backgroundSprite, 0.3f, 0.7f);
		TweenAlpha.Begin(stadisticsSprite, 0.3f, 1f);
		TweenAlpha.Begin(listSprite, 0.3f, 1f);
		
		ScriptUIAnimationsSingleton.Instance.hideBgParticlesInMenu();

	}
	
	/// <summary>
	/// Acts only once a row is selected. It hides the bubble at once, then recomputes icons and
	/// buttons, which may show the bubble again.
	/// </summary>
	public void reloadWarningData() {
		if( indexSelected != -1 ) {
			finishedBubbleAlpha();
			manageWarningParams();
		}
	}
	
	/// <summary>
	/// Builds bubble text for icon 0 tension, 1 strength or 2 attraction: the required value, a
	/// localized phrase and the current value in brackets. In stop mode, index 2 names the first
	/// equipped lure instead. Any other index yields an empty string.
	/// </summary>
	public string configureWarningText(int index) {
		string sWarning = string.Empty;
		
		Mission mission = Singleton<MissionManager>.Instance.SelectedMission;
		
		//si el index 0 corresponde a la tension
		if(index == 0) {
			sWarning = mission.TensionRequired + " " + Localization.instance.Get("tension is recommended") + " ("+ Singleton<SetsManager>.Instance.GetCurrentTension().ToString() +")";
		//si el index 1 corresponde a la strenght
		}else if(index == 1) {
			sWarning = mission.StrengthRequired + " % " + Localization.instance.Get("strength is recommended") + " ("+ Singleton<SetsManager>.Instance.GetCurrentStrength().ToString() +"%)";
		//si el index 2 corresponde a la atraccion
		}else if( index == 2 && !_stopMode ) {
			sWarning = mission.AttractionRequired + "x " + Localization.instance.Get("attraction is recommended") + " ("+ Singleton<SetsManager>.Instance.GetCurrentAttraction().ToString() + "x)";
		}else if( index == 2 && _stopMode ) {
			string luresName = Singleton<LuresManager>.Instance.getLureNameByID(Singleton<LuresManager>.Instance.GetEquip()[0]);
			sWarning = luresName + " " + Localization.instance.Get("is not useful with this fish");
		}
		
		return sWarning;
	}

	/// <summary>
	/// Slides the pointer under the chosen icon at x = -75 + index*70, giving -75, -5 or 65 for
	/// indexes 0 to 2. The bubble fades in after 0.1 s.
	/// </summary>
	public void ShowBubbleWarning(int index) {
		TweenPosition tPosTick = TweenPosition.Begin(warningTick, 0.3f, new Vector3(-75+(index*70), 11f, 0) );
    	tPosTick.method = UITweener.Method.EaseOut;
		
		warningBubbles.SetActive(true);
		TweenAlpha tAlphaBubble = TweenAlpha.Begin(warningBubbles, 0.2f, 1);
		tAlphaBubble.delay = 0.1f;
		
		string sWarning = string.Empty;
		
		Mission mission = Singleton<MissionManager>.Instance.SelectedMission;

		sWarning = configureWarningText(index);
		
		warningText.text = sWarning;
	}

	/// <summary>
	/// Fades the bubble out. NGUI then calls finishedBubbleAlpha by name on this object to
	/// deactivate it, so that method must keep its name.
	/// </summary>
	public void dismissBubble() {
		TweenAlpha tAlpha = TweenAlpha.Begin(warningBubbles, 0.2f, 0);
		tAlpha.eventReceiver = gameObject;
		tAlpha.callWhenFinished = "finishedBubbleAlpha";
	}
	
	private void finishedBubbleAlpha() {
		warningBubbles.SetActive(false);
	}

	/// <summary>
	/// Creates 20 rows once from the MissionScrollItem prefab in Resources, stacked 40 units apart
	/// from y = 95, so row 19 sits at -665. loadScrollObjects reuses these rows and never creates
	/// more.
	/// </summary>
	void loadScrollEmptyObjects() {
		
		GameObject scrollObject = scrollGameObject;
		
		GameObject missionScrollItemPrefab = Resources.Load("Menu Prefabs/MissionScrollItem") as GameObject;
		GameObject missionScrollItemTemp = null;
		
		int initYPoint = 95, offsetPoint = 40;
		
		for(int i=0; i<20; i++) {
			missionScrollItemTemp = Instantiate(missionScrollItemPrefab);
			Transform transformTemp = missionScrollItemTemp.transform;
			
			transformTemp.parent = scrollObject.transform;
			transformTemp.localScale = Vector3.one;
			transformTemp.localPosition = new Vector3(0, initYPoint - (i*offsetPoint), 0);
			missionScrollItemTemp.layer = scrollObject.layer;
			objectsLoaded.Add(missionScrollItemTemp);
			objectsMissionsLoaded.Add(missionScrollItemTemp.GetComponent<MissionScrollComponent>());
		}
	}
	
	/// <summary>
	/// Hides every pooled row, then reactivates one per shown mission in list order. Missions are
	/// loaded first if MissionManager has not loaded them yet.
	/// </summary>
	void loadScrollObjects() {
		foreach(GameObject obj in objectsLoaded) {
			obj.SetActive(false);
		}
		if(Singleton<MissionManager>.Instance.MissionsLoaded == false) {
			Singleton<MissionManager>.Instance.LoadMissions();
		}
		List<Mission> allMissions = Singleton<MissionManager>.Instance.GetMissionsbyZone(idZone, currentStage);
		GameObject scrollObject = scrollGameObject;
		
		GameObject missionScrollItemPrefab = Resources.Load("Menu Prefabs/MissionScrollItem") as GameObject;
		GameObject missionScrollItemTemp = null;
		MissionScrollComponent missionComponent = null;
		
		int initYPoint = 95, offsetPoint = 40;
		int i=0;
		int indexNew = -1;
		int indexInList = -1;
		Vector3 scrollBarPos = Vector3.zero;
		foreach(Mission mission in allMissions) {
			missionScrollItemTemp = objectsLoaded[i];
			missionScrollItemTemp.SetActive(true);
			missionComponent = objectsMissionsLoaded[i];
			// Removing the handler before adding it keeps one subscription per row, even though
			// rows are refilled on every open.
			missionComponent.missionScrollComponentDelegateSelected -= SelectedMissionInScroll;
			missionComponent.missionScrollComponentDelegateSelected += SelectedMissionInScroll;
			
			// In GreatLakes zone 1, mission 0 is hidden once progress is past 0 or the tutorial
			// step is past 20. Because i does not advance, the next mission reuses the same row,
			// so row i then shows mission i+1; SelectedMissionInScroll applies the same offset.
			if(currentStage == StageType.GreatLakes && idZone == 1 && mission.MissionIndex == 0) {
				if(Singleton<SingletonUserData>.Instance.currentMissionProgress > 0 || Singleton<SingletonUserData>.Instance.currentTutorialStep > 20){
					continue;
				}
			}
			
			// The last argument marks the row whose mission matches the player's current progress.
			missionComponent.ApplyData(mission.MissionIndex, i, mission.TargetDescription, mission.MissionIndex ==  Singleton<SingletonUserData>.Instance.currentMissionProgress);
			
			Transform transformTemp = missionScrollItemTemp.transform;
			
			transformTemp.parent = scrollObject.transform;
			transformTemp.localScale = Vector3.one;
			transformTemp.localPosition = new Vector3(0, initYPoint - (i*offsetPoint), 0);
			missionScrollItemTemp.layer = scrollObject.layer;
			
			// Remembers the row of MissionManager.CurrentMission so the list opens with it
			// preselected.
			if( mission.MissionIndex == Singleton<MissionManager>.Instance.CurrentMission.MissionIndex) {
				indexNew = mission.MissionIndex;
				indexInList = i;
				scrollBarPos = transformTemp.localPosition;
			}
			i++;
		}
		Debug.Log("Finished iterate");
		// Clearing the selection lets the next call pass the same-row check even when the row
		// index has not changed.
		indexSelected = -1;
		
		// When the current mission is not in this zone, the first row is selected.
		if( indexNew == -1 ) {
			SelectedMissionInScroll( allMissions[0].MissionIndex, 0 );
		}else {
			SelectedMissionInScroll( indexNew, indexInList );
		}
		// Scrolls back to the top by resetting the clipping panel's position and clip offset.
		scrollGameObject.transform.parent.localPosition = new Vector3(0, 0, 0);
		UIPanel panelParent = scrollGameObject.transform.parent.GetComponent<UIPanel>();
		panelParent.clipOffset = new Vector2(0,0);
		
		
	}

	/// <summary>
	/// Compares the current set against SelectedMission and returns how many of the three checks
	/// fail, from 0 to 3. Each failing icon resets to alpha 0 and fades in over 0.2 s. The
	/// Difficult values written on the mission decide which bubble opens below: above 2 for tension
	/// or strength, 0 for attraction.
	/// </summary>
	public int manageWarningParams() {
		Debug.Log("Load manageWarningParams");
		Mission mission = Singleton<MissionManager>.Instance.SelectedMission;
		int missionChallenges = 0;
		Singleton<MissionManager>.Instance.SelectedMission.HasWarning = false;
		if( Singleton<SetsManager>.Instance.GetCurrentTension() < mission.TensionRequired ) {
			TweenAlpha.Begin(warningObjectParams[0], 0, 0);
			TweenAlpha.Begin(warningObjectParams[0], 0.2f, 1);
			warningObjectParams[0].GetComponent<UISprite>().spriteName = "icon_warning";
			missionChallenges++;
			// Tension below the requirement stores difficulty 4 on a restrictive mission and 3
			// otherwise; a met requirement stores 2.
			Singleton<MissionManager>.Instance.SelectedMission.TensionDifficult = !Singleton<MissionManager>.Instance.SelectedMission.isRestrictive ? 3 : 4;
			Singleton<MissionManager>.Instance.SelectedMission.HasWarning = true;
		} else {
			warningObjectParams[0].GetComponent<UISprite>().spriteName = "icon_tick";
			Singleton<MissionManager>.Instance.SelectedMission.TensionDifficult = 2;
		}
		
		if( Singleton<SetsManager>.Instance.GetCurrentStrength() < mission.StrengthRequired ) {
			TweenAlpha.Begin(warningObjectParams[1], 0, 0);
			TweenAlpha.Begin(warningObjectParams[1], 0.2f, 1);
			warningObjectParams[1].GetComponent<UISprite>().spriteName = "icon_warning";
			missionChallenges++;
			Singleton<MissionManager>.Instance.SelectedMission.StrengthDifficult =  !Singleton<MissionManager>.Instance.SelectedMission.isRestrictive ? 3 : 4;
			Singleton<MissionManager>.Instance.SelectedMission.HasWarning = true;
			// totalStrength is recorded in both branches.
			Singleton<MissionManager>.Instance.SelectedMission.totalStrength = Singleton<SetsManager>.Instance.GetCurrentStrength();
		} else {
			Singleton<MissionManager>.Instance.SelectedMission.StrengthDifficult = 2;
			warningObjectParams[1].GetComponent<UISprite>().spriteName = "icon_tick";
			Singleton<MissionManager>.Instance.SelectedMission.totalStrength = Singleton<SetsManager>.Instance.GetCurrentStrength();
		}

		// Attraction uses the contrast entry for the first equipped lure ID. Blocked shows the
		// stop icon and turns stop mode on, Yellow shows a warning, and any other affinity counts
		// as met. When the contrast array is null no branch runs, so the attraction sprite and
		// _stopMode keep their earlier state.
		if(Singleton<MissionManager>.Instance.contrastedBaitsPerSelectedMission != null &&
			Singleton<MissionManager>.Instance.contrastedBaitsPerSelectedMission[Singleton<LuresManager>.Instance.GetEquip()[0]].Affinity == LuresManager.Affinities.Blocked)
		{
			TweenAlpha.Begin(warningObjectParams[2], 0, 0);
			TweenAlpha.Begin(warningObjectParams[2], 0.2f, 1);
			warningObjectParams[2].GetComponent<UISprite>().spriteName = "icon_stop";
			Singleton<MissionManager>.Instance.SelectedMission.AttractionDifficult = 0;
			missionChallenges++;
			_stopMode = true;
		}else if( Singleton<MissionManager>.Instance.contrastedBaitsPerSelectedMission != null &&
			Singleton<MissionManager>.Instance.contrastedBaitsPerSelectedMission[Singleton<LuresManager>.Instance.GetEquip()[0]].Affinity == LuresManager.Affinities.Yellow) 
		{
			TweenAlpha.Begin(warningObjectParams[2], 0, 0);
			TweenAlpha.Begin(warningObjectParams[2], 0.2f, 1);
			warningObjectParams[2].GetComponent<UISprite>().spriteName = "icon_warning";
			missionChallenges++;
			Singleton<MissionManager>.Instance.SelectedMission.AttractionDifficult = 0;
			Singleton<MissionManager>.Instance.SelectedMission.AttractionUser = Singleton<MissionManager>.Instance.contrastedBaitsPerSelectedMission[Singleton<LuresManager>.Instance.GetEquip()[0]].FinalAttraction;
			Singleton<MissionManager>.Instance.SelectedMission.HasWarning = true;
			_stopMode = false;
		}else if(Singleton<MissionManager>.Instance.contrastedBaitsPerSelectedMission != null ){
			Singleton<MissionManager>.Instance.SelectedMission.AttractionDifficult = 1;
			warningObjectParams[2].GetComponent<UISprite>().spriteName = "icon_tick";
			Singleton<MissionManager>.Instance.SelectedMission.AttractionUser = Singleton<MissionManager>.Instance.contrastedBaitsPerSelectedMission[Singleton<LuresManager>.Instance.GetEquip()[0]].FinalAttraction;
			_stopMode = false;
		}
		
		// The sprite names were changed directly, so each widget is marked for NGUI to redraw.
		warningObjectParams[0].GetComponent<UISprite>().MarkAsChanged();
		warningObjectParams[1].GetComponent<UISprite>().MarkAsChanged();
		warningObjectParams[2].GetComponent<UISprite>().MarkAsChanged();
		
		warningObjectParams[0].SetActive(true);
		warningObjectParams[1].SetActive(true);
		warningObjectParams[2].SetActive(true);
		
		if( missionChallenges > 0 ) {
			itWillBeAChallengue = true;
		}else {
			itWillBeAChallengue = false;
		}
		
		// With any shortfall, the warning, tackle and second fishing buttons show; goFishingButton
		// shows only when every check passes.
		warningButton.SetActive(missionChallenges > 0);
		
		tackleButton.SetActive(missionChallenges > 0);
		
		goFishingButton.SetActive(missionChallenges == 0);
		
		goFishing2Button.SetActive( missionChallenges > 0);
	
		// The bubble opens for the first shortfall in the order tension, strength, attraction.
		if( missionChallenges > 0 ) {
			int indexToShow = 0;
			if(Singleton<MissionManager>.Instance.SelectedMission.TensionDifficult > 2) {
				indexToShow = 0;
			}else if(Singleton<MissionManager>.Instance.SelectedMission.StrengthDifficult > 2) {
				indexToShow = 1;
			}else if(Singleton<MissionManager>.Instance.SelectedMission.AttractionDifficult == 0) {
				indexToShow = 2;
			}
			Debug.Log("ShowBubbleWarning +" + indexToShow);
			ShowBubbleWarning(indexToShow);
		}else {
			dismissBubble();
		}
		// In stop mode the second fishing button stays visible but cannot be clicked, is dimmed to
		// alpha 0.4 and stops its glow particles. Otherwise, if the button is visible, it is
		// restored.
		if(_stopMode) {
			goFishing2Button.GetComponent<BoxCollider>().enabled = false;
			goFishing2Button.GetComponent<ButonWithGlowAnimation>()._stopParticlesMode = true;
			TweenAlpha.Begin(goFishing2Button, 0, 0.4f);
		}else if(goFishing2Button.activeSelf){
			goFishing2Button.GetComponent<ButonWithGlowAnimation>()._stopParticlesMode = false;
			goFishing2Button.GetComponent<BoxCollider>().enabled = true;
			TweenAlpha.Begin(goFishing2Button, 0, 1);
		}
		return missionChallenges;
	}

	/// <summary>
	/// The content fades out at once while the background waits 0.2 s. The end of the background
	/// fade calls finishedAnimation by name, which clears idZone and deactivates the panel.
	/// </summary>
	public void dismissView() {
		TweenAlpha tAlpha = TweenAlpha.Begin(backgroundSprite, 0.2f, 0);
		tAlpha.eventReceiver = gameObject;
		tAlpha.callWhenFinished = "finishedAnimation";
		tAlpha.delay = 0.2f;
		TweenAlpha.Begin(stadisticsSprite, 0.2f, 0);
		TweenAlpha.Begin(listSprite, 0.2f, 0);
		ScriptUIAnimationsSingleton.Instance.showAllParticlesInMenu();
	}
	
	public void finishedAnimation(){
		Debug.Log("finishedAnimation ");
		idZone = -1;
		gameObject.SetActive(false);
		
	}


	void showLockedMission() {
		lockedMissionPrompt.SetActive(true);
		TweenAlpha.Begin(lockedMissionPrompt, 0.2f, 1);
	}
	
	/// <summary>
	/// When the fade ends, finishedAlphaLockedMission restores the main menu particles and
	/// deactivates the prompt.
	/// </summary>
	void hideLockedMission() {
		TweenAlpha tAlpha = TweenAlpha.Begin(lockedMissionPrompt, 0.2f, 0);
		tAlpha.callWhenFinished = "finishedAlphaLockedMission";
		tAlpha.eventReceiver = gameObject;
	}
	
	/// <summary>
	/// Handles a row pick, both from the row delegate and from loadScrollObjects. indexMap is the
	/// MissionIndex, which is compared with the player's progress to decide the lock; indexInList
	/// is the pooled row. Picking the already highlighted row does nothing.
	/// </summary>
	public void SelectedMissionInScroll(int indexMap, int indexInList) {
		if(indexSelected == indexInList) {
			return;
		}
		if(indexMap > Singleton<SingletonUserData>.Instance.currentMissionProgress){
			Debug.Log("hideBgParticlesInMenu");
			ScriptUIAnimationsSingleton.Instance.hideAllParticlesInMenu();
			_lockedMission = true;
			showLockedMission();
			lockedMissionLabel.text = Localization.instance.Get("NeedBetterMission");
		} else {
			_lockedMission = false;
			hideLockedMission();
		}
		MissionScrollComponent missionComponent;
		// Unhighlights the previous row before the highlight moves.
		if(indexSelected != -1) {
			missionComponent = objectsMissionsLoaded[indexSelected];
			missionComponent.ShowSelectedMission(false);
		}
		indexSelected = indexInList;

		missionComponent = objectsMissionsLoaded[indexSelected];
		missionComponent.ShowSelectedMission(true);
		
		Mission mission = Singleton<MissionManager>.Instance.GetMissionsbyZone(idZone, currentStage)[indexSelected];
		// Undoes the row shift made when mission 0 is hidden in GreatLakes zone 1, where row i
		// holds mission i+1.
		if(currentStage == StageType.GreatLakes && idZone == 1) {
			if(Singleton<SingletonUserData>.Instance.currentMissionProgress > 0 || Singleton<SingletonUserData>.Instance.currentTutorialStep > 20){
				mission = Singleton<MissionManager>.Instance.GetMissionsbyZone(idZone, currentStage)[indexSelected+1];
			}
		}
		// The target description with its spaces removed serves as the localization key.
		string map = Localization.instance.Get( mission.TargetDescription.Replace(" ", "") );
		dataLabelMap.text = map;
		
		dataLabelSpot.text = mission.Name.Replace("Mission", Localization.instance.Get("Mission")); 
		
		dataLabelTypeFishing.text = Utils.GetWeightKgString(mission.TargetWeight);
		
		// MinutesPerMission times 60 is split into two fields: 2.5 gives 150, shown as 02:30. The
		// int cast drops any fraction.
		int hourLimit = (int)(mission.MinutesPerMission * 60);
		int hours = Mathf.FloorToInt(hourLimit / 60f);
		int minutes = hourLimit - (hours * 60);
		
		string timeText = hours.ToString("D2") + ":" + minutes.ToString("D2");
		
		dataLabelTarget.text = timeText;
		dataLabelReward.text = mission.MaxBillReward.ToString();

		// This must be set before the two calls below, which read SelectedMission.
		// manageLureManager must run first because manageWarningParams reads the contrast it
		// stores.
		Singleton<MissionManager>.Instance.SelectedMission = mission;
		
		manageLureManager();
		manageWarningParams();
		TweenAlpha.Begin(textureCurrentFish.gameObject, 0f, 0f);
		float currentWeight = mission.TargetWeight;
		// The thumbnail path joins the target description, a space and its weight range name; the
		// new texture fades in after 0.1 s.
		PictorialController.RangeFish range = PictorialController.Instance.GetRange( mission.TargetDescription, currentWeight );
		textureCurrentFish.mainTexture = Resources.Load("Menu Prefabs/Pictorial/Thumbnails/"+mission.TargetDescription + " "+range.ToString()) as Texture;
		textureCurrentFish.MarkAsChanged();
		TweenAlpha tAlpha = TweenAlpha.Begin(textureCurrentFish.gameObject, 0.2f, 1f);
		tAlpha.delay = 0.1f;
	}
	
	/// <summary>
	/// Loads the mission's first target fish, takes its lure affinities at the target weight, and
	/// contrasts them with the required attraction cast to int. The result is stored on
	/// MissionManager for manageWarningParams.
	/// </summary>
	private void manageLureManager() {
		string fishName = Singleton<MissionManager>.Instance.SelectedMission.Target[0];
		float currentWeightFish = Singleton<MissionManager>.Instance.SelectedMission.TargetWeight;
		Debug.Log("FishController.Instance.LoadFish(name) " + fishName);
		GameObject newFish = FishController.Instance.LoadFish(fishName);
		if(newFish != null) {
			BasicFish fish = newFish.GetComponent<BasicFish>();
			fish.LoadLuresXFish();
			int[] affinities = fish.getAffinity(currentWeightFish);
			
			contrastedBaits = Singleton<LuresManager>.Instance.ContrastLures(affinities, (int)Singleton<MissionManager>.Instance.SelectedMission.AttractionRequired);
			Singleton<MissionManager>.Instance.contrastedBaitsPerSelectedMission = contrastedBaits;
		}
		else {
			Debug.Log("Loading Fish " + fishName + " failed.");
			Singleton<MissionManager>.Instance.contrastedBaitsPerSelectedMission = null;
			if(!_lockedMission){
				showLockedMission();
				lockedMissionLabel.text = Localization.instance.Get("NeedDownloadContent");
			}
		}
	}
	private void finishedAlphaLockedMission() {
		ScriptUIAnimationsSingleton.Instance.showMainParticlesInMenu();
		lockedMissionPrompt.SetActive(false);
	}
}
