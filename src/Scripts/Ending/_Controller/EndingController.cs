/*
 * Plays out the end of a round: Launch resets the timer and places the camera. With a landed fish,
 * it rescales and poses the fish, reports the catch and starts its catch animation; with no fish,
 * it shows the failure screen. Update then keeps the camera aimed at the fish and slows the
 * animation to a halt, and ContinueAnimation hands off to EndingVisualSetup's white fade.
 * InitController must fill the shared EndingParameters before Launch, and Stop clears the round's
 * outcome.
 */
using UnityEngine;

public class EndingController : AbstractMGController {

    private bool isLookAt;
    private EndingParameters endingParameters;
    private bool isSlow;

    private void Start() {}

    private void Update() {
	    // Nothing runs until Launch has a landed fish; ShowCameraToFinishScreen and Stop switch
	    // this off again.
	    if (!this.isLookAt) {
			return;
		}
		this.endingParameters.cameraTransform.LookAt(this.endingParameters.selectedFish.myTransform);
		// Speed drops by inverseAnimationSpeed per second until it reaches zero, and isSlow keeps
		// the slowdown from running again; from speed 1 with inverseAnimationSpeed 2 the fish
		// freezes after half a second, and ContinueAnimation follows 0.4 s later.
		if (this.endingParameters.selectedFish.animator.speed > 0f && !isSlow) {
			this.endingParameters.selectedFish.animator.speed -= Time.deltaTime * this.endingParameters.inverseAnimationSpeed;
			if (this.endingParameters.selectedFish.animator.speed <= 0f) {
				Invoke("ContinueAnimation", 0.4f);
				this.endingParameters.selectedFish.animator.speed = 0f;
				isSlow = true;
			}
		}
    }

    /// <summary>
    /// Lets the pose creep on at speed 0.05 while the white fade runs; the fade chain later calls
    /// ShowCameraToFinishScreen.
    /// </summary>
    private void ContinueAnimation() {
 	   this.endingParameters.selectedFish.animator.speed = 0.05f;
       LevelController2.Instance.endingScreen.VisualSetUp.WhiteScreenWithFishIn();
    }

    public override void InitController () {
        // Scene objects are found by name, so these GameObjects must exist in the loaded scene
        // when the ending step is initialised.
        this.endingParameters = LevelController2.Instance.endingScreen.Parameters;

        this.endingParameters.fishEndTransform = GameObject.Find("FishEndingTransform").transform;
        this.endingParameters.cameraFinishTransform = GameObject.Find("CameraFinishScreenTransform").transform;
        this.endingParameters.cameraEndTransform = GameObject.Find("CameraEndingTransform").transform;
        this.endingParameters.cameraTransform = Camera.main.transform;

	    this.isLookAt = false;
		this.isSlow = false;
    }

    public override void Launch (LevelController2.GameStep lastState)
    {
        // Without a connection the ending stops here with an exit error, and none of the camera,
        // fish or finish-screen work below happens.
        if ( !Utils.IsInternetConnection() )
        {
            Utils.ShowExitErrorMessage( Localization.instance.Get("No_Connection_Message") );
            return;
        }
        // The value ResetTime returns is kept in finalSeconds, which the recording metadata later
        // sends as the round time.
        UIController.Instance.finalSeconds = UIController.Instance.TimerObject.ResetTime();
        UIController.Instance.hideTimerCountdown();

        CameraWater.Instance.SetOverWater();

        this.endingParameters.cameraTransform.parent = null;
        this.endingParameters.cameraTransform.position = this.endingParameters.cameraEndTransform.position;
        this.endingParameters.cameraTransform.rotation = this.endingParameters.cameraEndTransform.rotation;

        if (this.endingParameters.selectedFish != null) {

            // Only a huge adult keeps its own scale: a medium fish becomes 2.4, and any other
            // non-huge fish or a young huge one becomes 2.667.
            if (this.endingParameters.selectedFish.sizeRange != BasicFish.SizeRange._huge || this.endingParameters.selectedFish.weightCategory == BasicFish.WeightCategory._young) {
                if (this.endingParameters.selectedFish.sizeRange == BasicFish.SizeRange._medium) {
                    this.endingParameters.selectedFish.myTransform.localScale = Utils.getVector3XYZ(2.4f);
                }
                else {
                    this.endingParameters.selectedFish.myTransform.localScale = Utils.getVector3XYZ(2.667f);
                }
            }

            if(this.endingParameters.wonMiniGame){
                UIController.Instance.finishScreenManager.userDidFish(this.endingParameters.selectedFish.GetFishInfo(),true,this.endingParameters.castingBonus);
                UIController.Instance.particleWin.SetActive(true);
            }
            else{
                UIController.Instance.finishScreenManager.userDidFish(this.endingParameters.selectedFish.GetFishInfo(),false,this.endingParameters.castingBonus);
            }

            LineRendererController.Instance.SetMaterial(this.endingParameters.endingLineMaterial);
            
            this.endingParameters.selectedFish.myTransform.parent = null;
            this.endingParameters.selectedFish.myTransform.position = this.endingParameters.fishEndTransform.position;
            this.endingParameters.selectedFish.myTransform.rotation = this.endingParameters.fishEndTransform.rotation;

            ParticleManager.Instance.LaunchParticle("ParticleSplashstrong", new Vector3(0.0f, 0.0f, 0.0f), new Vector3(270.0f, 0.0f, 0.0f), GameObject.Find("ParticleSplashReference").transform);

            this.endingParameters.selectedFish.animator.applyRootMotion = true;
            this.endingParameters.selectedFish.animator.Play("Catched1");
            
            this.isSlow = false;
			this.isLookAt = true;
            
            AudioManager.Instance.PlayWinMusic();

            SingletonTutorialManager.Instance.DismissTutorial(true);
        }
        else {
            // The failure path skips the animation and goes straight to WhiteScreenOut; this
            // object's recording stop fires after 2 s, besides the one WhiteScreenOut schedules on
            // the visual setup.
            UIController.Instance.finishScreenManager.showFailed(this.endingParameters.failedStatus);
            LevelController2.Instance.endingScreen.VisualSetUp.WhiteScreenOut();
            Invoke("EndEveryPlayRecording", 2f);
        }
    }

    public override void Win() {}

    public override void GameOver() {}

    /// <summary>
    /// Clearing the fish and outcome means a later Launch sees no fish unless ReceiveData supplies
    /// a new one.
    /// </summary>
    public override void Stop (LevelController2.GameStep nextState)
    {
        this.isLookAt = false;
        this.isSlow = false;

        this.endingParameters.selectedFish = null;
        this.endingParameters.wonMiniGame = false;
        this.endingParameters.failedStatus = ScriptUIFinishScreen.FailedStatus.None;

        UIController.Instance.particleWin.SetActive(false);
    }

    public void ShowCameraToFinishScreen() {

        this.isLookAt = false;
        this.endingParameters.cameraTransform.position = this.endingParameters.cameraFinishTransform.position;
        this.endingParameters.cameraTransform.rotation = this.endingParameters.cameraFinishTransform.rotation;

        if (this.endingParameters.selectedFish != null) {
            this.endingParameters.selectedFish.myTransform.position = Vector3.zero;
        }
    }

    private void EndEveryPlayRecording()
    {
        if (SingletonUserData.Instance.EveryPlay)
        {
            EveryPlayController.Instance.StopRecording();
            SetEveryPlayMetadata();
        }
    }

    /// <summary>
    /// Used only from the failure path, so size and weight go out as 0 and the fish field takes the
    /// mission's first target name.
    /// </summary>
    private void SetEveryPlayMetadata()
    {
        Everyplay.SetMetadata("fish", Singleton<MissionManager>.Instance.SelectedMission.Target[0]);
        Everyplay.SetMetadata("time", UIController.Instance.finalSeconds);
        Everyplay.SetMetadata("size", 0);
        Everyplay.SetMetadata("weight", 0);
        Everyplay.SetMetadata("mission", Singleton<MissionManager>.Instance.SelectedMission.MissionIndex);
        Everyplay.SetMetadata("gamename", "Grand Fishing Tour");
    }
}
