/*
 * Runs the casting step of the fishing level as a state machine. Launch checks for a connection,
 * starts the mission timer, enters start and subscribes to events from the casting screen's UI and
 * visual setup; start moves to isPointing after 0.2 s. Every SetState call forwards the new state
 * to the screen's VisualSetUp and UIController, so both components follow the controller. A cast
 * goes through LaunchHookOnCast, visual events then move the state through isFocusing and
 * isUnderWater, and when the camera reaches its final position the bonus is sent to the Ending
 * step and the minigame is won. Stop removes the same handlers and cancels any pending return to
 * pointing.
 */
using UnityEngine;

public class CastingController : AbstractMGController
{
	public enum CastingState { start, isBirdViewing, isPointing, isTargeting, isCasting, backToPointing, isPressing, isThrowing, isFocusing, isUnderWater, ended }

	protected CastingState currentState;

	public CastingState CastingCurrentState
	{
		get { return currentState; }
	}

	/// <summary>
	/// Stores the state first, then runs that state's side effects, then pushes it to the visual
	/// setup and the UI controller. Setting the same state twice repeats all of this.
	/// </summary>
	private void SetState(CastingState _state)
	{
		currentState = _state;

		switch (currentState)
		{
			case CastingState.start: 
				Debug.Log("Start");
				// The move to isPointing is delayed with a name-based Invoke. Stop cancels it by
				// that name, so a pending call cannot change the state after the step ends.
				Invoke("ChangeToPointing", 0.2f);
				break;

			case CastingState.isBirdViewing: 
				Debug.Log("isBirdViewing");
				break;

			case CastingState.isPointing: 
				Debug.Log("isPointing");
				break;

			case CastingState.isTargeting: 
				Debug.Log("isTargeting");
				break;

			case CastingState.isCasting: 
				Debug.Log("isCasting");
				break;

			case CastingState.backToPointing: 
				Debug.Log("isbackToPointing");
				break;

			case CastingState.isPressing:
				Debug.Log("isPressing");
				break;

			case CastingState.isThrowing:
				Debug.Log("isThrowing");
                UIController.Instance.hideHint();
				break;

			case CastingState.isFocusing:
				Debug.Log("isFocusing");
				break;

			case CastingState.isUnderWater:
				Debug.Log("isUnderwater");
				// Launch restarts the ambient sound, so it only stays off for the rest of this
				// casting run.
				AmbientFxPlayer.Instance.Stop();
				break;

			case CastingState.ended:
				Debug.Log("isEnded");
				break;

		}

		// These calls run after the switch, so both listeners see the value already stored in
		// currentState.
		LevelController2.Instance.castingScreen.VisualSetUp.SetState(currentState);
		LevelController2.Instance.castingScreen.UIController.SetState(currentState);
	}

	void ChangeToPointing()
	{
		SetState(CastingState.isPointing);
	}
	#region controller

	public override void InitController()
	{
		Debug.Log("InitController CONTROLLER " + gameObject.name);
		FxController.InitializeParams();
	}

	void StartRecording() {
		EveryPlayController.Instance.StartRecording();
	}

	public override void Launch(LevelController2.GameStep lastState)
	{

		// With no connection this returns before any state is set or any handler is attached. A
		// later Stop then removes handlers that were never added, which does nothing for a C#
		// event.
		if (!Utils.IsInternetConnection()) {
			Utils.ShowExitErrorMessage(Localization.instance.Get("No_Connection_Message"));
			return;
		}

		if (Singleton<SingletonUserData>.Instance.EveryPlay){
			Invoke("StartRecording", 2f);
		}
 
        SetState(CastingState.start);
		FxController.StopShockWave();
		UIController.Instance.TimerObject.ResetTime();

		// Mission minutes become whole seconds by truncation. For example, 2.5 minutes gives 150
		// and 1.999 minutes gives 119.
		UIController.Instance.TimerObject.StartCoundownWithSeconds((int) (Singleton<MissionManager>.Instance.SelectedMission.MinutesPerMission * 60f));
		UIController.Instance.finalSeconds = 0;
		UIController.Instance.goOutMissionFailed();
        AmbientFxPlayer.Instance.Play();

		// Attaching events
		LevelController2.Instance.castingScreen.UIController.onTouchDownWaterEvent += HandleonTouchDownWaterEvent;		
		LevelController2.Instance.castingScreen.UIController.onTouchUpWaterEvent += HandleonTouchUpWaterEvent;

		LevelController2.Instance.castingScreen.VisualSetUp.onLaunchHookEvent += HandleonLaunchHookEvent;		
		LevelController2.Instance.castingScreen.VisualSetUp.onCameraTouchWaterEvent += HandleonHookTouchWaterEvent;
		LevelController2.Instance.castingScreen.VisualSetUp.onCameraReachFinalPosEvent += HandleonCameraReachFinalPosEvent;

		LevelController2.Instance.castingScreen.UIController.onCastButtonPressedEvent += HandleonCastButtonPressedEvent;
        LevelController2.Instance.castingScreen.UIController.onCancelCastButtonPressedEvent += HandleonCancelCastButtonPressedEvent;

        LevelController2.Instance.castingScreen.VisualSetUp.onBackToPointingEvent += HandleonBackToPointingEvent;
    }

	public void ChangeStateToBirdView()
	{
		SetState(CastingState.isBirdViewing);
	}

	public void ExitStateFromBirdView()
	{
		SetState(CastingState.isPointing);
	}

	public void ChangeStateToCasting()
	{
		SetState(CastingState.isCasting);
	}

    /// <summary>
    /// Does nothing during tutorial step 7 or while the game is paused (timeScale 0).
    /// </summary>
    public void LaunchHookOnCast(Vector2 direction){

		if (Singleton<SingletonUserData>.Instance.currentTutorialStep == 7 || Time.timeScale == 0f){
			return;
		}

        // The bonus is only read while in isCasting. Otherwise Parameters.currentBonus keeps
        // whatever value it already had.
        if (currentState == CastingState.isCasting) {
			LevelController2.Instance.castingScreen.Parameters.currentBonus = this.getBonusFromArrowPos();
            LevelController2.Instance.castingScreen.UIController.StopArrow();
        }

        // The slingshot points go through the UI camera and the fish spot through the main camera,
        // so all three end up in screen pixels.
        Vector2 thumbPos = UIController.Instance.uiCamera.WorldToScreenPoint(UIController.Instance.castingSlingShot.thumb.position);
        Vector2 startPos = UIController.Instance.uiCamera.WorldToScreenPoint(UIController.Instance.castingSlingShot.transform.position);
		Vector3 target3D = Camera.main.WorldToScreenPoint(LevelController2.Instance.castingScreen.Parameters.fishSpotPosition);
		Vector2 target = new Vector2(target3D.x, target3D.y);

	    // Gives a signed angle. Its size is the angle between the pull vector (start minus thumb)
	    // and screen up, from 0 to 180. It is negative when the base is left of the thumb. A thumb
	    // pulled straight below the base gives 0.
	    float slingshotAngle = (startPos.x < thumbPos.x) ? -1.0f : 1.0f;
        slingshotAngle *= Vector2.Angle(startPos - thumbPos, Vector2.up);
        // The target angle is measured from the bottom centre of the screen to the fish spot and
        // is negative in the left half. On a 1000 px wide screen, a spot at (500, 400) gives 0.
        float targetAngle = (target.x < Screen.width / 2.0f) ? -1.0f : 1.0f;
        targetAngle *= Vector2.Angle(target - new Vector2(Screen.width / 2.0f, 0.0f), Vector2.up);

        // The two angles are compared directly. For example, a target of -20 with a pull of -12
        // differs by 8 and is good, while a pull of -8 differs by 12 and is not.
        bool goodLaunch = isGoodLaunch(targetAngle, slingshotAngle);
        PrepareLaunchData(goodLaunch);

		LevelController2.Instance.castingScreen.VisualSetUp.LoadOriginalRotation();
		SetState(CastingState.isThrowing);
    }

	private void PrepareLaunchData(bool isGood){
		LevelController2.Instance.castingScreen.VisualSetUp.PrepareLaunchOffset(isGood);
	}

	/// <summary>
	/// The comparison is strict, so a difference of exactly 10 degrees counts as a bad launch.
	/// </summary>
	private bool isGoodLaunch(float a1, float a2)
	{
		return Mathf.Abs(a1 - a2) < 10.0f;
	}

	private void HandleonBackToPointingEvent()
	{
		// Uses the same named Invoke as start, so Stop also cancels this pending return to
		// isPointing.
		Invoke("ChangeToPointing", 0.1f);
	}

    private void HandleonCancelCastButtonPressedEvent()
    {
		// Moves from isPointing to isCasting, except during tutorial steps 2 and 3 or while
		// paused. In any other state the press is ignored.
		if (Singleton<SingletonUserData>.Instance.currentTutorialStep != 2 &&
			Singleton<SingletonUserData>.Instance.currentTutorialStep != 3 && 
			Time.timeScale > 0.0f && currentState == CastingState.isPointing)
        {
            SetState(CastingState.isCasting);
        }
    }

	private void HandleonCastButtonPressedEvent ()
	{			
		if (currentState == CastingState.isPressing) {}
	}

	private void HandleonCameraReachFinalPosEvent ()
	{
		// The analytics moment is tracked before EndScreen changes the state and hands data on.
		Singleton<AnalyticsManager>.Instance.TrackGameplayMoment(AnalyticsManager.GameplayMoment.ThrowFishingRod);
		EndScreen();
	}

	public override void Stop(LevelController2.GameStep nextState)
	{
		Debug.Log("Stop Casting");
		LevelController2.Instance.castingScreen.UIController.onTouchDownWaterEvent -= HandleonTouchDownWaterEvent;
		LevelController2.Instance.castingScreen.UIController.onTouchUpWaterEvent -= HandleonTouchUpWaterEvent;

		LevelController2.Instance.castingScreen.VisualSetUp.onLaunchHookEvent -= HandleonLaunchHookEvent;
		LevelController2.Instance.castingScreen.VisualSetUp.onCameraTouchWaterEvent -= HandleonHookTouchWaterEvent;
		LevelController2.Instance.castingScreen.VisualSetUp.onCameraReachFinalPosEvent -= HandleonCameraReachFinalPosEvent;

        LevelController2.Instance.castingScreen.UIController.onCastButtonPressedEvent -= HandleonCastButtonPressedEvent;
        LevelController2.Instance.castingScreen.UIController.onCancelCastButtonPressedEvent -= HandleonCancelCastButtonPressedEvent;

        LevelController2.Instance.castingScreen.VisualSetUp.onBackToPointingEvent -= HandleonBackToPointingEvent;
		
		// Only when the next step equals the enum's default value (its zero member) is the
		// underwater ambient stopped.
		if (nextState == default(LevelController2.GameStep)){
			AudioManager.Instance.StopUnderWaterAmbient();
		}
		
		CancelInvoke("ChangeToPointing");
	}

	private void HandleonTouchDownWaterEvent()
	{}

	private void HandleonTouchUpWaterEvent(Vector3 hitPoint)
	{}

	private void HandleonLaunchHookEvent()
	{
		// Removes itself, so only the first hook launch after Launch moves the state to
		// isFocusing. The removal in Stop then does nothing.
		LevelController2.Instance.castingScreen.VisualSetUp.onLaunchHookEvent -= HandleonLaunchHookEvent;
		SetState(CastingState.isFocusing);
	}

	private void HandleonHookTouchWaterEvent()
	{
		// Water contact only counts while focusing, so a repeated event after going underwater
		// cannot stop the ambient sound again.
		if (CastingCurrentState == CastingState.isFocusing){
			SetState(CastingState.isUnderWater);
		}
	}

	#endregion // controller

	/// <summary>
	/// Checks the arrow's local x against the high range first, then the medium range, with both
	/// bounds inclusive. If the ranges overlap, the high range wins. A high bonus shows a green
	/// particle and a medium bonus an orange one; outside both ranges there is no particle and the
	/// no-bonus value is returned.
	/// </summary>
	private float getBonusFromArrowPos(){

		CastingUIController uic = LevelController2.Instance.castingScreen.UIController;
		Transform arrow = UIController.Instance.castingBonusArrow;

		if (arrow.localPosition.x <= uic.maxHighBonusX && arrow.localPosition.x >= uic.minHighBonusX){
			ParticleSystem particle = ParticleManager.Instance.LaunchParticle("Particle_Press_button", Vector3.back * 5, Vector3.zero, arrow);
			particle.startColor = Color.green;
			return LevelController2.Instance.castingScreen.Parameters.highBonusValue;
		}else if (arrow.localPosition.x <= uic.maxMediumBonusX && arrow.localPosition.x >= uic.minMediumBonusX){
			ParticleSystem particle = ParticleManager.Instance.LaunchParticle("Particle_Press_button", Vector3.back * 5, Vector3.zero, arrow);
			particle.startColor = new Color(1.0f, 0.5f, 0.2f);
			return LevelController2.Instance.castingScreen.Parameters.mediumBonusValue;
		}else{
			return LevelController2.Instance.castingScreen.Parameters.noBonusValue;
		}

	}

	private void Update()
	{
		// While paused, no per-state update runs at all.
		if (Time.timeScale == 0){
			return;
		}

		switch (CastingCurrentState)
		{
			case CastingState.start: 
				break;

			case CastingState.isBirdViewing:
				break;

			case CastingState.backToPointing:
				break;

			case CastingState.isTargeting:
				break;

			case CastingState.isCasting:
				break;

			case CastingState.isPointing:
				UpdatePointing();
				break;

			case CastingState.isPressing:
				UpdatePressing();
				break;

			case CastingState.isThrowing:
				UpdateThrowing();
				break;

			case CastingState.isFocusing:
				UpdateFocusing();
				break;

			case CastingState.isUnderWater:
				UpdateUnderWater();
				break;

			case CastingState.ended:
				break;

			default:
				Debug.Log("WTF???????????");
				break;

		}

	}

	private void UpdatePointing()
	{}

	private void UpdatePressing()
	{}

	private void UpdateThrowing()
	{}

	private void UpdateFocusing()
	{}

	private void UpdateUnderWater()
	{}

	/// <summary>
	/// Sets ended before sending, then packs the current bonus into CommonReferences, sends it from
	/// Casting to Ending, and calls Win last.
	/// </summary>
	private void EndScreen()
	{
		SetState(CastingState.ended);

		Debug.Log("End of Casting");

		CommonReferences references;
		references = new CommonReferences();
		references.bonus = LevelController2.Instance.castingScreen.Parameters.currentBonus;

		LevelController2.Instance.SendData(LevelController2.GameStep.Casting, LevelController2.GameStep.Ending, references);

		Win();
	}
}
