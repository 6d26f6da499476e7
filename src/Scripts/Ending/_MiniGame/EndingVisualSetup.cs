/*
 * Drives the ending's fades with the CameraFade on the main camera: a white fade-in, then
 * WhiteScreenOut, which switches to the finish camera and screen and later stops the recording and
 * tags it with the catch.
 */
using UnityEngine;

public class EndingVisualSetup : AbstractMGVisualSetUp
{
    private CameraFade cameraFade;
    private EndingParameters endingParameters;

    /// <summary>
    /// Must run before any fade method, since they use the cached cameraFade.
    /// </summary>
    public override void InitController() {

        this.cameraFade = Camera.main.gameObject.GetComponent<CameraFade>();
        this.endingParameters = LevelController2.Instance.endingScreen.Parameters;
    }

    public override void Launch(LevelController2.GameStep lastState) {
        if (LevelController2.Instance.endingScreen.Parameters.wonMiniGame) {}
    }

    public override void Stop(LevelController2.GameStep nextState){
        // Cancels a pending WhiteScreenOut so the finish screen does not appear after the game has
        // moved on.
        CancelInvoke("WhiteScreenOut");
    }

    public void WhiteScreenIn() {
        this.cameraFade.StartFade(Color.white, 1.5f);
    }

    public void WhiteScreenWithFishIn() {
        this.cameraFade.StartFade(Color.white, 1.5f);
        // WhiteScreenOut is scheduled for when the 1.5 s white fade completes, so the camera jump
        // happens behind a fully white screen.
        Invoke("WhiteScreenOut", 1.5f);
    }

    public void WhiteScreenOut() {
        LevelController2.Instance.endingScreen.Controller.ShowCameraToFinishScreen();
        this.cameraFade.StartFade(new Color32(0, 0, 0, 0), 1.5f);
        UIController.Instance.showFinishScreen();
        // The recording stops 3.5 s later, after the 1.5 s fade back has finished.
        Invoke("EndEveryPlayRecording", 3.5f);
    }

    private void EndEveryPlayRecording()
    {
        if (SingletonUserData.Instance.EveryPlay)
        {
            EveryPlayController.Instance.StopRecording();
            SetEveryPlayMetadata();
        }
    }

    private void SetEveryPlayMetadata()
    {
        // With no fish, as after a failed hook, the name goes out as "None" and size and weight as
        // 0.
        if (endingParameters.selectedFish != null)
        {
            Everyplay.SetMetadata("fish", endingParameters.selectedFish.NameFish);
            Everyplay.SetMetadata("size", endingParameters.selectedFish.WidthFish);
            Everyplay.SetMetadata("weight", endingParameters.selectedFish.WeightFish);
        }
        else
        {
            Everyplay.SetMetadata("fish", "None");
            Everyplay.SetMetadata("size", 0);
            Everyplay.SetMetadata("weight", 0);
        }
        Everyplay.SetMetadata("time", UIController.Instance.finalSeconds);
        Everyplay.SetMetadata("mission", Singleton<MissionManager>.Instance.SelectedMission.MissionIndex);
        Everyplay.SetMetadata("gamename", "Grand Fishing Tour");
    }
}
