using UnityEngine;

/// <summary>
/// Makes the idle hook dangle: the object bobs gently up and down around its height
/// </summary>
public class HookSimulator : MonoBehaviour
{
	public float amplitude = 0.02f;
	public float frequency = 1.5f;

	private float originalPositionY;
	private float bobTime;
	private float offset;

	void OnEnable()
	{
		bobTime = 0f;
		offset = 0f;
		originalPositionY = transform.position.y;
	}

	/// <summary>
	/// The height to bob around, when the object climbs
	/// </summary>
	public void SetOriginalPositionY(float y)
	{
		originalPositionY = y - offset;
	}

	void Update()
	{
		bobTime += Time.deltaTime;
		offset = Mathf.Sin(bobTime * frequency * 2f * Mathf.PI) * amplitude;
		Vector3 position = transform.position;
		transform.position = new Vector3(position.x, originalPositionY + offset, position.z);
	}
}
