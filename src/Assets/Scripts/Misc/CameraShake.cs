using UnityEngine;

/// <summary>
/// Shakes the camera around its rest position while the line is overloaded
/// </summary>
public class CameraShake : MonoBehaviour
{
	private Vector3 restPosition;

	public void SetLocalPosition(Vector3 position)
	{
		restPosition = position;
	}

	public void Shake(float intensity, bool flag)
	{
		transform.localPosition = restPosition + new Vector3(Random.Range(-intensity, intensity), Random.Range(-intensity, intensity), 0f);
	}

	public void End()
	{
		transform.localPosition = restPosition;
	}
}
