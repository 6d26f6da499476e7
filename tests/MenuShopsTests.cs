/*
 * Drives the menu scene's screens with click commands and reads the visible labels through Shown,
 * as "name: text" lines, to test the tackle box, the rod-set shop, the upgrade screen, the coin
 * shop, the settings and the fish catalogue. Tests set up the profile first (money, progress
 * through PlayerPrefs, save files), enter the map with ToMap or ToMapAfterTheTutorial, then check
 * prices against the money left and what survives a Restart. The profile starts each test with 500
 * bills and 5 gold, as the money sums below show.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

// The menu's shops and screens, played through the start's commands.
public class MenuShopsTests : MenuTest
{
    /// <summary>
    /// Shorthands for the lure and rod-set singletons.
    /// </summary>
    static LuresManager Lures { get { return Singleton<LuresManager>.Instance; } }
    static SetsManager Sets { get { return Singleton<SetsManager>.Instance; } }

    [Fact]
    public void TheTackleBoxRatesTheLuresForTheMissionAndSellsAndEquipsThem()
    {
        PlayerPrefs.SetInt("MissionProgress", 2);
        ToMap();
        // The mission's tackle box rates the lures against that mission's fish.
        Play("click Huron", "wait 0.5", "click MissionTackle", "wait 1");
        var shown = Shown();
        Assert.Contains("LureName: CrankBaits Small", shown);
        Assert.Contains("LureEquip: Equipped", shown);
        Assert.Contains("Jigging_Spoon_Small: needs upgrade", shown);
        // Substring(18) drops the "CrankBaits_Small: " prefix, 16 letters plus colon and space,
        // leaving the four ratings in the order shown.
        Assert.Equal(new[] { "weak", "needs upgrade", "best choice", "equipped" },
            shown.Where(l => l.StartsWith("CrankBaits_Small:")).Select(l => l.Substring(18)));

        // Number 0 of Jigging_Spoon_Small costs 60 bills: 500 − 60 = 440, and the bought lure is
        // equipped at once.
        Play("click Jigging_Spoon_Small", "wait 0.5");
        Assert.Contains("LurePrice: 60", Shown());
        Play("click buyLure", "wait 1");
        Assert.Equal(440, User.currentFreeMoney);
        Assert.Contains("Jigging_Spoon_Small: equipped", Shown());

        // Each right arrow steps to the next number of the family: number 1 has 21 attraction for
        // 110, and number 4, three steps on, costs 410.
        Play("click arrowRight", "wait 0.5");
        Assert.Contains("LureAttraction: 21 attraction", Shown());
        Assert.Contains("LurePrice: 110", Shown());
        Play("click arrowRight", "click arrowRight", "click arrowRight", "wait 0.5");
        Assert.Contains("LurePrice: 410", Shown());
        // Back to number 3, then the crankbait family is opened and its number 0 equipped; after
        // the restart the equip [7, 0] is kept and Jigging (family 1) number 0 is still owned.
        Play("click arrowLeft", "click CrankBaits_Small", "click equipLure", "wait 0.5");
        Restart();
        Assert.Equal(new[] { 7, 0 }, Lures.GetEquip());
        Assert.True(Lures.GetUserLuresfromFamily(1)[0]);

        // The Northern Pike finds the equipped crankbait weak.
        PlayerPrefs.SetInt("MissionProgress", 3);
        ToMap();
        Play("click Superior", "wait 0.5", "click MissionTackle", "wait 1");
        Assert.Contains("CrankBaits_Small: weak", Shown());
    }

    [Fact]
    public void WithTooFewBillsTheTackleBoxOffersTheCoinShopAndComesBack()
    {
        // 500 − 480 leaves 20 bills, too few for the Swimbaits lure.
        User.addFreeMoney(-480, "test");
        ToMapAfterTheTutorial();
        Play("click TackleBox", "wait 0.6", "click Swimbaits_Medium", "click buyLure", "wait 0.5");
        Assert.Contains("AlertText: You need more bills. Go to the shop?", Shown());
        // The refused purchase leaves the money untouched.
        Assert.Equal(20, User.currentFreeMoney);

        // Yes opens the coin screen, whose top bar now shows a back button.
        Play("click confirmButtonYes", "wait 0.6");
        Assert.Equal("ScreenCoin", Screens.sceneTag);
        Assert.Equal(RedBarParentManager.WhiteBarStatus.BackButton, TopBar().currentStatus);
        // Back returns to the tackle screen the shop was opened from, not to the map.
        Play("click Back", "wait 0.6");
        Assert.Equal("ScreenTackle", Screens.sceneTag);
    }

    [Fact]
    public void TheRodSetShopSellsSetsForBillsOrGoldAndEquipsThem()
    {
        // With 1000 bills and 40 gold: Whisper costs 800 bills, leaving 200, and Spartan all 40
        // gold, leaving 0.
        User.addFreeMoney(500, "test");
        User.addPremiumMoney(35, "test");
        ToMapAfterTheTutorial();
        Play("click RodShop", "wait 0.6");
        Assert.Contains("SetName: Radeon", Shown());
        Assert.Contains("SetEquipped: Equipped", Shown());

        Play("click Whisper", "wait 0.5");
        var shown = Shown();
        Assert.Contains("SetName: Whisper", shown);
        // The +12 gain is Whisper's 36 less Radeon's 24, the tension the upgrade screen shows for
        // the starting set.
        Assert.Contains("SetTension: 36", shown);
        Assert.Contains("SetStrength: 36%", shown);
        Assert.Contains("SetTensionGain: +12", shown);
        Assert.Contains("makePaymentSet: Buy for bills", shown);
        Assert.Contains("Label: 800", shown);
        // Buying and equipping in one go makes set 1 the equipped one.
        Play("click makePaymentSet", "click equipSet", "wait 0.2");
        Assert.Equal(200, User.currentFreeMoney);
        Assert.Equal(1, User.currentSetEquipped);
        Assert.Contains("SetEquipped: Equipped", Shown());

        Play("click Spartan", "wait 0.5");
        Assert.Contains("makePaymentSet: Buy for gold", Shown());
        Assert.Contains("SetTensionGain: +24", Shown());
        Play("click makePaymentSet", "wait 0.2");
        Assert.Equal(0, User.currentPremiumMoney);
        // Buying Spartan, set 3, records it as the best set bought without equipping it; the
        // button now offers Equip.
        Assert.Equal(3, User.bestSetBought);
        Assert.Contains("equipSet: Equip", Shown());
    }

    [Fact]
    public void TheUpgradeScreenUpgradesTheEquippedSetsPartsAndRefillsTheSonar()
    {
        // 15 gold and 500 bills: the rod upgrade costs 100 bills (400 left), the reel's 1 gold (14
        // left) and the sonar refill 10 gold (4 left).
        User.addPremiumMoney(10, "test");
        // Sonar time starts at 20 s so that the refill's rise to 60 s shows.
        User.SonarRemainingTime = 20f;
        PlayerPrefs.SetInt("MissionProgress", 2);
        ToMap();
        Play("click Huron", "wait 0.5", "click goFishing", "wait 0.5", "click challengueUpgrade", "wait 0.6");
        Assert.Equal("ScreenUpgrade", Screens.sceneTag);
        var shown = Shown();
        Assert.Contains("EquippedSet: Radeon", shown);
        Assert.Contains("Tension: 24.0", shown);
        Assert.Contains("TensionGain: +2", shown);
        // Levels are shown one above the stored value: stored 0 reads LEVEL 1, and after one
        // upgrade stored 1 reads LEVEL 2.
        Assert.Contains("PartLevel: LEVEL 1", shown);
        Assert.Contains("UpgradePrice: 100", shown);
        Assert.Contains("UpgradeGoldPrice: 1", shown);

        Play("click upgradePart", "wait 0.5");
        Assert.Contains("AlertText: Do you want to upgrade the rod?", Shown());
        Play("click confirmButtonYes", "wait 0.5");
        Assert.Equal(400, User.currentFreeMoney);
        // The rod level adds its +2 gain: 24.0 becomes 26.0.
        Assert.Contains("Tension: 26.0", Shown());
        Assert.Contains("PartLevel: LEVEL 2", Shown());

        // The reel is upgraded with gold through the premium button.
        Play("click ReelPart", "wait 0.5", "click upgradePartPremium", "wait 0.5", "click confirmButtonYes", "wait 0.5");
        Assert.Equal(14, User.currentPremiumMoney);
        Play("click SonarPart", "wait 0.5");
        Assert.Contains("UpgradeGoldPrice: 10", Shown());
        Play("click upgradePartPremium", "wait 0.5", "click confirmButtonYes", "wait 0.5");
        Assert.Equal(4, User.currentPremiumMoney);
        // The sonar's gold upgrade fills the sonar time to 60 s.
        Assert.Equal(60f, User.SonarRemainingTime);

        // The upgrades are kept without an explicit save; set 0's rod and reel both read level 1
        // after the reload.
        Restart();
        Singleton<MissionManager>.Instance.LoadMissions();
        Assert.Equal(1, Sets.GetLevelRod(0));
        Assert.Equal(1, Sets.GetLevelReel(0));
    }

    [Fact]
    public void APartAlreadyAtLevelFiveCannotBeUpgraded()
    {
        // Level 5 is the top: the upgrade button is not active, Play reports that no active object
        // has its name, and no level or price label is shown.
        Singleton<MissionManager>.Instance.LoadMissions();
        Sets.SetLevelRod(0, 5);
        Sets.SaveLevelSets();
        ToMapAfterTheTutorial();
        Assert.Contains("Nothing active is called upgradePart", Play("click Upgrade", "wait 0.6", "click upgradePart"));
        Assert.DoesNotContain(Shown(), line => line.StartsWith("PartLevel") || line.StartsWith("UpgradePrice"));

        // A swipe to the fifth page, which holds no part, after the reel's: nothing there to upgrade.
        Play("click ReelPart", "wait 0.5");
        // Scrolls the parts panel with a spring to x −400, the page past the reel's.
        SpringPanel.Begin(GameObject.Find("PartScroll"), new Vector3(-400f, 0f, 0f), 8f);
        Assert.Contains("Nothing active is called upgradePart", Play("wait 1.5", "click upgradePart"));
        // Nothing was bought, so the 500 bills stay.
        Assert.Equal(500, User.currentFreeMoney);
    }

    /// <summary>
    /// A save file holding levels for set 0 only, with set 1 equipped: the upgrade adds set 1's
    /// entry and keeps it.
    /// </summary>
    [Fact]
    public void AnUpgradeOfASetMissingFromTheSavedLevelsIsKept()
    {
        // Levels saved when there was one set only, and the second set equipped.
        System.IO.Directory.CreateDirectory(DataPath + "/Json");
        // Only set 0 has an entry, with all its parts at 0.
        System.IO.File.WriteAllText(DataPath + "/Json/LevelSets", Utils.Encrypt("[{\"numberOfSet\":0,\"levelRod\":0,\"levelReel\":0,\"levelRings\":0,\"levelFishingLine\":0,\"levelLure\":0}]"));
        User.currentSetEquipped = 1;
        ToMapAfterTheTutorial();
        Play("click Upgrade", "wait 0.6", "click upgradePart", "wait 0.5", "click confirmButtonYes", "wait 0.5");
        // Set 1's rod goes from 0 to stored 1, shown as LEVEL 2.
        Assert.Contains("PartLevel: LEVEL 2", Shown());

        Restart();
        Singleton<MissionManager>.Instance.LoadMissions();
        Assert.Equal(1, Sets.GetLevelRod(1));
    }

    /// <summary>
    /// The store declines purchases until UnityPurchasing.PayPurchases(true) is called; then a pack
    /// of 1000 bills takes 500 to 1500 and gold pack 2 takes 5 gold to 35.
    /// </summary>
    [Fact]
    public void ACoinPackIsPaidThroughTheStoreAndAnUnpaidOneCreditsNothing()
    {
        ToMapAfterTheTutorial();
        Play("click CoinShop", "wait 0.6");
        Assert.Contains("BillsPack1: 1000", Shown());
        Assert.Contains("BillsPack4Price: $14.99", Shown());

        Play("click BillsPack1");
        Assert.Contains("Store: purchase of grandfishingtour.bills.1 declined", Log);
        Assert.Equal(500, User.currentFreeMoney);

        UnityPurchasing.PayPurchases(true);
        // The gold tab swaps the bills packs for the gold packs.
        Play("click BillsPack1", "click GoldTab", "wait 0.5");
        Assert.Equal(1500, User.currentFreeMoney);
        Assert.Contains("GoldPack2: 30", Shown());
        Assert.DoesNotContain("BillsPack1: 1000", Shown());
        Play("click GoldPack2");
        Assert.Equal(35, User.currentPremiumMoney);
    }

    /// <summary>
    /// Flips the five switches, picks Spanish, opens four links, checks the mission screen in
    /// imperial units, then checks that the switches survive a restart.
    /// </summary>
    [Fact]
    public void SettingsAreSwitchedAndRememberedAndALanguageChangesTheTexts()
    {
        PlayerPrefs.SetInt("MissionProgress", 2);
        ToMap();
        Play("click Settings", "wait 0.6");
        // Switch labels in order: sounds, vibration, everyplay, units, language.
        Assert.Equal(new[] { "On", "On", "Off", "Metric", "English" }, Switches());

        Play("click sounds", "click vibration", "click everyplay", "click units", "click language", "wait 0.5", "click select-spanish", "wait 0.5");
        Assert.Equal(new[] { "No", "No", "Sí", "Imperial", "Español" }, Switches());
        Assert.False(User.soundsEnabled);
        Assert.False(User.MetricSystemEnabled);
        Play("click eula", "click help", "click everyplay-terms", "click everyplay-privacy");
        Assert.Equal(4, EngineHost.OpenedUrls.Count);

        Play("click Back", "wait 0.6", "click Huron", "wait 0.5");
        // 4.41 lb is 2.00 kg at 2.2046 lb per kg.
        Assert.Contains("MissionWeight: 4.41 lb", Shown());
        Assert.Contains("MissionFish: Lucioperca americana", Shown());

        Restart();
        ToMap();
        Play("click Settings", "wait 0.6");
        Assert.Equal(new[] { "No", "No", "Sí", "Imperial", "Español" }, Switches());
    }

    System.Collections.Generic.IEnumerable<string> Switches()
    {
        // Strips the 11-character "LabelLine: " prefix, leaving each switch's value.
        return Shown().Where(l => l.StartsWith("LabelLine: ")).Select(l => l.Substring(11));
    }

    /// <summary>
    /// A caught Walleye shows its records and loses its new mark once opened; Fish(Clone)_0, never
    /// caught, stays dark and opens no detail.
    /// </summary>
    [Fact]
    public void TheCatalogueShowsACaughtFishsRecordsAndKeepsAnUncaughtOneDark()
    {
        // 95 s, 40 cm and 2.5 kg, read back below as 01:35, 40.0 cm and 2.50 kg.
        PictorialController.Instance.SetFish("Walleye", 95, 40f, 2.5f);
        PictorialController.Instance.SavePictorial();
        ToMapAfterTheTutorial();
        Play("click Catalogue", "wait 0.6");
        Assert.Equal(new[] { "FishName: Walleye", "NewFish: new" }, Shown().Where(l => l.StartsWith("FishName") || l.StartsWith("NewFish")));
        // Uncaught fish are drawn black at alpha 98 of 255.
        Assert.Equal(new Color32(0, 0, 0, 98), (Color32)GameObject.Find("Fish(Clone)_0").GetComponent<UITexture>().color);

        Play("click Fish(Clone)_0", "wait 0.5");
        Assert.DoesNotContain(Shown(), line => line.StartsWith("CaughtFish"));

        Play("click Fish(Clone)_2", "wait 1");
        var shown = Shown();
        Assert.Contains("CaughtFish: Walleye", shown);
        Assert.Contains("LatinName: Sander vitreus", shown);
        Assert.Contains("TimesCaught: 1", shown);
        Assert.Contains("BestTime: 01:35", shown);
        Assert.Contains("BestSize: 40.0 cm", shown);
        Assert.Contains("BestWeight: 2.50 kg", shown);
        // The largest weight is the species' own figure, not the 2.5 kg caught.
        Assert.Contains("LargestWeight: 11.00 kg", shown);
        Assert.DoesNotContain("NewFish: new", shown);

        Play("click CloseDetail", "wait 0.5");
        Assert.DoesNotContain(Shown(), line => line.StartsWith("CaughtFish"));
        Restart();
        // Opening the detail marked the fish as shown, and that is saved: isShow is still true
        // after the restart.
        Assert.True(PictorialController.Instance.PictorialFishesInfo.Find(f => f.Name == "Walleye").isShow);
    }
}
