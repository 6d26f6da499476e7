/*
 * Runs the in-mission pause menu. Pausing sets Time.timeScale to 0, pauses every playing
 * AudioSource, slides in the menu bar and fades in a dark background and red box; resuming
 * reverses these steps. BtnPressed maps button names to pause, resume, quit, restart and tutorial
 * actions, and restart spends a life, waits in real time, fades the camera to black and then asks
 * LevelController2 to restart. isPaused is the local state, mirrored into the PauseManager
 * singleton. Win events from the casting and hooking screens move indexTutorial to the next
 * tutorial stage.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PauseScreenMenu : MonoBehaviour {

	
	public UISprite pauseBlackBackgroundSprite;
	public BoxCollider colliderBackgroundSprite;
	public GameObject barParent;

	public UILabel tutorialButtonLabel;
	public UILabel tutorialButton2Label;
	public UILabel tutorialTextLabel;

	public GameObject pauseTutorialBlackBackgroundSprite;

	public GameObject pauseButton;
	public GameObject restartButton;
	public GameObject resumeButton;
	public GameObject quitButton;

	public GameObject redBox;

	public UILabel infoObjective;
	public GameObject infoObjectiveGameobjectParent;

	private UISprite pauseButtonSprite;
	private UISprite restartButtonSprite;
	private UISprite resumeButtonSprite;
	private UISprite quitButtonSprite;

	private Collider slingShotCollider;

	private CameraFade cameraFade;

	private float previousTimeScale = 1f;
	private bool buttonPushed;

	private bool isPaused;

	private int indexTutorial;

	private List<AudioSource> sourcesPaused;

	private bool showingTutorial;


	void Awake(){
		// Runs in Awake so both tutorial toggle labels match the stored setting before the first
		// frame.
		showTutorialStatusButton();
		indexTutorial = 0;
		cameraFade = Camera.main.gameObject.GetComponent<CameraFade>();
		pauseBlackBackgroundSprite.gameObject.SetActive(true);
		pauseButton.gameObject.SetActive(true);
		restartButton.gameObject.SetActive(true);
		resumeButton.gameObject.SetActive(true);
		quitButton.gameObject.SetActive(false);
		redBox.gameObject.SetActive(true);
		slingShotCollider = GameObject.Find("SlingShot").GetComponent<Collider>();
		Singleton<ScriptUIAnimationsSingleton>.Instance.mainWhiteBar = barParent; // Pretty ugly do not do this 
	}

	// Use this for initialization
	void Start () {
		LevelController2.Instance.castingScreen.onWinEvent += this.HandleonWinCastingEvent;
		LevelController2.Instance.hookingScreen.onWinEvent += this.HandleonWinHookingEvent;

		//Initial tween for the pause blac background sprite
		TweenAlpha.Begin(pauseBlackBackgroundSprite.gameObject,0f,0.0f);
		// The background collider stays off while unpaused and is only enabled by ManagePause on
		// pause, so it only catches touches while the menu is shown.
		colliderBackgroundSprite.enabled = false;


		TweenAlpha redBoxTween = TweenAlpha.Begin(redBox.gameObject, 0, 0);
		redBoxTween.delay = 0;

		// isPaused is still false here, so this hides restart, resume and the red box that Awake
		// had activated, leaving just the pause button.
		pauseButton.gameObject.SetActive(!isPaused);
		restartButton.gameObject.SetActive(isPaused);
		resumeButton.gameObject.SetActive(isPaused);
		redBox.gameObject.SetActive(isPaused);

		// The localization key is the target description with spaces removed, e.g. "Big Trout"
		// becomes "BigTrout", followed by the formatted target weight.
		infoObjective.text = Localization.instance.Get(Singleton<MissionManager>.Instance.SelectedMission.TargetDescription.Replace(" ", string.Empty))+ " " + Utils.GetWeightKgString(Singleton<MissionManager>.Instance.SelectedMission.TargetWeight);

		Invoke("SetUpAndShowTutorial",0.4f);
	}

	// Update is called once per frame
	void Update () {

	}

	public  void Pause(){
		ManagePause(!isPaused);
	}

	public void Quit(){
		Application.LoadLevel("MenuScene");
	}
	
	public void Restart(){
		if(Singleton<SingletonUserData>.Instance.EveryPlay){
			EveryPlayController.Instance.StopRecording();
		}
		LevelController2.Instance.RestartGame();
		UIController.Instance.hookedLabel.gameObject.SetActive(false);//Hook
		UIController.Instance.exhaustedLabel.gameObject.SetActive(false);//Tired Fish
		UIController.Instance.missionFailedLabel.SetActive(false);//Sad Player
		// Clearing buttonPushed re-arms the restart button that BtnPressed locked for this
		// restart.
		buttonPushed = false;
		indexTutorial = 0;
		// One second after the reset, NextStepTutorial fades out the tutorial overlay and can
		// restore the time scale.
		Invoke("NextStepTutorial",1f);
	}

	public void Resume(){
		ManagePause(false);
	}

	/// <summary>
	/// Applies the game-side effects of a pause state: buttons, sling shot input, time scale, the
	/// shared PauseManager flag and audio. ManagePause adds the visual transitions on top.
	/// </summary>
	public void TogglePauseResumeGame(bool paused){
		isPaused = paused;
		
		pauseButton.gameObject.SetActive(!isPaused);
		// Disabling the sling shot collider keeps gameplay input from reaching the scene while the
		// menu is up.
		slingShotCollider.enabled = !isPaused;
		restartButton.gameObject.SetActive(isPaused);
		resumeButton.gameObject.SetActive(isPaused);
		pauseGameBasedOnTimeScale(isPaused);
		Singleton<PauseManager>.Instance.isPause = isPaused;
				
		if(isPaused){
			// Only sources playing at this moment are recorded, so resuming restarts exactly those
			// and leaves sources that were already stopped silent.
			sourcesPaused = new List<AudioSource>();
			AudioSource[] allActiveSources = FindObjectsOfType<AudioSource>();
			foreach(AudioSource source in allActiveSources){
				if( source.isPlaying ){
					sourcesPaused.Add(source);
					source.Pause();
				}
			}
		}else{
			// The list is null until the first pause, so resuming before any pause skips audio.
			if(sourcesPaused != null){
				foreach(AudioSource source in sourcesPaused){
					source.Play();
				}
			}
		}
	}

	private void ManagePause(bool pauseGame){
		// Returning when the state is unchanged keeps a second pause or resume from re-running the
		// tweens and from saving the time scale again in pauseGameBasedOnTimeScale.
		if(isPaused == pauseGame){
			return;
		}

		TogglePauseResumeGame(pauseGame);

		Debug.Log("Pausando: "+pauseGame);

		cameraFade.StartFade( new Color32(0, 0, 0, 0) ,0f);
		redBox.gameObject.SetActive(isPaused);
		
		colliderBackgroundSprite.enabled = pauseGame;
			
		if(isPaused){
			// The bar is placed above its final spot and slides down over 0.4 s after a 0.3 s
			// delay. Each device class has its own pair, e.g. the default layout drops from y 200
			// to 138.
			if(!Singleton<ScriptUIAnimationsSingleton>.Instance.isIPad() && !Singleton<ScriptUIAnimationsSingleton>.Instance.isObseletIPhone()){
				TweenPosition initialTween = TweenPosition.Begin(barParent,0f,new Vector3(110, 200,0));
					TweenPosition tween = TweenPosition.Begin(barParent,0.4f,new Vector3(110, 138,0));
					tween.delay = 0.3f;
			}
			else{
				if(Singleton<ScriptUIAnimationsSingleton>.Instance.isObseletIPhone()){
					TweenPosition initialTween = TweenPosition.Begin(barParent,0f, new Vector3(110, 190,0));
					TweenPosition tween = TweenPosition.Begin(barParent,0.4f,new Vector3(110, 135, 0));
					tween.delay = 0.3f;
					pauseButton.transform.localPosition = new Vector3(-187.5f, 84, 0);
				}else{
					TweenPosition initialTween = TweenPosition.Begin(barParent,0f,new Vector3(110, 215,0));
					TweenPosition tween = TweenPosition.Begin(barParent,0.4f,new Vector3(110, 160,0));
					tween.delay = 0.3f;
				}
			}

		}
		
		
		// When paused, the background fades to 0.7 alpha and the red box to 1 after 0.3 s. When
		// resumed, both fade to 0 over 0.2 s with no delay.
		TweenAlpha pauseBGDestroyTween = TweenAlpha.Begin(pauseBlackBackgroundSprite.gameObject, 0.2f, !isPaused?0.0f:0.7f);
		
		TweenAlpha redBoxTween = TweenAlpha.Begin(redBox.gameObject, 0.2f, !isPaused?0:1);
		redBoxTween.delay = !isPaused?0:0.3f;

	}


	/// <summary>
	/// Freezes time only while showingTutorial is true, so a tutorial already dismissed by
	/// NextStepTutorial does not freeze the game again.
	/// </summary>
	void pauseGameBasedOnTimeScaleTrue(){
		Debug.Log("showingTutorial "+showingTutorial);
		if(showingTutorial){
			pauseGameBasedOnTimeScale(true);
		}
	}
	
	
	void pauseGameBasedOnTimeScale(bool value){
		Debug.Log("pauseGameBasedOnTimeScale");
		if(value){
			// The current scale is saved so unpausing can restore it: 1 is saved, the game runs at
			// 0, and unpausing sets 1 back, after which the saved value resets to 1.
			previousTimeScale = Time.timeScale;
			Time.timeScale = 0f;
			Debug.Log("Time Scale to 0 from "+previousTimeScale);
		}else{
			Debug.Log("Time Scale to "+previousTimeScale);
			Time.timeScale = previousTimeScale;
			previousTimeScale = 1f;
		}
	}
	
	public virtual void BtnPressed(string buttonName ){
		
		if(buttonName == "pause"){
			if(Singleton<SingletonUserData>.Instance.IsTutorialFinished()==false){
				return;
			}
			Singleton<AnalyticsManager>.Instance.TrackGameplayMoment(AnalyticsManager.GameplayMoment.PauseMission);
			Pause();
		}else if(buttonName == "resume") {
			Singleton<AnalyticsManager>.Instance.TrackGameplayMoment(AnalyticsManager.GameplayMoment.ContinueMission);
			Resume();
		}else if(buttonName == "quit") {
			Singleton<AnalyticsManager>.Instance.TrackMissionEvent(AnalyticsManager.MissionMoment.Abandoned, string.Empty, 0, 0);
			Singleton<AnalyticsManager>.Instance.TrackGameplayMoment(AnalyticsManager.GameplayMoment.ExitMission);
			Debug.Log("BtnPressed "+buttonName);
			// Time.timeScale persists across scene loads, so it is restored to 1 before the menu
			// scene is loaded.
			Time.timeScale = 1;
			Quit();
		}else if(buttonName == "restart" && buttonPushed == false){
			Singleton<AnalyticsManager>.Instance.TrackMissionEvent(AnalyticsManager.MissionMoment.Abandoned, string.Empty, 0, 0);
			Singleton<AnalyticsManager>.Instance.TrackGameplayMoment(AnalyticsManager.GameplayMoment.ResetMission);
			Debug.Log("buttonName "+buttonName);
			if(Singleton<SingletonUserData>.Instance.currentLives>0){
				buttonPushed = true;
				Singleton<SingletonUserData>.Instance.addLives(-1);
				StartCoroutine(CoroutineRestart());
			}else{
				// Time scale is set to 1 so the 0.2 s Invoke, which counts scaled time, can
				// elapse; timingToZero then freezes the game again behind the alert.
				Time.timeScale = 1;
				Singleton<SingletonUserData>.Instance.showAlertNotEnoughLives();
				Invoke("timingToZero",0.2f);
			}
		}else if(buttonName == "tutorial"){
			ManageSwitchTutorial();
		}else if(buttonName == "passthroughTutorial"){
			NextStepTutorial();
		}
	}

	void timingToZero(){
		Time.timeScale = 0f;
	}
	
	IEnumerator CoroutineRestart () {
		
		
		// Waiting on realtimeSinceStartup lets the delay pass even though Time.timeScale is still
		// 0 while paused.
		float pauseEndTime = Time.realtimeSinceStartup + (0.7f); //Duracion del fadeo		
		while (Time.realtimeSinceStartup < pauseEndTime) {
			yield return 0;
		}
		
		cameraFade.StartFade(Color.black ,0.6f);
		// Time scale is restored before the Invoke because Invoke counts scaled time and would not
		// fire at 0. Restart then runs 0.7 s later, after the 0.6 s fade to black.
		Time.timeScale = 1;
		ManagePause(false);
		Invoke("Restart",0.7f);
		Sonar.Instance.StopSonar();
	}

	void ManageSwitchTutorial(){
		Singleton<SingletonUserData>.Instance.toogleTutorial();
		showTutorialStatusButton();
	}
	void showTutorialStatusButton(){
		string tutorialText = string.Empty;
		if(Singleton<SingletonUserData>.Instance.showTutorial){
			tutorialText = "TUTORIAL ON";
		}else{
			tutorialText = "TUTORIAL OFF";
		}
		tutorialButtonLabel.text = tutorialText;
		tutorialButton2Label.text = tutorialText;
	}

	private void NextStepTutorial(){
		Debug.Log("NextStepTutorial");
		showingTutorial = false;
		// showingTutorial is cleared before the fade so that finishedAlphaTutorial, called when
		// the tween ends, hides the overlay and unfreezes time.
		TweenAlpha tweenPauseTutorialBlackBackgroundSpriteFade = TweenAlpha.Begin(pauseTutorialBlackBackgroundSprite, 0.3f, 0.0f);
		tweenPauseTutorialBlackBackgroundSpriteFade.eventReceiver = gameObject;
		tweenPauseTutorialBlackBackgroundSpriteFade.callWhenFinished = "finishedAlphaTutorial";
	}


	void finishedAlphaTutorial(){
		// The overlay is hidden and time restored only if showingTutorial is still false when the
		// fade ends.
		if(!showingTutorial){
			pauseTutorialBlackBackgroundSprite.SetActive(false);
			pauseGameBasedOnTimeScale(false);
		}
	}

	private void SetUpAndShowTutorial(){
	}

	private void setUpTutorialLabels(){
		string tutorialText = string.Empty;
		// Index 0, 1 and 2 select the casting, hooking and reeling texts; any other index leaves
		// the label empty.
		if(indexTutorial == 0){
			tutorialText = "CASTING. Tap in any spot where there is water to aim there and cast. Do it at just the right moment and stop the bouncing ball in the middle to get extra bonus points. You can swipe left or right to discover new zones. The further you cast your line, the  better your chances you'll catch your fish.";
		}else if(indexTutorial == 1){
			tutorialText = "HOOKING. With the reel button, you attract fish around your bait. When a fish is nearby, you'll see info about it at the top of the screen, but in order to hook it you'll have to press the hook button at the bottom left. Be careful to only hook YOUR DESIRED FISH!. Remaining attemps for that fish and distances are shown at the top right corner. Also you can catch another fish to obtain some free currency.";
		}else if(indexTutorial == 2){
			tutorialText = "REELING. You are fighting with the fish, trying to reach 0 meters by reeling it in. You apply more  tension if you reel in the opposite direction that the fish is swimming in. Be aware of the tension, a red halo around the screen shows you that  tension is near the max and your line is about to break.";
		}
		tutorialTextLabel.text = tutorialText;
	}
	
	public void ShowMetresIndicatorWithValue(float metres){
	}

	public void HideMetres(){
	}

	public void ShowDismissButton(){
	}
	
	public void HideDismissButton(){
	}
	
	private void disableDismissButton(){
	}



// =============================================================================================
// =================================Start Tutorial and Visual metres============================
// =============================================================================================
	
	private void HandleonWinCastingEvent ()
	{
		Debug.Log("Winning Casting");
		// After casting is won the next stage is hooking (1), and after hooking it is reeling (2),
		// matching setUpTutorialLabels.
		indexTutorial = 1;
		SetUpAndShowTutorial();
	}
	
	
	private void HandleonWinHookingEvent ()
	{
		Debug.Log("Winning Hooking");
		indexTutorial = 2;
		SetUpAndShowTutorial();
	}

	
	void OnDestroy(){
	}
}
