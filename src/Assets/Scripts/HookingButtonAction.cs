/*
 * Forwards this button's presses and releases, tagged with buttonType, to the hooking screen's UI
 * controller.
 */
using UnityEngine;

public class HookingButtonAction : MonoBehaviour {

	public HookingUIController.HookingButtonsUI buttonType;
	
	void OnClick () 
	{
	}
	
	void OnPress(bool isDown)
	{
		LevelController2.Instance.hookingScreen.UIController.OnPress(isDown, buttonType);
	}
}
