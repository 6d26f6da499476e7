/*
 * Routes a UI click to the action picked by the eventToDo, eventParams and buttonName fields.
 * OnClick first gives the click to the tutorial manager when a tutorial is showing. Otherwise it
 * plays any attached AudioSource, handles the loading screen's start button and plays the shared
 * button animation. It then dispatches on eventToDo to screen navigation, pause, finish, map,
 * white bar, video popup or purchase handlers. Most handlers are found by tag or scene path at
 * click time, so those objects must exist in the loaded scene.
 */
using UnityEngine;

public class ClickEventReceiver : MonoBehaviour {
	
	/// <summary>
	/// None is 1 and the rest count up from it, so a field left at 0 matches no member.
	/// </summary>
	public enum Events {None = 1, GoToScreen, GoBackToScreen, Move, PauseGame, FinishScreen, SelectZone, WhiteBarEvent, VideoPopupEvent, BuyEvent};
	public Events eventToDo;
	public string eventParams;
	public string buttonName;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnClick()
	{
		Debug.Log("OnClick audio" + eventToDo + " "+  buttonName + " " + eventParams + " " + GetComponent<AudioSource>());
		
		// While a tutorial shows, the click goes only to the tutorial manager; no sound, animation
		// or normal action runs.
		if (SingletonTutorialManager.Instance.showingTutorial)
		{
			Debug.Log("Turorial Showing Avoided Click");
			SingletonTutorialManager.Instance.manageButtonPressed(eventToDo, eventParams, buttonName);
			return;
		}
		
		Debug.Log("OnClick audio" + eventToDo + " "+  buttonName + " " + eventParams + " " + GetComponent<AudioSource>());
		if(GetComponent<AudioSource>()!=null){
			GetComponent<AudioSource>().volume = 0.5f;
			GetComponent<AudioSource>().Play();
		}
		// With the loading parameter, only startGame acts: it records a mission attempt and
		// analytics, then starts the game. Every button here returns before the press animation.
		if (eventToDo == Events.None && eventParams=="loading") {
			if (buttonName == "startGame") {
				
				var select = MissionManager.Instance.SelectedMission;
				
				// Add attempts
				SingletonUserData.Instance.AddMissionAttempt(select.GetMissionAttemptName());

				AnalyticsManager.Instance.TrackMissionEvent(AnalyticsManager.MissionMoment.Started);
				AnalyticsManager.Instance.TrackFtueMoment(AnalyticsManager.FtueMoment.PressStart);
				GameObject go = GameObject.Find("LoadingController");
				go.GetComponent<LoadingController>().startGame();
			}
			return;
		}
		// The listed events report presses to their own screens, so the shared animation is
		// skipped for them and when buttonName is null.
		if (eventToDo != Events.BuyEvent && eventToDo != Events.VideoPopupEvent && eventToDo!= Events.PauseGame &&
			eventToDo!= Events.FinishScreen && eventToDo!= Events.SelectZone && buttonName!=null)
			ScriptUIAnimationsSingleton.Instance.ButtonPressed(buttonName);
		
		if (eventToDo == Events.GoToScreen)
		{
			if (eventParams.Equals("ScreenMap"))
			{
				AnalyticsManager.Instance.TrackFtueStep(3);
			}
			
			ScriptUIAnimationsSingleton.Instance.SetCurrentScreen(eventParams);
		}
		else if (eventToDo == Events.GoBackToScreen)
		{
			// A stored back destination wins over eventParams and is cleared, so it serves one
			// back press only.
			if (ScriptUIAnimationsSingleton.Instance.backdestiny!=null)
			{
				ScriptUIAnimationsSingleton.Instance.SetCurrentScreen(ScriptUIAnimationsSingleton.Instance.backdestiny);
				ScriptUIAnimationsSingleton.Instance.backdestiny = null;
			}
			else
			{
				ScriptUIAnimationsSingleton.Instance.SetCurrentScreen(eventParams);
			}
		}
		else if(eventToDo == Events.PauseGame)
		{
			GameObject goPauseScreen = GameObject.FindWithTag("PauseScreen");
			PauseScreenMenu psm = goPauseScreen.GetComponent<PauseScreenMenu>();
			psm.BtnPressed(buttonName);
		}
		else if(eventToDo == Events.FinishScreen)
		{
			GameObject goFinishScreen = GameObject.FindWithTag("ScreenFinish");
			ScriptUIFinishScreen fs = goFinishScreen.GetComponent<ScriptUIFinishScreen>();
			fs.BtnPressed(buttonName);
		}
		else if (eventToDo == Events.SelectZone)
		{
			GameObject goMapScreen = GameObject.FindWithTag("ScreenMap");
			ScriptUIMapScreen ms = goMapScreen.GetComponent<ScriptUIMapScreen>();
			
			// eventParams must be an integer, e.g. "2" selects zone 2; int.Parse throws on other
			// text.
			ms.ZoneSelected(int.Parse(eventParams));
		}
		else if (eventToDo == Events.WhiteBarEvent)
		{
			// The main white bar handles presses in the menu or while paused; otherwise the finish
			// screen's bar does.
			if (Application.loadedLevelName == "MenuScene" || PauseManager.Instance.isPause)
			{
				ScriptUIAnimationsSingleton.Instance.mainWhiteBar.GetComponent<RedBarParentManager>().BtnPressed(buttonName);
			}
			else
			{
				//boton de final de nivel
				GameObject.Find("UI Root/Camera/Panel/05_FinishScreen/00_WhiteBarParent").GetComponent<RedBarParentManager>().BtnPressed(buttonName);
			}
		}
		else if (eventToDo == Events.VideoPopupEvent)
		{
			GameObject.Find("UI Root/Camera/Panel/06_RewardedVideoPopup").GetComponent<VideoPopupManager>().BtnPressed(buttonName);
		}
		else if (eventToDo == Events.BuyEvent)
		{
			InAppComponent iap = gameObject.GetComponent<InAppComponent>();
			
			// A buy button without an InAppComponent on the same object does nothing.
			if (iap != null)
				iap.ItemClicked();
		}
		
	}
}
