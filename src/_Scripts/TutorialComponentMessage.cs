using System;
using UnityEngine;

/// <summary>
/// The tutorial's message: the text of a step, and the buttons that the step lets through. Pressing one
/// of them dismisses the message and does its job; the others are held back while it shows. A step with
/// no buttons listed lets every button through.
/// </summary>
public class TutorialComponentMessage : MonoBehaviour
{
	[Serializable]
	public class StepButtons
	{
		public int step;
		public string[] buttons;
	}

	public UILabel messageLabel;
	public StepButtons[] stepButtons = new StepButtons[0];

	private int currentStep;

	public void ApplyTutorialData(int step)
	{
		currentStep = step;
		// Step 3 shows the text of the key "Tutorial3".
		messageLabel.text = Localization.instance.Get("Tutorial" + step);
	}

	public void manageButtonPressed(ClickEventReceiver.Events eventToDo, string eventParams, string buttonName)
	{
		// A press goes through when its button name or its event parameters are listed for the
		// step; any other press leaves the message up.
		if (!IsAllowed(buttonName) && !IsAllowed(eventParams))
			return;

		Singleton<SingletonTutorialManager>.Instance.DismissTutorial(true);
		// While a tutorial still shows after dismissing, the press is not forwarded.
		if (Singleton<SingletonTutorialManager>.Instance.showingTutorial)
			return;

		// The button the step pointed at does its job, as ButtonAction lets it in the game
		foreach (ClickEventReceiver button in FindObjectsOfType<ClickEventReceiver>())
		{
			// Only the first receiver that matches all three values gets OnClick.
			if (button.eventToDo == eventToDo && button.eventParams == eventParams && button.buttonName == buttonName)
			{
				button.SendMessage("OnClick");
				return;
			}
		}
	}

	public bool allowedGOForStep(GameObject go)
	{
		return IsAllowed(go.name);
	}

	private bool IsAllowed(string button)
	{
		// Only the first entry for the step counts.
		StepButtons step = Array.Find(stepButtons, s => s.step == currentStep);
		return step == null || step.buttons.Length == 0 || Array.IndexOf(step.buttons, button) >= 0;
	}
}
