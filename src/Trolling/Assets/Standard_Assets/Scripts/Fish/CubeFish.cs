using UnityEngine;

/// <summary>
/// The fish tank: the volume around the hook where the fish swim, which hands out random points in it
/// </summary>
public class CubeFish : BaseMono
{
	public Vector3 size = new Vector3(10f, 4f, 10f);

	/// <summary>
	/// Picks a uniform point in a box of this size, mapped through the tank's transform. The array
	/// always has one element.
	/// </summary>
	public Vector3[] GetNewRandomPosition()
	{
		Vector3 half = size * 0.5f;
		Vector3 local = new Vector3(Random.Range(-half.x, half.x), Random.Range(-half.y, half.y), Random.Range(-half.z, half.z));
		return new Vector3[] { myTransform.TransformPoint(local) };
	}
}
