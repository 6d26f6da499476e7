/*
 * Drives the camera, rod, hook, buoy and aiming arc through the casting phase of the fishing game,
 * and hands the launch results to later phases. Update reads the casting controller's current
 * state every frame and runs the matching per-frame routine, while SetState does the one-off work
 * when a state is entered. InitController must run first, because it resolves every scene object
 * and captures the starting poses. Launch and ResetAll then put everything back to those poses,
 * and Stop tidies up and passes the launch distance and fish multiplier on through
 * LevelController2.SendData. Progress is reported back through the four events below rather than
 * by changing the state here.
 */
using UnityEngine;
using System;

public class CastingVisualSetUp : AbstractMGVisualSetUp
{
	/// <summary>
	/// Raised on every throwing frame once the rod animation passes launchHookTime, not only once.
	/// </summary>
	public delegate void onLaunchHookEventHandler();

	public event onLaunchHookEventHandler onLaunchHookEvent;

	/// <summary>
	/// Raised from CameraTouchWater after the camera's collision with the "Water" layer has been
	/// reported.
	/// </summary>
	public delegate void onCameraTouchWaterEventHandler();

	public event onCameraTouchWaterEventHandler onCameraTouchWaterEvent;

	/// <summary>
	/// Raised on every under-water frame while the camera is within 0.1 units of the hooking
	/// point's height.
	/// </summary>
	public delegate void onCameraReachFinalPosEventHandler();

	public event onCameraReachFinalPosEventHandler onCameraReachFinalPosEvent;

	/// <summary>
	/// Raised when the back-to-pointing rotation needs no correction, or as soon as it finishes
	/// snapping to a limit.
	/// </summary>
	public delegate void onBackToPointingEventHandler();

	public event onBackToPointingEventHandler onBackToPointingEvent;

	/// <summary>
	/// Shared casting parameters taken from the casting screen; fishSpotPosition is written here
	/// and read again by later states.
	/// </summary>
	private CastingParameters Params;

	/// <summary>
	/// Evaluated at normalized zoom time 0..1 and multiplied by baseFov, so a value of 1 keeps the
	/// field of view unchanged.
	/// </summary>
	public AnimationCurve cameraFovByTime;

	public float zoomTime;
	protected float currentZoomTime;

	protected float baseFov;

	public Transform endRodTransform;

	public Transform rodTransform;

	public AnimationCurve rodAnimationCurve;
	public AnimationCurve rodCastingCurve;

	public float raxRotationAngle;
	protected float throwingTime;
	public float throwingAnimationLength = 2.0f;

	public Transform hookTransform;

	protected float hookFlyingTime;
	public float hookFlyingLength = 4.0f;

	FishingSet fishingSet;

	public TrailRenderer trailRenderer;

	public Vector3 cameraFollowingOffset;
	public float altitude = 3.0f;
	public float launchHookTime = 0.7f;
	public float launchAngle = 30.0f;

	/// <summary>
	/// Euler angles captured in RestartCamera; RotateCamera aims at this yaw plus or minus
	/// maxRotationDegress.
	/// </summary>
	private Vector3 cameraOriginalRotation;

	public float cameraFollowingHookSpeed = 5.0f;

	protected HookSimulator hookSimulator;

	protected GameObject uniStorm;

	public GameObject buoyPrefab;
	public GameObject buoyBirdViewPrefab;

	protected GameObject buoyInstance;
	protected BuoyBirdView buoyBirdViewInstance;

	private BezierMovement bezierMovement;

	/// <summary>
	/// Accumulates deltaTime * rotationSpeed per pointing frame, negative to the left, and limits
	/// the rotation to ±maxRotationDegress; reset in SetCameraAsPointing.
	/// </summary>
	private float rotatedDegrees;

	public float rotationSpeed = 10.0f;

	public float maxRotationDegress = 45.0f;

	protected Transform cameraHookingOriginPosition;

	protected Transform cameraHookingPosition;
	protected Transform hookFinalPosition;
	protected Transform lineOriginPosition;

	protected Transform cameraLookAt;

	protected Transform globalPositions;

	protected Vector3 hookInitialLocalPos;
	protected Vector3 initialCameraPosition;
	/// <summary>
	/// Set once in InitController and restored on every RestartCamera.
	/// </summary>
	protected Quaternion originalCameraRotation;
	/// <summary>
	/// Seeded with originalCameraRotation, but overwritten when entering bird view; it is the
	/// reference for the ±30° back-to-pointing limits and the rotation restored when leaving bird
	/// view.
	/// </summary>
	protected Quaternion initialCameraRotation;
	protected Vector3 initialRodPosition;
	protected Quaternion initialRodRotation;

	protected CollisionDetection collisionDetection;

	protected Transform cameraMainTransform;

	private CameraFade cameraFade;

	private Transform birdViewCameraTransform;
	private GameObject birdViewCamera;

	/// <summary>
	/// Result of the sonar check at the buoy; a value of exactly 3 is treated as a perfect spot,
	/// both for the bonus and for choosing which fish survive the throw.
	/// </summary>
	private float fishMultiplier;

	public bool testBirdView = false;
	
	private bool changeView = false;	
	private float inputAngle;

	private RaycastHit[] hitInfos;
	private Vector3 spotPosition;
	private float minDistance;
	private float maxDistance;
	private float currentdistance;
	private int minDistanceWall;
	private int maxDistanceWall;

	/// <summary>
	/// Twenty samples of the Bezier arch drawn while aiming, from the rod set to the spot.
	/// </summary>
	private Vector3[] archPoints = new Vector3[20];

	private Quaternion originalRotation;

	private bool movingToLeftLimit;

	private bool movingToRightLimit;

	private Vector3 offset;

	/// <summary>
	/// Launch distance, capped at 100 before OffsetMeters is added; read by Stop and
	/// MoveUnderWaterGlobalPositions.
	/// </summary>
	private float distanceLaunched;

	/// <summary>
	/// Set when the buoy has been parked out of sight, so repeated MoveAwayBuoy calls do nothing
	/// until InstantiateBuoy places it again.
	/// </summary>
	private bool movedAway;

	void Update()
	{		
		// States with no case body (start, bird view, ended) leave the camera and rod untouched
		// for that frame.
		switch (LevelController2.Instance.castingScreen.Controller.CastingCurrentState)
		{
		case CastingController.CastingState.start:
			break;
		case CastingController.CastingState.isBirdViewing:
			break;
		case CastingController.CastingState.isPointing:
			UpdatePointing();
			break;
		case CastingController.CastingState.isTargeting:
			UpdateTargeting();
			break;
		case CastingController.CastingState.isCasting:
			UpdateCasting();
			break;
		case CastingController.CastingState.backToPointing:
			UpdateBackToPointing();
			break;
		case CastingController.CastingState.isPressing:
			UpdatePressing();
			break;
		case CastingController.CastingState.isThrowing:
			UpdateThrowing();
			break;
		case CastingController.CastingState.isFocusing:
			UpdateFocusing();
			break;
		case CastingController.CastingState.isUnderWater:
			UpdateUnderWater();
			break;
		case CastingController.CastingState.ended:
			break;
		default:
			Debug.Log("WTF???????????");
			break;
		}
	}

	void UpdatePointing()
	{
		// Both buttons are checked independently, so holding both moves the camera toward each
		// side in turn within one frame.
		if (LevelController2.Instance.castingScreen.UIController.LeftButtonIsDown)
		{
			// At rotationSpeed 10 and 60 fps each frame adds about 0.167, so holding one button
			// reaches the default 45 limit after about 270 frames.
			if (rotatedDegrees > -maxRotationDegress)
			{
				RotateCamera(true);
			}
		}
		if (LevelController2.Instance.castingScreen.UIController.RightButtonIsDown)
		{
			if (rotatedDegrees < maxRotationDegress)
			{
				RotateCamera(false);
			}
		}
		UpdateHookPosition();
	}

	void UpdateTargeting()
	{
		
    }

    /// <summary>
    /// Camera, spot and rod are all driven from the same slingshot input each frame; the spot
    /// raycast uses the camera pose already updated on this frame.
    /// </summary>
    void UpdateCasting()
    {
		UpdateCameraRotation();
		UpdateSpotPosition();
		UpdateRodRotation();
    }

	private void UpdateCameraRotation()
	{		
		// Angle between the drag vector and straight up: a pull straight down gives 180° and a
		// pull to the side gives 90°, so only sideways or upward drags past half strength turn the
		// camera.
		inputAngle = Vector3.Angle(UIController.Instance.castingSlingShot.Value, Vector3.up);

		if (inputAngle < 135f && UIController.Instance.castingSlingShot.NormalizedMagnitude > 0.5f)
		{
			// A drag to the left (negative x) turns the camera toward the positive yaw limit, the
			// opposite side of the drag.
			if (UIController.Instance.castingSlingShot.Value.x < 0)
			{
				RotateCamera(false);
			}
			else
			{
				RotateCamera(true);
			}
		}
	}

	private void UpdateSpotPosition()
	{		
		// The ray leaves the camera along its forward axis, turned about world up by -100° per
		// unit of drag x, and only hits within 500 units on the "WaterWall" layer count.
		hitInfos = Physics.RaycastAll(Camera.main.transform.position, Quaternion.AngleAxis(UIController.Instance.castingSlingShot.Value.x * -100f, Vector3.up) * Camera.main.transform.forward, 500.0f, 1 << LayerMask.NameToLayer("WaterWall"));

		// At least two wall hits are needed to bracket a near and a far distance; with fewer, the
		// buoy is parked and the arch keeps its last points.
		if (hitInfos.Length >= 2)
		{
			minDistanceWall = 0;
			maxDistanceWall = 0;
			maxDistance = float.MinValue;
			minDistance = float.MaxValue;
			for (int i = 0; i < hitInfos.Length; i++)
			{
				currentdistance = (hitInfos[i].point - Camera.main.transform.position).magnitude;
				// The <= and >= tests let a later hit at an equal distance replace an earlier one.
				if (currentdistance <= minDistance)
				{
					minDistance = currentdistance;
					minDistanceWall = i;
				}
				if (currentdistance >= maxDistance)
				{
					maxDistance = currentdistance;
					maxDistanceWall = i;
				}
			}			

			// Drag strength picks the spot between the nearest and farthest walls: with walls at
			// 10 and 60 units and a magnitude of 0.5, the spot lies at 35 units.
			spotPosition = Vector3.Lerp(hitInfos[minDistanceWall].point, hitInfos[maxDistanceWall].point, UIController.Instance.castingSlingShot.NormalizedMagnitude);

			// The spot is flattened onto the water plane, then lifted by 0.5 before it is stored.
			spotPosition = new Vector3(spotPosition.x, CameraWater.Instance.waterPlane.transform.position.y, spotPosition.z);

			SetFishSpotPosition(spotPosition + (Vector3.up * 0.5f));

			InstantiateBuoy(Params.fishSpotPosition);

			fishMultiplier = Sonar.Instance.CheckMagnitudesBetweenBuoy(Params.fishSpotPosition);

			if (Sonar.Instance.IsHint())
			{
				// The texture and tutorial step only change when the sonar reports a hint; the
				// step switch is skipped once the step is 10 or more, or when it already equals
				// the target step.
				if (fishMultiplier == 3f)
				{
					buoyBirdViewInstance.SetToGoodTexture();
					if (Singleton<SingletonUserData>.Instance.currentTutorialStep < 10 && Singleton<SingletonUserData>.Instance.currentTutorialStep != 7)
					{
						Singleton<SingletonTutorialManager>.Instance.showingTutorial = false;
						Singleton<SingletonUserData>.Instance.currentTutorialStep = 7;
						Singleton<SingletonTutorialManager>.Instance.dismissable = true;
						Singleton<SingletonTutorialManager>.Instance.ShowTutorialWithStep(Singleton<SingletonUserData>.Instance.currentTutorialStep);
					}
				}
				else
				{
										
					if (Singleton<SingletonUserData>.Instance.currentTutorialStep < 10 && Singleton<SingletonUserData>.Instance.currentTutorialStep != 8)
					{
						Singleton<SingletonTutorialManager>.Instance.showingTutorial = false;
						Singleton<SingletonUserData>.Instance.currentTutorialStep = 8;
						Singleton<SingletonTutorialManager>.Instance.dismissable = true;
						Singleton<SingletonTutorialManager>.Instance.ShowTutorialWithStep(Singleton<SingletonUserData>.Instance.currentTutorialStep);
					}
					
					buoyBirdViewInstance.SetToNormalTexture();
				}
			}

			// The shown metres are the straight distance from the hook to the spot plus the module
			// generator's offset.
			UIController.Instance.ShowMetresIndicatorWithValue((Params.fishSpotPosition - hookTransform.position).magnitude + ModuleGenerator.Instance.OffsetMeters);
			bezierMovement.startTransform = fishingSet.myTransform.position;
			bezierMovement.endTransform = Params.fishSpotPosition;									
			// Control point is the midpoint of rod set and spot raised by 12 units, which makes
			// the arch bulge upward.
			bezierMovement.MiddlePosition = Utils.getVector3Y(Vector3.Lerp(bezierMovement.startTransform, bezierMovement.endTransform, 0.5f), Vector3.Lerp(bezierMovement.startTransform, bezierMovement.endTransform, 0.5f).y + 12f);

			archPoints[0] = bezierMovement.GetPosition(0f);
			archPoints[archPoints.Length - 1] = bezierMovement.GetPosition(1f);
			
			// With 20 points the step is 1/19, so point 1 sits at t ≈ 0.053; the two ends are set
			// apart from the loop so they fall exactly at t = 0 and t = 1.
			float step = (1.0f / (archPoints.Length - 1));
			for (int i = 1; i < archPoints.Length - 1; i++)
			{				
				archPoints[i] = bezierMovement.GetPosition(i * step);
			}

			ArchRendererController.Instance.SetWidth(0.02f, 0.2f);
			ArchRendererController.Instance.SetPoints(archPoints);
		}
		else
		{			
			MoveAwayBuoy();
		}
	}


	private void UpdateRodRotation()
	{
		// Pitch comes from rodCastingCurve at the negated vertical drag, and yaw follows the
		// camera offset by -45° per unit of horizontal drag, so a drag x of 0.5 swings the rod
		// 22.5° to the left; roll is kept.
		rodTransform.rotation = Quaternion.Euler(new Vector3(rodCastingCurve.Evaluate(-UIController.Instance.castingSlingShot.Value.y), Camera.main.transform.rotation.eulerAngles.y + UIController.Instance.castingSlingShot.Value.x * -45f, rodTransform.rotation.eulerAngles.z));
	}

	void UpdateBackToPointing()
	{
		RotateCameraBackToPointing();
	}

	/// <summary>
	/// Turns the camera toward the chosen spot while the rod-held hook keeps following the rod tip.
	/// </summary>
	void UpdatePressing()
    {
		CenterCamera(Params.fishSpotPosition);
		UpdateHookPosition();
    }

	void UpdateThrowing()
    {
		AnimateRodThrowing();
        UpdateHookPosition();
    }

	void UpdateFocusing()
    {
		UpdateCameraFollowingHook();
    }

	void UpdateCameraFov()
	{
		// Stops advancing once currentZoomTime reaches zoomTime, so the last applied value can be
		// taken slightly past the curve's end; the timer is shared by focusing and under-water, so
		// the zoom continues instead of restarting.
		if (currentZoomTime < zoomTime)
		{
			currentZoomTime += Time.deltaTime;
			// Example: with zoomTime 2, after 1 s the curve is read at 0.5; a curve value of 0.8
			// on a base FOV of 60 gives 48.
			Camera.main.fieldOfView = cameraFovByTime.Evaluate(currentZoomTime / zoomTime) * baseFov;
		}
	}

    void UpdateUnderWater()
    {
		UpdateCameraFov();
		AnimateHookMotionUnderWater();
		AnimateCameraUnderWater();		
    }

	/// <summary>
	/// Must be called before the throwing state begins, since AnimateRodThrowing adds its curve to
	/// this rotation's pitch.
	/// </summary>
	public void LoadOriginalRotation()
	{
		originalRotation = rodTransform.rotation;
	}

	void AnimateRodThrowing()
	{
		// The curve is read at normalized time 0..1 and added to the base pitch, and only then is
		// the time advanced, so the first frame always uses t = 0.
		rodTransform.rotation = Quaternion.Euler(originalRotation.eulerAngles.x + rodAnimationCurve.Evaluate(throwingTime / throwingAnimationLength), rodTransform.rotation.eulerAngles.y, rodTransform.rotation.eulerAngles.z);
		throwingTime += Time.deltaTime;
		// launchHookTime is a fraction of the animation, not seconds: with the defaults 2.0 and
		// 0.7 the event starts after 1.4 s and fires again on every later frame.
		if ((throwingTime / throwingAnimationLength) > launchHookTime && onLaunchHookEvent != null)
		{
			onLaunchHookEvent();
		}		
	}

	void RestartRod(bool setCameraParent)
	{
		// Re-parenting is optional so Stop can reset the rod pose without attaching it to the
		// camera again.
		if (setCameraParent)
		{
			rodTransform.parent = cameraMainTransform;
		}
		rodTransform.rotation = initialRodRotation;
		rodTransform.position = initialRodPosition;
		// Resetting the timer makes the next throw start from the beginning of rodAnimationCurve.
		throwingTime = 0f;
	}

	void UpdateHookPosition()
	{
		// Keeps the hook hanging 0.1 units below the rod tip while it is not flying.
		hookTransform.position = endRodTransform.position + Vector3.down * 0.1f;
	}

	void SetCameraAsPointing()
	{
		// Parenting the rod to a detached camera makes it turn with the camera while pointing.
		rodTransform.parent = cameraMainTransform;
		cameraMainTransform.parent = null;
		rotatedDegrees = 0.0f;
	}

	void RotateCamera(bool toLeft)
	{
		if (toLeft)
		{
			// Each call moves a deltaTime * rotationSpeed fraction of the remaining way toward the
			// limit yaw, so the turn slows as it nears the limit.
			cameraMainTransform.rotation = Quaternion.Lerp(cameraMainTransform.rotation, Quaternion.Euler((Utils.getVector3Y(cameraOriginalRotation, (cameraOriginalRotation.y - maxRotationDegress)))), Time.deltaTime * rotationSpeed);
		}
		else
		{
			cameraMainTransform.rotation = Quaternion.Lerp(cameraMainTransform.rotation, Quaternion.Euler((Utils.getVector3Y(cameraOriginalRotation, (cameraOriginalRotation.y + maxRotationDegress)))), Time.deltaTime * rotationSpeed);
		}

		rotatedDegrees += (toLeft ? -1 : 1) * Time.deltaTime * rotationSpeed;
	}

	private void checkIfWeHaveToRotateToLimit()
	{
		// Compares raw Euler yaw, in 0..360, with the initial yaw ±30°: with an initial yaw of
		// 180, a yaw of 140 sets the left flag and the target becomes 150.
		movingToLeftLimit = cameraMainTransform.rotation.eulerAngles.y < (initialCameraRotation.eulerAngles.y - 30.0f);
		movingToRightLimit = cameraMainTransform.rotation.eulerAngles.y > (initialCameraRotation.eulerAngles.y + 30.0f);
	}

	void RotateCameraBackToPointing()
	{
		// With no limit exceeded the event fires at once, on each frame this state remains active.
		if (!movingToLeftLimit && !movingToRightLimit)
		{
			if (onBackToPointingEvent != null)
			{
				onBackToPointingEvent();

			}
		}
		else if (movingToLeftLimit || movingToRightLimit)
		{
			if (movingToLeftLimit)
			{
				// Slerps a 3 * deltaTime fraction of the way toward the limit each frame, keeping
				// the initial pitch and roll.
				cameraMainTransform.rotation = Quaternion.Slerp(cameraMainTransform.rotation, Quaternion.Euler(new Vector3(initialCameraRotation.eulerAngles.x, initialCameraRotation.eulerAngles.y - 30.0f, initialCameraRotation.eulerAngles.z)), Time.deltaTime * 3.0f);
			}
			if (movingToRightLimit)
			{
				cameraMainTransform.rotation = Quaternion.Slerp(cameraMainTransform.rotation, Quaternion.Euler(new Vector3(initialCameraRotation.eulerAngles.x, initialCameraRotation.eulerAngles.y + 30.0f, initialCameraRotation.eulerAngles.z)), Time.deltaTime * 3.0f);
			}				
		}

		if (movingToLeftLimit)
		{
			// Within 0.3° the rotation snaps exactly to the limit and the flag is cleared, so the
			// event fires once for this limit.
			if (Mathf.Abs(cameraMainTransform.rotation.eulerAngles.y - (initialCameraRotation.eulerAngles.y - 30.0f)) < 0.3f)
			{
				movingToLeftLimit = false;
				cameraMainTransform.rotation = Quaternion.Euler(new Vector3(initialCameraRotation.eulerAngles.x, initialCameraRotation.eulerAngles.y - 30.0f, initialCameraRotation.eulerAngles.z));
				if (onBackToPointingEvent != null)
				{
					onBackToPointingEvent();

				}
			}
		}

		if (movingToRightLimit)
		{
			if (Mathf.Abs(cameraMainTransform.rotation.eulerAngles.y - (initialCameraRotation.eulerAngles.y + 30.0f)) < 0.3f)
			{
				movingToRightLimit = false;
				cameraMainTransform.rotation = Quaternion.Euler(new Vector3(initialCameraRotation.eulerAngles.x, initialCameraRotation.eulerAngles.y + 30.0f, initialCameraRotation.eulerAngles.z));
				Debug.Log("Terminado de rotar derecha");
				if (onBackToPointingEvent != null)
				{
					onBackToPointingEvent();

				}
			}
		}		
	}

	void RestartCamera()
	{
		// SetCameraAsPointing attaches the rod, but DetachChildren then removes it along with
		// every other child; ResetAll re-attaches the rod afterwards through RestartRod(true).
		SetCameraAsPointing();
		cameraMainTransform.DetachChildren();
		cameraMainTransform.rotation = originalCameraRotation;
		cameraMainTransform.position = initialCameraPosition;
		currentZoomTime = 0f;
		Camera.main.fieldOfView = baseFov;
		CameraWater.Instance.SetOverWater();

		// Captured after the rotation is restored, so RotateCamera's limits are measured from the
		// reset pose.
		cameraOriginalRotation = cameraMainTransform.rotation.eulerAngles;
	}

	void CenterCamera(Vector3 worldPos)
	{
		// The target is flattened to the camera's height, so the look rotation has no pitch and
		// the camera levels out while it turns toward the spot.
		cameraMainTransform.rotation = Quaternion.Lerp(cameraMainTransform.rotation, Quaternion.LookRotation(new Vector3(worldPos.x, cameraMainTransform.position.y, worldPos.z) - cameraMainTransform.position), Time.deltaTime * 5f);
	}

	void SetCameraAsThrowing()
	{
		// Unparented so the rod keeps its world pose while the camera is moved.
		rodTransform.parent = null;
	}

	void UpdateCameraFollowingHook()
	{
		UpdateCameraFov();
		// The offset is converted from camera space on every frame, so it turns with the camera as
		// the camera moves toward the hook.
		cameraMainTransform.position = Vector3.Lerp(cameraMainTransform.position, hookTransform.position + cameraMainTransform.TransformDirection(cameraFollowingOffset), cameraFollowingHookSpeed * Time.deltaTime);
		cameraMainTransform.rotation = Quaternion.Lerp(cameraMainTransform.rotation, Quaternion.LookRotation(hookTransform.position - cameraMainTransform.position), Time.deltaTime * 2f);
	}

	void SetCameraAsFocusing()
	{
		rodTransform.parent = null;
	}

	void AnimateHookMotionUnderWater()
    {
		// A deltaTime lerp factor moves a fixed fraction per frame, so the hook closes in on the
		// target without reaching it exactly.
		hookTransform.position = Vector3.Lerp(hookTransform.position, hookFinalPosition.position, Time.deltaTime);
		hookTransform.rotation = Quaternion.Lerp(hookTransform.rotation, hookFinalPosition.rotation, Time.deltaTime);

		// The line renderer is re-attached to the hook on every frame in local space, which pins
		// point 0 to the hook and keeps point 1 at a fixed offset from it.
		LineRendererController.Instance.myTransform.parent = hookTransform;
		LineRendererController.Instance.myTransform.localRotation = Quaternion.Euler(Vector3.zero);
		LineRendererController.Instance.myTransform.localPosition = Vector3.zero;
		LineRendererController.Instance.SetWorldSpace(false);
		LineRendererController.Instance.SetPoint(0, Vector3.zero);
		LineRendererController.Instance.SetPoint(1, new Vector3(1f, 108f, 92f));
    }

    void AnimateCameraUnderWater()
    {
		cameraMainTransform.position = Vector3.Lerp(cameraMainTransform.position, cameraHookingPosition.position, Time.deltaTime);
		cameraMainTransform.rotation = Quaternion.Lerp(cameraMainTransform.rotation, Quaternion.LookRotation(cameraLookAt.position - cameraMainTransform.position), Time.deltaTime * 1f);

		// Only the height difference is tested; horizontal distance is ignored when deciding that
		// the camera has arrived.
		if (Mathf.Abs(cameraMainTransform.position.y - cameraHookingPosition.position.y) < 0.1f)
		{			
			if (onCameraReachFinalPosEvent != null)
			{
				onCameraReachFinalPosEvent();
			}
		}
    }

	/// <summary>
	/// Called by name through the CollisionDetection subscription made in ResetAll for the "Water"
	/// layer.
	/// </summary>
	public void CameraTouchWater()
    {
		Debug.Log("Hook touched water");
        // The bubble particle is attached to the camera at a fixed local position and rotation.
        ParticleManager.Instance.LaunchParticle("ParticleBubbles_CamaraUnderwater", new Vector3(0.0f, -0.7f, 1.44f), new Vector3(270.0f,0.0f,0.0f), cameraMainTransform);		
        if (onCameraTouchWaterEvent != null)
        {
            onCameraTouchWaterEvent();
        }
    }

	void RestartHook()
    {
     	// Returns the hook under "Scenery" and restores the local position captured in
     	// InitController.
     	hookTransform.parent = GameObject.Find("Scenery").transform;
		hookTransform.localPosition = hookInitialLocalPos;
		hookTransform.localRotation = Quaternion.identity;
		hookFlyingTime = 0f;   
    }

	public override void InitController()
	{
		Debug.Log("InitController VISUAL SETUP "+gameObject.name);
		// The rod has to be assembled before the later lookups, which find objects such as "Hook"
		// and "RodBase" by name.
		AssembleRod();
		bezierMovement = new BezierMovement();		
		// The buoy is created at the origin before Params is assigned, and is moved later by
		// InstantiateBuoy.
		InstantiateBuoy(Vector3.zero);
		Params = LevelController2.Instance.castingScreen.Parameters;
		cameraFade = Camera.main.gameObject.GetComponent<CameraFade>();
		hookTransform = GameObject.Find("Hook").transform;
		endRodTransform = GameObject.Find("ThrowingPoint").transform;
		rodTransform = GameObject.Find("RodBase").transform;
		trailRenderer = hookTransform.GetComponent<TrailRenderer>();
		uniStorm = GameObject.Find("11 UniStorm");
		hookSimulator = rodTransform.GetComponent<HookSimulator>();
		hookSimulator.enabled = false;
		baseFov = Camera.main.fieldOfView;
		cameraHookingOriginPosition = GameObject.Find("CameraOriginPosition").transform;
		cameraHookingPosition = GameObject.Find("CameraHookingPoint").transform;
		hookFinalPosition = GameObject.Find("HookPosition").transform;
		lineOriginPosition = GameObject.Find("LineOriginPosition").transform;
		cameraLookAt = GameObject.Find("CameraLookAt").transform;
		globalPositions = GameObject.Find("Global").transform;
		cameraMainTransform = Camera.main.transform;
		trailRenderer.enabled = false;
		// These captured poses are what RestartCamera, RestartRod, RestartHook and
		// BirdViewToNormalView restore.
		hookInitialLocalPos = hookTransform.localPosition;
		initialCameraPosition = cameraMainTransform.position;
		originalCameraRotation = initialCameraRotation = cameraMainTransform.rotation;
		initialRodPosition = rodTransform.position;
		initialRodRotation = rodTransform.rotation;
		// Adds a collision component to the main camera; ResetAll subscribes it and Stop
		// unsubscribes it.
		collisionDetection = (CollisionDetection)Camera.main.gameObject.AddComponent(typeof(CollisionDetection));

		birdViewCamera = GameObject.Find("CameraBirdView");
		birdViewCameraTransform = birdViewCamera.transform;
		
		Sonar.Instance.SubscribeFishingSpots();
		Sonar.Instance.InitSonar();
	}

	private void AssembleRod()
	{
		fishingSet = GameObject.Find("Fishing Set").GetComponent<FishingSet>();
		int currentSetIndex = 0;
		if (Singleton<MissionManager>.Instance.SelectedMission.isTutorial)
		{
			// Tutorial missions always use set 1; otherwise the zero-based equipped set becomes
			// one-based.
			currentSetIndex = 1;
		}
		else
		{
			currentSetIndex = Singleton<SingletonUserData>.Instance.currentSetEquipped + 1;
		}

		int index; FishingSet.RodType type;

		// Odd numbers map to float rods and even ones to lures: 1 → Float 1, 2 → Lure 1, 3 → Float
		// 2, 4 → Lure 2.
		if (currentSetIndex % 2 == 0)
		{
			type = FishingSet.RodType.Lure;
			index = currentSetIndex / 2;
		}
		else
		{
			type = FishingSet.RodType.Float;
			index = (currentSetIndex / 2) + 1;
		}

		fishingSet.LoadSet(type, index);

		// Tutorial missions use the level 5 values
		if (Singleton<MissionManager>.Instance.SelectedMission.isTutorial)
		{
			fishingSet.ChangeRodLevelTo(5);
			fishingSet.ChangeReelLevelTo(5);
			fishingSet.ChangeLineLevelTo(5);
			fishingSet.ChangeRingLevelTo(5);
		}
		else
		{
			// Levels are looked up with currentSetIndex - 1, which gives back the equipped set's
			// zero-based index.
			fishingSet.ChangeRodLevelTo(Singleton<SetsManager>.Instance.GetLevelRod(currentSetIndex - 1));
			fishingSet.ChangeReelLevelTo(Singleton<SetsManager>.Instance.GetLevelReel(currentSetIndex - 1));
			fishingSet.ChangeLineLevelTo(Singleton<SetsManager>.Instance.GetLevelFishingLine(currentSetIndex - 1));
			fishingSet.ChangeRingLevelTo(Singleton<SetsManager>.Instance.GetLevelRings(currentSetIndex - 1));
		}

		fishingSet.LoadLure();

	}

	public override void Launch(LevelController2.GameStep lastState)
	{		
		// Subscribed on each Launch and removed in Stop, so every Launch has to be matched by a
		// Stop to avoid double subscriptions.
		LevelController2.Instance.castingScreen.UIController.onTouchUpWaterEvent += HandleonTouchUpWaterEvent;
		ResetAll();
	}

	void HandleonTouchUpWaterEvent(Vector3 hitInfo)
    {
		
    }

	public override void Stop(LevelController2.GameStep nextState)
	{		
		// Resets the rod pose without attaching it to the camera.
		RestartRod(false);
		LineRendererController.Instance.enabled = false;
		trailRenderer.enabled = false;
		DisableHookPhysics();
		hookSimulator.enabled = true;
		collisionDetection.UnSubscribe();
		movingToLeftLimit = false;
		movingToRightLimit = false;
		AudioManager.Instance.StopAudioReel3();
		if (nextState == LevelController2.GameStep.Casting)
		{
			CameraWater.Instance.SetOverWater();
			AudioManager.Instance.StopUnderWaterAmbient();
		}
		// Both Hooking and Reeling receive the distance and multiplier addressed to Reeling;
		// Hooking also gets the multiplier on its own.
		if (nextState == LevelController2.GameStep.Hooking || nextState == LevelController2.GameStep.Reeling)
		{
			CommonReferences references = new CommonReferences();
			references.launchedDistance = distanceLaunched;
			references.fishMultiplier = fishMultiplier;
			LevelController2.Instance.SendData(LevelController2.GameStep.Casting, LevelController2.GameStep.Reeling, references);
		}

		if (nextState == LevelController2.GameStep.Hooking)
		{
			CommonReferences references1 = new CommonReferences();
			references1.fishMultiplier = fishMultiplier;
			LevelController2.Instance.SendData(LevelController2.GameStep.Casting, LevelController2.GameStep.Hooking, references1);
		}
		LevelController2.Instance.castingScreen.UIController.onTouchUpWaterEvent -= HandleonTouchUpWaterEvent;
	}

	private void ResetAll()
	{		
		// Order matters: the camera reset detaches its children, and RestartRod(true) then puts
		// the rod back under the camera.
		RestartCamera();		
		RestartRod(true);
		RestartHook();
		CurrentMissionController.Instance.InstantiateFishes(true);
		CurrentMissionController.Instance.InstantiateFishes(false);
		LineRendererController.Instance.SetWorldSpace(true);
		LineRendererController.Instance.enabled = false;
		LineRendererController.Instance.SetMaterial(LevelController2.Instance.castingScreen.Parameters.gameLineMaterial);
		trailRenderer.enabled = false;
		DisableHookPhysics();
		hookSimulator.enabled = true;
		collisionDetection.Subscribe(this.gameObject, "CameraTouchWater", "Water");
		uniStorm.SetActive(true);
		if (buoyBirdViewInstance != null)
		{
			buoyBirdViewInstance.SetToNormalTexture();
		}
		cameraFade.StartFade(new Color32(0, 0, 0, 0), 5f);

		Sonar.Instance.ResetSonar();

		// Escaped and discarded fish are moved into the unselected list, and that list is then
		// destroyed and cleared, so all three lists end up empty.
		foreach (BasicFish f in LevelController2.Instance.hookingScreen.Parameters.exitFishes)
		{
			if (f != null)
			{
				LevelController2.Instance.hookingScreen.Parameters.unSelectedFishes.Add(f);   //- Return "escape" Fishes
			}
		}
		LevelController2.Instance.hookingScreen.Parameters.exitFishes.Clear();

		foreach (BasicFish f in LevelController2.Instance.hookingScreen.Parameters.discardedFishes)
		{
			if (f != null)
			{
				LevelController2.Instance.hookingScreen.Parameters.unSelectedFishes.Add(f);   //- We Reset Fishes
			}
		}

		LevelController2.Instance.hookingScreen.Parameters.discardedFishes.Clear();
		LevelController2.Instance.hookingScreen.Parameters.selectedFish = null;

		foreach (BasicFish f in LevelController2.Instance.hookingScreen.Parameters.unSelectedFishes)   //Destroy All fishes
		{
			if (f != null)
			{
				Destroy(f.gameObject);
			}
		}
		LevelController2.Instance.hookingScreen.Parameters.unSelectedFishes.Clear();


		GameObject.Find("Hook").GetComponent<HookHooking>().ShowLure(true);

        UIController.Instance.restartHintButton();
	}

	public void SetState(CastingController.CastingState _state)
	{		
		switch (_state)
		{
			case CastingController.CastingState.isPointing:
				MoveAwayBuoy();
				SetCameraAsPointing();
				break;
			case CastingController.CastingState.isTargeting:
				break;
			case CastingController.CastingState.isCasting:
				// INI: Instantiate the buoy here
				InstantiateBuoy(Params.fishSpotPosition);
				UIController.Instance.ShowMetresIndicatorWithValue((Params.fishSpotPosition - hookTransform.position).magnitude + ModuleGenerator.Instance.OffsetMeters);
				// END
				break;			
			case CastingController.CastingState.backToPointing:
				// The limit flags are worked out once on entry, and UpdateBackToPointing then acts
				// on them every frame.
				checkIfWeHaveToRotateToLimit();
				MoveAwayBuoy();
				break;
			case CastingController.CastingState.isPressing:
				// INI: Instantiate the buoy here
				InstantiateBuoy(Params.fishSpotPosition);
				UIController.Instance.ShowMetresIndicatorWithValue((Params.fishSpotPosition - hookTransform.position).magnitude +ModuleGenerator.Instance.OffsetMeters);
				// END
				break;
			case CastingController.CastingState.isThrowing:
				// Collapses the aiming arch to two points at the origin.
				ArchRendererController.Instance.SetPoints(new Vector3[] { Vector3.zero, Vector3.zero });
				// INI: Reinstantiate the buoy with Vector3.zero so it wont pop up from previous position
				InstantiateBuoy(Vector3.zero);
				// END
				AudioManager.Instance.PlayAudioMoveFishingRodForward();
				// The simulator is switched off and gravity is switched on, so the rigidbody
				// controls the hook during the throw.
				hookSimulator.enabled = false;
				EnableHookPhysics();
				SetCameraAsThrowing();

				// On a perfect spot the perfect-area fish stay in play and the others are
				// destroyed; on any other spot it is the other way round.
				if (fishMultiplier == 3f)
				{
					LevelController2.Instance.castingScreen.UIController.ShowBonusLabel(2);
					foreach (BasicFish f in LevelController2.Instance.hookingScreen.Parameters.perfectAreaFishes)
					{
						LevelController2.Instance.hookingScreen.Parameters.unSelectedFishes.Add(f);   //- Return Fishes
					}
					LevelController2.Instance.hookingScreen.Parameters.perfectAreaFishes.Clear();

					foreach (BasicFish f in LevelController2.Instance.hookingScreen.Parameters.noPerfectAreaFishes)   //Destroy Fishes
					{
						if (f != null)
						{
							Destroy(f.gameObject);
						}
					}
					LevelController2.Instance.hookingScreen.Parameters.noPerfectAreaFishes.Clear();
				}
				else
				{
					foreach (BasicFish f in LevelController2.Instance.hookingScreen.Parameters.noPerfectAreaFishes)
					{
						LevelController2.Instance.hookingScreen.Parameters.unSelectedFishes.Add(f);   //- Return Fishes
					}
					LevelController2.Instance.hookingScreen.Parameters.noPerfectAreaFishes.Clear();

					foreach (BasicFish f in LevelController2.Instance.hookingScreen.Parameters.perfectAreaFishes)   //Destroy Fishes
					{
						if (f != null)
						{
							Destroy(f.gameObject);
						}
					}
					LevelController2.Instance.hookingScreen.Parameters.perfectAreaFishes.Clear();
				}

				break;
			case CastingController.CastingState.isFocusing:
				AudioManager.Instance.PlayAudioReel3();
				SetCameraAsFocusing();
				trailRenderer.enabled = true;
				// The target is the spot plus the miss offset set earlier through
				// PrepareLaunchOffset(bool); this call also sets distanceLaunched, which the next
				// line needs.
				PrepareLaunchOffset(hookTransform, hookTransform.position, Params.fishSpotPosition + offset, launchAngle);
				MoveUnderWaterGlobalPositions();
				break;
			case CastingController.CastingState.isUnderWater:
				AudioManager.Instance.PlayAudioDownIntoWater();
				AudioManager.Instance.StopAudioReel3();
				AudioManager.Instance.PlayUnderWaterAmbient();
				SetUnderWaterRenderSettings();
				// The camera and hook jump to their hooking positions before the per-frame
				// under-water lerps begin.
				moveAllToHookPoint();
				trailRenderer.enabled = false;
				DisableHookPhysics();
				uniStorm.SetActive(false);
				break;
			case CastingController.CastingState.ended:
				// INI: Remove buoy
				MoveAwayBuoy();
				// END
				break;
		}
	}

	void EnableHookPhysics()
    {
		hookTransform.GetComponent<Rigidbody>().useGravity = true;
    }

	void DisableHookPhysics()
    {
		hookTransform.GetComponent<Rigidbody>().useGravity = false;
		// Zeroing the velocity stops the hook drifting once gravity is off.
		hookTransform.GetComponent<Rigidbody>().velocity = Vector3.zero;
    }

	void SetUnderWaterRenderSettings()
    {
		CameraWater.Instance.SetUnderWater();
    }

	void moveAllToHookPoint()
    {
		cameraMainTransform.position = cameraHookingOriginPosition.position;
		hookTransform.position = hookFinalPosition.position;
		LineRendererController.Instance.enabled = true;
		ModuleGenerator.Instance.Launch();
	}

	public void SetFishSpotPosition(Vector3 pos)
	{
		Params.fishSpotPosition = pos;
	}

	/// <summary>
	/// Must be called before the focusing state, because that state adds this offset to the target;
	/// a bad launch shifts it by 1 to 3 units on x and on z, always in the positive direction.
	/// </summary>
	public void PrepareLaunchOffset(bool isGoodLaunch)
	{
		offset = Vector3.zero;
		if (!isGoodLaunch)
		{
			offset = new Vector3(UnityEngine.Random.Range(1.0f, 3.0f), 0.0f, UnityEngine.Random.Range(1.0f, 3.0f));
		}
	}

	void PrepareLaunchOffset(Transform hookTransform, Vector3 initPoint, Vector3 endPoint, float theta)
	{			
		float dH = endPoint.y - initPoint.y;
		float dHAbs = Mathf.Abs(dH);
		float angleInRad = theta * Mathf.Deg2Rad;
		Vector3 delta = endPoint - initPoint;
		// Solves for the speed of a projectile fired at angle theta: for flat ground, 20 units of
		// distance and theta 30°, v = sqrt(400 · 9.81 / (20 · 0.866)) ≈ 15.05.
		float velocity = Mathf.Sqrt(delta.sqrMagnitude * Mathf.Abs(Physics.gravity.y) / (delta.magnitude * Mathf.Sin(2f * angleInRad) + 2f * dHAbs * Mathf.Pow(Mathf.Cos(angleInRad), 2f)));


			distanceLaunched = delta.magnitude;

			Debug.Log("Launch Distance "+distanceLaunched+ModuleGenerator.Instance.OffsetMeters);

		// The cap is applied before OffsetMeters is added, so the final value can go above 100.
		if (distanceLaunched > 100f)
		{
			distanceLaunched = 100f;
		}

		hookTransform.position = initPoint;
		hookTransform.rotation = Quaternion.LookRotation(delta);
		// Setting the x Euler angle to 360 - theta tilts the hook's forward axis theta degrees
		// above horizontal, which is the direction the velocity is applied along.
		hookTransform.eulerAngles = new Vector3(360 - theta, hookTransform.eulerAngles.y, hookTransform.eulerAngles.z);
		hookTransform.GetComponent<Rigidbody>().velocity = hookTransform.forward * velocity;
		distanceLaunched += ModuleGenerator.Instance.OffsetMeters;
	}

	void InstantiateBuoy(Vector3 endPoint)
	{
		// The buoy is created only once; after that only the BuoyBirdView transform is moved.
		if (buoyInstance == null)
		{
			buoyInstance = Instantiate(buoyPrefab, endPoint, Quaternion.identity);
			buoyBirdViewInstance = buoyInstance.GetComponent<BuoyBirdView>();
		}
		else
		{
			buoyBirdViewInstance.myTransform.position = endPoint;
		}
		movedAway = false;
	}

	private void MoveAwayBuoy()
	{
		if (buoyInstance != null)
		{
			if (!movedAway)
			{
				// The buoy is parked 1000 units up instead of being destroyed, so it can be
				// reused.
				buoyInstance.transform.position = Vector3.up * 1000f;
				movedAway = true;
			}
		}
	}

	void MoveUnderWaterGlobalPositions()
	{
		// Places the under-water scene by the launch distance: 60 gives z = -160, 100 gives 0, and
		// a value above 100 turns positive.
		globalPositions.localPosition = new Vector3(globalPositions.localPosition.x, globalPositions.localPosition.y, -4f * (100f - distanceLaunched));
		LevelController2.Instance.hookingScreen.Controller.ResetFishPositionList();
	}

	public void NormalViewToBirdView()
	{
		// Saving the current rotation here changes the reference that the back-to-pointing ±30°
		// limits are measured from.
		initialCameraRotation = cameraMainTransform.rotation;
		cameraMainTransform.position = birdViewCameraTransform.position;
		cameraMainTransform.rotation = birdViewCameraTransform.rotation;
		birdViewCamera.GetComponent<Camera>().enabled = true;
		fishingSet.gameObject.SetActive(false);
		LevelController2.Instance.castingScreen.Controller.ChangeStateToBirdView();
	}

	public void BirdViewToNormalView()
	{
		// Goes back to the position captured in InitController and the rotation saved when bird
		// view was entered.
		cameraMainTransform.position = initialCameraPosition;
		cameraMainTransform.rotation = initialCameraRotation;
		birdViewCamera.GetComponent<Camera>().enabled = false;
		fishingSet.gameObject.SetActive(true);
		LevelController2.Instance.castingScreen.Controller.ExitStateFromBirdView();
	}
}
