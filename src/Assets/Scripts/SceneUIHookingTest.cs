using UnityEngine;

/// <summary>
/// Spins cubeTransform 15 degrees per second about the up axis until PauseGame is called.
/// </summary>
public class SceneUIHookingTest : MonoBehaviour
{
	public Transform cubeTransform;
	
	private bool paused = false;

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (!paused)
			cubeTransform.Rotate(Vector3.up, Time.deltaTime * 15f);
	}
	
	// Called when the game is paused
	private void PauseGame()
	{
 		paused = true;
	}

	// Called when the game is resumed
	private void ResumeGame()
	{
		paused = false;
	}
}
