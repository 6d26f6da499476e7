/*
 * Tests of the reeling fight in the game scene, built on RoundTest. HookAFish starts a mission,
 * casts, calls the fish and strikes, then waits for the reeling screen. Each test then moves the
 * slider, either with Reel or with raw press, touch and drag commands. It checks the controller's
 * state, the ReelingParameters, the line distance in metres, and the ending screen's parameters
 * and labels.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

// Tension, stamina and distance; the broken line and the video offer; the catch or the escape.
public class ReelingTests : RoundTest
{
    /// <summary>
    /// This property reads the screen's Parameters again on every access, so it follows the screen
    /// when the screen swaps to another parameters object.
    /// </summary>
    ReelingParameters Reeling { get { return Level.reelingScreen.Parameters; } }

    void HookAFish(int mission, int progress = -1)
    {
        // With progress left at -1, StartRound uses the mission index as the progress.
        StartRound(mission, progress);
        CastToHooking();
        CallUntilAttack();
        // A strike 1 s after the attack falls inside the hook zone, which runs from 0.8 s to 1.2
        // s.
        Strike(1f);
        Expect(WaitFor(() => Level.reelingScreen.gameObject.activeSelf, 5f), "no fish was hooked");
    }

    [Fact]
    public void ReelingWithTheFishBringsItInAndTheEndingGetsIt()
    {
        HookAFish(2);
        BasicFish fish = Reeling.basicFish;
        float start = FishingUtils.Instance.getCurrentDistanceInMeters();
        Play("wait 3.2", "press ReelingPushButton", "touch 568 300", "wait 1");
        Assert.Equal(ReelingController.ReelingState.isFighting, Level.reelingScreen.Controller.ReelingCurrentState);
        // After a second of fighting, stamina has fallen below StaminaBase plus the fish's weight.
        Assert.True(Reeling.CurrentStamina < Reeling.StaminaBase + fish.WeightFish);
        Play("release ReelingPushButton", "lift");

        Reel(true);
        Assert.Equal(ReelingController.ReelingState.winEnd, Level.reelingScreen.Controller.ReelingCurrentState);
        // The fish was hooked more than 10 m out and is reeled to under 1 m.
        Assert.True(start > 10f);
        Assert.True(FishingUtils.Instance.getCurrentDistanceInMeters() < 1f);
        Expect(WaitFor(() => Level.endingScreen.gameObject.activeSelf, 2f), "the ending did not start");
        Assert.Same(fish, Level.endingScreen.Parameters.selectedFish);
        // The mini game counts as won only when the caught fish is a Walleye.
        Assert.Equal(fish.NameFish == "Walleye", Level.endingScreen.Parameters.wonMiniGame);
    }

    [Fact]
    public void ReelingAgainstTheFishBreaksTheLineAndTheMissionIsLost()
    {
        HookAFish(2);
        // Holding the slider on the wrong side for 20 s breaks the line.
        Reel(false, 20f);
        Assert.Equal(ReelingController.ReelingState.gameoverEnd, Level.reelingScreen.Controller.ReelingCurrentState);
        Assert.Equal("THE LINE BROKE!", Text("BrokenLineText"));
        Expect(WaitFor(() => Level.endingScreen.gameObject.activeSelf, 3f), "the ending did not start");
        Play("wait 1");
        Assert.Equal(Localization.instance.Get("You broke the string. Be careful with the tension!"), Text("InfoLabel"));
    }

    [Fact]
    public void AfterTheFifthMissionABrokenLineOffersAVideoToGoOn()
    {
        // Progress 6 puts the player past the fifth mission, which is where the video offer
        // appears.
        HookAFish(2, 6);
        Reel(false, 8f);
        Assert.Equal(Localization.instance.Get("VideoPopupLabel"), Text("VideoMessage"));
        // The offer pauses the game by setting the time scale to 0.
        Assert.Equal(0f, Time.timeScale);

        Advertisement.MakeVideoAvailable(true);
        Play("click VideoYesButton", "wait 0.5");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(ReelingController.ReelingState.isFighting, Level.reelingScreen.Controller.ReelingCurrentState);
        // Watching the video resumes the fight with the tension lowered below 0.5.
        Assert.True(Reeling.currentTension < 0.5f);

        Advertisement.MakeVideoAvailable(false);
        Reel(false, 8f);
        Play("click VideoYesButton", "wait 2.5");
        // With no video available, a second yes closes the offer and ends the mission as a broken
        // line.
        Assert.Equal("", Text("VideoMessage"));
        Assert.True(Level.endingScreen.gameObject.activeSelf);
        Assert.Equal(ScriptUIFinishScreen.FailedStatus.FailedStatusBrokenLine, Level.endingScreen.Parameters.failedStatus);
    }

    [Fact]
    public void WithoutReelingTheFishSwimsAwayToTheFarEnd()
    {
        HookAFish(2);
        Expect(WaitFor(() => Level.reelingScreen.Controller.ReelingCurrentState == ReelingController.ReelingState.gameoverEnd, 40f), "the fish did not go");
        // Left alone, the fish pulls the line out to at least 99 m before the fight ends.
        Assert.True(FishingUtils.Instance.getCurrentDistanceInMeters() >= 99f);
        Expect(WaitFor(() => Level.endingScreen.gameObject.activeSelf, 3f), "the ending did not start");
        Play("wait 1");
        Assert.Equal(Localization.instance.Get("Fish went away, Pay attention and increase tension in reeling!"), Text("InfoLabel"));
    }

    [Fact]
    public void AFishWornOutByTheReelTiresAndGivesIn()
    {
        HookAFish(2);
        Play("wait 3.2", "press ReelingPushButton", "touch 568 300", "wait 1");
        // This keeps the parameters object in use before the fish tires, because Reeling reads the
        // current one again on each access.
        ReelingParameters fighting = Reeling;
        Reeling.CurrentStamina = 0.01f;
        Expect(WaitFor(() => Reeling.isFishTired, 2f), "the fish did not tire");
        // Tension stays the same to two decimal places, and direction stays within 0.1, so the
        // fish tires without a jump.
        Assert.Equal(fighting.currentTension, Reeling.currentTension, 2);
        Assert.InRange(Reeling.fishDirection, fighting.fishDirection - 0.1f, fighting.fishDirection + 0.1f);
        // After tiring, the screen holds difficultyParameters[1], and in it pressing at normal
        // distance is set to FastMinus.
        Assert.Same(Level.reelingScreen.Controller.difficultyParameters[1], Reeling);
        Assert.Equal(ReelingParameters.ChangeSpeed.FastMinus, Reeling.GoodPressingNormalDistance);
    }

    [Fact]
    public void WhileTheFishPullsReelingGainsLess()
    {
        HookAFish(2);
        Play("wait 3.2", "press ReelingPushButton", "touch 568 300");
        float normal = Gain(ReelingParameters.ReelingFishState.Normal);
        float pulling = Gain(ReelingParameters.ReelingFishState.Pushing);
        // The message prints both gains if the check fails. A pulling fish must still lose some
        // line, but less than 70 % of the normal gain.
        Assert.True(pulling > 0f && pulling < normal * 0.7f, normal + " " + pulling);
    }

    // The metres reeled in during the second half of a second with the slider on the fish's side, the fish
    // kept in that state.
    float Gain(ReelingParameters.ReelingFishState state)
    {
        // Distance is read at frame 30, so only the last 30 of the 60 frames are measured, after
        // the slider has settled.
        float before = 0f;
        for (int frame = 0; frame < 60; frame++)
        {
            if (frame == 30) before = FishingUtils.Instance.getCurrentDistanceInMeters();
            // The state is set again on every frame, so the fish stays in it even if the game
            // changes the state during the run.
            Reeling.fishState = state;
            // The drag goes to x 100 when fishDirection is positive and to 1036 otherwise, the
            // same choice Reel makes for reeling with the fish.
            Play(Reeling.fishDirection > 0 ? "drag 100 300" : "drag 1036 300");
        }
        // The line gets shorter as the fish comes in, so the metres gained are the earlier
        // distance minus the later one.
        return before - FishingUtils.Instance.getCurrentDistanceInMeters();
    }
}
