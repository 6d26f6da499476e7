/*
 * Satisfies the mini-game UI controller contract with empty methods, so the ending step does no UI
 * work of its own.
 */
using UnityEngine;

public class EndingUIController : AbstractMGUIController
{
    private void Start() {}

    private void Update() {}

    public override void InitController() {}

    public override void Launch(LevelController2.GameStep lastState) {}

    public override void Stop(LevelController2.GameStep nextState) {}
}
