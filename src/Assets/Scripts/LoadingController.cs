using UnityEngine;

/// <summary>
/// The loading scene: startGame starts the scene of the selected mission
/// </summary>
public class LoadingController : MonoBehaviour
{
	public void startGame()
	{
		Application.LoadLevel(Singleton<MissionManager>.Instance.SelectedMission.Scene);
	}
}
