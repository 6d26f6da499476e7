/// <summary>
/// The camera's post effects: the shock wave of a bite, the tension ramp, the quick-time vignette and the
/// sonar's thermal view. Nothing is drawn headless: the effects keep their state
/// </summary>
public static class FxController
{
	public static bool shockWave;
	public static bool ramp;
	public static float rampIntensity;
	public static float vignetteIntensity;
	public static float thermalIntensity;

	public static void InitializeParams()
	{
		shockWave = false;
		ramp = false;
		rampIntensity = 0f;
		vignetteIntensity = 0f;
		thermalIntensity = 0f;
	}

	public static void StartShockWave(float strength, float duration)
	{
		shockWave = true;
	}

	public static void StopShockWave()
	{
		shockWave = false;
	}

	public static void StartRamp()
	{
		ramp = true;
	}

	public static void StopRamp()
	{
		ramp = false;
		rampIntensity = 0f;
	}

	public static void SetRampIntensity(float intensity)
	{
		rampIntensity = intensity;
	}

	public static void SetVignetteIntensity(float intensity)
	{
		vignetteIntensity = intensity;
	}

	public static void StopVignette()
	{
		vignetteIntensity = 0f;
	}

	public static void SetThermalIntensity(float intensity)
	{
		thermalIntensity = intensity;
	}
}
