using UnityEngine;

/// <summary>
/// A full-screen colour over the camera that fades to a colour over a time
/// </summary>
public class CameraFade : MonoBehaviour
{
	public Color currentColor = new Color(0f, 0f, 0f, 0f);

	private Color fromColor;
	private Color targetColor;
	private float fadeDuration;
	private float fadeTime;

	public void StartFade(Color color, float duration)
	{
		fromColor = currentColor;
		targetColor = color;
		fadeDuration = duration;
		fadeTime = 0f;
		if (duration <= 0f)
			currentColor = color;
	}

	void Update()
	{
		if (fadeTime >= fadeDuration)
			return;

		fadeTime += Time.unscaledDeltaTime;
		currentColor = Color.Lerp(fromColor, targetColor, fadeTime / fadeDuration);
	}
}
