/*
 * Holds the reeling minigame's tuning values and its live state: fish state and direction, tension
 * and overload timers, stamina, waiting time and distance step sizes. The ChangeSpeed enum names a
 * signed step size. getDistanceSpeed and getTensionSpeed turn a ChangeSpeed into a number from the
 * slow, medium and fast magnitude fields, negating it for the Minus cases and giving 0 for Stop.
 * Both methods write through the shared temp_speed field.
 */
using UnityEngine;

public class ReelingParameters : AbstractMGParameters {

	public enum ReelingFishState
	{
		Normal,
		Pushing
	}
	
	public float StaminaMinusBase {get;set;}

	public enum ChangeSpeed{
		
		Stop,
		SlowMinus,
		MediumMinus,
		FastMinus,
		SlowPlus,
		MediumPlus,
		FastPlus
	}
	
	public float changeDirectionSpeedNormal = 1f;
	public float changeDirectionSpeedPushing = 2f;
	public float timeOnFishStateNormal = 3f;
	public float timeOnFishStatePushing = 1f;
	/// <summary>
	/// The sign of fishDirection picks which help arrow the UI shows, and its absolute value is
	/// compared with directionTolerance.
	/// </summary>
	public float fishDirection;
	public float directionTolerance;

	public float startDistance;
	
	public float currentTension;
	public float overLoadTension;
	public float overLoadTime;
	/// <summary>
	/// The UI divides currentOverLoadTime by overLoadTime to get the fraction that drives warning
	/// alpha, beeps and camera shake.
	/// </summary>
	public float currentOverLoadTime;

	public float StaminaBase = 50f;

	public float ChangeDirectionRateNormal = 1f;
	public float ChangeDirectionRatePushing = 1f;
	public ReelingFishState fishState;

	public float currentTimeWaiting;
	public float maxWaitTime;
	
	public float slowDistanceChange;
	public float mediumDistanceChange;
	public float fastDistanceChange;
	
	public float slowTensionChange;
	public float mediumTensionChange;
	public float fastTensionChange;
	
	/// <summary>
	/// Scratch value shared by both converters. A value outside the listed enum cases matches no
	/// case, so the previous result is returned.
	/// </summary>
	protected float temp_speed;
	
	/// <summary>
	/// Each of these fields holds a ChangeSpeed, which becomes a rate through getDistanceSpeed or
	/// getTensionSpeed.
	/// </summary>
	public ChangeSpeed GoodPressingNormalDistance;
	public ChangeSpeed GoodPressingPushingDistance;
	public ChangeSpeed BadPressingNormalDistance;
	public ChangeSpeed BadPressingPushingDistance;
	public ChangeSpeed NoPressingNormalDistance;
	public ChangeSpeed NoPressingPushingDistance;

	public ChangeSpeed GoodPressingNormalTension;
	public ChangeSpeed GoodPressingPushingTension;
	public ChangeSpeed BadPressingNormalTension;
	public ChangeSpeed BadPressingPushingTension;
	public ChangeSpeed NoPressingNormalTension;
	public ChangeSpeed NoPressingPushingTension;
	
	public float CurrentStamina;
	
	public bool isFishTired;

	public BasicFish basicFish;
	
	public float getDistanceSpeed(ChangeSpeed speed)
	{
		
		// Example: with mediumDistanceChange = 2, MediumMinus returns -2 and MediumPlus returns 2.
		switch(speed)
		{
			
			case ChangeSpeed.Stop:
				temp_speed = 0;
				break;
			case ChangeSpeed.SlowMinus:
				temp_speed = -slowDistanceChange;
				break;
			case ChangeSpeed.MediumMinus:
				temp_speed = -mediumDistanceChange;
				break;
			case ChangeSpeed.FastMinus:
				temp_speed = -fastDistanceChange;
				break;
			case ChangeSpeed.SlowPlus:
				temp_speed = slowDistanceChange;
				break;
			case ChangeSpeed.MediumPlus:
				temp_speed = mediumDistanceChange;
				break;
			case ChangeSpeed.FastPlus:
				temp_speed = fastDistanceChange;
				break;
		}
		
		return temp_speed;
		
	}
	
	/// <summary>
	/// Mirrors getDistanceSpeed but uses the tension magnitudes. For example, slowTensionChange =
	/// 0.5 gives -0.5 for SlowMinus.
	/// </summary>
	public float getTensionSpeed(ChangeSpeed speed)
	{
		
		switch(speed)
		{
			
			case ChangeSpeed.Stop:
				temp_speed = 0;
				break;
			case ChangeSpeed.SlowPlus:
				temp_speed = slowTensionChange;
				break;
			case ChangeSpeed.MediumPlus:
				temp_speed = mediumTensionChange;
				break;
			case ChangeSpeed.FastPlus:
				temp_speed = fastTensionChange;
				break;
			case ChangeSpeed.SlowMinus:
				temp_speed =- slowTensionChange;
				break;
			case ChangeSpeed.MediumMinus:
				temp_speed =- mediumTensionChange;
				break;
			case ChangeSpeed.FastMinus:
				temp_speed =- fastTensionChange;
				break;
		}
		
		return temp_speed;
		
	}
}
