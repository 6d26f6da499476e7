/*
 * Tests of the menu scene, each run on a fresh game with its own saved-data folder, driven through
 * the same commands a player types. Each test sets up the profile on User or in PlayerPrefs,
 * reaches the title or the map, and then sends clicks and waits with Play. It checks three kinds
 * of result: the "Name: text" lines that Shown() returns, the User fields, and
 * EngineHost.ActiveScene. Restart quits with saving and starts again on the same folder, so the
 * tests that use it check what survives between sessions.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The menu scene's jobs, played through the start's commands.
public class MenuTests : MenuTest
{
    [Fact]
    public void TheTitleLeadsToTheMapAndAReturnFromAMissionOpensTheMap()
    {
        // A first load stops at the title: the logo is shown, the bill count is not, and the top
        // bar stays hidden.
        Load("MenuScene");
        Play("wait 2");
        Assert.Contains("Logo: Grand Fishing Tour", Shown());
        Assert.DoesNotContain("Bills: 500", Shown());
        Assert.Equal(RedBarParentManager.WhiteBarStatus.Hidden, TopBar().currentStatus);

        // Tapping the title switches to the map screen, where the top bar returns to its normal
        // status and shows the starting 500 bills.
        Play("click TapToPlay", "wait 1");
        Assert.Equal("ScreenMap", Screens.sceneTag);
        Assert.Contains("MapName: Great Lakes of USA", Shown());
        Assert.Contains("Bills: 500", Shown());
        Assert.DoesNotContain("Logo: Grand Fishing Tour", Shown());
        Assert.Equal(RedBarParentManager.WhiteBarStatus.NormalStatus, TopBar().currentStatus);

        Screens.showMenu = true; // as the finish screen sets it before loading the menu
        // With showMenu set, this second load skips the title and opens straight onto the map.
        Load("MenuScene");
        Play("wait 1");
        Assert.Equal("ScreenMap", Screens.sceneTag);
        Assert.DoesNotContain("Logo: Grand Fishing Tour", Shown());
        Assert.DoesNotContain("TapToPlay: Tap to play", Shown());
    }

    [Fact]
    public void AZoneShowsItsMissionsWithStarsAndWarnsWhenTheGearIsTooWeak()
    {
        // The profile is set before the map loads: mission progress 2 and two starred entries for
        // mission 2, and the test expects two star lines for the zone below.
        PlayerPrefs.SetInt("MissionProgress", 2);
        Singleton<MissionManager>.Instance.LoadMissions();
        Singleton<MissionManager>.Instance.SetStarsToMission(2, 1, true);
        Singleton<MissionManager>.Instance.SetStarsToMission(2, 2, true);
        Singleton<MissionManager>.Instance.SaveStars();
        ToMap();

        // Play returns the text printed for its commands, and clicking a zone that is not active
        // only prints that message and opens no mission.
        Assert.Contains("Nothing active is called Titicaca", Play("click Titicaca"));
        Assert.DoesNotContain(Shown(), line => line.StartsWith("MissionFish"));

        Play("click Huron", "wait 0.5");
        var shown = Shown();
        Assert.Contains("LabelName: Huron", shown);
        Assert.Contains("MissionFish: Walleye", shown);
        Assert.Contains("MissionName: Mission 3", shown);
        Assert.Contains("MissionWeight: 2.00 kg", shown);
        Assert.Contains("MissionReward: 200", shown);
        Assert.Contains("MissionLabel: Walleye", shown);
        // "Stars" is left out because the top bar's "Stars: n" line also starts with "Star".
        Assert.Equal(new[] { "Star1: *", "Star2: *" }, shown.Where(l => l.StartsWith("Star") && !l.StartsWith("Stars")));
        // The warning compares the recommended 25 with the player's own value of 24, so the gear
        // counts as too weak.
        Assert.Contains("WarningText: 25 tension is recommended (24)", shown);

        // The same warning comes back as a popup on going fishing, and cancelling removes it.
        Play("click goFishing", "wait 1");
        Assert.Contains("LabelWarning: 25 % strength is recommended (24%)", Shown());
        Play("click challengueCancel", "wait 0.5");
        Assert.DoesNotContain(Shown(), line => line.StartsWith("LabelWarning"));

        // Accepting the popup goes on anyway to the loading scene.
        Play("click goFishing", "wait 0.5", "click acceptGoFishing", "wait 1.2");
        Assert.Equal("Loading Scene", EngineHost.ActiveScene);

        // Against the warning, the good spot's Walleyes weigh less than the mission's 2 kg, within their young class (from 1 kg).
        Play("click startGame", "wait 0.5");
        float[] weights = LevelController2.Instance.hookingScreen.Parameters.perfectAreaFishes.Where(f => f.NameFish == "Walleye").Select(f => f.WeightFish).ToArray();
        // Every Walleye in the good spot stays between 1 kg and 1.95 kg, below the mission's 2 kg.
        Assert.All(weights, w => Assert.InRange(w, 1f, 1.95f));
        // At least one weight is above 1 kg, so the fish are not all set at the lower bound.
        Assert.Contains(weights, w => w > 1f);
    }

    [Fact]
    public void GoingFishingCostsALifeAndTheLoadingSceneStartsTheMission()
    {
        ToMap();
        GoFishing();

        Assert.Equal("Loading Scene", EngineHost.ActiveScene);
        // The profile starts with 10 lives, and going fishing leaves 9.
        Assert.Equal(9, User.currentLives);
        Play("click startGame");
        // Starting the mission from the loading scene counts one attempt for GameScene_0 and loads
        // the game scene.
        Assert.Equal(1, PlayerPrefs.GetInt("Attempts-GameScene_0"));
        Assert.Equal("GameScene", EngineHost.ActiveScene);
    }

    [Fact]
    public void WithNoLivesLeftGoingFishingOffersToRefillThemForGold()
    {
        User.currentLives = 0;
        ToMap();
        GoFishing();

        // With no lives left, the game stays in the menu and the refill alert opens instead.
        Assert.Equal("MenuScene", EngineHost.ActiveScene);
        Assert.Equal(0, User.currentLives);
        Assert.Contains("AlertText: Refill all your lives for 5 gold?", Shown());
        Play("click confirmButtonYes", "wait 1");
        Assert.Equal(10, User.currentLives);
        // The refill costs the 5 gold that a new profile starts with, so it leaves 0 gold and a
        // full row of 10 hearts.
        Assert.Equal(0, User.currentPremiumMoney);
        Assert.Contains("Life10: ♥", Shown());
        Assert.DoesNotContain(Shown(), line => line.StartsWith("AlertText"));
    }

    [Fact]
    public void TheTopBarShowsMoneyStarsAndLivesAndALifeComesBackEvery600Seconds()
    {
        User.currentLives = 8;
        User.addStars(3);
        ToMap();
        var shown = Shown();
        Assert.Contains("Gold: 5", shown);
        Assert.Contains("Stars: 3", shown);
        // One "Life" line is shown for each remaining life.
        Assert.Equal(8, shown.Count(l => l.StartsWith("Life")));
        // The countdown may have run a few seconds while the map loaded, so anything from 10:00
        // down to 09:50 is accepted.
        Assert.Matches(new Regex("^NextLifeIn: (10:00|09:5[0-9])$"), shown.Single(l => l.StartsWith("NextLifeIn")));

        GoFishing();
        Assert.Equal(7, User.currentLives);
        Play("wait 600");
        Assert.Equal(8, User.currentLives);
        // After the 600 seconds bring lives from 7 back to 8, the next life's time is set again,
        // more than 500 seconds ahead.
        Assert.True(Singleton<SingletonAlertsManager>.Instance.dateTimeToAddLive > DateTime.Now.AddSeconds(500));

        // Back with the saved alerts' refill date, ten seconds into the next life: it comes then.
        PlayerPrefs.SetInt("SettedAlerts", 1);
        // The date is written as HHmmss ddMMyyyy in the invariant culture. At 610 s ahead with a
        // life every 600 s, the life is due 10 s in, so a 12 s wait covers it.
        PlayerPrefs.SetString("LastRefillDate", DateTime.Now.AddSeconds(610).ToString("HHmmss ddMMyyyy", System.Globalization.CultureInfo.InvariantCulture));
        Restart();
        ToMap();
        Assert.Equal(8, User.currentLives);
        Play("wait 12");
        Assert.Equal(9, User.currentLives);
    }

    [Fact]
    public void TheDailyRewardIsOfferedOnceADayAndTheStarMilestoneGivesGold()
    {
        // A new player's first quit records the day.
        Assert.Null(User.lastDailyRewardDate);
        ToMap();
        Restart();
        // The quit on Restart saves the day in the dd-MM-yyyy form.
        Assert.Equal(DateTime.Now.ToString("dd-MM-yyyy"), User.lastDailyRewardDate);

        User.currentTutorialStep = 200;
        // Yesterday's date makes today's reward due. Step 200 is the step ToMapAfterTheTutorial
        // also uses.
        User.lastDailyRewardDate = DateTime.Now.AddDays(-1).ToString("dd-MM-yyyy");
        User.lastDailyRewardIndex = 0;
        User.addStars(15);
        User.currentLives = 4;
        ToMap();
        Play("wait 1.5");
        var shown = Shown();
        Assert.Contains("Won2: won", shown);
        Assert.DoesNotContain("Won3: won", shown);
        Assert.Contains("StarsRewardText: Star reward: 1 gold and your lives refilled", shown);
        // The 15 stars pay out the milestone on reaching the map, with gold going from 5 to 6 and
        // lives from 4 to 10.
        Assert.Equal(6, User.currentPremiumMoney);
        Assert.Equal(10, User.currentLives);

        Play("click dailyCollect", "wait 1", "click acceptReward", "wait 1");
        // Collecting the daily reward raises the bills from 500 to 550.
        Assert.Equal(550, User.currentFreeMoney);
        Assert.DoesNotContain(Shown(), line => line.StartsWith("Day") || line.StartsWith("StarsReward"));

        Restart();
        ToMap();
        Play("wait 1.5");
        // After a restart on the same day, neither offer comes back and the money stays at 550.
        Assert.DoesNotContain(Shown(), line => line.StartsWith("Day") || line.StartsWith("StarsReward"));
        Assert.Equal(550, User.currentFreeMoney);
    }

    [Fact]
    public void TheTutorialHoldsOtherButtonsBackUntilItsStepIsDoneAndCanBeSwitchedOff()
    {
        ToMap();
        Assert.Contains("TutorialText: Welcome! Tap Lake Ontario to see your first mission", Shown());

        // While the tutorial waits for Ontario, the GameCenter click opens no leaderboard. The
        // Ontario click moves the tutorial to step 1 and opens the zone's mission.
        Play("wait 1.2", "click GameCenter", "click Ontario", "wait 0.5");
        Assert.Empty(Social.ShownLeaderboards);
        Assert.Equal(1, User.currentTutorialStep);
        Assert.DoesNotContain(Shown(), line => line.StartsWith("TutorialText"));
        Assert.Contains("MissionFish: Largemouth Bass", Shown());

        User.toogleTutorial();
        Restart();
        ToMap();
        Assert.DoesNotContain(Shown(), line => line.StartsWith("TutorialText"));
        // After the toggle and a restart, the tutorial text is gone and the step stands at 300.
        Assert.Equal(300, User.currentTutorialStep);
    }

    [Fact]
    public void TheGameCenterButtonShowsTodaysLeaderboardOfTheSignedInPlayer()
    {
        ToMapAfterTheTutorial();
        Assert.True(Social.localUser.authenticated);

        Play("click GameCenter");
        Assert.Equal(new[] { "LEADERBOARD_ID_PLACEHOLDER Today" }, Social.ShownLeaderboards);
    }

    [Fact]
    public void ResetDefaultsPutsTheProfileBackToItsDefaults()
    {
        User.currentTutorialStep = 200;
        // Taking 300 off the starting 500 bills leaves the 200 shown on the map.
        User.addFreeMoney(-300, "test");
        User.currentLives = 3;
        ToMap();
        Assert.Contains("Bills: 200", Shown());

        Play("click ResetDefaults", "wait 1");
        Assert.Equal(500, User.currentFreeMoney);
        Assert.Equal(10, User.currentLives);
        Assert.Equal(0, User.currentTutorialStep);
        Assert.Contains("Bills: 500", Shown());
        Assert.Contains("Life10: ♥", Shown());
        // Reset brings back 500 bills, 10 lives and tutorial step 0. With lives full, no countdown
        // is shown.
        Assert.DoesNotContain(Shown(), line => line.StartsWith("NextLifeIn"));
    }
}
