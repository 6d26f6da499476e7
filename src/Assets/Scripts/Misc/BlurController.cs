using UnityEngine;

/// <summary>
/// The blur behind the menus shown over the game
/// </summary>
public class BlurController : MonoBehaviour
{
	private static BlurController instance;

	public static BlurController Instance
	{
		get
		{
			if (instance == null)
				instance = FindObjectOfType<BlurController>();
			if (instance == null)
				instance = new GameObject("BlurController").AddComponent<BlurController>();
			return instance;
		}
	}

	public bool blurEnabled;

	public void BlurIsEnabled(bool isEnabled)
	{
		blurEnabled = isEnabled;
	}
}
