using UnityEngine;

/// <summary>
/// The arc of the throw, from the rod to the aimed spot
/// </summary>
public class ArchRendererController : MonoBehaviour
{
	private static ArchRendererController instance;

	public static ArchRendererController Instance
	{
		get
		{
			if (instance == null)
				instance = FindObjectOfType<ArchRendererController>();
			if (instance == null)
				instance = new GameObject("ArchRenderer").AddComponent<ArchRendererController>();
			return instance;
		}
	}

	public Vector3[] points = new Vector3[0];
	public float startWidth;
	public float endWidth;

	public void SetWidth(float start, float end)
	{
		startWidth = start;
		endWidth = end;
	}

	public void SetPoints(Vector3[] newPoints)
	{
		points = (Vector3[])newPoints.Clone();
	}
}
