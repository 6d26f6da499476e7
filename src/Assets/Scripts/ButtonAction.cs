/*
 * Forwards click and press events from this object to UIController. While a tutorial is showing,
 * an event passes only if the tutorial manager allows this object for the current step.
 */
using UnityEngine;

public class ButtonAction : MonoBehaviour {

	void OnClick()
	{

		if (Singleton<SingletonTutorialManager>.Instance.showingTutorial && Singleton<SingletonTutorialManager>.Instance.allowedGOForStep(gameObject))
		{
			UIController.Instance.OnClick(gameObject);
		}
		else if (!Singleton<SingletonTutorialManager>.Instance.showingTutorial)
		{
			UIController.Instance.OnClick(gameObject);
		}




	}

	void OnPress(bool isDown)
	{
		
		if (Singleton<SingletonTutorialManager>.Instance.showingTutorial && Singleton<SingletonTutorialManager>.Instance.allowedGOForStep(gameObject))
		{
			UIController.Instance.OnPress(gameObject,isDown);
		}
		else if (!Singleton<SingletonTutorialManager>.Instance.showingTutorial)
		{
			UIController.Instance.OnPress(gameObject,isDown);		
		}		


	}
}
