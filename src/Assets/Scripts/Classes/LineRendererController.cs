using UnityEngine;

/// <summary>
/// The fishing line: local to the hook while hooking, in world space from the fish's mouth to the rod tip
/// while reeling. Its object is destroyed when a round restarts, and made again when next asked for.
/// </summary>
public class LineRendererController : BaseMono
{
	private static LineRendererController instance;

	public static LineRendererController Instance
	{
		get
		{
			if (instance == null)
				instance = FindObjectOfType<LineRendererController>();
			if (instance == null)
				instance = new GameObject("LineRenderer").AddComponent<LineRendererController>();
			return instance;
		}
	}

	public Vector3[] points = new Vector3[2];
	public bool useWorldSpace = true;
	public float startWidth;
	public float endWidth;
	public Material material;

	public void SetWorldSpace(bool worldSpace)
	{
		useWorldSpace = worldSpace;
	}

	public void SetPoint(int index, Vector3 point)
	{
		points[index] = point;
	}

	public void SetPoints(Vector3[] newPoints)
	{
		points = (Vector3[])newPoints.Clone();
	}

	public void SetWidth(float start, float end)
	{
		startWidth = start;
		endWidth = end;
	}

	public void SetMaterial(Material newMaterial)
	{
		material = newMaterial;
	}
}
