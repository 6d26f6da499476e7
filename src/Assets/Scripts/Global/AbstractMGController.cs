using UnityEngine;

/// <summary>
/// The rules of a mini-game; Win and GameOver end it through its AbstractMiniGame
/// </summary>
public abstract class AbstractMGController : MonoBehaviour
{
	public abstract void InitController();

	public abstract void Launch(LevelController2.GameStep lastState);

	public abstract void Stop(LevelController2.GameStep nextState);

	/// <summary>
	/// Win and GameOver need an AbstractMiniGame on this same object, whose events LevelController2
	/// uses to change step.
	/// </summary>
	public virtual void Win()
	{
		GetComponent<AbstractMiniGame>().RaiseWin();
	}

	public virtual void GameOver()
	{
		GetComponent<AbstractMiniGame>().RaiseGameover();
	}
}
