using UnityEngine;

/// <summary>
/// What one mini-game hands on to the next (LevelController2.SendData)
/// </summary>
public class CommonReferences
{
	/// <summary>
	/// SendData passes this same object on, so what one step sets the next one reads.
	/// </summary>
	public BasicFish basicFish;
	public bool wonMiniGame;
	public ScriptUIFinishScreen.FailedStatus failedStatus;

	public GameObject fish;
	public Vector3 lineStart;
	public Vector3 lineEnd;

	public float launchedDistance;
	public float fishMultiplier;
	public float bonus;
}
