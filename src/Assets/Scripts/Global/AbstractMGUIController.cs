using UnityEngine;

/// <summary>
/// What a mini-game shows on the interface
/// </summary>
public abstract class AbstractMGUIController : MonoBehaviour
{
	/// <summary>
	/// AbstractMiniGame calls these third, after the controller and the visual set-up.
	/// </summary>
	public abstract void InitController();

	public abstract void Launch(LevelController2.GameStep lastState);

	public abstract void Stop(LevelController2.GameStep nextState);
}
