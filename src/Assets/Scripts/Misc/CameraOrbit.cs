using UnityEngine;

/// <summary>
/// The pivot that the camera hangs from while hooking: it follows its target (the hook)
/// </summary>
public class CameraOrbit : BaseMono
{
	public Transform target;

	void LateUpdate()
	{
		if (target != null)
			myTransform.position = target.position;
	}
}
