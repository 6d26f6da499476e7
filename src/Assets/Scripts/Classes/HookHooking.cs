/*
 * Drives the fishing hook during the hooking step. Callers start and stop its motion, and each
 * frame Update advances an up tracker along animation curves to get a target height, forward drift
 * and tilt, then eases the hook toward them. Moving the hook also starts a timed call for
 * attention that sends the selected fish toward it.
 */
using UnityEngine;

public class HookHooking : MonoBehaviour
{
	public Transform myTransform;
	public Animator animator;
	public Collider collider;
	public SkinnedMeshRenderer lureSkinned;
	public CameraOrbit cameraOrbit;

	public AnimationCurve MovementCurveUp;
	public AnimationCurve MovementCurveZ;
	public AnimationCurve RotationHook;

	/// <summary>
	/// Progress along the up and rotation curves. It rises while the hook moves and stops climbing
	/// once it reaches 0.9, and falls back toward 0 otherwise.
	/// </summary>
	float curveUPTracker;
	public float curveFowardTracker;

	public float speedCurveY=0.5f;
	public float offsetScaleY=0.5f;
	public float offsetScaleZ=0.5f;
	public float offsetScaleRotationZ=0.5f;

	float offsetY;
	float offsetZ;
	float offsetRotationZ;

	public float speedTimeScale = 1; 

	public Transform rotationModel;

	float startUpPosition;

	public bool isRolledUp = false;
	public bool isMoveHook = false;

	bool isPlay = false;
	public bool isCalling = false;
	bool isShow = false;

	/// <summary>
	/// Seconds since the last MoveHook; the call for attention lasts while this is below
	/// targetInterestTime.
	/// </summary>
	float interestTime = 0;
	float targetInterestTime = 2.5f;
	float warningInterestTime = 5.5f;

	public float hookSpeed;

	Vector3 originalPosition;
	Vector3 target;

	void Awake()
	{
		myTransform = transform;
		name = "Hook";

		// If not in menu scene
		if(!Application.loadedLevelName.Equals("MenuScene"))
		{
			collider = GetComponent<SphereCollider>();

			CameraWater.Instance.causticsObjects[0].transform.parent = myTransform;
			CameraWater.Instance.causticsObjects[0].transform.localPosition = Vector3.zero;

			// Make the camera orbit follow the hook
			cameraOrbit = GameObject.Find("Orbit").GetComponent<CameraOrbit>();
			cameraOrbit.target = myTransform;

			collider = GetComponent<SphereCollider>();
		}

		else
		{
			gameObject.layer = 11;
			myTransform.Find("Model").gameObject.layer = 11;
			GetComponent<Rigidbody>().isKinematic = true;
		}
	}

	public void SetAsOriginalPosition()
	{
		originalPosition = myTransform.position;
		startUpPosition = originalPosition.y;
		curveUPTracker = 0;
	}

	public void Reset()
	{
		curveUPTracker=0;
		curveFowardTracker=0;
		isMoveHook=false;
		isPlay=false;
		ParticleManager.Instance.StopParticle("Particlewaves");
		AudioManager.Instance.StopAudioSonar();
		isCalling=false;
		// Starting at the target time keeps both calling branches in Update idle until the next
		// MoveHook.
		interestTime = targetInterestTime;
	}

	public void MoveHook()
	{
		// Zeroing the timer makes the next Update start the waves, the sonar and the fish call.
		interestTime = 0;
		isMoveHook = true;
	}

	public void StopHook()
	{
		isMoveHook = false;;
	}

	public void ShowLure (bool isShow)
	{
		this.isShow = isShow;
		lureSkinned.enabled = isShow;
		collider.enabled = isShow;
	}

	void Update()
	{
		if(isMoveHook)
		{

			if(curveUPTracker<0.9f)
			{
				// For example, with speedCurveY 0.5 it takes about 1.8 seconds to reach 0.9.
				curveUPTracker+=Time.deltaTime*speedCurveY;
			}

			if(!isPlay)
			{
				animator.Play("HookBucle");
				isPlay=true;
			}

			curveFowardTracker = curveUPTracker;

			// If Lure currently shown
			if(isShow)
			{
				// Distance is 1 at the start position and 0 at the zero-metre position; with zero
				// at 0 and start at 10, z 5 gives 0.5.
				CameraWater.Instance.SetNormalizedDistance(
					(LevelController2.Instance.hookingScreen.Parameters.zeroMetersPositionZ - myTransform.position.z) /
						(LevelController2.Instance.hookingScreen.Parameters.zeroMetersPositionZ - LevelController2.Instance.hookingScreen.Parameters.startMetersPositionZ));
			}
		}
		else 
		{
			if(curveUPTracker>0)
			{
				curveUPTracker-=Time.deltaTime*speedCurveY;
			}

			if(isPlay)
			{
				animator.SetTrigger("stop");
				isPlay=false;
			}

			// Forward drift stops at once on release, while the up tracker eases back.
			curveFowardTracker = 0;
		}

		interestTime += Time.deltaTime;

		// If interest time is over and fish is calling 
		if (interestTime >= targetInterestTime && isCalling)
		{
			LevelController2.Instance.hookingScreen.Controller.UnCallAttention();
			ParticleManager.Instance.StopParticle("Particlewaves");
			AudioManager.Instance.StopAudioSonar();
			isCalling = false;
		}

		// If Lure Moving and fish is not calling 
		else if (interestTime < targetInterestTime && !isCalling)
		{
			ParticleManager.Instance.LaunchParticle("Particlewaves", Vector3.zero, Vector3.zero, myTransform);
			AudioManager.Instance.PlayAudioSonar();
			if(LevelController2.Instance.hookingScreen.Parameters.selectedFish != null)
			{
				LevelController2.Instance.hookingScreen.Parameters.selectedFish.CallAttention();
			}

			isCalling = true;
		}

		// If has fish and is calling
		if (isCalling && LevelController2.Instance.hookingScreen.Parameters.selectedFish != null && !LevelController2.Instance.hookingScreen.Parameters.selectedFish.IsGotoHook
			&& !LevelController2.Instance.hookingScreen.Parameters.selectedFish.isPenalization)
		{
			// Set only once per call, and not while the fish is penalized.
			LevelController2.Instance.hookingScreen.Parameters.selectedFish.IsGotoHook = true;
		}

		if(!isRolledUp)
		{
			offsetY=(startUpPosition+
			         				MovementCurveUp.Evaluate(curveUPTracker)*offsetScaleY)+
				FishingUtils.Instance.getCurrentHeight();
		}
		else
		{
			// When rolled up, the hook rises toward height 50 at a slow fixed easing speed.
			offsetY=50;
			hookSpeed=0.02f;
		}

		UIController.Instance.ShowMetresIndicatorWithCounter(LevelController2.GameStep.Hooking);

		offsetZ=MovementCurveZ.Evaluate(curveFowardTracker)*offsetScaleZ;
		offsetRotationZ=RotationHook.Evaluate(curveUPTracker)*offsetScaleRotationZ;

		// Z is measured from the current position each frame, so the hook keeps drifting toward
		// lower z while the forward offset is nonzero.
		target = new Vector3(myTransform.position.x, offsetY, myTransform.position.z-offsetZ*speedTimeScale);

		// Field of view narrows with the up tracker, for example from 60 to 51 at 0.9.
		Camera.main.fieldOfView=60-(curveUPTracker*10);

		// Each frame covers a fraction of the remaining distance, so the hook eases toward the
		// target rather than landing on it.
		myTransform.position = Vector3.Lerp(myTransform.position, target, Time.deltaTime*hookSpeed);
		rotationModel.localRotation = Quaternion.Lerp(rotationModel.localRotation, Quaternion.Euler(Utils.getVector3X(rotationModel.localRotation.eulerAngles, offsetRotationZ)), Time.deltaTime);
	}
}
