using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// A round in the game scene, played through the start's commands by a returning player (tutorial done) on a
/// mission chosen as the map does it.
/// </summary>
public abstract class RoundTest : GameTest
{
    protected static LevelController2 Level { get { return LevelController2.Instance; } }

    /// <summary>Starts the game scene on that mission, with that many missions done.</summary>
    protected void StartRound(int mission, int progress = -1)
    {
        User.currentTutorialStep = 200;
        // A negative progress stores the mission's own index: StartRound(5) stores 5, and
        // StartRound(5, 2) stores 2.
        PlayerPrefs.SetInt("MissionProgress", progress < 0 ? mission : progress);
        Missions.LoadMissions();
        // With no match, SelectedMission keeps its old value; with duplicates, the last match in
        // zone order wins.
        foreach (Stage stage in Missions.stages)
            foreach (Mission m in stage.missionsZone1.Concat(stage.missionsZone2).Concat(stage.missionsZone3))
                if (m.MissionIndex == mission) Missions.SelectedMission = m;
        Load("GameScene");
        Play("wait 0.5");
    }

    /// <summary>Pulls the slingshot down by that many pixels (and sideways) and lets go.</summary>
    protected void Cast(int pixels, int sideways = 0)
    {
        // Cast(80, 10) drags from (188, 140) to (198, 60).
        Play("press SlingShot", "touch 188 140", "drag " + (188 + sideways) + " " + (140 - pixels), "wait 0.3", "release SlingShot", "lift");
    }

    /// <summary>Casts and waits for the hooking to start.</summary>
    protected void CastToHooking(int pixels = 80)
    {
        Cast(pixels);
        Expect(WaitFor(() => Level.hookingScreen.gameObject.activeSelf, 15f), "the cast did not end");
    }

    /// <summary>Calls the fish with short presses of the hook button until one attacks (the ball runs).</summary>
    protected void CallUntilAttack()
    {
        for (int i = 0; i < 20; i++)
        {
            Play("press HookingButton", "wait 0.2", "release HookingButton");
            if (WaitFor(() => HookingBallController.Instance.state == HookingBallController.BallState.Running, 3f)) return;
        }
        Expect(false, "no fish attacked");
    }

    /// <summary>Strikes after that many seconds of the attack (the ball is in the zone from 0.8 s to 1.2 s).</summary>
    protected void Strike(float afterSeconds)
    {
        // The invariant culture keeps the decimal point, so 0.9 never becomes "0,9" in the
        // command.
        Play("wait " + afterSeconds.ToString(System.Globalization.CultureInfo.InvariantCulture), "click HookingBall");
    }

    /// <summary>
    /// Holds the reel button (pressing it again when the game lets it go), keeping the slider on the fish's
    /// side (or against it), until the fight ends.
    /// </summary>
    protected void Reel(bool withTheFish, float seconds = 60f)
    {
        ReelingMiniGame reeling = Level.reelingScreen;
        // The >= relies on the enum order: every state from isWaiting on counts as started.
        Expect(WaitFor(() => reeling.Controller.ReelingCurrentState >= ReelingController.ReelingState.isWaiting, 5f), "reeling did not start");
        Play("press ReelingPushButton", "touch 568 300");
        // The result is ignored: on timeout the button is still released and nothing fails.
        WaitFor(() =>
        {
            ReelingController.ReelingState state = reeling.Controller.ReelingCurrentState;
            if (state == ReelingController.ReelingState.winEnd || state == ReelingController.ReelingState.gameoverEnd) return true;
            // The game may let the button go, so it is pressed again on any frame where it is up.
            if (!reeling.UIController.PushButtonIsDown) Play("press ReelingPushButton");
            Play((reeling.Parameters.fishDirection > 0) == withTheFish ? "drag 100 300" : "drag 1036 300");
            return false;
        }, seconds);
        Play("lift", "release ReelingPushButton");
    }

    protected static void Expect(bool condition, string what)
    {
        Xunit.Assert.True(condition, what);
    }

    /// <summary>Runs frames until the condition holds; false when it did not within the time.</summary>
    protected static bool WaitFor(Func<bool> condition, float seconds)
    {
        // Counts 60 frames per second, so 0.5 s is 30 frames; the final check means a zero time
        // still tests once.
        for (int frames = (int)(seconds * 60f); frames > 0; frames--)
        {
            if (condition()) return true;
            EngineHost.Frame();
        }
        return condition();
    }

    /// <summary>The text a label shows, "" when it is not visible.</summary>
    protected string Text(string label)
    {
        string line = Shown().Find(l => l.StartsWith(label + ": "));
        return line == null ? "" : line.Substring(label.Length + 2);
    }
}
