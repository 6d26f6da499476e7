/*
 * Plays rounds from the cast to the finish screen and checks the outcome: titles and labels,
 * stars, money, mission progress, the fish catalogue and the finish screen's buttons. The Catch
 * helper runs the RoundTest steps in order (cast, call, strike, reel) and gives a callback two
 * chances to change the round: once before the fish is called, and once with the hooked fish. A
 * last test starts in the menu scene and follows a tutorial round back to the map.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Xunit;

// The ending and the finish screen.
public class EndingTests : RoundTest
{
    ScriptUIFinishScreen Finish { get { return UIController.Instance.finishScreenManager; } }

    // Plays a round of that mission to the finish screen, catching the fish hooked; before reeling, change may
    // alter the hooked fish.
    BasicFish Catch(int mission, System.Action<BasicFish> change = null)
    {
        // The callback runs twice: first with null after the cast, before the fish is called, then
        // with the hooked fish before reeling; callbacks tell the two calls apart by the null.
        StartRound(mission);
        CastToHooking();
        // The null call lets a callback change the hooking screen's fish lists before a fish is
        // called.
        change?.Invoke(null);
        CallUntilAttack();
        Strike(1f);
        Expect(WaitFor(() => Level.reelingScreen.gameObject.activeSelf, 5f), "no fish was hooked");
        BasicFish fish = Level.reelingScreen.Parameters.basicFish;
        change?.Invoke(fish);
        Reel(true);
        Expect(WaitFor(() => Finish.gameObject.activeSelf, 10f), "no finish screen");
        // The 4 s wait lets the finish screen fill its labels before the tests read them.
        Play("wait 4");
        return fish;
    }

    /// <summary>
    /// A full catch of mission 4's Tucunare earns all three stars, pays the score shown, moves
    /// progress on to mission 5 and records the fish in the catalogue.
    /// </summary>
    [Fact]
    public void ACatchOfTheMissionsFishIsRewardedSavedAndRecorded()
    {
        int bills = User.currentFreeMoney;
        BasicFish fish = Catch(4);

        Assert.Equal(Localization.Localize("MISSION SUCCESS!"), Text("TitleLabel"));
        Assert.Equal(Localization.instance.Get("Tucunare"), Text("InfoLabel"));
        Assert.Equal(Utils.GetWeightKgString(fish.WeightFish), Text("FishWeightLabel"));
        Assert.Equal(Utils.GetSizeCmsString(fish.WidthFish), Text("FishSizeLabel"));
        bool[] stars = Missions.GetStarsFromMission(4);
        Assert.True(stars[0] && stars[1] && stars[2]);
        Assert.Equal("x3", Text("StarsLabel"));
        Assert.Equal(3, User.currentStars);
        // The money gained equals the score label's number.
        Assert.Equal(bills + int.Parse(Text("ScoreLabel")), User.currentFreeMoney);
        // Progress and the selected mission both move on to the next mission, 5.
        Assert.Equal(5, User.currentMissionProgress);
        Assert.Equal(5, Missions.CurrentMission.MissionIndex);
        PictorialFishInfo record = PictorialController.Instance.PictorialFishesInfo.Find(f => f.Name == "Tucunare");
        Assert.Equal(1, record.FishedTimes);
        Assert.Equal(fish.WeightFish, record.CurrentWeight);

        // The stars were saved by the finish itself; no save call is made before Restart.
        Restart();
        Missions.LoadMissions();
        Assert.Equal(new[] { true, true, true }, Missions.GetStarsFromMission(4));
    }

    /// <summary>
    /// A 0.5 kg fish leaves only the first star; a second catch with a three-second mission (0.05
    /// minutes) leaves the third star unset.
    /// </summary>
    [Fact]
    public void ALightFishOrASlowRoundMissesItsStar()
    {
        Catch(4, fish => { if (fish != null) fish.WeightFish = 0.5f; });
        Assert.Equal(new[] { true, false, false }, Missions.GetStarsFromMission(4));
        Assert.Equal("x1", Text("StarsLabel"));

        // This callback ignores its argument, so it sets the mission length on both calls.
        Catch(4, fish => Missions.SelectedMission.MinutesPerMission = 0.05f);
        Assert.Equal(new[] { true, true, false }, Missions.GetStarsFromMission(4));
    }

    /// <summary>
    /// Removing every target fish from the candidates on the first, null call makes the hooked fish
    /// a wrong species for mission 2.
    /// </summary>
    [Fact]
    public void TheWrongFishFailsTheMission()
    {
        int bills = User.currentFreeMoney;
        Catch(2, fish => { if (fish == null) Level.hookingScreen.Parameters.unSelectedFishes.RemoveAll(f => f.IsTarget); });

        Assert.Equal(Localization.Localize("MISSION FAILED!"), Text("TitleLabel"));
        Assert.Equal(Localization.instance.Get("WRONG FISH"), Text("StampLabel"));
        Assert.Equal(new bool[3], Missions.GetStarsFromMission(2));
        // A failure keeps progress at mission 2 and pays 20 bills, with no stars.
        Assert.Equal(2, User.currentMissionProgress);
        Assert.Equal(bills + 20, User.currentFreeMoney);
    }

    /// <summary>
    /// The share and leaderboard buttons go to Everyplay and the Social API; Try Again needs a life
    /// and spends one; the pause menu still quits afterwards.
    /// </summary>
    [Fact]
    public void TheFinishScreenButtonsShareTryAgainAndLeave()
    {
        Catch(4);
        Play("click ShareReplay", "click Gamecenter");
        Assert.Equal(1, Everyplay.Playbacks);
        // The leaderboard is shown for today's time scope.
        Assert.Equal(new[] { SocialManager.LEADERBOARD_ID + " " + TimeScope.Today }, Social.ShownLeaderboards);

        // With no lives Try Again leaves the finish screen up.
        User.currentLives = 0;
        Play("click TryAgain", "wait 1");
        Assert.True(Finish.gameObject.activeSelf);
        User.currentLives = 5;
        Play("click TryAgain", "wait 2");
        // With five lives Try Again spends one and starts a new cast at pointing.
        Assert.Equal(4, User.currentLives);
        Assert.False(Finish.gameObject.activeSelf);
        Assert.Equal(CastingController.CastingState.isPointing, Level.castingScreen.Controller.CastingCurrentState);

        Cast(80);
        Play("wait 1", "click PauseButton", "click QuitButton", "wait 0.1");
        Assert.Equal("MenuScene", EngineHost.ActiveScene);
    }

    /// <summary>
    /// Goes from the menu through the map to the tutorial mission, catches its fish and returns to
    /// the map with the profile changed.
    /// </summary>
    [Fact]
    public void AWholeRoundFromTheMapBackToTheMap()
    {
        Load("MenuScene");
        // Tapping through the title, Ontario, the fishing screen and the start button loads the
        // game scene on the tutorial mission.
        Play("wait 1", "click TapToPlay", "wait 2.5", "click Ontario", "wait 0.5", "click goFishing", "wait 1.2", "click startGame", "wait 1");
        Assert.Equal("GameScene", EngineHost.ActiveScene);
        Assert.True(Missions.SelectedMission.isTutorial);

        CastToHooking();
        CallUntilAttack();
        Strike(1f);
        Reel(true);
        Expect(WaitFor(() => Finish.gameObject.activeSelf, 10f), "no finish screen");
        Play("wait 4");
        Assert.Equal(Localization.Localize("MISSION SUCCESS!"), Text("TitleLabel"));

        Play("click Back", "click MainMenu", "wait 2");
        Assert.Equal("MenuScene", EngineHost.ActiveScene);
        Assert.Equal("ScreenMap", Singleton<ScriptUIAnimationsSingleton>.Instance.sceneTag);
        // One of the ten lives is gone after the round.
        Assert.Equal(9, User.currentLives);
        Assert.Equal(User.currentStars.ToString(), Text("Stars"));
        Assert.True(User.currentStars >= 1);
        Assert.True(User.currentFreeMoney > 500);
        // Progress reaches 1 after the tutorial mission.
        Assert.Equal(1, User.currentMissionProgress);
        Play("click Settings", "wait 0.6");
        Assert.Equal("ScreenSettings", Singleton<ScriptUIAnimationsSingleton>.Instance.sceneTag);
    }
}
