/*
 * Runs a tutorial overlay that moves forward one step at a time. ShowTutorialWithStep shows a
 * message only when the requested step equals the step stored in SingletonUserData and no message
 * is already up. It either builds the overlay under the orthographic camera's "Panel" or reuses
 * the existing one. After a timed delay the overlay can be dismissed; DismissTutorial then
 * advances the stored step and fades the overlay out. The fade callback destroys the overlay and,
 * if the stored step is now 14, shows step 14. While an overlay exists, button presses and object
 * checks are passed to its component.
 */
using UnityEngine;

public class SingletonTutorialManager : Singleton<SingletonTutorialManager> 
{
	protected SingletonTutorialManager () {} 
	
	public int _stepDesired; 
	
	public bool showingTutorial = false; 
	public bool dismissable = true;
	
	void Start()
	{
		dismissable = true; 
	}

	private TutorialComponentMessage componentScript;
	private GameObject currentTutorialObject;

	public void ShowTutorialWithStep(int stepDesired)
	{
		// Analytics are recorded before any guard runs, so steps that are later refused are still
		// tracked.
		TrackFtueForTutorialStep( stepDesired );
		
		Debug.Log("Showing tutorial with step "+stepDesired);
		if(Singleton<SingletonUserData>.Instance.showTutorial == false)
		{
			// Setting the stored step to 300 makes every later request for a different step fail
			// the equality check below.
			Singleton<SingletonUserData>.Instance.currentTutorialStep = 300;
			showingTutorial = false;
			return;
		}
		
		if(UnityEngine.Object.ReferenceEquals(Singleton<MissionManager>.Instance,null)==false && 
			Singleton<MissionManager>.Instance.SelectedMission != null && 
			Singleton<MissionManager>.Instance.SelectedMission.MissionIndex!=0 &&
			Singleton<MissionManager>.Instance.SelectedMission.isTutorial == false)
		{
			Singleton<SingletonUserData>.Instance.currentTutorialStep = 300;
			showingTutorial = false;
			return;
		}
		
		// This blocks a second request while a message is on screen, during the delay before
		// dismissal, or when the step is out of order.
		if (showingTutorial || !dismissable || stepDesired != Singleton<SingletonUserData>.Instance.currentTutorialStep) 
		{
			Debug.LogWarning("Trying to show step "+stepDesired+" data "+Singleton<SingletonUserData>.Instance.currentTutorialStep +" "+dismissable+" "+showingTutorial);
			return;
		}

		_stepDesired = stepDesired;
		// Until makeDismissable runs, DismissTutorial ignores calls unless the step is 14.
		dismissable = false;
		showingTutorial = true; 


		if(currentTutorialObject==null)
		{
			GameObject mainObject; 
			
			mainObject = LookForPanelByCamera();
			GameObject prefabTutorialObject = Resources.Load("Menu Prefabs/Tutorial/TutorialMessage") as GameObject;
			currentTutorialObject = GameObject.Instantiate(prefabTutorialObject); 

			componentScript = currentTutorialObject.GetComponent<TutorialComponentMessage>();
			
			componentScript.ApplyTutorialData(stepDesired); 
			
			Transform tutorialTransform;
			tutorialTransform = currentTutorialObject.transform;
			tutorialTransform.parent = mainObject.transform;
			tutorialTransform.localScale = Vector3.one;
			tutorialTransform.localPosition = new Vector3(0, 0, ScriptUIAnimationsSingleton.zAfterClouds);
			
			currentTutorialObject.layer = mainObject.layer; 
			
			// Steps 4 to 17 are raised to y = 160, but only when the overlay is first built; a
			// reused overlay keeps its position.
			if(stepDesired>3 && stepDesired<18)
			{
				Vector3 desiredPosition;
				desiredPosition = tutorialTransform.localPosition; 
				desiredPosition.y = 160; 
				tutorialTransform.localPosition = desiredPosition;  
			}
		}
		else
		{
			TweenAlpha.Begin(currentTutorialObject, 0f, 1f);
			componentScript.ApplyTutorialData(stepDesired); 
		}


		float timeToWaitForPlaying = 1.2f;
		
		// Steps 11 and 12 wait almost no time, so they can be dismissed right away.
		if(_stepDesired == 11 || _stepDesired == 12)
		{
			timeToWaitForPlaying = 0.0000001f; 
		}
		
		
		// Outside the menu and loading scenes, the slingshot UI fades out for step 4 and fades in
		// for every other step.
		if(Application.loadedLevelName != "MenuScene"  &&  Application.loadedLevelName != "Loading Scene")
		{
			
			if(_stepDesired==4)
			{
				TweenAlpha.Begin(UIController.Instance.castingSlingShot.gameObject, .2f, 0f);
			}
			else
			{
				TweenAlpha.Begin(UIController.Instance.castingSlingShot.gameObject, .2f, 1f); 
			}
			if(Singleton<SingletonUserData>.Instance.currentTutorialStep == 5)
			{
				Sonar.Instance.SetHint(true);
			}
		}
		
		Invoke("makeDismissable", timeToWaitForPlaying);
	}


	private void TrackFtueForTutorialStep( int tutorialStep )
	{
		// The thresholds add up. Step 10 sends all three events, step 2 sends the first two, and
		// step 0 sends none.
		if( tutorialStep > 0 )
		{
			Singleton<AnalyticsManager>.Instance.TrackFtueStep( (int)FTUE_STEP.PRESSED_PLAY_TUTORIAL ); 
		}
		if( tutorialStep > 1 )
		{
			Singleton<AnalyticsManager>.Instance.TrackFtueStep( (int)FTUE_STEP.DISABLED_START_TUTORIAL ); 
		}
		if( tutorialStep > 9 )
		{
			Singleton<AnalyticsManager>.Instance.TrackFtueStep( (int)FTUE_STEP.PRESSED_5IN1_BUTTON ); 
		}
	}

	void makeDismissable()
	{
		dismissable = true; 
	}

	private GameObject LookForPanelByCamera()
	{
		Camera orthographicCamera = null;
		foreach ( Camera cam in Camera.allCameras )
		{
			if(cam.orthographic == true)
			{
				orthographicCamera = cam;
			}
		}
		
		return orthographicCamera.transform.Find("Panel").gameObject;
	}

	public void DismissSlowTutorial()
	{
		Invoke("DismissTutorialDelayed",3f);
	}

	private void DismissTutorialDelayed()
	{
		DismissTutorial(false);
	}

	public void DismissTutorial(bool quick)
	{
		if(componentScript == null 
		   || showingTutorial == false 
		   || ( dismissable==false && _stepDesired != 14 ))
		{
			return;
		}

		// From step 3 the stored step jumps to 5 and skips 4; every other step advances by one.
		if (Singleton<SingletonUserData>.Instance.currentTutorialStep == 3)
		{
			Singleton<SingletonUserData>.Instance.currentTutorialStep += 1;
		}

		Singleton<SingletonUserData>.Instance.currentTutorialStep += 1;

		showingTutorial = false; 

		Debug.Log("DismissTutorial");

		// The fade takes 0.1 s when quick and 0.3 s otherwise; when it ends it calls
		// finishedAlphaTutorial on this object.
		TweenAlpha tweenScript = TweenAlpha.Begin(currentTutorialObject, quick==true?0.1f:0.3f, 0f);
		
		
		tweenScript.callWhenFinished = "finishedAlphaTutorial";
		tweenScript.eventReceiver = gameObject;
	}

	void finishedAlphaTutorial()
	{
		Debug.Log("finishedAlphaTutorial "+Singleton<SingletonUserData>.Instance.currentTutorialStep );
		GameObject.Destroy(currentTutorialObject);
		currentTutorialObject = null;
		componentScript = null;

		// For example, dismissing step 13 stores 14, so step 14 is then shown in a newly built
		// overlay.
		if( Singleton<SingletonUserData>.Instance.currentTutorialStep == 14)
		{
			Singleton<SingletonTutorialManager>.Instance.ShowTutorialWithStep(14);
		}
	}


	public void manageButtonPressed(ClickEventReceiver.Events eventToDo, string eventParams, string buttonName)
	{
		if(_stepDesired == 1)
		{
			Singleton<AnalyticsManager>.Instance.TrackFtueStep( (int)FTUE_STEP.PRESSED_PLAY_BUTTON ); 
		}

		if(componentScript!=null)
		{
			componentScript.manageButtonPressed(eventToDo, eventParams, buttonName); 
		}
		else
		{
			Debug.LogWarning("manageButtonPressed component script a null"+eventToDo+" "+buttonName);
		}
	}
	
	/// <summary>
	/// With no overlay this returns false, so no object is allowed.
	/// </summary>
	public bool allowedGOForStep( GameObject objectPressed)
	{
		bool allowedObject = false; 
		if(componentScript!=null)
		{
			allowedObject = componentScript.allowedGOForStep(objectPressed); 
		}
		
		return allowedObject; 
	}



	private void OnLevelWasLoaded(int level)
	{
		// Entering the menu requests step 3, which is shown only if the stored step is 3.
		if(level == (int)GameVars.Levels.Menu)
		{
			Singleton<SingletonTutorialManager>.Instance.ShowTutorialWithStep(3);
		}
	}
}
