/*
 * Replays a glow particle effect on a repeating timer, and holds it stopped while the shared UI
 * animations singleton reports particle mode 1. Awake reads the current mode and Start randomizes
 * the interval and subscribes updateParticles to mode changes. Update restarts the effect whenever
 * the interval elapses, and OnDestroy unsubscribes.
 */
using UnityEngine;

public class ButonWithGlowAnimation : MonoBehaviour {

	public ParticleSystem particleGlow;

	private float nextUsage;

	public float interval=4;
	public bool _stopParticlesMode=false;

	void Awake () {
		_stopParticlesMode = Singleton<ScriptUIAnimationsSingleton>.Instance.particlesMode == 1;
	}

	void Start () {

		// Adds 0–2 s, so a default interval of 4 becomes anywhere from 4 to 6 s and separate
		// buttons glow out of step.
		interval+=Random.Range(0f,2f);
		Singleton<ScriptUIAnimationsSingleton>.Instance.singletonDelegateParticles += updateParticles;
	}
	
	// Update is called once per frame
	void Update () {
		if (Time.time>nextUsage && !_stopParticlesMode && Singleton<ScriptUIAnimationsSingleton>.Instance.particlesMode != 1)
		{
			nextUsage= Time.time+interval;
			particleGlow.Stop();
			particleGlow.Play();

		}
	}

	void OnDestroy()
	{
		if (Singleton<ScriptUIAnimationsSingleton>.Instance != null && Singleton<ScriptUIAnimationsSingleton>.Instance.singletonDelegateParticles != null)
		{
			Singleton<ScriptUIAnimationsSingleton>.Instance.singletonDelegateParticles -= updateParticles;
		}
	}

	void updateParticles(int mode)
	{
		Debug.Log ("Update Particles mode" + mode);
		// Modes 0 and 2 resume the glow, with the next burst one full interval later; any other
		// mode stops the effect and blocks Update.
		if (mode == 0 || mode == 2)
		{
			_stopParticlesMode = false;
			nextUsage= Time.time + interval;
			return;
		}

		if (particleGlow!=null )
		{
			particleGlow.Pause();
			particleGlow.Stop();
		}

		_stopParticlesMode = true;
	}
}
