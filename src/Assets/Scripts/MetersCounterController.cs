/*
 * Exposes the current fishing distance in meters. It is refreshed each frame only while
 * currentGameStep is Hooking or Reeling; at other steps Distance keeps its last value.
 */
using UnityEngine;

public class MetersCounterController : MonoBehaviour 
{
	public LevelController2.GameStep currentGameStep;
	float distance;
	public float Distance
	{
		get
		{
			return distance;
		}
	}
	void Update () 
	{		
		if(currentGameStep == LevelController2.GameStep.Hooking || currentGameStep == LevelController2.GameStep.Reeling)
		{			
			UpdateDistance();
		}
	}
	
	void UpdateDistance()
	{
		distance = FishingUtils.Instance.getCurrentDistanceInMeters();
	}
}
