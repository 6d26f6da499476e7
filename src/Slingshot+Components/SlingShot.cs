/*
 * Drives a touch slingshot control. UIController press events aimed at this GameObject start and
 * end a drag. While the drag is held, Update raycasts touches against colliderSurface and adds
 * their movement to a normalized offset, keeps that offset inside distanceLimit, places the thumb
 * inside this collider's bounds and aims and stretches the arrow. On release, tutorial steps may
 * advance and onReleasePointerEvent receives Value. When idle and not canceled, the thumb springs
 * back to the center. Start subscribes to UIController and OnDestroy unsubscribes.
 */
using UnityEngine;

public class SlingShot : MonoBehaviour
{
	public delegate void onPressDownEventHandler();

	public delegate void onReleasePointerEventHandler(Vector2 value);

	public Transform arrowHead;

	public Transform arrowBody;

	public float distanceLimit = 0.8f;

	public float springBackForce = 5f;

	public float heightLimit;

	public Transform thumb;

	public Camera uiCamera;

	public Collider colliderSurface;

	public AnimationCurve curveScale;

	private Vector3 referenceCenter = Vector3.zero;

	protected float _valueX;

	protected float _valueY;

	public float sensibility = 0.5f;

	private RaycastHit _hitInfo;

	/// <summary>
	/// Drag position on each axis, from -1 to 1, where 0 is the collider center.
	/// </summary>
	private float offsetX;

	private float offsetY;

	private bool isPressingDown;

	/// <summary>
	/// Set when the thumb leaves the collider mid-drag, which stops the idle spring-back so the
	/// thumb and Value stay where they were.
	/// </summary>
	private bool isCanceled;

	private bool tempValue;

	/// <summary>
	/// World-space hit point of the previous touch sample, used to turn touch movement into offset
	/// deltas.
	/// </summary>
	private float lastFramePosX;

	private float lastFramePosY;

	public Vector2 Value => new Vector2(_valueX, _valueY);

	/// <summary>
	/// This is the squared fraction of the limit: a Value of (0.4, 0) with distanceLimit 0.8 gives
	/// 0.16 / 0.64 = 0.25, not 0.5.
	/// </summary>
	public float NormalizedMagnitude => Value.sqrMagnitude / (distanceLimit * distanceLimit);

	public event onReleasePointerEventHandler onReleasePointerEvent;

	public event onPressDownEventHandler onPressDownEvent;

	private void Start()
	{
		UIController.Instance.OnPressButton += HandleOnPressButton;
		if (thumb == null || uiCamera == null)
		{
			Debug.LogError("UI Slider no inicializado correctamente");
		}
	}

	private void OnPressDownThumb()
	{
		Debug.Log("OnPressDownThumb");
		isPressingDown = true;
		isCanceled = false;
		if (this.onPressDownEvent != null)
		{
			this.onPressDownEvent();
		}
		AudioManager.Instance.PlayAudioMoveFishingRodBack();
		if (Singleton<SingletonUserData>.Instance.currentTutorialStep == 5)
		{
			Singleton<SingletonTutorialManager>.Instance.showingTutorial = false;
			Singleton<SingletonUserData>.Instance.currentTutorialStep = 6;
			Singleton<SingletonTutorialManager>.Instance.ShowTutorialWithStep(Singleton<SingletonUserData>.Instance.currentTutorialStep);
			Debug.LogError("OnPressDownThumb");
		}
	}

	private void OnPressUpThumb()
	{
		Debug.LogError("OnPressUpThumb");
		// Outside the result 3, tutorial steps 5 to 8 jump to step 8 and return early, so neither
		// isCanceled nor the release event is touched.
		if (Sonar.Instance.CheckMagnitudesBetweenBuoy(LevelController2.Instance.castingScreen.Parameters.fishSpotPosition) != 3f)
		{
			if (Singleton<SingletonUserData>.Instance.currentTutorialStep == 5 || Singleton<SingletonUserData>.Instance.currentTutorialStep == 6 || Singleton<SingletonUserData>.Instance.currentTutorialStep == 7 || Singleton<SingletonUserData>.Instance.currentTutorialStep == 8)
			{
				Singleton<SingletonTutorialManager>.Instance.showingTutorial = false;
				Singleton<SingletonUserData>.Instance.currentTutorialStep = 8;
				Singleton<SingletonTutorialManager>.Instance.ShowTutorialWithStep(Singleton<SingletonUserData>.Instance.currentTutorialStep);
				isPressingDown = false;
				return;
			}
		}
		if (Sonar.Instance.CheckMagnitudesBetweenBuoy(LevelController2.Instance.castingScreen.Parameters.fishSpotPosition) == 3f && (Singleton<SingletonUserData>.Instance.currentTutorialStep == 5 || Singleton<SingletonUserData>.Instance.currentTutorialStep == 6 || Singleton<SingletonUserData>.Instance.currentTutorialStep == 7 || Singleton<SingletonUserData>.Instance.currentTutorialStep == 8))
		{
			Singleton<SingletonUserData>.Instance.currentTutorialStep = 7;
			Singleton<SingletonTutorialManager>.Instance.DismissTutorial(true);
		}
		isPressingDown = false;
		isCanceled = false;
		if (this.onReleasePointerEvent != null)
		{
			this.onReleasePointerEvent(Value);
		}
	}

	private void OnCancelThumb()
	{
		isPressingDown = false;
		isCanceled = true;
	}

	/// <summary>
	/// UIController reports presses for any sender, so only presses on this GameObject count.
	/// </summary>
	private void HandleOnPressButton(GameObject sender, bool isDown)
	{
		if (sender == base.gameObject)
		{
			if (isDown)
			{
				OnPressDownThumb();
			}
			else
			{
				OnPressUpThumb();
			}
		}
	}

	public void Reset()
	{
		offsetX = (offsetY = (_valueX = (_valueY = 0f)));
		MoveThumb();
	}

	private void MoveThumb()
	{
		// Maps offset -1..1 onto the collider bounds: with bounds x from 2 to 6, offsetX 0.5 gives
		// 2 + 4 * 0.75 = 5, and 0 gives the center.
		thumb.position = new Vector3(base.GetComponent<Collider>().bounds.min.x + (base.GetComponent<Collider>().bounds.max.x - base.GetComponent<Collider>().bounds.min.x) * (offsetX * 0.5f + 0.5f), base.GetComponent<Collider>().bounds.min.y + (base.GetComponent<Collider>().bounds.max.y - base.GetComponent<Collider>().bounds.min.y) * (offsetY * 0.5f + 0.5f), thumb.position.z);
	}

	private void UpdateValue(float x, float y)
	{
		_valueX = x;
		_valueY = y;
	}

	private void UpdateThumbPosition()
	{
		MoveThumb();
	}

	private void Update()
	{
		if (isPressingDown)
		{
			// Leaving the bounds cancels the drag instead of clamping, so the next frames skip the
			// spring-back.
			if (!base.GetComponent<Collider>().bounds.Contains(thumb.position))
			{
				OnCancelThumb();
				return;
			}
			if (arrowBody != null)
			{
				arrowBody.gameObject.SetActive(value: true);
			}
			if (arrowHead != null)
			{
				arrowHead.gameObject.SetActive(value: true);
			}
			checkTouchOverSlider(out _hitInfo);
			// Vertical offset is capped at heightLimit, which is 0 unless set, so upward drag is
			// blocked by default.
			offsetY = Mathf.Clamp(offsetY, -1f, heightLimit);
			Vector2 offset = new Vector2(offsetX, offsetY);
			// Keeps the offset inside a circle: (0.8, 0.6) has length 1 > 0.8 and becomes (0.64,
			// 0.48).
			if (offset.sqrMagnitude > distanceLimit * distanceLimit)
			{
				offset = offset.normalized * distanceLimit;
				offsetX = offset.x;
				offsetY = offset.y;
			}
			UpdateThumbPosition();
			UpdateValue(offset.x, offset.y);
			UpdateArrow();
		}
		else
		{
			if (arrowBody != null)
			{
				arrowBody.gameObject.SetActive(value: false);
			}
			if (arrowHead != null)
			{
				arrowHead.gameObject.SetActive(value: false);
			}
			if (!isCanceled)
			{
				backToCenter();
			}
		}
	}

	private void UpdateArrow()
	{
		if (arrowHead != null)
		{
			// Vector2.Angle gives 0 to 180 degrees from up, and the sign flips to negative when
			// the thumb sits right of the arrow head.
			arrowHead.localRotation = Quaternion.Euler(arrowHead.localRotation.eulerAngles.x, arrowHead.localRotation.eulerAngles.y, ((!(thumb.localPosition.x > arrowHead.localPosition.x)) ? 1 : (-1)) * Vector2.Angle(Value, Vector2.up));
		}
		if (!(arrowBody == null) && !(arrowHead == null))
		{
			arrowBody.localRotation = Quaternion.Euler(arrowBody.localRotation.eulerAngles.x, arrowBody.localRotation.eulerAngles.y, ((!(thumb.localPosition.x > arrowHead.localPosition.x)) ? 1 : (-1)) * Vector2.Angle(Value, Vector2.up));
			// The body stretches along y by curveScale sampled at the squared pull ratio.
			arrowBody.localScale = new Vector3(arrowBody.localScale.x, curveScale.Evaluate(NormalizedMagnitude), arrowBody.localScale.z);
		}
	}

	private void backToCenter()
	{
		// With deltaTime 0.02 and force 5, offsets shrink by 20% per frame and Value is the new
		// offset shrunk by a further 10%, so Value reaches zero first.
		offsetX = Mathf.Lerp(offsetX, 0f, Time.deltaTime * springBackForce * 2f);
		_valueX = Mathf.Lerp(offsetX, 0f, Time.deltaTime * springBackForce);
		offsetY = Mathf.Lerp(offsetY, 0f, Time.deltaTime * springBackForce * 2f);
		_valueY = Mathf.Lerp(offsetY, 0f, Time.deltaTime * springBackForce);
		MoveThumb();
	}

	private bool checkTouchOverSlider(out RaycastHit hitInfo)
	{
		hitInfo = default(RaycastHit);
		if (Input.touchCount > 0)
		{
			tempValue = false;
			// Only the first touch whose ray hits colliderSurface counts; hits on other colliders
			// in the layer move on to the next touch.
			for (int i = 0; i < Input.touchCount; i++)
			{
				if (Physics.Raycast(uiCamera.ScreenPointToRay(new Vector3(Input.touches[i].position.x, Input.touches[i].position.y, 0f)), out hitInfo, float.MaxValue, 1 << LayerMask.NameToLayer("2DGui")))
				{
					tempValue = hitInfo.collider == colliderSurface;
					if (tempValue)
					{
						if (Input.touches[i].phase == TouchPhase.Began)
						{
							// A new touch only records its start point, so the thumb does not jump
							// to where the finger landed.
							lastFramePosX = hitInfo.point.x;
							lastFramePosY = hitInfo.point.y;
						}
						else if (Input.touches[i].phase == TouchPhase.Moved)
						{
							// Movement is divided by sensibility: at 0.5, a 0.1 world-unit drag
							// adds 0.2 to the offset, before the clamp to -1..1.
							offsetX += (hitInfo.point.x - lastFramePosX) / sensibility;
							offsetX = Mathf.Clamp(offsetX, -1f, 1f);
							lastFramePosX = hitInfo.point.x;
							offsetY += (hitInfo.point.y - lastFramePosY) / sensibility;
							offsetY = Mathf.Clamp(offsetY, -1f, 1f);
							lastFramePosY = hitInfo.point.y;
						}
						return tempValue;
					}
				}
			}
			return tempValue;
		}
		return tempValue = false;
	}

	private void OnDestroy()
	{
		UIController.Instance.OnPressButton -= HandleOnPressButton;
	}
}
