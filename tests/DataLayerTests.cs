/*
 * Exercises the data managers without a scene: missions through Missions, lures, rod sets and the
 * user profile. Most tests load the mission data, change a value through a manager's setter, save
 * it where that manager needs an explicit save, then call Restart and reload to check what came
 * back from the files under DataPath/Json. The lure test works out colour ratings from a
 * per-family affinity array and a target attraction, and the lives test walks the bounds of
 * addLives from 0 to 10.
 */
using System.IO;
using System.Linq;
using Xunit;

// Missions, lures, rod sets and the player's profile, through their singletons as the game uses them.
public class DataLayerTests : GameTest
{
    /// <summary>
    /// Shorthands for the lure and rod-set singletons.
    /// </summary>
    static LuresManager Lures { get { return Singleton<LuresManager>.Instance; } }
    static SetsManager Sets { get { return Singleton<SetsManager>.Instance; } }

    [Fact]
    public void MissionsLoadIntoZonesInOrderAndTheirStarsAreKept()
    {
        Missions.LoadMissions();

        // Seven missions in two stages; the first Great Lakes mission is the tutorial, and the
        // Amazon's three zones open with missions 4, 5 and 6.
        Assert.Equal(new[] { StageType.GreatLakes, StageType.Amazon }, Missions.stages.Select(s => s.stageType));
        Assert.Equal(7, Missions.totalOfMissions);
        Stage amazon = Missions.stages[1];
        Assert.True(Missions.stages[0].missionsZone1[0].isTutorial);
        Assert.Equal(new[] { 4, 5, 6 }, new[] { amazon.missionsZone1[0], amazon.missionsZone2[0], amazon.missionsZone3[0] }.Select(m => m.MissionIndex));
        Assert.Equal("Tucunare", amazon.missionsZone1[0].Target[0]);
        // Fetching zone 2 by stage gives the same missions, element by element, as the stage's own
        // zone list.
        Assert.Equal(Missions.GetMissionsbyZone(2, StageType.Amazon), amazon.missionsZone2);

        Missions.SelectMission(amazon.missionsZone2[0]);
        // Selecting a mission makes it the current one; mission 5's target is Pacu.
        Assert.Equal("Pacu", Missions.CurrentMission.TargetDescription);

        // The star argument counts from 1: star 2 of mission 5 becomes element 1 of its array, so
        // false, true, false comes back after the reload.
        Missions.SetStarsToMission(5, 2, true);
        Missions.SaveStars();
        // After Restart the missions are loaded again before the saved stars are read.
        Restart();
        Missions.LoadMissions();

        Assert.Equal(new[] { false, true, false }, Missions.GetStarsFromMission(5));
        // A mission never given a star reads all false.
        Assert.Equal(new[] { false, false, false }, Missions.GetStarsFromMission(4));
    }

    [Fact]
    public void ABoughtLureIsEquippedAndKeptAfterARestart()
    {
        Missions.LoadMissions();
        // Ten lure families are loaded.
        Assert.Equal(10, Lures.LureSets.Count);

        // Buys number 2 of the Jerkbaits_Big family and equips it; no separate save call is needed
        // for it to survive the restart.
        Lures.SetNewUserLure((int)LuresManager.LureIds.Jerkbaits_Big, 2);
        Restart();

        Assert.Equal(new[] { (int)LuresManager.LureIds.Jerkbaits_Big, 2 }, Lures.GetEquip());
        // Each family holds five numbers; only the bought number 2 is owned.
        Assert.Equal(new[] { false, false, true, false, false }, Lures.GetUserLuresfromFamily((int)LuresManager.LureIds.Jerkbaits_Big));
    }

    /// <summary>
    /// Rates each family for a fish from its affinity (3 green, 2 yellow, 1 blocked, as the
    /// comments pair them) against a target attraction, and marks the cheapest lure that reaches
    /// the target as the best choice.
    /// </summary>
    [Fact]
    public void LureFamiliesAreRatedAgainstAFishsAffinities()
    {
        Missions.LoadMissions();
        // Swimbaits green and bought (attraction 10 at number 0), Jigging yellow and bought, Lipless green not bought,
        // the rest blocked; the starting CrankBaits_Small (attraction 10) is equipped.
        Lures.userLures.Swimbaits_Medium[0] = true;
        Lures.userLures.JiggingSpoon_Small[1] = true;
        // One affinity per family, indexed by family id: index 7 is CrankBaits_Small.
        int[] affinities = { 3, 2, 3, 1, 1, 1, 1, 3, 1, 1 };

        // Rated entries sit at their family ids and may be null, hence the null check below.
        ContrastedBait[] rated = Lures.ContrastLures(affinities, 12);

        Assert.Equal(LuresManager.Affinities.Yellow, rated[0].Affinity);   // bought, but below the target
        Assert.True(rated[0].IsNeedUpdate);
        Assert.Equal(LuresManager.Affinities.Yellow, rated[1].Affinity);
        // A yellow family counts three quarters of the lure's attraction, truncated to an int.
        Assert.Equal((int)(Lures.LureSets[1].Attraction[1] * 0.75f), rated[1].FinalAttraction);
        Assert.Equal(LuresManager.Affinities.Blocked, rated[2].Affinity); // not bought
        Assert.Equal(LuresManager.Affinities.Blocked, rated[3].Affinity);
        Assert.Equal(LuresManager.Affinities.Yellow, rated[7].Affinity);   // equipped, but below the target
        // The cheapest lure that reaches the target: Lipless number 0 (70 bills), before Swimbaits number 1 (100).
        Assert.Equal(new[] { 2 }, rated.Where(b => b != null && b.BestChoice).Select(b => b.Id));

        // At a target of 10 the equipped crankbait's attraction of 10 is enough, so reaching the
        // target exactly makes it green.
        rated = Lures.ContrastLures(affinities, 10);
        Assert.Equal(LuresManager.Affinities.Green, rated[7].Affinity);
    }

    [Fact]
    public void UpgradedSetPartsRaiseTheEquippedSetAndAreKept()
    {
        Missions.LoadMissions();
        // Four rod sets, in this order; set 0 is the one equipped at the start.
        Assert.Equal(new[] { "Radeon", "Whisper", "Alligator", "Spartan" }, Sets.FishingSets.Select(s => s.NameOfSet));
        float tension = Sets.GetCurrentTension();
        float strength = Sets.GetCurrentStrength();

        // Raises set 0's rod to level 2 and its rings to level 1, saved explicitly before the
        // restart.
        Sets.SetLevelRod(0, 2);
        Sets.SetLevelRings(0, 1);
        Sets.SaveLevelSets();
        Restart();
        Missions.LoadMissions();

        Assert.Equal(2, Sets.GetLevelRod(0));
        // The two raised parts together add 4 to the equipped set's tension and 6 to its strength.
        Assert.Equal(tension + 4, Sets.GetCurrentTension());
        Assert.Equal(strength + 6, Sets.GetCurrentStrength());

        // Current tension follows the equipped set: the untouched set 1 gives its initial tension.
        User.currentSetEquipped = 1;
        Assert.Equal(Sets.FishingSets[1].GetInitialTension(), Sets.GetCurrentTension());
    }

    [Fact]
    public void TheProfileKeepsMoneyLivesAndStarsAcrossARestart()
    {
        // Counts profile-change notifications: each of the four changes below raises the delegate
        // once.
        int announced = 0;
        User.singletonUserDataDelegate += () => announced++;
        int bills = User.currentFreeMoney, gold = User.currentPremiumMoney;

        User.addFreeMoney(150, "test");
        User.addPremiumMoney(-2, "test", false);
        // Ten starting lives minus 3 leave 7; addLives returns true when the change fits.
        Assert.True(User.addLives(-3));
        User.addStars(2);
        Assert.Equal(4, announced);
        // Money, lives and stars come back from the saved profile after the restart.
        Restart();

        Assert.Equal(bills + 150, User.currentFreeMoney);
        Assert.Equal(gold - 2, User.currentPremiumMoney);
        Assert.Equal(7, User.currentLives);
        Assert.Equal(2, User.currentStars);
    }

    [Fact]
    public void LivesStayBetweenNoneAndTen()
    {
        // Lives start full at 10, so adding one is refused.
        Assert.False(User.addLives(1));
        // Taking 10 away empties them to 0.
        Assert.True(User.addLives(-10));
        Assert.Equal(0, User.currentLives);
        Assert.True(User.addLives(4));
        // 4 + 7 = 11 would pass the cap of 10, so the change is refused and lives stay at 4.
        Assert.False(User.addLives(7));
        Assert.Equal(4, User.currentLives);
        // A refill sets lives back to 10.
        User.refillLives();
        Assert.Equal(10, User.currentLives);
    }

    [Fact]
    public void MissingSaveFilesStartFromTheDefaults()
    {
        // Saves a reel level and a lure purchase, then deletes the three save files so that the
        // reload must rebuild the defaults.
        Missions.LoadMissions();
        Sets.SetLevelReel(2, 3);
        Sets.SaveLevelSets();
        Lures.SetNewUserLure(0, 1);
        Restart();
        File.Delete(Path.Combine(DataPath, "Json", "Stars"));
        File.Delete(Path.Combine(DataPath, "Json", "LevelSets"));
        File.Delete(Path.Combine(DataPath, "Json", "userLures"));

        // Loading without the files gives seven all-false star entries, reel level 0 and the
        // starting CrankBaits_Small number 0.
        Missions.LoadMissions();

        Assert.Equal(7, Missions.missionStars.Length);
        Assert.All(Missions.missionStars, s => Assert.Equal(new bool[3], s.Stars));
        Assert.Equal(0, Sets.GetLevelReel(2));
        Assert.Equal(new[] { (int)LuresManager.LureIds.CrankBaits_Small, 0 }, Lures.GetEquip());
        // The missing Stars file is written again by the load.
        Assert.True(File.Exists(Path.Combine(DataPath, "Json", "Stars")));
    }
}
