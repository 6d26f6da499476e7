/*
 * Drives the on-screen side of the reeling minigame. InitController must run first: it pulls
 * widget references from the UIController singleton and hides them. Launch then subscribes to
 * button presses and resets the slider. SetState shows or hides widgets as the reeling controller
 * changes state, and Stop unsubscribes and hides everything again. While the game is not paused,
 * Update reads the controller's state each frame. During the fight it moves the fish and fisher
 * markers, fades the warnings, beeps, shakes the camera and recolours the metres counter from the
 * shared reeling parameters.
 */
using UnityEngine;


public class ReelingUIController2 : AbstractMGUIController {
	
	//BOTONES
	protected GameObject pushButton;
	
	//SLIDER
	protected Slider reelingSlider;
	
	//SPRITES
	protected Transform fishDirectionRef;
	protected Transform fishDirectionRefPushing;
	protected Transform fisherDirectionRef;
	protected Transform fisherDirectionRefBad;
	protected UISprite warning1;
	protected UIWidget warning1Sub1;
	protected UIWidget warning1Sub2;
	protected UIWidget warning1Sub3;
	protected UIWidget warning1Sub4;
	public Color meterCounterGreen = new Color(154f/255f, 205f/255f, 50f/255f);
	protected UISprite warning2;
	protected UILabel metersCounter;
	
	//OTROS
	protected CameraShake cameraShake;
	protected ReelButton reelButton;
	protected GameObject leftHelpArrow;
	protected GameObject rightHelpArrow;
	protected UILabel leftHelpArrowBehaviour;
	protected UILabel rightHelpArrowBehaviour;
	
	protected UISprite brokenLineLabel;
	protected UILabel fishedLabel;
	
	public bool showingTutorial = false;
	
	protected bool pushButtonIsDown = false;
	public bool PushButtonIsDown{
		get{
			return pushButtonIsDown;
		}
	}
	
	
	/// <summary>
	/// Before InitController assigns the slider, this logs a warning and reports 0.
	/// </summary>
	public float SliderPosition{
		get
		{
			
			if(reelingSlider != null)
			{
				return reelingSlider.Value;
			}
			
			//LOG
			Debug.LogWarning("Slider de reeling todavia nulo");
			
			return 0;
		}
	}
	
	public AnimationCurve fishDirectionX;
	public AnimationCurve fishDirectionY;
	public float shakeIntensity = 0.001f;
	public AnimationCurve alphaByTension;
	public AnimationCurve alphaByDistance;
	public AnimationCurve shakeByTension;

	protected ReelingController Controller;
	/// <summary>
	/// Beep interval in seconds. It is rewritten by UpdateUIBeep according to the overload
	/// fraction.
	/// </summary>
	private float maxSecondsUntilBeep = 1f;
	private float currentSecondsUntilBeep;
	
	private void Update()
	{
		// While paused, none of the per-frame visuals, beeps or shakes run. In the gameoverEnd
		// state, only the default case runs, so nothing updates.
		if(Time.timeScale == 0)return;
		
		switch(LevelController2.Instance.reelingScreen.Controller.ReelingCurrentState){
		case ReelingController.ReelingState.isWaiting: UpdateIsWaiting(); break;
		case ReelingController.ReelingState.isFighting: UpdateIsFighting(); break;
		case ReelingController.ReelingState.winEnd: UpdateEnded(); break;
		
		default: break;
		}
		
	}
		
	private void UpdateIsWaiting()
	{
		UIController.Instance.ShowMetresIndicatorWithCounter(LevelController2.GameStep.Reeling);
	}	
		
	private void UpdateIsFighting()
	{
	
		UpdateFishDirectionReference();
		UpdateFisherDirectionReference();
		UpdateUIAlpha();
		UpdateUIBeep();
		UpdateCameraShake();
		UpdateMetersCounter();
		UpdateSliderHelperArrows();
		
	
	}
	
	/// <summary>
	/// The arrows appear only when the fish direction's absolute value exceeds the tolerance. A
	/// positive direction shows the left arrow and a negative one shows the right arrow, and the
	/// visible arrow's label is tinted from the current input.
	/// </summary>
	private void UpdateSliderHelperArrows()
	{
		
		if(Mathf.Abs(LevelController2.Instance.reelingScreen.Parameters.fishDirection)
		>  LevelController2.Instance.reelingScreen.Parameters.directionTolerance)
		{
			if(LevelController2.Instance.reelingScreen.Parameters.fishDirection > 0f)
			{
				leftHelpArrow.SetActive(true);
				rightHelpArrow.SetActive(false);
				leftHelpArrowBehaviour.color = this.getColorFromInput();
			}
			else
			{	
				leftHelpArrow.SetActive(false);
				rightHelpArrow.SetActive(true);
				rightHelpArrowBehaviour.color = this.getColorFromInput();
			}
		
		}
		else
		{
			leftHelpArrow.SetActive(false);
			rightHelpArrow.SetActive(false);
		}
		
		
	}
	
	/// <summary>
	/// Only the combination of good direction and button held gives the green tint. Every other
	/// combination returns white.
	/// </summary>
	protected Color getColorFromInput()
	{
		if(!Controller.IsInGoodDirection)
		{
			return Color.white;
		}
		
		if(pushButtonIsDown)
		{
			return new Color(176f/255f, 242f/255f, 23f/255f);
		}
		
		return Color.white;
	}
	
	private void UpdateEnded()
	{
		
	} 

	
	/// <summary>
	/// Swaps which fish marker is visible and the reel button's speeds. Normal uses forward 800 and
	/// backward 200, and Pushing reverses them to 200 and 800.
	/// </summary>
	public void ChangeFishState(ReelingParameters.ReelingFishState state)
	{
		
		if(state == ReelingParameters.ReelingFishState.Normal)
		{
			fishDirectionRef.gameObject.SetActive(true);
			fishDirectionRefPushing.gameObject.SetActive(false);
			reelButton.fowardSpeed = 800f;
			reelButton.backWardSpeed = 200f;
		}
		else
		{
			fishDirectionRef.gameObject.SetActive(false);
			fishDirectionRefPushing.gameObject.SetActive(true);
			reelButton.fowardSpeed = 200f;
			reelButton.backWardSpeed = 800f;
		}
	}
		
	/// <summary>
	/// The Pushing marker copies the Normal marker's position so that both stay in place whichever
	/// one is visible.
	/// </summary>
	private void  UpdateFishDirectionReference ()
	{
		
		fishDirectionRef.localPosition =
			new Vector3(fishDirectionX.Evaluate(LevelController2.Instance.reelingScreen.Parameters.fishDirection),
			            fishDirectionY.Evaluate(LevelController2.Instance.reelingScreen.Parameters.fishDirection),
			            fishDirectionRef.localPosition.z);
		
		fishDirectionRefPushing.localPosition = fishDirectionRef.localPosition;
		
	}
	
	private void UpdateFisherDirectionReference ()
	{		
		// The fisher markers are mapped through the same fish-direction curves as the fish marker,
		// so equal slider and fish values land on the same spot.
		fisherDirectionRef.localPosition =
			new Vector3(fishDirectionX.Evaluate(LevelController2.Instance.reelingScreen.UIController.SliderPosition),
			            fishDirectionY.Evaluate(LevelController2.Instance.reelingScreen.UIController.SliderPosition),
			            fisherDirectionRef.localPosition.z);	
		
		fisherDirectionRefBad.localPosition = fisherDirectionRef.localPosition;
	}
	
	private void UpdateUIAlpha()
	{
		
		warning1.alpha = calculateAlpha (LevelController2.Instance.reelingScreen.Parameters.currentOverLoadTime / LevelController2.Instance.reelingScreen.Parameters.overLoadTime);
		warning2.alpha = calculateDistance (LevelController2.Instance.reelingScreen.VisualSetUp.CurrentDistance/LevelController2.Instance.CommonData.MaxDistance);
		
		// During the tutorial, when the overload warning passes 0.4 alpha, the flag is raised and
		// cleared two seconds later by showTutorialWarning. This throttles how often the condition
		// can fire.
		if(Singleton<SingletonUserData>.Instance.currentTutorialStep < 20 && warning1.alpha > 0.4f && !showingTutorial)
		{
			showingTutorial = true;
			Invoke("showTutorialWarning",2f);
		}
		
		// All four child widgets shift from yellow towards red as the overload warning grows.
		warning1Sub1.color = Color.Lerp(Color.yellow,Color.red,warning1.alpha);
		warning1Sub2.color = Color.Lerp(Color.yellow,Color.red,warning1.alpha);
		warning1Sub3.color = Color.Lerp(Color.yellow,Color.red,warning1.alpha);
		warning1Sub4.color = Color.Lerp(Color.yellow,Color.red,warning1.alpha);
		
		FxController.SetRampIntensity(warning1.alpha);
	}
	
	private void UpdateUIBeep(){
		// Example: if currentOverLoadTime is 0.3 and overLoadTime is 1, rt is 0.3, so a beep plays
		// every 0.1 s. Below 0.05 the accumulator is zeroed every frame, so no beep plays.
		float rt = LevelController2.Instance.reelingScreen.Parameters.currentOverLoadTime / LevelController2.Instance.reelingScreen.Parameters.overLoadTime;
		currentSecondsUntilBeep += Time.deltaTime;
		
		if(rt >= 0.05f && rt < 0.2f) maxSecondsUntilBeep = 0.2f;
		else if(rt >= 0.2f && rt < 0.5f) maxSecondsUntilBeep = 0.1f;
		else if(rt >= 0.5f) maxSecondsUntilBeep = 0.05f;
		else currentSecondsUntilBeep = 0f;

		if(currentSecondsUntilBeep >= maxSecondsUntilBeep)
		{
			AudioManager.Instance.PlayWarningBeep();
			currentSecondsUntilBeep = 0;
		}
	}
	
	private void showTutorialWarning()
	{
		showingTutorial = false;
	}
	
	private void UpdateMetersCounter()
	{
		if(Time.timeScale == 0)return;
		// Color.Lerp clamps its factor, so 50 m gives a colour halfway from green to red, and 100
		// m or more gives pure red.
		UIController.Instance.CastingMetresLabel.color =  Color.Lerp(Color.green,Color.red,FishingUtils.Instance.getCurrentDistanceInMeters()/100f);
		
		UIController.Instance.ShowMetresIndicatorWithCounter(LevelController2.GameStep.Reeling);
	}
		
	private void UpdateCameraShake()
	{
		if(LevelController2.Instance.reelingScreen.Parameters.currentOverLoadTime > 0.0f)
		{
			// The shake strength is shakeIntensity scaled by the curve value at the overload
			// fraction. Once the overload time returns to zero, the shake is ended.
			cameraShake.Shake(shakeIntensity * calculateShake(LevelController2.Instance.reelingScreen.Parameters.currentOverLoadTime/LevelController2.Instance.reelingScreen.Parameters.overLoadTime),false);
		}
		else
		{
			cameraShake.End();
		}
	}
	
	private float calculateShake(float tension)
	{
		return shakeByTension.Evaluate(tension);
	}	
	
	private float calculateAlpha(float tension)
	{
		return alphaByTension.Evaluate(tension);
	}
	
	private float calculateDistance(float distance)
	{
		return alphaByDistance.Evaluate(distance);
	}
	
	private void HandleOnPressButton(GameObject sender, bool isDown)
	{
		// Only presses from the widget named "ReelingPushButton" are handled.
		if(sender.name == "ReelingPushButton") onPushButtonPressed(isDown);
	}
	
	public void onPushButtonPressed (bool isDown)
	{
		// When paused, both reel sounds are stopped first. The branch below still runs afterwards
		// and sets the reel direction and sound.
		if(Time.timeScale == 0)
		{
			AudioManager.Instance.StopAudioReel5();
			AudioManager.Instance.StopAudioReel4();		
		}

	
		// Holding the button drives the reel forward with reel sound 4, and releasing it drives
		// the reel backward with reel sound 5. Each branch stops the other sound.
		if(isDown == true)
		{
			pushButtonIsDown = true;
			
			reelButton.reelstate = ReelButton.ReelStates._forward;
			AudioManager.Instance.PlayAudioReel4();
			AudioManager.Instance.StopAudioReel5();
			
		}
		else
		{
			pushButtonIsDown = false;
			
			reelButton.reelstate = ReelButton.ReelStates._backward;
			AudioManager.Instance.PlayAudioReel5();
			AudioManager.Instance.StopAudioReel4();
		}			
	}
	
	public void SetGreenArrowVisible(bool visible)
	{
		fisherDirectionRef.gameObject.SetActive(visible);
	}
	
	public void SetRedArrowVisible(bool visible)
	{
		fisherDirectionRefBad.gameObject.SetActive(visible);
	}
	
	public override void InitController ()
	{
		
		//	inicializar elementos
		Controller = LevelController2.Instance.reelingScreen.Controller;
		
		pushButton 			= 	UIController.Instance.reelingPushButton;
		reelingSlider		= 	UIController.Instance.reelingSlider;
		fishDirectionRef 	=  	UIController.Instance.reelingFishDirectionRef;
		fishDirectionRefPushing = UIController.Instance.reelingFishDirectionRefPushing;
		fisherDirectionRef 	=   UIController.Instance.reelingFisherDirectionRefOK;
		fisherDirectionRefBad 	=   UIController.Instance.reelingFisherDirectionRefBad;
		warning1			= 	UIController.Instance.warning1;
		// warning1 must have at least four children, each carrying a UIWidget.
		warning1Sub1 		= 	warning1.transform.GetChild(0).GetComponent<UIWidget>();
		warning1Sub2 		= 	warning1.transform.GetChild(1).GetComponent<UIWidget>();
		warning1Sub3 		= 	warning1.transform.GetChild(2).GetComponent<UIWidget>();
		warning1Sub4 		= 	warning1.transform.GetChild(3).GetComponent<UIWidget>();
		warning2			= 	UIController.Instance.warning2;
		metersCounter 		= 	UIController.Instance.metersCounter;
		cameraShake			= 	Camera.main.GetComponent<CameraShake>();
		reelButton 			= 	UIController.Instance.reelingReelButton;
		brokenLineLabel		=	UIController.Instance.brokenLineLabel;
		fishedLabel			=	UIController.Instance.fishedLabel;
		leftHelpArrow		=  	UIController.Instance.leftHelpArrow;
		rightHelpArrow 		=   UIController.Instance.rightHelpArrow;
		
		// Each help arrow must contain a child at the path "Arrows/Label" that carries a UILabel.
		leftHelpArrowBehaviour 	    = UIController.Instance.leftHelpArrow.transform.Find("Arrows/Label").transform.GetComponent<UILabel>();
		rightHelpArrowBehaviour 	= UIController.Instance.rightHelpArrow.transform.Find("Arrows/Label").transform.GetComponent<UILabel>();
		
		// Every widget starts hidden, and SetState reveals them later as the fight progresses.
		pushButton.SetActive(false);
		reelingSlider.gameObject.SetActive(false);
		fishDirectionRef.gameObject.SetActive(false);
		fishDirectionRefPushing.gameObject.SetActive(false);
		fisherDirectionRef.gameObject.SetActive(false);
		fisherDirectionRefBad.gameObject.SetActive(false);
		
		warning1.gameObject.SetActive(false);
		warning2.gameObject.SetActive(false);
		metersCounter.gameObject.SetActive(false);
		leftHelpArrow.gameObject.SetActive(false);
		rightHelpArrow.gameObject.SetActive(false);
		brokenLineLabel.gameObject.SetActive(false);
		fishedLabel.gameObject.SetActive(false);
		DisableGUI();
	}
	
	public override void Launch(LevelController2.GameStep lastState)
	{
		
		// This is paired with the matching -= in Stop. Delegates built from the same method and
		// target compare equal, so the handler is removed again.
		UIController.Instance.OnPressButton += new UIController.ButtonPressEventDelegate(HandleOnPressButton);
		
		pushButtonIsDown = false;
		
		reelingSlider.Reset();
		UIController.Instance.CastingMetresLabel.color = Color.white;
		
		// Stop cancels this pending call if the minigame ends within the second.
		Invoke("showTutorial12",1f);
		
	}
	
	
	private void showTutorial12()
	{
		// For players still before tutorial step 20, this jumps the tutorial to step 13 and shows
		// it.
		if(Singleton<SingletonUserData>.Instance.currentTutorialStep < 20)
		{
			Singleton<SingletonUserData>.Instance.currentTutorialStep = 13;
			Singleton<SingletonTutorialManager>.Instance.showingTutorial = false;
			Singleton<SingletonTutorialManager>.Instance.ShowTutorialWithStep(13);
		}
	}
	
	private void EnableGUI()
	{		
		UIController.Instance.ReelingGUI.SetActive(true);
	}
	private void DisableGUI()
	{		
		UIController.Instance.ReelingGUI.SetActive(false);
	}
	
	public override void Stop(LevelController2.GameStep nextState)
	{
		
		UIController.Instance.OnPressButton -= new UIController.ButtonPressEventDelegate(HandleOnPressButton);
		CancelInvoke("showTutorial12");
		pushButton.SetActive(false);
		reelingSlider.gameObject.SetActive(false);
		fishDirectionRef.gameObject.SetActive(false);
		fishDirectionRefPushing.gameObject.SetActive(false);
		fisherDirectionRef.gameObject.SetActive(false);
		fisherDirectionRefBad.gameObject.SetActive(false);
		warning1.gameObject.SetActive(false);
		warning2.gameObject.SetActive(false);
		UIController.Instance.CastingMetresLabel.color = Color.white;
		metersCounter.gameObject.SetActive(false);
		UIController.Instance.showPauseButton(false);
		UIController.Instance.StopCounter();
		AudioManager.Instance.StopAudioReel4();
		
		AudioManager.Instance.StopAudioReel5();
		brokenLineLabel.gameObject.SetActive(false);
		
		
		// If the next step is Ending, the fished label is left up and its scheduled hide from
		// winEnd still runs. Otherwise, the pending hide is cancelled and the label is hidden at
		// once.
		if(nextState != LevelController2.GameStep.Ending)
		{
			
			CancelInvoke("HideFishedLabel");
			HideFishedLabel();
		}
		
		DisableGUI();
		
	}
	
	private void HideFishedLabel()
	{	
		fishedLabel.gameObject.SetActive(false);
	}
	
	public void SetState(ReelingController.ReelingState _state)
	{
		switch(_state)
		{
		
			case ReelingController.ReelingState.isWaiting:
				EnableGUI();
				pushButton.SetActive(true);
				break;
		
			case ReelingController.ReelingState.isFighting:
				// This gives the camera shake the camera's current position before any shaking
				// starts.
				cameraShake.SetLocalPosition(Camera.main.transform.localPosition);
				reelingSlider.gameObject.SetActive(true);
				// Showing the fish marker goes through ChangeFishState, which also sets the reel
				// speeds for the Normal state.
				ChangeFishState(ReelingParameters.ReelingFishState.Normal);
				fisherDirectionRef.gameObject.SetActive(true);
				fisherDirectionRefBad.gameObject.SetActive(true);
				warning1.gameObject.SetActive(true);
				warning2.gameObject.SetActive(true);
				
				Singleton<AnalyticsManager>.Instance.TrackFtueMoment(AnalyticsManager.FtueMoment.FishTired);
				
				break;
		
			
			case ReelingController.ReelingState.winEnd:
				pushButton.SetActive(false);
				reelingSlider.gameObject.SetActive(false);
				fishDirectionRef.gameObject.SetActive(false);
				fishDirectionRefPushing.gameObject.SetActive(false);
				fisherDirectionRef.gameObject.SetActive(false);
				fisherDirectionRefBad.gameObject.SetActive(false);
				warning1.gameObject.SetActive(false);
				warning2.gameObject.SetActive(false);
				
			
				UIController.Instance.animateFishedLabel();
				// The fished label stays up for four seconds unless Stop hides it sooner.
				Invoke("HideFishedLabel",4f);
				
				UIController.Instance.CastingMetres.SetActive(false);
				AudioManager.Instance.StopAudioReel4();
				
				AudioManager.Instance.StopAudioReel5();
				
				Singleton<AnalyticsManager>.Instance.TrackFtueMoment(AnalyticsManager.FtueMoment.FishCaught);
				break;
				
			case ReelingController.ReelingState.gameoverEnd:
				pushButton.SetActive(false);
				reelingSlider.gameObject.SetActive(false);
				fishDirectionRef.gameObject.SetActive(false);
				fishDirectionRefPushing.gameObject.SetActive(false);
				fisherDirectionRef.gameObject.SetActive(false);
				fisherDirectionRefBad.gameObject.SetActive(false);
				warning1.gameObject.SetActive(false);
				warning2.gameObject.SetActive(false);
				// Unlike winEnd, this case shows the broken-line label and leaves the fished label
				// untouched.
				brokenLineLabel.gameObject.SetActive(true);
				
				UIController.Instance.CastingMetres.SetActive(false);
				
				AudioManager.Instance.StopAudioReel4();
				
				AudioManager.Instance.StopAudioReel5();
				
				break;
		
			default: break;
		
		}
	}
	
}
