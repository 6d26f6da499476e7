using UnityEngine;

/// <summary>
/// The control the player drags to steer the rod while reeling: its value goes from -1 (finger at the
/// left of the screen) to 1 (at the right), and stays where the finger left it
/// </summary>
public class Slider : MonoBehaviour
{
	public Transform thumb;
	public float width = 400f;

	private float value;

	public float Value
	{
		get { return value; }
	}

	public void Reset()
	{
		SetValue(0f);
	}

	void Update()
	{
		// The first touch's x maps linearly to -1..1: x = 0 gives -1, half the screen width gives
		// 0, full width gives 1. With no touch the value is left as it was.
		if (Input.touchCount > 0)
			SetValue(Input.GetTouch(0).position.x / Screen.width * 2f - 1f);
	}

	private void SetValue(float newValue)
	{
		value = Mathf.Clamp(newValue, -1f, 1f);
		if (thumb != null)
			thumb.localPosition = new Vector3(value * width * 0.5f, thumb.localPosition.y, thumb.localPosition.z);
	}
}
