using UnityEngine;

/// <summary>
/// Switches the camera between above and under the water: the caustics are shown under water, and follow
/// how far the hook has gone
/// </summary>
public class CameraWater : MonoBehaviour
{
	private static CameraWater instance;

	public static CameraWater Instance
	{
		get
		{
			if (instance == null)
				instance = FindObjectOfType<CameraWater>();
			return instance;
		}
	}

	public GameObject[] causticsObjects;
	public GameObject waterPlane;

	public bool isUnderWater;
	public float normalizedDistance;

	public void SetOverWater()
	{
		SetUnderWater(false);
	}

	public void SetUnderWater()
	{
		SetUnderWater(true);
	}

	public void SetNormalizedDistance(float distance)
	{
		normalizedDistance = Mathf.Clamp01(distance);
	}

	private void SetUnderWater(bool underWater)
	{
		isUnderWater = underWater;
		foreach (GameObject caustics in causticsObjects)
			caustics.SetActive(underWater);
	}
}
