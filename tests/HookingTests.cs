/*
 * Checks the hooking mini-game after a cast: holding the hook button draws the hook and a fish in,
 * an attack slows time until a strike, a weak strike spends one of three tries, an ignored attack
 * spends none, and reeling the hook close rolls the line up. Tests reach the hooking screen with
 * CastToHooking, then use CallUntilAttack and Strike with a strength such as 1 or 0.2.
 */
using UnityEngine;
using Xunit;

// Calling the fish, the attack, the bite, the tries and the rolled-up line.
public class HookingTests : RoundTest
{
    HookingParameters Hooking { get { return Level.hookingScreen.Parameters; } }

    [Fact]
    public void HoldingTheHookButtonCallsAFishAndReleasingStops()
    {
        StartRound(2);
        CastToHooking();
        float metres = FishingUtils.Instance.getCurrentDistanceInMeters();
        // Holding for a second moves the hook and sends the selected fish towards it, shortening
        // the distance.
        Play("press HookingButton", "wait 1");
        Assert.True(Hooking.hook.isMoveHook);
        Assert.True(Hooking.selectedFish.IsGotoHook);
        Assert.True(FishingUtils.Instance.getCurrentDistanceInMeters() < metres);
        // The metres label shows the distance rounded to a whole number.
        Assert.Equal(Mathf.RoundToInt(FishingUtils.Instance.getCurrentDistanceInMeters()) + " m", Text("MetresLabel"));
        Play("release HookingButton");
        Assert.False(Hooking.hook.isMoveHook);
        Assert.Equal(HookingController.HokkingState._isWaiting, Level.hookingScreen.Controller.HookingCurrentState);
    }

    [Fact]
    public void AStrikeInTheZoneMakesTheFishBiteAndReelingStartsWithIt()
    {
        StartRound(2);
        CastToHooking();
        CallUntilAttack();
        // During the attack time runs at 0.05; the strike puts it back to 1.
        Assert.Equal(0.05f, Time.timeScale);
        BasicFish fish = Hooking.selectedFish;
        Strike(1f);
        Assert.Equal(1f, Time.timeScale);

        Expect(WaitFor(() => Level.reelingScreen.gameObject.activeSelf, 5f), "the fish did not bite");
        // The fish that attacked is the one passed on to reeling.
        Assert.Same(fish, Level.reelingScreen.Parameters.basicFish);
    }

    [Fact]
    public void AFailedStrikeCostsATryAndTheLastOneLosesTheMission()
    {
        StartRound(2);
        CastToHooking();
        // Three tries, counted down on the label; each weak 0.2 strike spends one.
        for (int tries = 3; tries > 0; tries--)
        {
            Assert.Equal(tries.ToString(), Text("TriesLabel"));
            CallUntilAttack();
            Strike(0.2f);
            Play("wait 2.5");
        }
        // After the third miss the ending screen opens with the lost-attempts message.
        Expect(WaitFor(() => Level.endingScreen.gameObject.activeSelf, 5f), "the mission was not lost");
        Play("wait 1");
        Assert.Equal(Localization.instance.Get("You lost all attempts"), Text("InfoLabel"));
    }

    [Fact]
    public void AnAttackLeftToTheTimerCostsNoTry()
    {
        StartRound(2);
        CastToHooking();
        CallUntilAttack();
        // 3.1 s without a strike lets the attack lapse: the ball goes idle, time runs normally and
        // the tries stay at 3.
        Play("wait 3.1");
        Assert.Equal(HookingBallController.BallState.Idle, HookingBallController.Instance.state);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("3", Text("TriesLabel"));
    }

    [Fact]
    public void ReelingTheHookInUnderTenMetresRollsItUp()
    {
        StartRound(2);
        CastToHooking(40);
        Play("press HookingButton");
        // Holding the button reels the hook in until it rolls up, within 60 s.
        Expect(WaitFor(() => Hooking.hook.isRolledUp, 60f), "the hook was not rolled up");
        Assert.Equal("ROLLED UP! THE HOOK CAME BACK", Text("RolledUpLabel"));
        Expect(WaitFor(() => Level.endingScreen.gameObject.activeSelf, 5f), "the ending did not start");
        Play("wait 1");
        // A rolled-up line ends the round with advice to throw further.
        Assert.Equal(Localization.instance.Get("Throw your rod further to have more chance to catch a fish"), Text("InfoLabel"));
    }
}
