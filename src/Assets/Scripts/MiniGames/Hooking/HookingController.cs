/*
 * Runs the hooking mini-game as a small state machine over HokkingState. SetState runs one-time
 * entry work for a state, and Update runs per-frame work for the current one. Each frame a
 * distance check also tints the metres label, and it ends the game once the hook gets too close.
 * InitController looks up scene objects into the shared HookingParameters, Launch reparents the
 * camera, fish tank and line onto the hook and refills the fish pool, and Stop undoes that
 * reparenting and clears per-run state. Attack and quick-time handlers drop Time.timeScale to 0.05
 * and restore it to 1, and delayed endings run through Invoke and coroutines.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;



///<summary>
/// Controller of the Hooking State
///</summary>
public class HookingController: AbstractMGController
{
	/// <summary>
	/// Only _isWaiting, _isCallingAttention, _Bite and _isEnding have entry actions in SetState,
	/// and only the first three have per-frame handlers in Update, with the _isHooking one empty.
	/// </summary>
	public enum HokkingState
	{
		_isWaiting,			// Nothing is happening
		_isCallingAttention, // The hook is moving to attract the fish
		_isHooking, // Moving to the pull position
		_Bite, // Fish is biting
		_isEnding
	}
	
	// Fields
	private HookingParameters hookingParameters;
	private HookingVisualSetUp hookingVisual;

	/// <summary>
	/// Camera rotation captured at the end of Launch, which the waiting and calling-attention
	/// updates ease the camera back to.
	/// </summary>
	private Quaternion originalRotation;

	/// <summary>
	/// Set by LookTarget; while true in the calling-attention state, the camera turns toward the
	/// selected fish instead of easing back to originalRotation.
	/// </summary>
	private bool isLookingTarget;
	private Vector3 originalCameraPosition;

	/// <summary>
	/// Read by Update every frame; change it through SetState so the matching entry action also
	/// runs.
	/// </summary>
	protected HokkingState currentState;
	
	protected CollisionDetection collisionDetection;
	
	private float colorPosition;
	
	// Properties
	public HokkingState HookingCurrentState{ get { return currentState; } }
	
	
	/// <summary>
	/// The new state is stored before the switch, so entry actions see it; _Bite's entry action
	/// calls EndGame, which re-enters this method with _isEnding, so a bite reaches the reeling
	/// hand-off within one call.
	/// </summary>
	public void SetState(HokkingState _state)
	{
		currentState = _state;
		
		switch(currentState)
		{
		case HokkingState._isWaiting:
			FirstCallWaiting();
			break;
		case HokkingState._isCallingAttention:
			FirstCallAttention();
			break;
		case HokkingState._isHooking:
			break;
		case HokkingState._Bite:
			FirstCallBite();
			break;
		case HokkingState._isEnding:
			// Entering _isEnding records the catch, stops the underwater ambience and, through
			// EndScreen, sends the fish and line endpoints to the reeling step.
			Singleton<AnalyticsManager>.Instance.TrackGameplayMoment(AnalyticsManager.GameplayMoment.CatchFish);
			AudioManager.Instance.StopUnderWaterAmbient();
			EndScreen();
			break;
		}
	}
	
	
	private void Update()
	{
		switch(currentState)
		{
		case HokkingState._isWaiting:
			UpdateInWaiting();
			break;
		case HokkingState._isCallingAttention:
			UpdateInCallAttention();
			break;
		case HokkingState._isHooking:
			UpdateInHooking();
			break;
		case HokkingState._Bite:
			break;
		case HokkingState._isEnding:
			break;
		default:
			Debug.LogError("Error: Unknow HookingState");
			break;
		}
		
		// Runs whatever the state. Between 10 and 15 m the label colour blends from red to white:
		// at 12.5 m, (12.5 - 10) / 5 = 0.5, halfway; below 10 m the fraction goes negative and
		// Color.Lerp clamps it to pure red.
		if(FishingUtils.Instance.getCurrentDistanceInMeters() < 15f)
		{
			colorPosition = (FishingUtils.Instance.getCurrentDistanceInMeters() - 10f) / (15f - 10f);
			UIController.Instance.CastingMetresLabel.color = Color.Lerp(Color.red, Color.white, colorPosition);
			
			// Below 10 m the hook collider is disabled and the run ends as rolled up; EndMiniGame
			// sets isRolledUp, so this fires once per run until Launch or Stop clears the flag.
			if(FishingUtils.Instance.getCurrentDistanceInMeters() < 10f && !hookingParameters.hook.isRolledUp)
			{
				hookingParameters.hook.collider.enabled = false;
				EndMiniGame();
			}
		}
	}
	
	
	/// <summary>
	/// Must run before Launch and Stop, since every reference they use is filled here by
	/// GameObject.Find, which matches only active objects with exactly these names.
	/// </summary>
	public override void InitController()
	{
		hookingVisual		    = LevelController2.Instance.hookingScreen.VisualSetUp;
		hookingParameters       = LevelController2.Instance.hookingScreen.Parameters;

		hookingParameters.hook = GameObject.Find ("Hook").GetComponent<HookHooking> ();
		hookingParameters.hookingGUI = GameObject.Find ("02_HookingGUI");
		hookingParameters.hookTransform = hookingParameters.hook.myTransform;
		hookingParameters.fishTankTransform = GameObject.Find ("FishTank").transform;
		hookingParameters.hookAttackPoint = GameObject.Find ("Point_Hook002").transform;
		hookingParameters.quickTimeButton = GameObject.Find ("QuicktimeButton").GetComponent<QuickTimeButton> ();
		hookingParameters.quickTimeButton.HideButton ();
		// A press-down hides the quick-time button and counts as a correct press; the button
		// running out calls EndedQuickTimeButton instead.
		hookingParameters.quickTimeButton.OnPressButton += (sender, isDown, countdown) => { if (isDown) { hookingParameters.quickTimeButton.HideButton(); PressCorrectQuickTimeButton(); } };
		hookingParameters.quickTimeButton.OnEnded += sender => EndedQuickTimeButton();
		hookingParameters.hookingButton = GameObject.Find ("HookingButton");
		hookingParameters.reelingButton = GameObject.Find ("ReelButton").GetComponent<ReelButton>();
		hookingParameters.hookSimulator = Camera.main.GetComponent<HookSimulator> ();
		hookingParameters.hookingButton.SetActive (false);
		hookingParameters.uniStorm = GameObject.Find ("11 UniStorm");
		hookingParameters.fishTankStartTransform = GameObject.Find ("FishTankStartPosition").transform;
		hookingParameters.fishStartTransform = GameObject.Find ("FishPositions").transform;

		//TRIES INDICATOR
		hookingParameters.hookingTriesIndicator = GameObject.Find ("Tries");
		hookingParameters.hookingTriesIndicatorScript = GameObject.Find ("Tries").GetComponent<TriesComponentIndicator>();
		hookingParameters.hookingTriesIndicator.SetActive (false);

		//LABELS
		hookingParameters.labelRolledUp = GameObject.Find("RolledUpLabel");
		hookingParameters.labelRolledUp.SetActive(false);
		hookingParameters.labelHooked = GameObject.Find("HookedLabel");
		hookingParameters.labelHooked.SetActive(false);

		// Adds a new CollisionDetection component to the main camera on each call; Launch
		// subscribes it and Stop unsubscribes it.
		this.collisionDetection = (CollisionDetection)Camera.main.gameObject.AddComponent(typeof(CollisionDetection));


		//Recover CameraTransform component
		hookingParameters.gameOverCollider = GameObject.Find ("FarAwayCollider").transform;
		hookingParameters.winCollider = GameObject.Find ("EndCollider").transform;
		hookingParameters.cameraTransform = Camera.main.transform;
		hookingParameters.colliderInfoFish = GameObject.Find ("ColliderInfoFish").GetComponent<ColliderInfoFish> ();
	}
	
	
	/// <summary>
	/// Success path of the quick-time prompt: the fish switches to attacking, normal time resumes
	/// after StartAttacking's 0.05 slow-down, and the hooked label is hidden 4 seconds later.
	/// </summary>
	public void PressCorrectQuickTimeButton()
	{
		hookingParameters.selectedFish.SetFishState(BasicFish.BasicFishStates._attacking);

		Time.timeScale = 1.0f;
		ParticleManager.Instance.LaunchParticle("Particlepush", hookingParameters.quickTimeButton.myTransform.position);

		LevelController2.Instance.hookingScreen.VisualSetUp.hideInfoFish(hookingParameters.selectedFish);

		Invoke("HideHookedLabel", 4);
	}
	
	/// <summary>
	/// Failure path: the fish loses interest (argument true here, false on timeout), time and hook
	/// speed go back to 1, and after EnableHook's delay a new fish may be picked and the hook
	/// collider restored.
	/// </summary>
	public void PressFailQuickTimeButton()
	{
		LevelController2.Instance.hookingScreen.VisualSetUp.hideInfoFish(hookingParameters.selectedFish);	
		
		hookingParameters.selectedFish.UnInterest(true);
		
		Time.timeScale = 1.0f;
		hookingParameters.hook.speedTimeScale = 1.0f;
		hookingParameters.quickTimeButton.HideButton();
		
		StartCoroutine(EnableHook());
	}
	
	/// <summary>
	/// Timeout path of the quick-time button; identical to PressFailQuickTimeButton except that
	/// UnInterest receives false.
	/// </summary>
	public void EndedQuickTimeButton()
	{
		LevelController2.Instance.hookingScreen.VisualSetUp.hideInfoFish(hookingParameters.selectedFish);
		
		hookingParameters.selectedFish.UnInterest(false);
		
		Time.timeScale = 1.0f;
		hookingParameters.hook.speedTimeScale = 1.0f;
		hookingParameters.quickTimeButton.HideButton();
		
		StartCoroutine(EnableHook());
	}
	
	
	void HideHookedLabel()
	{
		hookingParameters.labelHooked.SetActive(false);
	}
	
	
	/// <summary>
	/// Waits 2 seconds of scaled time (timeScale is already back at 1), picks a new fish only if
	/// the current one was cleared, then re-enables the collider that StartAttacking disabled.
	/// </summary>
	IEnumerator EnableHook()
	{
		yield return new WaitForSeconds(2f);
		
		if (hookingParameters.selectedFish == null)
		{
			SelectNextFish ();
		}
		
		hookingParameters.hook.collider.enabled = true;
	}
	
	
	/// <summary>
	/// When a fish attacks, the world and the hook slow to 5 % speed. On a mission of attraction
	/// difficulty 4 with a target fish, the quick-time button is shown; otherwise the
	/// HookingBallController sequence starts. The hook collider stays off until EnableHook turns it
	/// back on.
	/// </summary>
	public void StartAttacking()
	{
		// While the tutorial step is below 20, the tutorial jumps to step 11 for the attack.
		if (Singleton<SingletonUserData>.Instance.currentTutorialStep < 20) {
			Singleton<SingletonTutorialManager>.Instance.showingTutorial = false;
			Singleton<SingletonUserData>.Instance.currentTutorialStep = 11;
			Singleton<SingletonTutorialManager>.Instance.ShowTutorialWithStep (11);
		}
		Time.timeScale = 0.05f;
		hookingParameters.hook.speedTimeScale = 0.05f;


        if (Singleton<MissionManager>.Instance.SelectedMission.AttractionDifficult == 4 &&
            hookingParameters.selectedFish.IsTarget) {
            hookingParameters.quickTimeButton.ShowButtonWithTime(0);
        } else {
            HookingBallController.Instance.ChangeStateToStart();
        }
		
		hookingParameters.hook.collider.enabled = false;
		
		if (hookingParameters.selectedFish != null) {
			if(hookingParameters.selectedFish.NameFish == Singleton<MissionManager>.Instance.SelectedMission.Target[0])
			 {
				LevelController2.Instance.hookingScreen.VisualSetUp.showInfoFish (hookingParameters.selectedFish);
			}
			else{
				LevelController2.Instance.hookingScreen.VisualSetUp.showInfoFish(hookingParameters.selectedFish);
			}
		}
	}
	
	
	/// <summary>
	/// With no look target and a fish selected, eases back to originalRotation; at 60 fps t is
	/// about 5/60 = 0.083, so each frame closes roughly 8 % of the remaining angle.
	/// </summary>
	void UpdateInWaiting()
	{
		if (!isLookingTarget)
		{
			if (hookingParameters.selectedFish != null)
			{
				hookingParameters.cameraTransform.rotation = Quaternion.Lerp(hookingParameters.cameraTransform.rotation, originalRotation, Time.deltaTime * 5.0f);
			}
		}
	}
	
	
	void UpdateInHooking()
	{
	}
	
	
	public void LookTarget(bool isLook)
	{
		isLookingTarget = isLook;
	}
	
	
	/// <summary>
	/// Starts a run; without an internet connection it shows an exit error and returns before any
	/// set-up, leaving the state untouched.
	/// </summary>
	public override void Launch(LevelController2.GameStep lastState)
	{
		if (!Utils.IsInternetConnection()) {
			Utils.ShowExitErrorMessage(Localization.instance.Get("No_Connection_Message"));
			return;
		}


		//Recover dates currents of MG
		originalCameraPosition = hookingParameters.cameraTransform.position;


		//Activate parents that not was activate on Restart (when game over you levaee the MG)
		hookingParameters.hookingGUI.SetActive(true);
		hookingParameters.hookingButton.SetActive(true);

		//Put the camera and the fish tank under the parent of the hook
		Camera.main.transform.parent 				= hookingParameters.hook.cameraOrbit.myTransform;
		hookingParameters.fishTankTransform.parent 	= hookingParameters.hookTransform;
		hookingParameters.hook.enabled 				= true;


		//Start positions of all parents and childs
		hookingParameters.hook.SetAsOriginalPosition ();

		
		//LINE RENDERER
		LineRendererController.Instance.myTransform.parent = hookingParameters.hookTransform;
		// The line is attached to the hook with zero local offset and drawn in local space, so
		// both points move with the hook; EndScreen converts the same two points to world space
		// for reeling.
		LineRendererController.Instance.myTransform.localRotation = Quaternion.Euler (Vector3.zero);
		LineRendererController.Instance.myTransform.localPosition = Vector3.zero;
		LineRendererController.Instance.SetWorldSpace(false);
		LineRendererController.Instance.SetPoints(new[] { Vector3.zero, new Vector3(1f, 108f, 92f) });


	    hookingParameters.uniStorm.SetActive (false);


		// Returns every fish used in the last run to the selectable pool before entering
		// _isWaiting.
		ResetFishList();
		SetState(HokkingState._isWaiting);

		// The hook simulator is switched on one second later by DelayLaunch.
		StartCoroutine(DelayLaunch());


		//Show the Lure in case of miss the beat previously
		hookingParameters.hook.ShowLure(true);


		//Ensure the quickTimeButton is hided
		hookingParameters.quickTimeButton.HideButton();
		
		collisionDetection.Subscribe(this.gameObject, "EndMiniGame", "EndHookingReeling");
		
		hookingParameters.zeroMetersPositionZ = GameObject.Find("0 meters").transform.position.z;
		hookingParameters.startMetersPositionZ = hookingParameters.hook.myTransform.position.z;

		hookingParameters.hook.Reset();
		hookingParameters.hook.isRolledUp = false;
		hookingParameters.hook.hookSpeed = 0.5f;

		// The z gap between the game-over and win colliders counts as 100 m; a 200-unit gap gives
		// 2 units per metre, which getDistance divides by.
		hookingParameters.unitsPerMeter = Mathf.Abs(hookingParameters.gameOverCollider.position.z - hookingParameters.winCollider.position.z) / 100.0f;


		hookingParameters.colliderInfoFish.myTransform.parent = hookingParameters.hook.myTransform;
		hookingParameters.colliderInfoFish.myTransform.localPosition = Vector3.zero;
		hookingParameters.colliderInfoFish.myCollider.enabled = true;





		//Save current Quaternion
		originalRotation = hookingParameters.cameraTransform.rotation;
		
		Time.timeScale = 1.0f;

		// While the tutorial step is below 20, the tutorial restarts at step 9 on each launch.
		if (Singleton<SingletonUserData>.Instance.currentTutorialStep < 20) {
			Singleton<SingletonUserData>.Instance.currentTutorialStep = 9;
			Singleton<SingletonTutorialManager>.Instance.ShowTutorialWithStep (9);
		}
	}
	
	
	/// <summary>
	/// Metres between camera and win collider along z, sign flipped: with unitsPerMeter 2, camera z
	/// 0 and win z 50, (0 - 50) * (-1/2) = 25.
	/// </summary>
	public float getDistance()
	{
		Vector3 focusPoint = hookingParameters.cameraTransform.position;
		
		return ((focusPoint.z - hookingParameters.winCollider.position.z) * (-1f/hookingParameters.unitsPerMeter));
	}
	
	
	/// <summary>
	/// Rolled-up failure: normal time, rolled-up label shown, FailedRolledUp sent to the ending
	/// step, then LaunchGameOver after 1 second, which fades to white and invokes GameOver 1.5
	/// seconds later.
	/// </summary>
	protected void EndMiniGame()
	{
		Time.timeScale = 1.0f;
		
		hookingParameters.hook.isRolledUp = true;
		
		hookingParameters.labelRolledUp.SetActive(true);
		
		CommonReferences references = new CommonReferences();
		references.failedStatus = ScriptUIFinishScreen.FailedStatus.FailedRolledUp;
		LevelController2.Instance.hookingScreen.SendDataTo(LevelController2.GameStep.Hooking, LevelController2.GameStep.Ending, references);
		
		Invoke("LaunchGameOver", 1f);
	}


	/// <summary>
	/// Called by HookingVisualSetUp when tries reach zero: sends a lost result with no fish and
	/// ZeroTries status, then starts the game-over sequence.
	/// </summary>
	public void LoseMiniGameByZeroTries()
	{
		SendData(null, false, ScriptUIFinishScreen.FailedStatus.ZeroTries);
		LoseMiniGame(ScriptUIFinishScreen.FailedStatus.ZeroTries);
	}
	
	void LoseMiniGame(ScriptUIFinishScreen.FailedStatus status)
	{
		AudioManager.Instance.stopReelMusic();
		AudioManager.Instance.PlayGameOverMusic();
		StartCoroutine(GameOverHooking(status.ToString()));
	}
	
	/// <summary>
	/// GameOver is scheduled at 2 seconds and the white fade starts at 1.3, so the fade is already
	/// running when GameOver fires; both delays use scaled time.
	/// </summary>
	IEnumerator GameOverHooking(string context)
	{
		Debug.Log ("GameOver Reeling " + context);
		
		Invoke("GameOver", 2);
		
		yield return new WaitForSeconds(1.3f);
		LevelController2.Instance.endingScreen.VisualSetUp.WhiteScreenIn ();
	}
	
	
	
	void SendData(BasicFish infoFish, bool _wonMiniGame, ScriptUIFinishScreen.FailedStatus _failedStatus)
	{
		CommonReferences references = new CommonReferences();
		references.basicFish     = infoFish;
		references.wonMiniGame   = _wonMiniGame;
		references.failedStatus  = _failedStatus;
		
		LevelController2.Instance.SendData(LevelController2.GameStep.Hooking, LevelController2.GameStep.Ending, references);
	}
	
	
	void LaunchGameOver()
	{
		Time.timeScale = 1.0f;
		LevelController2.Instance.endingScreen.VisualSetUp.WhiteScreenIn ();
		Invoke("GameOver", 1.5f);
	}
	
	IEnumerator DelayLaunch()
	{
		yield return new WaitForSeconds(1);
		hookingParameters.hookSimulator.enabled = true;
	}
	
	
	/// <summary>
	/// Undoes Launch. The counter keeps running only when moving on to reeling, and only a return
	/// to casting restores the above-water camera and hides the hooked label at once.
	/// </summary>
	public override void Stop(LevelController2.GameStep nextState)
	{
		Time.timeScale = 1.0f;
		hookingParameters.hook.speedTimeScale = 1.0f;
		
		hookingParameters.hookingGUI.SetActive(false);
		hookingParameters.hookingButton.SetActive(false);

		Camera.main.transform.parent 				= null;
		hookingParameters.fishTankTransform.parent 	= null;

		hookingParameters.hook.enabled 				= false;
		
		LineRendererController.Instance.myTransform.parent = null;

		FxController.StartShockWave(0.5f, 0.5f);


		if (nextState != LevelController2.GameStep.Reeling) { //If we are fishing again
			UIController.Instance.StopCounter();
		}

		
		if (nextState == LevelController2.GameStep.Casting) { //If we are not fishing because the game is over
			CameraWater.Instance.SetOverWater();
			AudioManager.Instance.StopUnderWaterAmbient();
			CancelInvoke("HideHookedLabel");
			HideHookedLabel();
		}
		AudioManager.Instance.StopAudioReel2();
		AudioManager.Instance.StopAudioSonar();


		// The selected fish is disabled and its animation speed reset before the reference is
		// cleared below.
		if (hookingParameters.selectedFish != null)
		{
			hookingParameters.selectedFish.enabled = false;
			hookingParameters.selectedFish.animator.speed = 1.0f;
		}
		hookingParameters.hookSimulator.enabled = false;
		
		// Re-enters _isWaiting, which also sets the reel button back to backward.
		SetState(HokkingState._isWaiting);


		FxController.StartRamp();
		
		collisionDetection.UnSubscribe();
		
		hookingParameters.hook.Reset();
		hookingParameters.hook.isRolledUp = false;
		hookingParameters.labelRolledUp.SetActive(false);

		// Drops any GameOver still queued by Invoke.
		CancelInvoke("GameOver");

		ParticleManager.Instance.StopParticle("Particlewaves");

		hookingParameters.colliderInfoFish.myTransform.parent = null;
		hookingParameters.colliderInfoFish.myCollider.enabled = false;
		hookingParameters.selectedFish = null;
		isLookingTarget = false;
		UIController.Instance.CastingMetresLabel.color = Color.white;
	}
	
	
	/// <summary>
	/// Hands off to reeling with the selected fish and the line's two local points converted to
	/// world space, then calls Win; selectedFish must be set.
	/// </summary>
	private void EndScreen()
	{
		Debug.Log("EndGame Hooking. Sending Data for Reeling");
		
		CommonReferences references = new CommonReferences();
		references.fish    = hookingParameters.selectedFish.gameObject;
		references.lineStart    = LineRendererController.Instance.myTransform.TransformPoint (Vector3.zero);
		references.lineEnd    = LineRendererController.Instance.myTransform.TransformPoint (new Vector3(1f, 108f, 92f));
		LevelController2.Instance.hookingScreen.SendDataTo(LevelController2.GameStep.Hooking, LevelController2.GameStep.Reeling, references);
		Win();
	}
	
	
	void FirstCallWaiting()
	{
		hookingParameters.reelingButton.reelstate = ReelButton.ReelStates._backward;
	}
	
	
	/// <summary>
	/// Entering calling-attention picks a fish only if none is selected, then sets the reel button
	/// forward.
	/// </summary>
	void FirstCallAttention()
	{
		Singleton<AnalyticsManager>.Instance.TrackFtueMoment(AnalyticsManager.FtueMoment.PressHooking);

		SelectFish();
		
		hookingParameters.reelingButton.reelstate = ReelButton.ReelStates._forward;
	}
	
	
	/// <summary>
	/// Entering _Bite: optional vibration, lure hidden, line reparented onto the fish's
	/// offsetTransform so it follows the fish, normal speeds restored, then EndGame moves straight
	/// on to _isEnding.
	/// </summary>
	void FirstCallBite()
	{
		Singleton<AnalyticsManager>.Instance.TrackFtueMoment(AnalyticsManager.FtueMoment.Hooked);

		if (Singleton<SingletonUserData>.Instance.vibrationEnabled) {
			Handheld.Vibrate ();
		}

		hookingParameters.hook.ShowLure(false);

		
		
		LineRendererController.Instance.transform.parent = hookingParameters.selectedFish.offsetTransform;
		hookingParameters.selectedFish.animator.speed = 1.0f;
		
		Time.timeScale = 1.0f;
		
		AudioManager.Instance.PlayBassSound();
		
		EndGame ();
	}
	
	
	/// <summary>
	/// Keeps the simulator's height in step with the camera, then turns the camera toward the
	/// selected fish at deltaTime*3 or back to originalRotation at deltaTime*5.
	/// </summary>
	void UpdateInCallAttention()
	{
		ChangeCameraPosition ();
		
		if (isLookingTarget && hookingParameters.selectedFish != null) {
			hookingParameters.cameraTransform.rotation = Quaternion.Lerp(hookingParameters.cameraTransform.rotation, Quaternion.LookRotation(hookingParameters.selectedFish.myTransform.position - hookingParameters.cameraTransform.position), Time.deltaTime * 3.0f);
		}
		else {
			hookingParameters.cameraTransform.rotation = Quaternion.Lerp(hookingParameters.cameraTransform.rotation, originalRotation, Time.deltaTime * 5.0f);
		}
	}
	
	// Other Method
	public void CallAttention()
	{
		// Entering the state picks a fish before the hook starts moving.
		SetState(HokkingState._isCallingAttention);
		hookingParameters.hook.MoveHook();
	}


	public void ChangeCameraPosition()
	{ 
		hookingParameters.hookSimulator.SetOriginalPositionY(hookingParameters.cameraTransform.position.y); //When is climbing Up, It changes the height of camera and recalculate the localPosition of HookHooking
	}

	
	/// <summary>
	/// Releasing the button returns to waiting, which sets the reel button backward, and stops the
	/// hook.
	/// </summary>
	public void StopCallAttention()
	{
		SetState(HokkingState._isWaiting);
		hookingParameters.hook.StopHook();
	}
	
	
	public void UnCallAttention()
	{
		if (hookingParameters.selectedFish != null)
		{
			hookingParameters.selectedFish.UnCallAttention();
		}
	}
	
	
	void SelectFish()
	{
		if (hookingParameters.selectedFish == null)
		{
			SelectNextFish ();
		}
	}
	
	public void DiscardFish()
	{
		hookingParameters.selectedFish = null;
	}
	
	// Aux Methods
	public void EndGame()
	{
		// Goes through the hooking screen's Controller rather than calling SetState on this
		// instance directly.
		LevelController2.Instance.hookingScreen.Controller.SetState(HokkingState._isEnding);
	}
	
	
	/// <summary>
	/// Draws one random fish; it refills the pool from discardedFishes when empty and returns with
	/// selectedFish unchanged if the pool is still empty.
	/// </summary>
	void SelectNextFish()
	{
		if (hookingParameters.unSelectedFishes.Count == 0)
		{
			ResetFishList();
		}
		
		if (hookingParameters.unSelectedFishes.Count == 0)
		{
			return;
		}
		
		int max = hookingParameters.unSelectedFishes.Count;
		
		// Integer Random.Range excludes the upper bound, giving 0..max*1000-1, and dividing by
		// 1000 maps that to 0..max-1; with max 3, 0..2999 becomes 0, 1 or 2.
		int ranInt = (Random.Range(0, max * 1000)) / 1000;
		
		hookingParameters.selectedFish = hookingParameters.unSelectedFishes[ranInt];
		hookingParameters.unSelectedFishes.Remove(hookingParameters.selectedFish);
		
		// The chosen fish moves to discardedFishes and is flagged to head for the hook.
		if (hookingParameters.selectedFish != null)
		{
			hookingParameters.discardedFishes.Add(hookingParameters.selectedFish);
			hookingParameters.selectedFish.IsWasSelected = true;
			hookingParameters.selectedFish.IsGotoHook = true;
		}
	}
	
	
	/// <summary>
	/// Appends every discarded fish back onto unSelectedFishes, re-enabling it with root motion and
	/// clearing its selection flags, then empties the discarded list.
	/// </summary>
	void ResetFishList()
	{
		foreach(BasicFish basicFish in hookingParameters.discardedFishes)
		{
			basicFish.enabled = true;
			basicFish.animator.applyRootMotion = true;
			
			basicFish.IsGotoHook = false;
			basicFish.IsWasSelected = false;
			
			hookingParameters.unSelectedFishes.Add(basicFish); 
		}
		
		hookingParameters.discardedFishes.Clear();
	}
	
	/// <summary>
	/// Puts the tank and every fish back at their start positions with attempts reset, then drops
	/// target fish whose attempts are zero from the pool so they cannot be picked.
	/// </summary>
	public void ResetFishPositionList()
	{
		hookingParameters.fishTankTransform.position = hookingParameters.fishTankStartTransform.position;
		
		// Removals are collected here and applied after the loop, because removing from a List
		// during foreach throws.
		List<BasicFish> fishes = new List<BasicFish>();
		
		ResetFishList();
		
		foreach(BasicFish basicFish in hookingParameters.unSelectedFishes)
		{
			basicFish.RestarPosition(hookingParameters.fishStartTransform.position);
			basicFish.resetAttempts();

			if(basicFish.isZeroAttempts() && basicFish.IsTarget)
			{
				fishes.Add(basicFish);
			}
		}
		
		foreach(BasicFish fish in fishes)
		{
			hookingParameters.unSelectedFishes.Remove(fish);
		}
		
		fishes.Clear();
	}
}
