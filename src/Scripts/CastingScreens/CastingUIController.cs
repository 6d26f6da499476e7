/*
 * Drives the casting screen's on-screen controls from the casting controller's current state, both
 * every frame and whenever that state changes. InitController caches the widgets and screen
 * objects, so it must run before Launch; Launch resets the input flags and subscribes to the
 * button and slingshot events, and Stop removes those same handlers and hides the widgets. Each
 * frame, Update raycasts touches against the water layer while pointing or bird-viewing, or sweeps
 * the bonus arrow while casting or pressing. Button presses arrive through HandleOnPressButton and
 * are routed by the pressed GameObject's name.
 */
using UnityEngine;

public class CastingUIController: AbstractMGUIController{
	

	/// <summary>
	/// Assigned in InitController. Launch, Stop and UpdateArrowMoving all use it without a check,
	/// so InitController has to come first.
	/// </summary>
	protected Transform bonusArrow;
	
	/// <summary>
	/// Taken from UIController in InitController. SetState stops its reel when pointing, and runs
	/// it backward at reelBackWardSpeed when focusing.
	/// </summary>
	protected ReelButton reelButton;
	
	private CastingController castingController;
	
	/// <summary>
	/// Cached in InitController and used only to switch from bird view back to normal view.
	/// </summary>
	private CastingVisualSetUp castingVisualSetup;
	
	//Pointer line RayCASTING variables
	public string waterLayer="Water";
	
	/// <summary>
	/// Set and cleared by press and release of the left arrow button, and reset to false in Launch;
	/// the right flag works the same way with the right button.
	/// </summary>
	protected bool leftButtonIsDown;
	
	protected bool rightButtonIsDown;
	
	/// <summary>
	/// Written only by checkTouchOverWater. It is true while some touch that is not over a 2DGui
	/// object hits the water layer.
	/// </summary>
	protected bool waterIsPressed;
	
	public bool LeftButtonIsDown{
		get{ return leftButtonIsDown;}
	}
	
	public bool RightButtonIsDown{
		get{ return rightButtonIsDown;}
	}
	
	public bool WaterIsPressed{
		get{ return waterIsPressed;}
	}
	
	//Bonus variables
	public float minBonusArrowX= -124;
	
	public float maxBonusArrowX=124;
	
	public float minMediumBonusX=-64;
	
	public float maxMediumBonusX=64;
	
	public float minHighBonusX=-32;
	
	public float maxHighBonusX=32;
	
	/// <summary>
	/// Local units per second, because the step is multiplied by Time.deltaTime. At 100, one pass
	/// from -124 to 124 covers 248 units and takes 2.48 s.
	/// </summary>
	public float arrowMovingSpeed=100;
	
	/// <summary>
	/// Copied into reelButton.backWardSpeed when the state becomes isFocusing.
	/// </summary>
	public float reelBackWardSpeed=1000;
	
	/// <summary>
	/// Either 1 or -1. It is negated each time the arrow reaches a bound.
	/// </summary>
	private int direction=1;
	
	//Delegates
	public event onTouchDownWaterEventHandler onTouchDownWaterEvent;
	public delegate void onTouchDownWaterEventHandler();
	
	public event onTouchUpWaterEventHandler onTouchUpWaterEvent;
	/// <summary>
	/// Raised from CheckTouchingWater with the water hit point while touch 0 is Moved or
	/// Stationary, so it fires on every such frame rather than once on release.
	/// </summary>
	public delegate void onTouchUpWaterEventHandler(Vector3 hitPoint);
	
	public event onCastButtonPressedEventHandler onCastButtonPressedEvent;
	public delegate void onCastButtonPressedEventHandler();

	public event onCancelCastButtonPressedEventHandler onCancelCastButtonPressedEvent;
	public delegate void onCancelCastButtonPressedEventHandler();

	public event onCancelCastButtonReleasedEventHandler onCancelCastButtonReleasedEvent;
	public delegate void onCancelCastButtonReleasedEventHandler();
	
		
	// Use this for initialization
	void Awake () {

		// On iPad the inspector values are replaced: the sweep is 420 units wide at speed 400, so
		// one pass takes 1.05 s, and the high band shrinks to ±20.
		if(Singleton<ScriptUIAnimationsSingleton>.Instance.isIPad()){


			minBonusArrowX=-210;
			
			maxBonusArrowX=210;
			
			minMediumBonusX=-70;
			
			maxMediumBonusX=70;
			
			minHighBonusX=-20;
			
			maxHighBonusX=20;
			
			arrowMovingSpeed=400;
		}
		


	}
	
	// Update is called once per frame
	void Update () {
		// When the game is paused, no per-state update runs.
		if (Time.timeScale == 0)
						return;

				// The start, targeting, under-water and ended states need no per-frame work.
				// Back-to-pointing, throwing and focusing call methods whose bodies are empty.
				switch (LevelController2.Instance.castingScreen.Controller.CastingCurrentState) {
	
				case CastingController.CastingState.start:
	
						break;
	
				case CastingController.CastingState.backToPointing:
	
						UpdateBackToPointing ();
	
						break;
	
				case CastingController.CastingState.isPointing:
	
						UpdatePointing ();
	
						break;
					
				case CastingController.CastingState.isBirdViewing:
					
					UpdateBirdViewing();
					
					break;
					
				case CastingController.CastingState.isTargeting:
	
						UpdateTargeting ();
	
						break;
	
				case CastingController.CastingState.isCasting:
	
						UpdateCasting ();
	
						break;
					
				case CastingController.CastingState.isPressing:
					UpdatePressing ();

						break;
	
				case CastingController.CastingState.isThrowing:
	
						UpdateThrowing ();
	
						break;
	
				case CastingController.CastingState.isFocusing:
	
						UpdateFocusing ();
	
						break;

				case CastingController.CastingState.isUnderWater:
				
				break;
	
				case CastingController.CastingState.ended:
	
						break;
	
				default:
	
						// Reached only for a state value not listed above.
						Debug.Log ("WTF???????????");
	
						break;

				}

	
	}			




	/// <summary>
	/// Only the press fires the cast event; the release is ignored.
	/// </summary>
	private void onCastButtonPressed(bool isDown){
		if(isDown){
			if(onCastButtonPressedEvent!=null)
				onCastButtonPressedEvent();


		}



	}

		/// <summary>
		/// Records the cancel touch on both press and release and hides the map button either way.
		/// The cancel event fires only on press.
		/// </summary>
		private void onCancelCastButtonPressed(bool isDown){
				touchingCancel=isDown;
				UIController.Instance.MapButton.SetActive(false);
		if(isDown){
									if(onCancelCastButtonPressedEvent!=null)
											onCancelCastButtonPressedEvent();
								}

		}


	private bool touchingCancel;


	private void UpdateBackToPointing()
	{
		
	}
	
	private void UpdatePointing()
	{
		CheckTouchingWater();
	}
	
	private void UpdateBirdViewing()
	{
		CheckTouchingWater();
	}
	
	/// <summary>
	/// The fish-spot marker follows any water hit, whichever touch produced it. The event
	/// additionally requires touch 0 to be moving or held still.
	/// </summary>
	private void CheckTouchingWater()
	{
		if (Time.timeScale == 0)
		{
			return;
		}
		
		if (checkTouchOverWater (out hitInfo))
		{
			LevelController2.Instance.castingScreen.VisualSetUp.SetFishSpotPosition(hitInfo.point);
			if (Input.touchCount > 0)
			{
				if (Input.GetTouch (0).phase == TouchPhase.Moved || Input.GetTouch (0).phase == TouchPhase.Stationary)
				{
					if (onTouchUpWaterEvent != null)
					{
						onTouchUpWaterEvent(hitInfo.point);
					}
					
				}
			}
		}
	}
	
	/// <summary>
	/// Filled through the out parameter of checkTouchOverWater. It is meaningful only after that
	/// call returns true.
	/// </summary>
	private RaycastHit hitInfo;
		
	private void UpdateTargeting()
	{
		
	}

		private void UpdateCasting () { 	
			UpdateArrowMoving ();
				
		}
		
	private void UpdatePressing ()
	{
		UpdateArrowMoving ();
	}

		private void UpdateThrowing () { 
				
		}

		private void UpdateFocusing () { 
				
		}
	
	private bool stoppedArrow;
	
	/// <summary>
	/// Example with speed 100 and Time.deltaTime 0.05: at x = 120 with direction 1 the arrow moves
	/// to 125, which is clamped to 124, and direction becomes -1. The next frame moves it to 119.
	/// </summary>
	private void UpdateArrowMoving(){
		
		
		// Set by StopArrow to freeze the arrow where it is; only Launch clears it.
		if(stoppedArrow)
			return;
		
		bonusArrow.localPosition=new Vector3(direction*Time.deltaTime*arrowMovingSpeed+bonusArrow.localPosition.x, bonusArrow.localPosition.y,bonusArrow.localPosition.z);
		if(bonusArrow.localPosition.x<=minBonusArrowX){
			bonusArrow.localPosition=new Vector3(minBonusArrowX, bonusArrow.localPosition.y,bonusArrow.localPosition.z);
			direction=-direction;
		}
		
		if(bonusArrow.localPosition.x>=maxBonusArrowX){
			bonusArrow.localPosition=new Vector3(maxBonusArrowX, bonusArrow.localPosition.y,bonusArrow.localPosition.z);
			direction=-direction;
		}
		
	}
	
	public void StopArrow(){
		stoppedArrow=true;
		
	}

	/// <summary>
	/// Hides every casting widget so that SetState and Launch start from a known state, then caches
	/// the references the other methods use.
	/// </summary>
	public override void InitController(){
		UIController.Instance.leftArrowCasting.SetActive(false);
		UIController.Instance.rightArrowCasting.SetActive(false);
		UIController.Instance.CastingButton.SetActive(false);
		UIController.Instance.CancelCastingButton.SetActive(false);
		UIController.Instance.CastingMetres.SetActive(false);
		UIController.Instance.castingSlingShot.gameObject.SetActive(false);
		
		reelButton=UIController.Instance.castingReelButton;
		
		UIController.Instance.goodLabel.SetActive(false);
		UIController.Instance.greatLabel.SetActive(false);
		UIController.Instance.CastingGUI.SetActive(false);
		
		bonusArrow=UIController.Instance.castingBonusArrow;
		
		castingController=LevelController2.Instance.castingScreen.Controller;
		
		castingVisualSetup=LevelController2.Instance.castingScreen.VisualSetUp;
	}
	
	//pointer line
	


	private void HandleonReleasePointerEvent (Vector2 value)
	{
		// The slingshot's release vector goes straight to LaunchHookOnCast.
		Debug.Log("HandleonReleasePointerEvent");
		LevelController2.Instance.castingScreen.Controller.LaunchHookOnCast(value);
	}
	


/// <summary>
/// Every handler added here must be removed in Stop; otherwise each relaunch would add another
/// subscription and handle each press again. The arrow is recentred at x = 0 and unfrozen.
/// </summary>
public override void Launch (LevelController2.GameStep lastState)
{

	

	UIController.Instance.OnPressButton+= HandleOnPressButton;
	UIController.Instance.castingSlingShot.onReleasePointerEvent+= HandleonReleasePointerEvent;
	UIController.Instance.castingSlingShot.onPressDownEvent+=HandleonPressDownEvent;
	
	
			leftButtonIsDown=false;
			
			rightButtonIsDown=false;
	
	waterIsPressed=false;
	
	stoppedArrow=false;
	
	
	UIController.Instance.showPauseButton(true);
	
	bonusArrow.localPosition=new Vector3(0, bonusArrow.localPosition.y,bonusArrow.localPosition.z);
	
}

		private void HandleonPressDownEvent ()
		{
				// Pressing the slingshot starts casting only outside tutorial steps 2 and 3, while
				// unpaused, and only from isPointing.
				if (Singleton<SingletonUserData>.Instance.currentTutorialStep != 2 && Singleton<SingletonUserData>.Instance.currentTutorialStep != 3) {
				
								if (Time.timeScale > 0 && LevelController2.Instance.castingScreen.Controller.CastingCurrentState == CastingController.CastingState.isPointing) {
									LevelController2.Instance.castingScreen.Controller.ChangeStateToCasting ();
								}
						}

		}

/// <summary>
/// Mirrors Launch by removing the same three handlers, then hides the casting widgets and recentres
/// the arrow.
/// </summary>
public override void Stop (LevelController2.GameStep nextState)
{
	UIController.Instance.OnPressButton-= HandleOnPressButton;
	UIController.Instance.castingSlingShot.onReleasePointerEvent-= HandleonReleasePointerEvent;
	UIController.Instance.castingSlingShot.onPressDownEvent-= HandleonPressDownEvent;
	UIController.Instance.leftArrowCasting.SetActive(false);
	UIController.Instance.rightArrowCasting.SetActive(false);
	UIController.Instance.CastingButton.SetActive(false);
	UIController.Instance.CancelCastingButton.SetActive(false);
	
	UIController.Instance.goodLabel.SetActive(false);
	UIController.Instance.greatLabel.SetActive(false);
	UIController.Instance.MapButton.SetActive(false);
					
	UIController.Instance.goBackMapButton.SetActive(false);
	UIController.Instance.CastingGUI.SetActive(false);
	
	bonusArrow.localPosition=new Vector3(0, bonusArrow.localPosition.y,bonusArrow.localPosition.z);
}

/// <summary>
/// Casts a ray from the mouse position through the UI camera against the 2DGui layer. If nothing is
/// hit, the slingshot stays where it was.
/// </summary>
private void ColocateSlingShot()
{
					RaycastHit hit;
					
					Ray ray = UIController.Instance.uiCamera.ScreenPointToRay(Input.mousePosition);
					if (Physics.Raycast(ray, out hit, float.MaxValue, 
					                    1 << LayerMask.NameToLayer("2DGui"))) {
						UIController.Instance.castingSlingShot.transform.position=hit.point;
					}
}

/// <summary>
/// Sets widget visibility for the state being entered. The targeting state changes nothing.
/// </summary>
public void SetState(CastingController.CastingState _state){


					switch(_state){
						
									
						case CastingController.CastingState.isPointing:
								
																UIController.Instance.leftArrowCasting.SetActive(true);
																UIController.Instance.rightArrowCasting.SetActive(true);
																
																UIController.Instance.CastingGUI.SetActive(false);
																UIController.Instance.CastingButton.SetActive(false);
																UIController.Instance.CancelCastingButton.SetActive(true);
																UIController.Instance.CastingMetres.SetActive(false);
																
																UIController.Instance.sonarButton.SetActive(true);
																// During tutorial step 2 the slingshot stays hidden,
																// so a cast cannot start from it.
																UIController.Instance.castingSlingShot.gameObject.SetActive(Singleton<SingletonUserData>.Instance.currentTutorialStep!=2);
																UIController.Instance.ShowElementsOutOfCasting();
																
																reelButton.reelstate=ReelButton.ReelStates._stop;
																
																Singleton<SingletonTutorialManager>.Instance.ShowTutorialWithStep(5);
						break;
						
						case CastingController.CastingState.isBirdViewing:
																
																UIController.Instance.CancelCastingButton.SetActive(false);

															    UIController.Instance.sonarButton.SetActive(true);
																UIController.Instance.leftArrowCasting.SetActive(false);
																UIController.Instance.rightArrowCasting.SetActive(false);
																UIController.Instance.castingSlingShot.gameObject.SetActive(false);
							
																UIController.Instance.hideTimerCountdown();
							
							
						break;
						
						case CastingController.CastingState.isTargeting:
						break;
						
						case CastingController.CastingState.isCasting:
							
																UIController.Instance.leftArrowCasting.SetActive(false);
																UIController.Instance.rightArrowCasting.SetActive(false);
																
																UIController.Instance.CancelCastingButton.SetActive(true);

																UIController.Instance.CastingGUI.SetActive(false);
																UIController.Instance.CastingMetres.SetActive(true);
															
																UIController.Instance.sonarButton.SetActive(false);
								
																UIController.Instance.HideElementsOutOfCasting();
								
							Singleton<AnalyticsManager>.Instance.TrackFtueMoment(AnalyticsManager.FtueMoment.PressSlingshot);
						break;
						
						case CastingController.CastingState.backToPointing:
																UIController.Instance.leftArrowCasting.SetActive(false);
																UIController.Instance.rightArrowCasting.SetActive(false);
															

															
																UIController.Instance.CastingGUI.SetActive(false);
																UIController.Instance.CastingButton.SetActive(false);
																UIController.Instance.CancelCastingButton.SetActive(false);
																UIController.Instance.CastingMetres.SetActive(false);
															

						break;
						case CastingController.CastingState.isPressing:
														
																UIController.Instance.leftArrowCasting.SetActive(false);
																UIController.Instance.rightArrowCasting.SetActive(false);
															
															
																UIController.Instance.CancelCastingButton.SetActive(true);
									
																UIController.Instance.CastingGUI.SetActive(true);
																UIController.Instance.CastingMetres.SetActive(true);
															
															
														
						break;
						case CastingController.CastingState.isThrowing:
								// The casting button's collider is disabled rather than the button
								// hidden, so it stays visible but no longer receives presses.
								UIController.Instance.CastingButton.GetComponent<Collider>().enabled=false;
								UIController.Instance.CancelCastingButton.SetActive(false);
					
								UIController.Instance.sonarButton.SetActive(false);
							
								// CastingGUI fades to alpha 0 over 0.3 s, starting after a 0.4 s
								// delay.
								TweenAlpha t=TweenAlpha.Begin(UIController.Instance.CastingGUI, .3f, 0);
								t.delay=.4f;
						break;
						
						case CastingController.CastingState.isFocusing:
						
								reelButton.reelstate=ReelButton.ReelStates._backward;
								reelButton.backWardSpeed=reelBackWardSpeed;
						
							UIController.Instance.castingSlingShot.gameObject.SetActive(false);
						break;

						case CastingController.CastingState.isUnderWater:
								// Clears any good or great label left from ShowBonusLabel.
								HideBonusLabels();

								UIController.Instance.CastingGUI.SetActive(false);
							
							UIController.Instance.CastingButton.SetActive(false);
							Singleton<AnalyticsManager>.Instance.TrackFtueMoment(AnalyticsManager.FtueMoment.ReleaseSlingshot);
								

						break;
						
							
					}

				
	
	}
	
	
	/// <summary>
	/// Routing compares exact GameObject names, so a renamed button silently stops responding. The
	/// checks are independent, and each matching name gets its own handler.
	/// </summary>
	private void HandleOnPressButton (GameObject sender, bool isDown)
	{	if(sender.name=="ArrowCastingLeft"){
				onLeftPressed(isDown);
								}else if(sender.name=="ArrowCastingRight"){
									onRightPressed(isDown);
								}
							
								if(sender.name=="CastingButton"){
									onCastButtonPressed(isDown);
								}

								if(sender.name=="CancelCastingButton"){
											onCancelCastButtonPressed(isDown);
								}
								
								if(sender.name=="MapButton"){
									
									
									OnMapButtonPressed(isDown);
								}
								
								if(sender.name=="GoBackMapButton"){
									
									OnGoBackMapButtonPressed(isDown);
								}
								
								if(sender.name=="HintButton"){
					
																OnHintButtonPressed(isDown);
								}
		
	}

/// <summary>
/// Acts on press only: the help press is recorded in analytics before the hint check runs.
/// </summary>
private void OnHintButtonPressed(bool isDown)
{
	if(isDown){


				Singleton<AnalyticsManager>.Instance.TrackGameplayMoment(AnalyticsManager.GameplayMoment.PressHelpButton);
		UIController.Instance.checkForHint();
	}
}
									
									/// <summary>
									/// On press, stops the sonar and switches the camera from bird
									/// view back to normal view.
									/// </summary>
									private void OnGoBackMapButtonPressed (bool isDown)
									{
										if(isDown){
										
			Sonar.Instance.StopSonar();

			castingVisualSetup.BirdViewToNormalView();

										}
									}

									/// <summary>
									/// On press only, starts the sonar; the release does nothing.
									/// </summary>
									private void OnMapButtonPressed (bool isDown)
									{
										if(isDown){
											Sonar.Instance.StartSonar();
										}
									}
									

		
private void onLeftPressed(bool isDown){
	if(isDown){
		leftButtonIsDown=true;
	
		
	}else{
		leftButtonIsDown=false;
	}
}

private void onRightPressed(bool isDown){
	if(isDown){
		rightButtonIsDown=true;
		
	
	}else{
		rightButtonIsDown=false;
	}
}
	
/// <summary>
/// A value of 1 shows the good label and 2 shows the great label with a particle; any other value
/// does nothing. The labels stay visible until isUnderWater, Stop or InitController hides them.
/// </summary>
public void ShowBonusLabel(int i){
		if(i==1){
			UIController.Instance.goodLabel.SetActive(true);	
			AudioManager.Instance.PlayVoiceGreat();
		}else if(i==2){
			
			UIController.Instance.greatLabel.SetActive(true);
			ParticleManager.Instance.LaunchParticle("Particle_Casting_Perfect",Vector3.zero,UIController.Instance.greatLabel.transform);
			AudioManager.Instance.PlayGoodJob();
		}
	}
	
	private void HideBonusLabels(){
		UIController.Instance.goodLabel.SetActive(false);
		UIController.Instance.greatLabel.SetActive(false);
	}

	
private bool tempValue;

private bool tempValue2;

private Vector2 screenPoint;

private RaycastHit hitInfo2;

	/// <summary>
	/// Tests touches in index order. Each touch is first raycast from the main camera against the
	/// 2DGui layer, and a touch that hits a GUI object is skipped, so taps on buttons never count
	/// as water. Otherwise it is raycast against the water layer, and the first hit ends the loop.
	/// Example: with touch 0 on a button and touch 1 on water, the result is true with touch 1's
	/// hit point.
	/// </summary>
	private bool checkTouchOverWater (out RaycastHit hitInfo)
	{
		hitInfo = new RaycastHit ();
		hitInfo2 = new RaycastHit ();

		// With no touches, the result is false and hitInfo stays a default RaycastHit.
		if (Input.touchCount > 0) 
		{
			
			tempValue=false;			
			tempValue2=false;
			waterIsPressed=false;
			
			for (int i = 0; i < Input.touchCount; i++)
			{
					
					screenPoint = Input.GetTouch(i).position;
					tempValue2=   Physics.Raycast (Camera.main.ScreenPointToRay (new Vector3 (Input.GetTouch(i).position.x, Input.GetTouch(i).position.y, 0)), out hitInfo, float.MaxValue, 1 << LayerMask.NameToLayer ("2DGui"));
					
					
					if(!tempValue2){
						// The water raycast overwrites hitInfo, so after a false result it may
						// still hold a GUI hit or a miss; callers must not read it then.
						tempValue=Physics.Raycast (Camera.main.ScreenPointToRay (new Vector3 (Input.GetTouch(i).position.x, Input.GetTouch(i).position.y, 0)), out hitInfo, float.MaxValue, 1 << LayerMask.NameToLayer (waterLayer));

						waterIsPressed=tempValue;
					
						if (waterIsPressed)
							break;
					}
			}
		} 
		else 
		{
			waterIsPressed = false;
			
		}
			
			
			return waterIsPressed;
			
		}

	
}
