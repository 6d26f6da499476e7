/*
 * Tests two rules with no scene loaded: how the fish catalogue keeps each species' records across
 * a save and restart, and how a mini-game hands its init, launch and stop steps to its controller,
 * visual set-up and UI parts and raises its win and game-over events. The mini-game test hangs
 * recording subclasses of the three abstract parts on one GameObject and advances the engine clock
 * by hand.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Rules of the game's classes that run without a scene.
public class GameClassesTests : GameTest
{
    [Fact]
    public void TheCatalogueKeepsEachSpeciesBestCatchAfterARestart()
    {
        // The arguments run name, time, size, weight, and each record keeps its own best: the
        // second catch's 3.1 kg is the heavier, the first's 40 cm the larger, and 60 the shorter
        // time.
        PictorialController.Instance.SetFish("Walleye", 90, 40f, 2.5f);
        PictorialController.Instance.SetFish("Walleye", 60, 35f, 3.1f);
        PictorialController.Instance.SetFishAsSwowed("Walleye", true);
        PictorialController.Instance.SavePictorial();
        Restart();

        List<PictorialFishInfo> fishes = PictorialController.Instance.PictorialFishesInfo;
        // The catalogue lists 34 species, caught or not.
        Assert.Equal(34, fishes.Count);
        PictorialFishInfo walleye = fishes.Find(f => f.Name == "Walleye");
        Assert.Equal(2, walleye.FishedTimes);
        Assert.Equal(3.1f, walleye.CurrentWeight);
        Assert.Equal(40f, walleye.CurrentSize);
        Assert.Equal(60, walleye.MinimumTime);
        Assert.True(walleye.isShow);
        // A species never set keeps zero catches.
        Assert.Equal(0, fishes.Find(f => f.Name == "Pacu").FishedTimes);
    }

    [Fact]
    public void AMiniGamePassesItsStepsOnInOrderAndRaisesItsEvents()
    {
        var calls = new List<string>();
        var go = new GameObject("mini game");
        // The three recording parts share the mini-game's own GameObject.
        var game = go.AddComponent<CastingMiniGame>();
        go.AddComponent<RecordingController>().calls = calls;
        go.AddComponent<RecordingVisualSetUp>().calls = calls;
        go.AddComponent<RecordingUIController>().calls = calls;
        game.onWinEvent += () => calls.Add("win");
        game.onGameoverEvent += () => calls.Add("gameover");

        // Each step goes to the controller, then the visual set-up, then the UI, as the expected
        // list shows.
        game.InitController();
        game.Launch(LevelController2.GameStep.Casting);
        // The controller's Win raises the mini-game's onWinEvent.
        go.GetComponent<RecordingController>().Win();
        game.Stop(LevelController2.GameStep.Hooking);
        // The game over is delayed by 0.5 s with Invoke, and the Stop above does not cancel it.
        go.GetComponent<RecordingController>().Invoke("GameOver", 0.5f);
        // After 0.4 s the delayed GameOver has not fired; 0.2 s more passes the 0.5 s mark.
        EngineHost.Run(0.4f);
        Assert.DoesNotContain("gameover", calls);
        EngineHost.Run(0.2f);

        Assert.Equal(new[] { "controller init", "visual init", "ui init", "controller launch", "visual launch", "ui launch", "win",
            "controller stop", "visual stop", "ui stop", "gameover" }, calls);
    }

    /// <summary>
    /// Logs each step it receives; the visual and UI recorders log into the same shared list.
    /// </summary>
    class RecordingController : AbstractMGController
    {
        public List<string> calls;
        public override void InitController() { calls.Add("controller init"); }
        public override void Launch(LevelController2.GameStep lastState) { calls.Add("controller launch"); }
        public override void Stop(LevelController2.GameStep nextState) { calls.Add("controller stop"); }
    }

    class RecordingVisualSetUp : AbstractMGVisualSetUp
    {
        public List<string> calls;
        public override void InitController() { calls.Add("visual init"); }
        public override void Launch(LevelController2.GameStep lastState) { calls.Add("visual launch"); }
        public override void Stop(LevelController2.GameStep nextState) { calls.Add("visual stop"); }
    }

    class RecordingUIController : AbstractMGUIController
    {
        public List<string> calls;
        public override void InitController() { calls.Add("ui init"); }
        public override void Launch(LevelController2.GameStep lastState) { calls.Add("ui launch"); }
        public override void Stop(LevelController2.GameStep nextState) { calls.Add("ui stop"); }
    }
}
