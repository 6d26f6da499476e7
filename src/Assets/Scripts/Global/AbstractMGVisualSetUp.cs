using UnityEngine;

/// <summary>
/// What a mini-game shows in the 3D scene
/// </summary>
public abstract class AbstractMGVisualSetUp : MonoBehaviour
{
	/// <summary>
	/// AbstractMiniGame calls these second, after the controller and before the UI controller.
	/// </summary>
	public abstract void InitController();

	public abstract void Launch(LevelController2.GameStep lastState);

	public abstract void Stop(LevelController2.GameStep nextState);
}
