using UnityEngine;

/// <summary>The menu's tests: the profile, and the ways into the menu a player takes.</summary>
public abstract class MenuTest : GameTest
{
    protected static ScriptUIAnimationsSingleton Screens { get { return Singleton<ScriptUIAnimationsSingleton>.Instance; } }

    /// <summary>Starts the menu and taps the title, as a player does.</summary>
    protected void ToMap()
    {
        Load("MenuScene");
        Play("wait 1", "click TapToPlay", "wait 0.8");
    }

    /// <summary>Starts the menu as a player who has done the tutorial.</summary>
    protected void ToMapAfterTheTutorial()
    {
        // Set before ToMap loads the scene, so the menu starts as it would for a returning player.
        User.currentTutorialStep = 200;
        ToMap();
    }

    /// <summary>The first start's mission: the tutorial points at Lake Ontario, then go fishing.</summary>
    protected void GoFishing()
    {
        Play("wait 1.2", "click Ontario", "wait 0.5", "click goFishing", "wait 1.2");
    }

    protected static RedBarParentManager TopBar()
    {
        // GameObject.Find sees only active objects, so this throws when the top bar is hidden or
        // absent.
        return GameObject.Find("TopBar").GetComponent<RedBarParentManager>();
    }
}
