using UnityEngine;

/// <summary>
/// Lets the player spin the 3D fish or lure shown in a menu by dragging a finger across the screen
/// </summary>
public class ForceApplyToFish : BaseMono
{
	public bool startDragging;
	public float degreesPerPixel = 0.5f;

	void Update()
	{
		if (!startDragging || Input.touchCount == 0)
			return;

		Touch touch = Input.GetTouch(0);
		// Only the first touch steers; at 0.5, a 100-pixel drag turns the model 50 degrees, sign
		// reversed.
		if (touch.phase == TouchPhase.Moved)
			myTransform.Rotate(Vector3.up, -touch.deltaPosition.x * degreesPerPixel);
	}
}
