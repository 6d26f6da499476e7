using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/**
 * Este controlador maneja las distintas estados y los cambios de estado del MiniGame.
 **/

public class ReelingController : AbstractMGController {
	
	public enum ReelingState {
		isTransitioning, 
		isWaiting,
		isFighting,
		winEnd,
		gameoverEnd
	};
	
	protected ReelingState currentState;						// Estado actual del controller
	
	public delegate void onBeginToGoAwayEventHandler();			// Delegado: Comienza a alejarse el Pez
	public delegate void onFishStillEventHandler();				// Delegado: El Pez ya no va para ningun lado
	public delegate void onChangeFishStateEventHandler();		// Delegado: El Pez cambio el estado de su movimiento
	public delegate void onStartMovingToRightEventHandler();		// Delegado: El Pez se mueve hacia la derecha
	public delegate void onStartMovingToLeftEventHandler();		// Delegado: El Pez se mueve hacia la izquierda
	public delegate void onParamHasChanged();					// Delegado: Los parametros han cambiado
	
	protected CollisionDetection collisionDetection;			// Detectar cuando llega al final de un estado
	protected CollisionDetection collisionDetection2;
	
	
	// Parametros de cuan diferente es la dificultad
	public bool isTutorialTension;
	public ReelingParameters[] difficultyParameters;
	
	// Eventos
	public event onBeginToGoAwayEventHandler onBeginToGoAwayEvent;
	public event onFishStillEventHandler onFishStillEvent;
	public event onChangeFishStateEventHandler onChangeFishStateEvent;
	public event onStartMovingToRightEventHandler onStartMovingToRightEvent;
	public event onStartMovingToLeftEventHandler onStartMovingToLeftEvent;
	public event onParamHasChanged onchageParams;
	
	
	/// <summary>
	/// Called when data arrives from the Casting step.
	/// </summary>
	public void SetValues(float _launchedDistance)
	{
		Params.startDistance  = _launchedDistance;
	}
	
	
	/**
	 * CAMBIOS DE ESTADO.
	 * Se encarga de setear los cambios por unica vez cuando sucede el cambio de estado.
	 **/
	
	private void SetState(ReelingState _state) {
		Debug.Log("Change State of " + this.gameObject.name + " to " + _state);
		currentState = _state;
		
		switch (currentState) {
		case ReelingState.isTransitioning:
			currentTransitionTime = 0;
			break;
		case ReelingState.isWaiting:
			AudioManager.Instance.playReelMusic();
			break;
		case ReelingState.isFighting:
			// The first direction is picked at once. The first state change comes after
			// timeOnFishStateNormal ±10%, as in the example in ChangeFishState.
			Invoke("ChangeDirection", 0.0F );
			Invoke("ChangeFishState", Params.timeOnFishStateNormal  + Random.Range(-0.1f * Params.timeOnFishStateNormal, 0.1f * Params.timeOnFishStateNormal)  );
			break;
		case ReelingState.winEnd:
			// Cancelling both timers stops the fish once the game has ended. Otherwise they would
			// keep re-invoking themselves.
			CancelInvoke("ChangeDirection");
			CancelInvoke("ChangeFishState");
			break;
		case ReelingState.gameoverEnd:
			CancelInvoke("ChangeDirection");
			CancelInvoke("ChangeFishState");
			break;
		}
		
		// Hace que los objetos visibles de este controlador tambien cambien su visibilidad
		Visual.SetState(currentState);
		UI.SetState(currentState);
	}
	
	// Get a set para ReelingCurrentState
	public ReelingState ReelingCurrentState
	{
		get { return currentState; }
	}
	
	
	/**
	 * Algunas Variables que se deben saber de antemano.
	 **/
	
	// Variables tiempo de transicion; 
	// currentTransitionTime = Tiempo que ha trancurrido en este estado
	[HideInInspector] public float transitionTime = 3f;				
	[HideInInspector] public float currentTransitionTime;
	
	protected bool fishIsStill = true;	// El pez se quedo quieto
	
	private bool isInGoodDirection; 			// Con el rod apunta en la direccion correcta
	public bool IsInGoodDirection { 
		get { return isInGoodDirection; }
	}
	
	private  ReelingParameters Params;			// Parametros del Reeling 
	private  ReelingVisualSetUp2 Visual;			// Le envia un mensaje al SetUp para el cambio de estados
	private  ReelingUIController2 UI;			// Le envia un mensaje al SliderController para resetearse


	/**
	 *  Variables de control del pop up distancia y tension
	 **/
	private float distanceAdded;  		// Cantidad de distancia que ha añadido durante este frame
	public float DistanceAdded 			// Obtiene la cantidad de distancia que ha añadido durante este frame
	{
		get { return distanceAdded;}
	}
	
	// Variables para el control de la direccion, posicion y velocidad
	// La velocidad depende del delta time.

	private float newDistanceAdded;		// Cantidad de distancia que agregaria en este frame
	private float tensionAdded;			// Cantidad de tension que agregaria en este frame
	
	// Control de la direccion del Pez
	private float newDirection;			// Nueva direccion a la que se mueve el pez
	
	
	/**
	 * Unity Event Functions.
	 **/
	
	
	/// <summary>
	///  De aquí para abajo son realmente métodos o funcione que corren en cada frame
	/// </summary>
	
	private void Update () { 
		
		// With the game paused, nothing advances. This also keeps the unscaled stamina drain from
		// running while paused.
		if(Time.timeScale == 0)
			return;
		
		switch (currentState) {
		case ReelingState.isTransitioning:
			UpdateIsTransitioning();
			break;
		case ReelingState.isWaiting:
			UpdateIsWaiting();
			break;
		case ReelingState.isFighting:
			UpdateIsFighting();
			break;
		case ReelingState.winEnd:
			break;
		}
		
		// Por mientras para testeo
		if(isTutorialTension)
		{
			// The tutorial override runs after the state update, so tension stays pinned at 0.55
			// and overload time at 1, whatever the fight computed.
			Params.currentTension = 0.55f;
			Params.currentOverLoadTime = 1;
		}
	}
	
	
	/**
	 * ESTADO: Is Transitioning.
	 **/

	private void UpdateIsTransitioning () {
		// The transition lasts transitionTime seconds, 3 by default. Distance tracking keeps
		// running meanwhile.
		if (currentTransitionTime < transitionTime) {
			currentTransitionTime += Time.deltaTime;
		} else {
			currentTransitionTime = 0.0f;
			SetState(ReelingState.isWaiting);
		}
		
		UpdateIsGettingCloser();
	}
	
	
	/**
	 * ESTADO: Is Waiting.
	 **/

	private void UpdateIsWaiting () {
		// The fight starts on a press or once maxWaitTime has elapsed. The wait timer is reset in
		// Launch.
		if (UI.PushButtonIsDown || Params.currentTimeWaiting >= Params.maxWaitTime ) 
		{
			SetState(ReelingState.isFighting);	
		} else {
			Params.currentTimeWaiting += Time.deltaTime;
		}
		UpdateIsGettingCloser();
	}
	
	
	/**
	 * ESTADO: Is Fighting.
	 **/

	private void UpdateIsFighting () {
		// Comparar con el Slider a ver si esta en la direccion correcta
		CheckDirection();

		// Actualizar los valores de distancia y tension
		UpdateParametersThisFrame();
		
		// Actualiza la direccion del pez
		UpdateFishDirection();
		
		// Ver si las barras de tension, distancia y stamina se han sobrepasado.
		CheckParameters();
		
		UpdateIsGettingCloser();
	}
	
	/// <summary>
	/// Updates the parameters this frame.
	/// </summary>
	private void UpdateParametersThisFrame () {
		// Each branch replaces both per-frame amounts. If fishState is neither Normal nor Pushing,
		// last frame's amounts are reused.
		if (UI.PushButtonIsDown && isInGoodDirection && Params.fishState == ReelingParameters.ReelingFishState.Normal) {
			newDistanceAdded = Params.getDistanceSpeed(Params.GoodPressingNormalDistance) * Time.deltaTime;
			tensionAdded = Params.getTensionSpeed(Params.GoodPressingNormalTension) * Time.deltaTime;
		} else if (UI.PushButtonIsDown && isInGoodDirection && Params.fishState == ReelingParameters.ReelingFishState.Pushing) {
			newDistanceAdded = Params.getDistanceSpeed(Params.GoodPressingPushingDistance) * Time.deltaTime;
			tensionAdded = Params.getTensionSpeed(Params.GoodPressingPushingTension) * Time.deltaTime;
		} else if (UI.PushButtonIsDown && !isInGoodDirection && Params.fishState == ReelingParameters.ReelingFishState.Normal) {
			newDistanceAdded = Params.getDistanceSpeed(Params.BadPressingNormalDistance) * Time.deltaTime;
			tensionAdded = Params.getTensionSpeed(Params.BadPressingNormalTension) * Time.deltaTime;
		} else if (UI.PushButtonIsDown && !isInGoodDirection && Params.fishState == ReelingParameters.ReelingFishState.Pushing) {
			newDistanceAdded = Params.getDistanceSpeed(Params.BadPressingPushingDistance) * Time.deltaTime;	
			tensionAdded = Params.getTensionSpeed(Params.BadPressingPushingTension) * Time.deltaTime;
		} else if (!UI.PushButtonIsDown && Params.fishState == ReelingParameters.ReelingFishState.Normal) {
			newDistanceAdded = Params.getDistanceSpeed(Params.NoPressingNormalDistance) * Time.deltaTime;
			tensionAdded = Params.getTensionSpeed(Params.NoPressingNormalTension) * Time.deltaTime;
		} else if (!UI.PushButtonIsDown && Params.fishState == ReelingParameters.ReelingFishState.Pushing) {
			newDistanceAdded = Params.getDistanceSpeed(Params.NoPressingPushingDistance) * Time.deltaTime;
			tensionAdded = Params.getTensionSpeed(Params.NoPressingPushingTension) * Time.deltaTime;
		}
		
		// Setea la velocidad con la que se mueve el Rod y la tension se incrementa
		distanceAdded = Mathf.Lerp(distanceAdded, newDistanceAdded, 0.1f);
		// Lerp(a, a + t, 0.8) is a + 0.8·t, so only 80% of tensionAdded is applied each frame.
		// Example: tension 0.5 with tensionAdded 0.1 gives 0.58. The clamp then keeps tension
		// within 0..1.
		Params.currentTension = Mathf.Lerp(Params.currentTension, Params.currentTension + tensionAdded, 0.8f);
		Params.currentTension = Mathf.Clamp01(Params.currentTension);
		
		// Todavia puede pelear?
		if (UI.PushButtonIsDown && !Params.isFishTired) {

			if(Params.CurrentStamina > 0)
			{
				float modifierStamina = 1;

				if(Singleton<SingletonUserData>.Instance.currentTutorialStep > 20)
				{

					if(Singleton<MissionManager>.Instance.SelectedMission.totalStrength < 20){
						if (isInGoodDirection)
						{
							// Drain per second is strength × StaminaMinusBase, halved when the
							// direction is wrong. After tutorial step 20, strength below 20 counts
							// as 20. During the tutorial it is 60. Example: 20 × 0.2 = 4 per
							// second. Unscaled time is used, but Update already returns while
							// paused.
							Params.CurrentStamina -=  modifierStamina * 20 * Params.StaminaMinusBase * Time.unscaledDeltaTime ;
						}else{
							Params.CurrentStamina -= modifierStamina * 20 * Params.StaminaMinusBase * Time.unscaledDeltaTime / 2f;
						}
					}else{

						if (isInGoodDirection)
						{
							Params.CurrentStamina -=  modifierStamina * Singleton<MissionManager>.Instance.SelectedMission.totalStrength * Params.StaminaMinusBase * Time.unscaledDeltaTime ;
						}else{
							Params.CurrentStamina -= modifierStamina * Singleton<MissionManager>.Instance.SelectedMission.totalStrength * Params.StaminaMinusBase * Time.unscaledDeltaTime / 2f;
						}

					}
				}else{
					if (isInGoodDirection)
					{
						Params.CurrentStamina -= modifierStamina * 60 * Params.StaminaMinusBase * Time.unscaledDeltaTime ;
					}else{
						Params.CurrentStamina -= modifierStamina * 60 * Params.StaminaMinusBase * Time.unscaledDeltaTime / 2f;
					}
				}
				// The bar shows stamina as a percentage of StaminaBase plus fish weight. Example:
				// stamina 50, base 80 and weight 20 show 50.
				UIController.Instance.ApplyValueToStaminaBar((Params.CurrentStamina * 100) / (Params.StaminaBase + Params.basicFish.WeightFish));
				// The exhausted feedback runs on the frame stamina reaches 0. The fish only
				// becomes tired on a later frame with the button still held.
				if(Params.CurrentStamina <= 0){
					Singleton<AnalyticsManager>.Instance.TrackGameplayMoment(AnalyticsManager.GameplayMoment.Exhausetd);
					UIController.Instance.animateExhaustedLabel();
				}
			}else{
				
				// After this the outer condition fails, so the tired swap happens only once per
				// launch.
				Params.isFishTired = true;
				SetFishTiredParams();		// Setea los parametros del pez cansado

				//Tutorial Step
				if(Singleton<SingletonUserData>.Instance.currentTutorialStep <= 16){
					Singleton<SingletonUserData>.Instance.currentTutorialStep = 17;
					Singleton<SingletonTutorialManager>.Instance.showingTutorial = false;
					Singleton<SingletonTutorialManager>.Instance.ShowTutorialWithStep( 17 );
					UI.onPushButtonPressed(false);
				}
			}
		}
	}

	/// <summary>
	/// Checkss the direction.
	/// </summary>
	private void CheckDirection () {
		// Comprueba que el indicador del Slider se encuentre en el area correcta de la direccion del pez
		if (Params.fishDirection >= Params.directionTolerance) {
			isInGoodDirection = UI.SliderPosition < -Params.directionTolerance;
		} else if (Params.fishDirection <= Params.directionTolerance && Params.fishDirection > 0) {
			isInGoodDirection = UI.SliderPosition < Params.directionTolerance;
		} else if (Params.fishDirection >= -Params.directionTolerance && Params.fishDirection < 0) {
			isInGoodDirection = UI.SliderPosition > -Params.directionTolerance;
		} else if (Params.fishDirection <= -Params.directionTolerance) {
			isInGoodDirection = UI.SliderPosition > Params.directionTolerance;
		}
		
		UI.SetGreenArrowVisible (isInGoodDirection);
		UI.SetRedArrowVisible (!isInGoodDirection);
	}
	
	
	/// <summary>
	///  Checkss the parameters; cuando la tension se mantiene constante
	/// </summary>
	
	private void CheckParameters () {
		
		if (Params.currentTension >= Params.overLoadTension) {
			Params.currentOverLoadTime += Time.deltaTime;
			
			// Vibration runs every frame once half of overLoadTime has passed. Example:
			// overLoadTime 2 vibrates from 1 s onward.
			if (Params.currentOverLoadTime > Params.overLoadTime * 0.5f && Singleton<SingletonUserData>.Instance.vibrationEnabled) {
				Handheld.Vibrate();
			}

			// The line only breaks once the tutorial is finished. Until then, overload time keeps
			// growing without ending the game.
			if (Params.currentOverLoadTime > Params.overLoadTime) {
				if(Singleton<SingletonUserData>.Instance.IsTutorialFinished())
					LoseMiniGameByBrokenLine();
				else
					Debug.Log ("Line broken on tutorial");
			}
		} else {
			// Dropping below the threshold resets the timer, so only a continuous overload breaks
			// the line.
			Params.currentOverLoadTime = 0;
		}
	}
	
	private void SendData ( BasicFish infoFish, bool _wonMiniGame, ScriptUIFinishScreen.FailedStatus _failedStatus) {
		
		CommonReferences references = new CommonReferences();
		references.basicFish = infoFish;
		references.wonMiniGame = _wonMiniGame;
		references.failedStatus = _failedStatus;
		
		LevelController2.Instance.SendData( LevelController2.GameStep.Reeling, LevelController2.GameStep.Ending, references );
	}
	
	
	private void EndMiniGame () {
		// A win counts only if the fish's name equals the mission's first target.
		SendData( Params.basicFish, Params.basicFish.NameFish == Singleton<MissionManager>.Instance.SelectedMission.Target[0], ScriptUIFinishScreen.FailedStatus.None );

		StartCoroutine( WinReeling() );
	}
	
	private void LoseMiniGameByGoAway () {
		SendData( null, false, ScriptUIFinishScreen.FailedStatus.FailedStatusFishGoAway  );
		LoseMiniGame( ScriptUIFinishScreen.FailedStatus.FailedStatusFishGoAway  );
	}
	
	private void LoseMiniGameByBrokenLine () {
        Debug.Log("Linke broken!");
		Singleton<AnalyticsManager>.Instance.currentMissionBrokenLineTimes += 1;
		Singleton<AnalyticsManager>.Instance.TrackGameplayMoment(AnalyticsManager.GameplayMoment.BrokenFishingLine);
		// Past mission progress 5, a video popup is offered instead of ending at once. No loses
		// the game. A finished video resets tension to 0 and the fight goes on. Other actions do
		// nothing here.
		if(Singleton<SingletonUserData>.Instance.currentMissionProgress > 5){
			AudioManager.Instance.stopReelMusic();
			VideoPopupModel model = new VideoPopupModel(Localization.instance.Get("VideoPopupLabel") , Localization.instance.Get("NO") , Localization.instance.Get("YES"),true, (VideoPopupManager.PopupAction action) =>{
				
				switch(action)
				{
				case VideoPopupManager.PopupAction.ButtonNoPressed:
					SendData(null, false, ScriptUIFinishScreen.FailedStatus.FailedStatusBrokenLine );
					LoseMiniGame(ScriptUIFinishScreen.FailedStatus.FailedStatusBrokenLine);
					break;
				case VideoPopupManager.PopupAction.VideoFinished:
					Params.currentTension = 0;
					break;
				}				
			});
			// Found by its full scene path, so renaming or moving any object on that path breaks
			// the lookup.
			GameObject.Find("UI Root/Camera/Panel/06_RewardedVideoPopup").GetComponent<VideoPopupManager>().ShowVideoPopup(model);
		}else{
			SendData(null, false, ScriptUIFinishScreen.FailedStatus.FailedStatusBrokenLine );
			LoseMiniGame(ScriptUIFinishScreen.FailedStatus.FailedStatusBrokenLine);
		}
	}
	
	private void LoseMiniGame(ScriptUIFinishScreen.FailedStatus status) {
		AudioManager.Instance.stopReelMusic();
		AudioManager.Instance.PlayGameOverMusic();
		StartCoroutine( GameOverReeling(status.ToString()) );
	}
	
	/// <summary>
	/// The white screen comes in at 1.3 s, and GameOver is invoked at 2 s. Stop cancels a pending
	/// GameOver.
	/// </summary>
	private IEnumerator GameOverReeling (string context) {
		Debug.Log("GameOver Reeling "+context);
		SetState(ReelingState.gameoverEnd);
		Invoke("GameOver", 2f);
		yield return new WaitForSeconds(1.3f);
		LevelController2.Instance.endingScreen.VisualSetUp.WhiteScreenIn ();
	}
	
	private IEnumerator WinReeling () {
		Debug.Log("Win Reeling");
		AudioManager.Instance.PlayPickFishFx();
		SetState(ReelingState.winEnd);
		yield return new WaitForSeconds(0.15f);
		Win();
	}
	
	public void inGame() {
		
	}
	

	/// <summary>
	/// Updates if the fish is getting closer / away.
	/// </summary>
	// Indica si el pez se esta acercando al Pescador o no
	private bool closer = true;
	public bool Closer {
		get { return closer; }
	}
	
	/// <summary>
	/// lastDistance starts at Infinity, so the first call always reports closer.
	/// onBeginToGoAwayEvent fires on every frame the distance grows after a frame where it already
	/// grew, not on the first such frame.
	/// </summary>
	private bool UpdateIsGettingCloser() {
		if (FishingUtils.Instance.getCurrentDistanceInMeters() > lastDistance) {

			if (closer == false) {
				if (onBeginToGoAwayEvent != null) {
					onBeginToGoAwayEvent();
				}
			}
			closer = false;
		} else {
			closer = true;
		}
		
		lastDistance = FishingUtils.Instance.getCurrentDistanceInMeters();
		
		return closer;
	}
	
	private float lastDistance = Mathf.Infinity;
	
	/// <summary>
	/// Updates the fish direction.
	/// </summary>
	private void UpdateFishDirection () {
		if (fishIsStill == false) {
			// Within 0.1 of the target the direction snaps and the fish counts as still until the
			// next ChangeDirection.
			if (Params.fishDirection <= newDirection + 0.1f && Params.fishDirection >= newDirection - 0.1f) {
				Params.fishDirection = newDirection;
				fishIsStill = true;
				if (onFishStillEvent != null) {
					onFishStillEvent ();
				}
			} else {
				if (Params.fishState == ReelingParameters.ReelingFishState.Pushing) {
					// The blend factor is deltaTime × speed. Once that reaches 1 on a long frame,
					// the fish jumps straight to the target.
					Params.fishDirection = Mathf.Lerp (Params.fishDirection, newDirection, (Time.deltaTime * Params.changeDirectionSpeedPushing));
				} else {
					Params.fishDirection = Mathf.Lerp (Params.fishDirection, newDirection, (Time.deltaTime * Params.changeDirectionSpeedNormal));
				}
			}
		}
	}
	
	/// <summary>
	/// Controlador que cambia la direccion de el pez cada cierto tiempo
	/// </summary>
	private void ChangeDirection () {
		if (Params.fishState == ReelingParameters.ReelingFishState.Pushing) {
			newDirection = Random.Range (-1.0f, 1.0f);
			// The next change is timed from the state the fish is in now, not from the state it
			// may later switch to.
			Invoke ("ChangeDirection", Params.ChangeDirectionRatePushing);	
		} else {
			newDirection = Random.Range (-1.0f, 1.0f);
			Invoke ("ChangeDirection", Params.ChangeDirectionRateNormal);	
		}
		
		// A positive direction raises the left event. Zero or negative raises the right event.
		if (newDirection > 0) {
			if (onStartMovingToLeftEvent != null) {
				onStartMovingToLeftEvent ();
			}
		} else {
			if (onStartMovingToRightEvent != null) {
				onStartMovingToRightEvent ();
			}
		}
		
		fishIsStill = false;
	}
	
	
	/// <summary>
	/// Controlador que cambia la velocidad de el pez cada cierto tiempo
	/// </summary>
	private void ChangeFishState () {
		ReelingParameters.ReelingFishState newState;
		if (Params.fishState == ReelingParameters.ReelingFishState.Pushing) {
			newState = ReelingParameters.ReelingFishState.Normal;
		} else {
			newState = ReelingParameters.ReelingFishState.Pushing;
		}	
		
		Params.fishState = newState;
		UI.ChangeFishState(newState);
		
		if (onChangeFishStateEvent != null) {
			onChangeFishStateEvent ();
		}
		
		// Tiempo comun mas un valor random de min -10% to max +10%
		// Ej: timeOnFishStateNormal = 4.0f;
		//  min: 4.0f * (1 - (10/100)) = 3.6f;
		//  max: 4.0f * (1 + (10/100)) = 4.4f;
		//  rdn: { (min) 3.6f < rdn < 4.4f (max) }
		
		if (newState == ReelingParameters.ReelingFishState.Normal) {
			Invoke ("ChangeFishState", Params.timeOnFishStateNormal  + Random.Range(-0.1f * Params.timeOnFishStateNormal, 0.1f * Params.timeOnFishStateNormal)  );
		} else {
			Invoke ("ChangeFishState", Params.timeOnFishStatePushing  + Random.Range(-0.1f * Params.timeOnFishStatePushing, 0.1f * Params.timeOnFishStatePushing)  );	
		} 
		
	}
	
	
	/**
	 * Setea los valores para el minijuego seleccionado obtenido de reelingParams.
	 **/
	
	private ReelingParameters SetDifficulty (int difficulty) {
		// Ahora sete la dificultad
		
		ReelingParameters difficultyParams;
		// Only 0 to 4 index the array. Any other value falls back to the screen's current
		// parameters.
		if(difficulty >= 0 && difficulty <= 4)		// Los valores posibles de dificultad.
		{
			difficultyParams = difficultyParameters[difficulty];	// Desde el FACIL = 0 al EXTREMO = 4
		}else{	// Si no es ninguno de los anteriores lo mas seguro es que sea el pececillo básico
			difficultyParams = LevelController2.Instance.reelingScreen.Parameters;	// Basico = 5
		}
		
		Debug.Log ("Seteada Dificultad Reeling " + difficultyParams.name + ": " + difficulty);
		
		return difficultyParams;		// Retorna los parametros segun la seleccion de dificultad hecha antes

	}
	private ReelingParameters SetCustomDifficulty(int strength, int tension, int attraction) {
		
		// media is the average of strength and tension. An average of exactly 2 picks row 5, and
		// any other average picks row 6. A strength or tension of 4 overrides both and picks row
		// 7.
		float media = (strength + tension ) / 2f;
		ReelingParameters difficultyParams = LevelController2.Instance.reelingScreen.Parameters;
		
		if ( Singleton<SingletonUserData>.Instance.currentTutorialStep > 20 ) {
			
			if( media == 2 ){
				difficultyParams = difficultyParameters[5];
			}else{
				difficultyParams = difficultyParameters[6];
			}
			
			if( strength == 4 || tension == 4 ){
				difficultyParams = difficultyParameters[7];
			}
			
			int distance = strength + 3;
			int tensionElement = tension + 3;
			
			// Distance fields come from row strength + 3, and tension fields from row tension + 3.
			// Example: strength 2 and tension 1 read rows 5 and 4. The writes go into the chosen
			// array element itself, so they persist for later calls.
			difficultyParams.GoodPressingNormalDistance = difficultyParameters[distance].GoodPressingNormalDistance;
			difficultyParams.GoodPressingPushingDistance = difficultyParameters[distance].GoodPressingPushingDistance;
			difficultyParams.BadPressingNormalDistance = difficultyParameters[distance].BadPressingNormalDistance;
			difficultyParams.BadPressingPushingDistance = difficultyParameters[distance].BadPressingPushingDistance;
			difficultyParams.NoPressingNormalDistance = difficultyParameters[distance].NoPressingNormalDistance;
			difficultyParams.NoPressingPushingDistance = difficultyParameters[distance].NoPressingPushingDistance;
			difficultyParams.slowDistanceChange = difficultyParameters[distance].slowDistanceChange;
			difficultyParams.mediumDistanceChange = difficultyParameters[distance].mediumDistanceChange;
			difficultyParams.fastDistanceChange = difficultyParameters[distance].fastDistanceChange;
			
			difficultyParams.overLoadTension = difficultyParameters[tensionElement].overLoadTension;
			difficultyParams.overLoadTime = difficultyParameters[tensionElement].overLoadTime;	
			
			difficultyParams.GoodPressingNormalTension = difficultyParameters[tensionElement].GoodPressingNormalTension;
			difficultyParams.GoodPressingPushingTension = difficultyParameters[tensionElement].GoodPressingPushingTension;
			difficultyParams.BadPressingNormalTension = difficultyParameters[tensionElement].BadPressingNormalTension;
			difficultyParams.BadPressingPushingTension = difficultyParameters[tensionElement].BadPressingPushingTension;
			difficultyParams.NoPressingNormalTension = difficultyParameters[tensionElement].NoPressingNormalTension;
			difficultyParams.NoPressingPushingTension = difficultyParameters[tensionElement].NoPressingPushingTension;
			
			difficultyParams.name = difficultyParams.name + " -Custom: Strength:" + distance + " Tension:" + tensionElement;
		}else{
			// Up to tutorial step 20, row 8 is always used.
			difficultyParams = difficultyParameters[8];
		}
		
		return difficultyParams;
	}
	
	/// <summary>
	/// Switches to row 1 and carries over only the fish, tired flag, tension, direction and
	/// fishState. Overload time, stamina and other runtime values come from row 1 as stored. The
	/// old reference is kept first so those values can still be copied.
	/// </summary>
	private void SetFishTiredParams() {
		
		// The screen's Parameters is updated before Params so that both point at the same object.
		// onchageParams then tells listeners to re-read it.
		LevelController2.Instance.reelingScreen.SetNewParameters( difficultyParameters[1] );
		BasicFish basicFish = Params.basicFish;
		ReelingParameters fightingParams = Params;
		Params = difficultyParameters[1];
		Params.basicFish = basicFish;
		Params.isFishTired = fightingParams.isFishTired;
		Params.currentTension = fightingParams.currentTension;
		Params.fishDirection = fightingParams.fishDirection;
		Params.fishState = fightingParams.fishState;
		
		if (onchageParams != null) {
			onchageParams ();
		}
	}
	
	
	/**
	 * MINIGIO DE PESCA - Inicializa, Comienza y Termina los MiniGames.
	 **/
	
	
	public override void InitController () {
		LevelController2.Instance.reelingScreen.SetNewParameters( SetCustomDifficulty(Singleton<MissionManager>.Instance.SelectedMission.StrengthDifficult, Singleton<MissionManager>.Instance.SelectedMission.TensionDifficult, Singleton<MissionManager>.Instance.SelectedMission.AttractionDifficult) );
		Params = LevelController2.Instance.reelingScreen.Parameters;
		Visual =  LevelController2.Instance.reelingScreen.VisualSetUp;												
		UI = LevelController2.Instance.reelingScreen.UIController;

		var camera = Camera.main;
		collisionDetection = camera.gameObject.AddComponent(typeof(CollisionDetection)) as CollisionDetection;
		collisionDetection2 = camera.gameObject.AddComponent(typeof(CollisionDetection)) as CollisionDetection;
	}
	
	public override void Launch ( LevelController2.GameStep lastState ) {
			
		// Without a connection, an exit message is shown and no state is entered.
		if(!Utils.IsInternetConnection()){
			Utils.ShowExitErrorMessage(Localization.instance.Get("No_Connection_Message"));
		}else{
			// Parameters are rebuilt on each launch. The runtime fields below are reset because
			// the same object is reused between fights.
			LevelController2.Instance.reelingScreen.SetNewParameters( SetCustomDifficulty(Singleton<MissionManager>.Instance.SelectedMission.StrengthDifficult, Singleton<MissionManager>.Instance.SelectedMission.TensionDifficult, Singleton<MissionManager>.Instance.SelectedMission.AttractionDifficult) );
			
			FxController.SetVignetteIntensity(0);
			FxController.StopVignette();
			
			Params = LevelController2.Instance.reelingScreen.Parameters;
			Params.fishDirection = 0;
			Params.fishState = ReelingParameters.ReelingFishState.Normal;
			Params.currentOverLoadTime = 0;
			Params.currentTension = 0;
			// This overrides any StaminaMinusBase value stored in the parameters.
			Params.StaminaMinusBase = 0.2f;
			Params.currentTimeWaiting = 0;

			UIController.Instance.ApplyValueToStaminaBar(100);
		
			Params.isFishTired = false;
		
		
			// Inicia los controladores de colision
			collisionDetection.Subscribe(gameObject, "EndMiniGame", "EndHookingReeling");
			collisionDetection2.Subscribe(gameObject, "LoseMiniGameByGoAway", "FarHookingReeling");
		
			SetState(ReelingState.isTransitioning);
		}
		
	}
	
	/// <summary>
	/// Cancels every pending timer so that nothing from this fight runs into the next step.
	/// </summary>
	public override void Stop ( LevelController2.GameStep nextState ) {
		Debug.Log ("STOP CONTROLLER " + this.gameObject.name);
		CancelInvoke ("ChangeDirection");
		CancelInvoke ("ChangeFishState");
		CancelInvoke ("GameOver");
		
		FxController.StopRamp();
		
		collisionDetection.UnSubscribe();
		collisionDetection2.UnSubscribe();

		
		AudioManager.Instance.stopReelMusic();
		AudioManager.Instance.StopUnderWaterAmbient();

	}

	/// <summary>
	/// These tutorial hooks use scaled time, so their delays stop while paused.
	/// </summary>
	public void PushTensionToMaxDelayed()
	{
		Invoke("PushTensionToMax", 2);
	}
	
	public void PushTensionToMax()
	{
		isTutorialTension = true;
	}
	
	public void ReleaseTensionToMaxDelayed()
	{
		Invoke("ReleaseTensionToMax", 1);
	}
	
	public void ReleaseTensionToMax()
	{
		isTutorialTension = false;
	}
}
