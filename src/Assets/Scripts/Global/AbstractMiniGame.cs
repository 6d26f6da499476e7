using System;
using UnityEngine;

/// <summary>
/// One of the four mini-games of a round: passes InitController, Launch and Stop on to its controller,
/// then its visual set-up, then its UI controller (all on the same object), and raises its events when
/// the controller wins or loses
/// </summary>
public abstract class AbstractMiniGame : MonoBehaviour
{
	public event Action onWinEvent;
	public event Action onGameoverEvent;

	public virtual void InitController()
	{
		GetComponent<AbstractMGController>().InitController();
		GetComponent<AbstractMGVisualSetUp>().InitController();
		GetComponent<AbstractMGUIController>().InitController();
	}

	public virtual void Launch(LevelController2.GameStep lastState)
	{
		GetComponent<AbstractMGController>().Launch(lastState);
		GetComponent<AbstractMGVisualSetUp>().Launch(lastState);
		GetComponent<AbstractMGUIController>().Launch(lastState);
	}

	public virtual void Stop(LevelController2.GameStep nextState)
	{
		GetComponent<AbstractMGController>().Stop(nextState);
		GetComponent<AbstractMGVisualSetUp>().Stop(nextState);
		GetComponent<AbstractMGUIController>().Stop(nextState);
	}

	/// <summary>
	/// Empty by default; a mini-game that takes what the previous step hands over must override it.
	/// </summary>
	public virtual void ReceiveData(LevelController2.GameStep from, CommonReferences references)
	{
	}

	/// <summary>
	/// LevelController2 routes refs to the ReceiveData of the mini-game for step 'to'; NotSet
	/// reaches none.
	/// </summary>
	public virtual void SendDataTo(LevelController2.GameStep from, LevelController2.GameStep to, CommonReferences references)
	{
		LevelController2.Instance.SendData(from, to, references);
	}

	/// <summary>
	/// LevelController2 handles Win only for casting, hooking and reeling, and game-over only for
	/// hooking and reeling; the rest reach no handler there.
	/// </summary>
	public void RaiseWin()
	{
		if (onWinEvent != null)
			onWinEvent();
	}

	public void RaiseGameover()
	{
		if (onGameoverEvent != null)
			onGameoverEvent();
	}
}
