/*
 * Drives the camera, fish, fishing line and field of view during the reeling phase. InitController
 * must run first, because it caches the camera, the controller, the line buffer and a new
 * reelingTransform. Launch then parents the camera and fish under reelingTransform at the scene's
 * hooking point and subscribes to the controller's events. Each frame, Update picks a routine by
 * the controller's ReelingCurrentState. Stop restores the camera pose and FOV, unsubscribes and
 * unparents everything. Params is reloaded whenever the controller raises onchageParams.
 */
using UnityEngine;

public class ReelingVisualSetUp2 : AbstractMGVisualSetUp
{
    public float fishXAmplitude = 0.5f;
    public float lineXAmplitude = 2f;
    public AnimationCurve cameraPositionByDistance;
    public AnimationCurve lateralMovementByDistance;
    public AnimationCurve cameraRotationByPosition;
    public AnimationCurve cameraXRotationByDistance;
    public AnimationCurve fishRotationByPosition;
    public AnimationCurve fishHeightByDistance;
    public AnimationCurve distanceFishToCameraByTime;
    public AnimationCurve cameraFovByTime;

    public Transform reelingTransform;
    public Transform hookingPoint;
    protected Vector3 cameraInitLocalPos;
    protected Quaternion cameraInitLocalRot;


    public GameObject fish;
    protected Animator fishAnimator;

    public GameObject uniStorm;

    public AnimationCurve backMovementCurve;
    public float backMovementDuration;
    protected float backMovementCurrentDuration;
    public float backMovementOffset;
    protected bool backMovementLaunched;

    /// <summary>
    /// Forward offset of the fish from the camera in local z, also scaled over the transition by
    /// distanceFishToCameraByTime.
    /// </summary>
    public float distanceFishToCamera;


    protected float originalFov;
    public float amplitudeFov;
    public AnimationCurve curveFov;
    protected ModuleGenerator generator;
    protected Transform cameraMainTransform;

    public Transform winCollider;
    protected Transform gameoverCollider;

    /// <summary>
    /// Line distance in meters, refreshed at the start of every active state routine and normalized
    /// by CommonData.MaxDistance for the curves.
    /// </summary>
    [HideInInspector]
    public float CurrentDistance;

	/// <summary>
	/// Seconds the player has gone without bringing the fish closer; after maxTimeNoCloser the fish
	/// turns away and isBacked is set.
	/// </summary>
	public float currentTimeNoCloser=0;
	public float maxTimeNoCloser=3;
	public bool isBacked=false;

    ReelingParameters Params;
    protected ReelingController controller;

    protected Vector3[] linePoints;
    Vector3 lastStart;
    Vector3 lastEnd;
    Vector3 fishLocalPos;
    float savedCameraHeight;


    private void UpdateDistance()
    {
        CurrentDistance = FishingUtils.Instance.getCurrentDistanceInMeters();
    }   


    /// <summary>
    /// A time scale of 0 freezes every visual update here while the game is paused.
    /// </summary>
    void Update()
    {
        if( Time.timeScale == 0 )
        return;

        switch (controller.ReelingCurrentState)
        {
            case ReelingController.ReelingState.isTransitioning:
                UpdateIsTransitioning();
                break;
            case ReelingController.ReelingState.isWaiting:
                UpdateIsWaiting();
                break;
            case ReelingController.ReelingState.isFighting:
                UpdateIsFighting();
                break;
            case ReelingController.ReelingState.winEnd:
                UpdateWinEnded();
                break;
            case ReelingController.ReelingState.gameoverEnd:
                UpdateGameOverEnded();
                break;
        }
    }
    void UpdateIsTransitioning()
    {
        UpdateDistance();
        UpdateTransitionLineRenderer();
        UpdateTransitionCamera();
        UpdateTransitionFish();

    }

    void UpdateIsWaiting()
    {
        UpdateDistance();
        UpdateReelingPosition();
        UpdateFishPosition();
        UpdateFishRotation();
        UpdateLineRenderer();
        UpdateCameraFov();

    }

    void UpdateIsFighting()
    {

        UpdateDistance();
        UpdateReelingPosition();

        UpdateCameraRotation();
        UpdateFishPosition();
        UpdateFishRotation();
        UpdateLineRenderer();
        UpdateCameraFov();

        UpdateFishParticles();

        UpdateFishGettingCloser();
    }
	/// <summary>
	/// The timer grows only while the fish is not coming closer and has not yet turned. With the
	/// default 3 s, three seconds of no progress fire TurnBackFish and the back movement. Progress
	/// resets the timer and turns a backed fish around again.
	/// </summary>
	void UpdateFishGettingCloser()
	{

        if (!(LevelController2.Instance.reelingScreen.Controller.Closer)&&!isBacked)
		{
			currentTimeNoCloser+=Time.deltaTime;
			if (currentTimeNoCloser>=maxTimeNoCloser)
			{
                fishAnimator.SetTrigger( "TurnBackFish" );
                isBacked=true;
                LaunchBackMovement();
			}
		}
        else if ((LevelController2.Instance.reelingScreen.Controller.Closer))
		{
			currentTimeNoCloser=0;
			if (isBacked)
			{
				isBacked=false;
				fishAnimator.SetTrigger( "TurnFish" );

			}
		}
	}
    void UpdateFishParticles()
    {
        // The expression camera + (fish − camera) reduces to the fish's local position, so the
        // kinetic particle appears on the fish under reelingTransform.
        if (controller.IsInGoodDirection && LevelController2.Instance.reelingScreen.UIController.PushButtonIsDown)
            ParticleManager.Instance.LaunchParticle("ParticleCinetic", cameraMainTransform.localPosition + (Params.basicFish.myTransform.localPosition - cameraMainTransform.localPosition), new Vector3(0, 180, 0), reelingTransform);
        else
            ParticleManager.Instance.StopParticle("ParticleCinetic");

        if (Params.fishState == ReelingParameters.ReelingFishState.Pushing && LevelController2.Instance.reelingScreen.UIController.PushButtonIsDown)
        {
            ParticleManager.Instance.LaunchParticle("Particlechispas", Vector3.zero, Vector3.zero, UIController.Instance.reelingPushButton.transform);
            AudioManager.Instance.PlayAudioSparks();
        }
        else
        {
            ParticleManager.Instance.StopParticle("Particlechispas");
            AudioManager.Instance.StopAudioSparks();
        }
    }

    void UpdateWinEnded()
    {
        UpdateFishEndingPosition();
        UpdateEndingCameraFov();
        UpdateLineRenderer();
    }

    void UpdateGameOverEnded()
    {
        UpdateGameOverEndingLineRenderer();
        UpdateEndingCameraFov();
        Vector3 fishPosition = Params.basicFish.myTransform.localPosition;
        // The camera looks at the escaping fish only while it is more than 1 unit ahead of it in
        // local z.
        if (fishPosition.z > cameraMainTransform.localPosition.z + 1)
            cameraMainTransform.LookAt(Params.basicFish.myTransform.position);
    }

    void LaunchBackMovement()
    {
        // A call during a running back movement does not restart the curve.
        if (backMovementLaunched)
            return;
        backMovementCurrentDuration = 0;
        backMovementLaunched = true;
    }

    void UpdateFishPosition()
    {
        // While the fish is turned back, elapsed time is held at 0.25 s, which keeps the curve at
        // that point. The movement ends once it reaches backMovementDuration with the fish not
        // backed.
        if (backMovementLaunched)
        {
            if (backMovementCurrentDuration >= backMovementDuration && !isBacked)
            {
                backMovementLaunched = false;
            }
            else
            {
                backMovementCurrentDuration += Time.deltaTime;
                if (isBacked && backMovementCurrentDuration >= 0.25f)
                    backMovementCurrentDuration = 0.25f;
            }
        }
        
        // x moves halfway to its target each frame. The target is fishXAmplitude scaled by aspect
        // over 1.77 and signed by fishDirection; at 1920×1080 that is 0.5 × 1.778 / 1.77 ≈ 0.502
        // units. y eases toward the camera height plus the distance curve, and z stays
        // distanceFishToCamera ahead plus any back-movement offset.
        Params.basicFish.myTransform.localPosition = new Vector3(Mathf.Lerp(Params.basicFish.myTransform.localPosition.x, fishXAmplitude * ((float)Screen.width / (float)Screen.height) / 1.77f * Params.fishDirection, 0.5f), Mathf.Lerp(Params.basicFish.myTransform.localPosition.y, cameraMainTransform.localPosition.y + fishHeightByDistance.Evaluate(LevelController2.Instance.reelingScreen.VisualSetUp.CurrentDistance / LevelController2.Instance.CommonData.MaxDistance), Time.deltaTime), cameraMainTransform.localPosition.z + distanceFishToCamera + (backMovementLaunched ? backMovementCurve.Evaluate(backMovementCurrentDuration) * backMovementOffset : 0));

    }

    void UpdateFishRotation()
    {
        // Fixed 20° pitch; yaw comes from the curve at the negated fish direction.
        Params.basicFish.myTransform.localRotation = Quaternion.Euler(new Vector3(20, fishRotationByPosition.Evaluate(-Params.fishDirection), 0));
    }

    void UpdateCameraRotation()
    {
        // Pitch follows the normalized distance and yaw follows the negated slider position, eased
        // by Time.deltaTime.
        cameraMainTransform.localRotation= Quaternion.Lerp(cameraMainTransform.localRotation, Quaternion.Euler (new Vector3(cameraXRotationByDistance.Evaluate(LevelController2.Instance.reelingScreen.VisualSetUp.CurrentDistance / LevelController2.Instance.CommonData.MaxDistance), 
                                                                cameraRotationByPosition.Evaluate(-LevelController2.Instance.reelingScreen.UIController.SliderPosition), 0)
                                                            ),Time.deltaTime);
    }

    void UpdateFishEndingPosition()
    {
        // The slider range −1..1 maps to viewport x 0..1 (slider 0 gives 0.5). y 1.2 lies above
        // the top edge, and the extra 1000 units up with a 0.01·deltaTime factor lift the fish
        // away slowly.
        Params.basicFish.myTransform.position = Vector3.Lerp(Params.basicFish.myTransform.position, 
                                                             Camera.main.ViewportToWorldPoint(new Vector3(LevelController2.Instance.reelingScreen.UIController.SliderPosition * 0.5f + 0.5f, 1.2f, Camera.main.nearClipPlane * 7f) + Vector3.up * 1000),
                                                             Time.deltaTime * 0.01f);

        Params.basicFish.myTransform.rotation = Quaternion.Lerp(Params.basicFish.myTransform.rotation, Quaternion.Euler(-45,
                                                                                                                        Params.basicFish.myTransform.position.y,
                                                                                                                        Params.basicFish.myTransform.position.z), Time.deltaTime * 4);
    }
    void UpdateReelingPosition()
    {
        
        
        // Eases 40% per frame toward three targets: x from the lateral curve at the normalized
        // distance; y as the terrain height change since Launch saved savedCameraHeight; z
        // advanced by this frame's DistanceAdded converted from meters to units.
        reelingTransform.localPosition = Vector3.Lerp(reelingTransform.localPosition, new Vector3 (lateralMovementByDistance.Evaluate(LevelController2.Instance.reelingScreen.VisualSetUp.CurrentDistance 
                                                                                                                                               / LevelController2.Instance.CommonData.MaxDistance),
                                                                                                    FishingUtils.Instance.getCurrentHeight() - savedCameraHeight,
                                                                                                    reelingTransform.localPosition.z + controller.DistanceAdded * FishingUtils.Instance.UnitsPerMeter), 0.4f);
    }

    void UpdateCameraFov()
    {
        // The FOV is set outright from tension rather than eased; the ending routines ease it back
        // to originalFov.
        Camera.main.fieldOfView = curveFov.Evaluate(Params.currentTension) * amplitudeFov;
    }

    void UpdateEndingCameraFov()
    {
        Camera.main.fieldOfView = Mathf.Lerp(Camera.main.fieldOfView, originalFov, Time.deltaTime);
    }

    void UpdateLineRenderer()
    {
        linePoints[0] = Params.basicFish.mouthTransform.position;
        // The rod end sits above the top of the screen, at 4× the near clip depth, following the
        // slider horizontally the same way the fish ending position does.
        linePoints[1] = Camera.main.ViewportToWorldPoint(new Vector3(LevelController2.Instance.reelingScreen.UIController.SliderPosition * 0.5f + 0.5f, 1.2f, Camera.main.nearClipPlane * 4f));
        LineRendererController.Instance.SetPoints(linePoints);
    }

    void UpdateTransitionLineRenderer()
    {
        lastStart = Params.basicFish.mouthTransform.position;
        // During the transition, the line end eases from the value given to SetValues toward the
        // top-centre point at a rate of 3·deltaTime.
        lastEnd = Vector3.Lerp(lastEnd, Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 1.2f, Camera.main.nearClipPlane * 4f)), 3 * Time.deltaTime);
        linePoints[0] = lastStart;
        linePoints[1] = lastEnd;
        LineRendererController.Instance.SetPoints(linePoints);
    }

    void UpdateTransitionCamera()
    {

        cameraMainTransform.rotation = Quaternion.Lerp(cameraMainTransform.rotation, reelingTransform.rotation, 3 * Time.deltaTime);

        reelingTransform.localPosition = Vector3.Lerp(reelingTransform.localPosition, new Vector3 (lateralMovementByDistance.Evaluate(LevelController2.Instance.reelingScreen.VisualSetUp.CurrentDistance 
                                                                                                               / LevelController2.Instance.CommonData.MaxDistance),
                                                                                    FishingUtils.Instance.getCurrentHeight() - savedCameraHeight,
                                                                                    reelingTransform.localPosition.z + controller.DistanceAdded * FishingUtils.Instance.UnitsPerMeter)
                                                                                    , 3 * Time.deltaTime);

        // Progress is currentTransitionTime / transitionTime; for example, 0.5 s of a 1 s
        // transition evaluates the curve at 0.5.
        Camera.main.fieldOfView = cameraFovByTime.Evaluate(controller.currentTransitionTime / controller.transitionTime);

    }

    void UpdateTransitionFish()
    {
        // The target sits behind the camera (Vector3.back), at distanceFishToCamera scaled by the
        // transition curve.
        fishLocalPos = Vector3.back * distanceFishToCamera * distanceFishToCameraByTime.Evaluate(controller.currentTransitionTime / controller.transitionTime);
        Params.basicFish.myTransform.position = Vector3.Lerp(Params.basicFish.myTransform.position, cameraMainTransform.position
                                                                + fishLocalPos, 3 * Time.deltaTime);

        Params.basicFish.myTransform.localRotation = Quaternion.Lerp(Params.basicFish.myTransform.localRotation, Quaternion.Euler(new Vector3(20, fishRotationByPosition.Evaluate(-Params.fishDirection), 0)), Time.deltaTime * 3);
    }

    void UpdateGameOverEndingLineRenderer()
    {

        linePoints[1] = Camera.main.ViewportToWorldPoint(new Vector3(LevelController2.Instance.reelingScreen.UIController.SliderPosition * 0.5f + 0.5f, 1.2f, Camera.main.nearClipPlane * 4f));

        // After a loss the fish end of the line slides toward the rod end, and any points beyond
        // index 1 are collapsed onto the rod end.
        linePoints[0] = Vector3.Lerp(linePoints[0], linePoints[1],Time.deltaTime);

        for (int i = 2; i < linePoints.Length; i++)
        {
            linePoints[i] = linePoints[1];
        }


        LineRendererController.Instance.SetPoints(linePoints);
    }

    public override void InitController()
    {
        cameraMainTransform = Camera.main.transform;
        cameraInitLocalPos = cameraMainTransform.localPosition;
        cameraInitLocalRot = cameraMainTransform.localRotation;
        controller = LevelController2.Instance.reelingScreen.Controller;

        // These scene objects are looked up by name, so the scene must contain objects with
        // exactly these names.
        uniStorm = GameObject.Find("11 UniStorm");
        
        generator = FindObjectOfType<ModuleGenerator>();
        winCollider = GameObject.Find("EndCollider").transform;
        gameoverCollider = GameObject.Find("FarAwayCollider").transform;
        // Two points are stored: index 0 is the fish mouth and index 1 is the rod end.
        linePoints = new Vector3[2];

        // The new pivot is turned 180° around y; Launch attaches it to the hooking point, and the
        // transition rotates the camera toward it.
        reelingTransform = new GameObject("ReelingTransform").transform;
        reelingTransform.rotation = Quaternion.Euler(0,180,0);
    }


    /// <summary>
    /// Plays a fish sound. A Normal fish plays ReelingFight2, while a Pushing fish plays
    /// ReelingFight1 and also starts the back movement.
    /// </summary>
    void HandleonFishStillEvent()
    {
        AudioManager.Instance.PlayRandomFishFx();
        if (Params.fishState == ReelingParameters.ReelingFishState.Normal)
            fishAnimator.SetTrigger("ReelingFight2");
        else if (Params.fishState == ReelingParameters.ReelingFishState.Pushing)
        {
            fishAnimator.SetTrigger("ReelingFight1");
            LaunchBackMovement();
        }
    }

    void HandleonStartMovingToLeftEvent()
    {
    }

    void HandleonStartMovingToRightEvent()
    {
    }

    public override void Launch(LevelController2.GameStep lastState)
    {
        Params = LevelController2.Instance.reelingScreen.Parameters;
        // Detaches the camera's current children, so they do not follow the camera once it is
        // reparented below.
        cameraMainTransform.DetachChildren();
        originalFov = Camera.main.fieldOfView;
        
        // If SetValues supplied no fish, the scene's DummyFish is used.
        if(fish == null)
        {
            fish = GameObject.Find("DummyFish");
        }

        hookingPoint = GameObject.Find("CameraHookingPoint").transform;

        fishAnimator = fish.GetComponent<Animator>();
        Params.basicFish = fish.GetComponent<BasicFish>();
        // Starting stamina is the base stamina plus the fish's weight.
        Params.CurrentStamina = Params.StaminaBase +Params.basicFish.WeightFish ;

        LevelController2.Instance.reelingScreen.Controller.onchageParams += HandleonchageParams;
       

        fishAnimator.SetTrigger("Reeling");
        fishAnimator.SetTrigger("ReelingFight1");
        // Stored as the height baseline, so the reel's y offset starts at zero.
        savedCameraHeight = FishingUtils.Instance.getCurrentHeight();
        controller.onFishStillEvent += HandleonFishStillEvent;
        controller.onStartMovingToLeftEvent += HandleonStartMovingToLeftEvent;
        controller.onStartMovingToRightEvent += HandleonStartMovingToRightEvent;
        controller.onChangeFishStateEvent += HandleonChangeFishStateEvent;
        controller.onBeginToGoAwayEvent += HandleonBeginToGoAwayEvent;


        backMovementLaunched = false;
        reelingTransform.parent = hookingPoint;
        // The pivot is reset onto the hooking point, then its z is taken from the camera curve at
        // startDistance / MaxDistance; for example, 30 of 60 m evaluates the curve at 0.5.
        reelingTransform.localPosition = Vector3.zero;
        Debug.Log("Moving reelingTransform from "+ reelingTransform.localPosition);
        reelingTransform.localPosition = new Vector3 (reelingTransform.localPosition.x, 
                                                      reelingTransform.localPosition.y, 
                                                      cameraPositionByDistance.Evaluate(Params.startDistance / LevelController2.Instance.CommonData.MaxDistance));
        Debug.Log("Moved reelingTransform to "+ reelingTransform.localPosition);
        // With the camera and fish as children, moving reelingTransform carries both of them.
        cameraMainTransform.parent = reelingTransform;
        Params.basicFish.myTransform.parent = reelingTransform;

        // A world-space line tapering from 0.005 to 0.003; Stop switches back to local space with
        // widths 0.002 to 0.003.
        LineRendererController.Instance.SetWorldSpace(true);
        LineRendererController.Instance.SetWidth(0.005f, 0.003f);
    }
    void HandleonchageParams ()
    {
        Params=LevelController2.Instance.reelingScreen.Parameters;
    }
    void HandleonBeginToGoAwayEvent()
    {
    }
    /// <summary>
    /// Any state other than Normal shows the wave particle on the fish's centre and plays its
    /// animation 1.5× faster.
    /// </summary>
    void HandleonChangeFishStateEvent()
    {
        if (Params.fishState == ReelingParameters.ReelingFishState.Normal)
        {
            ParticleManager.Instance.StopParticle("Particletwowaves");
            fishAnimator.speed = 1;
        }
        else
        {
            ParticleManager.Instance.LaunchParticle("Particletwowaves", Vector3.zero, Vector3.zero, Params.basicFish.centerTransform);
            fishAnimator.speed = 1.5f;
        }
    }

    public override void Stop(LevelController2.GameStep nextState)
    {
        Debug.Log("stop reeling");
        // Restores the camera pose that InitController cached.
        cameraMainTransform.localPosition = cameraInitLocalPos;
        cameraMainTransform.localRotation = cameraInitLocalRot;

        Camera.main.fieldOfView = originalFov;

        controller.onFishStillEvent -= HandleonFishStillEvent;
        controller.onStartMovingToLeftEvent -= HandleonStartMovingToLeftEvent;
        controller.onStartMovingToRightEvent -= HandleonStartMovingToRightEvent;
        controller.onChangeFishStateEvent -= HandleonChangeFishStateEvent;
        controller.onBeginToGoAwayEvent -= HandleonBeginToGoAwayEvent;
        controller.onchageParams -= HandleonchageParams;

        ParticleManager.Instance.StopParticle("Particletwowaves");
        ParticleManager.Instance.DestroyParticle("Particletwowaves");
        ParticleManager.Instance.StopParticle("ParticleCinetic");
        ParticleManager.Instance.StopParticle("Particlechispas");
        AudioManager.Instance.StopAudioSparks();
        uniStorm.SetActive(true);
        fishAnimator.speed = 1;

        // When going back to casting with the fish still turned away, it is turned forward again
        // so the animator state matches.
        if (nextState == LevelController2.GameStep.Casting && isBacked)
            fishAnimator.SetTrigger("TurnFish");

        isBacked = false;
        cameraMainTransform.parent = null;
        Params.basicFish.myTransform.parent = null;
        fishAnimator = null;


        LineRendererController.Instance.SetWorldSpace(false);
        LineRendererController.Instance.SetWidth(0.002f, 0.003f);
    }

    /// <summary>
    /// Supplies the fish and the line endpoints that the transition starts from; call it before
    /// Launch, or Launch falls back to DummyFish.
    /// </summary>
    public void SetValues(GameObject _fish , Vector3 _lineStart, Vector3 _lineEnd)
    {
        fish = _fish;
        lastStart = _lineStart;
        lastEnd = _lineEnd;
    }

    /// <summary>
    /// Only the end states act here. A win zeroes the distance indicator, and a loss turns on root
    /// motion so the Escape animation carries the fish away.
    /// </summary>
    public void SetState(ReelingController.ReelingState _state)
    {
        switch (_state)
        {
            case ReelingController.ReelingState.isTransitioning:
                break;
            case ReelingController.ReelingState.isWaiting:
                break;
            case ReelingController.ReelingState.isFighting:
                break;
            case ReelingController.ReelingState.winEnd:
                AudioManager.Instance.StopAudioSparks();
                UIController.Instance.ShowMetresIndicatorWithValue(0);
                break;
            case ReelingController.ReelingState.gameoverEnd:
                AudioManager.Instance.StopAudioSparks();
                Params.basicFish.animator.applyRootMotion = true;
                fishAnimator.SetTrigger("Escape");
                break;
        }
    }
}
