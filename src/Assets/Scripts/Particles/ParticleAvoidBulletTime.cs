using UnityEngine;

/// <summary>
/// Keeps a particle system playing at normal speed while the game is slowed down (bullet time): it runs on
/// unscaled time and stops after its lifetime
/// </summary>
public class ParticleAvoidBulletTime : MonoBehaviour
{
	public float lifetime = 1f;

	private float elapsed;

	public void Reset()
	{
		elapsed = 0f;
		GetComponent<ParticleSystem>().Play();
	}

	void Update()
	{
		if (elapsed >= lifetime)
			return;

		elapsed += Time.unscaledDeltaTime;
		if (elapsed >= lifetime)
			GetComponent<ParticleSystem>().Stop();
	}
}
