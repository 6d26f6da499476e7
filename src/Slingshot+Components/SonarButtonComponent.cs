/*
 * Runs a countdown shown as a sprite fill. ApplyCounterToSeconds loads the time and sets the first
 * fill, and ToogleSonar switches the countdown on or off. While it is on and time remains, Update
 * drains unscaled time, then refreshes the fill, a colour going from green to red and the clock
 * pitch, and calls End at zero.
 */
using UnityEngine;

public class SonarButtonComponent : MonoBehaviour
{
	public UISprite sonarCounter;

	public AudioSource clockSound;

	public float secondsComponent;

	public Gradient grandient;

	public GradientColorKey[] gradientColor;

	public GradientAlphaKey[] gradientAlpha;

	private float elapsedTime;

	private float currentCountdownTime;

	private float acumulateElapsedTime;

	public float sonarMaxCapacity;

	private bool activatedButton;

	private void Awake()
	{
		// Read in Awake so it is set before any ApplyCounterToSeconds call computes a fill.
		sonarMaxCapacity = Singleton<SingletonUserData>.Instance.sonarMAXCapacity;
	}

	private void Start()
	{
		ParticleManager.Instance.InitParticle("QTEParticles");
		grandient = new Gradient();
		gradientColor = new GradientColorKey[3];
		gradientColor[0].color = Color.green;
		gradientColor[0].time = 0f;
		gradientColor[1].color = Color.yellow;
		gradientColor[1].time = 0.5f;
		gradientColor[2].color = Color.red;
		gradientColor[2].time = 1f;
		gradientAlpha = new GradientAlphaKey[3];
		gradientAlpha[0].alpha = 1f;
		gradientAlpha[0].time = 0f;
		gradientAlpha[1].alpha = 1f;
		gradientAlpha[1].time = 0.5f;
		gradientAlpha[2].alpha = 1f;
		gradientAlpha[2].time = 1f;
		// The gradient runs green at 0, yellow at 0.5 and red at 1. It is sampled at 1 minus the
		// fill, so a full counter is green.
		grandient.SetKeys(gradientColor, gradientAlpha);
	}

	public void ApplyCounterToSeconds(float seconds)
	{
		secondsComponent = seconds;
		elapsedTime = seconds;
		acumulateElapsedTime = 0f;
		// With 30 seconds and capacity 60, the fill is 0.5 and the colour yellow.
		sonarCounter.fillAmount = (elapsedTime - acumulateElapsedTime) / sonarMaxCapacity;
		sonarCounter.color = grandient.Evaluate(1f - sonarCounter.fillAmount);
	}

	private void Update()
	{
		if (!activatedButton)
		{
			return;
		}
		if (secondsComponent > 0f)
		{
			// Frames at timeScale 0 are skipped entirely, so paused time never drains the counter
			// even though it uses unscaled time.
			if (Time.timeScale == 0f)
			{
				return;
			}
			// The fill is computed before this frame's time is subtracted, so it lags by one
			// frame: after 10 seconds from 30 of 60, it shows 20 / 60 ≈ 0.33.
			sonarCounter.fillAmount = (elapsedTime - acumulateElapsedTime) / sonarMaxCapacity;
			sonarCounter.color = grandient.Evaluate(1f - sonarCounter.fillAmount);
			secondsComponent -= Time.unscaledDeltaTime;
			acumulateElapsedTime += Time.unscaledDeltaTime;
			// Pitch runs from 1.2 at an empty counter to 2.2 at a full one.
			clockSound.pitch = 1.2f + sonarCounter.fillAmount;
			if (secondsComponent <= 0f)
			{
				Debug.Log("EndTime");
				End();
			}
		}
	}

	public void ToogleSonar()
	{
		activatedButton = !activatedButton;
	}

	private void End()
	{
	}
}
