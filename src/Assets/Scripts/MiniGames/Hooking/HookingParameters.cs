/*
 * Shared data holder for the hooking step. HookingController.InitController fills most scene
 * references by name lookup, and Launch sets the distance calibration. The controller and the
 * visual set-up read it through the hooking screen.
 */
using UnityEngine;
using System.Collections.Generic;

///<summary>
/// Parameters of the Hooking State
///</summary>
public class HookingParameters : AbstractMGParameters
{
	// Fields
	public Transform hookTransform;
	public Transform hookAttackPoint;
	public HookHooking		   hook;

	public List<BasicFish> perfectAreaFishes = new List<BasicFish> ();
	public List<BasicFish> noPerfectAreaFishes = new List<BasicFish> ();
	/// <summary>
	/// Fish pool: SelectNextFish moves a random fish from unSelectedFishes to discardedFishes, and
	/// ResetFishList moves them all back.
	/// </summary>
	public List<BasicFish> unSelectedFishes  = new List<BasicFish>();
	public List<BasicFish> discardedFishes  = new List<BasicFish>();
	public List<BasicFish> exitFishes = new List<BasicFish> ();

	
	public float zeroMetersPositionZ;
	public float startMetersPositionZ;
	public Transform winCollider;
	public Transform gameOverCollider;
	/// <summary>
	/// Scene units per metre, set in Launch so that the gap between the two colliders spans 100 m;
	/// getDistance divides by it.
	/// </summary>
	public float unitsPerMeter;

	public ColliderInfoFish colliderInfoFish;
	
	public Transform fishTankTransform;
	/// <summary>
	/// Fish currently heading for the hook; null between picks and after Stop.
	/// </summary>
	public BasicFish selectedFish;
	public Transform fishTankStartTransform;
	public Transform fishStartTransform;
	public float timeCallingAttention;
	

	public QuickTimeButton  quickTimeButton;
	public GameObject 		hookingButton;
	public GameObject 		hookingGUI;
	public ReelButton 	reelingButton;
	
	
	public GameObject labelRolledUp;
	public GameObject labelHooked;


	public GameObject hookingTriesIndicator;
	public TriesComponentIndicator hookingTriesIndicatorScript;

	public GameObject hookingFishInfo;
	public InfoComponentIndicator hookingFishInfoscript;

	public HookSimulator hookSimulator;

	public GameObject particleFoam;

	public GameObject uniStorm;

	public Transform cameraTransform;
	public AnimationCurve cameraHeightPosition;

	public bool existTarget;

	public Vector2[] DifficultsValues;

	public float timeToBite;

	public float fishMultiplier;
}
