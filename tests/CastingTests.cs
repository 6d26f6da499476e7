/*
 * Plays rounds of the game scene through scripted input and checks the casting mini-game's states,
 * labels and parameters, and the values it hands on to the hooking, reeling and ending screens.
 * Each test calls StartRound first, drives the scene with Play command strings (press, touch,
 * drag, release, lift, click, wait), and waits on conditions with WaitFor, failing through Expect
 * when a deadline passes. The pixel length of a drag sets how far out the fish spot lies, so
 * several assertions trace a pull to metres. Lives, sonar time and the mission clock are read from
 * the User and Missions singletons that the round changes.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The game scene, casting, the bird view and the sonar, the pause menu and the mission clock.
public class CastingTests : RoundTest
{
    /// <summary>
    /// Pulls 80 pixels straight up and throws: the spot lands about 50 m out, and the dive carries
    /// the cast's distance, multiplier and bonus into the later screens.
    /// </summary>
    [Fact]
    public void AThrowFliesDivesAndHandsTheDistanceAndBonusOnToTheNextMiniGames()
    {
        StartRound(2);
        // Walleye and Largemouth Bass, placed twice: for a throw at the good spot (at the target weight) and for another.
        Assert.Equal(2, Level.hookingScreen.Parameters.perfectAreaFishes.Count);
        Assert.Equal(2, Level.hookingScreen.Parameters.noPerfectAreaFishes.Count);

        // Pressing the slingshot alone moves the controller to isCasting, before any touch.
        Play("press SlingShot");
        Assert.Equal(CastingController.CastingState.isCasting, Level.castingScreen.Controller.CastingCurrentState);
        float arrow = UIController.Instance.castingBonusArrow.localPosition.x;
        // A vertical drag from y 140 to y 60 is an 80-pixel pull; the 0.3 s wait lets the bonus
        // arrow move off its starting x.
        Play("touch 188 140", "drag 188 60", "wait 0.3");
        Assert.NotEqual(arrow, UIController.Instance.castingBonusArrow.localPosition.x);
        // By the pull formula of the bird-view test, 80 pixels give (80 / 120)² = 0.444 of the 90
        // m range, so z = 10 + 40 = 50.
        Vector3 spot = Level.castingScreen.Parameters.fishSpotPosition;
        Assert.InRange(spot.z, 45f, 55f);                                   // 80 of 150 pixels: 44% of the way to the far wall
        Assert.Equal("52 m", Text("MetresLabel"));
        // The aiming arc is drawn through 20 points.
        Assert.Equal(20, ArchRendererController.Instance.points.Length);

        // Releasing the slingshot and lifting the touch start the throw.
        Play("release SlingShot", "lift");
        Assert.Equal(CastingController.CastingState.isThrowing, Level.castingScreen.Controller.CastingCurrentState);
        // The hook flies and dives on its own; the hooking screen turning active marks the end of
        // casting.
        Expect(WaitFor(() => Level.hookingScreen.gameObject.activeSelf, 15f), "the hook did not dive");

        // A throw away from the sonar's good spot keeps the plain multiplier of 1; the bird-view
        // test gets 3 at the good spot.
        Assert.Equal(1f, Level.hookingScreen.Parameters.fishMultiplier);
        // The reeling start distance follows the spot about 50 m out, with room up to the label's
        // 52 m.
        Assert.InRange(Level.reelingScreen.Parameters.startDistance, 50f, 56f);
        Assert.Equal(Level.castingScreen.Parameters.currentBonus, Level.endingScreen.Parameters.castingBonus);
        // The camera is under water once the dive is over.
        Assert.True(CameraWater.Instance.isUnderWater);
    }

    /// <summary>
    /// Drags 60 pixels sideways as well as 80 up, then measures where the hook falls against the
    /// spot it aimed at.
    /// </summary>
    [Fact]
    public void ThrowingAgainstTheAimMissesTheSpot()
    {
        StartRound(2);
        Play("press SlingShot", "touch 188 140", "drag 128 60", "wait 0.3");
        Vector3 aimed = Level.castingScreen.Parameters.fishSpotPosition;
        Play("release SlingShot", "lift");
        Transform hook = GameObject.Find("Hook").transform;
        // The hook counts as landed once it drops below the spot's height.
        Expect(WaitFor(() => hook.position.y < aimed.y, 10f), "the hook did not land");

        // Only the horizontal x–z distance counts; the hook must land between 1 and 6 m from the
        // aimed spot.
        Assert.InRange(Vector2.Distance(new Vector2(hook.position.x, hook.position.z), new Vector2(aimed.x, aimed.z)), 1f, 6f);
    }

    /// <summary>
    /// Checks the hint, the bird view's camera and sonar cost, and that aiming at the good spot
    /// turns the buoy good and triples the fish multiplier.
    /// </summary>
    [Fact]
    public void TheBirdViewRunsTheSonarAndTheGoodSpotMakesTheBuoyGood()
    {
        StartRound(2);
        Play("click HintButton", "wait 1");
        // The first selected sonar spot is the good one, and its hint key is what the hint label
        // shows.
        FishingSpotSonar good = Sonar.Instance.selectedFishingSpotsList[0];
        Assert.Contains(Localization.instance.Get(good.hintKey), Text("HintLabel"));

        float sonarTime = User.SonarRemainingTime;
        Play("click MapButton", "wait 2");
        Assert.Equal(CastingController.CastingState.isBirdViewing, Level.castingScreen.Controller.CastingCurrentState);
        Assert.Equal(GameObject.Find("CameraBirdView").transform.position, Camera.main.transform.position);
        Assert.True(good.gameObject.activeSelf);
        // The bird view spends sonar time: two seconds of viewing take 2 s, within 0.1 s.
        Assert.InRange(User.SonarRemainingTime, sonarTime - 2.1f, sonarTime - 1.9f);
        Play("click GoBackMapButton", "wait 0.5");
        // Going back from the map returns the controller to isPointing, where a new pull can
        // start.
        Assert.Equal(CastingController.CastingState.isPointing, Level.castingScreen.Controller.CastingCurrentState);

        // The spot's distance out, from 10 m to 100 m, is the pull's square: 150 pixels is all the way.
        int pixels = (int)(0.8f * Mathf.Sqrt((good.transform.position.z - 10f) / 90f) * 150f);
        // The formula above inverted: a spot at z 50 gives 0.8 × √(40 / 90) × 150 = 0.8 × 0.667 ×
        // 150 = 80 pixels, the same pull as the first test.
        Play("press SlingShot", "touch 188 140", "drag 188 " + (140 - pixels), "wait 0.3");
        Material buoy = GameObject.Find("Buoy(Clone)").GetComponent<Renderer>().material;
        // The bird-view buoy takes its good texture while the aim is on the good spot.
        Assert.Same(GameObject.Find("Buoy(Clone)").GetComponent<BuoyBirdView>().goodTexture, buoy.mainTexture);
        Play("release SlingShot", "lift");
        Expect(WaitFor(() => Level.hookingScreen.gameObject.activeSelf, 15f), "the hook did not dive");
        // The good spot triples the fish multiplier, against 1 for an ordinary throw.
        Assert.Equal(3f, Level.hookingScreen.Parameters.fishMultiplier);
    }

    [Fact]
    public void WithNoSonarTimeLeftTheMapButtonDoesNothing()
    {
        StartRound(2);
        // With the sonar at 0 the map button is ignored and the controller stays at isPointing.
        User.SonarRemainingTime = 0f;
        Play("click MapButton", "wait 1");
        Assert.Equal(CastingController.CastingState.isPointing, Level.castingScreen.Controller.CastingCurrentState);
    }

    /// <summary>
    /// Covers pausing, the tutorial switch, resuming, a restart that spends a life, and quitting to
    /// the menu.
    /// </summary>
    [Fact]
    public void ThePauseMenuStopsTimeResumesRestartsAndQuits()
    {
        StartRound(2);
        Play("click PauseButton");
        // Pausing stops game time by setting timeScale to 0.
        Assert.Equal(0f, Time.timeScale);
        // The pause menu shows the round's objective: target species and weight.
        Assert.Equal("Walleye 2.00 kg", Text("ObjectiveLabel"));
        Play("click TutorialButton");
        // The tutorial button in the pause menu turns the profile's tutorial flag off.
        Assert.False(User.showTutorial);
        Play("click ResumeButton");
        Assert.Equal(1f, Time.timeScale);

        // Casts with an 80-pixel pull so the restart happens in the middle of a round.
        Cast(80);
        Play("wait 1", "click PauseButton", "click RestartButton", "wait 2");
        // The restart spends one of the ten starting lives, leaving 9, and brings the round back
        // to pointing with time running.
        Assert.Equal(9, User.currentLives);
        Assert.Equal(CastingController.CastingState.isPointing, Level.castingScreen.Controller.CastingCurrentState);
        Assert.Equal(1f, Time.timeScale);

        Play("click PauseButton", "click QuitButton", "wait 0.1");
        Assert.Equal("MenuScene", EngineHost.ActiveScene);
    }

    [Fact]
    public void RestartingWithoutLivesShowsTheAlert()
    {
        // With no lives the restart is refused: lives stay at 0, the alert quotes the refill
        // price, and the game stays paused.
        StartRound(2);
        User.currentLives = 0;
        Play("click PauseButton", "click RestartButton", "wait 0.5");
        Assert.Equal(0, User.currentLives);
        Assert.Equal(string.Format(Localization.instance.Get("NotEnoughLives"), SingletonUserData.refillLivesPrice), Text("AlertText"));
        Assert.Equal(0f, Time.timeScale);
    }

    /// <summary>
    /// The three-minute clock reads 02:58 after 2 s and keeps counting through the cast.
    /// </summary>
    [Fact]
    public void TheMissionClockRunsDuringTheRound()
    {
        StartRound(2);
        Play("wait 2");
        Assert.Equal("02:58", Text("TimerLabel"));
        Cast(80);
        Play("wait 10");
        Assert.Equal("02:47", Text("TimerLabel"));

        // A three-second mission: the clock ticks its last seconds, then stays silent at 00:00.
        Missions.SelectedMission.MinutesPerMission = 0.05f;
        Play("click PauseButton", "click RestartButton", "wait 6");
        // Six seconds is twice the mission, so the clock has reached 00:00 and stops there.
        Assert.Equal("00:00", Text("TimerLabel"));
        AudioSource clock = UIController.Instance.TimerObject.clockSound;
        // The clock sound stays silent for two more seconds once time is up.
        Assert.False(WaitFor(() => clock.isPlaying, 2f));
    }
}
