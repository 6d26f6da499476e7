using UnityEngine;

/// <summary>
/// A MonoBehaviour that keeps its transform at hand
/// </summary>
public class BaseMono : MonoBehaviour
{
	private Transform cachedTransform;

	/// <summary>
	/// The transform is fetched once. Assigning null makes the next read fetch it again.
	/// </summary>
	public Transform myTransform
	{
		get
		{
			if (cachedTransform == null)
				cachedTransform = transform;
			return cachedTransform;
		}
		set { cachedTransform = value; }
	}
}
