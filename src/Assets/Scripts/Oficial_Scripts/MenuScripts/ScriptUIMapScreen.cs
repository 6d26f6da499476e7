/*
 * Drives the map-selection menu: it shows the mission zones on two scrollable maps and keeps the
 * page bullets and map title in step with the scroll position. It also handles the menu buttons,
 * the star-milestone reward popup, the challenge warning and the daily reward. Awake and Start
 * reset the widgets; BeginScreen runs every time the screen opens, refreshing mission spots and
 * choosing the visible map, then queues the reward checks with Invoke delays. Shared user, mission
 * and UI state is read and written through Singleton instances. Fishing is gated by the flags
 * substracingLife and pushedButton, and the scene changes only after a short life-spending
 * animation.
 */
using UnityEngine;
using System;
using System.Globalization;

public class ScriptUIMapScreen : AbstractScreenMenu
{
	public StadisticsMissionController controllerMission;
	public GameObject[] mapGameObjects;
	public MissionSpotController[] missionSpotController;
	public GameObject upgradeButton;
	public GameObject bottomBar;
	public GameObject[] bottomBarButtons;
	public float speedRotation;
	public GameObject labelModeFishing;
	
	public GameObject[] lifeIndicatorOjectcs;

	public UIScrollView scrollViewMaps;
	public float scrollViewSizeEachElements;
	Transform offsetScrollTransform;
	float scrollInitialX;
	int numberOfItemsScroll;

	public GameObject[] panelPageControllBullets;

	public UILabel pageControlLabelMap;

	public UIImageButton buttonFishing;

	public UISprite spriteLighting;

	public GameObject lockedMapScreen;

	public GameObject missionChallengeObject;

	public GameObject missionChallengeBox;

	public MissionChallengueComponent missionChallengeObjectScript;

	public bool showingStars;

	public GameObject starsReward;

	public GameObject starsRewardBox;

	public GameObject starsEffectsObject;

	public GameObject starToAnimate;

	private Transform starsEffectTransform;

	public ParticleSystem starsRewardParticleSystem;

	public float xOffsetForButtons = -320f;

	private bool substracingLife;

	private GameObject objMapLocked;

	void Awake()
	{
		manageStatusBySelectedRod();
	
		// Shrinks the bottom bar to 80% on iPad.
		if (Singleton<ScriptUIAnimationsSingleton>.Instance.isIPad()) {
			bottomBar.transform.localScale = new Vector3(0.8f,0.8f,1);

			print ("IS IPAD");
		}
		pushedButton = false;
		starsEffectTransform = starsEffectsObject.transform;

		// Any mission progress pushes the tutorial step to 200, past every step value that
		// BeginScreen compares against.
		if (Singleton<SingletonUserData>.Instance.currentMissionProgress > 0) {
			Singleton<SingletonUserData>.Instance.currentTutorialStep = 200;
		}
	}
	
	// Use this for initialization
	void Start ()
	{
		// Every bottom-bar child starts fully transparent, so BeginScreen's staggered fades can
		// make the buttons appear.
		foreach(Transform child in bottomBar.transform ) {
			TweenAlpha.Begin(child.gameObject,0,0);
		}

		// The initial X is read from the scroll view's own transform, while Update reads the
		// moving offset from its panel transform.
		scrollInitialX = scrollViewMaps.transform.localPosition.x;
		numberOfItemsScroll = CountChildren (scrollViewMaps.transform );

		Debug.Log ("Start MapScreen");

		// Setting currentPage to -1 and then passing -1 leaves the bullets and label untouched,
		// because disablePageControlBullets only acts when the page changes.
		currentPage = -1;
		disablePageControlBullets(-1);
		offsetScrollTransform = scrollViewMaps.panel.transform;

		controllerMission.gameObject.SetActive(false);

		missionChallengeObjectScript.gameObject.SetActive (false);

		starsReward.SetActive (false);

		manageMissionSpots();

		if(Singleton<SingletonUserData>.Instance.starttiming == true){
		// Throws if no child named "PageControl" exists, since Find returns null and .gameObject
		// is then dereferenced.
		TweenPosition tween=TweenPosition.Begin(gameObject.transform.Find("PageControl").gameObject, 0.2f, new Vector3 (-3f, 100f, 0f));
		tween.method = UITweener.Method.EaseOut;
		tween.delay = 0.2f;
		}
	}

	/// <summary>
	/// Nothing happens when no previous reward date is stored. Both dates are parsed from
	/// "dd-MM-yyyy" strings, so the difference is a whole number of days; the stored date lies in
	/// the past, so the difference is negative and Abs flips it. A stored value in any other format
	/// makes ParseExact throw a FormatException.
	/// </summary>
	void manageDailyReward(){
		if( Singleton<SingletonUserData>.Instance.lastDailyRewardDate != null ){
			DateTime dateLog = DateTime.ParseExact(Singleton<SingletonUserData>.Instance.lastDailyRewardDate,"dd-MM-yyyy", CultureInfo.InvariantCulture);
			string stringDate = DateTime.Now.ToString("dd-MM-yyyy");

			
			DateTime date = DateTime.ParseExact(stringDate,"dd-MM-yyyy", CultureInfo.InvariantCulture);
			var diferenceDates = dateLog.Subtract(date);


			int days = System.Math.Abs( Mathf.FloorToInt((float)diferenceDates.TotalDays) );
			

			// Example: yesterday gives days 1, and the next reward is shown with argument 0. Three
			// days ago gives days 3: the index is reset to -1 and 2 is passed. Today with an index
			// other than -1 gives days 0 and shows nothing.
			if( days == 1 ){ //mostrar item actual siguiente
				
				Singleton<ScriptUIAnimationsSingleton>.Instance.mainWhiteBar.GetComponent<RedBarParentManager>().componentDaily.showDailyReward( days-1 );
				Singleton<AnalyticsManager>.Instance.TrackFtueStep(20);
				
			}else if(days > 1 || Singleton<SingletonUserData>.Instance.lastDailyRewardIndex == -1 ){
				//debe retornar a 0
				Singleton<SingletonUserData>.Instance.lastDailyRewardIndex = -1;
				
				Singleton<ScriptUIAnimationsSingleton>.Instance.mainWhiteBar.GetComponent<RedBarParentManager>().componentDaily.showDailyReward( days-1 );
				Singleton<AnalyticsManager>.Instance.TrackFtueStep(20);
				
	
			}

		}
	}


	void Update(){

		// While the stars popup is visible, the effect rotates about Z at speedRotation degrees
		// per second.
		if (showingStars) {
			var rotation = starsEffectTransform.localRotation;
			var vector = rotation.eulerAngles;
			vector.z = vector.z + Time.deltaTime*speedRotation;
			starsEffectTransform.localRotation = Quaternion.Euler(vector);
		}

		// A positive offset means the panel sits right of its start, and the page is left
		// unchanged. Otherwise the page is the nearest multiple of scrollViewSizeEachElements. For
		// example, with a size of 568 and an offset of -400, Round(0.70) gives 1.
		float offsetScroll = offsetScrollTransform.localPosition.x - scrollInitialX;
		
		if(offsetScroll > 0) 
			return;
		offsetScroll = Mathf.Abs(offsetScroll);

		int activeIndex = (int)Mathf.Round( offsetScroll / scrollViewSizeEachElements);
		
		disablePageControlBullets(activeIndex);
	}
	
	int currentPage;
	void disablePageControlBullets(int activated){
	
		// Bullets and label are touched only on a page change. Exactly the bullet whose array
		// index equals the page is active, and an index past the array leaves all of them off.
		if(currentPage != activated){
			currentPage = activated;
			int indx = 0;
			foreach(GameObject child in panelPageControllBullets ) {
				child.SetActive(indx == activated);
				indx++;
			}




			// Page 0 shows the Great Lakes title and every other value, including -1, shows
			// Amazon. ZoneSelected uses the same 0-versus-rest rule to choose the stage.
			pageControlLabelMap.text = currentPage != 0? Localization.instance.Get("Amazon River") : Localization.instance.Get("Great Lakes of USA");

		}
	}
	
	public void ZoneSelected(int zone){
		TrackFtueZoneSelected(zone);
		controllerMission.loadZoneData(zone, (currentPage ==0 )? StageType.GreatLakes : StageType.Amazon);
	}
	
	
	void TrackFtueZoneSelected(int zone){
		
		// Analytics fire only for zones 1 to 3 on page 0. Other zones and pages are ignored.
		if(currentPage == 0){
			if(zone == 1){
				Singleton<AnalyticsManager>.Instance.TrackFtueMoment(AnalyticsManager.FtueMoment.PressOntario);
				
			}else if(zone == 2){
				Singleton<AnalyticsManager>.Instance.TrackFtueMoment(AnalyticsManager.FtueMoment.PressHuron);
				
			}else if(zone == 3){
				Singleton<AnalyticsManager>.Instance.TrackFtueMoment(AnalyticsManager.FtueMoment.PressSuperior);
				
			}
			
		}
		

	}

	/// <summary>
	/// Counts every descendant recursively, not only direct children: a node with two children that
	/// each hold one child returns 4.
	/// </summary>
	int CountChildren(Transform node)
	{
		int counter = 0;
		foreach(Transform subNode in node)
		{
			counter ++;
			counter += CountChildren(subNode);
		}
		return counter;
	}
	
	public override void BeginScreen(){
		base.BeginScreen();
		
		positionComponents();
		showCurrentCoins();
		// Mode 0 is selected on each opening. selectModeByButton ignores the call if mode 0 is
		// already selected.
		selectModeByButton("select-0");
		showCurrentLives();
		manageMissionSpots();
		manageTotalMission();
		selectMapByCurrentMission();

		// The star-reward check runs 1.2 s later. The daily reward below waits 1 s, so when both
		// are queued the daily reward goes first.
		Invoke("showRewardOrNot",1.2f);


		//DESTRUIR EL SCRIPT DE ONLINE SI ESTA ACTIVO
		GameObject script = GameObject.Find("ParentSceneIniciov2");
		if(script != null){
			script.SetActive(false);
		}

		Singleton<SocialManager>.Instance.Authenticate(null);

		//Tutorial
		if (!Singleton<SingletonUserData>.Instance.IsTutorialFinished()) {
			Singleton<SingletonUserData>.Instance.currentTutorialStep = 0;
			Singleton<SingletonTutorialManager>.Instance.ShowTutorialWithStep(Singleton<SingletonUserData>.Instance.currentTutorialStep);
		}

		for(int index = 0; index < bottomBarButtons.Length ;index++){
			Transform go = bottomBarButtons[index].transform ;
			TweenAlpha t = TweenAlpha.Begin(go.gameObject,0.3f,1);
			// Staggered fade-in: button 0 starts after 0.1 s, button 2 after 0.5 s, each taking
			// 0.3 s to reach full alpha.
			t.delay = 0.1f + (index*0.2f);
		}

		showBouncingPictorial ();

		controllerMission.reloadWarningData();

		showAlertAmazonDownloaded();

		if (Singleton<SingletonUserData>.Instance.currentTutorialStep >= 2 && Singleton<SingletonUserData>.Instance.currentTutorialStep != 12) {
			Invoke("manageDailyReward",1f);
			
		}
	}

	void showAlertAmazonDownloaded(){


		// Only clears the stored download flag back to 0 and saves it, so the flag is consumed
		// once.
		if(PlayerPrefs.GetInt("DownloadingAmazon") == 1){
			PlayerPrefs.SetInt("DownloadingAmazon",0);
			PlayerPrefs.Save();
		}
	}
	
	public override void EndScreen(){
		base.EndScreen();
	}
	
	private void positionComponents(){
	}
	
	private void showChallengueWarning(){
		Singleton<ScriptUIAnimationsSingleton>.Instance.hideAllParticlesInMenu();

		missionChallengeObject.SetActive (true);
		missionChallengeObjectScript.ApplyWarningsData ();
		// Both tweens first snap to their start state with zero duration: the box 300 units down,
		// the overlay invisible. The later tweens then slide the box up and fade the overlay in.
		TweenPosition.Begin (missionChallengeBox, 0, new Vector3 (0, -300, 0));
		TweenAlpha.Begin (missionChallengeObject, 0, 0);
		
		
		TweenPosition t = TweenPosition.Begin (missionChallengeBox, 0.3f, new Vector3 (0, 0, 0));
		t.delay = 0.15f;
		t.method = UITweener.Method.EaseOut;
		
		TweenAlpha ta = TweenAlpha.Begin (missionChallengeObject, 0.2f, 1);
		ta.delay = 0.01f;
		
	}

	void showRewardOrNot(){

		// No star reward is checked while a tutorial is showing. The check is not retried later in
		// this method.
		if (Singleton<SingletonTutorialManager>.Instance.showingTutorial) {
			return;
		}

		// Stars are rounded down to a multiple of 5 and compared with the last rewarded milestone,
		// so each milestone pays once. Up to 60 stars, multiples of 15 pay; up to 120, multiples
		// of 20; above that, multiples of 30. Example: 47 stars round to 45, which pays at the 15
		// step. 100 pays at the 20 step. 130 rounds to 130, which is not a multiple of 30, so
		// nothing is shown.
		if( Singleton<SingletonUserData>.Instance.currentStars > 0 && Singleton<SingletonUserData>.Instance.currentStars != Singleton<SingletonUserData>.Instance.starsRewardMission){


				int redondeoentero=Mathf.FloorToInt(Singleton<SingletonUserData>.Instance.currentStars/5)*5;

				if( redondeoentero == 0 || redondeoentero ==Singleton<SingletonUserData>.Instance.starsRewardMission )
					return;


				if(Singleton<SingletonUserData>.Instance.currentStars <= 60 ){
					if(redondeoentero % 15 == 0){
						Singleton<SingletonUserData>.Instance.starsRewardMission = redondeoentero;
						showStarsReward();
					}
				}else  if(Singleton<SingletonUserData>.Instance.currentStars <= 120){
					if(redondeoentero % 20 == 0){
						Singleton<SingletonUserData>.Instance.starsRewardMission = redondeoentero;
						showStarsReward();
					}
				}else {
					if(redondeoentero % 30 == 0){
						Singleton<SingletonUserData>.Instance.starsRewardMission = redondeoentero;
						showStarsReward();
					}
				}
			return;
		}
	}


	/// <summary>
	/// The grant (one premium currency plus a life refill) happens before any animation. The popup
	/// box slides up from y -300. The star starts invisible at scale 8: its fade begins at 0.6 s
	/// and its shrink to scale 1 at 0.7 s, both being Invoke delay plus tween delay. The particles
	/// start at 0.7 s. showingStars turns on the spin in Update.
	/// </summary>
	private void showStarsReward(){
		Singleton<ScriptUIAnimationsSingleton>.Instance.hideAllParticlesInMenu();
		Singleton<AnalyticsManager>.Instance.TrackDailyReward(AnalyticsManager.TransactionReceivedProduct.VirtualPremiumCurrency,1);
		Singleton<SingletonUserData>.Instance.addPremiumMoney(1,"one gold reward",false);
		Singleton<SingletonUserData>.Instance.refillLives();

		starsReward.SetActive(true);
		TweenPosition.Begin (starsRewardBox, 0, new Vector3(0, -300, 0));
		TweenAlpha.Begin(starsReward,0,0);
		
		
		TweenPosition t = TweenPosition.Begin (starsRewardBox, 0.3f, new Vector3(0, 0, 0));
		t.delay = 0.15f;
		t.method = UITweener.Method.EaseOut;

		TweenAlpha ta = TweenAlpha.Begin(starsReward,0.2f,1);
		ta.delay = 0.01f;

		TweenAlpha.Begin (starToAnimate, 0, 0);

		TweenScale.Begin(starToAnimate, 0, new Vector3(8f,8f,8f));
		Invoke ("showStarAnimating", 0.3f);
		Invoke ("showStarAnimatingParticle", 0.7f);
		
		showingStars = true;
	}

	void showStarAnimatingParticle(){
		starsRewardParticleSystem.Play ();
	}

	void showStarAnimating(){
		TweenAlpha T=TweenAlpha.Begin (starToAnimate, 0.4f, 1);
		T.delay = 0.3f;
		TweenScale T2=TweenScale.Begin(starToAnimate, 0.3f, Vector3.one);
		T2.delay = 0.4f;

		NGUITools.PlaySound(Resources.Load("Menu Prefabs/Sounds/First Star Sound") as AudioClip);

	}
	
	
	private void closeChallengueStars(){


		TweenAlpha ta = TweenAlpha.Begin(starsReward,0.3f,0);
		// NGUI sends finishedAlphaCloseStars to this object when the fade ends, and that call
		// deactivates the popup. Menu particles come back at once here, whereas the warning path
		// restores them only after its fade.
		ta.callWhenFinished = "finishedAlphaCloseStars";
		ta.eventReceiver = gameObject;

		showingStars = false;
		Singleton<ScriptUIAnimationsSingleton>.Instance.showAllParticlesInMenu();

	}


	private void closeChallengueWarning(){

		
		TweenAlpha ta = TweenAlpha.Begin(missionChallengeObject,0.3f,0);
		ta.callWhenFinished = "finishedAlphaCloseWarning";
		ta.eventReceiver = gameObject;
		
	}
	
	private void finishedAlphaCloseWarning(){
		missionChallengeObject.SetActive (false);
		Singleton<ScriptUIAnimationsSingleton>.Instance.showAllParticlesInMenu();
	}

	private void finishedAlphaCloseStars(){
		starsReward.SetActive (false);
	}
	
	private void realGoFishing(){
		print ("realGoFishing");
		// The first Amazon trip with the bundle flag at 0 sets the flag to 1 and loads the
		// asset-loading scene instead of fishing.
		if (controllerMission.currentStage == StageType.Amazon && AssetBundlePlayerPrefs.AmazonMaps == 0){
				AssetBundlePlayerPrefs.AmazonMaps = 1;
				Application.LoadLevel("LoadingAssetsScene");
		}
		else{

			//borrar musica de aca
			GameObject loadingMusic = GameObject.Find("LoadingMusic");
			
			if (loadingMusic != null) 
				Destroy (loadingMusic);

				
				goFishingAndRestLife();
		}
	}
	public override void BtnPressed(string buttonName){
		
		Debug.Log ("Btn Pressed"+buttonName);
		// Exact names are tested first. Any other name containing "select" or "warning" is then
		// parsed as "name-number" by splitting at '-'.
		if(buttonName  == "goFishing"){
				Singleton<AnalyticsManager>.Instance.TrackFtueMoment(AnalyticsManager.FtueMoment.PressFish);
				// A pending challenge opens the warning first. "acceptGoFishing" clears the
				// challenge flag and then fishes.
				if (controllerMission.itWillBeAChallengue) {
					showChallengueWarning();
				}else{
					
					realGoFishing();
				}

		}else if( buttonName.Contains("select") ){
			selectModeByButton(buttonName);
				
		}else if(buttonName == "resetDefaults"){
			resetDefaults();
		}else if(buttonName == "backgroundDismiss"){
			controllerMission.dismissView();
		}else if(buttonName.Contains("warning")){  //warning-0 ... warning-1 ... warning-2
			string[] args = buttonName.Split('-');
			int warningClicked = int.Parse (args[1]);
			controllerMission.ShowBubbleWarning(warningClicked);
		}else if(buttonName == "dismissBubble"){
			controllerMission.dismissBubble();
		}else if(buttonName == "goUpgrade"){
			controllerMission.dismissBubble();
			Singleton<ScriptUIAnimationsSingleton>.Instance.SetCurrentScreen("ScreenUpgrade",false);
		}else if(buttonName == "showGamecenter"){
			Singleton<SocialManager>.Instance.ShowTodayLeaderboard(SocialManager.LEADERBOARD_ID);
		}else if(buttonName == "acceptGoFishing"){
			closeChallengueWarning();
			
			controllerMission.itWillBeAChallengue = false;
			realGoFishing();
			
		}else if(buttonName == "challengueCancel"){
			
			closeChallengueWarning();
			
		}else if(buttonName == "challengueUpgrade"){
			
			closeChallengueWarning();
			
			Singleton<ScriptUIAnimationsSingleton>.Instance.SetCurrentScreen("ScreenUpgrade",false);

		}else if(buttonName == "acceptReward"){
			closeChallengueStars();
		}else if(buttonName == "ScreenTackleMenu"){
			// The tackle menu entry clears the per-mission contrasted baits before switching
			// screens, while "ScreenTackle" keeps them and logs FTUE step 71.
			Singleton<MissionManager>.Instance.contrastedBaitsPerSelectedMission = null;
			Singleton<ScriptUIAnimationsSingleton>.Instance.SetCurrentScreen("ScreenTackle",false);
		}else if(buttonName == "ScreenTackle"){
			
			Singleton<AnalyticsManager>.Instance.TrackFtueStep(71);
			
			Singleton<ScriptUIAnimationsSingleton>.Instance.SetCurrentScreen("ScreenTackle",false);
			
		}
		
	}

	private int modeSelected = -1;
	private void selectModeByButton(string buttonName){
		
		
		// The name must contain '-' followed by an integer; otherwise args[1] or int.Parse throws.
		string[] args = buttonName.Split('-');
		int mode = int.Parse (args[1]);
		if(mode == modeSelected)
			return;
		
		

		// modeSelected starts at -1, so the first selection has no previous animation to stop.
		if(modeSelected != -1){
			stopOldCircleAnimation(modeSelected);

		}

		modeSelected = mode;

		animateCircleSelected();
	}
	
	private void showCurrentModeTexts(){
		UILabel labelMode = labelModeFishing.GetComponent<UILabel>();
		
		
		if(modeSelected == 0){
			labelMode.text =  "Float fishing";
			
		}else{
			labelMode.text =  "Lure fishing";
			
		}
	}

	void manageStatusBySelectedRod(){
	
		
	}

	void showCurrentCoins(){
		
	}
	

	void animateCircleSelected(){
		
		loopAnimationCircle();
		
	}

	void OnAnimFinishedHandler( UITweener tween ){
		loopAnimationCircle();
	}

	void loopAnimationCircle(){
		
	}
	
	void stopOldCircleAnimation(int mode){
		
		
	}
	

	
	
	
	void restoreLivesIndicator(){
		
		
		
		foreach(GameObject obj in lifeIndicatorOjectcs ) {
			Vector3 pos = obj.transform.localPosition;
			// Every indicator not at y == -1 moves up 20 units instantly through a zero-length
			// tween.
			if(pos.y != -1 ){
				pos.y += 20;
				TweenPosition.Begin( obj , 0, pos);
			}
			
			
		}
	}
	void showCurrentLives(){
		
	}

	
	private void goFishingAndRestLife(){
	
		// Runs only when no life subtraction is in progress and addLives(-1) returns true.
		// pushedButton is set here and reset only in Awake, so one screen instance can start
		// fishing once.
		if(!substracingLife)
		if(Singleton<SingletonUserData>.Instance.addLives(-1) && pushedButton == false){ //LIVES
			substracingLife = true;

			animateLightingLife();
			// The scene load waits one second so the lightning animation can play.
			Invoke ("goFishing",1);
			pushedButton=true;
		
		}
		
		
	}

	void animateLightingLife(){
		// The sprite flashes to full alpha, then fades out and drops to y -10 over 0.3 s, keeping
		// its current X.
		TweenAlpha.Begin (spriteLighting.gameObject, 0, 1);
		
		TweenAlpha.Begin (spriteLighting.gameObject, 0.3f, 0);
		float posx = spriteLighting.transform.localPosition.x;

		TweenPosition.Begin (spriteLighting.gameObject, 0.3f, new Vector3 (posx, -10, 0));
	}

	bool pushedButton=false;
	void goFishing(){
		substracingLife = false;
		Application.LoadLevel("Loading Scene");
		Singleton<AnalyticsManager>.Instance.TrackFtueMoment(AnalyticsManager.FtueMoment.ChargeScreen);
	}
	
	private void resetDefaults(){
		Singleton<ScriptUIAnimationsSingleton>.Instance.resetDefaults();
		showCurrentLives();
		showCurrentCoins();
	}
	
	
	public override RedBarParentManager.WhiteBarStatus ModeForWhiteBar ()
	{
		return RedBarParentManager.WhiteBarStatus.NormalStatus;
	}


	public void manageMissionSpots(){
	
		int currentMissionProgress = Singleton<SingletonUserData>.Instance.currentMissionProgress;

		// Missions are loaded on demand before zone data is read.
		if (!Singleton<MissionManager>.Instance.MissionsLoaded) {
			Singleton<MissionManager>.Instance.LoadMissions();
		}
			
		
		// The two conditions are exact opposites, so exactly one branch runs. The Great Lakes
		// spots 0-2 are used while that stage is unfinished or stars are below the Amazon
		// threshold. Spot n is available when the current zone is at least n or the first mission
		// of zone n is not beyond the current mission. The second flag is true only for the
		// current zone while Great Lakes missions remain.
		if ( currentMissionProgress < Singleton<MissionManager>.Instance.GetTotalMissionByStage(StageType.GreatLakes) ||  Singleton<SingletonUserData>.Instance.currentStars < Singleton<SingletonUserData>.Instance.starsToUnlockAmazon) {
			int zoneMission = Singleton<MissionManager>.Instance.CurrentMission.Zone;
			Debug.Log ("Loading zoneMission......." + zoneMission + " " + Singleton<MissionManager>.Instance.CurrentMission.MissionIndex);
			
			// Indexing [0] needs zones 2 and 3 to hold at least one mission each.
			Mission missionZone2 = Singleton<MissionManager>.Instance.GetMissionsbyZone (2, StageType.GreatLakes) [0];
			Mission missionZone3 = Singleton<MissionManager>.Instance.GetMissionsbyZone (3, StageType.GreatLakes) [0];
			
			missionSpotController [0].setAvailableZone (zoneMission >= 1, 
			                                           (zoneMission == 1 && currentMissionProgress < Singleton<MissionManager>.Instance.GetTotalMissionByStage (StageType.GreatLakes))
			                                          );
			
			missionSpotController [1].setAvailableZone (zoneMission >= 2 || missionZone2.MissionIndex <= Singleton<MissionManager>.Instance.CurrentMission.MissionIndex,
			                                            (zoneMission == 2 && currentMissionProgress < Singleton<MissionManager>.Instance.GetTotalMissionByStage (StageType.GreatLakes))
			                                           );
			missionSpotController [2].setAvailableZone (zoneMission >= 3 || missionZone3.MissionIndex <= Singleton<MissionManager>.Instance.CurrentMission.MissionIndex , 
			                                            (zoneMission == 3 && currentMissionProgress < Singleton<MissionManager>.Instance.GetTotalMissionByStage (StageType.GreatLakes))
			                                           );
			
			missionSpotController [3].setAvailableZone (false, false);
			missionSpotController [4].setAvailableZone (false, false);
			missionSpotController [5].setAvailableZone (false, false);
			
		} else if (currentMissionProgress >= Singleton<MissionManager>.Instance.GetTotalMissionByStage(StageType.GreatLakes) &&  Singleton<SingletonUserData>.Instance.currentStars >= Singleton<SingletonUserData>.Instance.starsToUnlockAmazon) {
			Debug.Log("Loading Amazon .......");
			if(!Singleton<MissionManager>.Instance.MissionsLoaded) {
				Singleton<MissionManager>.Instance.LoadMissions();
			}
			int zoneMission = Singleton<MissionManager>.Instance.CurrentMission.Zone;
			Debug.Log ("Loading zoneMission......." + zoneMission + " " + Singleton<MissionManager>.Instance.CurrentMission.MissionIndex);
			
			// In the Amazon branch, all three Great Lakes spots are available with the second flag
			// false. Amazon spots 3-5 follow the same zone rule, and progress covering both
			// stages' mission totals unlocks all three.
			missionSpotController[0].setAvailableZone(true, false);
			missionSpotController[1].setAvailableZone(true, false);
			missionSpotController[2].setAvailableZone(true, false);
			
			
			Mission missionZone2 = Singleton<MissionManager>.Instance.GetMissionsbyZone(2,StageType.Amazon)[0];
			Mission missionZone3 = Singleton<MissionManager>.Instance.GetMissionsbyZone(3,StageType.Amazon)[0];
			int totalMisionsAmazon = Singleton<MissionManager>.Instance.GetTotalMissionByStage(StageType.Amazon) + Singleton<MissionManager>.Instance.GetTotalMissionByStage(StageType.GreatLakes);
			missionSpotController[3].setAvailableZone(zoneMission >= 1 || currentMissionProgress >= totalMisionsAmazon,  zoneMission == 1);					
			
			missionSpotController[4].setAvailableZone(zoneMission >= 2 || missionZone2.MissionIndex <= Singleton<MissionManager>.Instance.CurrentMission.MissionIndex ||  currentMissionProgress >= totalMisionsAmazon,  zoneMission == 2);					
			missionSpotController[5].setAvailableZone(zoneMission >= 3 || missionZone3.MissionIndex <= Singleton<MissionManager>.Instance.CurrentMission.MissionIndex ||  currentMissionProgress >= totalMisionsAmazon ,  (zoneMission == 3  && currentMissionProgress < totalMisionsAmazon));
			
		}
		
		
		
	}

	void selectMapByCurrentMission(){

		int currentStars = Singleton<SingletonUserData>.Instance.currentStars;
		int currentMissionProgress = Singleton<SingletonUserData>.Instance.currentMissionProgress;
		
		// The Amazon map (panel X -568) is shown and the lock overlay hidden only when both the
		// star and the Great Lakes mission requirements are met. Otherwise the panel springs back
		// to X 0.
		if (currentStars >= Singleton<SingletonUserData>.Instance.starsToUnlockAmazon && currentMissionProgress >= Singleton<MissionManager>.Instance.GetTotalMissionByStage(StageType.GreatLakes)) {
			SpringPanel.Begin (scrollViewMaps.gameObject,new Vector3(-568,0,0), 8);
			lockedMapScreen.SetActive (false);
		}else{
			SpringPanel.Begin (scrollViewMaps.gameObject,new Vector3(0,0,0), 8);
		}
	}

	public void manageTotalMission(){
		
	}

	UITweener animationMove;
	public GameObject buttonPictorial;

	void StartDotAnimate(){
		Debug.Log ("StartDotAnimate");
	}
	public void StopDotAnimate(){
		// Disables and drops any running move tween, then puts the button back at its rest
		// position.
		if(animationMove!=null){
			animationMove.enabled = false;
			animationMove=null;
		}


		buttonPictorial.transform.localPosition = new Vector3(-90,13,1);
	}
	public void showBouncingPictorial(){

		// Without the "Fishes" bundle, nothing is started or stopped.
		if(!LoadedBundles.ExistAsset("Fishes")){
		    return;
		}

		bool canYouShowIt=false;

		int fishIndex=0;
		// The loop stops at the first fish caught at least once whose entry is not yet shown.
		// canYouShowIt then stays true; otherwise it holds the last fish's result. A null entry
		// returns before either animation call.
		foreach (PictorialFishInfo fishInfo in PictorialController.Instance.PictorialFishesInfo) {
			if(fishInfo == null){
				return;
			}

			canYouShowIt= !fishInfo.isShow && fishInfo.FishedTimes > 0;

		
			fishIndex ++;


			if(canYouShowIt && !fishInfo.isShow){
				break;
			}
		}


		if(canYouShowIt){
			StartDotAnimate ();
		}else{
			StopDotAnimate();
		}
		 
	}

}
